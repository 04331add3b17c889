using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Diagnosis.ViewModel;
using Obledex.Phoenix.UI.Controls;

namespace Diagnosis
{
    /// <summary>
    /// The FIFO ("data hungry") analysis: a capture's FIFO counts and a step data file are parsed into graphs
    /// (DataEntities) and statistics: how often and how long the NC command FIFO ran dry, and each axis's
    /// largest and average step.
    /// </summary>
    public class DataHungryViewModel : BaseViewModel
    {
        private string fiFoFileName;
        private string fiFoFilePath;
        private string stepFileName;
        private string stepFilePath;

        public ObservableCollection<DataEntity> DataEntities { get; } = new ObservableCollection<DataEntity>();

        /// <summary>The figures of the last parsed files (the statistics window shows them).</summary>
        public ObservableCollection<StatisticItem> DataStatistics { get; } = new ObservableCollection<StatisticItem>();

        public string DiagnosisDirPath
        {
            get { return XDiagnosis.DiagnosisDirPath; }
        }

        public string FiFoFileName
        {
            get { return fiFoFileName; }
            set
            {
                fiFoFileName = value;
                NotifyPropertyChanged(nameof(FiFoFileName));
            }
        }

        public string FiFoFilePath
        {
            get { return fiFoFilePath; }
            private set
            {
                fiFoFilePath = value;
                NotifyPropertyChanged(nameof(FiFoFilePath));
            }
        }

        public string StepFileName
        {
            get { return stepFileName; }
            set
            {
                stepFileName = value;
                NotifyPropertyChanged(nameof(StepFileName));
            }
        }

        public string StepFilePath
        {
            get { return stepFilePath; }
            private set
            {
                stepFilePath = value;
                NotifyPropertyChanged(nameof(StepFilePath));
            }
        }

        /// <summary>A new capture starts: the FIFO graph and figures of the last one go.</summary>
        public void FiFoReset()
        {
            // This also removes every statistic whose name starts with "FIFO.".
            Remove("FIFO");
            FiFoFileName = null;
            FiFoFilePath = null;
        }

        public void ParseFifoData(string filePath)
        {
            FiFoFilePath = filePath;
            FiFoFileName = Path.GetFileName(filePath);
            // Old results go before the existence check, so a missing file leaves no stale graph.
            // Path and name still show the chosen file.
            Remove("FIFO");
            if (!File.Exists(filePath))
            {
                return;
            }
            List<double> counts = StepData.ReadFifo(filePath);
            // Inserted at 0, so FIFO stays the first graph whatever step axes follow.
            DataEntities.Insert(0, new DataEntity("FIFO", counts));

            // A count of zero or less is a sample where the FIFO ran dry. Example: 3, 0, 0, 5, 0
            // gives Hungry 3, LongestHungry 2 and HungryRatio 0.6.
            int hungry = counts.Count(c => c <= 0);
            int longest = 0;
            int run = 0;
            foreach (double c in counts)
            {
                run = c <= 0 ? run + 1 : 0;
                longest = System.Math.Max(longest, run);
            }
            Add("FIFO", "Samples", counts.Count);
            // Min, Max and Average throw on an empty list, so they are left out for an empty
            // capture.
            if (counts.Count > 0)
            {
                Add("FIFO", "Min", counts.Min());
                Add("FIFO", "Max", counts.Max());
                Add("FIFO", "Average", System.Math.Round(counts.Average(), 3));
            }
            Add("FIFO", "Hungry", hungry);
            // An empty capture gives 0 instead of dividing by zero.
            Add("FIFO", "HungryRatio", counts.Count == 0 ? 0 : System.Math.Round((double)hungry / counts.Count, 4));
            Add("FIFO", "LongestHungry", longest);
        }

        public void ParseStepData(string filePath)
        {
            StepFilePath = filePath;
            StepFileName = Path.GetFileName(filePath);
            // Only step results are cleared. The FIFO graph and its "FIFO." figures stay, so the
            // two files can be loaded in either order.
            foreach (var old in DataEntities.Where(d => d.Name != "FIFO").ToList())
            {
                DataEntities.Remove(old);
            }
            foreach (var old in DataStatistics.Where(s => !s.Name.StartsWith("FIFO.")).ToList())
            {
                DataStatistics.Remove(old);
            }
            if (!File.Exists(filePath))
            {
                return;
            }
            foreach (var axis in StepData.ReadSteps(filePath))
            {
                DataEntities.Add(new DataEntity(axis.Key, axis.Value));
                Add(axis.Key, "Samples", axis.Value.Count);
                if (axis.Value.Count > 0)
                {
                    // Steps are taken by magnitude, so a negative step counts like a positive one;
                    // Still counts the samples with no movement.
                    Add(axis.Key, "MaxStep", axis.Value.Max(v => System.Math.Abs(v)));
                    Add(axis.Key, "AverageStep", System.Math.Round(axis.Value.Average(v => System.Math.Abs(v)), 6));
                    Add(axis.Key, "Still", axis.Value.Count(v => v == 0));
                }
            }
        }

        private void Remove(string name)
        {
            foreach (var old in DataEntities.Where(d => d.Name == name).ToList())
            {
                DataEntities.Remove(old);
            }
            // The "." keeps a removal of FIFO from also removing a series named FIFO2.
            foreach (var old in DataStatistics.Where(s => s.Name.StartsWith(name + ".")).ToList())
            {
                DataStatistics.Remove(old);
            }
        }

        private void Add(string series, string name, object value)
        {
            DataStatistics.Add(new StatisticItem(series + "." + name, value));
        }
    }
}
