// Stand-in for PlcEditor.Addin (the workbench's PLC editor add-in, not served): the editor's host, which reads and writes the PLC file.
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpDevelop.Workbench;

namespace PlcEditor.Addin
{
    /// <summary>
    /// Holds the text of one PLC file while it is edited. The file is read as UTF-8 and written back
    /// as UTF-8 with a BOM; saving writes the file itself (the view content then re-reads it).
    /// </summary>
    public class PlcEditorHost
    {
        private static readonly Encoding FileEncoding = new UTF8Encoding(true);

        private OpenedFile file;
        private string text;

        public PlcEditorHost(OpenedFile file)
        {
            this.file = file ?? throw new ArgumentNullException(nameof(file));
            text = File.Exists(file.FileName) ? File.ReadAllText(file.FileName, FileEncoding) : string.Empty;
        }

        /// <summary>The program text being edited; a change marks the file as having changes.</summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text == value)
                    return;
                text = value;
                if (file != null)
                    file.MakeDirty();
            }
        }

        internal void Close()
        {
            file = null;
        }

        private void FileSave()
        {
            if (file == null)
                return;
            File.WriteAllText(file.FileName, text, FileEncoding);
            file.IsDirty = false;
        }

        private void FileSaveAs()
        {
            if (file == null)
                return;
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = Path.GetFileName(file.FileName),
                InitialDirectory = Path.GetDirectoryName(file.FileName),
                Filter = "PLC (*.plc)|*.plc|*.*|*.*",
            };
            if (dialog.ShowDialog() == true)
                File.WriteAllText(dialog.FileName, text, FileEncoding);
        }
    }
}
