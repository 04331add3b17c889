/*
 * Holds PLC and global monitor entries wrapped as `PlcInfo` and `GlobalInfo`, plus three filter
 * criteria that all start with `All` set. `LoadData` fills both collections from CNC paths once.
 * While attached to the shared timer, every tick calls `Update` on each wrapped entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Diagnosis.Model;
using Diagnosis.Util;

namespace Diagnosis.ViewModel {
  public class PlcDataViewModel : BaseViewModel {
    private ObservableCollection<GlobalInfo> globalDatas;
    public ObservableCollection<GlobalInfo> GlobalDatas {
      get { return globalDatas; }
    }

    private ObservableCollection<PlcInfo> plcDatas;
    public ObservableCollection<PlcInfo> PlcDatas {
      get { return plcDatas; }
    }

    public FilterAccessCriteria AccessCriteria { get; set; }
    public FilterAtomicCriteria AtomicCriteria { get; set; }
    public FilterNetworkCriteria NetworkCriteria { get; set; }

    /// <summary>
    /// This is set by the first `LoadData` and never cleared, so later calls add nothing.
    /// </summary>
    private bool isInitialized = false;
    public PlcDataViewModel() {
      plcDatas = new ObservableCollection<PlcInfo>();
      globalDatas = new ObservableCollection<GlobalInfo>();
      AccessCriteria = new FilterAccessCriteria {All = true};
      AtomicCriteria = new FilterAtomicCriteria{All = true};
      NetworkCriteria = new FilterNetworkCriteria{All = true};
    }

    public void LoadData() {
      if (!isInitialized) {
        // A null result leaves that collection empty, yet the model is still marked initialized.
        var plcInfosObj =
            (IEnumerable<object>)CNC.GetObject(CNC.Prefix_Sharp + "PLC.Monitor.PlcInfos");
        if (plcInfosObj != null) {
          foreach (var obj in plcInfosObj) {
            plcDatas.Add(new PlcInfo(obj));
          }
        }

        var globalInfosObj =
            (IEnumerable<object>)CNC.GetObject(CNC.Prefix_Sharp + "PLC.Monitor.GlobalInfos");
        if (globalInfosObj != null) {
          foreach (var obj in globalInfosObj) {
            globalDatas.Add(new GlobalInfo(obj));
          }
        }
        isInitialized = true;
      }
    }

    public void AttachTimer() {
      GeneralTimer.Instance.Tick += this.Update;
    }

    public void DetachTimer() {
      GeneralTimer.Instance.Tick -= this.Update;
    }

    /// <summary>
    /// Entries are refreshed in place; the collections themselves are not changed here.
    /// </summary>
    public void Update(object sender, EventArgs e) {
      foreach (var item in plcDatas) {
        item.Update();
      }

      foreach (var item in globalDatas) {
        item.Update();
      }
    }
  }
}
