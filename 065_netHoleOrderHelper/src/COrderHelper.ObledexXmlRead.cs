/*
 * Reads panels and their machining from an XML document into a list of CPanel objects, optionally
 * keeping only the panel whose resolved ID equals specialPanelID. GetPanelsFromObleDexXml walks
 * Root, Cabinets, Cabinet, Panels and Panel. For each panel it sets size, material, grain and an
 * edge-thickness string, then reads its Machining elements. General machining types are stored in
 * panel.Machines. Hardware types are first gathered into per-panel parameter lists, and the
 * ParamTo* helpers convert them only after all of the panel's child nodes are read. Door gemel
 * parameters are merged by GuId before conversion, and groove vertices collected on the panel are
 * closed into a loop.
 */
using netCore;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netModel.netHole.EnumFlags;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using netModel.netBmp;
using netModel.netUiData;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 解析板件集合(指定校验ID)(保持算法一致)
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="paramStation"></param>
        /// <param name="specialPanelID"></param>
        /// <returns></returns>
        public static List<CPanel> GetPanelsFromObleDexXml(XmlDocument xml, GlobalProcessParamUtil paramStation,string specialPanelID = "")
        {
            // Panels are appended in document order, cabinet by cabinet, and a panel skipped by
            // the ID filter leaves no gap. When nothing matches, the method returns this empty
            // list rather than null.
            List<CPanel> panelList = new List<CPanel>();
            // This path is mandatory. If Root or Cabinets is missing, SelectSingleNode returns
            // null and the chained call throws a NullReferenceException before any panel is read.
            // The walk sits outside the try block below, so such errors surface directly to the
            // caller.
            foreach (XmlNode node in xml.SelectSingleNode("Root").SelectSingleNode("Cabinets").SelectNodes("Cabinet"))
            {
                // Each Cabinet must contain a Panels element, or this chained call throws in the
                // same way. Panels from every cabinet go into one flat result list, so the output
                // does not keep the cabinet grouping.
                foreach (XmlNode item in node.SelectSingleNode("Panels").SelectNodes("Panel"))
                {
                    // A fresh CPanel is built for every Panel element, even one the ID filter
                    // later discards. Only panels that pass the filter reach panelList.
                    CPanel panel = new CPanel();
                    //不知道为什么boost读xml时不可以取到Id
                    XmlElement xe = item as XmlElement;
                    // GetAttribute returns an empty string, not null, for a missing attribute,
                    // which is why the fallbacks below test with IsNullOrEmpty. The ID is looked
                    // up as Id first, then ID, then generated.
                    panel.PID = xe.GetAttribute("Id");
                    if (string.IsNullOrEmpty(panel.PID))
                    {
                        // The upper-case ID spelling is only consulted when Id is absent or empty.
                        // If both attributes carry values, Id wins.
                        panel.PID = xe.GetAttribute("ID");
                    }
                    // The generated ID is a millisecond timestamp followed by a dash and the
                    // number of panels already accepted. For example, a panel read while two
                    // panels are already in panelList gets the timestamp plus -2. Because the
                    // value depends on the clock, a caller cannot realistically target such a
                    // panel through specialPanelID.
                    if (string.IsNullOrEmpty(panel.PID))
                    {
                        //为空时自动生成
                        panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + panelList.Count;
                    }

                    // An empty specialPanelID accepts every panel. Otherwise only a panel whose
                    // resolved ID equals it exactly, with a case-sensitive ordinal comparison, is
                    // parsed further. The check runs after ID resolution, so the filter can match
                    // a value from either the Id or the ID attribute. Non-matching panels skip all
                    // parsing below, so malformed content in them cannot abort the call.
                    if (specialPanelID.Length <= 0 || panel.PID == specialPanelID)
                    {
                        // These per-panel lists collect hardware parameters while the Machines
                        // node is read. They are turned into objects only after the whole panel
                        // has been read, so each ParamTo* helper is handed a panel whose size,
                        // edges and machining are already filled in.
                        List<CLockParam> lockParams = new List<CLockParam>();
                        List<CDoorHoleParam> doorHoleParams = new List<CDoorHoleParam>();//门板吊顶 通孔20210219
                        List<CDoorHandleParam> doorHandleParams = new List<CDoorHandleParam>();//门板把手
                        List<CSkeletalLineParam> skeletalLineParams = new List<CSkeletalLineParam>();//骨架参数
                        List<CSkeletonDoorBoardTParam> skeletalBoardParams = new List<CSkeletonDoorBoardTParam>();//骨架 门板 T
                        List<CSkeletonDoorBoardLParam> skeletalBoardLParams = new List<CSkeletonDoorBoardLParam>();//骨架 门板 L
                        List<CUniversalSlotParam> universalSlotParams = new List<CUniversalSlotParam>();//万能槽参数
                        List<CObliqueSlotParam> obliqueSlotParams = new List<CObliqueSlotParam>();//斜面槽参数
                        List<CDoorHingeParam> doorHingeParams = new List<CDoorHingeParam>();//门铰
                        List<CDoorStraightenerParam> doorStraightenerParams = new List<CDoorStraightenerParam>();//门拉直器参数
                        List<CDoorLockParam> doorLockParams = new List<CDoorLockParam>();//门防爬器（门锁）参数
                        List<CDoorCloserParam> doorCloserParams = new List<CDoorCloserParam>();//闭门器参数
                        List<CDoorKeyHoleParam> doorKeyHoleParams = new List<CDoorKeyHoleParam>();//门锁孔参数
                        List<CDoorGemelParam> doorGemelParams = new List<CDoorGemelParam>();//合页组件机加工
                        List<CHeavenEarthSideParam> heavenEarthSideParams = new List<CHeavenEarthSideParam>();//天地插
                        List<CHeavenEarthUpParam> heavenEarthUpParams = new List<CHeavenEarthUpParam>();//天地插
                        List<CWindowBlindParam> windowBlindParams = new List<CWindowBlindParam>();//开窗配件
                        List<CWaistDowelParam> waistDowelParams = new List<CWaistDowelParam>();//腰三合一
                        List<DoorDovetailParam> doorDovetailParams = new List<DoorDovetailParam>();//微孔燕尾槽参数
                        List<TenonJointKnifeParam> tenonJointKnifeParams = new List<TenonJointKnifeParam>();//榫接刀参数
                        List<CCustomDiagramParam> customDiagramParams = new List<CCustomDiagramParam>();//自定义图形机加工参数

                        // Any parse failure inside this block is caught and rethrown below. One
                        // malformed accepted panel therefore aborts the whole call, and the caller
                        // gets no partial list.
                        try
                        {
                            //panel属性赋值
                            panel.Name = xe.GetAttribute("Name");
                            // Width, Length and Thickness are required. Double.Parse throws a
                            // FormatException on the empty string that GetAttribute returns for a
                            // missing attribute. Thickness is used again later, when face-5 type-2
                            // machining adds it to Z.
                            panel.Width = Double.Parse(xe.GetAttribute("Width"));
                            panel.Length = Double.Parse(xe.GetAttribute("Length"));
                            panel.Thickness = Double.Parse(xe.GetAttribute("Thickness"));
                            // Material is the plain concatenation of BasicMaterial and Material
                            // with no separator. Either part may be empty, so a panel with only
                            // Material set keeps just that value.
                            panel.Material = xe.GetAttribute("BasicMaterial") + xe.GetAttribute("Material");
                            string isAccurate = xe.GetAttribute("IsAccurate");
                            // These optional flags are assigned only when the attribute exists, so
                            // an absent attribute keeps CPanel's own default. When the attribute
                            // is present but unparseable, TryParse yields false or 0, and that
                            // value overwrites the default.
                            if (xe.HasAttribute("HasSetSort"))
                            {
                                //是否自己排序了机加工 true=是 false=自动排序
                                bool hasSetSort = false;
                                bool.TryParse(xe.GetAttribute("HasSetSort"), out hasSetSort);
                                panel.HasSetSort = hasSetSort;
                            }
                            if (xe.HasAttribute("DxfPanel3D"))
                            {
                                //是否是三维板 true=是 false=不是
                                bool dxfPanel3d = false;
                                bool.TryParse(xe.GetAttribute("DxfPanel3D"), out dxfPanel3d);
                                panel.DxfPanel3D = dxfPanel3d;
                            }
                            // The integer is stored unchanged, with no check against the values
                            // listed in the comment below. Text that is not an integer becomes 0.
                            if (xe.HasAttribute("DoublePanelModeType"))
                            {
                                //双面板类型加工 0 不是   1 显扣   2  隐扣    4 隐拉  8 斜拉  16斜拉
                                int doublePanelModeType = 0;
                                int.TryParse(xe.GetAttribute("DoublePanelModeType"), out doublePanelModeType);
                                panel.DoublePanelModeType = doublePanelModeType;
                            }
                            // Only the exact uppercase strings H and V are recognised. Lowercase
                            // letters, an empty attribute or any other text fall through to
                            // NoGrain.
                            string grain = xe.GetAttribute("Grain");
                            if (grain == "H")
                            {
                                panel.Grain = GrainTypeFlags.PlankBoardGrain;
                            }
                            else if (grain == "V")
                            {
                                panel.Grain = GrainTypeFlags.VerticalGrain;
                            }
                            else
                            {
                                panel.Grain = GrainTypeFlags.NoGrain;
                            }

                            //以下继续读取板件内容

                            foreach (XmlNode infoNode in xe.ChildNodes)
                            {
                                // ChildNodes also yields text and comment nodes, whose names such
                                // as #text fall into the default branch and are ignored. Element
                                // names are case-sensitive, which is why both Outline and OutLine
                                // are listed; both are skipped.
                                switch (infoNode.Name)
                                {
                                    case "Outline":
                                        {
                                            //板件中心线集合 用不到 忽略
                                            break;
                                        }
                                    case "OutLine":
                                        {
                                            break;
                                        }
                                    // Builds panel.EdgeFBLR, a comma-separated list of edge
                                    // thicknesses in front, back, left, right order. Edges
                                    // carrying a Face code fill four named slots. Edges without a
                                    // Face are taken by position instead, the first four in
                                    // document order. Each EdgeGroup element recomputes these
                                    // locals from scratch.
                                    case "EdgeGroup":
                                        {
                                            //开始封边
                                            string fEdgeMeterialThickness = string.Empty;
                                            string bEdgeMeterialThickness = string.Empty;
                                            string lEdgeMeterialThickness = string.Empty;
                                            string rEdgeMeterialThickness = string.Empty;
                                            StringBuilder fblrEdgeFaceOrder = new StringBuilder();
                                            // Counts the faceless edges taken so far and caps the
                                            // positional fallback at four entries, so a fifth
                                            // faceless edge is ignored.
                                            int noEdgeFaceIndex = 0;//没有取到封边面序时 的 封边面序累加（0 1 2 3）
                                            foreach (XmlElement xmlEle in infoNode.SelectNodes("Edge"))
                                            {
                                                CEdge edge = new CEdge();
                                                edge.Meterial = xmlEle.GetAttribute("Meterial");
                                                double d = 0;
                                                // A missing or non-numeric Thickness becomes 0 and
                                                // is still recorded. Such an edge contributes 0 to
                                                // the string rather than being skipped.
                                                Double.TryParse(xmlEle.GetAttribute("Thickness"), out d);
                                                edge.Thickness = d;
                                                // An empty Face attribute is treated the same as an
                                                // absent one. It goes to the positional fallback and
                                                // never reaches ushort.Parse.
                                                if (!xmlEle.HasAttribute("Face") || string.IsNullOrEmpty(xmlEle.GetAttribute("Face")))
                                                {
                                                    //若没读出来面序 则前4条封边数据分别对应FBLR
                                                    if (noEdgeFaceIndex < 4)
                                                    {
                                                        // The separator is written before every entry except
                                                        // the first. For example, faceless edges of
                                                        // thickness 1, 0.5, 1 and 2 give 1,0.5,1,2.
                                                        if (noEdgeFaceIndex > 0)
                                                        {
                                                            fblrEdgeFaceOrder.Append(",");
                                                        }
                                                        noEdgeFaceIndex++;
                                                        // The parsed double is written back with ToString,
                                                        // so the string holds the number rather than the
                                                        // original text. An attribute of 1.50, for example,
                                                        // appears as 1.5.
                                                        fblrEdgeFaceOrder.Append(edge.Thickness.ToString());
                                                    }
                                                }
                                                else
                                                {
                                                    // A non-empty Face must parse as a ushort, or this
                                                    // throws and aborts the call. Face codes other than
                                                    // 1 to 4 are accepted but fill no slot. A later edge
                                                    // with the same Face overwrites the earlier
                                                    // thickness.
                                                    edge.Face = ushort.Parse(xmlEle.GetAttribute("Face"));
                                                    if (edge.Face == 2)
                                                    {
                                                        //前
                                                        fEdgeMeterialThickness = edge.Thickness.ToString();
                                                    }
                                                    else if (edge.Face == 1)
                                                    {
                                                        //后
                                                        bEdgeMeterialThickness = edge.Thickness.ToString();
                                                    }
                                                    else if (edge.Face == 4)
                                                    {
                                                        //左
                                                        lEdgeMeterialThickness = edge.Thickness.ToString();
                                                    }
                                                    else if (edge.Face == 3)
                                                    {
                                                        //右
                                                        rEdgeMeterialThickness = edge.Thickness.ToString();
                                                    }
                                                }
                                            }
                                            //组装板件上封边的实体属性
                                            if (string.IsNullOrEmpty(fEdgeMeterialThickness) || string.IsNullOrEmpty(bEdgeMeterialThickness) ||
                                                string.IsNullOrEmpty(lEdgeMeterialThickness) || string.IsNullOrEmpty(rEdgeMeterialThickness))
                                            {
                                                // The faced slots are used only when all four are
                                                // filled. If any slot is missing, the faced values
                                                // are dropped and the positional string is used
                                                // instead. For example, faced edges for front, back
                                                // and left plus faceless edges of 1 and 2 give 1,2.
                                                // When neither source produced anything, EdgeFBLR
                                                // keeps its previous value.
                                                if (fblrEdgeFaceOrder.Length > 0)
                                                {
                                                    // With fewer than four faceless edges the string
                                                    // simply has fewer parts. For example, faceless
                                                    // edges of 1 and 2 give 1,2.
                                                    panel.EdgeFBLR = fblrEdgeFaceOrder.ToString();
                                                }
                                            }
                                            else
                                            {
                                                // The order is fixed as front, back, left, right,
                                                // whatever order the edges appear in. For example,
                                                // Face 2 at 1, Face 1 at 0.5, Face 4 at 2 and Face 3
                                                // at 2 yield 1,0.5,2,2.
                                                panel.EdgeFBLR = fEdgeMeterialThickness + "," + bEdgeMeterialThickness + "," + lEdgeMeterialThickness + "," + rEdgeMeterialThickness;
                                            }

                                            break;
                                        }
                                    // Each Machining element ends up in one of three places.
                                    // General types reach panel.Machines through the final else
                                    // branch. Hardware types go into one of the parameter lists. A
                                    // type-3 groove with GrooveType 0 goes into panel.Vertexes.
                                    // Hardware branches that null-check their child node drop the
                                    // machining entirely when that node is missing.
                                    case "Machines":
                                        {
                                            //开始机加工
                                            foreach (XmlElement xmlEle in infoNode.SelectNodes("Machining"))
                                            {
                                                // The ID attribute is copied into both ID and
                                                // MachineId. Type 1002 later re-reads MachineId from
                                                // the same attribute, so the two stay equal.
                                                CMachining machining = new CMachining();
                                                machining.ID = xmlEle.GetAttribute("ID");
                                                machining.MachineId = xmlEle.GetAttribute("ID");
                                                if (xmlEle.HasAttribute("ParentMainGuIdCode"))
                                                {
                                                    // ParentMainGuIdCode is set only when the attribute
                                                    // exists. An absent attribute leaves the machining's
                                                    // own default rather than an empty string.
                                                    machining.ParentMainGuIdCode = xmlEle.GetAttribute("ParentMainGuIdCode");
                                                }
                                                // Type and Face use Parse and are required; a
                                                // missing or non-numeric value throws. Type alone
                                                // selects every later branch.
                                                machining.Type = ushort.Parse(xmlEle.GetAttribute("Type"));
                                                // IsGenCode falls back to 0 when absent or invalid.
                                                // Only the value 2 enables the machining. That
                                                // IsEnable flag is later pushed into the IsProcess
                                                // of the parameter objects.
                                                UInt16.TryParse(xmlEle.GetAttribute("IsGenCode"), out machining.IsGenCode);
                                                //machining.IsGenCode不为2时也能取到X,Y(比如3挖槽类型当板件封边也有三个面时不加工)（净化板件工序时X,Y坐标需要考虑）
                                                machining.IsEnable = machining.IsGenCode == 2;
                                                machining.Face = UInt16.Parse(xmlEle.GetAttribute("Face"));
                                                // When ObliqueFace exists, Face is parsed again from
                                                // the same attribute with TryParse. The required
                                                // Parse above has already succeeded, so this yields
                                                // the same value.
                                                if (xmlEle.HasAttribute("ObliqueFace"))
                                                {
                                                    UInt16.TryParse(xmlEle.GetAttribute("ObliqueFace"), out machining.ObliqueFace);
                                                    UInt16.TryParse(xmlEle.GetAttribute("Face"), out machining.Face);//刀轨面序
                                                }
                                                // FromParamType is stored in FromPocketType. For
                                                // type 3 it can be overwritten below with 1 or 5
                                                // when a pocket or side R-corner parameter is found.
                                                if (xmlEle.HasAttribute("FromParamType"))
                                                {
                                                    //机加工来源
                                                    Int32.TryParse(xmlEle.GetAttribute("FromParamType"), out machining.FromPocketType);
                                                }
                                                // Types 1 and 2 read the related-machining,
                                                // wooden-pin, Z-middle, anchor-face, hypotenuse,
                                                // angle and label attributes. Each is read only when
                                                // present. A present but unparseable value becomes
                                                // false or 0.
                                                if (machining.Type == 1 || machining.Type == 2)
                                                {
                                                    //钻孔类则判断是不是关联加工
                                                    if (xmlEle.HasAttribute("IsLamelloRelated"))
                                                    {
                                                        bool isLamelloRelated;
                                                        bool.TryParse(xmlEle.GetAttribute("IsLamelloRelated"), out isLamelloRelated);
                                                        machining.IsLamelloRelated = isLamelloRelated;
                                                    }
                                                    if (xmlEle.HasAttribute("RelatedId"))
                                                    {
                                                        machining.RelatedId = xmlEle.GetAttribute("RelatedId");
                                                    }
                                                    if (xmlEle.HasAttribute("IsImportWoodenPin"))
                                                    {
                                                        bool isImportWoodenPin;
                                                        bool.TryParse(xmlEle.GetAttribute("IsImportWoodenPin"), out isImportWoodenPin);
                                                        machining.IsImportWoodenPin = isImportWoodenPin;
                                                    }
                                                    if (xmlEle.HasAttribute("IsZMiddle"))
                                                    {
                                                        bool isZMiddle;
                                                        bool.TryParse(xmlEle.GetAttribute("IsZMiddle"), out isZMiddle);
                                                        machining.IsZMiddle = isZMiddle;
                                                    }
                                                    if (xmlEle.HasAttribute("AnchorFace"))
                                                    {
                                                        UInt16.TryParse(xmlEle.GetAttribute("AnchorFace"), out machining.AnchorFace);
                                                    }
                                                    if (xmlEle.HasAttribute("IsHypotenuseCustomize"))
                                                    {
                                                        bool.TryParse(xmlEle.GetAttribute("IsHypotenuseCustomize"), out machining.IsHypotenuseCustomize);
                                                    }
                                                    if (xmlEle.HasAttribute("HypotenuseVectorX"))
                                                    {
                                                        Double.TryParse(xmlEle.GetAttribute("HypotenuseVectorX"), out machining.HypotenuseVectorX);
                                                    }
                                                    if (xmlEle.HasAttribute("HypotenuseVectorY"))
                                                    {
                                                        Double.TryParse(xmlEle.GetAttribute("HypotenuseVectorY"), out machining.HypotenuseVectorY);
                                                    }
                                                    if (xmlEle.HasAttribute("LabelName"))
                                                    {
                                                        machining.LabelName = xmlEle.GetAttribute("LabelName");
                                                    }
                                                    if (xmlEle.HasAttribute("LabelBaseDir"))
                                                    {
                                                        machining.LabelBaseDir = xmlEle.GetAttribute("LabelBaseDir");
                                                    }
                                                    if (xmlEle.HasAttribute("RAngle"))
                                                    {
                                                        double.TryParse(xmlEle.GetAttribute("RAngle"), out machining.RAngle);
                                                    }
                                                    if (xmlEle.HasAttribute("LabelIndex"))
                                                    {
                                                        int.TryParse(xmlEle.GetAttribute("LabelIndex"), out machining.LabelIndex);
                                                    }
                                                }
                                                // These four attributes are read for every type.
                                                // TryParse turns a present but invalid value into 0.
                                                // ClosedPocketNCMode would then read 0, listed below
                                                // as open, rather than -1, listed as not set.
                                                if (xmlEle.HasAttribute("ForwardOrBackwardMilling"))
                                                {
                                                    //双向铣 0不双向  1从外至里双向  -1从里至外双向
                                                    Int32.TryParse(xmlEle.GetAttribute("ForwardOrBackwardMilling"), out machining.ForwardOrBackwardMilling);
                                                }
                                                if (xmlEle.HasAttribute("DownSpeed"))
                                                {
                                                    Double.TryParse(xmlEle.GetAttribute("DownSpeed"), out machining.DownSpeed);
                                                }
                                                if (xmlEle.HasAttribute("ProcessingSpeed"))
                                                {
                                                    //加工速度 0 未取值 或 建档上默认指定值
                                                    Double.TryParse(xmlEle.GetAttribute("ProcessingSpeed"), out machining.ProcessingSpeed);
                                                }
                                                if (xmlEle.HasAttribute("ClosedPocketNCMode"))
                                                {
                                                    //开闭口   -1未取值 0开口  1闭口 2开闭口
                                                    Int32.TryParse(xmlEle.GetAttribute("ClosedPocketNCMode"), out machining.ClosedPocketNCMode);
                                                }
                                                //如果Param存在
                                                if (machining.Type == 3)
                                                {
                                                    //先解析成ruby的口袋槽参数
                                                    CPocketMillingParam pocketParam = GetPocketParamFromXmlElement(xmlEle);
                                                    // When the helper returns null, FromPocketType keeps
                                                    // whatever FromParamType supplied and ParamObj is
                                                    // not set here.
                                                    if (pocketParam != null)
                                                    {
                                                        //标识为ruby口袋槽参数
                                                        machining.FromPocketType = 1;

                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (pocketParam.IsProcess)
                                                        {
                                                            // This IsProcess rule repeats for every parameter
                                                            // type below. A parameter already switched off stays
                                                            // off. One switched on stays on only if the
                                                            // machining is enabled (IsGenCode 2). For example,
                                                            // IsProcess true with IsGenCode 1 becomes false, and
                                                            // IsProcess false with IsGenCode 2 stays false.
                                                            pocketParam.IsProcess = machining.IsEnable;
                                                        }
                                                        machining.ParamObj = pocketParam;
                                                    }
                                                    // Both helpers run on the same element. If both
                                                    // return a parameter, the side R-corner one is
                                                    // assigned last. ParamObj then ends up as the side
                                                    // R-corner object and FromPocketType as 5.
                                                    CSideRCornerParam sideRCornerParam = GetSideRCornerParamFromXmlElement(xmlEle);
                                                    if (sideRCornerParam != null)
                                                    {
                                                        //标识为侧R角铣型
                                                        machining.FromPocketType = 5;

                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (sideRCornerParam.IsProcess)
                                                        {
                                                            sideRCornerParam.IsProcess = machining.IsEnable;
                                                        }
                                                        machining.ParamObj = sideRCornerParam;
                                                    }

                                                    //转内部刀轨铣型处理
                                                    if (xmlEle.HasAttribute("IsRouteLine"))
                                                    {
                                                        bool isRouteLine = false;
                                                        //开始 兼容处理
                                                        bool.TryParse(xmlEle.GetAttribute("IsRouteLine"), out isRouteLine);
                                                        // Only a true IsRouteLine sets VertexesType to 7. A
                                                        // false, unparseable or absent attribute leaves
                                                        // VertexesType untouched.
                                                        if (isRouteLine)
                                                        {
                                                            machining.VertexesType = 7;
                                                        }
                                                    }
                                                }
                                                // Type 4 reads a nested SlotParam child when there
                                                // is one, and otherwise builds the slot parameter
                                                // from the Machining element's own attributes.
                                                // Either way the result becomes ParamObj. The
                                                // machining then still goes on to the coordinate
                                                // reading in the final else branch.
                                                if (machining.Type == 4)
                                                {
                                                    //如果Param存在 (智能线设置槽) 
                                                    XmlNode slotXmlNode = xmlEle.SelectSingleNode("SlotParam");
                                                    if (slotXmlNode != null)
                                                    {
                                                        CSlotParam slotParam = GetSlotParamFromXml(slotXmlNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (slotParam.IsProcess)
                                                        {
                                                            slotParam.IsProcess = machining.IsEnable;
                                                        }
                                                        // This branch and the one below differ only in where
                                                        // the slot data comes from. The IsProcess rule and
                                                        // the ParamObj assignment are the same.
                                                        machining.ParamObj = slotParam;
                                                    }
                                                    else
                                                    {
                                                        //解析封边方式
                                                        CSlotParam slotParam = GetSlotParamFromXmlElement(xmlEle);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (slotParam.IsProcess)
                                                        {
                                                            slotParam.IsProcess = machining.IsEnable;
                                                        }
                                                        machining.ParamObj = slotParam;
                                                    }
                                                }

                                                //如果Param存在--------------------------门板
                                                if (machining.Type == 1003)
                                                {
                                                    //门板把手
                                                    XmlNode doorHandleNode = xmlEle.SelectSingleNode("DoorHandleParam");
                                                    // Types 1003 to 1011 and 1013 to 1023 are matched by
                                                    // this if-else chain and only collect parameters;
                                                    // none of them reaches panel.Machines. Every other
                                                    // type, including 1001, 1002 and 1012, falls to the
                                                    // final else branch. For door handles only the Value
                                                    // of the returned pair is kept, and the handle type
                                                    // in its Key is not used here.
                                                    if (doorHandleNode != null)
                                                    {
                                                        KeyValuePair<DoorHandlesType, CDoorHandleParam> k =
                                                            GetDoorHandleParamFromXmlElement(doorHandleNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (k.Value.IsProcess)
                                                        {
                                                            k.Value.IsProcess = machining.IsEnable;
                                                        }

                                                        // Chain types store their parameter only in a list.
                                                        // The CMachining object built for them is not kept
                                                        // anywhere.
                                                        doorHandleParams.Add(k.Value);
                                                    }
                                                }
                                                else if (machining.Type == 1004)
                                                {
                                                    // Types 1004 to 1011 and 1014 pass the child node
                                                    // straight to their helper without a null test. The
                                                    // returned parameter is dereferenced at once for the
                                                    // IsProcess rule.
                                                    CDoorHingeParam doorHingeParam = GetDoorHingesParamFromXmlElement(xmlEle.SelectSingleNode("DoorHingeParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (doorHingeParam.IsProcess)
                                                    {
                                                        doorHingeParam.IsProcess = machining.IsEnable;
                                                    }
                                                    doorHingeParams.Add(doorHingeParam);
                                                }
                                                else if (machining.Type == 1005)
                                                {
                                                    // Gemel parameters are not converted one by one like
                                                    // the others. After parsing they are sorted and
                                                    // merged by GuId, so several Machining elements can
                                                    // produce one hinge group.
                                                    CDoorGemelParam doorGemelParam = GetDoorGemelParamFromXmlElement(xmlEle.SelectSingleNode("DoorGemelParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (doorGemelParam.IsProcess)
                                                    {
                                                        doorGemelParam.IsProcess = machining.IsEnable;
                                                    }
                                                    doorGemelParams.Add(doorGemelParam);
                                                }
                                                else if (machining.Type == 1006)
                                                {
                                                    // Oblique slot parameters later become entries of
                                                    // panel.ObliqueSlots rather than ObjCollection.
                                                    CObliqueSlotParam obliqueSlotParam = GetObliqueSlotParamFromXmlElement(xmlEle.SelectSingleNode("ObliqueSlotParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (obliqueSlotParam.IsProcess)
                                                    {
                                                        obliqueSlotParam.IsProcess = machining.IsEnable;
                                                    }
                                                    obliqueSlotParams.Add(obliqueSlotParam);
                                                }
                                                else if (machining.Type == 1007)
                                                {
                                                    CDoorKeyHoleParam doorKeyHoleParam = GetDoorKeyHoleParamFromXmlElement(xmlEle.SelectSingleNode("DoorKeyHoleParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (doorKeyHoleParam.IsProcess)
                                                    {
                                                        doorKeyHoleParam.IsProcess = machining.IsEnable;
                                                    }
                                                    doorKeyHoleParams.Add(doorKeyHoleParam);
                                                }
                                                else if (machining.Type == 1008)
                                                {
                                                    CDoorStraightenerParam doorStraightenerParam = GetDoorStraightenerParamFromXmlElement(xmlEle.SelectSingleNode("DoorStraightenerParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (doorStraightenerParam.IsProcess)
                                                    {
                                                        doorStraightenerParam.IsProcess = machining.IsEnable;
                                                    }
                                                    doorStraightenerParams.Add(doorStraightenerParam);
                                                }
                                                else if (machining.Type == 1009)
                                                {
                                                    // Each door-lock parameter can expand into several
                                                    // door-lock objects later. That conversion is the
                                                    // only one here that receives paramStation.
                                                    CDoorLockParam doorLockParam = GetDoorLockParamFromXmlElement(xmlEle.SelectSingleNode("DoorLockParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (doorLockParam.IsProcess)
                                                    {
                                                        doorLockParam.IsProcess = machining.IsEnable;
                                                    }
                                                    doorLockParams.Add(doorLockParam);
                                                }
                                                else if (machining.Type == 1014)
                                                {
                                                    // Type 1014 is tested out of numeric order. Each
                                                    // branch checks a distinct value, so the order of
                                                    // the chain does not change the outcome.
                                                    CDoorCloserParam doorCloserParam = GetDoorCloserParamFromXmlElement(xmlEle.SelectSingleNode("DoorCloserParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (doorCloserParam.IsProcess)
                                                    {
                                                        doorCloserParam.IsProcess = machining.IsEnable;
                                                    }
                                                    doorCloserParams.Add(doorCloserParam);
                                                }
                                                else if (machining.Type == 1010)
                                                {
                                                    CHeavenEarthSideParam heavenEarthParam = GetHeavenEarthSideParamFromXmlElement(xmlEle.SelectSingleNode("HeavenEarthSideParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (heavenEarthParam.IsProcess)
                                                    {
                                                        heavenEarthParam.IsProcess = machining.IsEnable;
                                                    }
                                                    heavenEarthSideParams.Add(heavenEarthParam);
                                                }
                                                else if (machining.Type == 1011)
                                                {
                                                    CHeavenEarthUpParam heavenEarthUpParam = GetHeavenEarthUpParamFromXmlElement(xmlEle.SelectSingleNode("HeavenEarthUpParam"), true);
                                                    //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                    if (heavenEarthUpParam.IsProcess)
                                                    {
                                                        heavenEarthUpParam.IsProcess = machining.IsEnable;
                                                    }
                                                    heavenEarthUpParams.Add(heavenEarthUpParam);
                                                }
                                                else if (machining.Type == 1015)
                                                {
                                                    //骨架参数
                                                    XmlNode skeletalLineNode = xmlEle.SelectSingleNode("SkeletalLineParam");
                                                    if (skeletalLineNode != null)
                                                    {
                                                        // As with door handles, only the Value of the
                                                        // returned pair is kept.
                                                        KeyValuePair<SkeletalLineStyleEnum, CSkeletalLineParam> k =
                                                            GetSkeletalParamFromXmlElement(skeletalLineNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (k.Value.IsProcess)
                                                        {
                                                            k.Value.IsProcess = machining.IsEnable;
                                                        }

                                                        skeletalLineParams.Add(k.Value);
                                                    }

                                                }
                                                else if (machining.Type == 1022)
                                                {
                                                    //骨架 门板 T侧
                                                    XmlNode skeletalParamNode = xmlEle.SelectSingleNode("SkeletonDoorBoardTParam");
                                                    if (skeletalParamNode != null)
                                                    {
                                                        CSkeletonDoorBoardTParam skeletalBoard =
                                                            GetSkeletonDoorBoardTParamFromXmlElement(skeletalParamNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (skeletalBoard.IsProcess)
                                                        {
                                                            skeletalBoard.IsProcess = machining.IsEnable;
                                                        }

                                                        skeletalBoardParams.Add(skeletalBoard);
                                                    }
                                                }
                                                else if (machining.Type == 1021)
                                                {
                                                    //骨架 门板 L侧
                                                    XmlNode skeletalParamNode = xmlEle.SelectSingleNode("SkeletonDoorBoardLParam");
                                                    if (skeletalParamNode != null)
                                                    {
                                                        // Type 1021 is parsed through
                                                        // ParamToSkeletalBoardL.GetParamFromXmlElement
                                                        // rather than a COrderHelper method. The same class
                                                        // converts the result into an object later.
                                                        CSkeletonDoorBoardLParam skeletalBoard =
                                                            ParamToSkeletalBoardL.GetParamFromXmlElement(skeletalParamNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (skeletalBoard.IsProcess)
                                                        {
                                                            skeletalBoard.IsProcess = machining.IsEnable;
                                                        }

                                                        skeletalBoardLParams.Add(skeletalBoard);
                                                    }
                                                }
                                                else if (machining.Type == 1013)
                                                {
                                                    //万能槽参数
                                                    XmlNode universalSlotNode = xmlEle.SelectSingleNode("UniversalSlotParam");
                                                    if (universalSlotNode != null)
                                                    {
                                                        CUniversalSlotParam param = GetUniversalSlotParamFromXmlElement(universalSlotNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (param.IsProcess)
                                                        {
                                                            param.IsProcess = machining.IsEnable;
                                                        }

                                                        universalSlotParams.Add(param);
                                                    }
                                                }
                                                else if (machining.Type == 1023)
                                                {
                                                    //通孔参数  门板吊顶 通孔20210219
                                                    XmlNode doorHoleNode = xmlEle.SelectSingleNode("DoorHoleParam");
                                                    if (doorHoleNode != null)
                                                    {
                                                        CDoorHoleParam paramDoorHole = GetDoorHoleParamFromXmlElement(doorHoleNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (paramDoorHole.IsProcess)
                                                        {
                                                            paramDoorHole.IsProcess = machining.IsEnable;
                                                        }

                                                        doorHoleParams.Add(paramDoorHole);
                                                    }
                                                }
                                                else if (machining.Type == 1016)
                                                {
                                                    //开窗配件参数
                                                    XmlNode accWindowBlindNode = xmlEle.SelectSingleNode("WindowBlindParam");
                                                    if (accWindowBlindNode != null)
                                                    {
                                                        CWindowBlindParam windowBlindParam = GetWindowBlindParamFromXmlElement(accWindowBlindNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (windowBlindParam.IsProcess)
                                                        {
                                                            windowBlindParam.IsProcess = machining.IsEnable;
                                                        }

                                                        windowBlindParams.Add(windowBlindParam);
                                                    }
                                                }
                                                else if (machining.Type == 1017)
                                                {
                                                    //腰三合一参数
                                                    XmlNode waistDowelNode = xmlEle.SelectSingleNode("WaistDowelParam");
                                                    if (waistDowelNode != null)
                                                    {
                                                        CWaistDowelParam waistDowelParam = GetWaistDowelParamFromXmlElement(waistDowelNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (waistDowelParam.IsProcess)
                                                        {
                                                            waistDowelParam.IsProcess = machining.IsEnable;
                                                        }

                                                        waistDowelParams.Add(waistDowelParam);
                                                    }
                                                }
                                                else if (machining.Type == 1018)
                                                {
                                                    //微孔燕尾槽
                                                    XmlNode doorDovetailNode = xmlEle.SelectSingleNode("DoorDovetailParam");
                                                    if (doorDovetailNode != null)
                                                    {
                                                        DoorDovetailParam doorDovetailParam = GetDovetailParamFromXmlElement(doorDovetailNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (doorDovetailParam.IsProcess)
                                                        {
                                                            doorDovetailParam.IsProcess = machining.IsEnable;
                                                        }

                                                        doorDovetailParams.Add(doorDovetailParam);
                                                    }
                                                }
                                                else if (machining.Type == 1019)
                                                {
                                                    //榫接刀参数
                                                    XmlNode tenonJointKnifeNode = xmlEle.SelectSingleNode("TenonJointKnifeParam");
                                                    if (tenonJointKnifeNode != null)
                                                    {
                                                        TenonJointKnifeParam tenonJointKnifeParam = GetTenonJointKnifeParamFromXmlElement(tenonJointKnifeNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (tenonJointKnifeParam.IsProcess)
                                                        {
                                                            tenonJointKnifeParam.IsProcess = machining.IsEnable;
                                                        }

                                                        tenonJointKnifeParams.Add(tenonJointKnifeParam);
                                                    }
                                                }
                                                else if (machining.Type == 1020)
                                                {
                                                    //自定义图形
                                                    XmlNode customDiagramNode = xmlEle.SelectSingleNode("CustomDiagramParam");
                                                    if (customDiagramNode != null)
                                                    {
                                                        var customDiagramParam = GetCustomDiagramFromXmlElement(customDiagramNode, true);
                                                        //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                        if (customDiagramParam.IsProcess)
                                                        {
                                                            customDiagramParam.IsProcess = machining.IsEnable;
                                                        }

                                                        customDiagramParams.Add(customDiagramParam);
                                                    }
                                                }
                                                else
                                                {
                                                    // Type 1012 reads the same related-machining
                                                    // attributes as types 1 and 2, plus
                                                    // IsFromObliquePlane and DepthLeave. It then
                                                    // continues with the shared coordinate reading
                                                    // below.
                                                    if (machining.Type == 1012)
                                                    {
                                                        //钻孔类则判断是不是关联加工
                                                        if (xmlEle.HasAttribute("IsLamelloRelated"))
                                                        {
                                                            bool isLamelloRelated;
                                                            bool.TryParse(xmlEle.GetAttribute("IsLamelloRelated"), out isLamelloRelated);
                                                            machining.IsLamelloRelated = isLamelloRelated;
                                                        }
                                                        if (xmlEle.HasAttribute("RelatedId"))
                                                        {
                                                            machining.RelatedId = xmlEle.GetAttribute("RelatedId");
                                                        }
                                                        if (xmlEle.HasAttribute("IsFromObliquePlane"))
                                                        {
                                                            bool.TryParse(xmlEle.GetAttribute("IsFromObliquePlane"), out machining.IsFromObliquePlane);
                                                        }
                                                        if (xmlEle.HasAttribute("DepthLeave"))
                                                        {
                                                            double.TryParse(xmlEle.GetAttribute("DepthLeave"), out machining.DepthLeave);
                                                        }
                                                    }

                                                    // X and Y are required for every type in this
                                                    // branch, including a type-3 pocket that may become
                                                    // a groove outline. Double.Parse throws when either
                                                    // is missing. Z and most numeric fields after it use
                                                    // TryParse, so a missing one becomes 0.
                                                    machining.X = Double.Parse(xmlEle.GetAttribute("X"));
                                                    machining.Y = Double.Parse(xmlEle.GetAttribute("Y"));
                                                    Double.TryParse(xmlEle.GetAttribute("Z"), out machining.Z);

                                                    // ToolOffset is assigned unconditionally and becomes
                                                    // the empty string when absent. The tool-number
                                                    // attributes below instead keep the CMachining
                                                    // default when absent.
                                                    machining.ToolOffset = xmlEle.GetAttribute("ToolOffset");
                                                    if (xmlEle.HasAttribute("ToolNo"))
                                                    {
                                                        machining.ToolNumber = xmlEle.GetAttribute("ToolNo");
                                                    }
                                                    if (xmlEle.HasAttribute("ToolNoClearEdge"))
                                                    {
                                                        machining.ToolNoClearEdge = xmlEle.GetAttribute("ToolNoClearEdge");
                                                    }
                                                    if (xmlEle.HasAttribute("FinishCutToolNo"))
                                                    {
                                                        machining.FinishCutToolNo = xmlEle.GetAttribute("FinishCutToolNo");
                                                    }
                                                    // These fields are overwritten unconditionally. An
                                                    // absent Depth, Diameter, Width or end coordinate is
                                                    // stored as 0, not left at its default.
                                                    Double.TryParse(xmlEle.GetAttribute("Depth"), out machining.Depth);
                                                    Double.TryParse(xmlEle.GetAttribute("Diameter"), out machining.Diameter);
                                                    Double.TryParse(xmlEle.GetAttribute("Width"), out machining.Width);
                                                    Double.TryParse(xmlEle.GetAttribute("EndX"), out machining.EndX);
                                                    Double.TryParse(xmlEle.GetAttribute("EndY"), out machining.EndY);
                                                    Double.TryParse(xmlEle.GetAttribute("EndZ"), out machining.EndZ);
                                                    if (xmlEle.HasAttribute("Pocket"))
                                                    {
                                                        Int32.TryParse(xmlEle.GetAttribute("Pocket"), out machining.Pocket);
                                                    }

                                                    if (xmlEle.HasAttribute("CornerRadius"))
                                                    {
                                                        Double.TryParse(xmlEle.GetAttribute("CornerRadius"), out machining.CornerRadius);
                                                    }
                                                    // IsClosed accepts either an integer or a boolean.
                                                    // The integer parse runs first, and when it succeeds
                                                    // the block is skipped; otherwise the text is read
                                                    // as a boolean. So 1 gives 1, 0 gives 0, true gives
                                                    // 1, and false or any other text gives 0. An absent
                                                    // attribute leaves IsClosed unchanged.
                                                    if (xmlEle.HasAttribute("IsClosed") && !Int32.TryParse(xmlEle.GetAttribute("IsClosed"), out machining.IsClosed))
                                                    {
                                                        bool isClosed;
                                                        bool.TryParse(xmlEle.GetAttribute("IsClosed"), out isClosed);
                                                        machining.IsClosed = isClosed ? 1 : 0;
                                                    }

                                                    // Only type 2 on face 5 is shifted, by adding the
                                                    // panel thickness to Z. For example, Z 3 on an
                                                    // 18-thick panel becomes 21. This depends on
                                                    // Thickness, which is set from the panel attributes
                                                    // before any child node is read.
                                                    if (machining.Type == 2 && machining.Face == 5)
                                                    {
                                                        //来源 Z 坐标从上面起算,这边是从下面起算
                                                        machining.Z = machining.Z + panel.Thickness;//Z起始位置 加 板件厚度
                                                    }

                                                    // GrooveType is read for every type in this branch
                                                    // but consulted only for type 3.
                                                    string grooveType = xmlEle.GetAttribute("GrooveType");

                                                    if (machining.Type == 3)
                                                    {
                                                        // Type 3 requires a Lines child; without one,
                                                        // SelectSingleNode returns null and the loop throws.
                                                        // A Line missing LineID, EndX, EndY or Angle gets 0
                                                        // for that field.
                                                        List<CCornerLinePoint> linePoints = new List<CCornerLinePoint>();
                                                        foreach (XmlElement linEle in xmlEle.SelectSingleNode("Lines").SelectNodes("Line"))
                                                        {
                                                            CCornerLinePoint point = new CCornerLinePoint();
                                                            Int32.TryParse(linEle.GetAttribute("LineID"), out point.LineID);
                                                            Double.TryParse(linEle.GetAttribute("EndX"), out point.EndX);
                                                            Double.TryParse(linEle.GetAttribute("EndY"), out point.EndY);
                                                            Double.TryParse(linEle.GetAttribute("Angle"), out point.Angle);
                                                            linePoints.Add(point);
                                                        }

                                                        //开始解析point为圆弧加刀轨线的模式
                                                        List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
                                                        //添加刀轨起点
                                                        vertexes.Add(new LwPolylineVertex(machining.X, machining.Y));
                                                        // The path starts at the machining's X and Y, and
                                                        // each line adds its end point. A segment's bulge is
                                                        // stored on its start vertex, the one before the
                                                        // newly added point. Bulge is the tangent of a
                                                        // quarter of the angle, with the sign flipped. Angle
                                                        // 0 gives 0, a straight segment; Angle 90 gives
                                                        // about -0.414; Angle 180 gives -1; Angle -180 gives
                                                        // 1. The final vertex keeps the bulge it was created
                                                        // with.
                                                        for (int i = 0; i < linePoints.Count; i++)
                                                        {
                                                            vertexes.Add(new LwPolylineVertex(linePoints[i].EndX, linePoints[i].EndY));
                                                            //点的顶点类新增突度值属性
                                                            vertexes[vertexes.Count - 2].Bulge = Math.Tan((-linePoints[i].Angle) * Math.PI / 180 / 4);//角度转弧度 突度为圆心角四分之一的正切（角度取负）
                                                        }

                                                        // GrooveType 0 sends the vertices to the panel
                                                        // outline, and continue skips the rest of this
                                                        // machining, so it is never added to panel.Machines.
                                                        // Several such grooves are appended one after
                                                        // another to the same panel.Vertexes list. Any other
                                                        // GrooveType, including an empty one, keeps the
                                                        // vertices on the machining itself.
                                                        if (grooveType == "0")
                                                        {
                                                            //是沟槽 则给板件
                                                            panel.Vertexes.AddRange(vertexes);
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            //不是 则给槽
                                                            machining.Vertexes.AddRange(vertexes);
                                                        }
                                                    }
                                                    // Type 1002 re-reads several fields under its own
                                                    // attribute names. MaxDepth replaces the Depth read
                                                    // above, and Width is read again. Direction maps
                                                    // exactly X to 0 and anything else, including an
                                                    // absent attribute, to 1.
                                                    if (machining.Type == 1002)
                                                    {
                                                        machining.MachineId = xmlEle.GetAttribute("ID");//ID改名ScriptId（程序生成ID）
                                                        // Length, JumpingDistance and ObliqueSurfaceHeight
                                                        // are read only for this type and become 0 when
                                                        // missing or invalid.
                                                        Double.TryParse(xmlEle.GetAttribute("MaxDepth"), out machining.Depth);//改名MaxDepth
                                                        Double.TryParse(xmlEle.GetAttribute("Length"), out machining.Length); //改名TotalLength
                                                        Double.TryParse(xmlEle.GetAttribute("JumpingDistance"), out machining.JumpingDistance);
                                                        Double.TryParse(xmlEle.GetAttribute("Width"), out machining.Width);
                                                        machining.Direction = xmlEle.GetAttribute("Direction") == "X" ? 0 : 1;//上扣方向（0刀轨走X轴 1刀轨走Y轴） 
                                                        Double.TryParse(xmlEle.GetAttribute("ObliqueSurfaceHeight"), out machining.ObliqueSurfaceHeight); //斜面高度 

                                                        XmlNode lamelloNode = xmlEle.SelectSingleNode("LamelloParam");//新增对象LamelloParam{}
                                                        // The LamelloParam child is optional. Without it,
                                                        // ParamObj is not assigned for this type.
                                                        if (lamelloNode != null)
                                                        {
                                                            LamelloParam param = GetLamelloParamFromXmlElement(lamelloNode, true);
                                                            if (param.IsProcess)
                                                            {
                                                                param.IsProcess = machining.IsEnable;
                                                            }
                                                            machining.ParamObj = param;
                                                        }

                                                    }

                                                    // Type 1001 either takes a nested LockParam, or
                                                    // builds a CLockParam from the element's own
                                                    // attributes. In the nested case the parameter is
                                                    // stored as the helper returned it, without the
                                                    // IsProcess rule applied.
                                                    if (machining.Type == 1001)
                                                    {
                                                        //如果Param存在
                                                        XmlNode lockNode = xmlEle.SelectSingleNode("LockParam");
                                                        if (lockNode != null)
                                                        {
                                                            CLockParam param = GetLockParamFromXmlElement(lockNode, true);
                                                            machining.ParamObj = param;
                                                        }
                                                        else
                                                        {
                                                            // In the attribute form each size defaults to 0 when
                                                            // missing. The values are kept on the machining and
                                                            // also copied into the parameter, whose offsets are
                                                            // the machining's X and Y.
                                                            Double.TryParse(xmlEle.GetAttribute("WideLength"), out machining.WideLength);
                                                            Double.TryParse(xmlEle.GetAttribute("NarrowLength"), out machining.NarrowLength);
                                                            Double.TryParse(xmlEle.GetAttribute("WideWidth"), out machining.WideWidth);
                                                            Double.TryParse(xmlEle.GetAttribute("NarrowWidth"), out machining.NarrowWidth);
                                                            Double.TryParse(xmlEle.GetAttribute("ShallowDepth"), out machining.ShallowDepth);
                                                            Double.TryParse(xmlEle.GetAttribute("DeepDepth"), out machining.DeepDepth);
                                                            machining.LockDirection = xmlEle.GetAttribute("Direction");

                                                            CLockParam param = new CLockParam();
                                                            param.XOffset = machining.X;//紧固件XY中点X坐标
                                                            param.YOffset = machining.Y;
                                                            param.WideLength = machining.WideLength;
                                                            param.WideWidth = machining.WideWidth;
                                                            param.NarrowLength = machining.NarrowLength;
                                                            param.NarrowWidth = machining.NarrowWidth;
                                                            param.ShallowDepth = machining.ShallowDepth;
                                                            param.DeepDepth = machining.DeepDepth;
                                                            // Direction must name a LockDirection member;
                                                            // Enum.Parse throws on an empty or unknown string.
                                                            // An attribute-form lock without Direction therefore
                                                            // aborts the call. Enum.Parse also accepts a numeric
                                                            // string.
                                                            param.Direction = (LockDirection)Enum.Parse(typeof(LockDirection), machining.LockDirection);

                                                            if (xmlEle.HasAttribute("CurFace"))
                                                            {
                                                                param.CurFace =
                                                                    (OperatePlaneFlags)Enum.Parse(typeof(OperatePlaneFlags), xmlEle.GetAttribute("CurFace"));
                                                            }
                                                            else
                                                            {
                                                                // Without CurFace, face 6 maps to DownFace and every
                                                                // other face to UpFace.
                                                                param.CurFace = machining.Face != 6
                                                                    ? OperatePlaneFlags.UpFace
                                                                    : OperatePlaneFlags.DownFace;
                                                            }

                                                            // The oblique settings are read without presence
                                                            // checks, so absent ones become 0.
                                                            Int32.TryParse(xmlEle.GetAttribute("ObliqueCraftType"), out param.ObliqueCraftType);
                                                            Double.TryParse(xmlEle.GetAttribute("ObliqueDepth"), out param.ObliqueDepth);
                                                            Double.TryParse(xmlEle.GetAttribute("ObliqueLength"), out param.ObliqueLength);
                                                            //全局判断 若工序控制不启用此参数 则参数计算为 false
                                                            if (param.IsProcess)
                                                            {
                                                                param.IsProcess = machining.IsEnable;
                                                            }
                                                            machining.ParamObj = param;
                                                        }

                                                    }

                                                    // Every machining that reaches this line is added,
                                                    // including disabled ones whose IsEnable is false.
                                                    // The enable state travels with the object.
                                                    panel.Machines.Add(machining);
                                                }
                                            }
                                            break;
                                        }
                                    // MachineSorts, HasMachinedObjects and DxfLineVertexList are
                                    // each handed whole to another COrderHelper method. If a tag
                                    // occurs twice, the later result replaces the earlier one.
                                    case "MachineSorts":
                                        {
                                            //开始解析机加工工序
                                            panel.CamMachingSort = COrderHelper.GetMachineSortList(infoNode);
                                            break;
                                        }
                                    //机加工参数只考虑最初状态，所以这两个参数不需要序列化到Machine中
                                    case "HasMachinedObjects":
                                        {
                                            //开始解析机加工对象关联ids
                                            panel.HasMachinedObjectGuIds = COrderHelper.GetMachinedObjIdList(infoNode);
                                            break;
                                        }
                                    case "DxfLineVertexList":
                                        {
                                            //三维板控制刀模
                                            panel.DxfInfoForPanel3D = COrderHelper.GetDxfInfoForPanel(infoNode);
                                            break;
                                        }
                                    default:
                                        {
                                            break;
                                        }

                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Rethrowing ends the whole call, and the panels already added to
                            // panelList are lost with it.
                            throw ex;
                        }

                        //开始参数化的特殊机加工处理 (需要构建成cam对象的)

                        foreach (var doorHandleParam in doorHandleParams)
                        {
                            // The conversion order below fixes the order of ObjCollection,
                            // whatever the order in the XML. It runs door handles, door holes,
                            // universal slots, skeletal lines, skeleton L and T boards, window
                            // blinds, waist dowels, dovetails, tenon joints, custom diagrams,
                            // hinges, straighteners, door locks, closers and heaven-earth parts.
                            CBaseDoorHandle doorHandle = ParamToDoorHandle.GetDoorHandleFromParam(panel, doorHandleParam);
                            panel.ObjCollection.Add(doorHandle);
                        }

                        foreach (var obliqueSlotParam in obliqueSlotParams)
                        {
                            bool isValidParam = true;
                            // The slot is added to panel.ObliqueSlots whatever value the helper
                            // leaves in isValidParam.
                            CBaseObliqueSlot obliqueSlot =
                                ParamToObliqueSlot.GetObliqueSlotBasicInfoFromParam(obliqueSlotParam, panel, ref isValidParam);
                            panel.ObliqueSlots.Add(obliqueSlot);
                        }

                        foreach (var lockParam in lockParams)
                        {
                            bool isUpFace = true;
                            // The helper reports through isUpFace, which starts true. Only locks
                            // it leaves marked as up-face go into panel.Locks, and the rest are
                            // dropped. The third argument is null here.
                            CBaseLock pLock = ParamToLock.GetLockFromParam(panel, lockParam, null, ref isUpFace);
                            if (isUpFace)
                            {
                                panel.Locks.Add(pLock);
                            }
                        }

                        //门板通孔20210219
                        foreach (var doorHoleParam in doorHoleParams)
                        {
                            CBaseDoorHole door = ParamToDoorHole.GetDoorHoleFromParam(panel, doorHoleParam);
                            panel.ObjCollection.Add(door);
                        }

                        //万能槽
                        foreach (var universalSlotParam in universalSlotParams)
                        {
                            CBaseUniversalSlot universalSlot = ParamToUniversalSlot.GetUniversalSlotFromParam(panel, universalSlotParam);
                            panel.ObjCollection.Add(universalSlot);
                        }

                        //骨架
                        foreach (var skeletalLineParam in skeletalLineParams)
                        {
                            CBaseSkeletalLine skeletalLine = ParamToSkeletalLine.GetSkeletalLineFromParam(panel, skeletalLineParam);
                            panel.ObjCollection.Add(skeletalLine);
                        }
                        //骨架--底板
                        foreach (var skeletalParam in skeletalBoardLParams)
                        {
                            CBaseSkeletonDoorBoardL skeletalHorseBoard = ParamToSkeletalBoardL.GetBoardFromParam(panel, skeletalParam);
                            panel.ObjCollection.Add(skeletalHorseBoard);
                        }

                        //骨架--门板T
                        foreach (var skeletalParam in skeletalBoardParams)
                        {
                            CBaseSkeletonDoorBoardT skeletalBoard = ParamToSkeletonT.GetSkeletonDoorBoardTFromParam(panel, skeletalParam);
                            panel.ObjCollection.Add(skeletalBoard);
                        }

                        //开窗配件
                        foreach (var paramWindowBlind in windowBlindParams)
                        {
                            // The window blind, waist dowel, dovetail and tenon-joint helpers
                            // return single objects that are added directly.
                            panel.ObjCollection.Add(ParamToWindowBlind.GetWindowBlindFromParam(panel, paramWindowBlind));
                        }

                        //腰三合一
                        foreach (var paramWaistDowel in waistDowelParams)
                        {
                            panel.ObjCollection.Add(ParamToWaistDowel.GetWaistDowelFromParam(panel, paramWaistDowel));
                        }

                        //微孔燕尾槽
                        foreach (var paramDoorDovetail in doorDovetailParams)
                        {
                            panel.ObjCollection.Add(ParamToDoorDovetail.GetDoorDovetailFromParam(panel, paramDoorDovetail));
                        }

                        //榫接刀
                        foreach (var paramTenonJointKnife in tenonJointKnifeParams)
                        {
                            panel.ObjCollection.Add(ParamToTenonJointKnife.GetTenonJointKnifeFromParam(panel, paramTenonJointKnife));
                        }

                        //自定义图形
                        customDiagramParams.ForEach(param =>
                        {
                            // Custom diagram and hinge parameters use List.ForEach, which runs in
                            // list order like the foreach loops around it.
                            panel.ObjCollection.Add(ParamToCustomDiagram.GetCustomDiagramFromParam(panel, param));
                        });

                        doorHingeParams.ForEach(param =>
                        {
                            panel.ObjCollection.Add(ParamToDoorHinge.GetDoorHingeFromParam(panel, param));
                        });

                        foreach (var doorStraightenerParam in doorStraightenerParams)
                        {
                            CBaseDoorStraightener doorStraightener =
                                ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(panel, doorStraightenerParam);
                            panel.ObjCollection.Add(doorStraightener);
                        }

                        //20201221 开颗粒--门锁紧固件孔位 也是类似防爬器 一个参数解析N个孔位
                        foreach (var v in doorLockParams)
                        {
                            // One door-lock parameter yields a list of objects, and all of them
                            // are appended. This is the method's only use of paramStation.
                            List<CBaseDoorLock> doorLocks = ParamToDoorLock.GetDoorLockFromParam(panel, v, null, paramStation);
                            panel.ObjCollection.AddRange(doorLocks);
                        }

                        foreach (var v in doorCloserParams)
                        {
                            // This helper takes the parameter first and the panel second, the
                            // reverse of the other conversions.
                            CBaseDoorCloser doorCloser = ParamToDoorCloser.GetDoorClosersFromParamSub(v, panel);
                            panel.ObjCollection.Add(doorCloser);
                        }

                        //天地插
                        foreach (var v in heavenEarthSideParams)
                        {
                            CBaseHeavenEarthSide heavenEarthSide = ParamToHeavenEarth.GetHeavenEarthSideFromParam(panel, v);
                            panel.ObjCollection.Add(heavenEarthSide);
                        }

                        //上下两组天地插
                        foreach (var v in heavenEarthUpParams)
                        {
                            CBaseHeavenEarthUp heavenEarthUp = ParamToHeavenEarth.GetHeavenEarthUpFromParam(panel, v);
                            panel.ObjCollection.Add(heavenEarthUp);
                        }

                        //门锁孔
                        foreach (var doorKeyHoleParam in doorKeyHoleParams)
                        {
                            // Key holes go to their own collection, panel.DoorKeyHoles, instead of
                            // ObjCollection.
                            panel.DoorKeyHoles.Add(ParamToDoorKeyHole.GetEditDoorKeyHoleFromParam(panel, doorKeyHoleParam));
                        }

                        // Sorting by Position, then Direction, both compared as int differences,
                        // decides which parameter represents each GuId and the order of its
                        // machine tuples. For example, (Position 1, Direction 2) sorts after (1,
                        // 0) and before (2, 0). List.Sort is not stable, so entries with equal
                        // Position and Direction may come out in any order.
                        doorGemelParams.Sort(new Comparison<CDoorGemelParam>((itemA, itemB) =>
                        {
                            if (itemA.Position == itemB.Position)
                            {
                                return ((int)itemA.Direction) - ((int)itemB.Direction);
                            }
                            return ((int)itemA.Position) - ((int)itemB.Position);
                        }));
                        // Merges parameters that share a GuId. The first one in sorted order
                        // becomes the representative, and each later one contributes only its four
                        // machine IDs as a tuple. For example, GuIds A, B, A give two results; A's
                        // list holds two tuples, the earlier A's first.
                        List<CDoorGemelParam> resultDoorGemelParams = new List<CDoorGemelParam>();
                        for (int i = 0; i < doorGemelParams.Count; i++)
                        {
                            var itemEntity = doorGemelParams[i];
                            // Exists and FindIndex scan the result list with the same predicate.
                            // Only one representative is ever added per GuId, so the index found
                            // is that representative.
                            if (resultDoorGemelParams.Exists(item => item.GuId == itemEntity.GuId))
                            {
                                int index = resultDoorGemelParams.FindIndex((item => item.GuId == itemEntity.GuId));
                                //把对应机器id加入元祖列表中---------用于折弯线和number字符串标识
                                resultDoorGemelParams[index].MachineListForCreate.Add(
                                    new Tuple<string, string, string, string>(
                                        itemEntity.MachineId,
                                        itemEntity.BigHoleMachineId,
                                        itemEntity.SmallHole1MachineId,
                                        itemEntity.SmallHole2MachineId));
                            }
                            else
                            {
                                // The representative is the object returned by
                                // ObjectHelper.DeepCopy. Its tuple list is started afresh with its
                                // own four IDs, and then those ID fields are blanked, so the IDs
                                // survive only inside MachineListForCreate.
                                CDoorGemelParam doorGemelParam = ObjectHelper.DeepCopy(doorGemelParams[i]);
                                //20210312 类似显隐拉  dgParam增加守护ids的集合MachineIds属性（ts端deepCopy不带方法，所以先新建数组把自己包进去）
                                doorGemelParam.MachineListForCreate = new List<Tuple<string, string, string, string>>();
                                doorGemelParam.MachineListForCreate.Add(
                                    new Tuple<string, string, string, string>(
                                        doorGemelParam.MachineId,
                                        doorGemelParam.BigHoleMachineId,
                                        doorGemelParam.SmallHole1MachineId,
                                        doorGemelParam.SmallHole2MachineId));
                                // All four IDs are cleared together. Code reading the
                                // representative afterwards has to take them from
                                // MachineListForCreate.
                                doorGemelParam.MachineId = ""; //守护ids增加时  可能指哪打哪，索性清掉 服务器端两个点可能产生一个实体 所以不能钉死某个赋值id
                                doorGemelParam.BigHoleMachineId = "";
                                doorGemelParam.SmallHole1MachineId = "";
                                doorGemelParam.SmallHole2MachineId = "";
                                resultDoorGemelParams.Add(doorGemelParam);
                            }
                        }

                        foreach (var doorGemelParam in resultDoorGemelParams)
                        {
                            // Each merged group is expanded by the helper, with the group GuId
                            // passed separately. All resulting gemels are appended to
                            // panel.DoorGemels.
                            panel.DoorGemels.AddRange(ParamToDoorGemel.GetDoorGemelsFromParam(panel, doorGemelParam, doorGemelParam.GuId));
                        }

                        //生成一条闭合轨迹
                        if (panel.Vertexes.Count > 0)
                        {
                            // Closes the outline built from GrooveType 0 grooves. If the last
                            // vertex is not at the first vertex's position, a new vertex at that
                            // position is appended. For example, (0,0), (100,0), (100,50) gains
                            // (0,0) at the end, while a list already ending at (0,0) is left
                            // alone.
                            Vector2 firstPoint = panel.Vertexes[0].Position;
                            if (!firstPoint.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                            {
                                panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                            }
                        }
                        // Only panels that passed the ID filter are added. With a non-empty
                        // specialPanelID, every panel in the XML carrying that ID is returned, not
                        // just the first.
                        panelList.Add(panel);
                    }
                }
            }
            return panelList;
        }
    }
}
