// Stand-in for WPF's PresentationFramework at test time under Mono: element and item controls without a screen (properties, items, handlers; nothing is drawn).
using System.Collections;
using System.Windows.Data;
using System.Windows.Input;

namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        object dataContext;

        public static readonly RoutedEvent LoadedEvent = EventManager.RegisterRoutedEvent("Loaded", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(FrameworkElement));

        public string Name { get; set; }

        public object Tag { get; set; }

        /// <summary>The size asked for (NaN: sized to the content) and the alignment in the parent; nothing is laid out here.</summary>
        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;

        /// <summary>The element's own DataContext, else its logical parent's (inherited, as in WPF).</summary>
        public object DataContext
        {
            get
            {
                // A DataContext set to null still falls back to the parent here, unlike WPF, where
                // a local null value stops inheritance.
                if (dataContext != null)
                    return dataContext;
                var parent = Parent as FrameworkElement;
                return parent == null ? null : parent.DataContext;
            }
            set { dataContext = value; }
        }

        /// <summary>The logical parent: the content control or items control that holds this element.</summary>
        public DependencyObject Parent { get; internal set; }

        /// <summary>Raised when the element is laid out on a screen: never, here.</summary>
        public event RoutedEventHandler Loaded
        {
            add { AddHandler(LoadedEvent, value); }
            remove { RemoveHandler(LoadedEvent, value); }
        }

        /// <summary>
        /// A child that already has a parent is silently taken over, unlike WPF, which throws
        /// InvalidOperationException.
        /// </summary>
        internal static void Adopt(object child, DependencyObject parent)
        {
            var element = child as FrameworkElement;
            if (element != null)
                element.Parent = parent;
        }

        internal static void Release(object child, DependencyObject parent)
        {
            var element = child as FrameworkElement;
            if (element != null && ReferenceEquals(element.Parent, parent))
                element.Parent = null;
        }
    }

    public enum HorizontalAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Stretch = 3,
    }

    /// <summary>A column or row size: pixels, or Auto (sized to the content).</summary>
    public struct GridLength
    {
        /// <summary>
        /// Any value is accepted here, unlike WPF, whose constructor throws ArgumentException for
        /// NaN or infinity.
        /// </summary>
        public GridLength(double pixels) : this()
        {
            Value = pixels;
        }

        public static GridLength Auto
        {
            get { return new GridLength(1.0) { IsAuto = true }; }
        }

        public double Value { get; private set; }

        public bool IsAuto { get; private set; }
    }

    public static class LogicalTreeHelper
    {
        /// <summary>The logical children: a content control's content, a panel's children, an items control's items.</summary>
        public static IEnumerable GetChildren(FrameworkElement current)
        {
            var content = current as Controls.ContentControl;
            if (content != null)
                return content.Content == null ? new object[0] : new[] { content.Content };
            var panel = current as Controls.Panel;
            if (panel != null)
                return panel.Children;
            var items = current as Controls.ItemsControl;
            return items != null ? items.Items : new object[0];
        }
    }
}

