/*
 * Builds a Function2D.Expression from the first argument and prints its value at each later
 * argument. A formula that fails to build prints its message and ends the run, while a failing x
 * prints its message and the loop goes on.
 */
using System;
using System.Globalization;

namespace Evaluate
{
    // A caller's part: builds the formula given first and prints its value at each x given after it.
    public class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("mono Evaluate.exe formula [x ...]");
                return;
            }
            Function2D.Expression expression;
            try
            {
                expression = new Function2D.Expression(args[0]);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }
            for (int i = 1; i < args.Length; i++)
            {
                try
                {
                    // Invariant culture reads x with a dot as the decimal separator, whatever the
                    // current culture.
                    Console.WriteLine(expression.ToDouble(double.Parse(args[i], CultureInfo.InvariantCulture)));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}
