// Stand-in for WPF's PresentationCore at test time under Mono: mouse and key events, key bindings and the CommandManager's RequerySuggested event.
using System.Collections.Generic;

namespace System.Windows.Input
{
    public enum MouseButton
    {
        Left = 0,
        Middle = 1,
        Right = 2,
        XButton1 = 3,
        XButton2 = 4,
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {
        public MouseButtonEventArgs(MouseButton button, int clickCount)
        {
            ChangedButton = button;
            ClickCount = clickCount;
        }

        public MouseButton ChangedButton { get; private set; }
        public int ClickCount { get; private set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class KeyboardFocusChangedEventArgs : RoutedEventArgs
    {
    }

    public class KeyEventArgs : RoutedEventArgs
    {
    }

    public class InputBinding
    {
        public InputBinding(ICommand command)
        {
            Command = command;
        }

        public ICommand Command { get; private set; }
    }

    /// <summary>A key with modifiers (Ctrl+S) bound to a command.</summary>
    public class KeyBinding : InputBinding
    {
        public KeyBinding(ICommand command, Key key, ModifierKeys modifiers) : base(command)
        {
            Key = key;
            Modifiers = modifiers;
        }

        public Key Key { get; private set; }

        public ModifierKeys Modifiers { get; private set; }
    }

    public sealed class InputBindingCollection : System.Collections.ObjectModel.Collection<InputBinding>
    {
        public new int Add(InputBinding inputBinding)
        {
            base.Add(inputBinding);
            return Count - 1;
        }
    }

    public static class CommandManager
    {
        static readonly List<EventHandler> requerySuggested = new List<EventHandler>();

        /// <summary>Raised by InvalidateRequerySuggested: commands ask again whether they can run.</summary>
        public static event EventHandler RequerySuggested
        {
            add { lock (requerySuggested) requerySuggested.Add(value); }
            remove { lock (requerySuggested) requerySuggested.Remove(value); }
        }

        /// <summary>
        /// Handlers run at once on the calling thread and are held strongly, unlike WPF, which
        /// queues the raise on the dispatcher and holds handlers weakly.
        /// </summary>
        public static void InvalidateRequerySuggested()
        {
            EventHandler[] handlers;
            lock (requerySuggested) handlers = requerySuggested.ToArray();
            foreach (var handler in handlers)
                handler?.Invoke(null, EventArgs.Empty);
        }
    }
}
