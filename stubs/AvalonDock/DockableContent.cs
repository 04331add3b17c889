// Stand-in for AvalonDock.DockableContent (not served): the docking pane that hosts a pad's control (its logical
// parent) and shows the pane title.
using System.Windows;
using System.Windows.Controls;

namespace AvalonDock
{
    public class DockableContent : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DockableContent), new PropertyMetadata(null));

        /// <summary>The text of the pane's tab/title bar.</summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
