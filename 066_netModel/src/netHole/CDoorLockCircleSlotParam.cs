/*
 * Holds the settings for a single-head lock slot, plus an inner slot with its own sizes, tool
 * number and machine id, chosen by SlotType. Unlike the hinge and lock hole settings, most values
 * live in public fields that share their names with the bound properties. Writing a field directly
 * changes the value without raising PropertyChanged, while writing the property raises it with the
 * property's name. SlotType, MachineId, InnerSlotMachineId and SettingGuIdCode are plain
 * auto-properties, so changing them notifies nobody.
 */
namespace netHole
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using netToolLib;

    /// <summary>
    /// 单头锁槽孔
    /// </summary>
    [Serializable]
    public class CDoorLockCircleSlotParam : INotifyPropertyChanged
    {
        /// <summary>
        /// These fields are public and back DistanceD1 and DistanceD2; code that sets them directly
        /// skips the change notification those properties send.
        /// </summary>
        public double distanceD1 = 15.0;
        public double distanceD2 = 30.0;
        /// <summary>
        /// 长
        /// </summary>
        public double length = 9.0;
        /// <summary>
        /// 宽
        /// </summary>
        public double width = 9.0;
        /// <summary>
        /// 里槽长
        /// </summary>
        public double innerSlotH1 = 5;
        /// <summary>
        /// 里槽高
        /// </summary>
        public double innerSlotH2 = 10;
        /// <summary>
        /// 里槽长边 （同锁槽孔）
        /// </summary>
        public double innerSlotS1 = 5;
        /// <summary>
        /// 里槽短边 （同锁槽孔）
        /// </summary>
        public double innerSlotS2 = 5;
        /// <summary>
        /// 锁钥孔直径
        /// </summary>
        public double diameter = 9.0;
        /// <summary>
        /// 中心点间隔
        /// </summary>
        public double lengthBetweenCenter = 30.0;
        /// <summary>
        /// 1--单头锁内槽孔 ，[默认]是槽孔
        /// </summary>
        public int SlotType { get; set; }
        /// <summary>
        /// toolNo is public too and is wrapped by ToolNo; innerSlotToolsNo holds a separate tool
        /// number used for the inner slot.
        /// </summary>
        public string toolNo = "";
        /// <summary>
        /// 单头锁内槽孔工具号
        /// </summary>
        public string innerSlotToolsNo = "";

        /// <summary>
        /// The face starts at Up here, as in the lock hole and keyhole settings, while the hinge
        /// hole starts at Right.
        /// </summary>
        private OperatePlaneFlags curFace = OperatePlaneFlags.Up;
        /// <summary>
        /// 放置方向，一般0表示上下，1表示左右
        /// </summary>
        public int placementDirection = 0;

        /// <summary>
        /// The remaining fields have no initializers, so a new instance starts with UnProcessed
        /// false, radius 0 and depth 0.
        /// </summary>
        private bool unProcessed;
        /// <summary>
        /// 槽孔操作的半径
        /// </summary>
        public double radius;
        private double depth;

        public CDoorLockCircleSlotParam()
        {
            // A new instance gets a fresh identifier of 32 hex digits with no hyphens; setting
            // SettingGuIdCode afterwards replaces it silently.
            this.SettingGuIdCode = Guid.NewGuid().ToString("N");
        }

        public string SettingGuIdCode { get; set; }

        /// <summary>
        /// 机床Id
        /// </summary>
        public string MachineId { get; set; }
        /// <summary>
        /// 内槽设备Id 定制门不启用
        /// </summary>
        public string InnerSlotMachineId { get; set; }

        /// <summary>
        /// D1距离
        /// </summary>
        public double DistanceD1
        {
            get { return this.distanceD1; }
            set
            {
                // Every setter in this class stores first and then notifies, so a handler that
                // reads the property back sees the new value. No equality check is made, so
                // reassigning the same value still raises the event.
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
        /// 长
        /// </summary>
        public double Length
        {
            get { return this.length; }
            set
            {
                this.length = value;
                this.RaisePropertyChanged("Length");
            }
        }
        /// <summary>
        /// 宽
        /// </summary>
        public double Width
        {
            get { return this.width; }
            set
            {
                this.width = value;
                this.RaisePropertyChanged("Width");
            }
        }
        /// <summary>
        /// 槽孔操作半径
        /// </summary>
        public double Radius
        {
            // Radius is stored on its own; no setter here recomputes it from Length, Width or
            // Diameter, or the other way round.
            get { return this.radius; }
            set
            {
                this.radius = value;
                this.RaisePropertyChanged("Radius");
            }
        }

        #region 里槽属性

        /// <summary>
        /// 里槽长
        /// </summary>
        public double InnerSlotH1
        {
            get { return innerSlotH1; }
            set
            {
                // The inner-slot sizes default to 5, 10, 5 and 5 and are kept whatever SlotType
                // holds, so switching SlotType does not clear or reset them.
                innerSlotH1 = value;
                this.RaisePropertyChanged("InnerSlotH1");
            }
        }
        /// <summary>
        /// 里槽高
        /// </summary>
        public double InnerSlotH2
        {
            get { return innerSlotH2; }
            set
            {
                innerSlotH2 = value;
                this.RaisePropertyChanged("InnerSlotH2");
            }
        }
        /// <summary>
        /// 里槽长边
        /// </summary>
        public double InnerSlotS1
        {
            get { return innerSlotS1; }
            set
            {
                innerSlotS1 = value;
                this.RaisePropertyChanged("InnerSlotS1");
            }
        }
        /// <summary>
        /// 里槽短边
        /// </summary>
        public double InnerSlotS2
        {
            get { return innerSlotS2; }
            set
            {
                innerSlotS2 = value;
                this.RaisePropertyChanged("InnerSlotS2");
            }
        }

        #endregion

        /// <summary>
        /// 单头锁直径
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
        /// 中心点间隔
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
            // PlacementDirection is an int rather than an enum, so the setter stores any integer
            // and does not restrict it to 0 or 1.
            get { return this.placementDirection; }
            set
            {
                this.placementDirection = value;
                this.RaisePropertyChanged("PlacementDirection");
            }
        }
        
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
        /// 单头锁内槽孔工具号
        /// </summary>
        public string InnerSlotToolsNo
        {
            get { return innerSlotToolsNo; }
            set
            {
                innerSlotToolsNo = value;
                this.RaisePropertyChanged("InnerSlotToolsNo");
            }
        }
        /// <summary>
        /// 门锁槽孔深度
        /// </summary>
        public double Depth
        {
            get { return depth; }
            set
            {
                // Depth accepts any value, including zero or negative numbers, without checks.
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
        /// NonSerialized targets the delegate field behind the event, so subscribers are left out
        /// of serialization and a deserialized object starts with no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Protected here, so only this class or a subclass can raise the event; the
        /// null-conditional call skips it when no handler is attached.
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
