// Stand-in for WPF's PresentationCore at test time under Mono: the element base classes (Visual, UIElement), the visual tree and routed events, without a screen.
using System.Collections.Generic;

namespace System.Windows
{
    public sealed class RoutedEvent
    {
        internal RoutedEvent(string name, Type ownerType)
        {
            Name = name;
            OwnerType = ownerType;
        }

        public string Name { get; private set; }
        public Type OwnerType { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        object source;

        public RoutedEventArgs()
        {
        }

        public RoutedEventArgs(RoutedEvent routedEvent)
        {
            RoutedEvent = routedEvent;
        }

        public RoutedEventArgs(RoutedEvent routedEvent, object source)
        {
            RoutedEvent = routedEvent;
            Source = source;
        }

        public RoutedEvent RoutedEvent { get; set; }
        public bool Handled { get; set; }

        /// <summary>The first source set is also the original source, as for an event raised where it starts.</summary>
        public object Source
        {
            get { return source; }
            set
            {
                source = value;
                if (OriginalSource == null)
                    OriginalSource = value;
            }
        }

        public object OriginalSource { get; private set; }
    }

    public class UIElement : Media.Visual
    {
        readonly Dictionary<RoutedEvent, List<Delegate>> handlers = new Dictionary<RoutedEvent, List<Delegate>>();

        public Visibility Visibility { get; set; }

        public bool IsEnabled { get; set; } = true;

        /// <summary>The key gestures bound to commands while the element has the keyboard: there is no keyboard here.</summary>
        public Input.InputBindingCollection InputBindings { get; } = new Input.InputBindingCollection();

        /// <summary>Raised on a key press or when the element gets the keyboard focus: never, here.</summary>
        public event Input.KeyEventHandler PreviewKeyDown;

        public event RoutedEventHandler GotFocus;

        /// <summary>Raised when the element is shown on or taken off a screen: never, here.</summary>
        public event DependencyPropertyChangedEventHandler IsVisibleChanged;

        public void AddHandler(RoutedEvent routedEvent, Delegate handler)
        {
            if (routedEvent == null)
                throw new ArgumentNullException(nameof(routedEvent));
            if (handler == null)
                throw new ArgumentNullException(nameof(handler));
            List<Delegate> list;
            if (!handlers.TryGetValue(routedEvent, out list))
                handlers[routedEvent] = list = new List<Delegate>();
            list.Add(handler);
        }

        public void RemoveHandler(RoutedEvent routedEvent, Delegate handler)
        {
            List<Delegate> list;
            if (routedEvent != null && handlers.TryGetValue(routedEvent, out list))
                list.Remove(handler);
        }

        /// <summary>Calls this element's handlers of the event (no tree to route through), until one marks it handled.</summary>
        public void RaiseEvent(RoutedEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException(nameof(e));
            if (e.Source == null)
                e.Source = this;
            List<Delegate> list;
            if (e.RoutedEvent == null || !handlers.TryGetValue(e.RoutedEvent, out list))
                return;
            foreach (var handler in list.ToArray())
            {
                if (e.Handled)
                    break;
                handler.DynamicInvoke(this, e);
            }
        }

        /// <summary>Asks for the keyboard focus: there is no keyboard here.</summary>
        public bool Focus()
        {
            return false;
        }

        /// <summary>Called when the element gets the keyboard focus: never, here.</summary>
        protected virtual void OnGotKeyboardFocus(Input.KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>Called when the element's rendered size changes: never, here (nothing is laid out).</summary>
        protected internal virtual void OnRenderSizeChanged(SizeChangedInfo info)
        {
        }
    }

    public enum TextWrapping
    {
        WrapWithOverflow = 0,
        NoWrap = 1,
        Wrap = 2,
    }

    /// <summary>The old and new rendered size of an element.</summary>
    public class SizeChangedInfo
    {
    }

    public enum RoutingStrategy
    {
        Tunnel = 0,
        Bubble = 1,
        Direct = 2,
    }

    public static class EventManager
    {
        public static RoutedEvent RegisterRoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            if (handlerType == null)
                throw new ArgumentNullException(nameof(handlerType));
            if (ownerType == null)
                throw new ArgumentNullException(nameof(ownerType));
            return new RoutedEvent(name, ownerType);
        }
    }
}

namespace System.Windows.Media
{
    /// <summary>An element of the visual tree; with no screen there is nothing to draw.</summary>
    public abstract class Visual : DependencyObject
    {
    }

    /// <summary>A font family by name; with no screen no glyph is looked up.</summary>
    public class FontFamily
    {
        public FontFamily(string familyName)
        {
        }
    }

    /// <summary>The visual tree: with no screen no element is laid out into one, so none has a visual parent (the
    /// logical parent, FrameworkElement.Parent, is kept).</summary>
    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            return null;
        }
    }

    /// <summary>What an element's OnRender draws into; with no screen nothing is drawn.</summary>
    public abstract class DrawingContext
    {
    }
}
