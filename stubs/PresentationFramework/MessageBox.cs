// Stand-in for WPF's PresentationFramework at test time under Mono: System.Windows.MessageBox without a screen.
using System.Collections.Generic;

namespace System.Windows
{
    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4,
    }

    public enum MessageBoxImage
    {
        None = 0,
        Hand = 16,
        Stop = 16,
        Error = 16,
        Question = 32,
        Exclamation = 48,
        Warning = 48,
        Asterisk = 64,
        Information = 64,
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
    }

    [Flags]
    public enum MessageBoxOptions
    {
        None = 0,
        DefaultDesktopOnly = 0x20000,
        RightAlign = 0x80000,
        RtlReading = 0x100000,
        ServiceNotification = 0x200000,
    }

    /// <summary>
    /// No screen and no user: each box shown is recorded in <see cref="Shown"/> and answered with the next answer a
    /// test queued in <see cref="Answers"/>; with none queued, with the answer of a user who closes the box
    /// (Esc / the close button): OK for an OK box, Cancel where there is a Cancel button, No for a Yes/No box,
    /// which has no close button (the answer that declines).
    /// Shown and Answers are not in the reference assembly, so the project's code cannot reach them; tests reach
    /// them by reflection (TestSupport/WpfStandIn.cs).
    /// </summary>
    public static class MessageBox
    {
        public sealed class Box
        {
            internal Box(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult result)
            {
                Text = text;
                Caption = caption;
                Button = button;
                Icon = icon;
                Result = result;
            }

            public string Text { get; private set; }
            public string Caption { get; private set; }
            public MessageBoxButton Button { get; private set; }
            public MessageBoxImage Icon { get; private set; }
            public MessageBoxResult Result { get; private set; }

            public override string ToString()
            {
                return "[" + Caption + "] " + Text + " -> " + Result;
            }
        }

        public static readonly List<Box> Shown = new List<Box>();

        public static readonly Queue<MessageBoxResult> Answers = new Queue<MessageBoxResult>();

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(messageBoxText, caption, button, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(messageBoxText, caption, button, icon, MessageBoxResult.None, MessageBoxOptions.None);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            if (!Enum.IsDefined(typeof(MessageBoxButton), button))
                throw new ComponentModel.InvalidEnumArgumentException(nameof(button), (int)button, typeof(MessageBoxButton));
            MessageBoxResult result;
            lock (Shown)
            {
                result = Answers.Count > 0 ? Answers.Dequeue() : ClosedAnswer(button);
                Shown.Add(new Box(messageBoxText, caption, button, icon, result));
            }
            Console.Error.WriteLine("[MessageBox] " + caption + ": " + messageBoxText + " -> " + result);
            return result;
        }

        static MessageBoxResult ClosedAnswer(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OK:
                    return MessageBoxResult.OK;
                case MessageBoxButton.YesNo:
                    return MessageBoxResult.No;
                default:
                    return MessageBoxResult.Cancel;
            }
        }
    }
}
