/*
 * Hosts the PLC editor control in a workbench tab. The constructor loads the shared editor
 * settings, builds a PlcEditorContainer and reads its non-public Host property by reflection. The
 * save commands later call that host's non-public FileSave and FileSaveAs the same way, and then
 * run the command that clears loaded DAC files. The workbench's own Save only re-copies what is on
 * disk, so the actual writing goes through the host rather than through the stream.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using PlcEditor.Addin;
using System;
using System.IO;
using System.Text;
using System.Windows;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;

namespace DravaVik.Addin
{
    public class DravaVikPlcEditViewContent : AbstractViewContent, ICustomizedCommands
    {
        public PlcEditorContainer EditorContainer { get => editorContainer; }
        private PlcEditorContainer editorContainer;
        /// <summary>
        /// Set once in NewPlcEditorContainer and used as the target of the reflected FileSave and
        /// FileSaveAs calls.
        /// </summary>
        private PlcEditorHost Host;

        private OpenedFile openedFile;

        private IDacManager DacManager;
        private bool isReadOnly;

        public DravaVikPlcEditViewContent(OpenedFile file) : base()
        {
            // The settings file is read only on the first call, so opening more PLC tabs does not
            // read it again.
            DravaVikSettingsManager.Instance.Load();
            openedFile = file;
            // editorContainer is assigned before the file is registered with this view, because
            // Control returns it.
            editorContainer = NewPlcEditorContainer(file);
            file.FileClosed += FileClosedHandler;
            this.Files.Add(file);
            file.ForceInitializeView(this);
            SD.AnalyticsMonitor.TrackFeature(typeof(PlcEditorView));

            DacManager = LaserNc.GetService<IDacManager>();
        }

        public DravaVikPlcEditViewContent(bool isReadOnly, OpenedFile file) : this(file)
        {
            // The flag is set after the main constructor has already registered the view, so it
            // only affects later reads of IsReadOnly.
            this.isReadOnly = isReadOnly;
        }

        private PlcEditorContainer NewPlcEditorContainer(OpenedFile file)
        {
            PlcEditorContainer container = new PlcEditorContainer(file);

            var bindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

            // If no non-public instance property named Host exists, GetProperty returns null and
            // this line throws.
            Host = typeof(PlcEditorContainer).GetProperty("Host", bindingFlags).GetValue(container) as PlcEditorHost;

            return container;
        }

        private void FileClosedHandler(object sender, EventArgs e)
        {
            editorContainer.FileClosedHandler();
        }

        public override object Control
        {
            get
            {
                return editorContainer;
            }
        }

        public override void Save(OpenedFile file, Stream stream)
        {
            UTF8Encoding enc = new UTF8Encoding(true);
            using (StreamWriter sw = new StreamWriter(stream, enc))
            {
                // Only the text found on disk at file.FileName is written to the stream,
                // re-encoded as UTF-8 with a byte order mark.
                sw.Write(File.ReadAllText(file.FileName, enc));
            }
        }

        /// <summary>
        /// Nothing is read here because the container received the OpenedFile in the constructor.
        /// </summary>
        public override void Load(OpenedFile file, Stream stream) { }

        public override bool IsReadOnly => isReadOnly;

        bool ICustomizedCommands.SaveCommand()
        {
            var bindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

            // An exception inside FileSave arrives as a TargetInvocationException, and the DAC
            // clearing below does not run.
            typeof(PlcEditorHost).GetMethod("FileSave", bindingFlags).Invoke(Host, null);


            new NcConfig.Controls.ClearDacFilesWithTipsCommand().Run();

            return true;
        }

        bool ICustomizedCommands.SaveAsCommand()
        {
            var bindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

            typeof(PlcEditorHost).GetMethod("FileSaveAs", bindingFlags).Invoke(Host, null);

            // Runs after Save As just as after Save, and true is returned in both cases.
            new NcConfig.Controls.ClearDacFilesWithTipsCommand().Run();

            return true;
        }
    }
}
