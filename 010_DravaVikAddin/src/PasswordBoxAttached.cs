/*
 * Attached Password property that lets a PasswordBox's password be set through binding, because
 * PasswordBox.Password is not a dependency property. Values flow only from the attached property
 * into the box, since nothing here listens for typing.
 */
using System.Windows;
using System.Windows.Controls;

namespace DravaVik.Addin
{
    public class PasswordBoxAttached
    {
        public static readonly DependencyProperty PasswordProperty =
         DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxAttached), new PropertyMetadata("", PasswordPropertyChangedCallback));

        [AttachedPropertyBrowsableForType(typeof(PasswordBox))]
        public static string GetPassword(DependencyObject obj)
        {
            return (string)obj.GetValue(PasswordProperty);
        }
        public static void SetPassword(DependencyObject obj, string value)
        {
            obj.SetValue(PasswordProperty, value);
        }

        private static void PasswordPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PasswordBox box)
            {
                box.Password = e.NewValue.ToString();
                // Calls the box's non-public Select through reflection with start equal to the
                // password length and length 0, which puts the caret after the last character; for
                // a five-character password this is Select(5, 0).
                box.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(box, new object[] { box.Password.Length, 0 });
            }
        }
    }
}
