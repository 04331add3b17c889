/*
 * Converts machining parameters to and from XML attributes for slots, pocket milling, side R
 * corners, door hinge slots and door handles. Each reader creates a fresh parameter object and
 * fills it from attributes. Enum attributes use TryParse and fall back to a default. Optional
 * attributes are guarded by HasAttribute. Required numbers and flags use Parse, so a missing or
 * malformed value throws and aborts the whole read. Each writer creates a fixed-name element on
 * the given XmlDocument and writes properties as strings with ToString, so numbers are read and
 * written in the current culture's format. The door hinge writer and reader also nest and read a
 * BaseCenterInfo child element.
 */
using netCore;
using netDxf;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.Param;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Xml;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 复制xml中的param数据
        /// </summary>
        /// <param name="elementNode"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CSlotParam GetSlotParamFromXml(XmlNode elementNode, bool needMachineId)
        {
            // The node must be an XmlElement, because the cast throws an InvalidCastException for
            // any other node type, such as a text or comment node.
            var slot = (XmlElement)elementNode;
            CSlotParam slotParam = new CSlotParam();
            // A missing or unrecognised Face attribute makes TryParse fail, so Face falls back to
            // LeftFaceInCenter. Enum.TryParse also accepts numeric text, so "0" parses to
            // whichever flag has the value zero.
            if (Enum.TryParse<OperatePlaneFlags>(slot.GetAttribute("Face"), out OperatePlaneFlags operatePlaneFlags))
            {
                slotParam.Face = operatePlaneFlags;
            }
            else
            {
                slotParam.Face = OperatePlaneFlags.LeftFaceInCenter;
            }
            // CurFace uses the same fallback as Face, LeftFaceInCenter, when the attribute is
            // absent or not a valid flag name.
            if (Enum.TryParse<OperatePlaneFlags>(slot.GetAttribute("CurFace"), out OperatePlaneFlags operatePlaneFlags1))
            {
                slotParam.CurFace = operatePlaneFlags1;
            }
            else
            {
                slotParam.CurFace = OperatePlaneFlags.LeftFaceInCenter;
            }
            //是否是斜槽加工
            if (Enum.TryParse<OperatePlaneFlags>(slot.GetAttribute("ObliqueFace"), out OperatePlaneFlags operatePlaneFlags2))
            {
                slotParam.ObliqueFace = operatePlaneFlags2;
            }
            else
            {
                // Unlike Face and CurFace, a missing ObliqueFace falls back to None rather than to
                // a face flag.
                slotParam.ObliqueFace = OperatePlaneFlags.None;
            }
            // Optional flags are only read when the attribute exists, and otherwise keep the value
            // CSlotParam starts with. bool.Parse accepts "True" or "False" in any case but throws
            // FormatException on anything else, so a present but malformed value stops the read.
            if (slot.HasAttribute("IsObliqueFace"))
            {
                slotParam.IsObliqueFace = bool.Parse(slot.GetAttribute("IsObliqueFace"));
            }
            if (slot.HasAttribute("IsObliqueSlot"))
            {
                slotParam.IsObliqueSlot = bool.Parse(slot.GetAttribute("IsObliqueSlot"));
            }

            // ObliqueAngle and DepthLeave are optional. Double.Parse reads them in the current
            // culture, matching how the writer below formats them.
            if (slot.HasAttribute("ObliqueAngle"))
            {
                slotParam.ObliqueAngle = Double.Parse(slot.GetAttribute("ObliqueAngle"));
            }
            if (slot.HasAttribute("DepthLeave"))
            {
                slotParam.DepthLeave = Double.Parse(slot.GetAttribute("DepthLeave"));
            }



            if (slot.HasAttribute("NeedSideSlot"))
            {
                slotParam.NeedSideSlot = bool.Parse(slot.GetAttribute("NeedSideSlot"));
            }

            // CleanEdgeDirection is parsed as an integer, so a decimal value such as "1.5" throws.
            if (slot.HasAttribute("CleanEdgeDirection"))
            {
                slotParam.CleanEdgeDirection = int.Parse(slot.GetAttribute("CleanEdgeDirection"));
            }

            // The clear-edge and broken-skin thickness and speed values are optional doubles. When
            // the attribute is absent, the starting value is kept.
            if (slot.HasAttribute("ClearEdgeThickness"))
            {
                slotParam.ClearEdgeThickness = double.Parse(slot.GetAttribute("ClearEdgeThickness"));
            }

            if (slot.HasAttribute("ClearEdgeSpeed"))
            {
                slotParam.ClearEdgeSpeed = Double.Parse(slot.GetAttribute("ClearEdgeSpeed"));
            }
            if (slot.HasAttribute("BrokenSkinThickness"))
            {
                slotParam.BrokenSkinThickness = Double.Parse(slot.GetAttribute("BrokenSkinThickness"));
            }
            if (slot.HasAttribute("BrokenSkinSpeed"))
            {
                slotParam.BrokenSkinSpeed = Double.Parse(slot.GetAttribute("BrokenSkinSpeed"));
            }

            // Direction falls back to FrontFaceInCenter and ArrowFace to BottomFaceInCenter. Each
            // of the four face-like enums here has its own default.
            if (Enum.TryParse<OperatePlaneFlags>(slot.GetAttribute("Direction"), out OperatePlaneFlags operatePlaneFlags3))
            {
                slotParam.Direction = operatePlaneFlags3;
            }
            else
            {
                slotParam.Direction = OperatePlaneFlags.FrontFaceInCenter;
            }
            if (Enum.TryParse<OperatePlaneFlags>(slot.GetAttribute("ArrowFace"), out OperatePlaneFlags operatePlaneFlags4))
            {
                slotParam.ArrowFace = operatePlaneFlags4;
            }
            else
            {
                slotParam.ArrowFace = OperatePlaneFlags.BottomFaceInCenter;
            }
            // These spacing attributes are single-statement optional reads. SpaceNum must be an
            // integer string and SpaceBetweenSlot a double.
            if (slot.HasAttribute("IsDistanceMiddle"))
                slotParam.IsDistanceMiddle = bool.Parse(slot.GetAttribute("IsDistanceMiddle"));

            if (slot.HasAttribute("SpaceNum"))
                slotParam.SpaceNum = int.Parse(slot.GetAttribute("SpaceNum"));
            if (slot.HasAttribute("SpaceBetweenSlot"))
                slotParam.SpaceBetweenSlot = double.Parse(slot.GetAttribute("SpaceBetweenSlot"));
            if (slot.HasAttribute("CreateUpDownMeanWhile"))
                slotParam.CreateUpDownMeanWhile = bool.Parse(slot.GetAttribute("CreateUpDownMeanWhile"));
            // ChangeableFactor is untouched when the attribute is missing. When the attribute is
            // present but does not parse, it is reset to the enum's zero value, not left at its
            // starting value.
            if (slot.HasAttribute("ChangeableFactor"))
            {
                if (Enum.TryParse(slot.GetAttribute("ChangeableFactor"), out ChangeableFactor outChangeableFactor))
                {
                    slotParam.ChangeableFactor = outChangeableFactor;
                }
                else
                {
                    slotParam.ChangeableFactor = default(ChangeableFactor);
                }
            }

            // SlotLen is optional, unlike Width and Depth below.
            if (slot.HasAttribute("SlotLen"))
            {
                slotParam.SlotLen = Double.Parse(slot.GetAttribute("SlotLen"));
            }

            // These six attributes have no HasAttribute guard. A missing one reaches Parse as a
            // non-number and throws, so every input element must carry IsVertical, Offset,
            // BuckleLenL, BuckleLenR, Width and Depth. GetSlotParamXmlElementFromParam always
            // writes them.
            slotParam.IsVertical = bool.Parse(slot.GetAttribute("IsVertical"));
            slotParam.Offset = Double.Parse(slot.GetAttribute("Offset"));
            slotParam.BuckleLenL = Double.Parse(slot.GetAttribute("BuckleLenL"));
            slotParam.BuckleLenR = Double.Parse(slot.GetAttribute("BuckleLenR"));
            slotParam.Width = Double.Parse(slot.GetAttribute("Width"));
            slotParam.Depth = Double.Parse(slot.GetAttribute("Depth"));
            // IsProcess uses TryParse, so a missing or invalid value leaves whatever CSlotParam
            // was constructed with, instead of throwing like its neighbours.
            slotParam.IsProcess = bool.TryParse(slot.GetAttribute("IsProcess"), out var outIsProcess) ? outIsProcess : slotParam.IsProcess;

            if (slot.HasAttribute("Radius"))
            {
                slotParam.Radius = Double.Parse(slot.GetAttribute("Radius"));
            }

            // ToolNum is stored as raw text with no parsing.
            if (slot.HasAttribute("ToolNum"))
            {
                slotParam.ToolNum = slot.GetAttribute("ToolNum");
            }


            // ForwardOrBackwardMilling, ProcessingSpeed and DownSpeed are optional and must be
            // integer strings when present.
            if (slot.HasAttribute("ForwardOrBackwardMilling"))
                slotParam.ForwardOrBackwardMilling = int.Parse(slot.GetAttribute("ForwardOrBackwardMilling"));

            if (slot.HasAttribute("ProcessingSpeed"))
            {
                slotParam.ProcessingSpeed = int.Parse(slot.GetAttribute("ProcessingSpeed"));
            }
            if (slot.HasAttribute("DownSpeed"))
            {
                slotParam.DownSpeed = int.Parse(slot.GetAttribute("DownSpeed"));
            }

            return slotParam;
        }

        /// <summary>
        /// 获取槽参数的xml
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="slotParam"></param>
        /// <returns></returns>
        public static XmlElement GetSlotParamXmlElementFromParam(XmlDocument xmlDoc, CSlotParam slotParam,string parentGuIdCode="")
        {
            // Writes every slot property unconditionally, under the same attribute names
            // GetSlotParamFromXml reads. Its output therefore satisfies that reader's required
            // attributes. Enums are written by name and bools as "True"/"False", which
            // Enum.TryParse and bool.Parse accept.
            var element = xmlDoc.CreateElement("SlotParam");
            element.SetAttribute("Face", slotParam.Face.ToString());
            element.SetAttribute("ObliqueFace", slotParam.ObliqueFace.ToString());
            element.SetAttribute("IsObliqueFace", slotParam.IsObliqueFace.ToString());
            element.SetAttribute("IsObliqueSlot", slotParam.IsObliqueSlot.ToString());
            element.SetAttribute("ObliqueAngle", slotParam.ObliqueAngle.ToString());
            element.SetAttribute("DepthLeave", slotParam.DepthLeave.ToString());
            element.SetAttribute("CurFace", slotParam.CurFace.ToString());
            element.SetAttribute("Direction", slotParam.Direction.ToString());
            element.SetAttribute("ArrowFace", slotParam.ArrowFace.ToString());
            element.SetAttribute("IsDistanceMiddle", slotParam.IsDistanceMiddle.ToString());
            element.SetAttribute("SpaceNum", slotParam.SpaceNum.ToString());
            element.SetAttribute("SpaceBetweenSlot", slotParam.SpaceBetweenSlot.ToString());
            element.SetAttribute("IsVertical", slotParam.IsVertical.ToString());
            element.SetAttribute("Offset", slotParam.Offset.ToString());
            element.SetAttribute("BuckleLenL", slotParam.BuckleLenL.ToString());
            element.SetAttribute("BuckleLenR", slotParam.BuckleLenR.ToString());
            element.SetAttribute("ChangeableFactor", slotParam.ChangeableFactor.ToString());
            element.SetAttribute("SlotLen", slotParam.SlotLen.ToString());
            element.SetAttribute("Width", slotParam.Width.ToString());
            element.SetAttribute("Depth", slotParam.Depth.ToString());
            element.SetAttribute("Radius", slotParam.Radius.ToString());
            element.SetAttribute("ToolNum", (slotParam.ToolNum).ToString());
            element.SetAttribute("IsProcess", slotParam.IsProcess.ToString());
            element.SetAttribute("CreateUpDownMeanWhile", slotParam.CreateUpDownMeanWhile.ToString());
            element.SetAttribute("ForwardOrBackwardMilling", slotParam.ForwardOrBackwardMilling.ToString());
            element.SetAttribute("ProcessingSpeed", slotParam.ProcessingSpeed.ToString());
            element.SetAttribute("DownSpeed", slotParam.DownSpeed.ToString());
            element.SetAttribute("NeedSideSlot", slotParam.NeedSideSlot.ToString());
            element.SetAttribute("CleanEdgeDirection", slotParam.CleanEdgeDirection.ToString());
            element.SetAttribute("ClearEdgeSpeed", slotParam.ClearEdgeSpeed.ToString());
            element.SetAttribute("ClearEdgeThickness", slotParam.ClearEdgeThickness.ToString());
            element.SetAttribute("BrokenSkinSpeed", slotParam.BrokenSkinSpeed.ToString());
            element.SetAttribute("BrokenSkinThickness", slotParam.BrokenSkinThickness.ToString());
           

            // The element is created by xmlDoc but not inserted into it. The caller must append it
            // to a parent.
            return element;
        }
        /// <summary>
        /// 复制xml中的param数据
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static CPocketMillingParam GetPocketParamFromXmlElement(XmlElement element)
        {
            // Acts as a type gate. It returns null unless the element has IsFromPocketParam, whose
            // value is never read, or has FromParamType equal to 1. For example, FromParamType="5"
            // returns null, and FromParamType="x" fails TryParse, leaves 0 and also returns null.
            // Callers must handle a null result.
            CPocketMillingParam pocketParam = new CPocketMillingParam();
            if (!element.HasAttribute("IsFromPocketParam"))
            {
                if (element.HasAttribute("FromParamType"))
                {
                    int.TryParse(element.GetAttribute("FromParamType"), out int paramType);
                    if (paramType != 1) return null;
                }
                else
                {
                    return null;
                }
            }
            // The enum attributes carry a SubParam prefix and are optional. When a parse fails,
            // the value CPocketMillingParam was constructed with is kept.
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamDirection"), out OperatePlaneFlags operatePlaneFlagsDirection))
            {
                pocketParam.Direction = operatePlaneFlagsDirection;
            }
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamArrowFace"), out OperatePlaneFlags operatePlaneFlagsArrowFace))
            {
                pocketParam.ArrowFace = operatePlaneFlagsArrowFace;
            }
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamCurFace"), out OperatePlaneFlags operatePlaneFlagsCurFace))
            {
                pocketParam.CurFace = operatePlaneFlagsCurFace;
            }

            // MachineId is copied whenever present. This reader has no needMachineId switch.
            if (element.HasAttribute("MachineId"))
            {
                pocketParam.MachineId = element.GetAttribute("MachineId");
            }

            // SubParamAngle and SubParamDepth are required and throw if missing or not numeric.
            pocketParam.Angle = Double.Parse(element.GetAttribute("SubParamAngle"));

            pocketParam.Depth = Double.Parse(element.GetAttribute("SubParamDepth"));



            // SubParamIsCurFace, when present, overrides the CurFace parsed above: true maps to
            // VerticalDirection and false to ReverseDirection. Otherwise SubParamCurFace is parsed
            // again, giving the same result as the earlier read.
            if (element.HasAttribute("SubParamIsCurFace"))
            {
                bool isCurFace = bool.Parse(element.GetAttribute("SubParamIsCurFace"));
                pocketParam.CurFace = isCurFace == true ? OperatePlaneFlags.VerticalDirection : OperatePlaneFlags.ReverseDirection;
            }
            else
            {
                if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamCurFace"), out var curFace))
                {
                    pocketParam.CurFace = curFace;
                }
            }
            // SubParamIsProcess, SubParamLength and SubParamPocketMillingType are required. The
            // milling type must be an integer.
            pocketParam.IsProcess = Boolean.Parse(element.GetAttribute("SubParamIsProcess"));

            pocketParam.Length = Double.Parse(element.GetAttribute("SubParamLength"));


            pocketParam.PocketMillingType = int.Parse(element.GetAttribute("SubParamPocketMillingType"));
            if (element.HasAttribute("IsDistanceMiddle"))
                pocketParam.IsDistanceMiddle = bool.Parse(element.GetAttribute("IsDistanceMiddle"));
            if (element.HasAttribute("ForwardOrBackwardMilling"))
                pocketParam.ForwardOrBackwardMilling = int.Parse(element.GetAttribute("ForwardOrBackwardMilling"));
            // Both coordinates are required, while SideOffset and ZCoor below are optional.
            pocketParam.YCoor = Double.Parse(element.GetAttribute("SubParamYCoor"));
            pocketParam.XCoor = Double.Parse(element.GetAttribute("SubParamXCoor"));
            // TryParse writes straight into the field and sets it to 0 when parsing fails. A
            // present but malformed SideOffset or ZCoor therefore becomes 0, not the constructed
            // value.
            if (element.HasAttribute("SideOffset"))
            {
                double.TryParse(element.GetAttribute("SideOffset"), out pocketParam.SideOffset);
            }
            if (element.HasAttribute("ZCoor"))
            {
                double.TryParse(element.GetAttribute("ZCoor"), out pocketParam.ZCoor);
            }

            // Width and Radius are required. SetToolNum is read without a guard, so a missing
            // attribute yields an empty tool number rather than an exception.
            pocketParam.Width = Double.Parse(element.GetAttribute("SubParamWidth"));
            pocketParam.Radius = Double.Parse(element.GetAttribute("SubParamRadius"));
            pocketParam.SetToolNum = element.GetAttribute("SubParamSetToolNum");

            // As with SideOffset, a present but malformed speed becomes 0 through TryParse's
            // failure value, while an absent attribute leaves the field unchanged.
            if (element.HasAttribute("SubParamProcessingSpeed"))
            {
                Double.TryParse(element.GetAttribute("SubParamProcessingSpeed"), out pocketParam.ProcessingSpeed);
            }

            if (element.HasAttribute("SubParamDownSpeed"))
            {
                Double.TryParse(element.GetAttribute("SubParamDownSpeed"), out pocketParam.DownSpeed);
            }

            // ToolNoClearEdge is read unguarded and becomes empty when the attribute is missing.
            pocketParam.ToolNoClearEdge = element.GetAttribute("SubParamToolNoClearEdge");

            // The inner-craft settings are all optional and keep their constructed values when
            // absent. InnerDepth, InnerHeight and MachiningSpeed throw only if present and
            // malformed.
            if (element.HasAttribute("IsInnerCraftEnable"))
                pocketParam.IsInnerCraftEnable = bool.Parse(element.GetAttribute("IsInnerCraftEnable"));
            if (element.HasAttribute("InnerDepth"))
                pocketParam.InnerDepth = double.Parse(element.GetAttribute("InnerDepth"));
            if (element.HasAttribute("InnerHeight"))
                pocketParam.InnerHeight = double.Parse(element.GetAttribute("InnerHeight"));
            if (element.HasAttribute("MachiningSpeed"))
                pocketParam.MachiningSpeed = double.Parse(element.GetAttribute("MachiningSpeed"));

            if (element.HasAttribute("InnerCraftToolNo"))
                pocketParam.InnerCraftToolNo = element.GetAttribute("InnerCraftToolNo");

            if (element.HasAttribute("IsSinglySet"))
                pocketParam.IsSinglySet = bool.Parse(element.GetAttribute("IsSinglySet"));

            // Radius1 to Radius4 are independent optional doubles. Any subset may be present.
            if (element.HasAttribute("Radius1"))
                pocketParam.Radius1 = double.Parse(element.GetAttribute("Radius1"));

            if (element.HasAttribute("Radius2"))
                pocketParam.Radius2 = double.Parse(element.GetAttribute("Radius2"));

            if (element.HasAttribute("Radius3"))
                pocketParam.Radius3 = double.Parse(element.GetAttribute("Radius3"));

            if (element.HasAttribute("Radius4"))
                pocketParam.Radius4 = double.Parse(element.GetAttribute("Radius4"));


            // Ensures AutoLine exists before its members are assigned below, so the auto-line
            // reads cannot hit a null reference even if the constructor leaves it unset.
            if(pocketParam.AutoLine == null) pocketParam.AutoLine = new ParamAutoLineForMilling();
            if (element.HasAttribute("NeedAutoLine"))
                pocketParam.AutoLine.NeedAutoLine = bool.Parse(element.GetAttribute("NeedAutoLine"));

            // Each auto-line setting is optional and set only when its attribute exists.
            if (element.HasAttribute("AutoLineDistance")) pocketParam.AutoLine.AutoLineDistance = double.Parse(element.GetAttribute("AutoLineDistance"));
            if (element.HasAttribute("InLineAngle")) pocketParam.AutoLine.InLineAngle = double.Parse(element.GetAttribute("InLineAngle"));
            if (element.HasAttribute("InLineLen")) pocketParam.AutoLine.InLineLen = double.Parse(element.GetAttribute("InLineLen"));
            if (element.HasAttribute("OutLineAngle")) pocketParam.AutoLine.OutLineAngle = double.Parse(element.GetAttribute("OutLineAngle"));
            if (element.HasAttribute("OutLineLen")) pocketParam.AutoLine.OutLineLen = double.Parse(element.GetAttribute("OutLineLen"));

            return pocketParam;
        }

        /// <summary>
        /// 复制xml中的param数据
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static CSideRCornerParam GetSideRCornerParamFromXmlElement(XmlElement element)
        {
            // Stricter gate than the pocket reader: FromParamType must be present and equal to 5.
            // A missing attribute, another number or unparsable text (read as 0) all return null.
            CSideRCornerParam pocketParam = new CSideRCornerParam();
            if (element.HasAttribute("FromParamType"))
            {
                int.TryParse(element.GetAttribute("FromParamType"), out int paramType);
                if (paramType != 5) return null;
            }
            else
            {
                return null;
            }
            // ZDirDatumFace comes from SubParamZDirDatumFace and Direction from SubParamDirection.
            // Both keep their constructed values when the attribute is missing or invalid.
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamZDirDatumFace"), out OperatePlaneFlags operatePlaneFlagsDirection))
            {
                pocketParam.ZDirDatumFace = operatePlaneFlagsDirection;
            }
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamDirection"), out OperatePlaneFlags operatePlaneFlagsArrowFace))
            {
                pocketParam.Direction = operatePlaneFlagsArrowFace;
            }

            // Radius, Depth, CornerStyle, ToolNo and the three position coordinates are required.
            // Any missing numeric one throws.
            pocketParam.Radius = Double.Parse(element.GetAttribute("SubParamRadius"));

            pocketParam.Depth = Double.Parse(element.GetAttribute("SubParamDepth"));

            pocketParam.CornerStyle = int.Parse(element.GetAttribute("SubParamCornerStyle"));
            pocketParam.ToolNo = element.GetAttribute("SubParamToolNo");
            // The three coordinates are written into the existing Position member one axis at a
            // time.
            pocketParam.Position.X = Double.Parse(element.GetAttribute("SubParamPositionX"));
            pocketParam.Position.Y = Double.Parse(element.GetAttribute("SubParamPositionY"));
            pocketParam.Position.Z = Double.Parse(element.GetAttribute("SubParamPositionZ"));

            // The attribute name keeps the property's spelling, MillingDirction, so both must
            // change together. The value is optional and must be an integer.
            if (element.HasAttribute("SubParamMillingDirction"))
            {
                pocketParam.MillingDirction = int.Parse(element.GetAttribute("SubParamMillingDirction"));
            }
            // SubParamIsProcess is required here, unlike the slot reader, which tolerates a
            // missing IsProcess.
            pocketParam.IsProcess = Boolean.Parse(element.GetAttribute("SubParamIsProcess"));

            return pocketParam;
        }



        #region 门槽铰
        /// <summary>
        /// 获取门槽铰的xml
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="doorholeParamSource"></param>
        /// <returns></returns>
        public static XmlElement GetDoorHoleParamXmlElementFromParam(XmlDocument xmlDoc, BaseParam3D doorholeParamSource)
        {
            // The element is always created. Attributes are written only when the source is a
            // CDoorHoleParam, so any other BaseParam3D produces an empty DoorHoleParam element.
            // Reading that empty element back with GetDoorHoleParamFromXmlElement would throw at
            // the first required number.
            var element = xmlDoc.CreateElement("DoorHoleParam");
            if (doorholeParamSource is CDoorHoleParam doorholeParam)
            {
                // MachineId and MillingId are always written. The reader copies them back only
                // when its needMachineId argument is true.
                element.SetAttribute("MachineId", doorholeParam.MachineId);
                element.SetAttribute("MillingId", doorholeParam.MillingId);
                element.SetAttribute("CurFace", doorholeParam.CurFace.ToString());
                element.SetAttribute("ArrowFace", doorholeParam.ArrowFace.ToString());
                element.SetAttribute("Direction", doorholeParam.Direction.ToString());
                element.SetAttribute("Depth", doorholeParam.Depth.ToString());
                element.SetAttribute("Length", doorholeParam.Length.ToString());
                element.SetAttribute("Radius", doorholeParam.Radius.ToString());

                element.SetAttribute("Width", doorholeParam.Width.ToString());
                element.SetAttribute("DistanceXOrY", doorholeParam.DistanceXOrY.ToString());
                element.SetAttribute("DistanceToArrowFace", doorholeParam.DistanceToArrowFace.ToString());
                element.SetAttribute("DistanceToDirection", doorholeParam.DistanceToDirection.ToString());
                element.SetAttribute("NeedInMiddle", doorholeParam.NeedInMiddle.ToString());
                element.SetAttribute("AxisInXOrY", doorholeParam.AxisInXOrY.ToString());
                element.SetAttribute("ToolNo", doorholeParam.ToolNo.ToString());
                // The BaseCenterInfo child is written only when pick info exists and its
                // BaseCenterInSolid is neither NaN nor zero, as Vector3.IsNaNOrZero reports. When
                // the child is omitted, the reader returns a default pick-info object.
                if (doorholeParam.SelectLineVertexInfo != null && !Vector3.IsNaNOrZero(doorholeParam.SelectLineVertexInfo.BaseCenterInSolid))
                {
                    var pointSelectElement = xmlElementPanelPointSelectInfo(xmlDoc, doorholeParam.SelectLineVertexInfo);
                    element.AppendChild(pointSelectElement);
                }
            }
         

            return element;
        }
        /// <summary>
        /// 复制门槽铰param数据
        /// </summary>
        /// <param name="nodeHole"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CDoorHoleParam GetDoorHoleParamFromXmlElement(XmlNode nodeHole, bool needMachineId)
        {
            // The node must be an XmlElement. The cast throws for any other node type.
            var element = (XmlElement)nodeHole;
            CDoorHoleParam doorholeParam = new CDoorHoleParam();
            // The three face enums are optional and keep CDoorHoleParam's constructed values when
            // missing or invalid.
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("CurFace"), out OperatePlaneFlags operatePlaneFlagsCurFace))
            {
                doorholeParam.CurFace = operatePlaneFlagsCurFace;
            }
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("ArrowFace"), out OperatePlaneFlags operatePlaneFlagsArrowFace))
            {
                doorholeParam.ArrowFace = operatePlaneFlagsArrowFace;
            }
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("Direction"), out OperatePlaneFlags operatePlaneFlagsDirection))
            {
                doorholeParam.Direction = operatePlaneFlagsDirection;
            }
            // When needMachineId is false, MachineId and MillingId keep their constructed values
            // even if the XML carries them.
            if (needMachineId)
            {
                doorholeParam.MachineId = element.GetAttribute("MachineId");
                doorholeParam.MillingId = element.GetAttribute("MillingId");
            }
            // Every dimension, distance and flag below is required, matching what
            // GetDoorHoleParamXmlElementFromParam writes for a CDoorHoleParam. AxisInXOrY must be
            // an integer string and NeedInMiddle must be "True" or "False".
            doorholeParam.Depth = Double.Parse(element.GetAttribute("Depth"));
            doorholeParam.Length = Double.Parse(element.GetAttribute("Length"));
            doorholeParam.Width = Double.Parse(element.GetAttribute("Width"));
            doorholeParam.Radius = Double.Parse(element.GetAttribute("Radius"));
            doorholeParam.DistanceXOrY = double.Parse(element.GetAttribute("DistanceXOrY"));
            doorholeParam.DistanceToArrowFace = Double.Parse(element.GetAttribute("DistanceToArrowFace"));
            doorholeParam.DistanceToDirection = Double.Parse(element.GetAttribute("DistanceToDirection"));
            doorholeParam.NeedInMiddle = bool.Parse(element.GetAttribute("NeedInMiddle"));
            doorholeParam.AxisInXOrY = int.Parse(element.GetAttribute("AxisInXOrY"));
            doorholeParam.ToolNo = element.GetAttribute("ToolNo");
            // Calls the XmlElement overload, which always returns a new object.
            // SelectLineVertexInfo is therefore never null after reading, even when no
            // BaseCenterInfo child was written.
            doorholeParam.SelectLineVertexInfo = GetDoorHoleParamFromXmlElement(element);
            return doorholeParam;
        }


        /// <summary>
        /// 读取拾取点信息
        /// </summary>
        /// <param name="vertex3DInfo"></param>
        /// <returns></returns>
        public static PointSelectInfoForPanel3D GetDoorHoleParamFromXmlElement(XmlElement vertex3DInfo)
        {
            // Starts from a default object, so a missing child leaves every pick field at its
            // constructed value.
            PointSelectInfoForPanel3D pointSelectInfo = new PointSelectInfoForPanel3D();

            // SelectSingleNode with a bare name finds the first direct child called
            // BaseCenterInfo. Deeper descendants are not searched, and null is returned when there
            // is no such child.
            XmlElement baseCenterInfoVertex = (XmlElement)vertex3DInfo.SelectSingleNode("BaseCenterInfo");
            if (baseCenterInfoVertex != null)
            {
                if (baseCenterInfoVertex.HasAttribute("SelectIndex"))
                {
                    // SelectIndex is optional and must be an integer when present.
                    pointSelectInfo.SelectLineVertexIndex = int.Parse(baseCenterInfoVertex.GetAttribute("SelectIndex"));
                }
                // TangentDirection keeps its default when the attribute is absent or not a
                // VertexLineDirectionEnum name or number.
                if (Enum.TryParse(baseCenterInfoVertex.GetAttribute("TangentDirection"), out VertexLineDirectionEnum outTangentDirection))
                {
                    pointSelectInfo.TangentDirection = outTangentDirection;
                }
                // TangentDistance is required once the child exists. A child without it throws
                // here.
                pointSelectInfo.TangentDistance = double.Parse(baseCenterInfoVertex.GetAttribute("TangentDistance"));
            }

            return pointSelectInfo;
        }
        /// <summary>
        /// 保存拾取点信息
        /// </summary>
        public static XmlElement xmlElementPanelPointSelectInfo(XmlDocument xmlDoc, PointSelectInfoForPanel3D selectPointInfo)
        {
            // Counterpart of the XmlElement overload. It always writes all three attributes under
            // the names that reader expects, so its own output never trips the required
            // TangentDistance parse. The element is returned unattached.
            XmlElement baseCenterInfoVertex = xmlDoc.CreateElement("BaseCenterInfo");
            baseCenterInfoVertex.SetAttribute("SelectIndex", selectPointInfo.SelectLineVertexIndex.ToString());
            baseCenterInfoVertex.SetAttribute("TangentDirection", selectPointInfo.TangentDirection.ToString());
            baseCenterInfoVertex.SetAttribute("TangentDistance", selectPointInfo.TangentDistance.ToString());

            return baseCenterInfoVertex;
        }
        #endregion


        #region 门把手
        /// <summary>
        /// 获取门把手的xml
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="doorhandleParam"></param>
        /// <returns></returns>
        public static XmlElement GetDoorHandleParamXmlElementFromParam(XmlDocument xmlDoc, CDoorHandleParam doorhandleParam)
        {
            // DoorHandleType is written as its integer value through the cast, while every other
            // enum in this file is written by name. A reader must parse it as a number, not as an
            // enum name.
            var element = xmlDoc.CreateElement("DoorHandleParam");
            element.SetAttribute("DoorHandleType", ((int)doorhandleParam.DoorHandleType).ToString());
            element.SetAttribute("MachineId", doorhandleParam.MachineId);
            // The narrow, wide and inner-slot machine ids are written only when non-empty, so a
            // reader must treat these three attributes as optional. MachineId above is written
            // every time.
            if (!string.IsNullOrEmpty(doorhandleParam.NarrowMachineId))
            {
                element.SetAttribute("NarrowMachineId", doorhandleParam.NarrowMachineId);
            }
            if (!string.IsNullOrEmpty(doorhandleParam.WideMachineId))
            {
                element.SetAttribute("WideMachineId", doorhandleParam.WideMachineId);
            }
            if (!string.IsNullOrEmpty(doorhandleParam.RectInnerSlotMachineId))
            {
                element.SetAttribute("RectInnerSlotMachineId", doorhandleParam.RectInnerSlotMachineId);
            }

            // From here on, each handle property is written unconditionally as its ToString text:
            // bools as "True"/"False", enums by name and numbers in the current culture.
            element.SetAttribute("CurFace", doorhandleParam.CurFace.ToString());
            element.SetAttribute("ArrowFace", doorhandleParam.ArrowFace.ToString());
            element.SetAttribute("Direction", doorhandleParam.Direction.ToString());
            element.SetAttribute("IsProcess", doorhandleParam.IsProcess.ToString());
            element.SetAttribute("Length", doorhandleParam.Length.ToString());
            element.SetAttribute("Width", doorhandleParam.Width.ToString());
            element.SetAttribute("Depth", doorhandleParam.Depth.ToString());
            element.SetAttribute("Radius", doorhandleParam.Radius.ToString());

            element.SetAttribute("Radius2", doorhandleParam.Radius2.ToString());
            element.SetAttribute("Radius3", doorhandleParam.Radius3.ToString());
            element.SetAttribute("Radius4", doorhandleParam.Radius4.ToString());
            element.SetAttribute("RadiusUnanimous", doorhandleParam.RadiusUnanimous.ToString());
            element.SetAttribute("RadiusForDistanceY", doorhandleParam.RadiusForDistanceY.ToString());
            element.SetAttribute("SideLen", doorhandleParam.SideLen.ToString());
            element.SetAttribute("AdaptForPanel", doorhandleParam.AdaptForPanel.ToString());
            element.SetAttribute("DistanceX2", doorhandleParam.DistanceX2.ToString());
            element.SetAttribute("DistanceX", doorhandleParam.DistanceX.ToString());
            element.SetAttribute("DistanceY", doorhandleParam.DistanceY.ToString());
            element.SetAttribute("SlotSideIsActive", doorhandleParam.SlotSideIsActive.ToString());
            element.SetAttribute("SlotSideLength", doorhandleParam.SlotSideLength.ToString());
            element.SetAttribute("SlotSideThickness", doorhandleParam.SlotSideThickness.ToString());
            element.SetAttribute("SlotSideType", doorhandleParam.SlotSideType.ToString());
            element.SetAttribute("SlotSideInnerDistance", doorhandleParam.SlotSideInnerDistance.ToString());
            element.SetAttribute("SlotSideInnerWidth", doorhandleParam.SlotSideInnerWidth.ToString());


            element.SetAttribute("SlotSideWidth", doorhandleParam.SlotSideWidth.ToString());
            element.SetAttribute("SideAngle", doorhandleParam.SideAngle.ToString());
            element.SetAttribute("NarrowLength", doorhandleParam.NarrowLength.ToString());
            element.SetAttribute("NarrowDepth", doorhandleParam.NarrowDepth.ToString());
            element.SetAttribute("NarrowWidth", doorhandleParam.NarrowWidth.ToString());
            element.SetAttribute("SideDownAngle", doorhandleParam.SideDownAngle.ToString());
            element.SetAttribute("BigRadius", doorhandleParam.BigRadius.ToString());


            element.SetAttribute("IsEmbeddedSideSlotActive", doorhandleParam.IsEmbeddedSideSlotActive.ToString());
            element.SetAttribute("InnerSlotHeight", doorhandleParam.InnerSlotHeight.ToString());
            element.SetAttribute("InnerSlotLengthen", doorhandleParam.InnerSlotLengthen.ToString());
            element.SetAttribute("InnerSlotWidth", doorhandleParam.InnerSlotWidth.ToString());
            element.SetAttribute("InnerSlotZCoor", doorhandleParam.InnerSlotZCoor.ToString());
            element.SetAttribute("ToolNo", doorhandleParam.ToolNo.ToString());
            element.SetAttribute("ToolNoInner", doorhandleParam.ToolNoInner.ToString());
            // Because ?? binds more loosely than member access, this reads as ToolNoSlotInner ??
            // ("".ToString()). A null inner-slot tool number is therefore written as an empty
            // attribute instead of calling ToString on null.
            element.SetAttribute("ToolNoSlotInner", doorhandleParam.ToolNoSlotInner ?? "".ToString());
          
            element.SetAttribute("IsInnerToolValid", doorhandleParam.IsInnerToolValid.ToString());
            element.SetAttribute("IsClearEdgeToolValid", doorhandleParam.IsClearEdgeToolValid.ToString());
            element.SetAttribute("ToolNoClearEdge", doorhandleParam.ToolNoClearEdge.ToString());
            element.SetAttribute("ToolNoSlotSide", doorhandleParam.ToolNoSlotSide.ToString());
            element.SetAttribute("IsDistanceMiddle", doorhandleParam.IsDistanceMiddle.ToString());

            element.SetAttribute("CutThrough", doorhandleParam.CutThrough.ToString());
            element.SetAttribute("SlotSideExtendIsActive", doorhandleParam.SlotSideExtendIsActive.ToString());
            element.SetAttribute("SlotSideLengthExtend", doorhandleParam.SlotSideLengthExtend.ToString());
            element.SetAttribute("SlotSideThicknessExtend", doorhandleParam.SlotSideThicknessExtend.ToString());
            element.SetAttribute("SlotSideWidthExtend", doorhandleParam.SlotSideWidthExtend.ToString());

            element.SetAttribute("ClearEdgeSpeed", doorhandleParam.ClearEdgeSpeed.ToString());
            element.SetAttribute("ClearEdgeThickness", doorhandleParam.ClearEdgeThickness.ToString());
            element.SetAttribute("BrokenSkinSpeed", doorhandleParam.BrokenSkinSpeed.ToString());
            element.SetAttribute("BrokenSkinThickness", doorhandleParam.BrokenSkinThickness.ToString());
            element.SetAttribute("NeedBrokenSide", doorhandleParam.NeedBrokenSide.ToString());
            element.SetAttribute("NeedClearEdge", doorhandleParam.NeedClearEdge.ToString());
            element.SetAttribute("CleanEdgeDirection", doorhandleParam.CleanEdgeDirection.ToString());
            element.SetAttribute("ClearEdgeBias", doorhandleParam.ClearEdgeBias.ToString());
            element.SetAttribute("ClearEdgeNeedLine", doorhandleParam.ClearEdgeNeedLine.ToString());
            // MachingDirection and MachingType keep the properties' spelling as attribute names,
            // so renaming a property means changing its attribute name and any reader together.
            element.SetAttribute("MachingDirection", doorhandleParam.MachingDirection.ToString());
            element.SetAttribute("MachingType", doorhandleParam.MachingType.ToString());

            //开复杂把手加工参数【】
            if (doorhandleParam.MachineIdDic != null)
            {
                // The MachineIdList child is added only when the dictionary exists and has
                // entries. Each entry becomes a MachineId child holding the style's enum name and
                // its id. Dictionary keys are unique, so each MachineStyleEnum value appears at
                // most once, in the dictionary's enumeration order.
                if (doorhandleParam.MachineIdDic.Count > 0)
                {
                    XmlElement machineIdDic = xmlDoc.CreateElement("MachineIdList");
                    foreach (KeyValuePair<MachineStyleEnum, string> item in doorhandleParam.MachineIdDic)
                    {
                        XmlElement machineId = xmlDoc.CreateElement("MachineId");
                        machineId.SetAttribute("MachineStyle", item.Key.ToString());
                        machineId.SetAttribute("Id", item.Value.ToString());
                        machineIdDic.AppendChild(machineId);
                    }
                    element.AppendChild(machineIdDic);
                }
            }
         

            // Like the other writers, this returns an element that is not yet part of xmlDoc's
            // tree. The caller decides where to append it.
            return element;
        }
        #endregion // 门把手
    }
}
