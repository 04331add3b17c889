/*
 * Exposes a Lua-callable Yes/No dialog that can answer itself after a countdown.
 * SetCustomMessageBoxEx registers ShowYesNoTimer with Lua once. Each call picks an owner window,
 * maps the icon name, builds a CustomMessageBoxWindowEx, attaches a CustomTimer and then blocks in
 * ShowDialog. The timer reads its settings from a Lua table and ticks on a worker thread. It
 * changes the dialog's text, result and open state only through the window's dispatcher-marshalled
 * methods, and the caller gets the final result back as the enum's name string.
 */
using LuaNet;
using System;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using static Obledex.Phoenix.UI.Interactions.Scripts;

namespace UISource
{
   public class CustomMessageBoxEx
    {
        //  检查方法是否已经被注册过
        private static bool isRegisterFunction = false;
        // 获取对话框的所有者窗口
        private static Window GetOwnerWindow()
        {
            WindowCollection windows = Application.Current.Windows;
            if (windows == null || windows.Count <= 0)
                return Application.Current.MainWindow;

            bool isfind = false;
            Window foundWindow = null;
            // Scans from the most recently listed window backwards, reading IsThreadModal
            // synchronously on each window's dispatcher thread; the loop stops at the first window
            // where it is true and leaves foundWindow pointing at it.
            for (int i = windows.Count - 1; i >= 0; i--)
            {
                foundWindow = windows[i];
                //  判断对话框样式(模态还是非模态)
                foundWindow.Dispatcher.Invoke(new Action(() =>
                {
                    isfind = System.Windows.Interop.ComponentDispatcher.IsThreadModal;
                }));
                if (isfind)
                {
                    break;
                }
            }

            // If no window's thread reports a modal state, foundWindow still holds the first
            // listed window, but the main window is returned instead.
            if (!isfind)
            {
                return Application.Current.MainWindow;
            }

            return foundWindow;
        }
        // 获取消息对话框图标
        private static MessageBoxImage GetIcon(string icon)
        {
            var messageBoxIcon = MessageBoxImage.None;
            // Matching is exact and case-sensitive, and null, empty or unknown names keep the
            // default None. The aliases fold onto four glyphs: "Stop" and "Error" give Hand,
            // "Warning" gives Exclamation and "Information" gives Asterisk.
            switch (icon)
            {
                case "None":
                    messageBoxIcon = MessageBoxImage.None;
                    break;
                case "Hand":
                    messageBoxIcon = MessageBoxImage.Hand;
                    break;
                case "Question":
                    messageBoxIcon = MessageBoxImage.Question;
                    break;
                case "Exclamation":
                    messageBoxIcon = MessageBoxImage.Exclamation;
                    break;
                case "Asterisk":
                    messageBoxIcon = MessageBoxImage.Asterisk;
                    break;
                case "Stop":
                    messageBoxIcon = MessageBoxImage.Hand;
                    break;
                case "Error":
                    messageBoxIcon = MessageBoxImage.Hand;
                    break;
                case "Warning":
                    messageBoxIcon = MessageBoxImage.Exclamation;
                    break;
                case "Information":
                    messageBoxIcon = MessageBoxImage.Asterisk;
                    break;
            }
            return messageBoxIcon;
        }
        