namespace System.Windows.Controls
{
    /// <summary>IEquatable: Mono's DependencyObject.Equals throws (not implemented); WPF's is reference equality, which
    /// lists of canvases (List.IndexOf) reach through this.</summary>
    public class Canvas : Panel, IEquatable<Canvas>
    {
        bool IEquatable<Canvas>.Equals(Canvas other)
        {
            return ReferenceEquals(this, other);
        }

        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), new PropertyMetadata(double.NaN));
    }

    /// <summary>A panel's children, each adopted by the panel as its logical parent.</summary>
    public class UIElementCollection : IList
    {
        readonly ArrayList list = new ArrayList();
        readonly FrameworkElement logicalParent;

        /// <summary>
        /// The visual parent is ignored in this stub, so children never become its visual children
        /// as in WPF.
        /// </summary>
        public UIElementCollection(UIElement visualParent, FrameworkElement logicalParent)
        {
            this.logicalParent = logicalParent;
        }

        public virtual int Count
        {
            get { return list.Count; }
        }

        public virtual UIElement this[int index]
        {
            get { return (UIElement)list[index]; }
            set
            {
                FrameworkElement.Release(list[index], logicalParent);
                list[index] = value;
                FrameworkElement.Adopt(value, logicalParent);
            }
        }

        public virtual int Add(UIElement element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            FrameworkElement.Adopt(element, logicalParent);
            return list.Add(element);
        }

        public virtual void Clear()
        {
            foreach (var child in list)
                FrameworkElement.Release(child, logicalParent);
            list.Clear();
        }

        public virtual IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (UIElement)value; }
        }

        int IList.Add(object value) { return Add((UIElement)value); }
        bool IList.Contains(object value) { return CollectionView.IndexOf(list, value) >= 0; }
        int IList.IndexOf(object value) { return CollectionView.IndexOf(list, value); }
        /// <summary>
        /// A null element is inserted without a check, unlike Add here and unlike WPF, which throws
        /// ArgumentNullException.
        /// </summary>
        void IList.Insert(int index, object value) { list.Insert(index, value); FrameworkElement.Adopt(value, logicalParent); }
        void IList.Remove(object value) { var i = CollectionView.IndexOf(list, value); if (i >= 0) ((IList)this).RemoveAt(i); }
        void IList.RemoveAt(int index) { FrameworkElement.Release(list[index], logicalParent); list.RemoveAt(index); }
        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return list; } }
        void ICollection.CopyTo(Array array, int index) { list.CopyTo(array, index); }
    }

    public class Control : FrameworkElement
    {
        public static readonly RoutedEvent MouseDoubleClickEvent = EventManager.RegisterRoutedEvent("MouseDoubleClick", RoutingStrategy.Direct, typeof(MouseButtonEventHandler), typeof(Control));
        public static readonly RoutedEvent PreviewMouseDoubleClickEvent = EventManager.RegisterRoutedEvent("PreviewMouseDoubleClick", RoutingStrategy.Direct, typeof(MouseButtonEventHandler), typeof(Control));

        /// <summary>The font size in device-independent units (WPF's default, the system message font size, is 12).</summary>
        public double FontSize { get; set; } = 12.0;

        public Media.FontFamily FontFamily { get; set; }

        public event MouseButtonEventHandler MouseDoubleClick
        {
            add { AddHandler(MouseDoubleClickEvent, value); }
            remove { RemoveHandler(MouseDoubleClickEvent, value); }
        }

        public event MouseButtonEventHandler PreviewMouseDoubleClick
        {
            add { AddHandler(PreviewMouseDoubleClickEvent, value); }
            remove { RemoveHandler(PreviewMouseDoubleClickEvent, value); }
        }
    }

    public class ContentControl : Control
    {
        object content;

        public object Content
        {
            get { return content; }
            set
            {
                FrameworkElement.Release(content, this);
                content = value;
                FrameworkElement.Adopt(content, this);
            }
        }
    }

    public class UserControl : ContentControl
    {
    }

    public class ItemsControl : Control
    {
        readonly ItemCollection items;

        public ItemsControl()
        {
            items = new ItemCollection(this);
        }

        public ItemCollection Items
        {
            get { return items; }
        }

        /// <summary>When set, Items shows this collection and can no longer be changed directly.</summary>
        public IEnumerable ItemsSource
        {
            get { return items.ItemsSource; }
            set { items.SetItemsSource(value); }
        }
    }

    public class HeaderedItemsControl : ItemsControl
    {
        public object Header { get; set; }
    }

    public class TreeViewItem : HeaderedItemsControl
    {
        bool isSelected;

        public bool IsExpanded { get; set; }

        /// <summary>Selecting an item unselects the item selected before it in the same tree.</summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;
                isSelected = value;
                var tree = ParentTreeView;
                if (tree != null)
                    tree.OnItemSelectionChanged(this, value);
            }
        }

        TreeView ParentTreeView
        {
            get
            {
                DependencyObject node = Parent;
                while (node != null && !(node is TreeView))
                    node = (node as FrameworkElement)?.Parent;
                return node as TreeView;
            }
        }
    }

    public class TreeView : ItemsControl
    {
        TreeViewItem selected;

        public object SelectedItem
        {
            get { return selected; }
        }

        internal void OnItemSelectionChanged(TreeViewItem item, bool isSelected)
        {
            if (isSelected)
            {
                var old = selected;
                selected = item;
                if (old != null && !ReferenceEquals(old, item))
                    old.IsSelected = false;
            }
            else if (ReferenceEquals(selected, item))
            {
                selected = null;
            }
        }
    }

    /// <summary>The items of an ItemsControl: its own list, or a view of its ItemsSource.</summary>
    public sealed class ItemCollection : CollectionView, IList
    {
        readonly ItemsControl owner;
        readonly ArrayList list;

        internal ItemCollection(ItemsControl owner) : this(owner, new ArrayList())
        {
        }

        ItemCollection(ItemsControl owner, ArrayList list) : base(list)
        {
            this.owner = owner;
            this.list = list;
        }

        internal IEnumerable ItemsSource { get; private set; }

        internal void SetItemsSource(IEnumerable source)
        {
            if (source != null && list.Count > 0)
                throw new InvalidOperationException("Items collection must be empty before using ItemsSource.");
            ItemsSource = source;
            SetSource(source ?? list);
        }

        void CheckWritable()
        {
            if (ItemsSource != null)
                throw new InvalidOperationException("Operation is not valid while ItemsSource is in use. Access and modify elements with ItemsControl.ItemsSource instead.");
        }

        public int Add(object newItem)
        {
            CheckWritable();
            var index = list.Add(newItem);
            FrameworkElement.Adopt(newItem, owner);
            Refresh();
            return index;
        }

        public void Clear()
        {
            CheckWritable();
            foreach (var item in list)
                FrameworkElement.Release(item, owner);
            list.Clear();
            Refresh();
        }

        public void Insert(int insertIndex, object insertItem)
        {
            CheckWritable();
            list.Insert(insertIndex, insertItem);
            FrameworkElement.Adopt(insertItem, owner);
            Refresh();
        }

        public void Remove(object removeItem)
        {
            CheckWritable();
            var index = IndexOf(list, removeItem);
            if (index < 0)
                return;
            list.RemoveAt(index);
            FrameworkElement.Release(removeItem, owner);
            Refresh();
        }

        public void RemoveAt(int removeIndex)
        {
            CheckWritable();
            var item = list[removeIndex];
            list.RemoveAt(removeIndex);
            FrameworkElement.Release(item, owner);
            Refresh();
        }

        public object this[int index]
        {
            get { return GetItemAt(index); }
            set
            {
                CheckWritable();
                FrameworkElement.Release(list[index], owner);
                list[index] = value;
                FrameworkElement.Adopt(value, owner);
                Refresh();
            }
        }

        bool IList.IsFixedSize { get { return ItemsSource != null; } }
        bool IList.IsReadOnly { get { return ItemsSource != null; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return list; } }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (var item in this)
                array.SetValue(item, index++);
        }
    }
}
