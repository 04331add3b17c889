using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using GalaSoft.MvvmLight;
using Localizer.Command;
using Localizer.Model;

namespace Localizer.ViewModel
{
    /// <summary>
    /// The main view's model: the local corpus as a table (a Key column and one column per language) that the grid edits,
    /// and the view's commands. SynToModel writes the table's texts back into LocalizerManager's LocalCorpus.
    /// </summary>
    public class LocalizerViewModel : ObservableObject
    {
        public const string KeyColumn = "Key";

        static LocalizerViewModel instance;
        bool isDirty;
        bool isLoading;
        DataTable table = new DataTable();

        public static LocalizerViewModel Instance
        {
            get { return instance ?? (instance = new LocalizerViewModel()); }
        }

        LocalizerViewModel()
        {
            LocalizerManager.LocalCorpusChanged += corpus => BuildTable();
        }

        public System.Windows.Input.ICommand NewLanguageCommand { get; } = new NewLanguageCommand();
        public System.Windows.Input.ICommand DeleteLanguageCommand { get; } = new DeleteLanguageCommand();
        public System.Windows.Input.ICommand ImportFileCommand { get; } = new ImportFileCommand();
        public System.Windows.Input.ICommand ExportFileCommand { get; } = new ExportFileCommand();
        public System.Windows.Input.ICommand SetFolderCommand { get; } = new SetFolderCommand();

        /// <summary>The local corpus: one row per key, one column per language (DBNull where a language lacks the key).</summary>
        public DataTable Table
        {
            get { return table; }
            private set { Set(ref table, value); }
        }

        public string[] LanguageTags
        {
            get { return LocalizerManager.Instance.LocalCorpus.ResourceCollections.Keys.ToArray(); }
        }

        /// <summary>True while the table holds edits that SynToModel has not written into the corpus (or that are not saved).</summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set { Set(ref isDirty, value); }
        }

        /// <summary>Reads the languages of the resource folder (LocalizerManager.LoadLocalCorpus) and shows them.</summary>
        public void Load()
        {
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            LocalizerManager.Instance.LoadLocalCorpus(worker);
            BuildTable();
            IsDirty = false;
        }

        /// <summary>Builds the table from the local corpus.</summary>
        public void BuildTable()
        {
            var corpus = LocalizerManager.Instance.LocalCorpus;
            corpus.UpdataAllDataStruct();
            var newTable = new DataTable("StringResources");
            newTable.Columns.Add(KeyColumn, typeof(string));
            foreach (var tag in corpus.ResourceCollections.Keys)
                newTable.Columns.Add(tag, typeof(string));
            newTable.PrimaryKey = new[] { newTable.Columns[KeyColumn] };
            isLoading = true;
            foreach (var item in corpus.ResourceItems.OrderBy(i => i.Key, StringComparer.Ordinal))
            {
                var row = newTable.NewRow();
                row[KeyColumn] = item.Key;
                foreach (var value in item.Value)
                    row[value.Key] = (object)value.Value ?? DBNull.Value;
                newTable.Rows.Add(row);
            }
            isLoading = false;
            newTable.AcceptChanges();
            newTable.ColumnChanged += (s, e) =>
            {
                if (!isLoading)
                    IsDirty = true;
            };
            Table = newTable;
            RaisePropertyChanged("LanguageTags");
        }

        /// <summary>Writes every text of the table into the local corpus (a key missing from a language is added to it).</summary>
        public void SynToModel()
        {
            var corpus = LocalizerManager.Instance.LocalCorpus;
            foreach (DataRow row in Table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                var key = row[KeyColumn] as string;
                if (string.IsNullOrEmpty(key))
                    continue;
                foreach (DataColumn column in Table.Columns)
                {
                    if (column.ColumnName == KeyColumn)
                        continue;
                    ResourceCollection collection;
                    if (!corpus.ResourceCollections.TryGetValue(column.ColumnName, out collection))
                        continue;
                    var value = row[column] as string;
                    if (value == null && !collection.Resources.ContainsKey(key))
                        continue;
                    collection.Resources[key] = value;
                }
            }
            Table.AcceptChanges();
            corpus.Initialize();
        }

        /// <summary>Writes the table into the corpus and saves every language into the OEM resources folder.</summary>
        public void Save()
        {
            SynToModel();
            LocalizerManager.Instance.SaveLocalCorpus();
            IsDirty = false;
        }
    }
}
