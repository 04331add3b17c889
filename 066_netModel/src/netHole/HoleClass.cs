using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using netToolLib;
using netModel.netHole.EnumFlags;
using netModel.Enum;
using netModel.Attachment;
using netModel.netG;

namespace netHole
{
    /// <summary>
    /// 门铰参数类
    /// </summary>
    [Serializable]
    public class CDoorHingeParam : BaseGuideParam
    {
        #region 铰链相关参数
        /// <summary>
        /// 铰链机加工ID
        /// </summary>
        public String MachineId { get; set; }

        /// <summary>
        /// 底板机加工ID
        /// </summary>
        public String BaseMachineId { get; set; }
        /// <summary>
        /// 普通铰链机加工ID
        /// </summary>
        public String NormalMachineId { get; set; }
        /// <summary>
        /// 普通铰链预开槽机加工ID
        /// </summary>
        public String NormalPreSlotMachineId { get; set; }
        /// <summary>
        /// 特殊形状开槽ID
        /// </summary>
        public String SpecialSlotId { get; set; }
        /// <summary>
        /// 特殊开槽清角机ID
        /// </summary>
        public String SpecialSlotClearEdgeId { get; set; }
        /// <summary>
        /// 普通铰链孔机加工ID 
        /// </summary>
        public String NormalInnerMachineId { get; set; }
        /// <summary>
        /// 普通铰链成形孔机加工ID 
        /// </summary>
        public String NormalFormingMachineId { get; set; }
        /// <summary>
        /// 隐藏铰链外侧机加工ID
        /// </summary>
        public String HideOutMachineId { get; set; }
        /// <summary>
        /// 隐藏铰链侧边机加工ID
        /// </summary>
        public String HideInnerMachineId { get; set; }
        /// <summary>
        /// 隐藏铰链底部槽机加工ID 
        /// </summary>
        public String HideInner2MachineId { get; set; }

        /// <summary>
        /// 智能孔ID
        /// </summary>
        public List<string> HoleSubMachineId { get; set; }

        /// <summary>
        /// 三面铰链父机加工ID
        /// </summary>
        public String ParentMachineId { get; set; }
        
        /// <summary>
        /// 一个铰链分成 （ 底板用的机加工ID）（普通铰链外孔，铰链连接孔，预开槽用的机加工ID）
        /// </summary>
        public List<HingeMachineEntity> MachineListForCreate { get; set; }
        /// <summary>
        /// 加工面
        /// </summary>
        public OperatePlaneFlags CurMachiningFace { get; set; }

        /// <summary>
        /// 铰链类型
        /// </summary>
        public HingeTypeEnum HingeType { get; set; }

        /// <summary>
        /// 是否数量在Z方向均布
        /// </summary>
        public bool isDownPos;

        /// <summary>
        /// Unlike the properties around it this is a public field, so it is set directly rather
        /// than through an accessor.
        /// </summary>
        public bool IsClearAnglePrior;

        /// <summary>
        /// Kept as an int rather than a bool, so any meaning it carries depends on the values the
        /// callers assign.
        /// </summary>
        public int ForwardOrBackwardMilling;

        public bool NeedPreSlot;

        /// <summary>
        /// Only a depth value is stored here; nothing in this class ties it to NeedPreSlot.
        /// </summary>
        public double PreSlotDepth;

        public bool IsInner2Enable;

        /// <summary>
        /// Starts as an empty string rather than null, so readers can test its length without a
        /// null check.
        /// </summary>
        public string PreSlotToolNo = string.Empty;

        /// <summary>
        /// Declared with the same name as the lock parameter flag; each class keeps its own copy,
        /// and nothing in this class links the two.
        /// </summary>
        public bool IsInMiddleZ { get; set; }

        /// <summary>
        /// 参照面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;

        /// <summary>
        /// The defaults Up, Right and Back for the reference face, arrow face and direction are the
        /// same as on the lock and straightener parameters.
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;

        /// <summary>
        /// 方向
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// 上侧铰钲钻Z方向距离
        /// </summary>
        public double DistanceXUp { get; set; } = 100;

        /// <summary>
        /// 下侧铰链直接距离
        /// </summary>
        public double DistanceXDown { get; set; } = 100;

        /// <summary>
        /// 创建类型
        /// </summary>
        public int CreateType { get; set; } = 1;

        /// <summary>
        /// 清边厚度
        /// </summary>
        public double ClearEdgeThickness { get; set; } = -1;

