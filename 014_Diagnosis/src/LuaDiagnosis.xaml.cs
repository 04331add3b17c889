/*
 * Shows the files of a dump directory and the text of the selected one. The view model, built from
 * the given script engine instance and name, supplies the directory path and FileList. A
 * FileSystemWatcher on that directory adds and removes FileList entries through the dispatcher.
 * Selecting an entry loads its text into the rich text box, and Dispose tears down both the view
 * model and the watcher.
 */
using Diagnosis.Model;
using Diagnosis.ViewModel;
using LuaNet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Diagnosis
{
    /// <summary>
    /// LuaDiagnosis.xaml 的交互逻辑
    /// </summary>
    public partial class LuaDiagnosis : CustomControl
    {
        private LuaDiagnosisViewModel viewModel;
        private FileSystemWatcher fileWatcher;
        public LuaDiagnosis(LuaNet.NLua nLua, string name)
        {
            this.InitializeComponent();
            viewModel = new LuaDiagnosisViewModel(nLua, name);
            this.DataContext = viewModel;
            this.SetFileWatcher(true);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no selection the view is cleared. If the selected file has disappeared, the
            // previous text stays. Otherwise the whole file is read into a single Run.
            if (viewModel.SelectedFile == null)
            {
                this.richContent.Document.Blocks.Clear();
                return;
            }
            if (!File.Exists(viewModel.SelectedFile.FilePath)) return;
            using (var sr = new StreamReader(viewModel.SelectedFile.FilePath))
            {
                var tempContent = sr.ReadToEnd();
                this.richContent.Document.Blocks.Clear();
                var paragraph = new Paragraph();
                var tempRun = new Run(tempContent);
                paragraph.Inlines.Add(tempRun);
                this.richContent.Document.Blocks.Add(paragraph);
            }
        }

        /// <summary>
        /// Disabling only stops events and keeps the watcher object. Enabling creates the directory
        /// if needed, because a watcher cannot point at a missing one. It also builds the watcher
        /// only once and re-applies Path, so a changed DumpDirectoyPath is followed.
        /// </summary>
        internal void SetFileWatcher(bool enable)
        {
            if (!enable)
            {
                if (fileWatcher == null)
                {
                    return;
                }
                fileWatcher.EnableRaisingEvents = enable;
                return;
            }
            if (string.IsNullOrWhiteSpace(viewModel.DumpDirectoyPath)) return;
            if (!Directory.Exists(viewModel.DumpDirectoyPath))
            {
                Directory.CreateDirectory(viewModel.DumpDirectoyPath);
            }
            if (fileWatcher == null)
            {
                fileWatcher = new FileSystemWatcher();
                fileWatcher.IncludeSubdirectories = false;
                fileWatcher.Filter = "*.*";
                fileWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size | NotifyFilters.FileName | NotifyFilters.DirectoryName;
                fileWatcher.Created -= FileWatcher_Created;
                fileWatcher.Deleted -= FileWatcher_Deleted;
                // Only creation and deletion are handled; changed and renamed events have no
                // subscribers.
                fileWatcher.Created += FileWatcher_Created;
                fileWatcher.Deleted += FileWatcher_Deleted;
            }
            fileWatcher.Path = viewModel.DumpDirectoyPath;
            fileWatcher.EnableRaisingEvents = enable;
        }

        private void FileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            // Watcher events arrive on a worker thread, so list changes are queued onto the UI
            // dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                var file = viewModel.FileList.FirstOrDefault(o => o.FilePath == e.FullPath);
                if (file != null)
                {
                    viewModel.FileList.Remove(file);
                }
            }));
        }

        private void FileWatcher_Created(object sender, FileSystemEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                var file = new Model.FileInfo(e.FullPath);
                // Inserts the new file before the first entry whose FileName compares greater,
                // which keeps an ascending list in order. For example, b.log added to [a.log,
                // c.log] goes to index 1. A file whose name equals an existing one lands after it.
                // Selecting the new index then displays the file's content.
                for (int i = 0; i < viewModel.FileList.Count; i++)
                {
                    if (Comparer<string>.Default.Compare(file.FileName, viewModel.FileList[i].FileName) < 0)
                    {
                        viewModel.FileList.Insert(i, file);
                        this.snopshotList.SelectedIndex = i;
                        return;
                    }
                }
                viewModel.FileList.Insert(viewModel.FileList.Count, file);
                this.snopshotList.SelectedIndex = viewModel.FileList.Count - 1;

            }));
        }

        protected override void Dispose(bool disposing)
        {
            this.viewModel?.Dispose();
            this.viewModel = null;
            if (this.fileWatcher != null)
            {
                this.fileWatcher.Created -= FileWatcher_Created;
                this.fileWatcher.Deleted -= FileWatcher_Deleted;
                this.fileWatcher.Dispose();
                this.fileWatcher = null;
            }           
            // Dispatcher processing is suspended during the base dispose, so queued work such as
            // pending watcher callbacks cannot run in the middle of it.
            using (this.Dispatcher.DisableProcessing())
            {
                base.Dispose(disposing);
            }
            GC.SuppressFinalize(this);
        }
    }
}