        // 显示消息对话框
        public static String ShowYesNoTimer(string messageBoxText, string caption, string yesButtonText, string noButtonText, string icon, object timerConfig)
        {
            Window owner = GetOwnerWindow();
            MessageBoxImage messageBoxIcon = GetIcon(icon);

            // The window gets the YesNo layout, and the two captions pass through the window's
            // setters, which run them through TryAddKeyboardAccellerator.
            var msg = new CustomMessageBoxWindowEx(messageBoxText, caption, MessageBoxButton.YesNo, messageBoxIcon)
            {
                YesButtonText = yesButtonText,
                NoButtonText = noButtonText,
                Owner = owner
            };

            // Created before ShowDialog so the countdown runs while the dialog is open; the
            // constructor starts the timer at once when an Interval is configured, so ticks count
            // from this point.
            new CustomTimer(msg, timerConfig);

            // Blocks until the dialog closes, whether by a button, Enter, Escape, the title bar or
            // the timer's CloseEx.
            msg.ShowDialog();

            // Returns the enum name: "Yes" or "No" from the buttons or the timer, "Cancel" from
            // Escape, and "None" if the window closes without anything setting Result.
            return msg.Result.ToString();

        }
        // 注册lua接口
        public static void SetCustomMessageBoxEx()
        {
            // The static flag turns repeated calls into no-ops, so the Lua name is registered only
            // once.
            if (isRegisterFunction)
            {
                return;
            }
            // Reflection finds the public static ShowYesNoTimer and binds it to the Lua name
            // Input.ShowYesNoTimer, passing null as the target object.
            Lua.RegisterFunction("Input.ShowYesNoTimer", null, typeof(CustomMessageBoxEx).GetMethod("ShowYesNoTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static));
            isRegisterFunction = true;
        }
        /// <summary>
        /// Drives the automatic close of one dialog. Each tick updates a counter suffix, and after
        /// final / interval ticks the timer sets the result and closes the window.
        /// </summary>
        internal class CustomTimer
        {
            System.Timers.Timer timer;
            CustomMessageBoxWindowEx messageBoX;
            /// <summary>
            /// Base text captured once, so each tick's suffix replaces the previous one instead of
            /// piling up.
            /// </summary>
            string message = null;
            /// <summary>
            /// Tick length in milliseconds. It stays 0 when the table lacks Interval, and then the
            /// timer is never started.
            /// </summary>
            int interval = 0;
            /// <summary>
            /// Suffix mode: "asc" counts up, "desc" counts down, and any other value leaves the
            /// text unchanged.
            /// </summary>
            string elapsed = null;
            /// <summary>
            /// Total duration in the same unit as interval; the tick budget is the integer quotient
            /// final / interval.
            /// </summary>
            int final = 0;
            /// <summary>
            /// Result applied on timeout: "Yes" gives Yes, and any other value, including null,
            /// gives No.
            /// </summary>
            string finalElapsed = null;
            int count = 0;

            public CustomTimer(CustomMessageBoxWindowEx msg, object timerConfig)
            {
                messageBoX = msg;

                message = messageBoX.Message;

                // Reads the Lua table as key/value pairs. Keys are matched case-sensitively on
                // their string form, unknown keys are ignored, and Convert.ToInt32 throws if a
                // numeric entry cannot be converted.
                var dic = new LuaNet.NLua().GetTableItems(timerConfig);
                if (dic != null && dic.Count > 0)
                {
                    foreach (var item in dic)
                    {
                        switch (Convert.ToString(item.Key))
                        {
                            case "Interval":
                                interval = Convert.ToInt32(item.Value);
                                break;
                            case "Elapsed":
                                elapsed = Convert.ToString(item.Value);
                                break;
                            case "final":
                                final = Convert.ToInt32(item.Value);
                                break;
                            case "finalElapsed":
                                finalElapsed = Convert.ToString(item.Value);
                                break;
                            default:
                                break;
                        }
                    }
                }
                timer = new System.Timers.Timer();
                Start();
            }

            public void Start()
            {
                // Without a positive Interval nothing is scheduled and the dialog waits for the
                // user; this also keeps the handler's division by interval from ever running with
                // zero.
                if (interval > 0)
                {
                    // AutoReset repeats the ticks. Elapsed fires on a thread-pool thread, which is
                    // why the handler reaches the window only through its dispatcher-invoking
                    // methods.
                    timer.AutoReset = true;
                    timer.Enabled = true;
                    timer.Interval = interval;
                    timer.Elapsed += timer_Elapsed;
                    timer.Start();
                }
            }

            public void Stop()
            {
                if (timer.Enabled)
                {
                    timer.Stop();
                }
            }

            void timer_Elapsed(object sender, ElapsedEventArgs e)
            {
                // With final 5000 and interval 1000 the budget is 5: ticks 1 to 5 see count 0 to 4
                // and update the text, and tick 6 sees count 5 and closes. If final is smaller
                // than interval, the quotient is 0 and the first tick closes the dialog.
                if (count >= final / interval)
                {
                    switch (finalElapsed)
                    {
                        case "Yes":
                            // The result is set before CloseEx, so the value is already in place
                            // when ShowDialog returns.
                            messageBoX.ResultChangeEx(System.Windows.MessageBoxResult.Yes);
                            break;
                        case "No":
                        default:
                            messageBoX.ResultChangeEx(System.Windows.MessageBoxResult.No);
                            break;
                    }
                    Stop();
                    messageBoX.CloseEx();
                    return;
                }

                switch (elapsed)
                {
                    // In the same example, "asc" shows (0) through (4) and "desc" shows (5) down
                    // to (1).
                    case "asc":
                        messageBoX.MessageChangeEx(message + string.Format("  ({0})", count));
                        break;
                    case "desc":
                        messageBoX.MessageChangeEx(message + string.Format("  ({0})", final / interval - count));
                        break;
                }
                count++;
            }
        }
    }
}
