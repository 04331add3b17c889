/*
 * A Button subclass that adds two ImageSource dependency properties, Source and DisabledSource. A
 * style or template can bind one image for the normal state and another for the disabled state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DrillShowBoard
{
    class ToolBarButton : System.Windows.Controls.Button
    {
        /// <summary>
        /// Both properties are registered without metadata, so they default to null and a change
        /// runs no callback.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
          DependencyProperty.Register("Source", typeof(ImageSource), typeof(ToolBarButton));

        public System.Windows.Media.ImageSource Source
        {
            get
            {
                return (System.Windows.Media.ImageSource)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }
        public static readonly DependencyProperty DisabledSourceProperty =
         DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(ToolBarButton));

        public System.Windows.Media.ImageSource DisabledSource
        {
            get
            {
                return (System.Windows.Media.ImageSource)GetValue(DisabledSourceProperty);
            }
            set
            {
                SetValue(DisabledSourceProperty, value);
            }
        }
    }
}
