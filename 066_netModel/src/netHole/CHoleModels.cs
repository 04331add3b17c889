/*
 * Models the machinable features of a panel. BaseCamObject holds what every feature shares:
 * identity and parent links, bounding box, depth and faces, tool numbers, machine status and speed
 * settings. The door hardware and slot classes derive from it. Most subclasses do not store their
 * bounds but compute XMax, XMin, YMax and YMin on each read from the parts they contain, such as
 * holes, slots, a milling or a vertex list. The key-hole class also pushes parent id, binding,
 * source type and process status down to its inner milling when they are set, so that part reports
 * the same state as its owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.Param;
using netToolLib;
using Obledex.Phoenix.Localization;
using netModel.netG;
using netHoleModel;
using netModel.netHole;

namespace netHole
{
    [Serializable]
    public partial class BaseCamObject
    {
        /// <summary>
        /// Each new instance gets its own GUID in the 32-hex-digit form without hyphens, and
        /// ParentMainGuIdCode falls back to it when no parent id is set.
        /// </summary>
        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// 参数方向修铣打孔的guid唯一值用于在二次开发里判断划线连接属性.
        /// </summary>
        public string ClearEdgeGuId { get; set; } = Guid.NewGuid().ToString("N");

        public string GuIdCodeDown { get; set; }
        /// <summary>
        /// Empty by default; a non-empty value takes priority over GuIdCode in ParentMainGuIdCode.
        /// </summary>
        public virtual string ParentGuIdCode { get; set; } = string.Empty;
        private string _ParentMainGuIdCode;

        /// <summary>
        /// Resolves the top-level owner id in this order: an explicitly set main id, then
        /// ParentGuIdCode, then this object's own GuIdCode. For example, with nothing set and
        /// ParentGuIdCode empty, the getter returns GuIdCode, so an object with no parent counts as
        /// its own main parent. Because ParentGuIdCode is virtual, an override such as the key-hole
        /// class's is what this getter reads.
        /// </summary>
        public virtual string ParentMainGuIdCode
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(_ParentMainGuIdCode))
                    {
                        return _ParentMainGuIdCode;
                    }
                    else if (!string.IsNullOrEmpty(this.ParentGuIdCode))
                    {
                        return ParentGuIdCode;
                    }
                    else
                    {
                        return GuIdCode;
                    }
                }
                catch
                {
                    return GuIdCode;
                }
            }
            set
            {
                this._ParentMainGuIdCode = value;
            }
        }

        public virtual double XMax { get; set; }
        public virtual double XMin { get; set; }
        public virtual double YMax { get; set; }
        public virtual double YMin { get; set; }

        /// <summary>
        /// Bounds used for tool checks. By default they equal the stored or computed bounds, and
        /// since they are virtual a subclass can report different ones.
        /// </summary>
        public virtual double XMaxForTool => this.XMax;
        public virtual double XMinForTool => this.XMin;
        public virtual double YMaxForTool => this.YMax;
        public virtual double YMinForTool => this.YMin;

        public virtual double ZMax { get; set; }
        public virtual double ZMin { get; set; }
        public virtual CamObjectType ObjectType { get; }
        /// <summary>
        /// Defaults to 10 for every new feature until set.
        /// </summary>
        public double Depth { get; set; } = 10;

        public virtual bool IsHypotenuseCustomize { get; set; }
        /// <summary>
        /// NaN until a custom hypotenuse direction is given.
        /// </summary>
        public virtual Vector2 HypotenuseVector { get; set; } = Vector2.NaN;

        public bool DustCoverDisabled { get; set; }

        public OperatePlaneFlags OperatePlane { get; set; } = OperatePlaneFlags.Up;
        public OperatePlaneFlags AnchorFace { get; set; }

        public OperatePlaneFlags ZReferenceFace { get; set; } = OperatePlaneFlags.Down; //默认按下表面算；
        /// <summary>
        /// Any face other than Up and Down counts as a side face.
        /// </summary>
        public bool IsSide => OperatePlane != OperatePlaneFlags.Up && OperatePlane != OperatePlaneFlags.Down;
        public bool IsZMiddle { get; set; }
        public bool IsOblique { get; set; }


        /// <summary>
        /// Returns the Z offset to add for a given panel thickness compensation: half of it when
        /// the feature is centred in Z, all of it when measured from the upper face, and zero
        /// otherwise, including for the default lower reference face. For example, with 18 passed
        /// in, the result is 9 when IsZMiddle is set, 18 for an Up reference and 0 for Down.
        /// IsZMiddle is checked first, so it wins over ZReferenceFace.
        /// </summary>
        public double GetZComp(double panelHeightComp)
        {
            double result = 0;
            if (this.IsZMiddle)
            {
                result = panelHeightComp * 0.5;
            }
            else if (this.ZReferenceFace == OperatePlaneFlags.Up)
            {
                result = panelHeightComp;
            }
            return result;
        }

        public int SortShowIndex;

        /// <summary>
        /// None marks that no source type was set; ParentSourceType then reports this object's own
        /// ObjectType.
        /// </summary>
        private CamObjectType _SourceType = CamObjectType.None;

        public virtual CamObjectType ParentSourceType
        {
            get
            {
                if (this._SourceType == CamObjectType.None)
                {
                    return this.ObjectType;
                }
                else
                {
                    return this._SourceType;
                }
            }
            set => this._SourceType = value;
        }

        private ProcessFlags processStatus;
        /// <summary>
        /// Setting the status also overwrites IsUnprocessed, which becomes true only for Forbid and
        /// false for any other value. IsUnprocessed can still be changed on its own afterwards.
        /// </summary>
        public virtual ProcessFlags ProcessStatus
        {
            get { return processStatus; }
            set
            {
                processStatus = value;
                this.IsUnprocessed = processStatus == ProcessFlags.Forbid;
            }
        }

        public bool IsUnprocessed { get; set; }

        /// <summary>
        /// 记录相关的刀具号.
        /// </summary>
        public string ToolNo = string.Empty;

        public string ToolNoObliqueSlot = string.Empty;

        public string InnerSlotToolNo = string.Empty;

        public string ToolNoClearEdge = string.Empty;


        public List<string> ToolsList = new List<string>();

        public List<ToolMachineRangeEntity> ToolsRangeList = new List<ToolMachineRangeEntity>();


        /// <summary>
        /// 订单需求是否有合适的刀具.
        /// </summary>
        public bool HasValidTools { get; set; } = true;

        /// <summary>
        /// Typed as dynamic, so members read from it are resolved only at run time, and a missing
        /// member fails then rather than at compile time.
        /// </summary>
        public dynamic ParamSourceObj;

        /// <summary>
        /// 从Nc映射表读的刀具号.
        /// </summary>
        public string ToolNoFromNC = string.Empty;

        public MachineStyleEnum MachineStyle;


        /// <summary>
        /// 是否对无刀进行筛选
        /// </summary>
        public bool IsFilterForNoTool = false;

        public CanNotMachineReasonType MachineStatus;
        public string MachineStatusErrorMsg = string.Empty;
        /// <summary>
        /// Keyed by reason, so it holds at most one message per reason.
        /// </summary>
        public Dictionary<CanNotMachineReasonEnum, string> MachineStatusErrorMsgDic = new Dictionary<CanNotMachineReasonEnum, string>();

        /// <summary>
        /// 顺铣（1）逆铣（0）.
        /// </summary>
        public int ForwardOrBackwardMilling;

        /// <summary>
        /// 加工速度.
        /// </summary>
        public double ProcessingSpeed;

        /// <summary>
        /// 下刀速度.
        /// </summary>
        public double DownSpeed;

        public bool AdvanceSettingEnable;
        public AdvanceSettingEntity AdvanceSetting;
        public List<AdvanceSettingEntity> AdvanceSettingList;
    }

    /// <summary>
    /// Holder made of an oblique slot, a lamello, an oblique hole and a slot. Unlike the other
    /// classes here it does not override the bounds, so it uses the values stored on the base
    /// class.
    /// </summary>
    [Serializable]
    public class CBaseDoorBegonia : BaseCamObject
    {
        public CDoorBegoniaParam ParamObj;

        public CBaseObliqueSlot ObliqueSlot;

        public CBaseLamello Lamello;

        public CBaseObliqueHole ObliqueHole;

        public CBaseSlot Slot;

        /// <summary>
        /// 活页铰链
        /// </summary>
        public CBaseDoorBegonia()
        {
        }
    }

    [Serializable]
    public class CBaseDoorGemel : BaseCamObject
    {
        public CDoorGemelParam ParamObj;
        /// <summary>
        /// Created empty together with the object, so the bound getters below can read it without a
        /// null check.
        /// </summary>
        public CBaseHole GemelHole = new CBaseHole();

        public List<CBaseHole> ScrewHoleList = new List<CBaseHole>();

        public int SortNum;

        public double DistanceXUp;

        public double DistanceXDown;

        public bool BindParentCamObj;

        public int SortedId;

        /// <summary>
        /// 合页（铰链）
        /// </summary>
        public CBaseDoorGemel()
        {
        }

        /// <summary>
        /// The box is the union of the main hole and all screw holes: each getter starts from
        /// GemelHole and widens only if a screw hole goes beyond it. For example, with
        /// GemelHole.XMax at 35 and screw holes at 30 and 42, XMax is 42; with no screw holes it is
        /// just GemelHole's value.
        /// </summary>
        public override double XMax
        {
            get
            {
                var maxx = GemelHole.XMax;
                if (this.ScrewHoleList.Count > 0)
                {
                    var screwHoleMaxXValue = ScrewHoleList.Max(o => o.XMax);
                    if (screwHoleMaxXValue > maxx)
                    {
                        maxx = screwHoleMaxXValue;
                    }
                }
                return maxx;
            }

            set => throw new NotImplementedException();
        }
        /// <summary>
        /// Same union as XMax, taking the smallest XMin of the main hole and the screw holes; the Y
        /// bounds below follow the same pattern.
        /// </summary>
        public override double XMin
        {
            get
            {
                var minx = GemelHole.XMin;
                if (this.ScrewHoleList.Count > 0)
                {
                    var screwHoleMinXValue = ScrewHoleList.Min(o => o.XMin);
                    if (screwHoleMinXValue < minx)
                    {
                        minx = screwHoleMinXValue;
                    }
                }
                return minx;
            }

            set => throw new NotImplementedException();
        }
        public override double YMax
        {
            get
            {
                var maxy = GemelHole.YMax;
                if (this.ScrewHoleList.Count > 0)
                {
                    var screwHoleMaxYValue = ScrewHoleList.Max(o => o.YMax);
                    if (screwHoleMaxYValue > maxy)
                    {
                        maxy = screwHoleMaxYValue;
                    }
                }
                return maxy;
            }

            set => throw new NotImplementedException();
        }
        public override double YMin
        {
            get
            {
                var miny = GemelHole.YMin;
                if (this.ScrewHoleList.Count > 0)
                {
                    var screwHoleMinYValue = ScrewHoleList.Min(o => o.YMin);
                    if (screwHoleMinYValue < miny)
                    {
                        miny = screwHoleMinYValue;
                    }
                }
                return miny;
            }

            set => throw new NotImplementedException();
        }
        public override CamObjectType ObjectType => CamObjectType.DoorGemel;

        /// <summary>
        /// Builds a localized label followed by the operate plane name and the main hole's own
        /// text; screw holes are not included.
        /// </summary>
        public override string ToString()
        {
            var result = "";
            result += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
            result += Localizer.LS("netG.OperatePlane", "操作面：") + this.OperatePlane.ToString() + " " + this.GemelHole.ToString();
            return result;
        }
    }

    /// <summary>
    /// Door-closer feature made of several slots. Its bounds come from the outer slot and,
    /// depending on ParamObj.CloserType, the inner slot, so ParamObj must be set before any bound
    /// is read.
    /// </summary>
    [Serializable]
    public class CBaseDoorCloser : BaseCamObject
    {
        public CDoorCloserParam ParamObj;
        public CBaseSlot SlotExt = new CBaseSlot();
        public CBaseSlot SlotOut = new CBaseSlot();
        public CBaseSlot SlotOutClearEdge = new CBaseSlot();
        public CBaseSlot SlotInner = new CBaseSlot();
        /// <summary>
        /// Keyed by machine style, so each style holds one pair of a number and a vertex list.
        /// </summary>
        public Dictionary<MachineStyleEnum, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>>
            DicVertexesForShow = new Dictionary<MachineStyleEnum, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>>();

        public CBaseDoorCloser()
        {
        }

        /// <summary>
        /// Only PushDoorSide takes the larger of the outer and inner slot XMax; every other closer
        /// type uses the outer slot alone. For example, outer 120 and inner 150 give 150 for
        /// PushDoorSide.
        /// </summary>
        public override double XMax
        {
            get
            {
                if (this.ParamObj.CloserType == CloserTypeEnum.PushDoorSide)
                {
                    double Outdoor = this.SlotOut.XMax;
                    double Indoor = this.SlotInner.XMax;
                    return Outdoor > Indoor ? Outdoor : Indoor;
                }
                else
                {
                    return this.SlotOut.XMax;
                }
            }
            set => _xMax = value;
        }
        /// <summary>
        /// Here the test is reversed: FrameSide uses the outer slot alone, and every other type,
        /// PushDoorSide included, takes the smaller XMin of the outer and inner slots. YMax and
        /// YMin below use the same FrameSide test.
        /// </summary>
        public override double XMin
        {
            get
            {
                if (this.ParamObj.CloserType == CloserTypeEnum.FrameSide)
                {
                    return this.SlotOut.XMin;
                }
                else
                {
                    double Outdoor = this.SlotOut.XMin;
                    double Indoor = this.SlotInner.XMin;
                    return Outdoor > Indoor ? Indoor : Outdoor;
                }
            }
            set => _xMin = value;
        }
        public override double YMax
        {
            get
            {
                if (this.ParamObj.CloserType == CloserTypeEnum.FrameSide)
                {
                    return this.SlotOut.YMax;
                }
                else
                {
                    double Outdoor = this.SlotOut.YMax;
                    double Indoor = this.SlotInner.YMax;
                    return Outdoor > Indoor ? Outdoor : Indoor;
                }
            }
            set => _yMax = value;
        }
        public override double YMin
        {
            get
            {
                if (this.ParamObj.CloserType == CloserTypeEnum.FrameSide)
                {
                    return this.SlotOut.YMin;
                }
                else
                {
                    double Outdoor = this.SlotOut.YMin;
                    double Indoor = this.SlotInner.YMin;
                    return Outdoor > Indoor ? Indoor : Outdoor;
                }
            }
            set => _yMin = value;
        }

        public override CamObjectType ObjectType => CamObjectType.DoorCloser;

        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;

        /// <summary>
        /// Text is a localized name, then a door or frame word chosen by CloserType (any type other
        /// than PushDoorSide gets the frame word), then the operate plane and the outer slot's
        /// start point.
        /// </summary>
        public override string ToString()
        {
            var result = "";
            result += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
            if (this.ParamObj.CloserType == CloserTypeEnum.PushDoorSide)
            {
                result += Localizer.LS("NcMatrix.UI.DoorCloserPushDoorSide1", "门");
            }
            else
            {
                result += Localizer.LS("NcMatrix.UI.DoorCloserDoorFrameSide1", "门套");
            }

            result += Localizer.LS("netG.OperatePlane", "操作面：") + this.OperatePlane.ToString();
            result += " " + this.SlotOut.StartPoint.ToString();
            return result;
        }
    }

    /// <summary>
    /// Key-hole feature wrapping a single milling. Its bounds are read from DoorKeyHoleM, and
    /// setting the parent id, binding, source type or process status also copies the value to that
    /// milling when it is not null.
    /// </summary>
    [Serializable]
    public class CBaseDoorKeyHole : BaseCamObject
    {
        public CDoorKeyHoleParam ParamObj;
        public CBaseMilling DoorKeyHoleM = new CBaseMilling();

        /// <summary>
        /// Each bound getter returns the corresponding bound of the milling.
        /// </summary>
        public override double XMax
        { get => this.DoorKeyHoleM.XMax; set => this._xMax = value; }
        public override double XMin
        { get => this.DoorKeyHoleM.XMin; set => this._xMin = value; }
        public override double YMax
        { get => this.DoorKeyHoleM.YMax; set => this._yMax = value; }
        public override double YMin
        { get => this.DoorKeyHoleM.YMin; set => this._yMin = value; }

        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;

        public override CamObjectType ObjectType => CamObjectType.DoorKeyHole;


        /// <summary>
        /// 是否属于父对象.
        /// </summary>
        private bool _BindParentCamObj;
        /// <summary>
        /// The milling is updated first, and only when it exists; a null milling leaves just this
        /// object's flag set.
        /// </summary>
        public bool BindParentCamObj
        {
            get => this._BindParentCamObj;
            set
            {
                if (this.DoorKeyHoleM != null)
                {
                    this.DoorKeyHoleM.BindParentCamObj = value;
                }
                this._BindParentCamObj = value;
            }
        }

        private string _ParentGuIdCode = string.Empty;

        /// <summary>
        /// Uses its own backing field, so the base auto-property is not used. Because the base
        /// ParentMainGuIdCode reads ParentGuIdCode virtually, it sees this value.
        /// </summary>
        public override string ParentGuIdCode
        {
            get
            {
                return this._ParentGuIdCode;
            }
            set
            {
                this._ParentGuIdCode = value;
                if (this.DoorKeyHoleM != null)
                {
                    this.DoorKeyHoleM.ParentGuIdCode = value;
                }
            }
        }

        private CamObjectType _SourceType = CamObjectType.None;

        /// <summary>
        /// Repeats the base fallback to ObjectType when no source type is set, using its own field;
        /// the setter also passes the value to the milling.
        /// </summary>
        public override CamObjectType ParentSourceType
        {
            get
            {
                if (this._SourceType == CamObjectType.None)
                {
                    return this.ObjectType;
                }
                else
                {
                    return this._SourceType;
                }
            }
            set
            {
                this._SourceType = value;
                if (this.DoorKeyHoleM != null)
                {
                    this.DoorKeyHoleM.ParentSourceType = value;
                }
            }
        }

        public override string ToString()
        {
            var result = "";
            result += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
            result += Localizer.LS("netG.OperatePlane", "操作面：") + this.OperatePlane.ToString();
            result += " " + this.DoorKeyHoleM.ToString();
            return result;
        }


        private ProcessFlags processStatus;
        /// <summary>
        /// Repeats the base IsUnprocessed sync because the base setter is not called here, then
        /// passes the status to the milling so both report the same state.
        /// </summary>
        public override ProcessFlags ProcessStatus
        {
            get { return this.processStatus; }
            set
            {
                this.processStatus = value;
                this.IsUnprocessed = this.processStatus == ProcessFlags.Forbid;
                if (this.DoorKeyHoleM != null)
                {
                    this.DoorKeyHoleM.ProcessStatus = value;
                }
            }
        }
    }

    /// <summary>
    /// Slot described by a polyline vertex list, with start, end and centre points that stay NaN
    /// until set. Its X and Y bounds come from the vertex positions.
    /// </summary>
    [Serializable]
    public class CBaseUniversalSlot : BaseCamObject
    {
        public CUniversalSlotParam ParamObj;
        public List<netDxf.Entities.LwPolylineVertex> Vertexes = new List<netDxf.Entities.LwPolylineVertex>();
        public Vector3 StartPoint = Vector3.NaN;
        public Vector3 EndPoint = Vector3.NaN;
        public Vector3 CenterPoint = Vector3.NaN;


        public bool BindParentCamObj;

        public bool IsSetTool;


        /// <summary>
        /// Each X/Y getter scans all vertices, so at least one vertex is needed, because
        /// Enumerable.Max and Min throw InvalidOperationException on an empty list. For example,
        /// vertices at X 10, 40 and 25 give XMax 40 and XMin 10.
        /// </summary>
        public override double XMax
        {
            get
            {
                return this.Vertexes.Max(o => o.Position.X);

            }
            set => this._xMax = value;
        }
        public override double XMin
        {
            get
            {
                return this.Vertexes.Min(o => o.Position.X);
            }
            set => this._xMin = value;
        }
        public override double YMax
        {
            get
            {
                return this.Vertexes.Max(o => o.Position.Y);
            }
            set => this._yMax = value;
        }
        public override double YMin
        {
            get
            {
                return this.Vertexes.Min(o => o.Position.Y);
            }
            set => this._yMin = value;
        }

        /// <summary>
        /// The Z maximum is stored like a plain property; only X and Y are derived.
        /// </summary>
        public override double ZMax { get => _zMax; set => _zMax = value; }

        public override CamObjectType ObjectType => CamObjectType.UniversalSlot;

        /// <summary>
        /// Separate from ParentSourceType, and defaults to UniversalSlot.
        /// </summary>
        public CamObjectType SourceType = CamObjectType.UniversalSlot;

        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;
        private double _zMax;

        /// <summary>
        /// Shows only the face and the start and end points; the vertices are not included.
        /// </summary>
        public override string ToString()
        {
            return "BaseUniversalSlot: " + this.OperatePlane + " " + this.StartPoint + "-" + this.EndPoint;
        }
    }
}
