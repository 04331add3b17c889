using System.Windows;

namespace DrillShowBoard
{
    /// <summary>
    /// The attached Name of a panel canvas in the board's map (AttachedPropety.Name="..."), the panel's display name.
    /// </summary>
    public static class AttachedPropety
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("Name", typeof(string), typeof(AttachedPropety), new PropertyMetadata(null));

        public static string GetName(DependencyObject element)
        {
            return (string)element.GetValue(NameProperty);
        }

        public static void SetName(DependencyObject element, string value)
        {
            element.SetValue(NameProperty, value);
        }
    }
}
