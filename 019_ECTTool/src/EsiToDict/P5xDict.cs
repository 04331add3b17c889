using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using EsiToDict.UnifiedDataLayer;

namespace EsiToDict.P5xDictLibs
{
    public static class DictHelper
    {
        /// <summary>The file name (without extension) of a device's dictionary: "&lt;type&gt;_&lt;vendor id&gt;_&lt;product code&gt;" (hex, 8 digits), blanks and characters a file name cannot hold as '_'.</summary>
        public static string GenerateDictName(string deviceType, uint vid, uint pid)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var name = new string((deviceType ?? string.Empty).Trim().Select(c => invalid.Contains(c) || char.IsWhiteSpace(c) || c == '\\' || c == '/' ? '_' : c).ToArray());
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1:X8}_{2:X8}", name, vid, pid);
        }
    }

    /// <summary>
    /// Writes the bus-servo dictionary of one device (the P5x controller's text format) and its CSV table.
    /// The .dict is an ini-style text: [Device] (Type, Name, Vendor, VendorId, ProductCode, RevisionNo), then [RxPdo] and
    /// [TxPdo] (Index of the mapping object, Count, BitLength, and Entry&lt;n&gt;=index,subindex,bits,type,name in mapping order).
    /// </summary>
    public class P5xDictCreator
    {
        string outputFolder = string.Empty;

        public P5xDictCreator(UnifiedDataSet unifiedDataSet)
        {
            UnifiedDataSet = unifiedDataSet ?? throw new ArgumentNullException(nameof(unifiedDataSet));
        }

        public UnifiedDataSet UnifiedDataSet { get; private set; }

        /// <summary>What the last output left out or could not fit (empty when nothing).</summary>
        public string LastWarning { get; private set; } = string.Empty;

        public void SetOutputFolder(string folder)
        {
            outputFolder = folder;
        }

        /// <summary>&lt;output folder&gt;\&lt;DictHelper.GenerateDictName&gt;.dict</summary>
        public string DictPath
        {
            get { return Path.Combine(outputFolder, DictHelper.GenerateDictName(UnifiedDataSet.DeviceName, UnifiedDataSet.VenderId, UnifiedDataSet.ProductCode) + ".dict"); }
        }

        /// <summary>
        /// Writes the .dict into the output folder (created when missing) and gives its path; with <paramref name="keepOldAsBackup"/>
        /// an existing dictionary is kept as &lt;name&gt;.dict.bak, else it is replaced.
        /// </summary>
        public bool OutputToDict(bool keepOldAsBackup, out string dictPath)
        {
            dictPath = DictPath;
            var set = UnifiedDataSet;
            var warnings = new StringBuilder();
            foreach (var missing in set.MissingItems)
                warnings.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} is not in the device's dictionary and was left out.", set.DeviceName, missing));

            var sb = new StringBuilder();
            sb.AppendLine("; Bus servo dictionary, made from the device's EtherCAT slave information (ESI)");
            sb.AppendLine("[Device]");
            sb.AppendLine("Type=" + set.DeviceName);
            sb.AppendLine("Name=" + set.Description);
            sb.AppendLine("Vendor=" + set.VenderName);
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "VendorId=0x{0:X8}", set.VenderId));
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "ProductCode=0x{0:X8}", set.ProductCode));
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "RevisionNo=0x{0:X8}", set.RevisionNo));
            AppendPdo(sb, "RxPdo", set.RxPdoIndex, set.RxPdoEntries);
            AppendPdo(sb, "TxPdo", set.TxPdoIndex, set.TxPdoEntries);

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dictPath)));
            if (keepOldAsBackup && File.Exists(dictPath))
                File.Copy(dictPath, dictPath + ".bak", true);
            File.WriteAllText(dictPath, sb.ToString(), new UTF8Encoding(false));
            LastWarning = warnings.ToString().Trim();
            return true;
        }

        static void AppendPdo(StringBuilder sb, string section, ushort index, List<UnifiedPdoEntry> entries)
        {
            sb.AppendLine("[" + section + "]");
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Index=0x{0:X4}", index));
            sb.AppendLine("Count=" + entries.Count.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("BitLength=" + entries.Sum(e => e.BitLength).ToString(CultureInfo.InvariantCulture));
            for (int i = 0; i < entries.Count; i++)
            {
                var e = entries[i];
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Entry{0}=0x{1:X4},0x{2:X2},{3},{4},{5}", i, e.Index, e.SubIndex, e.BitLength, e.DataType, e.Name));
            }
        }

        /// <summary>
        /// Writes the process data as a CSV table beside the given dictionary path (same name, .csv):
        /// Direction,PdoIndex,Index,SubIndex,BitLength,DataType,Name; IOException when the file cannot be written.
        /// </summary>
        public void OutputToCsv(string dictPath)
        {
            var set = UnifiedDataSet;
            var sb = new StringBuilder();
            sb.AppendLine("Direction,PdoIndex,Index,SubIndex,BitLength,DataType,Name");
            foreach (var e in set.RxPdoEntries)
                sb.AppendLine(CsvLine("Rx", set.RxPdoIndex, e));
            foreach (var e in set.TxPdoEntries)
                sb.AppendLine(CsvLine("Tx", set.TxPdoIndex, e));
            File.WriteAllText(Path.ChangeExtension(dictPath, ".csv"), sb.ToString(), new UTF8Encoding(true));
        }

        static string CsvLine(string direction, ushort pdoIndex, UnifiedPdoEntry e)
        {
            var name = e.Name ?? string.Empty;
            if (name.IndexOfAny(new[] { ',', '"', '\n' }) >= 0)
                name = "\"" + name.Replace("\"", "\"\"") + "\"";
            return string.Format(CultureInfo.InvariantCulture, "{0},0x{1:X4},0x{2:X4},0x{3:X2},{4},{5},{6}", direction, pdoIndex, e.Index, e.SubIndex, e.BitLength, e.DataType, name);
        }
    }
}
