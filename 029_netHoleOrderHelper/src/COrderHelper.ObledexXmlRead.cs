/*
 * Reads an order XML document laid out as Root/Cabinets/Cabinet/Panels/Panel and turns each Panel
 * element into a CPanel, optionally keeping only the panel whose id matches a given one. Each
 * panel's size, material, grain, edge banding and machining records come from its attributes and
 * child elements. Plain machinings go straight into CPanel.Machines. Door hardware, skeleton and
 * special slot records are first gathered into per-type parameter lists, then converted into
 * feature objects once all child elements have been read. Finally a non-empty outline is closed by
 * repeating its first vertex, and any parse failure aborts the whole call.
 */
using netCore;
using netCore.ParamHelper;
using netDxf.Entities;
using netHole.Enum;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.Extension;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netModel.netHole.EnumFlags;
using netToolLib;
using netToolLib.vcut;
using NsNewCam;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Returns one CPanel for each Panel element in document order, across all cabinets. When
        /// specialPanelID is non-empty, only panels whose resolved id equals it are built.
        /// specialPanelID must not be null, because its Length is read before anything else.
        /// Parsing is done panel by panel, so an exception in any panel stops the whole call and no
        /// partial list is returned.
        /// </summary>
        public static List<CPanel> GetPanelsFromObleDexXml(XmlDocument xml, string specialPanelID = "")
        {
            // Filled in the same order the Panel elements appear. Its Count also serves as a
            // sequence suffix for generated panel ids.
            List<CPanel> List_Panels = new List<CPanel>();
            // The path is navigated with chained SelectSingleNode calls, so a document lacking
            // Root or Cabinets makes one of those calls return null and the next member access
            // throws. A Cabinet with no Panels child fails the same way at the inner loop.
            foreach (XmlNode cabinet in xml.SelectSingleNode("Root").SelectSingleNode("Cabinets").SelectNodes("Cabinet"))
            {
                foreach (XmlNode item2 in cabinet.SelectSingleNode("Panels").SelectNodes("Panel"))
                {
                    // Any machinings, outline vertices or feature objects produced below are
                    // attached to this instance before it is appended to the result.
                    CPanel cPanel = new CPanel();
                    XmlElement xe = (XmlElement)item2;
                    // The id is looked up first as "Id", then as "ID", because GetAttribute
                    // returns an empty string rather than null when the attribute is absent.
                    cPanel.PID = xe.GetAttribute("Id");
                    if (string.IsNullOrEmpty(cPanel.PID))
                    {
                        cPanel.PID = xe.GetAttribute("ID");
                    }
                    if (string.IsNullOrEmpty(cPanel.PID))
                    {
                        // The fallback id combines the current time to the millisecond with the
                        // number of panels already collected. For example, with three panels in
                        // the list the id ends in "-3", so two panels built within the same
                        // millisecond still get distinct ids.
                        cPanel.PID = (DateTime.Now).ToString("yyyyMMddHHmmssfff") + "-" + List_Panels.Count;
                    }
                    // The filter runs only after the id has been resolved. A panel whose id had to
                    // be generated will therefore only match if the caller passes that exact
                    // generated string.
                    if (specialPanelID.Length > 0 && cPanel.PID != specialPanelID)
                    {
                        continue;
                    }
                    // These lists collect parameter objects while the Machines child is being
                    // read. They are turned into real entities only after the whole panel element
                    // has been processed, so the converters receive a panel whose size and
                    // thickness are already set. ls_LockParam has no Add anywhere in this method.
                    List<CLockParam> ls_LockParam = new List<CLockParam>();
                    List<CDoorHoleParam> ls_DoorHoleParam = new List<CDoorHoleParam>();
                    List<CDoorHandleParam> ls_DoorHandleParam = new List<CDoorHandleParam>();
                    List<netModel.netHole.CSkeletalLineParam> ls_SkeletalLineParam = new List<CSkeletalLineParam>();
                    List<CSkeletonDoorBoardTParam> ls_SkeletonDoorBoardTParam = new List<CSkeletonDoorBoardTParam>();
                    List<CSkeletonDoorBoardLParam> ls_SkeletonDoorBoardLParam = new List<CSkeletonDoorBoardLParam>();
                    List<CUniversalSlotParam> ls_UniversalSlotParam = new List<CUniversalSlotParam>();
                    List<CObliqueSlotParam> ls_ObliqueSlotParam = new List<CObliqueSlotParam>();
                    List<CDoorHingeParam> ls_DoorHingeParam = new List<CDoorHingeParam>() { };
                    List<CDoorStraightenerParam> ls_DoorStraightenerParam = new List<CDoorStraightenerParam>() { };
                    List<CDoorLockParam> ls_DoorLockParam = new List<CDoorLockParam>() { };
                    List<CDoorCloserParam> ls_DoorCloserParam = new List<CDoorCloserParam>() { };
                    List<CDoorKeyHoleParam> ls_DoorKeyHoleParam = new List<CDoorKeyHoleParam>() { };
                    List<CDoorGemelParam> ls_DoorGemelParam = new List<CDoorGemelParam>() { };
                    List<CHeavenEarthSideParam> ls_HeavenEarthSideParam = new List<CHeavenEarthSideParam>();
                    List<CHeavenEarthUpParam> ls_HeavenEarthUpParam = new List<CHeavenEarthUpParam>();
                    List<CWindowBlindParam> ls_WindowBlindParam = new List<CWindowBlindParam>();
                    List<CWaistDowelParam> ls_WaistDowelParam = new List<CWaistDowelParam>();
                    List<DoorDovetailParam> ls_DovetailParam = new List<DoorDovetailParam>();
                    List<TenonJointKnifeParam> ls_TenonJointKnifeParam = new List<TenonJointKnifeParam>();
                    List<CCustomDiagramParam> ls_CustomDiagramParam = new List<CCustomDiagramParam>();
                    // Everything from here to the outline closing runs inside this try, so the
                    // catch sees any parse error for this panel.
                    try
                    {
                        #region 板件信息
                        cPanel.Name = xe.GetAttribute("Name");
                        // Width, Length and Thickness use double.Parse with the current culture. A
                        // missing or non-numeric value throws, unlike the TryParse calls used for
                        // most optional attributes further down.
                        cPanel.Width = double.Parse(xe.GetAttribute("Width"));
                        cPanel.Length = double.Parse(xe.GetAttribute("Length"));
                        cPanel.Thickness = double.Parse(xe.GetAttribute("Thickness"));
                        // The two attributes are simply concatenated with no separator. If one is
                        // missing it contributes an empty string, so the result is just the other
                        // value.
                        cPanel.Material = xe.GetAttribute("BasicMaterial") + xe.GetAttribute("Material");
                        string isAccurate = xe.GetAttribute("IsAccurate");
                        // These three flags are assigned only when their attribute exists, so an
                        // absent attribute leaves the CPanel default in place. A present but
                        // unparsable value becomes false or 0, because TryParse writes the default
                        // on failure.
                        if (xe.HasAttribute("HasSetSort"))
                        {
                            bool.TryParse(xe.GetAttribute("HasSetSort"), out bool hasSortSet);
                            cPanel.HasSetSort = hasSortSet;
                        }
                        if (xe.HasAttribute("DxfPanel3D"))
                        {
                            bool.TryParse(xe.GetAttribute("DxfPanel3D"), out bool dxfPanel3D);
                            cPanel.DxfPanel3D = dxfPanel3D;
                        }
                        if (xe.HasAttribute("DoublePanelModeType"))
                        {
                            int.TryParse(xe.GetAttribute("DoublePanelModeType"), out int doublePanelModeType);
                            cPanel.DoublePanelModeType = doublePanelModeType;
                        }

                        // Only the exact strings "H" and "V" map to a grain direction. Anything
                        // else, including an empty or missing attribute or lowercase letters,
                        // falls to the GrainTypeFlags.Flase member.
                        string grain = xe.GetAttribute("Grain");
                        switch (grain)
                        {
                            case "H":
                                cPanel.Grain = GrainTypeFlags.H;
                                break;
                            case "V":
                                cPanel.Grain = GrainTypeFlags.V;
                                break;
                            default:
                                cPanel.Grain = GrainTypeFlags.Flase;
                                break;
                        }
                        // Child elements are dispatched by name. Several Machines blocks are all
                        // processed and appended in turn, while a repeated MachineSorts or
                        // DxfLineVertexList replaces the previous value.
                        foreach (XmlNode childNode in xe.ChildNodes)
                        {
                            switch (childNode.Name)
                            {
                                // Edge banding becomes a single comma-separated EdgeFBLR string.
                                // Edges carrying a Face attribute fill fixed front, back, left and
                                // right slots. Edges without a Face attribute are joined in
                                // document order instead.
                                case "EdgeGroup":
                                    string EdgelForMeter = string.Empty;
                                    string EdgelBackMeter = string.Empty;
                                    string EdgelLeftMeter = string.Empty;
                                    string EdgelRightMeter = string.Empty;
                                    StringBuilder sb = new StringBuilder();
                                    int EdgeCount = 0;
                                    // Each Edge's Thickness is parsed with TryParse, so a bad
                                    // value yields 0 and still takes part in the string.
                                    foreach (XmlElement edgeNode in childNode.SelectNodes("Edge"))
                                    {
                                        CEdge edge = new CEdge();
                                        edge.Meterial = edgeNode.GetAttribute("Meterial");
                                        double.TryParse(edgeNode.GetAttribute("Thickness"), out double Thickness);
                                        edge.Thickness = Thickness;
                                        // An empty Face attribute is handled like an absent one,
                                        // so that edge goes to the positional list. A non-numeric
                                        // Face throws through ushort.Parse.
                                        if (edgeNode.HasAttribute("Face") && !string.IsNullOrEmpty(edgeNode.GetAttribute("Face")))
                                        {
                                            edge.Face = ushort.Parse(edgeNode.GetAttribute("Face"));
                                            // The face numbering maps 2 to front, 1 to back, 4 to
                                            // left and 3 to right. Any other face number is
                                            // dropped entirely, since it is neither stored in a
                                            // slot nor appended to the positional list.
                                            if (edge.Face == 2)
                                            {
                                                EdgelForMeter = edge.Thickness.ToString();
                                            }
                                            else if (edge.Face == 1)
                                            {
                                                EdgelBackMeter = edge.Thickness.ToString();
                                            }
                                            else if (edge.Face == 4)
                                            {
                                                EdgelLeftMeter = edge.Thickness.ToString();
                                            }
                                            else if (edge.Face == 3)
                                            {
                                                EdgelRightMeter = edge.Thickness.ToString();
                                            }
                                        }
                                        else
                                        {
                                            // At most four face-less edges are kept. For
                                            // thicknesses 1, 0.5, 1, 2 and 1 the builder ends as
                                            // "1,0.5,1,2" and the fifth edge is skipped.
                                            if (EdgeCount < 4)
                                            {
                                                if (EdgeCount > 0)
                                                {
                                                    sb.Append(",");
                                                }
                                                ++EdgeCount;
                                                sb.Append(edge.Thickness.ToString());
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    // The face-based string wins only when all four slots were
                                    // filled, for example "2,1,0.5,0.5" for front 2, back 1, left
                                    // 0.5 and right 0.5. Otherwise the positional string is used
                                    // if it has any content. If neither applies, EdgeFBLR is left
                                    // unchanged.
                                    if (string.IsNullOrEmpty(EdgelForMeter) == false && string.IsNullOrEmpty(EdgelBackMeter) == false && string.IsNullOrEmpty(EdgelLeftMeter) == false && string.IsNullOrEmpty(EdgelRightMeter) == false)
                                        cPanel.EdgeFBLR = EdgelForMeter + "," + EdgelBackMeter + "," + EdgelLeftMeter + "," + EdgelRightMeter;
                                    else if (sb.Length > 0)
                                        cPanel.EdgeFBLR = sb.ToString();

                                    break;
                                // Every Machining element becomes a CMachining. Its Type decides
                                // whether it is added to Machines, added to the panel outline, or
                                // only parsed into a parameter that is converted into a feature
                                // object after the child loop.
                                case "Machines":
                                    foreach (XmlElement childNode2 in childNode.SelectNodes("Machining"))
                                    {
                                        CMachining cMachining = new CMachining();
                                        // The same ID attribute fills both ID and MachineId.
                                        cMachining.ID = childNode2.GetAttribute("ID");
                                        cMachining.MachineId = childNode2.GetAttribute("ID");
                                        if (childNode2.HasAttribute("ParentMainGuIdCode"))
                                        {
                                            cMachining.ParentMainGuIdCode = childNode2.GetAttribute("ParentMainGuIdCode");
                                        }
                                        string valType = childNode2.GetAttribute("Type");
                                        // Type and Face are required. ushort.Parse throws on a
                                        // missing or non-numeric value, which aborts the whole
                                        // call.
                                        cMachining.Type = ushort.Parse(valType);
                                        // IsEnable is true only when IsGenCode is exactly 2. A
                                        // missing or unparsable IsGenCode becomes 0, so the
                                        // machining is not enabled.
                                        ushort.TryParse(childNode2.GetAttribute("IsGenCode"), out cMachining.IsGenCode);
                                        cMachining.IsEnable = cMachining.IsGenCode == 2;
                                        cMachining.Face = ushort.Parse(childNode2.GetAttribute("Face"));
                                        // When ObliqueFace is present, Face is parsed a second
                                        // time with TryParse. This reproduces the value already
                                        // read, because the required ushort.Parse above has
                                        // succeeded.
                                        if (childNode2.HasAttribute("ObliqueFace"))
                                        {
                                            ushort.TryParse(childNode2.GetAttribute("ObliqueFace"), out cMachining.ObliqueFace);//斜面面号
                                            ushort.TryParse(childNode2.GetAttribute("Face"), out cMachining.Face);
                                        }
                                        // FromPocketType is seeded from the FromParamType
                                        // attribute. For Type 3 it may be overwritten below with 1
                                        // or 5 when a pocket or side-corner parameter is
                                        // recognised.
                                        if (childNode2.HasAttribute("FromParamType"))
                                        {
                                            int.TryParse(childNode2.GetAttribute("FromParamType"), out cMachining.FromPocketType);
                                        }
                                        //判断是否来自于大拉米诺嵌
                                        if (cMachining.Type == 1
                                            || cMachining.Type == 2)
                                        {
                                            // These optional attributes are read only for Types 1
                                            // and 2. Each one is assigned only when present,
                                            // otherwise the CMachining default stays.
                                            if (childNode2.HasAttribute("IsLamelloRelated"))
                                            {
                                                bool.TryParse(childNode2.GetAttribute("IsLamelloRelated"), out cMachining.IsLamelloRelated);
                                            }
                                            if (childNode2.HasAttribute("RelatedId"))
                                            {
                                                cMachining.RelatedId = childNode2.GetAttribute("RelatedId");
                                            }
                                            if (childNode2.HasAttribute("IsImportWoodenPin"))
                                            {
                                                bool.TryParse(childNode2.GetAttribute("IsImportWoodenPin"), out cMachining.IsImportWoodenPin);
                                            }
                                            if (childNode2.HasAttribute("IsZMiddle"))//长孔深度时，制程中间
                                            {
                                                bool.TryParse(childNode2.GetAttribute("IsZMiddle"), out cMachining.IsZMiddle);
                                            }
                                            if (childNode2.HasAttribute("AnchorFace"))
                                            {
                                                ushort.TryParse(childNode2.GetAttribute("AnchorFace"), out cMachining.AnchorFace);
                                            }
                                            if (childNode2.HasAttribute("IsHypotenuseCustomize"))
                                            {
                                                bool.TryParse(childNode2.GetAttribute("IsHypotenuseCustomize"), out cMachining.IsHypotenuseCustomize);
                                            }
                                            if (childNode2.HasAttribute("HypotenuseVectorX"))
                                            {
                                                double.TryParse(childNode2.GetAttribute("HypotenuseVectorX"), out cMachining.HypotenuseVectorX);
                                            }
                                            if (childNode2.HasAttribute("HypotenuseVectorY"))
                                            {
                                                double.TryParse(childNode2.GetAttribute("HypotenuseVectorY"), out cMachining.HypotenuseVectorY);
                                            }
                                            if (childNode2.HasAttribute("LabelName"))
                                            {
                                                cMachining.LabelName = childNode2.GetAttribute("LabelName");
                                            }
                                            if (childNode2.HasAttribute("LabelBaseDir"))
                                            {
                                                cMachining.LabelBaseDir = childNode2.GetAttribute("LabelBaseDir");
                                            }
                                            if (childNode2.HasAttribute("RAngle"))
                                            {
                                                double.TryParse(childNode2.GetAttribute("RAngle"), out cMachining.RAngle);
                                            }
                                            if (childNode2.HasAttribute("LabelIndex"))
                                            {
                                                int.TryParse(childNode2.GetAttribute("LabelIndex"), out cMachining.LabelIndex);
                                            }
                                        }
                                        // Milling direction, plunge and feed speeds, and the
                                        // closed-pocket NC mode apply to every Type. Each stays at
                                        // its default when its attribute is absent.
                                        if (childNode2.HasAttribute("ForwardOrBackwardMilling"))
                                        {
                                            int.TryParse(childNode2.GetAttribute("ForwardOrBackwardMilling"), out cMachining.ForwardOrBackwardMilling);
                                        }
                                        if (childNode2.HasAttribute("DownSpeed"))
                                        {
                                            double.TryParse(childNode2.GetAttribute("DownSpeed"), out cMachining.DownSpeed);
                                        }
                                        if (childNode2.HasAttribute("ProcessingSpeed"))
                                        {
                                            double.TryParse(childNode2.GetAttribute("ProcessingSpeed"), out cMachining.ProcessingSpeed);
                                        }
                                        if (childNode2.HasAttribute("ClosedPocketNCMode"))//暗袋G代码类型
                                            int.TryParse(childNode2.GetAttribute("ClosedPocketNCMode"), out cMachining.ClosedPocketNCMode);
                                        // For Type 3 the element is probed for two parameter
                                        // shapes. If both helpers return an object, the
                                        // side-corner result overwrites the pocket one, leaving
                                        // FromPocketType 5.
                                        if (cMachining.Type == 3)
                                        {
                                            CPocketMillingParam cPocket = GetPocketParamFromXmlElement(childNode2);
                                            if (cPocket != null)
                                            {
                                                cMachining.FromPocketType = 1;
                                                cMachining.ParamObj = cPocket;
                                            }
                                            CSideRCornerParam cSideRcorner = GetSideRCornerParamFromXmlElement(childNode2);
                                            if (cSideRcorner != null)
                                            {
                                                cMachining.FromPocketType = 5;
                                                cMachining.ParamObj = cSideRcorner;
                                            }

                                            //一个面上存在两条斜线，系统自动判断要生成的面铣线一条弧角，一条倒角，所以要判断是否用户手动添加的线。
                                            if (childNode2.HasAttribute("IsRouteLine"))
                                            {
                                                bool mIsFromLineCreate = false;
                                                bool.TryParse(childNode2.GetAttribute("IsRouteLine"), out mIsFromLineCreate);
                                                if (mIsFromLineCreate)//如果是用户手动添加的路线
                                                {
                                                    cMachining.VertexesType = 7;
                                                }
                                            }
                                        }
                                        // Type 4 prefers a nested SlotParam element. Otherwise it
                                        // falls back to reading slot data from the Machining
                                        // element's own attributes, so ParamObj is assigned in
                                        // either case.
                                        if (cMachining.Type == 4)
                                        {
                                            XmlNode xmlnSlotParam = childNode2.SelectSingleNode("SlotParam");
                                            if (xmlnSlotParam != null)
                                            {
                                                CSlotParam cSlotParam = GetSlotParamFromXml(xmlnSlotParam, true);
                                                cMachining.ParamObj = cSlotParam;
                                            }
                                            else
                                            {
                                                CSlotParam cSlotParam = GetSlotParamFromXmlElement(childNode2);
                                                cMachining.ParamObj = cSlotParam;
                                            }
                                        }
                                        // Types 1003 to 1011 and 1014 are parsed only into
                                        // parameter lists. Because of this else-if chain they
                                        // never reach the cMachining.Machines.Add call, and their
                                        // objects are created after the child loop. Only the 1003
                                        // branch checks that its child element exists. The others
                                        // pass the SelectSingleNode result to their helper
                                        // unchecked.
                                        if (cMachining.Type == 1003)
                                        {
                                            XmlNode xmlnParam = childNode2.SelectSingleNode("DoorHandleParam");
                                            if (xmlnParam != null)
                                            {
                                                KeyValuePair<DoorHandlesType, CDoorHandleParam> doorHandleParam = GetDoorHandleParamFromXmlElement(xmlnParam, true);
                                                ls_DoorHandleParam.Add(doorHandleParam.Value);
                                            }
                                        }
                                        else if (cMachining.Type == 1004)
                                        {
                                            CDoorHingeParam itemDoorHingeParam = GetDoorHingesParamFromXmlElement(childNode2.SelectSingleNode("DoorHingeParam"), true);
                                            ls_DoorHingeParam.Add(itemDoorHingeParam);
                                        }
                                        else if (cMachining.Type == 1005)
                                        {
                                            CDoorGemelParam itemDoorGemelParam = GetDoorGemelParamFromXmlElement(childNode2.SelectSingleNode("DoorGemelParam"), true);
                                            ls_DoorGemelParam.Add(itemDoorGemelParam);
                                        }
                                        else if (cMachining.Type == 1006)
                                        {
                                            CObliqueSlotParam itemObliqueSlotParam = GetObliqueSlotParamFromXmlElement(childNode2.SelectSingleNode("ObliqueSlotParam"), true);
                                            ls_ObliqueSlotParam.Add(itemObliqueSlotParam);
                                        }
                                        else if (cMachining.Type == 1007)
                                        {
                                            CDoorKeyHoleParam itemDoorKeyHoleParam = GetDoorKeyHoleParamFromXmlElement(childNode2.SelectSingleNode("DoorKeyHoleParam"), true);
                                            ls_DoorKeyHoleParam.Add(itemDoorKeyHoleParam);
                                        }
                                        else if (cMachining.Type == 1008)
                                        {
                                            CDoorStraightenerParam itemDoorStraightenerParam = GetDoorStraightenerParamFromXmlElement(childNode2.SelectSingleNode("DoorStraightenerParam"), true);
                                            ls_DoorStraightenerParam.Add(itemDoorStraightenerParam);

                                        }
                                        else if (cMachining.Type == 1009)
                                        {
                                            CDoorLockParam itemStraightenerUnitParam = GetDoorLockParamFromXmlElement(childNode2.SelectSingleNode("DoorLockParam"), true);
                                            ls_DoorLockParam.Add(itemStraightenerUnitParam);
                                        }
                                        else if (cMachining.Type == 1014)
                                        {
                                            CDoorCloserParam itemDoorCloserParam = GetDoorCloserParamFromXmlElement(childNode2.SelectSingleNode("DoorCloserParam"), true);
                                            ls_DoorCloserParam.Add(itemDoorCloserParam);
                                        }
                                        else if (cMachining.Type == 1010)
                                        {
                                            CHeavenEarthSideParam itemCTaskEditingResult2param = GetHeavenEarthSideParamFromXmlElement(childNode2.SelectSingleNode("HeavenEarthSideParam"), true);
                                            ls_HeavenEarthSideParam.Add(itemCTaskEditingResult2param);
                                        }
                                        else if (cMachining.Type == 1011)
                                        {
                                            CHeavenEarthUpParam itemHeavenEarthUpParam = GetHeavenEarthUpParamFromXmlElement(childNode2.SelectSingleNode("HeavenEarthUpParam"), true);
                                            ls_HeavenEarthUpParam.Add(itemHeavenEarthUpParam);
                                        }
                                        else
                                        {
                                            // The remaining types enter this else block. Type 1012
                                            // first picks up a few extra attributes, then
                                            // continues to the chain below, where it falls into
                                            // the final else and is stored as an ordinary
                                            // machining.
                                            if (cMachining.Type == 1012)
                                            {
                                                if (childNode2.HasAttribute("IsLamelloRelated"))
                                                {
                                                    bool.TryParse(childNode2.GetAttribute("IsLamelloRelated"), out cMachining.IsLamelloRelated);
                                                }
                                                if (childNode2.HasAttribute("RelatedId"))
                                                {
                                                    cMachining.RelatedId = childNode2.GetAttribute("RelatedId");
                                                }


                                                if (childNode2.HasAttribute("IsFromObliquePlane"))
                                                {
                                                    bool.TryParse(childNode2.GetAttribute("IsFromObliquePlane"), out cMachining.IsFromObliquePlane);
                                                }
                                                if (childNode2.HasAttribute("DepthLeave"))
                                                {
                                                    double.TryParse(childNode2.GetAttribute("DepthLeave"), out cMachining.DepthLeave);
                                                }

                                            }
                                            // Types 1013, 1015 to 1023 also become parameter lists
                                            // only. Each adds an entry only when its named child
                                            // element exists, otherwise the machining record
                                            // produces nothing at all.
                                            if (cMachining.Type == 1015)
                                            {
                                                XmlNode xmlnParam = childNode2.SelectSingleNode("SkeletalLineParam");
                                                if (xmlnParam != null)
                                                {
                                                    KeyValuePair<SkeletalLineStyleEnum, CSkeletalLineParam> skeletalLineParam = GetSkeletalParamFromXmlElement(xmlnParam, true);
                                                    ls_SkeletalLineParam.Add(skeletalLineParam.Value);
                                                }
                                            }
                                            else if (cMachining.Type == 1022)
                                            {
                                                XmlNode xmlnParam = childNode2.SelectSingleNode("SkeletonDoorBoardTParam");
                                                if (xmlnParam != null)
                                                {

                                                    CSkeletonDoorBoardTParam skeletalLineParam = GetSkeletonDoorBoardTParamFromXmlElement(xmlnParam, true);
                                                    ls_SkeletonDoorBoardTParam.Add(skeletalLineParam);
                                                }
                                            }
                                            else if (cMachining.Type == 1021)
                                            {
                                                XmlNode xmlnParam = childNode2.SelectSingleNode("SkeletonDoorBoardLParam");
                                                if (xmlnParam != null)
                                                {
                                                    // The L-shaped skeleton board uses a static helper
                                                    // on ParamToSkeletalBoardL, the same class whose
                                                    // GetBoardFromParam later builds the entity.
                                                    CSkeletonDoorBoardLParam skeletalLineParam = ParamToSkeletalBoardL.GetParamFromXmlElement(xmlnParam, true);
                                                    ls_SkeletonDoorBoardLParam.Add(skeletalLineParam);
                                                }
                                            }
                                            else if (cMachining.Type == 1013)
                                            {
                                                XmlNode xmlnUniversalSlotParam = childNode2.SelectSingleNode("UniversalSlotParam");
                                                if (xmlnUniversalSlotParam != null)
                                                {
                                                    CUniversalSlotParam cUniversalSlotParamList = GetUniversalSlotParamFromXmlElement(xmlnUniversalSlotParam, true);
                                                    ls_UniversalSlotParam.Add(cUniversalSlotParamList);
                                                }
                                            }
                                            else if (cMachining.Type == 1023)
                                            {
                                                XmlNode xmlnDoorHoleParam = childNode2.SelectSingleNode("DoorHoleParam");
                                                if (xmlnDoorHoleParam != null)
                                                {
                                                    CDoorHoleParam cDoorHoleParam = GetDoorHoleParamFromXmlElement(xmlnDoorHoleParam, true);
                                                    ls_DoorHoleParam.Add(cDoorHoleParam);
                                                }
                                            }
                                            else if (cMachining.Type == 1016)
                                            {
                                                XmlNode xmlnWindowBlindParam = childNode2.SelectSingleNode("WindowBlindParam");
                                                if (xmlnWindowBlindParam != null)
                                                {
                                                    CWindowBlindParam cWindowBlindParam = GetWindowBlindParamFromXmlElement(xmlnWindowBlindParam, true);
                                                    ls_WindowBlindParam.Add(cWindowBlindParam);
                                                }
                                            }
                                            else if (cMachining.Type == 1017)
                                            {
                                                XmlNode xmlnWaistDowelParam = childNode2.SelectSingleNode("WaistDowelParam");
                                                if (xmlnWaistDowelParam != null)
                                                {
                                                    CWaistDowelParam cWaistDowelParam = GetWaistDowelParamFromXmlElement(xmlnWaistDowelParam, true);
                                                    ls_WaistDowelParam.Add(cWaistDowelParam);
                                                }
                                            }
                                            else if (cMachining.Type == 1018)
                                            {
                                                XmlNode xmlnDoorDovetailParam = childNode2.SelectSingleNode("DoorDovetailParam");
                                                if (xmlnDoorDovetailParam != null)
                                                {
                                                    DoorDovetailParam cDovetailParam = GetDovetailParamFromXmlElement(xmlnDoorDovetailParam, true);
                                                    ls_DovetailParam.Add(cDovetailParam);
                                                }
                                            }
                                            else if (cMachining.Type == 1019)
                                            {
                                                XmlNode xmlnDoorDovetailParam = childNode2.SelectSingleNode("TenonJointKnifeParam");
                                                if (xmlnDoorDovetailParam != null)
                                                {
                                                    TenonJointKnifeParam cTenonJointKnifeParam = GetTenonJointKnifeParamFromXmlElement(xmlnDoorDovetailParam, true);
                                                    ls_TenonJointKnifeParam.Add(cTenonJointKnifeParam);
                                                }
                                            }
                                            else if (cMachining.Type == 1020)
                                            {
                                                XmlNode xmlnCustomDiagramParam = childNode2.SelectSingleNode("CustomDiagramParam");
                                                if (xmlnCustomDiagramParam != null)
                                                {
                                                    CCustomDiagramParam cCustomDiagramParam = GetCustomDiagramFromXmlElement(xmlnCustomDiagramParam, true);
                                                    ls_CustomDiagramParam.Add(cCustomDiagramParam);
                                                }
                                            }
                                            else
                                            {
                                                // This is the path for ordinary machinings such as
                                                // Types 1 to 4, 1001, 1002 and 1012 and any type not
                                                // listed above. X and Y are required and throw when
                                                // missing, while Z and the remaining numeric
                                                // attributes fall back to 0 through TryParse.
                                                cMachining.X = double.Parse(childNode2.GetAttribute("X"));
                                                cMachining.Y = double.Parse(childNode2.GetAttribute("Y"));
                                                double.TryParse(childNode2.GetAttribute("Z"), out cMachining.Z);
                                                cMachining.ToolOffset = childNode2.GetAttribute("ToolOffset");
                                                if (childNode2.HasAttribute("ToolNo"))
                                                {
                                                    cMachining.ToolNumber = childNode2.GetAttribute("ToolNo");
                                                }
                                                if (childNode2.HasAttribute("ToolNoClearEdge"))
                                                {
                                                    cMachining.ToolNoClearEdge = childNode2.GetAttribute("ToolNoClearEdge");
                                                }
                                                if (childNode2.HasAttribute("FinishCutToolNo"))
                                                {
                                                    cMachining.FinishCutToolNo = childNode2.GetAttribute("FinishCutToolNo");
                                                }
                                                // Depth, Diameter, Width and the end point are read
                                                // for every type reaching here. Type 1002 later
                                                // overwrites Depth and Width with its own
                                                // attributes.
                                                double.TryParse(childNode2.GetAttribute("Depth"), out cMachining.Depth);
                                                double.TryParse(childNode2.GetAttribute("Diameter"), out cMachining.Diameter);
                                                double.TryParse(childNode2.GetAttribute("Width"), out cMachining.Width);
                                                double.TryParse(childNode2.GetAttribute("EndX"), out cMachining.EndX);
                                                double.TryParse(childNode2.GetAttribute("EndY"), out cMachining.EndY);
                                                double.TryParse(childNode2.GetAttribute("EndZ"), out cMachining.EndZ);
                                                if (childNode2.HasAttribute("Pocket"))
                                                {
                                                    int.TryParse(childNode2.GetAttribute("Pocket"), out cMachining.Pocket);
                                                }
                                                if (childNode2.HasAttribute("CornerRadius"))
                                                {
                                                    double.TryParse(childNode2.GetAttribute("CornerRadius"), out cMachining.CornerRadius);
                                                }
                                                // IsClosed accepts either an integer or a boolean.
                                                // "1" gives 1. "true" fails the integer parse, then
                                                // the boolean parse succeeds, giving 1. "false" or
                                                // any unparsable text gives 0.
                                                if (childNode2.HasAttribute("IsClosed"))
                                                {
                                                    if (!int.TryParse(childNode2.GetAttribute("IsClosed"), out cMachining.IsClosed))
                                                    {
                                                        bool.TryParse(childNode2.GetAttribute("IsClosed"), out bool isClosed);
                                                        cMachining.IsClosed = isClosed == true ? 1 : 0;
                                                    }
                                                }
                                                // For Type 2 on face 5, Z is shifted by the panel
                                                // thickness. For example Z = -5 on an 18 thick panel
                                                // becomes 13. This relies on Thickness having been
                                                // parsed earlier from the panel attributes.
                                                if (cMachining.Type == 2 && cMachining.Face == 5)
                                                {
                                                    cMachining.Z += cPanel.Thickness;
                                                }
                                                // GrooveType is read for every type, but it is used
                                                // only in the Type 3 branch. There, "0" sends the
                                                // path to the panel outline instead of to a
                                                // machining.
                                                string groovetype = childNode2.GetAttribute("GrooveType");
                                                if (cMachining.Type == 3)
                                                {
                                                    List<CCornerLinePoint> listclp = new List<CCornerLinePoint>();
                                                    // Type 3 here requires a Lines child. Without it,
                                                    // SelectSingleNode returns null and SelectNodes
                                                    // throws. Missing Line attributes become 0.
                                                    foreach (XmlElement childNode3 in childNode2.SelectSingleNode("Lines").SelectNodes("Line"))
                                                    {
                                                        CCornerLinePoint cclp = new CCornerLinePoint();
                                                        int.TryParse(childNode3.GetAttribute("LineID"), out cclp.LineID);
                                                        double.TryParse(childNode3.GetAttribute("EndX"), out cclp.EndX);
                                                        double.TryParse(childNode3.GetAttribute("EndY"), out cclp.EndY);
                                                        double.TryParse(childNode3.GetAttribute("Angle"), out cclp.Angle);
                                                        listclp.Add(cclp);
                                                    }
                                                    // A polyline is built from the machining's X and Y,
                                                    // followed by one end point per Line. Each Line's
                                                    // Angle becomes the bulge of the vertex before its
                                                    // end point, so the arc runs along that segment. For
                                                    // Angle 90 the bulge is tan(-22.5°), about -0.414,
                                                    // and for Angle 0 it is 0, a straight segment.
                                                    List<LwPolylineVertex> list = new List<LwPolylineVertex>();
                                                    list.Add(new LwPolylineVertex(cMachining.X, cMachining.Y));
                                                    for (int Num1 = 0; Num1 < listclp.Count; Num1++)
                                                    {
                                                        list.Add(new LwPolylineVertex(listclp[Num1].EndX, listclp[Num1].EndY));
                                                        //这里必须是负值才对，因为线是逆时针旋转的
                                                        list[list.Count - 2].Bulge = Math.Tan(-listclp[Num1].Angle * (Math.PI / 180) / 4);
                                                    }
                                                    // With GrooveType "0" the vertices are appended to
                                                    // the panel outline, and continue moves on to the
                                                    // next Machining element. Such a record is therefore
                                                    // never added to Machines.
                                                    if (groovetype == "0")
                                                    {
                                                        cPanel.Vertexes.AddRange(list);
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        cMachining.Vertexes.AddRange(list);
                                                    }
                                                }
                                                // Type 1002 re-reads the ID into MachineId, and
                                                // takes Depth from MaxDepth rather than Depth. An
                                                // absent MaxDepth resets Depth to 0.
                                                if (cMachining.Type == 1002)
                                                {
                                                    //老孔也需要添加id
                                                    cMachining.MachineId = childNode2.GetAttribute("ID");
                                                    double.TryParse(childNode2.GetAttribute("MaxDepth"), out cMachining.Depth);
                                                    double.TryParse(childNode2.GetAttribute("Length"), out cMachining.Length);
                                                    double.TryParse(childNode2.GetAttribute("JumpingDistance"), out cMachining.JumpingDistance);
                                                    double.TryParse(childNode2.GetAttribute("Width"), out cMachining.Width);
                                                    // Only the exact value "X" gives Direction 0. Any
                                                    // other value, including an empty or missing
                                                    // attribute, gives 1.
                                                    cMachining.Direction = childNode2.GetAttribute("Direction") == "X" ? 0 : 1;
                                                    double.TryParse(childNode2.GetAttribute("ObliqueSurfaceHeight"), out cMachining.ObliqueSurfaceHeight);
                                                    // A nested LamelloParam, when present, is parsed
                                                    // into ParamObj. Otherwise ParamObj keeps whatever
                                                    // the earlier steps left, which for Type 1002 is
                                                    // nothing from this method.
                                                    XmlNode xmlnLamello = childNode2.SelectSingleNode("LamelloParam");
                                                    if (xmlnLamello != null)
                                                    {
                                                        LamelloParam cLamelloParam = GetLamelloParamFromXmlElement(xmlnLamello, true);
                                                        cMachining.ParamObj = cLamelloParam;
                                                    }
                                                }
                                                // Type 1001 uses a nested LockParam when there is
                                                // one. Otherwise a CLockParam is assembled from flat
                                                // attributes on the Machining element, with X and Y
                                                // becoming the lock offsets.
                                                if (cMachining.Type == 1001)
                                                {
                                                    XmlNode xmlnLockParam = childNode2.SelectSingleNode("LockParam");
                                                    if (xmlnLockParam != null)
                                                    {
                                                        CLockParam cLockParam = GetLockParamFromXmlElement(xmlnLockParam, true);
                                                        cMachining.ParamObj = cLockParam;
                                                    }
                                                    else
                                                    {
                                                        // Missing size attributes default to 0, but
                                                        // Direction is passed to Enum.Parse, which throws
                                                        // when the text is empty or not a LockDirection
                                                        // name.
                                                        double.TryParse(childNode2.GetAttribute("WideLength"), out cMachining.WideLength);
                                                        double.TryParse(childNode2.GetAttribute("NarrowLength"), out cMachining.NarrowLength);
                                                        double.TryParse(childNode2.GetAttribute("WideWidth"), out cMachining.WideWidth);
                                                        double.TryParse(childNode2.GetAttribute("NarrowWidth"), out cMachining.NarrowWidth);
                                                        double.TryParse(childNode2.GetAttribute("ShallowDepth"), out cMachining.ShallowDepth);
                                                        double.TryParse(childNode2.GetAttribute("DeepDepth"), out cMachining.DeepDepth);
                                                        cMachining.LockDirection = childNode2.GetAttribute("Direction");
                                                        CLockParam cLockParam = new CLockParam()
                                                        {
                                                            XOffset = cMachining.X,
                                                            YOffset = cMachining.Y,
                                                            WideLength = cMachining.WideLength,
                                                            WideWidth = cMachining.WideWidth,
                                                            NarrowLength = cMachining.NarrowLength,
                                                            NarrowWidth = cMachining.NarrowWidth,
                                                            ShallowDepth = cMachining.ShallowDepth,
                                                            DeepDepth = cMachining.DeepDepth,
                                                            Direction = (LockDirection)System.Enum.Parse(typeof(LockDirection), cMachining.LockDirection),
                                                        };
                                                        //以前的订单可以起源于XY平面上
                                                        if (childNode2.HasAttribute("CurFace"))
                                                        {
                                                            // A CurFace attribute must name an OperatePlaneFlags
                                                            // member, otherwise Enum.Parse throws. Without the
                                                            // attribute, face 6 maps to OT and every other face
                                                            // maps to Top.
                                                            cLockParam.CurFace = (OperatePlaneFlags)System.Enum.Parse(typeof(OperatePlaneFlags), childNode2.GetAttribute("CurFace"));
                                                        }
                                                        else
                                                        {
                                                            cLockParam.CurFace = cMachining.Face == 6 ? OperatePlaneFlags.OT : OperatePlaneFlags.Top;
                                                        }
                                                        // The oblique settings stay 0 when absent, since
                                                        // TryParse writes the default on failure.
                                                        int.TryParse(childNode2.GetAttribute("ObliqueCraftType"), out cLockParam.ObliqueCraftType);
                                                        double.TryParse(childNode2.GetAttribute("ObliqueDepth"), out cLockParam.ObliqueDepth);
                                                        double.TryParse(childNode2.GetAttribute("ObliqueLength"), out cLockParam.ObliqueLength);
                                                        cMachining.ParamObj = cLockParam;
                                                    }
                                                }
                                                // Reached by every type handled in this final else,
                                                // except Type 3 records with GrooveType "0", which
                                                // left earlier through continue.
                                                cPanel.Machines.Add(cMachining);
                                            }
                                        }
                                    }
                                    break;
                                // The sort list and the DXF data are delegated to helpers that
                                // read the child element themselves. An Outline or OutLine element
                                // is recognised but read nothing here.
                                case "MachineSorts":
                                    cPanel.CamMachingSort = GetMachineSortList(childNode);
                                    break;
                                case "DxfLineVertexList":
                                    cPanel.DxfInfoForPanel3D = GetDxfInfoForPanel(childNode);
                                    break;
                                case "Outline":
                                    break;
                                case "OutLine":
                                    break;

                                default:
                                    break;
                            }
                        }
                        #endregion

                        #region 把参数实体转变为实际的实体对象
                        // Parameter lists are converted in a fixed order, each entity receiving
                        // the fully read panel. Most results go into ObjCollection, while oblique
                        // slots, locks, hinges, key holes and gemels have their own collections.
                        // The order of ObjCollection follows this sequence, then document order
                        // within each type.
                        foreach (CDoorHandleParam item in ls_DoorHandleParam)
                        {
                            CBaseDoorHandle cBaseDoorHandle = ParamToDoorHandle.GetDoorHandleFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(cBaseDoorHandle);
                        }
                        // GetObliqueSlotBasicInfoFromParam receives isOk by reference, and the
                        // entity is added to ObliqueSlots without the flag being read.
                        foreach (var item in ls_ObliqueSlotParam)
                        {
                            bool isOk = true;
                            CBaseObliqueSlot entity = ParamToObliqueSlot.GetObliqueSlotBasicInfoFromParam(item, cPanel, ref isOk);
                            cPanel.ObliqueSlots.Add(entity);
                        }
                        foreach (var item in ls_LockParam)
                        {
                            // A lock is added only when the converter leaves the flag true.
                            bool isLockProcessSplitFlagOk = true;
                            CBaseLock mLock = ParamToLock.GetLockFromParam(cPanel, item, null, ref isLockProcessSplitFlagOk);
                            if (isLockProcessSplitFlagOk)
                            {
                                cPanel.Locks.Add(mLock);
                            }
                        }
                        foreach (var item in ls_DoorHoleParam)
                        {
                            CBaseDoorHole Obj = ParamToDoorHole.GetDoorHoleFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(Obj);
                        }
                        foreach (var item in ls_UniversalSlotParam)
                        {
                            CBaseUniversalSlot cBaseUniversalSlot = ParamToUniversalSlot.GetUniversalSlotFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(cBaseUniversalSlot);
                        }
                        foreach (var item in ls_SkeletalLineParam)
                        {
                            CBaseSkeletalLine Obj = ParamToSkeletalLine.GetSkeletalLineFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(Obj);
                        }
                        foreach (var item in ls_SkeletonDoorBoardLParam)
                        {
                            CBaseSkeletonDoorBoardL cBaseSkeletonDoorBoardL = ParamToSkeletalBoardL.GetBoardFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(cBaseSkeletonDoorBoardL);
                        }
                        foreach (var item in ls_SkeletonDoorBoardTParam)
                        {
                            CBaseSkeletonDoorBoardT cBaseSkeletonDoorBoardT = ParamToSkeletonT.GetSkeletonDoorBoardTFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(cBaseSkeletonDoorBoardT);
                        }
                        foreach (var item in ls_WindowBlindParam)
                        {
                            cPanel.ObjCollection.Add(ParamToWindowBlind.GetWindowBlindFromParam(cPanel, item));
                        }
                        foreach (var item in ls_WaistDowelParam)
                        {
                            cPanel.ObjCollection.Add(ParamToWaistDowel.GetWaistDowelFromParam(cPanel, item));
                        }
                        foreach (var item in ls_DovetailParam)
                        {
                            cPanel.ObjCollection.Add(ParamToDoorDovetail.GetDoorDovetailFromParam(cPanel, item));
                        }
                        foreach (var item in ls_TenonJointKnifeParam)
                        {
                            cPanel.ObjCollection.Add(ParamToTenonJointKnife.GetTenonJointKnifeFromParam(cPanel, item));
                        }
                        // ForEach is used here in place of foreach. A hinge parameter may expand
                        // into several hinges, hence AddRange.
                        ls_CustomDiagramParam.ForEach(it =>
                        {
                            cPanel.ObjCollection.Add(ParamToCustomDiagram.GetCustomDiagramFromParam(cPanel, it));
                        });
                        ls_DoorHingeParam.ForEach(it =>
                        {
                            cPanel.DoorHinges.AddRange(ParamToDoorHinge.GetDoorHingesFromParam(cPanel, it));
                        });
                        foreach (var item in ls_DoorStraightenerParam)
                        {
                            CBaseDoorStraightener cBaseDoorLock = ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(cBaseDoorLock);
                        }
                        foreach (var item in ls_DoorLockParam)
                        {
                            //锁舌锁头的处理
                            List<CBaseDoorLock> curRstList = ParamToDoorLock.GetDoorLockFromParam(cPanel, item);
                            // One door lock parameter can yield several objects, all of which are
                            // appended.
                            cPanel.ObjCollection.AddRange(curRstList);
                        }
                        foreach (var item in ls_DoorCloserParam)
                        {
                            CBaseDoorCloser cBaseDoorLock = ParamToDoorCloser.GetDoorClosersFromParamSub(item, cPanel);
                            cPanel.ObjCollection.Add(cBaseDoorLock);
                        }
                        foreach (var item in ls_HeavenEarthSideParam)
                        {
                            CBaseHeavenEarthSide obj = ParamToHeavenEarth.GetHeavenEarthSideFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(obj);
                        }
                        foreach (var item in ls_HeavenEarthUpParam)
                        {
                            CBaseHeavenEarthUp obj = ParamToHeavenEarth.GetHeavenEarthUpFromParam(cPanel, item);
                            cPanel.ObjCollection.Add(obj);
                        }
                        foreach (var item in ls_DoorKeyHoleParam)
                        {
                            cPanel.DoorKeyHoles.Add(ParamToDoorKeyHole.GetEditDoorKeyHoleFromParam(cPanel, item));
                        }
                        // Gemel parameters are ordered by the sum of DistanceXDown and
                        // DistanceXUp, so that the first member of each GuId group is the one with
                        // the smallest sum.
                        ls_DoorGemelParam.Sort((s, b) => { return s.DistanceXDown + s.DistanceXUp > b.DistanceXDown + b.DistanceXUp ? 1 : -1; });
                        // Parameters that share a GuId are merged into one. The first copy keeps
                        // its settings and gathers each member's four machine ids as tuples. For
                        // example, three parameters where two share GuId A give two merged
                        // entries, and A's entry holds two tuples.
                        List<CDoorGemelParam> tempDoorGemelParam = new List<CDoorGemelParam>();
                        for (int i = 0; i < ls_DoorGemelParam.Count; i++)
                        {
                            CDoorGemelParam itemEntity = ls_DoorGemelParam[i];
                            // A later member of an existing group contributes only its id tuple.
                            // Its other fields are discarded.
                            if (tempDoorGemelParam.Exists(o => o.GuId == itemEntity.GuId))
                            {
                                int curIndex = tempDoorGemelParam.FindIndex(o => o.GuId == itemEntity.GuId);
                                tempDoorGemelParam[curIndex].MachineListForCreate.Add(new Tuple<string, string, string, string>(itemEntity.MachineId, itemEntity.BigHoleMachineId, itemEntity.SmallHole1MachineId, itemEntity.SmallHole2MachineId));
                            }
                            else
                            {
                                // The first member of a group is deep-copied so that clearing the
                                // ids below leaves the entry in ls_DoorGemelParam untouched. Its
                                // own ids move into MachineListForCreate.
                                CDoorGemelParam cDoorGemelParam = (CDoorGemelParam)ObjectHelper.DeepCopy(ls_DoorGemelParam[i]);
                                cDoorGemelParam.MachineListForCreate = new List<Tuple<string, string, string, string>>();
                                cDoorGemelParam.MachineListForCreate.Add(new Tuple<string, string, string, string>(cDoorGemelParam.MachineId, cDoorGemelParam.BigHoleMachineId, cDoorGemelParam.SmallHole1MachineId, cDoorGemelParam.SmallHole2MachineId));
                                // The single-id fields are emptied once they have been moved into
                                // the tuple list, so on the merged parameter the ids are held only
                                // in MachineListForCreate.
                                cDoorGemelParam.MachineId = "";
                                cDoorGemelParam.BigHoleMachineId = "";
                                cDoorGemelParam.SmallHole1MachineId = "";
                                cDoorGemelParam.SmallHole2MachineId = "";
                                tempDoorGemelParam.Add(cDoorGemelParam);
                            }
                        }
                        // Each merged group is expanded into gemel objects, using the group's
                        // GuId.
                        foreach (var item in tempDoorGemelParam)
                        {
                            cPanel.DoorGemels.AddRange(ParamToDoorGemel.GetDoorGemelsFromParam(cPanel, item, item.GuId));

                        }

                        #endregion

                        #region 把板件轮廓数据补上封闭的顶点
                        // Outline vertices come only from Type 3 machinings with GrooveType "0".
                        // The shape is closed by appending a copy of the first position when the
                        // last one differs, for example (0,0)…(600,0) becomes (0,0)…(600,0),(0,0).
                        // An empty outline is left as it is.
                        if (cPanel.Vertexes.Count > 0)
                        {
                            if (!cPanel.Vertexes[0].Position.Equals(cPanel.Vertexes[cPanel.Vertexes.Count - 1].Position))
                            {
                                cPanel.Vertexes.Add(new LwPolylineVertex(cPanel.Vertexes[0].Position));
                            }
                        }
                        #endregion


                    }
                    catch (Exception ex)
                    {
                        // Rethrows whatever failed while reading this panel, so the exception ends
                        // the whole method instead of skipping the panel.
                        throw ex;
                    }
                    // Reached only when the panel parsed without error. Panels rejected by the id
                    // filter never get here.
                    List_Panels.Add(cPanel);
                }
            }
            // The list is empty when the document has no Panel elements or when no panel matches
            // specialPanelID.
            return List_Panels;
        }

    }
}
