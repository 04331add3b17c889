using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ToolLifeManagement
{
    /// <summary>
    /// 刀具管理方式
    /// </summary>
    public enum ManageType
    {
        /// <summary>未管理</summary>
        None = 0,
        /// <summary>计次</summary>
        Count,
        /// <summary>计时</summary>
        Timing,
        /// <summary>计距离</summary>
        Distance,
    }

    /// <summary>
    /// 统计开关：只看端口，或刀号与端口同时满足
    /// </summary>
    public enum StatisticSwitchType
    {
        OnlyPort,
        ToolNumAndOnlyPort,
    }

    /// <summary>
    /// One row of the tool-life table: the tool, the port and G paths its use is counted by, and its life values.
    /// Saved with the view model in ToolLiftParams_Ch{n}.xml.
    /// </summary>
    [Serializable]
    public class ToolModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 通道
        /// </summary>
        [XmlElement]
        public int ChIndex { get; set; }

        [XmlIgnore]
        private int toolID = -1;
        [XmlElement]
        public int ToolID
        {
            get { return toolID; }
            set
            {
                toolID = value;
                ToolModelPropertyChanged("ToolID");
            }
        }

        /// <summary>
        /// -1 means unset: the shown number is the tool number (group mode sets the number inside the group).
        /// </summary>
        [XmlIgnore]
        private int toolIDShow = -1;
        [XmlElement]
        public int ToolIDShow
        {
            get { return toolIDShow == -1 ? toolID : toolIDShow; }
            set
            {
                toolIDShow = value;
                ToolModelPropertyChanged("ToolIDShow");
            }
        }

        /// <summary>
        /// 刀库组（从1开始，0为未分组）
        /// </summary>
        [XmlElement]
        public int ToolGroup { get; set; }

        /// <summary>
        /// 当前刀号G变量路径
        /// </summary>
        [XmlElement]
        public string ToolIndexGpath { get; set; } = string.Empty;

        /// <summary>
        /// 刀库组当前激活刀号G变量路径
        /// </summary>
        [XmlElement]
        public string CurrentGroupActived { get; set; } = string.Empty;

        /// <summary>
        /// 统计关联端口
        /// </summary>
        [XmlElement]
        public string ToolPort { get; set; } = string.Empty;

        [XmlElement]
        public StatisticSwitchType StatisticSwitch { get; set; }

        [XmlIgnore]
        private ManageType toolManageType = ManageType.None;
        [XmlElement]
        public ManageType ToolManageType
        {
            get { return toolManageType; }
            set
            {
                toolManageType = value;
                ToolModelPropertyChanged("ToolManageType");
            }
        }

        [XmlIgnore]
        private string toolType = string.Empty;
        [XmlElement]
        public string ToolType
        {
            get { return toolType; }
            set
            {
                toolType = value;
                ToolModelPropertyChanged("ToolType");
            }
        }

        /// <summary>
        /// -1 means unset and falls back to ToolID, so each tool is its own family until one is given.
        /// </summary>
        [XmlIgnore]
        private int tIdentifying = -1;
        [XmlElement]
        public int TIdentifying
        {
            get { return tIdentifying == -1 ? toolID : tIdentifying; }
            set
            {
                tIdentifying = value;
                ToolModelPropertyChanged("TIdentifying");
            }
        }

        /// <summary>
        /// 已使用量（次数、时间或距离，按管理方式）
        /// </summary>
        [XmlIgnore]
        private double statisticalMethods;
        [XmlElement]
        public double StatisticalMethods
        {
            get { return statisticalMethods; }
            set
            {
                statisticalMethods = value;
                ToolModelPropertyChanged("StatisticalMethods");
            }
        }

        [XmlIgnore]
        private double warningLife;
        [XmlElement]
        public double WarningLife
        {
            get { return warningLife; }
            set
            {
                warningLife = value;
                ToolModelPropertyChanged("WarningLife");
            }
        }

        [XmlIgnore]
        private double maxLife;
        [XmlElement]
        public double MaxLife
        {
            get { return maxLife; }
            set
            {
                maxLife = value;
                ToolModelPropertyChanged("MaxLife");
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void ToolModelPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
