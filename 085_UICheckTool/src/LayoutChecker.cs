/*
 * Checks XAML layout files for three kinds of redundant panel markup and prints what it finds to
 * the console. Start resolves a path to one file or to every .xaml file beneath a directory.
 * CheckFile loads each file with line information, and CheckLayout walks the panel elements
 * recursively, running CheckExtraPanel and CheckExtraDefinition on each one. Every violation,
 * exception and per-file success is added to ResultCollection, and PrintResult writes the
 * collection out when Start finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Schema;

namespace UICheckTool
{
    class LayoutChecker
    {
        internal enum CheckResult
        {
            None,
            Success,
            Fail
        }

        /// <summary>
        /// The six-argument constructor records a rule violation with its code, rule name, element
        /// name and line. The three-argument one records a whole-file outcome, whose ErrorInfo
        /// holds a message for a failure and is empty for a success. PrintResult uses ErrorInfo to
        /// tell the two kinds apart.
        /// </summary>
        internal class ResultItem
        {
            public ResultItem(CheckResult result, string errorNumber, string type, string element, string filePath, int lineNumber)
            {
                this.Result = result;
                this.ErrorNumber = errorNumber;
                this.FilePath = filePath;
                this.LineNumber = lineNumber;
                this.Type = type;
                this.Element = element;
            }

            public ResultItem(CheckResult result, string filePath, string errorInfo)
            {
                this.Result = result;
                this.FilePath = filePath;
                this.ErrorInfo = errorInfo;
            }

            public string ErrorNumber { get; private set; }
            public string Type { get; private set; }
            public string Element { get; private set; }
            public string FilePath { get; private set; }
            public int LineNumber { get; private set; }
            public CheckResult Result { get; private set; }
            public string ErrorInfo { get; private set; }
        }

        /// <summary>
        /// Items are only ever added, never removed, so PrintResult prints everything this instance
        /// has collected so far.
        /// </summary>
        internal ObservableCollection<ResultItem> ResultCollection { get; private set; }

        public LayoutChecker()
        {
            this.ResultCollection = new ObservableCollection<ResultItem>();
        }
        
        /// <summary>
        /// A missing path adds one Fail item and stops, as does a single file whose extension is
        /// not .xaml in any letter case. A directory is searched recursively. Any exception becomes
        /// a Fail item, and the finally block prints the results on every exit, including the early
        /// returns.
        /// </summary>
        internal void Start(string path)
        {
            try
            {
                if (!File.Exists(path)
                    && !Directory.Exists(path))
                {
                    this.ResultCollection.Add(new ResultItem(CheckResult.Fail, path, "文件/文件夹不存在!"));
                    return;
                }

                if (Directory.Exists(path))
                {
                    var files = Directory.GetFiles(path, "*.xaml", SearchOption.AllDirectories);
                    foreach (var file in files)
                    {
                        CheckFile(file);
                    }
                }
                else
                {
                    var extension = Path.GetExtension(path);
                    if (extension.ToUpper() != ".XAML")
                    {
                        this.ResultCollection.Add(new ResultItem(CheckResult.Fail, path, "文件类型不符！只能检查xaml类型文件。"));
                        return;
                    }

                    CheckFile(path);
                }
            }
            catch (Exception ex)
            {
                this.ResultCollection.Add(new ResultItem(CheckResult.Fail, path, ex.Message));
            }
            finally
            {
                PrintResult(path);
            }
        }

        /// <summary>
        /// Compared against an element's local name only, so the element's XML namespace is
        /// ignored.
        /// </summary>
        private List<string> panelNames = new List<string>() { "Grid", "StackPanel", "DockPanel", "WrapPanel", "UniformGrid", "Canvas", "InkCanvas" };
        /// <summary>
        /// A Success item is added only when CheckLayout finds nothing. The checks add their own
        /// failures, so a failing file yields one item per finding and no success item. SetLineInfo
        /// is what gives the IXmlLineInfo casts in the checks real line numbers rather than 0.
        /// </summary>
        private void CheckFile(string path)
        {
            try
            {
                XDocument doc = XDocument.Load(path, LoadOptions.SetLineInfo | LoadOptions.SetBaseUri);
                if (CheckLayout(doc.Root, path))
                {
                    this.ResultCollection.Add(new ResultItem(CheckResult.Success, path, ""));
                }
            }
            catch (Exception ex)
            {
                this.ResultCollection.Add(new ResultItem(CheckResult.Fail, path, ex.Message));
            }
        }

        /// <summary>
        /// Returns false if this panel or any panel below it fails. Only children that are
        /// themselves panels are descended into. A panel nested under a non-panel element such as
        /// Border is therefore not visited, and a non-panel root has only its direct panel children
        /// checked. Both checks run on each panel, so one Grid can report both L003 and L001.
        /// </summary>
        private bool CheckLayout(XElement node, string path)
        {
            try
            {
                bool isCorrect = true;
                bool result =true;

                if (panelNames.Contains(node.Name.LocalName))
                {
                    // 检查是否存在多余外层布局面板
                     CheckExtraPanel(node, path, out result);
                    isCorrect &= result;

                    // 检查是否有多余行列定义
                    CheckExtraDefinition(node, path, out result);
                    isCorrect &= result;
                }

                foreach (var item in node.Elements())
                {
                   
                    if (panelNames.Contains(item.Name.LocalName))
                    {
                        result = CheckLayout(item, path);
                        isCorrect &= result;
                    }
                }

                return isCorrect;
            }
            catch (Exception ex)
            {
                this.ResultCollection.Add(new ResultItem(CheckResult.Fail, path, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Applies to Grid only: a RowDefinitions or ColumnDefinitions holder with zero or one
        /// definition adds L001. For example, one ColumnDefinition fails and two pass. The method
        /// returns after the first such holder, so each Grid reports at most one L001.
        /// </summary>
        private void CheckExtraDefinition(XElement node, string path,out bool result)
        {
            result = true;
            string type = node.Name.LocalName;

            if (type != "Grid")//只有Grid可以自定义这两个属性
            {
                return;
            }
            foreach (var item in node.Elements())
            {
                string localName = item.Name.LocalName;
                if (localName == "Grid.RowDefinitions" || localName == "Grid.ColumnDefinitions")
                {
                    if (item.Elements().Count() <= 1)
                    {
                        ResultCollection.Add(new ResultItem(CheckResult.Fail,"L001", "多余行列定义", type, path, ((IXmlLineInfo)item).LineNumber));
                        result = false;
                        return;
                    }                    
                }
            }
        }

        /// <summary>
        /// A panel with no child elements at all gives L002. Otherwise the children other than the
        /// two definition holders are counted, and finding a second one ends the check as a pass.
        /// Reaching the end with zero or one such child gives L003. For example, a Grid holding
        /// RowDefinitions and one StackPanel counts 1 and fails, while adding a Label raises the
        /// count to 2 and passes.
        /// </summary>
        private void CheckExtraPanel(XElement node, string path, out bool result)
        {
            result = true;
            var elements = node.Elements();
            if (elements.Count() == 0)
            {
                result = false;
                ResultCollection.Add(new ResultItem(CheckResult.Fail, "L002", "多余布局面板", node.Name.LocalName, path, ((IXmlLineInfo)node).LineNumber));
                return;
            }
            else
            {
                int count = 0;
                foreach (var element in elements)
                {
                    string localName = element.Name.LocalName;

                    if (localName != "Grid.RowDefinitions" && localName != "Grid.ColumnDefinitions")
                    {
                        count++;
                        if (count>1)
                        {
                            return;
                        }
                    }
                }

                result = false;
                ResultCollection.Add(new ResultItem(CheckResult.Fail, "L003", "多余外部布局面板", node.Name.LocalName, path, ((IXmlLineInfo)node).LineNumber));
            }
        }

        /// <summary>
        /// An empty collection, as after a directory with no .xaml files, prints a yellow notice.
        /// Failures that carry ErrorInfo print that message, while rule violations print their
        /// code, rule name, element and line. The last colour set stays active, so the caller has
        /// to reset it.
        /// </summary>
        private void PrintResult(string path)
        {
            if (ResultCollection.Count ==0)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine("检查位置：" + path);
                Console.WriteLine("检查结果：无可检查文件。");
                Console.WriteLine();
                return;
            }
            foreach (var item in this.ResultCollection)
            {
                Console.ForegroundColor = ConsoleColor.Green;
                if (item.Result == LayoutChecker.CheckResult.Success)
                {

                    Console.WriteLine("检查位置：" + item.FilePath);
                    Console.WriteLine("检查结果：" + item.Result);
                    Console.WriteLine();
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("检查位置：" + item.FilePath);
                    Console.WriteLine("检查结果：" + item.Result);

                    if (!string.IsNullOrWhiteSpace(item.ErrorInfo))
                    {
                        Console.WriteLine("异常信息："+item.ErrorInfo);
                        Console.WriteLine();
                    }
                    else
                    {
                        Console.WriteLine("错误编号：" + item.ErrorNumber);
                        Console.WriteLine("错误类型：" + item.Type);
                        Console.WriteLine("误用元素：" + item.Element);
                        Console.WriteLine("错误行号：" + item.LineNumber);
                        Console.WriteLine();
                    }
                }
            }
        }
    }
}
