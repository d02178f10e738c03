using System;
using System.Windows.Forms;

namespace Options
{
    // The host's part: presets the options dialog, shows it and prints what it kept.
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            FunctionDraw.OptionForm form = new FunctionDraw.OptionForm();
            form.SetCache(50000);
            form.SetDraw(true);
            DialogResult result = form.ShowDialog();
            Console.WriteLine(result);
            Console.WriteLine(form.GetCache());
            Console.WriteLine(form.GetDraw());
        }
    }
}
