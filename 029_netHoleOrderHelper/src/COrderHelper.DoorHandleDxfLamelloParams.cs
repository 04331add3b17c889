/*
 * Converts machining parameter objects to and from XML elements for three kinds of features: door
 * handles, DXF milling and lamello. Door-handle parameters are only read, while DXF and lamello
 * parameters have both a writer and a reader. Each writer builds a new element with
 * XmlDocument.CreateElement and returns it for the caller to attach. The lamello writer and reader
 * mirror one layout: attributes on a LamelloParam element, CreateParam children for the custom and
 * standard entries, then three container elements for length boxes and front and back coordinate
 * lists. Required values use Parse and throw on missing or malformed text, while optional ones are
 * guarded by HasAttribute or TryParse and otherwise keep the object's defaults.
 */
using netHole;
using System;
using System.Xml;
using MachiningDataCenter.CommonFile;
using System.Collections.Generic;
using netModel.netHole.EnumFlags;
using netToolLib;
using XmlDefine;
using netModel.netHole;
using netModel.Database;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Builds a CDoorHandleParam from one door-handle element and returns it paired with its
        /// DoorHandlesType. The node must be an XmlElement, or the cast throws
        /// InvalidCastException. DoorHandleType, Length, Width, Depth, Radius, DistanceX, DistanceY
        /// and SideLen are required: GetAttribute gives an empty string for a missing attribute,
        /// and Enum.Parse or Double.Parse then throws. needMachineId gates only the four single
        /// machine id attributes; the MachineIdList child is read in every case.
        /// </summary>
        public static KeyValuePair<DoorHandlesType, CDoorHandleParam> GetDoorHandleParamFromXmlElement(XmlNode nodeDoorHandle, bool needMachineId)
        {
            XmlElement nodeXML = (XmlElement)nodeDoorHandle;
            // Enum.Parse accepts either a member name or a numeric string; an unknown name or an
            // empty string throws ArgumentException.
            DoorHandlesType curType = (DoorHandlesType)Enum.Parse(typeof(DoorHandlesType), nodeXML.GetAttribute("DoorHandleType"));
            CDoorHandleParam curParameters = new CDoorHandleParam(curType);
            curParameters.DoorHandleType = curType;
            curParameters.Length = Double.Parse(nodeXML.GetAttribute("Length"));
            curParameters.Width = Double.Parse(nodeXML.GetAttribute("Width"));
            curParameters.Depth = Double.Parse(nodeXML.GetAttribute("Depth"));
            curParameters.Radius = Double.Parse(nodeXML.GetAttribute("Radius"));
            // ToolNo, ToolNoInner and ToolNoSlotSide are read without a HasAttribute check, so a
            // missing attribute stores an empty string instead of keeping the property's existing
            // value.
            curParameters.ToolNo = nodeXML.GetAttribute("ToolNo");
            // From here most attributes are optional: each is parsed only when present, so an
            // absent one keeps the value set by the CDoorHandleParam constructor, but a present
            // one whose text does not parse still throws FormatException.
            if (nodeXML.HasAttribute("IsInnerToolValid"))
            {
                curParameters.IsInnerToolValid = bool.Parse(nodeXML.GetAttribute("IsInnerToolValid"));
            }
            curParameters.ToolNoInner = nodeXML.GetAttribute("ToolNoInner");
            if (nodeXML.HasAttribute("ToolNoSlotInner"))
            {
                curParameters.ToolNoSlotInner = nodeXML.GetAttribute("ToolNoSlotInner");
            }
            if (nodeXML.HasAttribute("IsClearEdgeToolValid"))
            {
                curParameters.IsClearEdgeToolValid = bool.Parse(nodeXML.GetAttribute("IsClearEdgeToolValid"));
            }
            // 刀具号
            if (nodeXML.HasAttribute("ToolNoClearEdge"))
            {
                curParameters.ToolNoClearEdge = nodeXML.GetAttribute("ToolNoClearEdge");
            }
            curParameters.ToolNoSlotSide = nodeXML.GetAttribute("ToolNoSlotSide");
            if (nodeXML.HasAttribute("SlotSideLength"))
            {
                curParameters.SlotSideLength = Double.Parse(nodeXML.GetAttribute("SlotSideLength"));
            }
            if (nodeXML.HasAttribute("SlotSideThickness"))
            {
                curParameters.SlotSideThickness = Double.Parse(nodeXML.GetAttribute("SlotSideThickness"));
            }
            if (nodeXML.HasAttribute("SlotSideType"))
            {
                // SlotSideType and the other integer fields further down, such as NeedBrokenSide,
                // NeedClearEdge and MachingType, are stored as raw integers with no range check
                // here.
                curParameters.SlotSideType = int.Parse(nodeXML.GetAttribute("SlotSideType"));
            }
            if (nodeXML.HasAttribute("SlotSideInnerDistance"))
            {
                curParameters.SlotSideInnerDistance = Double.Parse(nodeXML.GetAttribute("SlotSideInnerDistance"));
            }
            if (nodeXML.HasAttribute("SlotSideInnerWidth"))
            {
                curParameters.SlotSideInnerWidth = Double.Parse(nodeXML.GetAttribute("SlotSideInnerWidth"));
            }
            if (nodeXML.HasAttribute("SlotSideWidth"))
            {
                curParameters.SlotSideWidth = Double.Parse(nodeXML.GetAttribute("SlotSideWidth"));
            }
            if (nodeXML.HasAttribute("SideAngle"))
            {
                curParameters.SideAngle = Double.Parse(nodeXML.GetAttribute("SideAngle"));
            }
            if (nodeXML.HasAttribute("NarrowWidth"))
            {
                curParameters.NarrowWidth = Double.Parse(nodeXML.GetAttribute("NarrowWidth"));
            }
            if (nodeXML.HasAttribute("NarrowLength"))
            {
                curParameters.NarrowLength = Double.Parse(nodeXML.GetAttribute("NarrowLength"));
            }
            if (nodeXML.HasAttribute("NarrowDepth"))
            {
                curParameters.NarrowDepth = Double.Parse(nodeXML.GetAttribute("NarrowDepth"));
            }
            if (nodeXML.HasAttribute("SlotSideIsActive"))
            {
                curParameters.SlotSideIsActive = bool.Parse(nodeXML.GetAttribute("SlotSideIsActive"));
            }
            if (nodeXML.HasAttribute("SlotSideExtendIsActive"))
            {
                curParameters.SlotSideExtendIsActive = bool.Parse(nodeXML.GetAttribute("SlotSideExtendIsActive"));
            }
            if (nodeXML.HasAttribute("SlotSideLengthExtend"))
            {
                curParameters.SlotSideLengthExtend = Double.Parse(nodeXML.GetAttribute("SlotSideLengthExtend"));
            }
            if (nodeXML.HasAttribute("SlotSideThicknessExtend"))
            {
                curParameters.SlotSideThicknessExtend = Double.Parse(nodeXML.GetAttribute("SlotSideThicknessExtend"));
            }
            if (nodeXML.HasAttribute("SlotSideWidthExtend"))
            {
                curParameters.SlotSideWidthExtend = Double.Parse(nodeXML.GetAttribute("SlotSideWidthExtend"));
            }
            if (nodeXML.HasAttribute("Radius2"))
            {
                curParameters.Radius2 = Double.Parse(nodeXML.GetAttribute("Radius2"));
            }
            if (nodeXML.HasAttribute("Radius3"))
            {
                curParameters.Radius3 = Double.Parse(nodeXML.GetAttribute("Radius3"));
            }
            if (nodeXML.HasAttribute("Radius4"))
            {
                curParameters.Radius4 = Double.Parse(nodeXML.GetAttribute("Radius4"));
            }
            if (nodeXML.HasAttribute("RadiusUnanimous"))
            {
                curParameters.RadiusUnanimous = bool.Parse(nodeXML.GetAttribute("RadiusUnanimous"));
            }
            if (nodeXML.HasAttribute("RadiusForDistanceY"))
            {
                curParameters.RadiusForDistanceY = bool.Parse(nodeXML.GetAttribute("RadiusForDistanceY"));
            }
            // When needMachineId is false, these four machine id properties keep their constructor
            // values even if the XML carries them.
            if (needMachineId)
            {
                if (nodeXML.HasAttribute("MachineId"))
                {
                    curParameters.MachineId = nodeXML.GetAttribute("MachineId");
                }
                if (nodeXML.HasAttribute("WideMachineId"))
                {
                    curParameters.WideMachineId = nodeXML.GetAttribute("WideMachineId");
                }
                if (nodeXML.HasAttribute("NarrowMachineId"))
                {
                    curParameters.NarrowMachineId = nodeXML.GetAttribute("NarrowMachineId");
                }
                if (nodeXML.HasAttribute("RectInnerSlotMachineId"))
                {
                    curParameters.RectInnerSlotMachineId = nodeXML.GetAttribute("RectInnerSlotMachineId");
                }
            }
            if (nodeXML.HasAttribute("SideDownAngle"))
            {
                curParameters.SideDownAngle = double.Parse(nodeXML.GetAttribute("SideDownAngle"));
            }
            if (nodeXML.HasAttribute("BigRadius"))
            {
                curParameters.BigRadius = double.Parse(nodeXML.GetAttribute("BigRadius"));
            }
            if (nodeXML.HasAttribute("IsDistanceMiddle"))
            {
                curParameters.IsDistanceMiddle = bool.Parse(nodeXML.GetAttribute("IsDistanceMiddle"));
            }
            if (nodeXML.HasAttribute("CutThrough"))
            {
                curParameters.CutThrough = bool.Parse(nodeXML.GetAttribute("CutThrough"));
            }
            if (nodeXML.HasAttribute("IsEmbeddedSideSlotActive"))
            {
                curParameters.IsEmbeddedSideSlotActive = bool.Parse(nodeXML.GetAttribute("IsEmbeddedSideSlotActive"));
            }
            if (nodeXML.HasAttribute("InnerSlotHeight"))
            {
                curParameters.InnerSlotHeight = double.Parse(nodeXML.GetAttribute("InnerSlotHeight"));
            }
            if (nodeXML.HasAttribute("InnerSlotLengthen"))
            {
                curParameters.InnerSlotLengthen = double.Parse(nodeXML.GetAttribute("InnerSlotLengthen"));
            }
            if (nodeXML.HasAttribute("InnerSlotWidth"))
            {
                curParameters.InnerSlotWidth = double.Parse(nodeXML.GetAttribute("InnerSlotWidth"));
            }
            if (nodeXML.HasAttribute("InnerSlotZCoor"))
            {
                curParameters.InnerSlotZCoor = double.Parse(nodeXML.GetAttribute("InnerSlotZCoor"));
            }
            if (nodeXML.HasAttribute("NeedBrokenSide"))
            {
                curParameters.NeedBrokenSide = int.Parse(nodeXML.GetAttribute("NeedBrokenSide"));
            }
            if (nodeXML.HasAttribute("NeedClearEdge"))
            {
                curParameters.NeedClearEdge = int.Parse(nodeXML.GetAttribute("NeedClearEdge"));
            }
            if (nodeXML.HasAttribute("CleanEdgeDirection"))
            {
                curParameters.CleanEdgeDirection = int.Parse(nodeXML.GetAttribute("CleanEdgeDirection"));
            }
            if (nodeXML.HasAttribute("MachingDirection"))
            {
                curParameters.MachingDirection = int.Parse(nodeXML.GetAttribute("MachingDirection"));
            }
            if (nodeXML.HasAttribute("MachingType"))
            {
                curParameters.MachingType = int.Parse(nodeXML.GetAttribute("MachingType"));
            }
            if (nodeXML.HasAttribute("ClearEdgeBias"))
            {
                curParameters.ClearEdgeBias = double.Parse(nodeXML.GetAttribute("ClearEdgeBias"));
            }
            if (nodeXML.HasAttribute("ClearEdgeNeedLine"))
            {
                curParameters.ClearEdgeNeedLine = int.Parse(nodeXML.GetAttribute("ClearEdgeNeedLine"));
            }
            // Enum.TryParse sets the out value to the enum's default when the attribute is missing
            // or is neither a member name nor a number, and the property is then left untouched.
            OperatePlaneFlags curDirection;
            if (Enum.TryParse(nodeXML.GetAttribute("Direction"), out curDirection))
            {
                curParameters.Direction = curDirection;
            }
            OperatePlaneFlags curArrowFace;
            if (Enum.TryParse(nodeXML.GetAttribute("ArrowFace"), out curArrowFace))
            {
                curParameters.ArrowFace = curArrowFace;
            }
            // The final ArrowFace is whatever CheckArrowFace returns for the two locally parsed
            // values, so the assignment just above is replaced; when either attribute failed to
            // parse, its default enum value is what gets passed in.
            curParameters.ArrowFace = CheckArrowFace(curDirection, curArrowFace);
            OperatePlaneFlags curCurFace;
            if (Enum.TryParse(nodeXML.GetAttribute("CurFace"), out curCurFace))
            {
                curParameters.CurFace = curCurFace;
            }
            // These three are required and throw FormatException when missing, since an empty
            // string does not parse as a double.
            curParameters.DistanceX = Double.Parse(nodeXML.GetAttribute("DistanceX"));
            curParameters.DistanceY = Double.Parse(nodeXML.GetAttribute("DistanceY"));
            curParameters.SideLen = Double.Parse(nodeXML.GetAttribute("SideLen"));
            if (nodeXML.HasAttribute("DistanceX2"))
            {
                curParameters.DistanceX2 = Double.Parse(nodeXML.GetAttribute("DistanceX2"));
            }
            if (nodeXML.HasAttribute("AdaptForPanel"))
            {
                curParameters.AdaptForPanel = int.Parse(nodeXML.GetAttribute("AdaptForPanel"));
            }
            // The presence of ClearEdgeSpeed stands for the whole group: when it exists,
            // ClearEdgeThickness, BrokenSkinSpeed and BrokenSkinThickness must also exist, or
            // Double.Parse throws.
            if (nodeXML.HasAttribute("ClearEdgeSpeed"))
            {
                curParameters.ClearEdgeSpeed = Double.Parse(nodeXML.GetAttribute("ClearEdgeSpeed"));
                curParameters.ClearEdgeThickness = Double.Parse(nodeXML.GetAttribute("ClearEdgeThickness"));

                curParameters.BrokenSkinSpeed = Double.Parse(nodeXML.GetAttribute("BrokenSkinSpeed"));
                curParameters.BrokenSkinThickness = Double.Parse(nodeXML.GetAttribute("BrokenSkinThickness"));
            }
            else
            {
                // Without the group, all four are set to -1 as a marker that the XML did not carry
                // them, instead of keeping the constructor values.
                curParameters.ClearEdgeSpeed = -1;
                curParameters.ClearEdgeThickness = -1;

                curParameters.BrokenSkinSpeed = -1;
                curParameters.BrokenSkinThickness = -1;
            }


            // A new dictionary is created on every call, so the result never carries earlier
            // entries and stays empty when MachineIdList is absent.
            curParameters.MachineIdDic = new Dictionary<netModel.Enum.MachineStyleEnum, string>();

            // SelectSingleNode with a plain name finds only a direct child called MachineIdList;
            // each of its MachineId children holds one style-to-id pair.
            var MachineIdListNode = (XmlElement)nodeXML.SelectSingleNode("MachineIdList");
            if (MachineIdListNode != null)
            {
                //序列化的时候不知道为什么会加一层 改动的话配套改动比较多
                foreach (XmlElement item in MachineIdListNode.SelectNodes("MachineId"))
                {
                    // MachineStyle must name a MachineStyleEnum member, and each style may appear
                    // once: Dictionary.Add throws ArgumentException on a repeated key. A missing
                    // Id attribute stores an empty string.
                    var style = (netModel.Enum.MachineStyleEnum)Enum.Parse(typeof(netModel.Enum.MachineStyleEnum), item.GetAttribute("MachineStyle"));
                    string val = item.GetAttribute("Id");
                    curParameters.MachineIdDic.Add(style, val);
                }
            }

            // The key is the same value stored in DoorHandleType, so two elements of the same type
            // produce equal keys.
            return new KeyValuePair<DoorHandlesType, CDoorHandleParam>(curType, curParameters);
        }

        /// <summary>
        /// Writes only the Directory attribute into a new DxfMillingParam element. The element is
        /// created by xmlDoc but not inserted anywhere; the caller must append it where it belongs.
        /// </summary>
        public static XmlElement GetDxfProcessingParamXmlElementFromParam(XmlDocument xmlDoc, DxfMillingParam DxfParam)
        {
            XmlElement elmObliqueSlot = xmlDoc.CreateElement("DxfMillingParam");
            elmObliqueSlot.SetAttribute("Directory", DxfParam.Directory);
            return elmObliqueSlot;
        }

        /// <summary>
        /// Reads Directory back as the only property, so no other DxfMillingParam state passes
        /// through this pair of methods. A missing attribute gives an empty string.
        /// </summary>
        public static DxfMillingParam GetDxfParamFromXmlElement(XmlNode nodeObliqueSlot, bool needMachineId)
        {
            XmlElement nodeXML = (XmlElement)nodeObliqueSlot;
            DxfMillingParam ctrl = new DxfMillingParam() { Directory = nodeXML.GetAttribute("Directory") };
            return ctrl;
        }

        /// <summary>
        /// Serializes a LamelloParam into a new LamelloParam element that the caller must append.
        /// Attributes come first, followed by children in a fixed order: the custom CreateParam,
        /// one CreateParam per distinct standard name, LengthSetBoxs, CustomerPosCoors and
        /// CustomerDownPosCoors. Numbers are written with ToString in the current culture, and the
        /// reader's Double.TryParse and Parse also use the current culture, so a file written under
        /// one decimal separator and read under another may be read wrongly or not at all.
        /// </summary>
        public static XmlElement GetLamelloParamXmlElementFromParam(XmlDocument xmlDoc, LamelloParam lamelloParam, string parentGuIdCode = "")
        {
            #region 模板
            XmlElement elmLamello = xmlDoc.CreateElement("LamelloParam");
            // bool.ToString writes "True" or "False", which bool.Parse and bool.TryParse accept
            // without regard to case.
            elmLamello.SetAttribute("IsCreateFrontOrBack", lamelloParam.IsCreateFrontOrBack.ToString());
            elmLamello.SetAttribute("IsCreateFront", lamelloParam.IsCreateFront.ToString());   //自定义时才使用
            elmLamello.SetAttribute("IsStandardDef", lamelloParam.IsStandardDef.ToString());
            elmLamello.SetAttribute("IsDirX", lamelloParam.IsDirX.ToString());
            elmLamello.SetAttribute("StandardSelected", lamelloParam.StandardSelected.ToString());
            elmLamello.SetAttribute("ObliqueSurfaceHeight", lamelloParam.ObliqueSurfaceHeight.ToString());
            elmLamello.SetAttribute("isDownPos", lamelloParam.isDownPos.ToString());
            elmLamello.SetAttribute("CreateType", lamelloParam.CreateType.ToString());   //自定义时才使用
            elmLamello.SetAttribute("DistanceXDown", lamelloParam.DistanceXDown.ToString());
            elmLamello.SetAttribute("DistanceXUp", lamelloParam.DistanceXUp.ToString());
            elmLamello.SetAttribute("SpaceBetweenHole", lamelloParam.SpaceBetweenHole.ToString());
            elmLamello.SetAttribute("IsOblique", lamelloParam.IsOblique.ToString());
            // Enum ToString writes the member name, or the number when no member matches, and
            // Enum.TryParse in the reader accepts either form.
            elmLamello.SetAttribute("CurFace", lamelloParam.CurFace.ToString());
            elmLamello.SetAttribute("MachineId", lamelloParam.MachineId.ToString());
            elmLamello.SetAttribute("ObliqueHoleMachineId", lamelloParam.ObliqueHoleMachineId.ToString());
            elmLamello.SetAttribute("HoleMachineId", lamelloParam.HoleMachineId.ToString());

            // Only one of two attribute groups is written: XOffset, YOffset and HoleDiameter when
            // IsCreateFrontOrBack is true, otherwise ZCoor, SideOffset and HoleType. On reading,
            // the group that was not written keeps the new LamelloParam's defaults, because those
            // reads use TryParse.
            if (lamelloParam.IsCreateFrontOrBack)
            {
                elmLamello.SetAttribute("XOffset", lamelloParam.XOffset.ToString());   //自定义时才使用
                elmLamello.SetAttribute("YOffset", lamelloParam.YOffset.ToString());   //自定义时才使用
                elmLamello.SetAttribute("HoleDiameter", lamelloParam.HoleDiameter.ToString());   //自定义时才使用
            }
            else
            {
                elmLamello.SetAttribute("ZCoor", lamelloParam.ZCoor.ToString());   //自定义时才使用
                elmLamello.SetAttribute("SideOffset", lamelloParam.SideOffset.ToString());   //自定义时才使用
                elmLamello.SetAttribute("HoleType", lamelloParam.HoleType.ToString());   //自定义时才使用
            }
            elmLamello.SetAttribute("ArrowFace", lamelloParam.ArrowFace.ToString());
            elmLamello.SetAttribute("Direction", lamelloParam.Direction.ToString());
            elmLamello.SetAttribute("ToolNo", lamelloParam.ToolNo);
            elmLamello.SetAttribute("ToolNoForLockHole", lamelloParam.ToolNoForLockHole);

            // The hypotenuse attributes, IsHypotenuseCustomize included, are written only when it
            // is true, so on a round trip the reader builds HypotenuseStartEndPoint only for such
            // elements.
            if (lamelloParam.IsHypotenuseCustomize)
            {
                elmLamello.SetAttribute("IsHypotenuseCustomize", lamelloParam.IsHypotenuseCustomize.ToString());
                if (lamelloParam.HypotenuseStartEndPoint != null)
                {
                    // The "0.00" format rounds each coordinate to two decimals, so 12.3456 is
                    // stored as "12.35" and the point does not round-trip exactly.
                    elmLamello.SetAttribute("HypotenuseStartEndPoint1X", lamelloParam.HypotenuseStartEndPoint.Item1.X.ToString("0.00"));
                    elmLamello.SetAttribute("HypotenuseStartEndPoint1Y", lamelloParam.HypotenuseStartEndPoint.Item1.Y.ToString("0.00"));
                    elmLamello.SetAttribute("HypotenuseStartEndPoint2X", lamelloParam.HypotenuseStartEndPoint.Item2.X.ToString("0.00"));
                    elmLamello.SetAttribute("HypotenuseStartEndPoint2Y", lamelloParam.HypotenuseStartEndPoint.Item2.Y.ToString("0.00"));
                }

                elmLamello.SetAttribute("IsClockWise", lamelloParam.IsClockWise.ToString());
            }
            #endregion

            #region 自定义
            // The custom parameters become the first CreateParam child, named by Custom.Name. The
            // reader sends a CreateParam into Custom only when its Name is exactly "Custom"; any
            // other name is read back as a standard.
            XmlElement elmCreateParamTemplate = xmlDoc.CreateElement("CreateParam");
            elmCreateParamTemplate.SetAttribute("Name", lamelloParam.Custom.Name);   //自定义时才使用
            elmCreateParamTemplate.SetAttribute("Length", lamelloParam.Custom.Length.ToString());   //自定义时才使用
            elmCreateParamTemplate.SetAttribute("MaxDepth", lamelloParam.Custom.MaxDepth.ToString());   //自定义时才使用
            elmCreateParamTemplate.SetAttribute("JumpingDistance", lamelloParam.Custom.JumpingDistance.ToString());   //自定义时才使用
            elmCreateParamTemplate.SetAttribute("HoleOffset", lamelloParam.Custom.HoleOffset.ToString());   //自定义时才使用
            // IsProcess is written both on this child and on the parent;
            // GetLamelloParamFromXmlElement reads it from the parent attribute.
            elmCreateParamTemplate.SetAttribute("IsProcess", lamelloParam.IsProcess.ToString());
            elmLamello.SetAttribute("IsProcess", lamelloParam.IsProcess.ToString());
            elmLamello.AppendChild(elmCreateParamTemplate);

            #endregion

            #region  标准
            // A standard is skipped when a CreateParam with the same Name is already a child. At
            // this point the children are only the custom entry and the standards already written,
            // because the container elements are appended later. For example, with Custom.Name
            // "Custom" and standards named A, B, A and Custom, only A and B are written.
            foreach (var temp in lamelloParam.Standards)
            {
                bool flag = false;
                for (int i = 0; i < elmLamello.ChildNodes.Count; i++)
                {
                    // Every child so far is a CreateParam element made in this method, so the
                    // as-cast does not yield null here.
                    if ((elmLamello.ChildNodes[i] as XmlElement).GetAttribute("Name") == temp.Name)
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag)
                    continue;

                XmlElement elmCreateParam = xmlDoc.CreateElement("CreateParam");
                elmCreateParam.SetAttribute("Name", temp.Name);   //自定义时才使用
                elmCreateParam.SetAttribute("Length", temp.Length.ToString());   //自定义时才使用
                elmCreateParam.SetAttribute("MaxDepth", temp.MaxDepth.ToString());   //自定义时才使用
                elmCreateParam.SetAttribute("JumpingDistance", temp.JumpingDistance.ToString());   //自定义时才使用
                elmCreateParam.SetAttribute("HoleOffset", temp.HoleOffset.ToString());   //自定义时才使用
                elmLamello.AppendChild(elmCreateParam);
            }

            #endregion 

            #region 锁体列  锁体只有下面几个需要填
            #region 长度列框

            // Each LengthSetBox records a length range from LengthMin to LengthMax together with a
            // Num. The container is written even when the list is empty, and the reader then
            // yields an empty list.
            XmlElement elmLengthSetBoxs = xmlDoc.CreateElement("LengthSetBoxs");
            foreach (CDoorGemelLengthSetParam temp in lamelloParam.LengthSetBox)
            {
                XmlElement elmLengthSetBox = xmlDoc.CreateElement("LengthSetBox");
                elmLengthSetBox.SetAttribute("LengthMax", temp.LengthMax.ToString());
                elmLengthSetBox.SetAttribute("LengthMin", temp.LengthMin.ToString());
                elmLengthSetBox.SetAttribute("Num", temp.Num.ToString());
                elmLengthSetBoxs.AppendChild(elmLengthSetBox);
            }
            elmLamello.AppendChild(elmLengthSetBoxs);
            #endregion
            #region 正面 坐标列
            // The front and back lists use the same CustomerPosCoor child name; only the container
            // name, CustomerPosCoors or CustomerDownPosCoors, tells them apart, so the reader must
            // look them up through their container.
            XmlElement elmCustomerPosCoors = xmlDoc.CreateElement("CustomerPosCoors");
            foreach (BaseCustomerPositionInfo temp in lamelloParam.CustomerPosCoors)
            {
                XmlElement elmCustomerPosCoor = xmlDoc.CreateElement("CustomerPosCoor");
                elmCustomerPosCoor.SetAttribute("Index", temp.Index.ToString());
                elmCustomerPosCoor.SetAttribute("Position", temp.Position.ToString());
                elmCustomerPosCoor.SetAttribute("PositionDown", temp.PositionDown.ToString());
                elmCustomerPosCoors.AppendChild(elmCustomerPosCoor);
            }
            elmLamello.AppendChild(elmCustomerPosCoors);
            #endregion
            #region 开背面坐标列
            XmlElement elmCustomerDownPosCoors = xmlDoc.CreateElement("CustomerDownPosCoors");
            foreach (BaseCustomerPositionInfo temp in lamelloParam.CustomerDownPosCoors)
            {
                XmlElement elmCustomerPosCoor = xmlDoc.CreateElement("CustomerPosCoor");
                elmCustomerPosCoor.SetAttribute("Index", temp.Index.ToString());
                elmCustomerPosCoor.SetAttribute("Position", temp.Position.ToString());
                elmCustomerPosCoor.SetAttribute("PositionDown", temp.PositionDown.ToString());
                elmCustomerDownPosCoors.AppendChild(elmCustomerPosCoor);
            }
            elmLamello.AppendChild(elmCustomerDownPosCoors);
            #endregion
            #endregion

            return elmLamello;
        }

        /// <summary>
        /// Rebuilds a LamelloParam from an element in the layout written by
        /// GetLamelloParamXmlElementFromParam, starting from a new object so every absent value
        /// keeps its default. Two reading styles are mixed: TryParse reads keep the default when
        /// the attribute is missing or malformed, while HasAttribute-guarded Parse reads throw when
        /// the attribute is present but malformed. Machine ids are read whenever present, whatever
        /// needMachineId holds.
        /// </summary>
        public static LamelloParam GetLamelloParamFromXmlElement(XmlNode nodeLamello, bool needMachineId)
        {
            bool curValue;
            XmlElement nodeXML = (XmlElement)nodeLamello;
            LamelloParam olRes = new LamelloParam();
            // On failure the ternary writes the property back to itself. For example, a missing
            // IsDirX passes "" to bool.TryParse, which returns false, so IsDirX keeps its
            // constructor value.
            olRes.IsCreateFrontOrBack = bool.TryParse(nodeXML.GetAttribute("IsCreateFrontOrBack"), out curValue) ? curValue : olRes.IsCreateFrontOrBack;
            olRes.IsCreateFront = bool.TryParse(nodeXML.GetAttribute("IsCreateFront"), out curValue) ? curValue : olRes.IsCreateFront;
            olRes.IsStandardDef = bool.TryParse(nodeXML.GetAttribute("IsStandardDef"), out curValue) ? curValue : olRes.IsStandardDef;
            olRes.IsDirX = bool.TryParse(nodeXML.GetAttribute("IsDirX"), out curValue) ? curValue : olRes.IsDirX;
            olRes.IsProcess = bool.TryParse(nodeXML.GetAttribute("IsProcess"), out curValue) ? curValue : olRes.IsProcess;

            int val;
            olRes.StandardSelected = int.TryParse(nodeXML.GetAttribute("StandardSelected"), out val) ? val : olRes.StandardSelected;
            olRes.CreateType = int.TryParse(nodeXML.GetAttribute("CreateType"), out val) ? val : olRes.CreateType;
            olRes.HoleType = int.TryParse(nodeXML.GetAttribute("HoleType"), out val) ? val : olRes.HoleType;
            if (nodeXML.HasAttribute("ToolNo"))
            {
                olRes.ToolNo = nodeXML.GetAttribute("ToolNo");
            }
            if (nodeXML.HasAttribute("ToolNoForLockHole"))
            {
                olRes.ToolNoForLockHole = nodeXML.GetAttribute("ToolNoForLockHole");
            }
            if (nodeXML.HasAttribute("MachineId"))
            {
                olRes.MachineId = nodeXML.GetAttribute("MachineId");
            }
            if (nodeXML.HasAttribute("ObliqueHoleMachineId"))
            {
                olRes.ObliqueHoleMachineId = nodeXML.GetAttribute("ObliqueHoleMachineId");
            }
            if (nodeXML.HasAttribute("HoleMachineId")) {
                olRes.HoleMachineId = nodeXML.GetAttribute("HoleMachineId");
            }
            // isDownPos, IsOblique and SpaceBetweenHole use Parse, so unlike the TryParse fields,
            // a present but malformed value throws FormatException.
            if (nodeXML.HasAttribute("isDownPos"))
            {
                olRes.isDownPos = bool.Parse(nodeXML.GetAttribute("isDownPos"));
            }
            // The points tuple is built whenever the IsHypotenuseCustomize attribute exists, even
            // when its value is false.
            if (nodeXML.HasAttribute("IsHypotenuseCustomize"))
            {
                olRes.IsHypotenuseCustomize = bool.Parse(nodeXML.GetAttribute("IsHypotenuseCustomize"));
                if (nodeXML.HasAttribute("IsClockWise"))
                {
                    olRes.IsClockWise = bool.Parse(nodeXML.GetAttribute("IsClockWise"));
                }
                // Each coordinate starts as NaN and stays NaN when its attribute is missing. For
                // example, if only HypotenuseStartEndPoint1X is present, the first point has a
                // real X and a NaN Y, and the second point is NaN, NaN.
                netDxf.Vector2 item1 = netDxf.Vector2.NaN;
                netDxf.Vector2 item2 = netDxf.Vector2.NaN;
                if (nodeXML.HasAttribute("HypotenuseStartEndPoint1X"))
                {
                    item1.X = Double.Parse(nodeXML.GetAttribute("HypotenuseStartEndPoint1X"));
                }
                if (nodeXML.HasAttribute("HypotenuseStartEndPoint1Y"))
                {
                    item1.Y = Double.Parse(nodeXML.GetAttribute("HypotenuseStartEndPoint1Y"));
                }
                if (nodeXML.HasAttribute("HypotenuseStartEndPoint2X"))
                {
                    item2.X = Double.Parse(nodeXML.GetAttribute("HypotenuseStartEndPoint2X"));
                }
                if (nodeXML.HasAttribute("HypotenuseStartEndPoint2Y"))
                {
                    item2.Y = Double.Parse(nodeXML.GetAttribute("HypotenuseStartEndPoint2Y"));
                }

                olRes.HypotenuseStartEndPoint = new Tuple<netDxf.Vector2, netDxf.Vector2>(item1, item2);
            }
            // The face and direction flags keep their defaults when an attribute is absent or not
            // a valid OperatePlaneFlags value. Unlike the door-handle reader, ArrowFace is kept as
            // read, without a CheckArrowFace call.
            OperatePlaneFlags curCurFace;
            if (Enum.TryParse(nodeXML.GetAttribute("CurFace"), out curCurFace))
            {
                olRes.CurFace = curCurFace;
            }
            OperatePlaneFlags curDirection;
            if (Enum.TryParse(nodeXML.GetAttribute("Direction"), out curDirection))
            {
                olRes.Direction = curDirection;
            }
            OperatePlaneFlags curArrowFace;
            if (Enum.TryParse(nodeXML.GetAttribute("ArrowFace"), out curArrowFace))
            {
                olRes.ArrowFace = curArrowFace;
            }


            // The out variable is shared, but each assignment uses its own TryParse result, so no
            // value carries over from one line to the next.
            double value;
            olRes.DistanceXDown = Double.TryParse(nodeXML.GetAttribute("DistanceXDown"), out value) ? value : olRes.DistanceXDown;
            olRes.DistanceXUp = Double.TryParse(nodeXML.GetAttribute("DistanceXUp"), out value) ? value : olRes.DistanceXUp;
            olRes.ZCoor = Double.TryParse(nodeXML.GetAttribute("ZCoor"), out value) ? value : olRes.ZCoor;
            olRes.XOffset = Double.TryParse(nodeXML.GetAttribute("XOffset"), out value) ? value : olRes.XOffset;
            olRes.YOffset = Double.TryParse(nodeXML.GetAttribute("YOffset"), out value) ? value : olRes.YOffset;
            olRes.SideOffset = Double.TryParse(nodeXML.GetAttribute("SideOffset"), out value) ? value : olRes.SideOffset;
            olRes.ObliqueSurfaceHeight = Double.TryParse(nodeXML.GetAttribute("ObliqueSurfaceHeight"), out value) ? value : olRes.ObliqueSurfaceHeight;
            olRes.HoleDiameter = Double.TryParse(nodeXML.GetAttribute("HoleDiameter"), out value) ? value : olRes.HoleDiameter;
            if (nodeXML.HasAttribute("IsOblique"))
            {
                olRes.IsOblique = bool.Parse(nodeXML.GetAttribute("IsOblique"));
            }
            if (nodeXML.HasAttribute("SpaceBetweenHole"))
            {
                olRes.SpaceBetweenHole = double.Parse(nodeXML.GetAttribute("SpaceBetweenHole"));
            }
            // Each child is cast to XmlElement, so the element must have only element children; a
            // text or comment node would make the cast throw. Elements not called CreateParam,
            // such as LengthSetBoxs, and CreateParam elements without a Name are skipped.
            foreach (XmlElement item in nodeXML.ChildNodes)
            {
                string name = item.GetAttribute("Name");
                if (item.Name != "CreateParam" || string.IsNullOrEmpty(name))
                    continue;
                if (name == "Custom")
                    ReadLamelloCreateParamStatic(olRes.Custom, item);
                else
                {
                    LamelloCreateParam subParam = new LamelloCreateParam();
                    ReadLamelloCreateParamStatic(subParam, item);
                    // Standards is not cleared first. A standard the new object already holds
                    // therefore wins over a same-named one in the XML, and a later duplicate name
                    // in the XML is ignored.
                    if(!olRes.Standards.Exists(p=>{ return p.Name == subParam.Name; }))
                        olRes.Standards.Add(subParam);
                }

            }
            #region 锁体列
            #region 长度列框
            // Each of the three lists is cleared before reading, so the result holds only the
            // XML's entries, or none when the container is missing.
            olRes.LengthSetBox.Clear();
            var LengthSetBoxsNode = (XmlElement)nodeXML.SelectSingleNode("LengthSetBoxs");
            if (LengthSetBoxsNode != null)
            {
                foreach (XmlElement item in LengthSetBoxsNode.SelectNodes("LengthSetBox"))
                {
                    CDoorGemelLengthSetParam param = new CDoorGemelLengthSetParam();
                    // Inside a present LengthSetBox every attribute is required; a missing
                    // LengthMax, LengthMin or Num throws, and no check is made that LengthMin does
                    // not exceed LengthMax.
                    param.LengthMax = Double.Parse(item.GetAttribute("LengthMax"));
                    param.LengthMin = Double.Parse(item.GetAttribute("LengthMin"));
                    param.Num = int.Parse(item.GetAttribute("Num"));
                    olRes.LengthSetBox.Add(param);
                }
            }
            #endregion 
            #region 正面 坐标列
            olRes.CustomerPosCoors.Clear();
            var CustomerPosCoorsNode = (XmlElement)nodeXML.SelectSingleNode("CustomerPosCoors");
            if (CustomerPosCoorsNode != null)
            {
                // SelectNodes with a relative name matches only the direct CustomerPosCoor
                // children of this container, so front entries never mix with back entries. Index,
                // Position and PositionDown are all required.
                foreach (XmlElement item in CustomerPosCoorsNode.SelectNodes("CustomerPosCoor"))
                {
                    BaseCustomerPositionInfo param = new BaseCustomerPositionInfo();
                    param.Index = int.Parse(item.GetAttribute("Index"));
                    param.Position = Double.Parse(item.GetAttribute("Position"));
                    param.PositionDown = Double.Parse(item.GetAttribute("PositionDown"));
                    olRes.CustomerPosCoors.Add(param);
                }
            }

            #endregion 
            #region 开背面坐标列
            olRes.CustomerDownPosCoors.Clear();
            var CustomerDownPosCoorsNode = (XmlElement)nodeXML.SelectSingleNode("CustomerDownPosCoors");
            if (CustomerDownPosCoorsNode != null)
            {
                foreach (XmlElement item in CustomerDownPosCoorsNode.SelectNodes("CustomerPosCoor"))
                {
                    BaseCustomerPositionInfo param = new BaseCustomerPositionInfo();
                    param.Index = int.Parse(item.GetAttribute("Index"));
                    param.Position = Double.Parse(item.GetAttribute("Position"));
                    param.PositionDown = Double.Parse(item.GetAttribute("PositionDown"));
                    olRes.CustomerDownPosCoors.Add(param);
                }
            }
            #endregion
            #endregion 
            return olRes;
        }
    }
}
