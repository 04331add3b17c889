/*
 * Sends the emergency-stop deceleration time to the controller's HoldTime app as the hold time of
 * each axis on that controller. Initialization finds the app; if it exists, the current time is
 * pushed at once and again on every MCC EstopTimeChanged event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.MotionControl;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Core;

namespace ControllerApp
{
    /// <summary>
    /// 刹车刹死时间的朗达配置类
    /// </summary>
    public class HoldTimeConfig
    {
        const string HOLDTIME_NAME = "HoldTime";
        private HoldTime holdTime;

        //关联判断是否是主
        private int ctrlIndex;

        private static HoldTimeConfig instance;

        public bool Enable { get; private set; }

        /// <summary>
        /// 当前控制器的唯一实例
        /// </summary>
        public static HoldTimeConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new HoldTimeConfig();
                }
                return instance;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ctrl"></param>
        public void Initialization(Controller ctrl)
        {
            // State from any earlier call is reset, so a controller without the app leaves Enable
            // false and subscribes to nothing.
            this.holdTime = null;
            this.ctrlIndex = ctrl.CtrlNo;
            this.Enable = false;

            object app = ctrl.GetApp(HOLDTIME_NAME);
            if (app != null)
            {
                this.Enable = true;

                this.holdTime = (HoldTime)app;
                // Pushes the current value at once, without waiting for the first change event.
                this.OnEstopTimeChanged(null, null);

                MCC.Instance.EstopTimeChanged += OnEstopTimeChanged;
            }
        }

        /// <summary>
        /// 响应紧停减速时间变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnEstopTimeChanged(object sender, EventArgs e)
        {
            // Without the app there is nothing to configure.
            if (!this.Enable)
                return;

            try
            {
                List<HoldTime.HoldConfig> configs = new List<HoldTime.HoldConfig>();
                for (int i = 0; i < Axes.Instance.Length; i++)
                {
                    // Only axes whose ControlIndex matches the controller's CtrlNo are included.
                    if (Axes.Instance[i].ControlIndex == this.ctrlIndex)
                    {
                        HoldTime.HoldConfig config = default(HoldTime.HoldConfig);
                        config.Index = (byte)Axes.Instance[i].TargetIndex;
                        // Every selected axis gets the same value, the current MCC EstopTime.
                        config.HoldTimeValue = MCC.Instance.EstopTime;
                        configs.Add(config);
                    }
                }
                // Set is called only when the controller owns at least one axis.
                if (configs.Count > 0)
                {
                    holdTime.Set(configs.ToArray());
                }
            }
            catch (Exception ex)
            {
                Log.Inner(ex.Message, ex.StackTrace);
                Log.Warning(string.Format(Localizer.LS("APP.EstopTimeChanged", "紧停减速参数设置失败！")));
            }
        }
    }
}
