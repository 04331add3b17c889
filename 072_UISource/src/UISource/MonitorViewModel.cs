using System.Collections.Generic;
using ControllerApp;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Core;
using PhoenixWood.Project;

namespace UISource
{
    /// <summary>
    /// The monitor page: slots 0 and 1 of every active axis collect the feedback and command
    /// pulses, slots 2 and 3 the two options the user picks; CollectStart/CollectStop start and
    /// stop the monitor.
    /// </summary>
    public class MonitorViewModel : NotifyPropertyChangedIMPL
    {
        private readonly MonitorEx monitorEx = MonitorEx.Instance;
        private int currentOption2 = (int)MonitorOption.PERR;
        private int currentOption3 = (int)MonitorOption.TRQ;

        public MonitorViewModel()
        {
            SelectOptions = new List<SelectOption>
            {
                new SelectOption((int)MonitorOption.Position, Localizer.LS("Monitor.Position", "位置")),
                new SelectOption((int)MonitorOption.Velocity, Localizer.LS("Monitor.Velocity", "速度")),
                new SelectOption((int)MonitorOption.FEED, Localizer.LS("Monitor.FEED", "反馈脉冲")),
                new SelectOption((int)MonitorOption.SEND, Localizer.LS("Monitor.SEND", "命令脉冲")),
                new SelectOption((int)MonitorOption.PERR, Localizer.LS("Monitor.PERR", "位置误差")),
                new SelectOption((int)MonitorOption.TRQ, Localizer.LS("Monitor.TRQ", "负载率")),
            };
            monitorEx.Stopped += code => NotifyChanged(nameof(IsCollectActive));
        }

        public List<SelectOption> SelectOptions { get; private set; }

        public int CurrentOption2
        {
            get { return currentOption2; }
            set
            {
                currentOption2 = value;
                NotifyChanged(nameof(CurrentOption2));
            }
        }

        public int CurrentOption3
        {
            get { return currentOption3; }
            set
            {
                currentOption3 = value;
                NotifyChanged(nameof(CurrentOption3));
            }
        }

        public bool IsCollectActive
        {
            get { return monitorEx.IsBusy; }
        }

        /// <summary>Sets slot 2 of every active axis to CurrentOption2.</summary>
        public bool SwitchOptionValue2
        {
            set
            {
                if (value)
                    SetSlot(MonitorSlot.Slot2, CurrentOption2);
            }
        }

        /// <summary>Sets slot 3 of every active axis to CurrentOption3.</summary>
        public bool SwitchOptionValue3
        {
            set
            {
                if (value)
                    SetSlot(MonitorSlot.Slot3, CurrentOption3);
            }
        }

        public bool CollectStart
        {
            set
            {
                if (!value)
                    return;
                SetSlot(MonitorSlot.Slot0, (int)MonitorOption.FEED);
                SetSlot(MonitorSlot.Slot1, (int)MonitorOption.SEND);
                SetSlot(MonitorSlot.Slot2, CurrentOption2);
                SetSlot(MonitorSlot.Slot3, CurrentOption3);
                ErrorCode code = monitorEx.Initialization(Obledex.Phoenix.Framework.Phoenix.G.DeviceManager);
                if (code == ErrorCode.None)
                    code = monitorEx.Start();
                if (code != ErrorCode.None)
                    Log.Warning(string.Format(Localizer.LS("Monitor.StartError", "数据采集开启失败: {0}"), code));
                NotifyChanged(nameof(IsCollectActive));
            }
        }

        public bool CollectStop
        {
            set
            {
                if (!value)
                    return;
                monitorEx.Stop();
                NotifyChanged(nameof(IsCollectActive));
            }
        }

        private void SetSlot(MonitorSlot slot, int option)
        {
            for (int i = 0; i < AxisValueMap.MapIndex.Length; i++)
            {
                var axis = Axes.Instance[AxisValueMap.MapIndex[i]];
                if (axis == null || !axis.Activated)
                    continue;
                var code = monitorEx.SetOption(axis, slot, (MonitorOption)option);
                if (code != ErrorCode.None)
                    Log.Warning(string.Format(Localizer.LS("Monitor.SetOptionError", "{0}采集项设置失败: {1}"), axis.Name, code));
            }
        }
    }
}
