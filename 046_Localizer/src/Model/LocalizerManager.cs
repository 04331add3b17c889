/*
 * Single shared holder of the localizer's state: the local corpus being edited, the origin corpus
 * it is compared with, the latest match report, and the folders these are read from and saved to.
 * The constructor sets the folders through Initialize. Load calls fill the corpora, a plain or
 * content match sets Report, and HandleReport and GenerateReport then work on that Report. Save
 * methods write each local language as its own resx file or all languages into one workbook.
 * Adding or deleting a language invokes the static LocalCorpusChanged delegate.
 */
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Localizer.Model
{
    public class LocalizerManager
    {
        public const string RESOURCE_FOLDER_NAME = "Resources";
        public const string RESOURCE_FILE_NAME = "StringResources";

        private static LocalizerManager instance;
        public static LocalizerManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LocalizerManager();
                }
                return instance;
            }
        }

        public Corpus LocalCorpus { get; set; }
        public Corpus OriginCorpus { get; set; }
        public MatchReport Report { get; set; }

        /// <summary>
        /// These delegates are static, so their subscribers belong to the type rather than to the
        /// instance.
        /// </summary>
        public static CorpusChangedHandler LocalCorpusChanged;
        public static CorpusChangedHandler OriginCorpusChanged;

        public string LocalizerCacheFolder { get; set; }
        public string ResourceName { get; set; }

        public string ResourceFolder { get; set; }
        public string DefaultResourceFolder { get; protected set; }

        /// <summary>
        /// True while ResourceFolder still equals the path Initialize set. DeleteLanguageCommand
        /// checks the same comparison before it deletes anything.
        /// </summary>
        public bool IsDefaultFolder { get => ResourceFolder == DefaultResourceFolder; }



        //默认加载的源字符串资源
        public string CorpusFolder { get; protected set; }

        /// <summary>
        /// Resolves OEMConfigDir/Resources on first use and creates the directory if it is missing,
        /// so later uses get an existing folder without another check.
        /// </summary>
        private Lazy<string> OEMResourceFolderLazy = new Lazy<string>(() =>
        {
            var folder = System.IO.Path.Combine(NcConfig.Phoenix.Instance.OEMConfigDir, "Resources");
            if(!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            return folder;
        });

        private LocalizerManager()
        {
            LocalCorpus = new Corpus();
            OriginCorpus = new Corpus();
            Initialize();
        }
        /// <summary>
        /// Creates Cache and Corpus folders, if missing, inside a Localizer folder beside the
        /// active configuration directory. It resets ResourceFolder and DefaultResourceFolder to
        /// Resources under BootDir, so calling it again discards any folder chosen since.
        /// </summary>
        public void Initialize()
        {
            //默认路径为 ActiveConfigDir/../Localizer/Cache
            var parentDir = System.IO.Path.Combine(NcConfig.Phoenix.Instance.ActiveConfigDir, "../Localizer");
            var cacheDir = new System.IO.DirectoryInfo(System.IO.Path.Combine(parentDir, "Cache"));
            var corpusDir = new System.IO.DirectoryInfo(System.IO.Path.Combine(parentDir, "Corpus"));
            if (!cacheDir.Exists)
            {
                cacheDir.Create();
            }
            if (!corpusDir.Exists)
            {
                corpusDir.Create();
            }
            LocalizerCacheFolder = cacheDir.FullName;
            CorpusFolder = corpusDir.FullName;
            ResourceName = RESOURCE_FILE_NAME;

            var resourceDir = new System.IO.DirectoryInfo(System.IO.Path.Combine(NcConfig.Phoenix.Instance.BootDir, RESOURCE_FOLDER_NAME));
            ResourceFolder = resourceDir.FullName;
            DefaultResourceFolder = ResourceFolder;
        }

        public void LoadLocalCorpus(BackgroundWorker worker)
        {
            // Scans only the top level of the current ResourceFolder. The case-insensitive pattern
            // accepts names such as StringResources.de.resx but not StringResources.xlsx.
            // LocalCorpus is replaced as a whole.
            var fileList = SearchResourceFile(Instance.ResourceFolder, "StringResources\\.(.*).Resx");
            LocalCorpus = new Corpus(fileList, worker, 100);
        }

        public void LoadOriginCorpus(List<string> fileList, BackgroundWorker worker, double processNum)
        {
            OriginCorpus = new Corpus(fileList, worker, processNum);
        }

        /// <summary>
        /// Builds a fresh Corpus from the origin corpus's items via CopyFrom and Initialize, then
        /// drops every language whose tag is not in languageTags.
        /// </summary>
        public Corpus FilterOriginCorpusLanguage(HashSet<string> languageTags)
        {
            Corpus partCorpus = new Corpus();

            //所有corpus中源字符串都会有重复，而资源集中的源字符串也存在重复
            foreach(var pair in OriginCorpus.ResourceItems)
            {
                partCorpus.CopyFrom(pair);
            }
            partCorpus.Initialize();

            // ToList snapshots the keys first, so RemoveLanuage can change the collection while
            // this filter is enumerated.
            var sourceOnlyLanguage = partCorpus.ResourceCollections.Keys.ToList().Where(item => !languageTags.Contains(item));
            foreach (var item in sourceOnlyLanguage)
            {
                partCorpus.RemoveLanuage(item);
            }
            return partCorpus;
        }
        /// <summary>
        /// Returns full paths of files directly inside folderPath, not in subfolders, whose names
        /// match pattern in any letter case. The default also accepts StringResources.xlsx. A
        /// missing folder makes GetFiles throw.
        /// </summary>
        public List<string> SearchResourceFile(string folderPath, string pattern= "StringResources\\.xlsx|StringResources\\.(.*).Resx")
        {
            List<string> res = new List<string>();
            DirectoryInfo dir = new DirectoryInfo(folderPath);
            var fileList = dir.GetFiles();
            res.AddRange(fileList.Where(
                    fileInfo => Regex.IsMatch(fileInfo.Name, pattern, RegexOptions.IgnoreCase))
                .Select(fileInfo => fileInfo.FullName));
            return res;
        }

        //匹配
        public void MatchLocalCorpusWithOriginCorpus(Corpus corpus, BackgroundWorker worker, double currentProgress, double gapProgress)
        {
            // Replaces Report with this run's result. Report is null until some match has run, and
            // HandleReport and GenerateReport use whichever report was made last.
            Report = LocalCorpus.Match(corpus, worker, currentProgress, gapProgress);
        }

        //匹配(全文匹配）
        public void ContentMatchLocalCorpusWithOriginCorpus(Corpus corpus, string macthContent, BackgroundWorker worker, double currentProgress, double gapProgress)
        {
            Report = LocalCorpus.ContentMatch(corpus, macthContent, worker, currentProgress, gapProgress);
        }

        //处理
        public void HandleReport(Corpus corpus, HandleStrategy strategy, bool isContentMatch)
        {
            // The flag picks which Corpus handler reads Report, so it has to agree with the match
            // method that produced it.
            if (isContentMatch)
                LocalCorpus.ContentHandleReport(corpus ,Report, strategy);
            else
                LocalCorpus.HandleReport(corpus, Report, strategy);
        }

        
        //生成报告
        internal void GenerateReport()
        {
            Report.GenerateReport(this.LocalizerCacheFolder);
        }

        /// <summary>
        /// The dictionary key is languageTag, not collection.LanguageTag. An existing tag fails
        /// with ResourceAlreadyExist and nothing changes.
        /// </summary>
        public void AddLocalResourceCollection(string languageTag, ResourceCollection collection)
        {
            if (LocalCorpus.ResourceCollections.ContainsKey(languageTag))
            {
                throw new Exception(ResourceService.GetString("NcConfig.Localizer.ResourceAlreadyExist"));
            }
            LocalCorpus.ResourceCollections.Add(languageTag, collection);
            LocalCorpusChanged?.Invoke(this.LocalCorpus);
        }

        /// <summary>
        /// Writes every local language to the OEM folder as
        /// "&lt;ResourceName&gt;.&lt;tag&gt;.resx", overwriting files of the same name.
        /// </summary>
        public void SaveLocalCorpus()
        {
            var filepath = System.IO.Path.Combine(OEMResourceFolderLazy.Value, this.ResourceName);
            foreach (var pair in LocalCorpus.ResourceCollections)
            {
                var fileName = filepath + "." + pair.Key + ".resx";
                // Each file gets a one-entry dictionary because ResxIOServiceImpl.Export rejects
                // more than one collection.
                var dict = new Dictionary<string, ResourceCollection>() { { pair.Key, pair.Value } };
                ResxIOServiceImpl.Instance.Export(dict, fileName);
            }
        }
        /// <summary>
        /// Works like SaveLocalCorpus but writes into the current ResourceFolder and always uses
        /// RESOURCE_FILE_NAME, giving names such as StringResources.de.resx whatever ResourceName
        /// holds.
        /// </summary>
        public void SaveBootLocalCorpus()
        {
            var filepath = System.IO.Path.Combine((LocalizerManager.Instance.ResourceFolder), LocalizerManager.RESOURCE_FILE_NAME);
            foreach (var pair in LocalizerManager.Instance.LocalCorpus.ResourceCollections)
            {
                var fileName = filepath + "." + pair.Key + ".resx";
                var dict = new Dictionary<string, ResourceCollection>() { { pair.Key, pair.Value } };
                ResxIOServiceImpl.Instance.Export(dict, fileName);
            }
        }

        /// <summary>
        /// Excel writes every language into one workbook at folderPath/fileName.xlsx. Resx writes
        /// one file per language, so fileName Out with en and de gives Out.en.resx and Out.de.resx.
        /// </summary>
        public void SaveLocalCorpusAs(string folderPath, string fileName, FormatType formatType = FormatType.Resx)
        {
            var path = System.IO.Path.Combine(folderPath, fileName);
            if (formatType == FormatType.Excel)
            {
                var filePath = path + ".xlsx";
                ExcelIOServiceImpl.Instance.Export(LocalCorpus.ResourceCollections, filePath);
            }
            else if (formatType == FormatType.Resx)
            {
                foreach (var pair in LocalCorpus.ResourceCollections)
                {
                    var filePath = path + "." + pair.Key + ".resx";
                    var dict = new Dictionary<string, ResourceCollection>() { { pair.Key, pair.Value } };
                    ResxIOServiceImpl.Instance.Export(dict, filePath);
                }
            }
        }
        /// <summary>
        /// All requested tags are checked before anything is written, so one unknown tag fails with
        /// LanguageNotExist and no file is produced. An empty set writes nothing as resx but throws
        /// for Excel, because Export rejects an empty dictionary.
        /// </summary>
        public void SaveLocalCorpusAs(HashSet<string> languageTags, string folderPath, string fileName, FormatType formatType = FormatType.Resx)
        {
            Dictionary<string, ResourceCollection> langCollections = new Dictionary<string, ResourceCollection>();
            foreach (var langTag in languageTags)
            {
                if (!this.LocalCorpus.ResourceCollections.ContainsKey(langTag))
                {
                    throw new Exception(string.Format(ResourceService.GetString("NcConfig.Localizer.LanguageNotExist"), langTag));
                }
                langCollections.Add(langTag, this.LocalCorpus.ResourceCollections[langTag]);
            }

            var path = System.IO.Path.Combine(folderPath, fileName);
            if (formatType == FormatType.Excel)
            {
                
                var filePath = path + ".xlsx";
                ExcelIOServiceImpl.Instance.Export(langCollections, filePath);
            }
            else if (formatType == FormatType.Resx)
            {
                foreach (var pair in langCollections)
                {
                    var filePath = path + "." + pair.Key + ".resx";
                    var dict = new Dictionary<string, ResourceCollection>() { { pair.Key, pair.Value } };
                    ResxIOServiceImpl.Instance.Export(dict, filePath);
                }
            }

        }

        /// <summary>
        /// Saves the given corpus, which need not be LocalCorpus, into the cache folder under
        /// ResourceName, with the same per-format file layout as SaveLocalCorpusAs.
        /// </summary>
        public void SaveCorpusToCache(Corpus corpus, FormatType formatType = FormatType.Resx)
        {
            var filepath = System.IO.Path.Combine(LocalizerManager.Instance.LocalizerCacheFolder, this.ResourceName);
            if (formatType == FormatType.Excel)
            {
                var fileName = filepath + ".xlsx";
                ExcelIOServiceImpl.Instance.Export(corpus.ResourceCollections, fileName);
            }
            else if (formatType == FormatType.Resx)
            {
                foreach (var pair in corpus.ResourceCollections)
                {
                    var filePath = filepath + "." + pair.Key + ".resx";
                    var dict = new Dictionary<string, ResourceCollection>() { { pair.Key, pair.Value } };
                    ResxIOServiceImpl.Instance.Export(dict, filePath);
                }
            }
        }

        /// <summary>
        /// Files are deleted first. If a deletion throws, the language stays in the corpus and no
        /// event fires. A tag with no files is still removed from the corpus.
        /// </summary>
        internal void DeleteLanguage(string languageTag)
        {
            var resFiles = GetLangFiles(languageTag);
            foreach (var file in resFiles)
            {
                System.IO.File.Delete(file);
            }
            LocalCorpus.ResourceCollections.Remove(languageTag);
            //刷新中间区域的右击菜单及右侧List
            LocalCorpusChanged?.Invoke(LocalCorpus);
        }

        /// <summary>
        /// Looks only for StringResources.&lt;lang&gt;.resx in the resource folder and the OEM
        /// folder, whatever ResourceName holds, and returns only the paths that exist. Reading the
        /// OEM folder here creates it if absent.
        /// </summary>
        private IEnumerable<string> GetLangFiles(string lang)
        {
            List<string> res = new List<string>();
            string resourceDirFile = System.IO.Path.Combine(ResourceFolder, "StringResources." + lang + ".resx");
            if (System.IO.File.Exists(resourceDirFile))
            {
                res.Add(resourceDirFile);
            }
            string resourceDirOemFile = System.IO.Path.Combine(OEMResourceFolderLazy.Value, "StringResources." + lang + ".resx");
            if (System.IO.File.Exists(resourceDirOemFile))
            {
                res.Add(resourceDirOemFile);
            }
            return res;
        }
    }

    /// <summary>
    /// Records where a collection was loaded from. Excel imports store the file path and a
    /// sheet:cell Index such as Sheet1:B1; resx imports store only the file name and a null Index.
    /// </summary>
    public struct Locator
    {
        public FormatType SourceType { get; set; }
        public string Path { get; set; }
        public string Index { get; set; }
        public Locator(FormatType type, string path, string index)
        {
            SourceType = type;
            Path = path;
            Index = index;
        }
    }
}
