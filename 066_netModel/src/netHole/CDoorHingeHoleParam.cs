/*
 * Holds the position, size, depth, tool, face and machine settings for one door hinge hole, ready
 * for binding. Each bound property stores its value in a private backing field and then raises
 * PropertyChanged with its own name. A bound view therefore refreshes on every assignment, even
 * when the new value equals the old one. MachineId and SettingGuIdCode are plain auto-properties,
 * so changing them notifies nobody.
 */
namespace netHole
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using netToolLib;

    [Serializable]
    public class CDoorHingeHoleParam : INotifyPropertyChanged
    {
        private bool unProcessed;
        private double distanceD1 = 15.0;
        private double distanceD2 = 30.0;
        private double diameter = 9.0;
        private string toolNo = "";
        /// <summary>
        /// Depth starts at -1 while the other sizes start positive; no setter here checks ranges,
        /// so negative, zero or NaN values are stored as given.
        /// </summary>
        private double depth = -1;
        private OperatePlaneFlags curFace = OperatePlaneFlags.Right;

        public CDoorHingeHoleParam()
        {
            // A new instance gets a fresh identifier of 32 hex digits with no hyphens; assigning
            // SettingGuIdCode later replaces it without any notification.
            this.SettingGuIdCode = Guid.NewGuid().ToString("N");
        }

        public string MachineId { get; set; }
        /// <summary>
        /// 配置使用唯一的识别码
        /// </summary>
        public string SettingGuIdCode { get; set; }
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
        /// 铰链圆孔直径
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
        /// 铰链圆孔深度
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
        /// NonSerialized is applied to the compiler-generated delegate field behind the event, so
        /// serializing the settings does not try to write out subscribers; a deserialized object
        /// starts with no handlers until views subscribe again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so outside code can raise a change for any name; the null-conditional call makes
        /// it a no-op when nothing is subscribed. The setters pass literal strings that must match
        /// the property names, or bindings will not refresh.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
