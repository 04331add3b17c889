/*
 * Holds the position, size, depth, tool, face and machine settings for a round door lock hole. The
 * bound properties each store into a private backing field and then raise PropertyChanged with
 * their own name, even when the value is unchanged. The two machine ids and the settings code are
 * plain auto-properties that notify nobody when changed.
 */
namespace netHole
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using netToolLib;

    [Serializable]
    public class CDoorLockHoleParam : INotifyPropertyChanged
    {
        private bool unProcessed;
        private double distanceD1 = 15.0;
        private double distanceD2 = 30.0;
        private double diameter = 9.0;
        private string toolNo = "";
        /// <summary>
        /// Depth starts at -1, as in the hinge hole settings, and the face starts at Up; no setter
        /// applies a range check.
        /// </summary>
        private double depth = -1;
        private OperatePlaneFlags curFace = OperatePlaneFlags.Up;

        public CDoorLockHoleParam()
        {
            // A new instance gets a fresh 32-hex-digit identifier without hyphens; assigning
            // SettingGuIdCode later replaces it.
            this.SettingGuIdCode = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 配置使用唯一的识别码
        /// </summary>
        public string SettingGuIdCode { get; set; }
        public string MachineId { get; set; }

        /// <summary>
        /// MachineIdDown is a second machine id kept beside MachineId; nothing in this class
        /// chooses between the two.
        /// </summary>
        public string MachineIdDown { get; set; }
        /// <summary>
        /// D1距离
        /// </summary>
        public double DistanceD1
        {
            get { return this.distanceD1; }
            set
            {
                this.distanceD1 = value;
                this.RaisePropertyChanged("DistanceD1");
            }
        }
        /// <summary>
        /// D2距离
        /// </summary>
        public double DistanceD2
        {
            get { return this.distanceD2; }
            set
            {
                this.distanceD2 = value;
                this.RaisePropertyChanged("DistanceD2");
            }
        }
        /// <summary>
        /// 直径
        /// </summary>
        public double Diameter
        {
            get { return this.diameter; }
            set
            {
                this.diameter = value;
                this.RaisePropertyChanged("Diameter");
            }
        }
        
        /// <summary>
        /// 工具号
        /// </summary>
        public string ToolNo
        {
            get { return this.toolNo; }
            set
            {
                this.toolNo = value;
                this.RaisePropertyChanged("ToolNo");
            }
        }

        /// <summary>
        /// 是否加工。（有些孔位可能不需要到，所以可以通过此属性控制是否加工。）
        /// </summary>
        public bool UnProcessed
        {
            get { return this.unProcessed; }
            set
            {
                this.unProcessed = value;
                this.RaisePropertyChanged("UnProcessed");
            }
        }
        /// <summary>
        /// 门锁圆孔深度
        /// </summary>
        public double Depth
        {
            get { return depth; }
            set
            {
                depth = value;
                this.RaisePropertyChanged("Depth");
            }
        }
        /// <summary>
        /// 当前面板
        /// </summary>
        public OperatePlaneFlags CurFace
        {
            get { return curFace; }
            set
            {
                curFace = value;
                this.RaisePropertyChanged("CurFace");
            }
        }
        /// <summary>
        /// NonSerialized targets the delegate field behind the event, so subscribers are not
        /// serialized and a deserialized object has no handlers until views subscribe again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, like the hinge version, so callers can raise a change for any name; it does
        /// nothing when no handler is attached.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
