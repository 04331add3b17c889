using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Diagnosis
{
    /// <summary>
    /// The two capture files the diagnosis reads, both plain text with one control period a line:
    /// <list type="bullet">
    /// <item>FIFO data (Diagnostics_*.dm, written by the motion-control core when a capture stops):
    /// "period count" or "count", the NC commands left in the FIFO in that period; 0 means the FIFO ran dry.</item>
    /// <item>Step data (*.stp): one number per axis, the distance each axis moved in that period; a first line
    /// of names (X Y Z ...) names the axes.</item>
    /// </list>
    /// Numbers are separated by blanks, tabs, commas or semicolons; empty lines and lines starting with '#' or
    /// "--" are skipped.
    /// </summary>
    public static class StepData
    {
        private static readonly char[] Separators = { ' ', '\t', ',', ';' };

        /// <summary>The FIFO counts of a FIFO data file, in file order.</summary>
        public static List<double> ReadFifo(string filePath)
        {
            var counts = new List<double>();
            foreach (var fields in Rows(filePath))
            {
                double[] numbers;
                if (!TryNumbers(fields, out numbers))
                {
                    continue;
                }
                counts.Add(numbers[numbers.Length - 1]);
            }
            return counts;
        }

        /// <summary>The axes of a step data file: name and the distance of each period.</summary>
        public static List<KeyValuePair<string, List<double>>> ReadSteps(string filePath)
        {
            var names = new List<string>();
            var columns = new List<List<double>>();
            foreach (var fields in Rows(filePath))
            {
                double[] numbers;
                if (!TryNumbers(fields, out numbers))
                {
                    if (columns.Count == 0)
                    {
                        names = fields.ToList();
                    }
                    continue;
                }
                for (int i = 0; i < numbers.Length; i++)
                {
                    while (columns.Count <= i)
                    {
                        columns.Add(new List<double>());
                    }
                    columns[i].Add(numbers[i]);
                }
            }
            var result = new List<KeyValuePair<string, List<double>>>();
            for (int i = 0; i < columns.Count; i++)
            {
                string name = i < names.Count ? names[i] : "Axis" + i;
                result.Add(new KeyValuePair<string, List<double>>(name, columns[i]));
            }
            return result;
        }

        private static IEnumerable<string[]> Rows(string filePath)
        {
            foreach (var raw in File.ReadLines(filePath))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("--"))
                {
                    continue;
                }
                yield return line.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        private static bool TryNumbers(string[] fields, out double[] numbers)
        {
            numbers = new double[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                if (!double.TryParse(fields[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
                {
                    return false;
                }
            }
            return fields.Length > 0;
        }
    }

    /// <summary>A named figure of the statistics.</summary>
    public class StatisticItem
    {
        public StatisticItem(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public override string ToString()
        {
            return Name + ": " + Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }
}
