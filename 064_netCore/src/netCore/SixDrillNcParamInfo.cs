/*
 * Holds one parameter record as plain string properties. EffectiveWayStrForShow turns the
 * EffectiveMoment code into localized display text. Its setter accepts only the codes "1" and "2"
 * and stores an empty string for anything else.
 */
using netModel;
using Obledex.Phoenix.Localization;

namespace netCore
{
    /// <summary>
    /// 六面钻参数信息类
    /// </summary>
    public class SixDrillNcParamInfo
    {
        /// <summary>
        /// ID标识
        /// </summary>
        public string ID
        {
            get;
            set;
        }
        /// <summary>
        /// 设置方式，作为参数更新时的条件字段
        /// </summary>
        public string SettingMode
        {
            get;
            set;
        }

        /// <summary>
        /// 生效方式
        /// </summary>
        public string EffectiveMoment
        {
            get;
            set;
        }

        /// <summary>
        /// 生效方式的描述
        /// </summary>
        public string EffectiveWayStrForShow
        {
            get
            {
                // Only "1" and "2" have their own texts; any other value, including null or empty,
                // shows the save-to-take-effect text.
                switch (this.EffectiveMoment)
                {
                    case "1": 
                        return Localizer.LS("netCore.ClearPanelsAndImportAgain", "清空板材，重新导入");
                      
                    case "2":
                        return Localizer.LS("netCore.RestartSoftware", "软件重启");
                    default:
                        return Localizer.LS("netCore.TakeEffectAfterSaving","保存后生效");    
                }
            }
            set
            {
                // The setter compares against the codes, not the display texts, so assigning a
                // text read back from the getter resets EffectiveMoment to "".
                if (value == "1"
                    || value == "2")
                {
                    this.EffectiveMoment = value;
                }
                else
                {
                    this.EffectiveMoment = "";
                }
            }
        }
    }
}
