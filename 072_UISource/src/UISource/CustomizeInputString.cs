/*
 * Text-entry panel with an on-screen numeric keypad that can serve either IInputPanel interface.
 * Value reads and writes the Input text box. Digit and point buttons append to the text, and the
 * sign button negates a number that parses. Each button handler ends by refocusing the box and
 * putting the caret at the end, so typing carries on after the new text.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Obledex.Phoenix.UI.Controls;
using UISource;

namespace UISource
{
    public partial class CustomizeInputString : UserControl, IInputPanel, Obledex.Phoenix.Wood.UI.Controls.IInputPanel
    {
        /// <summary>
        /// 构造一个Lua字符串输入面板类实例
        /// </summary>
        public CustomizeInputString()
        {
            InitializeComponent();

            // Focusing and selecting everything on load means the first key typed replaces the
            // whole shown value.
            this.Loaded += (s, e) =>
            {
                this.Input.Focus();
                this.Input.SelectAll();
            };
        }

        /// <summary>
        /// 获取或者设置当前输入面板的参数值
        /// </summary>
        /// <value>参数值</value>
        public object Value
        {
            get
            {
                // Always hands back text, so a value set as the number 5 reads back as "5".
                return this.Input.Text;
            }

            set
            {
                // A null value both clears and disables the box, leaving it read-only.
                if (value == null)
                {
                    this.Input.Text = string.Empty;
                    this.Input.IsEnabled = false;
                }
                else
                {
                    this.Input.Text = value.ToString();
                    this.Input.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// 对控件进行选中
        /// </summary>
        public void Selection()
        {
            this.Input.Focus();
            this.Input.SelectAll();
        }

        /// <summary>
        /// The sender is compared with each named button; a sender matching none leaves the text as
        /// it was but still refocuses the box.
        /// </summary>
        private void BtnNum_Click(object sender, RoutedEventArgs e)
        {
            string s = this.Input.Text.ToString();
            if (sender.Equals(this.one))
            {
                s += "1";
            }
            else if (sender.Equals(this.two))
            {
                s += "2";

            }
            else if (sender.Equals(this.three))
            {

                s += "3";
            }
            else if (sender.Equals(this.four))
            {
                s += "4";
            }
            else if (sender.Equals(this.five))
            {
                s += "5";
            }
            else if (sender.Equals(this.six))
            {
                s += "6";
            }
            else if (sender.Equals(this.seven))
            {
                s += "7";
            }

            else if (sender.Equals(this.eight))
            {
                s += "8";
            }
            else if (sender.Equals(this.nine))
            {
                s += "9";
            }
            else if (sender.Equals(this.zero))
            {
                s += "0";
            }
            else if (sender.Equals(this.point))
            {
                // Only the part after the last operator is checked, so each number in an
                // expression may carry one point: "1.5+2" becomes "1.5+2.", while "1.5" is left
                // unchanged.
                if (s.Split('+', '-', '*', '/').ToList().Last().Contains("."))
                {
                    this.Input.Focus();
                    this.Input.SelectionStart = Input.Text.Length;
                    return;
                }
                // On empty text a leading zero is added, giving "0." instead of ".".
                if (s=="")
                {
                    s += "0.";
                }
                else
                {
                    s += ".";
                }
            }
            this.Input.Text = s;
            this.Input.Focus();
            this.Input.SelectionStart = Input.Text.Length;
        }

        /// <summary>
        /// Negation round-trips through double, so "3.5" becomes "-3.5", while text that does not
        /// parse, such as "1+2", is left unchanged.
        /// </summary>
        private void ButtonNOT_Click(object sender, RoutedEventArgs e)
        {
            string s = this.Input.Text.ToString();
            if (s != null && s != "")
            {
                double value;
                if (Double.TryParse(s, out value))
                {
                    this.Input.Text = (-value).ToString() + "";
                }
            }
            this.Input.Focus();
            this.Input.SelectionStart = Input.Text.Length;
        }
    }
}
