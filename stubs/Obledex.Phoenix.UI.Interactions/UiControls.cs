// Stand-in for Obledex.Phoenix.UI.Interactions' WPF controls (the runtime's UI frame, not available): plain WPF elements.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Obledex.Phoenix.UI.Interactions
{
    public static class UIFrames
    {
        /// <summary>True inside a XAML designer (never at run time).</summary>
        public static bool IsInDesignerMode
        {
            get { return DesignerProperties.GetIsInDesignMode(new DependencyObject()); }
        }
    }

    public enum ScriptItemState
    {
        Normal,
        Disabled,
        Checked,
    }

    /// <summary>A button of a script page; State tells how it is shown.</summary>
    public class ScriptButton : Button
    {
        public ScriptItemState State { get; set; }
    }
}

namespace Obledex.Phoenix.UI.Interactions.Controls
{
    /// <summary>How a dialog page was closed.</summary>
    public enum CDialogResult
    {
        Close,
        OK,
        Cancel,
        Yes,
        No,
    }

    /// <summary>A script page loaded from a page file (Path).</summary>
    public class XPage : UserControl
    {
        public string Path { get; set; }
    }

    /// <summary>A dialog window showing one page; CloseDialogResult is how the page closed it.</summary>
    public class CommonDialog : Window
    {
        XPage page;

        public CommonDialog()
        {
            CloseDialogResult = CDialogResult.Close.ToString();
        }

        public string UserTitle
        {
            get { return Title; }
            set { Title = value; }
        }

        public XPage Page
        {
            get { return page; }
            set
            {
                page = value;
                Content = value;
            }
        }

        public object Parameter { get; set; }

        public string CloseDialogResult { get; set; }
    }

    /// <summary>The navigation bar of a menu (its template has PART_Left and PART_Right).</summary>
    public class NavigateBar : Control
    {
    }

    /// <summary>A function-key menu: a navigation bar in row 0 over the menu pages; GoBack/GoNext step through them.</summary>
    public class FMenu : Grid
    {
        public FMenu()
        {
            RowDefinitions.Add(new RowDefinition());
            RowDefinitions.Add(new RowDefinition());
            Children.Add(new NavigateBar());
        }

        public int PageIndex { get; private set; }

        public bool GoBack
        {
            set
            {
                if (value && PageIndex > 0)
                    PageIndex--;
            }
        }

        public bool GoNext
        {
            set
            {
                if (value)
                    PageIndex++;
            }
        }
    }
}
