/*
 * Serializes the machining parameters held in the shared static CHoleVar settings into one XML
 * document, writes it to disk, and reads lock-bottom and slot parameters back from XML elements.
 * WriteHoleParams builds a WHCAM_XML root and adds one child element per parameter group, in a
 * fixed order. Each child is either filled inline with SetAttribute calls or produced by a
 * Get…XmlElementFromParam helper; the lock child comes from GetLockParamXmlElementFromParam in
 * this file. The method then creates the target folder, saves the file and logs the outcome.
 * GetLockParamXmlElementFromParam and GetLockParamFromXmlElement are a matched pair: the reader
 * looks for the attribute names the writer emits and parses them leniently. Numbers are both
 * written and parsed with the current culture's number format.
 */
using netCore;
using netCore.ParamHelper;
using netDxf;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.EnumFlags;
using netToolLib;
using System;
using System.IO;
using System.Xml;
using netModel.netUiData;

namespace netHole.OrderHelper
{
    /// <summary>
    ///  创建订单类
    /// </summary>
    public partial class COrderHelper
    {
        /// <summary>
        /// 将孔位参数生成XML文件到指定路径下（将编辑框面板里的孔位参数写入到DXF图纸对应的孔位XML文件中）
        /// </summary>
        /// <returns></returns>
        public bool WriteHoleParams(string fileHoleXMLPath)
        {
            // Stays false unless the save completes, and is returned to the caller as the success
            // flag.
            bool result = false;
            XmlDocument xmlDoc = new XmlDocument();

            // The root is filled with every parameter group first and attached to the document
            // last, so the document has exactly one root element when Save runs.
            XmlElement xmlRootElement = xmlDoc.CreateElement("WHCAM_XML");
            xmlRootElement.SetAttribute("Version", "1.0");

            //一、侧孔参数
            XmlElement paramSide = xmlDoc.CreateElement("SideHoleParam");
            // Every attribute value is the ToString() of a CHoleVar property. Booleans become
            // "True" or "False", enums become member names, and doubles use the current culture's
            // number format.
            paramSide.SetAttribute("ZCoor", CHoleVar.SideHoleParam.ZCoor.ToString());
            paramSide.SetAttribute("IsInMiddle", CHoleVar.SideHoleParam.IsInMiddle.ToString());
            paramSide.SetAttribute("AnchorFace", CHoleVar.SideHoleParam.AnchorFace.ToString());
            paramSide.SetAttribute("AnchorType", CHoleVar.SideHoleParam.AnchorType.ToString());
            paramSide.SetAttribute("Diameter", CHoleVar.SideHoleParam.Diameter.ToString());
            paramSide.SetAttribute("Depth", CHoleVar.SideHoleParam.Depth.ToString());
            paramSide.SetAttribute("Count", CHoleVar.SideHoleParam.Count.ToString());
            paramSide.SetAttribute("IntervalSpace", CHoleVar.SideHoleParam.IntervalSpace.ToString());
            paramSide.SetAttribute("IsCreateVerticalHole", CHoleVar.SideHoleParam.IsCreateVerticalHole.ToString());
            paramSide.SetAttribute("VHoleDiameter", CHoleVar.SideHoleParam.VHoleDiameter.ToString());
            paramSide.SetAttribute("VHoleDepth", CHoleVar.SideHoleParam.VHoleDepth.ToString());
            paramSide.SetAttribute("IsCreateAdjoinHHole", CHoleVar.SideHoleParam.IsCreateAdjoinHHole.ToString());
            paramSide.SetAttribute("AdjoinHHoleIntervalSpace", CHoleVar.SideHoleParam.AdjoinHHoleIntervalSpace.ToString());
            paramSide.SetAttribute("IsUpDown", CHoleVar.SideHoleParam.IsUpDown.ToString());
            paramSide.SetAttribute("IsLeftRight", CHoleVar.SideHoleParam.IsLeftRight.ToString());
            paramSide.SetAttribute("ToolNum", CHoleVar.SideHoleParam.ToolNum.ToString());
            paramSide.SetAttribute("IsProcess", CHoleVar.SideHoleParam.IsProcess.ToString());
            paramSide.SetAttribute("VerticalToolNum", CHoleVar.SideHoleParam.VerticalToolNum.ToString());
            paramSide.SetAttribute("IsImportWoodenPin", CHoleVar.SideHoleParam.IsImportWoodenPin.ToString());
            paramSide.SetAttribute("ForwardOrBackwardMilling", CHoleVar.SideHoleParam.ForwardOrBackwardMilling.ToString());
            paramSide.SetAttribute("ProcessingSpeed", CHoleVar.SideHoleParam.ProcessingSpeed.ToString());
            paramSide.SetAttribute("DownSpeed", CHoleVar.SideHoleParam.DownSpeed.ToString());
            paramSide.SetAttribute("ProcessingSpeedV", CHoleVar.SideHoleParam.ProcessingSpeedV.ToString());
            paramSide.SetAttribute("DownSpeedV", CHoleVar.SideHoleParam.DownSpeedV.ToString());


            // Children appear in the file in the order these blocks run, starting with side holes,
            // then vertical holes, then the plane.
            xmlRootElement.AppendChild(paramSide);

            //二、竖孔参数
            XmlElement paramVertical = xmlDoc.CreateElement("VerticalHoleParam");
            paramVertical.SetAttribute("Diameter", CHoleVar.VerticalHoleParam.Diameter.ToString());
            paramVertical.SetAttribute("Depth", CHoleVar.VerticalHoleParam.Depth.ToString());
            paramVertical.SetAttribute("Count", CHoleVar.VerticalHoleParam.Count.ToString());
            paramVertical.SetAttribute("IntervalSpace", CHoleVar.VerticalHoleParam.IntervalSpace.ToString());
            paramVertical.SetAttribute("CountY", CHoleVar.VerticalHoleParam.CountY.ToString());
            paramVertical.SetAttribute("IntervalSpaceY", CHoleVar.VerticalHoleParam.IntervalSpaceY.ToString());
            paramVertical.SetAttribute("IsUpDown", CHoleVar.VerticalHoleParam.IsUpDown.ToString());
            paramVertical.SetAttribute("IsLeftRight", CHoleVar.VerticalHoleParam.IsLeftRight.ToString());
            paramVertical.SetAttribute("IsCurFace", CHoleVar.VerticalHoleParam.IsCurFace.ToString());
            paramVertical.SetAttribute("ToolNum", CHoleVar.VerticalHoleParam.ToolNum.ToString());
            paramVertical.SetAttribute("IsProcess", CHoleVar.VerticalHoleParam.IsProcess.ToString());
            paramVertical.SetAttribute("IsImportWoodenPin", CHoleVar.VerticalHoleParam.IsImportWoodenPin.ToString());
            paramVertical.SetAttribute("ForwardOrBackwardMilling", CHoleVar.VerticalHoleParam.ForwardOrBackwardMilling.ToString());
            paramVertical.SetAttribute("ProcessingSpeed", CHoleVar.VerticalHoleParam.ProcessingSpeed.ToString());
            paramVertical.SetAttribute("DownSpeed", CHoleVar.VerticalHoleParam.DownSpeed.ToString());


            xmlRootElement.AppendChild(paramVertical);

            //三、板件参数
            XmlElement paramPlane = xmlDoc.CreateElement("PlaneParam");
            // Board length, width, thickness and the four edge-band thicknesses (X/Y,
            // negative/positive side) go into one PlaneParam element.
            paramPlane.SetAttribute("Length", CHoleVar.PlaneParam.Length.ToString());
            paramPlane.SetAttribute("Width", CHoleVar.PlaneParam.Width.ToString());
            paramPlane.SetAttribute("Thickness", CHoleVar.PlaneParam.Thickness.ToString());
            paramPlane.SetAttribute("EdgeThicknessXN", CHoleVar.PlaneParam.EdgeThicknessXN.ToString());
            paramPlane.SetAttribute("EdgeThicknessYN", CHoleVar.PlaneParam.EdgeThicknessYN.ToString());
            paramPlane.SetAttribute("EdgeThicknessXP", CHoleVar.PlaneParam.EdgeThicknessXP.ToString());
            paramPlane.SetAttribute("EdgeThicknessYP", CHoleVar.PlaneParam.EdgeThicknessYP.ToString());

            xmlRootElement.AppendChild(paramPlane);

            //四、板件大小统一改变面板参数
            XmlElement xeBatchEditPanel = xmlDoc.CreateElement("BatchEditPanelParam");
            // Only two values of the batch-resize panel are stored: the thickness and the
            // position-change type.
            xeBatchEditPanel.SetAttribute("Thickness", CHoleVar.BatchEditPanelParam.Thickness.ToString());
            xeBatchEditPanel.SetAttribute("ObjectPosChangeType", CHoleVar.BatchEditPanelParam.ObjectPosChangeType.ToString());

            xmlRootElement.AppendChild(xeBatchEditPanel);

            //五、槽孔参数
            XmlElement xeParamSlot = GetSlotParamXmlElementFromParam(xmlDoc, CHoleVar.SlotParam, "");

            xmlRootElement.AppendChild(xeParamSlot);

            //六、刀路参数
            {
                //----------L型圆角 (两个竖着的在一起，板件外侧的和板件内侧的有两种加工类型)--------
                XmlElement paramLR = xmlDoc.CreateElement("LRCornerParam");
                //根据UI面板当前点击的(加工平面)创建(LR切脚)
                paramLR.SetAttribute("CurMachiningFace", CHoleVar.LRCornerParam.CurMachiningFace.ToString());
                paramLR.SetAttribute("LType", CHoleVar.LRCornerParam.LType.ToString());
                paramLR.SetAttribute("DirXLen", CHoleVar.LRCornerParam.DirXLen.ToString());
                paramLR.SetAttribute("DirYLen", CHoleVar.LRCornerParam.DirYLen.ToString());
                paramLR.SetAttribute("LRoundRadius", CHoleVar.LRCornerParam.LRoundRadius.ToString());
                paramLR.SetAttribute("LEdgeRadius", CHoleVar.LRCornerParam.LEdgeRadius.ToString());
                paramLR.SetAttribute("RType", CHoleVar.LRCornerParam.RType.ToString());
                paramLR.SetAttribute("RCornerRadius", CHoleVar.LRCornerParam.RCornerRadius.ToString());
                paramLR.SetAttribute("SetToolNum", CHoleVar.LRCornerParam.SetToolNum.ToString());
                paramLR.SetAttribute("ToolNoClearEdge", CHoleVar.LRCornerParam.ToolNoClearEdge.ToString());
                xmlRootElement.AppendChild(paramLR);
            }
            {
                //--------------侧面的R角-----------
                XmlElement paramSideR = xmlDoc.CreateElement("SideRCornerParam");
                paramSideR.SetAttribute("ZDirDatumFace", CHoleVar.SideRCornerParam.ZDirDatumFace.ToString());
                paramSideR.SetAttribute("Direction", CHoleVar.SideRCornerParam.Direction.ToString());
                paramSideR.SetAttribute("Radius", CHoleVar.SideRCornerParam.Radius.ToString());
                paramSideR.SetAttribute("Depth", CHoleVar.SideRCornerParam.Depth.ToString());
                paramSideR.SetAttribute("CornerStyle", CHoleVar.SideRCornerParam.CornerStyle.ToString());
                // The Position vector has no single attribute; it is split into PositionX,
                // PositionY and PositionZ, each written from its component's ToString().
                paramSideR.SetAttribute("PositionX", CHoleVar.SideRCornerParam.Position.X.ToString());
                paramSideR.SetAttribute("PositionY", CHoleVar.SideRCornerParam.Position.Y.ToString());
                paramSideR.SetAttribute("PositionZ", CHoleVar.SideRCornerParam.Position.Z.ToString());
                paramSideR.SetAttribute("MillingDirction", CHoleVar.SideRCornerParam.MillingDirction.ToString());
                paramSideR.SetAttribute("ToolNo", CHoleVar.SideRCornerParam.ToolNo.ToString());
                xmlRootElement.AppendChild(paramSideR);
            }
            {
                //-------------腰部凹槽参数-------
                XmlElement paramGroove = xmlDoc.CreateElement("GrooveParam");
                // Here the attribute names differ from the property names: Length is written as
                // "Len" and IntervalSpace as "Interval". Any reader of GrooveParam must use the
                // attribute names.
                paramGroove.SetAttribute("Len", CHoleVar.GrooveParam.Length.ToString());
                paramGroove.SetAttribute("Depth", CHoleVar.GrooveParam.Depth.ToString());
                paramGroove.SetAttribute("Count", CHoleVar.GrooveParam.Count.ToString());
                paramGroove.SetAttribute("Interval", CHoleVar.GrooveParam.IntervalSpace.ToString());
                paramGroove.SetAttribute("SetToolNum", CHoleVar.GrooveParam.SetToolNum.ToString());
                paramGroove.SetAttribute("ToolNoClearEdge", CHoleVar.GrooveParam.ToolNoClearEdge.ToString());
                xmlRootElement.AppendChild(paramGroove);
            }
            {
                //---------------斜槽---------------
                XmlElement paramObliqueSlot = GetObliqueSlotParamXmlElementFromParam(xmlDoc, CHoleVar.ObliqueSlotParam);
                xmlRootElement.AppendChild(paramObliqueSlot);
            }
            {
                //-----------斜孔-----------
                XmlElement paramObliqueHole = GetObliqueHoleParamXmlElementFromParam(xmlDoc, CHoleVar.ObliqueHoleParam);
                xmlRootElement.AppendChild(paramObliqueHole);
            }
            {
                //---------------万能开槽(圆弧弧长等于直径长)------
                XmlElement paramUniversalSlot = GetUniversalSlotParamXmlElementFromParam(xmlDoc, CHoleVar.UniversalSlotParam);
                xmlRootElement.AppendChild(paramUniversalSlot);
            }
            {
                // The door-hole element is produced by its helper and appended without changes.
                XmlElement xeDoorHoleParam = GetDoorHoleParamXmlElementFromParam(xmlDoc, CHoleVar.DoorHoleParam);
                xmlRootElement.AppendChild(xeDoorHoleParam);
            }
            {
                //----------自定义挖槽------
                XmlElement paramPocketMilling = xmlDoc.CreateElement("PocketMillingParam");
                // XCoor and YCoor are written as absolute values, so the sign is dropped. A stored
                // XCoor of -25 appears as "25" in the file.
                paramPocketMilling.SetAttribute("XCoor", Math.Abs(CHoleVar.PocketMillingParam.XCoor).ToString());
                paramPocketMilling.SetAttribute("YCoor", Math.Abs(CHoleVar.PocketMillingParam.YCoor).ToString());
                paramPocketMilling.SetAttribute("SideOffset", CHoleVar.PocketMillingParam.SideOffset.ToString());
                paramPocketMilling.SetAttribute("ZCoor", CHoleVar.PocketMillingParam.ZCoor.ToString());
                paramPocketMilling.SetAttribute("Length", CHoleVar.PocketMillingParam.Length.ToString());
                paramPocketMilling.SetAttribute("Width", CHoleVar.PocketMillingParam.Width.ToString());
                paramPocketMilling.SetAttribute("Depth", CHoleVar.PocketMillingParam.Depth.ToString());
                paramPocketMilling.SetAttribute("Radius", CHoleVar.PocketMillingParam.Radius.ToString());
                paramPocketMilling.SetAttribute("CurFace", CHoleVar.PocketMillingParam.CurFace.ToString());
                paramPocketMilling.SetAttribute("Angle", CHoleVar.PocketMillingParam.Angle.ToString());
                paramPocketMilling.SetAttribute("SetToolNum", CHoleVar.PocketMillingParam.SetToolNum.ToString());
                paramPocketMilling.SetAttribute("IsProcess", CHoleVar.PocketMillingParam.IsProcess.ToString());
                paramPocketMilling.SetAttribute("ProcessingSpeed", CHoleVar.PocketMillingParam.ProcessingSpeed.ToString());
                paramPocketMilling.SetAttribute("DownSpeed", CHoleVar.PocketMillingParam.DownSpeed.ToString());
                paramPocketMilling.SetAttribute("ForwardOrBackwardMilling", CHoleVar.PocketMillingParam.ForwardOrBackwardMilling.ToString());
                paramPocketMilling.SetAttribute("IsInnerCraftEnable", CHoleVar.PocketMillingParam.IsInnerCraftEnable.ToString());
                paramPocketMilling.SetAttribute("InnerDepth", CHoleVar.PocketMillingParam.InnerDepth.ToString());
                paramPocketMilling.SetAttribute("InnerHeight", CHoleVar.PocketMillingParam.InnerHeight.ToString());
                paramPocketMilling.SetAttribute("MachiningSpeed", CHoleVar.PocketMillingParam.MachiningSpeed.ToString());
                paramPocketMilling.SetAttribute("InnerCraftToolNo", CHoleVar.PocketMillingParam.InnerCraftToolNo.ToString());
                paramPocketMilling.SetAttribute("IsSinglySet", CHoleVar.PocketMillingParam.IsSinglySet.ToString());
                paramPocketMilling.SetAttribute("Radius1", CHoleVar.PocketMillingParam.Radius1.ToString());
                paramPocketMilling.SetAttribute("Radius2", CHoleVar.PocketMillingParam.Radius2.ToString());
                paramPocketMilling.SetAttribute("Radius3", CHoleVar.PocketMillingParam.Radius3.ToString());
                paramPocketMilling.SetAttribute("Radius4", CHoleVar.PocketMillingParam.Radius4.ToString());
                paramPocketMilling.SetAttribute("PocketMillingType", CHoleVar.PocketMillingParam.PocketMillingType.ToString());
                //生成XML数据
                if (CHoleVar.PocketMillingParam.AutoLine != null)
                {
                    paramPocketMilling.SetAttribute("NeedAutoLine", CHoleVar.PocketMillingParam.AutoLine.NeedAutoLine.ToString());
                    paramPocketMilling.SetAttribute("AutoLineDistance", CHoleVar.PocketMillingParam.AutoLine.AutoLineDistance.ToString());
                    paramPocketMilling.SetAttribute("InLineAngle", CHoleVar.PocketMillingParam.AutoLine.InLineAngle.ToString());
                    paramPocketMilling.SetAttribute("InLineLen", CHoleVar.PocketMillingParam.AutoLine.InLineLen.ToString());
                    paramPocketMilling.SetAttribute("OutLineAngle", CHoleVar.PocketMillingParam.AutoLine.OutLineAngle.ToString());
                    paramPocketMilling.SetAttribute("OutLineLen", CHoleVar.PocketMillingParam.AutoLine.OutLineLen.ToString());
                }
                xmlRootElement.AppendChild(paramPocketMilling);
            }
            {
                XmlElement xeDoorKeyHoleParam = GetDoorKeyHoleParamXmlElementFromParam(xmlDoc, CHoleVar.DoorKeyHoleParam);
                xmlRootElement.AppendChild(xeDoorKeyHoleParam);
            }
            {
                // Each door-handle entry whose PassChecked is true produces its own element, in
                // dictionary enumeration order. Unchecked entries are skipped, so the file can
                // hold zero, one or several door-handle elements.
                if (CHoleVar.DoorHandleParamDic.Count > 0)
                {
                    foreach (DoorHandlesType doorHandlesType in CHoleVar.DoorHandleParamDic.Keys)
                    {
                        if (CHoleVar.DoorHandleParamDic[doorHandlesType].PassChecked)
                        {
                            XmlElement xeDoorHandleParam = GetDoorHandleParamXmlElementFromParam(xmlDoc, CHoleVar.DoorHandleParamDic[doorHandlesType]);
                            xmlRootElement.AppendChild(xeDoorHandleParam);
                        }
                    }
                }
            }
            {
                // The straightener, hinge-pair, hinge, door lock, closer, lock-bottom, Lamello and
                // heaven-earth groups that follow each contribute exactly one element from their
                // helpers.
                XmlElement xeDoorStraightenerParam = GetDoorStraightenerParamXmlElementFromParam(xmlDoc, CHoleVar.DoorStraightenerParam);
                xmlRootElement.AppendChild(xeDoorStraightenerParam);
            }
            {
                // The hinge-pair element helper is passed an empty string as its third argument,
                // as the slot and Lamello helpers are.
                XmlElement xeDoorGemelParam = GetCDoorGemelParamXmlElementFromParam(xmlDoc, CHoleVar.DoorGemelParam, "");
                xmlRootElement.AppendChild(xeDoorGemelParam);
            }
            {
                XmlElement xeDoorHingesParam = GetDoorHingesParamXmlElementFromParam(xmlDoc, CHoleVar.DoorHingeParam);
                xmlRootElement.AppendChild(xeDoorHingesParam);
            }
            {
                XmlElement xeDoorLockParam = GetDoorLockParamXmlElementFromParam(xmlDoc, CHoleVar.DoorLockParam);
                xmlRootElement.AppendChild(xeDoorLockParam);
            }
            {
                XmlElement xeDoorCloserParam = GetDoorCloserParamXmlElementFromParam(xmlDoc, CHoleVar.DoorCloserParam);
                xmlRootElement.AppendChild(xeDoorCloserParam);
            }
            {
                // The lock-bottom element comes from GetLockParamXmlElementFromParam below, and
                // its attributes can be read back with GetLockParamFromXmlElement.
                XmlElement xeLockParam = GetLockParamXmlElementFromParam(xmlDoc, CHoleVar.LockParam);
                xmlRootElement.AppendChild(xeLockParam);
            }
            {
                XmlElement xeLamelloParam = GetLamelloParamXmlElementFromParam(xmlDoc, CHoleVar.LamelloParam, "");
                xmlRootElement.AppendChild(xeLamelloParam);
            }
            {
                XmlElement xeHeavenEarthSideParam = GetHeavenEarthSideParamXmlElementFromParam(xmlDoc, CHoleVar.HeavenEarthSideParam);
                xmlRootElement.AppendChild(xeHeavenEarthSideParam);
            }
            {
                XmlElement xeHeavenEarthUpParam = GetHeavenEarthUpParamXmlElementFromParam(xmlDoc, CHoleVar.HeavenEarthUpParam);

                xmlRootElement.AppendChild(xeHeavenEarthUpParam);
            }
            {
                //----------DXF加工-------
                XmlElement xeDxfMillingParam = GetDxfProcessingParamXmlElementFromParam(xmlDoc, CHoleVar.DxfMillingParam);
                xmlRootElement.AppendChild(xeDxfMillingParam);
            }
            {
                // Skeletal-line groups follow the same rule as door handles: there is one element
                // per entry with PassChecked set, and none for unchecked entries.
                if (CHoleVar.SkeletalLineParamDic.Count > 0)
                {
                    foreach (SkeletalLineStyleEnum skeletalLineStyleEnum in CHoleVar.SkeletalLineParamDic.Keys)
                    {
                        if (CHoleVar.SkeletalLineParamDic[skeletalLineStyleEnum].PassChecked)
                        {
                            XmlElement xeMillingParam = GetSkeletalProcessingParamXmlElementFromParam(xmlDoc, CHoleVar.SkeletalLineParamDic[skeletalLineStyleEnum]);
                            xmlRootElement.AppendChild(xeMillingParam);
                        }
                    }
                }
            }
            {
                //----------骨架门板(T型骨架L型骨架底骨架)-------
                XmlElement xeMillingParam = GetSkeletonDoorBoardTParamXmlElementFromParam(xmlDoc, CHoleVar.SkeletonDoorBoardTParam);
                xmlRootElement.AppendChild(xeMillingParam);
            }
            {
                //----------骨架门板(L型骨架)-------
                XmlElement xeMillingParam = ParamToSkeletalBoardL.GetProcessingParamXmlElementFromParam(xmlDoc, CHoleVar.SkeletonDoorBoardLParam);
                xmlRootElement.AppendChild(xeMillingParam);
            }
            {
                //----------窗帘板-------
                XmlElement xeWindowBlindParam = GetWindowBlindsParamXmlElementFromParam(xmlDoc, CHoleVar.WindowBlindParam);
                xmlRootElement.AppendChild(xeWindowBlindParam);
            }
            {
                //----------腰部锁榫-------
                XmlElement xeWaistDowelParam = GetWaistDowelsParamXmlElementFromParam(xmlDoc, CHoleVar.WaistDowelParam);
                xmlRootElement.AppendChild(xeWaistDowelParam);
            }
            {
                //----------燕尾榫-------
                XmlElement xeDovetailParam = GetDovetailParamXmlElementFromParam(xmlDoc, CHoleVar.DovetailParam);
                xmlRootElement.AppendChild(xeDovetailParam);
            }
            {
                //----------榫头刀口-------
                XmlElement xeTenonJointKnifeParam = GetTenonJointKnifeParamXmlElementFromParam(xmlDoc, CHoleVar.TenonJointKnifeParam);
                xmlRootElement.AppendChild(xeTenonJointKnifeParam);
            }
            {
                //----------自定义图纸保存-------
                XmlElement xeCustomDiagramParam = GetCustomDiagramParamXmlElementFromParam(xmlDoc, CHoleVar.CustomDiagramParam, Vector3.Zero);
                xmlRootElement.AppendChild(xeCustomDiagramParam);
            }
            // The fully populated root becomes the document element only here, after all groups
            // have been appended.
            xmlDoc.AppendChild(xmlRootElement);
            try
            {
                // The target folder is derived from the file path and created before saving, so a
                // path into a folder that does not exist yet can still be written.
                FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(fileHoleXMLPath));
                xmlDoc.Save(fileHoleXMLPath);
                // The flag is set before the log call. An exception thrown while logging is caught
                // below, but the method still returns true.
                result = true;
                // Writes a localized "saved hole parameters" message, falling back to the literal
                // text, followed by the saved path.
                Obledex.Phoenix.LogService.Log.Write("Inner", Obledex.Phoenix.Localization.Localizer.LS("netOrder.Log.SaveHoleParamC", "保存孔位参数：") + fileHoleXMLPath + "\r\n", null);
            }
            catch (Exception e)
            {
                // Any exception from folder creation, Save or logging ends up here. The path and
                // the exception message are logged as a warning, and the method returns whatever
                // result holds at that point.
                Obledex.Phoenix.LogService.Log.Warning(fileHoleXMLPath + "\r\n" + e.Message, null);
            }
            return result;
        }

