/*
 * On-screen keyboard button that turns its Key text into Windows Forms key codes and injects them
 * as key events when pressed. Setting Key parses the text through a static table of digits,
 * punctuation and named keys, with Enum.Parse on Keys names as the fallback. SendKey sends the
 * resulting list on a left mouse press or a touch. A single code is sent as a press and a release;
 * a two-code entry holds the first key, a modifier, while the second is pressed. The button cannot
 * take focus, so keyboard focus stays on the field receiving the keys.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;

namespace UISource
{
    /// <summary>
    /// 键盘按钮
    /// </summary>
    public class KeyboardButton : System.Windows.Controls.Button
    {
        /// <summary>
        /// 特殊键键码定义
        /// </summary>
        private static Dictionary<string, List<Keys>> specialKeyMapping;


        /// <summary>
        /// Keys are stored in upper case because ParseKey upper-cases the text before lookup; a
        /// shifted symbol maps to ShiftKey plus its base key, so "?" gives ShiftKey then
        /// OemQuestion, and SELECTALL gives ControlKey then A.
        /// </summary>
        static KeyboardButton()
        {
            specialKeyMapping = new Dictionary<string, List<Keys>>();
            specialKeyMapping.Add("1", new List<Keys> { Keys.D1 });
            specialKeyMapping.Add("2", new List<Keys> { Keys.D2 });
            specialKeyMapping.Add("3", new List<Keys> { Keys.D3 });
            specialKeyMapping.Add("4", new List<Keys> { Keys.D4 });
            specialKeyMapping.Add("5", new List<Keys> { Keys.D5 });
            specialKeyMapping.Add("6", new List<Keys> { Keys.D6 });
            specialKeyMapping.Add("7", new List<Keys> { Keys.D7 });
            specialKeyMapping.Add("8", new List<Keys> { Keys.D8 });
            specialKeyMapping.Add("9", new List<Keys> { Keys.D9 });
            specialKeyMapping.Add("0", new List<Keys> { Keys.D0 });
            specialKeyMapping.Add("BACKSPACE", new List<Keys> { Keys.Back });
            specialKeyMapping.Add("SHIFT", new List<Keys> { Keys.ShiftKey });
            specialKeyMapping.Add("CTRL", new List<Keys> { Keys.ControlKey });
            specialKeyMapping.Add("ALT", new List<Keys> { Keys.Menu });
            specialKeyMapping.Add("ESC", new List<Keys> { Keys.Escape });
            specialKeyMapping.Add("`", new List<Keys> { Keys.Oemtilde });
            specialKeyMapping.Add("~", new List<Keys> { Keys.ShiftKey, Keys.Oemtilde });
            specialKeyMapping.Add("-", new List<Keys> { Keys.OemMinus });
            specialKeyMapping.Add("_", new List<Keys> { Keys.ShiftKey, Keys.OemMinus });
            specialKeyMapping.Add("=", new List<Keys> { Keys.Oemplus });
            specialKeyMapping.Add("+", new List<Keys> { Keys.ShiftKey, Keys.Oemplus });
            specialKeyMapping.Add("[", new List<Keys> { Keys.OemOpenBrackets });
            specialKeyMapping.Add("{", new List<Keys> { Keys.ShiftKey, Keys.OemOpenBrackets });
            specialKeyMapping.Add("]", new List<Keys> { Keys.OemCloseBrackets });
            specialKeyMapping.Add("}", new List<Keys> { Keys.ShiftKey, Keys.OemCloseBrackets });
            specialKeyMapping.Add("\\", new List<Keys> { Keys.OemPipe });
            specialKeyMapping.Add("|", new List<Keys> { Keys.ShiftKey, Keys.OemPipe });
            specialKeyMapping.Add(";", new List<Keys> { Keys.OemSemicolon });
            specialKeyMapping.Add(":", new List<Keys> { Keys.ShiftKey, Keys.OemSemicolon });
            specialKeyMapping.Add("'", new List<Keys> { Keys.OemQuotes });
            specialKeyMapping.Add("\"", new List<Keys> { Keys.ShiftKey, Keys.OemQuotes });
            specialKeyMapping.Add(",", new List<Keys> { Keys.Oemcomma });
            specialKeyMapping.Add("<", new List<Keys> { Keys.ShiftKey, Keys.Oemcomma });
            specialKeyMapping.Add(".", new List<Keys> { Keys.OemPeriod });
            specialKeyMapping.Add(">", new List<Keys> { Keys.ShiftKey, Keys.OemPeriod });
            specialKeyMapping.Add("/", new List<Keys> { Keys.OemQuestion });
            specialKeyMapping.Add("?", new List<Keys> { Keys.ShiftKey, Keys.OemQuestion });
            specialKeyMapping.Add("!", new List<Keys> { Keys.ShiftKey, Keys.D1 });
            specialKeyMapping.Add("@", new List<Keys> { Keys.ShiftKey, Keys.D2 });
            specialKeyMapping.Add("#", new List<Keys> { Keys.ShiftKey, Keys.D3 });
            specialKeyMapping.Add("$", new List<Keys> { Keys.ShiftKey, Keys.D4 });
            specialKeyMapping.Add("%", new List<Keys> { Keys.ShiftKey, Keys.D5 });
            specialKeyMapping.Add("^", new List<Keys> { Keys.ShiftKey, Keys.D6 });
            specialKeyMapping.Add("&", new List<Keys> { Keys.ShiftKey, Keys.D7 });
            specialKeyMapping.Add("*", new List<Keys> { Keys.ShiftKey, Keys.D8 });
            specialKeyMapping.Add("(", new List<Keys> { Keys.ShiftKey, Keys.D9 });
            specialKeyMapping.Add(")", new List<Keys> { Keys.ShiftKey, Keys.D0 });
            specialKeyMapping.Add("SELECTALL", new List<Keys> { Keys.ControlKey, Keys.A });
        }

        /// <summary>
        /// 解析后的键码
        /// </summary>
        private List<Keys> keyCodes = new List<Keys> { };

        /// <summary>
        /// 键盘按键内容
        /// </summary>
        private string key = string.Empty;

        /// <summary>
        /// A null or empty value is ignored, so the earlier key and codes stay in place; any other
        /// value is parsed at once, and a parse error is thrown out of the setter.
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                key = value;
                keyCodes = ParseKey();
            }
        }

        /// <summary>
        /// A button whose Key is never set keeps an empty code list, which matches neither branch
        /// in SendKey and sends nothing.
        /// </summary>
        public KeyboardButton()
        {
            // Keeping focus off the button lets the injected keys reach the control that had focus
            // before the press.
            this.Focusable = false;
        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Markup that gives no content shows the Key text as the caption.
            if (this.Content == null)
            {
                this.Content = Key;
            }
        }

        /// <summary>
        /// 解析当前键盘的键值
        /// </summary>
        /// <returns>返回解析后的键码</returns>
        private List<Keys> ParseKey()
        {
            try
            {
                // The table is checked first, so "selectall" and "2" resolve there. Numeric text
                // not in the table, such as "10", is rejected, because Enum.Parse would accept it
                // as a raw value. Anything else is matched to a Keys name without regard to case,
                // so "enter" gives Keys.Enter.
                if (specialKeyMapping.ContainsKey(Key.ToUpper()))
                {
                    return specialKeyMapping[Key.ToUpper()];
                }
                int i;
                if (int.TryParse(Key, out i))
                {
                    throw new Exception(string.Format("无效键值 {0}", Key));
                }
                Keys keyCode = (Keys)Enum.Parse(typeof(Keys), Key, true);
                return new List<Keys> { keyCode };
            }
            catch (Exception)
            {
                // Every failure, including the deliberate numeric rejection, is rethrown as this
                // one generic exception, and the original message is lost.
                throw new Exception("在 KeyboardButton 中解析键值发生错误");   
            }
        }

        /// <summary>
        /// 发送键盘按键到系统
        /// </summary>
        private void SendKey()
        {
            if (keyCodes == null)
            {
                return;
            }
            if (keyCodes.Count == 1)
            {
                // Delete first fires a temporary SelectAll button, which sends Ctrl+A, and then
                // sends Delete, so the whole text is cleared instead of one character.
                if (keyCodes[0] == Keys.Delete)
                {
                    KeyboardButton kbBtn = new KeyboardButton();
                    kbBtn.Key = "SelectAll";
                    kbBtn.OnTouchDown(null);
                }
                // Each key is sent twice, first with flag 0 and then with 0x2, pairing a press
                // with its release.
                NativeMethods.SendKey((byte)keyCodes[0], 0, 0, new UIntPtr(0));
                NativeMethods.SendKey((byte)keyCodes[0], 0, 0x2, new UIntPtr(0));
            }
            else if (keyCodes.Count > 1)
            {
                // Press first, press second, release second, release first: the modifier stays
                // held around the second key, so "?" sends Shift down, the slash key down and up,
                // then Shift up. Only the first two codes are used.
                NativeMethods.SendKey((byte)keyCodes[0], 0, 0, new UIntPtr(0));
                NativeMethods.SendKey((byte)keyCodes[1], 0, 0, new UIntPtr(0));
                NativeMethods.SendKey((byte)keyCodes[1], 0, 0x2, new UIntPtr(0));
                NativeMethods.SendKey((byte)keyCodes[0], 0, 0x2, new UIntPtr(0));
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // A mouse event raised from a stylus or touch carries a StylusDevice; marking it
            // handled and returning keeps the key from being sent a second time after OnTouchDown
            // has sent it. Buttons other than the left one send nothing.
            if (e.StylusDevice != null)
            {
                e.Handled = true;
                return;
            }
            if (e.ChangedButton == MouseButton.Left)
            {
                this.SendKey();
            }
        }

        protected override void OnTouchDown(TouchEventArgs e)
        {
            this.SendKey();
        }
    }
}
