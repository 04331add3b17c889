using System.Collections.Generic;
using ICSharpCode.Core;

namespace Diagnosis
{
    /// <summary>The health analysis' scanner list: the scanners that add-ins name at ScanItemsPath (Class codons), run in turn.</summary>
    public static class HealthAnalyzeService
    {
        public const string ScanItemsPath = "/SharpDevelop/Workbench/HealthAnalyze/ScanItems";

        public static List<IScanItem> ScanItems
        {
            get { return AddInTree.BuildItems<IScanItem>(ScanItemsPath, null, false); }
        }

        public static List<ICheckResult> ScanAll()
        {
            var results = new List<ICheckResult>();
            foreach (var scanItem in ScanItems)
                results.AddRange(scanItem.DoScan());
            return results;
        }
    }
}