        /// <summary>
        /// 清边铣刀加工速度
        /// </summary>
        public double ClearEdgeSpeed { get; set; } = -1;

        /// <summary>
        /// 破皮厚度
        /// </summary>
        public double BrokenSkinThickness { get; set; } = -1;

        /// <summary>
        /// 破皮铣刀加工速度
        /// </summary>
        public double BrokenSkinSpeed { get; set; } = -1;

        #region 三合铰链参数和孔参数

        /// <summary>
        /// 两孔间距
        /// </summary>
        public double SpaceBetweenHole { get; set; } = 200;

        /// <summary>
        /// 孔的数量
        /// </summary>
        public int Amount { get; set; } = 2;

        /// <summary>
        /// 深度
        /// </summary>
        public double Depth { get; set; } = 3;

        /// <summary>
        /// 长度
        /// </summary>
        public double Length { get; set; } = 10.0;

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width { get; set; } = 6;

        /// <summary>
        /// 开槽是否是普通开槽
        /// </summary>
        [Obsolete]
        public bool IsNormalSpecialSlot { get; set; } = true;

        /// <summary>
        /// 加长长度
        /// </summary>
        public double LengthShort { get; set; } = 10.0;

        /// <summary>
        /// 加长宽度
        /// </summary>
        public double WidthShort   { get; set; } = 6;

        /// <summary>
        /// 加长偏移
        /// </summary>
        public double ShortBias { get; set; } = 2;
        
        /// <summary>
        /// 加工面1自定义点集
        /// </summary>
        public ObservableCollection<BaseCustomerPositionInfo> CustomerPosCoors { get; set; } = new ObservableCollection<BaseCustomerPositionInfo>();

        /// <summary>
        /// 底板自定义点集(改为通用点集)
        /// </summary>
        public ObservableCollection<BaseCustomerPositionInfo> CustomerDownPosCoors { get; set; } = new ObservableCollection<BaseCustomerPositionInfo>();
        #endregion
        #region 隐藏铰链参数
        /// <summary>
        /// 深度
        /// </summary>
        public double DepthInner { get; set; } = 5.0;
        /// <summary>
        /// 长度
        /// </summary>
        public double LengthInner { get; set; } = 8.0;

        /// <summary>
        /// 宽度
        /// </summary>
        public double WidthInner { get; set; } = 3.0;

        /// <summary>
        /// 侧面到底部接触板的距离
        /// </summary>
        public double SideToDownPanel { get; set; } = 1.0;

        /// <summary>
        /// Every new instance gets a fresh identifier, so two hinge settings built separately never
        /// share one unless a later assignment copies it over.
        /// </summary>
        public CDoorHingeParam()
        {
            // The "N" format gives 32 hex digits with no hyphens, for example
            // 3f2504e04f8941d39a0c0305e82c3301.
            SettingGuIdCode = Guid.NewGuid().ToString("N");
        }
        //加工面参数集合
        public bool IsProcess = true;
        /// <summary>
        /// These tool numbers start empty, not null, so string operations on them do not need a
        /// null guard.
        /// </summary>
        public String ToolNo = String.Empty;
        public String ToolNoClearEdge = String.Empty;
        public String ToolNoInner = String.Empty;
        /// <summary>
        /// Public fields mixed in with properties; any serializer that handles only properties will
        /// skip them.
        /// </summary>
        public bool IsModifySameParent = true;
        /// <summary>
        /// 钻孔参数集合
        /// </summary>
        public List<CDoorHingeHoleParam> Holes = new List<CDoorHingeHoleParam>();


        #endregion

        /// <summary>
        /// id
        /// </summary>
        public string SettingGuIdCode { get; set; }
        
        /// <summary>
        /// 对象类型
        /// </summary>
        public override CamObjectType ObjectType
        {
            // Fixed for this type so callers can tell a hinge apart from other objects that derive
            // from BaseGuideParam.
            get
            {
                return CamObjectType.DoorHinge;
            }
        }
        /// <summary>
        /// 开槽刀号
        /// </summary>
        public string ToolNoInner2 = string.Empty;

        /// <summary>
        /// 侧面到顶部开槽深度（预计中间也会用到）
        /// </summary>
        public double DepthInner2 { get; set; } = 5;

        /// <summary>
        /// 侧面到中间开形状长度
        /// </summary>
        public double LengthInner2 { get; set; } = 8;

        /// <summary>
        /// 侧面到中间开槽的宽度
        /// </summary>
        public double WidthInner2 { get; set; } = 3;


