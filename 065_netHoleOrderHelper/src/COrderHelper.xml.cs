/*
 * Reads and writes the XML form of three machining parameter objects: door-lock parameters (read
 * only here), door-closer parameters (written and read) and heaven-earth-side parameters (written
 * and read). Each reader casts the incoming node to XmlElement, fills a newly constructed
 * parameter object attribute by attribute, and returns it. Each writer creates one element on the
 * given XmlDocument and sets one attribute per property, but does not attach it to the tree.
 * Attributes guarded by HasAttribute are optional and keep the constructor's value when absent;
 * unguarded numeric attributes are required and throw when missing or malformed. The needMachineId
 * flag decides whether the machine-id attributes are copied; when it is false they keep their
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using netDxf;
using netDxf.Tables;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using netModel.netHole.EnumFlags;
using netToolLib;
using NceCrcHelper;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;
using netModel.Enum;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 从XmlElement 中解析出 下门锁参数
        /// </summary>
        public static CDoorLockParam GetDoorLockParamFromXmlElement(XmlNode nodeDoorLock, bool needMachineId)
        {
            // The cast throws InvalidCastException when the node is not an element, such as a text
            // or comment node.
            XmlElement elementDoorLock = (XmlElement)nodeDoorLock;
            CDoorLockParam paramDoorLock = new CDoorLockParam();

            // direction and arrowFace are kept as locals because both feed CheckArrowFace below.
            // When TryParse fails, the out variable holds the enum's default value, not the
            // object's current value.
            OperatePlaneFlags direction;
            if (Enum.TryParse<OperatePlaneFlags>(elementDoorLock.GetAttribute("Direction"), out direction))
            {
                paramDoorLock.Direction = direction;
            }
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(elementDoorLock.GetAttribute("ArrowFace"), out arrowFace))
            {
                paramDoorLock.ArrowFace = arrowFace;
            }
            // This line replaces whatever ArrowFace was set to above with CheckArrowFace's result,
            // so the stored face always comes from that call. A missing or unparsable Direction or
            // ArrowFace reaches the call as the enum's default.
            paramDoorLock.ArrowFace = CheckArrowFace(direction, arrowFace);
            // curFace is also kept as a local because child hole and slot elements that have no
            // CurFace attribute inherit it in the loop below.
            OperatePlaneFlags curFace;
            if (Enum.TryParse<OperatePlaneFlags>(elementDoorLock.GetAttribute("CurFace"), out curFace))
            {
                paramDoorLock.CurFace = curFace;
            }

            // bool.TryParse writes straight into the IsProcess field and sets false on failure. An
            // attribute that is present but not "True" or "False" (case ignored), such as "1",
            // therefore turns processing off. Only a missing attribute keeps the constructor's
            // value.
            if (elementDoorLock.HasAttribute("IsProcess"))
            {
                bool.TryParse(elementDoorLock.GetAttribute("IsProcess"), out paramDoorLock.IsProcess);
            }

            // Enum.TryParse is case-sensitive by default and also accepts a numeric string. A
            // value like "2" is taken as the enum value 2 even if no member has that number.
            if (Enum.TryParse<OperatePlaneFlags>(elementDoorLock.GetAttribute("ZReferenceFace"), out var facePara))
            {
                paramDoorLock.ZReferenceFace = facePara;
            }

            DoorLockShapeType shapeTypePara;
            // The enum type is inferred from the out variable; a failed parse leaves the
            // constructor's LockShapeType in place.
            if (Enum.TryParse(elementDoorLock.GetAttribute("LockShapeType"), out shapeTypePara))
            {
                paramDoorLock.LockShapeType = shapeTypePara;
            }

            // These dimensions are required. ParseSavedDouble throws on a missing (empty)
            // attribute, and reads a comma or a period as the decimal separator, so a file saved
            // under either kind of culture reads back the same.
            paramDoorLock.DistanceOutXDown = ParseSavedDouble(elementDoorLock.GetAttribute("DistanceOutXDown"));
            // InsideDepth, InsideDownDistance and InsideLength are unguarded too, so the element
            // must carry them. The Ext lengths and radii further down are optional and keep their
            // defaults when absent.
            paramDoorLock.InsideDepth = ParseSavedDouble(elementDoorLock.GetAttribute("InsideDepth"));
            paramDoorLock.InsideDownDistance = ParseSavedDouble(elementDoorLock.GetAttribute("InsideDownDistance"));
            paramDoorLock.InsideLength = ParseSavedDouble(elementDoorLock.GetAttribute("InsideLength"));

            // Each optional value is read only when its attribute exists; otherwise the
            // CDoorLockParam constructor's value stays.
            if (elementDoorLock.HasAttribute("InsideLengthExt"))
            {
                paramDoorLock.InsideLengthExt = ParseSavedDouble(elementDoorLock.GetAttribute("InsideLengthExt"));
            }
            if (elementDoorLock.HasAttribute("LabelHoleShapeType"))
            {
                // int.Parse throws FormatException on text that is not an integer, such as "1.0",
                // so a present attribute must hold a whole number.
                paramDoorLock.LabelHoleShapeType = int.Parse(elementDoorLock.GetAttribute("LabelHoleShapeType"));
            }

            if (elementDoorLock.HasAttribute("ForwardOrBackwardMilling"))
            {
                paramDoorLock.ForwardOrBackwardMilling = int.Parse(elementDoorLock.GetAttribute("ForwardOrBackwardMilling"));
            }
            // InsideWidth, OutDepth, OutDownDistanceZ, OutLength and OutWidth are required, like
            // the dimensions above.
            paramDoorLock.InsideWidth = ParseSavedDouble(elementDoorLock.GetAttribute("InsideWidth"));
            paramDoorLock.OutDepth = ParseSavedDouble(elementDoorLock.GetAttribute("OutDepth"));
            paramDoorLock.OutDownDistanceZ = ParseSavedDouble(elementDoorLock.GetAttribute("OutDownDistanceZ"));
            paramDoorLock.OutLength = ParseSavedDouble(elementDoorLock.GetAttribute("OutLength"));
            if (elementDoorLock.HasAttribute("OutLengthExt"))
            {
                paramDoorLock.OutLengthExt = ParseSavedDouble(elementDoorLock.GetAttribute("OutLengthExt"));
            }

            paramDoorLock.OutWidth = ParseSavedDouble(elementDoorLock.GetAttribute("OutWidth"));

            if (elementDoorLock.HasAttribute("OutRadius"))
            {
                paramDoorLock.OutRadius = ParseSavedDouble(elementDoorLock.GetAttribute("OutRadius"));
            }
            if (elementDoorLock.HasAttribute("InsideRadius"))
            {
                paramDoorLock.InsideRadius = ParseSavedDouble(elementDoorLock.GetAttribute("InsideRadius"));
            }


            if (elementDoorLock.HasAttribute("InnerToOutDistance"))
            {
                paramDoorLock.InnerToOutDistance = ParseSavedDouble(elementDoorLock.GetAttribute("InnerToOutDistance"));
            }
            // bool.Parse accepts only "True" or "False" (case and surrounding white space ignored)
            // and throws FormatException otherwise. This differs from the lenient TryParse used
            // for IsProcess.
            if (elementDoorLock.HasAttribute("IsNotSymmetry"))
            {
                paramDoorLock.IsNotSymmetry = bool.Parse(elementDoorLock.GetAttribute("IsNotSymmetry"));
            }
            if (elementDoorLock.HasAttribute("IsInMiddleZ"))
            {
                paramDoorLock.IsInMiddleZ = bool.Parse(elementDoorLock.GetAttribute("IsInMiddleZ"));
            }
            if (elementDoorLock.HasAttribute("InnerFirst"))
            {
                paramDoorLock.InnerFirst = int.Parse(elementDoorLock.GetAttribute("InnerFirst"));
            }

            // When needMachineId is false, none of the three machine ids is read even if present,
            // so they keep their defaults. The same flag gates the per-hole machine ids and
            // LabelHoleMachineId below.
            if (needMachineId)
            {
                if (elementDoorLock.HasAttribute("MachineId"))
                {
                    paramDoorLock.MachineId = elementDoorLock.GetAttribute("MachineId");
                }
                if (elementDoorLock.HasAttribute("InsideMachineId"))
                {
                    paramDoorLock.InsideMachineId = elementDoorLock.GetAttribute("InsideMachineId");
                }
                if (elementDoorLock.HasAttribute("OutMachineId"))
                {
                    paramDoorLock.OutMachineId = elementDoorLock.GetAttribute("OutMachineId");
                }
            }

            // GetAttribute returns an empty string for a missing attribute, so these tool numbers
            // are never null after this point but may be empty.
            paramDoorLock.ToolNo = elementDoorLock.GetAttribute("ToolNo");
            paramDoorLock.ToolHole = elementDoorLock.GetAttribute("ToolHole");
            paramDoorLock.ToolNoClearEdge = elementDoorLock.GetAttribute("ToolNoClearEdge");


            if (elementDoorLock.HasAttribute("IsClearAnglePrior"))
            {
                paramDoorLock.IsClearAnglePrior = bool.Parse(elementDoorLock.GetAttribute("IsClearAnglePrior"));
            }

            // Each child is cast to XmlElement and dispatched on its name. The four branches
            // append to Holes, KeyHoles, CircleSlots and RectInnerSlots in document order, and
            // children with any other name are passed over.
            foreach (XmlElement node in elementDoorLock.ChildNodes)
            {
                if (node.Name == "DoorLockHoleParam")
                {
                    CDoorLockHoleParam tempHole = new CDoorLockHoleParam();
                    // DistanceD1, DistanceD2 and Diameter are required on every plain hole
                    // element.
                    tempHole.DistanceD1 = ParseSavedDouble(node.GetAttribute("DistanceD1"));
                    tempHole.DistanceD2 = ParseSavedDouble(node.GetAttribute("DistanceD2"));
                    tempHole.Diameter = ParseSavedDouble(node.GetAttribute("Diameter"));
                    tempHole.ToolNo = node.GetAttribute("ToolNo");
                    // A present CurFace attribute is parsed on its own. If it fails to parse, face
                    // is the enum's default and the hole does not fall back to the lock's curFace;
                    // only a missing attribute inherits curFace.
                    if (node.HasAttribute("CurFace"))
                    {
                        Enum.TryParse<OperatePlaneFlags>(node.GetAttribute("CurFace"), out var face);
                        tempHole.CurFace = face;
                    }
                    else
                    {
                        tempHole.CurFace = curFace;
                    }

                    if (node.HasAttribute("SettingGuIdCode"))
                    {
                        tempHole.SettingGuIdCode = node.GetAttribute("SettingGuIdCode");
                    }
                    // Depth is optional per hole. Without it, the hole keeps the
                    // CDoorLockHoleParam default rather than any value from the lock element.
                    if (node.HasAttribute("Depth"))
                    {
                        tempHole.Depth = ParseSavedDouble(node.GetAttribute("Depth"));
                    }

                    if (node.HasAttribute("UnProcessed"))
                    {
                        tempHole.UnProcessed = bool.Parse(node.GetAttribute("UnProcessed"));
                    }

                    // Plain holes carry a second id, MachineIdDown, in addition to MachineId. The
                    // key-hole and circle-slot branches read only MachineId.
                    if (needMachineId)
                    {
                        if (node.HasAttribute("MachineId"))
                        {
                            tempHole.MachineId = node.GetAttribute("MachineId");
                        }

                        if (node.HasAttribute("MachineIdDown"))
                        {
                            tempHole.MachineIdDown = node.GetAttribute("MachineIdDown");
                        }

                    }

                    paramDoorLock.Holes.Add(tempHole);
                }
                else if (node.Name == "DoorLockKeyHoleParam")
                {
                    // A key hole has two diameters, a centre spacing and an integer
                    // PlacementDirection, all required. A missing PlacementDirection reaches
                    // int.Parse as an empty string and throws.
                    CDoorLockKeyHoleParam tempHole = new CDoorLockKeyHoleParam();
                    tempHole.DistanceD1 = ParseSavedDouble(node.GetAttribute("DistanceD1"));
                    tempHole.DistanceD2 = ParseSavedDouble(node.GetAttribute("DistanceD2"));
                    tempHole.DiameterBig = ParseSavedDouble(node.GetAttribute("DiameterBig"));
                    tempHole.DiameterSmall = ParseSavedDouble(node.GetAttribute("DiameterSmall"));
                    tempHole.LengthBetweenCenter = ParseSavedDouble(node.GetAttribute("LengthBetweenCenter"));
                    tempHole.PlacementDirection = int.Parse(node.GetAttribute("PlacementDirection"));
                    tempHole.ToolNo = node.GetAttribute("ToolNo");
                    if (node.HasAttribute("CurFace"))
                    {
                        Enum.TryParse<OperatePlaneFlags>(node.GetAttribute("CurFace"), out var face);
                        tempHole.CurFace = face;
                    }
                    else
                    {
                        tempHole.CurFace = curFace;
                    }

                    if (node.HasAttribute("SettingGuIdCode"))
                    {
                        tempHole.SettingGuIdCode = node.GetAttribute("SettingGuIdCode");
                    }
                    if (node.HasAttribute("Depth"))
                    {
                        tempHole.Depth = ParseSavedDouble(node.GetAttribute("Depth"));
                    }

                    if (node.HasAttribute("UnProcessed"))
                    {
                        tempHole.UnProcessed = bool.Parse(node.GetAttribute("UnProcessed"));
                    }

                    if (needMachineId)
                    {
                        if (node.HasAttribute("MachineId"))
                        {
                            tempHole.MachineId = node.GetAttribute("MachineId");
                        }
                    }

                    paramDoorLock.KeyHoles.Add(tempHole);
                }
                else if (node.Name == "DoorLockCircleSlotParam")
                {
                    // A circle slot uses a single Diameter plus LengthBetweenCenter and
                    // PlacementDirection, all required.
                    CDoorLockCircleSlotParam tempHole = new CDoorLockCircleSlotParam();
                    tempHole.DistanceD1 = ParseSavedDouble(node.GetAttribute("DistanceD1"));
                    tempHole.DistanceD2 = ParseSavedDouble(node.GetAttribute("DistanceD2"));
                    tempHole.Diameter = ParseSavedDouble(node.GetAttribute("Diameter"));
                    tempHole.LengthBetweenCenter = ParseSavedDouble(node.GetAttribute("LengthBetweenCenter"));
                    tempHole.PlacementDirection = int.Parse(node.GetAttribute("PlacementDirection"));
                    tempHole.ToolNo = node.GetAttribute("ToolNo");
                    if (node.HasAttribute("CurFace"))
                    {
                        Enum.TryParse<OperatePlaneFlags>(node.GetAttribute("CurFace"), out var face);
                        tempHole.CurFace = face;
                    }
                    else
                    {
                        tempHole.CurFace = curFace;
                    }

                    if (node.HasAttribute("SettingGuIdCode"))
                    {
                        tempHole.SettingGuIdCode = node.GetAttribute("SettingGuIdCode");
                    }
                    if (node.HasAttribute("Depth"))
                    {
                        tempHole.Depth = ParseSavedDouble(node.GetAttribute("Depth"));
                    }

                    if (node.HasAttribute("UnProcessed"))
                    {
                        tempHole.UnProcessed = bool.Parse(node.GetAttribute("UnProcessed"));
                    }
                    if (needMachineId)
                    {
                        if (node.HasAttribute("MachineId"))
                        {
                            tempHole.MachineId = node.GetAttribute("MachineId");
                        }
                    }

                    paramDoorLock.CircleSlots.Add(tempHole);
                }
                else if (node.Name == "RectInnerSlotsParam")
                {
                    // RectInnerSlotsParam children reuse CDoorLockCircleSlotParam and go to
                    // RectInnerSlots. They share the circle-slot attributes and add the rectangle
                    // attributes read at the end of this branch.
                    CDoorLockCircleSlotParam tempHole = new CDoorLockCircleSlotParam();
                    tempHole.DistanceD1 = ParseSavedDouble(node.GetAttribute("DistanceD1"));
                    tempHole.DistanceD2 = ParseSavedDouble(node.GetAttribute("DistanceD2"));
                    tempHole.Diameter = ParseSavedDouble(node.GetAttribute("Diameter"));
                    tempHole.LengthBetweenCenter = ParseSavedDouble(node.GetAttribute("LengthBetweenCenter"));
                    tempHole.PlacementDirection = int.Parse(node.GetAttribute("PlacementDirection"));
                    tempHole.ToolNo = node.GetAttribute("ToolNo");
                    if (node.HasAttribute("CurFace"))
                    {
                        Enum.TryParse<OperatePlaneFlags>(node.GetAttribute("CurFace"), out var face);
                        tempHole.CurFace = face;
                    }
                    else
                    {
                        tempHole.CurFace = curFace;
                    }

                    if (node.HasAttribute("SettingGuIdCode"))
                    {
                        tempHole.SettingGuIdCode = node.GetAttribute("SettingGuIdCode");
                    }
                    if (node.HasAttribute("Depth"))
                    {
                        tempHole.Depth = ParseSavedDouble(node.GetAttribute("Depth"));
                    }
                    if (needMachineId)
                    {
                        // Both ids write the same MachineId field, and InnerSlotMachineId is read
                        // second, so it wins when both attributes exist. For example,
                        // MachineId="A" with InnerSlotMachineId="B" leaves "B".
                        if (node.HasAttribute("MachineId"))
                        {
                            tempHole.MachineId = node.GetAttribute("MachineId");
                        }
                        if (node.HasAttribute("InnerSlotMachineId"))
                        {
                            tempHole.MachineId = node.GetAttribute("InnerSlotMachineId");
                        }
                    }
                    if (node.HasAttribute("UnProcessed"))
                    {
                        tempHole.UnProcessed = bool.Parse(node.GetAttribute("UnProcessed"));
                    }

                    // These rectangle attributes are required. A missing one gives an empty
                    // string, and ParseSavedDouble throws FormatException.
                    tempHole.Length = ParseSavedDouble(node.GetAttribute("Length"));
                    tempHole.Width = ParseSavedDouble(node.GetAttribute("Width"));
                    tempHole.Radius = ParseSavedDouble(node.GetAttribute("Radius"));
                    tempHole.InnerSlotH1 = ParseSavedDouble(node.GetAttribute("InnerSlotH1"));
                    tempHole.InnerSlotH2 = ParseSavedDouble(node.GetAttribute("InnerSlotH2"));
                    tempHole.InnerSlotS1 = ParseSavedDouble(node.GetAttribute("InnerSlotS1"));
                    tempHole.InnerSlotS2 = ParseSavedDouble(node.GetAttribute("InnerSlotS2"));
                    // InnerSlotToolsNo is kept as a string and, like ToolNo, becomes empty when
                    // absent.
                    tempHole.InnerSlotToolsNo = node.GetAttribute("InnerSlotToolsNo");

                    paramDoorLock.RectInnerSlots.Add(tempHole);
                }
            }

            // The whole label-hole group is read only when LabelHoleEnable exists; otherwise every
            // label-hole field stays at its default. Inside the group, all reads are lenient, and
            // a bad or missing boolean, including IsLabelHoleMiddle, becomes false.
            if (elementDoorLock.HasAttribute("LabelHoleEnable"))
            {
                bool.TryParse(elementDoorLock.GetAttribute("LabelHoleEnable"), out var enable);
                paramDoorLock.LabelHoleEnable = enable;
                bool.TryParse(elementDoorLock.GetAttribute("IsLabelHoleMiddle"), out enable);
                paramDoorLock.IsLabelHoleMiddle = enable;
                paramDoorLock.LabelHoleToolNumber = elementDoorLock.GetAttribute("LabelHoleToolNumber");
                // TryParseSavedDouble's return value is ignored, so each label-hole size takes
                // whatever the out value holds after the call, even when parsing failed. para is
                // reused for each field in turn.
                TryParseSavedDouble(elementDoorLock.GetAttribute("LabelHoleLength"), out var para);
                paramDoorLock.LabelHoleLength = para;
                TryParseSavedDouble(elementDoorLock.GetAttribute("LabelHoleWidth"), out para);
                paramDoorLock.LabelHoleWidth = para;
                TryParseSavedDouble(elementDoorLock.GetAttribute("LabelHoleDepth"), out para);
                paramDoorLock.LabelHoleDepth = para;
                TryParseSavedDouble(elementDoorLock.GetAttribute("LabelHoleRadius"), out para);
                paramDoorLock.LabelHoleRadius = para;
                TryParseSavedDouble(elementDoorLock.GetAttribute("LabelHoleDistanceXDown"), out para);
                paramDoorLock.LabelHoleDistanceXDown = para;
                TryParseSavedDouble(elementDoorLock.GetAttribute("LabelHoleOutDownDistanceZ"), out para);
                paramDoorLock.LabelHoleOutDownDistanceZ = para;
                // The label-hole machine id is read only when needMachineId is true and the
                // attribute is present.
                if (needMachineId && elementDoorLock.HasAttribute("LabelHoleMachineId"))
                {
                    paramDoorLock.LabelHoleMachineId = elementDoorLock.GetAttribute("LabelHoleMachineId");
                }
            }

            // This value is read regardless of needMachineId, like the per-hole SettingGuIdCode
            // values.
            if (elementDoorLock.HasAttribute("SettingGuIdCode"))
            {
                paramDoorLock.SettingGuIdCode = elementDoorLock.GetAttribute("SettingGuIdCode");
            }

            // doorlockAdvance is false when AdvanceSettingEnable is missing or unparsable, because
            // bool.TryParse sets its out value to false on failure. AdvanceSettingEnable itself
            // changes only on success.
            if (bool.TryParse(elementDoorLock.GetAttribute("AdvanceSettingEnable"), out var doorlockAdvance))
            {
                paramDoorLock.AdvanceSettingEnable = doorlockAdvance;
            }

            // Advance settings are read only when the flag parsed as true. SelectSingleNode with a
            // bare name looks only among direct children and returns null when there is no
            // AdvanceSettings child. That null is passed on to GetAdvanceSettingFromXml unchanged.
            if (doorlockAdvance)
            {
                var doorlockAdvanceSettingElement = (XmlElement)elementDoorLock.SelectSingleNode("AdvanceSettings");
                paramDoorLock.AdvanceSettings = GetAdvanceSettingFromXml(doorlockAdvanceSettingElement);
            }

            return paramDoorLock;
        }


        #region 地弹簧
        /// <summary>
        /// Builds a DoorCloserParam element on xmlDoc without appending it, so the caller must
        /// attach the returned element. Every value is written with ToString() under the current
        /// culture: enums as member names, booleans as "True" or "False", and doubles with the
        /// culture's decimal separator.
        /// </summary>
        public static XmlElement GetDoorCloserParamXmlElementFromParam(XmlDocument xmlDoc, CDoorCloserParam doorCloserParam)
        {
            XmlElement paramCloser = xmlDoc.CreateElement("DoorCloserParam");

            paramCloser.SetAttribute("CurFace", doorCloserParam.CurFace.ToString());
            paramCloser.SetAttribute("ArrowFace", doorCloserParam.ArrowFace.ToString());
            paramCloser.SetAttribute("Direction", doorCloserParam.Direction.ToString());
            // The face is written under the name ZDirDatumFace. The reader also accepts a
            // ZReferenceFace attribute and prefers it when present.
            paramCloser.SetAttribute("ZDirDatumFace", doorCloserParam.ZDirDatumFace.ToString());
            paramCloser.SetAttribute("IsProcess", doorCloserParam.IsProcess.ToString());
            paramCloser.SetAttribute("CloserType", doorCloserParam.CloserType.ToString());
            paramCloser.SetAttribute("IsInMiddleZ", doorCloserParam.IsInMiddleZ.ToString());
            // The reader parses these doubles with double.Parse in the current culture, so it must
            // run under a culture with the same decimal separator. For example, 12.5 saved under a
            // comma culture becomes "12,5", and double.Parse in a period culture, which allows
            // thousands separators, reads it as 125.
            paramCloser.SetAttribute("Depth", doorCloserParam.Depth.ToString());
            paramCloser.SetAttribute("DepthInner", doorCloserParam.DepthInner.ToString());
            paramCloser.SetAttribute("DistanceXUp", doorCloserParam.DistanceXUp.ToString());
            paramCloser.SetAttribute("Length", doorCloserParam.Length.ToString());
            paramCloser.SetAttribute("LengthInner", doorCloserParam.LengthInner.ToString());
            paramCloser.SetAttribute("SideToDownPanel", doorCloserParam.SideToDownPanel.ToString());
            paramCloser.SetAttribute("Width", doorCloserParam.Width.ToString());
            paramCloser.SetAttribute("WidthInner", doorCloserParam.WidthInner.ToString());
            paramCloser.SetAttribute("MachineId", doorCloserParam.MachineId);
            paramCloser.SetAttribute("OutMachineId", doorCloserParam.OutMachineId);
            paramCloser.SetAttribute("InnerMachineId", doorCloserParam.InnerMachineId);
            paramCloser.SetAttribute("InnerToOutDistance", doorCloserParam.InnerToOutDistance.ToString());
            paramCloser.SetAttribute("IsClearAnglePrior", doorCloserParam.IsClearAnglePrior.ToString());
            paramCloser.SetAttribute("IsNotSymmetry", doorCloserParam.IsNotSymmetry.ToString());

            // The ext-slot attributes are always written, but the reader reads each one only if
            // present, so elements without them still load with defaults.
            paramCloser.SetAttribute("HasExtSlot", doorCloserParam.HasExtSlot.ToString());
            paramCloser.SetAttribute("ExtSlotBiasLong", doorCloserParam.ExtSlotBiasLong.ToString());
            paramCloser.SetAttribute("ExtSlotBiasWidth", doorCloserParam.ExtSlotBiasWidth.ToString());
            paramCloser.SetAttribute("ExtSlotDepth", doorCloserParam.ExtSlotDepth.ToString());
            paramCloser.SetAttribute("ExtSlotLength", doorCloserParam.ExtSlotLength.ToString());
            paramCloser.SetAttribute("ExtSlotWidth", doorCloserParam.ExtSlotWidth.ToString());

            paramCloser.SetAttribute("ToolNoClearEdge", doorCloserParam.ToolNoClearEdge.ToString());
            paramCloser.SetAttribute("ToolNoInner", doorCloserParam.ToolNoInner.ToString());
            paramCloser.SetAttribute("ToolNo", doorCloserParam.ToolNo.ToString());
            paramCloser.SetAttribute("ExtSlotToolNo", doorCloserParam.ExtSlotToolNo.ToString());
            paramCloser.SetAttribute("ExtSlotToolNoClearEdge", doorCloserParam.ExtSlotToolNoClearEdge.ToString());

            // The reader parses ForwardOrBackwardMilling and CleanEdgeDirection with int.Parse, so
            // their written text must be a plain whole number.
            paramCloser.SetAttribute("ForwardOrBackwardMilling", doorCloserParam.ForwardOrBackwardMilling.ToString());

            paramCloser.SetAttribute("CleanEdgeDirection", doorCloserParam.CleanEdgeDirection.ToString());

            // The reader reads back these clear-edge and broken-skin speed and thickness values as
            // doubles, each only when present.
            paramCloser.SetAttribute("ClearEdgeSpeed", doorCloserParam.ClearEdgeSpeed.ToString());
            paramCloser.SetAttribute("ClearEdgeThickness", doorCloserParam.ClearEdgeThickness.ToString());
            paramCloser.SetAttribute("BrokenSkinSpeed", doorCloserParam.BrokenSkinSpeed.ToString());
            paramCloser.SetAttribute("BrokenSkinThickness", doorCloserParam.BrokenSkinThickness.ToString());

            // MachineIdList is written only for a non-null, non-empty dictionary, with one
            // MachineId child per entry holding the style name and the id. The reader always
            // starts from a new empty dictionary, so null and empty both read back as empty.
            if (doorCloserParam.MachineIdDic != null && doorCloserParam.MachineIdDic.Count > 0)
            {
                XmlElement machineList = xmlDoc.CreateElement("MachineIdList");
                foreach (var kv in doorCloserParam.MachineIdDic)
                {
                    XmlElement machineNode = xmlDoc.CreateElement("MachineId");
                    machineNode.SetAttribute("MachineStyle", kv.Key.ToString());
                    machineNode.SetAttribute("Id", kv.Value.ToString());
                    machineList.AppendChild(machineNode);
                }
                paramCloser.AppendChild(machineList);
            }


            return paramCloser;
        }

        public static CDoorCloserParam GetDoorCloserParamFromXmlElement(XmlNode nodeDoorLock, bool needMachineId)
        {
            XmlElement elementDoorCloser = (XmlElement)nodeDoorLock;
            CDoorCloserParam paramDoorCloser = new CDoorCloserParam();

            // Direction, ArrowFace and CurFace go through the same steps as in the door-lock
            // reader, including replacing ArrowFace with CheckArrowFace's result.
            OperatePlaneFlags direction;
            if (Enum.TryParse<OperatePlaneFlags>(elementDoorCloser.GetAttribute("Direction"), out direction))
            {
                paramDoorCloser.Direction = direction;
            }
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(elementDoorCloser.GetAttribute("ArrowFace"), out arrowFace))
            {
                paramDoorCloser.ArrowFace = arrowFace;
            }
            paramDoorCloser.ArrowFace = CheckArrowFace(direction, arrowFace);
            OperatePlaneFlags curFace;
            if (Enum.TryParse<OperatePlaneFlags>(elementDoorCloser.GetAttribute("CurFace"), out curFace))
            {
                paramDoorCloser.CurFace = curFace;
            }

            if (elementDoorCloser.HasAttribute("IsProcess"))
            {
                bool.TryParse(elementDoorCloser.GetAttribute("IsProcess"), out paramDoorCloser.IsProcess);
            }

            #region
            //处理旧项目ZReferenceFace记录方式
            OperatePlaneFlags facePara;
            // If ZReferenceFace exists, it decides alone: an unparsable value leaves ZDirDatumFace
            // unchanged, and the ZDirDatumFace attribute is not consulted. ZDirDatumFace is read
            // only when ZReferenceFace is absent.
            if (elementDoorCloser.HasAttribute("ZReferenceFace"))
            {
                if (Enum.TryParse<OperatePlaneFlags>(elementDoorCloser.GetAttribute("ZReferenceFace"), out facePara))
                {
                    paramDoorCloser.ZDirDatumFace = facePara;
                }
            }
            else if (Enum.TryParse<OperatePlaneFlags>(elementDoorCloser.GetAttribute("ZDirDatumFace"), out facePara))
            {
                paramDoorCloser.ZDirDatumFace = facePara;
            }
            #endregion

            CloserTypeEnum tmpCloserType;
            // A failed parse of CloserType leaves the constructor's value in place.
            if (Enum.TryParse(elementDoorCloser.GetAttribute("CloserType"), out tmpCloserType))
            {
                paramDoorCloser.CloserType = tmpCloserType;
            }           
            // These eight dimensions are required and use double.Parse in the current culture, not
            // ParseSavedDouble as in the door-lock reader. A missing attribute yields an empty
            // string, which throws FormatException.
            paramDoorCloser.DistanceXUp = double.Parse(elementDoorCloser.GetAttribute("DistanceXUp"));
            paramDoorCloser.Length = double.Parse(elementDoorCloser.GetAttribute("Length"));
            paramDoorCloser.LengthInner = double.Parse(elementDoorCloser.GetAttribute("LengthInner"));
            paramDoorCloser.SideToDownPanel = double.Parse(elementDoorCloser.GetAttribute("SideToDownPanel"));
            paramDoorCloser.Width = double.Parse(elementDoorCloser.GetAttribute("Width"));
            paramDoorCloser.WidthInner = double.Parse(elementDoorCloser.GetAttribute("WidthInner"));
            paramDoorCloser.Depth = double.Parse(elementDoorCloser.GetAttribute("Depth"));
            paramDoorCloser.DepthInner = double.Parse(elementDoorCloser.GetAttribute("DepthInner"));
            // The remaining flags and sizes are optional. The boolean ones use bool.Parse and
            // throw on any text other than "True" or "False".
            if (elementDoorCloser.HasAttribute("IsClearAnglePrior"))
            {
                paramDoorCloser.IsClearAnglePrior = bool.Parse(elementDoorCloser.GetAttribute("IsClearAnglePrior"));
            }

            if (elementDoorCloser.HasAttribute("InnerToOutDistance"))
            {
                paramDoorCloser.InnerToOutDistance = double.Parse(elementDoorCloser.GetAttribute("InnerToOutDistance"));
            }
            if (elementDoorCloser.HasAttribute("IsNotSymmetry"))
            {
                paramDoorCloser.IsNotSymmetry = bool.Parse(elementDoorCloser.GetAttribute("IsNotSymmetry"));
            }

            if (elementDoorCloser.HasAttribute("CleanEdgeDirection"))
            {
                paramDoorCloser.CleanEdgeDirection = int.Parse(elementDoorCloser.GetAttribute("CleanEdgeDirection"));
            }

            if (elementDoorCloser.HasAttribute("ClearEdgeThickness"))
            {
                paramDoorCloser.ClearEdgeThickness = double.Parse(elementDoorCloser.GetAttribute("ClearEdgeThickness"));
            }

            if (elementDoorCloser.HasAttribute("ClearEdgeSpeed"))
            {
                paramDoorCloser.ClearEdgeSpeed = double.Parse(elementDoorCloser.GetAttribute("ClearEdgeSpeed"));
            }

            if (elementDoorCloser.HasAttribute("BrokenSkinThickness"))
            {
                paramDoorCloser.BrokenSkinThickness = double.Parse(elementDoorCloser.GetAttribute("BrokenSkinThickness"));
            }

            if (elementDoorCloser.HasAttribute("BrokenSkinSpeed"))
            {
                paramDoorCloser.BrokenSkinSpeed = double.Parse(elementDoorCloser.GetAttribute("BrokenSkinSpeed"));
            }

            

            // Only these three id attributes depend on needMachineId. The MachineIdList read
            // further down is copied whatever the flag is.
            if (needMachineId)
            {
                if (elementDoorCloser.HasAttribute("MachineId"))
                {
                    paramDoorCloser.MachineId = elementDoorCloser.GetAttribute("MachineId");
                }
                if (elementDoorCloser.HasAttribute("OutMachineId"))
                {
                    paramDoorCloser.OutMachineId = elementDoorCloser.GetAttribute("OutMachineId");
                }
                if (elementDoorCloser.HasAttribute("InnerMachineId"))
                {
                    paramDoorCloser.InnerMachineId = elementDoorCloser.GetAttribute("InnerMachineId");
                }

            }


            if (elementDoorCloser.HasAttribute("IsInMiddleZ"))
            {
                paramDoorCloser.IsInMiddleZ = bool.Parse(elementDoorCloser.GetAttribute("IsInMiddleZ"));
            }

            // These tool numbers are read unguarded and become empty strings when absent. The
            // ext-slot tool numbers below are guarded and keep their defaults instead.
            paramDoorCloser.ToolNo = elementDoorCloser.GetAttribute("ToolNo");
            paramDoorCloser.ToolNoInner = elementDoorCloser.GetAttribute("ToolNoInner");
            paramDoorCloser.ToolNoClearEdge = elementDoorCloser.GetAttribute("ToolNoClearEdge");
            // The dictionary is replaced with a new empty one before MachineIdList is read, so the
            // result holds only what the XML lists.
            paramDoorCloser.MachineIdDic = new Dictionary<MachineStyleEnum, string>();

            if (elementDoorCloser.HasAttribute("HasExtSlot"))
            {
                paramDoorCloser.HasExtSlot = bool.Parse(elementDoorCloser.GetAttribute("HasExtSlot"));
            }
            if (elementDoorCloser.HasAttribute("ExtSlotBiasLong"))
            {
                paramDoorCloser.ExtSlotBiasLong = double.Parse(elementDoorCloser.GetAttribute("ExtSlotBiasLong"));
            }
            if (elementDoorCloser.HasAttribute("ExtSlotBiasWidth"))
            {
                paramDoorCloser.ExtSlotBiasWidth = double.Parse(elementDoorCloser.GetAttribute("ExtSlotBiasWidth"));
            }
            if (elementDoorCloser.HasAttribute("ExtSlotDepth"))
            {
                paramDoorCloser.ExtSlotDepth = double.Parse(elementDoorCloser.GetAttribute("ExtSlotDepth"));
            }
            if (elementDoorCloser.HasAttribute("ExtSlotLength"))
            {
                paramDoorCloser.ExtSlotLength = double.Parse(elementDoorCloser.GetAttribute("ExtSlotLength"));
            }
            if (elementDoorCloser.HasAttribute("ExtSlotWidth"))
            {
                paramDoorCloser.ExtSlotWidth = double.Parse(elementDoorCloser.GetAttribute("ExtSlotWidth"));
            }
            if (elementDoorCloser.HasAttribute("ExtSlotToolNo"))
            {
                paramDoorCloser.ExtSlotToolNo = elementDoorCloser.GetAttribute("ExtSlotToolNo");
            }
            if (elementDoorCloser.HasAttribute("ExtSlotToolNoClearEdge"))
            {
                paramDoorCloser.ExtSlotToolNoClearEdge = elementDoorCloser.GetAttribute("ExtSlotToolNoClearEdge");
            }

            if (elementDoorCloser.HasAttribute("ForwardOrBackwardMilling"))
            {
                paramDoorCloser.ForwardOrBackwardMilling = int.Parse(elementDoorCloser.GetAttribute("ForwardOrBackwardMilling"));
            }

            //设备过滤
            var machineList = (XmlElement)elementDoorCloser.SelectSingleNode("MachineIdList");
            // Without a MachineIdList child, the dictionary stays empty.
            if (machineList != null)
            {
                var nodelist = machineList.SelectNodes("MachineId");

                foreach (XmlElement machineNode in nodelist)
                {
                    // Enum.Parse throws ArgumentException for a style name that is not an enum
                    // member. Dictionary.Add throws ArgumentException when the same style appears
                    // twice, so a list with a duplicate style fails to load instead of keeping one
                    // entry.
                    MachineStyleEnum tempMachineStyle = (MachineStyleEnum)Enum.Parse(typeof(MachineStyleEnum), machineNode.GetAttribute("MachineStyle"));
                    string id = machineNode.GetAttribute("Id");

                    paramDoorCloser.MachineIdDic.Add(tempMachineStyle, id);
                }
            }

            return paramDoorCloser;
        }
        #endregion

        #region 天地铰链.




        /// <summary>
        /// 获取天地铰链参数
        /// </summary>
        public static XmlElement GetHeavenEarthSideParamXmlElementFromParam(XmlDocument xmlDoc, CHeavenEarthSideParam objParam)
        {
            // Builds a HeavenEarthSideParam element on xmlDoc for the caller to attach. Like the
            // door-closer writer, it formats doubles in the current culture, and the reader parses
            // them the same way.
            XmlElement paramItemNode = xmlDoc.CreateElement("HeavenEarthSideParam");

            paramItemNode.SetAttribute("Direction", objParam.Direction.ToString());
            paramItemNode.SetAttribute("CurFace", objParam.Direction.ToString());
            paramItemNode.SetAttribute("ArrowFace", objParam.ArrowFace.ToString());
            paramItemNode.SetAttribute("ZMidFace", objParam.ZMidFace.ToString());

            paramItemNode.SetAttribute("IsProcess", objParam.IsProcess.ToString());

            paramItemNode.SetAttribute("CenterZCoor", objParam.CenterZCoor.ToString());
            paramItemNode.SetAttribute("DeepDepth", objParam.DeepDepth.ToString());
            paramItemNode.SetAttribute("DeepLength", objParam.DeepLength.ToString());
            paramItemNode.SetAttribute("Radius", objParam.Radius.ToString());
            paramItemNode.SetAttribute("ShallowDepth", objParam.ShallowDepth.ToString());
            paramItemNode.SetAttribute("ShallowLength", objParam.ShallowLength.ToString());
            paramItemNode.SetAttribute("SideDistance", objParam.SideDistance.ToString());
            paramItemNode.SetAttribute("Width", objParam.Width.ToString());

            // Machine ids are always written; whether they are read back depends on the reader's
            // needMachineId.
            paramItemNode.SetAttribute("MachineId", objParam.MachineId);
            paramItemNode.SetAttribute("ShallowMachineId", objParam.ShallowMachineId);
            paramItemNode.SetAttribute("DeepMachineId", objParam.DeepMachineId);
            // The tool number is stored under the attribute name ToolNo although the property is
            // ToolNum. The reader maps ToolNo back to ToolNum, so the two names must change
            // together.
            paramItemNode.SetAttribute("ToolNo", objParam.ToolNum.ToString());
            paramItemNode.SetAttribute("ToolNumClearEdge", objParam.ToolNumClearEdge.ToString());

            return paramItemNode;
        }


        /// <summary>
        /// 从天地铰链Xml中读出其参数.
        /// </summary>
        public static CHeavenEarthSideParam GetHeavenEarthSideParamFromXmlElement(XmlNode nodeObj, bool needMachineId)
        {
            // The reader mirrors the writer's attribute names: the faces, eight required doubles,
            // the tool numbers and the machine ids.
            XmlElement elementHeavenEarthSide = (XmlElement)nodeObj;
            CHeavenEarthSideParam paramItem = new CHeavenEarthSideParam();

            OperatePlaneFlags direction;
            if (Enum.TryParse<OperatePlaneFlags>(elementHeavenEarthSide.GetAttribute("Direction"), out direction))
            {
                paramItem.Direction = direction;
            }
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(elementHeavenEarthSide.GetAttribute("ArrowFace"), out arrowFace))
            {
                paramItem.ArrowFace = arrowFace;
            }
            paramItem.ArrowFace = CheckArrowFace(direction, arrowFace);
            OperatePlaneFlags curFace;
            if (Enum.TryParse<OperatePlaneFlags>(elementHeavenEarthSide.GetAttribute("CurFace"), out curFace))
            {
                paramItem.CurFace = curFace;
            }

            if (Enum.TryParse<OperatePlaneFlags>(elementHeavenEarthSide.GetAttribute("ZMidFace"), out var facePara))
            {
                paramItem.ZMidFace = facePara;
            }
            if (elementHeavenEarthSide.HasAttribute("IsProcess"))
            {
                // IsProcess goes through a local first, but the outcome matches the other readers:
                // a present but unparsable value stores false.
                bool.TryParse(elementHeavenEarthSide.GetAttribute("IsProcess"), out var isProcess);
                paramItem.IsProcess = isProcess;

            }


            // All eight dimensions are required. Any missing or non-numeric one makes double.Parse
            // throw FormatException, which ends the read with no object returned.
            paramItem.CenterZCoor = double.Parse(elementHeavenEarthSide.GetAttribute("CenterZCoor"));
            paramItem.DeepDepth = double.Parse(elementHeavenEarthSide.GetAttribute("DeepDepth"));
            paramItem.DeepLength = double.Parse(elementHeavenEarthSide.GetAttribute("DeepLength"));
            paramItem.Radius = double.Parse(elementHeavenEarthSide.GetAttribute("Radius"));
            paramItem.ShallowDepth = double.Parse(elementHeavenEarthSide.GetAttribute("ShallowDepth"));
            paramItem.ShallowLength = double.Parse(elementHeavenEarthSide.GetAttribute("ShallowLength"));
            paramItem.SideDistance = double.Parse(elementHeavenEarthSide.GetAttribute("SideDistance"));
            paramItem.Width = double.Parse(elementHeavenEarthSide.GetAttribute("Width"));

            // A missing ToolNo gives an empty string. ToolNumClearEdge is guarded, so it keeps its
            // default instead.
            paramItem.ToolNum = elementHeavenEarthSide.GetAttribute("ToolNo");

            if (elementHeavenEarthSide.HasAttribute("ToolNumClearEdge"))
            {
                paramItem.ToolNumClearEdge = elementHeavenEarthSide.GetAttribute("ToolNumClearEdge");
            }
            // When needMachineId is false, the shallow and deep machine ids keep their defaults
            // along with MachineId.
            if (needMachineId)
            {
                if (elementHeavenEarthSide.HasAttribute("MachineId"))
                {
                    paramItem.MachineId = elementHeavenEarthSide.GetAttribute("MachineId");
                }
                if (elementHeavenEarthSide.HasAttribute("ShallowMachineId"))
                {
                    paramItem.ShallowMachineId = elementHeavenEarthSide.GetAttribute("ShallowMachineId");
                }
                if (elementHeavenEarthSide.HasAttribute("DeepMachineId"))
                {
                    paramItem.DeepMachineId = elementHeavenEarthSide.GetAttribute("DeepMachineId");
                }
            }

            return paramItem;
        }
        #endregion
    }
}
