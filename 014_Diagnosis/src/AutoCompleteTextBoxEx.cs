/*
 * Provides a text box that pops up completion suggestions for '#'-prefixed dotted paths. It is
 * drawn as a TextBox over a ComboBox whose drop-down lists the suggestions. At construction a tree
 * of CompleteEntity nodes is built under a '#' node from the key strings returned by
 * CNCDataSource.GetGKeys. Each edit that adds text reads the character before the caret, works out
 * the path typed since the last '#', walks the tree to that node and fills the drop-down with its
 * children, filtered by the text after the last dot. Pressing Down moves focus into the list, and
 * a chosen item is written back over the segment being typed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Obledex.Phoenix.Infrastructure.Framework.Device;
using Obledex.Phoenix.Infrastructure.Framework.Device.CNC;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace Diagnosis
{
    public class AutoCompleteTextBoxEx : Canvas, IDisposable
    {
        /// <summary>
        /// Sends a synthetic keyboard event through the Win32 API; a dwFlags of 0 means a key
        /// press.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern void keybd_event(System.Windows.Forms.Keys bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

        /// <summary>
        /// Holds the combo box and then the text box as this panel's visual children;
        /// GetVisualChild and VisualChildrenCount expose them in place of the Canvas Children
        /// collection.
        /// </summary>
        private VisualCollection controls;
        private TextBox textBox;
        private ComboBox comboBox;

        /// <summary>
        /// Root of the suggestion tree; Intelligent sets it to a new root with one '#' child, from
        /// which every typed path is resolved.
        /// </summary>
        public CompleteEntity CompleteRoot { get; set; }
        public TextBox TextBox { get { return textBox; } }
        public ComboBox ComboBox { get { return comboBox; } }

        /// <summary>
        /// Tokens that Intel_Type skips when splitting key strings, so they never become tree
        /// nodes.
        /// </summary>
        private readonly string phoenix = "Phoenix";
        private readonly string gTag = "G";
        private readonly char dot = '.';

        private readonly char SHARPTAG = '#';

        public AutoCompleteTextBoxEx()
        {
            try
            {
                controls = new VisualCollection(this);
                comboBox = new ComboBox();
                comboBox.IsSynchronizedWithCurrentItem = true;
                // Kept out of the Tab order; the combo box is reached only through the Down key
                // handler.
                comboBox.IsTabStop = false;
                comboBox.HorizontalAlignment = HorizontalAlignment.Stretch;
                comboBox.Background = Brushes.Black;
                comboBox.Foreground = Brushes.White;
                Panel.SetZIndex(comboBox, -1);
                comboBox.SelectionChanged += ComboBoxSelectionChanged;

                textBox = new TextBox();
                textBox.TextChanged += TextBoxTextChanged;
                // The handler is attached to KeyUp, so it runs on key release despite its name.
                textBox.KeyUp += TextBoxKeyDown;
                textBox.VerticalContentAlignment = VerticalAlignment.Center;
                textBox.TextWrapping = TextWrapping.NoWrap;
                textBox.AcceptsReturn = false;
                textBox.Background = Brushes.Black;
                textBox.Foreground = Brushes.White;

                // The text box is added last, so it is drawn over the combo box that is arranged
                // in the same rectangle.
                this.controls.Add(comboBox);
                this.controls.Add(textBox);

                // Builds the suggestion tree after both controls exist; any exception during
                // construction is shown in a message box instead of being thrown.
                this.Intelligent();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs on every selection change, not only a final pick. Clearing Items in TextChanged
        /// raises it with no selection, and the null check ignores that case.
        /// </summary>
        private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox.SelectedItem != null)
            {
                ComboBoxItem item = (ComboBoxItem)comboBox.SelectedItem;
                string oldStringex = textBox.Text;
                int currentIndex = textBox.SelectionStart;
                string beforeCaret = oldStringex.Substring(0, currentIndex);
                // The segment replaced is the one after the last '.' or '#' before the caret,
                // whichever comes later. The segment
                // ends before the first quote, else before the first ')', else at the caret.
                // Example: "#A.Bx" with "Bee" chosen removes "Bx" (Remove(3, 5-1-2)), gives
                // "#A.Bee" and puts the caret at 2+3+1 = 6.
                int index = beforeCaret.LastIndexOf(dot);
                if (index < beforeCaret.LastIndexOf(SHARPTAG))
                {
                    index = beforeCaret.LastIndexOf(SHARPTAG);
                }

                // A double quote is searched for first; a single quote is used only when no double
                // quote follows the segment start.
                int index2 = oldStringex.IndexOf("\"", index);
                if (index2 == -1)
                {
                    index2 = oldStringex.IndexOf("'", index);
                }

                int index3 = oldStringex.IndexOf(")", index);
                if (index2 > -1)
                {
                    oldStringex = oldStringex.Remove(index + 1, index2 - 1 - index);
                }
                else if (index3 > -1)
                {
                    oldStringex = oldStringex.Remove(index + 1, index3 - 1 - index);
                }
                else
                {
                    oldStringex = oldStringex.Remove(index + 1, currentIndex - 1 - index);
                }
                string input = item.Content.ToString();
                // Assigning Text raises TextBoxTextChanged, which first closes the drop-down.
                textBox.Text = oldStringex.Insert(index + 1, input);
                // Puts the caret just after the inserted word; Focus then moves the keyboard back
                // from the combo box.
                textBox.SelectionStart = index + input.Length + 1;
                textBox.Focus();
            }
        }

        /// <summary>
        /// Resolves a path such as "#", "#A" or "#A.B" to a node and returns its children's Content
        /// in tree order, or null when any step finds no node. For "#A.B" the '#' is stripped, the
        /// walk starts at the root's '#' child and then steps to "A" and "B". A lone "#" is not
        /// stripped and is walked as a one-segment path to the same '#' node.
        /// </summary>
        private List<string> GetItems(string preKey)
        {

            string sharp = string.Empty;

            string keyPath = preKey;

            if (preKey.StartsWith(SHARPTAG.ToString()))
            {
                if (preKey != SHARPTAG.ToString())
                {
                    sharp = preKey.Substring(0, 1);
                    keyPath = preKey.Substring(1);
                }
            }

            string[] segments = keyPath.Split(new char[] { dot });

            CompleteEntity complateRoot = this.CompleteRoot;
            if (!string.IsNullOrEmpty(sharp))
            {
                complateRoot = complateRoot.FindItems(sharp);
            }

            foreach (string segment in segments)
            {
                if (complateRoot == null)
                {
                    return null;
                }
                complateRoot = complateRoot.FindItems(segment);
            }
            if (complateRoot != null)
            {
                List<string> list = new List<string>();
                // Copies each child's Content; a node with no children gives an empty list, which
                // TextChanged treats like null.
                using (List<CompleteEntity>.Enumerator enumerator = complateRoot.Items.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        CompleteEntity child = enumerator.Current;
                        list.Add(child.Content);
                    }
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// Chooses the path and filter from k, the character just typed at currentIndex-1, then
        /// refills and opens the drop-down. It stops without showing anything when no '#' precedes
        /// the caret or the path yields no items.
        /// </summary>
        private void TextChanged(string txt, int currentIndex, char k)
        {
            try
            {
                int sharpIndex = txt.LastIndexOf(SHARPTAG.ToString(), currentIndex);
                if (sharpIndex == -1) return;

                string lastStr = "";
                string preStr = "";
                if (k == dot)
                {
                    // After a dot, the path runs from the '#' to just before that dot: "#A." with
                    // the caret at 3 gives "#A", and every child is listed unfiltered.
                    preStr = txt.Substring(sharpIndex, currentIndex - sharpIndex - 1);

                }
                else if (k == SHARPTAG)
                {
                    // A typed '#' lists the children of the '#' node.
                    preStr = SHARPTAG.ToString();

                }
                else
                {
                    // For any other character, the text after the last dot is the filter and the
                    // text before it is the path. "#A.B" with the caret at 4 gives path "#A" and
                    // filter "B". If there is no dot after the '#', no list is shown.
                    int index = txt.LastIndexOf(dot.ToString(), currentIndex);
                    if (index < sharpIndex)
                    {
                        return;
                    }
                    lastStr = txt.Substring(index + 1, currentIndex - index - 1);
                    preStr = txt.Substring(sharpIndex, index - sharpIndex);
                }
                List<string> items = this.GetItems(preStr);
                if (items == null || items.Count == 0)
                {
                    return;
                }
                // Items are replaced only when a non-empty list was found, so an unknown path
                // leaves the old items in place with the drop-down closed.
                this.comboBox.Items.Clear();
                foreach (string current in items)
                {
                    if (k == dot)
                    {
                        comboBox.Items.Add(new ComboBoxItem() { Content = current });
                    }
                    else
                    {
                        // The filter is a case-sensitive substring match, not a prefix match; in
                        // the '#' case lastStr is empty, so every item passes.
                        if (current.Contains(lastStr))
                        {
                            comboBox.Items.Add(new ComboBoxItem() { Content = current });
                        }
                    }
                }
                this.comboBox.IsDropDownOpen = this.comboBox.HasItems;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Closes the drop-down on every edit, then runs completion again only when the first
        /// change added text; deletions and empty text leave it closed.
        /// </summary>
        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            this.comboBox.IsDropDownOpen = false;
            string text = this.textBox.Text;
            if (text.Length > 0 && e.Changes.Count >= 0)
            {
                // Only the first change is examined: break goes on to completion and return ends
                // the handler. With no changes at all the loop is skipped and completion still
                // runs.
                foreach (TextChange change in e.Changes)
                {
                    if (change.AddedLength != 0)
                    {
                        break;
                    }
                    return;
                }
                int selectionStart = this.textBox.SelectionStart;
                // A caret at 0 has no preceding character to act on.
                if (selectionStart >= 1)
                {
                    char k = text[selectionStart - 1];
                    this.TextChanged(text, selectionStart, k);
                }
            }
        }

        /// <summary>
        /// With the list open, Down moves focus to the combo box and sends it a Down key press
        /// through keybd_event. The selection changes that follow rewrite the text through
        /// ComboBoxSelectionChanged.
        /// </summary>
        public void TextBoxKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Down && comboBox.IsDropDownOpen)
            {
                comboBox.Focus();
                keybd_event(System.Windows.Forms.Keys.Down, 0, 0, 0);
            }

        }

        /// <summary>
        /// Both controls fill the whole arranged area, so the combo box sits exactly under the text
        /// box.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            this.textBox.Arrange(new Rect(arrangeSize));
            this.comboBox.Arrange(new Rect(arrangeSize));
            return base.ArrangeOverride(arrangeSize);
        }

        /// <summary>
        /// Index 0 is the combo box and index 1 the text box, in the order they were added to
        /// controls.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return this.controls[index];
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return this.controls.Count;
            }
        }

        #region 代码提示
        /// <summary>
        /// Replaces CompleteRoot with a new tree: a root, one '#' child, and beneath that child a
        /// path for each G key string.
        /// </summary>
        private void Intelligent()
        {
            this.CompleteRoot = new CompleteEntity();

            var sharpEntity = new CompleteEntity() { Content = SHARPTAG.ToString() };
            this.CompleteRoot.Items.Add(sharpEntity);

            List<string> gkeys = CNCDataSource.GetGKeys();

            Intel_Type(gkeys, sharpEntity);
        }

        /// <summary>
        /// Splits each key on '.' and '#'; tokens equal to "Phoenix" or "G" and blank tokens from
        /// leading or doubled separators are skipped. Each remaining token nests one level deeper.
        /// For example "G#A.B" adds A under the '#' node and B under A, reusing nodes that already
        /// exist.
        /// </summary>
        private void Intel_Type(List<string> list, CompleteEntity com)
        {
            foreach (string item in list)
            {
                string[] items = item.Split(new char[] { dot, SHARPTAG });
                // The cursor starts again at the '#' node for each key, and Intel_Entity moves it
                // down through ref.
                CompleteEntity entity = com;
                foreach (var one in items)
                {
                    if (!one.Equals(phoenix) && !one.Equals(gTag) && !one.Equals(SHARPTAG) && !String.IsNullOrWhiteSpace(one))
                    {
                        Intel_Entity(ref entity, one);
                    }
                }
            }
        }

        /// <summary>
        /// Moves target to the child whose Content equals key, or creates and appends that child
        /// when none matches. Because the loop does not stop at a match, the last equal child wins
        /// if there are duplicates.
        /// </summary>
        private void Intel_Entity(ref CompleteEntity target, string key)
        {
            bool dosNotAdd = false;
            foreach (var complate in target.Items)
            {
                if (complate.Content.Equals(key))
                {
                    target = complate;
                    dosNotAdd = true;
                }
            }
            if (!dosNotAdd)
            {
                var entity = new CompleteEntity() { Content = key };
                target.Items.Add(entity);
                target = entity;
            }
        }
		#endregion
		
		#region IDisposable
        /// <summary>
        /// Set once Dispose has run, so later calls do nothing.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Clears and drops the suggestion tree and unhooks the three handlers before nulling the
        /// controls, so the TextBox and ComboBox properties return null afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed) return;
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
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
		#endregion
    }
}
