// Stand-in for ICSharpCode.AvalonEdit.AddIn (not served): the code editor a text view content shows (one text editor over its document).
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.AddIn
{
    /// <summary>The editor of a text file view: Document holds the text; the one TextEditor shows it.</summary>
    public class CodeEditor : Grid
    {
        readonly TextDocument document = new TextDocument();
        readonly TextEditor primaryTextEditor;

        public CodeEditor()
        {
            primaryTextEditor = new TextEditor(document);
            Children.Add(primaryTextEditor);
        }

        public TextDocument Document
        {
            get { return document; }
        }

        public TextEditor PrimaryTextEditor
        {
            get { return primaryTextEditor; }
        }

        public TextEditor ActiveTextEditor
        {
            get { return primaryTextEditor; }
        }
    }
}
