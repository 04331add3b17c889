/*
 * Converts machining parameters for slots, rectangular pocket slots, rounded-corner slots, door
 * holes and door handles to and from XML elements. The writers create a named element on the given
 * XmlDocument and store each property as a string attribute, then return it without attaching it,
 * so the caller decides where it goes. The readers first check a type marker attribute and return
 * null when the element belongs to another kind of operation. After that they fill a fresh
 * parameter object, using Parse for required attributes and HasAttribute guards for optional ones.
 * The door-hole writer and reader also share a nested BaseCenterInfo child, built by
 * xmlElementPanelPointSelectInfo and read back by the one-argument GetDoorHoleParamFromXmlElement
 * overload. Every method is static and none of them keeps state between calls.
 */
using System;
using System.Collections.Generic;
using netHole;
using netModel;
using netModel.Enum;
using System.Xml;
using netModel.netHole;
using netHoleModel;
using netModel.Vertex;
using netModel.Rule;
using netModel.Conversion;
using netTool;
using netCore;
using Obledex.Phoenix.Log;
using netToolLib;
using netDxf.Entities;
using netDxf.Collections;
using netDxf;

using Obledex.Phoenix.Localization;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        #region 槽
        /// <summary>
        /// Builds a SlotParam element holding only attributes, with no child elements. Each
        /// property goes through ToString, so enum faces come out as member names and booleans as
        /// True or False. The element is created on xmlDoc but not appended to it.
        /// </summary>
        public static XmlElement GetSlotParamXmlElementFromParam(XmlDocument xmlDoc, CSlotParam slotParam, string parentGuIdCode = "")
        {
            // Numbers are written with the current culture's ToString, and the readers in this
            // class use the current culture's Parse, so a value round-trips only under the same
            // culture settings.
            XmlElement slotElement = xmlDoc.CreateElement("SlotParam");
            slotElement.SetAttribute("Face", slotParam.Face.ToString());                    //所在面
            slotElement.SetAttribute("ObliqueFace", slotParam.ObliqueFace.ToString());      //斜槽角度所在面
            slotElement.SetAttribute("IsObliqueFace", slotParam.IsObliqueFace.ToString());  //斜槽-斜面
            slotElement.SetAttribute("IsObliqueSlot", slotParam.IsObliqueSlot.ToString());  //普通斜槽
            slotElement.SetAttribute("ObliqueAngle", slotParam.ObliqueAngle.ToString());    //斜角角度
            slotElement.SetAttribute("DepthLeave", slotParam.DepthLeave.ToString());        //高出距离   
            slotElement.SetAttribute("CurFace", slotParam.CurFace.ToString());              //当前操作面
            slotElement.SetAttribute("Direction", slotParam.Direction.ToString());          //操作方向
            slotElement.SetAttribute("ArrowFace", slotParam.ArrowFace.ToString());          //指向面
            slotElement.SetAttribute("IsDistanceMiddle", slotParam.IsDistanceMiddle.ToString());    //是否距中心
            slotElement.SetAttribute("SpaceNum", slotParam.SpaceNum.ToString());                //间距组数
            slotElement.SetAttribute("SpaceBetweenSlot", slotParam.SpaceBetweenSlot.ToString());//每组槽间距
            slotElement.SetAttribute("IsVertical", slotParam.IsVertical.ToString());                //是否在水平面里移动
            slotElement.SetAttribute("Offset", slotParam.Offset.ToString());                    //水平面里偏移
            slotElement.SetAttribute("BuckleLenL", slotParam.BuckleLenL.ToString());            //扣料长度L
            slotElement.SetAttribute("BuckleLenR", slotParam.BuckleLenR.ToString());            //扣料长度R
            slotElement.SetAttribute("ChangeableFactor", slotParam.ChangeableFactor.ToString());    //扣除系数
            slotElement.SetAttribute("SlotLen", slotParam.SlotLen.ToString());                      //槽长
            slotElement.SetAttribute("Width", slotParam.Width.ToString());                          //槽宽
            slotElement.SetAttribute("Depth", slotParam.Depth.ToString());                          //槽深
            slotElement.SetAttribute("Radius", slotParam.Radius.ToString());                        //槽半径
            //刀号
            slotElement.SetAttribute("ToolNum", slotParam.ToolNum.ToString());
            //是否加工
            slotElement.SetAttribute("IsProcess", slotParam.IsProcess.ToString());
            //是否同时生成上下面槽
            slotElement.SetAttribute("CreateUpDownMeanWhile", slotParam.CreateUpDownMeanWhile.ToString());

            //正铣逆铣加工方式
            slotElement.SetAttribute("ForwardOrBackwardMilling", slotParam.ForwardOrBackwardMilling.ToString());
            //加工速度
            slotElement.SetAttribute("ProcessingSpeed", slotParam.ProcessingSpeed.ToString());
            //行刀速度
            slotElement.SetAttribute("DownSpeed", slotParam.DownSpeed.ToString());

            // The caller must insert the returned element into the document tree.
            return slotElement;
        }
        #endregion
        #region 矩形槽(口袋铣)
        //获取槽参数
        public static CPocketMillingParam GetPocketParamFromXmlElement(XmlElement element)
        {
            // Reads a pocket-milling parameter from an element. It returns null when the element
            // is not marked as a pocket slot. Otherwise it returns a new CPocketMillingParam whose
            // SubParam-prefixed numeric and boolean attributes are all required.
            CPocketMillingParam param = new CPocketMillingParam();
            // Acceptance rule: the mere presence of IsFromPocketParam accepts the element whatever
            // its value; failing that, FromParamType must parse to exactly 1. Example:
            // FromParamType="5" returns null; FromParamType="x" fails TryParse, leaves 0 and
            // returns null; an element with neither attribute returns null.
            if (!element.HasAttribute("IsFromPocketParam"))
            {
                if (element.HasAttribute("FromParamType"))
                {
                    int fromParamType = 0;
                    int.TryParse(element.GetAttribute("FromParamType"), out fromParamType);
                    if (fromParamType != 1)
                    {
                        return null;
                    }
                }
                else
                {
                    //如果没有以上属性，则说明不是矩形槽
                    return null;
                }
            }

            OperatePlaneFlags direction = OperatePlaneFlags.Left;
            // On failure Enum.TryParse overwrites the local with the enum default, so the Left
            // initializer never reaches param. A missing or unknown name simply leaves
            // param.Direction at the value the constructor gave it. The same pattern holds for
            // ArrowFace and CurFace below.
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamDirection"), out direction))
            {
                param.Direction = direction;
            }
            OperatePlaneFlags arrowFace = OperatePlaneFlags.Top;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamArrowFace"), out arrowFace))
            {
                param.ArrowFace = arrowFace;
            }
            OperatePlaneFlags curFace = OperatePlaneFlags.Top;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamCurFace"), out curFace))
            {
                param.CurFace = curFace;
            }

            // MachineId is optional; when it is absent the constructor's value stays.
            if (element.HasAttribute("MachineId"))
            {
                param.MachineId = element.GetAttribute("MachineId");
            }
            // These are required: a missing or non-numeric value makes double.Parse throw, so the
            // whole read fails with an exception instead of returning null.
            param.Angle = double.Parse(element.GetAttribute("SubParamAngle"));
            param.Depth = double.Parse(element.GetAttribute("SubParamDepth"));

            // When the boolean SubParamIsCurFace is present it overrides the face parsed earlier:
            // True gives Top and False gives Bottom, and SubParamCurFace is ignored. Without it,
            // SubParamCurFace is parsed again with the same result as before.
            if (element.HasAttribute("SubParamIsCurFace"))
            {
                bool s = bool.Parse(element.GetAttribute("SubParamIsCurFace"));
                param.CurFace = s ? OperatePlaneFlags.Top : OperatePlaneFlags.Bottom;
            }
            else
            {
                OperatePlaneFlags s = OperatePlaneFlags.Top;
                if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamCurFace"), out s))
                {
                    param.CurFace = s;
                }
            }

            param.IsProcess = bool.Parse(element.GetAttribute("SubParamIsProcess"));
            param.Length = double.Parse(element.GetAttribute("SubParamLength"));
            // The pocket type is kept as a raw integer and is not interpreted here.
            param.PocketMillingType = int.Parse(element.GetAttribute("SubParamPocketMillingType"));
            if (element.HasAttribute("IsDistanceMiddle"))
            {
                param.IsDistanceMiddle = bool.Parse(element.GetAttribute("IsDistanceMiddle"));
            }
            if (element.HasAttribute("ForwardOrBackwardMilling"))
            {
                param.ForwardOrBackwardMilling = int.Parse(element.GetAttribute("ForwardOrBackwardMilling"));
            }

            param.YCoor = double.Parse(element.GetAttribute("SubParamYCoor"));
            param.XCoor = double.Parse(element.GetAttribute("SubParamXCoor"));
            // An out argument to a field means TryParse writes 0 into it on failure. A present but
            // malformed SideOffset therefore resets the field to 0, while an absent one keeps the
            // constructor value. ZCoor and the two speeds below behave the same way.
            if (element.HasAttribute("SideOffset"))
            {
                double.TryParse(element.GetAttribute("SideOffset"), out param.SideOffset);
            }
            if (element.HasAttribute("ZCoor"))
            {
                double.TryParse(element.GetAttribute("ZCoor"), out param.ZCoor);
            }
            param.Width = double.Parse(element.GetAttribute("SubParamWidth"));
            param.Radius = double.Parse(element.GetAttribute("SubParamRadius"));
            // The tool strings here and at ToolNoClearEdge are copied without a presence check.
            param.SetToolNum = element.GetAttribute("SubParamSetToolNum");
            if (element.HasAttribute("SubParamProcessingSpeed"))
            {
                double.TryParse(element.GetAttribute("SubParamProcessingSpeed"), out param.ProcessingSpeed);
            }
            if (element.HasAttribute("SubParamDownSpeed"))
            {
                double.TryParse(element.GetAttribute("SubParamDownSpeed"), out param.DownSpeed);
            }
            param.ToolNoClearEdge = element.GetAttribute("SubParamToolNoClearEdge");
            // These inner-craft attributes are optional but use Parse, not TryParse. If one is
            // present and malformed, the read throws, unlike the TryParse fields above, which fall
            // back to 0.
            if (element.HasAttribute("IsInnerCraftEnable"))
            {
                param.IsInnerCraftEnable = bool.Parse(element.GetAttribute("IsInnerCraftEnable"));
            }
            if (element.HasAttribute("InnerDepth"))
            {
                param.InnerDepth = double.Parse(element.GetAttribute("InnerDepth"));
            }
            if (element.HasAttribute("InnerHeight"))
            {
                param.InnerHeight = double.Parse(element.GetAttribute("InnerHeight"));
            }
            if (element.HasAttribute("MachiningSpeed"))
            {
                param.MachiningSpeed = double.Parse(element.GetAttribute("MachiningSpeed"));
            }
            if (element.HasAttribute("InnerCraftToolNo"))
            {
                param.InnerCraftToolNo = element.GetAttribute("InnerCraftToolNo");
            }
            if (element.HasAttribute("IsSinglySet"))
            {
                param.IsSinglySet = bool.Parse(element.GetAttribute("IsSinglySet"));
            }
            // Radius1 to Radius4 are each checked on their own, so any subset may be present;
            // missing ones keep the constructor values.
            if (element.HasAttribute("Radius1"))
            {
                param.Radius1 = double.Parse(element.GetAttribute("Radius1"));
            }
            if (element.HasAttribute("Radius2"))
            {
                param.Radius2 = double.Parse(element.GetAttribute("Radius2"));
            }
            if (element.HasAttribute("Radius3"))
            {
                param.Radius3 = double.Parse(element.GetAttribute("Radius3"));
            }
            if (element.HasAttribute("Radius4"))
            {
                param.Radius4 = double.Parse(element.GetAttribute("Radius4"));
            }

            return param;
        }
        #endregion

        #region 圆角槽
        /// <summary>
        /// Reads a rounded-corner slot. It accepts the element only when FromParamType parses to 5;
        /// unlike the pocket reader, no other marker attribute is accepted. Example:
        /// FromParamType="1" returns null here, while the pocket reader accepts the same element.
        /// </summary>
        public static CSideRCornerParam GetSideRCornerParamFromXmlElement(XmlElement element)
        {
            if (element.HasAttribute("FromParamType"))
            {
                int fromParamType = 0;
                int.TryParse(element.GetAttribute("FromParamType"), out fromParamType);
                if (fromParamType != 5)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            // The object is created only after the type check passes, so a rejected element yields
            // null and no partly filled object.
            CSideRCornerParam param = new CSideRCornerParam();
            OperatePlaneFlags zDirDatumFace = OperatePlaneFlags.Top;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamZDirDatumFace"), out zDirDatumFace))
            {
                param.ZDirDatumFace = zDirDatumFace;
            }
            // If the name is missing or unrecognised, the constructor's Direction and
            // ZDirDatumFace stay in place; the Top initializers are replaced by TryParse's failure
            // default and never used.
            OperatePlaneFlags direction = OperatePlaneFlags.Top;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("SubParamDirection"), out direction))
            {
                param.Direction = direction;
            }
            param.Radius = double.Parse(element.GetAttribute("SubParamRadius"));
            param.Depth = double.Parse(element.GetAttribute("SubParamDepth"));
            param.CornerStyle = int.Parse(element.GetAttribute("SubParamCornerStyle"));
            param.ToolNo = element.GetAttribute("SubParamToolNo");

            // All three coordinates are required; Parse throws if any one is missing or malformed.
            param.Position.X = double.Parse(element.GetAttribute("SubParamPositionX"));
            param.Position.Y = double.Parse(element.GetAttribute("SubParamPositionY"));
            param.Position.Z = double.Parse(element.GetAttribute("SubParamPositionZ"));


            // The optional attribute name keeps the spelling MillingDirction; the same string must
            // be used wherever it is written.
            if (element.HasAttribute("SubParamMillingDirction"))
            {
                param.MillingDirction = int.Parse(element.GetAttribute("SubParamMillingDirction"));
            }
            param.IsProcess = bool.Parse(element.GetAttribute("SubParamIsProcess"));
            return param;
        }

        #endregion
        #region 门维孔
        /// <summary>
        /// Writes a DoorHoleParam element from a BaseParam3D. Only a CDoorHoleParam instance gets
        /// attributes; any other subtype, or null (for which the is test is false), yields an empty
        /// DoorHoleParam element.
        /// </summary>
        public static XmlElement GetDoorHoleParamXmlElementFromParam(XmlDocument xmlDoc, BaseParam3D doorholeParamSource)
        {
            XmlElement slotElement = xmlDoc.CreateElement("DoorHoleParam");
            if (doorholeParamSource is CDoorHoleParam)
            {
                CDoorHoleParam doorholeParam = doorholeParamSource as CDoorHoleParam;

                // Both ids are always written. GetDoorHoleParamFromXmlElement reads them back only
                // when its needMachineId flag is set.
                slotElement.SetAttribute("MachineId", doorholeParam.MachineId);
                slotElement.SetAttribute("MillingId", doorholeParam.MillingId);
                slotElement.SetAttribute("CurFace", doorholeParam.CurFace.ToString());
                slotElement.SetAttribute("ArrowFace", doorholeParam.ArrowFace.ToString());
                slotElement.SetAttribute("Direction", doorholeParam.Direction.ToString());
                slotElement.SetAttribute("Depth", doorholeParam.Depth.ToString());
                slotElement.SetAttribute("Length", doorholeParam.Length.ToString());
                slotElement.SetAttribute("Radius", doorholeParam.Radius.ToString());
                slotElement.SetAttribute("Width", doorholeParam.Width.ToString());

                slotElement.SetAttribute("DistanceXOrY", doorholeParam.DistanceXOrY.ToString());
                slotElement.SetAttribute("DistanceToArrowFace", doorholeParam.DistanceToArrowFace.ToString());
                slotElement.SetAttribute("DistanceToDirection", doorholeParam.DistanceToDirection.ToString());
                slotElement.SetAttribute("NeedInMiddle", doorholeParam.NeedInMiddle.ToString());
                slotElement.SetAttribute("AxisInXOrY", doorholeParam.AxisInXOrY.ToString());
                slotElement.SetAttribute("ToolNo", doorholeParam.ToolNo.ToString());
                // The BaseCenterInfo child is added only when selection info exists and its
                // BaseCenterInSolid is not reported by Vector3.IsNaNOrZero. The reader copes with
                // the child being absent.
                if (doorholeParam.SelectLineVertexInfo != null && !Vector3.IsNaNOrZero(doorholeParam.SelectLineVertexInfo.BaseCenterInSolid))
                {
                    XmlElement element3DInfo = xmlElementPanelPointSelectInfo(xmlDoc, doorholeParam.SelectLineVertexInfo);
                    slotElement.AppendChild(element3DInfo);
                }
            }
            return slotElement;
        }
        /// <summary>
        /// Reverse of the door-hole writer. The cast requires nodeHole to be an element, and a node
        /// of any other kind makes the cast throw. The three faces fall back to the constructor
        /// values on unknown names, and every numeric and boolean attribute is required.
        /// </summary>
        public static CDoorHoleParam GetDoorHoleParamFromXmlElement(XmlNode nodeHole, bool needMachineId)
        {
            XmlElement doorholeElement = (XmlElement)nodeHole;
            CDoorHoleParam param = new CDoorHoleParam();
            OperatePlaneFlags curFace = OperatePlaneFlags.Top;
            if (Enum.TryParse<OperatePlaneFlags>(doorholeElement.GetAttribute("CurFace"), out curFace))
            {
                param.CurFace = curFace;
            }
            OperatePlaneFlags arrowFace = OperatePlaneFlags.Top;
            if (Enum.TryParse<OperatePlaneFlags>(doorholeElement.GetAttribute("ArrowFace"), out arrowFace))
            {
                param.ArrowFace = arrowFace;
            }
            OperatePlaneFlags direction = OperatePlaneFlags.Top;
            if (Enum.TryParse<OperatePlaneFlags>(doorholeElement.GetAttribute("Direction"), out direction))
            {
                param.Direction = direction;
            }

            // When needMachineId is false, MachineId and MillingId keep their constructor values
            // even if the XML holds them.
            if (needMachineId)
            {
                param.MachineId = doorholeElement.GetAttribute("MachineId");
                param.MillingId = doorholeElement.GetAttribute("MillingId");
            }
            param.Depth = double.Parse(doorholeElement.GetAttribute("Depth"));
            param.Length = double.Parse(doorholeElement.GetAttribute("Length"));
            param.Width = double.Parse(doorholeElement.GetAttribute("Width"));
            param.Radius = double.Parse(doorholeElement.GetAttribute("Radius"));
            param.DistanceXOrY = double.Parse(doorholeElement.GetAttribute("DistanceXOrY"));
            param.DistanceToArrowFace = double.Parse(doorholeElement.GetAttribute("DistanceToArrowFace"));
            param.DistanceToDirection = double.Parse(doorholeElement.GetAttribute("DistanceToDirection"));
            param.NeedInMiddle = bool.Parse(doorholeElement.GetAttribute("NeedInMiddle"));
            param.AxisInXOrY = int.Parse(doorholeElement.GetAttribute("AxisInXOrY"));
            param.ToolNo = doorholeElement.GetAttribute("ToolNo");
            // A one-argument call can only match the overload below, which reads the nested
            // BaseCenterInfo child. Because that overload always returns a new object,
            // SelectLineVertexInfo is non-null after this read even when the writer left the child
            // out.
            param.SelectLineVertexInfo = GetDoorHoleParamFromXmlElement(doorholeElement);

            return param;
        }

        /// <summary>
        /// Reads the nested BaseCenterInfo child into a new PointSelectInfoForPanel3D.
        /// SelectSingleNode takes the first direct child with that name. When there is none, the
        /// returned object keeps its constructor defaults.
        /// </summary>
        public static PointSelectInfoForPanel3D GetDoorHoleParamFromXmlElement(XmlElement vertex3DInfo)
        {
            PointSelectInfoForPanel3D param = new PointSelectInfoForPanel3D();
            XmlElement element3DInfo = (XmlElement)vertex3DInfo.SelectSingleNode("BaseCenterInfo");
            if (element3DInfo != null)
            {
                // SelectIndex is optional, but when the child exists TangentDistance is required
                // and Parse throws if it is missing or malformed.
                if (element3DInfo.HasAttribute("SelectIndex"))
                {
                    param.SelectLineVertexIndex = int.Parse(element3DInfo.GetAttribute("SelectIndex"));
                }
                VertexLineDirectionEnum direction = VertexLineDirectionEnum.UpOrDown;
                // An unknown TangentDirection name leaves the constructor's direction in place
                // rather than UpOrDown.
                if (Enum.TryParse<VertexLineDirectionEnum>(element3DInfo.GetAttribute("TangentDirection"), out direction))
                {
                    param.TangentDirection = direction;
                }
                param.TangentDistance = double.Parse(element3DInfo.GetAttribute("TangentDistance"));
            }
            return param;
        }
        /// <summary>
        /// Writes the BaseCenterInfo child read by the one-argument GetDoorHoleParamFromXmlElement,
        /// so the element and attribute names here must stay in step with that reader. The argument
        /// is dereferenced directly and must not be null; the door-hole writer checks this before
        /// calling.
        /// </summary>
        public static XmlElement xmlElementPanelPointSelectInfo(XmlDocument xmlDoc, PointSelectInfoForPanel3D selectPointInfo)
        {
            XmlElement slotElement = xmlDoc.CreateElement("BaseCenterInfo");
            slotElement.SetAttribute("SelectIndex", selectPointInfo.SelectLineVertexIndex.ToString());
            slotElement.SetAttribute("TangentDirection", selectPointInfo.TangentDirection.ToString());
            slotElement.SetAttribute("TangentDistance", selectPointInfo.TangentDistance.ToString());

            return slotElement;
        }
        #endregion
        #region 门把手

        //参数到xml
        public static XmlElement GetDoorHandleParamXmlElementFromParam(XmlDocument xmlDoc, CDoorHandleParam doorhandleParam)
        {
            // Builds a DoorHandleParam element with attributes for the handle shape, the side
            // slot, the embedded inner slot, tools, edge clearing and machining direction, plus an
            // optional MachineIdList child.
            XmlElement slotElement = xmlDoc.CreateElement("DoorHandleParam");

            // The handle type is stored as its integer value, not as the member name used for the
            // faces below, so a reader must parse it as an int.
            slotElement.SetAttribute("DoorHandleType", ((int)doorhandleParam.DoorHandleType).ToString());
            slotElement.SetAttribute("MachineId", doorhandleParam.MachineId);

            // The three extra machine ids are written only when they are non-empty, so their
            // absence in the XML stands for null or empty.
            if (!string.IsNullOrEmpty(doorhandleParam.NarrowMachineId))
            {
                slotElement.SetAttribute("NarrowMachineId", doorhandleParam.NarrowMachineId);
            }
            if (!string.IsNullOrEmpty(doorhandleParam.WideMachineId))
            {
                slotElement.SetAttribute("WideMachineId", doorhandleParam.WideMachineId);
            }

            if (!string.IsNullOrEmpty(doorhandleParam.RectInnerSlotMachineId))
            {
                slotElement.SetAttribute("RectInnerSlotMachineId", doorhandleParam.RectInnerSlotMachineId);
            }
            slotElement.SetAttribute("CurFace", doorhandleParam.CurFace.ToString());
            slotElement.SetAttribute("ArrowFace", doorhandleParam.ArrowFace.ToString());
            slotElement.SetAttribute("Direction", doorhandleParam.Direction.ToString());

            slotElement.SetAttribute("Length", doorhandleParam.Length.ToString());
            slotElement.SetAttribute("Width", doorhandleParam.Width.ToString());
            slotElement.SetAttribute("Depth", doorhandleParam.Depth.ToString());

            slotElement.SetAttribute("Radius", doorhandleParam.Radius.ToString());

            slotElement.SetAttribute("Radius2", doorhandleParam.Radius2.ToString());
            slotElement.SetAttribute("Radius3", doorhandleParam.Radius3.ToString());
            slotElement.SetAttribute("Radius4", doorhandleParam.Radius4.ToString());

            slotElement.SetAttribute("RadiusUnanimous", doorhandleParam.RadiusUnanimous.ToString());
            slotElement.SetAttribute("RadiusForDistanceY", doorhandleParam.RadiusForDistanceY.ToString());


            slotElement.SetAttribute("SideLen", doorhandleParam.SideLen.ToString());
            slotElement.SetAttribute("AdaptForPanel", doorhandleParam.AdaptForPanel.ToString());

            slotElement.SetAttribute("DistanceX2", doorhandleParam.DistanceX2.ToString());
            slotElement.SetAttribute("DistanceX", doorhandleParam.DistanceX.ToString());
            slotElement.SetAttribute("DistanceY", doorhandleParam.DistanceY.ToString());

            slotElement.SetAttribute("SlotSideIsActive", doorhandleParam.SlotSideIsActive.ToString());
            slotElement.SetAttribute("SlotSideLength", doorhandleParam.SlotSideLength.ToString());
            slotElement.SetAttribute("SlotSideThickness", doorhandleParam.SlotSideThickness.ToString());
            slotElement.SetAttribute("SlotSideType", doorhandleParam.SlotSideType.ToString());
            slotElement.SetAttribute("SlotSideInnerDistance", doorhandleParam.SlotSideInnerDistance.ToString());

            slotElement.SetAttribute("SlotSideInnerWidth", doorhandleParam.SlotSideInnerWidth.ToString());
            slotElement.SetAttribute("SlotSideWidth", doorhandleParam.SlotSideWidth.ToString());
            slotElement.SetAttribute("SideAngle", doorhandleParam.SideAngle.ToString());
            slotElement.SetAttribute("NarrowLength", doorhandleParam.NarrowLength.ToString());
            slotElement.SetAttribute("NarrowDepth", doorhandleParam.NarrowDepth.ToString());
            slotElement.SetAttribute("NarrowWidth", doorhandleParam.NarrowWidth.ToString());
            slotElement.SetAttribute("SideDownAngle", doorhandleParam.SideDownAngle.ToString());
            slotElement.SetAttribute("BigRadius", doorhandleParam.BigRadius.ToString());

            //套内槽
            slotElement.SetAttribute("IsEmbeddedSideSlotActive", doorhandleParam.IsEmbeddedSideSlotActive.ToString());

            slotElement.SetAttribute("InnerSlotHeight", doorhandleParam.InnerSlotHeight.ToString());
            slotElement.SetAttribute("InnerSlotLengthen", doorhandleParam.InnerSlotLengthen.ToString());
            slotElement.SetAttribute("InnerSlotWidth", doorhandleParam.InnerSlotWidth.ToString());
            slotElement.SetAttribute("InnerSlotZCoor", doorhandleParam.InnerSlotZCoor.ToString());

            //刀头号、刀具宽度
            slotElement.SetAttribute("ToolNo", doorhandleParam.ToolNo.ToString());
            slotElement.SetAttribute("ToolNoInner", doorhandleParam.ToolNoInner.ToString());
            // ToolNoSlotInner is null-coalesced so SetAttribute always receives a string; the
            // ToString call binds to the empty literal, not to the property. The other tool fields
            // are passed through ToString directly.
            slotElement.SetAttribute("ToolNoSlotInner", doorhandleParam.ToolNoSlotInner ?? "".ToString());

            slotElement.SetAttribute("IsInnerToolValid", doorhandleParam.IsInnerToolValid.ToString());
            slotElement.SetAttribute("IsClearEdgeToolValid", doorhandleParam.IsClearEdgeToolValid.ToString());
            slotElement.SetAttribute("ToolNoClearEdge", doorhandleParam.ToolNoClearEdge.ToString());
            slotElement.SetAttribute("ToolNoSlotSide", doorhandleParam.ToolNoSlotSide.ToString());

            slotElement.SetAttribute("IsDistanceMiddle", doorhandleParam.IsDistanceMiddle.ToString());
            slotElement.SetAttribute("CutThrough", doorhandleParam.CutThrough.ToString());

            //延伸外槽
            slotElement.SetAttribute("SlotSideExtendIsActive", doorhandleParam.SlotSideExtendIsActive.ToString());
            slotElement.SetAttribute("SlotSideLengthExtend", doorhandleParam.SlotSideLengthExtend.ToString());
            slotElement.SetAttribute("SlotSideThicknessExtend", doorhandleParam.SlotSideThicknessExtend.ToString());
            slotElement.SetAttribute("SlotSideWidthExtend", doorhandleParam.SlotSideWidthExtend.ToString());

            //清根
            slotElement.SetAttribute("ClearEdgeSpeed", doorhandleParam.ClearEdgeSpeed.ToString());
            slotElement.SetAttribute("ClearEdgeThickness", doorhandleParam.ClearEdgeThickness.ToString());

            //跺边
            slotElement.SetAttribute("BrokenSkinSpeed", doorhandleParam.BrokenSkinSpeed.ToString());
            slotElement.SetAttribute("BrokenSkinThickness", doorhandleParam.BrokenSkinThickness.ToString());
            slotElement.SetAttribute("NeedBrokenSide", doorhandleParam.NeedBrokenSide.ToString());
            slotElement.SetAttribute("NeedClearEdge", doorhandleParam.NeedClearEdge.ToString());
            slotElement.SetAttribute("CleanEdgeDirection", doorhandleParam.CleanEdgeDirection.ToString());
            slotElement.SetAttribute("ClearEdgeBias", doorhandleParam.ClearEdgeBias.ToString());
            slotElement.SetAttribute("ClearEdgeNeedLine", doorhandleParam.ClearEdgeNeedLine.ToString());

            //加工方向
            slotElement.SetAttribute("MachingDirection", doorhandleParam.MachingDirection.ToString());
            slotElement.SetAttribute("MachingType", doorhandleParam.MachingType.ToString());
            //不同机床
            if (doorhandleParam.MachineIdDic != null && doorhandleParam.MachineIdDic.Count > 0)
            {
                XmlElement machineIdListEle = xmlDoc.CreateElement("MachineIdList");
                foreach (KeyValuePair<MachineStyleEnum, string> kv in doorhandleParam.MachineIdDic)
                {
                    XmlElement childEle = xmlDoc.CreateElement("MachineId");
                    childEle.SetAttribute("MachineStyle", kv.Key.ToString());
                    childEle.SetAttribute("Id", kv.Value.ToString());
                    machineIdListEle.AppendChild(childEle);
                }
                slotElement.AppendChild(machineIdListEle);
            }

            // The element is returned detached, like the other writers; the caller places it in
            // the document.
            return slotElement;
        }
        #endregion
    }
}
