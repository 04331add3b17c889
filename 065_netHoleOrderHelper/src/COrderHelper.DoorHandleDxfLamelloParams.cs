/*
 * Reads and writes XML elements that carry machining parameters for three kinds of feature:
 * CDoorHandleParam, DxfMillingParam and LamelloParam. Each reader takes a node, casts it to
 * XmlElement and fills a new parameter object attribute by attribute. Each writer creates an
 * element from the given XmlDocument and returns it without attaching it, so the caller must
 * append it. The LamelloParam writer and reader form a round trip: scalar fields go into
 * attributes via ToString, and the lists go into the child containers CreateParam, LengthSetBoxs,
 * CustomerPosCoors and CustomerDownPosCoors. No state is kept between calls.
 */
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using netModel.Enum;
using netCore;
using netDxf;
using netModel;
using netToolLib;
using Obledex.Phoenix.Localization;
using netModel.netHole.EnumFlags;
using System;
using System.Collections.Generic;
using netModel.netUiData;
using netModel.netHole;



namespace netHole.OrderHelper
{
    /// <summary>
    /// 订单打孔下料节点生成类
    /// </summary>
    public partial class COrderHelper
    {
        #region 读取
        /// <summary>
        /// 读取门把手加工数据节点,数据固定
        /// 2023.09.08 手动ID分机改造
        /// </summary>
        /// <param name="nodeDoorHandle">门把手加工数据节点</param>
        /// <param name="needMachineId">是否读取设备ID（手动设备ID需要）</param>
        /// <returns>返回门把手类型和加工参数的值对组</returns>
        public static KeyValuePair<DoorHandlesType, CDoorHandleParam> GetDoorHandleParamFromXmlElement(XmlNode nodeDoorHandle, bool needMachineId)
        {
            // The direct cast throws InvalidCastException if the node is not an element, such as a
            // text or comment node, so callers must pass the element itself.
            XmlElement _element = (XmlElement)nodeDoorHandle;

            // DoorHandleType is required. GetAttribute returns an empty string for a missing
            // attribute, and Enum.Parse rejects both an empty string and an unknown name with
            // ArgumentException. The same parsed value becomes the key of the returned pair.
            DoorHandlesType type = (DoorHandlesType)Enum.Parse(typeof(DoorHandlesType), _element.GetAttribute("DoorHandleType"));
            CDoorHandleParam param = new CDoorHandleParam(type);
            param.DoorHandleType = type;
            // Length, Width, Depth and Radius have no HasAttribute guard. A missing one yields an
            // empty string, and double.Parse throws FormatException on it. Parsing uses the
            // current culture, so the decimal separator must match the one the element was written
            // with.
            param.Length = double.Parse(_element.GetAttribute("Length"));
            param.Width = double.Parse(_element.GetAttribute("Width"));
            param.Depth = double.Parse(_element.GetAttribute("Depth"));
            param.Radius = double.Parse(_element.GetAttribute("Radius"));
            // ToolNo, ToolNoInner and ToolNoSlotSide are read without a guard. When absent they
            // are set to an empty string, replacing any value the constructor gave. The optional
            // fields below use HasAttribute instead and keep their constructor values when
            // missing.
            param.ToolNo = _element.GetAttribute("ToolNo");

            //内槽
            if (_element.HasAttribute("IsInnerToolValid"))
            {
                param.IsInnerToolValid = bool.Parse(_element.GetAttribute("IsInnerToolValid"));
            }
            param.ToolNoInner = _element.GetAttribute("ToolNoInner");

            //内槽卡口
            if (_element.HasAttribute("ToolNoSlotInner"))
            {
                param.ToolNoSlotInner = _element.GetAttribute("ToolNoSlotInner");
            }

            //内槽止口
            if (_element.HasAttribute("IsClearEdgeToolValid"))
            {
                param.IsClearEdgeToolValid = bool.Parse(_element.GetAttribute("IsClearEdgeToolValid"));
            }
            if (_element.HasAttribute("ToolNoClearEdge"))
            {
                param.ToolNoClearEdge = _element.GetAttribute("ToolNoClearEdge");
            }

            param.ToolNoSlotSide = _element.GetAttribute("ToolNoSlotSide");
            //暗卡槽 
            if (_element.HasAttribute("SlotSideLength"))
            {
                param.SlotSideLength = double.Parse(_element.GetAttribute("SlotSideLength"));
            }
            if (_element.HasAttribute("SlotSideThickness"))
            {
                param.SlotSideThickness = double.Parse(_element.GetAttribute("SlotSideThickness"));
            }
            if (_element.HasAttribute("SlotSideType"))
            {
                param.SlotSideType = int.Parse(_element.GetAttribute("SlotSideType"));
            }
            if (_element.HasAttribute("SlotSideInnerDistance"))
            {
                param.SlotSideInnerDistance = double.Parse(_element.GetAttribute("SlotSideInnerDistance"));
            }
            if (_element.HasAttribute("SlotSideInnerWidth"))
            {
                param.SlotSideInnerWidth = double.Parse(_element.GetAttribute("SlotSideInnerWidth"));
            }
            if (_element.HasAttribute("SlotSideWidth"))
            {
                param.SlotSideWidth = double.Parse(_element.GetAttribute("SlotSideWidth"));
            }
            if (_element.HasAttribute("SideAngle"))//暗卡槽倾角
            {
                param.SideAngle = double.Parse(_element.GetAttribute("SideAngle"));
            }
            //长固定件
            if (_element.HasAttribute("NarrowWidth"))
            {
                param.NarrowWidth = double.Parse(_element.GetAttribute("NarrowWidth"));
            }
            if (_element.HasAttribute("NarrowLength"))
            {
                param.NarrowLength = double.Parse(_element.GetAttribute("NarrowLength"));
            }
            if (_element.HasAttribute("NarrowDepth"))
            {
                param.NarrowDepth = double.Parse(_element.GetAttribute("NarrowDepth"));
            }

            //暗卡槽功能可用
            if (_element.HasAttribute("SlotSideIsActive"))
            {
                param.SlotSideIsActive = bool.Parse(_element.GetAttribute("SlotSideIsActive"));
            }
            //暗卡槽延长版功能可用
            if (_element.HasAttribute("SlotSideExtendIsActive"))
            {
                param.SlotSideExtendIsActive = bool.Parse(_element.GetAttribute("SlotSideExtendIsActive"));
            }
            //暗卡槽延长部分
            if (_element.HasAttribute("SlotSideLengthExtend"))
            {
                param.SlotSideLengthExtend = double.Parse(_element.GetAttribute("SlotSideLengthExtend"));
            }
            if (_element.HasAttribute("SlotSideThicknessExtend"))
            {
                param.SlotSideThicknessExtend = double.Parse(_element.GetAttribute("SlotSideThicknessExtend"));
            }
            if (_element.HasAttribute("SlotSideWidthExtend"))
            {
                param.SlotSideWidthExtend = double.Parse(_element.GetAttribute("SlotSideWidthExtend"));
            }
            //新增的三个半径和半径是否统一属性和是否是相中距Y
            if (_element.HasAttribute("Radius2"))
            {
                param.Radius2 = double.Parse(_element.GetAttribute("Radius2"));
            }
            if (_element.HasAttribute("Radius3"))
            {
                param.Radius3 = double.Parse(_element.GetAttribute("Radius3"));
            }
            if (_element.HasAttribute("Radius4"))
            {
                param.Radius4 = double.Parse(_element.GetAttribute("Radius4"));
            }
            if (_element.HasAttribute("RadiusUnanimous"))
            {
                param.RadiusUnanimous = bool.Parse(_element.GetAttribute("RadiusUnanimous"));
            }
            if (_element.HasAttribute("RadiusForDistanceY"))
            {
                param.RadiusForDistanceY = bool.Parse(_element.GetAttribute("RadiusForDistanceY"));
            }

            // Only these four single machine IDs depend on needMachineId. The MachineIdList
            // children further down are read whether or not it is set.
            if (needMachineId)
            {
                if (_element.HasAttribute("MachineId"))
                {
                    param.MachineId = _element.GetAttribute("MachineId");
                }
                if (_element.HasAttribute("WideMachineId"))
                {
                    param.WideMachineId = _element.GetAttribute("WideMachineId");
                }
                if (_element.HasAttribute("NarrowMachineId"))
                {
                    param.NarrowMachineId = _element.GetAttribute("NarrowMachineId");
                }
                if (_element.HasAttribute("RectInnerSlotMachineId"))
                {
                    param.RectInnerSlotMachineId = _element.GetAttribute("RectInnerSlotMachineId");
                }
            }
            if (_element.HasAttribute("SideDownAngle"))
            {
                param.SideDownAngle = double.Parse(_element.GetAttribute("SideDownAngle"));
            }
            //20231124  门把手规格变动参数 
            if (_element.HasAttribute("BigRadius"))
            {
                param.BigRadius = double.Parse(_element.GetAttribute("BigRadius"));
            }
            if (_element.HasAttribute("IsDistanceMiddle"))
            {
                param.IsDistanceMiddle = bool.Parse(_element.GetAttribute("IsDistanceMiddle"));
            }
            if (_element.HasAttribute("CutThrough"))
            {
                param.CutThrough = bool.Parse(_element.GetAttribute("CutThrough"));
            }
            if (_element.HasAttribute("IsEmbeddedSideSlotActive"))
            {
                param.IsEmbeddedSideSlotActive = bool.Parse(_element.GetAttribute("IsEmbeddedSideSlotActive"));
            }
            if (_element.HasAttribute("InnerSlotHeight"))
            {
                param.InnerSlotHeight = double.Parse(_element.GetAttribute("InnerSlotHeight"));
            }
            if (_element.HasAttribute("InnerSlotLengthen"))
            {
                param.InnerSlotLengthen = double.Parse(_element.GetAttribute("InnerSlotLengthen"));
            }
            if (_element.HasAttribute("InnerSlotWidth"))
            {
                param.InnerSlotWidth = double.Parse(_element.GetAttribute("InnerSlotWidth"));
            }
            if (_element.HasAttribute("InnerSlotZCoor"))
            {
                param.InnerSlotZCoor = double.Parse(_element.GetAttribute("InnerSlotZCoor"));
            }
            if (_element.HasAttribute("NeedBrokenSide"))
            {
                param.NeedBrokenSide = int.Parse(_element.GetAttribute("NeedBrokenSide"));
            }
            //20240102  门把手工艺增加清边参数
            if (_element.HasAttribute("NeedClearEdge"))
            {
                param.NeedClearEdge = int.Parse(_element.GetAttribute("NeedClearEdge"));
            }
            if (_element.HasAttribute("CleanEdgeDirection"))
            {
                param.CleanEdgeDirection = int.Parse(_element.GetAttribute("CleanEdgeDirection"));
            }
            if (_element.HasAttribute("MachingDirection"))
            {
                param.MachingDirection = int.Parse(_element.GetAttribute("MachingDirection"));
            }
            if (_element.HasAttribute("MachingType"))
            {
                param.MachingType = int.Parse(_element.GetAttribute("MachingType"));
            }
            if (_element.HasAttribute("ClearEdgeBias"))
            {
                param.ClearEdgeBias = double.Parse(_element.GetAttribute("ClearEdgeBias"));
            }
            if (_element.HasAttribute("ClearEdgeNeedLine"))
            {
                param.ClearEdgeNeedLine = int.Parse(_element.GetAttribute("ClearEdgeNeedLine"));
            }
            // Enum.TryParse always assigns its out value. On a missing or unparsable attribute it
            // assigns default(OperatePlaneFlags), and param.Direction is left unchanged. Flag
            // combinations written by ToString as comma-separated names parse back.
            OperatePlaneFlags _direction;
            if (Enum.TryParse(_element.GetAttribute("Direction"), out _direction))
            {
                param.Direction = _direction;
            }
            OperatePlaneFlags _arrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(_element.GetAttribute("ArrowFace"), out _arrowFace))
            {
                param.ArrowFace = _arrowFace;
            }
            // This assignment replaces whatever the guarded line above set. It runs even when
            // Direction or ArrowFace failed to parse, in which case the enum default is passed for
            // that argument. The result of CheckArrowFace is what the object keeps.
            param.ArrowFace = CheckArrowFace(_direction, _arrowFace);
            OperatePlaneFlags _curFace;
            if (Enum.TryParse<OperatePlaneFlags>(_element.GetAttribute("CurFace"), out _curFace))
            {
                param.CurFace = _curFace;
            }
            //是否加工
            if (_element.HasAttribute("IsProcess"))
            {
                // IsProcess is passed as the out target. If the attribute exists but is not
                // "True"/"False", TryParse writes false into the field rather than keeping its
                // previous value.
                bool.TryParse(_element.GetAttribute("IsProcess"), out param.IsProcess);
            }
            // DistanceX, DistanceY and SideLen are required in the same way as Length. A missing
            // one throws FormatException.
            param.DistanceX = double.Parse(_element.GetAttribute("DistanceX"));
            param.DistanceY = double.Parse(_element.GetAttribute("DistanceY"));
            param.SideLen = double.Parse(_element.GetAttribute("SideLen"));

