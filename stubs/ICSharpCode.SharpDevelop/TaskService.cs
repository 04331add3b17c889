// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): TaskService and its build-message text.
using System;
using System.Text;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop
{
    /// <summary>A named block of output text (the "Build" output shown by CompilerMessageView).</summary>
    public class MessageViewCategory
    {
        readonly StringBuilder text = new StringBuilder();

        public MessageViewCategory(string category, string displayCategory)
        {
            Category = category;
            DisplayCategory = displayCategory;
        }

        public string Category { get; private set; }
        public string DisplayCategory { get; private set; }

        public event EventHandler TextChanged;

        public string Text
        {
            get { lock (text) return text.ToString(); }
        }

        public void AppendText(string message)
        {
            lock (text) text.Append(message);
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Adds the line to the text and to the log.</summary>
        public void AppendLine(string message)
        {
            LoggingService.Info("[" + Category + "] " + message);
            AppendText(message + Environment.NewLine);
        }

        public void ClearText()
        {
            lock (text) text.Clear();
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class TaskService
    {
        static readonly MessageViewCategory buildMessageViewCategory = new MessageViewCategory("Build", "${res:MainWindow.Windows.OutputWindow.BuildCategory}");

        public static MessageViewCategory BuildMessageViewCategory
        {
            get { return buildMessageViewCategory; }
        }
    }
}
