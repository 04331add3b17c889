/*
 * Loads a hole-machining parameter XML file into the shared CHoleVar settings. ReadHoleParams
 * checks that the file exists and loads it. It then visits a fixed sequence of named child
 * elements under the WHCAM_XML root, and each element that is present updates its matching
 * CHoleVar member. Some sections set fields one by one on the existing object; others replace the
 * member with the result of a GetXxxFromXmlElement helper. Absent elements leave their member
 * untouched, while the door handle and skeletal line dictionaries are cleared and rebuilt with one
 * entry per enum value when the read reaches them. ReadLamelloCreateParamStatic fills a
 * LamelloCreateParam from one element and keeps prior values for unreadable numbers.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using netModel.Enum;
using netModel.netHole;
using netModel.Param;
using netCore.ParamHelper;
using Obledex.Phoenix.LogService;
using netToolLib;
using netModel.netHole.EnumFlags;
using Obledex.Phoenix.Localization;
using netModel.netUiData;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 加工命令读取帮助类
    /// 让命令的数据更加的细分，命令比较大时直接访问数据生产代码不方便后续的拓展无法处理问题
    /// </summary>
    public partial class COrderHelper
    {
        /// <summary>
        /// 读取孔参数Xml文件中的信息
        /// </summary>
        /// <param name="filePath">路径地址</param>
        public void ReadHoleParams(string filePath)
        {
            // A missing file is only logged. CHoleVar is left exactly as it was and no exception
            // reaches the caller.
            if (!netCore.FileHelper.IsExistFile(filePath))
            {
                Log.Information(Localizer.LS("netOrder.Log.HoleParamFileGoneC", "孔位信息文件不存在：") + filePath);
                return;
            }

            // Everything below shares one try block. The first exception ends the read and skips
            // every later section, whether it comes from bad XML, a missing root, an absent
            // required attribute or an unparsable number. Sections already applied are not rolled
            // back.
            try
            {
                var xmlDoc = new XmlDocument();
                // XmlDocument.Load throws on malformed XML, which lands in the catch block below
                // before any CHoleVar member is changed.
                xmlDoc.Load(filePath);

                // 木榫参数
                var lamelloParamNode = xmlDoc["WHCAM_XML"]["LamelloParam"];
                // The indexer returns the first child element named LamelloParam, or null when
                // there is none. If the WHCAM_XML root itself is missing, the outer indexer yields
                // null and dereferencing it throws, ending the read here. A present node replaces
                // the whole LamelloParam object with the helper's result.
                if (lamelloParamNode != null)
                    CHoleVar.LamelloParam = GetLamelloParamFromXmlElement(lamelloParamNode, false);

                // 锁具参数
                var lockParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("LockParam") as XmlElement;
                // The as-cast turns a missing node into null. A present node replaces
                // CHoleVar.LockParam as a whole, unlike the side and vertical hole sections that
                // edit fields of the existing object.
                if (lockParamNode != null)
                    CHoleVar.LockParam = GetLockParamFromXmlElement(lockParamNode, false);

                //侧面钻孔参数
                var sideHoleParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SideHoleParam") as XmlElement;
                if (sideHoleParamNode != null)
                {
                    // These attributes are required. GetAttribute returns an empty string for an
                    // absent attribute, and double.Parse("") throws. For example, a SideHoleParam
                    // element without Depth ends the whole read after ZCoor and Diameter have
                    // already been written into the existing SideHoleParam.
                    CHoleVar.SideHoleParam.ZCoor = double.Parse(sideHoleParamNode.GetAttribute("ZCoor"));
                    CHoleVar.SideHoleParam.Diameter = double.Parse(sideHoleParamNode.GetAttribute("Diameter"));
                    CHoleVar.SideHoleParam.Depth = double.Parse(sideHoleParamNode.GetAttribute("Depth"));
                    // Count goes through int.Parse, so a value written as "3.0" throws instead of
                    // being truncated.
                    CHoleVar.SideHoleParam.Count = int.Parse(sideHoleParamNode.GetAttribute("Count"));
                    CHoleVar.SideHoleParam.IntervalSpace = double.Parse(sideHoleParamNode.GetAttribute("IntervalSpace"));
                    // bool.Parse accepts "true" and "false" in any letter case and with
                    // surrounding whitespace, but throws on "1" or "yes".
                    CHoleVar.SideHoleParam.IsCreateVerticalHole = bool.Parse(
                       sideHoleParamNode.GetAttribute("IsCreateVerticalHole"));
                    CHoleVar.SideHoleParam.VHoleDiameter =
                        double.Parse(sideHoleParamNode.GetAttribute("VHoleDiameter"));
                    CHoleVar.SideHoleParam.VHoleDepth = double.Parse(sideHoleParamNode.GetAttribute("VHoleDepth"));
                    CHoleVar.SideHoleParam.IsCreateAdjoinHHole =
                        bool.Parse(sideHoleParamNode.GetAttribute("IsCreateAdjoinHHole"));
                    CHoleVar.SideHoleParam.AdjoinHHoleIntervalSpace = double.Parse(
                        sideHoleParamNode.GetAttribute("AdjoinHHoleIntervalSpace"));
                    CHoleVar.SideHoleParam.IsUpDown = bool.Parse(sideHoleParamNode.GetAttribute("IsUpDown"));
                    CHoleVar.SideHoleParam.IsLeftRight = bool.Parse(sideHoleParamNode.GetAttribute("IsLeftRight"));
                    // IsProcess is optional. When the attribute is absent or not a valid boolean,
                    // TryParse fails and the current value is written back unchanged.
                    CHoleVar.SideHoleParam.IsProcess = (bool.TryParse(sideHoleParamNode.GetAttribute("IsProcess"), out var b) ? b : CHoleVar.SideHoleParam.IsProcess);

                    #region 二次加工参数

                    // Attributes in this region are applied only when present, so files without
                    // them keep whatever the existing SideHoleParam already holds. A present but
                    // malformed value still throws.
                    if (sideHoleParamNode.HasAttribute("ToolNum"))
                        CHoleVar.SideHoleParam.ToolNum = sideHoleParamNode.GetAttribute("ToolNum");

                    if (sideHoleParamNode.HasAttribute("VerticalToolNum"))
                        CHoleVar.SideHoleParam.VerticalToolNum = sideHoleParamNode.GetAttribute("VerticalToolNum");

                    if (sideHoleParamNode.HasAttribute("IsImportWoodenPin"))
                        CHoleVar.SideHoleParam.IsImportWoodenPin = bool.Parse(sideHoleParamNode.GetAttribute("IsImportWoodenPin"));

                    if (sideHoleParamNode.HasAttribute("IsInMiddle"))
                        CHoleVar.SideHoleParam.IsInMiddle = bool.Parse(sideHoleParamNode.GetAttribute("IsInMiddle"));

                    // AnchorFace is the only optional attribute in this region that ignores a bad
                    // value instead of throwing. Enum.TryParse accepts a member name, a
                    // comma-separated list of flag names or a numeric string; on failure the
                    // previous face is kept.
                    if (sideHoleParamNode.HasAttribute("AnchorFace") && Enum.TryParse<OperatePlaneFlags>(sideHoleParamNode.GetAttribute("AnchorFace"), out OperatePlaneFlags operatePlaneFlag))
                        CHoleVar.SideHoleParam.AnchorFace = operatePlaneFlag;

                    // AnchorType is stored as a plain integer read with int.Parse, so it must be a
                    // whole number.
                    if (sideHoleParamNode.HasAttribute("AnchorType"))
                        CHoleVar.SideHoleParam.AnchorType = int.Parse(sideHoleParamNode.GetAttribute("AnchorType"));

                    if (sideHoleParamNode.HasAttribute("ForwardOrBackwardMilling"))
                        CHoleVar.SideHoleParam.ForwardOrBackwardMilling = int.Parse(sideHoleParamNode.GetAttribute("ForwardOrBackwardMilling"));

                    if (sideHoleParamNode.HasAttribute("ProcessingSpeed"))
                        CHoleVar.SideHoleParam.ProcessingSpeed = double.Parse(sideHoleParamNode.GetAttribute("ProcessingSpeed"));

                    if (sideHoleParamNode.HasAttribute("DownSpeed"))
                        CHoleVar.SideHoleParam.DownSpeed = double.Parse(sideHoleParamNode.GetAttribute("DownSpeed"));

                    // The V-suffixed speeds are read independently of ProcessingSpeed and
                    // DownSpeed, so either pair may appear without the other.
                    if (sideHoleParamNode.HasAttribute("ProcessingSpeedV"))
                        CHoleVar.SideHoleParam.ProcessingSpeedV = double.Parse(sideHoleParamNode.GetAttribute("ProcessingSpeedV"));

                    if (sideHoleParamNode.HasAttribute("DownSpeedV"))
                        CHoleVar.SideHoleParam.DownSpeedV = double.Parse(sideHoleParamNode.GetAttribute("DownSpeedV"));

                    #endregion
                }

                //垂直钻孔参数
                var verticalParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("VerticalHoleParam") as XmlElement;
                if (verticalParamNode != null)
                {
                    // Diameter and Depth are required. Count and IntervalSpace are held in locals
                    // because the IsCreateVertical branch below may move them into the Y fields.
                    CHoleVar.VerticalHoleParam.Diameter = double.Parse(verticalParamNode.GetAttribute("Diameter"));
                    CHoleVar.VerticalHoleParam.Depth = double.Parse(verticalParamNode.GetAttribute("Depth"));
                    var count = int.Parse(verticalParamNode.GetAttribute("Count"));
                    var interval = double.Parse(verticalParamNode.GetAttribute("IntervalSpace"));
                    CHoleVar.VerticalHoleParam.Count = count;
                    CHoleVar.VerticalHoleParam.IntervalSpace = interval;
                    // IsCreateVertical decides which set of fields the row uses. True leaves Count
                    // and IntervalSpace as read and sets CountY to 1; false collapses Count to 1
                    // and moves the read count and interval into CountY and IntervalSpaceY. For
                    // example, Count="4", IntervalSpace="32" and IsCreateVertical="false" give
                    // Count 1, CountY 4 and IntervalSpaceY 32. Without this attribute nothing is
                    // moved and CountY keeps its previous value.
                    if (verticalParamNode.HasAttribute("IsCreateVertical"))
                    {
                        if (bool.Parse(verticalParamNode.GetAttribute("IsCreateVertical")))
                            CHoleVar.VerticalHoleParam.CountY = 1;
                        else
                        {
                            CHoleVar.VerticalHoleParam.Count = 1;
                            CHoleVar.VerticalHoleParam.CountY = count;
                            CHoleVar.VerticalHoleParam.IntervalSpaceY = interval;
                        }
                    }
                    // An explicit CountY or IntervalSpaceY is applied after that branch and
                    // overrides it. With the example above plus CountY="2", the result is Count 1,
                    // CountY 2 and IntervalSpaceY 32.
                    if (verticalParamNode.HasAttribute("CountY"))
                        CHoleVar.VerticalHoleParam.CountY = int.Parse(verticalParamNode.GetAttribute("CountY"));
                    if (verticalParamNode.HasAttribute("IntervalSpaceY"))
                        CHoleVar.VerticalHoleParam.IntervalSpaceY = double.Parse(verticalParamNode.GetAttribute("IntervalSpaceY"));
                    // IsUpDown, IsLeftRight and IsCurFace are required here, while IsProcess falls
                    // back to the existing value.
                    CHoleVar.VerticalHoleParam.IsUpDown = bool.Parse(verticalParamNode.GetAttribute("IsUpDown"));
                    CHoleVar.VerticalHoleParam.IsLeftRight = bool.Parse(verticalParamNode.GetAttribute("IsLeftRight"));
                    CHoleVar.VerticalHoleParam.IsCurFace = bool.Parse(verticalParamNode.GetAttribute("IsCurFace"));
                    CHoleVar.VerticalHoleParam.IsProcess = (bool.TryParse(verticalParamNode.GetAttribute("IsProcess"), out var b) ? b : CHoleVar.VerticalHoleParam.IsProcess);

                    #region 二次加工参数

                    // This region reads fewer optional attributes than the side hole one, with no
                    // VerticalToolNum, AnchorFace or V-suffixed speeds. Each is applied only when
                    // present.
                    if (verticalParamNode.HasAttribute("ToolNum"))
                        CHoleVar.VerticalHoleParam.ToolNum = verticalParamNode.GetAttribute("ToolNum");

                    if (verticalParamNode.HasAttribute("IsImportWoodenPin"))
                        CHoleVar.VerticalHoleParam.IsImportWoodenPin = bool.Parse(verticalParamNode.GetAttribute("IsImportWoodenPin"));

                    if (verticalParamNode.HasAttribute("ForwardOrBackwardMilling"))
                        CHoleVar.VerticalHoleParam.ForwardOrBackwardMilling = int.Parse(verticalParamNode.GetAttribute("ForwardOrBackwardMilling"));

                    if (verticalParamNode.HasAttribute("ProcessingSpeed"))
                        CHoleVar.VerticalHoleParam.ProcessingSpeed = double.Parse(verticalParamNode.GetAttribute("ProcessingSpeed"));

                    if (verticalParamNode.HasAttribute("DownSpeed"))
                        CHoleVar.VerticalHoleParam.DownSpeed = double.Parse(verticalParamNode.GetAttribute("DownSpeed"));

                    #endregion
                }

                // 木板几何尺寸
                var planeParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("PlaneParam") as XmlElement;
                if (planeParamNode != null)
                {
                    // All seven panel dimensions are required. An absent edge thickness attribute
                    // throws rather than defaulting to zero, and the panel is then left partly
                    // updated.
                    CHoleVar.PlaneParam.Length = double.Parse(planeParamNode.GetAttribute("Length"));
                    CHoleVar.PlaneParam.Width = double.Parse(planeParamNode.GetAttribute("Width"));
                    CHoleVar.PlaneParam.Thickness = double.Parse(planeParamNode.GetAttribute("Thickness"));
                    CHoleVar.PlaneParam.EdgeThicknessXN = double.Parse(planeParamNode.GetAttribute("EdgeThicknessXN"));
                    CHoleVar.PlaneParam.EdgeThicknessXP = double.Parse(planeParamNode.GetAttribute("EdgeThicknessXP"));
                    CHoleVar.PlaneParam.EdgeThicknessYN = double.Parse(planeParamNode.GetAttribute("EdgeThicknessYN"));
                    CHoleVar.PlaneParam.EdgeThicknessYP = double.Parse(planeParamNode.GetAttribute("EdgeThicknessYP"));
                }


                //UI数值修改
                var uIData = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("BatchEditPanelParam") as XmlElement;
                if (uIData != null)
                {
                    // Both attributes are required whenever a BatchEditPanelParam element exists.
                    CHoleVar.BatchEditPanelParam.Thickness = double.Parse(uIData.GetAttribute("Thickness"));
                    CHoleVar.BatchEditPanelParam.ObjectPosChangeType = int.Parse(uIData.GetAttribute("ObjectPosChangeType"));
                }


                //木板槽孔参数
                var slotParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SlotParam") as XmlElement;
                if (slotParamNode != null)
                {
                    // Parsing is delegated to GetSlotParamFromXml, and CHoleVar.SlotParam is
                    // replaced with its result instead of the existing object being edited.
                    CHoleVar.SlotParam = GetSlotParamFromXml(slotParamNode, false);
                }

                // 轨对角曲线
                var lrCornerParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("LRCornerParam") as XmlElement;
                if (lrCornerParamNode != null)
                {
                    // A missing or unrecognised CurMachiningFace keeps the previous face, but
                    // LType below is required and throws if absent.
                    if (Enum.TryParse<OperatePlaneFlags>(
                       lrCornerParamNode.GetAttribute("CurMachiningFace"),
                       out var plane))
                    {
                        CHoleVar.LRCornerParam.CurMachiningFace = plane;
                    }
                    CHoleVar.LRCornerParam.LType = int.Parse(lrCornerParamNode.GetAttribute("LType"));
                    // DirXLen and DirYLen are optional, so their previous values survive when a
                    // file omits them.
                    if (lrCornerParamNode.HasAttribute("DirXLen"))
                    {
                        CHoleVar.LRCornerParam.DirXLen = double.Parse(lrCornerParamNode.GetAttribute("DirXLen")); ;
                    }
                    if (lrCornerParamNode.HasAttribute("DirYLen"))
                    {
                        CHoleVar.LRCornerParam.DirYLen = double.Parse(lrCornerParamNode.GetAttribute("DirYLen")); ;
                    }
                    // The radii and RType are required even though they follow optional
                    // attributes. If any of them is absent, the exception skips the rest of this
                    // section and every later one.
                    CHoleVar.LRCornerParam.LRoundRadius = double.Parse(lrCornerParamNode.GetAttribute("LRoundRadius")); ;
                    CHoleVar.LRCornerParam.LEdgeRadius = double.Parse(lrCornerParamNode.GetAttribute("LEdgeRadius")); ;
                    CHoleVar.LRCornerParam.RType = int.Parse(lrCornerParamNode.GetAttribute("RType")); ;
                    CHoleVar.LRCornerParam.RCornerRadius = double.Parse(lrCornerParamNode.GetAttribute("RCornerRadius")); ;

                    // Tool-number strings are copied as text without parsing, and only when the
                    // attribute exists.
                    if (lrCornerParamNode.HasAttribute("SetToolNum"))
                        CHoleVar.LRCornerParam.SetToolNum = lrCornerParamNode.GetAttribute("SetToolNum");

                    if (lrCornerParamNode.HasAttribute("ToolNoClearEdge"))
                        CHoleVar.LRCornerParam.ToolNoClearEdge = lrCornerParamNode.GetAttribute("ToolNoClearEdge");
                }

                //侧面圆角
                var sideRCornerParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SideRCornerParam") as XmlElement;
                if (sideRCornerParamNode != null)
                {
                    // ZDirDatumFace and Direction both keep their previous values when the
                    // attribute is absent or is not a valid OperatePlaneFlags value.
                    if (Enum.TryParse<OperatePlaneFlags>(
                       sideRCornerParamNode.GetAttribute("ZDirDatumFace"),
                       out var zDirDatumFace))
                    {
                        CHoleVar.SideRCornerParam.ZDirDatumFace = zDirDatumFace;
                    }

                    if (Enum.TryParse<OperatePlaneFlags>(
                       sideRCornerParamNode.GetAttribute("Direction"),
                       out var direction))
                    {
                        CHoleVar.SideRCornerParam.Direction = direction;
                    }

                    // Radius, Depth, CornerStyle and the three position components are all
                    // required. Position is written one component at a time.
                    CHoleVar.SideRCornerParam.Radius = double.Parse(sideRCornerParamNode.GetAttribute("Radius"));
                    CHoleVar.SideRCornerParam.Depth = double.Parse(sideRCornerParamNode.GetAttribute("Depth"));
                    CHoleVar.SideRCornerParam.CornerStyle = int.Parse(sideRCornerParamNode.GetAttribute("CornerStyle"));
                    CHoleVar.SideRCornerParam.Position.X = double.Parse(sideRCornerParamNode.GetAttribute("PositionX"));
                    CHoleVar.SideRCornerParam.Position.Y = double.Parse(sideRCornerParamNode.GetAttribute("PositionY"));
                    CHoleVar.SideRCornerParam.Position.Z = double.Parse(sideRCornerParamNode.GetAttribute("PositionZ"));

                    if (sideRCornerParamNode.HasAttribute("MillingDirction"))
                        CHoleVar.SideRCornerParam.MillingDirction = int.Parse(sideRCornerParamNode.GetAttribute("MillingDirction"));

                    if (sideRCornerParamNode.HasAttribute("ToolNo"))
                        CHoleVar.SideRCornerParam.ToolNo = sideRCornerParamNode.GetAttribute("ToolNo");
                }

                //读取槽参数中的信息
                var sidingKeyHoleParamNodeNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("GrooveParam") as XmlElement;
                if (sidingKeyHoleParamNodeNode != null)
                {
                    // The file uses the short names Len and Interval for GrooveParam.Length and
                    // GrooveParam.IntervalSpace. All four values are required.
                    CHoleVar.GrooveParam.Length = double.Parse(sidingKeyHoleParamNodeNode.GetAttribute("Len"));
                    CHoleVar.GrooveParam.Depth = double.Parse(sidingKeyHoleParamNodeNode.GetAttribute("Depth"));
                    CHoleVar.GrooveParam.Count = int.Parse(sidingKeyHoleParamNodeNode.GetAttribute("Count"));
                    CHoleVar.GrooveParam.IntervalSpace = double.Parse(sidingKeyHoleParamNodeNode.GetAttribute("Interval"));

                    if (sidingKeyHoleParamNodeNode.HasAttribute("SetToolNum"))
                        CHoleVar.GrooveParam.SetToolNum = sidingKeyHoleParamNodeNode.GetAttribute("SetToolNum");

                    if (sidingKeyHoleParamNodeNode.HasAttribute("ToolNoClearEdge"))
                        CHoleVar.GrooveParam.ToolNoClearEdge = sidingKeyHoleParamNodeNode.GetAttribute("ToolNoClearEdge");
                }

                // 型腔铣削
                var pocketMillingParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("PocketMillingParam") as XmlElement;
                if (pocketMillingParamNode != null)
                {
                    // Position, size, depth and Radius are required, and so is Angle further down,
                    // even though optional attributes sit between them.
                    CHoleVar.PocketMillingParam.XCoor = double.Parse(pocketMillingParamNode.GetAttribute("XCoor"));
                    CHoleVar.PocketMillingParam.YCoor = double.Parse(pocketMillingParamNode.GetAttribute("YCoor"));
                    CHoleVar.PocketMillingParam.Length = double.Parse(pocketMillingParamNode.GetAttribute("Length"));
                    CHoleVar.PocketMillingParam.Width = double.Parse(pocketMillingParamNode.GetAttribute("Width"));
                    CHoleVar.PocketMillingParam.Depth = double.Parse(pocketMillingParamNode.GetAttribute("Depth"));
                    CHoleVar.PocketMillingParam.Radius = double.Parse(pocketMillingParamNode.GetAttribute("Radius"));

                    if (pocketMillingParamNode.HasAttribute("SideOffset"))
                    {
                        // SideOffset and ZCoor are parsed with TryParse straight into the fields.
                        // Passing them as out arguments works only because they are fields, not
                        // properties. A present but invalid value does not throw: TryParse sets
                        // its out value to 0, so SideOffset="abc" leaves SideOffset at 0, not at
                        // its previous value.
                        double.TryParse(pocketMillingParamNode.GetAttribute("SideOffset"),
                           out CHoleVar.PocketMillingParam.SideOffset);
                    }

                    if (pocketMillingParamNode.HasAttribute("ZCoor"))
                        double.TryParse(pocketMillingParamNode.GetAttribute("ZCoor"), out CHoleVar.PocketMillingParam.ZCoor);

                    // Two forms of the face are accepted. When IsCurFace exists it takes
                    // precedence: true maps to CurAxisXasY and false to CurAxisYasX. Otherwise
                    // CurFace is parsed as an OperatePlaneFlags name or number, and a failed parse
                    // leaves CurFace unchanged.
                    if (pocketMillingParamNode.HasAttribute("IsCurFace"))
                    {
                        bool isCurFace = bool.Parse(pocketMillingParamNode.GetAttribute("IsCurFace"));
                        CHoleVar.PocketMillingParam.CurFace = isCurFace ? OperatePlaneFlags.CurAxisXasY : OperatePlaneFlags.CurAxisYasX;
                    }
                    else
                    {
                        OperatePlaneFlags plane = OperatePlaneFlags.CurAxisXasY;
                        if (Enum.TryParse<OperatePlaneFlags>(pocketMillingParamNode.GetAttribute("CurFace"), out plane))
                        {
                            CHoleVar.PocketMillingParam.CurFace = plane;
                        }
                    }

                    // Angle is required and throws if absent. IsProcess falls back to the existing
                    // value, as in the other sections.
                    CHoleVar.PocketMillingParam.Angle = double.Parse(pocketMillingParamNode.GetAttribute("Angle"));
                    CHoleVar.PocketMillingParam.IsProcess = (bool.TryParse(pocketMillingParamNode.GetAttribute("IsProcess"), out var b) ? b : CHoleVar.PocketMillingParam.IsProcess);


                    if (pocketMillingParamNode.HasAttribute("SetToolNum"))
                        CHoleVar.PocketMillingParam.SetToolNum = pocketMillingParamNode.GetAttribute("SetToolNum");

                    if (pocketMillingParamNode.HasAttribute("ForwardOrBackwardMilling"))
                        CHoleVar.PocketMillingParam.ForwardOrBackwardMilling = int.Parse(pocketMillingParamNode.GetAttribute("ForwardOrBackwardMilling"));

                    // ProcessingSpeed and DownSpeed go through int.Parse in this section. A value
                    // such as "1500" works but "1500.5" throws, whereas the side and vertical hole
                    // sections read their speeds with double.Parse.
                    if (pocketMillingParamNode.HasAttribute("ProcessingSpeed"))
                        CHoleVar.PocketMillingParam.ProcessingSpeed = int.Parse(pocketMillingParamNode.GetAttribute("ProcessingSpeed"));

                    if (pocketMillingParamNode.HasAttribute("DownSpeed"))
                        CHoleVar.PocketMillingParam.DownSpeed = int.Parse(pocketMillingParamNode.GetAttribute("DownSpeed"));

                    // The inner craft attributes, IsSinglySet, Radius1 to Radius4 and
                    // PocketMillingType are each optional and applied independently of one
                    // another.
                    if (pocketMillingParamNode.HasAttribute("IsInnerCraftEnable"))
                        CHoleVar.PocketMillingParam.IsInnerCraftEnable = bool.Parse(pocketMillingParamNode.GetAttribute("IsInnerCraftEnable"));

                    if (pocketMillingParamNode.HasAttribute("InnerDepth"))
                        CHoleVar.PocketMillingParam.InnerDepth = double.Parse(pocketMillingParamNode.GetAttribute("InnerDepth"));

                    if (pocketMillingParamNode.HasAttribute("InnerHeight"))
                        CHoleVar.PocketMillingParam.InnerHeight = double.Parse(pocketMillingParamNode.GetAttribute("InnerHeight"));

                    if (pocketMillingParamNode.HasAttribute("MachiningSpeed"))
                        CHoleVar.PocketMillingParam.MachiningSpeed = double.Parse(pocketMillingParamNode.GetAttribute("MachiningSpeed"));

                    if (pocketMillingParamNode.HasAttribute("InnerCraftToolNo"))
                        CHoleVar.PocketMillingParam.InnerCraftToolNo = pocketMillingParamNode.GetAttribute("InnerCraftToolNo");

                    if (pocketMillingParamNode.HasAttribute("IsSinglySet"))
                        CHoleVar.PocketMillingParam.IsSinglySet = bool.Parse(pocketMillingParamNode.GetAttribute("IsSinglySet"));

                    if (pocketMillingParamNode.HasAttribute("Radius1"))
                        CHoleVar.PocketMillingParam.Radius1 = double.Parse(pocketMillingParamNode.GetAttribute("Radius1"));

                    if (pocketMillingParamNode.HasAttribute("Radius2"))
                        CHoleVar.PocketMillingParam.Radius2 = double.Parse(pocketMillingParamNode.GetAttribute("Radius2"));

                    if (pocketMillingParamNode.HasAttribute("Radius3"))
                        CHoleVar.PocketMillingParam.Radius3 = double.Parse(pocketMillingParamNode.GetAttribute("Radius3"));

                    if (pocketMillingParamNode.HasAttribute("Radius4"))
                        CHoleVar.PocketMillingParam.Radius4 = double.Parse(pocketMillingParamNode.GetAttribute("Radius4"));

                    if (pocketMillingParamNode.HasAttribute("PocketMillingType"))
                        CHoleVar.PocketMillingParam.PocketMillingType = int.Parse(pocketMillingParamNode.GetAttribute("PocketMillingType"));

                    // AutoLine is created when it is null, before the auto-line attributes are
                    // applied, because writing NeedAutoLine and the others into a null AutoLine
                    // would throw. It is created even when the file carries none of those
                    // attributes.
                    if (CHoleVar.PocketMillingParam.AutoLine is null)
                        CHoleVar.PocketMillingParam.AutoLine = new ParamAutoLineForMilling();

                    if (pocketMillingParamNode.HasAttribute("NeedAutoLine"))
                        CHoleVar.PocketMillingParam.AutoLine.NeedAutoLine = bool.Parse(pocketMillingParamNode.GetAttribute("NeedAutoLine"));

                    if (pocketMillingParamNode.HasAttribute("AutoLineDistance"))
                        CHoleVar.PocketMillingParam.AutoLine.AutoLineDistance = double.Parse(pocketMillingParamNode.GetAttribute("AutoLineDistance"));

                    if (pocketMillingParamNode.HasAttribute("InLineAngle"))
                        CHoleVar.PocketMillingParam.AutoLine.InLineAngle = double.Parse(pocketMillingParamNode.GetAttribute("InLineAngle"));

                    if (pocketMillingParamNode.HasAttribute("InLineLen"))
                        CHoleVar.PocketMillingParam.AutoLine.InLineLen = double.Parse(pocketMillingParamNode.GetAttribute("InLineLen"));

                    if (pocketMillingParamNode.HasAttribute("OutLineAngle"))
                        CHoleVar.PocketMillingParam.AutoLine.OutLineAngle = double.Parse(pocketMillingParamNode.GetAttribute("OutLineAngle"));

                    if (pocketMillingParamNode.HasAttribute("OutLineLen"))
                        CHoleVar.PocketMillingParam.AutoLine.OutLineLen = double.Parse(pocketMillingParamNode.GetAttribute("OutLineLen"));
                }

                // 锁孔
                var doorKeyParamNodeNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorKeyHoleParam") as XmlElement;
                if (doorKeyParamNodeNode != null)
                {
                    // From here most sections delegate to a GetXxxFromXmlElement helper and
                    // replace the whole CHoleVar member. This method does not carry values over
                    // from the previous object.
                    CHoleVar.DoorKeyHoleParam = GetDoorKeyHoleParamFromXmlElement(doorKeyParamNodeNode, false);
                }

                // 一字槽
                var obliqueSlotParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("ObliqueSlotParam") as XmlElement;
                if (obliqueSlotParamNode != null)
                {
                    CHoleVar.ObliqueSlotParam = GetObliqueSlotParamFromXmlElement(obliqueSlotParamNode, false);
                }


                // DXF铣削
                var dxfMillingParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DxfMillingParam") as XmlElement;
                if (dxfMillingParamNode != null)
                {
                    CHoleVar.DxfMillingParam = GetDxfParamFromXmlElement(dxfMillingParamNode, false);
                }

                // 斜孔
                var obliqueHoleParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("ObliqueHoleParam") as XmlElement;
                if (obliqueHoleParamNode != null)
                {
                    // This is the only helper in the method called without the false second
                    // argument.
                    CHoleVar.ObliqueHoleParam = GetObliqueHoleParamFromXmlElement(obliqueHoleParamNode);
                }

                // 二向槽动态铣削
                var universalSlotParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("UniversalSlotParam") as XmlElement;
                if (universalSlotParamNode != null)
                {
                    CHoleVar.UniversalSlotParam = GetUniversalSlotParamFromXmlElement(universalSlotParamNode, false);

                }

                // 门孔木板
                var doorHoleParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorHoleParam") as XmlElement;
                if (doorHoleParamNode != null)
                {
                    CHoleVar.DoorHoleParam = GetDoorHoleParamFromXmlElement(doorHoleParamNode, false);
                }

                // The handle dictionary is cleared before any handle element is parsed. If parsing
                // then throws, the dictionary is left empty rather than keeping its old entries.
                CHoleVar.DoorHandleParamDic.Clear();
                // Parsed handles are first collected in a local dictionary. Dictionary.Add throws
                // ArgumentException when two elements yield the same handle type, and that ends
                // the read through the catch block.
                Dictionary<DoorHandlesType, CDoorHandleParam> doorHandleTypeDic = new Dictionary<DoorHandlesType, CDoorHandleParam>();
                foreach (XmlNode ele in xmlDoc.SelectSingleNode("WHCAM_XML").SelectNodes("DoorHandleParam"))
                {
                    if (ele is XmlElement)
                    {
                        var item = GetDoorHandleParamFromXmlElement(ele, false);
                        doorHandleTypeDic.Add(item.Key, item.Value);
                    }
                }
                // Each DoorHandlesType member gets an entry: the parsed one if the file had it,
                // otherwise a new CDoorHandleParam for that type. For example, a file holding only
                // a DoorHandle1 element gives DoorHandle1 its parsed values and every other type a
                // freshly constructed default.
                foreach (DoorHandlesType enumType in Enum.GetValues(typeof(DoorHandlesType)))
                {
                    if (!doorHandleTypeDic.ContainsKey(enumType))
                    {
                        CDoorHandleParam paramNew = new CDoorHandleParam(enumType);
                        // DoorHandleType is set explicitly after the constructor, so the entry's
                        // type matches its dictionary key.
                        paramNew.DoorHandleType = enumType;
                        CHoleVar.DoorHandleParamDic.Add(enumType, paramNew);
                    }
                    else
                    {
                        CHoleVar.DoorHandleParamDic.Add(enumType, doorHandleTypeDic[enumType]);
                    }
                }
                // DoorHandleParam is then set from the DoorHandle1 entry of the rebuilt
                // dictionary.
                if (CHoleVar.DoorHandleParamDic.ContainsKey(DoorHandlesType.DoorHandle1))
                    CHoleVar.DoorHandleParam = CHoleVar.DoorHandleParamDic[DoorHandlesType.DoorHandle1];

                // 门梃木板
                var doorGemelParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorGemelParam") as XmlElement;
                // DoorGemelParam, DoorHingeParam, DoorLockParam, DoorCloserParam and
                // DoorStraightenerParam each follow the same replace-when-present pattern, keyed
                // by their own element name.
                if (doorGemelParamNode != null)
                {
                    CHoleVar.DoorGemelParam = GetDoorGemelParamFromXmlElement(doorGemelParamNode, false);
                }

                var doorHingeParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorHingeParam") as XmlElement;
                if (doorHingeParamNode != null)
                {
                    CHoleVar.DoorHingeParam = GetDoorHingesParamFromXmlElement(doorHingeParamNode, false);
                }

                var doorLockParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorLockParam") as XmlElement;
                if (doorLockParamNode != null)
                    CHoleVar.DoorLockParam = GetDoorLockParamFromXmlElement(doorLockParamNode, false);

                var doorCloserParamNode = xmlDoc.SelectSingleNode("WHCAM_XML").SelectSingleNode("DoorCloserParam") as XmlElement;
                if (doorCloserParamNode != null)
                    CHoleVar.DoorCloserParam = GetDoorCloserParamFromXmlElement(doorCloserParamNode, false);

                // 合页调整片
                var doorStraightenerParamNode = xmlDoc.SelectSingleNode("WHCAM_XML")
                    .SelectSingleNode("DoorStraightenerParam") as XmlElement;
                if (doorStraightenerParamNode != null)
                    CHoleVar.DoorStraightenerParam = GetDoorStraightenerParamFromXmlElement(doorStraightenerParamNode,
                        false);

                // 侧面开天地盘
                var heavenEarthSideParamNode = xmlDoc["WHCAM_XML"]["HeavenEarthSideParam"];
                // These lookups use the XmlDocument and XmlElement indexers, which return an
                // XmlElement directly, or null when no child has that name. They serve the same
                // purpose as the SelectSingleNode plus as-cast used above.
                if (heavenEarthSideParamNode != null)
                    CHoleVar.HeavenEarthSideParam = GetHeavenEarthSideParamFromXmlElement(heavenEarthSideParamNode,
                        false);

                // 顶面开天地盘
                var heavenEarthUpParamNode = xmlDoc["WHCAM_XML"]["HeavenEarthUpParam"];
                if (heavenEarthUpParamNode != null)
                    CHoleVar.HeavenEarthUpParam =
                        GetHeavenEarthUpParamFromXmlElement(heavenEarthUpParamNode, false);

                // Skeletal line parameters are rebuilt the same way as door handles. The
                // dictionary is cleared, parsed elements are collected with duplicate styles
                // throwing, and then one entry is added per SkeletalLineStyleEnum member. A style
                // missing from the file gets a new CSkeletalLineParam whose SkeletalLineStyle is
                // set to that key.
                CHoleVar.SkeletalLineParamDic.Clear();
                Dictionary<SkeletalLineStyleEnum, CSkeletalLineParam> skeletalLineTypeDic = new Dictionary<SkeletalLineStyleEnum, CSkeletalLineParam>();
                foreach (XmlNode ele in xmlDoc.SelectSingleNode("WHCAM_XML").SelectNodes("SkeletalLineParam"))
                {
                    if (ele is XmlElement)
                    {
                        var item = GetSkeletalParamFromXmlElement(ele, false);
                        skeletalLineTypeDic.Add(item.Key, item.Value);
                    }
                }
                foreach (SkeletalLineStyleEnum enumType in Enum.GetValues(typeof(SkeletalLineStyleEnum)))
                {
                    if (!skeletalLineTypeDic.ContainsKey(enumType))
                    {
                        var paramNew = new CSkeletalLineParam();
                        paramNew.SkeletalLineStyle = enumType;
                        CHoleVar.SkeletalLineParamDic.Add(enumType, paramNew);
                    }
                    else
                    {
                        CHoleVar.SkeletalLineParamDic.Add(enumType, skeletalLineTypeDic[enumType]);
                    }
                }

                //骨架线门板T型
                var skeletonDoorBoardTParamNode = xmlDoc["WHCAM_XML"]["SkeletonDoorBoardTParam"];
                if (skeletonDoorBoardTParamNode != null)
                    CHoleVar.SkeletonDoorBoardTParam = GetSkeletonDoorBoardTParamFromXmlElement(
                        skeletonDoorBoardTParamNode, false);


                //骨架线门板L型
                var skeletonDoorBoardLParamNode = xmlDoc["WHCAM_XML"]["SkeletonDoorBoardLParam"];
                // The L-shaped board is parsed by ParamToSkeletalBoardL.GetParamFromXmlElement
                // instead of a helper on this class.
                if (skeletonDoorBoardLParamNode != null)
                    CHoleVar.SkeletonDoorBoardLParam =
                        ParamToSkeletalBoardL.GetParamFromXmlElement(skeletonDoorBoardLParamNode, false);


                //门窗百页参数
                var windowBlindParamNode = xmlDoc["WHCAM_XML"]["WindowBlindParam"];
                if (windowBlindParamNode != null)
                    CHoleVar.WindowBlindParam = GetWindowBlindParamFromXmlElement(windowBlindParamNode, false);

                //文件柜木样铲孔木板参数
                var waistDowelParamNode = xmlDoc["WHCAM_XML"]["WaistDowelParam"];
                if (waistDowelParamNode != null)
                    CHoleVar.WaistDowelParam = GetWaistDowelParamFromXmlElement(waistDowelParamNode, false);

                //燕尾锁孔
                var doorDovetailParamNode = xmlDoc["WHCAM_XML"]["DoorDovetailParam"];
                // The file element is named DoorDovetailParam, but its result is stored in
                // CHoleVar.DovetailParam.
                if (doorDovetailParamNode != null)
                    CHoleVar.DovetailParam = GetDovetailParamFromXmlElement(doorDovetailParamNode, false);

                var tenonJointKnifeParamNode = xmlDoc["WHCAM_XML"]["TenonJointKnifeParam"];
                if (tenonJointKnifeParamNode != null)
                    CHoleVar.TenonJointKnifeParam = GetTenonJointKnifeParamFromXmlElement(tenonJointKnifeParamNode,
                        false);

                //自定义坯料
                var customDiagramParamNode = xmlDoc["WHCAM_XML"]["CustomDiagramParam"];
                // This is the last section; reaching it means no earlier section threw.
                if (customDiagramParamNode != null)
                    CHoleVar.CustomDiagramParam = GetCustomDiagramFromXmlElement(customDiagramParamNode, false);

            }
            catch (Exception ex)
            {
                // Failures are logged with the file path, message and stack trace, and the method
                // then returns normally. CHoleVar keeps the new values from sections read before
                // the failure and the old values for the rest.
                Log.Inner(filePath + "\r\n" + ex.Message + "\r\n" +
                                 ex.StackTrace);
            }
        }

        /// <summary>
        /// 静态方法，从Xml中读取木榫参
        /// </summary>
        /// <param name="param">参数对象编辑</param>
        /// <param name="element">Xml的元素</param>
        private static void ReadLamelloCreateParamStatic(LamelloCreateParam param, XmlElement element)
        {
            // The passed LamelloCreateParam is updated in place. Name is copied unconditionally,
            // so an absent Name attribute sets it to an empty string.
            param.Name = element.GetAttribute("Name");
            // Each numeric value keeps the parameter's current value when its attribute is absent
            // or unparsable. For example, Length="abc" leaves Length unchanged. The single result
            // variable can be reused because each TryParse assigns it before it is read.
            param.Length = double.TryParse(element.GetAttribute("Length"), out var result) ? result : param.Length;
            param.MaxDepth = double.TryParse(element.GetAttribute("MaxDepth"), out result)
                ? result
                : param.MaxDepth;
            param.JumpingDistance = double.TryParse(element.GetAttribute("JumpingDistance"), out result)
                ? result
                : param.JumpingDistance;
            param.HoleOffset = double.TryParse(element.GetAttribute("HoleOffset"), out result)
                ? result
                : param.HoleOffset;
        }
    }
}
