/*
 * A NumericTextBox in which the four arrow keys move keyboard focus to a neighbouring control
 * instead of moving the caret. The key handler is attached only while the box is visible and
 * detached when it is hidden. When focus lands on another text box, all of that box's text is
 * selected and the key press is marked handled.
 */
using Obledex.Phoenix.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UISource
{
    public class FNumericTextBox : NumericTextBox
    {
        public FNumericTextBox()
        {
            this.IsVisibleChanged += FNumericTextBox_IsVisibleChanged;
        }

        /// <summary>
        /// IsVisibleChanged alternates between true and false, so this add and remove pair keeps at
        /// most one subscription to PreviewKeyDown.
        /// </summary>
        private void FNumericTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                this.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            }
            else
            {
                this.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            }
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Stays true only for Up, Down, Left and Right; any other key is left to the numeric
            // box.
            bool result = true;

            switch (e.Key)
            {
                case Key.Up:
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    break;

                case Key.Down:
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    break;

                case Key.Left:
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Left));
                    break;

                case Key.Right:
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
                    break;

                default:
                    result = false;
                    break;
            }

            if (result)
            {
                // Keyboard.FocusedElement is read after the move. If focus stayed on this box or
                // went to something that is not a TextBoxBase, the event stays unhandled and goes
                // on to normal handling.
                if (Keyboard.FocusedElement is TextBoxBase focusedElement && focusedElement != sender)
                {
                    focusedElement.SelectAll();
                    e.Handled = true;
                }
            }
        }
    }
}