        /// <summary>
        /// 通用加工的高级属性
        /// </summary>
        public List<AdvanceSettingEntity> AdvanceSettings = new List<AdvanceSettingEntity>();

        /// <summary>
        /// 成型孔加工定位判定方式
        /// </summary>
        public int InnerFirst { get; set; }
        /// <summary>
        /// 底板吸尘方向
        /// </summary>
        public int CleanEdgeDirection { get; set; }

        /// <summary>
        /// The radius values below have no defaults, so a new instance holds 0 in each until
        /// something sets them.
        /// </summary>
        public int ProcessingMethod { get; set; }
        /// <summary>
        /// Still marked obsolete but kept, so data that already carries this value keeps loading.
        /// </summary>
        [Obsolete]
        public int CuttingDirection { get; set; }
        public double Radius { get; set; }

        public double RadiusStep { get; set; }

        public bool NeedRadiusSingle { get; set; }

        public double RadiusStep1 { get; set; }

        public double RadiusStep2 { get; set; }

        public double RadiusStep3 { get; set; }

        public double RadiusStep4 { get; set; }

        public double RadiusStep5 { get; set; }

        public double OutRadius { get; set; }

        public double InnerRadius { get; set; }

        public double OffsetDistance { get; set; }

        public double InnerRadius2 { get; set; }

        /// <summary>
        /// bool值判断是否启用高级设置中的设置参数
        /// </summary>
        public bool AdvanceSettingEnable { get; set; }
        #endregion

    }

    /// <summary>
    /// 通用显示参数
    /// </summary>
    [Serializable]
    public class UICDoorHingeHoleParam : CDoorHingeHoleParam
    {
        /// <summary>
        /// 加工面名称
        /// </summary>
        public string DoorHingeHoleCurFaceName
        {
            // The face name shown to the user is never stored; it is worked out from CurFace each
            // time it is read.
            get
            {
                return PlacementDirectionEnum.GetDoorHingeHoleCurFaceName(this.CurFace);
            }
            // Setting the name changes CurFace through the lookup and then raises the change
            // notice for the name only.
            set
            {
                this.CurFace = PlacementDirectionEnum.GetDoorHingeHoleCurFaceName(value);
                this.RaisePropertyChanged("DoorHingeHoleCurFaceName");
            }
        }

        /// <summary>
        /// 刀具集合
        /// </summary>
        public List<CTool> ToolsList
        {
            get { return _ToolsList; }
            // The list is replaced by reference, not copied, so changes the caller makes to it
            // afterwards show up here.
            set { _ToolsList = value; this.RaisePropertyChanged("ToolsList"); }
        }
        private List<CTool> _ToolsList = new List<CTool>();
    }
    /// <summary>
    /// Holds one set of machining ids for one hinge, so MachineListForCreate can keep one entry per
    /// hinge created. It uses plain fields, and HoleSubMachineId is null until something assigns
    /// it.
    /// </summary>
    [Serializable]
    public class HingeMachineEntity
    {
        /// <summary>
        /// 铰链机加工ID
        /// </summary>
        public String MachineId;

        /// <summary>
        /// 普通铰链机
        /// </summary>
        public String NormalMachineId;

        /// <summary>
        /// 普通铰链内孔机
        /// </summary>
        public String NormalInnerMachineId;
        /// <summary>
        /// 普通成型铰链勾
        /// </summary>
        public String NormalFormingMachineId;
        /// <summary>
        /// 隐藏铰链外侧机加工ID
        /// </summary>
        public String HideOutMachineId;
        /// <summary>
        /// 隐藏铰链侧边机加工ID
        /// </summary>
        public String HideInnerMachineId;
        /// <summary>
        /// 隐藏铰链底部槽机加工ID 
        /// </summary>
        public String HideInner2MachineId;

        /// <summary>
        /// 三面铰链父机加工ID
        /// </summary>
        public String ParentMachineId;

        /// <summary>
        /// 底板机加工ID
        /// </summary>
        public String BaseMachineId;

        /// <summary>
        /// 普通铰链预开槽ID
        /// </summary>
        public String NormalPreSlotMachineId;
        /// <summary>
        /// 特殊形状开槽ID
        /// </summary>
        public String SpecialSlotId;
        /// <summary>
        /// 特殊开槽清角机ID 
        /// </summary>
        public String SpecialSlotClearEdgeId;
        /// <summary>
        /// 智能孔ID集合
        /// </summary>
        public List<String> HoleSubMachineId;
    }
}
