// Stand-in for WPF's PresentationFramework at test time under Mono: value converters and collection views (filter, sort, current item) over a list.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
    }

    /// <summary>
    /// Only DoNothing is kept here; WPF's Binding also carries a path, a source, a mode and a
    /// converter.
    /// </summary>
    public class Binding : BindingBase
    {
        /// <summary>Returned by a converter: the binding leaves the target as it is.</summary>
        public static readonly object DoNothing = new object();
    }

    /// <summary>Groups items by the value of a property (or the item itself when PropertyName is empty).</summary>
    public class PropertyGroupDescription : GroupDescription
    {
        public PropertyGroupDescription()
        {
        }

        public PropertyGroupDescription(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; set; }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            if (item == null || string.IsNullOrEmpty(PropertyName))
                return item;
            var property = TypeDescriptor.GetProperties(item).Find(PropertyName, false);
            return property == null ? null : property.GetValue(item);
        }
    }

    /// <summary>
    /// A view of a collection: the source's items that pass Filter, in the order of SortDescriptions (where the
    /// view can sort), with a current item. A source that raises CollectionChanged refreshes the view.
    /// </summary>
    public class CollectionView : DispatcherObject, ICollectionView, INotifyPropertyChanged
    {
        IEnumerable source;
        Predicate<object> filter;
        CultureInfo culture;
        List<object> view = new List<object>();
        int currentPosition = -1;
        int deferLevel;

        public CollectionView(IEnumerable collection)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));
            SetSource(collection);
        }

        internal void SetSource(IEnumerable collection)
        {
            var oldNotifier = source as INotifyCollectionChanged;
            if (oldNotifier != null)
                oldNotifier.CollectionChanged -= OnSourceCollectionChanged;
            source = collection;
            var notifier = source as INotifyCollectionChanged;
            if (notifier != null)
                notifier.CollectionChanged += OnSourceCollectionChanged;
            Refresh();
            currentPosition = view.Count > 0 ? 0 : -1;
        }

        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        public virtual IEnumerable SourceCollection { get { return source; } }

        public virtual bool CanFilter { get { return true; } }
        public virtual bool CanSort { get { return false; } }
        public virtual bool CanGroup { get { return false; } }

        public virtual Predicate<object> Filter
        {
            get { return filter; }
            set
            {
                if (!CanFilter)
                    throw new NotSupportedException();
                filter = value;
                RefreshOrDefer();
            }
        }

        public virtual CultureInfo Culture
        {
            get { return culture; }
            set
            {
                culture = value;
                OnPropertyChanged("Culture");
            }
        }

        public virtual SortDescriptionCollection SortDescriptions { get { return SortDescriptionCollection.Empty; } }

        public virtual ObservableCollection<GroupDescription> GroupDescriptions { get { return null; } }

        /// <summary>No grouped presentation without a screen.</summary>
        public virtual ReadOnlyObservableCollection<object> Groups { get { return null; } }

        public virtual int Count { get { return view.Count; } }

        public virtual bool IsEmpty { get { return view.Count == 0; } }

        public virtual object GetItemAt(int index)
        {
            return view[index];
        }

        public virtual int IndexOf(object item)
        {
            return IndexOf(view, item);
        }

        public virtual bool Contains(object item)
        {
            return IndexOf(view, item) >= 0;
        }

        /// <summary>
        /// Items compare by Equals, elements (DependencyObject) by reference: that is what WPF's sealed
        /// DependencyObject.Equals does, and Mono's throws NotImplementedException.
        /// </summary>
        internal static bool ItemEquals(object a, object b)
        {
            if (a is DependencyObject || b is DependencyObject)
                return ReferenceEquals(a, b);
            return Equals(a, b);
        }

        internal static int IndexOf(IList list, object item)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ItemEquals(list[i], item))
                    return i;
            }
            return -1;
        }

        public virtual bool PassesFilter(object item)
        {
            return filter == null || filter(item);
        }

        public virtual void Refresh()
        {
            var current = CurrentItem;
            var items = source.Cast<object>().Where(PassesFilter).ToList();
            if (CanSort && SortDescriptions.Count > 0)
                items.Sort(CompareBySortDescriptions);
            view = items;
            var position = current == null ? -1 : IndexOf(view, current);
            currentPosition = position >= 0 ? position : (view.Count > 0 ? 0 : -1);
            OnPropertyChanged("Count");
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        int CompareBySortDescriptions(object x, object y)
        {
            foreach (var sort in SortDescriptions)
            {
                var a = ValueOf(x, sort.PropertyName);
                var b = ValueOf(y, sort.PropertyName);
                int result;
                var sa = a as string;
                var sb = b as string;
                if (sa != null || sb != null)
                    result = string.Compare(sa, sb, false, culture ?? CultureInfo.CurrentCulture);
                else
                    result = Comparer.Default.Compare(a, b);
                if (result != 0)
                    return sort.Direction == ListSortDirection.Descending ? -result : result;
            }
            return 0;
        }

        static object ValueOf(object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName))
                return item;
            var property = TypeDescriptor.GetProperties(item).Find(propertyName, false);
            return property == null ? null : property.GetValue(item);
        }

        internal void RefreshOrDefer()
        {
            if (deferLevel == 0)
                Refresh();
        }

        /// <summary>
        /// Reading the items or moving the current item still works here while a refresh is
        /// deferred, where WPF throws InvalidOperationException.
        /// </summary>
        public virtual IDisposable DeferRefresh()
        {
            deferLevel++;
            return new DeferHelper(this);
        }

        sealed class DeferHelper : IDisposable
        {
            CollectionView owner;

            public DeferHelper(CollectionView owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                if (owner == null)
                    return;
                if (--owner.deferLevel == 0)
                    owner.Refresh();
                owner = null;
            }
        }

        public virtual object CurrentItem
        {
            get { return currentPosition >= 0 && currentPosition < view.Count ? view[currentPosition] : null; }
        }

        public virtual int CurrentPosition { get { return currentPosition; } }

        public virtual bool IsCurrentAfterLast { get { return currentPosition >= view.Count && view.Count > 0 || (view.Count == 0 && currentPosition > -1); } }

        public virtual bool IsCurrentBeforeFirst { get { return currentPosition < 0; } }

        public virtual bool MoveCurrentTo(object item)
        {
            var index = item == null ? -1 : IndexOf(view, item);
            return MoveCurrentToPosition(index);
        }

        public virtual bool MoveCurrentToFirst()
        {
            return MoveCurrentToPosition(0);
        }

        public virtual bool MoveCurrentToLast()
        {
            return MoveCurrentToPosition(view.Count - 1);
        }

        public virtual bool MoveCurrentToNext()
        {
            return currentPosition < view.Count && MoveCurrentToPosition(currentPosition + 1);
        }

        public virtual bool MoveCurrentToPrevious()
        {
            return currentPosition >= 0 && MoveCurrentToPosition(currentPosition - 1);
        }

        /// <summary>Positions -1 (before the first) to Count (after the last); true when the new current item is in the view.</summary>
        public virtual bool MoveCurrentToPosition(int position)
        {
            if (position < -1 || position > view.Count)
                throw new ArgumentOutOfRangeException(nameof(position));
            if (position != currentPosition)
            {
                var changing = new CurrentChangingEventArgs();
                CurrentChanging?.Invoke(this, changing);
                if (changing.Cancel)
                    return currentPosition >= 0 && currentPosition < view.Count;
                currentPosition = position;
                CurrentChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged("CurrentItem");
                OnPropertyChanged("CurrentPosition");
            }
            return currentPosition >= 0 && currentPosition < view.Count;
        }

        public event EventHandler CurrentChanged;
        public event CurrentChangingEventHandler CurrentChanging;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public IEnumerator GetEnumerator()
        {
            return view.ToList().GetEnumerator();
        }
    }

    /// <summary>A view of an IList that can also sort and hold group descriptions; changing either refreshes it.</summary>
    public class ListCollectionView : CollectionView
    {
        readonly SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
        readonly ObservableCollection<GroupDescription> groupDescriptions = new ObservableCollection<GroupDescription>();

        public ListCollectionView(IList list) : base(list)
        {
            ((INotifyCollectionChanged)sortDescriptions).CollectionChanged += (s, e) => RefreshOrDefer();
            // Group descriptions only refresh the view here: the items are never grouped and
            // Groups stays null, while WPF's ListCollectionView builds groups from them.
            groupDescriptions.CollectionChanged += (s, e) => RefreshOrDefer();
        }

        public override bool CanSort { get { return true; } }
        public override bool CanGroup { get { return true; } }
        public override SortDescriptionCollection SortDescriptions { get { return sortDescriptions; } }
        public override ObservableCollection<GroupDescription> GroupDescriptions { get { return groupDescriptions; } }
    }

    public class CollectionViewSource : DependencyObject
    {
        static readonly ConditionalWeakTable<object, ICollectionView> defaultViews = new ConditionalWeakTable<object, ICollectionView>();

        /// <summary>The one view of a collection that all callers share: a ListCollectionView for an IList, else a CollectionView.</summary>
        public static ICollectionView GetDefaultView(object source)
        {
            if (source == null)
                return null;
            var view = source as ICollectionView;
            if (view != null)
                return view;
            // All threads share one default view per source here, while WPF keeps default views
            // per thread.
            lock (defaultViews)
            {
                if (defaultViews.TryGetValue(source, out view))
                    return view;
                // An IBindingList gets a ListCollectionView here, where WPF gives a
                // BindingListCollectionView. An IListSource that is not IEnumerable, such as a
                // DataTable, gives null here, where WPF makes a view of its list.
                var factory = source as ICollectionViewFactory;
                if (factory != null)
                    view = factory.CreateView();
                else if (source is IList)
                    view = new ListCollectionView((IList)source);
                else if (source is IEnumerable)
                    view = new CollectionView((IEnumerable)source);
                else
                    return null;
                defaultViews.Add(source, view);
                return view;
            }
        }
    }
}
