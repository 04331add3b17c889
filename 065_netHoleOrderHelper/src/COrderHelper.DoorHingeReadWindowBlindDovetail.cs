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
            // A null or non-element node returns a default object. Amount, DistanceXDown,
            // DistanceXUp, CreateType, Width, Depth, Length, WidthInner, DepthInner and
            // LengthInner are required, and a missing or unreadable one throws. The other
            // attributes keep defaults when absent, but most of them still throw when present with
            // unreadable text.
            XmlElement element = nodeObliqueSlot as XmlElement;
            CDoorHingeParam obliqueSlot = new CDoorHingeParam();
            if (element == null)
            {
                return obliqueSlot;
            }
            OperatePlaneFlags flag;
            // Enum.TryParse also accepts numeric text, including numbers that match no named
            // member, and stores them unchanged.
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("Direction"), out flag))
            {
                obliqueSlot.Direction = flag;
            }
            OperatePlaneFlags flag2;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("ArrowFace"), out flag2))
            {
                obliqueSlot.ArrowFace = flag2;
            }
            // ArrowFace ends up as whatever CheckArrowFace returns from Direction and the parsed
            // ArrowFace. If either attribute is absent or fails to parse, its out variable holds
            // the zero value of OperatePlaneFlags, and that zero is what is passed in.
            obliqueSlot.ArrowFace = CheckArrowFace(flag, flag2);
            OperatePlaneFlags flag3;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("CurFace"), out flag3))
            {
                obliqueSlot.CurFace = flag3;
            }
            if (element.HasAttribute("IsProcess"))
            {
                // bool.TryParse writes false on failure. An IsProcess that is present but
                // unreadable therefore sets false, while an absent one keeps the constructor's
                // value.
                bool.TryParse(element.GetAttribute("IsProcess"), out obliqueSlot.IsProcess);
            }
            OperatePlaneFlags flag4;
            if (Enum.TryParse<OperatePlaneFlags>(element.GetAttribute("CurMachiningFace"), out flag4))
            {
                obliqueSlot.CurMachiningFace = flag4;
            }
            HingeTypeEnum hinte;
            if (Enum.TryParse<HingeTypeEnum>(element.GetAttribute("HingeType"), out hinte))
            {
                obliqueSlot.HingeType = hinte;
            }
            // Each child node is cast to XmlElement, so the node must hold only element children;
            // a text or comment child throws InvalidCastException. Only DoorLockHoleParam children
            // become holes, added in document order. The other child containers are read further
            // down.
            foreach (XmlElement element2 in element.ChildNodes)
            {
                if (element2.Name == "DoorLockHoleParam")
                {
                    CDoorHingeHoleParam item = new CDoorHingeHoleParam();
                    // DistanceD1, DistanceD2 and Diameter are required for every hole. Parsing
                    // uses the current culture, as do the ToString calls in the writers below. A
                    // file therefore reads back correctly only under a culture with the same
                    // decimal separator.
                    item.DistanceD1 = double.Parse(element2.GetAttribute("DistanceD1"));
                    item.DistanceD2 = double.Parse(element2.GetAttribute("DistanceD2"));
                    item.Diameter = double.Parse(element2.GetAttribute("Diameter"));
                    item.ToolNo = element2.GetAttribute("ToolNo");
                    if (element2.HasAttribute("Depth"))
                    {
                        item.Depth = double.Parse(element2.GetAttribute("Depth"));
                    }
                    if (element2.HasAttribute("UnProcessed"))
                    {
                        // bool.Parse accepts True or False in any letter case, which covers what
                        // bool.ToString writes. Any other text throws.
                        item.UnProcessed = bool.Parse(element2.GetAttribute("UnProcessed"));
                    }
                    OperatePlaneFlags flag5;
                    if (element2.HasAttribute("CurFace") && Enum.TryParse<OperatePlaneFlags>(element2.GetAttribute("CurFace"), out flag5))
                    {
                        item.CurFace = flag5;
                    }
                    if (element2.HasAttribute("SettingGuIdCode"))
                    {
                        item.SettingGuIdCode = element2.GetAttribute("SettingGuIdCode");
                    }
                    obliqueSlot.Holes.Add(item);
                }
            }
            // These attributes are read after the hole loop. A failure here throws out of the
            // method, so the holes already parsed are lost with it.
            obliqueSlot.Amount = int.Parse(element.GetAttribute("Amount"));
            obliqueSlot.DistanceXDown = double.Parse(element.GetAttribute("DistanceXDown"));
            obliqueSlot.DistanceXUp = double.Parse(element.GetAttribute("DistanceXUp"));
            obliqueSlot.CreateType = int.Parse(element.GetAttribute("CreateType"));
            obliqueSlot.Width = double.Parse(element.GetAttribute("Width"));
            obliqueSlot.Depth = double.Parse(element.GetAttribute("Depth"));
            obliqueSlot.Length = double.Parse(element.GetAttribute("Length"));
            obliqueSlot.WidthInner = double.Parse(element.GetAttribute("WidthInner"));
            obliqueSlot.DepthInner = double.Parse(element.GetAttribute("DepthInner"));
            obliqueSlot.LengthInner = double.Parse(element.GetAttribute("LengthInner"));
            double num;
            // SpaceBetweenHole is optional. Absent or unreadable text keeps the default instead of
            // throwing.
            if (double.TryParse(element.GetAttribute("SpaceBetweenHole"), out num))
            {
                obliqueSlot.SpaceBetweenHole = num;
            }
            if (element.HasAttribute("LengthShort"))
            {
                obliqueSlot.LengthShort = double.Parse(element.GetAttribute("LengthShort"));
            }
            if (element.HasAttribute("WidthShort"))
            {
                obliqueSlot.WidthShort = double.Parse(element.GetAttribute("WidthShort"));
            }
            if (element.HasAttribute("ShortBias"))
            {
                obliqueSlot.ShortBias = double.Parse(element.GetAttribute("ShortBias"));
            }
            if (element.HasAttribute("RadiusStep"))
            {
                obliqueSlot.RadiusStep = double.Parse(element.GetAttribute("RadiusStep"));
            }
            if (element.HasAttribute("RadiusStep1"))
            {
                obliqueSlot.RadiusStep1 = double.Parse(element.GetAttribute("RadiusStep1"));
            }
            if (element.HasAttribute("RadiusStep2"))
            {
                obliqueSlot.RadiusStep2 = double.Parse(element.GetAttribute("RadiusStep2"));
            }
            if (element.HasAttribute("RadiusStep3"))
            {
                obliqueSlot.RadiusStep3 = double.Parse(element.GetAttribute("RadiusStep3"));
            }
            if (element.HasAttribute("RadiusStep4"))
            {
                obliqueSlot.RadiusStep4 = double.Parse(element.GetAttribute("RadiusStep4"));
            }
            if (element.HasAttribute("RadiusStep5"))
            {
                obliqueSlot.RadiusStep5 = double.Parse(element.GetAttribute("RadiusStep5"));
            }
            if (element.HasAttribute("NeedRadiusSingle"))
            {
                obliqueSlot.NeedRadiusSingle = bool.Parse(element.GetAttribute("NeedRadiusSingle"));
            }
            if (element.HasAttribute("IsClearAnglePrior"))
            {
                obliqueSlot.IsClearAnglePrior = bool.Parse(element.GetAttribute("IsClearAnglePrior"));
            }
            if (element.HasAttribute("InnerFirst"))
            {
                // InnerFirst and ForwardOrBackwardMilling must be integer text. Anything else
                // throws.
                obliqueSlot.InnerFirst = int.Parse(element.GetAttribute("InnerFirst"));
            }
            if (element.HasAttribute("ForwardOrBackwardMilling"))
            {
                obliqueSlot.ForwardOrBackwardMilling = int.Parse(element.GetAttribute("ForwardOrBackwardMilling"));
            }
            // Tool numbers are stored as raw attribute text. A missing one becomes an empty
            // string.
            obliqueSlot.ToolNo = element.GetAttribute("ToolNo");
            obliqueSlot.ToolNoInner = element.GetAttribute("ToolNoInner");
            obliqueSlot.ToolNoClearEdge = element.GetAttribute("ToolNoClearEdge");
            if (element.HasAttribute("SideToDownPanel"))
            {
                obliqueSlot.SideToDownPanel = double.Parse(element.GetAttribute("SideToDownPanel"));
            }
            if (element.HasAttribute("IsInMiddleZ"))
            {
                obliqueSlot.IsInMiddleZ = bool.Parse(element.GetAttribute("IsInMiddleZ"));
            }
            // Every hinge read through this method is marked as a normal special slot, whatever
            // the XML contains.
            obliqueSlot.IsNormalSpecialSlot = true;
            if (element.HasAttribute("Radius"))
            {
                obliqueSlot.Radius = double.Parse(element.GetAttribute("Radius"));
            }
            if (element.HasAttribute("OutRadius"))
            {
                obliqueSlot.OutRadius = double.Parse(element.GetAttribute("OutRadius"));
            }
            else if (element.HasAttribute("OutSlotRadius"))
            {
                double num2 = double.Parse(element.GetAttribute("OutSlotRadius"));
                // When OutRadius is absent, OutSlotRadius acts only as a switch. Any positive
                // value gives half of Width, so Width 35 gives an OutRadius of 17.5. Zero or a
                // negative value gives 0. Width is read above, so this step must stay after it.
                obliqueSlot.OutRadius = (num2 > 0.0) ? (obliqueSlot.Width * 0.5) : 0.0;
            }
            if (element.HasAttribute("InnerRadius"))
            {
                obliqueSlot.InnerRadius = double.Parse(element.GetAttribute("InnerRadius"));
            }
            else if (element.HasAttribute("InnerSlotRadius"))
            {
                double num3 = double.Parse(element.GetAttribute("InnerSlotRadius"));
                // The inner slot follows the same rule. A positive InnerSlotRadius gives half of
                // WidthInner, so WidthInner 20 gives 10; otherwise the result is 0. WidthInner
                // must already be read at this point.
                obliqueSlot.InnerRadius = (num3 > 0.0) ? (obliqueSlot.WidthInner * 0.5) : 0.0;
            }
            if (element.HasAttribute("ToolNoInner2"))
            {
                obliqueSlot.ToolNoInner2 = element.GetAttribute("ToolNoInner2");
            }
            if (element.HasAttribute("InnerRadius2"))
            {
                obliqueSlot.InnerRadius2 = double.Parse(element.GetAttribute("InnerRadius2"));
            }
            if (element.HasAttribute("DepthInner2"))
            {
                obliqueSlot.DepthInner2 = double.Parse(element.GetAttribute("DepthInner2"));
            }
            if (element.HasAttribute("LengthInner2"))
            {
                obliqueSlot.LengthInner2 = double.Parse(element.GetAttribute("LengthInner2"));
            }
            if (element.HasAttribute("WidthInner2"))
            {
                obliqueSlot.WidthInner2 = double.Parse(element.GetAttribute("WidthInner2"));
            }
            if (element.HasAttribute("IsInner2Enable"))
            {
                obliqueSlot.IsInner2Enable = bool.Parse(element.GetAttribute("IsInner2Enable"));
            }
            if (element.HasAttribute("OffsetDistance"))
            {
                // OffsetDistance is parsed as an integer, so text such as 1.5 throws.
                obliqueSlot.OffsetDistance = int.Parse(element.GetAttribute("OffsetDistance"));
            }
            if (element.HasAttribute("isDownPos"))
            {
                obliqueSlot.isDownPos = bool.Parse(element.GetAttribute("isDownPos"));
            }
            if (element.HasAttribute("ProcessingMethod"))
            {
                obliqueSlot.ProcessingMethod = int.Parse(element.GetAttribute("ProcessingMethod"));
            }
            if (element.HasAttribute("CleanEdgeDirection"))
            {
                obliqueSlot.CleanEdgeDirection = int.Parse(element.GetAttribute("CleanEdgeDirection"));
            }
            if (element.HasAttribute("ClearEdgeThickness"))
            {
                obliqueSlot.ClearEdgeThickness = double.Parse(element.GetAttribute("ClearEdgeThickness"));
            }
            if (element.HasAttribute("ClearEdgeSpeed"))
            {
                obliqueSlot.ClearEdgeSpeed = double.Parse(element.GetAttribute("ClearEdgeSpeed"));
            }
            if (element.HasAttribute("BrokenSkinThickness"))
            {
                obliqueSlot.BrokenSkinThickness = double.Parse(element.GetAttribute("BrokenSkinThickness"));
            }
            if (element.HasAttribute("BrokenSkinSpeed"))
            {
                obliqueSlot.BrokenSkinSpeed = double.Parse(element.GetAttribute("BrokenSkinSpeed"));
            }
            // When needMachineId is false, no id is read, and HoleSubMachineId and
            // MachineListForCreate keep the constructor's values. When it is true, both lists are
            // always replaced, and they stay empty if their container nodes are missing.
            if (needMachineId)
            {
                if (element.HasAttribute("MachineId"))
                {
                    obliqueSlot.MachineId = element.GetAttribute("MachineId");
                }
                if (element.HasAttribute("NormalMachineId"))
                {
                    obliqueSlot.NormalMachineId = element.GetAttribute("NormalMachineId");
                }
                if (element.HasAttribute("NormalInnerMachineId"))
                {
                    obliqueSlot.NormalInnerMachineId = element.GetAttribute("NormalInnerMachineId");
                }
                if (element.HasAttribute("NormalPreSlotMachineId"))
                {
                    obliqueSlot.NormalPreSlotMachineId = element.GetAttribute("NormalPreSlotMachineId");
                }
                if (element.HasAttribute("NormalFormingMachineId"))
                {
                    obliqueSlot.NormalFormingMachineId = element.GetAttribute("NormalFormingMachineId");
                }
                if (element.HasAttribute("HideInnerMachineId"))
                {
                    obliqueSlot.HideInnerMachineId = element.GetAttribute("HideInnerMachineId");
                }
                if (element.HasAttribute("HideInner2MachineId"))
                {
                    obliqueSlot.HideInner2MachineId = element.GetAttribute("HideInner2MachineId");
                }
                if (element.HasAttribute("HideOutMachineId"))
                {
                    obliqueSlot.HideOutMachineId = element.GetAttribute("HideOutMachineId");
                }
                if (element.HasAttribute("ParentMachineId"))
                {
                    obliqueSlot.ParentMachineId = element.GetAttribute("ParentMachineId");
                }
                if (element.HasAttribute("SpecialSlotId"))
                {
                    obliqueSlot.SpecialSlotId = element.GetAttribute("SpecialSlotId");
                }
                if (element.HasAttribute("SpecialSlotClearEdgeId"))
                {
                    obliqueSlot.SpecialSlotClearEdgeId = element.GetAttribute("SpecialSlotClearEdgeId");
                }
                obliqueSlot.HoleSubMachineId = new List<string>();
                // Top-level hole ids sit under HoleSubMachineIds, but inside each MachineForCreate
                // they sit under HoleListMachineId. Both hold HoleSubMachineId children.
                // SelectNodes with a bare name matches direct children only.
                XmlElement element4 = element.SelectSingleNode("HoleSubMachineIds") as XmlElement;
                if (element4 != null)
                {
                    foreach (XmlElement element5 in element4.SelectNodes("HoleSubMachineId"))
                    {
                        obliqueSlot.HoleSubMachineId.Add(element5.GetAttribute("MachineId"));
                    }
                }
                obliqueSlot.MachineListForCreate = new List<HingeMachineEntity>();
                XmlElement element2 = element.SelectSingleNode("MachineListForCreate") as XmlElement;
                if (element2 != null)
                {
                    foreach (XmlElement element3 in element2.SelectNodes("MachineForCreate"))
                    {
                        var model = new HingeMachineEntity();
                        // GetAttribute returns an empty string for a missing attribute, so every
                        // id in an entry is non-null even when the XML omits it.
                        model.MachineId = element3.GetAttribute("MachineId");
                        model.NormalFormingMachineId = element3.GetAttribute("NormalFormingMachineId");
                        model.NormalMachineId = element3.GetAttribute("NormalMachineId");
                        model.HideOutMachineId = element3.GetAttribute("HideOutMachineId");
                        model.HideInner2MachineId = element3.GetAttribute("HideInner2MachineId");
                        model.HideInnerMachineId = element3.GetAttribute("HideInnerMachineId");
                        model.NormalInnerMachineId = element3.GetAttribute("NormalInnerMachineId");
                        model.NormalPreSlotMachineId = element3.GetAttribute("NormalPreSlotMachineId");
                        model.ParentMachineId = element3.GetAttribute("ParentMachineId");
                        model.BaseMachineId = element3.GetAttribute("BaseMachineId");
                        model.SpecialSlotClearEdgeId = element3.GetAttribute("SpecialSlotClearEdgeId");
                        model.SpecialSlotId = element3.GetAttribute("SpecialSlotId");
                        model.HoleSubMachineId = new List<string>();
                        XmlElement element6 = element3.SelectSingleNode("HoleListMachineId") as XmlElement;
                        if (element6 != null)
                        {
                            foreach (XmlElement holeSubMachine in element6.SelectNodes("HoleSubMachineId"))
                            {
                                model.HoleSubMachineId.Add(holeSubMachine.GetAttribute("MachineId"));
                            }
                        }
                        obliqueSlot.MachineListForCreate.Add(model);
                    }
                }
            }
            if (element.HasAttribute("NeedPreSlot"))
            {
                obliqueSlot.NeedPreSlot = bool.Parse(element.GetAttribute("NeedPreSlot"));
            }
            if (element.HasAttribute("PreSlotDepth"))
            {
                obliqueSlot.PreSlotDepth = double.Parse(element.GetAttribute("PreSlotDepth"));
            }
            if (element.HasAttribute("PreSlotToolNo"))
            {
                obliqueSlot.PreSlotToolNo = element.GetAttribute("PreSlotToolNo");
            }
            // Clearing the list keeps only the positions from the XML, even if the constructor
            // seeds it. The list must already exist.
            obliqueSlot.CustomerPosCoors.Clear();
            XmlElement element7 = element.SelectSingleNode("CustomerPosCoors") as XmlElement;
            if (element7 != null)
            {
                foreach (XmlElement element8 in element7.SelectNodes("PositionCoor"))
                {
                    // Index and Position are required in every PositionCoor. A single bad entry
                    // throws and aborts the whole read.
                    var model = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(element8.GetAttribute("Index")),
                        Position = double.Parse(element8.GetAttribute("Position"))
                    };
                    obliqueSlot.CustomerPosCoors.Add(model);
                }
            }
            obliqueSlot.CustomerDownPosCoors.Clear();
            // This reader looks for CustomerPosDownCoors, while the window-blind format names its
            // container CustomerDownPosCoors. Each name must match what its own writer produces,
            // or the down positions are left empty without any error.
            XmlElement element9 = element.SelectSingleNode("CustomerPosDownCoors") as XmlElement;

            if (element9 != null)
            {
                foreach (XmlElement element10 in element9.SelectNodes("PositionCoorDown"))
                {
                    var model = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(element10.GetAttribute("Index")),
                        PositionDown = double.Parse(element10.GetAttribute("PositionDown"))
                    };
                    obliqueSlot.CustomerDownPosCoors.Add(model);
                }
            }
            if (element.HasAttribute("SettingGuIdCode"))
            {
                obliqueSlot.SettingGuIdCode = element.GetAttribute("SettingGuIdCode");
            }

            bool advanceSettingEnable;
            if (bool.TryParse(element.GetAttribute("AdvanceSettingEnable"), out advanceSettingEnable))
            {
                obliqueSlot.AdvanceSettingEnable = advanceSettingEnable;
            }
            // advanceSettingEnable is false whenever the attribute is absent or unreadable.
            // AdvanceSettings is therefore read only for an explicit true.
            if (advanceSettingEnable)
            {
                var advanceNode = element.SelectSingleNode("AdvanceSettings") as XmlElement;
                obliqueSlot.AdvanceSettings = GetAdvanceSettingFromXml(advanceNode);
            }
            return obliqueSlot;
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
            // Writes the window-blind settings as one WindowBlindParam element. MachineId is
            // always written, and ParentMachineId only when it is non-empty. The reader restores
            // both only when machine ids are requested. Element and attribute names must stay in
            // step with GetWindowBlindParamFromXmlElement.
            XmlElement eleWinodowBlind = xmlDoc.CreateElement("WindowBlindParam");
            eleWinodowBlind.SetAttribute("MachineId", windowBlindParam.MachineId);
            if (!string.IsNullOrEmpty(windowBlindParam.ParentMachineId))
            {
                eleWinodowBlind.SetAttribute("ParentMachineId", windowBlindParam.ParentMachineId);
            }
            // Enum ToString writes the member name, or the number for an undefined value.
            // Enum.TryParse in the reader accepts either form.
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
            // Up positions go under CustomerUpPosCoors as PositionCoor entries with Index and
            // Position. The reader expects exactly these names.
            foreach (var item in windowBlindParam.CustomerUpPosCoors)
            {
                XmlElement elePosCoor = xmlDoc.CreateElement("PositionCoor");
                elePosCoor.SetAttribute("Index", item.Index.ToString());
                elePosCoor.SetAttribute("Position", item.Position.ToString());

                eleCustomerUpPosCoors.AppendChild(elePosCoor);
            }
            #endregion

            #region 下点位数据
            // Down positions use CustomerDownPosCoors and PositionCoorDown with PositionDown,
            // matching the window-blind reader.
            XmlElement eleCustomerPosDownCoors = xmlDoc.CreateElement("CustomerDownPosCoors");
            foreach (var item in windowBlindParam.CustomerDownPosCoors)
            {
                XmlElement elePosCoor = xmlDoc.CreateElement("PositionCoorDown");
                elePosCoor.SetAttribute("Index", item.Index.ToString());
                elePosCoor.SetAttribute("PositionDown", item.PositionDown.ToString());

                eleCustomerPosDownCoors.AppendChild(elePosCoor);
            }
            #endregion

            eleWinodowBlind.AppendChild(eleCustomerUpPosCoors);
            eleWinodowBlind.AppendChild(eleCustomerPosDownCoors);
            eleWinodowBlind.SetAttribute("SideToDownPanel", windowBlindParam.SideToDownPanel.ToString());
            eleWinodowBlind.SetAttribute("IsProcess", windowBlindParam.IsProcess.ToString());
            // ToString is called on ToolNo, so it must be non-null here.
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
            // Unlike the hinge reader, every scalar field here uses TryParse. A missing or
            // unreadable attribute keeps the constructor's default and never throws. Only the
            // position entries below throw on bad Index or Position text.
            XmlElement eleWindowBlind = nodeWindowBlind as XmlElement;
            CWindowBlindParam windowBlind = new CWindowBlindParam();
            if (eleWindowBlind == null)
            {
                return windowBlind;
            }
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
            OperatePlaneFlags flag;
            if (Enum.TryParse<OperatePlaneFlags>(eleWindowBlind.GetAttribute("CurFace"), out flag))
            {
                windowBlind.CurFace = flag;
            }
            OperatePlaneFlags flag2;
            if (Enum.TryParse<OperatePlaneFlags>(eleWindowBlind.GetAttribute("Direction"), out flag2))
            {
                windowBlind.Direction = flag2;
            }
            OperatePlaneFlags flag3;
            if (Enum.TryParse<OperatePlaneFlags>(eleWindowBlind.GetAttribute("ArrowFace"), out flag3))
            {
                windowBlind.ArrowFace = flag3;
            }
            // As in the hinge reader, ArrowFace is what CheckArrowFace returns. An unparsed
            // Direction or ArrowFace reaches it as the zero value of OperatePlaneFlags.
            windowBlind.ArrowFace = CheckArrowFace(flag2, flag3);
            double num;
            if (double.TryParse(eleWindowBlind.GetAttribute("DistanceXUp"), out num))
            {
                windowBlind.DistanceXUp = num;
            }
            double num2;
            if (double.TryParse(eleWindowBlind.GetAttribute("DistanceXDown"), out num2))
            {
                windowBlind.DistanceXDown = num2;
            }
            int num3;
            if (int.TryParse(eleWindowBlind.GetAttribute("CreateType"), out num3))
            {
                windowBlind.CreateType = num3;
            }
            double num4;
            if (double.TryParse(eleWindowBlind.GetAttribute("SpaceBetweenHole"), out num4))
            {
                windowBlind.SpaceBetweenHole = num4;
            }
            int num5;
            if (int.TryParse(eleWindowBlind.GetAttribute("Amount"), out num5))
            {
                windowBlind.Amount = num5;
            }
            double num6;
            if (double.TryParse(eleWindowBlind.GetAttribute("Width"), out num6))
            {
                windowBlind.Width = num6;
            }
            double num7;
            if (double.TryParse(eleWindowBlind.GetAttribute("Depth"), out num7))
            {
                windowBlind.Depth = num7;
            }
            double num8;
            if (double.TryParse(eleWindowBlind.GetAttribute("Length"), out num8))
            {
                windowBlind.Length = num8;
            }

            #region 上点位数据
            //上点位数据
            windowBlind.CustomerUpPosCoors.Clear();
            XmlElement element = eleWindowBlind.SelectSingleNode("CustomerUpPosCoors") as XmlElement;
            if (element != null)
            {
                foreach (XmlElement element5 in element.SelectNodes("PositionCoor"))
                {
                    var model = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(element5.GetAttribute("Index")),
                        Position = double.Parse(element5.GetAttribute("Position"))
                    };
                    windowBlind.CustomerUpPosCoors.Add(model);
                }
            }
            #endregion

            #region 下点位数据
            // The down list is cleared first so that only entries from the XML remain.
            windowBlind.CustomerDownPosCoors.Clear();
            XmlElement elementDown = eleWindowBlind.SelectSingleNode("CustomerDownPosCoors") as XmlElement;
            if (elementDown != null)
            {
                foreach (XmlElement element10 in elementDown.SelectNodes("PositionCoorDown"))
                {
                    var model = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(element10.GetAttribute("Index")),
                        PositionDown = double.Parse(element10.GetAttribute("PositionDown"))
                    };
                    windowBlind.CustomerDownPosCoors.Add(model);
                }
            }
            #endregion

            double num9;
            if (double.TryParse(eleWindowBlind.GetAttribute("SideToDownPanel"), out num9))
            {
                windowBlind.SideToDownPanel = num9;
            }
            bool flag4;
            if (bool.TryParse(eleWindowBlind.GetAttribute("IsProcess"), out flag4))
            {
                windowBlind.IsProcess = flag4;
            }
            // A missing ToolNo gives an empty string, not null.
            windowBlind.ToolNo = eleWindowBlind.GetAttribute("ToolNo");
            double num10;
            if (double.TryParse(eleWindowBlind.GetAttribute("RotateAngle"), out num10))
            {
                windowBlind.RotateAngle = num10;
            }
            double num11;
            if (double.TryParse(eleWindowBlind.GetAttribute("FeedSpeed"), out num11))
            {
                windowBlind.FeedSpeed = num11;
            }
            double num12;
            if (double.TryParse(eleWindowBlind.GetAttribute("MachiningSpeed"), out num12))
            {
                windowBlind.MachiningSpeed = num12;
            }
            int num13;
            // MachiningDirection must be integer text. Anything else keeps the default.
            if (int.TryParse(eleWindowBlind.GetAttribute("MachiningDirection"), out num13))
            {
                windowBlind.MachiningDirection = num13;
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
            // Writes the dovetail as one DoorDovetailParam element. StraightDowelType is always
            // written, so output from this writer never relies on the IsStraightDowel fallback in
            // the reader. ToolNo, ToolNoObliqueSlot and ToolNoVertical must be non-null because
            // ToString is called on each of them.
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
            eleDovetailParam.SetAttribute("StraightDowelType", dovetailParam.StraightDowelType.ToString());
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
            // As with window blinds, fields keep their defaults when absent or unreadable, except
            // TenonLength and TenonCount below. MachineId is restored only when needMachineId is
            // true. No ParentMachineId is read for dovetails.
            XmlElement eleDovetail = nodeDovetail as XmlElement;
            DoorDovetailParam dovetailParam = new DoorDovetailParam();
            if (eleDovetail == null)
            {
                return dovetailParam;
            }

            if (needMachineId)
            {
                if (eleDovetail.HasAttribute("MachineId"))
                {
                    dovetailParam.MachineId = eleDovetail.GetAttribute("MachineId");
                }
            }
            OperatePlaneFlags flag;
            if (Enum.TryParse<OperatePlaneFlags>(eleDovetail.GetAttribute("CurFace"), out flag))
            {
                dovetailParam.CurFace = flag;
            }

            OperatePlaneFlags flag2;
            if (Enum.TryParse<OperatePlaneFlags>(eleDovetail.GetAttribute("Direction"), out flag2))
            {
                dovetailParam.Direction = flag2;
            }
            OperatePlaneFlags flag3;
            if (Enum.TryParse<OperatePlaneFlags>(eleDovetail.GetAttribute("ArrowFace"), out flag3))
            {
                dovetailParam.ArrowFace = flag3;
            }
            // ArrowFace is settled by CheckArrowFace from Direction and ArrowFace. A missing or
            // unreadable attribute is passed in as the zero value.
            dovetailParam.ArrowFace = CheckArrowFace(flag2, flag3);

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

            double num;
            if (double.TryParse(eleDovetail.GetAttribute("Length"), out num))
            {
                dovetailParam.Length = num;
            }
            double num2;
            if (double.TryParse(eleDovetail.GetAttribute("Width"), out num2))
            {
                dovetailParam.Width = num2;
            }
            double num3;
            if (double.TryParse(eleDovetail.GetAttribute("Depth"), out num3))
            {
                dovetailParam.Depth = num3;
            }
            double num4;
            if (double.TryParse(eleDovetail.GetAttribute("Distance"), out num4))
            {
                dovetailParam.Distance = num4;
            }
            double num5;
            if (double.TryParse(eleDovetail.GetAttribute("Angle"), out num5))
            {
                dovetailParam.Angle = num5;
            }
            double num6;
            if (double.TryParse(eleDovetail.GetAttribute("IntervalDistance"), out num6))
            {
                dovetailParam.IntervalDistance = num6;
            }
            double num7;
            if (double.TryParse(eleDovetail.GetAttribute("MachiningSpeed"), out num7))
            {
                dovetailParam.MachiningSpeed = num7;
            }
            bool flag4;
            if (bool.TryParse(eleDovetail.GetAttribute("IsProcess"), out flag4))
            {
                dovetailParam.IsProcess = flag4;
            }
            int num8;
            if (int.TryParse(eleDovetail.GetAttribute("MachiningDirection"), out num8))
            {
                dovetailParam.MachiningDirection = num8;
            }
            dovetailParam.ToolNo = eleDovetail.GetAttribute("ToolNo");
            // ToolNoObliqueSlot and ToolNoVertical are copied only when present, so a missing one
            // keeps the constructor's value rather than becoming an empty string.
            if (eleDovetail.HasAttribute("ToolNoObliqueSlot"))
            {
                dovetailParam.ToolNoObliqueSlot = eleDovetail.GetAttribute("ToolNoObliqueSlot");
            }
            if (eleDovetail.HasAttribute("ToolNoVertical"))
            {
                dovetailParam.ToolNoVertical = eleDovetail.GetAttribute("ToolNoVertical");
            }
            if (eleDovetail.HasAttribute("TenonLength"))
            {
                double num9;
                // The TryParse result is ignored here. A TenonLength that is present but
                // unreadable stores 0 instead of keeping the default.
                double.TryParse(eleDovetail.GetAttribute("TenonLength"), out num9);
                dovetailParam.TenonLength = num9;
            }
            if (eleDovetail.HasAttribute("TenonCount"))
            {
                int num10;
                // Likewise, an unreadable TenonCount stores 0 rather than the default.
                int.TryParse(eleDovetail.GetAttribute("TenonCount"), out num10);
                dovetailParam.TenonCount = num10;
            }
            bool flag5;
            if (bool.TryParse(eleDovetail.GetAttribute("IsMale"), out flag5))
            {
                dovetailParam.IsMale = flag5;
            }
            // StraightDowelType takes precedence. IsStraightDowel is consulted only when
            // StraightDowelType is absent, and a true value maps to type 1. False, absent or
            // unreadable values leave the default. An unreadable StraightDowelType keeps the
            // default without falling back to IsStraightDowel.
            if (eleDovetail.HasAttribute("StraightDowelType"))
            {
                int num11;
                if (int.TryParse(eleDovetail.GetAttribute("StraightDowelType"), out num11))
                {
                    dovetailParam.StraightDowelType = num11;
                }
            }
            else
            {
                bool flag6;
                if (((eleDovetail.HasAttribute("IsStraightDowel") && bool.TryParse(eleDovetail.GetAttribute("IsStraightDowel"), out flag6)) && flag6))
                {
                    dovetailParam.StraightDowelType = 1;
                }
            }
            return dovetailParam;
        }
        #endregion
    }
}
