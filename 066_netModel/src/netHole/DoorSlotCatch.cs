/*
 * Holds the door lock machining settings: an outer pocket, an inner pocket, an optional label
 * hole, a row of drill holes, and lists of hole, key-hole and slot sub-parameters, each list
 * created empty per instance. Three display subclasses wrap the hole, key-hole and circle-slot
 * parameter types and expose their face and placement direction as strings for binding. Those
 * string setters convert through PlacementDirectionEnum into the inherited enum values and then
 * raise change notifications by name. Their getters map the current enum values back to strings,
 * so the text shown always follows the stored enum.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using netModel.Enum;
using netToolLib;
using netModel.netHole.EnumFlags;
using netModel.Attachment;
using netModel.netG;

namespace netHole
{
    /// <summary>
    /// 门锁参数
    /// </summary>
    [Serializable]
    public class CDoorLockParam : BaseGuideParam
    {
        public int ForwardOrBackwardMilling;

        public bool IsClearAnglePrior;

        #region 锁孔参数
        /// <summary>
        /// 机加工ID
        /// </summary>
        public String MachineId { get; set; } = null;
        /// <summary>
        /// 机加工ID
        /// </summary>
        public String SettingGuIdCode { get; set; }

        /// <summary>
        /// The parameterless constructor is the only place SettingGuIdCode is given a value in this
        /// class, so each newly built lock starts with its own identifier.
        /// </summary>
        public CDoorLockParam()
        {
            // The "N" format gives 32 hex digits with no hyphens or braces.
            SettingGuIdCode = Guid.NewGuid().ToString("N");
        }
        /// <summary>
        /// 外机加工ID
        /// </summary>
        public String OutMachineId { get; set; } = null;
        /// <summary>
        /// 当前加工面X方向
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>
        /// 箭头面
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;
        /// <summary>
        /// 方向（前后左右）
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;
        /// <summary>
        /// 上锁槽的形状
        /// </summary>
        public DoorLockShapeType LockShapeType { get; set; } = DoorLockShapeType.Rectangle;
        /// <summary>
        /// 距离底板高度
        /// </summary>
        public double DistanceOutXDown { get; set; } = 500.0;
        /// <summary>
        /// 锁孔外轮廓宽
        /// </summary>
        public double OutWidth { get; set; } = 10.0;
        /// <summary>
        /// 锁孔外轮廓长
        /// </summary>
        public double OutLength { get; set; } = 100.0;
        /// <summary>
        /// 锁孔深度
        /// </summary>
        public double OutDepth { get; set; } = 3.0;
        /// <summary>
        /// This is a public field rather than a property, like the tool numbers below, and defaults
        /// to the down face.
        /// </summary>
        public OperatePlaneFlags ZReferenceFace = OperatePlaneFlags.Down;

        public bool IsNotSymmetry { get; set; }
        /// <summary>
        /// 非对称内部方孔的中心轴于外侧方孔的中心轴的间距
        /// 为0时表示内孔的中轴线和外侧的中轴线重合
        /// </summary>
        public double InnerToOutDistance { get; set; }
        public int InnerFirst { get; set; }
        /// <summary>
        /// 锁孔外轮廓非对称差值
        /// </summary>
        public double OutLengthExt { get; set; }

        public double OutRadius { get; set; }

        public double OutDownDistanceZ { get; set; }

        public bool IsInMiddleZ { get; set; }

        /// <summary>
        /// 内侧矩形距离下侧
        /// </summary>
        public double InsideDownDistance
        {
            // Centres the inner rectangle along the outer length, so the margin is half the length
            // difference: with the defaults, (100 - 80) * 0.5 = 10.
            get { return (OutLength - InsideLength) * 0.5; }
            // Assignments are discarded, so the value always follows OutLength and InsideLength. A
            // binding or serializer that writes it changes nothing.
            set { }
        }
        /// <summary>
        /// 内部方孔的大小
        /// </summary>
        public double InsideWidth { get; set; } = 8.0;
        /// <summary>
        /// With OutLength at 100, this default leaves a 10 margin at each end. An InsideLength
        /// larger than OutLength makes InsideDownDistance negative.
        /// </summary>
        public double InsideLength { get; set; } = 80.0;
        /// <summary>
        /// The default inner depth of 12 is deeper than the default outer depth of 3.
        /// </summary>
        public double InsideDepth { get; set; } = 12.0;

        /// <summary>
        /// 内部方孔大小表面状态半径内侧矩形距离下侧
        /// </summary>
        public double InsideLengthExt { get; set; }
        public double InsideRadius { get; set; }
        public String InsideMachineId { get; set; } = null;

        /// <summary>
        /// 钻孔参数集合
        /// </summary>
        public List<CDoorLockHoleParam> Holes = new List<CDoorLockHoleParam>();
        /// <summary>
        /// 孔的参数集合
        /// </summary>
        public List<CDoorLockKeyHoleParam> KeyHoles = new List<CDoorLockKeyHoleParam>();

        /// <summary>
        /// The list is created with the object, so it is empty rather than null until something
        /// assigns another list.
        /// </summary>
        public List<CDoorLockCircleSlotParam> CircleSlots = new List<CDoorLockCircleSlotParam>();
        /// <summary>
        /// Uses the same element type as CircleSlots, so rectangular inner slots and circle slots
        /// share one parameter shape.
        /// </summary>
        public List<CDoorLockCircleSlotParam> RectInnerSlots = new List<CDoorLockCircleSlotParam>();
        /// <summary>
        /// 通用加工的高级属性
        /// </summary>
        public List<AdvanceSettingEntity> AdvanceSettings = new List<AdvanceSettingEntity>();

        #endregion
        //加工面参数集合
        public bool IsProcess = true;
        public String ToolNo = String.Empty;
        public String ToolNoClearEdge = String.Empty;
        /// <summary>
        /// Marked obsolete, so any code that reads or writes ToolHole gets a compiler warning. The
        /// tool numbers used alongside it are ToolNo and ToolNoClearEdge.
        /// </summary>
        [Obsolete]
        public String ToolHole = String.Empty;
        /// <summary>
        /// bool值判断是否启用高级设置中的设置参数
        /// </summary>
        public bool AdvanceSettingEnable { get; set; }

        ///标签孔属性Start
        /// <summary>
        /// bool值判断标签孔是否在中间
        /// </summary>
        public bool IsLabelHoleMiddle { get; set; } = true;
        /// <summary>
        /// 刀具ID
        /// </summary>
        public string LabelHoleToolNumber { get; set; } = string.Empty;
        /// <summary>
        /// 长
        /// </summary>
        public double LabelHoleLength { get; set; } = 20.0;
        /// <summary>
        /// 宽
        /// </summary>
        public double LabelHoleWidth { get; set; } = 10.0;
        /// <summary>
        /// 深
        /// </summary>
        public double LabelHoleDepth { get; set; } = 3.0;

        /// <summary>
        /// 下侧距离孔底部边距离
        /// </summary>
        public double LabelHoleDistanceXDown { get; set; } = 100.0;

        public double LabelHoleOutDownDistanceZ { get; set; } = 3;
        /// <summary>
        /// 是否使用标签孔
        /// </summary>
        public bool LabelHoleEnable { get; set; }
        /// <summary>
        /// 标签孔形状类型
        /// </summary>
        public int LabelHoleShapeType { get; set; }
        /// <summary>
        /// 标签孔半径
        /// </summary>
        public double LabelHoleRadius { get; set; }
        /// <summary>
        /// 标签孔机加工ID
        /// </summary>
        public string LabelHoleMachineId { get; set; } = null;

        #region 锁孔页面参数
        /// <summary>
        /// 下侧锁孔中心距离下侧的距离
        /// </summary>
        public double HoleDistanceXDown { get; set; } = 9.0;

        public int HoleAmount { get; set; }
        /// <summary>
        /// 单孔钻孔半径
        /// </summary>
        public double HoleRadius { get; set; } = 3.0;

        /// <summary>
        /// 孔的横向两个中心距离
        /// </summary>
        public double HoleDistanceY { get; set; } = 8.0;

        /// <summary>
        /// 孔的横向两个中心距离
        /// </summary>
        public double HoleBetweenDistance { get; set; } = 6.0;

        /// <summary>
        /// 孔的深度
        /// </summary>
        public double HoleDepth { get; set; } = 18.0;
        #endregion
        /// <summary>
        /// 对象类型
        /// </summary>
        public override CamObjectType ObjectType
        {
            // Returns the same fixed type whatever the parameter values are.
            get { return CamObjectType.DoorLock; }
        }

    }
    /// <summary>
    /// 通用显示参数
    /// </summary>
    [Serializable]
    public class UICDoorLockHoleParam : CDoorLockHoleParam
    {
        /// <summary>
        /// 加工面名称
        /// </summary>
        public string DoorLockHoleCurFaceName
        {
            get
            {
                // Maps the inherited CurFace enum to its display name each time it is read, so
                // there is no separate stored text to fall out of step.
                return PlacementDirectionEnum.GetDoorLockHoleCurFaceName(this.CurFace);
            }
            set
            {
                // Assigns through the CurFace property and then notifies only for the name
                // property. Listeners bound to CurFace get no notification from this class.
                this.CurFace = PlacementDirectionEnum.GetDoorLockHoleCurFaceEnum(value);
                this.RaisePropertyChanged("DoorLockHoleCurFaceName");
            }
        }
        /// <summary>
        /// 刀具集合
        /// </summary>
        public List<CTool> ToolsList
        {
            get { return _ToolsList; }
            // Notifies only when the whole list is replaced. Adding to or removing from the
            // current List raises nothing.
            set { _ToolsList = value; this.RaisePropertyChanged("ToolsList"); }
        }
        /// <summary>
        /// Each instance starts with its own empty list, so the getter does not return null unless
        /// null is assigned.
        /// </summary>
        private List<CTool> _ToolsList = new List<CTool>();
    }

    /// <summary>
    /// 通用显示参数
    /// </summary>
    [Serializable]
    public class UICDoorLockKeyHoleParam : CDoorLockKeyHoleParam
    {
        /// <summary>
        /// 钻孔方向
        /// </summary>
        public string PlacementDirectionName
        {
            get
            {
                // Reads the inherited PlacementDirection and converts it to its display name on
                // each access.
                return PlacementDirectionEnum.GetPlacementDirectionName(this.PlacementDirection);
            }
            set
            {
                // Writes the inherited backing field directly instead of the property. That is why
                // this setter raises the notifications itself, for both the underlying property
                // and the name.
                this.placementDirection = PlacementDirectionEnum.GetPlacementDirectionValue(value);
                this.RaisePropertyChanged("PlacementDirection");
                // Raised after the field is set, so a handler that reads PlacementDirectionName
                // sees the newly converted value.
                this.RaisePropertyChanged("PlacementDirectionName");
            }
        }
        /// <summary>
        /// 钻孔方向
        /// </summary>
        public string DoorLockHoleCurFaceName
        {
            get
            {
                return PlacementDirectionEnum.GetDoorLockHoleCurFaceName(this.CurFace);
            }
            set
            {
                // Same conversion as the face name in the hole display class: the string goes
                // through the enum helper into CurFace, then only this name is notified.
                this.CurFace = PlacementDirectionEnum.GetDoorLockHoleCurFaceEnum(value);
                this.RaisePropertyChanged("DoorLockHoleCurFaceName");
            }
        }

        /// <summary>
        /// 刀具集合
        /// </summary>
        public List<CTool> ToolsList
        {
            get { return _ToolsList; }
            // As in the hole display class, only replacing the list is announced. Changes inside
            // the List are not.
            set { _ToolsList = value; this.RaisePropertyChanged("ToolsList"); }
        }
        private List<CTool> _ToolsList = new List<CTool>();
    }

    /// <summary>
    /// 通用显示参数
    /// </summary>
    [Serializable]
    public class UICDoorLockCircleSlotParam : CDoorLockCircleSlotParam
    {
        /// <summary>
        /// 钻孔方向
        /// </summary>
        public string PlacementDirectionName
        {
            get
            {
                return PlacementDirectionEnum.GetPlacementDirectionName(this.PlacementDirection);
            }
            set
            {
                // Like the key-hole display class, it sets the inherited field and then announces
                // both PlacementDirection and PlacementDirectionName.
                this.placementDirection = PlacementDirectionEnum.GetPlacementDirectionValue(value);
                this.RaisePropertyChanged("PlacementDirection");
                this.RaisePropertyChanged("PlacementDirectionName");
            }
        }
        /// <summary>
        /// 钻孔方向
        /// </summary>
        public string DoorLockHoleCurFaceName
        {
            get
            {
                return PlacementDirectionEnum.GetDoorLockHoleCurFaceName(this.CurFace);
            }
            set
            {
                // Converts the display string back into the CurFace enum before notifying the name
                // binding.
                this.CurFace = PlacementDirectionEnum.GetDoorLockHoleCurFaceEnum(value);
                this.RaisePropertyChanged("DoorLockHoleCurFaceName");
            }
        }

        /// <summary>
        /// 刀具集合
        /// </summary>
        public ObservableCollection<CTool> ToolsList
        {
            get { return _ToolsList; }
            // Replacing the collection raises ToolsList. Adds and removes on the
            // ObservableCollection raise its own collection-changed events, unlike the List used
            // in the other two display classes.
            set { _ToolsList = value; this.RaisePropertyChanged("ToolsList"); }
        }
        /// <summary>
        /// Starts empty per instance, so bindings get a live collection from the start.
        /// </summary>
        private ObservableCollection<CTool> _ToolsList = new ObservableCollection<CTool>();
    }
}
