/*
 * Models a laser output: it registers itself by name with a dynamic data manager and restores and
 * saves its parameters through a serialization context. Boolean and numeric properties are mapped
 * onto output port mappings. Write-only boolean properties act as commands, for example Load, Save
 * and LaserOff. The object also accumulates how long the laser has been on, in whole seconds, from
 * paired writes to AccumulateLaserOnTime.
 */
using System;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace PhoenixWood.UI.LaserSpindle
{
    public class LaserSpindle:ISerializableObject
    {
        public LaserSpindle(string name="LaserSpindle")
        {
            // Name is set first because both loading and registration use it. Property
            // initializers run before this body, so stored values loaded here override the 200
            // defaults.
            this.Name = name;
            Load = true;
            DataManager.DynManager.RegisteDynInstance(Name, this);
        }
        public bool AccumulateLaserOnTime
        {
            set
            {
                // Writing true records the start tick, and writing true again restarts it. Writing
                // false adds the elapsed whole seconds, truncated, so an interval of 90.7 s adds
                // 90.
                if(value)
                {
                    onTicks = DateTime.Now.Ticks;
                }
                else
                {
                    double totalSeconds = (new TimeSpan(DateTime.Now.Ticks - onTicks)).TotalSeconds;
                    LaserOnTime += (long)totalSeconds;
                }
            }
        }
        /// <summary>
        /// Total on-time in seconds, exposed to the dynamic data manager.
        /// </summary>
        [Dyn]
        public long LaserOnTime { get; set; }
        public string LaserOnTimeString
        {
            get
            {
                // For 3725 s, hour is 1, second holds the 2 minutes and third holds the 5 seconds,
                // giving "01:02:05". Hours above 99 print with more digits.
                if(LaserOnTime<=0)
                {
                    return "00:00:00";
                }
                long hour = LaserOnTime / 3600;
                long second = (LaserOnTime - 3600 * hour) / 60;
                long third = LaserOnTime - 3600 * hour - 60 * second;
                return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, second, third);
            }
        }
        /// <summary>
        /// Start tick of the current on-interval; it is read only when AccumulateLaserOnTime is set
        /// to false.
        /// </summary>
        private long onTicks;
        [Param("Control")]
        [Attr("Name", "${LS:LaserSpindle.JogLaserDelay.Name, 点射延时}")]
        [Attr("Desc", "${LS:LaserSpindle.JogLaserDelay.Desc, 点射延时。}")]
        [Attr("Check", "{LE=0, GE=300000000}")]
        [Attr("Unit", "ms")]
        [Attr("Tag", "Operator,Manufacturer")]
        public int JogLaserDelay { get; set; } = 200;

        [Param("Control")]
        [Attr("Name", "${LS:LaserSpindle.LaserOnBeforeDelay.Name, 开光前延时}")]
        [Attr("Desc", "${LS:LaserSpindle.LaserOnBeforeDelay.Desc, 开光前延时。}")]
        [Attr("Check", "{LE=0, GE=300000000}")]
        [Attr("Unit", "ms")]
        [Attr("Tag", "Operator,Manufacturer")]
        public int LaserOnBeforeDelay { get; set; } = 200;

        [Param("Control")]
        [Attr("Name", "${LS:LaserSpindle.LaserOnAfterDelay.Name, 开光后延时}")]
        [Attr("Desc", "${LS:LaserSpindle.LaserOnAfterDelay.Desc, 开光后延时。}")]
        [Attr("Check", "{LE=0, GE=300000000}")]
        [Attr("Unit", "ms")]
        [Attr("Tag", "Operator,Manufacturer")]
        public int LaserOnAfterDelay { get; set; } = 200;

        [Param("Control")]
        [Attr("Name", "${LS:LaserSpindle.LaserOffBeforeDelay.Name, 关光前延时}")]
        [Attr("Desc", "${LS:LaserSpindle.LaserOffBeforeDelay.Desc, 关光前延时。}")]
        [Attr("Check", "{LE=0, GE=300000000}")]
        [Attr("Unit", "ms")]
        [Attr("Tag", "Operator,Manufacturer")]
        public int LaserOffBeforeDelay { get; set; } = 200;

        [Param("Control")]
        [Attr("Name", "${LS:LaserSpindle.LaserMaxTime.Name, 激光器最大使用时间}")]
        [Attr("Desc", "${LS:LaserSpindle.LaserMaxTime.Desc, 激光器最大使用时间，已使用时间到达该值则报警。}")]
        [Attr("Check", "{LE=1, GE=300000000}")]
        [Attr("Unit", "h")]
        [Attr("Tag", "Operator,Manufacturer")]
        public int LaserMaxTime { get; set; } = 200;

        #region IO口映射
        /// <summary>
        /// Each mapping starts at an off or zero value, and the private setters keep the instances
        /// fixed for the object's lifetime.
        /// </summary>
        public OutPortMapping<bool> LaserOn_PortMapping { get; private set; } = new OutPortMapping<bool>(false);
        public OutPortMapping<double> DutyCycle_PortMapping { get; private set; } = new OutPortMapping<double>(0);
        public OutPortMapping<bool> PWMEnable_PortMapping { get; private set; } = new OutPortMapping<bool>(false);
        public OutPortMapping<double> Frequency_PortMapping { get; private set; } = new OutPortMapping<double>(0);
        #endregion

        #region 对象接口
        /// <summary>
        /// 模型插件对象名称
        /// </summary>
        public virtual string Name
        {
            get; private set;
        }
        /// <summary>
        /// 加载
        /// </summary>
        public virtual bool Load
        {
            set
            {
                // A false write does nothing, so only a true write reloads the stored values.
                if(!value) return;

                SerializationContext context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public virtual bool Save
        {
            set
            {
                // As with Load, only a true write serializes and stores the current values.
                if(!value) return;

                SerializationContext context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }
        #endregion

        #region Operate属性
        [Attr("Desc", "${LS:LaserSpindle.LaserOn.Desc, 激光}")]
        [Attr("Port", "Out")]
        public bool LaserOn
        {
            get { return LaserOn_PortMapping.GetValue(); }
            set { LaserOn_PortMapping.SetValue(value); }
        }
        public bool LaserOff
        {
            get { return !LaserOn; }
            // Setting true turns PWM off, clears the jog flag and then drops the laser output, in
            // that order. Setting false does nothing.
            set { if(value) { PWMEnable = false; JogLaserOn = false; LaserOn = false; } }
        }
        public bool LaserOffSwift
        {
            get { return !LaserOn; }
            set
            {
                // Unlike LaserOff, this writes only the ports that are currently on and leaves
                // JogLaserOn unchanged.
                if(!value) return;

                if(PWMEnable) PWMEnable = false;
                if(LaserOn) LaserOn = false;
            }
        }
        bool jogLaserOn = false;
        public bool JogLaserOn
        {
            get => jogLaserOn;
            set
            {
                // Only the flag is stored; no port is written here.
                if(value == jogLaserOn) return;

                jogLaserOn = value;
            }
        }
        [Attr("Port", "Out")]
        [Attr("Desc", "${LS:LaserSpindle.DutyCycle.Desc, 激光器占空比}")]
        public double DutyCycle
        { get { return DutyCycle_PortMapping.GetValue() / 655.35 ; }
          // Maps 0–100 onto 0–65535 using a factor of 655.35, so 50 gives 32767.5 and 120 is
          // clamped to 65535. Only the upper bound is clamped, and the getter divides by the same
          // factor.
          set { DutyCycle_PortMapping.SetValue(value * 655.35 > 65535 ? 65535 : value * 655.35); }
        }
        [Attr("Port", "Out")]
        [Attr("Desc", "${LS:LaserSpindle.PWMEnable.Desc, PWM使能}")]
        public bool PWMEnable
        {
            get { return PWMEnable_PortMapping.GetValue(); }
            set {
                // Every write is logged with the full call stack, including writes made by
                // LaserOff and LaserOffSwift.
                Log.Inner($"PWMEnable = {value}", "stack = " + Environment.StackTrace);
                PWMEnable_PortMapping.SetValue(value); }
        }
        [Attr("Port", "Out")]
        [Attr("Desc", "${LS:LaserSpindle.Frequency.Desc, 激光器频率}")]
        public double Frequency
        {
            get => Frequency_PortMapping.GetValue();
            set
            {
                // Values above 65535 are clamped, and no unit conversion is applied.
                double actualFrequency = value > 65535 ? 65535 : value;
                Frequency_PortMapping.SetValue(actualFrequency); 
            }
        }
        #endregion
    }
}
