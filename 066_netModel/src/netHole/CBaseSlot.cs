/*
 * Describes a slot cut between StartPoint and EndPoint, with width, depth, cutting plane, optional
 * oblique face, child slots and per-slot machining settings. The four extent getters work out the
 * bounding box on every read. Whichever of the X or Y spans between the endpoints is larger sets
 * the slot's direction, and the long axis spans the endpoints. The cross axis is either a Width
 * band centred on the endpoints or a Depth-wide strip to one side, chosen by OperatePlane.
 * ToString builds a localized description from ObliqueFace, OperatePlane, Depth, Width and both
 * endpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using netHole;
using netDxf;
using Obledex.Phoenix.Localization;
using netModel.netHole;

namespace netHole
{
    [Serializable]
    public class CBaseSlot : BaseCamObject
    {
        #region Serialization Properties
        /// <summary>
        /// Both endpoints start as NaN, so every extent getter returns NaN until they are assigned.
        /// </summary>
        public Vector3 StartPoint = Vector3.NaN;
        public Vector3 EndPoint = Vector3.NaN;

        public CSlotParam ParamObj;

        public Vector2 CenterHypotenuse = Vector2.NaN;

        public List<Vector3> Points = new List<Vector3>();
        public List<netDxf.Entities.LwPolylineVertex> Vertexes = new List<netDxf.Entities.LwPolylineVertex>();
        public List<Tuple<double, List<netDxf.Entities.LwPolylineVertex>>> VertexesForShowList = new List<Tuple<double, List<netDxf.Entities.LwPolylineVertex>>>();

        double _xMax, _xMin, _yMax, _yMin;
        /// <summary>
        /// A slot counts as horizontal only when its X span is strictly greater than its Y span.
        /// Equal spans, including a zero-length slot, take the vertical branch. Example: Start
        /// (0,0) to End (100,2) is horizontal, so XMax is 100.
        /// </summary>
        public override double XMax
        {
            get
            {
                if (Math.Abs(StartPoint.X - EndPoint.X) > Math.Abs(StartPoint.Y - EndPoint.Y))
                {
                    return Math.Max(StartPoint.X, EndPoint.X);
                }
                else
                {
                    // 竖槽区域根据拉槽方向确定
                    if (OperatePlane == netToolLib.OperatePlaneFlags.Left)
                    {
                        // Cut from the Left face, a vertical slot occupies StartPoint.X to
                        // StartPoint.X + Depth; only StartPoint's X is read here, not EndPoint.X.
                        return StartPoint.X + Depth;
                    }
                    else if (OperatePlane == netToolLib.OperatePlaneFlags.Right)
                    {
                        // Cut from the Right face, it occupies StartPoint.X - Depth to
                        // StartPoint.X, which mirrors the Left case (see XMin).
                        return StartPoint.X;
                    }
                    else
                    {
                        // Any other plane centres a Width band on the endpoints. Start (10,0), End
                        // (12,100) and Width 6 give XMax = max(13,15) = 15 and XMin = min(7,9) =
                        // 7.
                        return Math.Max((StartPoint.X + Width / 2), (EndPoint.X + Width / 2));
                    }
                }
            }
            set { _xMax  = value; }
        }
        public override double XMin
        {
            get
            {
                if (Math.Abs(StartPoint.X - EndPoint.X) > Math.Abs(StartPoint.Y - EndPoint.Y))
                {
                    return Math.Min(StartPoint.X, EndPoint.X);
                }
                else
                {
                    if (OperatePlane == netToolLib.OperatePlaneFlags.Left)
                    {
                        return StartPoint.X;
                    }
                    else if (OperatePlane == netToolLib.OperatePlaneFlags.Right)
                    {
                        return StartPoint.X - Depth;
                    }
                    else
                    {
                        return Math.Min((StartPoint.X - Width / 2), (EndPoint.X - Width / 2));
                    }
                }
            }
            set { _xMin = value; }
        }
        public override double YMax
        {
            get
            {
                // Uses the same horizontal test as XMax, but here Y is the cross axis, so Front
                // and Back pick the Depth strip and every other plane uses the Width band.
                if (Math.Abs(StartPoint.X - EndPoint.X) > Math.Abs(StartPoint.Y - EndPoint.Y))
                {
                    // 横槽区域根据拉槽方向确定
                    if (OperatePlane == netToolLib.OperatePlaneFlags.Front)
                    {
                        // Front gives a strip from StartPoint.Y up to StartPoint.Y + Depth, and
                        // Back mirrors it downward. Example: StartPoint.Y 50 and Depth 8 give
                        // 50..58 for Front and 42..50 for Back.
                        return StartPoint.Y + Depth;
                    }
                    else if (OperatePlane == netToolLib.OperatePlaneFlags.Back)
                    {
                        return StartPoint.Y;
                    }
                    else
                    {
                        // Example: Start (0,0), End (100,2) and Width 8 on the Up plane give YMax
                        // = max(4,6) = 6 and YMin = min(-4,-2) = -4.
                        return Math.Max((StartPoint.Y + Width / 2), (EndPoint.Y + Width / 2));
                    }
                }
                else
                {
                    return Math.Max(StartPoint.Y, EndPoint.Y);
                }
            }
            set { _yMax = value; }
        }
        public override double YMin
        {
            get
            {
                if (Math.Abs(StartPoint.X - EndPoint.X) > Math.Abs(StartPoint.Y - EndPoint.Y))
                {
                    // 横槽区域根据拉槽方向确定
                    if (OperatePlane == netToolLib.OperatePlaneFlags.Front)
                    {
                        return StartPoint.Y;
                    }
                    else if (OperatePlane == netToolLib.OperatePlaneFlags.Back)
                    {
                        return StartPoint.Y - Depth;
                    }
                    else
                    {
                        return Math.Min((StartPoint.Y - Width / 2), (EndPoint.Y - Width / 2));
                    }
                }
                else
                {
                    return Math.Min(StartPoint.Y, EndPoint.Y);
                }
            }
            set { _yMin = value; }
        }

        public double ClearEdgeThickness { get; set; } = -1;
        public double ClearEdgeSpeed { get; set; } = -1;
        public double BrokenSkinThickness { get; set; } = -1;
        public double BrokenSkinSpeed { get; set; } = -1;
        public double CornerRadius;
        public double Width;
        public bool BindParentCamObj;
        public int SortedId;

        /// <summary>
        /// SlotType defaults to HorizontalSlot, but the extent getters ignore it and judge
        /// direction from the endpoints alone.
        /// </summary>
        public netHoleModel.SlotTypeFlags SlotType = netHoleModel.SlotTypeFlags.HorizontalSlot;
        public netToolLib.OperatePlaneFlags ObliqueFace;
        /// <summary>
        /// Starts as NaN, like the endpoints, until a value is assigned.
        /// </summary>
        public Vector3 ObliqueNormal = Vector3.NaN;
        public List<CBaseSlot> SlotChildren = new List<CBaseSlot>();
        //窗帘槽类型，0：自由槽，1：靠左，2：靠右，3：居中
        public int AddedEdgeSlotType;
        #endregion

        #region Extra
        /// <summary>
        /// Always reports Slot, whatever SlotType or ObliqueFace hold.
        /// </summary>
        public override netModel.netG.CamObjectType ObjectType { get { return netModel.netG.CamObjectType.Slot; } }
        public int CleanEdgeDirection { get; set; }
        /// <summary>
        /// 清边和破边是否清角优先，如果是，则优先做清角铣，然后再清边或破边
        /// </summary>
        public bool IsClearAnglePrior { get; set; }
        public bool NeedSideSlot { get; set; }

        public List<netModel.Enum.CamObjectMachineType> MachineTypeList { get; set; }
        /// <summary>
        /// 成型刀直径
        /// </summary>
        public double FormingToolDiameter { get; set; }
        /// <summary>
        /// 清角铣刀直径
        /// </summary>
        public double InnerToolDiameter { get; set; }

        /// <summary>
        /// 这里仅仅是为了避免加工之后，点击的加工步骤之前加工过，因为，每次的加工都是会进行深度分层的
        /// </summary>
        public double HasCutDepth { get; set; }

        public override string ToString()
        {
            string tempSlotInfo = "";
            // The first switch picks a prefix from ObliqueFace. None and any unlisted value give
            // the generic slot label followed by the operate plane. The named faces give a face
            // label, and the Up and Down labels get no trailing space.
            switch (ObliqueFace)
            {
                case netToolLib.OperatePlaneFlags.None:
                default:
                    tempSlotInfo = Localizer.LS("netG.SlotName", "槽 ") + Localizer.LS("netG.OperatePlane", "操作面：") + OperatePlane + " ";
                    break;
                case netToolLib.OperatePlaneFlags.Front:
                    tempSlotInfo = Localizer.LS("netMap.UI.FrontOblique", "前斜面") + " ";
                    break;
                case netToolLib.OperatePlaneFlags.Back:
                    tempSlotInfo = Localizer.LS("netMap.UI.BackOblique", "后斜面") + " ";
                    break;
                case netToolLib.OperatePlaneFlags.Left:
                    tempSlotInfo = Localizer.LS("netMap.UI.LeftOblique", "左斜面") + " ";
                    break;
                case netToolLib.OperatePlaneFlags.Right:
                    tempSlotInfo = Localizer.LS("netMap.UI.RightOblique", "右斜面") + " ";
                    break;
                case netToolLib.OperatePlaneFlags.Up:
                    tempSlotInfo = Localizer.LS("netMap.UI.FaceUp", "正面");
                    break;
                case netToolLib.OperatePlaneFlags.Down:
                    tempSlotInfo = Localizer.LS("netMap.UI.FaceDown", "背面");
                    break;
            }
            // The second switch appends the pull-direction label for OperatePlane; unlisted values
            // such as None append nothing.
            switch (OperatePlane)
            {
                case netToolLib.OperatePlaneFlags.Up:
                    tempSlotInfo += Localizer.LS("netMap.UI.PositivePullSlot", "正面拉槽");
                    break;
                case netToolLib.OperatePlaneFlags.Down:
                    tempSlotInfo += Localizer.LS("netMap.UI.PullSlotOnTheBack", "背面拉槽");
                    break;
                case netToolLib.OperatePlaneFlags.Front:
                    tempSlotInfo += Localizer.LS("netMap.UI.PullSlotOnTheFront", "前面拉槽");
                    break;
                case netToolLib.OperatePlaneFlags.Back:
                    tempSlotInfo += Localizer.LS("netMap.UI.PullSlotOnTheBackBack", "后面拉槽");
                    break;
                case netToolLib.OperatePlaneFlags.Left:
                    tempSlotInfo += Localizer.LS("netMap.UI.PullSlotOnTheLeft", "左面拉槽");
                    break;
                case netToolLib.OperatePlaneFlags.Right:
                    tempSlotInfo += Localizer.LS("netMap.UI.PullSlotOnTheRight", "右面拉槽");
                    break;
                default:
                    break;
            }
            // Depth, Width and both endpoints are appended last, using their default ToString
            // formatting.
            tempSlotInfo += " " + Localizer.LS("netG.Depth", "深度：") + Depth + " " + Localizer.LS("netG.Width", "宽度：") + Width;
            tempSlotInfo += Localizer.LS("netG.StartPoint", "起点:") + StartPoint.ToString() + " " + Localizer.LS("netG.EndPoint", "终点:") + EndPoint.ToString();

            return tempSlotInfo;
        }
        #endregion
    }
}
