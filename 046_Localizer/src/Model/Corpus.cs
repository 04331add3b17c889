/*
 * Holds a set of localization resources as a map from language tag to ResourceCollection, loads it
 * from .resx or .xlsx files, and compares and reconciles it with a second Corpus. Edits go through
 * ResourceCollections and raise ResourceCollectionsChanged, which marks the derived views stale.
 * UpdataAllDataStruct then rebuilds LanguageTags, Collections and the key-by-language table
 * ResourceItems from that dictionary. Match compares by resource key and ContentMatch by the text
 * in one chosen language; each returns a MatchReport, which HandleReport or ContentHandleReport
 * then applies with an Override or Merge strategy. The content path shares state through the
 * static LocalCollectionKey and OriginCollectionKey maps, so ContentMatch has to run before
 * ContentHandleReport, CopyFromContent, MergeFromContent or GetResourceItemContent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;

namespace Localizer.Model
{
    /// <summary>
    /// Callers that edit ResourceCollections directly should call Initialize afterwards, which
    /// raises the change event and rebuilds, before reading the derived sets.
    /// </summary>
    public class Corpus
    {
        #region Inner Properties

        /// <summary>
        /// Primary store mapping a language tag to its collection of key/value resources; every
        /// other view in the class is derived from it.
        /// </summary>
        public Dictionary<string, ResourceCollection> ResourceCollections { get; set; }

        #endregion

        #region 语料汇总数据
        /// <summary>
        /// Language tags present in ResourceCollections as of the last rebuild.
        /// </summary>
        public HashSet<string> LanguageTags { get; protected set; }
        
        public HashSet<string> Keys { get; protected set; }
         
        public HashSet<ResourceCollection> Collections { get; protected set; }

        /// <summary>
        /// Resource key to a row of language tag to value, with null where a language lacks the
        /// key; e.g. en {a:"Hi"} and fr {a:"Salut", b:"Bye"} give a → {en:"Hi", fr:"Salut"} and b →
        /// {en:null, fr:"Bye"}.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> ResourceItems { get; protected set; }


        #endregion

        /// <summary>
        /// Static, so shared by every Corpus: ContentMatch fills them with text-to-key maps for
        /// this corpus and for the origin, and the content-based copy, merge and lookup methods
        /// read them.
        /// </summary>
        public static Dictionary<string, string> LocalCollectionKey { get; protected set; }
        public static Dictionary<string, string> OriginCollectionKey { get; protected set; }

        #region Constant Property

        /// <summary>
        /// Extensions are compared case-insensitively to pick the importer, so .RESX and .Xlsx are
        /// accepted too.
        /// </summary>
        internal const string RES_FILE_EXT = ".resx";
        internal const string XLSX_FILE_EXT = ".xlsx";

        #endregion

        #region Constructor

        /// <summary>
        /// Empty corpus with no languages; Initialize leaves every derived set empty.
        /// </summary>
        public Corpus()
        {
            ResourceCollectionsChanged += OnDataChanged;
            ResourceCollections = new Dictionary<string, ResourceCollection>();
            
            Initialize();
        }

        /// <summary>
        /// Loads a single file through the same extension dispatch as Load; a missing file or any
        /// other extension throws before ResourceCollections is set.
        /// </summary>
        public Corpus(string filePath)
        {
            ResourceCollectionsChanged += OnDataChanged;

            if (!File.Exists(filePath))
            {
                throw new Exception(ResourceService.GetString("NcConfig.Localizer.FileNotExist"));
            }

            var ext = Path.GetExtension(filePath);

            if (ext.Equals(RES_FILE_EXT, StringComparison.OrdinalIgnoreCase))
            {
                ResourceCollections = ResxIOServiceImpl.Instance.Import(filePath);
            }
            else if (ext.Equals(XLSX_FILE_EXT, StringComparison.OrdinalIgnoreCase))
            {
                ResourceCollections = ExcelIOServiceImpl.Instance.Import(filePath);
            }
            else
            {
                throw new Exception(ResourceService.GetString("NcConfig.Localizer.UnknowFileType"));
            }

            Initialize();
        }

        /// <summary>
        /// Builds one corpus from many files, reporting progress through the worker with processNum
        /// spread evenly over the language groups; e.g. four tags with 100.0 report 25, 50, 75 and
        /// 100.
        /// </summary>
        public Corpus(List<string> fileList, BackgroundWorker worker, double processNum = 100.0)
        {
            ResourceCollectionsChanged += OnDataChanged;
            ResourceCollections = new Dictionary<string, ResourceCollection>();
            // dataList is a deferred LINQ query, so Count() and the foreach below each run it,
            // loading every file on each pass.
            var dataList = MergeFiles(fileList);

            // With no files the count is zero and gap becomes infinity, but the loop body never
            // runs.
            var gap = processNum / dataList.Count();
            var currentProcess = 0.0;

            foreach (var v in dataList)
            {
                // Each element holds one language tag already combined across files, and it is
                // added here through the protected MergeFrom overload.
                MergeFrom(v);
                currentProcess += gap;
                worker.ReportProgress((int)currentProcess);

                // Cancellation is checked after the report, so the current group is merged first;
                // returning here skips Initialize.
                if (worker.CancellationPending)
                    return;
            }

            Initialize();
        }

        #endregion

        #region Deal With Corpus

        /// <summary>
        /// Flattens every file's tag-to-collection pairs into one sequence, groups them by language
        /// tag and turns each group into a one-entry dictionary; files are read in list order,
        /// which sets precedence in MergeData.
        /// </summary>
        private IEnumerable<Dictionary<string, ResourceCollection>> MergeFiles(List<string> fileList)
        {
            return fileList.SelectMany(path => Load(path).Select(
                                            dic => new KeyValuePair<string, ResourceCollection>(dic.Key, dic.Value)))
                .GroupBy(col => col.Key)
                .Select(g => MergeData(g));
        }

        /// <summary>
        /// Combines one tag's collections: the first file's collection object is reused as the
        /// result and each later file overwrites matching keys, so the last file wins; e.g. en
        /// {x:"1"} then en {x:"2", y:"3"} yields en {x:"2", y:"3"}.
        /// </summary>
        private Dictionary<string, ResourceCollection> MergeData(IGrouping<string, KeyValuePair<string, ResourceCollection>> g)
        {
            var key = g.Key;

            var resources = new ResourceCollection();

            var first = g.First();
            resources = first.Value;

            foreach (var item in g.Skip(1))
            {
                foreach (var pair in item.Value.Resources)
                {
                    resources.Resources[pair.Key] = pair.Value;
                }
            }

            return new Dictionary<string, ResourceCollection>() { { key, resources } };
        }

        /// <summary>
        /// Raising the event first marks the data changed, so the guard in the rebuild below does
        /// not skip it.
        /// </summary>
        public void Initialize()
        {
            ResourceCollectionsChanged?.Invoke();
            UpdataAllDataStruct();
        }

        /// <summary>
        /// Raised after each edit made through this class's methods; every constructor subscribes
        /// OnDataChanged before anything can raise it.
        /// </summary>
        public event DataChangedHandler ResourceCollectionsChanged;

        public delegate void DataChangedHandler();
        /// <summary>
        /// Starts true, so the first UpdataAllDataStruct builds the derived sets.
        /// </summary>
        private bool dataChanged = true;
        private void OnDataChanged()
        {
            dataChanged = true;
        }
        #endregion

        /// <summary>
        /// Reads one file into a language-tag-to-collection map, choosing the importer by
        /// extension; it builds no Corpus, which lets MergeFiles load many files before combining
        /// them.
        /// </summary>
        public static Dictionary<string, ResourceCollection> Load(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new Exception(ResourceService.GetString("NcConfig.Localizer.FileNotExist"));
            }
            var file_ext = Path.GetExtension(filePath);

            if (file_ext.Equals(RES_FILE_EXT, StringComparison.OrdinalIgnoreCase))
            {
                return ResxIOServiceImpl.Instance.Import(filePath);
            }
            else if (file_ext.Equals(XLSX_FILE_EXT, StringComparison.OrdinalIgnoreCase))
            {
                return ExcelIOServiceImpl.Instance.Import(filePath);
            }
            else
            {
                throw new Exception(ResourceService.GetString("NcConfig.Localizer.UnknowFileType"));
            }
        }

        /// <summary>
        /// Rebuilds LanguageTags, Collections and ResourceItems from ResourceCollections, and does
        /// nothing while dataChanged is false.
        /// </summary>
        public void UpdataAllDataStruct()
        {
            if (!dataChanged)
            {
                return;
            }
            LanguageTags = new HashSet<string>(ResourceCollections.Keys);

            Collections = new HashSet<ResourceCollection>(ResourceCollections.Values);

            // Init ResourceItems
            ResourceItems = new Dictionary<string, Dictionary<string, string>>();
            ResourceItems.Clear();
            // First gathers the union of keys over every language, so each key gets exactly one
            // row.
            HashSet<string> existedKeySet = new HashSet<string>();

            var collectionsArray = ResourceCollections.Values.ToArray();
            foreach (var collection in collectionsArray)
            {
                foreach (var key in collection.Resources.Keys)
                {
                    if (!existedKeySet.Contains(key))
                    {
                        existedKeySet.Add(key);
                    }
                }
            }

            // Each row has an entry for every language tag, null where that language lacks the
            // key, so callers can index any row by any tag.
            foreach (var resKey in existedKeySet)
            {
                var resourceItem = new Dictionary<string, string>();

                foreach (var collection in ResourceCollections.ToArray())
                {
                    if (collection.Value.Resources.ContainsKey(resKey))
                    {
                        resourceItem.Add(collection.Key, collection.Value.Resources[resKey]);
                    }
                    else
                    {
                        resourceItem.Add(collection.Key, null);
                    }
                }
                ResourceItems.Add(resKey, resourceItem);
            }
        }

        /// <summary>
        /// Maps each text in contents to the first key enumerated in corpus's tag collection whose
        /// value equals it, or to null when none does; null texts are skipped and a repeated text
        /// keeps its first entry. A tag the corpus lacks makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<string,string> InitCollectionKey(List<string> contents,Corpus corpus, string tag)
        {
            var collectionKey = new Dictionary<string, string>();

            foreach (var content in contents)
            {
                // FirstOrDefault over the key/value pairs yields a default pair when nothing
                // matches, so key becomes null instead of throwing.
                var key = corpus.ResourceCollections[tag].Resources.FirstOrDefault(item => item.Value == content).Key;

                if (content != null && !collectionKey.ContainsKey(content))
                {
                    collectionKey.Add(content,key);
                }
            }
            return collectionKey;
        }

        /// <summary>
        /// Remove ResourceCollection by languageTag.
        /// </summary>
        internal void RemoveLanuage(string languageTag)
        {
            // An unknown tag throws with the tag in the formatted message; a removal only raises
            // the change event, so the derived sets keep their old contents until
            // UpdataAllDataStruct runs.
            if (ResourceCollections.ContainsKey(languageTag))
            {
                ResourceCollections.Remove(languageTag);
            }
            else
            {
                throw new Exception(string.Format(ResourceService.GetString("NcConfig.Localizer.LanguageNotExist"), languageTag));
            }
            ResourceCollectionsChanged?.Invoke();
        }

        /// <summary>
        /// Writes one row into the corpus: resourceItem.Key is the resource key and its value maps
        /// language tags to texts. Every listed language is overwritten, including with null, and a
        /// missing language gets a new collection; unlisted languages are untouched.
        /// </summary>
        public void CopyFrom(KeyValuePair<string,Dictionary<string, string>> resourceItem)
        {
            foreach (var resource in resourceItem.Value)
            {
                if (!ResourceCollections.ContainsKey(resource.Key))
                {
                    ResourceCollections.Add(resource.Key, new ResourceCollection() {LanguageTag = resource.Key });
                }
                var collection = ResourceCollections[resource.Key];
                if (collection.Resources.ContainsKey(resourceItem.Key))
                {
                    collection.Resources[resourceItem.Key] = resource.Value;
                }
                else
                {
                    collection.Resources.Add(resourceItem.Key, resource.Value);
                }
            }
            ResourceCollectionsChanged?.Invoke();
        }

        /// <summary>
        /// Same overwrite as CopyFrom, but resourceItem.Key is a text that LocalCollectionKey turns
        /// into this corpus's resource key, so ContentMatch must have filled that map.
        /// </summary>
        public void CopyFromContent(KeyValuePair<string, Dictionary<string, string>> resourceItem)
        {
            // A text absent from the map makes this indexer throw KeyNotFoundException; a text
            // mapped to null, meaning no key held it, leaves the corpus unchanged and raises no
            // event.
            var key = LocalCollectionKey[resourceItem.Key];

            if (key == null)
            {
                return;
            }

            foreach (var resource in resourceItem.Value)
            {
                if (!ResourceCollections.ContainsKey(resource.Key))
                {
                    ResourceCollections.Add(resource.Key, new ResourceCollection() { LanguageTag = resource.Key });
                }
                var collection = ResourceCollections[resource.Key];
                if (collection.Resources.ContainsKey(key))
                {
                    collection.Resources[key] = resource.Value;
                }
                else
                {
                    collection.Resources.Add(key, resource.Value);
                }
            }
            ResourceCollectionsChanged?.Invoke();
        }

        /// <summary>
        /// Fills gaps only: a key already present in a language keeps its value unless that value
        /// is null or empty, while absent keys and languages are added. E.g. local en x="" with
        /// incoming en x="Yes" gives "Yes", but a local "No" stays "No".
        /// </summary>
        public void MergeFrom(KeyValuePair<string, Dictionary<string, string>> resourceItem)
        {
            foreach (var resource in resourceItem.Value)
            {
                if (!ResourceCollections.ContainsKey(resource.Key))
                {
                    ResourceCollections.Add(resource.Key, new ResourceCollection() { LanguageTag = resource.Key });
                }
                var collection = ResourceCollections[resource.Key];
                if (collection.Resources.ContainsKey(resourceItem.Key))
                {
                    if (string.IsNullOrEmpty(collection.Resources[resourceItem.Key]))
                    {
                        collection.Resources[resourceItem.Key] = resource.Value;
                    }
                }
                else
                {
                    collection.Resources.Add(resourceItem.Key, resource.Value);
                }
            }
            ResourceCollectionsChanged?.Invoke();
        }

        /// <summary>
        /// Gap-filling counterpart of CopyFromContent, with the text in resourceItem.Key resolved
        /// through LocalCollectionKey.
        /// </summary>
        public void MergeFromContent(KeyValuePair<string, Dictionary<string, string>> resourceItem)
        {
            try
            {
                var key = LocalCollectionKey[resourceItem.Key];
                foreach (var resource in resourceItem.Value)
                {
                    if (!ResourceCollections.ContainsKey(resource.Key))
                    {
                        ResourceCollections.Add(resource.Key, new ResourceCollection() { LanguageTag = resource.Key });
                    }
                    var collection = ResourceCollections[resource.Key];
                    if (collection.Resources.ContainsKey(key))
                    {
                        if (string.IsNullOrEmpty(collection.Resources[key]))
                        {
                            collection.Resources[key] = resource.Value;
                        }
                    }
                    else
                    {
                        collection.Resources.Add(key, resource.Value);
                    }
                }
            }
            catch
            {
                // Any exception, such as a text missing from the map or a null key, ends the merge
                // silently; writes already made stay and the change event is not raised.
                return;
            }
            ResourceCollectionsChanged?.Invoke();
        }

        /// <summary>
        /// Builds one row for key over every language in ResourceCollections, null where a language
        /// lacks it; it reads the collections directly, so it reflects edits that ResourceItems has
        /// not been rebuilt for.
        /// </summary>
        public KeyValuePair<string, Dictionary<string, string>> GetResourceItem(string key)
        {
            var resourceItem = new Dictionary<string, string>();
            var tags = from item in ResourceCollections
                       select item.Key;
            foreach (var tag in tags)
            {
                var dic = ResourceCollections[tag].Resources;
                var val = dic.ContainsKey(key) ? dic[key] : null;
                resourceItem.Add(tag, val);
            }
            return new KeyValuePair<string, Dictionary<string, string>>(key, resourceItem);
        }

        /// <summary>
        /// Here key is a text: it is turned into the local resource key through LocalCollectionKey,
        /// and the row leaves out the tag column, the language the text came from. The returned
        /// pair keeps the text, not the resource key, as its Key. A text mapped to null makes
        /// ContainsKey throw ArgumentNullException.
        /// </summary>
        public KeyValuePair<string, Dictionary<string, string>> GetResourceItemContent(string key , string tag)
        {
            var resourceItem = new Dictionary<string, string>();

            var collectionKey = LocalCollectionKey[key];

            var tags = from item in ResourceCollections
                       select item.Key;
            foreach (var resTag in tags)
            {
                if (resTag != tag)
                {
                    var dic = ResourceCollections[resTag].Resources;
                    var val = dic.ContainsKey(collectionKey) ? dic[collectionKey] : null;
                    resourceItem.Add(resTag, val);
                }
            }
            return new KeyValuePair<string, Dictionary<string, string>>(key, resourceItem);
        }


        /// <summary>
        /// Adds originCollections into this corpus per language: a tag present on both sides is
        /// replaced by ResourceCollection.Merge of the two, a tag only in origin is added as a
        /// clone, and tags only here are left alone. It raises no change event.
        /// </summary>
        protected void MergeFrom(Dictionary<string, ResourceCollection> originCollections)
        {
            var tagSet = new HashSet<string>();
            foreach (var tag in from item in ResourceCollections select item.Key)
            {
                if (!tagSet.Contains(tag))
                {
                    tagSet.Add(tag);
                }
            }
            foreach (var tag in from item in originCollections select item.Key)
            {
                if (!tagSet.Contains(tag))
                {
                    tagSet.Add(tag);
                }
            }
            foreach (var tag in tagSet)
            {
                var hasCollection = ResourceCollections.ContainsKey(tag);
                if (originCollections.ContainsKey(tag))
                {
                    if (hasCollection)
                    {
                        var temp = ResourceCollection.Merge(ResourceCollections[tag], originCollections[tag]);
                        ResourceCollections[tag] = temp;
                    }
                    else
                    {
                        ResourceCollections.Add(tag, originCollections[tag].Clone());
                    }
                }
            }
        }

        /// <summary>
        /// Compares this corpus, the local one, with originCorpus key by key and records
        /// MatchResult flags per key. Both corpora are rebuilt first because MatchResInCorpus reads
        /// LanguageTags and ResourceItems. Progress starts at currentProgress and advances by
        /// gapProgress over each of the two passes.
        /// </summary>
        public MatchReport Match(Corpus originCorpus, BackgroundWorker worker, double currentProgress, double gapProgress)
        {
            UpdataAllDataStruct();
            originCorpus.UpdataAllDataStruct();
            var report = new MatchReport();
            var localResources = ResourceItems;
            var originResources = originCorpus.ResourceItems;

            var keys = from item in localResources select item.Key;
            // With an empty table the gap is infinity, but that pass then has no keys to loop
            // over.
            var gap = gapProgress / localResources.Count;
            foreach (var key in keys)
            {
                // Origin is the target in this call, so a LostKey means the origin has no row for
                // the key; it is tagged LostKeyInLocal.
                var matchType = MatchResInCorpus(key, this, originCorpus);
                if (matchType.HasFlag(MatchResult.LostKey))
                {
                    matchType |= MatchResult.LostKeyInLocal;
                }
                report.AddRecord(key, matchType);
                currentProgress += gap;
                worker.ReportProgress((int)currentProgress);
            }
            // The second pass only adds records for origin keys that this corpus lacks entirely,
            // since keys found on both sides were recorded above.
            keys = from item in originResources select item.Key;
            gap = gapProgress / originResources.Count;
            foreach (var key in keys)
            {
                var matchType = MatchResInCorpus(key, originCorpus, this);
                if (matchType.HasFlag(MatchResult.LostKey))
                {
                    report.AddRecord(key, matchType|MatchResult.LostKeyInOrigin);
                }
                currentProgress += gap;
                worker.ReportProgress((int)currentProgress);
            }
            return report;
        }

        /// <summary>
        /// Like Match, but rows are paired by their text in the SelectedMatchContent language
        /// instead of by resource key, so resources under different keys with the same text are
        /// compared. It also overwrites the static LocalCollectionKey and OriginCollectionKey maps
        /// that the content-based methods rely on.
        /// </summary>
        public MatchReport ContentMatch(Corpus originCorpus,string SelectedMatchContent, BackgroundWorker worker, double currentProgress, double gapProgress)
        {
            UpdataAllDataStruct();
            originCorpus.UpdataAllDataStruct();
            var report = new MatchReport();
            var localResources = ResourceItems;
            var originResources = originCorpus.ResourceItems;

            var localContent = GetContentByTag(localResources, SelectedMatchContent);
            var originContent = GetContentByTag(originResources, SelectedMatchContent);
            
            // Each text maps to the first key holding it, so a text repeated under several keys
            // resolves to a single key.
            LocalCollectionKey = InitCollectionKey(localContent, this, SelectedMatchContent);
            OriginCollectionKey = InitCollectionKey(originContent, originCorpus, SelectedMatchContent);

            var keys = localContent;
            // Only texts found on both sides advance progress, so the final reported value can
            // fall short of currentProgress plus twice gapProgress.
            var gap = gapProgress / localContent.Count;

            foreach (var content in keys)
            {
                if (originContent.Contains(content))
                {
                    var matchType = ContentMatchResInCorpus(content, SelectedMatchContent, this, originCorpus);

                    if (matchType.HasFlag(MatchResult.LostKey))
                    {
                        matchType |= MatchResult.LostKeyInLocal;
                    }
                    report.AddRecord(content, matchType);
                    currentProgress += gap;
                    worker.ReportProgress((int)currentProgress);
                }
            }

            // This pass can only reach texts present on both sides, and it records only those
            // whose comparison reports LostKey.
            keys = originContent;
            gap = gapProgress / originContent.Count;

            foreach (var content in keys)
            {
                if (localContent.Contains(content))
                {
                    var matchType = ContentMatchResInCorpus(content, SelectedMatchContent, originCorpus, this);
                    if (matchType.HasFlag(MatchResult.LostKey))
                    {
                        report.AddRecord(content, matchType | MatchResult.LostKeyInOrigin);
                    }
                    currentProgress += gap;
                    worker.ReportProgress((int)currentProgress);
                }
            }
            return report;
        }

        /// <summary>
        /// Collects the non-null texts in the tag column of every row, in row order; a text used by
        /// several keys appears once per key.
        /// </summary>
        private List<string> GetContentByTag(Dictionary<string, Dictionary<string, string>> resourceItems, string tag)
        {
            var contentList = new List<string>();
            foreach (var entry in resourceItems)
            {
                var temEntrys = entry.Value;
                foreach (var temEntry in temEntrys)
                {
                    if (temEntry.Value == null)
                    {
                        continue;
                    }
                    if (temEntry.Key == tag && temEntry.Value != null)
                    {
                        contentList.Add(temEntry.Value);
                    }
                }
            }
            return contentList;
        }

        /// <summary>
        /// Checks key in each language of targetCorpus and ORs one flag per language: LackLanguage
        /// if sourceCorpus lacks the language; if both have the key, a blank target value gives
        /// LostValueInOrigin, else a blank source value LostValueInLocal, else differing values
        /// ValueMismatch; if either side lacks it, LostKey when the target has no row for the key
        /// at all, otherwise LostValueInLocal. Languages only in sourceCorpus are not checked.
        /// </summary>
        private MatchResult MatchResInCorpus(string key ,Corpus sourceCorpus, Corpus targetCorpus)
        {
            // 默认匹配成功
            var res = MatchResult.None;
            foreach (var languageTag in targetCorpus.LanguageTags)
            {
                if (sourceCorpus.LanguageTags.Contains(languageTag))
                {
                    var targetDic = targetCorpus.ResourceCollections[languageTag].Resources;
                    var sourceDic = sourceCorpus.ResourceCollections[languageTag].Resources;
                    if (sourceDic.ContainsKey(key) && targetDic.ContainsKey(key))
                    {
                        var sourceVal = sourceDic[key];
                        var targetVal = targetDic[key];
                        if (string.IsNullOrWhiteSpace(targetVal))
                        {
                            res |= MatchResult.LostValueInOrigin;
                        }
                        else if (string.IsNullOrWhiteSpace(sourceVal))
                        {
                            res |= MatchResult.LostValueInLocal;
                        }
                        else if (sourceVal != targetVal)
                        {
                            res |= MatchResult.ValueMismatch;
                        }
                    }
                    else if (!targetCorpus.ResourceItems.ContainsKey(key))
                    {
                        res |= MatchResult.LostKey;
                    }
                    else
                    {
                        res |= MatchResult.LostValueInLocal;
                    }
                }
                else
                {
                    res |= MatchResult.LackLanguage;
                }
            }

            // No flag set means every shared language matched; e.g. en "OK" and fr "Oui" on both
            // sides give Match, while fr "" in the target gives LostValueInOrigin alone.
            if (res == MatchResult.None)
            {
                res = MatchResult.Match;
            }
            return res;
        }

        /// <summary>
        /// Content version of MatchResInCorpus: the text is resolved to a key separately in each
        /// corpus's matchTag collection, so the two keys may differ, and the matchTag language
        /// itself is skipped. LostKey here means the source's matchTag collection does not contain
        /// the text.
        /// </summary>
        private MatchResult ContentMatchResInCorpus( string content, string matchTag ,Corpus sourceCorpus, Corpus targetCorpus)
        {
            // 默认匹配成功
            var res = MatchResult.None;

            // Both corpora must have a matchTag collection, or the indexer throws
            // KeyNotFoundException.
            var sourceKey = sourceCorpus.ResourceCollections[matchTag].Resources.
                FirstOrDefault(item => item.Value == content).Key;

            var targetKey = targetCorpus.ResourceCollections[matchTag].Resources.
                FirstOrDefault(item => item.Value == content).Key;

            foreach (var languageTag in targetCorpus.LanguageTags)
            {
                if (languageTag == matchTag)
                {
                    continue;
                }
                if (sourceCorpus.LanguageTags.Contains(languageTag))
                {
                    var targetDic = targetCorpus.ResourceCollections[languageTag].Resources;
                    var sourceDic = sourceCorpus.ResourceCollections[languageTag].Resources;
                    if (sourceDic.ContainsKey(sourceKey) && targetDic.ContainsKey(targetKey))
                    {
                        var sourceVal = sourceDic[sourceKey];
                        var targetVal = targetDic[targetKey];
                        if (string.IsNullOrWhiteSpace(targetVal))
                        {
                            res |= MatchResult.LostValueInOrigin;
                        }
                        else if (string.IsNullOrWhiteSpace(sourceVal))
                        {
                            res |= MatchResult.LostValueInLocal;
                        }
                        else if (sourceVal != targetVal)
                        {
                            res |= MatchResult.ValueMismatch;
                        }
                    }
                    else if( !sourceCorpus.ResourceCollections[matchTag].Resources.ContainsValue(content))
                    { 
                        res |= MatchResult.LostKey;
                    }
                    else
                    {
                        res |= MatchResult.LostValueInLocal;
                    }
                }
                else
                {
                    res |= MatchResult.LackLanguage;
                }
            }

            if (res == MatchResult.None)
            {
                res = MatchResult.Match;
            }
            return res;
        }

        /// <summary>
        /// First imports originCorpus whole with the strategy, then reapplies the reported rows
        /// from originCorpus: Override copies every recorded key the origin has, Merge only fills
        /// gaps for keys without a value mismatch or a lost-key flag. Last, each record that is not
        /// a plain Match has its row from this corpus merged into report.MismatchCorpus.
        /// </summary>
        public void HandleReport(Corpus originCorpus, MatchReport report, HandleStrategy strategy)
        {
            ImportCorpus(originCorpus, strategy);

            var originCollections = originCorpus?.ResourceItems;

            if (originCollections == null)
            {
                return;
            }

            switch (strategy)
            {
                case HandleStrategy.Override:
                    {
                        var overrideKeys = from item in report.MatchRecord
                                           where originCollections.ContainsKey(item.Key)
                                           select item.Key;
                        foreach (var key in overrideKeys)
                        {
                            var collection = originCollections[key];
                            var resource = new KeyValuePair<string, Dictionary<string, string>>(key, collection);
                            CopyFrom(resource);
                        }
                        break;
                    }

                case HandleStrategy.Merge:
                    {
                        var mergeKeys = from item in report.MatchRecord
                                        where(!item.Value.HasFlag(MatchResult.ValueMismatch) &&
                                        !item.Value.HasFlag(MatchResult.LostKeyInLocal) &&
                                        !item.Value.HasFlag(MatchResult.LostKeyInOrigin) &&
                                        originCollections.ContainsKey(item.Key))
                                        select item.Key;

                        foreach (var key in mergeKeys)
                        {
                            var collection = originCollections[key];
                            var resource = new KeyValuePair<string, Dictionary<string, string>>(key, collection);
                            MergeFrom(resource);
                        }                       
                        break;
                    }
            }

            // The rows are read after the import and the copies, so MismatchCorpus receives this
            // corpus's updated values.
            foreach (var record in report.MatchRecord)
            {
                if (record.Value != MatchResult.Match)
                {
                    var res = GetResourceItem(record.Key);

                    report.MismatchCorpus.MergeFrom(res);
                }
            }
        }

        /// <summary>
        /// Override replaces each of newCorpus's languages and Merge fills them in; any other
        /// strategy changes nothing. The tables are rebuilt before the event is raised, and that
        /// event marks the data changed again for the next rebuild.
        /// </summary>
        public void ImportCorpus(Corpus newCorpus, HandleStrategy strategy)
        {
            if (strategy == HandleStrategy.Override)
            {
               ReplaceCorpus(newCorpus);
            }
            else if (strategy == HandleStrategy.Merge)
            {
               MergeCorpus(newCorpus);
            }

            UpdataAllDataStruct();

            ResourceCollectionsChanged?.Invoke();
        }

        private void MergeCorpus(Corpus newCorpus)
        {
            // merge newCorpus to this corpus
            foreach (var tag in newCorpus.LanguageTags)
            {
                // Iterating newCorpus.LanguageTags relies on newCorpus having been rebuilt for its
                // current languages.
                var newResourceCollection = newCorpus.ResourceCollections[tag];

                if (!ResourceCollections.TryGetValue(tag, out ResourceCollection localResourceCollection))
                {
                    ResourceCollections[tag] = newResourceCollection;
                }
                else
                {
                    // 合并两个ResourceCollection，先把原有的所有键添加进去，然后重复的键只填补空值。
                    foreach (var key in newResourceCollection.Resources.Keys.Except(localResourceCollection.Resources.Keys))
                    {
                        localResourceCollection.Resources[key] = newResourceCollection.Resources[key];
                    }
                    // Shared keys take the new value only where the local one is null or empty, so
                    // local texts are kept.
                    foreach (var key in newResourceCollection.Resources.Keys.Intersect(localResourceCollection.Resources.Keys))
                    {
                        if (string.IsNullOrEmpty(localResourceCollection.Resources[key]))
                        {
                            localResourceCollection.Resources[key] = newResourceCollection.Resources[key];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each language newCorpus has replaces the local one wholesale, dropping local keys it
        /// lacks; languages only in this corpus are kept.
        /// </summary>
        private void ReplaceCorpus(Corpus newCorpus)
        {
            // replace this with the given corpus files.
            foreach (var tag in newCorpus.LanguageTags)
            {
                ResourceCollections[tag] = newCorpus.ResourceCollections[tag];
            }
        }

        /// <summary>
        /// Content counterpart of HandleReport: record keys are texts, so it needs the static maps
        /// from a prior ContentMatch, and it does not import the corpus first. Each text is looked
        /// up in the origin through OriginCollectionKey, and that origin row is then written here
        /// under the local key that LocalCollectionKey gives for the same text.
        /// </summary>
        public void ContentHandleReport(Corpus originCorpus, MatchReport report, HandleStrategy strategy)
        {
            var originCollections = originCorpus?.ResourceItems;

            if (originCollections == null )
            {
                return;
            }

            switch (strategy)
            {
                case HandleStrategy.Override:
                    {
                        var overrideKeys = from item in report.MatchRecord
                                           where OriginCollectionKey.ContainsKey(item.Key)
                                           select item.Key;
                        foreach (var key in overrideKeys)
                        {
                            var originKey = OriginCollectionKey[key];
                            var collection = originCollections[originKey];
                            // The pair keeps the text as its Key because CopyFromContent maps it
                            // through LocalCollectionKey.
                            var resource = new KeyValuePair<string, Dictionary<string, string>>(key, collection);
                            CopyFromContent(resource);
                        }
                        break;
                    }

                case HandleStrategy.Merge:
                    {
                        var mergeKeys = from item in report.MatchRecord
                                        where (!item.Value.HasFlag(MatchResult.ValueMismatch) &&
                                        !item.Value.HasFlag(MatchResult.LostKeyInLocal) &&
                                        !item.Value.HasFlag(MatchResult.LostKeyInOrigin) &&
                                        OriginCollectionKey.ContainsKey(item.Key))
                                        select item.Key;

                        foreach (var key in mergeKeys)
                        {
                            var originKey = OriginCollectionKey[key];
                            var collection = originCollections[originKey];
                            var resource = new KeyValuePair<string, Dictionary<string, string>>(key, collection);
                            MergeFromContent(resource);
                        }
                        break;
                    }
            }

            foreach (var record in report.MatchRecord)
            {
                if (record.Value != MatchResult.Match)
                {
                    // This indexer throws for any non-Match record whose text is not in
                    // LocalCollectionKey.
                    var localKey = LocalCollectionKey[record.Key];
                    var res = GetResourceItem(localKey);

                    report.MismatchCorpus.MergeFrom(res);
                }
            }
        }
    }
}
