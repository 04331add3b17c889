using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using netModel.Enum;
using netModel.netG;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// 铰链孔存储类
    /// </summary>
    [Serializable]
    public class CDoorHingeParam : BaseGuideParam
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        /// <value>从aps突出铣中获取</value>
        public override CamObjectType ObjectType
        {
            // Always reports DoorHinge whatever the stored settings hold, so the type tag cannot
            // drift away from this class.
            get { return CamObjectType.DoorHinge; }
        }

        /// <summary>
        /// 上铰链铣孔工序ID
        /// </summary>
        public string MachineId { get; set; }
        /// <summary>
        /// 基础工序ID（前视图：铰链铣孔目标边圆弧；侧视图：上铰链铣孔工序ID）
        /// </summary>
        public string BaseMachineId { get; set; }
        /// <summary>
        /// 基础工序ID（前视图：铰链铣孔目标边圆弧；侧视图：上铰链铣孔工序ID）
        /// </summary>
        public string NormalMachineId { get; set; }
        
        /// <summary>
        /// 铰链预开槽的工序ID
        /// </summary>
        public string NormalPreSlotMachineId { get; set; }
        /// <summary>
        /// 铰链特殊槽孔ID（此孔ID用于子孔删除和修改）
        /// </summary>
        public string SpecialSlotId { get; set; }
        /// <summary>
        /// 铰链特殊槽清边ID
        /// </summary>
        public string SpecialSlotClearEdgeId { get; set; }
        /// <summary>
        /// 铰链趟刀清边工序ID（将铰链趟刀清边工序作为内槽排序方式的基础工序）
        /// </summary>
        public string NormalInnerMachineId { get; set; }
        /// <summary>
        /// 背面成型同样工序
        /// </summary>
        public string NormalFormingMachineId { get; set; }
        /// <summary>
        /// 隐藏铰链外槽工序 —— 用来跟踪创建后面的工序位置
        /// </summary>
        public string HideOutMachineId { get; set; }
        /// <summary>
        /// 隐藏铰链内槽工序 —— 用来跟踪创建后面的工序位置
        /// </summary>
        public string HideInnerMachineId { get; set; }
        /// <summary>
        /// 隐藏铰链内槽2工序 —— 用来跟踪创建后面的工序位置
        /// </summary>
        public string HideInner2MachineId { get; set; }

        /// <summary>
        /// 子孔工序ID
        /// </summary>
        public List<string> HoleSubMachineId { get; set; }

        /// <summary>
        /// 父工序ID
        /// </summary>
        public string ParentMachineId { get; set; }

        /// <summary>
        /// 铰链上铣孔创建所需的工序集合
        /// </summary>
        public List<HingeMachineEntity> MachineListForCreate { get; set; }

        /// <summary>
        /// 当前加工面
        /// </summary>
        public netToolLib.OperatePlaneFlags CurMachiningFace { get; set; }

        /// <summary>
        /// 铰链类型  ，0-右外铰链、1-右内铰链、2-左外铰链、3-左内铰链
        /// </summary>
        public HingeTypeEnum HingeType { get; set; }
        /// <summary>
        /// 是否忽略boring顺序里Z.Lenth <see cref="BaseGuideParam.IsInMiddleZ"/>
        /// </summary>
        public bool IsInMiddleZ { get; set; }
        /// <summary>
        /// 清边方向：1-顺时针方向，2-逆时针方向
        /// </summary>
        public int CleanEdgeDirection { get; set; }
        /// <summary>
        /// 暗槽位置枚举 0表示下，1表示上
        /// </summary>
        public bool isDownPos = false;

        /// <summary>
        /// 是否清空当前加工面优先 true:表示清空
        /// </summary>
        public bool IsClearAnglePrior = false;

        /// <summary>
        /// Plain field, unlike the neighbouring properties. When never set it holds 0, which the
        /// inline note calls front milling.
        /// </summary>
        public int ForwardOrBackwardMilling; //0表示前铣，1表示后铣
        /// <summary>
        /// 加工方式：1-顺铣，2-逆铣
        /// </summary>
        public int ProcessingMethod { get; set; }
        /// <summary>
        /// 铣切方向：-1- 压紧面顺时针方向铣切 ，1- 压紧面逆时针方向铣切 。
        /// </summary>
        [Obsolete("当前已规划铣刀半径参数化,此参数废弃")]
        public int CuttingDirection { get; set; }
        /// <summary>
        /// 铣刀半径
        /// </summary>
        public double Radius { get; set; } 
        /// <summary>
        /// 铣刀步进
        /// </summary>
        public double RadiusStep { get; set; } 

        /// <summary>
        /// 是否走刀一次
        /// </summary>
        public bool NeedRadiusSingle { get; set; } = false;

        /// <summary>
        /// 铣刀步进1
        /// </summary>
        public double RadiusStep1 { get; set; } 
        /// <summary>
        /// 铣刀步进2
        /// </summary>
        public double RadiusStep2 { get; set; } 
        /// <summary>
        /// 铣刀步进3
        /// </summary>
        public double RadiusStep3 { get; set; } 
        /// <summary>
        /// 铣刀步进4
        /// </summary>
        public double RadiusStep4 { get; set; } 
        /// <summary>
        /// 铣刀步进5
        /// </summary>
        public double RadiusStep5 { get; set; }
        /// <summary>
        /// 外槽半径
        /// </summary>
        public double OutRadius { get; set; }
        /// <summary>
        /// 内槽半径
        /// </summary>
        public double InnerRadius { get; set; }
        /// <summary>
        /// 偏移距离
        /// </summary>
        public double OffsetDistance { get; set; }
        /// <summary>
        /// 内槽2半径
        /// </summary>
        public double InnerRadius2 { get; set; }

        /// <summary>
        /// 是否需要预开槽
        /// </summary>
        public bool NeedPreSlot;
        /// <summary>
        /// 预开槽后是否需要先清边孔,true:先清边孔
        /// </summary>
        public bool IsInner2Enable;
        /// <summary>
        /// No initialiser, so the pre-slot depth stays 0 until it is assigned, whatever NeedPreSlot
        /// says.
        /// </summary>
        public double PreSlotDepth;

        #region  UI对象

        /// <summary>
        /// 当前加工面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>
        /// 箭头指向  面方向
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;
        /// <summary>
        /// 铰链孔所在方向
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;
        /// <summary>
        /// 铰链上下孔距离X-铣开槽距离X，上接距离 
        /// </summary>
        public double DistanceXUp { get; set; } = 100;
        /// <summary>
        /// 铰链上下孔距离X-铣开槽距离X，下接距离 
        /// </summary>
        public double DistanceXDown { get; set; } = 100;
        /// <summary>
        /// 1. 创建类型 , 6-孔工序（清边+铣孔 + 底部孔 -> 清边工序 铣孔工序  竖孔） 5-孔工序（清边工序+铣孔  ->  铣孔） 4.孔工序（铣孔 + 底部孔-> 铣孔工序  竖孔） 3. 孔工序（仅铣孔 -> 铣孔工序）   2.槽工序（清边+铣槽++铣孔 -> 清边工序 铣槽工序 铣孔）  1.槽工序（清边+铣槽 -> 清边工序 铣槽工序）
        /// </summary>
        public int CreateType { get; set; } = 1;
        /// <summary>
        /// 电脑铰链开槽宽：取前道清边厚度
        /// </summary>
        public double ClearEdgeThickness { get; set; } = -1;
        /// <summary>
        /// 电脑铰链开槽速度：取前道清边速度
        /// </summary>
        public double ClearEdgeSpeed { get; set; } = -1;
        /// <summary>
        /// 爆皮厚度
        /// </summary>
        public double BrokenSkinThickness { get; set; } = -1;
        /// <summary>
        /// 爆皮速度
        /// </summary>
        public double BrokenSkinSpeed { get; set; } = -1;

        /// <summary>
        /// 特殊槽孔与铰链孔间距Z
        /// </summary>
        public double SpaceBetweenHole { get; set; } = 200;
        /// <summary>
        /// 第一类常规槽孔，双面放样的地方，目标点数
        /// </summary>
        public int Amount { get; set; } = 2;
        /// <summary>
        /// 铰链类型  铰链槽深度
        /// </summary>
        public double Depth { get; set; } = 3f;
        /// <summary>
        /// 铰链类型  铰链槽长度
        /// </summary>
        public double Length { get; set; } = 10f;
        /// <summary>
        /// 铰链类型  铰链槽宽度
        /// </summary>
        public double Width { get; set; } = 6f;
        /// <summary>
        /// 特殊槽类型，常规开槽
        /// </summary>
        [Obsolete("当前不在铰链独立定义暗槽和铰链孔的铣刀类型，统一采用特殊槽铣刀配置")]
        public bool IsNormalSpecialSlot { get; set; } = true;
        /// <summary>
        /// 铰链类型  短槽长度
        /// </summary>
        public double LengthShort { get; set; } = 10f;
        /// <summary>
        /// 铰链类型  短槽宽度
        /// </summary>
        public double WidthShort { get; set; } = 6f;
        /// <summary>
        /// 短槽偏置
        /// </summary>
        public double ShortBias{ get; set; } = 2f;
        /// <summary>
        /// 铰链类型，铰链孔自定义位置
        /// </summary>
        public ObservableCollection<BaseCustomerPositionInfo>  CustomerPosCoors { get; set; }= new ObservableCollection<BaseCustomerPositionInfo>();
        /// <summary>
        /// 铰链类型，铰链孔非镜像位置的自定义位置
        /// </summary>
        public ObservableCollection<BaseCustomerPositionInfo> CustomerDownPosCoors { get; set; } = new ObservableCollection<BaseCustomerPositionInfo>();

        /// <summary>
        /// 内槽深度
        /// </summary>
        public double DepthInner { get; set; }=5f;
        /// <summary>
        /// 内槽长
        /// </summary>
        public double LengthInner { get; set; } = 8f;
        /// <summary>
        /// 内槽宽
        /// </summary>
        public double WidthInner { get; set; }=3f;
        /// <summary>
        /// 内槽距离下板距离H
        /// </summary>
        public double SideToDownPanel { get; set; } = 1f;


        #endregion

        /// <summary>
        /// 是否要加工标识
        /// </summary>
        public bool IsProcess=true;
        /// <summary>
        /// 孔铣刀
        /// </summary>
        public string ToolNo = string.Empty;
        /// <summary>
        /// 清边铣刀
        /// </summary>
        public string ToolNoClearEdge = string.Empty;
        /// <summary>
        /// 内槽铣刀
        /// </summary>
        public string ToolNoInner = string.Empty;
        /// <summary>
        /// 修改是否同时修改 非当前工序 true：不保留 false：保留已修改非本层工序
        /// </summary>
        public bool IsModifySameParent = true;

        /// <summary>
        /// 铰链上下孔参数集合
        /// </summary>
        public List<CDoorHingeHoleParam> Holes = new List<CDoorHingeHoleParam>();
        /// <summary>
        /// 铰链预开槽铣刀
        /// </summary>
        public string PreSlotToolNo = string.Empty;

        /// <summary>
        /// 内槽铣刀2
        /// </summary>
        public string ToolNoInner2 = string.Empty;
        /// <summary>
        ///  内槽深度2
        /// </summary>
        public double DepthInner2 { get; set; } = 5f;
        /// <summary>
        /// 内槽长2
        /// </summary>
        public double LengthInner2 { get; set; } = 8f;
        /// <summary>
        /// 内槽宽2
        /// </summary>
        public double WidthInner2 { get; set; } = 3f;
    }

    /// <summary>
    /// 铰链孔参数对象
    /// </summary>
    [Serializable]
    public class CDoorHingeHoleParam : INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields carry the values a new hole starts with: D1 15, D2 30, diameter 9,
        /// depth -1 and face Right.
        /// </summary>
        private double distanceD1 = 15;
        /// <summary>
        /// 铰链孔下孔距边或上孔距边
        /// </summary>
        public double DistanceD1
        {
            get { return distanceD1; }
            set
            {
                // The value is stored without comparing it to the old one, so assigning the same
                // value still raises PropertyChanged.
                distanceD1 = value;
                // The name is a string literal. If the property is renamed and this string is not,
                // listeners waiting for the new name never hear the change.
                this.RaisePropertyChanged("DistanceD1");
            }
        }
        private double distanceD2 = 30;
        /// <summary>
        /// 铰链孔第二铰链孔距边
        /// </summary>
        public double DistanceD2
        {
            get { return distanceD2; }
            set
            {
                distanceD2 = value;
                this.RaisePropertyChanged("DistanceD2");
            }
        }

        private double diameter = 9;
        /// <summary>
        /// 铰链孔路径直径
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

        private string toolNo = "";
        /// <summary>
        /// 铰链孔铣刀刀号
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
        /// Depth starts at -1 rather than a positive depth, and readers see -1 until the editor
        /// assigns a value.
        /// </summary>
        private double depth = -1;
        /// <summary>
        /// 铰链孔铣孔深度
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
        /// Defaults to Right, while the door-lock hole classes default to Up.
        /// </summary>
        private OperatePlaneFlags curFace = OperatePlaneFlags.Right;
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
        /// The event's backing field is left out of binary serialization. Subscribed forms are
        /// therefore not serialized with the model, and a deserialized copy starts with no
        /// handlers.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so code outside the class can raise a change for any name. It does nothing while
        /// no handler is attached.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Plain auto-property, so changing the operation id raises no PropertyChanged.
        /// </summary>
        public string MachineId { get; set; }
    }

    /// <summary>
    /// 铰链UI方法模型
    /// </summary>
    [Serializable]
    public class UICDoorHingeHoleParam : CDoorHingeHoleParam
    {


        /// <summary>
        /// String form of CurFace for the editing screen. Both get and set go through
        /// PlacementDirectionEnum, so the name exists only as a view of CurFace.
        /// </summary>
        public string DoorHingeHoleCurFaceName
        {
            get
            {
                return PlacementDirectionEnum.GetDoorHingeHoleCurFaceName(this.CurFace);
            }
            set
            {
                // Assigning through the CurFace property raises CurFace first. The next line then
                // raises the name, so listeners get two notifications for one edit.
                this.CurFace = PlacementDirectionEnum.GetDoorHingeHoleCurFaceName(value);
                this.RaisePropertyChanged("DoorHingeHoleCurFaceName");
            }
        }



        /// <summary>
        /// Starts as an empty list, so a binding does not meet null before a list is assigned. The
        /// setter still accepts null.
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
                // Only replacing the whole list notifies. Adding to or removing from the
                // List<CTool> in place raises nothing.
                _ToolsList = value;
                this.RaisePropertyChanged("ToolsList");
            }
        }
    }


    /// <summary>
    /// 铰链上下工序集合实体类
    /// </summary>
    [Serializable]
    public class HingeMachineEntity
    {
        /// <summary>
        /// 铰链上铣孔工序
        /// </summary>
        public string MachineId;
        /// <summary>
        /// 铰链趟刀清边工序ID（将铰链趟刀清边工序作为内槽排序方式的基础工序）
        /// </summary>
        public string NormalMachineId;
        /// <summary>
        /// 铰链趟刀清边工序ID（将铰链趟刀清边工序作为内槽排序方式的基础工序）
        /// </summary>
        public string NormalInnerMachineId;
        /// <summary>
        /// 最下面的那个铰链清边工序ID（将铰链清边工序作为背面开背面槽排序方式的基础工序）
        /// </summary>
        public string NormalFormingMachineId;
        /// <summary>
        /// 隐藏铰链外槽工序 —— 用来跟踪创建后面的工序位置
        /// </summary>
        public string HideOutMachineId;
        /// <summary>
        /// 隐藏铰链内槽工序 —— 用来跟踪创建后面的工序位置
        /// </summary>
        public string HideInnerMachineId;
        /// <summary>
        /// 隐藏铰链内槽2工序 —— 用来跟踪创建后面的工序位置
        /// </summary>
        public string HideInner2MachineId;
        /// <summary>
        /// 父工序ID
        /// </summary>
        public string ParentMachineId;
        /// <summary>
        /// 基础ID（前视图：铰链铣孔目标边圆弧；侧视图：上铰链铣孔工序ID）
        /// </summary>
        public string BaseMachineId;
        /// <summary>
        /// 铰链预开槽的工序ID
        /// </summary>
        public string NormalPreSlotMachineId;
        /// <summary>
        /// 铰链特殊槽孔ID（此孔ID用于子孔删除和修改）
        /// </summary>
        public string SpecialSlotId;
        /// <summary>
        /// 铰链特殊槽清边ID
        /// </summary>
        public string SpecialSlotClearEdgeId;
        /// <summary>
        /// 子孔工序ID
        /// </summary>
        public List<string> HoleSubMachineId;
    }
}
