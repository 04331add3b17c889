/*
 * Runs a message dialog with up to three buttons; each click records a result and closes the
 * window. When the window loads, each button's text is searched for a parenthesized key name such
 * as "(S)", and that key is mapped to the button's click handler. Key presses are then intercepted
 * before normal handling and routed through that map, so pressing the key acts like clicking the
 * button.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Packup.Library;

namespace Packup.Library {
    /// <summary>
    /// MessageBoxWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxWindow : Window {
        public MessageBoxWindow() {
            InitializeComponent();
            hotKeyAction = new Dictionary<Key, Action<object, RoutedEventArgs>>();
        }


        /// <summary>
        /// Matches an opening parenthesis through its balanced closing one, using .NET balancing
        /// groups to count nested pairs; for "Save (S)" the match is "(S)".
        /// </summary>
        public const string SQUARE_BRACKETS_BALANCED = @"\([^()]*(((?'Open'\()[^()]*)+((?'-Open'\))[^()]*)+)*(?(Open)(?!))\)";

        /// <summary>
        /// Stays Close unless a button handler replaces it, so closing the window any other way
        /// reports Close.
        /// </summary>
        public SetupMessageBoxButton Result { get; set; } = SetupMessageBoxButton.Close;

        protected override void OnSourceInitialized(EventArgs e) {
            IconHelper.RemoveIcon(this);
        }

        private void Button1_Click(object sender, RoutedEventArgs e) {
            Result = SetupMessageBoxButton.Button1;
            Close();
        }
        private void Button2_Click(object sender, RoutedEventArgs e) {
            Result = SetupMessageBoxButton.Button2;
            Close();
        }
        private void Button3_Click(object sender, RoutedEventArgs e) {
            Result = SetupMessageBoxButton.Button3;
            Close();
        }

        private Dictionary<Key, Action<object, RoutedEventArgs>> hotKeyAction;

        /// <summary>
        /// Left, Right, Tab and Space are never treated as hotkeys and keep their default handling;
        /// a mapped key is marked handled before its action runs.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            if(e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Tab || e.Key == Key.Space) {
                return;
            }
            if (hotKeyAction.ContainsKey(e.Key)) {
                var action = hotKeyAction[e.Key];
                e.Handled = true;
                action(this, e);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            Dictionary<string, Action<object, RoutedEventArgs>> dict = new Dictionary<string, Action<object, RoutedEventArgs>>()
            {
                { Button1.Content.ToString(), Button1_Click },
                 { Button2.Content.ToString() , Button2_Click  },
                 { Button3.Content.ToString() , Button3_Click  }
            };
            Regex regex_balanced = new Regex(SQUARE_BRACKETS_BALANCED, RegexOptions.Multiline);
            foreach (KeyValuePair<string, Action<object, RoutedEventArgs>> item in dict) {
                string hotKey = regex_balanced.Match(item.Key).Value;

                //(?'GroupName'pattern):Nested group construct.  Creates a named group
                if (!string.IsNullOrEmpty(hotKey)) {
                    try {
                        // "(S)" becomes "S", which Enum.Parse turns into Key.S; text that names no
                        // Key value throws, and the catch skips that button.
                        hotKey = hotKey.Trim('(', ')');
                        Key key = (Key)Enum.Parse(typeof(Key), hotKey);
                        // A key already taken by another button is reassigned to whichever button
                        // is processed later.
                        if (hotKeyAction.ContainsKey(key)) {
                            hotKeyAction[key] = item.Value;
                        } else {
                            hotKeyAction.Add(key, item.Value);
                        }
                    } catch { }
                }
            }
        }
    }
}
