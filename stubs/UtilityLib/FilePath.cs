// Stand-in for UtilityLib (not available): FilePath, the shared list of program folders and the selected one.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace UtilityLib
{
    /// <summary>
    /// The program folders the user has chosen, with the selected one's index. AddPath puts a folder in the list
    /// (once; case-insensitive) and selects it; changing the selection raises PropertyChanged("CurFilePathIndex").
    /// </summary>
    public class FilePath : INotifyPropertyChanged
    {
        static readonly FilePath instance = new FilePath();
        readonly List<string> paths = new List<string>();
        int curFilePathIndex = -1;

        public static FilePath Instance
        {
            get { return instance; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int CurFilePathIndex
        {
            get { return curFilePathIndex; }
            set
            {
                if (curFilePathIndex == value) return;
                curFilePathIndex = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurFilePathIndex"));
            }
        }

        public void AddPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            int index;
            lock (paths)
            {
                index = paths.FindIndex(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    paths.Add(path);
                    index = paths.Count - 1;
                }
            }
            CurFilePathIndex = index;
        }

        /// <summary>The folder at the index, or "" when there is none.</summary>
        public string FindPath(int index)
        {
            lock (paths)
                return index >= 0 && index < paths.Count ? paths[index] : string.Empty;
        }
    }
}
