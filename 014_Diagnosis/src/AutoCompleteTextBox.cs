/*
 * Shows a text box that suggests dot-separated completions taken from a tree of CompleteEntity
 * nodes. Intelligent builds that tree during construction from CNC.GetGKeys, under a Phoenix→G
 * branch and a branch named by Phoenix.Prefix_Sharp. Each edit that adds text passes the text, the
 * caret position and the character before the caret to TextChanged. TextChanged works out the path
 * typed so far and the partial segment, asks GetItems for the children of that node, and fills the
 * combo box drop-down with them. Choosing an item rewrites the current segment in the text box,
 * and releasing the Down key while the list is open moves focus into the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices;
using Obledex.Phoenix.Framework;

namespace Diagnosis
{
    #region export class

    public class AutoCompleteTextBox : Canvas, IDisposable
    {
        #region key word

        private const string PHOENIX_STR = "Phoenix";

        private const string G_STR = "G";

        private const string POINT_STR = ".";

        private const char POINT_CHAR = '.';

        private const char SHARP_CHAR = '#';

        #endregion key word

        #region option window


        /// <summary>
        /// Synthesizes a system-level key event; TextBoxKeyDown uses it so that the combo box, once
        /// focused, receives a Down key.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event", SetLastError = true)]
        public static extern void keybd_event(System.Windows.Forms.Keys bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

        #endregion option window

        /// <summary>
        /// The element serves its two children through GetVisualChild and VisualChildrenCount
        /// instead of the Canvas Children collection, so they are reached for rendering and
        /// hit-testing only through this collection.
        /// </summary>
        VisualCollection controls;

        TextBox textBox;

        ComboBox comboBox;

        /// <summary>
        /// Root of the completion tree; its direct children are the Phoenix node and the
        /// sharp-prefix node, and Dispose sets it to null.
        /// </summary>
        public CompleteEntity CompleteRoot { get; set; }

        public TextBox TextBox { get { return textBox; } }

        public ComboBox ComboBox { get { return comboBox; } }

        public AutoCompleteTextBox()
        {
            try
            {
                controls = new VisualCollection(this);

                comboBox = new ComboBox
                {
                    Style = null,
                    IsSynchronizedWithCurrentItem = true,
                    IsTabStop = false
                };
                // Both children are arranged over the same rectangle, so the lower Z-index keeps
                // the text box on top while the combo box supplies the drop-down list.
                Panel.SetZIndex(comboBox, -1);
                comboBox.SelectionChanged += ComboBoxSelectionChanged;
                
                textBox = new TextBox { Style = null };
                textBox.TextChanged += TextBoxTextChanged;
                // Attached to KeyUp, so Down is handled when the key is released.
                textBox.KeyUp += TextBoxKeyDown;
                textBox.VerticalContentAlignment = VerticalAlignment.Center;
                textBox.TextWrapping = TextWrapping.NoWrap;
                textBox.AcceptsReturn = false;

                controls.Add(comboBox);
                controls.Add(textBox);

                // Any exception while building the controls or the tree, including one from
                // CNC.GetGKeys, is shown in a message box rather than propagated.
                Intelligent();
            }
            catch (Exception ex) { System.Windows.MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Replaces the segment after the last dot or sharp prefix before the caret, whichever comes
        /// later, with the chosen item. The segment ends before the first quote or ')' after that
        /// point, or else at the caret. Example: "Phoenix.G.ab" with the caret at the end and "abc"
        /// chosen gives index 9, removes 2 characters at 10, yields "Phoenix.G.abc", and puts the
        /// caret at 13.
        /// </summary>
        private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox.SelectedItem != null)
            {
                ComboBoxItem item = (ComboBoxItem)comboBox.SelectedItem;
                string text = textBox.Text;
                int len = textBox.SelectionStart;
                string beforeCaret = text.Substring(0, len);
                int index = Math.Max(beforeCaret.LastIndexOf(POINT_STR), beforeCaret.LastIndexOf(Phoenix.Prefix_Sharp));
                int left = text.IndexOf("\"", index);
                int right = text.IndexOf(")", index);
                // A quote takes precedence over ')' even when the ')' comes first after index.
                if (left > -1)
                {
                    text = text.Remove(index + 1, left - 1 - index);
                }
                else if (right > -1)
                {
                    text = text.Remove(index + 1, right - 1 - index);
                }
                else
                {
                    // With neither terminator, only the characters between the segment start and
                    // the caret are removed, so text after the caret is kept.
                    text = text.Remove(index + 1, len - 1 - index);
                }
                string ins = item.Content.ToString();
                textBox.Text = text.Insert(index + 1, ins);
                textBox.SelectionStart = index + ins.Length + 1;
                // Gives keyboard focus back to the text box after a choice made in the list.
                textBox.Focus();
            }
        }

        /// <summary>
        /// Walks the tree along the dot-separated path and returns the Content of each child of the
        /// final node. A path starting with the sharp prefix loses the last occurrence of that
        /// prefix, starts from the root's sharp node and skips empty parts, so the bare prefix
        /// yields that node's children. The result is empty, never null, when a step yields null.
        /// Example: "Phoenix.G" goes root→Phoenix→G and returns G's children.
        /// </summary>
        private List<string> GetItems(string preKey)
        {
            bool isSharp = false;
            if (preKey.StartsWith(Phoenix.Prefix_Sharp))
            {
                preKey = preKey.Remove(preKey.LastIndexOf(Phoenix.Prefix_Sharp), Phoenix.Prefix_Sharp.Length);
                isSharp = true;
            }
            string[] parts = preKey.Split(POINT_CHAR);
            CompleteEntity now = CompleteRoot;
            if (isSharp)
            {
                now = CompleteRoot.FindItems(Phoenix.Prefix_Sharp);
            }
            foreach (string str in parts)
            {
                if (isSharp && string.IsNullOrWhiteSpace(str))
                {
                    continue;
                }
                if (now == null)
                {
                    break;
                }
                now = now.FindItems(str);
            }
            List<string> keys = new List<string>();
            if (now != null)
            {
                foreach (CompleteEntity ent in now.Items)
                {
                    keys.Add(ent.Content);
                }
            }
            return keys;
        }

        private void TextChanged(string txt, int currentIndex, char k)
        {
            try
            {
                string partStr = string.Empty;
                string wholeStr = string.Empty;

                int phoenixIndex = txt.LastIndexOf(PHOENIX_STR, currentIndex);
                int sharpIndex = txt.LastIndexOf(Phoenix.Prefix_Sharp, currentIndex);

                // "Phoenix" anywhere before the caret takes precedence over the sharp prefix, even
                // when the prefix appears later.
                if (phoenixIndex != -1)
                {
                    if (k == POINT_CHAR)
                    {
                        // Example: "Phoenix.G." with the caret at 10 gives Substring(0, 9) =
                        // "Phoenix.G", so every child of G is listed.
                        wholeStr = txt.Substring(phoenixIndex, currentIndex - phoenixIndex - 1);
                    }
                    else
                    {
                        int lastPointIndex = txt.LastIndexOf(POINT_STR, currentIndex);
                        if (lastPointIndex == -1)
                        {
                            return;
                        } 
                        // Example: "Phoenix.G.ab" with the caret at 12 gives lastPointIndex 9,
                        // partStr "ab" and wholeStr "Phoenix.G".
                        partStr = txt.Substring(lastPointIndex + 1, currentIndex - lastPointIndex - 1);
                        wholeStr = txt.Substring(phoenixIndex, lastPointIndex - phoenixIndex);
                    }
                }
                else if (sharpIndex != -1)
                {
                    if (k == SHARP_CHAR)
                    {
                        // Typing the sharp character itself lists the children of the sharp node.
                        wholeStr = Phoenix.Prefix_Sharp;
                    }
                    else if (k == POINT_CHAR)
                    {
                        wholeStr = txt.Substring(sharpIndex, currentIndex - sharpIndex - 1);
                    }
                    else
                    {
                        // The partial segment starts after the later of the last dot and the
                        // prefix start; when that is the prefix start, the path is just the
                        // prefix.
                        int lastPointIndex = Math.Max(txt.LastIndexOf(POINT_STR, currentIndex - 1), sharpIndex);
                        if (lastPointIndex == -1)
                        {
                            return;
                        }
                        partStr = txt.Substring(lastPointIndex + 1, currentIndex - lastPointIndex - 1);
                        wholeStr = (lastPointIndex == sharpIndex) ? Phoenix.Prefix_Sharp : txt.Substring(sharpIndex, lastPointIndex - sharpIndex);
                    }
                }
                else
                {
                    return;
                }

                List<string> keys = GetItems(wholeStr);
                // With no candidates, the previous items stay in the list, but the drop-down stays
                // closed because the caller already closed it.
                if (keys == null || keys.Count == 0)
                {
                    return;
                }
                comboBox.Items.Clear();
                foreach (string key in keys)
                {
                    // Right after a separator every child is offered; otherwise only keys that
                    // contain the partial segment, matched case-sensitively.
                    if (k == POINT_CHAR)
                    {
                        comboBox.Items.Add(new ComboBoxItem { Content = key });
                    }
                    else if (k == SHARP_CHAR)
                    {
                        comboBox.Items.Add(new ComboBoxItem { Content = key });
                    }
                    else if (key.Contains(partStr))
                    {
                        comboBox.Items.Add(new ComboBoxItem { Content = key });
                    }
                }
                comboBox.IsDropDownOpen = comboBox.HasItems;
            }
            catch { }
        }

        /// <summary>
        /// Closes the drop-down on every edit and reopens it only through TextChanged. The
        /// character just before the caret acts as the typed key.
        /// </summary>
        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            comboBox.IsDropDownOpen = false;
            string text = textBox.Text;          
            if (text.Length <= 0)
            {
                return;
            }
            if (e.Changes.Count < 0)
            {
                return;
            }
            foreach (TextChange tc in e.Changes)
            {
                // Only the first change is examined: if it adds text, suggestions are computed; if
                // it only removes text, the method returns.
                if (tc.AddedLength != 0)
                {
                    break;
                }
                else
                {
                    return;
                }
            }
            int currentIndex = textBox.SelectionStart;
            if (currentIndex < 1)
            {
                return;
            }
            char key = text[currentIndex - 1];
            TextChanged(text, currentIndex, key);
        }

        /// <summary>
        /// When Down is released while the list is open, focus moves to the combo box and a Down
        /// press is synthesized for it.
        /// </summary>
        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            
            if (e.Key == Key.Down)
            {
                if (comboBox.IsDropDownOpen)
                {
                    comboBox.Focus();
                    keybd_event(System.Windows.Forms.Keys.Down, 0, 0, 0);
                }
            }
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Both children get the full arrange rectangle, so they overlap exactly.
            textBox.Arrange(new Rect(arrangeSize));
            comboBox.Arrange(new Rect(arrangeSize));
            return base.ArrangeOverride(arrangeSize);
        }

        protected override Visual GetVisualChild(int index)
        {
            return controls[index];
        }

        protected override int VisualChildrenCount
        {
            get { return controls.Count; }
        }

        /// <summary>
        /// Builds a fresh tree: root→Phoenix→G, plus root→sharp. The same G keys are then inserted
        /// as two separate subtrees, under G and under sharp.
        /// </summary>
        private void Intelligent()
        {
            CompleteRoot = new CompleteEntity();

            CompleteEntity phoenix = new CompleteEntity
            {
                Content = PHOENIX_STR
            };

            CompleteEntity sharp = new CompleteEntity
            {
                Content = Phoenix.Prefix_Sharp
            };

            CompleteEntity g = new CompleteEntity
            {
                Content = G_STR
            };

            CompleteRoot.Items.Add(phoenix);
            phoenix.Items.Add(g);
            CompleteRoot.Items.Add(sharp);

            List<string> gs = CNC.GetGKeys();
            Intel_Type(gs, g);
            Intel_Type(gs, sharp);
        }

        /// <summary>
        /// Example: "Phoenix.G.Axis.X" splits into Phoenix, G, Axis and X. Phoenix and G are
        /// skipped, giving the chain com→Axis→X. Segments equal to "L" are skipped too, and
        /// CNC.Prefix_Sharp is stripped first.
        /// </summary>
        private void Intel_Type(List<string> list, CompleteEntity com)
        {
            foreach (string gk in list)
            {
                string[] gkStr = gk.Replace(CNC.Prefix_Sharp, string.Empty).Split(POINT_CHAR);
                CompleteEntity now = com;
                foreach (string k in gkStr)
                {
                    if (k.Equals(PHOENIX_STR) || k.Equals(G_STR) || k.Equals("L"))
                    {

                    }
                    else
                    {
                        Intel_Entity(ref now, k);
                    }
                }
            }
        }

        /// <summary>
        /// Advances target to the child whose Content equals key, or appends a new child when none
        /// does. When several children match, the last one wins.
        /// </summary>
        private void Intel_Entity(ref CompleteEntity target, string key)
        {
            bool find = false;
            foreach (CompleteEntity ent in target.Items)
            {
                if (ent.Content.Equals(key))
                {
                    target = ent;
                    find = true;
                }
            }
            if (!find)
            {
                CompleteEntity item = new CompleteEntity
                {
                    Content = key
                };
                target.Items.Add(item);
                target = item;
            }
        }

        #region not need to lookup

        private bool _isDisposed = false;

        /// <summary>
        /// Detaches both event handlers and drops the tree and controls; later calls return at
        /// once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }
            if (CompleteRoot != null)
            {
                CompleteRoot.Items.Clear();
                CompleteRoot = null;
            }
            comboBox.SelectionChanged -= ComboBoxSelectionChanged;
            comboBox = null;
            textBox.TextChanged -= TextBoxTextChanged;
            textBox.KeyUp -= TextBoxKeyDown;
            textBox = null;
            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion not need to lookup
    }

    #endregion export class
}
