using Diagnosis.Model;
using Diagnosis.Util;
using LuaNet;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Diagnosis.ViewModel
{
    /// <summary>
    /// The view model of the help system's console page (DiagnosticConsole): the same Lua console as
    /// DConsoleViewModel (history on Up/Down, Return runs, print/pin/clear/help), with localised texts.
    /// </summary>
    public class DConsoleViewModelEx : BaseViewModel, IDisposable
    {
        private DiagnosticConsole console;
        private readonly NLua_D lua = new NLua_D();
        private readonly List<string> inputList = new List<string>();
        /// <summary>
        /// -1 means no history yet. After every run the index points at the newest entry.
        /// </summary>
        private int currentIndex = -1;
        private readonly System.Windows.Input.KeyBinding enterKey;
        private readonly System.Windows.Input.KeyBinding upKey;
        private readonly System.Windows.Input.KeyBinding downKey;
        private readonly ObservableCollection<PinData> pinDatas = new ObservableCollection<PinData>();
        private bool isDisposed;

        public ObservableCollection<PinData> PinDatas
        {
            get { return pinDatas; }
        }

        public DConsoleViewModelEx(DiagnosticConsole diagnosticConsole)
        {
            console = diagnosticConsole;
            upKey = new System.Windows.Input.KeyBinding()
            {
                Key = System.Windows.Input.Key.Up,
                Command = new RelayCommand(s =>
                {
                    // History recall is skipped while the drop-down is open or multiline is
                    // checked. The null check covers key presses that arrive after Dispose.
                    if (console == null || console.input.ComboBox.IsDropDownOpen || console.multiline.IsChecked == true)
                        return;
                    PreInput();
                })
            };
            downKey = new System.Windows.Input.KeyBinding()
            {
                Key = System.Windows.Input.Key.Down,
                Command = new RelayCommand(s =>
                {
                    if (console == null || console.input.ComboBox.IsDropDownOpen || console.multiline.IsChecked == true)
                        return;
                    NextInput();
                })
            };
            // Return always runs the input, in multiline mode too.
            enterKey = new System.Windows.Input.KeyBinding() { Key = System.Windows.Input.Key.Return, Command = new RelayCommand(s => DoDiagonst()) };
            AddKeys();
            // The methods are found by name among non-public instance members. Renaming Print,
            // Pin, Clear or ShowHelp makes GetMethod return null.
            lua.RegisterFunction("print", this, typeof(DConsoleViewModelEx).GetMethod("Print", BindingFlags.Instance | BindingFlags.NonPublic));
            lua.RegisterFunction("pin", this, typeof(DConsoleViewModelEx).GetMethod("Pin", BindingFlags.Instance | BindingFlags.NonPublic));
            lua.RegisterFunction("clear", this, typeof(DConsoleViewModelEx).GetMethod("Clear", BindingFlags.Instance | BindingFlags.NonPublic));
            // The Lua name is help but the C# method is ShowHelp.
            lua.RegisterFunction("help", this, typeof(DConsoleViewModelEx).GetMethod("ShowHelp", BindingFlags.Instance | BindingFlags.NonPublic));
            // The timer keeps this instance reachable until Dispose unsubscribes it.
            GeneralTimer.Instance.Tick += Refresh;
        }

        public void AddKeys()
        {
            console.input.TextBox.InputBindings.Add(upKey);
            console.input.TextBox.InputBindings.Add(downKey);
            console.input.TextBox.InputBindings.Add(enterKey);
        }

        public void DeleteKeys()
        {
            console.input.TextBox.InputBindings.Remove(enterKey);
            console.input.TextBox.InputBindings.Remove(upKey);
            console.input.TextBox.InputBindings.Remove(downKey);
        }

        /// <summary>
        /// Removing a pin that is not in the collection does nothing.
        /// </summary>
        public void DeletePins(List<PinData> deletePins)
        {
            foreach (PinData pd in deletePins)
            {
                pinDatas.Remove(pd);
            }
        }

        /// <summary>Runs the input as Lua and writes the results; the input goes into the history first.</summary>
        public void DoDiagonst()
        {
            try
            {
                string input = console.input.TextBox.Text.Trim();
                if (string.IsNullOrWhiteSpace(input))
                    return;
                // Only a repeat of the newest entry is skipped. For example, "a", "a", "b", "a" is
                // stored as a, b, a.
                if (inputList.LastOrDefault() != input)
                {
                    inputList.Add(input);
                }
                currentIndex = inputList.Count - 1;
                console.input.TextBox.Clear();
                console.output.AppendText("\r>>" + input);
                // A bare help or clear becomes a call, so the registered function runs. The echo
                // above still shows what was typed.
                if (input == "help" || input == "clear")
                    input += "()";
                // Null values are left out of the result line. Each kept value is followed by ",
                // ", the last one too. For example, results 1, nil, "x" give "1,  x,  ".
                object[] result = lua.DoString(input);
                if (result != null)
                {
                    string ss = "";
                    foreach (var tem in result)
                    {
                        if (tem != null)
                            ss += tem.ToString() + ",  ";
                    }
                    console.output.AppendText("\r " + Localizer.LS("Diagnosis.ConsoleResult", "result") + ": " + ss);
                }
            }
            catch (Exception ex)
            {
                // An empty message shows the localised parse-error text with no leading line
                // break. The help text follows every error.
                console.output.AppendText(string.IsNullOrEmpty(ex.Message) ? Localizer.LS("Diagnosis.ConsoleParseError", "解析出现异常") : "\r" + ex.Message);
                ShowHelp();
            }
            finally
            {
                // This also runs on the early return for blank input, so the output still scrolls
                // and the input gets focus back.
                console.output.ScrollToEnd();
                console.input.TextBox.Focus();
            }
        }

        private void NextInput()
        {
            // Down stops at the newest entry and never wraps around.
            if (!inputList.Any() || currentIndex + 1 >= inputList.Count)
                return;
            currentIndex++;
            ShowInput(inputList[currentIndex]);
        }

        private void PreInput()
        {
            if (!inputList.Any())
                return;
            // With an empty box, Up shows the newest entry without stepping back. Otherwise it
            // steps back and stops at the oldest. For example, with history a, b, c and an empty
            // box, Up shows c, and the next Up shows b.
            if (string.IsNullOrEmpty(console.input.TextBox.Text))
                currentIndex = inputList.Count - 1;
            else if (--currentIndex < 0)
                currentIndex = 0;
            ShowInput(inputList[currentIndex]);
        }

        private void ShowInput(string text)
        {
            console.input.TextBox.Text = text;
            console.input.TextBox.SelectionLength = 0;
            // Setting SelectionStart after SelectionLength leaves the caret after the recalled
            // text with nothing selected.
            console.input.TextBox.SelectionStart = int.MaxValue;
        }

        private void Refresh(object sender, EventArgs e)
        {
            // The copy lets pins be added or deleted during an Update without breaking the
            // enumeration.
            foreach (PinData pd in pinDatas.ToList())
            {
                pd.Update();
            }
        }

        private void ShowHelp()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine(Localizer.LS("Diagnosis.ConsoleHelpTitle", "当前控制台仅支持以下命令"));
            sb.AppendLine(Localizer.LS("Diagnosis.ConsoleHelpPin", "pin('path') 将寻址加入到监视中"));
            sb.AppendLine(Localizer.LS("Diagnosis.ConsoleHelpPrint", "print(path) 输出寻址的值"));
            sb.AppendLine(Localizer.LS("Diagnosis.ConsoleHelpClear", "clear 清空当前控制台内容"));
            sb.AppendLine(Localizer.LS("Diagnosis.ConsoleHelpHelp", "help 查看支持的命令"));
            console.output.AppendText(sb.ToString());
        }

        private void Clear()
        {
            console.output.Text = string.Empty;
        }

        private void Pin(string path)
        {
            if (string.IsNullOrEmpty(path) || !IsValidPath(path))
            {
                console.output.AppendText("\r " + Localizer.LS("Diagnosis.ConsoleInvalidPin", "Invalid Path，the object for Path should be ValueType."));
                return;
            }
            // Pinning the same path twice is ignored without a message.
            if (pinDatas.Any(pd => pd.Path == path))
                return;
            pinDatas.Add(new PinData(path));
        }

        private static bool IsValidPath(string path)
        {
            try
            {
                // Only the first matching prefix is stripped, in this order, so Prefix_G is tried
                // before Brief_Prefix_G.
                if (path.StartsWith(CNC.Prefix_G))
                    path = path.Substring(CNC.Prefix_G.Length);
                else if (path.StartsWith(CNC.Brief_Prefix_G))
                    path = path.Substring(CNC.Brief_Prefix_G.Length);
                else if (path.StartsWith(CNC.Prefix_Sharp))
                    path = path.Substring(CNC.Prefix_Sharp.Length);
                MemberAccessor ma = G.GetAccessor(path);
                return ma != null && ma.IsSimpleType;
            }
            catch
            {
                // Any exception from the lookup counts as an invalid path.
                return false;
            }
        }

        /// <summary>A table of the object tree prints its object (by its __p path); anything else prints itself.</summary>
        private void Print(object v)
        {
            if (v == null)
                return;
            string text = v.ToString();
            // Only a table carrying __p is expanded. A table without it, or one whose path
            // resolves to null, prints its own ToString.
            if (NLua.IsLuaTable(v))
            {
                object p = lua.FindTable(v, "__p");
                if (p != null)
                {
                    // The path is compared as a string. Phoenix.G lists every global from CNC.GS()
                    // instead of a single object.
                    if (p.ToString() == "Phoenix.G")
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (KeyValuePair<string, object> item in CNC.GS())
                        {
                            sb.AppendFormat("\n\t {0} : {1}", item.Key, item.Value == null ? "null" : item.Value.ToString());
                        }
                        text = sb.ToString();
                    }
                    else
                    {
                        object obj = CNC.GetObject(p.ToString());
                        if (obj != null)
                        {
                            StringBuilder sb = new StringBuilder(obj.ToString());
                            foreach (PropertyInfo pi in obj.GetType().GetProperties())
                            {
                                // Indexers are skipped because GetValue without index arguments
                                // throws for them. A getter that throws shows its message in place
                                // of a value.
                                if (!pi.CanRead || pi.GetIndexParameters().Length > 0)
                                    continue;
                                try
                                {
                                    sb.AppendFormat("\r\n\t {0} : {1}", pi.Name, pi.GetValue(obj, null));
                                }
                                catch (Exception e)
                                {
                                    sb.AppendFormat("\r\n\t {0} : {1}", pi.Name, e.Message);
                                }
                            }
                            text = sb.ToString();
                        }
                    }
                }
            }
            console.output.AppendText("\r" + text);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
                return;
            // Dispose runs its body once; further calls return at the check above.
            GeneralTimer.Instance.Tick -= Refresh;
            lua.Dispose();
            // With console null, the Up and Down commands do nothing.
            console = null;
            isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