        //修正箭头所在的平面
        private static OperatePlaneFlags CheckArrowFace(OperatePlaneFlags direction, OperatePlaneFlags arrowFace)
        {
            // Remaps the arrow face depending on the direction face. For a Left or Right
            // direction, an arrow on Left becomes Front and an arrow on Right becomes Back. For a
            // Front or Back direction, Front becomes Left and Back becomes Right. Example:
            // direction RightFace with arrowFace LeftFace returns FrontFace.
            switch (direction)
            {
                case OperatePlaneFlags.LeftFace:
                case OperatePlaneFlags.RightFace:
                    if (arrowFace == OperatePlaneFlags.LeftFace)
                    {
                        arrowFace = OperatePlaneFlags.FrontFace;
                    }
                    else if (arrowFace == OperatePlaneFlags.RightFace)
                    {
                        arrowFace = OperatePlaneFlags.BackFace;
                    }
                    // Within a Left/Right direction, an arrow already on Front, Back, Up or Down
                    // is returned unchanged.
                    break;
                case OperatePlaneFlags.FrontFace:
                case OperatePlaneFlags.BackFace:
                    if (arrowFace == OperatePlaneFlags.FrontFace)
                    {
                        arrowFace = OperatePlaneFlags.LeftFace;
                    }
                    else if (arrowFace == OperatePlaneFlags.BackFace)
                    {
                        arrowFace = OperatePlaneFlags.RightFace;
                    }
                    break;
                // Directions other than the four side faces, including combined flag values that
                // match no case, return the arrow face unchanged.
                default:
                    break;
            }
            return arrowFace;
        }

