/*
 * Holds the parameters for machining a door lock. CDoorLockParam carries the slot sizes for both
 * directions, the tool numbers and the label-hole settings, plus lists of per-item objects for
 * plain holes, key holes and special circle slots. Those item classes implement
 * INotifyPropertyChanged: their notifying properties store the value and then raise
 * PropertyChanged with the property name. The UI subclasses add text properties that convert
 * CurFace and PlacementDirection to and from display names through PlacementDirectionEnum, and
 * they also hold a tool list. InsideDownDistance is derived from two lengths: with the defaults
 * (100 − 80) × 0.5 = 10, and its setter ignores any value assigned to it.
 */
using netModel.netHole.EnumFlags;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace netHole
{
    /// <summary>
    /// 门锁槽存储类
    /// </summary>
    [Serializable]
    public class CDoorLockParam : BaseGuideParam
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        /// <value>从aps突出铣中获取</value>
        public override netModel.netG.CamObjectType ObjectType
        {
            // The type tag is fixed and does not depend on any instance state, so every
            // CDoorLockParam reports DoorLock.
            get { return netModel.netG.CamObjectType.DoorLock; }
        }

        /// <summary>
        /// 当前加工面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>
        /// 箭头指向  面方向
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;
        /// <summary>
        /// 门锁孔所在方向
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// 对象锁方向,加2边面槽边
        /// </summary>
        public DoorLockShapeType LockShapeType { get; set; } = DoorLockShapeType.Rectangle;

        /// <summary>
        /// 方向1工序ID 
        /// </summary>
        public string MachineId { get; set; }
        /// <summary>
        /// 方向2 工序ID 
        /// </summary>
        public string OutMachineId { get; set; }
        /// <summary>
        /// [方向2 X距离下板]-[方向1 X距离下板]
        /// </summary>
        public double DistanceOutXDown { get; set; } = 500;
        /// <summary>
        /// 两个门锁槽的法向方向并联位【R3，R4，R1，R2】,regulation.
        /// </summary>
        public bool IsNotSymmetry { get; set; }
        /// <summary>
        /// [门锁槽位置]-[门锁圆孔尺寸]
        /// </summary>
        public double InnerToOutDistance { get; set; }

        /// <summary>
        /// 方向2宽
        /// </summary>
        public double OutWidth { get; set; }= 10;
        /// <summary>
        /// 方向2长
        /// </summary>
        public double OutLength { get; set; } = 100;
        /// <summary>
        /// 方向2长延伸
        /// </summary>
        public double OutLengthExt { get; set; }
        /// <summary>
        /// 方向2深度
        /// </summary>
        public double OutDepth { get; set; } = 3;
        /// <summary>
        /// 方向2特殊槽圆孔半径
        /// </summary>
        public double OutRadius { get; set; }
        /// <summary>
        /// [方向1 中间空隙位] 
        /// </summary>
        public bool IsInMiddleZ { get; set; }
        /// <summary>
        /// [方向2 距下板距离] [方向2高度]
        /// </summary>
        public double OutDownDistanceZ { get; set; }

        /// <summary>
        /// Unlike the surrounding members, this is a public field with an initializer rather than a
        /// property, so it starts at the Down face.
        /// </summary>
        public netToolLib.OperatePlaneFlags ZReferenceFace = OperatePlaneFlags.Down;


        /// <summary>
        /// 内槽下放(X方向端面)
        /// </summary>
        public double InsideDownDistance { get { return (OutLength - InsideLength) * 0.5; }set { } }
        /// <summary>
        /// 内槽宽
        /// </summary>
        public double InsideWidth { get; set; } = 8;
        /// <summary>
        /// 内槽长
        /// </summary>
        public double InsideLength { get; set; } = 80;
        /// <summary>
        /// 内槽深
        /// </summary>
        public double InsideDepth { get; set; } = 12;
        /// <summary>
        /// 内槽长延伸
        /// </summary>
        public double InsideLengthExt { get; set; }
        /// <summary>
        /// 方向1特殊槽圆孔半径
        /// </summary>
        public double InsideRadius { get; set; }
        /// <summary>
        /// 方向1工序ID 
        /// </summary>
        public string InsideMachineId { get; set; }

        /// <summary>
        /// 方向1 孔集合
        /// </summary>
        public List<CDoorLockHoleParam> Holes = new List<CDoorLockHoleParam>();
        /// <summary>
        ///  方向1 销槽孔集合
        /// </summary>
        public List<CDoorLockKeyHoleParam> KeyHoles = new List<CDoorLockKeyHoleParam>();
        /// <summary>
        /// 方向1 特殊圆孔集合
        /// </summary>
        public List<CDoorLockCircleSlotParam> CircleSlots = new List<CDoorLockCircleSlotParam>();
        /// <summary>
        /// 方向2 内槽特殊圆孔集合 因技术对接差顾，短时间将此参数整合，使用此第一个参数进行数据传递
        /// </summary>
        public List<CDoorLockCircleSlotParam> RectInnerSlots = new List<CDoorLockCircleSlotParam>();

       
        /// <summary>
        /// 孔个数
        /// </summary>
        public int HoleAmount { get; set; }
        /// <summary>
        /// 孔距 门锁槽中心单边距离
        /// </summary>
        public double HoleDistanceY { get; set; } = 8;
        /// <summary>
        /// 孔径，圆孔直径
        /// </summary>
        public double HoleRadius { get; set; } = 3;
        /// <summary>
        /// 孔深
        /// </summary>
        public double HoleDepth { get; set; } = 18;
        /// <summary>
        /// [孔边]-[门锁槽边]
        /// </summary>
        public double HoleDistanceXDown { get; set; }= 9;
        /// <summary>
        /// 孔与孔中间空间，多个孔使用
        /// </summary>
        public double HoleBetweenDistance { get; set; } = 6;
        /// <summary>
        /// 孔加工标识
        /// </summary>
        public bool IsProcess = true;
        /// <summary>
        /// 孔铣刀capp刀库刀号
        /// </summary>
        public string ToolNo = string.Empty;
        /// <summary>
        /// 清边铣刀capp刀库刀号
        /// </summary>
        public string ToolNoClearEdge = string.Empty;
        /// <summary>
        /// 铣内槽铣刀capp刀库刀号
        /// </summary>
        [Obsolete]
        public string ToolHole = string.Empty;

        /// <summary>
        /// 是否启用标签孔
        /// </summary>
        public bool LabelHoleEnable { get; set; }
        /// <summary>
        /// 是否是中间的铰链定位 true：中间 false：默认下板边
        /// </summary>
        public bool IsLabelHoleMiddle { get; set; } = true;
        /// <summary>
        /// 铰链孔铣刀capp刀库刀号
        /// </summary>
        public string LabelHoleToolNumber { get; set; } = string.Empty;
        /// <summary>
        /// 铰链定位孔加工方式，-1- 外顺时针 1-外逆时针
        /// </summary>
        public int ForwardOrBackwardMilling; //-1表示外顺时针 ，1表示外逆时针
        /// <summary>
        /// 铰链孔长
        /// </summary>
        public double LabelHoleLength { get; set; } = 20;
        /// <summary>
        /// 铰链孔宽
        /// </summary>
        public double LabelHoleWidth { get; set; } = 10;
        /// <summary>
        /// 铰链孔深
        /// </summary>
        public double LabelHoleDepth { get; set; } = 3;
        /// <summary>
        /// 铰链孔距边
        /// </summary>
        public double LabelHoleDistanceXDown { get; set; } = 100;
        /// <summary>
        /// 铰链开槽 距离下板距离  铰链孔高
        /// </summary>
        public double LabelHoleOutDownDistanceZ { get; set; } = 3;
        /// <summary>
        /// true 清空当前加工面 
        /// </summary>
        public bool IsClearAnglePrior = false;
        /// <summary>
        /// 标签孔类型
        /// </summary>
        public int LabelHoleShapeType { get; set; }
        /// <summary>
        /// 标签孔距边内槽
        /// </summary>
        public double LabelHoleRadius { get; set; }
        /// <summary>
        /// 标签孔距边工序ID 
        /// </summary>
        public string LabelHoleMachineId { get; set; }

    }

    /// <summary>
    /// 单门锁孔参数对象
    /// </summary>
    [Serializable]
    public class CDoorLockHoleParam : INotifyPropertyChanged
    {
        /// <summary>
        /// The backing field is private here, so every change has to go through DistanceD1 and
        /// raises a notification. It starts at 15.
        /// </summary>
        private double distanceD1 = 15;
        /// <summary>
        /// 门锁孔下孔距边或上孔距边
        /// </summary>
        public double DistanceD1
        {
            get { return distanceD1; }
            set
            {
                // The value is stored before the event is raised, so a handler that reads
                // DistanceD1 already sees the new value.
                distanceD1 = value;
                // This string must match the property name exactly, or bindings watching
                // DistanceD1 will not refresh. The key-hole and circle-slot classes use nameof for
                // the same call.
                this.RaisePropertyChanged("DistanceD1");
            }
        }
        /// <summary>
        /// Defaults to 30, which is twice the DistanceD1 default of 15.
        /// </summary>
        private double distanceD2 = 30;
        /// <summary>
        /// 门锁孔第二门锁孔距边
        /// </summary>
        public double DistanceD2
        {
            get { return distanceD2; }
            set
            {
                // There is no equality check, so assigning the value it already has still raises
                // PropertyChanged.
                distanceD2 = value;
                this.RaisePropertyChanged("DistanceD2");
            }
        }

        /// <summary>
        /// Diameter starts at 9. The key-hole class instead splits the diameter into a big value
        /// (15) and a small value (9).
        /// </summary>
        private double diameter = 9;
        /// <summary>
        /// 门锁孔路径直径
        /// </summary>
        public double Diameter
        {
            get { return diameter; }
            set
            {
                diameter = value;
                this.RaisePropertyChanged("Diameter");
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so readers get "" until a tool number is
        /// assigned.
        /// </summary>
        private string toolNo = "";
        /// <summary>
        /// 门锁孔铣刀刀号
        /// </summary>
        public string ToolNo
        {
            get { return toolNo; }
            set
            {
                toolNo = value;
                this.RaisePropertyChanged("ToolNo");
            }
        }

        /// <summary>
        /// Starts at -1, while the key-hole and circle-slot depths start at 0. Any reader sees -1
        /// until a value is set.
        /// </summary>
        private double depth = -1;
        /// <summary>
        /// 门锁孔铣孔深度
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
        /// Defaults to the Up face. The UI subclass shows this value as text through
        /// DoorLockHoleCurFaceName.
        /// </summary>
        private OperatePlaneFlags curFace = OperatePlaneFlags.Up;
        /// <summary>
        /// 当前定位方向  门板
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
        /// Putting NonSerialized on the compiler-generated event field stops serialization of this
        /// object from also trying to serialize the handlers attached to it.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is public here, but the key-hole and circle-slot classes make it protected. It
        /// raises only when at least one handler is attached; with none, the call does nothing.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// This is a plain auto-property, so setting it raises no PropertyChanged, unlike the other
        /// members of this class.
        /// </summary>
        public string MachineId { get; set; }
    }

    /// <summary>
    /// 铰链UI方法模型
    /// </summary>
    [Serializable]
    public class UICDoorLockHoleParam : CDoorLockHoleParam
    {


        /// <summary>
        /// The name is never stored. Each read converts the current CurFace, and each write
        /// converts the text back to a face.
        /// </summary>
        public string DoorLockHoleCurFaceName
        {
            get
            {
                return netModel.Enum.PlacementDirectionEnum.GetDoorLockHoleCurFaceName(this.CurFace);
            }
            set
            {
                // Writing through the CurFace setter raises CurFace's own notification, so this
                // setter only has to announce the name property.
                this.CurFace = netModel.Enum.PlacementDirectionEnum.GetDoorLockHoleCurFaceEnum(value);
                // Without this call, a view bound to the display name would not refresh after the
                // name is edited, even though CurFace has changed.
                this.RaisePropertyChanged("DoorLockHoleCurFaceName");
            }
        }



        /// <summary>
        /// Starts as an empty list, so ToolsList is not null unless null is assigned to it.
        /// </summary>
        private List<CTool> _ToolsList = new List<CTool>();
        /// <summary>
        /// 当前模块可以使用的刀具列表
        /// </summary>
        public List<CTool> ToolsList
        {
            get
            {
                return _ToolsList;
            }
            set
            {
                // Only replacing the whole list raises a notification. Adding or removing items in
                // the List<T> raises nothing, because List<T> has no change events.
                _ToolsList = value;
                this.RaisePropertyChanged("ToolsList");
            }
        }
    }


    /// <summary>
    /// 单销槽孔参数对象
    /// </summary>
    [Serializable]
    public class CDoorLockKeyHoleParam : INotifyPropertyChanged
    {
        /// <summary>
        /// The backing fields in this class are public, so code can write them directly and skip
        /// the setter, and then no notification is raised.
        /// </summary>
        public double distanceD1 = 15;
        /// <summary>
        /// 门锁孔下孔距边或上孔距边
        /// </summary>
        public double DistanceD1
        {
            get { return distanceD1; }
            set
            {
                distanceD1 = value;
                // nameof keeps the event name in step with the property name if the property is
                // renamed.
                this.RaisePropertyChanged(nameof(DistanceD1));
            }
        }
        public double distanceD2 = 30;
        /// <summary>
        /// 门锁孔第二门锁孔距边
        /// </summary>
        public double DistanceD2
        {
            get { return distanceD2; }
            set
            {
                distanceD2 = value;
                this.RaisePropertyChanged(nameof(DistanceD2));
            }
        }
        /// <summary>
        /// The big and small diameters default to 15 and 9, and their centres are
        /// LengthBetweenCenter apart, which defaults to 30.
        /// </summary>
        public double diameterBig = 15;
        /// <summary>
        /// 门锁孔路径直径大
        /// </summary>
        public double DiameterBig
        {
            get { return diameterBig; }
            set
            {
                diameterBig = value;
                this.RaisePropertyChanged(nameof(DiameterBig));
            }
        }
        public double diameterSmall = 9;
        /// <summary>
        /// 门锁孔路径直径小
        /// </summary>
        public double DiameterSmall
        {
            get { return diameterSmall; }
            set
            {
                diameterSmall = value;
                this.RaisePropertyChanged(nameof(DiameterSmall));
            }
        }
        public double lengthBetweenCenter = 30;
        /// <summary>
        /// 门锁孔两个圆心的距离
        /// </summary>
        public double LengthBetweenCenter
        {
            get { return lengthBetweenCenter; }
            set
            {
                lengthBetweenCenter = value;
                this.RaisePropertyChanged(nameof(LengthBetweenCenter));
            }
        }
        /// <summary>
        /// MachineId and MillingMachineId are plain auto-properties, so changing either one raises
        /// no notification.
        /// </summary>
        public string MachineId { get; set; }

        public string MillingMachineId { get; set; }
        /// <summary>
        /// This is a public int defaulting to 0. UICDoorLockKeyHoleParam writes this field directly
        /// instead of going through the PlacementDirection setter.
        /// </summary>
        public int placementDirection;
        /// <summary>
        /// 门锁孔摆放方向  门板
        /// </summary>
        public int PlacementDirection
        {
            get { return placementDirection; }
            set
            {
                placementDirection = value;
                this.RaisePropertyChanged(nameof(PlacementDirection));
            }
        }
        /// <summary>
        /// Starts as an empty string, the same as the plain hole's tool number.
        /// </summary>
        public string toolNo = "";
        /// <summary>
        /// 门锁孔铣刀刀号
        /// </summary>
        public string ToolNo
        {
            get { return toolNo; }
            set
            {
                toolNo = value;
                this.RaisePropertyChanged(nameof(ToolNo));
            }
        }
        /// <summary>
        /// This backing field is private and starts at 0, so changes to depth always go through the
        /// setter.
        /// </summary>
        private double depth = 0;

        /// <summary>
        /// 门锁孔铣孔深度
        /// </summary>
        public double Depth
        {
            get { return depth; }
            set
            {
                depth = value;
                this.RaisePropertyChanged(nameof(Depth));
            }
        }
        private OperatePlaneFlags curFace = OperatePlaneFlags.Up;
        /// <summary>
        /// 当前定位方向  门板
        /// </summary>
        public OperatePlaneFlags CurFace
        {
            get { return curFace; }
            set
            {
                curFace = value;
                this.RaisePropertyChanged(nameof(CurFace));
            }
        }

        /// <summary>
        /// This is marked NonSerialized so that the listeners attached to the event are left out
        /// when the object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// It is protected so that subclasses such as UICDoorLockKeyHoleParam can raise
        /// notifications for properties they compute themselves.
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// 铰链UI方法模型
    /// </summary>
    [Serializable]
    public class UICDoorLockKeyHoleParam : CDoorLockKeyHoleParam
    {

        /// <summary>
        /// This converts between the integer PlacementDirection and a display name through
        /// PlacementDirectionEnum, and nothing extra is stored.
        /// </summary>
        public string PlacementDirectionName
        {
            get
            {
                return netModel.Enum.PlacementDirectionEnum.GetPlacementDirectionName(this.PlacementDirection);
            }
            set
            {
                // Assigning the field skips the PlacementDirection setter, so that setter's
                // notification does not fire on its own.
                this.placementDirection = netModel.Enum.PlacementDirectionEnum.GetPlacementDirectionValue(value);
                // Because the field was written directly above, this line is the only notification
                // for PlacementDirection. Removing it would leave bindings to PlacementDirection
                // showing the old value.
                this.RaisePropertyChanged(nameof(PlacementDirection));//这个不能删
                // This is raised after PlacementDirection so that listeners to the text form are
                // told as well.
                this.RaisePropertyChanged(nameof(PlacementDirectionName));
            }
        }

        public string DoorLockHoleCurFaceName
        {
            get
            {
                return netModel.Enum.PlacementDirectionEnum.GetDoorLockHoleCurFaceName(this.CurFace);
            }
            set
            {
                // The CurFace setter raises CurFace itself, so only the name property needs to be
                // announced afterwards.
                this.CurFace = netModel.Enum.PlacementDirectionEnum.GetDoorLockHoleCurFaceEnum(value);
                this.RaisePropertyChanged(nameof(DoorLockHoleCurFaceName));
            }
        }



        /// <summary>
        /// Each instance starts with its own empty List&lt;CTool&gt;. Replacing the list raises
        /// ToolsList, but changing it in place does not.
        /// </summary>
        private List<CTool> _ToolsList = new List<CTool>();
        /// <summary>
        /// 当前模块可以使用的刀具列表
        /// </summary>
        public List<CTool> ToolsList
        {
            get
            {
                return _ToolsList;
            }
            set
            {
                _ToolsList = value;
                this.RaisePropertyChanged(nameof(ToolsList));
            }
        }
    }

    /// <summary>
    /// 单特殊圆孔参数对象
    /// </summary>
    [Serializable]
    public class CDoorLockCircleSlotParam : INotifyPropertyChanged
    {
        /// <summary>
        /// As in the key-hole class, these backing fields are public, and writing them directly
        /// raises no notification.
        /// </summary>
        public double distanceD1 = 15;
        /// <summary>
        /// 门锁孔下孔距边或上孔距边
        /// </summary>
        public double DistanceD1
        {
            get { return distanceD1; }
            set
            {
                distanceD1 = value;
                this.RaisePropertyChanged(nameof(DistanceD1));
            }
        }
        public double distanceD2 = 30;
        /// <summary>
        /// 门锁孔第二门锁孔距边
        /// </summary>
        public double DistanceD2
        {
            get { return distanceD2; }
            set
            {
                distanceD2 = value;
                this.RaisePropertyChanged(nameof(DistanceD2));
            }
        }
        /// <summary>
        /// Length and width both start at 9.
        /// </summary>
        public double length = 9;
        /// <summary>
        /// 方向2内槽长
        /// </summary>
        public double Length
        {
            get { return length; }
            set
            {
                length = value;
                this.RaisePropertyChanged(nameof(Length));
            }
        }
        public double width = 9;
        /// <summary>
        /// 方向2内槽宽
        /// </summary>
        public double Width
        {
            get { return width; }
            set
            {
                width = value;
                this.RaisePropertyChanged(nameof(Width));
            }
        }
        /// <summary>
        /// There is no initializer, so the radius starts at 0.
        /// </summary>
        public double radius;
        /// <summary>
        /// 方向1门锁孔半径 (方向2内槽使用)
        /// </summary>
        public double Radius
        {
            get { return radius; }
            set
            {
                radius = value;
                this.RaisePropertyChanged(nameof(Radius));
            }
        }
        /// <summary>
        /// H1 and H2 default to 5 and 10, and S1 and S2 both default to 5.
        /// </summary>
        public double innerSlotH1 = 5;
        /// <summary>
        /// 门锁特殊内槽 离打底板距离H1
        /// </summary>
        public double InnerSlotH1
        {
            get { return innerSlotH1; }
            set
            {
                innerSlotH1 = value;
                this.RaisePropertyChanged(nameof(InnerSlotH1));
            }
        }
        public double innerSlotH2 = 10;
        /// <summary>
        /// 门锁特殊内槽离打底板距离H2
        /// </summary>
        public double InnerSlotH2
        {
            get { return innerSlotH2; }
            set
            {
                innerSlotH2 = value;
                this.RaisePropertyChanged(nameof(InnerSlotH2));
            }
        }
        public double innerSlotS1 = 5;
        /// <summary>
        /// 门锁内槽 离门锁孔距离S1
        /// </summary>
        public double InnerSlotS1
        {
            get { return innerSlotS1; }
            set
            {
                innerSlotS1 = value;
                this.RaisePropertyChanged(nameof(InnerSlotS1));
            }
        }
        public double innerSlotS2 = 5;
        /// <summary>
        /// 门锁内槽离门锁孔距离S2
        /// </summary>
        public double InnerSlotS2
        {
            get { return innerSlotS2; }
            set
            {
                innerSlotS2 = value;
                this.RaisePropertyChanged(nameof(InnerSlotS2));
            }
        }
        public double diameter = 9;
        /// <summary>
        /// 门锁孔路径直径(方向2内槽使用)
        /// </summary>
        public double Diameter
        {
            get { return diameter; }
            set
            {
                diameter = value;
                this.RaisePropertyChanged(nameof(Diameter));
            }
        }
        /// <summary>
        /// Defaults to 30, the same as the key-hole centre distance.
        /// </summary>
        public double lengthBetweenCenter = 30;
        /// <summary>
        /// 门锁孔两个圆心的距离(方向2内槽使用)
        /// </summary>
        public double LengthBetweenCenter
        {
            get { return lengthBetweenCenter; }
            set
            {
                lengthBetweenCenter = value;
                this.RaisePropertyChanged(nameof(LengthBetweenCenter));
            }
        }
        /// <summary>
        /// MachineId, InnerSlotMachineId and SlotType are auto-properties that raise no
        /// notification. SlotType starts at 0.
        /// </summary>
        public string MachineId { get; set; }

        public string InnerSlotMachineId { get; set; }
        public int SlotType { get; set; }
        /// <summary>
        /// This is a public int defaulting to 0. UICDoorLockCircleSlotParam writes it directly and
        /// raises the events itself.
        /// </summary>
        public int placementDirection;
        /// <summary>
        /// 门锁孔摆放方向  门板
        /// </summary>
        public int PlacementDirection
        {
            get { return placementDirection; }
            set
            {
                placementDirection = value;
                this.RaisePropertyChanged(nameof(PlacementDirection));
            }
        }
        public string toolNo = "";
        /// <summary>
        /// 门锁孔铣刀刀号
        /// </summary>
        public string ToolNo
        {
            get { return toolNo; }
            set
            {
                toolNo = value;
                this.RaisePropertyChanged(nameof(ToolNo));
            }
        }
        /// <summary>
        /// The inner slot has its own tool number, separate from ToolNo, and it starts empty.
        /// </summary>
        public string innerSlotToolsNo = "";
        /// <summary>
        /// 门锁内槽铣刀刀号
        /// </summary>
        public string InnerSlotToolsNo
        {
            get { return innerSlotToolsNo; }
            set
            {
                innerSlotToolsNo = value;
                this.RaisePropertyChanged(nameof(InnerSlotToolsNo));
            }
        }
        /// <summary>
        /// This backing field is private and starts at 0.
        /// </summary>
        private double depth = 0;
        /// <summary>
        /// 门锁孔铣孔深度
        /// </summary>
        public double Depth
        {
            get { return depth; }
            set
            {
                depth = value;
                this.RaisePropertyChanged(nameof(Depth));
            }
        }
        private OperatePlaneFlags curFace = OperatePlaneFlags.Up;
        /// <summary>
        /// 当前定位方向  门板
        /// </summary>
        public OperatePlaneFlags CurFace
        {
            get { return curFace; }
            set
            {
                curFace = value;
                this.RaisePropertyChanged(nameof(CurFace));
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// It is protected so that UICDoorLockCircleSlotParam can raise notifications for the name
        /// properties it adds.
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// 铰链UI方法模型
    /// </summary>
    [Serializable]
    public class UICDoorLockCircleSlotParam : CDoorLockCircleSlotParam
    {

        public string PlacementDirectionName
        {
            get
            {
                return netModel.Enum.PlacementDirectionEnum.GetPlacementDirectionName(this.PlacementDirection);
            }
            set
            {
                // This bypasses the PlacementDirection setter, so the next line has to raise
                // PlacementDirection itself or bound views keep the old value.
                this.placementDirection = netModel.Enum.PlacementDirectionEnum.GetPlacementDirectionValue(value);
                this.RaisePropertyChanged(nameof(PlacementDirection));//这个不能删
                this.RaisePropertyChanged(nameof(PlacementDirectionName));
            }
        }

        public string DoorLockHoleCurFaceName
        {
            get
            {
                return netModel.Enum.PlacementDirectionEnum.GetDoorLockHoleCurFaceName(this.CurFace);
            }
            set
            {
                // The CurFace setter already announces CurFace, so only the display-name property
                // is raised here.
                this.CurFace = netModel.Enum.PlacementDirectionEnum.GetDoorLockHoleCurFaceEnum(value);
                this.RaisePropertyChanged(nameof(DoorLockHoleCurFaceName));
            }
        }



        /// <summary>
        /// This uses ObservableCollection, so adding or removing tools raises CollectionChanged by
        /// itself. Only replacing the whole collection goes through the setter.
        /// </summary>
        private ObservableCollection<CTool> _ToolsList = new ObservableCollection<CTool>();
        /// <summary>
        /// 当前模块可以使用的刀具列表
        /// </summary>
        public ObservableCollection<CTool> ToolsList
        {
            get
            {
                return _ToolsList;
            }
            set
            {
                // This passes a literal name instead of nameof like the other setters in this
                // class, so the string must be kept equal to "ToolsList".
                _ToolsList = value;
                this.RaisePropertyChanged("ToolsList");
            }
        }
    }
}
