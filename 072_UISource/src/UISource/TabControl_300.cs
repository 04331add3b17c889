/*
 * A TabControl that lets chosen keys pass without its own key handling. The Key property takes
 * comma-separated key names; KeyParsing stores each valid one in upper case, and OnKeyDown skips
 * the base handling for those keys, for already handled events and while the control is hidden.
 */
using Obledex.Phoenix.LogService;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System;

namespace UISource
{
    public class TabControl_300: TabControl
    {
        protected List<string> keyList = new List<string>();
        public TabControl_300()
        { }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!IsVisible)
                return;
            // Key names are upper-cased to match the stored list; for example, Key.Left becomes
            // "LEFT".
            string keyName = e.Key.ToString().ToUpper();
            if (e.Handled || keyList.Contains(keyName))
                return;
            base.OnKeyDown(e);
        }
        public string Key
        {
            get { return (string)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }
        public static readonly DependencyProperty KeyProperty= DependencyProperty.Register("Key", typeof(string), typeof(TabControl_300), new PropertyMetadata(null, KeyPropertyChangedCallback));
        public static void KeyPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabControl_300 control = d as TabControl_300;
            string val = e.NewValue?.ToString();
            // Each change only appends to keyList, so keys from earlier values stay in effect.
            control.KeyParsing(val);
        }
        protected virtual void KeyParsing(string keys)
        {
            if (string.IsNullOrWhiteSpace(keys))
                return;
            string[] array = keys.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in array)
            {
                Key result;
                // Enum.TryParse here is case-sensitive, so for example "Left, Tab ,foo" stores
                // LEFT and TAB and drops foo.
                if (Enum.TryParse(item.Trim(), out result))
                {
                    keyList.Add(item.Trim().ToUpper());
                }
            }

        }

    }
}
