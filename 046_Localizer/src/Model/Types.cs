using System;
using System.Collections.Generic;

namespace Localizer.Model
{
    /// <summary>The file formats of a corpus: one workbook with all languages, or one resx file per language.</summary>
    public enum FormatType
    {
        Excel,
        Resx
    }

    /// <summary>How reference translations are applied: replace the local values, or fill only the missing ones.</summary>
    public enum HandleStrategy
    {
        Override,
        Merge
    }

    /// <summary>The outcome of comparing one key (or text) of the local corpus with the reference corpus.</summary>
    [Flags]
    public enum MatchResult
    {
        None = 0,
        Match = 1,
        LackLanguage = 2,
        LostKey = 4,
        LostKeyInLocal = 8,
        LostKeyInOrigin = 16,
        LostValueInLocal = 32,
        LostValueInOrigin = 64,
        ValueMismatch = 128
    }

    public delegate void CorpusChangedHandler(Corpus corpus);

    /// <summary>Reads and writes language collections (keyed by language tag) from and to one file.</summary>
    public interface IResourceIOService
    {
        Dictionary<string, ResourceCollection> Import(string filePath);

        void Export(Dictionary<string, ResourceCollection> collections, string filePath);
    }
}
