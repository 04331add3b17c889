using System.Collections.Generic;

namespace Diagnosis
{
    /// <summary>One check of the health analysis: DoScan runs it and gives its results.</summary>
    public interface IScanItem
    {
        List<ICheckResult> DoScan();
    }

    /// <summary>The result of one check: a title and the findings (an empty list when all passed).</summary>
    public interface ICheckResult
    {
        string Title { get; }

        List<AnalyzeItem> Details { get; }
    }

    public class DefaultCheckResult : ICheckResult
    {
        public string Title { get; set; }

        public List<AnalyzeItem> Details { get; } = new List<AnalyzeItem>();
    }

    /// <summary>One finding: what was checked (Item), the short reason (Supplementary) and the full text (Detail).</summary>
    public class AnalyzeItem
    {
        public AnalyzeItem(string item, string supplementary, string detail)
        {
            Item = item;
            Supplementary = supplementary;
            Detail = detail;
        }

        public string Item { get; private set; }

        public string Supplementary { get; private set; }

        public string Detail { get; private set; }

        public override string ToString()
        {
            return Item + ": " + Supplementary;
        }
    }
}
