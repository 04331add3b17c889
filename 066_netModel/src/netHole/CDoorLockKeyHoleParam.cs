/*
 * Holds the settings for a door lock keyhole made of a big circle and a small circle whose centers
 * lie LengthBetweenCenter apart. It also holds the placement direction, depth, face, tool number
 * and two machine ids. As in the lock slot settings, the values sit in public fields, and the
 * matching properties add PropertyChanged with their own name. A direct field write therefore
 * changes the value without notifying. The machine ids and the settings code are auto-properties
 * without notification.
 */
namespace netHole
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using netToolLib;

    [Serializable]
    public class CDoorLockKeyHoleParam : INotifyPropertyChanged
    {
        /// <summary>
        /// With the defaults the big circle has diameter 15 and the small circle 9, with centers 30
        /// apart, so the gap between the two rims is 30 - 7.5 - 4.5 = 18.
        /// </summary>
        public double distanceD1 = 15.0;
        public double distanceD2 = 30.0;

        /// <summary>
        /// 大圆直径
        /// </summary>
        public double diameterBig = 15.0;
        /// <summary>
        /// 小圆直径
        /// </summary>
        public double diameterSmall = 9.0;
        /// <summary>
        /// 小圆、大圆之间的距离
        /// </summary>
        public double lengthBetweenCenter = 30;
        
        public string toolNo = "";

        /// <summary>
        /// The face starts at Up; placementDirection is an int and accepts any value, not only 0 or
        /// 1.
        /// </summary>
        private OperatePlaneFlags curFace = OperatePlaneFlags.Up;
        /// <summary>
        /// 放置方向，一般0表示上下，1表示左右
        /// </summary>
        public int placementDirection = 0;

        /// <summary>
        /// unProcessed starts false and depth starts at 0, not at -1 as in the hinge and lock hole
        /// settings.
        /// </summary>
        private bool unProcessed;
        private double depth;

        public CDoorLockKeyHoleParam()
        {
            // A new instance gets a fresh 32-hex-digit identifier without hyphens; setting
            // SettingGuIdCode afterwards replaces it silently.
            this.SettingGuIdCode = Guid.NewGuid().ToString("N");
        }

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
        /// 大圆直径
        /// </summary>
        public double DiameterBig
        {
            get { return this.diameterBig; }
            set
            {
                // Nothing keeps DiameterBig larger than DiameterSmall, or LengthBetweenCenter
                // larger than the sum of their radii; each setter stores its value as given and
                // then notifies.
                this.diameterBig = value;
                this.RaisePropertyChanged("DiameterBig");
            }
        }
        /// <summary>
        /// 小圆直径
        /// </summary>
        public double DiameterSmall
        {
            get { return this.diameterSmall; }
            set
            {
                this.diameterSmall = value;
                this.RaisePropertyChanged("DiameterSmall");
            }
        }
        /// <summary>
        /// 钥匙孔小圆、大圆之间的距离
        /// </summary>
        public double LengthBetweenCenter
        {
            get { return lengthBetweenCenter; }
            set
            {
                lengthBetweenCenter = value;
                this.RaisePropertyChanged("LengthBetweenCenter");
            }
        }
        /// <summary>
        /// 放置方向，一般0表示上下，1表示左右
        /// </summary>
        public int PlacementDirection
        {
            get { return this.placementDirection; }
            set
            {
                this.placementDirection = value;
                this.RaisePropertyChanged("PlacementDirection");
            }
        }
        /// <summary>
        /// 钻大圆
        /// </summary>
        public string MachineId { get; set; }
        /// <summary>
        /// 铣小圆
        /// </summary>
        public string MillingMachineId { get; set; }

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
        /// 门锁钥匙孔深度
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
        /// 当前操作的面板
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
        /// NonSerialized targets the delegate field behind the event, so serialization skips
        /// subscribers and a deserialized object starts with no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Protected, so only this class or a subclass can raise the event; the null-conditional
        /// call makes it a no-op when nothing listens.
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