            //是否读取X轴方向第2排目标距离
            if (_element.HasAttribute("DistanceX2"))
            {
                param.DistanceX2 = double.Parse(_element.GetAttribute("DistanceX2"));
            }
            if (_element.HasAttribute("AdaptForPanel"))
            {
                param.AdaptForPanel = int.Parse(_element.GetAttribute("AdaptForPanel"));
            }
            //20240304 添加锣刀参数
            if (_element.HasAttribute("ClearEdgeSpeed"))
            {
                // ClearEdgeSpeed acts as the switch for all four tool values. When it is present,
                // ClearEdgeThickness, BrokenSkinSpeed and BrokenSkinThickness must also be present
                // and numeric, or double.Parse throws.
                param.ClearEdgeSpeed = double.Parse(_element.GetAttribute("ClearEdgeSpeed"));
                param.ClearEdgeThickness = double.Parse(_element.GetAttribute("ClearEdgeThickness"));
                param.BrokenSkinSpeed = double.Parse(_element.GetAttribute("BrokenSkinSpeed"));
                param.BrokenSkinThickness = double.Parse(_element.GetAttribute("BrokenSkinThickness"));
            }
            else
            {
                // When ClearEdgeSpeed is absent, all four values are set to -1 instead of 0.
                // Readers of these fields can then tell an element without them from one that
                // holds a real zero.
                param.ClearEdgeSpeed = -1;
                param.ClearEdgeThickness = -1;
                param.BrokenSkinSpeed = -1;
                param.BrokenSkinThickness = -1;
            }

