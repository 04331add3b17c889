/*
 * Evaluates arithmetic expressions given as text and returns NaN on any error. Calculation runs a
 * fixed pipeline: strip spaces, substitute variables, lower-case, rewrite function names and minus
 * signs into a compact form, convert to postfix with an operator stack, then evaluate the postfix
 * list on a number stack. The stages communicate through short tokens: s, c and t for sin, cos and
 * tan; as, ac and at for their inverses; and a leading underscore inside a number for a negative
 * sign. Trigonometric functions take and return degrees.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace netCore
{
    /// <summary>
    /// 算式计算器  
    /// </summary>
    public class StringCalculator
    {
        /// <summary>
        /// 算式的错误检查与结果输出
        /// </summary>
        /// <param name="s"></param>
        /// <param name="d"></param>
        public static void Errorchecking(string s, double d)
        {
            // Prints the expression, the computed value and the expected value side by side;
            // nothing is compared or asserted.
            double result = Calculation(s);
            System.Console.WriteLine(string.Format("{0}        计算结果{1}  正确结果{2}   ", s, result, d));
        }

        /// <summary>
        /// Self-check cases covering unary minus, negative exponents, nested functions, mixed
        /// letter case and a function written without parentheses (cos60).
        /// </summary>
        private static void Main(string[] args)
        {
            // 数学公式
            Errorchecking("-2 * (5 - 2)", -6d);
            Errorchecking("-2*(-2)", 4d);
            Errorchecking("-64*(-4)^(-2)", -4d);
            Errorchecking("1-(-4^2)", 17d);
            Errorchecking("-1+(-4^-2)", -1.0625d);
            Errorchecking("1+(-4)^-2", 1.0625d);
            Errorchecking("Sin(90)", 1);
            Errorchecking("1-4*Sin(-1*(-2^5+2))", -1.0d);
            Errorchecking("8*sin(-1*(-2^5+2))^2", 2.0d);
            Errorchecking("cos60*4", 2.0d);
            Errorchecking("tan(44+1)", 1.0d);
            // tan(90) has no finite value; the printed result is whatever Math.Tan returns for π/2
            // in double precision.
            Console.WriteLine(string.Format("{0}        计算结果{1}  正确结果{2}   ", "tan(90)", Calculation("tan(90)"), "不存在的"));
        }

        /// <summary>
        /// 计算表达式
        /// </summary>
        /// <param name="str"></param>
        /// <param name="valuePairs">变量定义，当字符串包含变量，以此参数为准匹配变量并计算</param>
        /// <returns></returns>
        public static double Calculation(string str, Dictionary<string, string> valuePairs = null)
        {
            // Order matters. Variables are substituted before lower-casing, so keys match the
            // original text case-sensitively, and function names are rewritten after lower-casing,
            // so Sin and SIN are recognized. Any exception in a stage, such as a malformed number
            // or a missing operand, becomes NaN.
            try
            {
                RemoveSpaces(ref str);
                VariableAssignment(ref str, valuePairs);
                str = str.ToLower();
                StrPreprocessing(ref str);
                var postfix = ToPostfix(str);
                return CalculationPostfix(postfix);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// 将字符串中的变量转为对应的值。
        /// </summary>
        /// <param name="str"></param>
        /// <param name="valuePairs"></param>
        private static void VariableAssignment1(ref string str, Dictionary<string, string> valuePairs)
        {
            // This is plain text replacement in dictionary enumeration order, and values are
            // inserted without parentheses. A key that also occurs inside another key, or inside a
            // value already substituted, is replaced there too.
            foreach (KeyValuePair<string, string> pair in valuePairs)
            {
                if (str.Contains(pair.Key))
                {
                    str = str.Replace(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// 将字符串中的变量转为对应的值
        /// </summary>
        /// <param name="str"></param>
        /// <param name="valuePairs"></param>
        private static void VariableAssignment(ref string str, Dictionary<string, string> valuePairs)
        {
            // Without a dictionary the text is left unchanged.
            if (valuePairs == null)
            {
                return;
            }

            // Text containing an underscore goes through plain replacement instead of the run
            // splitting below.
            if (str.Contains("_"))
            {
                VariableAssignment1(ref str, valuePairs);
                return;
            }

            // The loop splits the text into alternating pieces: a run of digits, '.', '_',
            // operators and parentheses, then a run of any other characters such as letters.
            // oldIndex marks where the current non-letter run began. Once isNextStep is set,
            // startIndex and endIndex bound the current letter run.
            int oldIndex = 0;
            int startIndex = 0;
            int endIndex = 0;
            var lstVariable = new List<string>();
            bool isNextStep = false;

            for (int i = startIndex; i < str.Length; i++)
            {
                if (!IsParen(str[i].ToString())
                                  && !IsNum(str[i].ToString())
                                  && !IsSymbol(str[i].ToString()))
                {
                    if (isNextStep)
                    {
                        endIndex++;
                    }
                    else
                    {
                        isNextStep = true;
                        startIndex = i;
                        endIndex = startIndex + 1;
                    }
                }
                else
                {
                    if (isNextStep)
                    {
                        // A letter run has just ended. The text before it and the run itself are
                        // stored, and the next piece starts at the run's end.
                        lstVariable.Add(str.Substring(oldIndex, startIndex - oldIndex));
                        lstVariable.Add(str.Substring(startIndex, endIndex - startIndex));
                        oldIndex = endIndex;
                        startIndex = endIndex;
                        isNextStep = false;
                    }
                    else
                    {
                        startIndex++;
                        endIndex++;
                    }
                }
            }
            // Flushes the final pair. When the text ends in non-letter characters, this pair is
            // split at startIndex, but the pieces are rejoined in order, so the split point does
            // not change the result.
            endIndex = str.Length;
            lstVariable.Add(str.Substring(oldIndex, startIndex - oldIndex));
            lstVariable.Add(str.Substring(startIndex, endIndex - startIndex));

            // Trace: "w*2+h" with w=3 and h=4 splits into "", "w", "*2+", "h" and becomes
            // "(3)*2+(4)". Parentheses keep a negative value as one operand: w="-3" in "w*2" gives
            // "(-3)*2", later "(0-3)*2" = -6. Letter runs that are not keys, such as function
            // names, are kept unchanged.
            string result = string.Empty;
            foreach (string res in lstVariable)
            {
                if (valuePairs.ContainsKey(res))
                {
                    result += "(" + valuePairs[res] + ")";
                }
                else
                {
                    result += res;
                }
            }
            str = result;
        }

        /// <summary>
        /// 计算后缀表达式的结果
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static double CalculationPostfix(List<object> list)
        {
            // nums works as a stack: numbers are pushed in postfix order, and each operator pops
            // its operands and pushes its result.
            var nums = new List<double>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is double)
                {
                    nums.Add((double)list[i]);
                }
                else
                {
                    string op = (string)list[i];
                    switch (op)
                    {
                        // Arguments are in degrees: sin(90) evaluates Math.Sin(π/2) = 1.
                        case "s":
                            var numberOfSin = nums.Last();
                            nums.RemoveAt(nums.Count - 1);
                            nums.Add(Math.Sin(numberOfSin * Math.PI / 180));
                            break;

                        case "c":
                            var numberOfCos = nums.Last();
                            nums.RemoveAt(nums.Count - 1);
                            nums.Add(Math.Cos(numberOfCos * Math.PI / 180));
                            break;

                        case "t":
                            var numberOfTan = nums.Last();
                            nums.RemoveAt(nums.Count - 1);
                            nums.Add(Math.Tan(numberOfTan * Math.PI / 180));
                            break;

                        case "as":
                            var numberOfArcsin = nums.Last();
                            nums.RemoveAt(nums.Count - 1);
                            // The inverse functions pass their argument unscaled to Math.Asin,
                            // Math.Acos or Math.Atan, and return degrees. An argument outside
                            // [-1,1] gives NaN for asin and acos.
                            nums.Add(Math.Asin(numberOfArcsin) * 180 / Math.PI);
                            break;

                        case "ac":
                            var numberOfArccos = nums.Last();
                            nums.RemoveAt(nums.Count - 1);
                            nums.Add(Math.Acos(numberOfArccos) * 180 / Math.PI);
                            break;

                        case "at":
                            var numberOfArctan = nums.Last();
                            nums.RemoveAt(nums.Count - 1);
                            nums.Add(Math.Atan(numberOfArctan) * 180 / Math.PI);
                            break;

                        default:
                            // The right operand is popped first, so the postfix 5 2 - yields 5 -
                            // 2, not 2 - 5.
                            var num2 = nums.Last();
                            nums.RemoveAt(nums.Count - 1);
                            var num1 = nums.Last();
                            nums.RemoveAt(nums.Count - 1);
                            nums.Add(Operation(num1, num2, op));
                            break;
                    }

                }
            }

            // A well-formed expression leaves exactly one value. An empty expression leaves the
            // stack empty and this index throws, and a missing operand throws from Last();
            // Calculation turns both into NaN.
            return nums[0];
        }

        /// <summary>
        /// 将中缀表达式转换为后缀表达式
        /// </summary>
        /// <param name="infix">中缀字符串形式</param>
        /// <returns>返回后缀List形式</returns>
        private static List<object> ToPostfix(string infix)
        {
            // Shunting-yard conversion: numbers go straight to the output as doubles. An operator
            // waits on ops until a later operator whose grade is not higher arrives, a ')' closes
            // its group, or the input ends.
            var postfix = new List<object>();
            var ops = new List<string>();
            int length = infix.Length;
            // lastIndex is where the current digit run starts and index is its length so far. A
            // number is emitted when a non-digit arrives or at the last character.
            int lastIndex = 0;
            int index = 0;
            var lastStr = "";

            for (int i = 0; i < length; i++)
            {
                var str = infix.Substring(i, 1);
                // An 'a' is held back and joined with the next character, producing the two-letter
                // tokens as, ac and at.
                if (lastStr == "a")
                {
                    str = lastStr + str;
                }
                if (IsNum(str))
                {
                    index++;
                    if (i == length - 1)
                    {
                        postfix.Add(ParseNum(infix.Substring(lastIndex, index)));
                    }
                }
                else
                {
                    var numberText = infix.Substring(lastIndex, index);
                    if (numberText.Length > 0)
                        postfix.Add(ParseNum(numberText));

                    lastIndex = i + 1;
                    index = 0;
                }
                lastStr = "";
                switch (str)
                {
                    case "a":
                        lastStr = "a";
                        break;

                    case "(":
                        ops.Add(str);
                        break;

                    case ")":
                        // Pops operators to the output until the matching '(' and discards it;
                        // with no '(' the stack is simply emptied.
                        while (ops.Count > 0)
                        {
                            var currentOp = ops.Last();

                            if (currentOp != "(")
                            {
                                postfix.Add(ops.Last());
                                ops.RemoveAt(ops.Count - 1);
                            }
                            else
                            {
                                ops.RemoveAt(ops.Count - 1);
                                break;
                            }
                        }
                        break;

                    case "+":
                    case "-":
                    case "*":
                    case "/":
                    case "%":
                    case "^":
                    case ">":
                    case "<":
                    case "s":
                    case "c":
                    case "t":
                    case "as":
                    case "ac":
                    case "at":
                        // Pops while the incoming grade is less than or equal to the top's grade,
                        // so equal grades associate left: 8-3-2 is (8-3)-2 = 3, and 2^3^2 is
                        // (2^3)^2 = 64. A '(' on the stack has grade 0 and stops the popping.
                        while (ops.Count > 0)
                        {
                            if (Priority(str, ops.Last()))
                            {
                                postfix.Add(ops.Last());
                                ops.RemoveAt(ops.Count - 1);

                            }
                            else
                            {
                                break;
                            }
                        }
                        // Example: for "c60*4", c is pushed and 60 is output, then '*' (grade 2)
                        // pops c (grade 4). The postfix is 60 c 4 *, which is cos 60° × 4 = 2.
                        ops.Add(str);
                        break;
                }
            }

            // Leftover operators are appended from the top of the stack down.
            while (ops.Count > 0)
            {
                postfix.Add(ops.Last());
                ops.RemoveAt(ops.Count - 1);
            }

            return postfix;
        }

        /// <summary>
        /// 字符串预处理
        /// </summary>
        /// <param name="infix"></param>
        private static void StrPreprocessing(ref string infix)
        {
            int length = infix.Length;
            var sb = new StringBuilder();
            // Each pass shortens the first remaining sin, cos and tan to s, c and t by deleting
            // the two letters after the first, and the loop repeats until none remain. Inverse
            // names pass through this step too, so arcsin becomes arcs here.
            while (infix.IndexOf("sin") >= 0 || infix.IndexOf("cos") >= 0 || infix.IndexOf("tan") >= 0)
            {
                int index = infix.IndexOf("sin");
                if (index != -1)
                {
                    infix = infix.Remove(index + 1, 2);
                }
                index = infix.IndexOf("cos");
                if (index != -1)
                {
                    infix = infix.Remove(index + 1, 2);
                }
                index = infix.IndexOf("tan");
                if (index != -1)
                {
                    infix = infix.Remove(index + 1, 2);
                }
            }
            // arcs, arcc and arct then lose their "rc", so arcsin, arccos and arctan end up as as,
            // ac and at.
            while (infix.IndexOf("arcs") >= 0 || infix.IndexOf("arcc") >= 0 || infix.IndexOf("arct") >= 0)
            {
                int index = infix.IndexOf("arcs");
                if (index != -1)
                {
                    infix = infix.Remove(index + 1, 2);
                }
                index = infix.IndexOf("arcc");
                if (index != -1)
                {
                    infix = infix.Remove(index + 1, 2);
                }
                index = infix.IndexOf("arct");
                if (index != -1)
                {
                    infix = infix.Remove(index + 1, 2);
                }
            }
            length = infix.Length;
            sb = new StringBuilder();
            // Each '-' is rewritten according to the character before it. After a digit, '.', '_'
            // or ')' it stays binary. At the start or after '(', '+', '-' or a function letter it
            // becomes "0-". After '^' it becomes '_', which ToPostfix reads as part of the
            // following number.
            for (int i = 0; i < length; i++)
            {
                var str = infix.Substring(i, 1);

                if (str == "-")
                {
                    if (i == 0)
                    {
                        // Example: "-2*(5-2)" becomes "0-2*(5-2)" = -6.
                        sb.Append("0-");
                        continue;
                    }

                    var previous = infix.Substring(i - 1, 1);
                    if (IsNum(previous) || previous == ")")
                    {
                        sb.Append(str);
                    }
                    else if (previous == "^")
                    {
                        // Example: "1+(-4)^-2" becomes "1+(0-4)^_2", so the exponent is the single
                        // number -2 and the result is 1.0625.
                        sb.Append("_");
                    }
                    else if (previous == "*" || previous == "/")
                    {
                        // A minus right after "*" or "/" becomes a factor -1 and the same operator
                        // again, so 2*-3 is 2*_1*3 = -6 and 6/-(1+2) is 6/_1/(1+2) = -2.
                        sb.Append("_1" + previous);
                    }
                    else
                    {
                        // Because "0-" keeps '-' binary with grade 1, a power binds first:
                        // "1-(-4^2)" becomes "1-(0-4^2)" = 1-(-16) = 17.
                        sb.Append("0-");
                    }
                }
                else
                {
                    sb.Append(str);
                }
            }

            infix = sb.ToString();
        }

        /// <summary>
        /// 去除字符串中的空格
        /// </summary>
        /// <param name="infix"></param>
        private static void RemoveSpaces(ref string infix)
        {
            int length = infix.Length;
            var sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                var str = infix.Substring(i, 1);

                // Only the plain space character is removed; tabs and other whitespace are kept.
                if (str != " ")
                {
                    sb.Append(str);
                }
            }

            infix = sb.ToString();
        }

        /// <summary>
        /// Division by zero follows IEEE rules and yields infinity or NaN instead of throwing. '%'
        /// keeps the dividend's sign (-7 % 3 = -1). '&gt;' and '&lt;' yield 1 for true and 0 for
        /// false. An unknown operator throws, which Calculation turns into NaN.
        /// </summary>
        private static double Operation(double a, double b, string op)
        {

            switch (op)
            {
                case "+":
                    return a + b;

                case "-":
                    return a - b;

                case "*":
                    return a * b;

                case "/":
                    return a / b;

                case "%":
                    return a % b;

                case ">":
                    return a > b ? 1 : 0;

                case "<":
                    return a < b ? 1 : 0;

                case "^":
                    return Math.Pow(a, b);

                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// 判断优先级，a,b为符号
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>若a优先级小于等于b，返回true，否则返回false</returns>
        private static bool Priority(string a, string b)
        {
            if (Grade(a) <= Grade(b))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Grades: '(' is 0, so operators never pop it. Additive and comparison operators are 1,
        /// multiplicative 2 and power 3. Functions are 4, so a function applies before any binary
        /// operator next to it. Unknown tokens get -1.
        /// </summary>
        private static int Grade(string s)
        {
            switch (s)
            {
                case "(":
                    return 0;

                case "+":
                case "-":
                case ">":
                case "<":
                    return 1;

                case "*":
                case "/":
                case "%":
                    return 2;

                case "^":
                    return 3;

                case "s":
                case "c":
                case "t":
                case "as":
                case "ac":
                case "at":
                    return 4;

                case ")":
                    return 5;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// '.' and '_' count as digits, so decimals and the negative marker stay inside one number
        /// token; a token with two dots fails in double.Parse and gives NaN.
        /// </summary>
        private static bool IsNum(string s)
        {
            switch (s)
            {
                case ".":
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                case "_":
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// VariableAssignment uses this, together with IsParen and IsNum, to decide which
        /// characters cannot belong to a variable name.
        /// </summary>
        private static bool IsSymbol(string s)
        {
            switch (s)
            {
                case "+":
                case "-":
                case "*":
                case "/":
                case "%":
                case "^":
                case ">":
                case "<":
                    return true;

                default:
                    return false;
            }
        }

        private static bool IsParen(string s)
        {
            if (s == "(" || s == ")")
            {
                return true;
            }
            return false;
        }

        private static double ParseNum(string num)
        {
            if (num.Length > 0)
            {
                // A leading '_' is the negative sign introduced by preprocessing: "_2" parses as
                // -2.
                if (num.Substring(0, 1) == "_")
                {
                    return -double.Parse(num.Substring(1, num.Length - 1), CultureInfo.InvariantCulture);
                }
                // double.Parse uses the invariant culture, so "." is always the decimal separator.
                return double.Parse(num.Substring(0, num.Length), CultureInfo.InvariantCulture);
            }
            throw new Exception();
        }
    }
}
