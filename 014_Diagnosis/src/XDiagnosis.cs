/*
 * Exported lifecycle component that opens the diagnosis window from a keyboard shortcut and loads
 * an embedded diagnostic Lua script into two Lua states. Launch either registers a window hotkey
 * on the main window or installs a KeyboardHook whose key-down events are matched against the
 * stored modifier bits and key. Each trigger goes through AsyncShowDiagnosis, which starts a new
 * STA background thread only when none is running; that thread shows the modal window and clears
 * mainWindows when it returns. The help window follows the same thread-and-field pattern, and
 * CloseDiagnosis and Dispose close open windows through their own dispatchers.
 */
using Diagnosis.PInvoke;
using System;
using Obledex.Phoenix.Framework;
using System.Windows;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.ComponentModel.Composition;
using System.IO;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.UI.Interactions;
using System.Windows.Input;
using LuaNet;

namespace Diagnosis
{
    /// <summary>
    /// Diagnoisis 实现
    /// </summary>
    [Export("Diagnosis")]
    public class XDiagnosis : ILifeCycle, IDisposable
    {
        #region Members
        /// <summary>
        /// Static, so the double-checked thread creation in both async show methods is serialized
        /// across all instances.
        /// </summary>
        private static readonly object lockObj = new object();
        private static string diagnosisDirPath = string.Empty;
        /// <summary>
        /// Non-null from the window's construction until its dialog returns; IsShowing,
        /// CloseDiagnosis and Dispose read it from other threads.
        /// </summary>
        private MainWindows mainWindows;
        private KeyboardHook keyboardHook;
        /// <summary>
        /// The last started window thread; once it is no longer alive, the next trigger may start
        /// another.
        /// </summary>
        private Thread windowThread;
        private BaseWindow helpSystem; 
        private Thread helpSystemThread;

        /// <summary>
        /// HotkeyModifiers bits OR-ed together, read by CompareToCustomizedHotKey in hook mode and
        /// cast back for RegisterHotkey otherwise.
        /// </summary>
        private uint shortcutModifiers;
        private Key shortcutKey;
        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public XDiagnosis() : this("Diagnosis")
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">实现名称</param>
        public XDiagnosis(string name)
        {
        }
        #endregion

        /// <summary>
        /// 诊断文件目录
        /// </summary>
        public static string DiagnosisDirPath
        {
            get
            {
                if (string.IsNullOrWhiteSpace(diagnosisDirPath))
                {
                    // Built once and cached: ActiveConfigDir plus "_Diagnosis\", made absolute,
                    // created if missing, with the trailing separator kept. Later changes to
                    // ActiveConfigDir are not picked up.
                    diagnosisDirPath = Path.GetFullPath(Path.Combine(Runtime.Instance.Setting.ActiveConfigDir, "_Diagnosis\\"));
                    if (!Directory.Exists(diagnosisDirPath))
                    {
                        Directory.CreateDirectory(diagnosisDirPath);
                    }
                }

                return diagnosisDirPath;
            }
        }

        #region ILifeCycle接口
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="initEvent">初始化事件</param>
        public void Initialize(AutoResetEvent initEvent)
        {
            // There is nothing to prepare, so the waiting side is released at once.
            initEvent.Set();
        }

