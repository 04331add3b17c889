/*
 * Loads a hole-parameter XML file whose root is WHCAM_XML into the shared parameter objects on
 * CHoleVar, one child element per machining type. ReadHoleParams looks up each known child by name
 * and, when it is present, either copies its attributes field by field or hands the element to a
 * GetXxx helper and assigns the result. Every section is read in a fixed order inside one try
 * block, so a bad value stops all later sections while earlier ones stay applied. Door handles and
 * skeletal lines are rebuilt so that every enum value has an entry.
 */
using netCore;
using netModel;
using netModel.Enum;
using netModel.modHelper;
using netModel.netHole;
using netModel.netHole.EnumFlags;
using netCore.ParamHelper;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using System;
using System.Security.Cryptography;
using System.Xml;
using netModel.netHole.DoorLamello;
using netModel.netHole.Machine;
using netToolLib;
using System.Collections.Generic;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 读取孔位参数文件
        /// </summary>
        /// <param name="filePath">孔位参数文件路径</param>
        public void ReadHoleParams(string filePath)
        {
            // A missing file is only logged and the method returns without touching CHoleVar, so
            // callers keep whatever parameters were loaded before.
            if (!FileHelper.IsExistFile(filePath))
            {
                // netOrder.Log.HoleParamFileGoneC = 孔位信息文件不存在：
                Log.Information(Localizer.LS("netOrder.Log.HoleParamFileGoneC", "孔位信息文件不存在：") + filePath);
                return;
            }
            // All parsing runs in one try block: malformed XML, a missing root, or a required
            // attribute that is absent or not a number throws. The exception is logged and
            // swallowed, leaving the sections parsed before it applied and every later section
            // unchanged.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Load reads the whole document first, so a file that is not well-formed XML fails
                // here, before any CHoleVar field is changed.
                xmlDoc.Load(filePath);

                //方格孔
                XmlElement xeLamelloParam = xmlDoc["WHCAM_XML"]["LamelloParam"];
                // The element indexer returns the first child with that name, or null. If the
                // WHCAM_XML root itself is absent, the chained indexer throws
                // NullReferenceException, which the catch below logs.
                if (xeLamelloParam != null)
                {
                    CHoleVar.LamelloParam = GetLamelloParamFromXmlElement(xeLamelloParam);
                }
                //锁参数
                XmlNode xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("LockParam");
                // A null node casts to null, so the check below is what makes the LockParam
                // section optional; the same pattern repeats for every later section.
                XmlElement xeLockParam = (XmlElement)xmlNode;
                if (xeLockParam != null)
                {
                    CHoleVar.LockParam = GetLockParamFromXmlElement(xeLockParam);
                }
                //侧面孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SideHoleParam");
                XmlElement xeSideHoleParam = (XmlElement)xmlNode;
                if (xeSideHoleParam != null)
                {
                    // Attributes from ZCoor through IsLeftRight are required: a missing or
                    // non-numeric one makes its Parse call throw and ends the whole load.
                    // double.Parse follows the current culture, so the decimal separator in the
                    // file must match it.
                    CHoleVar.SideHoleParam.ZCoor = double.Parse(xeSideHoleParam.GetAttribute("ZCoor"));
                    CHoleVar.SideHoleParam.Diameter = double.Parse(xeSideHoleParam.GetAttribute("Diameter"));
                    CHoleVar.SideHoleParam.Depth = double.Parse(xeSideHoleParam.GetAttribute("Depth"));
                    // Count is parsed as an integer, so text such as 3.0 throws.
                    CHoleVar.SideHoleParam.Count = int.Parse(xeSideHoleParam.GetAttribute("Count"));
                    CHoleVar.SideHoleParam.IntervalSpace = double.Parse(xeSideHoleParam.GetAttribute("IntervalSpace"));
                    // bool.Parse accepts only True or False in any letter case; text such as 1 or
                    // yes throws.
                    CHoleVar.SideHoleParam.IsCreateVerticalHole = bool.Parse(xeSideHoleParam.GetAttribute("IsCreateVerticalHole"));
                    CHoleVar.SideHoleParam.VHoleDiameter = double.Parse(xeSideHoleParam.GetAttribute("VHoleDiameter"));
                    CHoleVar.SideHoleParam.VHoleDepth = double.Parse(xeSideHoleParam.GetAttribute("VHoleDepth"));
                    CHoleVar.SideHoleParam.IsCreateAdjoinHHole = bool.Parse(xeSideHoleParam.GetAttribute("IsCreateAdjoinHHole"));
                    CHoleVar.SideHoleParam.AdjoinHHoleIntervalSpace = double.Parse(xeSideHoleParam.GetAttribute("AdjoinHHoleIntervalSpace"));
                    CHoleVar.SideHoleParam.IsUpDown = bool.Parse(xeSideHoleParam.GetAttribute("IsUpDown"));
                    CHoleVar.SideHoleParam.IsLeftRight = bool.Parse(xeSideHoleParam.GetAttribute("IsLeftRight"));
                    // TryParse keeps the current IsProcess value when the attribute is absent or
                    // not a boolean, so files without IsProcess still load.
                    CHoleVar.SideHoleParam.IsProcess = bool.TryParse(xeSideHoleParam.GetAttribute("IsProcess"), out bool isPro) ? isPro : CHoleVar.SideHoleParam.IsProcess;
                    // From here each attribute is optional and read only when present; otherwise
                    // the value already on SideHoleParam stays. Tool numbers are copied as raw
                    // strings with no check.
                    if (xeSideHoleParam.HasAttribute("ToolNum"))
                    {
                        CHoleVar.SideHoleParam.ToolNum = xeSideHoleParam.GetAttribute("ToolNum");
                    }
                    if (xeSideHoleParam.HasAttribute("VerticalToolNum"))
                    {
                        CHoleVar.SideHoleParam.VerticalToolNum = xeSideHoleParam.GetAttribute("VerticalToolNum");
                    }
                    if (xeSideHoleParam.HasAttribute("IsImportWoodenPin"))
                    {
                        CHoleVar.SideHoleParam.IsImportWoodenPin = bool.Parse(xeSideHoleParam.GetAttribute("IsImportWoodenPin"));
                    }
                    if (xeSideHoleParam.HasAttribute("IsInMiddle"))
                    {
                        CHoleVar.SideHoleParam.IsInMiddle = bool.Parse(xeSideHoleParam.GetAttribute("IsInMiddle"));
                    }
                    if (xeSideHoleParam.HasAttribute("AnchorFace"))
                    {
                        // Enum.TryParse accepts a member name, a numeric string, or
                        // comma-separated names for a flags enum. Anything else is ignored and
                        // AnchorFace keeps its value rather than aborting the load.
                        if (Enum.TryParse(xeSideHoleParam.GetAttribute("AnchorFace"), out OperatePlaneFlags tAnchorFace))
                        {
                            CHoleVar.SideHoleParam.AnchorFace = tAnchorFace;
                        }
                    }
                    if (xeSideHoleParam.HasAttribute("AnchorType"))
                    {
                        // Unlike AnchorFace, AnchorType uses int.Parse, so present but non-integer
                        // text throws and aborts everything after this point.
                        CHoleVar.SideHoleParam.AnchorType = int.Parse(xeSideHoleParam.GetAttribute("AnchorType"));
                    }
                    if (xeSideHoleParam.HasAttribute("ForwardOrBackwardMilling"))
                    {
                        CHoleVar.SideHoleParam.ForwardOrBackwardMilling = int.Parse(xeSideHoleParam.GetAttribute("ForwardOrBackwardMilling"));
                    }
                    if (xeSideHoleParam.HasAttribute("ProcessingSpeed"))
                    {
                        CHoleVar.SideHoleParam.ProcessingSpeed = double.Parse(xeSideHoleParam.GetAttribute("ProcessingSpeed"));
                    }
                    if (xeSideHoleParam.HasAttribute("DownSpeed"))
                    {
                        CHoleVar.SideHoleParam.DownSpeed = double.Parse(xeSideHoleParam.GetAttribute("DownSpeed"));
                    }
                    if (xeSideHoleParam.HasAttribute("ProcessingSpeedV"))
                    {
                        CHoleVar.SideHoleParam.ProcessingSpeedV = double.Parse(xeSideHoleParam.GetAttribute("ProcessingSpeedV"));
                    }
                    if (xeSideHoleParam.HasAttribute("DownSpeedV"))
                    {
                        CHoleVar.SideHoleParam.DownSpeedV = double.Parse(xeSideHoleParam.GetAttribute("DownSpeedV"));
                    }
                }
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("VerticalHoleParam");
                XmlElement xeVerticalHoleParam = (XmlElement)xmlNode;
                if (xeVerticalHoleParam != null)
                {
                    CHoleVar.VerticalHoleParam.Diameter = double.Parse(xeVerticalHoleParam.GetAttribute("Diameter"));
                    CHoleVar.VerticalHoleParam.Depth = double.Parse(xeVerticalHoleParam.GetAttribute("Depth"));
                    // Count and IntervalSpace are held in locals because the IsCreateVertical
                    // branch below may move them to the Y direction.
                    int count = int.Parse(xeVerticalHoleParam.GetAttribute("Count"));
                    double intervalSpace = double.Parse(xeVerticalHoleParam.GetAttribute("IntervalSpace"));
                    CHoleVar.VerticalHoleParam.Count = count;
                    CHoleVar.VerticalHoleParam.IntervalSpace = intervalSpace;
                    // IsCreateVertical decides which axis the row of holes runs along. True keeps
                    // the row on Count and sets CountY to 1. False moves it: Count=3 and
                    // IntervalSpace=32 become Count=1, CountY=3, IntervalSpaceY=32. Without the
                    // attribute, Count and IntervalSpace stay as read and the Y values keep
                    // earlier settings.
                    if (xeVerticalHoleParam.HasAttribute("IsCreateVertical"))
                    {
                        // Although the attribute is optional, a present value that is not True or
                        // False throws here.
                        if (bool.Parse(xeVerticalHoleParam.GetAttribute("IsCreateVertical")))
                        {
                            CHoleVar.VerticalHoleParam.CountY = 1;
                        }
                        else
                        {
                            CHoleVar.VerticalHoleParam.Count = 1;
                            CHoleVar.VerticalHoleParam.CountY = count;
                            CHoleVar.VerticalHoleParam.IntervalSpaceY = intervalSpace;
                        }
                    }
                    // Explicit CountY and IntervalSpaceY are applied after the branch and override
                    // it; in the example above, CountY="5" would end with CountY=5 while Count
                    // stays 1.
                    if (xeVerticalHoleParam.HasAttribute("CountY"))
                    {
                        CHoleVar.VerticalHoleParam.CountY = int.Parse(xeVerticalHoleParam.GetAttribute("CountY"));
                    }
                    if (xeVerticalHoleParam.HasAttribute("IntervalSpaceY"))
                    {
                        CHoleVar.VerticalHoleParam.IntervalSpaceY = double.Parse(xeVerticalHoleParam.GetAttribute("IntervalSpaceY"));
                    }
                    // These three booleans are required even though they follow optional
                    // attributes; a file lacking IsCurFace fails here after Diameter through
                    // IntervalSpaceY have already been written.
                    CHoleVar.VerticalHoleParam.IsUpDown = bool.Parse(xeVerticalHoleParam.GetAttribute("IsUpDown"));
                    CHoleVar.VerticalHoleParam.IsLeftRight = bool.Parse(xeVerticalHoleParam.GetAttribute("IsLeftRight"));
                    CHoleVar.VerticalHoleParam.IsCurFace = bool.Parse(xeVerticalHoleParam.GetAttribute("IsCurFace"));
                    // Same tolerant pattern as the side-hole IsProcess: an absent or invalid value
                    // leaves the current setting.
                    CHoleVar.VerticalHoleParam.IsProcess = bool.TryParse(xeVerticalHoleParam.GetAttribute("IsProcess"), out bool isPro) ? isPro : CHoleVar.VerticalHoleParam.IsProcess;
                    if (xeVerticalHoleParam.HasAttribute("ToolNum"))
                    {
                        CHoleVar.VerticalHoleParam.ToolNum = xeVerticalHoleParam.GetAttribute("ToolNum");
                    }
                    if (xeVerticalHoleParam.HasAttribute("IsImportWoodenPin"))
                    {
                        CHoleVar.VerticalHoleParam.IsImportWoodenPin = bool.Parse(xeVerticalHoleParam.GetAttribute("IsImportWoodenPin"));
                    }
                    if (xeVerticalHoleParam.HasAttribute("ForwardOrBackwardMilling"))
                    {
                        CHoleVar.VerticalHoleParam.ForwardOrBackwardMilling = int.Parse(xeVerticalHoleParam.GetAttribute("ForwardOrBackwardMilling"));
                    }
                    if (xeVerticalHoleParam.HasAttribute("ProcessingSpeed"))
                    {
                        CHoleVar.VerticalHoleParam.ProcessingSpeed = double.Parse(xeVerticalHoleParam.GetAttribute("ProcessingSpeed"));
                    }
                    if (xeVerticalHoleParam.HasAttribute("DownSpeed"))
                    {
                        CHoleVar.VerticalHoleParam.DownSpeed = double.Parse(xeVerticalHoleParam.GetAttribute("DownSpeed"));
                    }
                }
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("PlaneParam");
                XmlElement xePlaneParam = (XmlElement)xmlNode;
                if (xePlaneParam != null)
                {
                    // All seven PlaneParam attributes are required; a failure partway leaves the
                    // earlier ones of the seven already updated.
                    CHoleVar.PlaneParam.Length = double.Parse(xePlaneParam.GetAttribute("Length"));
                    CHoleVar.PlaneParam.Width = double.Parse(xePlaneParam.GetAttribute("Width"));
                    CHoleVar.PlaneParam.Thickness = double.Parse(xePlaneParam.GetAttribute("Thickness"));
                    CHoleVar.PlaneParam.EdgeThicknessXN = double.Parse(xePlaneParam.GetAttribute("EdgeThicknessXN"));
                    CHoleVar.PlaneParam.EdgeThicknessXP = double.Parse(xePlaneParam.GetAttribute("EdgeThicknessXP"));
                    CHoleVar.PlaneParam.EdgeThicknessYN = double.Parse(xePlaneParam.GetAttribute("EdgeThicknessYN"));
                    CHoleVar.PlaneParam.EdgeThicknessYP = double.Parse(xePlaneParam.GetAttribute("EdgeThicknessYP"));
                }
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("BatchEditPanelParam");
                XmlElement xeBatchEditPanelParam = (XmlElement)xmlNode;
                if (xeBatchEditPanelParam != null)
                {
                    // Both attributes are required; ObjectPosChangeType is stored as a plain int
                    // with no range check.
                    CHoleVar.BatchEditPanelParam.Thickness = double.Parse(xeBatchEditPanelParam.GetAttribute("Thickness"));
                    CHoleVar.BatchEditPanelParam.ObjectPosChangeType = int.Parse(xeBatchEditPanelParam.GetAttribute("ObjectPosChangeType"));
                }
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SlotParam");
                XmlElement xeSlotParam = (XmlElement)xmlNode;
                if (xeSlotParam != null)
                {
                    // SlotParam is replaced by whatever GetSlotParamFromXml returns, whereas the
                    // inline sections above update fields of the existing CHoleVar objects.
                    CHoleVar.SlotParam = GetSlotParamFromXml(xeSlotParam);
                }
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("LRCornerParam");
                XmlElement xeLRCornerParam = (XmlElement)xmlNode;
                if (xeLRCornerParam != null)
                {
                    // CurMachiningFace is tolerant, since unparsable text keeps the old face.
                    // LType, LRoundRadius, LEdgeRadius, RType and RCornerRadius below are
                    // required, and DirXLen and DirYLen are optional.
                    if (Enum.TryParse(xeLRCornerParam.GetAttribute("CurMachiningFace"), out OperatePlaneFlags tCurMachiningFace))
                    {
                        CHoleVar.LRCornerParam.CurMachiningFace = tCurMachiningFace;
                    }
                    CHoleVar.LRCornerParam.LType = int.Parse(xeLRCornerParam.GetAttribute("LType"));
                    if (xeLRCornerParam.HasAttribute("DirXLen"))
                    {
                        CHoleVar.LRCornerParam.DirXLen = double.Parse(xeLRCornerParam.GetAttribute("DirXLen"));
                    }
                    if (xeLRCornerParam.HasAttribute("DirYLen"))
                    {
                        CHoleVar.LRCornerParam.DirYLen = double.Parse(xeLRCornerParam.GetAttribute("DirYLen"));
                    }
                    CHoleVar.LRCornerParam.LRoundRadius = double.Parse(xeLRCornerParam.GetAttribute("LRoundRadius"));
                    CHoleVar.LRCornerParam.LEdgeRadius = double.Parse(xeLRCornerParam.GetAttribute("LEdgeRadius"));
                    CHoleVar.LRCornerParam.RType = int.Parse(xeLRCornerParam.GetAttribute("RType"));
                    CHoleVar.LRCornerParam.RCornerRadius = double.Parse(xeLRCornerParam.GetAttribute("RCornerRadius"));
                    // Tool identifiers are set only when present, so a file without SetToolNum
                    // keeps the tool chosen earlier.
                    if (xeLRCornerParam.HasAttribute("SetToolNum"))
                    {
                        CHoleVar.LRCornerParam.SetToolNum = xeLRCornerParam.GetAttribute("SetToolNum");
                    }
                    if (xeLRCornerParam.HasAttribute("ToolNoClearEdge"))
                    {
                        CHoleVar.LRCornerParam.ToolNoClearEdge = xeLRCornerParam.GetAttribute("ToolNoClearEdge");
                    }
                }
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SideRCornerParam");
                XmlElement xeSideRCornerParam = (XmlElement)xmlNode;
                if (xeSideRCornerParam != null)
                {
                    // Both face attributes use TryParse and keep earlier values when missing or
                    // invalid. Radius, Depth, CornerStyle and PositionX, PositionY and PositionZ
                    // are required.
                    if (Enum.TryParse(xeSideRCornerParam.GetAttribute("ZDirDatumFace"), out OperatePlaneFlags tZDirDatumFace))
                    {
                        CHoleVar.SideRCornerParam.ZDirDatumFace = tZDirDatumFace;
                    }
                    if (Enum.TryParse(xeSideRCornerParam.GetAttribute("Direction"), out OperatePlaneFlags tDirection))
                    {
                        CHoleVar.SideRCornerParam.Direction = tDirection;
                    }
                    CHoleVar.SideRCornerParam.Radius = double.Parse(xeSideRCornerParam.GetAttribute("Radius"));
                    CHoleVar.SideRCornerParam.Depth = double.Parse(xeSideRCornerParam.GetAttribute("Depth"));
                    CHoleVar.SideRCornerParam.CornerStyle = int.Parse(xeSideRCornerParam.GetAttribute("CornerStyle"));
                    CHoleVar.SideRCornerParam.Position.X = double.Parse(xeSideRCornerParam.GetAttribute("PositionX"));
                    CHoleVar.SideRCornerParam.Position.Y = double.Parse(xeSideRCornerParam.GetAttribute("PositionY"));
                    CHoleVar.SideRCornerParam.Position.Z = double.Parse(xeSideRCornerParam.GetAttribute("PositionZ"));
                    // The attribute must be named exactly MillingDirction; any other spelling is
                    // not read and the field keeps its value.
                    if (xeSideRCornerParam.HasAttribute("MillingDirction"))
                    {
                        CHoleVar.SideRCornerParam.MillingDirction = int.Parse(xeSideRCornerParam.GetAttribute("MillingDirction"));
                    }
                    if (xeSideRCornerParam.HasAttribute("ToolNo"))
                    {
                        CHoleVar.SideRCornerParam.ToolNo = xeSideRCornerParam.GetAttribute("ToolNo");
                    }

                }
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("GrooveParam");
                XmlElement xeGrooveParam = (XmlElement)xmlNode;
                if (xeGrooveParam != null)
                {
                    // The XML uses the names Len and Interval, which map to Length and
                    // IntervalSpace; all four attributes are required.
                    CHoleVar.GrooveParam.Length = double.Parse(xeGrooveParam.GetAttribute("Len"));
                    CHoleVar.GrooveParam.Depth = double.Parse(xeGrooveParam.GetAttribute("Depth"));
                    CHoleVar.GrooveParam.Count = int.Parse(xeGrooveParam.GetAttribute("Count"));
                    CHoleVar.GrooveParam.IntervalSpace = double.Parse(xeGrooveParam.GetAttribute("Interval"));
                    if (xeGrooveParam.HasAttribute("SetToolNum"))
                    {
                        CHoleVar.GrooveParam.SetToolNum = xeGrooveParam.GetAttribute("SetToolNum");
                    }
                    if (xeGrooveParam.HasAttribute("ToolNoClearEdge"))
                    {
                        CHoleVar.GrooveParam.ToolNoClearEdge = xeGrooveParam.GetAttribute("ToolNoClearEdge");
                    }
                }
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("PocketMillingParam");
                XmlElement xePocketMillingParam = (XmlElement)xmlNode;
                if (xePocketMillingParam != null)
                {
                    // XCoor through Radius are required and throw when missing.
                    CHoleVar.PocketMillingParam.XCoor = double.Parse(xePocketMillingParam.GetAttribute("XCoor"));
                    CHoleVar.PocketMillingParam.YCoor = double.Parse(xePocketMillingParam.GetAttribute("YCoor"));
                    CHoleVar.PocketMillingParam.Length = double.Parse(xePocketMillingParam.GetAttribute("Length"));
                    CHoleVar.PocketMillingParam.Width = double.Parse(xePocketMillingParam.GetAttribute("Width"));
                    CHoleVar.PocketMillingParam.Depth = double.Parse(xePocketMillingParam.GetAttribute("Depth"));
                    CHoleVar.PocketMillingParam.Radius = double.Parse(xePocketMillingParam.GetAttribute("Radius"));
                    if (xePocketMillingParam.HasAttribute("SideOffset"))
                    {
                        // TryParse writes straight into the field and sets its out value to 0 on
                        // failure. A present but unparsable SideOffset, or ZCoor below, therefore
                        // becomes 0 instead of keeping the old value.
                        double.TryParse(xePocketMillingParam.GetAttribute("SideOffset"), out CHoleVar.PocketMillingParam.SideOffset);
                    }
                    if (xePocketMillingParam.HasAttribute("ZCoor"))
                    {
                        double.TryParse(xePocketMillingParam.GetAttribute("ZCoor"), out CHoleVar.PocketMillingParam.ZCoor);
                    }
                    // IsCurFace takes precedence over CurFace. When it is present, true selects
                    // curf and false selects EndPlane, and CurFace is not read. When it is absent,
                    // CurFace is parsed as an enum and ignored if it does not parse.
                    if (xePocketMillingParam.HasAttribute("IsCurFace"))
                    {
                        var isCurFace = bool.Parse(xePocketMillingParam.GetAttribute("IsCurFace"));
                        CHoleVar.PocketMillingParam.CurFace = isCurFace
                            ? OperatePlaneFlags.curf : OperatePlaneFlags.EndPlane;
                    }
                    else
                    {
                        OperatePlaneFlags tCurFace = OperatePlaneFlags.curf;
                        if (Enum.TryParse(xePocketMillingParam.GetAttribute("CurFace"), out tCurFace))
                        {
                            CHoleVar.PocketMillingParam.CurFace = tCurFace;
                        }
                    }
                    // Angle is required and read after the face handling, so a missing Angle
                    // aborts the load with CurFace already updated.
                    CHoleVar.PocketMillingParam.Angle = double.Parse(xePocketMillingParam.GetAttribute("Angle"));
                    CHoleVar.PocketMillingParam.IsProcess = bool.TryParse(xePocketMillingParam.GetAttribute("IsProcess"), out bool isPro) ? isPro : CHoleVar.PocketMillingParam.IsProcess;
                    if (xePocketMillingParam.HasAttribute("SetToolNum"))
                    {
                        CHoleVar.PocketMillingParam.SetToolNum = xePocketMillingParam.GetAttribute("SetToolNum");
                    }
                    if (xePocketMillingParam.HasAttribute("ForwardOrBackwardMilling"))
                    {
                        CHoleVar.PocketMillingParam.ForwardOrBackwardMilling = int.Parse(xePocketMillingParam.GetAttribute("ForwardOrBackwardMilling"));
                    }
                    // ProcessingSpeed and DownSpeed are parsed as integers here, unlike the double
                    // parsing in the side and vertical sections, so a value such as 1500.5 throws
                    // and ends the load.
                    if (xePocketMillingParam.HasAttribute("ProcessingSpeed"))
                    {
                        CHoleVar.PocketMillingParam.ProcessingSpeed = int.Parse(xePocketMillingParam.GetAttribute("ProcessingSpeed"));
                    }
                    if (xePocketMillingParam.HasAttribute("DownSpeed"))
                    {
                        CHoleVar.PocketMillingParam.DownSpeed = int.Parse(xePocketMillingParam.GetAttribute("DownSpeed"));
                    }
                    if (xePocketMillingParam.HasAttribute("IsInnerCraftEnable"))
                    {
                        CHoleVar.PocketMillingParam.IsInnerCraftEnable = bool.Parse(xePocketMillingParam.GetAttribute("IsInnerCraftEnable"));
                    }
                    if (xePocketMillingParam.HasAttribute("InnerDepth"))
                    {
                        CHoleVar.PocketMillingParam.InnerDepth = double.Parse(xePocketMillingParam.GetAttribute("InnerDepth"));
                    }
                    if (xePocketMillingParam.HasAttribute("InnerHeight"))
                    {
                        CHoleVar.PocketMillingParam.InnerHeight = double.Parse(xePocketMillingParam.GetAttribute("InnerHeight"));
                    }
                    if (xePocketMillingParam.HasAttribute("MachiningSpeed"))
                    {
                        CHoleVar.PocketMillingParam.MachiningSpeed = double.Parse(xePocketMillingParam.GetAttribute("MachiningSpeed"));
                    }
                    if (xePocketMillingParam.HasAttribute("InnerCraftToolNo"))
                    {
                        CHoleVar.PocketMillingParam.InnerCraftToolNo = xePocketMillingParam.GetAttribute("InnerCraftToolNo");
                    }
                    if (xePocketMillingParam.HasAttribute("IsSinglySet"))
                    {
                        CHoleVar.PocketMillingParam.IsSinglySet = bool.Parse(xePocketMillingParam.GetAttribute("IsSinglySet"));
                    }
                    // Radius1 to Radius4 are each optional and independent of the required Radius
                    // above; nothing here relates them to it.
                    if (xePocketMillingParam.HasAttribute("Radius1"))
                    {
                        CHoleVar.PocketMillingParam.Radius1 = double.Parse(xePocketMillingParam.GetAttribute("Radius1"));
                    }
                    if (xePocketMillingParam.HasAttribute("Radius2"))
                    {
                        CHoleVar.PocketMillingParam.Radius2 = double.Parse(xePocketMillingParam.GetAttribute("Radius2"));
                    }
                    if (xePocketMillingParam.HasAttribute("Radius3"))
                    {
                        CHoleVar.PocketMillingParam.Radius3 = double.Parse(xePocketMillingParam.GetAttribute("Radius3"));
                    }
                    if (xePocketMillingParam.HasAttribute("Radius4"))
                    {
                        CHoleVar.PocketMillingParam.Radius4 = double.Parse(xePocketMillingParam.GetAttribute("Radius4"));
                    }

                }
                //门锁孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorKeyHoleParam");
                XmlElement xeDoorKeyHoleParam = (XmlElement)xmlNode;
                // From here most sections pass the element to a GetXxx helper and assign its
                // result wholesale. An exception inside any helper reaches the same handler and
                // stops the remaining sections.
                if (xeDoorKeyHoleParam != null)
                {
                    CHoleVar.DoorKeyHoleParam = GetDoorKeyHoleParamFromXmlElement(xeDoorKeyHoleParam);

                }
                //斜槽
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("ObliqueSlotParam");
                XmlElement xeObliqueSlotParam = (XmlElement)xmlNode;
                if (xeObliqueSlotParam != null)
                {
                    CHoleVar.ObliqueSlotParam = GetObliqueSlotParamFromXmlElement(xeObliqueSlotParam);

                }
                //DXF铣削
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DxfMillingParam");
                XmlElement xeDxfMillingParam = (XmlElement)xmlNode;
                if (xeDxfMillingParam != null)
                {
                    CHoleVar.DxfMillingParam = GetDxfParamFromXmlElement(xeDxfMillingParam);

                }
                //斜孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("ObliqueHoleParam");
                XmlElement xeObliqueHoleParam = (XmlElement)xmlNode;
                if (xeObliqueHoleParam != null)
                {
                    CHoleVar.ObliqueHoleParam = GetObliqueHoleParamFromXmlElement(xeObliqueHoleParam);

                }
                //万能槽
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("UniversalSlotParam");
                XmlElement xeUniversalSlotParam = (XmlElement)xmlNode;
                if (xeUniversalSlotParam != null)
                {
                    CHoleVar.UniversalSlotParam = GetUniversalSlotParamFromXmlElement(xeUniversalSlotParam);

                }
                //HHDE 孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorHoleParam");
                XmlElement xeDoorHoleParam = (XmlElement)xmlNode;
                if (xeDoorHoleParam != null)
                {
                    CHoleVar.DoorHoleParam = GetDoorHoleParamFromXmlElement(xeDoorHoleParam);
                }
                //门把手孔
                CHoleVar.DoorHandleParamDic.Clear();
                // DoorHandleParamDic was cleared just above, before any parsing, and entries are
                // collected in this temporary map first. If two DoorHandleParam elements yield the
                // same handle type, Add throws ArgumentException and the load ends with
                // DoorHandleParamDic left empty.
                Dictionary<DoorHandlesType, CDoorHandleParam> doorHandlesParamTemp
                    = new Dictionary<DoorHandlesType, CDoorHandleParam>();
                // SelectNodes returns every DoorHandleParam child, possibly none; with none, the
                // loop below fills the dictionary entirely with defaults.
                foreach (XmlNode xmlItem in xmlDoc.SelectSingleNode("WHCAM_XML").SelectNodes("DoorHandleParam"))
                {
                    if (xmlItem != null)
                    {
                        KeyValuePair<DoorHandlesType, CDoorHandleParam> pair = GetDoorHandleParamFromXmlElement(xmlItem);
                        doorHandlesParamTemp.Add(pair.Key, pair.Value);
                    }
                }
                //赋空值，以免查找时出错
                foreach (var item in Enum.GetValues(typeof(DoorHandlesType)))
                {
                    // Each defined DoorHandlesType gets exactly one entry, either the parsed one
                    // or a new CDoorHandleParam for that type, so later lookups by any defined
                    // type find a key. Parsed entries whose key is not a defined value are
                    // dropped.
                    var type = (DoorHandlesType)item;
                    if (!doorHandlesParamTemp.ContainsKey(type))
                    {
                        CDoorHandleParam para = new CDoorHandleParam(type);
                        para.DoorHandleType = type;
                        CHoleVar.DoorHandleParamDic.Add(type, para);
                    }
                    else
                    {
                        CHoleVar.DoorHandleParamDic.Add(type, doorHandlesParamTemp[type]);
                    }
                }
                //为了兼容，如查找会出错，重新赋值
                if (CHoleVar.DoorHandleParamDic.ContainsKey(DoorHandlesType.OuterDoorHandle))
                {
                    // Because the loop adds every defined value, OuterDoorHandle is present once
                    // the loop completes, so DoorHandleParam is set from that dictionary entry.
                    CHoleVar.DoorHandleParam = CHoleVar.DoorHandleParamDic[DoorHandlesType.OuterDoorHandle];
                }
                //门曼头孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorGemelParam");
                XmlElement xeDoorGemelParam = (XmlElement)xmlNode;
                if (xeDoorGemelParam != null)
                {
                    CHoleVar.DoorGemelParam = GetDoorGemelParamFromXmlElement(xeDoorGemelParam);

                }
                //门合页孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorHingeParam");
                XmlElement xeDoorHingesParam = (XmlElement)xmlNode;
                if (xeDoorHingesParam != null)
                {
                    CHoleVar.DoorHingeParam = GetDoorHingesParamFromXmlElement(xeDoorHingesParam);

                }
                //门锁孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorLockParam");
                XmlElement xeDoorLockParam = (XmlElement)xmlNode;
                if (xeDoorLockParam != null)
                {
                    CHoleVar.DoorLockParam = GetDoorLockParamFromXmlElement(xeDoorLockParam);

                }
                //门定阻器孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorCloserParam");
                XmlElement xeDoorCloserParam = (XmlElement)xmlNode;
                if (xeDoorCloserParam != null)
                {
                    CHoleVar.DoorCloserParam = GetDoorCloserParamFromXmlElement(xeDoorCloserParam);

                }
                //门羽绒孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorStraightenerParam");
                XmlElement xeDoorStraightenerParam = (XmlElement)xmlNode;
                if (xeDoorStraightenerParam != null)
                {
                    CHoleVar.DoorStraightenerParam = GetDoorStraightenerParamFromXmlElement(xeDoorStraightenerParam);

                }
                // The xeLamelloParam variable now holds the HeavenEarthSideParam element; the
                // LamelloParam result was assigned earlier, so the reuse does not affect it.
                xeLamelloParam = xmlDoc["WHCAM_XML"]["HeavenEarthSideParam"];
                if (xeLamelloParam != null)
                {
                    CHoleVar.HeavenEarthSideParam = GetHeavenEarthSideParamFromXmlElement(xeLamelloParam);
                }
                // Like LamelloParam, these two sections use the element indexer instead of
                // SelectSingleNode, and both yield the first matching child or null.
                XmlElement xeHeavenEarthUpParam = xmlDoc["WHCAM_XML"]["HeavenEarthUpParam"];
                if (xeHeavenEarthUpParam != null)
                {
                    CHoleVar.HeavenEarthUpParam = GetHeavenEarthUpParamFromXmlElement(xeHeavenEarthUpParam);
                }

                //骨骼线
                CHoleVar.SkeletalLineParamDic.Clear();
                // Skeletal lines follow the same rebuild as door handles: the dictionary is
                // cleared first, a duplicate SkeletalLineStyleEnum throws and leaves it empty, and
                // every defined style ends with an entry.
                Dictionary<SkeletalLineStyleEnum, CSkeletalLineParam> skeletalLineParamTemp
                    = new Dictionary<SkeletalLineStyleEnum, CSkeletalLineParam>();
                foreach (XmlNode xmlItem in xmlDoc.SelectSingleNode("WHCAM_XML").SelectNodes("SkeletalLineParam"))
                {
                    if (xmlItem != null)
                    {
                        KeyValuePair<SkeletalLineStyleEnum, CSkeletalLineParam> pair = GetSkeletalParamFromXmlElement(xmlItem);
                        skeletalLineParamTemp.Add(pair.Key, pair.Value);
                    }
                }
                //赋空值，以免查找时出错
                foreach (var item in Enum.GetValues(typeof(SkeletalLineStyleEnum)))
                {
                    var type = (SkeletalLineStyleEnum)item;
                    if (!skeletalLineParamTemp.ContainsKey(type))
                    {
                        // Default entries use the parameterless constructor, so the style is set
                        // here to make each entry carry its own key.
                        var para = new CSkeletalLineParam();
                        para.SkeletalLineStyle = type;
                        CHoleVar.SkeletalLineParamDic.Add(type, para);
                    }
                    else
                    {
                        CHoleVar.SkeletalLineParamDic.Add(type, skeletalLineParamTemp[type]);
                    }
                }
                //门骨骼线T孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SkeletonDoorBoardTParam");
                XmlElement xeSkeletalDoorBoardTParam = (XmlElement)xmlNode;
                if (xeSkeletalDoorBoardTParam != null)
                {
                    CHoleVar.SkeletonDoorBoardTParam = GetSkeletonDoorBoardTParamFromXmlElement(xeSkeletalDoorBoardTParam);

                }
                //门骨骼线L孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SkeletonDoorBoardLParam");
                XmlElement xeSkeletalDoorBoardLParam = (XmlElement)xmlNode;
                if (xeSkeletalDoorBoardLParam != null)
                {
                    // The L variant is read through ParamToSkeletalBoardL.GetParamFromXmlElement
                    // instead of a GetXxx helper like the T variant above.
                    CHoleVar.SkeletonDoorBoardLParam = ParamToSkeletalBoardL.GetParamFromXmlElement(xeSkeletalDoorBoardLParam);
                }

                //门操作盲孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("WindowBlindParam");
                XmlElement xeWindowBlindParam = (XmlElement)xmlNode;
                if (xeWindowBlindParam != null)
                {
                    CHoleVar.WindowBlindParam = GetWindowBlindParamFromXmlElement(xeWindowBlindParam);

                }
                //腰槽孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("WaistDowelParam");
                XmlElement xeWaistDowelParam = (XmlElement)xmlNode;
                if (xeWaistDowelParam != null)
                {
                    CHoleVar.WaistDowelParam = GetWaistDowelParamFromXmlElement(xeWaistDowelParam);

                }
                //鸠尾槽孔
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorDovetailParam");
                XmlElement xeDovetailParam = (XmlElement)xmlNode;
                if (xeDovetailParam != null)
                {
                    CHoleVar.DovetailParam = GetDovetailParamFromXmlElement(xeDovetailParam);

                }
                //铣刀大范围加工
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("TenonJointKnifeParam");
                XmlElement xeTenonJointKnifeParam = (XmlElement)xmlNode;
                if (xeTenonJointKnifeParam != null)
                {
                    CHoleVar.TenonJointKnifeParam = GetTenonJointKnifeParamFromXmlElement(xeTenonJointKnifeParam);
                }
                // CustomDiagramParam is the last section. Like the others, it is skipped when
                // absent and replaced when present.
                xmlNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("CustomDiagramParam");
                XmlElement customDiagramParam = (XmlElement)xmlNode;
                if (customDiagramParam != null)
                {
                    CHoleVar.CustomDiagramParam = GetCustomDiagramFromXmlElement(customDiagramParam);
                }

            }
            catch (Exception e)
            {
                // The log entry holds the file path, message and stack trace. The exception is not
                // rethrown, so the caller gets no signal that loading stopped partway.
                Log.Inner(filePath + "\r\n" + e.Message + "\r\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Fills an existing LamelloCreateParam from one element. Name is always overwritten, even
        /// when the attribute is missing. Length, MaxDepth, JumpingDistance and HoleOffset change
        /// only when their attribute parses as a double: Length="120" sets 120, while Length="abc"
        /// keeps the old length.
        /// </summary>
        private static void ReadLamelloCreateParamStatic(LamelloCreateParam param, XmlElement element)
        {
            param.Name = element.GetAttribute("Name");
            // pValue is reused for each TryParse but read only when that call returns true, so a
            // failed parse never carries a number into the next field.
            param.Length = double.TryParse(element.GetAttribute("Length"), out double pValue) ? pValue : param.Length;
            param.MaxDepth = double.TryParse(element.GetAttribute("MaxDepth"), out pValue) ? pValue : param.MaxDepth;
            param.JumpingDistance = double.TryParse(element.GetAttribute("JumpingDistance"), out pValue) ? pValue : param.JumpingDistance;
            param.HoleOffset = double.TryParse(element.GetAttribute("HoleOffset"), out pValue) ? pValue : param.HoleOffset;
        }
    }
}
