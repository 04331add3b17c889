// Stand-in for ICSharpCode.AvalonEdit.AddIn (not served): the text file view content of the workbench (a CodeEditor on one OpenedFile).
using System.IO;
using System.Text;
using ICSharpCode.SharpDevelop.Workbench;

namespace ICSharpCode.AvalonEdit.AddIn
{
    /// <summary>
    /// Shows one file in a CodeEditor. The file's text is read when the view is made (an absent file gives an empty
    /// document), with fixedEncodingForLoading if given, else UTF-8 (a BOM decides); Save writes the document's text
    /// back in that encoding. Edits make the file dirty.
    /// </summary>
    public class AvalonEditViewContent : AbstractViewContent
    {
        readonly CodeEditor codeEditor = new CodeEditor();
        readonly Encoding fixedEncodingForLoading;
        bool loading;

        public AvalonEditViewContent(OpenedFile file, Encoding fixedEncodingForLoading = null)
            : base(file)
        {
            this.fixedEncodingForLoading = fixedEncodingForLoading;
            codeEditor.PrimaryTextEditor.Encoding = fixedEncodingForLoading ?? new UTF8Encoding(false);
            codeEditor.Document.TextChanged += (s, e) =>
            {
                if (!loading)
                    PrimaryFile.MakeDirty();
            };
            if (File.Exists(file.FileName))
            {
                using (var stream = File.OpenRead(file.FileName))
                    Load(file, stream);
            }
        }

        public override object Control
        {
            get { return codeEditor; }
        }

        public override void Load(OpenedFile file, Stream stream)
        {
            loading = true;
            try
            {
                using (var reader = new StreamReader(stream, fixedEncodingForLoading ?? new UTF8Encoding(false), fixedEncodingForLoading == null))
                {
                    codeEditor.Document.Text = reader.ReadToEnd();
                    codeEditor.PrimaryTextEditor.Encoding = reader.CurrentEncoding;
                }
            }
            finally
            {
                loading = false;
            }
        }

        public override void Save(OpenedFile file, Stream stream)
        {
            using (var writer = new StreamWriter(stream, codeEditor.PrimaryTextEditor.Encoding))
                writer.Write(codeEditor.Document.Text);
        }
    }
}
