using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace Function2D
{
    public class Expression
    {
        // 逆波兰表达式字符串
        private string Exp;
        private int length;
        /// <summary>
        /// The single letter read as the variable. It is 'x' unless the two-argument constructor
        /// sets another letter.
        /// </summary>
        private char var;

        // 可以把大于 0 的运算符放在一个表上，方便修改
        private static string[] commer = { "," };
        /// <summary>
        /// Operators are grouped by priority: opers0 holds the opening bracket, opers1 and opers2
        /// the additive and multiplicative operators, opers3 power and every named function, and
        /// opers4 the closing bracket. priorityOut and priorityIn give each group its numbers.
        /// </summary>
        private static string[] opers0 = { "(" };
        private static string[] opers1 = { "+", "-" };
        private static string[] opers2 = { "*", "/" };
        /// <summary>
        /// read tries these names in order with StartsWith, so a name that began another listed
        /// name would hide it; as listed, none does.
        /// </summary>
        private static string[] opers3 = { "^", "abs",
                "sin", "cos", "tan", "cot", "sec", "csc",
                "ln", "arcsin", "arccos", "arctan", "arccot",
                "sqrt", "int", "floor", "ceiling", "sign" };
        private static string[] opers4 = { ")" };
        private static string[] consts = { "e", "pi", "π" };


        /// <summary>
        /// Uses x as the variable and passes the text through format first, so letter case and
        /// spaces don't matter and a comma is rejected.
        /// </summary>
        public Expression(string exp)
        {
            var = 'x';
            PostFixResult result = ToPostFix(format(exp));
            Exp = result.Result;
            length = result.Length;
        }

        public char Variant()
        {
            return var;
        }
        
        /// <summary>
        /// Rejects a variable letter that is itself an operator or a digit, then converts the text
        /// as given, without the format step that the one-argument constructor applies.
        /// </summary>
        public Expression(string exp, char variation)
        {
            var = variation;
            if (IsOperator(var.ToString()))
            {
                throw new ArgumentException("变量名不可以是保留字。");
            }
            if (('0' <= var && var <= '9'))
            {
                throw new ArgumentException("变量名不可以是数字。");
            }
            PostFixResult result = ToPostFix(exp);
            Exp = result.Result;
            length = result.Length;
        }

        /// <summary>
        /// Evaluates the stored postfix form with x as the variable's value. For 2*x+1 with x = 3,
        /// the tokens 2,x,*,1,+ push 2 and 3, multiply them to 6, push 1 and add it to give 7, and
        /// that single remaining value is returned.
        /// </summary>
        public double ToDouble(double x)
        {
            // 创建计算栈
            double[] vars = new double[length];
            // 提取表达式中的数字和运算符
            string[] toCalc = Exp.Split(commer, StringSplitOptions.RemoveEmptyEntries);
            int top = 0;
            foreach (string d in toCalc)
            {
                if (!IsOperator(d))
                {
                    // The variable is checked first, as in read, so a variable named e or π
                    // stands for x.
                    if (d.Equals(var.ToString()))
                    {
                        vars[top++] = x;
                    }
                    else if (d.Equals("e"))
                    {
                        vars[top++] = Math.E;
                    }
                    else if (d.Equals("pi") || d.Equals("π"))
                    {
                        vars[top++] = Math.PI;
                    }
                    else
                    {
                        // Any other operand is a digit run from read, parsed with the invariant
                        // culture so that '.' is always the decimal point.
                        vars[top++] = Convert.ToDouble(d, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // 出栈并计算结果
                    if (top <= 0)
                    {
                        throw new System.Data.InvalidExpressionException("缺少运算对象。");
                    }
                    // An operator always takes the top value, and takes a second one only if it is
                    // + - * / or ^ and another value lies below. A lone + or - therefore acts as a
                    // sign: -x+1 becomes x,-,1,+ and the first - negates x. Named functions always
                    // take one value.
                    double var2 = vars[--top];
                    if ((top > 0)
                        && (d.Equals("+")
                        || d.Equals("-")
                        || d.Equals("*")
                        || d.Equals("/")
                        || d.Equals("^")))
                    {
                        double var1 = vars[--top];
                        vars[top++] = calc(var1, var2, d);
                    }
                    else
                    {
                        // A ^ with only one value reaches the one-operand calc, which has no case
                        // for it and throws.
                        vars[top++] = calc(var2, d);
                    }
                }
            }
            // Exactly one value must remain. An empty expression leaves none and leftover operands
            // leave more than one, and both cases throw.
            if (top == 1)
            {
                return vars[0];
            }
            throw new System.Data.InvalidExpressionException("缺少运算符。");
        }

        /// <summary>
        /// Tells whether a token can start a factor right after an operand or ')', so that a
        /// multiplication is implied: an opening bracket, a named function, a constant or the
        /// variable. ^ is excluded because it needs a left operand, and digit runs are absent, so
        /// 2x means 2*x but x2 does not.
        /// </summary>
        private bool canEmit(string oper)
        {
            foreach (string o in opers0)
            {
                if (oper.Equals(o)) return true;
            }
            foreach (string o in opers3)
            {
                if (oper.Equals(o) && !oper.Equals("^")) return true;
            }
            foreach (string o in consts)
            {
                if (oper.Equals(o)) return true;
            }
            if (oper.Length == 1 && oper[0] == var) return true;
            return false;
        }

        // 中缀表达式转逆波兰式
        public PostFixResult ToPostFix(string exp)
        {
            // 使用堆栈实现
            Stack<string> tempStack = new Stack<string>();
            string builderExp = "";
            int length = 0;
            bool isNegative = true;
            // True after an operand or ')'. While it holds, a following factor start makes the
            // loop emit '*' first.
            bool CanEmitMult = false;
            for (int i = 0; i < exp.Length; )
            {
                string oper = read(exp, i);
                // When a multiplication is implied, i is not advanced, so the same token is read
                // again on the next pass after the '*' is handled. For 2sin(x), 2 is emitted, sin
                // becomes '*', then sin is read again and pushed, giving 2,x,sin,*.
                if (CanEmitMult && canEmit(oper))
                {
                    oper = "*";
                }
                else
                {
                    i += oper.Length;
                }
                if (!IsOperator(oper))
                {
                    // Operands go straight to the output, each followed by the comma separator,
                    // and are counted for the evaluation stack size.
                    builderExp += oper + commer[0];
                    length++;
                    isNegative = false;
                    CanEmitMult = true;
                }
                else
                {
                    if ((tempStack.Count > 0) && (isNegative) && (oper.Equals("+") || oper.Equals("-")))
                    {
                        builderExp += "0" + commer[0];
                        length++;
                    }
                    if (oper.Equals(opers0[0]))
                    {
                        tempStack.Push(oper);
                        isNegative = true;
                        CanEmitMult = false;
                    }
                    else if (oper.Equals(opers4[0]))
                    {
                        // A ')' moves operators to the output back to the matching '(', which is
                        // then dropped without being emitted.
                        while ((tempStack.Count > 0) && !tempStack.Peek().Equals(opers0[0]))
                        {
                            builderExp += tempStack.Pop() + commer[0];
                        }
                        if (tempStack.Count > 0)
                        {
                            tempStack.Pop();
                        }
                        else
                        {
                            throw new System.Data.InvalidExpressionException("括号不匹配。");
                        }
                        isNegative = false;
                        CanEmitMult = true;
                    }
                    else
                    {
                        // Pops while the incoming operator's outside priority is not above the
                        // stack top's inside priority. For + - and * / the outside value is below
                        // the inside one, so equal operators pop and group left: 1-2-3 becomes
                        // 1,2,-,3,-. Power and functions have outside 6 above inside 5, so they
                        // stack up and group right: 2^3^2 becomes 2,3,2,^,^, which is 2^9. A '('
                        // has inside 0, so nothing is popped past it.
                        while ((tempStack.Count > 0) && (priorityOut(oper) <= priorityIn(tempStack.Peek())))
                        {
                            builderExp += tempStack.Pop() + commer[0];
                        }
                        tempStack.Push(oper);
                        isNegative = false;
                        CanEmitMult = false;
                    }
                }
            }
            // The last operator is added without a trailing comma; the trim below covers output
            // that ends in an operand.
            while (tempStack.Count > 1)
            {
                builderExp += tempStack.Pop() + commer[0];
            }
            if (tempStack.Count == 1)
            {
                builderExp += tempStack.Pop();
            }
            // A '(' reaches the output only when it was never closed and is still on the stack, so
            // finding one here means the brackets don't match.
            if (builderExp.Contains("("))
            {
                throw new System.Data.InvalidExpressionException("括号不匹配。");
            }
            // 在最后去掉多余的逗号
            if (builderExp.Length > 0 && builderExp.Substring(builderExp.Length - 1).Equals(","))
            {
                builderExp = builderExp.Remove(builderExp.Length - 1);
            }
            PostFixResult result = new PostFixResult();
            result.Result = builderExp;
            result.Length = length;
            return result;
        }

        // 从第 i 分析，取得一个字符串，可能不止一个字符
        // 谓之一字，能够代表一个常数或者一个运算符，不一定是独立的运算符
        // 形如 -pi-sin(2*x^2-1) 中
        // “pi”、“sin”、“^” 都可能被识别为一整个词，
        // 既然无法输出可以代表一个常数或者一个运算符的一字，便要么是数字，要么是变量名或者非数学代码
        private string read(string exp, int i)
        {
            // A run of digits and dots is taken first and returned whole, so 3.14 is one token.
            if (i > exp.Length)
            {
                throw new ArgumentOutOfRangeException(i.ToString());
            }
            string r = "";
            int j;
            for (j = i; (j < exp.Length) && (('0' <= exp[j] && exp[j] <= '9') || exp.Substring(j, 1).Equals(".")); j++)
            {
                r += exp.Substring(j, 1);
            }
            if (!r.Equals(""))
            {
                return r;
            }
            // Operator names are matched as prefixes of the remaining text, group by group, before
            // the variable and the constants. A letter that starts a function name, such as s in
            // sin, is therefore read as that function when the whole name follows.
            foreach (string o in opers0)
            {
                if (exp.Substring(i).StartsWith(o)) return o;
            }
            foreach (string o in opers1)
            {
                if (exp.Substring(i).StartsWith(o)) return o;
            }
            foreach (string o in opers2)
            {
                if (exp.Substring(i).StartsWith(o)) return o;
            }
            foreach (string o in opers3)
            {
                if (exp.Substring(i).StartsWith(o)) return o;
            }
            foreach (string o in opers4)
            {
                if (exp.Substring(i).StartsWith(o)) return o;
            }
            // Only one character is compared, so repeated variables need no separator: 3xx reads
            // 3, x, x with two implied multiplications.
            if (exp[i] == var) return var.ToString();
            foreach (string o in consts)
            {
                if (exp.Substring(i).StartsWith(o)) return o;
            }
            // Nothing matched, so the error message shows the whole run of letters starting at i,
            // or the single character if it is not a letter.
            r = "";
            for (j = i; (j < exp.Length) && char.IsLetter(exp[j]); j++)
            {
                r += exp.Substring(j, 1);
            }
            if (r.Equals(""))
            {
                r = exp.Substring(i, 1);
            }
            throw new System.Data.InvalidExpressionException("无法识别 " + r + " 。");
        }

        /// <summary>
        /// Two-operand arithmetic on doubles, where a is the value that was lower on the stack.
        /// Division by zero gives an infinity or NaN rather than an exception.
        /// </summary>
        private static double calc(double a, double b, string oper)
        {
            if (oper.Equals("+"))
            {
                return a + b;
            }
            if (oper.Equals("-"))
            {
                return a - b;
            }
            if (oper.Equals("*"))
            {
                return a * b;
            }
            if (oper.Equals("/"))
            {
                return a / b;
            }
            if (oper.Equals("^"))
            {
                // 0^0 is refused with an exception. Other cases follow Math.Pow, so a negative
                // base with a fractional exponent gives NaN.
                if (a == 0 && b == 0)
                {
                    throw new System.ArithmeticException("尝试计算 0 的 0 次幂。");
                }
                return Math.Pow(a, b);
            }
            throw new System.Data.InvalidExpressionException("不支持 " + oper + " 运算。");
        }

        /// <summary>
        /// One-operand operations: + and - as signs and every named function, with angles in
        /// radians.
        /// </summary>
        private static double calc(double a, string oper)
        {
            if (oper.Equals("+"))
            {
                return a;
            }
            if (oper.Equals("-"))
            {
                return -a;
            }
            if (oper.Equals("sqrt"))
            {
                return Math.Sqrt(a);
            }
            if (oper.Equals("ln"))
            {
                return Math.Log(a);
            }
            if (oper.Equals("arcsin"))
            {
                return Math.Asin(a);
            }
            if (oper.Equals("arccos"))
            {
                return Math.Acos(a);
            }
            if (oper.Equals("arctan"))
            {
                return Math.Atan(a);
            }
            if (oper.Equals("arccot"))
            {
                // arccot is computed as atan(1/a), so it returns π/2 at 0 and is negative for
                // negative a; for example, arccot(-1) is -π/4.
                if (a == 0)
                {
                    return Math.PI / 2;
                }
                else
                {
                    return Math.Atan(1 / a);
                }
            }
            if (oper.Equals("sin"))
            {
                return Math.Sin(a);
            }
            if (oper.Equals("cos"))
            {
                return Math.Cos(a);
            }
            if (oper.Equals("tan"))
            {
                return Math.Tan(a);
            }
            if (oper.Equals("cot"))
            {
                return 1 / Math.Tan(a);
            }
            if (oper.Equals("sec"))
            {
                return 1 / Math.Cos(a);
            }
            if (oper.Equals("csc"))
            {
                return 1 / Math.Sin(a);
            }
            // int and floor both round toward negative infinity, so int(-1.5) is -2.
            if (oper.Equals("int") || oper.Equals("floor"))
            {
                return Math.Floor(a);
            }
            if (oper.Equals("ceiling"))
            {
                return Math.Ceiling(a);
            }
            if (oper.Equals("sign"))
            {
                // Math.Sign yields -1, 0 or 1 and throws on NaN.
                return Math.Sign(a);
            }
            if (oper.Equals("abs"))
            {
                return Math.Abs(a);
            }
            throw new System.Data.InvalidExpressionException("不支持 " + oper + " 运算。");
        }

        // 简单的字符串格式化，把大写改成小写等
        private static string format(string exp)
        {
            // Commas are refused because the postfix string uses the comma as its separator.
            if (exp.Contains(","))
            {
                throw new System.Data.InvalidExpressionException("无法识别 , 。");
            }
            // Only space characters are removed inside the text; other whitespace is trimmed from
            // the ends only.
            exp = exp.ToLowerInvariant().Trim().Replace(" ", "");
            return exp;
        }

        // 判断 o 是否是运算符
        private static bool IsOperator(string o)
        {
            // Only the five operator groups count; constants, numbers and the variable are
            // operands.
            foreach (string oper in opers0)
            {
                if (o.Equals(oper))
                {
                    return true;
                }
            }
            foreach (string oper in opers1)
            {
                if (o.Equals(oper))
                {
                    return true;
                }
            }
            foreach (string oper in opers2)
            {
                if (o.Equals(oper))
                {
                    return true;
                }
            }
            foreach (string oper in opers3)
            {
                if (o.Equals(oper))
                {
                    return true;
                }
            }
            foreach (string oper in opers4)
            {
                if (o.Equals(oper))
                {
                    return true;
                }
            }
            return false;
        }

        // 数值越大，优先级越高
        private static int priorityOut(string oper)
        {
            // Priority of an operator arriving from the input; a token outside every group throws.
            foreach (string o in opers0)
            {
                if (oper.Equals(o)) return 100;
            }
            foreach (string o in opers1)
            {
                if (oper.Equals(o)) return 1;
            }
            foreach (string o in opers2)
            {
                if (oper.Equals(o)) return 3;
            }
            foreach (string o in opers3)
            {
                if (oper.Equals(o)) return 6;
            }
            foreach (string o in opers4)
            {
                if (oper.Equals(o)) return 0;
            }
            throw new System.Data.InvalidExpressionException("不支持 " + oper + " 运算。");
        }
        private static int priorityIn(string oper)
        {
            // Priority of an operator already on the stack. '(' gets 0, so only a ')' removes it.
            foreach (string o in opers0)
            {
                if (oper.Equals(o)) return 0;
            }
            foreach (string o in opers1)
            {
                if (oper.Equals(o)) return 2;
            }
            foreach (string o in opers2)
            {
                if (oper.Equals(o)) return 4;
            }
            foreach (string o in opers3)
            {
                if (oper.Equals(o)) return 5;
            }
            foreach (string o in opers4)
            {
                if (oper.Equals(o)) return 99;
            }
            throw new System.Data.InvalidExpressionException("不支持 " + oper + " 运算。");
        }

        // 后缀转换时返回地结果
        public struct PostFixResult
        {
            // 逆波兰表达式字符串
            internal string Result;
            // 长度
            internal int Length;
        }
    }
}
