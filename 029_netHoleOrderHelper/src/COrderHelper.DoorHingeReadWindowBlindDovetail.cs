/*
 * Converts hole-machining parameter objects to and from XML elements for three features: door
 * hinges (read only), window blinds (write and read) and dovetails (write and read). Each reader
 * takes an XmlNode and returns a freshly constructed default object when the node is not an
 * XmlElement. Otherwise it copies attributes and a few child lists onto that object, and the
 * needMachineId flag decides whether identifier attributes are carried over. Each writer creates
 * an element from the given XmlDocument and fills it with attributes whose names match the ones
 * the paired reader looks up. All three readers pass the parsed Direction and ArrowFace to
 * CheckArrowFace, and its result becomes the final ArrowFace. Numbers are written with ToString
 * and read with Parse or TryParse, both using the current culture, so writing and reading need the
 * same number format.
 */
using System.Collections.Generic;
using System.Xml;
using netCore.DbBusiness.Common.CommonStructs;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using netToolLib;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {

        /// <summary>
        /// Builds a CDoorHingeParam from a hinge element. This reader is strict for a core set of
        /// attributes: Amount, DistanceXDown, DistanceXUp, CreateType, Width, Depth, Length,
        /// WidthInner, DepthInner and LengthInner go through int.Parse or double.Parse.
        /// GetAttribute returns an empty string for a missing attribute, so a missing or malformed
        /// core value throws FormatException and nothing is returned. Most other attributes are
        /// read only when present, but still with Parse, so a present but malformed value also
        /// throws.
        /// </summary>
        public static CDoorHingeParam GetDoorHingesParamFromXmlElement(XmlNode nodeObliqueSlot, bool needMachineId)
        {
            // The "as" cast yields null for any node that is not an element, and also for a null
            // argument; both lead to the early return below.
            XmlElement element = nodeObliqueSlot as XmlElement;
            CDoorHingeParam doorParam = new CDoorHingeParam();
            if(element == null)
            {
                // Callers get a default-constructed object rather than null, so the result of this
                // method is never null.
                return doorParam;
            }

            // When TryParse fails, curDir holds its default value and Direction keeps the
            // constructor's value; that default, not the constructor's value, is what reaches
            // CheckArrowFace below.
            OperatePlaneFlags curDir;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("Direction"), out curDir))
            {
                doorParam.Direction = curDir;
            }

            OperatePlaneFlags arrowFace;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("ArrowFace"), out arrowFace))
            {
                doorParam.ArrowFace = arrowFace;
            }
            // The final ArrowFace is whatever CheckArrowFace returns for the two parsed values,
            // whether or not the parse in the block above succeeded. Direction must therefore be
            // read before the arrow face is settled.
            doorParam.ArrowFace = CheckArrowFace(curDir, arrowFace);

            // CurFace and CurMachiningFace keep their constructor values when the attribute is
            // missing or is not a valid name.
            OperatePlaneFlags curFace;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("CurFace"), out curFace))
            {
                doorParam.CurFace = curFace;
            }



            OperatePlaneFlags curMachiningFace;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("CurMachiningFace"), out curMachiningFace))
            {
                doorParam.CurMachiningFace = curMachiningFace;
            }

            // A HingeType that is absent or unknown leaves the constructor's hinge type in place
            // instead of throwing.
            HingeTypeEnum hingeType;
            if (HingeTypeEnum.TryParse(element.GetAttribute("HingeType"), out hingeType))
            {
                doorParam.HingeType = hingeType;
            }

            // foreach casts every child node to XmlElement, so the loop expects the hinge
            // element's children to be elements. Only children named DoorLockHoleParam add holes
            // here; other children, such as HoleSubMachineIds or CustomerPosCoors, are skipped by
            // this loop and read further down by name.
            foreach (XmlElement childNode in element.ChildNodes)
            {
                if(childNode.Name == "DoorLockHoleParam")
                {
                    // Each hole needs DistanceD1, DistanceD2 and Diameter; one missing or
                    // malformed value throws and aborts the whole read. ToolNo becomes an empty
                    // string when absent. Holes are appended in document order.
                    CDoorHingeHoleParam hingeHole = new CDoorHingeHoleParam();
                    hingeHole.DistanceD1 = double.Parse(childNode.GetAttribute("DistanceD1"));
                    hingeHole.DistanceD2 = double.Parse(childNode.GetAttribute("DistanceD2"));
                    hingeHole.Diameter = double.Parse(childNode.GetAttribute("Diameter"));
                    hingeHole.ToolNo = childNode.GetAttribute("ToolNo");           

                    // Depth is optional per hole; without it the hole keeps its constructor depth.
                    if (childNode.HasAttribute("Depth"))
                    {
                        hingeHole.Depth = double.Parse(childNode.GetAttribute("Depth"));
                    }
                    OperatePlaneFlags tempFace;
                    // The HasAttribute check skips parsing an empty string. A CurFace that is
                    // present but not a valid name is ignored rather than throwing, unlike the
                    // numeric hole attributes.
                    if(childNode.HasAttribute("CurFace") && OperatePlaneFlags.TryParse(childNode.GetAttribute("CurFace"), out tempFace))
                    {
                        hingeHole.CurFace = tempFace;
                    }
                    doorParam.Holes.Add(hingeHole);
                }
            }

            // The order of these assignments matters for the radius fallbacks further down: Width
            // and WidthInner must already be set before OutRadius and InnerRadius are derived from
            // them.
            doorParam.Amount = int.Parse(element.GetAttribute("Amount"));
            doorParam.DistanceXDown = double.Parse(element.GetAttribute("DistanceXDown"));
            doorParam.DistanceXUp = double.Parse(element.GetAttribute("DistanceXUp"));
            doorParam.CreateType = int.Parse(element.GetAttribute("CreateType"));
            doorParam.Width = double.Parse(element.GetAttribute("Width"));
            doorParam.Depth = double.Parse(element.GetAttribute("Depth"));
            doorParam.Length = double.Parse(element.GetAttribute("Length"));
            doorParam.WidthInner = double.Parse(element.GetAttribute("WidthInner"));
            doorParam.DepthInner = double.Parse(element.GetAttribute("DepthInner"));
            doorParam.LengthInner = double.Parse(element.GetAttribute("LengthInner"));

            double tempDouble = 0;
            // SpaceBetweenHole is the one lenient value in this block: a missing or malformed
            // attribute leaves the constructor value.
            if (double.TryParse(element.GetAttribute("SpaceBetweenHole"), out tempDouble))
            {
                doorParam.SpaceBetweenHole = tempDouble;
            }

            // From here on, optional attributes follow one pattern: absent keeps the constructor
            // value, present is parsed strictly. bool.Parse accepts only "True" or "False" (any
            // case), so a value like "1" or "yes" throws FormatException.
            if (element.HasAttribute("LengthShort"))
            {
                doorParam.LengthShort = double.Parse(element.GetAttribute("LengthShort"));
            }
            if (element.HasAttribute("WidthShort"))
            {
                doorParam.WidthShort = double.Parse(element.GetAttribute("WidthShort"));
            }
            if (element.HasAttribute("ShortBias"))
            {
                doorParam.ShortBias = double.Parse(element.GetAttribute("ShortBias"));
            }
            if (element.HasAttribute("RadiusStep"))
            {
                doorParam.RadiusStep = double.Parse(element.GetAttribute("RadiusStep"));
            }

            if(element.HasAttribute("RadiusStep1"))
            {
                doorParam.RadiusStep1 = double.Parse(element.GetAttribute("RadiusStep1"));
            }
            if(element.HasAttribute("RadiusStep2"))
            {
                doorParam.RadiusStep2 = double.Parse(element.GetAttribute("RadiusStep2"));
            }
            if (element.HasAttribute("RadiusStep3"))
            {
                doorParam.RadiusStep3 = double.Parse(element.GetAttribute("RadiusStep3"));
            }
            if (element.HasAttribute("RadiusStep4"))
            {
                doorParam.RadiusStep4 = double.Parse(element.GetAttribute("RadiusStep4"));
            }
            if (element.HasAttribute("RadiusStep5"))
            {
                doorParam.RadiusStep5 = double.Parse(element.GetAttribute("RadiusStep5"));
            }
            if(element.HasAttribute("NeedRadiusSingle"))
            {
                doorParam.NeedRadiusSingle = bool.Parse(element.GetAttribute("NeedRadiusSingle"));
            }

            if(element.HasAttribute("IsClearAnglePrior"))
            {
                doorParam.IsClearAnglePrior = bool.Parse(element.GetAttribute("IsClearAnglePrior"));
            }

            if (element.HasAttribute("ForwardOrBackwardMilling"))
            {
                // ForwardOrBackwardMilling is an integer, so a decimal form such as "1.0" throws.
                doorParam.ForwardOrBackwardMilling = int.Parse(element.GetAttribute("ForwardOrBackwardMilling"));
            }

            // The three tool numbers are copied without checks; an absent attribute gives an empty
            // string.
            doorParam.ToolNo = element.GetAttribute("ToolNo");
            doorParam.ToolNoInner = element.GetAttribute("ToolNoInner");
            doorParam.ToolNoClearEdge = element.GetAttribute("ToolNoClearEdge");

            if (element.HasAttribute("SideToDownPanel"))
            {
                doorParam.SideToDownPanel = double.Parse(element.GetAttribute("SideToDownPanel"));
            }
            if (element.HasAttribute("IsInMiddleZ"))
            {
                doorParam.IsInMiddleZ = bool.Parse(element.GetAttribute("IsInMiddleZ"));
            }

            // IsNormalSpecialSlot is set to true for every hinge read here, whatever the XML says.
            doorParam.IsNormalSpecialSlot = true;
            if(element.HasAttribute("Radius"))
            {
                doorParam.Radius = double.Parse(element.GetAttribute("Radius"));
            }
            // An explicit OutRadius wins. Without it, OutSlotRadius acts as a switch: any positive
            // value gives half the slot width, and zero or negative gives 0. Example: Width="35"
            // with OutSlotRadius="1" yields OutRadius 17.5, while OutSlotRadius="0" yields 0. With
            // neither attribute, OutRadius keeps its constructor value.
            if(element.HasAttribute("OutRadius"))
            {
                doorParam.OutRadius = double.Parse(element.GetAttribute("OutRadius"));
            }
            else if(element.HasAttribute("OutSlotRadius"))
            {
                double outSlotRadius = double.Parse(element.GetAttribute("OutSlotRadius"));
                doorParam.OutRadius = outSlotRadius > 0 ? doorParam.Width * 0.5 : 0;
            }
            // Same rule for the inner slot, based on WidthInner: WidthInner="20" with
            // InnerSlotRadius="2" gives InnerRadius 10, and an explicit InnerRadius overrides
            // both.
            if(element.HasAttribute("InnerRadius"))
            {
                doorParam.InnerRadius = double.Parse(element.GetAttribute("InnerRadius"));
            }
            else if(element.HasAttribute("InnerSlotRadius"))
            {
                double innerSlotRadius = double.Parse(element.GetAttribute("InnerSlotRadius"));
                doorParam.InnerRadius = innerSlotRadius > 0 ? doorParam.WidthInner * 0.5 : 0;
            }

            // The second inner-slot settings are each read only when present, with no fallback
            // derived from other values.
            if (element.HasAttribute("ToolNoInner2"))
            {
                doorParam.ToolNoInner2 = element.GetAttribute("ToolNoInner2");
            }
            if(element.HasAttribute("InnerRadius2"))
            {
                doorParam.InnerRadius2 = double.Parse(element.GetAttribute("InnerRadius2"));
            }
            if (element.HasAttribute("DepthInner2"))
            {
                doorParam.DepthInner2 = double.Parse(element.GetAttribute("DepthInner2"));
            }
            if (element.HasAttribute("LengthInner2"))
            {
                doorParam.LengthInner2 = double.Parse(element.GetAttribute("LengthInner2"));
            }
            if (element.HasAttribute("WidthInner2"))
            {
                doorParam.WidthInner2 = double.Parse(element.GetAttribute("WidthInner2"));
            }
            if (element.HasAttribute("IsInner2Enable"))
            {
                doorParam.IsInner2Enable = bool.Parse(element.GetAttribute("IsInner2Enable"));
            }

            if (element.HasAttribute("OffsetDistance"))
            {
                // OffsetDistance is parsed as an integer, so a fractional value such as "2.5"
                // throws.
                doorParam.OffsetDistance = int.Parse(element.GetAttribute("OffsetDistance"));
            }
            if (element.HasAttribute("isDownPos"))
            {
                doorParam.isDownPos = bool.Parse(element.GetAttribute("isDownPos"));
            }

            // ProcessingMethod and CleanEdgeDirection are integers; the clear-edge and broken-skin
            // thickness and speed values below are doubles.
            if (element.HasAttribute("ProcessingMethod"))
            {
                doorParam.ProcessingMethod = int.Parse(element.GetAttribute("ProcessingMethod"));
            }
            if (element.HasAttribute("CleanEdgeDirection"))
            {
                doorParam.CleanEdgeDirection = int.Parse(element.GetAttribute("CleanEdgeDirection"));
            }
            if(element.HasAttribute("ClearEdgeThickness"))
            {
                doorParam.ClearEdgeThickness = double.Parse(element.GetAttribute("ClearEdgeThickness"));
            }
            if(element.HasAttribute("ClearEdgeSpeed"))
            {
                doorParam.ClearEdgeSpeed = double.Parse(element.GetAttribute("ClearEdgeSpeed"));
            }
            if(element.HasAttribute("BrokenSkinThickness"))
            {
                doorParam.BrokenSkinThickness = double.Parse(element.GetAttribute("BrokenSkinThickness"));
            }
            if(element.HasAttribute("BrokenSkinSpeed"))
            {
                doorParam.BrokenSkinSpeed = double.Parse(element.GetAttribute("BrokenSkinSpeed"));
            }
            // With needMachineId false, none of the identifiers below are read. HoleSubMachineId
            // and MachineListForCreate are then left as the constructor made them instead of being
            // replaced by new lists.
            if(needMachineId)
            {
                if(element.HasAttribute("MachineId"))
                {
                    doorParam.MachineId = element.GetAttribute("MachineId");
                }
                if(element.HasAttribute("NormalMachineId"))
                {
                    doorParam.NormalMachineId = element.GetAttribute("NormalMachineId");
                }
                if(element.HasAttribute("NormalPreSlotMachineId"))
                {
                    doorParam.NormalPreSlotMachineId = element.GetAttribute("NormalPreSlotMachineId");
                }
                if(element.HasAttribute("NormalInnerMachineId"))
                {
                    doorParam.NormalInnerMachineId = element.GetAttribute("NormalInnerMachineId");
                }
                if(element.HasAttribute("NormalFormingMachineId"))
                {
                    doorParam.NormalFormingMachineId = element.GetAttribute("NormalFormingMachineId");
                }
                if(element.HasAttribute("HideInnerMachineId"))
                {
                    doorParam.HideInnerMachineId = element.GetAttribute("HideInnerMachineId");
                }
                if(element.HasAttribute("HideInner2MachineId"))
                {
                    doorParam.HideInner2MachineId = element.GetAttribute("HideInner2MachineId");
                }
                if(element.HasAttribute("HideOutMachineId"))
                {
                    doorParam.HideOutMachineId = element.GetAttribute("HideOutMachineId");
                }
                if(element.HasAttribute("ParentMachineId"))
                {
                    doorParam.ParentMachineId = element.GetAttribute("ParentMachineId");                 
                }
                if(element.HasAttribute("SpecialSlotId"))
                {
                    doorParam.SpecialSlotId = element.GetAttribute("SpecialSlotId");
                }
                if(element.HasAttribute("SpecialSlotClearEdgeId"))
                {
                    doorParam.SpecialSlotClearEdgeId = element.GetAttribute("SpecialSlotClearEdgeId");
                }

                // The list is replaced rather than cleared, and it ends empty when the
                // HoleSubMachineIds child is absent. Each HoleSubMachineId child contributes its
                // MachineId attribute, or an empty string if it has none.
                doorParam.HoleSubMachineId = new List<string>();
                // SelectSingleNode with a bare name is a relative XPath that matches only a direct
                // child; the cast leaves null when nothing matches.
                XmlElement holeSubMachine = (XmlElement)element.SelectSingleNode("HoleSubMachineIds");
                if (holeSubMachine != null)
                {
                    XmlNodeList holeList1 = holeSubMachine.SelectNodes("HoleSubMachineId");
                    foreach (XmlElement hole1 in holeList1)
                    {
                        doorParam.HoleSubMachineId.Add(hole1.GetAttribute("MachineId"));
                    }
                }

                // Each MachineForCreate child becomes one HingeMachineEntity, in document order.
                // Its identifier attributes are copied without HasAttribute checks, so missing
                // ones become empty strings.
                doorParam.MachineListForCreate = new List<HingeMachineEntity>();
                XmlElement machineElement = (XmlElement)element.SelectSingleNode("MachineListForCreate");
                if (machineElement != null)
                {
                    XmlNodeList holeList = machineElement.SelectNodes("MachineForCreate");
                    foreach (XmlElement hole in holeList)
                    {
                        HingeMachineEntity entity = new HingeMachineEntity();
                        entity.MachineId = hole.GetAttribute("MachineId");
                        entity.NormalFormingMachineId = hole.GetAttribute("NormalFormingMachineId");
                        entity.NormalMachineId = hole.GetAttribute("NormalMachineId");
                        entity.HideOutMachineId = hole.GetAttribute("HideOutMachineId");
                        entity.HideInner2MachineId = hole.GetAttribute("HideInner2MachineId");
                        entity.HideInnerMachineId = hole.GetAttribute("HideInnerMachineId");
                        entity.NormalInnerMachineId = hole.GetAttribute("NormalInnerMachineId");
                        entity.NormalPreSlotMachineId = hole.GetAttribute("NormalPreSlotMachineId");
                        entity.ParentMachineId = hole.GetAttribute("ParentMachineId");
                        entity.BaseMachineId = hole.GetAttribute("BaseMachineId");
                        entity.SpecialSlotClearEdgeId = hole.GetAttribute("SpecialSlotClearEdgeId");
                        entity.SpecialSlotId = hole.GetAttribute("SpecialSlotId");

                        entity.HoleSubMachineId = new List<string>();
                        // Inside a MachineForCreate entry the sub-machine ids sit under a
                        // HoleListMachineId container, not under HoleSubMachineIds as they do on
                        // the hinge element itself.
                        XmlElement holeSub = (XmlElement)hole.SelectSingleNode("HoleListMachineId");
                        if (holeSub != null)
                        {
                            XmlNodeList holeList1 = holeSub.SelectNodes("HoleSubMachineId");
                            foreach (XmlElement hole1 in holeList1)
                            {
                                entity.HoleSubMachineId.Add(hole1.GetAttribute("MachineId"));
                            }
                        }

                        doorParam.MachineListForCreate.Add(entity);
                    }
                }

            }

            // The pre-slot settings are read whatever needMachineId is, and each is only set when
            // present.
            if(element.HasAttribute("NeedPreSlot"))
            {
                doorParam.NeedPreSlot = bool.Parse(element.GetAttribute("NeedPreSlot"));
            }

            if (element.HasAttribute("PreSlotDepth"))
            {
                doorParam.PreSlotDepth = double.Parse(element.GetAttribute("PreSlotDepth"));
            }

            if(element.HasAttribute("PreSlotToolNo"))
            {
                doorParam.PreSlotToolNo = element.GetAttribute("PreSlotToolNo");
            }


            // 自定义距离坐标

            doorParam.CustomerPosCoors.Clear();
            // CustomerPosCoors is cleared first, which relies on the constructor having created
            // the list. Entries come from PositionCoor children; Index and Position are both
            // required per entry, and a missing one throws FormatException.
            XmlElement customerPosCoorsElement = (XmlElement)element.SelectSingleNode("CustomerPosCoors");
            if (customerPosCoorsElement != null)
            {
                XmlNodeList customerPosCoorList = customerPosCoorsElement.SelectNodes("PositionCoor");
                foreach (XmlElement customerPosCoorElement in customerPosCoorList)
                {
                    BaseCustomerPositionInfo coorInfo = new BaseCustomerPositionInfo();
                    coorInfo.Index = int.Parse(customerPosCoorElement.GetAttribute("Index"));
                    coorInfo.Position = double.Parse(customerPosCoorElement.GetAttribute("Position"));

                    doorParam.CustomerPosCoors.Add(coorInfo);
                }
            }

            // Down positions come from a container named CustomerPosDownCoors with
            // PositionCoorDown children. Each entry fills Index and PositionDown, and its Position
            // stays at the default.
            doorParam.CustomerDownPosCoors.Clear();
            XmlElement customerPosDownCoorsElement = (XmlElement)element.SelectSingleNode("CustomerPosDownCoors");
            if (customerPosDownCoorsElement != null)
            {
                XmlNodeList customerPosCoorList = customerPosDownCoorsElement.SelectNodes("PositionCoorDown");
                foreach (XmlElement customerPosCoorElement in customerPosCoorList)
                {
                    BaseCustomerPositionInfo coorInfo = new BaseCustomerPositionInfo();
                    coorInfo.Index = int.Parse(customerPosCoorElement.GetAttribute("Index"));
                    coorInfo.PositionDown = double.Parse(customerPosCoorElement.GetAttribute("PositionDown"));

                    doorParam.CustomerDownPosCoors.Add(coorInfo);
                }
            }



            // Reaching this point means every required attribute parsed; any failure above has
            // already thrown.
            return doorParam;
        }
        /// <summary>
        /// Creates a WindowBlindParam element through xmlDoc but does not append it, so the caller
        /// must insert it into the tree. Enum values are written by name and numbers with the
        /// current culture, which is the form GetWindowBlindParamFromXmlElement parses back.
        /// </summary>
        public static XmlElement GetWindowBlindsParamXmlElementFromParam(XmlDocument xmlDoc, CWindowBlindParam windowBlindParam)
        {
            XmlElement windowBlindParamElement = xmlDoc.CreateElement("WindowBlindParam");
            // MachineId is always written. ParentMachineId is written only when it is non-empty,
            // so a reader then finds the attribute missing and keeps its default.
            windowBlindParamElement.SetAttribute("MachineId", windowBlindParam.MachineId);
            if(!string.IsNullOrEmpty(windowBlindParam.ParentMachineId))
            {
                windowBlindParamElement.SetAttribute("ParentMachineId", windowBlindParam.ParentMachineId);
            }

            // CurFace, ArrowFace and Direction are written as enum names, for example "Top", which
            // the reader's TryParse accepts.
            windowBlindParamElement.SetAttribute("CurFace", windowBlindParam.CurFace.ToString());
            windowBlindParamElement.SetAttribute("ArrowFace", windowBlindParam.ArrowFace.ToString());
            windowBlindParamElement.SetAttribute("Direction", windowBlindParam.Direction.ToString());

            windowBlindParamElement.SetAttribute("DistanceXUp", windowBlindParam.DistanceXUp.ToString());
            windowBlindParamElement.SetAttribute("DistanceXDown", windowBlindParam.DistanceXDown.ToString());
            windowBlindParamElement.SetAttribute("CreateType", windowBlindParam.CreateType.ToString());
            windowBlindParamElement.SetAttribute("SpaceBetweenHole", windowBlindParam.SpaceBetweenHole.ToString());
            windowBlindParamElement.SetAttribute("Amount", windowBlindParam.Amount.ToString());
            windowBlindParamElement.SetAttribute("Depth", windowBlindParam.Depth.ToString());
            windowBlindParamElement.SetAttribute("Length", windowBlindParam.Length.ToString());
            windowBlindParamElement.SetAttribute("Width", windowBlindParam.Width.ToString());


            // 自定义距离坐标
            XmlElement custoerUpPosCoors = xmlDoc.CreateElement("CustomerUpPosCoors");
            // Every up position becomes a PositionCoor child holding Index and Position. An empty
            // list still produces an empty CustomerUpPosCoors element.
            foreach (BaseCustomerPositionInfo item in windowBlindParam.CustomerUpPosCoors)
            {
                XmlElement posEle = xmlDoc.CreateElement("PositionCoor");
                posEle.SetAttribute("Index", item.Index.ToString());
                posEle.SetAttribute("Position", item.Position.ToString());

                custoerUpPosCoors.AppendChild(posEle);
            }

            XmlElement custoerDownPosCoors = xmlDoc.CreateElement("CustomerDownPosCoors");
            // Down positions store only Index and PositionDown; the Position field of those
            // entries is not written.
            foreach (BaseCustomerPositionInfo item in windowBlindParam.CustomerDownPosCoors)
            {
                XmlElement posEleDown = xmlDoc.CreateElement("PositionCoorDown");
                posEleDown.SetAttribute("Index", item.Index.ToString());
                posEleDown.SetAttribute("PositionDown", item.PositionDown.ToString());

                custoerDownPosCoors.AppendChild(posEleDown);
            }


            // The reader finds both containers by name, so their order among the children is not
            // relied on.
            windowBlindParamElement.AppendChild(custoerUpPosCoors);
            windowBlindParamElement.AppendChild(custoerDownPosCoors);
            // Attributes set after the children are appended still land on the same element; XML
            // attribute order carries no meaning.
            windowBlindParamElement.SetAttribute("SideToDownPanel", windowBlindParam.SideToDownPanel.ToString());

            windowBlindParamElement.SetAttribute("IsProcess", windowBlindParam.IsProcess.ToString());
            windowBlindParamElement.SetAttribute("ToolNo", windowBlindParam.ToolNo.ToString());

            // RotateAngle, FeedSpeed and MachiningSpeed are doubles, and MachiningDirection is
            // written as an integer to match the reader's int.TryParse.
            windowBlindParamElement.SetAttribute("RotateAngle", windowBlindParam.RotateAngle.ToString());
            windowBlindParamElement.SetAttribute("FeedSpeed", windowBlindParam.FeedSpeed.ToString());
            windowBlindParamElement.SetAttribute("MachiningSpeed", windowBlindParam.MachiningSpeed.ToString());
            windowBlindParamElement.SetAttribute("MachiningDirection", windowBlindParam.MachiningDirection.ToString());            

            return windowBlindParamElement;
        }

        /// <summary>
        /// Builds a CWindowBlindParam from an element such as the sample below. It is lenient:
        /// every scalar attribute uses TryParse, so a missing or malformed value keeps the
        /// constructor value instead of throwing. Only the coordinate entries use Parse and can
        /// throw. With needMachineId false, MachineId and ParentMachineId stay at their defaults.
        /// </summary>
        public static CWindowBlindParam GetWindowBlindParamFromXmlElement(XmlNode nodeWindowBlind, bool needMachineId)
        {
            //例如：<WindowBlindParam MachineId="f6d0a1de-2c34-43ec-a7f9-0541cb71c212" CurFace="Top" ArrowFace="LeftFront" Direction="BufferLeftArrow" DistanceXUp="91.5" DistanceXDown="91.5" CreateType="1" SpaceBetweenHole="0" Amount="3" Depth="10" Length="30" Width="25" IsProcess="False" ToolNo="" RotateAngle="45" FeedSpeed="0" MachiningSpeed="8" MachiningDirection="0">
            //<CustomerUpPosCoors>
            //<PositionCoor Index="0" Position="0"></PositionCoor>
            //</CustomerUpPosCoors>
            //<CustomerDownPosCoors>
            //<PositionCoorDown Index="0" PositionDown="0"></PositionCoorDown>
            //</CustomerDownPosCoors>
            //</WindowBlindParam>

            XmlElement element = nodeWindowBlind as XmlElement;
            // A node that is not an element yields a default-constructed object rather than null.
            CWindowBlindParam WindowBlindParam = new CWindowBlindParam();
            if (element == null)
            {
                return WindowBlindParam;
            }
            if (needMachineId)
            {
                if (element.HasAttribute("MachineId"))
                {
                    WindowBlindParam.MachineId = element.GetAttribute("MachineId");
                }
                if (element.HasAttribute("ParentMachineId"))
                {
                    WindowBlindParam.ParentMachineId = element.GetAttribute("ParentMachineId");
                }
            }


            OperatePlaneFlags tempFace;
            // Face and direction values are assigned only when they parse as valid names.
            if (OperatePlaneFlags.TryParse(element.GetAttribute("CurFace"), out tempFace))
            {
                WindowBlindParam.CurFace = tempFace;
            }
            OperatePlaneFlags tempDir;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("Direction"), out tempDir))
            {
                WindowBlindParam.Direction = tempDir;
            }

            OperatePlaneFlags tempArrow;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("ArrowFace"), out tempArrow))
            {
                WindowBlindParam.ArrowFace = tempArrow;
            }
            // As in the hinge reader, the final ArrowFace comes from CheckArrowFace. tempDir and
            // tempArrow hold their default value when their attribute failed to parse.
            WindowBlindParam.ArrowFace = CheckArrowFace(tempDir, tempArrow);

            double tempDouble = 0.0;
            // Each numeric attribute is assigned only when TryParse succeeds. For example,
            // DistanceXUp="91.5" sets 91.5, while an empty or non-numeric value leaves the
            // constructor value.
            if (double.TryParse(element.GetAttribute("DistanceXUp"), out tempDouble))
            {
                WindowBlindParam.DistanceXUp = tempDouble;
            }
            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("DistanceXDown"), out tempDouble))
            {
                WindowBlindParam.DistanceXDown = tempDouble;
            }
            int tempInt = 0;
            if (int.TryParse(element.GetAttribute("CreateType"), out tempInt))
            {
                WindowBlindParam.CreateType = tempInt;
            }
            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("SpaceBetweenHole"), out tempDouble))
            {
                WindowBlindParam.SpaceBetweenHole = tempDouble;
            }
            tempInt = 0;
            // Amount uses int.TryParse: "3" sets 3, but "3.0" fails and Amount stays unchanged.
            if (int.TryParse(element.GetAttribute("Amount"), out tempInt))
            {
                WindowBlindParam.Amount = tempInt;
            }
            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("Width"), out tempDouble))
            {
                WindowBlindParam.Width = tempDouble;
            }
            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("Depth"), out tempDouble))
            {
                WindowBlindParam.Depth = tempDouble;
            }
            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("Length"), out tempDouble))
            {
                WindowBlindParam.Length = tempDouble;
            }

            // 自定义距离坐标

            WindowBlindParam.CustomerUpPosCoors.Clear();
            // The up list is cleared and then refilled from PositionCoor children of
            // CustomerUpPosCoors, the same names the writer uses. Index and Position are required
            // per entry.
            XmlElement customerPosCoorsElement = (XmlElement)element.SelectSingleNode("CustomerUpPosCoors");
            if (customerPosCoorsElement != null)
            {
                XmlNodeList customerPosCoorList = customerPosCoorsElement.SelectNodes("PositionCoor");
                foreach (XmlElement customerPosCoorElement in customerPosCoorList)
                {
                    BaseCustomerPositionInfo coorInfo = new BaseCustomerPositionInfo();
                    coorInfo.Index = int.Parse(customerPosCoorElement.GetAttribute("Index"));
                    coorInfo.Position = double.Parse(customerPosCoorElement.GetAttribute("Position"));

                    WindowBlindParam.CustomerUpPosCoors.Add(coorInfo);
                }
            }

            // Down entries come from CustomerDownPosCoors and PositionCoorDown, matching the
            // writer. Only Index and PositionDown are filled.
            WindowBlindParam.CustomerDownPosCoors.Clear();
            XmlElement customerDownPosCoorsElement = (XmlElement)element.SelectSingleNode("CustomerDownPosCoors");
            if (customerDownPosCoorsElement != null)
            {
                XmlNodeList customerPosCoorList = customerDownPosCoorsElement.SelectNodes("PositionCoorDown");
                foreach (XmlElement customerPosCoorElement in customerPosCoorList)
                {
                    BaseCustomerPositionInfo coorInfo = new BaseCustomerPositionInfo();
                    coorInfo.Index = int.Parse(customerPosCoorElement.GetAttribute("Index"));
                    coorInfo.PositionDown = double.Parse(customerPosCoorElement.GetAttribute("PositionDown"));

                    WindowBlindParam.CustomerDownPosCoors.Add(coorInfo);
                }
            }



            double tempDouble2 = 0;
            // SideToDownPanel and IsProcess follow the same rule: they are assigned only when they
            // parse.
            if (double.TryParse(element.GetAttribute("SideToDownPanel"), out tempDouble2))
            {
                WindowBlindParam.SideToDownPanel = tempDouble2;
            }

            bool tempBool = false;
            if (bool.TryParse(element.GetAttribute("IsProcess"), out tempBool))
            {
                WindowBlindParam.IsProcess = tempBool;
            }


            // ToolNo is always assigned; a missing attribute gives an empty string, which replaces
            // the constructor value.
            WindowBlindParam.ToolNo =element.GetAttribute("ToolNo") ;



            double tempDouble3 = 0;
            // In the sample above, RotateAngle="45" gives 45.0 and MachiningSpeed="8" gives 8.0.
            if (double.TryParse(element.GetAttribute("RotateAngle"), out tempDouble3))
            {
                WindowBlindParam.RotateAngle = tempDouble3;
            }

            double tempDouble4 = 0;
            if (double.TryParse(element.GetAttribute("FeedSpeed"), out tempDouble4))
            {
                WindowBlindParam.FeedSpeed = tempDouble4;
            }

            double tempDouble5 = 0;
            if (double.TryParse(element.GetAttribute("MachiningSpeed"), out tempDouble5))
            {
                WindowBlindParam.MachiningSpeed = tempDouble5;
            }

            int tempInt1 = 0;
            // MachiningDirection must be an integer string such as "0"; anything else keeps the
            // default.
            if (int.TryParse(element.GetAttribute("MachiningDirection"), out tempInt1))
            {
                WindowBlindParam.MachiningDirection = tempInt1;
            }

            return WindowBlindParam;
        }

        /// <summary>
        /// Creates a DoorDovetailParam element through xmlDoc without appending it. Every attribute
        /// is written unconditionally, including MachineId. There is no ParentMachineId or
        /// IsStraightDowel attribute.
        /// </summary>
        public static XmlElement GetDovetailParamXmlElementFromParam(XmlDocument xmlDoc, DoorDovetailParam dovetailParam)
        {
            XmlElement dovetailParamElement = xmlDoc.CreateElement("DoorDovetailParam");

            dovetailParamElement.SetAttribute("MachineId", dovetailParam.MachineId);
            dovetailParamElement.SetAttribute("CurFace", dovetailParam.CurFace.ToString());
            dovetailParamElement.SetAttribute("ArrowFace", dovetailParam.ArrowFace.ToString());
            dovetailParamElement.SetAttribute("Direction", dovetailParam.Direction.ToString());
            dovetailParamElement.SetAttribute("Length", dovetailParam.Length.ToString());
            dovetailParamElement.SetAttribute("Width", dovetailParam.Width.ToString());
            dovetailParamElement.SetAttribute("Depth", dovetailParam.Depth.ToString());
            dovetailParamElement.SetAttribute("Distance", dovetailParam.Distance.ToString());
            dovetailParamElement.SetAttribute("Angle", dovetailParam.Angle.ToString());
            dovetailParamElement.SetAttribute("IntervalDistance", dovetailParam.IntervalDistance.ToString());
            dovetailParamElement.SetAttribute("MachiningSpeed", dovetailParam.MachiningSpeed.ToString());
            dovetailParamElement.SetAttribute("IsProcess", dovetailParam.IsProcess.ToString());
            dovetailParamElement.SetAttribute("ToolNo", dovetailParam.ToolNo.ToString());
            dovetailParamElement.SetAttribute("MachiningDirection", dovetailParam.MachiningDirection.ToString());
            // IsMale is written as "True" or "False", which bool.TryParse in the reader accepts.
            dovetailParamElement.SetAttribute("IsMale", dovetailParam.IsMale.ToString());
            // StraightDowelType is always written, so an element from this writer never sends the
            // reader to its IsStraightDowel branch.
            dovetailParamElement.SetAttribute("StraightDowelType", dovetailParam.StraightDowelType.ToString());
            dovetailParamElement.SetAttribute("ToolNoObliqueSlot", dovetailParam.ToolNoObliqueSlot.ToString());
            dovetailParamElement.SetAttribute("ToolNoVertical", dovetailParam.ToolNoVertical.ToString());
            dovetailParamElement.SetAttribute("TenonLength", dovetailParam.TenonLength.ToString());
            dovetailParamElement.SetAttribute("TenonCount", dovetailParam.TenonCount.ToString());
            dovetailParamElement.SetAttribute("ObliquePlaneFace", dovetailParam.ObliquePlaneFace.ToString());
            dovetailParamElement.SetAttribute("ZDirDatumFace", dovetailParam.ZDirDatumFace.ToString());

            return dovetailParamElement;
        }

        /// <summary>
        /// Builds a DoorDovetailParam from an element such as the sample below. Like the
        /// window-blind reader it uses TryParse, so a bad value keeps defaults rather than
        /// throwing. Only MachineId depends on needMachineId.
        /// </summary>
        public static DoorDovetailParam GetDovetailParamFromXmlElement(System.Xml.XmlNode nodeDovetail, bool needMachineId)
        {
            // <DoorDovetailParam MachineId="487b7e6e-7276-4568-ae79-bee48ce703ff" CurFace="Left" ArrowFace="Bottom" Direction="FrontLeftArrow" Length="15.5" Width="8" Depth="4" Distance="0" Angle="39.336" IntervalDistance="20" MachiningSpeed="6.536" IsProcess="True" ToolNo="hole_png" MachiningDirection="1" IsMale="True" StraightDowelType="3" ToolNoObliqueSlot="hole_png" ToolNoVertical="hole_png" TenonLength="20" TenonCount="4" ObliquePlaneFace="Front" IsStraightDowel="True" ZDirDatumFace="Back" >
            XmlElement element = nodeDovetail as XmlElement;
            // A non-element node yields the default-constructed object.
            DoorDovetailParam DovetailParam = new DoorDovetailParam();
            if (element == null)
            {
                return DovetailParam;
            }

            if (needMachineId)
            {
                if (element.HasAttribute("MachineId"))
                {
                    DovetailParam.MachineId = element.GetAttribute("MachineId");
                }
            }


            OperatePlaneFlags tempFace;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("CurFace"), out tempFace))
            {
                DovetailParam.CurFace = tempFace;
            }
            OperatePlaneFlags tempDir;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("Direction"), out tempDir))
            {
                DovetailParam.Direction = tempDir;
            }

            OperatePlaneFlags tempArrow;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("ArrowFace"), out tempArrow))
            {
                DovetailParam.ArrowFace = tempArrow;
            }
            // ArrowFace is settled by CheckArrowFace from the parsed Direction and ArrowFace, with
            // each at its default value if its parse failed.
            DovetailParam.ArrowFace = CheckArrowFace(tempDir, tempArrow);


            OperatePlaneFlags tempObliquePlaneFace;
            // ObliquePlaneFace and ZDirDatumFace keep their constructor values when absent or
            // invalid.
            if (OperatePlaneFlags.TryParse(element.GetAttribute("ObliquePlaneFace"), out tempObliquePlaneFace))
            {
                DovetailParam.ObliquePlaneFace = tempObliquePlaneFace;
            }

            OperatePlaneFlags tempZDirDatumFace;
            if (OperatePlaneFlags.TryParse(element.GetAttribute("ZDirDatumFace"), out tempZDirDatumFace))
            {
                DovetailParam.ZDirDatumFace = tempZDirDatumFace;
            }


            double tempDouble = 0.0;
            // Length, Width, Depth, Distance, Angle, IntervalDistance and MachiningSpeed are each
            // set only on a successful parse; for example, Angle="39.336" gives 39.336.
            if (double.TryParse(element.GetAttribute("Length"), out tempDouble))
            {
                DovetailParam.Length = tempDouble;
            }

            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("Width"), out tempDouble))
            {
                DovetailParam.Width = tempDouble;
            }

            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("Depth"), out tempDouble))
            {
                DovetailParam.Depth = tempDouble;
            }

            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("Distance"), out tempDouble))
            {
                DovetailParam.Distance = tempDouble;
            }

            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("Angle"), out tempDouble))
            {
                DovetailParam.Angle = tempDouble;
            }

            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("IntervalDistance"), out tempDouble))
            {
                DovetailParam.IntervalDistance = tempDouble;
            }

            tempDouble = 0.0;
            if (double.TryParse(element.GetAttribute("MachiningSpeed"), out tempDouble))
            {
                DovetailParam.MachiningSpeed = tempDouble;
            }

            bool tempBool = false;
            // IsProcess is set only when the attribute reads as "True" or "False".
            if (bool.TryParse(element.GetAttribute("IsProcess"), out tempBool))
            {
                DovetailParam.IsProcess = tempBool;
            }

            int tempInt = 0;
            if (int.TryParse(element.GetAttribute("MachiningDirection"), out tempInt))
            {
                DovetailParam.MachiningDirection = tempInt;
            }

            // ToolNo is always assigned, empty when absent. The two other tool numbers below are
            // assigned only when present and keep their constructor values otherwise.
            DovetailParam.ToolNo = element.GetAttribute("ToolNo");



            if (element.HasAttribute("ToolNoObliqueSlot"))
            {
                DovetailParam.ToolNoObliqueSlot = element.GetAttribute("ToolNoObliqueSlot");
            }

            if (element.HasAttribute("ToolNoVertical"))
            {
                DovetailParam.ToolNoVertical = element.GetAttribute("ToolNoVertical");
            }

            // The TryParse result is ignored here. A present but malformed TenonLength such as
            // "abc" therefore sets 0 instead of keeping the default, while an absent attribute
            // keeps the default.
            if (element.HasAttribute("TenonLength"))
            {
                double tempD = 0.0;
                double.TryParse(element.GetAttribute("TenonLength"), out tempD);
                DovetailParam.TenonLength = tempD;
            }

            // TenonCount works the same way: "4" gives 4, and "4.5" or "x" gives 0.
            if (element.HasAttribute("TenonCount"))
            {
                int tempD = 0;
                int.TryParse(element.GetAttribute("TenonCount"), out tempD);
                DovetailParam.TenonCount = tempD;
            }



            tempBool = false;
            // IsMale is assigned only when it parses; otherwise the constructor value stays.
            if (bool.TryParse(element.GetAttribute("IsMale"), out tempBool))
            {
                DovetailParam.IsMale = tempBool;
            }

            // StraightDowelType takes precedence. In the sample above, StraightDowelType="3" is
            // present, so IsStraightDowel="True" is ignored and the type is 3. If the attribute is
            // present but not an integer, the constructor value stays and IsStraightDowel is not
            // consulted.
            if (element.HasAttribute("StraightDowelType"))
            {
                int tempD = 0;
                if (int.TryParse(element.GetAttribute("StraightDowelType"), out tempD))
                {
                    DovetailParam.StraightDowelType = tempD;
                }
            }
            else if (element.HasAttribute("IsStraightDowel"))
            {
                // IsStraightDowel is read only when StraightDowelType is absent. "True" maps to
                // type 1, while "False" or an unparsable value leaves the constructor value.
                bool tempD = false;
                if (bool.TryParse(element.GetAttribute("IsStraightDowel"), out tempD))
                {
                    if (tempD)
                    {
                        DovetailParam.StraightDowelType = 1;
                    }

                }
            }


            // The returned object has defaults in every field whose attribute was absent or, apart
            // from TenonLength and TenonCount, unparsable.
            return DovetailParam;
        }
    }



}
