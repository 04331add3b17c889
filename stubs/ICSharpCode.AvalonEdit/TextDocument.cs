// Stand-in for ICSharpCode.AvalonEdit (not served): the text document an editor shows; Text is the whole text.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>The text of an editor. Setting Text replaces the whole text and raises TextChanged.</summary>
    public sealed class TextDocument
    {
        string text = string.Empty;

        public TextDocument()
        {
        }

        public TextDocument(string initialText)
        {
            text = initialText ?? string.Empty;
        }

        public string Text
        {
            get { return text; }
            set
            {
                value = value ?? string.Empty;
                if (text == value)
                    return;
                text = value;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int TextLength
        {
            get { return text.Length; }
        }

        public event EventHandler TextChanged;
    }
}
