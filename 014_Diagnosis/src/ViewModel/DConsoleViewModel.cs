/*
 * Runs a Lua-backed diagnostic console: the Enter key sends the input box text to a Lua engine,
 * and the output box shows the echo, any results and any printed values. Up and Down walk a
 * history of distinct consecutive inputs. Lua scripts can call only the four private methods
 * registered by name, which are print, pin, clear and help. Pinned paths are kept in PinDatas,
 * which refreshes on the shared timer only between AddTimerTick and DeleteTimerTick. Dispose
 * releases the Lua engine and the input control and drops the console reference; DeleteKeys and
 * DeleteTimerTick are separate calls.
 */
using Diagnosis.Model;
using Diagnosis.Util;
using LuaNet;
using Obledex.Phoenix.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Diagnosis.ViewModel
{
    /// <summary>
    /// 诊断控制台ViewModel
    /// </summary>
    public class DConsoleViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// View whose input and output controls every method reads and writes; it is set to null by
        /// Dispose, after which the Up and Down commands do nothing.
        /// </summary>
        DConsole console;
        private NLua_D lua = new NLua_D();
        /// <summary>
        /// History of submitted inputs, oldest first, with no two equal entries next to each other.
        /// </summary>
        private List<string> inpuList = new List<string>();
        /// <summary>
        /// Position in the history that recall is showing; it stays -1 until the first input is
        /// cached.
        /// </summary>
        private int currentIndex = -1;
        private System.Windows.Input.KeyBinding enterKey;
        private System.Windows.Input.KeyBinding upKey;
        private System.Windows.Input.KeyBinding downKey;
        /// <summary>
        /// Watched paths, at most one entry per path string, refreshed by Refresh.
        /// </summary>
        ObservableCollection<PinData> pinDatas;
        public ObservableCollection<PinData> PinDatas
        {
            get
            {
                return pinDatas;
            }
        }
        private bool _isDisposed;

        /// <summary>
        /// Builds the commands and key bindings and attaches them to the input box, then exposes
        /// the Lua functions, so the view must already have its input control.
        /// </summary>
        public DConsoleViewModel(DConsole dConsole)
        {
            pinDatas = new ObservableCollection<PinData>();
            console = dConsole;
            // History recall runs only when the input's drop-down is closed and multiline mode is
            // off; otherwise the Up key is handled and nothing happens.
            System.Windows.Input.ICommand upCommand = new RelayCommand(s =>
            {
                if (console == null)
                    return;

                if (console.input.ComboBox.IsDropDownOpen == true)
                    return;

                if (console.multiline.IsChecked == false)
                    PreInput();
            });

            System.Windows.Input.ICommand downCommand = new RelayCommand(s =>
            {
                if (console == null)
                    return;

                if (console.input.ComboBox.IsDropDownOpen == true)
                    return;

                if (console.multiline.IsChecked == false)
                    NextInput();
            });

            System.Windows.Input.ICommand enterCommand = new RelayCommand(s =>
            {
                DoDiagonst();
            });            

            // The bindings are kept in fields so DeleteKeys can remove the same instances later.
            upKey = new System.Windows.Input.KeyBinding() { Key = System.Windows.Input.Key.Up, Command = upCommand };
            downKey = new System.Windows.Input.KeyBinding() { Key = System.Windows.Input.Key.Down, Command = downCommand };
            enterKey = new System.Windows.Input.KeyBinding() { Key = System.Windows.Input.Key.Return, Command = enterCommand };
            AddKeys();
            RegisterLuaFunction();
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
        /// Each Lua name is bound to a private instance method found by reflection, so renaming one
        /// of those methods makes GetMethod return nothing for it.
        /// </summary>
        private void RegisterLuaFunction()
        {
            lua.RegisterFunction("print", this, typeof(DConsoleViewModel).GetMethod("Print", BindingFlags.Instance | BindingFlags.NonPublic));
            lua.RegisterFunction("pin", this, typeof(DConsoleViewModel).GetMethod("Pin", BindingFlags.Instance | BindingFlags.NonPublic));
            lua.RegisterFunction("clear", this, typeof(DConsoleViewModel).GetMethod("Clear", BindingFlags.Instance | BindingFlags.NonPublic));
            lua.RegisterFunction("help", this, typeof(DConsoleViewModel).GetMethod("ShowHelp", BindingFlags.Instance | BindingFlags.NonPublic));
        }

        /// <summary>
        /// 执行诊断
        /// </summary>
        public void DoDiagonst()
        {
            // Because the work sits in a try with a finally, the early return on empty input still
            // scrolls the output and refocuses the input.
            try
            {
                string input = console.input.TextBox.Text.Trim();

                if (string.IsNullOrWhiteSpace(input))
                    return;
                // The text is cached and cleared before it runs, so a failing command is still in
                // the history and can be recalled with Up.
                CacheInput(input);
                console.input.TextBox.Clear();
                string print_input = "\r>>" + input;
                console.output.AppendText(print_input);
                
                // A bare word is not a valid Lua statement, so typing help or clear on its own is
                // rewritten as a call before it runs.
                if (input.Trim().Equals("help") || input.Trim().Equals("help()"))
                    input = "help()";

                if (input.Trim().Equals("clear") || input.Trim().Equals("clear()"))
                    input = "clear()";
                object[] result = lua.DoString(input);
                if (result != null)
                {
                    string ss = "";
                    // Results are joined with a trailing separator and nulls are skipped; for
                    // example, the results 1, nil and "x" print as "1,  x,  ".
                    foreach (var tem in result)
                    {
                        if (tem != null)
                            ss += tem.ToString() + ",  ";
                    }
                    console.output.AppendText("\r result: " + ss);
                }

            }
            catch (Exception ex)
            {
                // Any parse or runtime error shows its message and then the help text.
                console.output.AppendText(string.IsNullOrEmpty(ex.Message) ? "解析出现异常" : "\r" + ex.Message);
                ShowHelp();
            }
            finally
            {
                console.output.ScrollToEnd();
                console.input.TextBox.Focus();
            }

        }

        /// <summary>
        /// LastOrDefault returns null only for an empty history, since cached inputs are trimmed
        /// and never blank. Repeating the last entry adds nothing and leaves currentIndex where it
        /// is.
        /// </summary>
        private void CacheInput(string input)
        {
            if (inpuList.LastOrDefault() == null)
            {
                inpuList.Add(input);
                this.currentIndex = 0;
            }
            else
            {
                if (inpuList.Last() != input)
                {
                    inpuList.Add(input);
                    this.currentIndex = inpuList.Count - 1;
                }
            }
        }

        /// <summary>
        /// Moves one entry newer and stops at the newest. With history [a, b, c] at index 2, a
        /// further Down raises the index to 3, puts it back to 2, and leaves the text unchanged.
        /// </summary>
        private void NextInput()
        {
            if (!inpuList.Any())
                return;
            if (++currentIndex >= inpuList.Count)
            {
                currentIndex--;
                return;
            }
            string nextInput = inpuList[currentIndex];
            console.input.TextBox.Text = nextInput;
            console.input.TextBox.SelectionLength = 0;
            // Clears the selection and moves the caret to the end of the recalled text.
            console.input.TextBox.SelectionStart = int.MaxValue;
        }

        private void PreInput()
        {
            //按下向上键时，如果控制台为空则显示历史记录的最后一条
            if (!inpuList.Any())
                return;
            // The input box is emptied after each run, so the first Up jumps to the newest entry.
            // Later presses step back and stop at index 0; for example, with [a, b, c] the presses
            // show c, then b, then a, then a again.
            if (string.IsNullOrEmpty(console.input.TextBox.Text))
                currentIndex = inpuList.Count - 1;
            else if (--currentIndex < 0)
                currentIndex = 0;
            string preInput = inpuList[currentIndex];
            console.input.TextBox.Text = preInput;
            console.input.TextBox.SelectionLength = 0;
            console.input.TextBox.SelectionStart = int.MaxValue;

        }

        /// <summary>
        /// Paths in the list that are not pinned are skipped, because Remove on an
        /// ObservableCollection returns false for an item it does not hold.
        /// </summary>
        public void DeletePins(List<PinData> deletePins)
        {
            foreach(PinData pd in deletePins)
            {
                PinDatas.Remove(pd);
            }
        }

        /// <summary>
        /// Timer Tick handler; each call to AddTimerTick adds one more subscription, so calls
        /// should be paired with DeleteTimerTick.
        /// </summary>
        public void Refresh(object s, EventArgs e)
        {
            foreach (PinData pd in pinDatas)
            {
                pd.Update();
            }
        }

        public void AddTimerTick()
        {
            GeneralTimer.Instance.Tick +=Refresh;
        }

        public void DeleteTimerTick()
        {
            GeneralTimer.Instance.Tick -= Refresh;
        }

        private void ShowHelp()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("\r\n当前控制台仅支持以下命令");
            sb.AppendLine("pin('path') 将寻址加入到监视中");
            sb.AppendLine("print(path) 输出寻址的值");
            sb.AppendLine("clear 清空当前控制台内容");
            sb.AppendLine("help 查看支持的命令");
            console.output.AppendText(sb.ToString());
        }

        private void Clear()
        {
            console.output.Text = string.Empty;
        }

        /// <summary>
        /// Strips at most one known prefix, checking Prefix_G, then Brief_Prefix_G, then
        /// Prefix_Sharp. The rest of the path must resolve to an accessor of a simple type. Any
        /// exception from the lookup counts as invalid.
        /// </summary>
        private bool IsValidPath(string path)
        {
            try
            {
                if (path.StartsWith(CNC.Prefix_G))
                {
                    path = path.Substring(CNC.Prefix_G.Length);
                }
                else if (path.StartsWith(CNC.Brief_Prefix_G))
                {
                    path = path.Substring(CNC.Brief_Prefix_G.Length);
                }
                else if (path.StartsWith(CNC.Prefix_Sharp))
                {
                    path = path.Substring(CNC.Prefix_Sharp.Length);
                }
                MemberAccessor ma = Obledex.Phoenix.Framework.G.GetAccessor(path);
                if (ma == null)
                    return false;
                if (!(ma.IsSimpleType))
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reached from Lua as pin('path'). The unstripped path is stored, so paths that differ
        /// only by their prefix are pinned separately.
        /// </summary>
        private void Pin(string path)
        {
            if (string.IsNullOrEmpty(path) || !IsValidPath(path))
            {
                console.output.AppendText("\r Invalid Path，the object for Path should be ValueType.");
                return;
            }
            // A path that is already pinned is ignored without any message.
            if (pinDatas.Where(pd => pd.Path == path).Any())
                return;
            pinDatas.Add(new PinData(path));
        }

        /// <summary>
        /// Reached from Lua as print(value). Ordinary values print with ToString. A Lua table that
        /// holds a __p field is treated as a path and is expanded according to that path.
        /// </summary>
        private void Print(object v)
        {
            if (v == null)
                return;
            string print_string = null;
            print_string = v.ToString();
            if (LuaNet.NLua.IsLuaTable(v))
            {
                object __p = lua.FindTable(v, "__p");
                if (__p != null)
                {
                    // The root path lists every key and value from the dictionary that CNC.GS
                    // returns, one per line, printing a null value as "null".
                    if (__p.ToString().Equals("Phoenix.G"))
                    {
                        var dict = CNC.GS();
                        StringBuilder sb = new StringBuilder();
                        foreach (KeyValuePair<string, object> item in dict)
                        {
                            string value = item.Value == null ? "null" : item.Value.ToString();
                            sb.AppendFormat("\n\t {0} : {1}", item.Key, value);
                        }
                        print_string = sb.ToString();
                    }
                    else if (__p.ToString().Equals(string.Concat(CNC.Prefix_G, "Spruce")) || __p.ToString().Equals(string.Concat(CNC.Prefix_Sharp, ".Spruce")))
                    {
                        // Spruce paths, in either prefix form, print an empty line.
                        print_string = string.Empty;
                        //如果是Spruce的话则什么都不输出
                    }
                    else
                    {
                        // If CNC.GetObject returns null, the table's own ToString text is printed.
                        object obj = CNC.GetObject(__p.ToString());
                        if (obj != null)
                        {
                            print_string = FindObjectItems(obj);
                        }
                    }
                }
            }
            console.output.AppendText("\r" + print_string);

        }

        /// <summary>
        /// Builds a readable dump: the object's ToString first, then its elements or properties.
        /// Lists are indexed by position and dictionaries by key.
        /// </summary>
        private string FindObjectItems(object obj)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.AppendLine(obj.ToString());
                if (obj is System.Collections.IList)
                {
                    var list = obj as System.Collections.IList;
                    for (int i = 0; i < list.Count; i++)
                    {
                        var item = list[i];
                        sb.AppendFormat("\r\n\t {0} : {1}", i, item != null ? item.ToString() : "null");
                    }
                }
                else if (obj is System.Collections.IDictionary)
                {
                    var dict = obj as System.Collections.IDictionary;
                    foreach (var key in dict.Keys)
                    {
                        var item = dict[key];
                        sb.AppendFormat("\r\n\t {0} : {1}", key, item != null ? item.ToString() : "null");
                    }
                }
                else if (obj is System.Array)
                {
                    var items = obj as System.Array;
                    for (int i = 0; i < items.Length; i++)
                    {
                        sb.AppendFormat("\r\n\t\t [{0}] : {1}", i.ToString(), items.GetValue(i).ToString());
                    }
                }
                else
                {
                    // Other objects list their public properties. Array properties are listed
                    // element by element. Indexers are shown as [Item] without being read. Strings
                    // and value types print directly, and any other value prints inside brackets.
                    foreach (PropertyInfo pi in obj.GetType().GetProperties())
                    {
                        try
                        {
                            if (pi.CanRead == false)
                                continue;
                            else if (pi.PropertyType.IsArray)
                            {
                                var arrayObj = pi.GetValue(obj, null);
                                if (arrayObj == null)
                                    sb.AppendFormat("\r\n\t {0} : {1}", pi.Name, "null");
                                else
                                {
                                    var tem = arrayObj as Array;
                                    sb.AppendFormat("\r\n\t {0}:", pi.Name);
                                    for (int i = 0; i < tem.Length; i++)
                                    {
                                        sb.AppendFormat("\r\n\t\t [{0}] : {1}", i.ToString(), tem.GetValue(i).ToString());
                                    }
                                }

                            }
                            else if (pi.GetIndexParameters().Length > 0)
                            {
                                sb.AppendFormat("\r\n\t {0} : [{1}]", pi.Name, "Item");
                            }
                            else if (pi.GetValue(obj, null) is string || pi.GetValue(obj, null) is ValueType)
                            {
                                sb.AppendFormat("\r\n\t {0} : {1}", pi.Name, pi.GetValue(obj, null));
                            }
                            else
                            {
                                sb.AppendFormat("\r\n\t {0} : [{1}]", pi.Name, pi.GetValue(obj, null));
                            }
                        }
                        catch (Exception e)
                        {
                            // A property that throws shows its exception message in place of a
                            // value, and the listing continues with the next property.
                            sb.AppendFormat("\r\n\t {0} : {1}", pi.Name, e.Message);
                            continue;
                        }
                    }
                }
                return sb.ToString();
            }
            catch (Exception e)
            {
                // If the dump fails outside a single property, the message is appended to whatever
                // was already collected.
                sb.AppendLine("\r\n\t " + e.Message);
                return sb.ToString();
            }
        }
        /// <summary>
        /// The _isDisposed flag makes repeat calls do nothing. The key bindings and the timer
        /// subscription are not removed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;
            lua.Dispose();
            console.input?.Dispose();
            // Dropping the view reference makes the Up and Down commands return early from then
            // on.
            console = null;
            _isDisposed = true;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