            // A fresh dictionary is always assigned. An element without a MachineIdList child
            // therefore yields an empty dictionary, never one left from the constructor.
            param.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
            XmlElement xmlMachineIdList = (XmlElement)_element.SelectSingleNode("MachineIdList");
            if (xmlMachineIdList != null)
            {
                foreach (XmlElement xmlMachineId in xmlMachineIdList.SelectNodes("MachineId"))
                {
                    // MachineStyle must name a MachineStyleEnum member, or Enum.Parse throws. A
                    // missing Id attribute gives an empty string as the value.
                    MachineStyleEnum machineStyle = (MachineStyleEnum)Enum.Parse(typeof(MachineStyleEnum), xmlMachineId.GetAttribute("MachineStyle"));
                    string id = xmlMachineId.GetAttribute("Id");
                    // Dictionary.Add throws ArgumentException on a repeated key. Two MachineId
                    // entries with the same MachineStyle make the whole read fail.
                    param.MachineIdDic.Add(machineStyle, id);
                }
            }

            return new KeyValuePair<DoorHandlesType, CDoorHandleParam>(type, param);
        }
        #endregion

        #region 读取
        /// <summary>
        /// 生成数据
        /// </summary>
        /// <param name="xmlDoc">XmlDocument对象</param>
        /// <param name="DxfParam">DXF铣削数据对象</param>
        /// <returns></returns>
        public static XmlElement GetDxfProcessingParamXmlElementFromParam(XmlDocument xmlDoc, DxfMillingParam DxfParam)
        {
            // Only Directory is written. This matches GetDxfParamFromXmlElement, which reads only
            // that attribute back.
            XmlElement param = xmlDoc.CreateElement("DxfMillingParam");
            param.SetAttribute("Directory", DxfParam.Directory);
            return param;
        }
        /// <summary>
        /// 读取DXF铣削加工数据节点,数据固定
        /// 2023.09.08
        /// </summary>
        /// <param name="nodeObliqueSlot">DXF铣削加工数据节点</param>
        /// <param name="needMachineId">是否读取设备ID（手动设备ID需要）</param>
        /// <returns></returns>
        public static DxfMillingParam GetDxfParamFromXmlElement(XmlNode nodeObliqueSlot, bool needMachineId)
        {
            XmlElement _element = (XmlElement)nodeObliqueSlot;
            DxfMillingParam param = new DxfMillingParam();

            // A missing Directory attribute becomes an empty string, not null.
            param.Directory = _element.GetAttribute("Directory");
            return param;
        }
        #endregion

