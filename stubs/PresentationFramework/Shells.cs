// Stand-in for WPF's PresentationFramework at test time under Mono: control types that the parts' classes hold in fields or derive from, so that those classes load; no member of these is called on a headless path. Except: Panel.Children, ButtonBase.Click, ToggleButton.IsChecked (a drill board's panels, DrillShowBoard); the layout, tabs, menu items and selection events that the workbench window is made of (stubs/ICSharpCode.SharpDevelop WorkbenchWindow); DataGrid.SelectedCellsChanged (the drive parameter table).
using System.Windows.Controls.Primitives;

namespace System.Windows
{
    public abstract class FrameworkTemplate : DependencyObject
    {
    }

    public class DataTemplate : FrameworkTemplate
    {
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}

namespace System.Windows.Controls.Primitives
{
    public abstract class Selector : ItemsControl
    {
        /// <summary>The index of the selected item; -1 when none is selected.</summary>
        public int SelectedIndex { get; set; } = -1;

        /// <summary>Raised when the user selects another item: never, here (no clicks).</summary>
        public event SelectionChangedEventHandler SelectionChanged;
    }

    public abstract class MultiSelector : Selector
    {
    }

    public abstract class ButtonBase : ContentControl
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ButtonBase));

        /// <summary>Raised by RaiseEvent(ClickEvent): there is no mouse here.</summary>
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }
    }

    public class ToggleButton : ButtonBase
    {
        public bool? IsChecked { get; set; } = false;
    }

    public abstract class TextBoxBase : Control
    {
        /// <summary>Enter types a new line (true) or goes to the default button.</summary>
        public bool AcceptsReturn { get; set; }

        public bool AcceptsTab { get; set; }

        public bool IsReadOnly { get; set; }

        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }

        /// <summary>Raised when the text changes.</summary>
        public event TextChangedEventHandler TextChanged;

        protected void OnTextChanged(TextChangedEventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }
    }

    public class Popup : FrameworkElement
    {
    }
}

namespace System.Windows.Controls
{
    public class Button : ButtonBase
    {
    }

    public class RadioButton : ToggleButton
    {
    }

    public class ComboBox : Selector
    {
    }

    public class ListBox : Selector
    {
    }

    public class TabControl : Selector
    {
        /// <summary>Where the tab headers are: above the items, unless set.</summary>
        public Dock TabStripPlacement { get; set; } = Dock.Top;
    }

    public class HeaderedContentControl : ContentControl
    {
        public object Header { get; set; }
    }

    public class TabItem : HeaderedContentControl
    {
        public bool IsSelected { get; set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectedCellsChangedEventHandler(object sender, SelectedCellsChangedEventArgs e);

    public class SelectedCellsChangedEventArgs : EventArgs
    {
    }

    public enum Dock
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
    }

    /// <summary>Lays its children along its edges (the attached Dock of each child).</summary>
    public class DockPanel : Panel
    {
        public static readonly DependencyProperty DockProperty = DependencyProperty.RegisterAttached("Dock", typeof(Dock), typeof(DockPanel), new PropertyMetadata(Dock.Left));

        public static void SetDock(UIElement element, Dock dock)
        {
            element.SetValue(DockProperty, dock);
        }
    }

    public class Menu : ItemsControl
    {
    }

    public class Separator : Control
    {
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; }
    }

    public sealed class ColumnDefinitionCollection : System.Collections.ObjectModel.Collection<ColumnDefinition>
    {
    }

    public class DataGrid : MultiSelector
    {
        /// <summary>Raised when the user selects other cells: never, here (no clicks).</summary>
        public event SelectedCellsChangedEventHandler SelectedCellsChanged;
    }

    public abstract class DataGridColumn : DependencyObject
    {
    }

    public class DataGridTemplateColumn : DataGridColumn
    {
    }

    public class DataGridTextColumn : DataGridColumn
    {
    }

    public abstract class Panel : FrameworkElement
    {
        UIElementCollection children;

        public UIElementCollection Children
        {
            get { return children ?? (children = new UIElementCollection(this, this)); }
        }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), new PropertyMetadata(0));

        public ColumnDefinitionCollection ColumnDefinitions { get; } = new ColumnDefinitionCollection();

        public static void SetColumn(UIElement element, int value)
        {
            element.SetValue(ColumnProperty, value);
        }
    }

    public class StackPanel : Panel
    {
    }

    public class Border : FrameworkElement
    {
    }

    public class Label : ContentControl
    {
    }

    public class MenuItem : HeaderedItemsControl
    {
        public bool IsChecked { get; set; }

        /// <summary>The command a click runs, with its parameter: there are no clicks here.</summary>
        public System.Windows.Input.ICommand Command { get; set; }

        public object CommandParameter { get; set; }
    }

    public class GridSplitter : Control
    {
    }

    public class Image : FrameworkElement
    {
    }

    public class TextBox : TextBoxBase
    {
        string text = string.Empty;

        /// <summary>The text shown; a new text raises TextChanged.</summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text == (value ?? string.Empty))
                    return;
                text = value ?? string.Empty;
                OnTextChanged(new TextChangedEventArgs());
            }
        }

        public TextWrapping TextWrapping { get; set; }
    }

    public enum ScrollBarVisibility
    {
        Disabled = 0,
        Auto = 1,
        Hidden = 2,
        Visible = 3,
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextBlock : FrameworkElement
    {
    }

    public sealed class PasswordBox : Control
    {
    }

    public class ContentPresenter : FrameworkElement
    {
    }

    public class DataTemplateSelector
    {
    }

    public abstract class ValidationRule
    {
        public abstract ValidationResult Validate(object value, Globalization.CultureInfo cultureInfo);
    }

    /// <summary>The answer of a ValidationRule: valid, or not with the error shown to the user.</summary>
    public class ValidationResult
    {
        public ValidationResult(bool isValid, object errorContent)
        {
            IsValid = isValid;
            ErrorContent = errorContent;
        }

        public bool IsValid { get; private set; }

        public object ErrorContent { get; private set; }

        public static ValidationResult ValidResult { get; } = new ValidationResult(true, null);
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public class ValidationErrorEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Data
{
    public abstract class BindingExpressionBase
    {
    }

    public abstract class DataSourceProvider
    {
    }

    public class ObjectDataProvider : DataSourceProvider
    {
    }
}
