// Stand-in for PlcEditor.Addin (the workbench's PLC editor add-in, not served): the container the workbench shows for a PLC file.
using System.Windows.Controls;
using ICSharpCode.SharpDevelop.Workbench;

namespace PlcEditor.Addin
{
    /// <summary>The editor of one PLC file: its host (the file's text) shown in a PlcEditorView.</summary>
    public class PlcEditorContainer : ContentControl
    {
        public PlcEditorContainer(OpenedFile file)
        {
            Host = new PlcEditorHost(file);
            Content = new PlcEditorView(Host);
        }

        private PlcEditorHost Host { get; set; }

        /// <summary>The file was closed: the editor lets go of it.</summary>
        public void FileClosedHandler()
        {
            Host.Close();
            Content = null;
        }
    }

    /// <summary>The editing surface: a text box on the host's text.</summary>
    public class PlcEditorView : UserControl
    {
        public PlcEditorView(PlcEditorHost host)
        {
            var textBox = new TextBox
            {
                AcceptsReturn = true,
                AcceptsTab = true,
                FontFamily = new System.Windows.Media.FontFamily("Consolas"),
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                Text = host.Text,
            };
            textBox.TextChanged += (s, e) => host.Text = textBox.Text;
            Content = textBox;
        }
    }
}
