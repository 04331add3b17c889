/*
 * Compares each base-language resource string in the shared local corpus with the same key in a
 * target language, and lists the keys whose format placeholders or configured extra words do not
 * carry over. Initialize runs PreCheck on a BackgroundWorker, which fills originalResourceItems
 * with the failing keys. When it completes, ResourceItems and LanguageItems are rebuilt from that
 * result and InitialDone is raised. AddDirtyData and RemoveDirtyData record edits per key in
 * dirtyItems, and SynToLocalizerView copies them into LocalizerManager's corpus before saving or
 * exporting it. The languages come from SetCheckLanguageViewModel.Instance, and the extra words
 * are read once, in the constructor, from a Localizer.addin file beside the assembly.
 */
using GalaSoft.MvvmLight;
using Localizer.Model;
using Localizer.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
namespace Localizer.ViewModel
{
    public class CheckViewModel : ObservableObject
    {
        /// <summary>
        /// Matches printf-style specifiers with an optional width or precision, such as %d, %5s or
        /// %.2f.
        /// </summary>
        public static string LUAPATTERN = "%(\\.\\d+|\\d+)?[cdiouxXeEfgGqs]";
        /// <summary>
        /// Matches .NET composite-format items such as {0}, {1,-10} or {0:N2}; the format letter
        /// must be one of C, D, E, G, N, X or F, optionally followed by digits.
        /// </summary>
        public static string NETPATTERN = "{\\d+(,-?\\d+)?(:[CDEGNXF]\\d*)?}";

        private bool isDirty;
        private bool canEdit;
        private Visibility progressBarVisibility;
        private double progressValue;

        /// <summary>
        /// Order matters: ReCheck and PreCheck test only the first pattern that matches the base
        /// string, so a string holding both %d and {0} is judged on its % specifiers alone.
        /// </summary>
        private List<string> patterns = new List<string> { LUAPATTERN, NETPATTERN };
        /// <summary>
        /// Substrings that must survive translation; the constructor replaces this with the
        /// comma-separated list from Localizer.addin, or with an empty list if none is found.
        /// </summary>
        private List<string> extraWords = new List<string>();

        private ObservableCollection<LanguageItem> languageItems = new ObservableCollection<LanguageItem>();
        private ObservableCollection<ResourceCheckItem> resourceItems;

