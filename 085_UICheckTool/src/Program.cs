/*
 * Console entry point that turns the command-line arguments into one of three actions: checking
 * XAML layout with LayoutChecker, printing usage, or explaining one or all of the layout rule
 * codes. Main first fills the static rule catalogue, and then ParseArgs picks the action.
 * ParseArgs may overwrite the shared static path and errorItem, which the chosen method then
 * reads. Any exception is printed in red, and the console waits for a key before exiting.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;

namespace UICheckTool
{
    /// <summary>
    /// ParseArgs never returns None, so a None value would reach Main's default branch and show
    /// help.
    /// </summary>
    public enum ParseType
    {
        None,
        ShowHelp,
        CheckLayOut,
        ShowAllErrorInfo,
        ShowErrorInfo
    }
    internal class Program
    {
        /// <summary>
        /// A catalogue entry for one rule code. Description holds the lines of a wrong example and
        /// a corrected example, which PrintErrorInfo prints one line at a time.
        /// </summary>
        private class ErrorItem
        {
            public ErrorItem(string number = "", string type = "", string[] description = null, string solution = "")
            {
                this.ErrorCode = number;
                this.Type = type;
                this.Description = description;
                this.Solution = solution;
            }

            public string ErrorCode { get; set; }
            public string Type { get; set; }
            public string[] Description { get; set; }
            public string Solution { get; set; }
        }

        /// <summary>
        /// Starts as the executable's directory. ParseArgs replaces it with the -d value, or climbs
        /// three levels up from it when no arguments are given.
        /// </summary>
        static string path = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Set by ParseArgs only when a -h code matches a catalogue entry. The ShowErrorInfo(false)
        /// branch that prints it is reached only after it has been set.
        /// </summary>
        static ErrorItem errorItem = null;
        static ObservableCollection<ErrorItem> errorCollection = new ObservableCollection<ErrorItem>();

        static void Main(string[] args)
        {
            try
            {
                // Must run before ParseArgs, which searches errorCollection to resolve a -h code.
                InitialErrorCollection();
                var parseResult = ParseArgs(args);

                switch (parseResult)
                {
                    case ParseType.CheckLayOut:
                        CheckLayout(path);
                        break;
                    case ParseType.ShowHelp:
                        ShowHelp();
                        break;
                    case ParseType.ShowErrorInfo:
                        ShowErrorInfo(false);
                        break;
                    case ParseType.ShowAllErrorInfo:
                        ShowErrorInfo(true);
                        break;
                    default:
                        ShowHelp();
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("操作失败！{0}",ex.Message);
            }
            finally
            {
                Console.ReadKey();//界面暂停，供使用人员进一步查看结果
            }
        }

        /// <summary>
        /// Scans the arguments left to right and returns on the first complete command, so with "-d
        /// a.xaml -h L001" only the check runs. A -d needs a non-blank argument after it. A -h or
        /// --help followed by --allerror shows every rule, and followed by a catalogue code shows
        /// that one rule. Anything else shows usage, including a bare -h, a trailing -d or an
        /// unknown code, and so does any exception.
        /// </summary>
        static ParseType ParseArgs(string[] args)
        {
            try
            {
                //不传参数表示默认检查当前子系统的页面布局文件，这里路径即为当前工程根目录
                if (args.Length==0)
                {
                    // The ".." segments stay in the string and climb three directories from the
                    // executable's folder when LayoutChecker uses the path.
                    path = Path.Combine(path, "..\\..\\..");
                    return ParseType.CheckLayOut;
                }

                for (int i = 0; i < args.Length; i++)
                {
                    // Upper-casing makes the switches case-insensitive, while the following value,
                    // a path or a rule code, is used exactly as typed.
                    var arg = args[i].ToUpper();
                    if (arg=="-D" //指定检查层次
                        && i + 1 < args.Length 
                        && !string.IsNullOrWhiteSpace(args[i + 1]))
                    {
                        path = args[i + 1];
                        return ParseType.CheckLayOut;
                    }
                    
                    if (arg =="--HELP"
                        || arg == "-H")
                    {
                        if (i + 1 < args.Length)
                        {
                            string errorFilter = args[i + 1];

                            if (errorFilter.ToUpper() == "--ALLERROR")
                                return ParseType.ShowAllErrorInfo;

                            // Codes match by exact, case-sensitive string equality, so the
                            // catalogue spelling, such as L001, is required.
                            foreach (var item in errorCollection)
                            {
                                if (item.ErrorCode==errorFilter)
                                {
                                    errorItem = item;
                                    return ParseType.ShowErrorInfo;
                                }
                            }
                        }
                    }
                }

                return ParseType.ShowHelp;
            }
            catch
            {
                return ParseType.ShowHelp;
            }
        }

        /// <summary>
        /// Builds three catalogue entries whose codes and rule names match the ones LayoutChecker
        /// writes into its results. Each entry gets its wrong and corrected example pair from the
        /// sample arrays.
        /// </summary>
        static void InitialErrorCollection()
        {
            var sample1 = new string[]
            {
                "错误示例：",
                "<Grid Margin=\"5\">",
                "    <Grid.RowDefinitions>",
                "        <RowDefinition/>",
                "        <RowDefinition Height=\"50\"/>",
                "    </Grid.RowDefinitions>",
                "    <Grid.ColumnDefinitions>",
                "        <ColumnDefinition/>",
                "    </Grid.ColumnDefinitions>",
                "          ......",
                "</Grid>",
                "更正示例：",
                "<Grid Margin=\"5\">",
                "    <Grid.RowDefinitions>",
                "        <RowDefinition/>",
                "        <RowDefinition Height=\"50\"/>",
                "    </Grid.RowDefinitions>",
                "          ......",
                "</Grid>"

            };
            // Goes with L002: the empty Grid is the kind of panel the check flags for having no
            // child elements.
            var sample2 = new string[]
            {
                "错误示例：",
                "<Grid Width=\"10\"/>",
                "<Label Width=\"630\" Height=\"23\" FontSize=\"16\"/>",
                "更正示例：",
                "<Label Width=\"630\" Height=\"23\" FontSize=\"16\"/>"
            };
            // Goes with L003: the outer Grid has only one content child, so only the inner
            // StackPanel should remain.
            var sample3 = new string[]
            {
                "错误示例：",
                "<Grid>",
                "    <StackPanel>",
                "        <ui:XPage x:Name=\"MenuPage\" Path=\"Pages\\MenuPage.xaml\"/>",
                "        <ui:XPage x:Name=\"InfoPage\" Path=\"Pages\\InfoPage.xaml\"/> ",
                "        <Label Grid.Row=\"1\" Width=\"630\" Height=\"23\" FontSize=\"16\"/>",
                "    </StackPanel>",
                "</Grid>",
                "更正示例：",
                "<StackPanel>",
                "    <ui:XPage x:Name=\"MenuPage\" Path=\"Pages\\MenuPage.xaml\"/>",
                "    <ui:XPage x:Name=\"InfoPage\" Path=\"Pages\\InfoPage.xaml\"/> ",
                "    <Label Grid.Row=\"1\" Width=\"630\" Height=\"23\" FontSize=\"16\"/>",
                "</StackPanel>"
            };

            errorCollection.Add(new ErrorItem("L001","多余行列定义",sample1,"清除多余的行、列定义，若清除的行列定义影响到现有元素的位置，注意修改元素所在单元格位置（修改Row、Column属性）"));
            errorCollection.Add(new ErrorItem("L002", "多余布局面板", sample2, "清除多余的布局面板"));
            errorCollection.Add(new ErrorItem("L003", "多余外部布局面板",sample3,"去除外部多余的布局面板,并将其布局属性合并到内部布局面板中"));
        }

        /// <summary>
        /// Prints fixed usage text, resetting the console colour after each yellow heading.
        /// </summary>
        static void ShowHelp()
        {
            Console.WriteLine();
            Console.WriteLine("==============================界面检查工具使用说明==============================");
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("**工具简介**");
            Console.ResetColor();
            Console.WriteLine();
            Console.WriteLine("工 具 名：UICheckTool");
            Console.WriteLine("版 本 号：1.100.0.0");
            Console.WriteLine("主要功能：UI界面检查");
            Console.WriteLine("检查对象：*.xaml 文件");
            Console.WriteLine("检查项目：界面布局检查");
            Console.WriteLine();
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("**使用步骤**");
            Console.WriteLine();
            Console.ResetColor();
            Console.WriteLine("1. 输入操作指令");
            Console.WriteLine("2. 输入指令对应参数");
            Console.WriteLine("3. 按下回车键执行指令");
            Console.WriteLine();
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("**操作指令说明**");
            Console.WriteLine();
            Console.ResetColor();
            Console.WriteLine("指令：-h，--help\n功能：显示使用说明\n说明：两种指令任选其一");
            Console.WriteLine();
            Console.WriteLine("指令：-d XXXX\n功能：传入文件路径或目录\n说明：“XXXX”表示文件路径或目录，指令之间用空格分隔，如果路径中包含空格或特殊字符使用\"\"将路径包含起来");
            Console.WriteLine();
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("**组合指令说明**");
            Console.WriteLine();
            Console.ResetColor();
            Console.WriteLine("指令：-h --allerror，--help --allerror\n功能：显示全部错误信息详解\n说明：指令之间用空格分隔，两种指令任选其一");
            Console.WriteLine();
            Console.WriteLine("指令：-h XXXX，--help XXXX\n功能：显示指定编号错误详解\n说明：“XXXX”表示错误类型编号，指令之间用空格分隔，两种指令任选其一");
            Console.WriteLine();
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("**补充说明**");
            Console.WriteLine();
            Console.ResetColor();
            Console.WriteLine("1. 指令不区分大小写");
            Console.WriteLine("2. 输入指令不合法时显示使用说明");
            Console.WriteLine();
            Console.WriteLine("================================================================================");
            Console.ResetColor();
        }

        /// <summary>
        /// When isShowAll is true, every catalogue entry is printed in insertion order. Otherwise
        /// only the single entry that ParseArgs stored in errorItem is printed.
        /// </summary>
        static void ShowErrorInfo(bool isShowAll)
        {
            Console.WriteLine();
            Console.WriteLine("===============================界面检查错误信息详解=============================");

            if (isShowAll)
            {
                foreach (var item in errorCollection)
                {
                    PrintErrorInfo(item);
                }
            }
            else
            {
                PrintErrorInfo(errorItem);
            }

            Console.WriteLine("================================================================================");
        }

        private static void PrintErrorInfo(ErrorItem item)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("错误编号："+item.ErrorCode);
            Console.ResetColor();
            Console.WriteLine("错误类型："+item.Type);
            foreach (var des in item.Description)
            {
                Console.WriteLine(des);
            }
            Console.WriteLine("更正指导："+item.Solution);
            Console.WriteLine();
        }

        /// <summary>
        /// The parameter hides the static path field, but Main passes that field's value in. The
        /// ResetColor call undoes whichever colour PrintResult left active, so the closing banner
        /// prints in the default colour.
        /// </summary>
        static void CheckLayout(string path)
        {
            Console.WriteLine();
            Console.WriteLine("===================================检查结果=====================================");
            LayoutChecker checker = new LayoutChecker();//布局检查
            checker.Start(path);
            Console.ResetColor();
            Console.WriteLine("================================================================================");
        }
    }
}
