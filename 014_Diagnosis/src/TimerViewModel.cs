using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using Diagnosis.ViewModel;
using Obledex.Phoenix.Framework;

namespace Diagnosis
{
    /// <summary>
    /// The timer overflow monitor: switches the timer's diagnosis on and off and shows its tick figures and the
    /// ticks that came later than its overflow time (OverflowContent, saved by the view as Timer_*.dm).
    /// </summary>
    public class TimerViewModel : BaseViewModel
    {
        private readonly AbstractDiagnosticsTimer timer;
        private string overflowContent = string.Empty;

        public TimerViewModel(AbstractDiagnosticsTimer timer)
        {
            this.timer = timer;
            UpdateTimerInfo();
        }

        public ObservableCollection<StatisticItem> TimerInfos { get; } = new ObservableCollection<StatisticItem>();

        public bool IsDiagnostic
        {
            get { return timer.IsDiagnostic; }
            set
            {
                if (value && !timer.IsDiagnostic)
                {
                    timer.ResetDiagnostics();
                }
                timer.IsDiagnostic = value;
                NotifyPropertyChanged(nameof(IsDiagnostic));
            }
        }

        /// <summary>The longest distance between two ticks that is not an overflow, in ms.</summary>
        public double OverflowTime
        {
            get { return timer.OverflowTime; }
            set
            {
                timer.OverflowTime = value;
                NotifyPropertyChanged(nameof(OverflowTime));
            }
        }

        /// <summary>One line per overflow: its time and the distance from the tick before.</summary>
        public string OverflowContent
        {
            get { return overflowContent; }
        }

        public void UpdateTimerInfo()
        {
            TimerInfos.Clear();
            TimerInfos.Add(new StatisticItem("Name", timer.Name));
            TimerInfos.Add(new StatisticItem("Period", timer.Period));
            TimerInfos.Add(new StatisticItem("Ticks", timer.TickCount));
            TimerInfos.Add(new StatisticItem("LastInterval", System.Math.Round(timer.LastInterval, 3)));
            TimerInfos.Add(new StatisticItem("MaxInterval", System.Math.Round(timer.MaxInterval, 3)));
            TimerInfos.Add(new StatisticItem("AverageInterval", System.Math.Round(timer.AverageInterval, 3)));
            TimerInfos.Add(new StatisticItem("Overflows", timer.OverflowCount));

            var sb = new StringBuilder();
            foreach (var record in timer.GetOverflowRecords())
            {
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}  > {1} ms", record, timer.OverflowTime));
            }
            string content = sb.ToString();
            if (content != overflowContent)
            {
                overflowContent = content;
                NotifyPropertyChanged(nameof(OverflowContent));
            }
        }
    }
}
