/*
 * Serializes a door hinge parameter object into an XmlElement tree, and converts its list of
 * advanced machining settings to and from XML. GetDoorHingesParamXmlElementFromParam writes the
 * hinge's scalar values as attributes on a "DoorHingeParam" element. It nests hole,
 * advanced-setting, sub-machine, coordinate and machine data as child elements, handing the
 * advanced settings to GetElementForAdvanceSetting. That helper builds an "AdvanceSettings"
 * container whose "AdvanceSetting" children carry exactly the attribute names
 * GetAdvanceSettingFromXml reads back. Elements are created by the caller's XmlDocument and
 * returned without being inserted into it.
 */
using netDxf;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using System;
using System.Collections.Generic;
using System.Xml;
using NceCrcHelper;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 门铰参数的保存格式
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="obliqueSlotParam"></param>
        /// <returns></returns>
        public static XmlElement GetDoorHingesParamXmlElementFromParam(XmlDocument xmlDoc, CDoorHingeParam obliqueSlotParam)
        {
            // Each attribute comes from the parameterless ToString of a property, so numbers
            // follow the current culture and nothing here checks the values for range or sign.
            XmlElement xmlElem;
            xmlElem = xmlDoc.CreateElement("DoorHingeParam");
            xmlElem.SetAttribute("CurFace", obliqueSlotParam.CurFace.ToString());
            xmlElem.SetAttribute("CurMachiningFace", obliqueSlotParam.CurMachiningFace.ToString());
            xmlElem.SetAttribute("ArrowFace", obliqueSlotParam.ArrowFace.ToString());
            xmlElem.SetAttribute("Direction", obliqueSlotParam.Direction.ToString());
            // bool.ToString writes "True" or "False", and an enum's ToString writes its member
            // name, or its number when the value matches no named member.
            xmlElem.SetAttribute("IsProcess", obliqueSlotParam.IsProcess.ToString());
            xmlElem.SetAttribute("HingeType", obliqueSlotParam.HingeType.ToString());
            xmlElem.SetAttribute("CreateType", obliqueSlotParam.CreateType.ToString());
            xmlElem.SetAttribute("ProcessingMethod", obliqueSlotParam.ProcessingMethod.ToString());
            xmlElem.SetAttribute("CleanEdgeDirection", obliqueSlotParam.CleanEdgeDirection.ToString());
            xmlElem.SetAttribute("ClearEdgeSpeed", obliqueSlotParam.ClearEdgeSpeed.ToString());
            xmlElem.SetAttribute("ClearEdgeThickness", obliqueSlotParam.ClearEdgeThickness.ToString());
            xmlElem.SetAttribute("BrokenSkinSpeed", obliqueSlotParam.BrokenSkinSpeed.ToString());
            xmlElem.SetAttribute("BrokenSkinThickness", obliqueSlotParam.BrokenSkinThickness.ToString());
            xmlElem.SetAttribute("Amount", obliqueSlotParam.Amount.ToString());
            xmlElem.SetAttribute("DistanceXDown", obliqueSlotParam.DistanceXDown.ToString());
            xmlElem.SetAttribute("DistanceXUp", obliqueSlotParam.DistanceXUp.ToString());
            xmlElem.SetAttribute("Depth", obliqueSlotParam.Depth.ToString());
            xmlElem.SetAttribute("Width", obliqueSlotParam.Width.ToString());
            xmlElem.SetAttribute("Radius", obliqueSlotParam.Radius.ToString());
            xmlElem.SetAttribute("Length", obliqueSlotParam.Length.ToString());
            xmlElem.SetAttribute("DepthInner", obliqueSlotParam.DepthInner.ToString());
            xmlElem.SetAttribute("WidthInner", obliqueSlotParam.WidthInner.ToString());
            xmlElem.SetAttribute("LengthInner", obliqueSlotParam.LengthInner.ToString());
            xmlElem.SetAttribute("SideToDownPanel", obliqueSlotParam.SideToDownPanel.ToString());
            xmlElem.SetAttribute("IsInMiddleZ", obliqueSlotParam.IsInMiddleZ.ToString());
            xmlElem.SetAttribute("OutRadius", obliqueSlotParam.OutRadius.ToString());
            xmlElem.SetAttribute("InnerRadius", obliqueSlotParam.InnerRadius.ToString());
            xmlElem.SetAttribute("SpaceBetweenHole", obliqueSlotParam.SpaceBetweenHole.ToString());
            xmlElem.SetAttribute("ToolNoInner2", obliqueSlotParam.ToolNoInner2.ToString());
            xmlElem.SetAttribute("InnerRadius2", obliqueSlotParam.InnerRadius2.ToString());
            xmlElem.SetAttribute("DepthInner2", obliqueSlotParam.DepthInner2.ToString());
            xmlElem.SetAttribute("LengthInner2", obliqueSlotParam.LengthInner2.ToString());
            xmlElem.SetAttribute("WidthInner2", obliqueSlotParam.WidthInner2.ToString());
            xmlElem.SetAttribute("IsInner2Enable", obliqueSlotParam.IsInner2Enable.ToString());
            xmlElem.SetAttribute("LengthShort", obliqueSlotParam.LengthShort.ToString());
            xmlElem.SetAttribute("WidthShort", obliqueSlotParam.WidthShort.ToString());
            xmlElem.SetAttribute("ShortBias", obliqueSlotParam.ShortBias.ToString());
            xmlElem.SetAttribute("RadiusStep", obliqueSlotParam.RadiusStep.ToString());
            xmlElem.SetAttribute("RadiusStep1", obliqueSlotParam.RadiusStep1.ToString());
            xmlElem.SetAttribute("RadiusStep2", obliqueSlotParam.RadiusStep2.ToString());
            xmlElem.SetAttribute("RadiusStep3", obliqueSlotParam.RadiusStep3.ToString());
            xmlElem.SetAttribute("RadiusStep4", obliqueSlotParam.RadiusStep4.ToString());
            xmlElem.SetAttribute("RadiusStep5", obliqueSlotParam.RadiusStep5.ToString());
            xmlElem.SetAttribute("NeedRadiusSingle", obliqueSlotParam.NeedRadiusSingle.ToString());
            xmlElem.SetAttribute("IsClearAnglePrior", obliqueSlotParam.IsClearAnglePrior.ToString());
            xmlElem.SetAttribute("InnerFirst", obliqueSlotParam.InnerFirst.ToString());
            xmlElem.SetAttribute("OffsetDistance", obliqueSlotParam.OffsetDistance.ToString());
            // MachineId is already a string and is set as it is, unlike the surrounding values,
            // which go through ToString.
            xmlElem.SetAttribute("MachineId", obliqueSlotParam.MachineId);
            xmlElem.SetAttribute("isDownPos", obliqueSlotParam.isDownPos.ToString());
            xmlElem.SetAttribute("AdvanceSettingEnable", obliqueSlotParam.AdvanceSettingEnable.ToString());//启用高级加工参数设置
            xmlElem.SetAttribute("SettingGuIdCode", obliqueSlotParam.SettingGuIdCode.ToString());//整个门铰公用一个设置编码用以调用相应作业方式的高级加工工艺
            // Holes is read without a null check, so the parameter must carry a list, possibly
            // empty; with zero holes no hole element is written.
            if (obliqueSlotParam.Holes.Count > 0)
            {
                foreach (CDoorHingeHoleParam hinge in obliqueSlotParam.Holes)
                {
                    // Each hole gets its own "DoorLockHoleParam" child, the name a loader has to
                    // look for. Its CurFace, Depth, MachineId and SettingGuIdCode are kept apart
                    // from the hinge attributes of the same names, so per-hole values are stored
                    // even when they differ from the hinge's.
                    XmlElement lockXmlElem = xmlDoc.CreateElement("DoorLockHoleParam");
                    lockXmlElem.SetAttribute("DistanceD1", hinge.DistanceD1.ToString());
                    lockXmlElem.SetAttribute("DistanceD2", hinge.DistanceD2.ToString());
                    lockXmlElem.SetAttribute("Diameter", hinge.Diameter.ToString());
                    lockXmlElem.SetAttribute("ToolNo", hinge.ToolNo.ToString());
                    lockXmlElem.SetAttribute("CurFace", hinge.CurFace.ToString());
                    lockXmlElem.SetAttribute("Depth", hinge.Depth.ToString());
                    lockXmlElem.SetAttribute("UnProcessed", hinge.UnProcessed.ToString());//未加工
                    lockXmlElem.SetAttribute("MachineId", hinge.MachineId);//指定执行加工的设备
                    lockXmlElem.SetAttribute("SettingGuIdCode", hinge.SettingGuIdCode);
                    xmlElem.AppendChild(lockXmlElem);
                }
            }
            // Settings are written only when the flag is on and the list is non-empty; with the
            // flag off, any entries in the list are left out of the saved XML entirely.
            if (obliqueSlotParam.AdvanceSettingEnable && obliqueSlotParam.AdvanceSettings != null //保存多路径加工参数
                && obliqueSlotParam.AdvanceSettings.Count > 0)
            {
                var advanceSettingsXml = GetElementForAdvanceSetting(xmlDoc, obliqueSlotParam.AdvanceSettings);
                // GetElementForAdvanceSetting returns null for a null or empty list, and this
                // check keeps AppendChild from ever receiving null.
                if (advanceSettingsXml != null)
                {
                    xmlElem.AppendChild(advanceSettingsXml);
                }
            }
            // The optional machine ids below are written only when non-empty, so a null or empty
            // id leaves the attribute out. XmlElement.GetAttribute returns an empty string for a
            // missing attribute, so a loader sees absent and empty alike.
            if (!string.IsNullOrEmpty(obliqueSlotParam.NormalMachineId))//主锯位的特殊加工设备
            {
                xmlElem.SetAttribute("NormalMachineId", obliqueSlotParam.NormalMachineId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.NormalPreSlotMachineId))//主锯位的特殊加工设备-作业方式的预割对应的设备
            {
                xmlElem.SetAttribute("NormalPreSlotMachineId", obliqueSlotParam.NormalPreSlotMachineId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.NormalInnerMachineId))//主锯位的暗槽铣孔机号
            {
                xmlElem.SetAttribute("NormalInnerMachineId", obliqueSlotParam.NormalInnerMachineId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.NormalFormingMachineId))//主锯位的整形专机
            {
                xmlElem.SetAttribute("NormalFormingMachineId", obliqueSlotParam.NormalFormingMachineId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.SpecialSlotId))//副锯位暗槽铣孔机类型
            {
                xmlElem.SetAttribute("SpecialSlotId", obliqueSlotParam.SpecialSlotId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.SpecialSlotClearEdgeId))//副锯位暗槽去边机类型
            {
                xmlElem.SetAttribute("SpecialSlotClearEdgeId", obliqueSlotParam.SpecialSlotClearEdgeId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.HideOutMachineId))
            {
                xmlElem.SetAttribute("HideOutMachineId", obliqueSlotParam.HideOutMachineId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.HideInnerMachineId))
            {
                xmlElem.SetAttribute("HideInnerMachineId", obliqueSlotParam.HideInnerMachineId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.HideInner2MachineId))
            {
                xmlElem.SetAttribute("HideInner2MachineId", obliqueSlotParam.HideInner2MachineId);
            }
            if (!string.IsNullOrEmpty(obliqueSlotParam.ParentMachineId))
            {
                xmlElem.SetAttribute("ParentMachineId", obliqueSlotParam.ParentMachineId);
            }

            // These attributes are set after child elements were appended; in XML, attributes and
            // children are independent, so this placement does not change the element's structure.
            xmlElem.SetAttribute("ToolNo", obliqueSlotParam.ToolNo.ToString());
            xmlElem.SetAttribute("ToolNoInner", obliqueSlotParam.ToolNoInner.ToString());
            xmlElem.SetAttribute("ToolNoClearEdge", obliqueSlotParam.ToolNoClearEdge.ToString());
            xmlElem.SetAttribute("PreSlotToolNo", obliqueSlotParam.PreSlotToolNo.ToString());
            xmlElem.SetAttribute("ForwardOrBackwardMilling", obliqueSlotParam.ForwardOrBackwardMilling.ToString());
            xmlElem.SetAttribute("NeedPreSlot", obliqueSlotParam.NeedPreSlot.ToString());
            xmlElem.SetAttribute("PreSlotDepth", obliqueSlotParam.PreSlotDepth.ToString());
            // The container is created and appended even when MachineListForCreate is null or
            // empty, so the output always has a "MachineListForCreate" child, possibly with no
            // entries.
            XmlElement machineListForCreateElem = xmlDoc.CreateElement("MachineListForCreate");
            if (obliqueSlotParam.MachineListForCreate != null && obliqueSlotParam.MachineListForCreate.Count > 0)
            {
                foreach (HingeMachineEntity itemequip in obliqueSlotParam.MachineListForCreate)
                {
                    // Every id of a machine entry is written unconditionally, unlike the
                    // hinge-level ids above, which are skipped when empty.
                    XmlElement MachineForCreateElem = xmlDoc.CreateElement("MachineForCreate");
                    MachineForCreateElem.SetAttribute("MachineId", itemequip.MachineId);
                    MachineForCreateElem.SetAttribute("NormalFormingMachineId", itemequip.NormalFormingMachineId);
                    MachineForCreateElem.SetAttribute("NormalMachineId", itemequip.NormalMachineId);
                    MachineForCreateElem.SetAttribute("HideOutMachineId", itemequip.HideOutMachineId);
                    MachineForCreateElem.SetAttribute("HideInner2MachineId", itemequip.HideInner2MachineId);
                    MachineForCreateElem.SetAttribute("HideInnerMachineId", itemequip.HideInnerMachineId);
                    MachineForCreateElem.SetAttribute("NormalInnerMachineId", itemequip.NormalInnerMachineId);
                    MachineForCreateElem.SetAttribute("NormalPreSlotMachineId", itemequip.NormalPreSlotMachineId);
                    MachineForCreateElem.SetAttribute("ParentMachineId", itemequip.ParentMachineId);
                    MachineForCreateElem.SetAttribute("BaseMachineId", itemequip.BaseMachineId);
                    MachineForCreateElem.SetAttribute("SpecialSlotClearEdgeId", itemequip.SpecialSlotClearEdgeId);
                    MachineForCreateElem.SetAttribute("SpecialSlotId", itemequip.SpecialSlotId);
                    // An entry's sub-machine ids go into a nested "HoleListMachineId" only when
                    // there is at least one; for example, ids "A" and "B" produce one
                    // HoleListMachineId holding two HoleSubMachineId children, each with its id in
                    // a MachineId attribute.
                    if (itemequip.HoleSubMachineId != null && itemequip.HoleSubMachineId.Count > 0)
                    {
                        XmlElement HoleListMachineIdElem = xmlDoc.CreateElement("HoleListMachineId");
                        foreach (string id in itemequip.HoleSubMachineId)
                        {
                            XmlElement HoleSubMachineIdElem = xmlDoc.CreateElement("HoleSubMachineId");
                            HoleSubMachineIdElem.SetAttribute("MachineId", id);
                            HoleListMachineIdElem.AppendChild(HoleSubMachineIdElem);
                        }
                        MachineForCreateElem.AppendChild(HoleListMachineIdElem);
                    }
                    machineListForCreateElem.AppendChild(MachineForCreateElem);
                }
            }
            // The hinge-level ids reuse the "HoleSubMachineId" child name but sit in a different
            // container, "HoleSubMachineIds", appended directly to the hinge element and omitted
            // when the list is null or empty.
            if (obliqueSlotParam.HoleSubMachineId != null && obliqueSlotParam.HoleSubMachineId.Count > 0)
            {
                XmlElement HoleSubMachineIdsElem = xmlDoc.CreateElement("HoleSubMachineIds");
                foreach (string id in obliqueSlotParam.HoleSubMachineId)
                {
                    XmlElement HoleSubMachineIdElem = xmlDoc.CreateElement("HoleSubMachineId");
                    HoleSubMachineIdElem.SetAttribute("MachineId", id);
                    HoleSubMachineIdsElem.AppendChild(HoleSubMachineIdElem);
                }
                xmlElem.AppendChild(HoleSubMachineIdsElem);
            }

            // Both coordinate lists are iterated without a null check, so CustomerPosCoors and
            // CustomerDownPosCoors must be non-null; their containers are still appended when a
            // list has no items.
            XmlElement coorElem = xmlDoc.CreateElement("CustomerPosCoors");
            foreach (BaseCustomerPositionInfo info in obliqueSlotParam.CustomerPosCoors)
            {
                XmlElement positionElem = xmlDoc.CreateElement("PositionCoor");
                positionElem.SetAttribute("Index", info.Index.ToString());
                positionElem.SetAttribute("Position", info.Position.ToString());
                coorElem.AppendChild(positionElem);
            }
            XmlElement coorDownElem = xmlDoc.CreateElement("CustomerPosDownCoors");
            // The down list uses "PositionCoorDown" elements with a "PositionDown" attribute, so
            // the two coordinate lists differ in both element name and attribute name.
            foreach (BaseCustomerPositionInfo info in obliqueSlotParam.CustomerDownPosCoors)
            {
                XmlElement positionElem = xmlDoc.CreateElement("PositionCoorDown");
                positionElem.SetAttribute("Index", info.Index.ToString());
                positionElem.SetAttribute("PositionDown", info.PositionDown.ToString());
                coorDownElem.AppendChild(positionElem);
            }

            // Child order in the output is hole entries, then advanced settings, the hole sub-step
            // ids when present, then the two coordinate lists, then the machine list. A reader that
            // looks up children by name does not depend on this order.
            xmlElem.AppendChild(coorElem);
            xmlElem.AppendChild(coorDownElem);
            xmlElem.AppendChild(machineListForCreateElem);
            // The element must be appended to a node of xmlDoc itself, because XmlNode.AppendChild
            // throws ArgumentException for a node created by a different document.
            return xmlElem;
        }
        /// <summary>
        /// 从Xml加载高级设置
        /// </summary>
        /// <param name="settingElement"></param>
        /// <returns></returns>
        public static List<AdvanceSettingEntity> GetAdvanceSettingFromXml(XmlElement settingElement)
        {
            // A null element yields an empty list rather than null, so callers can iterate the
            // result without a check.
            List<AdvanceSettingEntity> result = new List<AdvanceSettingEntity>();
            if (settingElement != null)
            {
                // SelectNodes with a plain name matches only direct children named
                // "AdvanceSetting", in document order. The element passed in must therefore be the
                // "AdvanceSettings" container built by GetElementForAdvanceSetting, not the hinge
                // element above it.
                XmlNodeList nodeAdvListList = settingElement.SelectNodes("AdvanceSetting");
                foreach (XmlElement xmlAdv in nodeAdvListList)
                {
                    AdvanceSettingEntity settingEntity = new AdvanceSettingEntity();
                    settingEntity.ShowName = xmlAdv.GetAttribute("ShowName");
                    // Enum.TryParse accepts the member name written by ToString and also a numeric
                    // string. When parsing fails, for instance on a missing attribute read as an
                    // empty string, MachineStyle keeps the value a new AdvanceSettingEntity starts
                    // with.
                    if (Enum.TryParse<MachineStyleEnum>(xmlAdv.GetAttribute("MachineStyle"), out MachineStyleEnum i))
                    {
                        settingEntity.MachineStyle = i;
                    }
                    // Sort is parsed strictly: "3" gives 3, but a missing attribute reads as an
                    // empty string and int.Parse throws FormatException, ending the whole load.
                    // The result keeps document order and is not sorted by this value.
                    settingEntity.Sort = int.Parse(xmlAdv.GetAttribute("Sort"));
                    // Text attributes are copied as they are; a missing one becomes an empty
                    // string, never null.
                    settingEntity.ToolNo = xmlAdv.GetAttribute("ToolNo");
                    settingEntity.SettingGuIdCode = xmlAdv.GetAttribute("SettingGuIdCode");
                    // These calls throw on a missing attribute. ToString wrote the values in the
                    // writer's culture, so a comma or a period is read as the decimal separator:
                    // 2.5 written as "2,5" under a comma culture reads back as 2.5 anywhere.
                    settingEntity.FirstMachingDepth = ParseSavedDouble(xmlAdv.GetAttribute("FirstMachingDepth"));
                    settingEntity.FeedSpeed = ParseSavedDouble(xmlAdv.GetAttribute("FeedSpeed"));
                    settingEntity.SpindleSpeed = ParseSavedDouble(xmlAdv.GetAttribute("SpindleSpeed"));
                    settingEntity.SingleMaxMachingDepth = ParseSavedDouble(xmlAdv.GetAttribute("SingleMaxMachingDepth"));
                    settingEntity.MachingSpeed = ParseSavedDouble(xmlAdv.GetAttribute("MachingSpeed"));

                    result.Add(settingEntity);
                }
            }
            return result;
        }
        /// <summary>
        /// 保存高级设置到Xml
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="AdvanceSettings"></param>
        /// <returns></returns>
        public static XmlElement GetElementForAdvanceSetting(XmlDocument xmlDoc, List<AdvanceSettingEntity> AdvanceSettings)
        {
            // A null or empty list returns null instead of an empty container, which is why the
            // hinge writer checks the result before appending it.
            if (AdvanceSettings != null
                && AdvanceSettings.Count > 0)
            {
                XmlElement settingList = xmlDoc.CreateElement("AdvanceSettings");
                foreach (AdvanceSettingEntity settingitem in AdvanceSettings)
                {
                    XmlElement xmlElem = xmlDoc.CreateElement("AdvanceSetting");
                    // ShowName, ToolNo and SettingGuIdCode are strings passed through ToString, so
                    // each must be non-null or a NullReferenceException is thrown; an empty string
                    // is written as an empty attribute.
                    xmlElem.SetAttribute("ShowName", settingitem.ShowName.ToString());
                    xmlElem.SetAttribute("MachineStyle", settingitem.MachineStyle.ToString());
                    xmlElem.SetAttribute("ToolNo", settingitem.ToolNo.ToString());
                    xmlElem.SetAttribute("SettingGuIdCode", settingitem.SettingGuIdCode.ToString());
                    // These ten attribute names match the ten GetAdvanceSettingFromXml reads, so
                    // every value written here has a matching read; the attribute order differs
                    // from the reading order, which XML does not care about.
                    xmlElem.SetAttribute("Sort", settingitem.Sort.ToString());
                    xmlElem.SetAttribute("SpindleSpeed", settingitem.SpindleSpeed.ToString());
                    xmlElem.SetAttribute("FeedSpeed", settingitem.FeedSpeed.ToString());
                    xmlElem.SetAttribute("FirstMachingDepth", settingitem.FirstMachingDepth.ToString());
                    xmlElem.SetAttribute("MachingSpeed", settingitem.MachingSpeed.ToString());
                    xmlElem.SetAttribute("SingleMaxMachingDepth", settingitem.SingleMaxMachingDepth.ToString());
                    // Entries are appended in list order, which is also the order the reader
                    // returns them in.
                    settingList.AppendChild(xmlElem);
                }
                return settingList;
            }
            return null;
        }
    }
}
