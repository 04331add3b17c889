/*
 * Converts panel machining data between in-memory objects and XML. One writer and reader pair
 * handles skeleton door board T parameters, matching attributes by name. Another pair writes
 * machining sort entries grouped into SubPanel elements and reads them back into a flat list. A
 * third method reads a DXF side polyline with its close direction. The last imports an
 * xmlRoot/all_panel document into CPanel objects that carry outline vertices and hole, groove and
 * pocket machinings. All methods are static and share no state, and each reader expects the
 * element layout that its matching writer or the import format produces.
 */
using netDxf;
using netDxf.Entities;

using netHoleModel;
using netModel;
using netModel.Attachment;
using netModel.Db;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.Output;

using netToolLib;

using System;
using System.Collections.Generic;
using System.Xml;

using Obledex.Phoenix.Localization;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 获取楼承板为工艺的XML元素
        /// </summary>
        /// <param name="xmlDoc">Xml文档</param>
        /// <param name="SkeletonDoorBoardTParam">楼承板为工艺形式</param>
        /// <returns>封装楼承板为工艺形式的XML元素</returns>
        public static XmlElement GetSkeletonDoorBoardTParamXmlElementFromParam(XmlDocument xmlDoc, CSkeletonDoorBoardTParam SkeletonDoorBoardTParam)
        {
            // Each property becomes an attribute of the same name, formatted by ToString under the
            // current culture. GetSkeletonDoorBoardTParamFromXmlElement reads them back by these
            // exact names, so renaming one attribute here breaks the round trip.
            XmlElement xmlNode = xmlDoc.CreateElement("SkeletonDoorBoardTParam");
            // MachineId is always written, but the reader restores it only when its needMachineId
            // argument is true.
            xmlNode.SetAttribute("MachineId", SkeletonDoorBoardTParam.MachineId);
            // Face and direction flags are written as enum names, which Enum.TryParse accepts on
            // the reading side.
            xmlNode.SetAttribute("CurFace", SkeletonDoorBoardTParam.CurFace.ToString());
            xmlNode.SetAttribute("ArrowFace", SkeletonDoorBoardTParam.ArrowFace.ToString());
            xmlNode.SetAttribute("Direction", SkeletonDoorBoardTParam.Direction.ToString());
            xmlNode.SetAttribute("TBoardLen", SkeletonDoorBoardTParam.TBoardLen.ToString());
            xmlNode.SetAttribute("TBoardWidth", SkeletonDoorBoardTParam.TBoardWidth.ToString());
            // Booleans are written as "True" or "False", the form bool.TryParse reads back.
            xmlNode.SetAttribute("BindPanelLengthAndWidth", SkeletonDoorBoardTParam.BindPanelLengthAndWidth.ToString());
            xmlNode.SetAttribute("TBoardSlotHeight", SkeletonDoorBoardTParam.TBoardSlotHeight.ToString());
            xmlNode.SetAttribute("TLineSlotHeight", SkeletonDoorBoardTParam.TLineSlotHeight.ToString());
            xmlNode.SetAttribute("TLineSlotInnerHeight", SkeletonDoorBoardTParam.TLineSlotInnerHeight.ToString());
            xmlNode.SetAttribute("TLineSlotFaceHeight", SkeletonDoorBoardTParam.TLineSlotFaceHeight.ToString());
            xmlNode.SetAttribute("TBoardSlotWidth", SkeletonDoorBoardTParam.TBoardSlotWidth.ToString());
            xmlNode.SetAttribute("TBoardEdgeWidth", SkeletonDoorBoardTParam.TBoardEdgeWidth.ToString());
            xmlNode.SetAttribute("TLineInnerWidth", SkeletonDoorBoardTParam.TLineInnerWidth.ToString());
            xmlNode.SetAttribute("TLineOuterWidth", SkeletonDoorBoardTParam.TLineOuterWidth.ToString());
            xmlNode.SetAttribute("TLineFaceWidth", SkeletonDoorBoardTParam.TLineFaceWidth.ToString());
            xmlNode.SetAttribute("TLeftHeight", SkeletonDoorBoardTParam.TLeftHeight.ToString());
            xmlNode.SetAttribute("TTrimming", SkeletonDoorBoardTParam.TTrimming.ToString());
            xmlNode.SetAttribute("TChamferBias", SkeletonDoorBoardTParam.TChamferBias.ToString());
            xmlNode.SetAttribute("ClearEdgeSpeed", SkeletonDoorBoardTParam.ClearEdgeSpeed.ToString());
            xmlNode.SetAttribute("ClearEdgeThickness", SkeletonDoorBoardTParam.ClearEdgeThickness.ToString());
            xmlNode.SetAttribute("CutSpeed", SkeletonDoorBoardTParam.CutSpeed.ToString());
            xmlNode.SetAttribute("SlowSpeed", SkeletonDoorBoardTParam.SlowSpeed.ToString());
            xmlNode.SetAttribute("SlowLen", SkeletonDoorBoardTParam.SlowLen.ToString());
            xmlNode.SetAttribute("CutDirection", SkeletonDoorBoardTParam.CutDirection.ToString());
            xmlNode.SetAttribute("SlowType", SkeletonDoorBoardTParam.SlowType.ToString());
            xmlNode.SetAttribute("IsCornerFirst", SkeletonDoorBoardTParam.IsCornerFirst.ToString());
            xmlNode.SetAttribute("ToolNo", SkeletonDoorBoardTParam.ToolNo.ToString());
            xmlNode.SetAttribute("CutToolNo", SkeletonDoorBoardTParam.CutToolNo.ToString());
            xmlNode.SetAttribute("CutToolDiameter", SkeletonDoorBoardTParam.CutToolDiameter.ToString());
            return xmlNode;
        }

        /// <summary>
        /// 解析楼承板为工艺的XML元素，获取楼承板为工艺形式
        /// </summary>
        /// <param name="nodeSkeletonDoorBoardT">封装楼承板为工艺形式的XML元素</param>
        /// <param name="needMachineId">是否需要获取XML元素中"MachineId"的属性值</param>
        /// <returns>楼承板为工艺形式</returns>
        public static CSkeletonDoorBoardTParam GetSkeletonDoorBoardTParamFromXmlElement(XmlNode nodeSkeletonDoorBoardT, bool needMachineId)
        {
            // The cast throws InvalidCastException if the node passed in is not an element.
            XmlElement ele = (XmlElement)nodeSkeletonDoorBoardT;
            CSkeletonDoorBoardTParam param = new CSkeletonDoorBoardTParam();
            // temp is reused for every number. An unguarded TryParse sets temp to 0 when the
            // attribute is missing or unparsable, and the code assigns it anyway, so those
            // properties become 0 rather than keeping the constructor's value.
            double temp;
            double.TryParse(ele.GetAttribute("TBoardLen"), out temp);
            param.TBoardLen = temp;
            double.TryParse(ele.GetAttribute("TBoardWidth"), out temp);
            param.TBoardWidth = temp;
            double.TryParse(ele.GetAttribute("TBoardSlotHeight"), out temp);
            param.TBoardSlotHeight = temp;
            double.TryParse(ele.GetAttribute("TLineSlotHeight"), out temp);
            param.TLineSlotHeight = temp;
            double.TryParse(ele.GetAttribute("TLineSlotInnerHeight"), out temp);
            param.TLineSlotInnerHeight = temp;
            double.TryParse(ele.GetAttribute("TLineSlotFaceHeight"), out temp);
            param.TLineSlotFaceHeight = temp;
            double.TryParse(ele.GetAttribute("TBoardSlotWidth"), out temp);
            param.TBoardSlotWidth = temp;
            double.TryParse(ele.GetAttribute("TBoardEdgeWidth"), out temp);
            param.TBoardEdgeWidth = temp;
            double.TryParse(ele.GetAttribute("TLineInnerWidth"), out temp);
            param.TLineInnerWidth = temp;
            double.TryParse(ele.GetAttribute("TLineOuterWidth"), out temp);
            param.TLineOuterWidth = temp;
            double.TryParse(ele.GetAttribute("TLineFaceWidth"), out temp);
            param.TLineFaceWidth = temp;
            double.TryParse(ele.GetAttribute("TLeftHeight"), out temp);
            param.TLeftHeight = temp;
            double.TryParse(ele.GetAttribute("TTrimming"), out temp);
            param.TTrimming = temp;
            double.TryParse(ele.GetAttribute("TChamferBias"), out temp);
            param.TChamferBias = temp;
            double.TryParse(ele.GetAttribute("ClearEdgeThickness"), out temp);
            param.ClearEdgeThickness = temp;
            double.TryParse(ele.GetAttribute("ClearEdgeSpeed"), out temp);
            param.ClearEdgeSpeed = temp;
            double.TryParse(ele.GetAttribute("SlowLen"), out temp);
            param.SlowLen = temp;
            double.TryParse(ele.GetAttribute("SlowSpeed"), out temp);
            param.SlowSpeed = temp;
            // Guarded by HasAttribute, so documents without CutSpeed keep whatever the new
            // CSkeletonDoorBoardTParam holds. A present but unparsable value still becomes 0.
            if (ele.HasAttribute("CutSpeed"))
            {
                double.TryParse(ele.GetAttribute("CutSpeed"), out temp);
                param.CutSpeed = temp;
            }
            // The same guard applies to BindPanelLengthAndWidth, IsCornerFirst, SlowType and
            // CutToolDiameter. An unparsable boolean that is present becomes false.
            if (ele.HasAttribute("BindPanelLengthAndWidth"))
            {
                bool.TryParse(ele.GetAttribute("BindPanelLengthAndWidth"), out bool check);
                param.BindPanelLengthAndWidth = check;
            }
            // CutDirection is not guarded, so a missing attribute yields 0.
            int.TryParse(ele.GetAttribute("CutDirection"), out int temp2);
            param.CutDirection = temp2;
            if (ele.HasAttribute("IsCornerFirst"))
            {
                bool.TryParse(ele.GetAttribute("IsCornerFirst"), out bool check);
                param.IsCornerFirst = check;
            }

            if (ele.HasAttribute("SlowType"))
            {
                int.TryParse(ele.GetAttribute("SlowType"), out temp2);
                param.SlowType = temp2;
            }
            // GetAttribute returns an empty string for a missing attribute, so ToolNo and
            // CutToolNo are set to an empty string, never null, from here.
            param.ToolNo = ele.GetAttribute("ToolNo");
            param.CutToolNo = ele.GetAttribute("CutToolNo");
            if (ele.HasAttribute("CutToolDiameter"))
            {
                double.TryParse(ele.GetAttribute("CutToolDiameter"), out temp);
                param.CutToolDiameter = temp;
            }
            // If parsing fails, the Direction property keeps its prior value while the local
            // Direction holds default(OperatePlaneFlags), and that local is still used below.
            if (Enum.TryParse(ele.GetAttribute("Direction"), out OperatePlaneFlags Direction))
                param.Direction = Direction;
            if (Enum.TryParse(ele.GetAttribute("ArrowFace"), out OperatePlaneFlags arrowface))
            {
                param.ArrowFace = arrowface;
            }
            // This replaces the assignment just above. The stored ArrowFace is always
            // CheckArrowFace's result for the locals Direction and arrowface, and either local is
            // default(OperatePlaneFlags) if its attribute failed to parse.
            param.ArrowFace = CheckArrowFace(Direction, arrowface);
            if (Enum.TryParse(ele.GetAttribute("CurFace"), out OperatePlaneFlags curface))
                param.CurFace = curface;
            // Every parameter returned from XML is marked IsProcess. MachineId is restored only
            // when needMachineId is true.
            if (needMachineId)
                param.MachineId = ele.GetAttribute("MachineId");
            param.IsProcess = true;
            return param;
        }

        /// <summary>
        /// 获得板件的排版排孔顺序元素
        /// </summary>
        /// <param name="xmlDoc">Xml文档</param>
        /// <param name="panel">板件</param>
        /// <returns>封装板件排版排孔顺序的XML元素</returns>
        public static XmlElement GetMachineSortXMLFParam(XmlDocument xmlDoc, CBasePanel panel)
        {
            // The MachineSorts element is always returned, with no children when the panel has no
            // sort entries.
            XmlElement nodeSorts = xmlDoc.CreateElement("MachineSorts");
            if (panel.CamMachingSort.Count > 0)
            {
                XmlElement nodeSub = xmlDoc.CreateElement("SubPanel");

                string preName = "";
                for (int i = 0; i < panel.CamMachingSort.Count; i++)
                {
                    MachingSortEntity idEntity = panel.CamMachingSort[i];
                    // Entries are grouped by runs, and a new SubPanel starts whenever the name
                    // differs from the previous entry's. Entries therefore need to be ordered by
                    // sub-panel: the names A, A, B, A produce three SubPanel elements, A, B and A.
                    if (preName != idEntity.SubPanelName)
                    {
                        // A finished group is appended only when the next name begins. At i == 0
                        // there is no finished group yet.
                        if (i != 0)
                        {
                            nodeSorts.AppendChild(nodeSub);
                        }
                        nodeSub = xmlDoc.CreateElement("SubPanel");
                        nodeSub.SetAttribute("Name", idEntity.SubPanelName.ToString());
                        preName = idEntity.SubPanelName;
                    }
                    XmlElement nodeObj = xmlDoc.CreateElement("Sort");
                    nodeObj.SetAttribute("BaseMachingId", idEntity.BaseMachingId.ToString());
                    nodeObj.SetAttribute("ParentMachingId", idEntity.ParentMachingId.ToString());
                    nodeObj.SetAttribute("BaseStyle", idEntity.BaseStyle.ToString());
                    nodeObj.SetAttribute("MachineStyle", idEntity.MachineStyle.ToString());
                    nodeObj.SetAttribute("SubMachingId", idEntity.SubMachingId.ToString());
                    nodeObj.SetAttribute("SortIndex", idEntity.SortIndex.ToString());
                    nodeSub.AppendChild(nodeObj);
                }
                // The last group never meets a name change, so it is appended here after the loop.
                if (panel.CamMachingSort.Count > 0)
                {
                    nodeSorts.AppendChild(nodeSub);
                }
            }
            return nodeSorts;
        }

        /// <summary>
        /// 解析排孔顺序的XML元素，获取JadeCAM排序实体列表
        /// </summary>
        /// <param name="nodeObj">封装排版排孔顺序的XML元素</param>
        /// <returns>JadeCAM排序实体列表</returns>
        public static List<MachingSortEntity> GetMachineSortList(XmlNode nodeObj)
        {
            List<MachingSortEntity> list = new List<MachingSortEntity>();
            XmlNodeList nodes;
            XmlNodeList _nodes;
            MachingSortEntity entity;
            // Only direct SubPanel children are read, and entries are flattened in document order,
            // so the written sort order survives. Each entity takes its enclosing group's Name as
            // SubPanelName.
            nodes = nodeObj.SelectNodes("SubPanel");
            foreach (XmlNode node in nodes)
            {
                XmlElement nodeSub = (XmlElement)node;
                string subName = nodeSub.GetAttribute("Name");
                _nodes = nodeSub.SelectNodes("Sort");
                foreach (XmlNode _node in _nodes)
                {
                    entity = new MachingSortEntity();
                    entity.SubPanelName = subName;
                    XmlElement e = (XmlElement)_node;
                    entity.BaseMachingId = e.GetAttribute("BaseMachingId");
                    // An unparsable BaseStyle or MachineStyle leaves the field as the new entity
                    // holds it. A missing SortIndex becomes 0.
                    if (Enum.TryParse(e.GetAttribute("BaseStyle"), out CamObjectType BaseStyle))
                    {
                        entity.BaseStyle = BaseStyle;
                    }
                    int.TryParse(e.GetAttribute("SortIndex"), out int index);
                    entity.SortIndex = index;
                    if (Enum.TryParse(e.GetAttribute("MachineStyle"), out MachineStyleEnum style))
                    {
                        entity.MachineStyle = style;
                    }
                    entity.SubMachingId = e.GetAttribute("SubMachingId");
                    entity.ParentMachingId = e.GetAttribute("ParentMachingId");
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// 解析夹具孔位相关的XML元素，获取JadeCAM封口线实体
        /// </summary>
        /// <param name="nodeObj">XML元素</param>
        /// <returns>JadeCAM封口线实体</returns>
        public static PanelDxfSideEntity GetDxfInfoForPanel(XmlNode nodeObj)
        {
            PanelDxfSideEntity dxfSide = new PanelDxfSideEntity();
            int direction = 2;

            // CloseDirection is required. int.Parse throws if the attribute is missing
            // (GetAttribute gives an empty string) or is not an integer.
            direction = int.Parse(((XmlElement)nodeObj).GetAttribute("CloseDirection"));
            List<LwPolylineVertex> vertexlist = new List<LwPolylineVertex>();
            // Each DxfLineVertex child gives one vertex, in document order. X, Y and the bulge B
            // are all required, and double.Parse throws FormatException if any is missing.
            XmlNodeList _nodes = nodeObj.SelectNodes("DxfLineVertex");
            foreach (XmlNode _node in _nodes)
            {
                XmlElement _nodeObj = (XmlElement)_node;
                double x = double.Parse(_nodeObj.GetAttribute("X"));
                double y = double.Parse(_nodeObj.GetAttribute("Y"));
                double b = double.Parse(_nodeObj.GetAttribute("B"));
                LwPolylineVertex temp = new LwPolylineVertex(x, y, b);
                vertexlist.Add(temp);
            }

            dxfSide.DxfLwPolyline = vertexlist;
            dxfSide.DxfPanelPointCloseDirection = direction;
            return dxfSide;
        }

        /// <summary>
        /// 解析爱法家，获取爱法家板件队列
        /// </summary>
        /// <param name="xml">爱法家XML文档</param>
        /// <returns>爱法家板件队列</returns>
        public static List<CPanel> GetPanelsFromAerFaJiaXml(XmlDocument xml)
        {
            List<CPanel> listPanels = new List<CPanel>();
            // The document must have an xmlRoot root holding all_panel. Every child node of
            // all_panel is cast to XmlElement and treated as one panel.
            XmlNode xmlAllPanel = xml.SelectSingleNode("xmlRoot").SelectSingleNode("all_panel");
            foreach (XmlNode xmlPanel in xmlAllPanel.ChildNodes)
            {
                CPanel panel = new CPanel();
                XmlElement node = (XmlElement)xmlPanel;
                panel.PID = node.GetAttribute("barcode");
                // When there is no barcode, the ID is a millisecond timestamp plus "-" and the
                // panel's index in the result list. Two barcode-less panels read within the same
                // millisecond still differ by that suffix.
                if (string.IsNullOrEmpty(panel.PID)) panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + listPanels.Count;
                panel.Name = node.GetAttribute("name");
                // width, length and thiness are required, and double.Parse throws on a missing or
                // non-numeric value.
                panel.Width = double.Parse(node.GetAttribute("width"));
                panel.Length = double.Parse(node.GetAttribute("length"));
                panel.Thickness = double.Parse(node.GetAttribute("thiness"));
                panel.Material = node.GetAttribute("material");
                string stripes = node.GetAttribute("stripes");
                // stripes "180" maps to WidthDirection and "90" to LengthDirection. Any other
                // value, including a missing attribute, means no grain.
                switch (stripes)
                {
                    case "180":
                        {
                            panel.Grain = GrainTypeFlags.WidthDirection;
                            break;
                        }
                    case "90":
                        {
                            panel.Grain = GrainTypeFlags.LengthDirection;
                            break;
                        }
                    default:
                        {
                            panel.Grain = GrainTypeFlags.NoDirection;
                            break;
                        }
                }

                // Children are dispatched by element name, and names not listed in the switch are
                // skipped.
                foreach (XmlNode loc in xmlPanel.ChildNodes)
                {
                    string xmlName = loc.Name;
                    switch (xmlName)
                    {
                        case "Outlines":
                            {
                                // count says how many children named Outline1, Outline2 and so on
                                // to read, numbered from 1. A missing count gives 0 and no
                                // outlines. If an OutlineN element is absent, SelectSingleNode
                                // returns null and the foreach throws NullReferenceException.
                                int.TryParse(((XmlElement)loc).GetAttribute("count"), out int outCount);
                                for (int index = 1; index < outCount + 1; index++)
                                {
                                    List<LwPolylineVertex> tempList = new List<LwPolylineVertex>();
                                    int dim = 0;
                                    // Each child is one segment from (StartX, StartY) to (EndX,
                                    // EndY) with an Angle in degrees. Segments are taken to join
                                    // end to start, so only the first segment adds its start
                                    // point, and every segment adds its end point.
                                    foreach (XmlNode pointNode in loc.SelectSingleNode("Outline" + index).ChildNodes)
                                    {
                                        XmlElement pointElement = (XmlElement)pointNode;
                                        dim++;
                                        if (dim == 1)
                                        {
                                            tempList.Add(new LwPolylineVertex(double.Parse(pointElement.GetAttribute("StartX")), double.Parse(pointElement.GetAttribute("StartY"))));
                                        }
                                        tempList.Add(new LwPolylineVertex(double.Parse(pointElement.GetAttribute("EndX")), double.Parse(pointElement.GetAttribute("EndY"))));
                                        // The bulge goes on the vertex that starts this segment,
                                        // the one before the end vertex just added, and equals
                                        // tan(-Angle/4) with Angle converted to radians. Angle 0
                                        // gives 0, a straight line. Angle 180 gives tan(-45°) =
                                        // -1, a half circle. Angle -90 gives about 0.414.
                                        tempList[tempList.Count - 2].Bulge = Math.Tan(-double.Parse(pointElement.GetAttribute("Angle")) * Math.PI / 180 / 4);
                                    }
                                    // Outline1 becomes the panel contour. Each later outline
                                    // becomes a disabled pocket machining on PanelFace5, as deep
                                    // as the panel's thickness, which was already parsed above.
                                    // The pocket starts and ends at its first vertex.
                                    if (index == 1)
                                    {
                                        panel.Vertexes.AddRange(tempList);
                                    }
                                    else //第二条开始是孔位信息
                                    {
                                        CMachining machining = new CMachining();
                                        machining.IsEnable = false;
                                        machining.Type = (int)CamObjectType.Pocket;
                                        machining.Face = (int)PanelTypeEnum.PanelFace5;
                                        machining.Depth = panel.Thickness;
                                        machining.X = tempList[0].Position.X;
                                        machining.Y = tempList[0].Position.Y;
                                        machining.Z = 0;
                                        machining.EndX = machining.X;
                                        machining.EndY = machining.Y;
                                        machining.IsClosed = 1;
                                        machining.Pocket = (int)ClosedTypeEnum.OpenArc;
                                        machining.Vertexes.AddRange(tempList);
                                        panel.Machines.Add(machining);
                                    }
                                }
                                break;
                            }
                        case "a_side_hole":
                        case "b_side_hole":
                        case "top_side_hole":
                        case "buttom_side_hole":
                        case "left_side_hole":
                        case "right_side_hole":
                            {
                                if (loc.HasChildNodes)
                                {
                                    foreach (XmlNode holeNode in loc.ChildNodes)
                                    {
                                        XmlElement holeElement = (XmlElement)holeNode;
                                        double holeRadius = 0;
                                        double.TryParse(holeElement.GetAttribute("radius"), out holeRadius);
                                        // A hole is kept only when radius parses to a value above
                                        // 0 and both cen_x and cen_y are present; any other hole
                                        // element is skipped. Diameter is twice the radius, so
                                        // radius 2.5 gives 5.
                                        if (holeRadius > 0 && holeElement.GetAttribute("cen_x") != "" && holeElement.GetAttribute("cen_y") != "")
                                        {
                                            CMachining machining = new();
                                            machining.ID = Guid.NewGuid().ToString("N");
                                            machining.Diameter = holeRadius * 2;
                                            machining.X = double.Parse(holeElement.GetAttribute("cen_x"));
                                            machining.Y = double.Parse(holeElement.GetAttribute("cen_y"));
                                            // cen_z and depth are optional. TryParse writes
                                            // straight into the fields and leaves 0 when they are
                                            // missing or unparsable.
                                            double.TryParse(holeElement.GetAttribute("cen_z"), out machining.Z);
                                            double.TryParse(holeElement.GetAttribute("depth"), out machining.Depth);
                                            // Faces are assigned as follows: top PanelFace1,
                                            // buttom PanelFace2, right PanelFace3 and left
                                            // PanelFace4, all as Hole; a PanelFace5 and b
                                            // PanelFace6, both as SlopHole.
                                            if (loc.Name == "top_side_hole")
                                            {
                                                machining.Face = (int)PanelTypeEnum.PanelFace1;
                                                machining.Type = (int)CamObjectType.Hole;
                                            }
                                            else if (loc.Name == "buttom_side_hole")
                                            {
                                                machining.Face = (int)PanelTypeEnum.PanelFace2;
                                                machining.Type = (int)CamObjectType.Hole;
                                            }
                                            else if (loc.Name == "left_side_hole")
                                            {
                                                machining.Face = (int)PanelTypeEnum.PanelFace4;
                                                machining.Type = (int)CamObjectType.Hole;
                                            }
                                            else if (loc.Name == "right_side_hole")
                                            {
                                                machining.Face = (int)PanelTypeEnum.PanelFace3;
                                                machining.Type = (int)CamObjectType.Hole;
                                            }
                                            else if (loc.Name == "a_side_hole")
                                            {
                                                machining.Face = (int)PanelTypeEnum.PanelFace5;
                                                machining.Type = (int)CamObjectType.SlopHole;
                                                // Only a-side holes have Z shifted by the thickness.
                                                // For example, cen_z 0 on an 18-thick panel gives Z
                                                // 18.
                                                machining.Z += panel.Thickness;
                                            }
                                            else if (loc.Name == "b_side_hole")
                                            {
                                                machining.Face = (int)PanelTypeEnum.PanelFace6;
                                                machining.Type = (int)CamObjectType.SlopHole;
                                            }
                                            panel.Machines.Add(machining);
                                        }
                                    }
                                }
                                break;
                            }
                        case "a_side_groove":
                        case "b_side_groove":
                        case "top_side_groove":
                        case "buttom_side_groove":
                        case "left_side_groove":
                        case "right_side_groove":
                            {
                                if (loc.HasChildNodes)
                                {
                                    // Every groove child is kept, with no radius-style check.
                                    // start_x and start_y are required (double.Parse throws),
                                    // while the end point, start_z, depth and width are optional
                                    // and become 0 when missing.
                                    foreach (XmlNode grooveNode in loc.ChildNodes)
                                    {
                                        XmlElement grooveElement = (XmlElement)grooveNode;
                                        CMachining machining = new();
                                        machining.ID = Guid.NewGuid().ToString("N");
                                        machining.Type = (int)CamObjectType.Crane;
                                        machining.X = double.Parse(grooveElement.GetAttribute("start_x"));
                                        machining.Y = double.Parse(grooveElement.GetAttribute("start_y"));
                                        double.TryParse(grooveElement.GetAttribute("start_z"), out machining.Z);
                                        double.TryParse(grooveElement.GetAttribute("end_x"), out machining.EndX);
                                        double.TryParse(grooveElement.GetAttribute("end_y"), out machining.EndY);
                                        double.TryParse(grooveElement.GetAttribute("end_z"), out machining.EndZ);
                                        double.TryParse(grooveElement.GetAttribute("depth"), out machining.Depth);
                                        double.TryParse(grooveElement.GetAttribute("width"), out machining.Width);
                                        // Grooves use the same side-to-face mapping as holes and
                                        // are all typed Crane.
                                        if (loc.Name == "top_side_groove")
                                        {
                                            machining.Face = (int)PanelTypeEnum.PanelFace1;
                                        }
                                        else if (loc.Name == "buttom_side_groove")
                                        {
                                            machining.Face = (int)PanelTypeEnum.PanelFace2;
                                        }
                                        else if (loc.Name == "left_side_groove")
                                        {
                                            machining.Face = (int)PanelTypeEnum.PanelFace4;
                                        }
                                        else if (loc.Name == "right_side_groove")
                                        {
                                            machining.Face = (int)PanelTypeEnum.PanelFace3;
                                        }
                                        else if (loc.Name == "a_side_groove")
                                        {
                                            machining.Face = (int)PanelTypeEnum.PanelFace5;
                                        }
                                        else if (loc.Name == "b_side_groove")
                                        {
                                            machining.Face = (int)PanelTypeEnum.PanelFace6;
                                        }
                                        panel.Machines.Add(machining);
                                    }
                                }
                                break;
                            }
                    }
                }
                // This closes the contour by appending a copy of the first position when the last
                // vertex differs from it, so the outline ends where it starts. A panel without an
                // Outline1 keeps an empty vertex list and is skipped here.
                if (panel.Vertexes.Count > 0)
                {
                    Vector2 vector = panel.Vertexes[0].Position;
                    Vector2 vector1 = panel.Vertexes[panel.Vertexes.Count - 1].Position;
                    if (!vector.Equals(vector1))
                    {
                        panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                    }
                }

                listPanels.Add(panel);
            }
            return listPanels;
        }
    }
}
