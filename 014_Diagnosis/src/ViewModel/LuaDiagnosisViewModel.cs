using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Diagnosis.Model;
using Diagnosis.Util;

namespace Diagnosis.ViewModel
{
    /// <summary>
    /// Lua memory snapshots of one Lua state: DumpSnapshot writes the references of every object reachable from
    /// the state's globals (MemoryReferenceInfo.lua) into the dump folder; CompareSnapshots writes what the newer
    /// of two snapshots holds that the older one does not. FileList lists the folder's files.
    /// </summary>
    public class LuaDiagnosisViewModel : BaseViewModel, IDisposable
    {
        /// <summary>The most objects a snapshot lists.</summary>
        public const int MaxRecords = 10000;

        private readonly LuaDiagnosisModel model;
        private readonly string name;
        private Model.FileInfo selectedFile;

        public LuaDiagnosisViewModel(LuaNet.NLua nLua, string name)
        {
            this.name = name;
            model = new LuaDiagnosisModel(nLua);
            DumpDirectoyPath = Path.Combine(XDiagnosis.DiagnosisDirPath, "LuaMemory", name);
            if (Directory.Exists(DumpDirectoyPath))
            {
                foreach (string file in Directory.GetFiles(DumpDirectoyPath).OrderBy(f => Path.GetFileName(f)))
                {
                    FileList.Add(new Model.FileInfo(file));
                }
            }
            DumpCommand = new RelayCommand(o => DumpSnapshot());
            CompareCommand = new RelayCommand(o => CompareWithSelected());
        }

        public string DumpDirectoyPath { get; private set; }

        public ObservableCollection<Model.FileInfo> FileList { get; } = new ObservableCollection<Model.FileInfo>();

        public Model.FileInfo SelectedFile
        {
            get { return selectedFile; }
            set
            {
                selectedFile = value;
                NotifyPropertyChanged(nameof(SelectedFile));
            }
        }

        public ICommand DumpCommand { get; private set; }

        public ICommand CompareCommand { get; private set; }

        /// <summary>Writes a snapshot of the whole state (tagged with the time) into the dump folder.</summary>
        public void DumpSnapshot()
        {
            model.DumpMemorySnapshot(DumpDirectoyPath, name + "-" + DateTime.Now.ToString("yyyyMMddHHmmss"), MaxRecords);
        }

        /// <summary>Compares two snapshot files; the result goes into the dump folder.</summary>
        public void CompareSnapshots(string oldFilePath, string newFilePath)
        {
            model.DumpMemorySnapshotComparedFile(DumpDirectoyPath, name + "-Compared", MaxRecords, oldFilePath, newFilePath);
        }

        /// <summary>Compares the selected snapshot with a snapshot taken now.</summary>
        private void CompareWithSelected()
        {
            if (SelectedFile == null)
            {
                return;
            }
            var before = Directory.GetFiles(DumpDirectoyPath);
            DumpSnapshot();
            string newest = Directory.GetFiles(DumpDirectoyPath).Except(before).FirstOrDefault();
            if (newest != null)
            {
                CompareSnapshots(SelectedFile.FilePath, newest);
            }
        }

        public void Dispose()
        {
            model.Dispose();
        }
    }
}
