/*
 * Turns the parameters of one skeleton door board part into tool choices, XML and a drawable
 * machining entity. GetToolsFromParam filters the shared CTool.Tools list by type, face and reach.
 * GetProcessingParamXmlElementFromParam and GetParamFromXmlElement write and read the same
 * attribute names, so the two must be changed together. GetBoardFromParam works on a deep copy of
 * the parameters and fills in its ids. It then calls GetLwPolyLineFromParam, which uses
 * GetSkeletonDownLeftXYByDirectionArrow to place three nested slot rings on the panel.
 * ParamToSkeletonT.GetSlotFourVertexes builds the vertices of each ring.
 */
using DrillService;
using netHole;
using netHoleModel;
using netModel.Enum;
using netModel.netHole;
using netCore.Model;


using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Stateless static helpers: every method works only on its arguments and on the global
    /// CTool.Tools list.
    /// </summary>
    public class ParamToSkeletalBoardL
    {
        /// <summary>
        /// 从线骨架板高参数获取刀具列表
        /// </summary>
        /// <param name="doorParamSource"></param>
        /// <param name="paramStation"></param>
        /// <param name="panelHeight"></param>
        /// <param name="isSelectTool"></param>
        /// <returns></returns>
        public static List<CTool> GetToolsFromParam(CSkeletonDoorBoardLParam doorParamSource, GlobalProcessParamUtil paramStation, double panelHeight, bool isSelectTool)
        {
            // Holds the tools offered for this part; an empty list is returned when no tool passes
            // the filters.
            var toolsList = new List<CTool>();

            //判断刀具是否可以加工
            double machingDepthMax = Math.Max(panelHeight - doorParamSource.BoardSlotHeight, panelHeight - doorParamSource.LineSlotHeight);

            foreach (var tool in CTool.Tools)
            {
                // Keeps only milling tools and drills; any other tool type is never offered.
                if (!tool.ToolType.Contains("MILLING_TOOL") && tool.ToolType != VisualType.Drill.ToString())
                {
                    continue;
                }
                // Lamello, lock and forming tools are left out even when their type is milling.
                if (tool.IsForLamello || tool.IsLock || tool.IsFormingTool)
                {
                    continue;
                }
                // Top and bottom tools that cannot reach the deeper slot are dropped before the
                // face checks below.
                if ((tool.OperatePlane == OperatePlaneFlags.UP || tool.OperatePlane == OperatePlaneFlags.Down) && tool.MachingDepth < machingDepthMax)
                {//UP\Down
                    continue;
                }
                // Side-face tools are never offered, so only top and bottom tools reach the face
                // match.
                if (tool.OperatePlane == OperatePlaneFlags.left || tool.OperatePlane == OperatePlaneFlags.right || tool.OperatePlane == OperatePlaneFlags.back || tool.OperatePlane == OperatePlaneFlags.front)
                {
                    continue;
                }
                // A tool on the same face the part is machined from is offered directly.
                if (tool.OperatePlane == doorParamSource.CurFace)
                {
                    if (tool.OperatePlane == OperatePlaneFlags.UP || tool.OperatePlane == OperatePlaneFlags.Down)
                    {
                        if (tool.ToolType == VisualType.Drill.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                        {
                            toolsList.Add(tool);
                            // Skips the cross-face check below so the same tool is not added
                            // twice.
                            continue;
                        }
                    }
                }

                //下加工面可用上刀
                if (isSelectTool && paramStation.DownObjCanUseUpTool && tool.OperatePlane == OperatePlaneFlags.UP && doorParamSource.CurFace == OperatePlaneFlags.Down)
                {
                    // With isSelectTool and the station's DownObjCanUseUpTool flag, a part
                    // machined from the bottom also offers top tools. These tools have already
                    // passed the depth check at the top of the loop.
                    if (tool.ToolType == VisualType.Drill.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        toolsList.Add(tool);
                    }
                }
            }
            return toolsList;
        }


        /// <summary>
        /// 获取自动过程参数本身
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="SkeletalLineParam"></param>
        /// <returns></returns>
        public static XmlElement GetProcessingParamXmlElementFromParam(XmlDocument xmlDoc, CSkeletonDoorBoardLParam SkeletalLineParam)
        {
            // The element name is not checked on read; GetParamFromXmlElement reads whatever node
            // it is given.
            var execNode = xmlDoc.CreateElement("SkeletonDoorBoardLParam");

            // A null MachineId is written as an empty attribute, so a later read with
            // needMachineId yields an empty string, not null.
            execNode.SetAttribute("MachineId", SkeletalLineParam.MachineId == null ? "" : SkeletalLineParam.MachineId.ToString());
            execNode.SetAttribute("CurFace", SkeletalLineParam.CurFace.ToString());
            execNode.SetAttribute("Direction", SkeletalLineParam.Direction.ToString());
            execNode.SetAttribute("ArrowFace", SkeletalLineParam.ArrowFace.ToString());
            // Booleans are written with ToString as True or False, which bool.Parse and
            // bool.TryParse accept on read.
            execNode.SetAttribute("IsProcess", SkeletalLineParam.IsProcess.ToString());

            execNode.SetAttribute("BindPanelLengthAndWidth", SkeletalLineParam.BindPanelLengthAndWidth.ToString());
            // Numbers go through ToString and double.Parse with the current culture, so XML
            // written on one culture reads back correctly only on a culture with the same decimal
            // separator.
            execNode.SetAttribute("BoardLen", SkeletalLineParam.BoardLen.ToString());
            execNode.SetAttribute("BoardSlotHeight", SkeletalLineParam.BoardSlotHeight.ToString());
            execNode.SetAttribute("BoardSlotWidth", SkeletalLineParam.BoardSlotWidth.ToString());
            execNode.SetAttribute("BoardWidth", SkeletalLineParam.BoardWidth.ToString());
            execNode.SetAttribute("ClearEdgeSpeed", SkeletalLineParam.ClearEdgeSpeed.ToString());
            execNode.SetAttribute("ClearEdgeThickness", SkeletalLineParam.ClearEdgeThickness.ToString());
            execNode.SetAttribute("CutDirection", SkeletalLineParam.CutDirection.ToString());
            execNode.SetAttribute("LeftHeight", SkeletalLineParam.LeftHeight.ToString());
            execNode.SetAttribute("LineFaceWidth", SkeletalLineParam.LineFaceWidth.ToString()); ;
            execNode.SetAttribute("LineSlotHeight", SkeletalLineParam.LineSlotHeight.ToString());
            // The attribute is named LineHeight but holds LineFaceHeight; the reader maps it back
            // the same way.
            execNode.SetAttribute("LineHeight", SkeletalLineParam.LineFaceHeight.ToString());
            execNode.SetAttribute("LineSlotWidth", SkeletalLineParam.LineSlotWidth.ToString());
            execNode.SetAttribute("CutSpeed", SkeletalLineParam.CutSpeed.ToString());
            execNode.SetAttribute("SlowSpeed", SkeletalLineParam.SlowSpeed.ToString());
            execNode.SetAttribute("SlowLen", SkeletalLineParam.SlowLen.ToString());
            execNode.SetAttribute("SlowType", SkeletalLineParam.SlowType.ToString());
            execNode.SetAttribute("Trimming", SkeletalLineParam.Trimming.ToString());
            execNode.SetAttribute("ChamferBias", SkeletalLineParam.ChamferBias.ToString());

            execNode.SetAttribute("IsCornerFirst", SkeletalLineParam.IsCornerFirst.ToString());
            execNode.SetAttribute("ToolNo", SkeletalLineParam.ToolNo.ToString());
            execNode.SetAttribute("CutToolNo", SkeletalLineParam.CutToolNo.ToString());
            execNode.SetAttribute("CutToolDiameter", SkeletalLineParam.CutToolDiameter.ToString());

            // The MachineIdList child is written only for a non-empty dictionary; the reader
            // accepts its absence.
            if (SkeletalLineParam.MachineIdDic != null && SkeletalLineParam.MachineIdDic.Count > 0)
            {
                var nodeList = xmlDoc.CreateElement("MachineIdList");
                foreach (var item in SkeletalLineParam.MachineIdDic)
                {
                    var node = xmlDoc.CreateElement("MachineId");
                    // The key is stored by its enum name and turned back into the enum by
                    // Enum.Parse when read.
                    node.SetAttribute("MachineStyle", item.Key.ToString());
                    node.SetAttribute("Id", item.Value.ToString());
                    nodeList.AppendChild(node);
                }
                execNode.AppendChild(nodeList);
            }

            return execNode;
        }
        /// <summary>
        /// 获取自动过程参数本身
        /// </summary>
        /// <param name="nodeSkeletalLine"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CSkeletonDoorBoardLParam GetParamFromXmlElement(XmlNode nodeSkeletalLine, bool needMachineId)
        {
            // The cast throws if the node is not an element.
            var node = (XmlElement)nodeSkeletalLine;
            var skeletalLineParam = new CSkeletonDoorBoardLParam();
            // These attributes are required: a missing one makes double.Parse throw and stops the
            // whole read.
            skeletalLineParam.BoardLen = double.Parse(node.GetAttribute("BoardLen"));
            skeletalLineParam.BoardSlotHeight = double.Parse(node.GetAttribute("BoardSlotHeight"));
            skeletalLineParam.BoardSlotWidth = double.Parse(node.GetAttribute("BoardSlotWidth"));
            skeletalLineParam.BoardWidth = double.Parse(node.GetAttribute("BoardWidth"));
            skeletalLineParam.ChamferBias = double.Parse(node.GetAttribute("ChamferBias"));
            skeletalLineParam.Trimming = double.Parse(node.GetAttribute("Trimming"));
            skeletalLineParam.ClearEdgeSpeed = double.Parse(node.GetAttribute("ClearEdgeSpeed"));
            skeletalLineParam.ClearEdgeThickness = double.Parse(node.GetAttribute("ClearEdgeThickness"));

            //方向
            var direction = OperatePlaneFlags.UP;
            // On a failed parse TryParse resets direction to the enum's default value, and the
            // param keeps its own Direction. That reset value is still passed to CheckArrowFace
            // below.
            if (System.Enum.TryParse<OperatePlaneFlags>(node.GetAttribute("Direction"), out direction))
            {
                skeletalLineParam.Direction = direction;
            }
            var arrowFace = direction;
            // arrowFace is seeded with direction, but TryParse overwrites it whether or not it
            // succeeds.
            if (System.Enum.TryParse<OperatePlaneFlags>(node.GetAttribute("ArrowFace"), out arrowFace))
            {
                skeletalLineParam.ArrowFace = arrowFace;
            }
            // Replaces the ArrowFace just set with its normalised form, so an arrow on the same
            // axis as the direction is moved to the crossing axis.
            skeletalLineParam.ArrowFace = CheckArrowFace(direction, arrowFace);
            //工作面
            var curFace = OperatePlaneFlags.UP;
            if (System.Enum.TryParse<OperatePlaneFlags>(node.GetAttribute("CurFace"), out curFace))
            {
                skeletalLineParam.CurFace = curFace;
            }
            // IsProcess is optional; when it is present but unparsable, TryParse writes false into
            // the field.
            if (node.HasAttribute("IsProcess"))
            {
                bool.TryParse(node.GetAttribute("IsProcess"), out skeletalLineParam.IsProcess);
            }

            // CutDirection is a required integer.
            skeletalLineParam.CutDirection = int.Parse(node.GetAttribute("CutDirection"));
            skeletalLineParam.LeftHeight = double.Parse(node.GetAttribute("LeftHeight"));
            skeletalLineParam.LineFaceWidth = double.Parse(node.GetAttribute("LineFaceWidth"));
            skeletalLineParam.LineSlotHeight = double.Parse(node.GetAttribute("LineSlotHeight"));
            skeletalLineParam.LineFaceHeight = double.Parse(node.GetAttribute("LineHeight"));
            skeletalLineParam.LineSlotWidth = double.Parse(node.GetAttribute("LineSlotWidth"));
            // Without needMachineId the MachineId and the MachineIdList below are ignored, and
            // both stay as the constructor left them.
            if (needMachineId)
            {
                skeletalLineParam.MachineId = node.GetAttribute("MachineId");
            }
            // CutSpeed is optional; when absent it keeps the constructor's value.
            if (node.HasAttribute("CutSpeed"))
            {
                skeletalLineParam.CutSpeed = double.Parse(node.GetAttribute("CutSpeed"));
            }
            skeletalLineParam.SlowSpeed = double.Parse(node.GetAttribute("SlowSpeed"));
            skeletalLineParam.SlowLen = double.Parse(node.GetAttribute("SlowLen"));

            // A missing tool attribute reads as an empty string, which HasSelectedTools treats as
            // no tool chosen.
            skeletalLineParam.ToolNo = node.GetAttribute("ToolNo");
            skeletalLineParam.CutToolNo = node.GetAttribute("CutToolNo");
            skeletalLineParam.CutToolDiameter = double.Parse(node.GetAttribute("CutToolDiameter"));

            //新增以下参数为了和助推配合使用
            if (node.HasAttribute("IsCornerFirst"))
            {
                // These attributes are optional, so older XML without them keeps the default
                // values.
                skeletalLineParam.IsCornerFirst = bool.Parse(node.GetAttribute("IsCornerFirst"));
            }
            if (node.HasAttribute("SlowType"))
            {
                skeletalLineParam.SlowType = int.Parse(node.GetAttribute("SlowType"));
            }
            if (node.HasAttribute("BindPanelLengthAndWidth"))
            {
                skeletalLineParam.BindPanelLengthAndWidth = bool.Parse(node.GetAttribute("BindPanelLengthAndWidth"));
            }

            // Only a direct child named MachineIdList is looked at.
            var nodeMachineIdList = (XmlElement)node.SelectSingleNode("MachineIdList");
            if (needMachineId && nodeMachineIdList != null)
            {
                foreach (XmlElement item in nodeMachineIdList.SelectNodes("MachineId"))
                {
                    var machineStyle = (MachineStyleEnum)Enum.Parse(typeof(MachineStyleEnum), item.GetAttribute("MachineStyle"));
                    var id = item.GetAttribute("Id");
                    // Dictionary.Add throws if the same MachineStyle appears twice in the list.
                    skeletalLineParam.MachineIdDic.Add(machineStyle, id);
                }
            }
            return skeletalLineParam;
        }

        /// <summary>
        /// Moves an arrow that lies on the direction's own axis onto the crossing axis, which is
        /// the only axis GetSkeletonDownLeftXYByDirectionArrow checks. For left or right
        /// directions, a left arrow becomes front and a right arrow becomes back. For front or back
        /// directions, front becomes left and back becomes right. Example: direction right with
        /// arrow right gives back, which places the outline at the panel's max X. Any other
        /// direction, such as UP, returns the arrow unchanged.
        /// </summary>
        private static OperatePlaneFlags CheckArrowFace(OperatePlaneFlags direction, OperatePlaneFlags arrowFace)
        {
            var originFace = arrowFace;
            switch (direction)
            {
                case OperatePlaneFlags.left:
                case OperatePlaneFlags.right:
                    {
                        if (arrowFace == OperatePlaneFlags.left)
                        {
                            arrowFace = OperatePlaneFlags.front;
                        }
                        if (arrowFace == OperatePlaneFlags.right)
                        {
                            arrowFace = OperatePlaneFlags.back;
                        }
                        break;
                    }
                case OperatePlaneFlags.front:
                case OperatePlaneFlags.back:
                    {
                        if (arrowFace == OperatePlaneFlags.front)
                        {
                            arrowFace = OperatePlaneFlags.left;
                        }
                        if (arrowFace == OperatePlaneFlags.back)
                        {
                            arrowFace = OperatePlaneFlags.right;
                        }
                        break;
                    }
            }
            return arrowFace;
        }

        /// <summary>
        ///  获取线骨架板高对象
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="doorParamSource"></param>
        /// <param name="oldEntity"></param>
        /// <returns></returns>
        public static CBaseSkeletonDoorBoardL GetBoardFromParam(CBasePanel panel, CSkeletonDoorBoardLParam doorParamSource, CBaseSkeletonDoorBoardL oldEntity = null)
        {
            // Reads the panel's bounds and size once; the rings are placed inside these bounds.
            var MinX = panel.MinX;
            var MinY = panel.MinY;
            var MaxX = panel.MaxX;
            var MaxY = panel.MaxY;
            var PanelThickness = panel.Thickness;
            var PanelLength = panel.Length;
            var PanelWidth = panel.Width;
            var newEntity = new CBaseSkeletonDoorBoardL();
            // Works on a deep copy, so the ids and dictionary entries added below never change the
            // caller's parameter object.
            var paramSource = ObjectHelper.DeepCopy(doorParamSource);//深复制

            // Tool numbers are stored without duplicates: if ToolNo and CutToolNo are equal, only
            // one entry is added.
            if (!string.IsNullOrEmpty(paramSource.ToolNo) && !newEntity.ToolsList.Contains(paramSource.ToolNo))
            {
                newEntity.ToolsList.Add(paramSource.ToolNo);
            }
            if (!string.IsNullOrEmpty(paramSource.CutToolNo) && !newEntity.ToolsList.Contains(paramSource.CutToolNo))
            {
                newEntity.ToolsList.Add(paramSource.CutToolNo);
            }

            // Makes sure the dictionary exists before the id entries are added below.
            if (paramSource.MachineIdDic == null)
            {
                paramSource.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
            }
            if (newEntity.DicVertexesForShow == null)
            {
                newEntity.DicVertexesForShow = new Dictionary<int, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>>();
            }
            //参数
            newEntity.OperatePlane = paramSource.CurFace;
            newEntity.ZReferenceFace = paramSource.CurFace;
            // Both flags come from IsProcess: an unprocessed part is marked Fail, a processed one
            // Success.
            newEntity.IsUnprocessed = !paramSource.IsProcess;
            newEntity.ProcessStatus = paramSource.IsProcess ? ProcessFlags.Success : ProcessFlags.Fail;
            newEntity.ToolNo = paramSource.ToolNo;
            newEntity.MachineStyle = MachineStyleEnum.SkeletonDoorBoardL;//碎底统一机床线型 相同Id没处理，这里不赋值没有意义
            // Id precedence: the old entity's id, then the saved MachineId, and otherwise whatever
            // the new entity was constructed with.
            if (oldEntity != null)
            {
                newEntity.GuIdCode = oldEntity.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(paramSource.MachineId))
            {
                newEntity.GuIdCode = paramSource.MachineId;
            }

            // The entity is its own parent. The id is written back into the copy, so ParamObj, and
            // XML written from it, carry the id.
            newEntity.ParentGuIdCode = newEntity.GuIdCode;
            paramSource.MachineId = newEntity.GuIdCode;
            // The ClearEdge entry shares the entity's id; an existing entry is kept and not
            // overwritten.
            if (!paramSource.MachineIdDic.ContainsKey(MachineStyleEnum.ClearEdge))
            {
                paramSource.MachineIdDic.Add(MachineStyleEnum.ClearEdge, newEntity.GuIdCode);
            }
            if (!paramSource.MachineIdDic.ContainsKey(MachineStyleEnum.MilLingCutMachineLpg))//字典内加入锯片整体id号
            {
                // A new 32-hex-digit id without hyphens is made only when none is stored. It lives
                // only in the copy, so it is kept later only if ParamObj is what gets saved.
                paramSource.MachineIdDic.Add(MachineStyleEnum.MilLingCutMachineLpg, Guid.NewGuid().ToString("N"));
            }

            newEntity.ParamObj = paramSource;//把界面参数赋值过去

            // Built from the copy after the ids are set, so the rings and ParamObj describe the
            // same parameters.
            newEntity.DicVertexesForShow = GetLwPolyLineFromParam(paramSource, PanelLength, PanelWidth, PanelThickness, MaxX, MinX, MaxY, MinY);//构建字典

            return newEntity;
        }

        /// <summary>
        /// 获取dic同步到边造型对象
        /// </summary>
        /// <param name="param"></param>
        /// <param name="panelLength"></param>
        /// <param name="panelWidth"></param>
        /// <param name="panelThickness"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <returns></returns>
        private static Dictionary<int, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>> GetLwPolyLineFromParam(CSkeletonDoorBoardLParam param, double panelLength, double panelWidth, double panelThickness, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Result maps ring keys 1, 2 and 4 to a pair of Z level (panel thickness minus the
            // slot height) and the ring's vertices.
            var dictionary = new Dictionary<int, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>>();

            double allXLen, allYLen;//外框
            if (param.BindPanelLengthAndWidth)
            {
                // Bound to the panel: the outer frame is the panel size less Trimming on each
                // side. Example: 600 by 400 with Trimming 2 gives 596 by 396.
                allXLen = panelLength - param.Trimming * 2;
                allYLen = panelWidth - param.Trimming * 2;
            }
            else
            {
                var boardLen = param.BoardLen;
                var boardWidthIn = param.BoardWidth;
                // For a front or back direction, length and width swap so the board length runs
                // along Y.
                if (param.Direction == OperatePlaneFlags.front || param.Direction == OperatePlaneFlags.back)
                {
                    boardLen = param.BoardWidth;
                    boardWidthIn = param.BoardLen;
                }
                // Example: BoardLen 500, BoardWidth 300, CutToolDiameter 6, LineSlotWidth 8,
                // LineFaceWidth 20 gives allXLen 500 + 12 + 16 + 40 = 568 and allYLen 368.
                allXLen = boardLen + param.CutToolDiameter * 2 + param.LineSlotWidth * 2 + param.LineFaceWidth * 2;//工艺规定x轴方向字+水口宽+线面长
                allYLen = boardWidthIn + param.CutToolDiameter * 2 + param.LineSlotWidth * 2 + param.LineFaceWidth * 2;
            }
            // Lower-left corner of the outer frame on the panel, chosen by Direction and
            // ArrowFace.
            var dircutPos = GetSkeletonDownLeftXYByDirectionArrow(param, allXLen, allYLen,
            panelMaxX, panelMinX, panelMaxY, panelMinY);

            var boardWidthOut = param.LineSlotWidth;//线宽
            // Ring 1 is the outer line slot: a band LineSlotWidth wide along the frame edge, cut
            // to LineSlotHeight.
            var leftPos = ParamToSkeletonT.GetSlotFourVertexes(allXLen, allYLen, dircutPos, boardWidthOut);
            dictionary.Add(1, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(panelThickness - param.LineSlotHeight, leftPos));


            // Inset of the board slot from the frame. With the numbers above: 8 + 20 + 6 = 34, so
            // the inner size is 568 - 68 = 500, equal to BoardLen when not bound to the panel.
            var lineLength = param.LineSlotWidth + param.LineFaceWidth + param.CutToolDiameter;//面位置-水口
            var allXLen1 = allXLen - lineLength * 2;
            var allYLen1 = allYLen - lineLength * 2;
            var offsetLine = new netDxf.Vector2(dircutPos.X + lineLength, dircutPos.Y + lineLength);
            var boardWidth = param.BoardSlotWidth;
            // Ring 2 is the board slot, BoardSlotWidth wide, starting at that inset and cut to
            // BoardSlotHeight.
            var middlePos = ParamToSkeletonT.GetSlotFourVertexes(allXLen1, allYLen1, offsetLine, boardWidth);
            dictionary.Add(2, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(panelThickness - param.BoardSlotHeight, middlePos));

            // Inset 8 + 20 = 28, leaving 512 by 312 in the example. The ring is CutToolDiameter
            // wide, so it fills the gap between the line face and the board slot.
            var lineLength2 = param.LineSlotWidth + param.LineFaceWidth;
            var allXLen2 = allXLen - lineLength2 * 2;
            var allYLen2 = allYLen - lineLength2 * 2;
            var offsetLine2 = new netDxf.Vector2(dircutPos.X + lineLength2, dircutPos.Y + lineLength2);
            var boardWidth2 = param.CutToolDiameter;
            var rightPos = ParamToSkeletonT.GetSlotFourVertexes(allXLen2, allYLen2, offsetLine2, boardWidth2);
            // This ring is stored under key 4, at the depth given by LeftHeight.
            dictionary.Add(4, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(panelThickness - param.LeftHeight, rightPos));

            return dictionary;
        }

        /// <summary>
        /// Returns the frame's lower-left corner: Direction picks the panel edge along one axis,
        /// and ArrowFace picks it along the other. Every edge is inset by Trimming. Any coordinate
        /// whose case is not matched stays at double.MaxValue, for example both coordinates when
        /// Direction is UP.
        /// </summary>
        public static netDxf.Vector2 GetSkeletonDownLeftXYByDirectionArrow(CSkeletonDoorBoardLParam param, double allXLen, double allYLen,
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            var ox = double.MaxValue;
            var oy = double.MaxValue;
            switch (param.Direction)//轮廓方向
            {
                case OperatePlaneFlags.left:
                    // Left: the frame sits on the bottom edge of the panel.
                    oy = panelMinY + param.Trimming;//线在下
                    if (param.ArrowFace == OperatePlaneFlags.front)
                    {
                        ox = panelMinX + param.Trimming;
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.back)
                    {
                        ox = panelMaxX - allXLen - param.Trimming;
                    }
                    break;
                case OperatePlaneFlags.right:
                    // Right: the frame's top edge sits Trimming below the panel's max Y. Example:
                    // Y from 0 to 400, allYLen 368, Trimming 2 gives oy 30, so the frame ends at
                    // 398.
                    oy = panelMaxY - allYLen - param.Trimming;//线在上
                    if (param.ArrowFace == OperatePlaneFlags.front)
                    {
                        ox = panelMinX + param.Trimming;
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.back)
                    {
                        ox = panelMaxX - allXLen - param.Trimming;
                    }
                    break;
                case OperatePlaneFlags.front:
                    // Front: the frame sits on the panel's min X edge.
                    ox = panelMinX + param.Trimming;
                    if (param.ArrowFace == OperatePlaneFlags.left)
                    {
                        oy = panelMinY + param.Trimming;
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.right)
                    {
                        oy = panelMaxY - allYLen - param.Trimming;
                    }
                    break;
                case OperatePlaneFlags.back:
                    // Back: the frame's right edge sits Trimming inside the panel's max X.
                    ox = panelMaxX - allXLen - param.Trimming;
                    if (param.ArrowFace == OperatePlaneFlags.left)
                    {
                        oy = panelMinY + param.Trimming;
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.right)
                    {
                        oy = panelMaxY - allYLen - param.Trimming;
                    }
                    break;
            }

            return new netDxf.Vector2(ox, oy);
        }

        /// <summary>
        /// True only when both the slot tool and the cut tool numbers are set.
        /// </summary>
        public static bool HasSelectedTools(CSkeletonDoorBoardLParam doorParam)
        {
            if (String.IsNullOrEmpty(doorParam.ToolNo))
            {
                return false;
            }
            if (String.IsNullOrEmpty(doorParam.CutToolNo))
            {
                return false;
            }
            return true;
        }
    }


}
