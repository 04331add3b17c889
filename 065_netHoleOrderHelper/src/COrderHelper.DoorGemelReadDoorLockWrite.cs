/*
 * Converts door fitting parameters between objects and XML elements for order data. The reader
 * takes a hinge element's attributes and child lists and builds a new CDoorGemelParam. It parses
 * the core numbers strictly and reads optional flags, and machine ids when asked, only if they are
 * present. The writer builds a DoorLockParam element from a CDoorLockParam. Scalar fields become
 * attributes, and each hole, key hole, circle slot and rectangular inner slot becomes a child,
 * followed by an optional advance settings child. Neither method keeps state between calls, and
 * the returned element still has to be appended by the caller.
 */
using System;
using System.Xml;
using netModel.netHole.EnumFlags;
using netToolLib;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 创建订单的辅助类
    /// </summary>
    public partial class COrderHelper
    {
        /// <summary>
        /// 根据XmlNode获取门铰参数
        /// </summary>
        /// <param name="nodeObliqueSlot"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CDoorGemelParam GetDoorGemelParamFromXmlElement(XmlNode nodeObliqueSlot,bool needMachineId)
        {
            // The direct cast throws InvalidCastException for a node that is not an element. Null
            // passes through and leads to the early return below, which hands back a parameter
            // object holding only its constructor values.
            XmlElement nodeObliqueSlotItem = (XmlElement) nodeObliqueSlot;
            CDoorGemelParam item = new CDoorGemelParam();
            if (nodeObliqueSlotItem == null)
                return item;
             
            // These coordinates, the create type and the depths and diameter are required: an
            // absent or non-numeric attribute makes Parse throw FormatException, and parsing
            // follows the current culture's number format.
            item.XCoor = double.Parse(nodeObliqueSlotItem.GetAttribute("XCoor"));
            item.YCoor = double.Parse(nodeObliqueSlotItem.GetAttribute("YCoor"));
            item.CreateType = int.Parse(nodeObliqueSlotItem.GetAttribute("CreateType"));
            item.DepthScrew = double.Parse(nodeObliqueSlotItem.GetAttribute("DepthScrew"));
            item.Depth = double.Parse(nodeObliqueSlotItem.GetAttribute("Depth"));
            item.Diameter = double.Parse(nodeObliqueSlotItem.GetAttribute("Diameter"));
            // Tool numbers are copied as text without parsing, so an absent attribute does not
            // throw here.
            item.ToolNo = nodeObliqueSlotItem.GetAttribute("ToolNo");
            item.GuidedHoleToolNo = nodeObliqueSlotItem.GetAttribute("GuidedHoleToolNo");
            OperatePlaneFlags direction;
            // Enum.TryParse accepts a member name, a comma-separated list of names for combined
            // flags, or a numeric string. On failure the property keeps its constructor value,
            // while the local is left at the enum's default value.
            if (Enum.TryParse(nodeObliqueSlotItem.GetAttribute("Direction"), out direction))
            {
                item.Direction = direction;
            }
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse(nodeObliqueSlotItem.GetAttribute("ArrowFace"), out arrowFace))
            {
                item.ArrowFace = arrowFace;
            }
            // The stored arrow face is what CheckArrowFace derives from the direction and arrow
            // face locals together; when either attribute failed to parse, its local holds the
            // enum's default value rather than the constructor value.
            item.ArrowFace = CheckArrowFace(direction, arrowFace);
            OperatePlaneFlags curFace;
            if (Enum.TryParse(nodeObliqueSlotItem.GetAttribute("CurFace"), out curFace))
            {
                item.CurFace = curFace;
            }
            if (nodeObliqueSlotItem.HasAttribute("IsProcess"))
            {
                // IsProcess is passed by out, so it is a field. TryParse writes false when the
                // text is not True or False, so a present but malformed attribute sets it to false
                // instead of throwing.
                bool.TryParse(nodeObliqueSlotItem.GetAttribute("IsProcess"), out item.IsProcess);
            }
            // Unlike IsProcess, Boolean.Parse throws FormatException when the attribute is present
            // but not True or False (case is ignored); an absent attribute leaves the constructor
            // value.
            if (nodeObliqueSlotItem.HasAttribute("CreateScrewHoles"))
                item.CreateScrewHoles = Boolean.Parse(nodeObliqueSlotItem.GetAttribute("CreateScrewHoles"));
            if (nodeObliqueSlotItem.HasAttribute("isDownPos"))
                item.isDownPos = Boolean.Parse(nodeObliqueSlotItem.GetAttribute("isDownPos"));
            // When needMachineId is false, the four machine id fields keep their constructor
            // values even if the XML carries them. When it is true, each one is read only if its
            // own attribute exists.
            if (needMachineId)
            {
                if (nodeObliqueSlotItem.HasAttribute("MachineId"))
                    item.MachineId = nodeObliqueSlotItem.GetAttribute("MachineId");
                if (nodeObliqueSlotItem.HasAttribute("BigHoleMachineId"))
                    item.BigHoleMachineId = nodeObliqueSlotItem.GetAttribute("BigHoleMachineId");
                if (nodeObliqueSlotItem.HasAttribute("SmallHole1MachineId"))
                    item.SmallHole1MachineId = nodeObliqueSlotItem.GetAttribute("SmallHole1MachineId");
                if (nodeObliqueSlotItem.HasAttribute("SmallHole2MachineId"))
                    item.SmallHole2MachineId = nodeObliqueSlotItem.GetAttribute("SmallHole2MachineId");
            }
            //门铰向导参数
            item.DistanceScrewX1 = double.Parse(nodeObliqueSlotItem.GetAttribute("DistanceScrewX1"));
            // Like the coordinates above, these guide distances are required and parsed strictly,
            // so one missing attribute aborts the whole read with FormatException.
            item.DistanceY = double.Parse(nodeObliqueSlotItem.GetAttribute("DistanceY"));
            item.DistanceScrewX2 = double.Parse(nodeObliqueSlotItem.GetAttribute("DistanceScrewX2"));
            item.DistanceScrewY = double.Parse(nodeObliqueSlotItem.GetAttribute("DistanceScrewY"));
            item.DistanceXDown = double.Parse(nodeObliqueSlotItem.GetAttribute("DistanceXDown"));
            item.DistanceXUp = double.Parse(nodeObliqueSlotItem.GetAttribute("DistanceXUp"));
            // HolesAmount is parsed as an integer, so a value written with decimals such as "3.0"
            // throws instead of being truncated.
            item.HolesAmount = int.Parse(nodeObliqueSlotItem.GetAttribute("HolesAmount"));
            item.ScrewDiameter = double.Parse(nodeObliqueSlotItem.GetAttribute("ScrewDiameter"));
            // SpaceBetweenHole is the last required numeric attribute; everything after it is
            // either a plain string or an optional child list.
            item.SpaceBetweenHole = double.Parse(nodeObliqueSlotItem.GetAttribute("SpaceBetweenHole"));

            // The identifier stored in GuId is taken from the ParentGuIdCode attribute, not from
            // an attribute named after the field.
            item.GuId = nodeObliqueSlotItem.GetAttribute("ParentGuIdCode");
            // Clearing first makes the list hold exactly the entries read below, whatever the
            // constructor put in it; a missing CustomerPosCoors child leaves the list empty.
            item.CustomerPosCoors.Clear();
            XmlElement xmlCustomerPosCoors =
                (XmlElement) nodeObliqueSlotItem.SelectSingleNode("CustomerPosCoors");
            if (xmlCustomerPosCoors != null)
            {
                // SelectNodes with a bare name matches only direct children with that name, so
                // every node is an element and the cast holds; entries are added in document
                // order.
                foreach (XmlElement xmlAdvanceSetting in xmlCustomerPosCoors.SelectNodes("PositionCoor"))
                {
                    // Only Index and Position are set. For example, Index="2" Position="350"
                    // yields an entry with Index 2 and Position 350.0, with PositionDown left at
                    // its default.
                    BaseCustomerPositionInfo customerPositionInfo = new BaseCustomerPositionInfo
                    {
                        Index = Int32.Parse(xmlAdvanceSetting.GetAttribute("Index")),
                        Position = Double.Parse(xmlAdvanceSetting.GetAttribute("Position"))
                    };
                    item.CustomerPosCoors.Add(customerPositionInfo);
                }
            }

            // Down positions live in a separate list under CustomerPosDownCoors. Each PositionDown
            // child sets only Index and PositionDown, the mirror image of the list above.
            item.CustomerDownPosCoors.Clear();
            XmlElement xmlCustomerposdown =
                (XmlElement)nodeObliqueSlotItem.SelectSingleNode("CustomerPosDownCoors");
            if (xmlCustomerposdown != null)
            {
                foreach (XmlElement xmlAdvanceSetting in xmlCustomerposdown.SelectNodes("PositionCoorDown"))
                {
                    BaseCustomerPositionInfo customerPositionInfo = new BaseCustomerPositionInfo
                    {
                        Index = Int32.Parse(xmlAdvanceSetting.GetAttribute("Index")),
                        PositionDown = Double.Parse(xmlAdvanceSetting.GetAttribute("PositionDown"))
                    };
                    item.CustomerDownPosCoors.Add(customerPositionInfo);
                }
            }

            // Cleared for the same reason as the position lists, so the ranges come only from this
            // element.
            item.LengthSetBox.Clear();
            XmlElement xmlDoorGemeNum =
                (XmlElement)nodeObliqueSlotItem.SelectSingleNode("LengthSetBoxs");
            if (xmlDoorGemeNum != null)
            {
                foreach (XmlElement xmlLengthSetBoxs in xmlDoorGemeNum.SelectNodes("LengthSetBox"))
                {
                    // Each LengthSetBox child becomes one range entry stored exactly as read. For
                    // example, LengthMin="400" LengthMax="900" Num="2" gives 400.0, 900.0 and 2,
                    // kept in document order.
                    CDoorGemelLengthSetParam lengthSet = new CDoorGemelLengthSetParam
                    {
                        LengthMax = Double.Parse(xmlLengthSetBoxs.GetAttribute("LengthMax")),
                        LengthMin = Double.Parse(xmlLengthSetBoxs.GetAttribute("LengthMin")),
                        Num = Int32.Parse(xmlLengthSetBoxs.GetAttribute("Num"))
                    };
                    item.LengthSetBox.Add(lengthSet);

                }
            }

            // A new object is built on every call, so callers can change the result without
            // affecting the XML or other results.
            return item;
        }

        /// <summary>
        /// 返回门锁孔体
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="doorLockParam"></param>
        /// <returns></returns>
        public static XmlElement GetDoorLockParamXmlElementFromParam(XmlDocument xmlDoc, CDoorLockParam doorLockParam)
        {
            // CreateElement makes the element belong to xmlDoc without inserting it anywhere. The
            // caller must append the returned element, and it can only be inserted into that same
            // document.
            XmlElement xmlDoorLockParam = xmlDoc.CreateElement("DoorLockParam");
            // Enums and numbers are written with ToString, so enums appear by name and numbers in
            // the current culture. The reader takes a comma or a period as the decimal separator.
            xmlDoorLockParam.SetAttribute("CurFace", doorLockParam.CurFace.ToString());
            xmlDoorLockParam.SetAttribute("ArrowFace", doorLockParam.ArrowFace.ToString());
            xmlDoorLockParam.SetAttribute("Direction", doorLockParam.Direction.ToString());
            xmlDoorLockParam.SetAttribute("ZReferenceFace", doorLockParam.ZReferenceFace.ToString());
            // Boolean.ToString writes True or False, which Boolean.Parse and bool.TryParse read
            // back.
            xmlDoorLockParam.SetAttribute("IsProcess", doorLockParam.IsProcess.ToString());

            xmlDoorLockParam.SetAttribute("LockShapeType", doorLockParam.LockShapeType.ToString());
            xmlDoorLockParam.SetAttribute("DistanceOutXDown", doorLockParam.DistanceOutXDown.ToString());
            xmlDoorLockParam.SetAttribute("InsideDepth", doorLockParam.InsideDepth.ToString());
            xmlDoorLockParam.SetAttribute("InsideDownDistance", doorLockParam.InsideDownDistance.ToString());
            xmlDoorLockParam.SetAttribute("InsideLength", doorLockParam.InsideLength.ToString());
            xmlDoorLockParam.SetAttribute("InsideLengthExt", doorLockParam.InsideLengthExt.ToString());
            xmlDoorLockParam.SetAttribute("InsideRadius", doorLockParam.InsideRadius.ToString());
            xmlDoorLockParam.SetAttribute("InsideWidth", doorLockParam.InsideWidth.ToString());
            // Machine id fields are strings and are set directly, without ToString.
            xmlDoorLockParam.SetAttribute("InsideMachineId", doorLockParam.InsideMachineId);

            xmlDoorLockParam.SetAttribute("OutDepth", doorLockParam.OutDepth.ToString());
            xmlDoorLockParam.SetAttribute("IsInMiddleZ", doorLockParam.IsInMiddleZ.ToString());
            xmlDoorLockParam.SetAttribute("OutDownDistanceZ", doorLockParam.OutDownDistanceZ.ToString());
            xmlDoorLockParam.SetAttribute("OutLength", doorLockParam.OutLength.ToString());
            xmlDoorLockParam.SetAttribute("OutLengthExt", doorLockParam.OutLengthExt.ToString());
            xmlDoorLockParam.SetAttribute("OutRadius", doorLockParam.OutRadius.ToString());
            xmlDoorLockParam.SetAttribute("InnerToOutDistance", doorLockParam.InnerToOutDistance.ToString());
            xmlDoorLockParam.SetAttribute("IsNotSymmetry", doorLockParam.IsNotSymmetry.ToString());
            xmlDoorLockParam.SetAttribute("OutWidth", doorLockParam.OutWidth.ToString());
            xmlDoorLockParam.SetAttribute("OutMachineId", doorLockParam.OutMachineId);

            xmlDoorLockParam.SetAttribute("InnerFirst", doorLockParam.InnerFirst.ToString());
            xmlDoorLockParam.SetAttribute("ForwardOrBackwardMilling", doorLockParam.ForwardOrBackwardMilling.ToString());

            xmlDoorLockParam.SetAttribute("LabelHoleShapeType", doorLockParam.LabelHoleShapeType.ToString());
            xmlDoorLockParam.SetAttribute("ToolNoClearEdge", doorLockParam.ToolNoClearEdge.ToString());

            xmlDoorLockParam.SetAttribute("ToolHole", doorLockParam.ToolHole.ToString());
            xmlDoorLockParam.SetAttribute("ToolNo", doorLockParam.ToolNo.ToString());
            // MachineId here belongs to the lock as a whole; the inside and outside pockets carry
            // their own machine ids above.
            xmlDoorLockParam.SetAttribute("MachineId", doorLockParam.MachineId);
            xmlDoorLockParam.SetAttribute("IsClearAnglePrior", doorLockParam.IsClearAnglePrior.ToString());
            //高级设置
            xmlDoorLockParam.SetAttribute("AdvanceSettingEnable", doorLockParam.AdvanceSettingEnable.ToString());
            // This attribute is written even when AdvanceSettingEnable is false, so the identifier
            // survives a round trip regardless of the flag.
            xmlDoorLockParam.SetAttribute("SettingGuIdCode", doorLockParam.SettingGuIdCode.ToString());

            //DoorLockHoleParam
            if (doorLockParam.Holes.Count > 0)
            {
                // Holes must not be null, because its Count is read before the loop. Each hole
                // becomes one DoorLockHoleParam child appended in list order, and it is the only
                // child type that also writes MachineIdDown.
                foreach (CDoorLockHoleParam doorLockHoleParam in doorLockParam.Holes)
                {
                    XmlElement xmldoorLockHoleParam = xmlDoc.CreateElement("DoorLockHoleParam");
                    xmldoorLockHoleParam.SetAttribute("SettingGuIdCode", doorLockHoleParam.SettingGuIdCode.ToString());
                    xmldoorLockHoleParam.SetAttribute("DistanceD1", doorLockHoleParam.DistanceD1.ToString());
                    xmldoorLockHoleParam.SetAttribute("DistanceD2", doorLockHoleParam.DistanceD2.ToString());
                    xmldoorLockHoleParam.SetAttribute("Diameter", doorLockHoleParam.Diameter.ToString());
                    xmldoorLockHoleParam.SetAttribute("ToolNo", doorLockHoleParam.ToolNo.ToString());
                    xmldoorLockHoleParam.SetAttribute("CurFace", doorLockHoleParam.CurFace.ToString());
                    xmldoorLockHoleParam.SetAttribute("Depth", doorLockHoleParam.Depth.ToString());
                    xmldoorLockHoleParam.SetAttribute("MachineId", doorLockHoleParam.MachineId);
                    xmldoorLockHoleParam.SetAttribute("MachineIdDown", doorLockHoleParam.MachineIdDown);
                    xmldoorLockHoleParam.SetAttribute("UnProcessed", doorLockHoleParam.UnProcessed.ToString());
                    // Children are appended one list after another, so the output order is holes,
                    // key holes, circle slots, rectangular inner slots, then advance settings.
                    xmlDoorLockParam.AppendChild(xmldoorLockHoleParam);
                }
            }
            //DoorLockKeyHoleParam
            if (doorLockParam.KeyHoles.Count > 0)
            {
                // Like Holes, KeyHoles must not be null. Each key hole writes two diameters, the
                // distance between centers and a placement direction in addition to the shared
                // position, tool and depth fields.
                foreach (CDoorLockKeyHoleParam doorLockKeyHole in doorLockParam.KeyHoles)
                {
                    XmlElement xmlDoorLockKeyHoleParam = xmlDoc.CreateElement("DoorLockKeyHoleParam");
                    xmlDoorLockKeyHoleParam.SetAttribute("DiameterBig", doorLockKeyHole.DiameterBig.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("DiameterSmall", doorLockKeyHole.DiameterSmall.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("LengthBetweenCenter", doorLockKeyHole.LengthBetweenCenter.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("PlacementDirection", doorLockKeyHole.PlacementDirection.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("SettingGuIdCode", doorLockKeyHole.SettingGuIdCode.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("DistanceD1", doorLockKeyHole.DistanceD1.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("DistanceD2", doorLockKeyHole.DistanceD2.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("ToolNo", doorLockKeyHole.ToolNo.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("CurFace", doorLockKeyHole.CurFace.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("Depth", doorLockKeyHole.Depth.ToString());
                    xmlDoorLockKeyHoleParam.SetAttribute("MachineId", doorLockKeyHole.MachineId);
                    xmlDoorLockKeyHoleParam.SetAttribute("UnProcessed", doorLockKeyHole.UnProcessed.ToString());
                    xmlDoorLockParam.AppendChild(xmlDoorLockKeyHoleParam);
                }
            }
            //DoorLockCircleSlotParam
            if (doorLockParam.CircleSlots.Count > 0)
            {
                // Circle slots write one diameter plus the center distance and placement
                // direction, and the list must not be null.
                foreach (CDoorLockCircleSlotParam doorLockCircleSlot in doorLockParam.CircleSlots)
                {
                    XmlElement xmlDoorLockCircleSlotParam = xmlDoc.CreateElement("DoorLockCircleSlotParam");
                    xmlDoorLockCircleSlotParam.SetAttribute("Diameter", doorLockCircleSlot.Diameter.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("SettingGuIdCode", doorLockCircleSlot.SettingGuIdCode.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("DistanceD1", doorLockCircleSlot.DistanceD1.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("DistanceD2", doorLockCircleSlot.DistanceD2.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("LengthBetweenCenter", doorLockCircleSlot.LengthBetweenCenter.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("PlacementDirection", doorLockCircleSlot.PlacementDirection.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("ToolNo", doorLockCircleSlot.ToolNo.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("CurFace", doorLockCircleSlot.CurFace.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("Depth", doorLockCircleSlot.Depth.ToString());
                    xmlDoorLockCircleSlotParam.SetAttribute("MachineId", doorLockCircleSlot.MachineId);
                    xmlDoorLockCircleSlotParam.SetAttribute("UnProcessed", doorLockCircleSlot.UnProcessed.ToString());
                    xmlDoorLockParam.AppendChild(xmlDoorLockCircleSlotParam);
                }
            }
            //RectInnerSlotsParam
            if (doorLockParam.RectInnerSlots.Count > 0)
            {
                // RectInnerSlots holds CDoorLockCircleSlotParam items, but they are written under
                // RectInnerSlotsParam with the extra Length, Width, Radius and InnerSlot fields.
                // The element name, not the item type, tells a reader which list an entry belongs
                // to.
                foreach (CDoorLockCircleSlotParam doorLockRectInnerSlot in doorLockParam.RectInnerSlots)
                {
                    XmlElement xmlDoorLockRectInnerSlotParam = xmlDoc.CreateElement("RectInnerSlotsParam");
                    xmlDoorLockRectInnerSlotParam.SetAttribute("SettingGuIdCode", doorLockRectInnerSlot.SettingGuIdCode.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("Diameter", doorLockRectInnerSlot.Diameter.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("DistanceD1", doorLockRectInnerSlot.DistanceD1.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("DistanceD2", doorLockRectInnerSlot.DistanceD2.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("LengthBetweenCenter", doorLockRectInnerSlot.LengthBetweenCenter.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("PlacementDirection", doorLockRectInnerSlot.PlacementDirection.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("ToolNo", doorLockRectInnerSlot.ToolNo.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("CurFace", doorLockRectInnerSlot.CurFace.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("Length", doorLockRectInnerSlot.Length.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("Width", doorLockRectInnerSlot.Width.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("Radius", doorLockRectInnerSlot.Radius.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("Depth", doorLockRectInnerSlot.Depth.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("MachineId", doorLockRectInnerSlot.MachineId);
                    xmlDoorLockRectInnerSlotParam.SetAttribute("InnerSlotMachineId", doorLockRectInnerSlot.InnerSlotMachineId);
                    xmlDoorLockRectInnerSlotParam.SetAttribute("InnerSlotToolsNo", doorLockRectInnerSlot.InnerSlotToolsNo);
                    xmlDoorLockRectInnerSlotParam.SetAttribute("InnerSlotH1", doorLockRectInnerSlot.InnerSlotH1.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("InnerSlotH2", doorLockRectInnerSlot.InnerSlotH2.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("InnerSlotS1", doorLockRectInnerSlot.InnerSlotS1.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("InnerSlotS2", doorLockRectInnerSlot.InnerSlotS2.ToString());
                    xmlDoorLockRectInnerSlotParam.SetAttribute("UnProcessed", doorLockRectInnerSlot.UnProcessed.ToString());
                    xmlDoorLockParam.AppendChild(xmlDoorLockRectInnerSlotParam);
                }
            }
            // Advance settings are written only when the flag is on and the list is non-null and
            // non-empty. With the flag on but no settings, only the AdvanceSettingEnable attribute
            // appears and no child is added.
            if (doorLockParam.AdvanceSettingEnable && doorLockParam.AdvanceSettings != null && doorLockParam.AdvanceSettings.Count > 0)
            {
                
                XmlElement xmlAdvanceSetting = GetElementForAdvanceSetting(xmlDoc, doorLockParam.AdvanceSettings);
                // GetElementForAdvanceSetting can return null, and in that case no child is
                // appended.
                if (xmlAdvanceSetting != null)
                {
                    xmlDoorLockParam.AppendChild(xmlAdvanceSetting);
                }
            }
            //标签孔组合
            xmlDoorLockParam.SetAttribute("LabelHoleEnable", doorLockParam.LabelHoleEnable.ToString());
            // The label hole attributes are set after the children are appended. The DOM keeps
            // attributes apart from child nodes, so this order does not change the written XML.
            xmlDoorLockParam.SetAttribute("IsLabelHoleMiddle", doorLockParam.IsLabelHoleMiddle.ToString());
            xmlDoorLockParam.SetAttribute("LabelHoleToolNumber", doorLockParam.LabelHoleToolNumber.ToString());
            xmlDoorLockParam.SetAttribute("LabelHoleLength", doorLockParam.LabelHoleLength.ToString());
            xmlDoorLockParam.SetAttribute("LabelHoleWidth", doorLockParam.LabelHoleWidth.ToString());
            xmlDoorLockParam.SetAttribute("LabelHoleDepth", doorLockParam.LabelHoleDepth.ToString());
            xmlDoorLockParam.SetAttribute("LabelHoleRadius", doorLockParam.LabelHoleRadius.ToString());
            xmlDoorLockParam.SetAttribute("LabelHoleDistanceXDown", doorLockParam.LabelHoleDistanceXDown.ToString());
            xmlDoorLockParam.SetAttribute("LabelHoleOutDownDistanceZ", doorLockParam.LabelHoleOutDownDistanceZ.ToString());
            xmlDoorLockParam.SetAttribute("LabelHoleMachineId", doorLockParam.LabelHoleMachineId);
            // The element is returned detached, carrying all attributes and children built above.
            return xmlDoorLockParam;
        }
    }
}