        /// <summary>
        /// 根据参数创建锁底XML节点
        /// </summary>
        /// <param name="xmlDoc">XML文档对象</param>
        /// <param name="lockParamSource">锁底参数</param>
        /// <returns>生成的对应锁底XML节点类型值</returns>
        public static XmlElement GetLockParamXmlElementFromParam(XmlDocument xmlDoc, CLockParam lockParamSource)
        {
            // The element is always named "LockParam", whatever the variable is called. All
            // attributes are written every time, and none is optional.
            XmlElement paramObliqueSlot = xmlDoc.CreateElement("LockParam");
            {
                // The three face values are written as enum names. A combined flag value becomes a
                // comma-separated list of names, which Enum.TryParse in the reader accepts.
                paramObliqueSlot.SetAttribute("CurFace", lockParamSource.CurFace.ToString());
                paramObliqueSlot.SetAttribute("DirectionFace", lockParamSource.DirectionFace.ToString());
                paramObliqueSlot.SetAttribute("ArrowFace", lockParamSource.ArrowFace.ToString());
                paramObliqueSlot.SetAttribute("DistanceForArrowFace", lockParamSource.DistanceForArrowFace.ToString());
                paramObliqueSlot.SetAttribute("DistanceForDirectionFace", lockParamSource.DistanceForDirectionFace.ToString());
                // IsOblique, IsMirrorX, IsMirrorY and IsProcess are written as "True"/"False",
                // which bool.TryParse in the reader parses without regard to case.
                paramObliqueSlot.SetAttribute("IsOblique", lockParamSource.IsOblique.ToString());
                paramObliqueSlot.SetAttribute("IsMirrorX", lockParamSource.IsMirrorX.ToString());
                paramObliqueSlot.SetAttribute("IsMirrorY", lockParamSource.IsMirrorY.ToString());
                paramObliqueSlot.SetAttribute("Direction", lockParamSource.Direction.ToString());
                paramObliqueSlot.SetAttribute("DepthLeave", lockParamSource.DepthLeave.ToString());
                paramObliqueSlot.SetAttribute("DeepDepth", lockParamSource.DeepDepth.ToString());
                paramObliqueSlot.SetAttribute("ShallowDepth", lockParamSource.ShallowDepth.ToString());
                paramObliqueSlot.SetAttribute("NarrowLength", lockParamSource.NarrowLength.ToString());
                paramObliqueSlot.SetAttribute("WideLength", lockParamSource.WideLength.ToString());
                paramObliqueSlot.SetAttribute("WideWidth", lockParamSource.WideWidth.ToString());
                paramObliqueSlot.SetAttribute("NarrowWidth", lockParamSource.NarrowWidth.ToString());
                paramObliqueSlot.SetAttribute("IsProcess", lockParamSource.IsProcess.ToString());
                // A null MachineId is written as an empty attribute, so the attribute is always
                // present. A reader asked for MachineId then gets "" instead of null.
                paramObliqueSlot.SetAttribute("MachineId", lockParamSource.MachineId == null ? "".ToString() : lockParamSource.MachineId.ToString());
                // ObliqueCraftType is an integer value here and is read back with int.TryParse.
                paramObliqueSlot.SetAttribute("ObliqueCraftType", lockParamSource.ObliqueCraftType.ToString());
                paramObliqueSlot.SetAttribute("ObliqueDepth", lockParamSource.ObliqueDepth.ToString());
                paramObliqueSlot.SetAttribute("ObliqueLength", lockParamSource.ObliqueLength.ToString());
                // ToolNum is written through ToString(), and the reader assigns the attribute text
                // back directly.
                paramObliqueSlot.SetAttribute("ToolNum", lockParamSource.ToolNum.ToString());
            }
            return paramObliqueSlot;
        }
        /// <summary>
        /// 根据XML节点生成对应锁底参数
        /// </summary>
        /// <param name="nodeHole"></param>
        /// <returns></returns>
        public static CLockParam GetLockParamFromXmlElement(XmlNode nodeHole, bool needMachineId)
        {
            // The node must be an element. Any other node type throws InvalidCastException here,
            // and a null node leads to a NullReferenceException at the first GetAttribute.
            XmlElement element = (XmlElement)nodeHole;
            CLockParam lockParam = new CLockParam();
            bool bIsMirrorX = false;
            // A missing attribute gives GetAttribute an empty string. TryParse then fails and the
            // out value is false, so a missing mirror or process flag reads as false.
            bool.TryParse(element.GetAttribute("IsMirrorX"), out bIsMirrorX);
            lockParam.IsMirrorX = bIsMirrorX;
            bool bIsMirrorY = false;
            bool.TryParse(element.GetAttribute("IsMirrorY"), out bIsMirrorY);
            lockParam.IsMirrorY = bIsMirrorY;
            bool okIsProcess = false;
            bool.TryParse(element.GetAttribute("IsProcess"), out okIsProcess);
            lockParam.IsProcess = okIsProcess;

            // IsOblique is assigned only when the attribute exists. Otherwise it keeps whatever
            // value new CLockParam() gave it.
            if (element.HasAttribute("IsOblique"))
            {
                bool isOblique = false;
                bool.TryParse(element.GetAttribute("IsOblique"), out isOblique);
                lockParam.IsOblique = isOblique;
            }
            // intValue and douValue are reused for every numeric attribute. TryParse sets the out
            // value to 0 on failure, so a missing or malformed number always yields 0, never the
            // previous attribute's value.
            int intValue = 0;
            double douValue = 0.0;
            // Direction is set only when the text parses as a LockDirection name or number.
            // Otherwise the constructor default remains.
            if (Enum.TryParse(element.GetAttribute("Direction"), out LockDirection elementDir))
            {
                lockParam.Direction = elementDir;
            }
            // Files carrying IsBackFace take this branch. In it, CurFace comes from IsBackFace; ArrowFace,
            // DirectionFace, the two distances, DepthLeave and MachineId are not read into the
            // returned object, so they keep their defaults there.
            if (element.HasAttribute("IsBackFace"))
            {
                bool isBack = false;
                bool.TryParse(element.GetAttribute("IsBackFace"), out isBack);
                // An IsBackFace of "False", or text that does not parse, gives UpFace, and "True"
                // gives DownFace. For example, IsBackFace="true" gives CurFace = DownFace.
                if (!isBack)
                    lockParam.CurFace = OperatePlaneFlags.UpFace;
                else
                    lockParam.CurFace = OperatePlaneFlags.DownFace;
            }
            else
            {
                // Each face is assigned only on a successful parse, so a missing or unknown face
                // name leaves the constructor default in place.
                if (Enum.TryParse(element.GetAttribute("CurFace"), out OperatePlaneFlags elementCurFace))
                {
                    lockParam.CurFace = elementCurFace;
                }
                if (Enum.TryParse(element.GetAttribute("ArrowFace"), out OperatePlaneFlags elementAF))
                {
                    lockParam.ArrowFace = elementAF;
                }
                if (Enum.TryParse(element.GetAttribute("DirectionFace"), out OperatePlaneFlags elementDF))
                {
                    lockParam.DirectionFace = elementDF;
                }
                // Missing or malformed distances and DepthLeave become 0 through TryParse, not the
                // constructor default.
                double.TryParse(element.GetAttribute("DistanceForDirectionFace"), out douValue);
                lockParam.DistanceForDirectionFace = douValue;
                double.TryParse(element.GetAttribute("DistanceForArrowFace"), out douValue);
                lockParam.DistanceForArrowFace = douValue;
                double.TryParse(element.GetAttribute("DepthLeave"), out douValue);
                lockParam.DepthLeave = douValue;
                // MachineId is read only when the caller passes needMachineId and the attribute
                // exists. Otherwise the object's default value stays.
                if (needMachineId)
                {
                    if (element.HasAttribute("MachineId"))
                    {
                        lockParam.MachineId = element.GetAttribute("MachineId");
                    }
                }
            }
            // These six dimensions are read in both branches and become 0 when absent or
            // malformed.
            double.TryParse(element.GetAttribute("DeepDepth"), out douValue);
            lockParam.DeepDepth = douValue;
            double.TryParse(element.GetAttribute("ShallowDepth"), out douValue);
            lockParam.ShallowDepth = douValue;
            double.TryParse(element.GetAttribute("WideLength"), out douValue);
            lockParam.WideLength = douValue;
            double.TryParse(element.GetAttribute("WideWidth"), out douValue);
            lockParam.WideWidth = douValue;
            double.TryParse(element.GetAttribute("NarrowLength"), out douValue);
            lockParam.NarrowLength = douValue;
            double.TryParse(element.GetAttribute("NarrowWidth"), out douValue);
            lockParam.NarrowWidth = douValue;
            // The oblique fields are guarded by HasAttribute. Elements without them keep
            // constructor defaults, while a present but malformed value becomes 0.
            if (element.HasAttribute("ObliqueCraftType"))
            {
                int.TryParse(element.GetAttribute("ObliqueCraftType"), out intValue);
                lockParam.ObliqueCraftType = intValue;
            }
            if (element.HasAttribute("ObliqueDepth"))
            {
                double.TryParse(element.GetAttribute("ObliqueDepth"), out douValue);
                lockParam.ObliqueDepth = douValue;
            }
            if (element.HasAttribute("ObliqueLength"))
            {
                double.TryParse(element.GetAttribute("ObliqueLength"), out douValue);
                lockParam.ObliqueLength = douValue;
            }
            if (element.HasAttribute("ToolNum"))
            {
                // ToolNum is copied as raw text without any parsing or validation.
                lockParam.ToolNum = element.GetAttribute("ToolNum");
            }
            return lockParam;
        }

