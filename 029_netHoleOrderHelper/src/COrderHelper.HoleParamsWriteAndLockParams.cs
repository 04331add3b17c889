/*
 * Serializes the hole, slot, door-hardware and milling parameter groups held in the static
 * CHoleVar into one XML file, and rebuilds lock and slot parameter objects from XML elements.
 * WriteHoleParams builds a WHCAM_XML root, appends one child element per parameter group, and
 * saves the file. Some groups are written inline; the rest come from builder methods,
 * GetLockParamXmlElementFromParam among them. GetLockParamFromXmlElement is the reading side of
 * that lock element. The two slot readers fill a CSlotParam from element attributes and fall back
 * to fixed default faces when an attribute is absent or does not parse.
 */
using netCore;
using netCore.ParamHelper;
using netDxf;
using netModel;
using netModel.Enum;
using netModel.netHole.EnumFlags;
using netModel.ParamProcess;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Xml;
using Obledex.Phoenix.Localization;
using static System.Math;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Reads every group from the static CHoleVar and writes them to fileHoleXMLPath. It
        /// returns true only when the directory creation and the save both complete without an
        /// exception; otherwise it returns false and logs a warning.
        /// </summary>
        public bool WriteHoleParams(string fileHoleXMLPath)
        {
            bool result = false;
            XmlDocument xmlDocument = new XmlDocument();
            // The root collects every group element below. It is attached to the document only at
            // the end, once all children have been appended.
            XmlElement xmlElement = xmlDocument.CreateElement("WHCAM_XML");
            xmlElement.SetAttribute("Version", "1.0");
            // Numbers, booleans and enums are written with their default ToString(). For doubles
            // this uses the current culture's decimal separator, so the file should be parsed back
            // under the same culture, as the Parse and TryParse calls in the readers below do.
            XmlElement xmlElement2 = xmlDocument.CreateElement("SideHoleParam");
            xmlElement2.SetAttribute("ZCoor", CHoleVar.SideHoleParam.ZCoor.ToString());
            xmlElement2.SetAttribute("IsInMiddle", CHoleVar.SideHoleParam.IsInMiddle.ToString());
            xmlElement2.SetAttribute("AnchorFace", CHoleVar.SideHoleParam.AnchorFace.ToString());
            xmlElement2.SetAttribute("AnchorType", CHoleVar.SideHoleParam.AnchorType.ToString());
            xmlElement2.SetAttribute("Diameter", CHoleVar.SideHoleParam.Diameter.ToString());
            xmlElement2.SetAttribute("Depth", CHoleVar.SideHoleParam.Depth.ToString());
            xmlElement2.SetAttribute("Count", CHoleVar.SideHoleParam.Count.ToString());
            xmlElement2.SetAttribute("IntervalSpace", CHoleVar.SideHoleParam.IntervalSpace.ToString());
            xmlElement2.SetAttribute("IsCreateVerticalHole", CHoleVar.SideHoleParam.IsCreateVerticalHole.ToString());
            xmlElement2.SetAttribute("VHoleDiameter", CHoleVar.SideHoleParam.VHoleDiameter.ToString());
            xmlElement2.SetAttribute("VHoleDepth", CHoleVar.SideHoleParam.VHoleDepth.ToString());
            xmlElement2.SetAttribute("IsCreateAdjoinHHole", CHoleVar.SideHoleParam.IsCreateAdjoinHHole.ToString());
            xmlElement2.SetAttribute("AdjoinHHoleIntervalSpace", CHoleVar.SideHoleParam.AdjoinHHoleIntervalSpace.ToString());
            xmlElement2.SetAttribute("IsUpDown", CHoleVar.SideHoleParam.IsUpDown.ToString());
            xmlElement2.SetAttribute("IsLeftRight", CHoleVar.SideHoleParam.IsLeftRight.ToString());
            xmlElement2.SetAttribute("ToolNum", CHoleVar.SideHoleParam.ToolNum.ToString());
            xmlElement2.SetAttribute("IsProcess", CHoleVar.SideHoleParam.IsProcess.ToString());
            xmlElement2.SetAttribute("VerticalToolNum", CHoleVar.SideHoleParam.VerticalToolNum.ToString());
            xmlElement2.SetAttribute("IsImportWoodenPin", CHoleVar.SideHoleParam.IsImportWoodenPin.ToString());
            xmlElement2.SetAttribute("ForwardOrBackwardMilling", CHoleVar.SideHoleParam.ForwardOrBackwardMilling.ToString());
            xmlElement2.SetAttribute("ProcessingSpeed", CHoleVar.SideHoleParam.ProcessingSpeed.ToString());
            xmlElement2.SetAttribute("DownSpeed", CHoleVar.SideHoleParam.DownSpeed.ToString());
            xmlElement2.SetAttribute("ProcessingSpeedV", CHoleVar.SideHoleParam.ProcessingSpeedV.ToString());
            xmlElement2.SetAttribute("DownSpeedV", CHoleVar.SideHoleParam.DownSpeedV.ToString());
            xmlElement.AppendChild(xmlElement2);
            XmlElement xmlElement3 = xmlDocument.CreateElement("VerticalHoleParam");
            xmlElement3.SetAttribute("Diameter", CHoleVar.VerticalHoleParam.Diameter.ToString());
            xmlElement3.SetAttribute("Depth", CHoleVar.VerticalHoleParam.Depth.ToString());
            xmlElement3.SetAttribute("Count", CHoleVar.VerticalHoleParam.Count.ToString());
            xmlElement3.SetAttribute("IntervalSpace", CHoleVar.VerticalHoleParam.IntervalSpace.ToString());
            xmlElement3.SetAttribute("CountY", CHoleVar.VerticalHoleParam.CountY.ToString());
            xmlElement3.SetAttribute("IntervalSpaceY", CHoleVar.VerticalHoleParam.IntervalSpaceY.ToString());
            xmlElement3.SetAttribute("IsUpDown", CHoleVar.VerticalHoleParam.IsUpDown.ToString());
            xmlElement3.SetAttribute("IsLeftRight", CHoleVar.VerticalHoleParam.IsLeftRight.ToString());
            xmlElement3.SetAttribute("IsCurFace", CHoleVar.VerticalHoleParam.IsCurFace.ToString());
            xmlElement3.SetAttribute("ToolNum", CHoleVar.VerticalHoleParam.ToolNum.ToString());
            xmlElement3.SetAttribute("IsProcess", CHoleVar.VerticalHoleParam.IsProcess.ToString());
            xmlElement3.SetAttribute("IsImportWoodenPin", CHoleVar.VerticalHoleParam.IsImportWoodenPin.ToString());
            xmlElement3.SetAttribute("ForwardOrBackwardMilling", CHoleVar.VerticalHoleParam.ForwardOrBackwardMilling.ToString());
            xmlElement3.SetAttribute("ProcessingSpeed", CHoleVar.VerticalHoleParam.ProcessingSpeed.ToString());
            xmlElement3.SetAttribute("DownSpeed", CHoleVar.VerticalHoleParam.DownSpeed.ToString());
            xmlElement.AppendChild(xmlElement3);
            XmlElement xmlElement4 = xmlDocument.CreateElement("PlaneParam");
            xmlElement4.SetAttribute("Length", CHoleVar.PlaneParam.Length.ToString());
            xmlElement4.SetAttribute("Width", CHoleVar.PlaneParam.Width.ToString());
            xmlElement4.SetAttribute("Thickness", CHoleVar.PlaneParam.Thickness.ToString());
            xmlElement4.SetAttribute("EdgeThicknessXN", CHoleVar.PlaneParam.EdgeThicknessXN.ToString());
            xmlElement4.SetAttribute("EdgeThicknessYN", CHoleVar.PlaneParam.EdgeThicknessYN.ToString());
            xmlElement4.SetAttribute("EdgeThicknessXP", CHoleVar.PlaneParam.EdgeThicknessXP.ToString());
            xmlElement4.SetAttribute("EdgeThicknessYP", CHoleVar.PlaneParam.EdgeThicknessYP.ToString());
            xmlElement.AppendChild(xmlElement4);
            XmlElement xmlElement5 = xmlDocument.CreateElement("BatchEditPanelParam");
            xmlElement5.SetAttribute("Thickness", CHoleVar.BatchEditPanelParam.Thickness.ToString());
            xmlElement5.SetAttribute("ObjectPosChangeType", CHoleVar.BatchEditPanelParam.ObjectPosChangeType.ToString());
            xmlElement.AppendChild(xmlElement5);
            // The slot group is built by a helper rather than inline. The empty string is passed
            // through as that helper's third argument.
            XmlElement slotParamXmlElementFromParam = GetSlotParamXmlElementFromParam(xmlDocument, CHoleVar.SlotParam, "");
            xmlElement.AppendChild(slotParamXmlElementFromParam);
            XmlElement xmlElement6 = xmlDocument.CreateElement("LRCornerParam");
            xmlElement6.SetAttribute("CurMachiningFace", CHoleVar.LRCornerParam.CurMachiningFace.ToString());
            xmlElement6.SetAttribute("LType", CHoleVar.LRCornerParam.LType.ToString());
            xmlElement6.SetAttribute("DirXLen", CHoleVar.LRCornerParam.DirXLen.ToString());
            xmlElement6.SetAttribute("DirYLen", CHoleVar.LRCornerParam.DirYLen.ToString());
            xmlElement6.SetAttribute("LRoundRadius", CHoleVar.LRCornerParam.LRoundRadius.ToString());
            xmlElement6.SetAttribute("LEdgeRadius", CHoleVar.LRCornerParam.LEdgeRadius.ToString());
            xmlElement6.SetAttribute("RType", CHoleVar.LRCornerParam.RType.ToString());
            xmlElement6.SetAttribute("RCornerRadius", CHoleVar.LRCornerParam.RCornerRadius.ToString());
            xmlElement6.SetAttribute("SetToolNum", CHoleVar.LRCornerParam.SetToolNum.ToString());
            xmlElement6.SetAttribute("ToolNoClearEdge", CHoleVar.LRCornerParam.ToolNoClearEdge.ToString());
            xmlElement.AppendChild(xmlElement6);
            XmlElement xmlElement7 = xmlDocument.CreateElement("SideRCornerParam");
            xmlElement7.SetAttribute("ZDirDatumFace", CHoleVar.SideRCornerParam.ZDirDatumFace.ToString());
            xmlElement7.SetAttribute("Direction", CHoleVar.SideRCornerParam.Direction.ToString());
            xmlElement7.SetAttribute("Radius", CHoleVar.SideRCornerParam.Radius.ToString());
            xmlElement7.SetAttribute("Depth", CHoleVar.SideRCornerParam.Depth.ToString());
            xmlElement7.SetAttribute("CornerStyle", CHoleVar.SideRCornerParam.CornerStyle.ToString());
            // Position is a vector and is flattened into three scalar attributes, PositionX,
            // PositionY and PositionZ, so it has to be reassembled from all three when read.
            xmlElement7.SetAttribute("PositionX", CHoleVar.SideRCornerParam.Position.X.ToString());
            xmlElement7.SetAttribute("PositionY", CHoleVar.SideRCornerParam.Position.Y.ToString());
            xmlElement7.SetAttribute("PositionZ", CHoleVar.SideRCornerParam.Position.Z.ToString());
            xmlElement7.SetAttribute("MillingDirction", CHoleVar.SideRCornerParam.MillingDirction.ToString());
            xmlElement7.SetAttribute("ToolNo", CHoleVar.SideRCornerParam.ToolNo.ToString());
            xmlElement.AppendChild(xmlElement7);
            XmlElement xmlElement8 = xmlDocument.CreateElement("GrooveParam");
            // The attribute names here differ from the property names: Length is stored as "Len"
            // and IntervalSpace as "Interval". Code reading this element must use the attribute
            // names.
            xmlElement8.SetAttribute("Len", CHoleVar.GrooveParam.Length.ToString());
            xmlElement8.SetAttribute("Depth", CHoleVar.GrooveParam.Depth.ToString());
            xmlElement8.SetAttribute("Count", CHoleVar.GrooveParam.Count.ToString());
            xmlElement8.SetAttribute("Interval", CHoleVar.GrooveParam.IntervalSpace.ToString());
            xmlElement8.SetAttribute("SetToolNum", CHoleVar.GrooveParam.SetToolNum.ToString());
            xmlElement8.SetAttribute("ToolNoClearEdge", CHoleVar.GrooveParam.ToolNoClearEdge.ToString());
            xmlElement.AppendChild(xmlElement8);
            XmlElement obliqueSlotParamXmlElementFromParam = GetObliqueSlotParamXmlElementFromParam(xmlDocument, CHoleVar.ObliqueSlotParam);
            xmlElement.AppendChild(obliqueSlotParamXmlElementFromParam);
            XmlElement obliqueHoleParamXmlElementFromParam = GetObliqueHoleParamXmlElementFromParam(xmlDocument, CHoleVar.ObliqueHoleParam);
            xmlElement.AppendChild(obliqueHoleParamXmlElementFromParam);
            XmlElement universalSlotParamXmlElementFromParam = GetUniversalSlotParamXmlElementFromParam(xmlDocument, CHoleVar.UniversalSlotParam);
            xmlElement.AppendChild(universalSlotParamXmlElementFromParam);
            XmlElement doorHoleParamXmlElementFromParam = GetDoorHoleParamXmlElementFromParam(xmlDocument, CHoleVar.DoorHoleParam);
            xmlElement.AppendChild(doorHoleParamXmlElementFromParam);
            XmlElement xmlElement9 = xmlDocument.CreateElement("PocketMillingParam");
            // Only the absolute value of XCoor and YCoor is stored, so the sign is dropped. For
            // example, an XCoor of -35 is written as 35 and cannot be recovered as negative from
            // the file.
            xmlElement9.SetAttribute("XCoor", Abs(CHoleVar.PocketMillingParam.XCoor).ToString());
            xmlElement9.SetAttribute("YCoor", Abs(CHoleVar.PocketMillingParam.YCoor).ToString());
            xmlElement9.SetAttribute("SideOffset", CHoleVar.PocketMillingParam.SideOffset.ToString());
            xmlElement9.SetAttribute("ZCoor", CHoleVar.PocketMillingParam.ZCoor.ToString());
            xmlElement9.SetAttribute("Length", CHoleVar.PocketMillingParam.Length.ToString());
            xmlElement9.SetAttribute("Width", CHoleVar.PocketMillingParam.Width.ToString());
            xmlElement9.SetAttribute("Depth", CHoleVar.PocketMillingParam.Depth.ToString());
            xmlElement9.SetAttribute("Radius", CHoleVar.PocketMillingParam.Radius.ToString());
            xmlElement9.SetAttribute("CurFace", CHoleVar.PocketMillingParam.CurFace.ToString());
            xmlElement9.SetAttribute("Angle", CHoleVar.PocketMillingParam.Angle.ToString());
            xmlElement9.SetAttribute("SetToolNum", CHoleVar.PocketMillingParam.SetToolNum.ToString());
            xmlElement9.SetAttribute("IsProcess", CHoleVar.PocketMillingParam.IsProcess.ToString());
            xmlElement9.SetAttribute("ProcessingSpeed", CHoleVar.PocketMillingParam.ProcessingSpeed.ToString());
            xmlElement9.SetAttribute("DownSpeed", CHoleVar.PocketMillingParam.DownSpeed.ToString());
            xmlElement9.SetAttribute("ForwardOrBackwardMilling", CHoleVar.PocketMillingParam.ForwardOrBackwardMilling.ToString());
            xmlElement9.SetAttribute("IsInnerCraftEnable", CHoleVar.PocketMillingParam.IsInnerCraftEnable.ToString());
            xmlElement9.SetAttribute("InnerDepth", CHoleVar.PocketMillingParam.InnerDepth.ToString());
            xmlElement9.SetAttribute("InnerHeight", CHoleVar.PocketMillingParam.InnerHeight.ToString());
            xmlElement9.SetAttribute("MachiningSpeed", CHoleVar.PocketMillingParam.MachiningSpeed.ToString());
            xmlElement9.SetAttribute("InnerCraftToolNo", CHoleVar.PocketMillingParam.InnerCraftToolNo.ToString());
            xmlElement9.SetAttribute("IsSinglySet", CHoleVar.PocketMillingParam.IsSinglySet.ToString());
            xmlElement9.SetAttribute("Radius1", CHoleVar.PocketMillingParam.Radius1.ToString());
            xmlElement9.SetAttribute("Radius2", CHoleVar.PocketMillingParam.Radius2.ToString());
            xmlElement9.SetAttribute("Radius3", CHoleVar.PocketMillingParam.Radius3.ToString());
            xmlElement9.SetAttribute("Radius4", CHoleVar.PocketMillingParam.Radius4.ToString());
            xmlElement.AppendChild(xmlElement9);
            XmlElement doorKeyHoleParamXmlElementFromParam = GetDoorKeyHoleParamXmlElementFromParam(xmlDocument, CHoleVar.DoorKeyHoleParam);
            xmlElement.AppendChild(doorKeyHoleParamXmlElementFromParam);
            // Writes one DoorHandleParam element per dictionary entry whose PassChecked is true;
            // unchecked entries are skipped entirely. The output order follows the dictionary's
            // key enumeration.
            if (CHoleVar.DoorHandleParamDic.Count > 0)
            {
                foreach (DoorHandlesType current in CHoleVar.DoorHandleParamDic.Keys)
                {
                    if (!CHoleVar.DoorHandleParamDic[current].PassChecked)
                    {
                        continue;
                    }
                    XmlElement doorHandleParamXmlElementFromParam = GetDoorHandleParamXmlElementFromParam(xmlDocument, CHoleVar.DoorHandleParamDic[current]);
                    xmlElement.AppendChild(doorHandleParamXmlElementFromParam);
                }
            }
            XmlElement doorStraightenerParamXmlElementFromParam = GetDoorStraightenerParamXmlElementFromParam(xmlDocument, CHoleVar.DoorStraightenerParam);
            xmlElement.AppendChild(doorStraightenerParamXmlElementFromParam);
            XmlElement cDoorGemelParamXmlElementFromParam = GetCDoorGemelParamXmlElementFromParam(xmlDocument, CHoleVar.DoorGemelParam, "");
            xmlElement.AppendChild(cDoorGemelParamXmlElementFromParam);
            XmlElement doorHingesParamXmlElementFromParam = GetDoorHingesParamXmlElementFromParam(xmlDocument, CHoleVar.DoorHingeParam);
            xmlElement.AppendChild(doorHingesParamXmlElementFromParam);
            XmlElement doorLockParamXmlElementFromParam = GetDoorLockParamXmlElementFromParam(xmlDocument, CHoleVar.DoorLockParam);
            xmlElement.AppendChild(doorLockParamXmlElementFromParam);
            XmlElement doorCloserParamXmlElementFromParam = GetDoorCloserParamXmlElementFromParam(xmlDocument, CHoleVar.DoorCloserParam);
            xmlElement.AppendChild(doorCloserParamXmlElementFromParam);
            XmlElement lockParamXmlElementFromParam = GetLockParamXmlElementFromParam(xmlDocument, CHoleVar.LockParam);
            xmlElement.AppendChild(lockParamXmlElementFromParam);
            XmlElement lamelloParamXmlElementFromParam = GetLamelloParamXmlElementFromParam(xmlDocument, CHoleVar.LamelloParam, "");
            xmlElement.AppendChild(lamelloParamXmlElementFromParam);
            XmlElement heavenEarthSideParamXmlElementFromParam = GetHeavenEarthSideParamXmlElementFromParam(xmlDocument, CHoleVar.HeavenEarthSideParam);
            xmlElement.AppendChild(heavenEarthSideParamXmlElementFromParam);
            XmlElement heavenEarthUpParamXmlElementFromParam = GetHeavenEarthUpParamXmlElementFromParam(xmlDocument, CHoleVar.HeavenEarthUpParam);
            xmlElement.AppendChild(heavenEarthUpParamXmlElementFromParam);
            XmlElement dxfProcessingParamXmlElementFromParam = GetDxfProcessingParamXmlElementFromParam(xmlDocument, CHoleVar.DxfMillingParam);
            xmlElement.AppendChild(dxfProcessingParamXmlElementFromParam);
            if (CHoleVar.SkeletalLineParamDic.Count > 0)
            {
                // Applies the same PassChecked filter to the skeletal-line dictionary using an
                // explicit enumerator inside a using block. The dictionary must not be modified
                // while this loop runs, or MoveNext throws InvalidOperationException.
                using (Dictionary<SkeletalLineStyleEnum, CSkeletalLineParam>.KeyCollection.Enumerator enumerator2 = CHoleVar.SkeletalLineParamDic.Keys.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        SkeletalLineStyleEnum current2 = enumerator2.Current;
                        if (!CHoleVar.SkeletalLineParamDic[current2].PassChecked)
                        {
                            continue;
                        }
                        XmlElement skeletalProcessingParamXmlElementFromParam = GetSkeletalProcessingParamXmlElementFromParam(xmlDocument, CHoleVar.SkeletalLineParamDic[current2]);
                        xmlElement.AppendChild(skeletalProcessingParamXmlElementFromParam);
                    }
                }
            }
            XmlElement skeletonDoorBoardTParamXmlElementFromParam = GetSkeletonDoorBoardTParamXmlElementFromParam(xmlDocument, CHoleVar.SkeletonDoorBoardTParam);
            xmlElement.AppendChild(skeletonDoorBoardTParamXmlElementFromParam);
            // This one group is built by the static ParamToSkeletalBoardL builder rather than by a
            // method of this class.
            XmlElement processingParamXmlElementFromParam = ParamToSkeletalBoardL.GetProcessingParamXmlElementFromParam(xmlDocument, CHoleVar.SkeletonDoorBoardLParam);
            xmlElement.AppendChild(processingParamXmlElementFromParam);
            XmlElement windowBlindsParamXmlElementFromParam = GetWindowBlindsParamXmlElementFromParam(xmlDocument, CHoleVar.WindowBlindParam);
            xmlElement.AppendChild(windowBlindsParamXmlElementFromParam);
            XmlElement waistDowelsParamXmlElementFromParam = GetWaistDowelsParamXmlElementFromParam(xmlDocument, CHoleVar.WaistDowelParam);
            xmlElement.AppendChild(waistDowelsParamXmlElementFromParam);
            XmlElement dovetailParamXmlElementFromParam = GetDovetailParamXmlElementFromParam(xmlDocument, CHoleVar.DovetailParam);
            xmlElement.AppendChild(dovetailParamXmlElementFromParam);
            XmlElement tenonJointKnifeParamXmlElementFromParam = GetTenonJointKnifeParamXmlElementFromParam(xmlDocument, CHoleVar.TenonJointKnifeParam);
            xmlElement.AppendChild(tenonJointKnifeParamXmlElementFromParam);
            // Vector3.Zero is passed through unchanged as the custom-diagram builder's third
            // argument.
            XmlElement customDiagramParamXmlElementFromParam = GetCustomDiagramParamXmlElementFromParam(xmlDocument, CHoleVar.CustomDiagramParam, Vector3.Zero);
            xmlElement.AppendChild(customDiagramParamXmlElementFromParam);
            // Attaching the finished root makes it the document element. Save then writes the
            // whole tree.
            xmlDocument.AppendChild(xmlElement);
            try
            {
                // The target folder is created before saving, so a path whose directory does not
                // exist yet can still be written.
                FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(fileHoleXMLPath));
                xmlDocument.Save(fileHoleXMLPath);
                result = true;
                // On success, the saved path is logged through the localized message key, with the
                // Chinese text as its fallback.
                Obledex.Phoenix.LogService.Log.Write("Inner", Localizer.LS("netOrder.Log.SaveHoleParamC", "保存孔位参数：") + fileHoleXMLPath + "\r\n");
            }
            catch (Exception ex)
            {
                // Any exception from creating the folder or saving is caught and logged with the
                // path and message, not rethrown. result then stays false for the caller.
                Obledex.Phoenix.LogService.Log.Warning(fileHoleXMLPath + "\r\n" + ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Remaps arrowFace when it lies on the same axis as direction, turning it onto the
        /// perpendicular axis while keeping its sign. If direction is xn or xp, an x-side arrowFace
        /// becomes the matching y side. If direction is yn or yp, a y-side arrowFace becomes the
        /// matching x side.
        /// </summary>
        private static OperatePlaneFlags CheckArrowFace(OperatePlaneFlags direction, OperatePlaneFlags arrowFace)
        {
            // Any other pair is returned unchanged. This covers a direction of zn, zp or none, an
            // arrowFace already on the other axis, and any combined flag value, since the switch
            // matches only the four single values.
            OperatePlaneFlags result = arrowFace;
            switch (direction)
            {
                case OperatePlaneFlags.xn:
                case OperatePlaneFlags.xp:
                    // Example: direction = xp with arrowFace = xn gives yn. The same direction
                    // with arrowFace = yp falls through both tests and returns yp.
                    if (arrowFace == OperatePlaneFlags.xn)
                    {
                        result = OperatePlaneFlags.yn;
                    }
                    else if (arrowFace == OperatePlaneFlags.xp)
                    {
                        result = OperatePlaneFlags.yp;
                    }
                    break;
                case OperatePlaneFlags.yn:
                case OperatePlaneFlags.yp:
                    if (arrowFace == OperatePlaneFlags.yn)
                    {
                        result = OperatePlaneFlags.xn;
                    }
                    else if (arrowFace == OperatePlaneFlags.yp)
                    {
                        result = OperatePlaneFlags.xp;
                    }
                    break;
            }
            return result;
        }
        /// <summary>
        /// Builds a single LockParam element with one attribute per lock field. It always writes
        /// CurFace, ArrowFace, DirectionFace and the two distances, and never an IsBackFace
        /// attribute. Elements it produces are therefore read by the CurFace branch of
        /// GetLockParamFromXmlElement.
        /// </summary>
        public static XmlElement GetLockParamXmlElementFromParam(XmlDocument xmlDoc, CLockParam lockParamSource)
        {
            XmlElement xmlElement = xmlDoc.CreateElement("LockParam");
            xmlElement.SetAttribute("CurFace", lockParamSource.CurFace.ToString());
            xmlElement.SetAttribute("DirectionFace", lockParamSource.DirectionFace.ToString());
            xmlElement.SetAttribute("ArrowFace", lockParamSource.ArrowFace.ToString());
            xmlElement.SetAttribute("DistanceForArrowFace", lockParamSource.DistanceForArrowFace.ToString());
            xmlElement.SetAttribute("DistanceForDirectionFace", lockParamSource.DistanceForDirectionFace.ToString());
            xmlElement.SetAttribute("IsOblique", lockParamSource.IsOblique.ToString());
            xmlElement.SetAttribute("IsMirrorX", lockParamSource.IsMirrorX.ToString());
            xmlElement.SetAttribute("IsMirrorY", lockParamSource.IsMirrorY.ToString());
            xmlElement.SetAttribute("Direction", lockParamSource.Direction.ToString());
            xmlElement.SetAttribute("DepthLeave", lockParamSource.DepthLeave.ToString());
            xmlElement.SetAttribute("DeepDepth", lockParamSource.DeepDepth.ToString());
            xmlElement.SetAttribute("ShallowDepth", lockParamSource.ShallowDepth.ToString());
            xmlElement.SetAttribute("NarrowLength", lockParamSource.NarrowLength.ToString());
            xmlElement.SetAttribute("WideLength", lockParamSource.WideLength.ToString());
            xmlElement.SetAttribute("WideWidth", lockParamSource.WideWidth.ToString());
            xmlElement.SetAttribute("NarrowWidth", lockParamSource.NarrowWidth.ToString());
            xmlElement.SetAttribute("IsProcess", lockParamSource.IsProcess.ToString());
            // A null MachineId is written as an empty attribute instead of being omitted, so the
            // attribute is present on every element this method produces.
            xmlElement.SetAttribute("MachineId", lockParamSource.MachineId ?? "");
            xmlElement.SetAttribute("ObliqueCraftType", lockParamSource.ObliqueCraftType.ToString());
            xmlElement.SetAttribute("ObliqueDepth", lockParamSource.ObliqueDepth.ToString());
            xmlElement.SetAttribute("ObliqueLength", lockParamSource.ObliqueLength.ToString());
            xmlElement.SetAttribute("ToolNum", lockParamSource.ToolNum.ToString());
            return xmlElement;
        }
        /// <summary>
        /// Rebuilds a CLockParam from a LockParam element. Some fields are overwritten even when
        /// missing, while others keep the CLockParam defaults unless their attribute exists.
        /// needMachineId controls whether the stored MachineId is taken over at all.
        /// </summary>
        public static CLockParam GetLockParamFromXmlElement(XmlNode nodeHole, bool needMachineId)
        {
            // The node must be an XmlElement; any other node type makes this cast throw
            // InvalidCastException.
            XmlElement xmlElement = (XmlElement)nodeHole;
            CLockParam cLockParam = new CLockParam();
            bool val;
            // bool.TryParse sets val to false when it fails. A missing or unreadable IsMirrorX,
            // IsMirrorY or IsProcess therefore becomes false rather than keeping the CLockParam
            // default.
            bool.TryParse(xmlElement.GetAttribute("IsMirrorX"), out val);
            cLockParam.IsMirrorX = val;
            bool.TryParse(xmlElement.GetAttribute("IsMirrorY"), out val);
            cLockParam.IsMirrorY = val;
            bool.TryParse(xmlElement.GetAttribute("IsProcess"), out val);
            cLockParam.IsProcess = val;
            // IsOblique is touched only when the attribute exists, so elements without it keep the
            // CLockParam default.
            if (xmlElement.HasAttribute("IsOblique"))
            {
                bool.TryParse(xmlElement.GetAttribute("IsOblique"), out val);
                cLockParam.IsOblique = val;
            }
            double result;
            // Direction is replaced only on a successful enum parse. A missing or unknown name
            // leaves the default in place.
            if (Enum.TryParse(xmlElement.GetAttribute("Direction"), out LockDirection result2))
            {
                cLockParam.Direction = result2;
            }
            // When IsBackFace is present, it alone decides CurFace: false or unparsable gives zn,
            // and true gives zp. In that case the else block is skipped, so ArrowFace,
            // DirectionFace, both distances, DepthLeave and MachineId keep their CLockParam
            // defaults.
            if (xmlElement.HasAttribute("IsBackFace"))
            {
                bool.TryParse(xmlElement.GetAttribute("IsBackFace"), out val);
                if (!val)
                {
                    cLockParam.CurFace = OperatePlaneFlags.zn;
                }
                else
                {
                    cLockParam.CurFace = OperatePlaneFlags.zp;
                }
            }
            else
            {
                // In this branch each face enum is overwritten only when it parses. A bad value
                // keeps the default face instead of failing.
                if (Enum.TryParse(xmlElement.GetAttribute("CurFace"), out OperatePlaneFlags result3))
                {
                    cLockParam.CurFace = result3;
                }
                if (Enum.TryParse(xmlElement.GetAttribute("ArrowFace"), out OperatePlaneFlags result4))
                {
                    cLockParam.ArrowFace = result4;
                }
                if (Enum.TryParse(xmlElement.GetAttribute("DirectionFace"), out OperatePlaneFlags result5))
                {
                    cLockParam.DirectionFace = result5;
                }
                // double.TryParse sets result to 0 on failure. A missing distance or DepthLeave is
                // therefore stored as 0, not left at its default.
                double.TryParse(xmlElement.GetAttribute("DistanceForDirectionFace"), out result);
                cLockParam.DistanceForDirectionFace = result;
                double.TryParse(xmlElement.GetAttribute("DistanceForArrowFace"), out result);
                cLockParam.DistanceForArrowFace = result;
                double.TryParse(xmlElement.GetAttribute("DepthLeave"), out result);
                cLockParam.DepthLeave = result;
                // MachineId is copied only when the caller asks for it and the attribute exists.
                // Otherwise the new object keeps its default MachineId even though the writer
                // always emits the attribute.
                if (needMachineId && xmlElement.HasAttribute("MachineId"))
                {
                    cLockParam.MachineId = xmlElement.GetAttribute("MachineId");
                }
            }
            // The six size fields are read whatever branch was taken above, and each becomes 0
            // when absent or unparsable. For example, an element without WideWidth yields
            // WideWidth = 0.
            double.TryParse(xmlElement.GetAttribute("DeepDepth"), out result);
            cLockParam.DeepDepth = result;
            double.TryParse(xmlElement.GetAttribute("ShallowDepth"), out result);
            cLockParam.ShallowDepth = result;
            double.TryParse(xmlElement.GetAttribute("WideLength"), out result);
            cLockParam.WideLength = result;
            double.TryParse(xmlElement.GetAttribute("WideWidth"), out result);
            cLockParam.WideWidth = result;
            double.TryParse(xmlElement.GetAttribute("NarrowLength"), out result);
            cLockParam.NarrowLength = result;
            double.TryParse(xmlElement.GetAttribute("NarrowWidth"), out result);
            cLockParam.NarrowWidth = result;
            // The oblique fields and ToolNum are guarded by HasAttribute, so elements lacking them
            // keep the CLockParam defaults. A present but unparsable value still becomes 0,
            // because TryParse runs.
            if (xmlElement.HasAttribute("ObliqueCraftType"))
            {
                int.TryParse(xmlElement.GetAttribute("ObliqueCraftType"), out int result6);
                cLockParam.ObliqueCraftType = result6;
            }
            if (xmlElement.HasAttribute("ObliqueDepth"))
            {
                double.TryParse(xmlElement.GetAttribute("ObliqueDepth"), out result);
                cLockParam.ObliqueDepth = result;
            }
            if (xmlElement.HasAttribute("ObliqueLength"))
            {
                double.TryParse(xmlElement.GetAttribute("ObliqueLength"), out result);
                cLockParam.ObliqueLength = result;
            }
            if (xmlElement.HasAttribute("ToolNum"))
            {
                // ToolNum is stored as the raw attribute text with no parsing.
                cLockParam.ToolNum = xmlElement.GetAttribute("ToolNum");
            }
            return cLockParam;
        }
        /// <summary>
        /// Reads only four slot fields from an element: ChangeableFactor, SlotLen, IsDistanceMiddle
        /// and DepthLeave. Each is touched only when its attribute exists, and every other
        /// CSlotParam field keeps its constructor default.
        /// </summary>
        public static CSlotParam GetSlotParamFromXmlElement(XmlElement element)
        {
            CSlotParam cSlotParam = new CSlotParam();
            if (element.HasAttribute("ChangeableFactor"))
            {
                // A present ChangeableFactor that is not a valid enum name falls back to None
                // rather than keeping the previous default.
                if (Enum.TryParse(element.GetAttribute("ChangeableFactor"), out ChangeableFactor result))
                {
                    cSlotParam.ChangeableFactor = result;
                }
                else
                {
                    cSlotParam.ChangeableFactor = ChangeableFactor.None;
                }
            }
            if (element.HasAttribute("SlotLen"))
            {
                // SlotLen and IsDistanceMiddle use strict Parse, so a present but malformed value
                // throws FormatException out of this method. DepthLeave, by contrast, uses
                // TryParse and becomes 0.
                cSlotParam.SlotLen = double.Parse(element.GetAttribute("SlotLen"));
            }
            if (element.HasAttribute("IsDistanceMiddle"))
            {
                cSlotParam.IsDistanceMiddle = bool.Parse(element.GetAttribute("IsDistanceMiddle"));
            }
            if (element.HasAttribute("DepthLeave"))
            {
                // A malformed DepthLeave becomes 0 here because TryParse zeroes its out value.
                double.TryParse(element.GetAttribute("DepthLeave"), out double result);
                cSlotParam.DepthLeave = result;
            }
            return cSlotParam;
        }
        /// <summary>
        /// Rebuilds a full CSlotParam from a slot element. Faces and directions fall back to fixed
        /// defaults when missing or invalid. Optional attributes are parsed only when present, and
        /// six geometry attributes are required. Numeric and boolean values are parsed strictly, so
        /// malformed text throws.
        /// </summary>
        public static CSlotParam GetSlotParamFromXml(XmlNode elementNode, bool needMachineId)
        {
            XmlElement xmlElement = (XmlElement)elementNode;
            CSlotParam cSlotParam = new CSlotParam();
            // Fallbacks when the attribute is missing or not a valid enum name: Face and CurFace
            // become zn, ObliqueFace becomes none, Direction becomes xp and ArrowFace becomes yn.
            if (Enum.TryParse(xmlElement.GetAttribute("Face"), out OperatePlaneFlags result))
            {
                cSlotParam.Face = result;
            }
            else
            {
                cSlotParam.Face = OperatePlaneFlags.zn;
            }
            if (Enum.TryParse(xmlElement.GetAttribute("CurFace"), out OperatePlaneFlags result2))
            {
                cSlotParam.CurFace = result2;
            }
            else
            {
                cSlotParam.CurFace = OperatePlaneFlags.zn;
            }
            if (Enum.TryParse(xmlElement.GetAttribute("ObliqueFace"), out OperatePlaneFlags result3))
            {
                cSlotParam.ObliqueFace = result3;
            }
            else
            {
                cSlotParam.ObliqueFace = OperatePlaneFlags.none;
            }
            // Optional attributes are read only when present. Once present they must parse,
            // because bool.Parse, double.Parse and int.Parse throw FormatException on malformed
            // text.
            if (xmlElement.HasAttribute("IsObliqueFace"))
            {
                cSlotParam.IsObliqueFace = bool.Parse(xmlElement.GetAttribute("IsObliqueFace"));
            }
            if (xmlElement.HasAttribute("IsObliqueSlot"))
            {
                cSlotParam.IsObliqueSlot = bool.Parse(xmlElement.GetAttribute("IsObliqueSlot"));
            }
            if (xmlElement.HasAttribute("ObliqueAngle"))
            {
                cSlotParam.ObliqueAngle = double.Parse(xmlElement.GetAttribute("ObliqueAngle"));
            }
            if (xmlElement.HasAttribute("DepthLeave"))
            {
                cSlotParam.DepthLeave = double.Parse(xmlElement.GetAttribute("DepthLeave"));
            }
            if (Enum.TryParse(xmlElement.GetAttribute("Direction"), out OperatePlaneFlags result4))
            {
                cSlotParam.Direction = result4;
            }
            else
            {
                cSlotParam.Direction = OperatePlaneFlags.xp;
            }
            if (Enum.TryParse(xmlElement.GetAttribute("ArrowFace"), out OperatePlaneFlags result5))
            {
                cSlotParam.ArrowFace = result5;
            }
            else
            {
                cSlotParam.ArrowFace = OperatePlaneFlags.yn;
            }
            if (xmlElement.HasAttribute("IsDistanceMiddle"))
            {
                cSlotParam.IsDistanceMiddle = bool.Parse(xmlElement.GetAttribute("IsDistanceMiddle"));
            }
            if (xmlElement.HasAttribute("SpaceNum"))
            {
                cSlotParam.SpaceNum = int.Parse(xmlElement.GetAttribute("SpaceNum"));
            }
            if (xmlElement.HasAttribute("SpaceBetweenSlot"))
            {
                cSlotParam.SpaceBetweenSlot = double.Parse(xmlElement.GetAttribute("SpaceBetweenSlot"));
            }
            if (xmlElement.HasAttribute("CreateUpDownMeanWhile"))
            {
                cSlotParam.CreateUpDownMeanWhile = bool.Parse(xmlElement.GetAttribute("CreateUpDownMeanWhile"));
            }
            // Same rule as the other slot reader: a present but unknown ChangeableFactor falls
            // back to None.
            if (xmlElement.HasAttribute("ChangeableFactor"))
            {
                if (Enum.TryParse(xmlElement.GetAttribute("ChangeableFactor"), out ChangeableFactor result6))
                {
                    cSlotParam.ChangeableFactor = result6;
                }
                else
                {
                    cSlotParam.ChangeableFactor = ChangeableFactor.None;
                }
            }
            if (xmlElement.HasAttribute("SlotLen"))
            {
                cSlotParam.SlotLen = double.Parse(xmlElement.GetAttribute("SlotLen"));
            }
            // IsVertical, Offset, BuckleLenL, BuckleLenR, Width and Depth are read with no
            // HasAttribute check. The element must carry all six in a parsable form, or Parse
            // throws and the whole read fails.
            cSlotParam.IsVertical = bool.Parse(xmlElement.GetAttribute("IsVertical"));
            cSlotParam.Offset = double.Parse(xmlElement.GetAttribute("Offset"));
            cSlotParam.BuckleLenL = double.Parse(xmlElement.GetAttribute("BuckleLenL"));
            cSlotParam.BuckleLenR = double.Parse(xmlElement.GetAttribute("BuckleLenR"));
            cSlotParam.Width = double.Parse(xmlElement.GetAttribute("Width"));
            cSlotParam.Depth = double.Parse(xmlElement.GetAttribute("Depth"));
            // IsProcess is lenient: when it is absent or unparsable, the ternary keeps the value
            // CSlotParam was constructed with.
            cSlotParam.IsProcess = (bool.TryParse(xmlElement.GetAttribute("IsProcess"), out bool result7) ? result7 : cSlotParam.IsProcess);
            if (xmlElement.HasAttribute("Radius"))
            {
                cSlotParam.Radius = double.Parse(xmlElement.GetAttribute("Radius"));
            }
            // ToolNum is copied as raw text, and only when present.
            if (xmlElement.HasAttribute("ToolNum"))
            {
                cSlotParam.ToolNum = xmlElement.GetAttribute("ToolNum");
            }
            // The milling direction and both speeds are integers. A decimal value such as "12.5"
            // makes int.Parse throw.
            if (xmlElement.HasAttribute("ForwardOrBackwardMilling"))
            {
                cSlotParam.ForwardOrBackwardMilling = int.Parse(xmlElement.GetAttribute("ForwardOrBackwardMilling"));
            }
            if (xmlElement.HasAttribute("ProcessingSpeed"))
            {
                cSlotParam.ProcessingSpeed = int.Parse(xmlElement.GetAttribute("ProcessingSpeed"));
            }
            if (xmlElement.HasAttribute("DownSpeed"))
            {
                cSlotParam.DownSpeed = int.Parse(xmlElement.GetAttribute("DownSpeed"));
            }
            return cSlotParam;
        }
    }
}
