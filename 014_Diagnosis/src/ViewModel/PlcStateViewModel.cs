/*
 * Exposes PLC timer scan-performance data. A toggle and three overflow thresholds read and write
 * `#PLC.Monitor` paths through `AccessorExtensions`. Three rolling collections hold samples for
 * the critical, normal and idle timers. On every second tick of the shared timer, `Update` posts
 * an action to the given dispatcher. While the toggle is on, that action appends one sample per
 * timer type and keeps the latest 20, so the collections change only on the dispatcher's thread.
 */
using System;
using System.Collections.ObjectModel;
using Diagnosis.Model;
using Diagnosis.Util;
using System.Windows.Threading;
using System.Windows.Input;

namespace Diagnosis.ViewModel {
  public  class PlcStateViewModel : BaseViewModel {
    /// <summary>
    /// If this wraps to negative values, `% 2` gives 0 or -1, so posting on every other tick
    /// continues.
    /// </summary>
    private int timerCounter = 0;
    private Dispatcher dispatcher;
    private readonly Action dispatcherInvokeAction;

    public ObservableCollection<PlcTimerScanPerf> CriticalScanPerf { get; } =
        new ObservableCollection<PlcTimerScanPerf>();
    public ObservableCollection<PlcTimerScanPerf> NormalScanPerf { get; } =
        new ObservableCollection<PlcTimerScanPerf>();
    public ObservableCollection<PlcTimerScanPerf> IdleScanPerf { get; } =
        new ObservableCollection<PlcTimerScanPerf>();

    private bool enableTimerScanPerf;
    public bool EnableTimerScanPerf {
      get { return enableTimerScanPerf; }
      set {
        // The getter returns this local copy, while the setter also pushes the value to the PLC
        // path.
        enableTimerScanPerf = value;
        NotifyPropertyChanged("EnableTimerScanPerf");
        AccessorExtensions.SetPathValue("#PLC.Monitor.EnableTimerScanPerf", enableTimerScanPerf);
      }
    }

    /// <summary>
    /// The getter reads the path on every access, and the setter keeps no local copy. A value of 0
    /// or -5 is stored as 1.
    /// </summary>
    public double CriticalScanPerfOverflowTime {
      get {
        return Convert.ToDouble(AccessorExtensions.GetPathValue("#PLC.Monitor.CriticalScanPerfOverflowTime"));
      }
      set {
        // 防止型号数据未更新的情况导致的NaN
        if (value <= 0) {
          value = 1;
        }
        NotifyPropertyChanged("CriticalScanPerfOverflowTime");
        AccessorExtensions.SetPathValue("#PLC.Monitor.CriticalScanPerfOverflowTime", value);
      }
    }

    public double NormalScanPerfOverflowTime {
      get {
        return Convert.ToDouble(AccessorExtensions.GetPathValue("#PLC.Monitor.NormalScanPerfOverflowTime"));
      }
      set {
        // 防止型号数据未更新的情况导致的NaN
        if (value <= 0) {
          value = 1;
        }
        NotifyPropertyChanged("NormalScanPerfOverflowTime");
        AccessorExtensions.SetPathValue("#PLC.Monitor.NormalScanPerfOverflowTime", value);
      }
    }

    public double IdleScanPerfOverflowTime {
      get {
        return Convert.ToDouble(AccessorExtensions.GetPathValue("#PLC.Monitor.IdleScanPerfOverflowTime"));
      }
      set {
        // 防止型号数据未更新的情况导致的NaN
        if (value <= 0) {
          value = 1;
        }
        NotifyPropertyChanged("IdleScanPerfOverflowTime");
        AccessorExtensions.SetPathValue("#PLC.Monitor.IdleScanPerfOverflowTime", value);
      }
    }

    public PlcStateViewModel(Dispatcher dispatcher) {
      this.dispatcher = dispatcher;
      // Built once and reused by every `BeginInvoke`. It checks the toggle at run time, so
      // disabling it stops new samples without detaching the timer.
      dispatcherInvokeAction = new Action(() => {
        if (EnableTimerScanPerf) {
          // After each add, the trimming below removes from index 0, dropping the oldest sample
          // once a collection passes 20.
          CriticalScanPerf.Add(new PlcTimerScanPerf(TimerType.Critical));
          NormalScanPerf.Add(new PlcTimerScanPerf(TimerType.Normal));
          IdleScanPerf.Add(new PlcTimerScanPerf(TimerType.Idle));
          while (CriticalScanPerf.Count > 20) CriticalScanPerf.RemoveAt(0);
          while (NormalScanPerf.Count > 20) NormalScanPerf.RemoveAt(0);
          while (IdleScanPerf.Count > 20) IdleScanPerf.RemoveAt(0);
        }
      });

      // `"ResetTimerScanPerfCommand".Replace("Command", "")` gives "ResetTimerScanPerf", so the
      // command writes true to `#PLC.Monitor.ResetTimerScanPerf`. The command parameter is
      // ignored.
      ResetTimerScanPerfCommand =
      new RelayCommand(o => { AccessorExtensions.SetPathValue("#PLC.Monitor." + "ResetTimerScanPerfCommand".Replace("Command", ""), true); });
    }

    public ICommand ResetTimerScanPerfCommand { get; }

    public void AttachTimer() {
      GeneralTimer.Instance.Tick += this.Update;
    }

    public void DetachTimer() {
      GeneralTimer.Instance.Tick -= this.Update;
    }

    public void Update(object sender, EventArgs e) {
      timerCounter++;
      // Ticks 2, 4 and 6 post the action, while ticks 1, 3 and 5 do not. `BeginInvoke` queues the
      // action without waiting, so the timer thread is not blocked.
      if (timerCounter % 2 == 0) {
        dispatcher.BeginInvoke(dispatcherInvokeAction);
      }
    }
  }
}