        /// <summary>
        /// 根据Xml节点生成槽孔参数(老版本槽孔----为了兼容9系列本地单机生产)
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static CSlotParam GetSlotParamFromXmlElement(XmlElement element)
        {
            // Only ChangeableFactor, SlotLen, IsDistanceMiddle and DepthLeave are read. Every
            // other slot field keeps the value new CSlotParam() gave it.
            CSlotParam paramSlot = new CSlotParam();
            if (element.HasAttribute("ChangeableFactor"))
            {
                // If the attribute is present and parses, that value is used. If it is present but
                // unparseable, even empty, the result is YAndZAndRadius. If it is absent, the
                // constructor default stays.
                if (Enum.TryParse(element.GetAttribute("ChangeableFactor"), out ChangeableFactor changeableFactor))
                {
                    paramSlot.ChangeableFactor = changeableFactor;
                }
                else
                {
                    paramSlot.ChangeableFactor = ChangeableFactor.YAndZAndRadius;
                }
            }
            if (element.HasAttribute("SlotLen"))
            {
                // double.Parse, unlike TryParse, throws FormatException on text that is not a
                // number, and the exception reaches the caller. An empty SlotLen attribute
                // therefore throws instead of giving 0.
                paramSlot.SlotLen = double.Parse(element.GetAttribute("SlotLen"));
            }
            if (element.HasAttribute("IsDistanceMiddle"))
            {
                // bool.Parse throws on anything other than "True" or "False" in any case, so a
                // malformed IsDistanceMiddle aborts the whole read.
                paramSlot.IsDistanceMiddle = bool.Parse(element.GetAttribute("IsDistanceMiddle"));
            }
            if (element.HasAttribute("DepthLeave"))
            {
                // DepthLeave uses TryParse, so here a malformed or empty value becomes 0 instead
                // of throwing.
                double.TryParse(element.GetAttribute("DepthLeave"), out double douValue);
                paramSlot.DepthLeave = douValue;
            }
            return paramSlot;
        }
    }
}