        /// <summary>
        /// 运行
        /// </summary>
        public void Launch()
        {
            // Uses window-hotkey mode, not the keyboard hook.
            Launch(false);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Terminate()
        {
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="uninitEvent">退出事件</param>
        public void Uninitialize(AutoResetEvent uninitEvent)
        {
            uninitEvent.Set();
        }
        #endregion

        /// <summary>
        /// 运行
        /// </summary>
        public void Launch(bool isHook = false)
        {
            if (isHook)
            {
                // Hook mode stores Ctrl+Shift+D in the fields that CompareToCustomizedHotKey
                // reads, and it starts listening at once without waiting for the runtime.
                shortcutModifiers = (uint)HotkeyModifiers.MOD_CONTROL_SHIFT;
                shortcutKey = Key.D;
                keyboardHook = new KeyboardHook();
                keyboardHook.KeyDownEvent += new KeyboardHook.KeyDownEventDelegate(KeyDownProcess);
            }
            else
            {
                // The window hotkey needs the main window, so registration waits for
                // Runtime.Launched. If there is no main window, this only logs and no hotkey
                // exists.
                Runtime.Instance.Launched += (obj, arg) =>
                {
                    if (Application.Current.MainWindow == null)
                    {
                        Log.Inner("Diagnosis : Can not find main window");
                        return;
                    }

                    RegisterHotkey.Register(Application.Current.MainWindow,
                                        HotkeyModifiers.MOD_CONTROL_SHIFT,
                                        Key.D,
                                        new RegisterHotkey.HotkeyCallBackEventHandler(AsyncShowDiagnosis));

                    // Ties unregistration to the window's lifetime through MainWindow_Closing.
                    Application.Current.MainWindow.Closing += MainWindow_Closing;
                };
            }

            // Loaded into both Lua states right away in either mode, not on Launched.
            LoadLuaScript(Scripts.Lua);
            LoadLuaScript(LuaRuntime.MainLua);
        }

        // 关闭主窗口之后解除关联
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Senders that are not a Window are ignored.
            Window window = sender as Window;
            if (window != null)
            {
                RegisterHotkey.Unregister(window, new RegisterHotkey.HotkeyCallBackEventHandler(AsyncShowDiagnosis));
                RegisterHotkey.Unregister(window, new RegisterHotkey.HotkeyCallBackEventHandler(AsyncShowHelpSystem));
            }
        }

        /// <summary>
        /// 运行
        /// </summary>
        /// <param name="shortcutDescription">快捷键的文字描述</param>
        public void Launch(string shortcutDescription, bool isHook = false)
        {
            // If the description cannot be parsed, Launch falls back to the default Ctrl+Shift+D
            // binding, which replaces any modifier bits set before the failure when the hook is used.
            if(!ParseShortcutDescription(shortcutDescription)) // 解析失败表示当前描述无效
            {
                Launch(isHook);
                return;
            }

            if (isHook)
            {
                // Uses the parsed modifiers and key instead of the Ctrl+Shift+D default.
                keyboardHook = new KeyboardHook();
                keyboardHook.KeyDownEvent += new KeyboardHook.KeyDownEventDelegate(KeyDownProcess);
            }
            else
            {
                // Unlike Launch(bool), registration happens immediately, so the main window must
                // already exist when this runs.
                RegisterHotkey.Register(Application.Current.MainWindow,
                                 (HotkeyModifiers)shortcutModifiers,
                                 shortcutKey,
                                 new RegisterHotkey.HotkeyCallBackEventHandler(AsyncShowDiagnosis));

                Application.Current.MainWindow.Closing += MainWindow_Closing;
            }

            LoadLuaScript(Scripts.Lua);
            LoadLuaScript(LuaRuntime.MainLua);
        }

        /// <summary>
        /// 将快捷键文字描述转化为值
        /// </summary>
        /// <param name="description">文字描述</param>
        /// <returns>true: 表示解析成功</returns>
        private bool ParseShortcutDescription(string description)
        {
            bool isSuccessful = true;
            try
            {
                // Tokens are split on single spaces, and the empty tokens left by repeated spaces
                // are skipped. CTRL, ALT, SHIFT and WIN must be uppercase and OR their bits into
                // shortcutModifiers. Any other token is parsed as a Key ignoring case, and the
                // last one wins. "CTRL ALT F5" gives control|alt with Key.F5. "ctrl d" returns
                // false because "ctrl" is not a Key name, and so does a null description, which
                // throws inside the try.
                string[] desArray = description.Split(' ');// 以空格
                if (desArray == null || desArray.Length == 0)
                {
                    return false;
                }

                foreach (string item in desArray)
                {
                    if (string.IsNullOrWhiteSpace(item))
                    {
                        continue;
                    }

                    switch (item)
                    {
                        case "CTRL":
                            this.shortcutModifiers |= (uint)HotkeyModifiers.MOD_CONTROL;
                            break;
                        case "ALT":
                            this.shortcutModifiers |= (uint)HotkeyModifiers.MOD_ALT;
                            break;
                        case "SHIFT":
                            this.shortcutModifiers |= (uint)HotkeyModifiers.MOD_SHIFT;
                            break;
                        case "WIN":
                            this.shortcutModifiers |= (uint)HotkeyModifiers.MOD_WIN;
                            break;
                        default:
                            this.shortcutKey = (Key)Enum.Parse(typeof(Key), item, true);
                            break;
                    }
                }
            }
            catch
            {
                isSuccessful = false;
            }

            return isSuccessful;
        }

        /// <summary>
        /// 加载lua脚本
        /// </summary>
        /// <param name="nLua">Lua</param>
        private void LoadLuaScript(LuaNet.NLua nLua)
        {
            // Reads the embedded MemoryReferenceInfo.lua by its manifest resource name and runs it
            // under that chunk name, which Lua uses in its error messages.
            using (Stream stream = Assembly.GetAssembly(typeof(XDiagnosis)).GetManifestResourceStream("Diagnosis.Resources.MemoryReferenceInfo.lua"))
            {
                stream.Position = 0;
                using (StreamReader reader = new StreamReader(stream))
                {
                    nLua.DoString(reader.ReadToEnd(), "MemoryReferenceInfo.lua");
                }
            }
        }

        // 异步打开主窗口
        private void AsyncShowDiagnosis()
        {
            try
            {
                // The outer test avoids taking the lock on every trigger, and the repeated test
                // under lockObj stops two racing triggers from both starting a thread. If the
                // window was opened through Show, mainWindows is set while windowThread is still
                // null, so neither clause holds and no second window starts.
                if ((mainWindows == null && windowThread == null) || (windowThread != null && !windowThread.IsAlive))
                {
                    lock (lockObj)
                    {
                        if ((mainWindows == null && windowThread == null) || (windowThread != null && !windowThread.IsAlive))
                        {
                            windowThread = new Thread(() =>
                            {
                                try
                                {
                                    ShowDiagnosis();
                                }
                                catch (Exception ex)
                                {
                                    // Clearing mainWindows after a failed show makes IsShowing
                                    // false, and because the thread then ends, the next trigger
                                    // can retry.
                                    MessageBox.Show(ex.Message);
                                    mainWindows = null;
                                }
                            });
                            // WPF windows need an STA thread, and the state must be set before
                            // Start. As a background thread it does not keep the process alive.
                            windowThread.TrySetApartmentState(ApartmentState.STA);
                            windowThread.IsBackground = true;
                            windowThread.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                mainWindows = null;
            }
        }

        // 异步打开帮助窗口
        private void AsyncShowHelpSystem()
        {
            try
            {
                // Same double-checked start as AsyncShowDiagnosis, guarded by helpSystem and
                // helpSystemThread instead.
                if ((helpSystem == null && helpSystemThread == null) || (helpSystemThread != null && !helpSystemThread.IsAlive))
                {
                    lock (lockObj)
                    {
                        if ((helpSystem == null && helpSystemThread == null) || (helpSystemThread != null && !helpSystemThread.IsAlive))
                        {
                            helpSystemThread = new Thread(() =>
                            {
                                try
                                {
                                    ShowHelpSystem();
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    // If the exception happened before helpSystem was assigned,
                                    // helpSystem is null here and there is nothing to unhook.
                                    if (helpSystem != null) helpSystem.Closed -= HelpSystemClosed;
                                    helpSystem = null;
                                }
                            });
                            helpSystemThread.TrySetApartmentState(ApartmentState.STA);
                            helpSystemThread.IsBackground = true;
                            helpSystemThread.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                if (helpSystem != null) helpSystem.Closed -= HelpSystemClosed;
                helpSystem = null;
            }
        }

        /// <summary>
        /// 打开主窗口
        /// </summary>
        public void ShowDiagnosis()
        {
            // Runs on whichever thread calls it: the window thread after a hotkey, or the caller
            // of Show. ShowDialog blocks until the window closes. Dispose may have cleared the
            // field from another thread meanwhile, hence the null-conditional, and clearing it
            // afterwards makes IsShowing false.
            mainWindows = new MainWindows();
            mainWindows.ShowDialog();
            mainWindows?.Dispose();
            mainWindows = null;
        }

        /// <summary>
        /// 打开帮助窗口
        /// </summary>
        public void ShowHelpSystem()
        {
            BitmapImage icon = new BitmapImage(new Uri("pack://application:,,,/Diagnosis;component/Images/ncstudio.ico", UriKind.RelativeOrAbsolute));
            helpSystem = new BaseWindow("Diagnosis.MainPage", new MainPage(), Localizer.LS("Diagnosis.HeathDefaultWindowTitle", "健康系统"), icon);
            // HelpSystemClosed clears helpSystem when the dialog closes, which lets
            // AsyncShowHelpSystem open it again.
            helpSystem.Closed += HelpSystemClosed;
            helpSystem.ShowDialog();
        }

        private void HelpSystemClosed(object sender, EventArgs e)
        {
            // Detaches itself before clearing the field, so the closed window keeps no handler.
            helpSystem.Closed -= HelpSystemClosed;
            helpSystem = null;
        }

        /// <summary>
        /// 关闭诊断
        /// </summary>
        public void CloseDiagnosis()
        {
            // The fields are copied first because the window threads clear them. Each window lives
            // on its own STA thread, so Close is marshalled through that window's Dispatcher, and
            // Invoke waits until it has run.
            var main = mainWindows;
            if (main != null)
            {
                main.Dispatcher.Invoke(new Action(main.Close));
            }

            var help = helpSystem;
            if (help != null)
            {
                help.Dispatcher.Invoke(new Action(help.Close));
            }
        }

        /// <summary>
        /// 打开或关闭诊断工具
        /// 注意：使用主线程调用，要想使用别的方式，请自行处理异步模式
        /// </summary>
        public bool Show
        {
            set
            {
                if (!value)
                {
                    return;
                }

                // Shows the window synchronously on the calling thread; false is ignored.
                ShowDiagnosis();
            }
        }
        
        /// <summary>
        /// 关闭诊断
        /// </summary>
        public bool Close
        {
            set
            {
                if (!value)
                {
                    return;
                }

                CloseDiagnosis();
            }
        }

        /// <summary>
        /// 主窗口是否打开
        /// </summary>
        public bool IsShowing
        {
            // True only while a dialog created by ShowDiagnosis is open.
            get { return mainWindows != null; }
        }

        /// <summary>
        /// 响应键盘事件，模拟快捷键
        /// </summary>
        /// <param name="e">事件log包</param>
        private void KeyDownProcess(KeyboardHookEventArgs e)
        {
            if (CompareToCustomizedHotKey(e))
            {
                // The hook reaches only the diagnosis window, never the help window.
                AsyncShowDiagnosis();
            }
        }

        // 判断当前键盘事件是不是设定的组合快捷键
        private bool CompareToCustomizedHotKey(KeyboardHookEventArgs e)
        {
            // 判断ALT
            bool currentIsALT = ((this.shortcutModifiers & (uint)HotkeyModifiers.MOD_ALT) != 0);
            // 判断CTRL
            bool currentIsCTRL = ((this.shortcutModifiers & (uint)HotkeyModifiers.MOD_CONTROL) != 0);
            // 判断WIN
            bool currentIsWIN = ((this.shortcutModifiers & (uint)HotkeyModifiers.MOD_WIN) != 0);
            // 判断SHIFT
            bool currentIsSHIFT = ((this.shortcutModifiers & (uint)HotkeyModifiers.MOD_SHIFT) != 0);
            // Modifiers must match exactly in both directions: with Ctrl+Shift+D configured,
            // Ctrl+Alt+Shift+D fails because Alt is pressed but not configured.
            if (e.isAltPressed != currentIsALT || e.isCtrlPressed != currentIsCTRL || e.isWinPressed != currentIsWIN || e.isShiftPressed != currentIsSHIFT)
            {
                return false;
            }

            // The comparison uses virtual-key codes: KeyInterop converts the WPF Key, for example
            // Key.D to 0x44, to match the hook's key value.
            if (KeyInterop.VirtualKeyFromKey(this.shortcutKey) != (int)e.Key)
            {
                return false;
            }

            return true;
        }

        #region =============IDispose===========
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">是否Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (keyboardHook != null)
                {
                    // KeyDownProcess is detached before the hook is stopped and released.
                    keyboardHook.KeyDownEvent -= KeyDownProcess;
                    keyboardHook.StopHook();
                    keyboardHook.Dispose();
                    keyboardHook = null;
                }

                if (mainWindows != null)
                {
                    // The dialog runs on its own thread, so Close goes through its Dispatcher, and
                    // Invoke blocks until the close has run.
                    mainWindows.Dispatcher.Invoke(new Action(() =>
                    {
                        mainWindows.Close();
                    }));
                    mainWindows = null;
                }
            }
        }
        #endregion
    }
}
