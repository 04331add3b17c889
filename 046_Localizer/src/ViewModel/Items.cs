using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight;
using Localizer.Model;

namespace Localizer.ViewModel
{
    /// <summary>A language shown as a column of the check grid.</summary>
    public class LanguageItem : ObservableObject
    {
        string languageTag;
        bool isChecked;

        public string LanguageTag
        {
            get { return languageTag; }
            set { Set(ref languageTag, value); }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set { Set(ref isChecked, value); }
        }
    }

    /// <summary>One row of the check grid: a key and its text per language (LanguageTags[i] goes with ResourceStrings[i]).</summary>
    public class ResourceCheckItem
    {
        public string Key { get; set; }

        public List<string> LanguageTags { get; } = new List<string>();

        public List<string> ResourceStrings { get; } = new List<string>();
    }

    /// <summary>The two languages of the placeholder check: the base and the one checked against it.</summary>
    public class SetCheckLanguageViewModel : ObservableObject
    {
        static SetCheckLanguageViewModel instance;
        string baseSelectedLanguage;
        string checkSelectedLanguage;

        public static SetCheckLanguageViewModel Instance
        {
            get { return instance ?? (instance = new SetCheckLanguageViewModel()); }
        }

        public string BaseSelectedLanguage
        {
            get { return baseSelectedLanguage; }
            set { Set(ref baseSelectedLanguage, value); }
        }

        public string CheckSelectedLanguage
        {
            get { return checkSelectedLanguage; }
            set { Set(ref checkSelectedLanguage, value); }
        }
    }

    /// <summary>The import dialog's state (whether the file read last had a key column) and its import.</summary>
    public class ImportFileWindowViewModel : ObservableObject
    {
        static ImportFileWindowViewModel instance;
        bool haveKeyList = true;

        public static ImportFileWindowViewModel Instance
        {
            get { return instance ?? (instance = new ImportFileWindowViewModel()); }
        }

        public bool HaveKeyList
        {
            get { return haveKeyList; }
            set { Set(ref haveKeyList, value); }
        }

        /// <summary>
        /// Reads the file as the reference corpus, matches the local corpus with it (by key, or for a sheet without a
        /// key column by the text of its first language the local corpus also has), brings it in by the strategy and
        /// writes the report into the cache folder.
        /// </summary>
        public void Import(string filePath, HandleStrategy strategy)
        {
            var manager = LocalizerManager.Instance;
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            manager.LoadOriginCorpus(new List<string> { filePath }, worker, 50);
            if (HaveKeyList)
                manager.MatchLocalCorpusWithOriginCorpus(manager.OriginCorpus, worker, 50, 50);
            else
                manager.ContentMatchLocalCorpusWithOriginCorpus(manager.OriginCorpus, manager.OriginCorpus.ResourceCollections.Keys.First(manager.LocalCorpus.LanguageTags.Contains), worker, 50, 50);
            manager.HandleReport(manager.OriginCorpus, strategy, !HaveKeyList);
            manager.GenerateReport();
            LocalizerManager.LocalCorpusChanged?.Invoke(manager.LocalCorpus);
            LocalizerViewModel.Instance.IsDirty = true;
        }
    }
}
