/*
 * Gathers the outcome of matching a local corpus against another: one MatchResult per key, a
 * corpus of entries that need handling, and a flag that any result other than Match or
 * LackLanguage raises. GenerateReport writes the mismatched entries and the per-key results to two
 * timestamped workbooks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ICSharpCode.Core;


namespace Localizer.Model
{
    public class MatchReport
    {
        public Dictionary<string, MatchResult> MatchRecord { get; set; }
        //需处理的Corpus
        public Corpus MismatchCorpus { get; set; }
        public bool NeedHandle { get; set; }
        public MatchReport()
        {
            MatchRecord = new Dictionary<string, MatchResult>();
            MismatchCorpus = new Corpus();
        }
        /// <summary>
        /// Only the first result for a key is kept and later ones are ignored. NeedHandle is only
        /// ever set here, never cleared.
        /// </summary>
        public void AddRecord(string key, MatchResult type)
        {
            if (!MatchRecord.ContainsKey(key))
            {
                MatchRecord.Add(key, type);

                //如果匹配到的结果不匹配或缺少Key，则目标语言文件需处理
                if (type != MatchResult.Match && type != MatchResult.LackLanguage)
                {
                    NeedHandle = true;
                }

            }
        }

        /// <summary>
        /// True when every non-null local value equals the origin value under the same key. Null
        /// local values are skipped, and an empty local dictionary matches. A local key missing
        /// from originLangString makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static bool Match(Dictionary<string, string> localLangString, Dictionary<string, string> originLangString)
        {
            foreach (var local in localLangString)
            {
                if (local.Value != null && originLangString[local.Key] != local.Value)
                {
                    return false;
                }
            }
            return true;
        }

        public void GenerateReport(string generatePath)
        {
            try
            {
                DateTime now = DateTime.Now;
                // The suffix parts are not zero-padded, and two reports made within the same
                // second get the same file names.
                string date = String.Format("_{0}_{1}_{2}_{3}_{4}_{5}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);


                var filepath = System.IO.Path.Combine(generatePath, LocalizerManager.Instance.ResourceName + date);
                var fileName = filepath + ".xlsx";
                // Export throws on an empty dictionary, so when MismatchCorpus has no language the
                // catch shows the failure and the second workbook is not written.
                ExcelIOServiceImpl.Instance.Export(MismatchCorpus.ResourceCollections, fileName);


                Dictionary<string, ResourceCollection> res = new Dictionary<string, ResourceCollection>();
                // The second workbook has a single Type column that lists each key next to the
                // name of its MatchResult.
                var type = new ResourceCollection() { LanguageTag = "Type" };
                foreach(var entry in MatchRecord)
                {
                    type.Resources.Add(entry.Key, entry.Value.ToString());
                }
                res.Add("Type", type);

                filepath = System.IO.Path.Combine(generatePath, "Report" + date);
                fileName = filepath + ".xlsx";
                ExcelIOServiceImpl.Instance.Export(res, fileName);
            }
            catch
            {
                System.Windows.MessageBox.Show(ResourceService.GetString("NcConfig.Localizer.FailedToGenerateReport"));
            }
        }
    }
}
