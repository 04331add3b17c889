/*
 * Converts four kinds of machining parameter objects to XML elements and back: door closer,
 * heaven-earth side hinge, heaven-earth up hinge, and skeletal (edge-slot) line. Each kind has a
 * writer and a reader. The writer creates a named element on the given document and stores each
 * property as an attribute under the property's name, with some lists added as child elements. The
 * reader casts the node to XmlElement, builds a fresh parameter object and fills it from those
 * same attribute names. All readers handle direction and arrow face through CheckArrowFace. All
 * readers use a needMachineId flag to decide whether machine-id strings are loaded. Writers only
 * create the element, so the caller has to append it somewhere.
 */
using System;
using System.Xml;
using netToolLib;
using netModel.Enum;
using netModel.OrderParam.door;

using netModel.Function;
using netModel.OrderParam;
using System.Collections.Generic;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;

using netModel.OrderParam.general;
using netModel.OrderParam.hardware;
using netModel.OrderParam.ImportOrder;
using netModel.netHole.cabinet;
using netModel.OrderParam.hinge;
using netModel.OrderParam.tool;
using Cnc.Cabinet;
using netModel.config;
using netModel.OrderParam.PointStubbing;
using netModel.OrderParam.GrooveSlot;
using DRAMEVOOrderPlugin;
using netModel.OrderParam.PointSideHole;
using netModel.OrderParam.Utilities;
using netModel.netHole.Operations;
using netModel.Utilities;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 订单处理辅助类
    /// </summary>
    public partial class COrderHelper
    {

        #region 门锁门吸暗藏拉手门撑应铰

        /// <summary>
        /// Builds a detached "DoorCloserParam" element; CreateElement does not insert it into
        /// xmlDoc, so the caller must append it. Every attribute name here must match what
        /// GetDoorCloserParamFromXmlElement reads, so renaming one means changing both methods.
        /// Enum values are written by name, while numbers and booleans are written with ToString.
        /// </summary>
        public static System.Xml.XmlElement GetDoorCloserParamXmlElementFromParam(System.Xml.XmlDocument xmlDoc, CDoorCloserParam doorCloserParam)
        {
            System.Xml.XmlElement ndDoorCloserParam = xmlDoc.CreateElement("DoorCloserParam");

            // ToString here and double.Parse/bool.Parse in the readers both use the current
            // culture, so XML written under one decimal separator must be read back under the same
            // culture.
            ndDoorCloserParam.SetAttribute("CurFace", doorCloserParam.CurFace.ToString());
            ndDoorCloserParam.SetAttribute("ArrowFace", doorCloserParam.ArrowFace.ToString());
            ndDoorCloserParam.SetAttribute("Direction", doorCloserParam.Direction.ToString());
            ndDoorCloserParam.SetAttribute("ZDirDatumFace", doorCloserParam.ZDirDatumFace.ToString());
            ndDoorCloserParam.SetAttribute("CloserType", doorCloserParam.CloserType.ToString());
            ndDoorCloserParam.SetAttribute("IsInMiddleZ", doorCloserParam.IsInMiddleZ.ToString());
            ndDoorCloserParam.SetAttribute("Depth", doorCloserParam.Depth.ToString());
            ndDoorCloserParam.SetAttribute("DepthInner", doorCloserParam.DepthInner.ToString());
            ndDoorCloserParam.SetAttribute("DistanceXUp", doorCloserParam.DistanceXUp.ToString());
            ndDoorCloserParam.SetAttribute("Length", doorCloserParam.Length.ToString());
            ndDoorCloserParam.SetAttribute("LengthInner", doorCloserParam.LengthInner.ToString());
            ndDoorCloserParam.SetAttribute("SideToDownPanel", doorCloserParam.SideToDownPanel.ToString());
            ndDoorCloserParam.SetAttribute("Width", doorCloserParam.Width.ToString());
            ndDoorCloserParam.SetAttribute("WidthInner", doorCloserParam.WidthInner.ToString());
            // The three machine-id strings are stored unchanged; the reader only restores them
            // when its needMachineId argument is true.
            ndDoorCloserParam.SetAttribute("MachineId", doorCloserParam.MachineId);
            ndDoorCloserParam.SetAttribute("OutMachineId", doorCloserParam.OutMachineId);
            ndDoorCloserParam.SetAttribute("InnerMachineId", doorCloserParam.InnerMachineId);
            ndDoorCloserParam.SetAttribute("InnerToOutDistance", doorCloserParam.InnerToOutDistance.ToString());
            ndDoorCloserParam.SetAttribute("IsClearAnglePrior", doorCloserParam.IsClearAnglePrior.ToString());
            ndDoorCloserParam.SetAttribute("IsNotSymmetry", doorCloserParam.IsNotSymmetry.ToString());
            ndDoorCloserParam.SetAttribute("HasExtSlot", doorCloserParam.HasExtSlot.ToString());
            ndDoorCloserParam.SetAttribute("ExtSlotBiasLong", doorCloserParam.ExtSlotBiasLong.ToString());
            ndDoorCloserParam.SetAttribute("ExtSlotBiasWidth", doorCloserParam.ExtSlotBiasWidth.ToString());
            ndDoorCloserParam.SetAttribute("ExtSlotDepth", doorCloserParam.ExtSlotDepth.ToString());
            ndDoorCloserParam.SetAttribute("ExtSlotLength", doorCloserParam.ExtSlotLength.ToString());
            ndDoorCloserParam.SetAttribute("ExtSlotWidth", doorCloserParam.ExtSlotWidth.ToString());
            ndDoorCloserParam.SetAttribute("ToolNoClearEdge", doorCloserParam.ToolNoClearEdge.ToString());
            ndDoorCloserParam.SetAttribute("ToolNoInner", doorCloserParam.ToolNoInner.ToString());
            ndDoorCloserParam.SetAttribute("ToolNo", doorCloserParam.ToolNo.ToString());
            ndDoorCloserParam.SetAttribute("ExtSlotToolNo", doorCloserParam.ExtSlotToolNo.ToString());
            ndDoorCloserParam.SetAttribute("ExtSlotToolNoClearEdge", doorCloserParam.ExtSlotToolNoClearEdge.ToString());
            ndDoorCloserParam.SetAttribute("ForwardOrBackwardMilling", doorCloserParam.ForwardOrBackwardMilling.ToString());
            // The MachineIdList child is written only when the dictionary has entries, so a null
            // dictionary and an empty one produce the same XML. Both read back as an empty
            // dictionary. For example, two entries give one MachineIdList with two MachineId
            // children, each holding MachineStyle (the enum name) and Id.
            if (doorCloserParam.MachineIdDic != null && doorCloserParam.MachineIdDic.Count > 0)
            {
                System.Xml.XmlElement nodeMachineIdList = xmlDoc.CreateElement("MachineIdList");
                foreach (var p in doorCloserParam.MachineIdDic)
                {
                    System.Xml.XmlElement nodeMachineId = xmlDoc.CreateElement("MachineId");
                    nodeMachineId.SetAttribute("MachineStyle", p.Key.ToString());
                    nodeMachineId.SetAttribute("Id", p.Value.ToString());
                    nodeMachineIdList.AppendChild(nodeMachineId);
                }
                ndDoorCloserParam.AppendChild(nodeMachineIdList);
            }

            return ndDoorCloserParam;
        }

        /// <summary>
        /// Rebuilds a CDoorCloserParam from an element written by the method above; a node that is
        /// not an XmlElement makes the cast throw. The eight size attributes from DistanceXUp to
        /// DepthInner are mandatory, and double.Parse throws when one is missing or malformed. The
        /// remaining numeric and boolean fields are checked with HasAttribute and otherwise keep
        /// the constructor's defaults, so elements written without them still load.
        /// </summary>
        public static CDoorCloserParam GetDoorCloserParamFromXmlElement(System.Xml.XmlNode nodeDoorLock, bool needMachineId)
        {
            System.Xml.XmlElement ndDoorLock = (System.Xml.XmlElement)nodeDoorLock;
            CDoorCloserParam doorLock = new CDoorCloserParam();
            OperatePlaneFlags tmpDir;
            // When the attribute is missing or invalid, Enum.TryParse sets tmpDir to the enum's
            // default value. That value is still passed to CheckArrowFace below.
            if (Enum.TryParse(ndDoorLock.GetAttribute("Direction"), out tmpDir))
            {
                doorLock.Direction = tmpDir;
            }
            OperatePlaneFlags tmpArrowFace;
            if (Enum.TryParse(ndDoorLock.GetAttribute("ArrowFace"), out tmpArrowFace))
            {
                doorLock.ArrowFace = tmpArrowFace;
            }
            // This replaces the ArrowFace assigned just above with whatever CheckArrowFace returns
            // for the parsed direction and arrow face. Both TryParse calls must therefore run
            // before this line.
            doorLock.ArrowFace = CheckArrowFace(tmpDir, tmpArrowFace);

            OperatePlaneFlags tmpSide;
            if (Enum.TryParse(ndDoorLock.GetAttribute("CurFace"), out tmpSide))
            {
                doorLock.CurFace = tmpSide;
            }
            // ZReferenceFace takes precedence over ZDirDatumFace. If ZReferenceFace is present but
            // unparseable, ZDirDatumFace is not consulted and the property keeps its default. The
            // Back initializer never reaches the object, because TryParse always assigns its out
            // argument.
            OperatePlaneFlags refFace = OperatePlaneFlags.Back;
            if (ndDoorLock.HasAttribute("ZReferenceFace"))
            {
                if (Enum.TryParse(ndDoorLock.GetAttribute("ZReferenceFace"), out refFace))
                {
                    doorLock.ZDirDatumFace = refFace;
                }
            }
            else if (Enum.TryParse(ndDoorLock.GetAttribute("ZDirDatumFace"), out refFace))
            {
                doorLock.ZDirDatumFace = refFace;
            }
            // CloserType is optional in effect: a missing or unknown name leaves the object's
            // default type.
            CloserTypeEnum closerType;
            if (Enum.TryParse(ndDoorLock.GetAttribute("CloserType"), out closerType))
            {
                doorLock.CloserType = closerType;
            }
            // These eight dimensions have no presence check, so XML lacking any of them cannot be
            // loaded.
            doorLock.DistanceXUp = double.Parse(ndDoorLock.GetAttribute("DistanceXUp"));
            doorLock.Length = double.Parse(ndDoorLock.GetAttribute("Length"));
            doorLock.LengthInner = double.Parse(ndDoorLock.GetAttribute("LengthInner"));
            doorLock.SideToDownPanel = double.Parse(ndDoorLock.GetAttribute("SideToDownPanel"));
            doorLock.Width = double.Parse(ndDoorLock.GetAttribute("Width"));
            doorLock.WidthInner = double.Parse(ndDoorLock.GetAttribute("WidthInner"));
            doorLock.Depth = double.Parse(ndDoorLock.GetAttribute("Depth"));
            doorLock.DepthInner = double.Parse(ndDoorLock.GetAttribute("DepthInner"));
            if (ndDoorLock.HasAttribute("IsClearAnglePrior"))
            {
                doorLock.IsClearAnglePrior = bool.Parse(ndDoorLock.GetAttribute("IsClearAnglePrior"));
            }
            if (ndDoorLock.HasAttribute("InnerToOutDistance"))
            {
                doorLock.InnerToOutDistance = double.Parse(ndDoorLock.GetAttribute("InnerToOutDistance"));
            }
            if (ndDoorLock.HasAttribute("IsNotSymmetry"))
            {
                doorLock.IsNotSymmetry = bool.Parse(ndDoorLock.GetAttribute("IsNotSymmetry"));
            }
            // With needMachineId false, the three id strings keep the object's defaults.
            // MachineIdDic below is still loaded either way.
            if (needMachineId)
            {
                if (ndDoorLock.HasAttribute("MachineId"))
                {
                    doorLock.MachineId = ndDoorLock.GetAttribute("MachineId");
                }
                if (ndDoorLock.HasAttribute("OutMachineId"))
                {
                    doorLock.OutMachineId = ndDoorLock.GetAttribute("OutMachineId");
                }
                if (ndDoorLock.HasAttribute("InnerMachineId"))
                {
                    doorLock.InnerMachineId = ndDoorLock.GetAttribute("InnerMachineId");
                }
            }
            if (ndDoorLock.HasAttribute("IsInMiddleZ"))
            {
                doorLock.IsInMiddleZ = bool.Parse(ndDoorLock.GetAttribute("IsInMiddleZ"));
            }

            // The three tool numbers are read without a HasAttribute check, so an absent attribute
            // overwrites the constructor default. ExtSlotToolNo and ExtSlotToolNoClearEdge below
            // are only read when present.
            doorLock.ToolNo = ndDoorLock.GetAttribute("ToolNo");
            doorLock.ToolNoInner = ndDoorLock.GetAttribute("ToolNoInner");
            doorLock.ToolNoClearEdge = ndDoorLock.GetAttribute("ToolNoClearEdge");

            // A fresh dictionary is assigned before the optional list is read. An element without
            // MachineIdList therefore yields an empty, non-null dictionary.
            doorLock.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
            if (ndDoorLock.HasAttribute("HasExtSlot"))
            {
                doorLock.HasExtSlot = bool.Parse(ndDoorLock.GetAttribute("HasExtSlot"));
            }
            if (ndDoorLock.HasAttribute("ExtSlotBiasLong"))
            {
                doorLock.ExtSlotBiasLong = double.Parse(ndDoorLock.GetAttribute("ExtSlotBiasLong"));
            }
            if (ndDoorLock.HasAttribute("ExtSlotBiasWidth"))
            {
                doorLock.ExtSlotBiasWidth = double.Parse(ndDoorLock.GetAttribute("ExtSlotBiasWidth"));
            }
            if (ndDoorLock.HasAttribute("ExtSlotDepth"))
            {
                doorLock.ExtSlotDepth = double.Parse(ndDoorLock.GetAttribute("ExtSlotDepth"));
            }
            if (ndDoorLock.HasAttribute("ExtSlotLength"))
            {
                doorLock.ExtSlotLength = double.Parse(ndDoorLock.GetAttribute("ExtSlotLength"));
            }
            if (ndDoorLock.HasAttribute("ExtSlotWidth"))
            {
                doorLock.ExtSlotWidth = double.Parse(ndDoorLock.GetAttribute("ExtSlotWidth"));
            }
            if (ndDoorLock.HasAttribute("ExtSlotToolNo"))
            {
                doorLock.ExtSlotToolNo = ndDoorLock.GetAttribute("ExtSlotToolNo");
            }
            if (ndDoorLock.HasAttribute("ExtSlotToolNoClearEdge"))
            {
                doorLock.ExtSlotToolNoClearEdge = ndDoorLock.GetAttribute("ExtSlotToolNoClearEdge");
            }
            if (ndDoorLock.HasAttribute("ForwardOrBackwardMilling"))
            {
                // ForwardOrBackwardMilling is an integer, so a value written from anything other
                // than an int's ToString makes int.Parse throw.
                doorLock.ForwardOrBackwardMilling = int.Parse(ndDoorLock.GetAttribute("ForwardOrBackwardMilling"));
            }

            // The relative XPath "MachineIdList" matches only direct children, and
            // SelectSingleNode takes the first one if there are several.
            System.Xml.XmlElement nodeMachineIdList = (System.Xml.XmlElement)ndDoorLock.SelectSingleNode("MachineIdList");
            if (nodeMachineIdList != null)
            {
                foreach (System.Xml.XmlElement item in nodeMachineIdList.SelectNodes("MachineId"))
                {
                    // Enum.Parse throws on an unknown style name, and Dictionary.Add throws on a
                    // repeated style. One bad or duplicate entry therefore fails the whole load.
                    var machineStyle = (MachineStyleEnum)Enum.Parse(typeof(MachineStyleEnum), item.GetAttribute("MachineStyle"));
                    var machineId = item.GetAttribute("Id");
                    doorLock.MachineIdDic.Add(machineStyle, machineId);
                }
            }
            return doorLock;
        }
        #endregion

        #region 天地侧板铰

        /// <summary>
        /// Writes a detached "HeavenEarthSideParam" element with no child elements and no
        /// machine-id dictionary. The ToolNum property is stored under the attribute name "ToolNo",
        /// while ToolNumClearEdge keeps its own name; the reader maps "ToolNo" back to ToolNum.
        /// </summary>
        public static System.Xml.XmlElement GetHeavenEarthSideParamXmlElementFromParam(System.Xml.XmlDocument xmlDoc, CHeavenEarthSideParam objParam)
        {
            System.Xml.XmlElement ndParam = xmlDoc.CreateElement("HeavenEarthSideParam");
            ndParam.SetAttribute("Direction", objParam.Direction.ToString());
            ndParam.SetAttribute("CurFace", objParam.CurFace.ToString());
            ndParam.SetAttribute("ArrowFace", objParam.ArrowFace.ToString());
            ndParam.SetAttribute("ZMidFace", objParam.ZMidFace.ToString());
            ndParam.SetAttribute("CenterZCoor", objParam.CenterZCoor.ToString());
            ndParam.SetAttribute("DeepDepth", objParam.DeepDepth.ToString());
            ndParam.SetAttribute("DeepLength", objParam.DeepLength.ToString());
            ndParam.SetAttribute("Radius", objParam.Radius.ToString());
            ndParam.SetAttribute("ShallowDepth", objParam.ShallowDepth.ToString());
            ndParam.SetAttribute("ShallowLength", objParam.ShallowLength.ToString());
            ndParam.SetAttribute("SideDistance", objParam.SideDistance.ToString());
            ndParam.SetAttribute("Width", objParam.Width.ToString());
            ndParam.SetAttribute("MachineId", objParam.MachineId);
            ndParam.SetAttribute("ShallowMachineId", objParam.ShallowMachineId);
            ndParam.SetAttribute("DeepMachineId", objParam.DeepMachineId);
            ndParam.SetAttribute("ToolNo", objParam.ToolNum.ToString());
            ndParam.SetAttribute("ToolNumClearEdge", objParam.ToolNumClearEdge.ToString());
            return ndParam;
        }

        /// <summary>
        /// Reads a CHeavenEarthSideParam written by the method above. Direction, arrow face,
        /// current face and ZMidFace are parsed leniently and keep defaults on failure. The eight
        /// numeric sizes from CenterZCoor to Width are mandatory, and any missing or malformed one
        /// throws.
        /// </summary>
        public static CHeavenEarthSideParam GetHeavenEarthSideParamFromXmlElement(System.Xml.XmlNode nodeObj, bool needMachineId)
        {
            System.Xml.XmlElement ndParam = (System.Xml.XmlElement)nodeObj;
            CHeavenEarthSideParam param = new CHeavenEarthSideParam();
            OperatePlaneFlags tmpDir;
            if (Enum.TryParse(ndParam.GetAttribute("Direction"), out tmpDir))
            {
                param.Direction = tmpDir;
            }
            OperatePlaneFlags tmpArrowFace;
            if (Enum.TryParse(ndParam.GetAttribute("ArrowFace"), out tmpArrowFace))
            {
                param.ArrowFace = tmpArrowFace;
            }
            // As in the door-closer reader, the stored arrow face is CheckArrowFace's result, not
            // the value parsed just above.
            param.ArrowFace = CheckArrowFace(tmpDir, tmpArrowFace);

            OperatePlaneFlags tmpSide;
            if (Enum.TryParse(ndParam.GetAttribute("CurFace"), out tmpSide))
            {
                param.CurFace = tmpSide;
            }
            OperatePlaneFlags tmpMidZ;
            if (Enum.TryParse(ndParam.GetAttribute("ZMidFace"), out tmpMidZ))
            {
                param.ZMidFace = tmpMidZ;
            }
            param.CenterZCoor = double.Parse(ndParam.GetAttribute("CenterZCoor"));
            param.DeepDepth = double.Parse(ndParam.GetAttribute("DeepDepth"));
            param.DeepLength = double.Parse(ndParam.GetAttribute("DeepLength"));
            param.Radius = double.Parse(ndParam.GetAttribute("Radius"));
            param.ShallowDepth = double.Parse(ndParam.GetAttribute("ShallowDepth"));
            param.ShallowLength = double.Parse(ndParam.GetAttribute("ShallowLength"));
            param.SideDistance = double.Parse(ndParam.GetAttribute("SideDistance"));
            param.Width = double.Parse(ndParam.GetAttribute("Width"));

            // "ToolNo" is read unconditionally into ToolNum. ToolNumClearEdge only replaces the
            // default when its attribute exists.
            param.ToolNum = ndParam.GetAttribute("ToolNo");
            if (ndParam.HasAttribute("ToolNumClearEdge"))
            {
                param.ToolNumClearEdge = ndParam.GetAttribute("ToolNumClearEdge");
            }


            // Each of the three ids is restored independently, and only when the caller requests
            // machine ids.
            if (needMachineId)
            {
                if (ndParam.HasAttribute("MachineId"))
                {
                    param.MachineId = ndParam.GetAttribute("MachineId");
                }
                if (ndParam.HasAttribute("ShallowMachineId"))
                {
                    param.ShallowMachineId = ndParam.GetAttribute("ShallowMachineId");
                }
                if (ndParam.HasAttribute("DeepMachineId"))
                {
                    param.DeepMachineId = ndParam.GetAttribute("DeepMachineId");
                }
            }
            return param;
        }

        #endregion

        #region 上天雷板铰

        /// <summary>
        /// Writes a detached "HeavenEarthUpParam" element. It holds separate X and Y lengths and
        /// widths for the shallow and deep cuts, plus shared shallow and deep depths and a radius.
        /// IsXShallowXDir is written by bool.ToString as "True" or "False". As in the side-hinge
        /// writer, ToolNum goes under the attribute "ToolNo".
        /// </summary>
        public static System.Xml.XmlElement GetHeavenEarthUpParamXmlElementFromParam(System.Xml.XmlDocument xmlDoc, CHeavenEarthUpParam objParam)
        {
            System.Xml.XmlElement ndParam = xmlDoc.CreateElement("HeavenEarthUpParam");


            ndParam.SetAttribute("CurFace", objParam.CurFace.ToString());
            ndParam.SetAttribute("ArrowFace", objParam.ArrowFace.ToString());
            ndParam.SetAttribute("Direction", objParam.Direction.ToString());
            ndParam.SetAttribute("XDistance", objParam.XDistance.ToString());
            ndParam.SetAttribute("YDistance", objParam.YDistance.ToString());
            ndParam.SetAttribute("XShallowLength", objParam.XShallowLength.ToString());
            ndParam.SetAttribute("XShallowWidth", objParam.XShallowWidth.ToString());
            ndParam.SetAttribute("YShallowLength", objParam.YShallowLength.ToString());
            ndParam.SetAttribute("YShallowWidth", objParam.YShallowWidth.ToString());
            ndParam.SetAttribute("ShallowDepth", objParam.ShallowDepth.ToString());
            ndParam.SetAttribute("IsXShallowXDir", objParam.IsXShallowXDir.ToString());
            ndParam.SetAttribute("XDeepLength", objParam.XDeepLength.ToString());
            ndParam.SetAttribute("XDeepWidth", objParam.XDeepWidth.ToString());
            ndParam.SetAttribute("YDeepLength", objParam.YDeepLength.ToString());
            ndParam.SetAttribute("YDeepWidth", objParam.YDeepWidth.ToString());
            ndParam.SetAttribute("DeepDepth", objParam.DeepDepth.ToString());
            ndParam.SetAttribute("Radius", objParam.Radius.ToString());
            ndParam.SetAttribute("MachineId", objParam.MachineId);
            ndParam.SetAttribute("ShallowMachineId", objParam.ShallowMachineId);
            ndParam.SetAttribute("DeepMachineId", objParam.DeepMachineId);
            ndParam.SetAttribute("ToolNo", objParam.ToolNum.ToString());
            ndParam.SetAttribute("ToolNumClearEdge", objParam.ToolNumClearEdge.ToString());

            return ndParam;
        }

        /// <summary>
        /// Reads a CHeavenEarthUpParam written by the method above. All numeric sizes are mandatory
        /// and parsed strictly, so any missing one throws. IsXShallowXDir, the machine ids and
        /// ToolNumClearEdge are tolerant of absence.
        /// </summary>
        public static CHeavenEarthUpParam GetHeavenEarthUpParamFromXmlElement(System.Xml.XmlNode nodeObj, bool needMachineId)
        {
            System.Xml.XmlElement ndParam = (System.Xml.XmlElement)nodeObj;
            CHeavenEarthUpParam param = new CHeavenEarthUpParam();
            OperatePlaneFlags tmpDir;
            if (Enum.TryParse(ndParam.GetAttribute("Direction"), out tmpDir))
            {
                param.Direction = tmpDir;
            }
            OperatePlaneFlags tmpArrowFace;
            if (Enum.TryParse(ndParam.GetAttribute("ArrowFace"), out tmpArrowFace))
            {
                param.ArrowFace = tmpArrowFace;
            }
            // The arrow face comes from CheckArrowFace using both parsed values, overriding the
            // assignment just above.
            param.ArrowFace = CheckArrowFace(tmpDir, tmpArrowFace);

            OperatePlaneFlags tmpSide;
            if (Enum.TryParse(ndParam.GetAttribute("CurFace"), out tmpSide))
            {
                param.CurFace = tmpSide;
            }
            param.XDistance = double.Parse(ndParam.GetAttribute("XDistance"));
            param.YDistance = double.Parse(ndParam.GetAttribute("YDistance"));
            param.XShallowLength = double.Parse(ndParam.GetAttribute("XShallowLength"));
            param.XShallowWidth = double.Parse(ndParam.GetAttribute("XShallowWidth"));
            param.YShallowLength = double.Parse(ndParam.GetAttribute("YShallowLength"));
            param.YShallowWidth = double.Parse(ndParam.GetAttribute("YShallowWidth"));
            param.ShallowDepth = double.Parse(ndParam.GetAttribute("ShallowDepth"));

            bool isXShallowXDir;
            // IsXShallowXDir is parsed with TryParse, unlike the numeric fields, so a missing or
            // invalid value becomes false instead of throwing. The return value is deliberately
            // not checked.
            Boolean.TryParse(ndParam.GetAttribute("IsXShallowXDir"), out isXShallowXDir);
            param.IsXShallowXDir = isXShallowXDir;
            param.XDeepLength = double.Parse(ndParam.GetAttribute("XDeepLength"));
            param.XDeepWidth = double.Parse(ndParam.GetAttribute("XDeepWidth"));
            param.YDeepLength = double.Parse(ndParam.GetAttribute("YDeepLength"));
            param.YDeepWidth = double.Parse(ndParam.GetAttribute("YDeepWidth"));
            param.DeepDepth = double.Parse(ndParam.GetAttribute("DeepDepth"));
            param.Radius = double.Parse(ndParam.GetAttribute("Radius"));
            // The ids are skipped entirely when needMachineId is false, leaving the object's
            // defaults.
            if (needMachineId)
            {
                if (ndParam.HasAttribute("MachineId"))
                {
                    param.MachineId = ndParam.GetAttribute("MachineId");
                }
                if (ndParam.HasAttribute("ShallowMachineId"))
                {
                    param.ShallowMachineId = ndParam.GetAttribute("ShallowMachineId");
                }
                if (ndParam.HasAttribute("DeepMachineId"))
                {
                    param.DeepMachineId = ndParam.GetAttribute("DeepMachineId");
                }
            }

            // Tool numbers are read after the ids. The order has no effect because each line reads
            // a different attribute.
            param.ToolNum = ndParam.GetAttribute("ToolNo");
            if (ndParam.HasAttribute("ToolNumClearEdge"))
            {
                param.ToolNumClearEdge = ndParam.GetAttribute("ToolNumClearEdge");
            }

            return param;
        }

        #endregion

        #region 封边槽、空铰

        /// <summary>
        /// Writes a detached "SkeletalLineParam" element. SkeletalLineStyle is written as a number;
        /// the other enums are written by name. A CustomerLengths child is always added, even when
        /// empty, and the loop requires CustomerLengths to be non-null. The MachineIdList child
        /// follows the same rule as in the door-closer writer.
        /// </summary>
        public static System.Xml.XmlElement GetSkeletalProcessingParamXmlElementFromParam(System.Xml.XmlDocument xmlDoc, CSkeletalLineParam SkeletalLineParam)
        {
            System.Xml.XmlElement ndSkeletalLine = xmlDoc.CreateElement("SkeletalLineParam");
            // The int cast stores the underlying number; for example, a style whose value is 3 is
            // written as "3". The reader's Enum.Parse accepts such numeric strings.
            ndSkeletalLine.SetAttribute("SkeletalLineStyle", ((int)SkeletalLineParam.SkeletalLineStyle).ToString());
            ndSkeletalLine.SetAttribute("MachineId", SkeletalLineParam.MachineId);
            ndSkeletalLine.SetAttribute("CurFace", SkeletalLineParam.CurFace.ToString());
            ndSkeletalLine.SetAttribute("ArrowFace", SkeletalLineParam.ArrowFace.ToString());
            ndSkeletalLine.SetAttribute("Direction", SkeletalLineParam.Direction.ToString());
            ndSkeletalLine.SetAttribute("Width", SkeletalLineParam.Width.ToString());
            ndSkeletalLine.SetAttribute("Depth", SkeletalLineParam.Depth.ToString());
            ndSkeletalLine.SetAttribute("EdgeDis", SkeletalLineParam.EdgeDis.ToString());
            ndSkeletalLine.SetAttribute("ClearEdgeSpeed", SkeletalLineParam.ClearEdgeSpeed.ToString());
            ndSkeletalLine.SetAttribute("ClearEdgeThickness", SkeletalLineParam.ClearEdgeThickness.ToString());
            ndSkeletalLine.SetAttribute("CutAddLen", SkeletalLineParam.CutAddLen.ToString());
            ndSkeletalLine.SetAttribute("CutPerDepth", SkeletalLineParam.CutPerDepth.ToString());
            ndSkeletalLine.SetAttribute("CutLeftLength", SkeletalLineParam.CutLeftLength.ToString());
            ndSkeletalLine.SetAttribute("CutLeftHeight", SkeletalLineParam.CutLeftHeight.ToString());
            ndSkeletalLine.SetAttribute("FirstBias", SkeletalLineParam.FirstBias.ToString());
            ndSkeletalLine.SetAttribute("LineSlotDepth", SkeletalLineParam.LineSlotDepth.ToString());
            ndSkeletalLine.SetAttribute("LineSlotWidth", SkeletalLineParam.LineSlotWidth.ToString());
            ndSkeletalLine.SetAttribute("InnerEdgeDis", SkeletalLineParam.InnerEdgeDis.ToString());
            ndSkeletalLine.SetAttribute("InnerSlotDepth", SkeletalLineParam.InnerSlotDepth.ToString());
            ndSkeletalLine.SetAttribute("InnerSlotWidth", SkeletalLineParam.InnerSlotWidth.ToString());
            ndSkeletalLine.SetAttribute("LineGap", SkeletalLineParam.LineGap.ToString());
            ndSkeletalLine.SetAttribute("LineLength", SkeletalLineParam.LineLength.ToString());
            ndSkeletalLine.SetAttribute("LineWidth", SkeletalLineParam.LineWidth.ToString());
            ndSkeletalLine.SetAttribute("SlowLen", SkeletalLineParam.SlowLen.ToString());
            ndSkeletalLine.SetAttribute("SlowSpeed", SkeletalLineParam.SlowSpeed.ToString());
            ndSkeletalLine.SetAttribute("CutMethod", SkeletalLineParam.CutMethod.ToString());
            ndSkeletalLine.SetAttribute("ToolNo", SkeletalLineParam.ToolNo.ToString());
            ndSkeletalLine.SetAttribute("NeedCutLeft", SkeletalLineParam.NeedCutLeft.ToString());
            ndSkeletalLine.SetAttribute("IsEnableCustomerLengths", SkeletalLineParam.IsEnableCustomerLengths.ToString());

            #region CustomerLengths（数控区自定义加工位置）
            // Each entry becomes one CustomerLen child in list order. For example, entries (Index
            // 0, Position 120.5) and (Index 1, Position 480) give two children, which the reader
            // adds back in the same document order.
            System.Xml.XmlElement pCustomerLengths = xmlDoc.CreateElement("CustomerLengths");
            foreach (var one in SkeletalLineParam.CustomerLengths)
            {
                System.Xml.XmlElement pCustomerLen = xmlDoc.CreateElement("CustomerLen");
                pCustomerLen.SetAttribute("Index", one.Index.ToString());
                pCustomerLen.SetAttribute("Position", one.Position.ToString());
                pCustomerLengths.AppendChild(pCustomerLen);
            }
            ndSkeletalLine.AppendChild(pCustomerLengths);
            #endregion

            if (SkeletalLineParam.MachineIdDic != null && SkeletalLineParam.MachineIdDic.Count > 0)
            {
                System.Xml.XmlElement nodeMachineIdList = xmlDoc.CreateElement("MachineIdList");
                foreach (var p in SkeletalLineParam.MachineIdDic)
                {
                    System.Xml.XmlElement nodeMachineId = xmlDoc.CreateElement("MachineId");
                    nodeMachineId.SetAttribute("MachineStyle", p.Key.ToString());
                    nodeMachineId.SetAttribute("Id", p.Value.ToString());
                    nodeMachineIdList.AppendChild(nodeMachineId);
                }
                ndSkeletalLine.AppendChild(nodeMachineIdList);
            }
            return ndSkeletalLine;
        }

        /// <summary>
        /// Reads a CSkeletalLineParam and returns it paired with its style, so callers can file it
        /// in a collection keyed by style. The key always equals param.SkeletalLineStyle. A missing
        /// or unrecognised SkeletalLineStyle makes Enum.Parse throw before anything else is read.
        /// </summary>
        public static KeyValuePair<SkeletalLineStyleEnum, CSkeletalLineParam> GetSkeletalParamFromXmlElement(System.Xml.XmlNode nodeSkeletalLine, bool needMachineId)
        {
            System.Xml.XmlElement ndSkeletalLine = (System.Xml.XmlElement)nodeSkeletalLine;
            SkeletalLineStyleEnum skeletalLineStyle = (SkeletalLineStyleEnum)Enum.Parse(typeof(SkeletalLineStyleEnum), ndSkeletalLine.GetAttribute("SkeletalLineStyle"));
            CSkeletalLineParam param = new CSkeletalLineParam();
            param.SkeletalLineStyle = skeletalLineStyle;
            // ClearEdgeSpeed, ClearEdgeThickness, CutAddLen, Depth, FirstBias, LineSlotDepth,
            // LineSlotWidth, LineGap, LineLength, LineWidth, SlowLen, SlowSpeed and Width are
            // mandatory. The fields guarded by HasAttribute keep their defaults when absent.
            param.ClearEdgeSpeed = double.Parse(ndSkeletalLine.GetAttribute("ClearEdgeSpeed"));
            param.ClearEdgeThickness = double.Parse(ndSkeletalLine.GetAttribute("ClearEdgeThickness"));
            param.CutAddLen = double.Parse(ndSkeletalLine.GetAttribute("CutAddLen"));

            param.Depth = double.Parse(ndSkeletalLine.GetAttribute("Depth"));
            param.FirstBias = double.Parse(ndSkeletalLine.GetAttribute("FirstBias"));
            if (ndSkeletalLine.HasAttribute("CutPerDepth"))
            {
                param.CutPerDepth = double.Parse(ndSkeletalLine.GetAttribute("CutPerDepth"));
            }
            if (ndSkeletalLine.HasAttribute("CutLeftHeight"))
            {
                param.CutLeftHeight = double.Parse(ndSkeletalLine.GetAttribute("CutLeftHeight"));
            }
            if (ndSkeletalLine.HasAttribute("CutLeftLength"))
            {
                param.CutLeftLength = double.Parse(ndSkeletalLine.GetAttribute("CutLeftLength"));
            }
            if (ndSkeletalLine.HasAttribute("CutMethod"))
            {
                // CutMethod is parsed as an int, matching the writer's ToString of an integer
                // value.
                param.CutMethod = int.Parse(ndSkeletalLine.GetAttribute("CutMethod"));
            }
            param.LineSlotDepth = double.Parse(ndSkeletalLine.GetAttribute("LineSlotDepth"));
            param.LineSlotWidth = double.Parse(ndSkeletalLine.GetAttribute("LineSlotWidth"));
            if (ndSkeletalLine.HasAttribute("InnerEdgeDis"))
            {
                param.InnerEdgeDis = double.Parse(ndSkeletalLine.GetAttribute("InnerEdgeDis"));
            }
            if (ndSkeletalLine.HasAttribute("InnerSlotWidth"))
            {
                param.InnerSlotWidth = double.Parse(ndSkeletalLine.GetAttribute("InnerSlotWidth"));
            }
            if (ndSkeletalLine.HasAttribute("InnerSlotDepth"))
            {
                param.InnerSlotDepth = double.Parse(ndSkeletalLine.GetAttribute("InnerSlotDepth"));
            }
            param.LineGap = double.Parse(ndSkeletalLine.GetAttribute("LineGap"));
            param.LineLength = double.Parse(ndSkeletalLine.GetAttribute("LineLength"));
            param.LineWidth = double.Parse(ndSkeletalLine.GetAttribute("LineWidth"));
            param.SlowLen = double.Parse(ndSkeletalLine.GetAttribute("SlowLen"));
            param.SlowSpeed = double.Parse(ndSkeletalLine.GetAttribute("SlowSpeed"));

            param.Width = double.Parse(ndSkeletalLine.GetAttribute("Width"));
            if (ndSkeletalLine.HasAttribute("EdgeDis"))
            {
                param.EdgeDis = double.Parse(ndSkeletalLine.GetAttribute("EdgeDis"));
            }

            // ToolNo has no presence check, so an absent attribute replaces the default.
            // NeedCutLeft below is an int and only read when present.
            param.ToolNo = ndSkeletalLine.GetAttribute("ToolNo");
            if (ndSkeletalLine.HasAttribute("NeedCutLeft"))
            {
                param.NeedCutLeft = int.Parse(ndSkeletalLine.GetAttribute("NeedCutLeft"));
            }

            OperatePlaneFlags tmpDir;
            if (Enum.TryParse(ndSkeletalLine.GetAttribute("Direction"), out tmpDir))
            {
                param.Direction = tmpDir;
            }
            OperatePlaneFlags tmpArrowFace;
            if (Enum.TryParse(ndSkeletalLine.GetAttribute("ArrowFace"), out tmpArrowFace))
            {
                param.ArrowFace = tmpArrowFace;
            }
            // Direction and arrow face follow the same rule as the other readers: CheckArrowFace
            // decides the stored arrow face.
            param.ArrowFace = CheckArrowFace(tmpDir, tmpArrowFace);
            OperatePlaneFlags tmpCurFace;
            if (Enum.TryParse(ndSkeletalLine.GetAttribute("CurFace"), out tmpCurFace))
            {
                param.CurFace = tmpCurFace;
            }


            #region CustomerLengths（数控区自定义加工位置）

            // An absent attribute keeps the object's default, while a present but unparseable one
            // sets false, because TryParse always assigns its out argument.
            if (ndSkeletalLine.HasAttribute("IsEnableCustomerLengths"))
            {
                bool isEnableCustomerLengths = false;
                bool.TryParse(ndSkeletalLine.GetAttribute("IsEnableCustomerLengths"), out isEnableCustomerLengths);
                param.IsEnableCustomerLengths = isEnableCustomerLengths;
            }
            // Clear removes whatever the constructor put in the list, so only positions stored in
            // the XML remain.
            param.CustomerLengths.Clear();

            // The reader treats CustomerLengths as optional even though the writer always emits
            // it, so elements without it load with an empty list.
            System.Xml.XmlElement pCustomerLengths = (System.Xml.XmlElement)ndSkeletalLine.SelectSingleNode("CustomerLengths");
            if (pCustomerLengths != null)
            {
                foreach (System.Xml.XmlElement node in pCustomerLengths.SelectNodes("CustomerLen"))
                {
                    // Index and Position are parsed strictly, so one malformed entry aborts the
                    // whole load.
                    BaseCustomerPositionInfo objInfo = new BaseCustomerPositionInfo()
                    {
                        Index = int.Parse(node.GetAttribute("Index")),
                        Position = double.Parse(node.GetAttribute("Position"))
                    };
                    param.CustomerLengths.Add(objInfo);
                }
            }

            #endregion

            // IsProcess is not stored in the XML; every skeletal line loaded here is marked true
            // regardless of how it was saved.
            param.IsProcess = true;

            // Only the single MachineId string is gated by needMachineId here, and only when the
            // attribute exists.
            if (needMachineId && ndSkeletalLine.HasAttribute("MachineId"))
            {
                param.MachineId = ndSkeletalLine.GetAttribute("MachineId");
            }

            // The style-to-id dictionary is always rebuilt from MachineIdList, regardless of
            // needMachineId. An absent list leaves it empty but non-null.
            param.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
            System.Xml.XmlElement nodeMachineIdList = (System.Xml.XmlElement)ndSkeletalLine.SelectSingleNode("MachineIdList");
            if (nodeMachineIdList != null)
            {
                foreach (System.Xml.XmlElement item in nodeMachineIdList.SelectNodes("MachineId"))
                {
                    // As in the door-closer reader, an unknown style name or a repeated style
                    // throws and stops the load.
                    var machineStyle = (MachineStyleEnum)Enum.Parse(typeof(MachineStyleEnum), item.GetAttribute("MachineStyle"));
                    var machineId = item.GetAttribute("Id");
                    param.MachineIdDic.Add(machineStyle, machineId);
                }
            }

            // The key is the style parsed at the start, the same value already stored in
            // param.SkeletalLineStyle.
            return new KeyValuePair<SkeletalLineStyleEnum, CSkeletalLineParam>(skeletalLineStyle, param);

        }

        #endregion
    }
}
