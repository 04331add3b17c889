using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Diagnosis.ViewModel;
using Obledex.Phoenix.Framework;

namespace Diagnosis
{
    /// <summary>A point of the hodograph: the velocity of the first two axes in one period.</summary>
    public class HodographPoint
    {
        public HodographPoint(double vx, double vy)
        {
            X = vx;
            Y = vy;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Speed
        {
            // This is the magnitude of the velocity vector. For example, (3, 4) gives 5.
            get { return Math.Sqrt(X * X + Y * Y); }
        }
    }

    /// <summary>
    /// The hodograph of a step data file: each period's steps of the first two axes divided by the control period
    /// (#Mcc.T in s; per period where the runtime gives none) is one velocity point.
    /// </summary>
    public class HodographViewModel : BaseViewModel
    {
        private string stepFileName;
        private string stepFilePath;

        public ObservableCollection<HodographPoint> Points { get; } = new ObservableCollection<HodographPoint>();

        public string AxisX { get; private set; }

        public string AxisY { get; private set; }

        public double MaxSpeed { get; private set; }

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

        public void ParseStepData(string filePath)
        {
            StepFilePath = filePath;
            StepFileName = Path.GetFileName(filePath);
            // Points and MaxSpeed are reset before the file check, so a missing or empty file
            // leaves an empty plot. AxisX and AxisY keep their previous values on those early
            // returns.
            Points.Clear();
            MaxSpeed = 0;
            if (!File.Exists(filePath))
            {
                return;
            }
            List<KeyValuePair<string, List<double>>> axes = StepData.ReadSteps(filePath);
            if (axes.Count == 0)
            {
                return;
            }
            AxisX = axes[0].Key;
            AxisY = axes.Count > 1 ? axes[1].Key : null;
            // The period is read once per parse, and every step count is divided by it. For
            // example, 5 steps with #Mcc.T = 0.002 s give 2500 steps per second. When the runtime
            // gives no usable period, the divisor is 1 and the points stay in steps per period.
            double t = Period();
            List<double> xs = axes[0].Value;
            // With only one axis, every Y is 0, so Speed equals |X|. The first axis alone decides
            // the point count: surplus Y values are dropped, and missing ones count as 0.
            List<double> ys = axes.Count > 1 ? axes[1].Value : new List<double>();
            for (int i = 0; i < xs.Count; i++)
            {
                var point = new HodographPoint(xs[i] / t, i < ys.Count ? ys[i] / t : 0);
                Points.Add(point);
                MaxSpeed = Math.Max(MaxSpeed, point.Speed);
            }
            NotifyPropertyChanged(nameof(Points));
            NotifyPropertyChanged(nameof(MaxSpeed));
        }

        private static double Period()
        {
            object t;
            if (Phoenix.TryGetObject(CNC.Prefix_Sharp + "Mcc.T", out t) && t != null)
            {
                double period = Convert.ToDouble(t);
                if (period > 0)
                {
                    return period;
                }
            }
            return 1;
        }
    }
}