        #region 带锁方孔
        /// <summary>
        /// 生成带锁方孔加工节点
        /// </summary>
        /// <param name="xmlDoc">XmlDocument对象</param>
        /// <param name="lamelloParam">带锁方孔参数对象</param>
        /// <param name="parentGuIdCode">父节点的Guid</param>
        /// <returns></returns>
        public static XmlElement GetLamelloParamXmlElementFromParam(XmlDocument xmlDoc, LamelloParam lamelloParam, string parentGuIdCode = "")
        {
            // Every attribute is written with a parameterless ToString, which uses the current
            // culture. GetLamelloParamFromXmlElement parses with the same culture-dependent Parse
            // and TryParse, so writing and reading must use compatible cultures.
            XmlElement param = xmlDoc.CreateElement("LamelloParam");
            param.SetAttribute("IsCreateFrontOrBack", lamelloParam.IsCreateFrontOrBack.ToString());
            param.SetAttribute("IsCreateFront", lamelloParam.IsCreateFront.ToString());
            param.SetAttribute("IsStandardDef", lamelloParam.IsStandardDef.ToString());
            param.SetAttribute("IsDirX", lamelloParam.IsDirX.ToString());
            param.SetAttribute("StandardSelected", lamelloParam.StandardSelected.ToString());
            param.SetAttribute("ObliqueSurfaceHeight", lamelloParam.ObliqueSurfaceHeight.ToString());
            param.SetAttribute("isDownPos", lamelloParam.isDownPos.ToString());
            param.SetAttribute("CreateType", lamelloParam.CreateType.ToString());
            param.SetAttribute("DistanceXDown", lamelloParam.DistanceXDown.ToString());
            param.SetAttribute("DistanceXUp", lamelloParam.DistanceXUp.ToString());
            param.SetAttribute("SpaceBetweenHole", lamelloParam.SpaceBetweenHole.ToString());
            param.SetAttribute("IsOblique", lamelloParam.IsOblique.ToString());
            param.SetAttribute("CurFace", lamelloParam.CurFace.ToString());
            param.SetAttribute("ObliqueFace", lamelloParam.ObliqueFace.ToString());
            param.SetAttribute("ZDirDatumFace", lamelloParam.ZDirDatumFace.ToString());
            param.SetAttribute("MachineId", lamelloParam.MachineId.ToString());
            param.SetAttribute("ObliqueHoleMachineId", lamelloParam.ObliqueHoleMachineId.ToString());
            param.SetAttribute("HoleMachineId", lamelloParam.HoleMachineId.ToString());
            // IsCreateFrontOrBack decides which of the two attribute groups is written. For
            // example, with true the element carries XOffset, YOffset and HoleDiameter but no
            // ZCoor, SideOffset or HoleType. The reader then finds those attributes missing,
            // TryParse fails, and the LamelloParam defaults stay in place.
            if (lamelloParam.IsCreateFrontOrBack)
            {
                param.SetAttribute("XOffset", lamelloParam.XOffset.ToString());
                param.SetAttribute("YOffset", lamelloParam.YOffset.ToString());
                param.SetAttribute("HoleDiameter", lamelloParam.HoleDiameter.ToString());
            }
            else
            {
                param.SetAttribute("ZCoor", lamelloParam.ZCoor.ToString());
                param.SetAttribute("SideOffset", lamelloParam.SideOffset.ToString());
                param.SetAttribute("HoleType", lamelloParam.HoleType.ToString());
            }
            param.SetAttribute("ArrowFace", lamelloParam.ArrowFace.ToString());
            param.SetAttribute("Direction", lamelloParam.Direction.ToString());
            param.SetAttribute("IsProcess", lamelloParam.IsProcess.ToString());
            param.SetAttribute("ToolNo", lamelloParam.ToolNo);
            param.SetAttribute("ToolNoForLockHole", lamelloParam.ToolNoForLockHole);
            // The hypotenuse attributes are written only when IsHypotenuseCustomize is true. With
            // false the reader sees no IsHypotenuseCustomize attribute and leaves both it and
            // HypotenuseStartEndPoint at their defaults.
            if (lamelloParam.IsHypotenuseCustomize)
            {
                param.SetAttribute("IsHypotenuseCustomize", lamelloParam.IsHypotenuseCustomize.ToString());
                if (lamelloParam.HypotenuseStartEndPoint != null)
                {
                    // The "0.00" format keeps two decimals, so 12.3456 is stored as "12.35" and
                    // reads back as 12.35. If HypotenuseStartEndPoint is null, no point attributes
                    // are written, and the reader builds a tuple of NaN points.
                    param.SetAttribute("HypotenuseStartEndPoint1X", lamelloParam.HypotenuseStartEndPoint.Item1.X.ToString("0.00"));
                    param.SetAttribute("HypotenuseStartEndPoint1Y", lamelloParam.HypotenuseStartEndPoint.Item1.Y.ToString("0.00"));
                    param.SetAttribute("HypotenuseStartEndPoint2X", lamelloParam.HypotenuseStartEndPoint.Item2.X.ToString("0.00"));
                    param.SetAttribute("HypotenuseStartEndPoint2Y", lamelloParam.HypotenuseStartEndPoint.Item2.Y.ToString("0.00"));
                }
                param.SetAttribute("IsClockWise", lamelloParam.IsClockWise.ToString());
            }

            //自定义尺寸
            XmlElement createParamElement = xmlDoc.CreateElement("CreateParam");
            // The custom size is written first, under whatever name Custom carries. The reader
            // loads a CreateParam into param.Custom only when its Name is "Custom"; any other name
            // comes back as an entry of Standards instead.
            createParamElement.SetAttribute("Name", lamelloParam.Custom.Name);
            createParamElement.SetAttribute("Length", lamelloParam.Custom.Length.ToString());
            createParamElement.SetAttribute("MaxDepth", lamelloParam.Custom.MaxDepth.ToString());
            createParamElement.SetAttribute("JumpingDistance", lamelloParam.Custom.JumpingDistance.ToString());
            createParamElement.SetAttribute("HoleOffset", lamelloParam.Custom.HoleOffset.ToString());
            // Only the custom CreateParam carries IsProcess, copied from the parameter as a whole.
            // The standard entries below omit it.
            createParamElement.SetAttribute("IsProcess", lamelloParam.IsProcess.ToString());
            param.AppendChild(createParamElement);
            // Each standard is written only if no child already appended has the same Name, and
            // that check includes the custom entry. For example, Custom named "Custom" with
            // Standards "A", "A", "B" gives the children Custom, A and B. A standard named like
            // Custom is dropped.
            foreach (LamelloCreateParam xx in lamelloParam.Standards)
            {
                bool find = false;
                // At this point param holds only CreateParam children, since LengthSetBoxs and the
                // position containers are appended later. Every child is therefore an element and
                // the cast holds.
                for (int n = 0; n < param.ChildNodes.Count; n++) if (((XmlElement)param.ChildNodes[n]).GetAttribute("Name") == xx.Name)
                    {
                        find = true;
                        break;
                    }

                if (!find)
                {
                    XmlElement xl = xmlDoc.CreateElement("CreateParam");
                    xl.SetAttribute("Name", xx.Name);
                    xl.SetAttribute("Length", xx.Length.ToString());
                    xl.SetAttribute("MaxDepth", xx.MaxDepth.ToString());
                    xl.SetAttribute("JumpingDistance", xx.JumpingDistance.ToString());
                    xl.SetAttribute("HoleOffset", xx.HoleOffset.ToString());
                    param.AppendChild(xl);
                }
            }
            // The LengthSetBoxs container is appended even when the list is empty. A reader then
            // sees an empty container rather than none, and both cases produce an empty
            // LengthSetBox list.
            XmlElement xmllengthSetBoxs = xmlDoc.CreateElement("LengthSetBoxs");
            foreach (CDoorGemelLengthSetParam item in lamelloParam.LengthSetBox)
            {
                XmlElement xl = xmlDoc.CreateElement("LengthSetBox");
                xl.SetAttribute("LengthMax", item.LengthMax.ToString());
                xl.SetAttribute("LengthMin", item.LengthMin.ToString());
                xl.SetAttribute("Num", item.Num.ToString());
                xmllengthSetBoxs.AppendChild(xl);
            }
            param.AppendChild(xmllengthSetBoxs);

            //自定义位置
            XmlElement xmlCustomerPosCoors = xmlDoc.CreateElement("CustomerPosCoors");
            // Upper and lower custom positions use the same child name CustomerPosCoor. Only the
            // container, CustomerPosCoors or CustomerDownPosCoors, tells them apart when read
            // back.
            foreach (BaseCustomerPositionInfo item in lamelloParam.CustomerPosCoors)
            {
                XmlElement xl = xmlDoc.CreateElement("CustomerPosCoor");
                xl.SetAttribute("Index", item.Index.ToString());
                xl.SetAttribute("Position", item.Position.ToString());
                xl.SetAttribute("PositionDown", item.PositionDown.ToString());
                xmlCustomerPosCoors.AppendChild(xl);
            }
            param.AppendChild(xmlCustomerPosCoors);

            //自定义下排数据
            XmlElement xmlCustomerDownPosCoors = xmlDoc.CreateElement("CustomerDownPosCoors");
            foreach (BaseCustomerPositionInfo item in lamelloParam.CustomerDownPosCoors)
            {
                XmlElement xl = xmlDoc.CreateElement("CustomerPosCoor");
                xl.SetAttribute("Index", item.Index.ToString());
                xl.SetAttribute("Position", item.Position.ToString());
                xl.SetAttribute("PositionDown", item.PositionDown.ToString());
                xmlCustomerDownPosCoors.AppendChild(xl);
            }
            param.AppendChild(xmlCustomerDownPosCoors);

            return param;
        }
        /// <summary>
        /// 解析带锁方孔加工节点
        /// </summary>
        /// <param name="nodeLamello">带锁方孔加工节点</param>
        /// <param name="needMachineId">是否读取设备ID</param>
        /// <returns></returns>
        public static LamelloParam GetLamelloParamFromXmlElement(XmlNode nodeLamello, bool needMachineId)
        {
            // Shared out targets for the TryParse calls below. Each TryParse call overwrites them,
            // so no value carries over from one attribute to the next.
            bool boolValue;
            int intValue;

            XmlElement _element = (XmlElement)nodeLamello;
            LamelloParam param = new LamelloParam();

            // Most scalar fields use TryParse with a fallback to the field's current value. A
            // missing or malformed attribute keeps the LamelloParam default instead of throwing.
            // Elements that lack the group skipped by the writer therefore still read.
            param.IsCreateFrontOrBack = bool.TryParse(_element.GetAttribute("IsCreateFrontOrBack"), out boolValue) ? boolValue : param.IsCreateFrontOrBack;
            param.IsCreateFront = bool.TryParse(_element.GetAttribute("IsCreateFront"), out boolValue) ? boolValue : param.IsCreateFront;
            param.IsStandardDef = bool.TryParse(_element.GetAttribute("IsStandardDef"), out boolValue) ? boolValue : param.IsStandardDef;
            param.IsDirX = bool.TryParse(_element.GetAttribute("IsDirX"), out boolValue) ? boolValue : param.IsDirX;
            param.IsProcess = bool.TryParse(_element.GetAttribute("IsProcess"), out boolValue) ? boolValue : param.IsProcess;
            param.StandardSelected = int.TryParse(_element.GetAttribute("StandardSelected"), out intValue) ? intValue : param.StandardSelected;
            param.CreateType = int.TryParse(_element.GetAttribute("CreateType"), out intValue) ? intValue : param.CreateType;
            param.HoleType = int.TryParse(_element.GetAttribute("HoleType"), out intValue) ? intValue : param.HoleType;
            if (_element.HasAttribute("ToolNo"))
            {
                param.ToolNo = _element.GetAttribute("ToolNo");
            }
            if (_element.HasAttribute("ToolNoForLockHole"))
            {
                param.ToolNoForLockHole = _element.GetAttribute("ToolNoForLockHole");
            }
            if (_element.HasAttribute("MachineId"))
            {
                param.MachineId = _element.GetAttribute("MachineId");
            }
            if (_element.HasAttribute("ObliqueHoleMachineId"))
            {
                param.ObliqueHoleMachineId = _element.GetAttribute("ObliqueHoleMachineId");
            }
            if (_element.HasAttribute("HoleMachineId"))
            {
                param.HoleMachineId = _element.GetAttribute("HoleMachineId");
            }
            if (_element.HasAttribute("isDownPos"))
            {
                // Unlike the TryParse fields, isDownPos, IsHypotenuseCustomize, IsClockWise, the
                // point coordinates, IsOblique and SpaceBetweenHole use Parse once the attribute
                // exists. A present but malformed value throws.
                param.isDownPos = bool.Parse(_element.GetAttribute("isDownPos"));
            }
            OperatePlaneFlags zdirFace = OperatePlaneFlags.Front;

            if (_element.HasAttribute("IsHypotenuseCustomize"))
            {
                param.IsHypotenuseCustomize = bool.Parse(_element.GetAttribute("IsHypotenuseCustomize"));
                if (_element.HasAttribute("IsClockWise"))
                {
                    param.IsClockWise = bool.Parse(_element.GetAttribute("IsClockWise"));
                }
                // Both points start as NaN, and each coordinate is replaced only if its attribute
                // exists. For example, with only HypotenuseStartEndPoint1X="5.00" the tuple holds
                // (5, NaN) and (NaN, NaN).
                Vector2 p1 = Vector2.NaN;
                Vector2 p2 = Vector2.NaN;
                if (_element.HasAttribute("HypotenuseStartEndPoint1X"))
                {
                    p1.X = double.Parse(_element.GetAttribute("HypotenuseStartEndPoint1X"));
                }
                if (_element.HasAttribute("HypotenuseStartEndPoint1Y"))
                {
                    p1.Y = double.Parse(_element.GetAttribute("HypotenuseStartEndPoint1Y"));
                }
                if (_element.HasAttribute("HypotenuseStartEndPoint2X"))
                {
                    p2.X = double.Parse(_element.GetAttribute("HypotenuseStartEndPoint2X"));
                }
                if (_element.HasAttribute("HypotenuseStartEndPoint2Y"))
                {
                    p2.Y = double.Parse(_element.GetAttribute("HypotenuseStartEndPoint2Y"));
                }
                // The tuple is assigned whenever IsHypotenuseCustomize is present, even when it
                // parses as false.
                param.HypotenuseStartEndPoint = new Tuple<Vector2, Vector2>(p1, p2);
            }
            // The Front, Right and Left initial values of these locals are overwritten by TryParse
            // either way. What matters is that each param field changes only when its attribute
            // parses as an OperatePlaneFlags value.
            if (Enum.TryParse<OperatePlaneFlags>(_element.GetAttribute("ZDirDatumFace"), out zdirFace))
            {
                param.ZDirDatumFace = zdirFace;
            }
            OperatePlaneFlags curFace = OperatePlaneFlags.Front;
            if (Enum.TryParse<OperatePlaneFlags>(_element.GetAttribute("CurFace"), out curFace))
            {
                param.CurFace = curFace;
            }
            OperatePlaneFlags direction = OperatePlaneFlags.Right;
            if (Enum.TryParse<OperatePlaneFlags>(_element.GetAttribute("Direction"), out direction))
            {
                param.Direction = direction;
            }
            OperatePlaneFlags arrowFace = OperatePlaneFlags.Left;
            if (Enum.TryParse<OperatePlaneFlags>(_element.GetAttribute("ArrowFace"), out arrowFace))
            {
                param.ArrowFace = arrowFace;
            }
            double x = 0;
            // The single variable x is reused for every double. A failed TryParse sets it to 0,
            // but the ternary then takes the field's existing value, so that 0 is never stored.
            param.DistanceXDown = double.TryParse(_element.GetAttribute("DistanceXDown"), out x) ? x : param.DistanceXDown;
            param.DistanceXUp = double.TryParse(_element.GetAttribute("DistanceXUp"), out x) ? x : param.DistanceXUp;
            param.ZCoor = double.TryParse(_element.GetAttribute("ZCoor"), out x) ? x : param.ZCoor;
            param.XOffset = double.TryParse(_element.GetAttribute("XOffset"), out x) ? x : param.XOffset;
            param.YOffset = double.TryParse(_element.GetAttribute("YOffset"), out x) ? x : param.YOffset;
            param.SideOffset = double.TryParse(_element.GetAttribute("SideOffset"), out x) ? x : param.SideOffset;
            param.ObliqueSurfaceHeight = double.TryParse(_element.GetAttribute("ObliqueSurfaceHeight"), out x) ? x : param.ObliqueSurfaceHeight;
            param.HoleDiameter = double.TryParse(_element.GetAttribute("HoleDiameter"), out x) ? x : param.HoleDiameter;
            if (_element.HasAttribute("IsOblique"))
            {
                param.IsOblique = bool.Parse(_element.GetAttribute("IsOblique"));
            }
            if (_element.HasAttribute("SpaceBetweenHole"))
            {
                param.SpaceBetweenHole = double.Parse(_element.GetAttribute("SpaceBetweenHole"));
            }
            // Only CreateParam children with a non-empty Name are handled here. LengthSetBoxs,
            // CustomerPosCoors and CustomerDownPosCoors fall through the first check and are read
            // by the SelectSingleNode calls below.
            foreach (XmlElement _ele in _element.ChildNodes)
            {
                string name = _ele.GetAttribute("Name");
                if (_ele.Name != "CreateParam" || string.IsNullOrEmpty(name))
                {
                    continue;
                }

                // The entry named "Custom" is read into the existing param.Custom object rather
                // than a new one. Any later CreateParam also named "Custom" is read into the same
                // object again, so its values replace the earlier ones.
                if (name == "Custom")
                {
                    ReadLamelloCreateParamStatic(param.Custom, _ele);
                    continue;
                }
                else
                {
                    LamelloCreateParam p = new LamelloCreateParam();
                    ReadLamelloCreateParamStatic(p, _ele);
                    // Standards is not cleared first. An entry already in the list, whether from
                    // the constructor or an earlier child, wins over a later child with the same
                    // Name, and that later child is discarded.
                    if (param.Standards.Exists(delegate (LamelloCreateParam xp) { return xp.Name == p.Name; }) == false)
                    {
                        param.Standards.Add(p);
                        continue;
                    }
                }
            }
            // Unlike Standards, this list is cleared before reading, so it holds exactly what the
            // element lists. A missing LengthSetBoxs container leaves it empty. LengthMax,
            // LengthMin and Num are required on each entry, or Parse throws.
            param.LengthSetBox.Clear();
            XmlElement xmllengthSetBoxs = (XmlElement)_element.SelectSingleNode("LengthSetBoxs");
            if (xmllengthSetBoxs != null)
            {
                foreach (XmlElement xl in xmllengthSetBoxs.SelectNodes("LengthSetBox"))
                {
                    CDoorGemelLengthSetParam p = new CDoorGemelLengthSetParam()
                    {
                        LengthMax = double.Parse(xl.GetAttribute("LengthMax")),
                        LengthMin = double.Parse(xl.GetAttribute("LengthMin")),
                        Num = int.Parse(xl.GetAttribute("Num"))
                    };
                    param.LengthSetBox.Add(p);
                }
            }

            // Cleared first for the same reason as LengthSetBox. Each CustomerPosCoor must carry
            // numeric Index, Position and PositionDown attributes.
            param.CustomerPosCoors.Clear();
            XmlElement xmlCustomerPosCoors = (XmlElement)_element.SelectSingleNode("CustomerPosCoors");
            if (xmlCustomerPosCoors != null)
            {
                foreach (XmlElement xl in xmlCustomerPosCoors.SelectNodes("CustomerPosCoor"))
                {
                    BaseCustomerPositionInfo p = new BaseCustomerPositionInfo()
                    {
                        Index = int.Parse(xl.GetAttribute("Index")),
                        Position = double.Parse(xl.GetAttribute("Position")),
                        PositionDown = double.Parse(xl.GetAttribute("PositionDown")),
                    };
                    param.CustomerPosCoors.Add(p);
                }
            }
            //自定义下排数据
            param.CustomerDownPosCoors.Clear();
            // Lower-row positions are read from their own container. They use the same child name
            // CustomerPosCoor as the upper row.
            XmlElement xmlCustomerDownPosCoors = (XmlElement)_element.SelectSingleNode("CustomerDownPosCoors");
            if (xmlCustomerDownPosCoors != null)
            {
                foreach (XmlElement xl in xmlCustomerDownPosCoors.SelectNodes("CustomerPosCoor"))
                {
                    BaseCustomerPositionInfo p = new BaseCustomerPositionInfo()
                    {
                        Index = int.Parse(xl.GetAttribute("Index")),
                        Position = double.Parse(xl.GetAttribute("Position")),
                        PositionDown = double.Parse(xl.GetAttribute("PositionDown")),
                    };
                    param.CustomerDownPosCoors.Add(p);
                }
            }
            return param;
        }
        #endregion
    }
}
