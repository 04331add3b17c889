/*
 * A TextBox in which the arrow keys move focus to the next control in that direction rather than
 * moving the caret. The PreviewKeyDown handler is hooked up while the box is visible and removed
 * while it is hidden. When the new focus target is another text box, its whole text is selected
 * and the key is consumed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UISource
{
    public class FTextBox : TextBox
    {
        public FTextBox()
        {
            this.IsVisibleChanged += FTextBox_IsVisibleChanged;
        }

        /// <summary>
        /// e.NewValue carries the new IsVisible value; because the flag alternates, the handler is
        /// never added twice.
        /// </summary>
        private void FTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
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
            // Only the four arrow keys leave this true; every other key falls through untouched.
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
                // If MoveFocus found no other text box, nothing is selected and e.Handled stays
                // false, so the key is not swallowed.
                if (Keyboard.FocusedElement is TextBoxBase focusedElement && focusedElement != sender)
                {
                    focusedElement.SelectAll();
                    e.Handled = true;
                }
            }
        }
    }
}