        /// <summary>
        /// Result of the last PreCheck: each failing key maps language tag to string, with null
        /// where that language lacks the key; ResourceItems is rebuilt from it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> originalResourceItems;
        /// <summary>
        /// Edits waiting for SynToLocalizerView, keyed like originalResourceItems; a later edit to
        /// the same key replaces the earlier one.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> dirtyItems;
        /// <summary>
        /// Invoked at the end of every Initialize run, after both lists have been rebuilt.
        /// </summary>
        public Action InitialDone;
        private static CheckViewModel instance;

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                // Only a real change raises the notification.
                if (isDirty == value)
                {
                    return;
                }
                isDirty = value;
                RaisePropertyChanged("IsDirty");
            }
        }

        public bool CanEdit
        {
            get { return canEdit; }
            set
            {
                canEdit = value;
                RaisePropertyChanged(() => CanEdit);
            }
        }

        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                RaisePropertyChanged(() => ProgressBarVisibility);
            }
        }

        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                RaisePropertyChanged(() => ProgressValue);
            }
        }

        public ObservableCollection<LanguageItem> LanguageItems
        {
            get { return languageItems; }
            protected set
            {
                languageItems = value;
                RaisePropertyChanged(() => LanguageItems);
            }
        }

        /// <summary>
        /// Offers exactly the two languages chosen in SetCheckLanguageViewModel, base first and
        /// target second, both checked; the collection is replaced rather than cleared, so bindings
        /// receive a new LanguageItems.
        /// </summary>
        public void InitializeLanguageItems()
        {
            List<LanguageItem> languageItemList = new List<LanguageItem> {
                new LanguageItem(){ LanguageTag = SetCheckLanguageViewModel.Instance.BaseSelectedLanguage, IsChecked = true },
                new LanguageItem(){ LanguageTag = SetCheckLanguageViewModel.Instance.CheckSelectedLanguage, IsChecked = true },
            };

            var sponsorItem = languageItemList.Find(item => item.LanguageTag == "zh-CN");
            if (sponsorItem != null)
            {
                sponsorItem.IsChecked = true;
            }

            var firstItem = languageItemList.Find(item => true);
            if (firstItem != null)
            {
                firstItem.IsChecked = true;
            }

            LanguageItems = new ObservableCollection<LanguageItem>(languageItemList);
        }

        public ObservableCollection<ResourceCheckItem> ResourceItems
        {
            get { return resourceItems; }
            set
            {
                resourceItems = value;
                RaisePropertyChanged(() => ResourceItems);
            }
        }

        /// <summary>
        /// Created lazily on first access; the constructor opens Localizer.addin with
        /// File.OpenText, which throws FileNotFoundException if the file is absent.
        /// </summary>
        public static CheckViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CheckViewModel();
                }
                return instance;
            }
        }

        public CheckViewModel()
        {
            LanguageItems = new ObservableCollection<LanguageItem>();
            ResourceItems = new ObservableCollection<ResourceCheckItem>();
            originalResourceItems = new Dictionary<string, Dictionary<string, string>>();
            dirtyItems = new Dictionary<string, Dictionary<string, string>>();
            // Runs only at construction, so extraWords stays fixed for the object's lifetime.
            GetExtraWordFrowAddin();
        }

        /// <summary>
        /// Shows the progress bar at 0 and runs PreCheck off the calling thread; editing is
        /// disabled while it runs and re-enabled, with IsDirty cleared, once it completes.
        /// </summary>
        public void Initialize()
        {
            ProgressBarVisibility = Visibility.Visible;
            ProgressValue = 0;

            var worker = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };

            // Runs on a thread-pool thread; PreCheck's ReportProgress calls reach ProgressValue
            // through the ProgressChanged handler below.
            worker.DoWork += delegate (object sender, DoWorkEventArgs e)
            {
                CanEdit = false;
                PreCheck(worker);
            };

            worker.ProgressChanged += delegate (object sender, ProgressChangedEventArgs e)
            {
                ProgressValue = e.ProgressPercentage;
            };

            // RunWorkerCompleted runs on the thread that called RunWorkerAsync when that thread
            // has a synchronization context, so the bound collections are refilled there.
            worker.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs e)
            {
                ProgressBarVisibility = Visibility.Collapsed;
                CanEdit = true;
                IsDirty = false;
                // A failed check shows its error and an empty list, not the previous check's entries.
                if (e.Error != null)
                {
                    originalResourceItems.Clear();
                    MessageBox.Show(e.Error.Message);
                }
                // Resource rows are rebuilt before the language list, and both before InitialDone,
                // so a handler sees the finished lists.
                InitializeResourceItems();
                InitializeLanguageItems();
                InitialDone?.Invoke();
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// The test PreCheck makes: the first pattern present in the base decides, and it must
        /// compare equal in the target; then the target must hold every extra word the base holds.
        /// </summary>
        public bool ReCheck(string baseLanguage, string targetLanguage)
        {
            bool result = true;
            // Example: a base of "{0} of {1}" has no % match, so the .NET pattern decides, and the
            // target must yield two matches whose values each appear among the base's. If neither
            // pattern matches the base, result stays true.
            foreach (var pattern in patterns)
            {
                var baseMatchs = Regex.Matches(baseLanguage, pattern);
                if (baseMatchs.Count > 0)
                {
                    var targetMatchs = Regex.Matches(targetLanguage, pattern);
                    result = LanguageCheck(baseMatchs, targetMatchs);
                    break;
                }
            }

            // Contains is an ordinal, case-sensitive test. Example: with an extra word "\n", a
            // base "Line\nNext" fails against a target that lacks "\n", even if its placeholders
            // agree.
            if (result)
            {
                List<string> foundWords = new List<string>();
                foreach (var extraWord in extraWords)
                {
                    if (baseLanguage.Contains(extraWord))
                    {
                        foundWords.Add(extraWord);
                    }
                }
                if (foundWords.Count > 0)
                {
                    bool bfound = false;
                    foreach (var foundword in foundWords)
                    {
                        if (!targetLanguage.Contains(foundword))
                        {
                            bfound = true;
                            break;
                        }
                    }

                    if (bfound)
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the item's first two tag and string pairs, which RebuildResourceItems fills in
        /// base-then-target order. The item must hold at least two of each, and the two tags must
        /// differ, or the dictionary initializer throws on the duplicate key.
        /// </summary>
        public void AddDirtyData(ResourceCheckItem editItem)
        {
            var dirtyItem = new Dictionary<string, string>
            {
                { editItem.LanguageTags[0], editItem.ResourceStrings[0] },
                { editItem.LanguageTags[1], editItem.ResourceStrings[1] }
            };

            if (dirtyItems.ContainsKey(editItem.Key))
            {
                dirtyItems[editItem.Key] = dirtyItem;
            }
            else
            {
                dirtyItems.Add(editItem.Key, dirtyItem);
            }
        }

        /// <summary>
        /// Does nothing when the key has no pending edit.
        /// </summary>
        public void RemoveDirtyData(ResourceCheckItem editItem)
        {
            if (dirtyItems.ContainsKey(editItem.Key))
            {
                dirtyItems.Remove(editItem.Key);
            }
        }

        /// <summary>
        /// Acts only when IsDirty is set and an edit is pending; it leaves dirtyItems and this
        /// object's IsDirty as they are.
        /// </summary>
        public void SynToLocalizerView()
        {
            if (isDirty && dirtyItems.Count > 0)
            {
                foreach (var dirtyItem in dirtyItems)
                {
                    // Each entry is a key paired with its language-to-string map, written into the
                    // shared corpus.
                    LocalizerManager.Instance.LocalCorpus.CopyFrom(dirtyItem);
                }
                LocalizerManager.LocalCorpusChanged?.Invoke(LocalizerManager.Instance.LocalCorpus);

                // Dispatcher.Invoke blocks until the grid, on its own thread, has committed any
                // edit in progress and then left edit mode, before the view model syncs to the
                // model.
                LocalizerView.Instance.Dispatcher.Invoke(() =>
                {
                    LocalizerView.Instance.DgLocalizer.CommitEdit();
                    LocalizerView.Instance.DgLocalizer.CancelEdit();
                });

                LocalizerViewModel.Instance.SynToModel();

                // A default folder is saved in place; otherwise the export dialog decides, and
                // LocalizerViewModel stays dirty if the dialog is cancelled.
                if (LocalizerManager.Instance.IsDefaultFolder)
                {
                    LocalizerManager.Instance.SaveBootLocalCorpus();
                    LocalizerViewModel.Instance.IsDirty = false;
                }
                else
                {
                    ExportFileDialog dlg = new ExportFileDialog();
                    if (dlg.ShowDialog() == true)
                    {
                        LocalizerViewModel.Instance.IsDirty = false;
                    }
                }
            }
        }

        /// <summary>
        /// Resets progress and drops pending edits; originalResourceItems and the displayed rows
        /// are left untouched.
        /// </summary>
        public void DataCacheClear()
        {
            ProgressValue = 0;
            dirtyItems.Clear();
        }

        /// <summary>
        /// Takes the words from a String element whose attribute with value format_strings is
        /// followed directly by a non-empty text attribute. Scanning stops at the first attribute
        /// whose value is not format_strings, so the marker must be the element's first attribute.
        /// </summary>
        private void GetExtraWordFrowAddin()
        {
            var location = Assembly.GetExecutingAssembly().Location;
            var selectedPath = new FileInfo(location).DirectoryName;
            var addInPath = Path.Combine(selectedPath, "Localizer.addin");
            var doc = File.OpenText(addInPath);

            List<string> words = new List<string>();
            using (TextReader reader = doc)
            using (XmlTextReader xmlReader = new XmlTextReader(reader))
            {
                // DTDs are skipped and no external resources are resolved while the file is read.
                xmlReader.DtdProcessing = DtdProcessing.Ignore;
                xmlReader.XmlResolver = null;
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "String")
                    {
                        while (xmlReader.MoveToNextAttribute())
                        {
                            if (xmlReader.Value == "format_strings")
                            {
                                xmlReader.MoveToNextAttribute();
                                if (xmlReader.Name == "text" && xmlReader.Value != "")
                                {
                                    // Splits on commas only and keeps surrounding spaces: "a, b"
                                    // yields "a" and " b". The break leaves only the attribute
                                    // loop, so a later matching element overwrites earlier words.
                                    words = xmlReader.Value.Split(',').ToList<string>();
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
            extraWords = words;
        }

        private void InitializeResourceItems()
        {
            RebuildResourceItems(originalResourceItems);
        }

        /// <summary>
        /// Builds one row per key, filling LanguageTags and ResourceStrings in step from the inner
        /// dictionary, so index i of each belongs together; null strings are kept.
        /// </summary>
        private void RebuildResourceItems(Dictionary<string, Dictionary<string, string>> localItems)
        {
            ResourceItems.Clear();
            foreach (var pair in localItems)
            {
                ResourceCheckItem item = new ResourceCheckItem
                {
                    Key = pair.Key
                };

                foreach (var subPair in pair.Value)
                {
                    item.LanguageTags.Add(subPair.Key);
                    item.ResourceStrings.Add(subPair.Value);
                }
                ResourceItems.Add(item);
            }
        }

        /// <summary>
        /// Fills originalResourceItems with base keys whose non-null string fails the placeholder
        /// or extra-word test against the target. Null base strings are skipped. A missing or null
        /// target string fails only if the base string has a placeholder or an extra word.
        /// </summary>
        private void PreCheck(BackgroundWorker worker)
        {
            var baseLanguage = SetCheckLanguageViewModel.Instance.BaseSelectedLanguage;
            var baseCollect = LocalizerManager.Instance.LocalCorpus.ResourceCollections.ContainsKey(baseLanguage) ? LocalizerManager.Instance.LocalCorpus.ResourceCollections[baseLanguage] : null;

            var targetLanguage = SetCheckLanguageViewModel.Instance.CheckSelectedLanguage;
            var targetCollect = LocalizerManager.Instance.LocalCorpus.ResourceCollections.ContainsKey(targetLanguage) ? LocalizerManager.Instance.LocalCorpus.ResourceCollections[targetLanguage] : null;

            // Without either collection it returns before BuildoriginalResourceItems and without
            // reporting 100, leaving originalResourceItems as it was.
            if (baseCollect == null)
            {
                return;
            }

            if (targetCollect == null)
            {
                return;
            }

            int checkIndex = 0;
            // Half-way report: with 10 resources, 50 is reported on the fifth. With one resource,
            // half is 0 and checkIndex starts at 1, so only the final 100 is reported.
            int moveHalfCount = baseCollect.Resources.Count / 2;

            List<string> failKeys = new List<string>();
            foreach (var pair in baseCollect.Resources)
            {
                checkIndex++;
                if (checkIndex == moveHalfCount)
                {
                    worker.ReportProgress(50);
                }

                if (pair.Value != null)
                {
                    bool result = false;

                    // Unlike ReCheck, result starts false and is set true after each pattern that
                    // does not match. A matching pattern decides and breaks, so when nothing
                    // matches, result ends true.
                    foreach (var pattern in patterns)
                    {
                        var baseMatchs = Regex.Matches(pair.Value, pattern);
                        if (baseMatchs.Count > 0)
                        {
                            if (!targetCollect.Resources.ContainsKey(pair.Key))
                            {
                                result = false;
                                break;
                            }

                            if (targetCollect.Resources[pair.Key] == null)
                            {
                                result = false;
                                break;
                            }
                            var targetMatchs = Regex.Matches(targetCollect.Resources[pair.Key], pattern);

                            if (LanguageCheck(baseMatchs, targetMatchs))
                            {
                                result = true;
                                break;
                            }
                            else
                            {
                                result = false;
                                break;
                            }
                        }
                        result = true;
                    }

                    if (result)
                    {
                        List<string> foundWords = new List<string>();
                        foreach (var extraWord in extraWords)
                        {
                            if (pair.Value.Contains(extraWord))
                            {
                                foundWords.Add(extraWord);
                            }
                        }
                        if (foundWords.Count > 0)
                        {
                            // The missing-target checks are repeated here because a string without
                            // placeholders reaches this point without them.
                            if (!targetCollect.Resources.ContainsKey(pair.Key))
                            {
                                result = false;
                            }
                            else if (targetCollect.Resources[pair.Key] == null)
                            {
                                result = false;
                            }

                            if (result)
                            {
                                foreach (var foundWord in foundWords)
                                {
                                    if (!targetCollect.Resources[pair.Key].Contains(foundWord))
                                    {
                                        result = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (!result)
                    {
                        failKeys.Add(pair.Key);
                    }
                }
            }

            BuildoriginalResourceItems(failKeys, new List<string> { baseLanguage, targetLanguage });
            worker.ReportProgress(100);
        }

        private bool LanguageCheck(MatchCollection baseMatchs, MatchCollection targetMatchs)
        {
            bool result = true;

            // Counts must agree first: "%d of %d" against "%d" fails at 2 versus 1.
            if (baseMatchs.Count != targetMatchs.Count)
            {
                return false;
            }

            // Each base match only needs an equal value somewhere in the target, so order is free
            // and repeats are not counted. "%s %d" passes against "%d %s", and "%d %d" passes
            // against "%d %s".
            foreach (Match baseMatch in baseMatchs)
            {
                bool bfound = false;
                foreach (Match targetMatch in targetMatchs)
                {
                    if (baseMatch.Value == targetMatch.Value)
                    {
                        bfound = true;
                        break;
                    }
                }
                result &= bfound;
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces the previous contents with one entry per failing key, holding each given
        /// language's string, or null where that language lacks the key. PreCheck has already
        /// confirmed that both collections exist, so the direct indexer lookup finds them.
        /// </summary>
        private void BuildoriginalResourceItems(List<string> failKeys, List<string> languages)
        {
            originalResourceItems.Clear();

            foreach (var failKey in failKeys)
            {
                Dictionary<string, string> dirtyItem = new Dictionary<string, string>();
                foreach (var language in languages)
                {
                    var res = LocalizerManager.Instance.LocalCorpus.ResourceCollections[language];
                    if (res.Resources.ContainsKey(failKey))
                    {
                        dirtyItem.Add(language, res.Resources[failKey]);
                    }
                    else
                    {
                        dirtyItem.Add(language, null);
                    }
                }

                if (originalResourceItems.ContainsKey(failKey))
                {
                    originalResourceItems[failKey] = dirtyItem;
                }
                else
                {
                    originalResourceItems.Add(failKey, dirtyItem);
                }
            }
        }
    }
}
