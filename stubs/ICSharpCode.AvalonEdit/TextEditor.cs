// Stand-in for ICSharpCode.AvalonEdit (not served): the editor control, a plain multi-line text box over a TextDocument.
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>Shows and edits its Document: typing writes the document's Text, a new Text is shown.</summary>
    public class TextEditor : ContentControl
    {
        readonly TextBox box = new TextBox
        {
            AcceptsReturn = true,
            AcceptsTab = true,
            TextWrapping = TextWrapping.NoWrap,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
        };
        TextDocument document;
        bool syncing;

        public TextEditor() : this(new TextDocument())
        {
        }

        public TextEditor(TextDocument document)
        {
            Content = box;
            box.TextChanged += (s, e) =>
            {
                if (syncing || this.document == null)
                    return;
                syncing = true;
                this.document.Text = box.Text;
                syncing = false;
            };
            Document = document;
        }

        public TextDocument Document
        {
            get { return document; }
            set
            {
                if (document != null)
                    document.TextChanged -= OnDocumentTextChanged;
                document = value;
                if (document != null)
                    document.TextChanged += OnDocumentTextChanged;
                OnDocumentTextChanged(this, null);
            }
        }

        public string Text
        {
            get { return document == null ? string.Empty : document.Text; }
            set { if (document != null) document.Text = value; }
        }

        /// <summary>The encoding the document's file was read with (what a save writes back).</summary>
        public System.Text.Encoding Encoding { get; set; }

        public bool IsReadOnly
        {
            get { return box.IsReadOnly; }
            set { box.IsReadOnly = value; }
        }

        Editing.TextArea textArea;

        /// <summary>The editing area of this editor (what a FoldingManager is installed on).</summary>
        public Editing.TextArea TextArea
        {
            get { return textArea ?? (textArea = new Editing.TextArea(this)); }
        }

        void OnDocumentTextChanged(object sender, System.EventArgs e)
        {
            if (syncing)
                return;
            syncing = true;
            box.Text = document == null ? string.Empty : document.Text;
            syncing = false;
        }

        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this)
                box.Focus();
        }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The editing area of a TextEditor: the document it edits.</summary>
    public sealed class TextArea
    {
        readonly TextEditor editor;

        internal TextArea(TextEditor editor)
        {
            this.editor = editor;
        }

        public TextDocument Document
        {
            get { return editor.Document; }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Folding
{
    using System;
    using System.Collections.Generic;
    using ICSharpCode.AvalonEdit.Editing;

    /// <summary>A foldable range [StartOffset, EndOffset) of a document.</summary>
    public sealed class FoldingSection
    {
        internal FoldingSection(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; private set; }
        public int EndOffset { get; private set; }
        public object Tag { get; set; }
    }

    /// <summary>A folding to create: its range, and whether it folds a definition (a function).</summary>
    public class NewFolding
    {
        public NewFolding(int start, int end)
        {
            if (end < start)
                throw new ArgumentException("end must be greater than or equal to start");
            StartOffset = start;
            EndOffset = end;
        }

        public int StartOffset { get; set; }
        public int EndOffset { get; set; }
        public bool IsDefinition { get; set; }
    }

    /// <summary>The foldings of one text area's document (this editor stand-in shows the text unfolded).</summary>
    public sealed class FoldingManager
    {
        readonly List<FoldingSection> foldings = new List<FoldingSection>();

        FoldingManager(TextDocument document)
        {
            Document = document;
        }

        TextDocument Document { get; set; }

        public static FoldingManager Install(TextArea textArea)
        {
            if (textArea == null)
                throw new ArgumentNullException(nameof(textArea));
            return new FoldingManager(textArea.Document);
        }

        /// <summary>Adds a folding of the range; a range outside the document throws.</summary>
        public FoldingSection CreateFolding(int startOffset, int endOffset)
        {
            if (startOffset < 0 || endOffset > Document.TextLength || endOffset < startOffset)
                throw new ArgumentException("Folding range " + startOffset + "-" + endOffset + " is outside the document.");
            var section = new FoldingSection(startOffset, endOffset);
            foldings.Add(section);
            return section;
        }

        /// <summary>Removes all foldings.</summary>
        public void Clear()
        {
            foldings.Clear();
        }
    }
}
