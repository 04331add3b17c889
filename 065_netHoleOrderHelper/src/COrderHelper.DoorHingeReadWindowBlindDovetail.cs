/*
 * Converts machining parameter objects for hinge slots with lock holes, window blinds and
 * dovetails to and from XML elements for the order helper. Each reader casts the incoming node to
 * an XmlElement, returns a default object when the cast fails, and otherwise copies attributes one
 * at a time. Some values use strict Parse, which throws, and others use TryParse, which keeps the
 * default. After reading Direction and ArrowFace, each reader replaces ArrowFace with the
 * CheckArrowFace result. The window blind and dovetail writers emit the attribute and child names
 * their readers look for. The needMachineId flag decides whether machine identifiers are copied.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using netToolLib;
using netModel;
using netModel.netHole.CreatingEditingParam;
using System.Xml.XPath;
using netModel.Enum;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 加工单转换帮助类
    /// </summary>
    public partial class COrderHelper
    {
        #region GetDoorHingesParam From Element

        /// <summary>
        /// 从XmlElement中获得门盖相关返回对象
        /// </summary>
        /// <param name="nodeObliqueSlot"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CDoorHingeParam GetDoorHingesParamFromXmlElement(XmlNode nodeObliqueSlot, bool needMachineId)
        {
            // The node is cast with as, so a null node or a non-element node yields null, and the
            // method returns a freshly constructed CDoorHingeParam that holds only its constructor
            // defaults.
            XmlElement element = nodeObliqueSlot as XmlElement;
            CDoorHingeParam hingeParam = new CDoorHingeParam();
            if (element == null)
            {
                return hingeParam;
            }
            // When TryParse fails, for example because the attribute is missing and GetAttribute
            // returns an empty string, the out variable gets the enum default and the property
            // keeps its constructed value. That default still reaches CheckArrowFace below.
            OperatePlaneFlags direction;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("Direction"), out direction))
            {
                hingeParam.Direction = direction;
            }
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("ArrowFace"), out arrowFace))
            {
                hingeParam.ArrowFace = arrowFace;
            }
            // This overwrites the ArrowFace assigned just above. CheckArrowFace receives only the
            // two parsed values, or their enum defaults when parsing failed, and the object keeps
            // its result.
            hingeParam.ArrowFace = CheckArrowFace(direction, arrowFace);
            OperatePlaneFlags curFace;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("CurFace"), out curFace))
            {
                hingeParam.CurFace = curFace;
            }
            // IsProcess is only touched when the attribute exists. If the text is not a valid
            // boolean, TryParse writes false into the field through the out argument, replacing
            // the constructor value.
            if (element.HasAttribute("IsProcess"))
            {
                bool.TryParse(element.GetAttribute("IsProcess"), out hingeParam.IsProcess);
            }
            OperatePlaneFlags curMachiningFace;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("CurMachiningFace"), out curMachiningFace))
            {
                hingeParam.CurMachiningFace = curMachiningFace;
            }
            HingeTypeEnum hingeType;
            if (Enum.TryParse<HingeTypeEnum>(element.GetAttribute("HingeType"), out hingeType))
            {
                hingeParam.HingeType = hingeType;
            }
            // Only children named DoorLockHoleParam become CDoorHingeHoleParam entries and other
            // names are ignored. The loop variable is typed XmlElement, so each child node is cast
            // to an element as it is enumerated.
            foreach (XmlElement childElement in element.ChildNodes)
            {
                if (childElement.Name == "DoorLockHoleParam")
                {
                    CDoorHingeHoleParam item = new CDoorHingeHoleParam();
                    // DistanceD1, DistanceD2 and Diameter are required: a missing attribute yields
                    // an empty string, and double.Parse throws FormatException, which aborts the
                    // whole hinge read. Parse uses the current culture, so the text must use that
                    // culture's decimal separator.
                    item.DistanceD1 = double.Parse(childElement.GetAttribute("DistanceD1"));
                    item.DistanceD2 = double.Parse(childElement.GetAttribute("DistanceD2"));
                    item.Diameter = double.Parse(childElement.GetAttribute("Diameter"));
                    // ToolNo is copied as-is; a missing attribute gives an empty string rather
                    // than null.
                    item.ToolNo = childElement.GetAttribute("ToolNo");
                    // Optional hole values follow one pattern, HasAttribute and then strict Parse.
                    // An absent value keeps the constructor default, and a present but malformed
                    // one throws.
                    if (childElement.HasAttribute("Depth"))
                    {
                        item.Depth = double.Parse(childElement.GetAttribute("Depth"));
                    }
                    if (childElement.HasAttribute("UnProcessed"))
                    {
                        item.UnProcessed = bool.Parse(childElement.GetAttribute("UnProcessed"));
                    }
                    OperatePlaneFlags holeCurFace;
                    // The hole's CurFace is lenient: an absent or unparsable value leaves the
                    // hole's default face instead of throwing.
                    if (childElement.HasAttribute("CurFace") && Enum.TryParse<OperatePlaneFlags>(childElement.GetAttribute("CurFace"), out holeCurFace))
                    {
                        item.CurFace = holeCurFace;
                    }
                    if (childElement.HasAttribute("SettingGuIdCode"))
                    {
                        item.SettingGuIdCode = childElement.GetAttribute("SettingGuIdCode");
                    }
                    // Holes are appended in document order, so Holes mirrors the child order in
                    // the XML.
                    hingeParam.Holes.Add(item);
                }
            }
            // Amount through LengthInner are mandatory and parsed strictly. A missing one throws
            // after the holes were already collected, so the partly built object is never returned
            // to the caller.
            hingeParam.Amount = int.Parse(element.GetAttribute("Amount"));
            hingeParam.DistanceXDown = double.Parse(element.GetAttribute("DistanceXDown"));
            hingeParam.DistanceXUp = double.Parse(element.GetAttribute("DistanceXUp"));
            // CreateType is an integer code; text such as 1.0 fails int.Parse and throws.
            hingeParam.CreateType = int.Parse(element.GetAttribute("CreateType"));
            hingeParam.Width = double.Parse(element.GetAttribute("Width"));
            hingeParam.Depth = double.Parse(element.GetAttribute("Depth"));
            hingeParam.Length = double.Parse(element.GetAttribute("Length"));
            hingeParam.WidthInner = double.Parse(element.GetAttribute("WidthInner"));
            hingeParam.DepthInner = double.Parse(element.GetAttribute("DepthInner"));
            hingeParam.LengthInner = double.Parse(element.GetAttribute("LengthInner"));
            // SpaceBetweenHole is the only value in this group read with TryParse, so missing or
            // malformed text keeps the constructor default instead of throwing.
            double spaceBetweenHole;
            if (double.TryParse(element.GetAttribute("SpaceBetweenHole"), out spaceBetweenHole))
            {
                hingeParam.SpaceBetweenHole = spaceBetweenHole;
            }
            // From here on, each HasAttribute check makes its value optional: an absent attribute
            // keeps the default, and a present but malformed one throws.
            if (element.HasAttribute("LengthShort"))
            {
                hingeParam.LengthShort = double.Parse(element.GetAttribute("LengthShort"));
            }
            if (element.HasAttribute("WidthShort"))
            {
                hingeParam.WidthShort = double.Parse(element.GetAttribute("WidthShort"));
            }
            if (element.HasAttribute("ShortBias"))
            {
                hingeParam.ShortBias = double.Parse(element.GetAttribute("ShortBias"));
            }
            // RadiusStep and RadiusStep1 through RadiusStep5 are read independently; a missing
            // step keeps its own default and is not filled from its neighbours.
            if (element.HasAttribute("RadiusStep"))
            {
                hingeParam.RadiusStep = double.Parse(element.GetAttribute("RadiusStep"));
            }
            if (element.HasAttribute("RadiusStep1"))
            {
                hingeParam.RadiusStep1 = double.Parse(element.GetAttribute("RadiusStep1"));
            }
            if (element.HasAttribute("RadiusStep2"))
            {
                hingeParam.RadiusStep2 = double.Parse(element.GetAttribute("RadiusStep2"));
            }
            if (element.HasAttribute("RadiusStep3"))
            {
                hingeParam.RadiusStep3 = double.Parse(element.GetAttribute("RadiusStep3"));
            }
            if (element.HasAttribute("RadiusStep4"))
            {
                hingeParam.RadiusStep4 = double.Parse(element.GetAttribute("RadiusStep4"));
            }
            if (element.HasAttribute("RadiusStep5"))
            {
                hingeParam.RadiusStep5 = double.Parse(element.GetAttribute("RadiusStep5"));
            }
            // bool.Parse accepts True or False in any letter case, with surrounding whitespace
            // trimmed, matching bool.ToString output. Text such as 1 or yes throws.
            if (element.HasAttribute("NeedRadiusSingle"))
            {
                hingeParam.NeedRadiusSingle = bool.Parse(element.GetAttribute("NeedRadiusSingle"));
            }
            if (element.HasAttribute("IsClearAnglePrior"))
            {
                hingeParam.IsClearAnglePrior = bool.Parse(element.GetAttribute("IsClearAnglePrior"));
            }
            // InnerFirst and ForwardOrBackwardMilling are integer codes parsed strictly; a decimal
            // text throws rather than being rounded.
            if (element.HasAttribute("InnerFirst"))
            {
                hingeParam.InnerFirst = int.Parse(element.GetAttribute("InnerFirst"));
            }
            if (element.HasAttribute("ForwardOrBackwardMilling"))
            {
                hingeParam.ForwardOrBackwardMilling = int.Parse(element.GetAttribute("ForwardOrBackwardMilling"));
            }
            // The three tool numbers are read without a presence check, so an absent attribute
            // stores an empty string and replaces any default.
            hingeParam.ToolNo = element.GetAttribute("ToolNo");
            hingeParam.ToolNoInner = element.GetAttribute("ToolNoInner");
            hingeParam.ToolNoClearEdge = element.GetAttribute("ToolNoClearEdge");
            if (element.HasAttribute("SideToDownPanel"))
            {
                hingeParam.SideToDownPanel = double.Parse(element.GetAttribute("SideToDownPanel"));
            }
            if (element.HasAttribute("IsInMiddleZ"))
            {
                hingeParam.IsInMiddleZ = bool.Parse(element.GetAttribute("IsInMiddleZ"));
            }
            // IsNormalSpecialSlot is set to true for every hinge read through this method,
            // whatever the XML contains.
            hingeParam.IsNormalSpecialSlot = true;
            if (element.HasAttribute("Radius"))
            {
                hingeParam.Radius = double.Parse(element.GetAttribute("Radius"));
            }
            // An explicit OutRadius wins. Otherwise OutSlotRadius acts as a switch: a positive
            // value sets OutRadius to half of Width, and zero or negative sets 0. Example: Width
            // 35 and OutSlotRadius 1 give 17.5. This relies on Width being parsed earlier. With
            // neither attribute, OutRadius keeps its default.
            if (element.HasAttribute("OutRadius"))
            {
                hingeParam.OutRadius = double.Parse(element.GetAttribute("OutRadius"));
            }
            else if (element.HasAttribute("OutSlotRadius"))
            {
                double outSlotRadius = double.Parse(element.GetAttribute("OutSlotRadius"));
                hingeParam.OutRadius = (outSlotRadius > 0.0) ? (hingeParam.Width * 0.5) : 0.0;
            }
            // Same rule for the inner slot, based on WidthInner. WidthInner 20 with
            // InnerSlotRadius 3 gives InnerRadius 10, and InnerSlotRadius 0 gives 0.
            if (element.HasAttribute("InnerRadius"))
            {
                hingeParam.InnerRadius = double.Parse(element.GetAttribute("InnerRadius"));
            }
            else if (element.HasAttribute("InnerSlotRadius"))
            {
                double innerSlotRadius = double.Parse(element.GetAttribute("InnerSlotRadius"));
                hingeParam.InnerRadius = (innerSlotRadius > 0.0) ? (hingeParam.WidthInner * 0.5) : 0.0;
            }
            // The second inner pocket values, ToolNoInner2 through IsInner2Enable, are read one by
            // one. IsInner2Enable is stored as given and is not derived from whether the other
            // Inner2 values exist.
            if (element.HasAttribute("ToolNoInner2"))
            {
                hingeParam.ToolNoInner2 = element.GetAttribute("ToolNoInner2");
            }
            if (element.HasAttribute("InnerRadius2"))
            {
                hingeParam.InnerRadius2 = double.Parse(element.GetAttribute("InnerRadius2"));
            }
            if (element.HasAttribute("DepthInner2"))
            {
                hingeParam.DepthInner2 = double.Parse(element.GetAttribute("DepthInner2"));
            }
            if (element.HasAttribute("LengthInner2"))
            {
                hingeParam.LengthInner2 = double.Parse(element.GetAttribute("LengthInner2"));
            }
            if (element.HasAttribute("WidthInner2"))
            {
                hingeParam.WidthInner2 = double.Parse(element.GetAttribute("WidthInner2"));
            }
            if (element.HasAttribute("IsInner2Enable"))
            {
                hingeParam.IsInner2Enable = bool.Parse(element.GetAttribute("IsInner2Enable"));
            }
            // OffsetDistance is parsed as an int, so text such as 1.5 throws instead of rounding.
            if (element.HasAttribute("OffsetDistance"))
            {
                hingeParam.OffsetDistance = int.Parse(element.GetAttribute("OffsetDistance"));
            }
            // XML attribute names are case-sensitive, so only the lower-case isDownPos spelling is
            // recognised here.
            if (element.HasAttribute("isDownPos"))
            {
                hingeParam.isDownPos = bool.Parse(element.GetAttribute("isDownPos"));
            }
            if (element.HasAttribute("ProcessingMethod"))
            {
                hingeParam.ProcessingMethod = int.Parse(element.GetAttribute("ProcessingMethod"));
            }
            if (element.HasAttribute("CleanEdgeDirection"))
            {
                hingeParam.CleanEdgeDirection = int.Parse(element.GetAttribute("CleanEdgeDirection"));
            }
            // The clear-edge and broken-skin thickness and speed values are independent optional
            // doubles; none is computed from another.
            if (element.HasAttribute("ClearEdgeThickness"))
            {
                hingeParam.ClearEdgeThickness = double.Parse(element.GetAttribute("ClearEdgeThickness"));
            }
            if (element.HasAttribute("ClearEdgeSpeed"))
            {
                hingeParam.ClearEdgeSpeed = double.Parse(element.GetAttribute("ClearEdgeSpeed"));
            }
            if (element.HasAttribute("BrokenSkinThickness"))
            {
                hingeParam.BrokenSkinThickness = double.Parse(element.GetAttribute("BrokenSkinThickness"));
            }
            if (element.HasAttribute("BrokenSkinSpeed"))
            {
                hingeParam.BrokenSkinSpeed = double.Parse(element.GetAttribute("BrokenSkinSpeed"));
            }
            // Machine identifiers are copied only when needMachineId is true. Otherwise every id
            // field, HoleSubMachineId and MachineListForCreate stay as the constructor left them.
            if (needMachineId)
            {
                if (element.HasAttribute("MachineId"))
                {
                    hingeParam.MachineId = element.GetAttribute("MachineId");
                }
                if (element.HasAttribute("NormalMachineId"))
                {
                    hingeParam.NormalMachineId = element.GetAttribute("NormalMachineId");
                }
                if (element.HasAttribute("NormalInnerMachineId"))
                {
                    hingeParam.NormalInnerMachineId = element.GetAttribute("NormalInnerMachineId");
                }
                if (element.HasAttribute("NormalPreSlotMachineId"))
                {
                    hingeParam.NormalPreSlotMachineId = element.GetAttribute("NormalPreSlotMachineId");
                }
                if (element.HasAttribute("NormalFormingMachineId"))
                {
                    hingeParam.NormalFormingMachineId = element.GetAttribute("NormalFormingMachineId");
                }
                if (element.HasAttribute("HideInnerMachineId"))
                {
                    hingeParam.HideInnerMachineId = element.GetAttribute("HideInnerMachineId");
                }
                if (element.HasAttribute("HideInner2MachineId"))
                {
                    hingeParam.HideInner2MachineId = element.GetAttribute("HideInner2MachineId");
                }
                if (element.HasAttribute("HideOutMachineId"))
                {
                    hingeParam.HideOutMachineId = element.GetAttribute("HideOutMachineId");
                }
                if (element.HasAttribute("ParentMachineId"))
                {
                    hingeParam.ParentMachineId = element.GetAttribute("ParentMachineId");
                }
                if (element.HasAttribute("SpecialSlotId"))
                {
                    hingeParam.SpecialSlotId = element.GetAttribute("SpecialSlotId");
                }
                if (element.HasAttribute("SpecialSlotClearEdgeId"))
                {
                    hingeParam.SpecialSlotClearEdgeId = element.GetAttribute("SpecialSlotClearEdgeId");
                }
                // A new list replaces any existing one before filling, so ids cannot accumulate
                // across reads. Each HoleSubMachineId child adds its MachineId attribute, an empty
                // string if it is absent.
                hingeParam.HoleSubMachineId = new List<string>();
                XmlElement holeIdsElement = element.SelectSingleNode("HoleSubMachineIds") as XmlElement;
                if (holeIdsElement != null)
                {
                    foreach (XmlElement holeIdElement in holeIdsElement.SelectNodes("HoleSubMachineId"))
                    {
                        hingeParam.HoleSubMachineId.Add(holeIdElement.GetAttribute("MachineId"));
                    }
                }
                // Each MachineForCreate child becomes one HingeMachineEntity, appended in document
                // order.
                hingeParam.MachineListForCreate = new List<HingeMachineEntity>();
                XmlElement machineListElement = element.SelectSingleNode("MachineListForCreate") as XmlElement;
                if (machineListElement != null)
                {
                    foreach (XmlElement machineElement in machineListElement.SelectNodes("MachineForCreate"))
                    {
                        var model = new HingeMachineEntity();
                        // Unlike the top-level ids, these are read without HasAttribute checks, so
                        // a missing attribute becomes an empty string rather than staying unset.
                        model.MachineId = machineElement.GetAttribute("MachineId");
                        model.NormalFormingMachineId = machineElement.GetAttribute("NormalFormingMachineId");
                        model.NormalMachineId = machineElement.GetAttribute("NormalMachineId");
                        model.HideOutMachineId = machineElement.GetAttribute("HideOutMachineId");
                        model.HideInner2MachineId = machineElement.GetAttribute("HideInner2MachineId");
                        model.HideInnerMachineId = machineElement.GetAttribute("HideInnerMachineId");
                        model.NormalInnerMachineId = machineElement.GetAttribute("NormalInnerMachineId");
                        model.NormalPreSlotMachineId = machineElement.GetAttribute("NormalPreSlotMachineId");
                        model.ParentMachineId = machineElement.GetAttribute("ParentMachineId");
                        model.BaseMachineId = machineElement.GetAttribute("BaseMachineId");
                        model.SpecialSlotClearEdgeId = machineElement.GetAttribute("SpecialSlotClearEdgeId");
                        model.SpecialSlotId = machineElement.GetAttribute("SpecialSlotId");
                        model.HoleSubMachineId = new List<string>();
                        // Per-entity hole ids sit under a HoleListMachineId wrapper, not the
                        // top-level HoleSubMachineIds name, though both use HoleSubMachineId
                        // children carrying MachineId.
                        XmlElement holeListElement = machineElement.SelectSingleNode("HoleListMachineId") as XmlElement;
                        if (holeListElement != null)
                        {
                            foreach (XmlElement holeSubMachine in holeListElement.SelectNodes("HoleSubMachineId"))
                            {
                                model.HoleSubMachineId.Add(holeSubMachine.GetAttribute("MachineId"));
                            }
                        }
                        hingeParam.MachineListForCreate.Add(model);
                    }
                }
            }
            // The pre-slot settings are read whether or not needMachineId is set.
            if (element.HasAttribute("NeedPreSlot"))
            {
                hingeParam.NeedPreSlot = bool.Parse(element.GetAttribute("NeedPreSlot"));
            }
            if (element.HasAttribute("PreSlotDepth"))
            {
                hingeParam.PreSlotDepth = double.Parse(element.GetAttribute("PreSlotDepth"));
            }
            if (element.HasAttribute("PreSlotToolNo"))
            {
                hingeParam.PreSlotToolNo = element.GetAttribute("PreSlotToolNo");
            }
            // The list is cleared before filling, so it holds only this element's entries. Every
            // PositionCoor needs a numeric Index and Position, or int.Parse or double.Parse
            // throws.
            hingeParam.CustomerPosCoors.Clear();
            XmlElement posCoorsElement = element.SelectSingleNode("CustomerPosCoors") as XmlElement;
            if (posCoorsElement != null)
            {
                foreach (XmlElement posCoorElement in posCoorsElement.SelectNodes("PositionCoor"))
                {
                    var model = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(posCoorElement.GetAttribute("Index")),
                        Position = double.Parse(posCoorElement.GetAttribute("Position"))
                    };
                    hingeParam.CustomerPosCoors.Add(model);
                }
            }
            // Down positions are read from a CustomerPosDownCoors wrapper with PositionCoorDown
            // children. Each entry gets only Index and PositionDown, and its Position stays at the
            // default.
            hingeParam.CustomerDownPosCoors.Clear();
            XmlElement downPosCoorsElement = element.SelectSingleNode("CustomerPosDownCoors") as XmlElement;

            if (downPosCoorsElement != null)
            {
                foreach (XmlElement downPosCoorElement in downPosCoorsElement.SelectNodes("PositionCoorDown"))
                {
                    var model = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(downPosCoorElement.GetAttribute("Index")),
                        PositionDown = double.Parse(downPosCoorElement.GetAttribute("PositionDown"))
                    };
                    hingeParam.CustomerDownPosCoors.Add(model);
                }
            }
            if (element.HasAttribute("SettingGuIdCode"))
            {
                hingeParam.SettingGuIdCode = element.GetAttribute("SettingGuIdCode");
            }

            // When the attribute is missing or not a boolean, TryParse sets advanceSettingEnable
            // to false, so AdvanceSettings is not read and keeps its default.
            bool advanceSettingEnable;
            if (bool.TryParse(element.GetAttribute("AdvanceSettingEnable"), out advanceSettingEnable))
            {
                hingeParam.AdvanceSettingEnable = advanceSettingEnable;
            }
            if (advanceSettingEnable)
            {
                // If AdvanceSettingEnable is true but there is no AdvanceSettings child, the cast
                // yields null, and that null is passed to GetAdvanceSettingFromXml.
                var advanceNode = element.SelectSingleNode("AdvanceSettings") as XmlElement;
                hingeParam.AdvanceSettings = GetAdvanceSettingFromXml(advanceNode);
            }
            return hingeParam;
        }

        
        #endregion

        #region GetWindowBlindParam From Element

        /// <summary>
        /// 根据百叶窗参数，生成XML节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="windowBlindParam"></param>
        /// <returns></returns>
        public static XmlElement GetWindowBlindsParamXmlElementFromParam(XmlDocument xmlDoc, CWindowBlindParam windowBlindParam)
        {
            // The element is created in xmlDoc but not attached, so the caller must append it.
            // Each attribute and child name written here is one GetWindowBlindParamFromXmlElement
            // looks for.
            XmlElement eleWinodowBlind = xmlDoc.CreateElement("WindowBlindParam");
            // MachineId is written without a check, while ParentMachineId is written only when it
            // has text; on reading, an absent ParentMachineId leaves the default.
            eleWinodowBlind.SetAttribute("MachineId", windowBlindParam.MachineId);
            if (!string.IsNullOrEmpty(windowBlindParam.ParentMachineId))
            {
                eleWinodowBlind.SetAttribute("ParentMachineId", windowBlindParam.ParentMachineId);
            }
            // Enums are written with ToString, which gives names that Enum.TryParse in the reader
            // accepts. Numbers use the current culture, as the reader's TryParse does.
            eleWinodowBlind.SetAttribute("CurFace", windowBlindParam.CurFace.ToString());
            eleWinodowBlind.SetAttribute("ArrowFace", windowBlindParam.ArrowFace.ToString());
            eleWinodowBlind.SetAttribute("Direction", windowBlindParam.Direction.ToString());
            eleWinodowBlind.SetAttribute("DistanceXUp", windowBlindParam.DistanceXUp.ToString());
            eleWinodowBlind.SetAttribute("DistanceXDown", windowBlindParam.DistanceXDown.ToString());
            eleWinodowBlind.SetAttribute("CreateType", windowBlindParam.CreateType.ToString());
            eleWinodowBlind.SetAttribute("SpaceBetweenHole", windowBlindParam.SpaceBetweenHole.ToString());
            eleWinodowBlind.SetAttribute("Amount", windowBlindParam.Amount.ToString());
            eleWinodowBlind.SetAttribute("Depth", windowBlindParam.Depth.ToString());
            eleWinodowBlind.SetAttribute("Length", windowBlindParam.Length.ToString());
            eleWinodowBlind.SetAttribute("Width", windowBlindParam.Width.ToString());

            #region 上点位数据
            //上点位数据
            XmlElement eleCustomerUpPosCoors = xmlDoc.CreateElement("CustomerUpPosCoors");
            // Each up-position entry gets one PositionCoor child, in list order, carrying Index
            // and Position. An empty list still produces an empty CustomerUpPosCoors wrapper.
            foreach (var item in windowBlindParam.CustomerUpPosCoors)
            {
                XmlElement elePosCoor = xmlDoc.CreateElement("PositionCoor");
                elePosCoor.SetAttribute("Index", item.Index.ToString());
                elePosCoor.SetAttribute("Position", item.Position.ToString());

                eleCustomerUpPosCoors.AppendChild(elePosCoor);
            }
            #endregion

            #region 下点位数据
            // Down positions go under CustomerDownPosCoors with only Index and PositionDown, the
            // exact names the window blind reader selects.
            XmlElement eleCustomerPosDownCoors = xmlDoc.CreateElement("CustomerDownPosCoors");
            foreach (var item in windowBlindParam.CustomerDownPosCoors)
            {
                XmlElement elePosCoor = xmlDoc.CreateElement("PositionCoorDown");
                elePosCoor.SetAttribute("Index", item.Index.ToString());
                elePosCoor.SetAttribute("PositionDown", item.PositionDown.ToString());

                eleCustomerPosDownCoors.AppendChild(elePosCoor);
            }
            #endregion

            // Up positions are appended before down positions. The reader selects each wrapper by
            // name, so reading back does not depend on this order.
            eleWinodowBlind.AppendChild(eleCustomerUpPosCoors);
            eleWinodowBlind.AppendChild(eleCustomerPosDownCoors);
            // These attributes are set after the children were appended; XML keeps attributes
            // separate from child nodes, so this placement does not change the result.
            eleWinodowBlind.SetAttribute("SideToDownPanel", windowBlindParam.SideToDownPanel.ToString());
            eleWinodowBlind.SetAttribute("IsProcess", windowBlindParam.IsProcess.ToString());
            eleWinodowBlind.SetAttribute("ToolNo", windowBlindParam.ToolNo.ToString());
            eleWinodowBlind.SetAttribute("RotateAngle", windowBlindParam.RotateAngle.ToString());
            eleWinodowBlind.SetAttribute("FeedSpeed", windowBlindParam.FeedSpeed.ToString());
            eleWinodowBlind.SetAttribute("MachiningSpeed", windowBlindParam.MachiningSpeed.ToString());
            eleWinodowBlind.SetAttribute("MachiningDirection", windowBlindParam.MachiningDirection.ToString());
            return eleWinodowBlind;
        }

        /// <summary>
        /// 从XmlElement中获得百叶窗相关返回对象
        /// </summary>
        /// <param name="nodeWindowBlind"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CWindowBlindParam GetWindowBlindParamFromXmlElement(XmlNode nodeWindowBlind, bool needMachineId)
        {
            // As in the hinge reader, a null or non-element node returns a CWindowBlindParam with
            // constructor defaults.
            XmlElement eleWindowBlind = nodeWindowBlind as XmlElement;
            CWindowBlindParam windowBlind = new CWindowBlindParam();
            if (eleWindowBlind == null)
            {
                return windowBlind;
            }
            // Ids are read only when needMachineId is true, so a read with false leaves MachineId
            // at its default even though the writer always emits it.
            if (needMachineId)
            {
                if (eleWindowBlind.HasAttribute("MachineId"))
                {
                    windowBlind.MachineId = eleWindowBlind.GetAttribute("MachineId");
                }

                if (eleWindowBlind.HasAttribute("ParentMachineId"))
                {
                    windowBlind.ParentMachineId = eleWindowBlind.GetAttribute("ParentMachineId");
                }
            }
            // The scalar values in this method use TryParse: missing or malformed text keeps the
            // constructor default instead of throwing, unlike the strict Parse calls in the hinge
            // reader.
            OperatePlaneFlags curFace;
            if (Enum.TryParse<OperatePlaneFlags>(eleWindowBlind.GetAttribute("CurFace"), out curFace))
            {
                windowBlind.CurFace = curFace;
            }
            OperatePlaneFlags direction;
            if (Enum.TryParse<OperatePlaneFlags>(eleWindowBlind.GetAttribute("Direction"), out direction))
            {
                windowBlind.Direction = direction;
            }
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(eleWindowBlind.GetAttribute("ArrowFace"), out arrowFace))
            {
                windowBlind.ArrowFace = arrowFace;
            }
            // ArrowFace is again replaced by the CheckArrowFace result, computed from Direction
            // and ArrowFace as parsed, or from enum defaults when parsing failed.
            windowBlind.ArrowFace = CheckArrowFace(direction, arrowFace);
            double distanceXUp;
            if (double.TryParse(eleWindowBlind.GetAttribute("DistanceXUp"), out distanceXUp))
            {
                windowBlind.DistanceXUp = distanceXUp;
            }
            double distanceXDown;
            if (double.TryParse(eleWindowBlind.GetAttribute("DistanceXDown"), out distanceXDown))
            {
                windowBlind.DistanceXDown = distanceXDown;
            }
            int createType;
            if (int.TryParse(eleWindowBlind.GetAttribute("CreateType"), out createType))
            {
                windowBlind.CreateType = createType;
            }
            double spaceBetweenHole;
            if (double.TryParse(eleWindowBlind.GetAttribute("SpaceBetweenHole"), out spaceBetweenHole))
            {
                windowBlind.SpaceBetweenHole = spaceBetweenHole;
            }
            int amount;
            // Amount is parsed as an int; text such as 3.0 fails and leaves the default count.
            if (int.TryParse(eleWindowBlind.GetAttribute("Amount"), out amount))
            {
                windowBlind.Amount = amount;
            }
            double width;
            if (double.TryParse(eleWindowBlind.GetAttribute("Width"), out width))
            {
                windowBlind.Width = width;
            }
            double depth;
            if (double.TryParse(eleWindowBlind.GetAttribute("Depth"), out depth))
            {
                windowBlind.Depth = depth;
            }
            double length;
            if (double.TryParse(eleWindowBlind.GetAttribute("Length"), out length))
            {
                windowBlind.Length = length;
            }

            #region 上点位数据
            //上点位数据
            windowBlind.CustomerUpPosCoors.Clear();
            // The list was cleared just above, so refilling an object never duplicates entries.
            // The coordinates use strict int.Parse and double.Parse, so a malformed Index or
            // Position throws even though the scalars around them are lenient.
            XmlElement element = eleWindowBlind.SelectSingleNode("CustomerUpPosCoors") as XmlElement;
            if (element != null)
            {
                foreach (XmlElement posCoorElement in element.SelectNodes("PositionCoor"))
                {
                    var model = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(posCoorElement.GetAttribute("Index")),
                        Position = double.Parse(posCoorElement.GetAttribute("Position"))
                    };
                    windowBlind.CustomerUpPosCoors.Add(model);
                }
            }
            #endregion

            #region 下点位数据
            // Down positions are read from CustomerDownPosCoors, the wrapper name the window blind
            // writer emits, with only Index and PositionDown set on each entry.
            windowBlind.CustomerDownPosCoors.Clear();
            XmlElement elementDown = eleWindowBlind.SelectSingleNode("CustomerDownPosCoors") as XmlElement;
            if (elementDown != null)
            {
                foreach (XmlElement downPosCoorElement in elementDown.SelectNodes("PositionCoorDown"))
                {
                    var model = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(downPosCoorElement.GetAttribute("Index")),
                        PositionDown = double.Parse(downPosCoorElement.GetAttribute("PositionDown"))
                    };
                    windowBlind.CustomerDownPosCoors.Add(model);
                }
            }
            #endregion

            double sideToDownPanel;
            if (double.TryParse(eleWindowBlind.GetAttribute("SideToDownPanel"), out sideToDownPanel))
            {
                windowBlind.SideToDownPanel = sideToDownPanel;
            }
            bool isProcess;
            // IsProcess accepts the True or False text produced by bool.ToString in the writer;
            // other text leaves the default.
            if (bool.TryParse(eleWindowBlind.GetAttribute("IsProcess"), out isProcess))
            {
                windowBlind.IsProcess = isProcess;
            }
            // ToolNo is assigned without a presence check, so a missing attribute stores an empty
            // string.
            windowBlind.ToolNo = eleWindowBlind.GetAttribute("ToolNo");
            double rotateAngle;
            if (double.TryParse(eleWindowBlind.GetAttribute("RotateAngle"), out rotateAngle))
            {
                windowBlind.RotateAngle = rotateAngle;
            }
            double feedSpeed;
            if (double.TryParse(eleWindowBlind.GetAttribute("FeedSpeed"), out feedSpeed))
            {
                windowBlind.FeedSpeed = feedSpeed;
            }
            double machiningSpeed;
            if (double.TryParse(eleWindowBlind.GetAttribute("MachiningSpeed"), out machiningSpeed))
            {
                windowBlind.MachiningSpeed = machiningSpeed;
            }
            int machiningDirection;
            if (int.TryParse(eleWindowBlind.GetAttribute("MachiningDirection"), out machiningDirection))
            {
                windowBlind.MachiningDirection = machiningDirection;
            }

            return windowBlind;
        }
        #endregion

        #region GetDoorDovetailParam From Element

        /// <summary>
        /// 根据燕尾榫参数，生成XML节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="dovetailParam"></param>
        /// <returns></returns>
        public static XmlElement GetDovetailParamXmlElementFromParam(XmlDocument xmlDoc, DoorDovetailParam dovetailParam)
        {
            // The element is created unattached, like the window blind one, but with no
            // ParentMachineId and no child elements. Each field becomes one attribute.
            XmlElement eleDovetailParam = xmlDoc.CreateElement("DoorDovetailParam");
            eleDovetailParam.SetAttribute("MachineId", dovetailParam.MachineId);
            eleDovetailParam.SetAttribute("CurFace", dovetailParam.CurFace.ToString());
            eleDovetailParam.SetAttribute("ArrowFace", dovetailParam.ArrowFace.ToString());
            eleDovetailParam.SetAttribute("Direction", dovetailParam.Direction.ToString());
            eleDovetailParam.SetAttribute("Length", dovetailParam.Length.ToString());
            eleDovetailParam.SetAttribute("Width", dovetailParam.Width.ToString());
            eleDovetailParam.SetAttribute("Depth", dovetailParam.Depth.ToString());
            eleDovetailParam.SetAttribute("Distance", dovetailParam.Distance.ToString());
            eleDovetailParam.SetAttribute("Angle", dovetailParam.Angle.ToString());
            eleDovetailParam.SetAttribute("IntervalDistance", dovetailParam.IntervalDistance.ToString());
            eleDovetailParam.SetAttribute("MachiningSpeed", dovetailParam.MachiningSpeed.ToString());
            eleDovetailParam.SetAttribute("IsProcess", dovetailParam.IsProcess.ToString());
            eleDovetailParam.SetAttribute("ToolNo", dovetailParam.ToolNo.ToString());
            eleDovetailParam.SetAttribute("MachiningDirection", dovetailParam.MachiningDirection.ToString());
            eleDovetailParam.SetAttribute("IsMale", dovetailParam.IsMale.ToString());
            // StraightDowelType is written as an integer, so a read-back takes the
            // StraightDowelType branch of the reader and never the IsStraightDowel fallback.
            eleDovetailParam.SetAttribute("StraightDowelType", dovetailParam.StraightDowelType.ToString());
            // The two secondary tool numbers are always written, so on read-back the reader's
            // HasAttribute checks for them always succeed.
            eleDovetailParam.SetAttribute("ToolNoObliqueSlot", dovetailParam.ToolNoObliqueSlot.ToString());
            eleDovetailParam.SetAttribute("ToolNoVertical", dovetailParam.ToolNoVertical.ToString());
            eleDovetailParam.SetAttribute("TenonLength", dovetailParam.TenonLength.ToString());
            eleDovetailParam.SetAttribute("TenonCount", dovetailParam.TenonCount.ToString());
            eleDovetailParam.SetAttribute("ObliquePlaneFace", dovetailParam.ObliquePlaneFace.ToString());
            eleDovetailParam.SetAttribute("ZDirDatumFace", dovetailParam.ZDirDatumFace.ToString());
            return eleDovetailParam;
        }


        /// <summary>
        /// 从XmlElement中获得燕尾榫相关返回对象
        /// </summary>
        /// <param name="nodeDovetail"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static DoorDovetailParam GetDovetailParamFromXmlElement(XmlNode nodeDovetail, bool needMachineId)
        {
            // A null or non-element node returns a DoorDovetailParam with constructor defaults.
            XmlElement eleDovetail = nodeDovetail as XmlElement;
            DoorDovetailParam dovetailParam = new DoorDovetailParam();
            if (eleDovetail == null)
            {
                return dovetailParam;
            }

            // Only MachineId is treated as an identifier here; no ParentMachineId is read for
            // dovetails.
            if (needMachineId)
            {
                if (eleDovetail.HasAttribute("MachineId"))
                {
                    dovetailParam.MachineId = eleDovetail.GetAttribute("MachineId");
                }
            }
            OperatePlaneFlags curFace;
            if (Enum.TryParse<OperatePlaneFlags>(eleDovetail.GetAttribute("CurFace"), out curFace))
            {
                dovetailParam.CurFace = curFace;
            }

            OperatePlaneFlags direction;
            if (Enum.TryParse<OperatePlaneFlags>(eleDovetail.GetAttribute("Direction"), out direction))
            {
                dovetailParam.Direction = direction;
            }
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(eleDovetail.GetAttribute("ArrowFace"), out arrowFace))
            {
                dovetailParam.ArrowFace = arrowFace;
            }
            // As in the other readers, ArrowFace ends up as the CheckArrowFace result of Direction
            // and ArrowFace, or of their enum defaults.
            dovetailParam.ArrowFace = CheckArrowFace(direction, arrowFace);

            // The generic Enum.TryParse infers OperatePlaneFlags from the out variable. These two
            // faces do not pass through CheckArrowFace and keep their defaults when unparsable.
            OperatePlaneFlags flagObliquePlaneFace;
            if (Enum.TryParse(eleDovetail.GetAttribute("ObliquePlaneFace"), out flagObliquePlaneFace))
            {
                dovetailParam.ObliquePlaneFace = flagObliquePlaneFace;
            }

            OperatePlaneFlags flagZDirDatumFace;
            if (Enum.TryParse(eleDovetail.GetAttribute("ZDirDatumFace"), out flagZDirDatumFace))
            {
                dovetailParam.ZDirDatumFace = flagZDirDatumFace;
            }

            // The dimensions, angle, spacing and speed use TryParse, so absent or malformed values
            // keep the defaults rather than throwing.
            double length;
            if (double.TryParse(eleDovetail.GetAttribute("Length"), out length))
            {
                dovetailParam.Length = length;
            }
            double width;
            if (double.TryParse(eleDovetail.GetAttribute("Width"), out width))
            {
                dovetailParam.Width = width;
            }
            double depth;
            if (double.TryParse(eleDovetail.GetAttribute("Depth"), out depth))
            {
                dovetailParam.Depth = depth;
            }
            double distance;
            if (double.TryParse(eleDovetail.GetAttribute("Distance"), out distance))
            {
                dovetailParam.Distance = distance;
            }
            double angle;
            if (double.TryParse(eleDovetail.GetAttribute("Angle"), out angle))
            {
                dovetailParam.Angle = angle;
            }
            double intervalDistance;
            if (double.TryParse(eleDovetail.GetAttribute("IntervalDistance"), out intervalDistance))
            {
                dovetailParam.IntervalDistance = intervalDistance;
            }
            double machiningSpeed;
            if (double.TryParse(eleDovetail.GetAttribute("MachiningSpeed"), out machiningSpeed))
            {
                dovetailParam.MachiningSpeed = machiningSpeed;
            }
            bool isProcess;
            if (bool.TryParse(eleDovetail.GetAttribute("IsProcess"), out isProcess))
            {
                dovetailParam.IsProcess = isProcess;
            }
            int machiningDirection;
            if (int.TryParse(eleDovetail.GetAttribute("MachiningDirection"), out machiningDirection))
            {
                dovetailParam.MachiningDirection = machiningDirection;
            }
            // ToolNo is read without a check, so an absent attribute stores an empty string. The
            // two secondary tool numbers below keep their defaults when absent.
            dovetailParam.ToolNo = eleDovetail.GetAttribute("ToolNo");
            if (eleDovetail.HasAttribute("ToolNoObliqueSlot"))
            {
                dovetailParam.ToolNoObliqueSlot = eleDovetail.GetAttribute("ToolNoObliqueSlot");
            }
            if (eleDovetail.HasAttribute("ToolNoVertical"))
            {
                dovetailParam.ToolNoVertical = eleDovetail.GetAttribute("ToolNoVertical");
            }
            // TenonLength differs from the other doubles. When the attribute is present, the
            // TryParse result is assigned whether it succeeded or not, so malformed text sets 0
            // instead of keeping the default. When it is absent, the default stays.
            if (eleDovetail.HasAttribute("TenonLength"))
            {
                double tenonLength;
                double.TryParse(eleDovetail.GetAttribute("TenonLength"), out tenonLength);
                dovetailParam.TenonLength = tenonLength;
            }
            // TenonCount follows the same rule: present but not an integer sets 0.
            if (eleDovetail.HasAttribute("TenonCount"))
            {
                int tenonCount;
                int.TryParse(eleDovetail.GetAttribute("TenonCount"), out tenonCount);
                dovetailParam.TenonCount = tenonCount;
            }
            // IsMale takes True or False in any letter case; anything else leaves the default.
            bool isMale;
            if (bool.TryParse(eleDovetail.GetAttribute("IsMale"), out isMale))
            {
                dovetailParam.IsMale = isMale;
            }
            // StraightDowelType takes precedence, and IsStraightDowel counts only when it is
            // absent. Example: StraightDowelType "2" gives 2 even if IsStraightDowel is True. With
            // no StraightDowelType, IsStraightDowel "True" gives 1. If StraightDowelType is
            // present but not an integer, the fallback is skipped and the default stays.
            if (eleDovetail.HasAttribute("StraightDowelType"))
            {
                int straightDowelType;
                if (int.TryParse(eleDovetail.GetAttribute("StraightDowelType"), out straightDowelType))
                {
                    dovetailParam.StraightDowelType = straightDowelType;
                }
            }
            else
            {
                bool isStraightDowel;
                // A false, missing or malformed IsStraightDowel leaves StraightDowelType at its
                // default; only a parsed true sets it.
                if (((eleDovetail.HasAttribute("IsStraightDowel") && bool.TryParse(eleDovetail.GetAttribute("IsStraightDowel"), out isStraightDowel)) && isStraightDowel))
                {
                    dovetailParam.StraightDowelType = 1;
                }
            }
            return dovetailParam;
        }
        #endregion
    }
}
