/*
 * Converts a skeletal-line parameter set into a CBaseSkeletalLine for a panel, either as slot-band
 * grooves or as four door-handle cut-outs. GetSkeletalLineFromParam first normalises the parameter
 * with ChangeParamFromTToF. Slot bands then get display polylines from GetLwPolyLineFromParam,
 * which places the grooves through GetVertexListForLine and GetSkeletalLineAllLineGaps. Cut-outs
 * get one handle per face through GetHandleParamFromKeletalLine and ParamToDoorHandle. Ids are
 * passed between the line, its handles and MachineIdDic so that a rebuild can keep earlier ids,
 * and GetMachineVertexByLines reuses the same groove geometry as four corner points per groove.
 */
using DoorToolManagement;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Static helpers with no fields of their own; each method works only on its arguments, and the
    /// geometry methods take the panel extents as plain numbers rather than a panel object.
    /// </summary>
    public class ParamToSkeletalLine
    {
        /// <summary>
        /// Builds a new line from a panel and a parameter set; when oldSkeletalLine is given, the
        /// result takes over its GuIdCode and, at the end, its parent links and binding state.
        /// ParamObj holds the object returned by ChangeParamFromTToF, not skeletalLineP, and every
        /// id and dictionary change below is written to that object.
        /// </summary>
        public static netModel.netHole.CBaseSkeletalLine GetSkeletalLineFromParam(netHole.CBasePanel panel, netModel.netHole.CSkeletalLineParam skeletalLineP, netModel.netHole.CBaseSkeletalLine oldSkeletalLine = null)
        {
            // The panel extents and sizes are read once here and passed on as plain numbers to the
            // geometry helpers.
            double panelMinX = panel.MinX;
            double panelMinY = panel.MinY;
            double panelMaxX = panel.MaxX;
            double panelMaxY = panel.MaxY;
            double thickness = panel.Thickness;
            double panelLength = panel.Length;
            double panelWidth = panel.Width;
            netModel.netHole.CBaseSkeletalLine returnLine = new netModel.netHole.CBaseSkeletalLine();
            // From here on only the converted parameter is read and written, so a T-type
            // double-area slot reaches the rest of the method as a Rectangle with its inner-slot
            // fields filled in.
            netModel.netHole.CSkeletalLineParam skeletalLineACopy = ChangeParamFromTToF(skeletalLineP);// 由新加工枪扩展的T型双向开孔转换成F型双向开孔。MSSMISGSMG-17
            returnLine.OperatePlane = skeletalLineACopy.CurFace;
            returnLine.ParamObj = skeletalLineACopy;
            returnLine.IsUnprocessed = !skeletalLineACopy.IsProcess;
            returnLine.ProcessStatus = skeletalLineACopy.IsProcess ? netHoleModel.ProcessFlags.NoProcess : netHoleModel.ProcessFlags.Unprocessed;
            returnLine.ToolNo = skeletalLineACopy.ToolNo;
            // A null or empty tool number leaves ToolsList untouched here and in both branches
            // below.
            if (!string.IsNullOrEmpty(skeletalLineACopy.ToolNo) && (!returnLine.ToolsList.Contains(skeletalLineACopy.ToolNo)))
            {
                returnLine.ToolsList.Add(skeletalLineACopy.ToolNo);
            }
            // A fresh line is top-level (not bound to a parent object) unless the old line's
            // binding is restored at the end.
            returnLine.BindParentCamObj = false;
            // The old GuIdCode is taken before it is copied into MachineId and the parent fields,
            // so every id written below matches the object being replaced; without an old line,
            // the new line's own GuIdCode is used throughout.
            if (oldSkeletalLine != null)
            {
                returnLine.GuIdCode = oldSkeletalLine.GuIdCode;
            }
            // MachineId and both parent ids point at the line's own GuIdCode, so a line is its own
            // parent until the old links are restored at the end.
            skeletalLineACopy.MachineId = returnLine.GuIdCode;
            returnLine.ParentGuIdCode = returnLine.GuIdCode;
            returnLine.ParentMainGuIdCode = returnLine.GuIdCode;
            // Created on demand because both branches look up and insert keys in this dictionary.
            if (skeletalLineACopy.MachineIdDic == null)
            {
                skeletalLineACopy.MachineIdDic = new Dictionary<netModel.Enum.MachineStyleEnum, string>();
            }
            if (returnLine.DicVertexesForShow == null)
            {
                // Created if missing, although each branch below assigns a new dictionary to it
                // anyway.
                returnLine.DicVertexesForShow = new Dictionary<int, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>>();
            }
            // Slot-band branch: the line itself is the machining object, registered under
            // SkeletalLine with its GuIdCode unless the dictionary already holds an id for that
            // key.
            if (skeletalLineACopy.IsLine)  // 槽带
            {
                if (!skeletalLineACopy.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.SkeletalLine))
                {
                    skeletalLineACopy.MachineIdDic.Add(netModel.Enum.MachineStyleEnum.SkeletalLine, returnLine.GuIdCode);
                }
                // GetLwPolyLineFromParam returns the depth-tagged display polylines and also
                // appends every groove's closed outline to vertexList, which then becomes
                // Vertexes.
                List<netDxf.Entities.LwPolylineVertex> vertexList = new List<netDxf.Entities.LwPolylineVertex>();
                returnLine.DicVertexesForShow = GetLwPolyLineFromParam(skeletalLineACopy, vertexList, panelLength, panelWidth, panelMaxX, panelMinX, panelMaxY, panelMinY);
                returnLine.Vertexes = vertexList;
                returnLine.MachineStyle = netModel.Enum.MachineStyleEnum.SkeletalLine;
                if (!string.IsNullOrEmpty(skeletalLineACopy.ToolNo))
                {
                    returnLine.ToolsList.Add(skeletalLineACopy.ToolNo);
                }
            }
            else  // 挖孔
            {
                // Cut-out branch: one door handle is built per face, in the order front, back,
                // left, right, so DicVertexesForShow keys 1 to 4 hold their outlines, each paired
                // with the parameter's Depth.
                int index = 1;
                Dictionary<int, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>> dic = new Dictionary<int, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>>();
                // GetHandleParamFromKeletalLine reads MachineIdDic, which may already hold ids
                // carried in from an earlier build, so a rebuilt handle parameter can carry its
                // previous MachineId.
                netModel.netHole.CDoorHandleParam frontParam = GetHandleParamFromKeletalLine(skeletalLineACopy, netToolLib.OperatePlaneFlags.FrontFace, panelLength, panelWidth);
                netHole.CBaseDoorHandle frontHandle = ParamToDoorHandle.GetDoorHandleFromParam(panel, frontParam);
                // Each handle is bound to this line as a child: its parent and main-parent ids are
                // the line's GuIdCode, and its MachineStyle names the face it cuts.
                frontHandle.BindParentCamObj = true;
                frontHandle.ParentGuIdCode = returnLine.GuIdCode;
                frontHandle.MachineStyle = netModel.Enum.MachineStyleEnum.DoorHandleFront;
                frontHandle.ParentSourceType = netModel.netG.CamObjectType.DoorHandle;
                frontHandle.ParentMainGuIdCode = returnLine.GuIdCode;
                // index++ yields 1 here and then 2, 3 and 4 for the next handles, so the keys
                // follow the build order.
                dic.Add(index++, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(skeletalLineACopy.Depth, frontHandle.Vertexes));
                netModel.netHole.CDoorHandleParam backParam = GetHandleParamFromKeletalLine(skeletalLineACopy, netToolLib.OperatePlaneFlags.BackFace, panelLength, panelWidth);
                netHole.CBaseDoorHandle backHandle = ParamToDoorHandle.GetDoorHandleFromParam(panel, backParam);
                backHandle.BindParentCamObj = true;
                backHandle.ParentGuIdCode = returnLine.GuIdCode;
                backHandle.MachineStyle = netModel.Enum.MachineStyleEnum.DoorHandleBack;
                backHandle.ParentSourceType = netModel.netG.CamObjectType.DoorHandle;
                backHandle.ParentMainGuIdCode = returnLine.GuIdCode;
                dic.Add(index++, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(skeletalLineACopy.Depth, backHandle.Vertexes));
                netModel.netHole.CDoorHandleParam leftParam = GetHandleParamFromKeletalLine(skeletalLineACopy, netToolLib.OperatePlaneFlags.LeftFace, panelLength, panelWidth);
                netHole.CBaseDoorHandle leftHandle = ParamToDoorHandle.GetDoorHandleFromParam(panel, leftParam);
                leftHandle.BindParentCamObj = true;
                leftHandle.ParentGuIdCode = returnLine.GuIdCode;
                leftHandle.MachineStyle = netModel.Enum.MachineStyleEnum.DoorHandleLeft;
                leftHandle.ParentSourceType = netModel.netG.CamObjectType.DoorHandle;
                leftHandle.ParentMainGuIdCode = returnLine.GuIdCode;
                dic.Add(index++, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(skeletalLineACopy.Depth, leftHandle.Vertexes));
                netModel.netHole.CDoorHandleParam rightParam = GetHandleParamFromKeletalLine(skeletalLineACopy, netToolLib.OperatePlaneFlags.RightFace, panelLength, panelWidth);
                netHole.CBaseDoorHandle rightHandle = ParamToDoorHandle.GetDoorHandleFromParam(panel, rightParam);
                rightHandle.BindParentCamObj = true;
                rightHandle.ParentGuIdCode = returnLine.GuIdCode;
                rightHandle.MachineStyle = netModel.Enum.MachineStyleEnum.DoorHandleRight;
                rightHandle.ParentSourceType = netModel.netG.CamObjectType.DoorHandle;
                rightHandle.ParentMainGuIdCode = returnLine.GuIdCode;
                dic.Add(index++, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(skeletalLineACopy.Depth, rightHandle.Vertexes));
                returnLine.ThroughHandleFront = frontHandle;
                returnLine.ThroughHandleBack = backHandle;
                returnLine.ThroughHandleLeft = leftHandle;
                returnLine.ThroughHandleRight = rightHandle;
                // The back handle's outline also serves as the line's own Vertexes; the other
                // three outlines are reachable only through the ThroughHandle properties and
                // DicVertexesForShow.
                returnLine.Vertexes = backHandle.Vertexes;
                // SkeletalLine_Hole tells this cut-out line apart from the SkeletalLine style set
                // in the slot-band branch.
                returnLine.MachineStyle = netModel.Enum.MachineStyleEnum.SkeletalLine_Hole;
                // ContainsKey keeps any id already stored for a face, so each face maps to the
                // first id registered for it, which need not be the GuIdCode of the handle just
                // created.
                if (!skeletalLineACopy.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleFront))
                {
                    skeletalLineACopy.MachineIdDic.Add(netModel.Enum.MachineStyleEnum.DoorHandleFront, frontHandle.GuIdCode);
                }
                if (!skeletalLineACopy.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleBack))
                {
                    skeletalLineACopy.MachineIdDic.Add(netModel.Enum.MachineStyleEnum.DoorHandleBack, backHandle.GuIdCode);
                }
                if (!skeletalLineACopy.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleLeft))
                {
                    skeletalLineACopy.MachineIdDic.Add(netModel.Enum.MachineStyleEnum.DoorHandleLeft, leftHandle.GuIdCode);
                }
                if (!skeletalLineACopy.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleRight))
                {
                    skeletalLineACopy.MachineIdDic.Add(netModel.Enum.MachineStyleEnum.DoorHandleRight, rightHandle.GuIdCode);
                }
                returnLine.DicVertexesForShow = dic;
                if (!string.IsNullOrEmpty(skeletalLineACopy.ToolNo))
                {
                    returnLine.ToolsList.Add(skeletalLineACopy.ToolNo);
                }
            }
            // This runs last so that the replaced object's parent links, binding flag and source
            // type override the self-referencing values set above; GuIdCode is assigned again with
            // the same value taken at the start.
            if (oldSkeletalLine != null)
            {
                returnLine.GuIdCode = oldSkeletalLine.GuIdCode;
                returnLine.ParentGuIdCode = oldSkeletalLine.ParentGuIdCode;
                returnLine.ParentMainGuIdCode = oldSkeletalLine.ParentMainGuIdCode;
                returnLine.BindParentCamObj = oldSkeletalLine.BindParentCamObj;
                returnLine.ParentSourceType = oldSkeletalLine.ParentSourceType;
            }
            return returnLine;
        }

        /// <summary>
        /// 由新加工枪扩展的T型双向开孔转换成F型双向开孔。MSSMISGSMG-17
        /// </summary>
        public static netModel.netHole.CSkeletalLineParam ChangeParamFromTToF(netModel.netHole.CSkeletalLineParam skeletalLineP) 
        {
            // All changes go to the object returned by ObjectHelper.DeepCopy, while the tests read
            // the argument.
            netModel.netHole.CSkeletalLineParam skeletalLineACopy = ObjectHelper.DeepCopy(skeletalLineP);

            // Only a DoubleAreaLineSlot with a positive LongSlotWidth is converted; any other
            // style, or a zero or negative width, comes back as the unchanged copy. Example:
            // LineWidth 20 and LongSlotWidth 8 give InnerEdgeDis 12 and InnerSlotWidth 8, whose
            // sum equals LineWidth, which is what ChangeParamFromFToT tests for.
            if (skeletalLineP.SkeletalLineStyle == netModel.Enum.SkeletalLineStyleEnum.DoubleAreaLineSlot && skeletalLineP.LongSlotWidth > 0)
            {
                skeletalLineACopy.SkeletalLineStyle = netModel.Enum.SkeletalLineStyleEnum.Rectangle;
                skeletalLineACopy.InnerEdgeDis = skeletalLineP.LineWidth - skeletalLineP.LongSlotWidth;
                skeletalLineACopy.InnerSlotWidth = skeletalLineP.LongSlotWidth;
                skeletalLineACopy.InnerSlotDepth = skeletalLineP.LineSlotDepth;
                // ChangeParamFromFToT converts a Rectangle back only if it carries this mark.
                skeletalLineACopy.LineStyleSource = 1;// 转换过程中开孔类型修改了，添加一个值标记
            }
            return skeletalLineACopy;
        }

        /// <summary>
        /// Reverses ChangeParamFromTToF on a copy. A Rectangle becomes a DoubleAreaLineSlot again
        /// only if it carries LineStyleSource 1, its inner slot depth equals LineSlotDepth exactly,
        /// and inner width plus inner edge distance matches LineWidth. LineStyleSource stays 1
        /// afterwards. Example: LineWidth 20, InnerEdgeDis 12 and InnerSlotWidth 8 sum to 20, so
        /// LongSlotWidth becomes 20 - 12 = 8 again.
        /// </summary>
        public static netModel.netHole.CSkeletalLineParam ChangeParamFromFToT(netModel.netHole.CSkeletalLineParam skeletalLineP) 
        {
            netModel.netHole.CSkeletalLineParam skeletalLineACopy = ObjectHelper.DeepCopy(skeletalLineP);
            // The last two comparisons form an open band of plus or minus 0.00005 around
            // LineWidth; a sum of 20.0001 against LineWidth 20 falls outside it, and the copy
            // stays a Rectangle.
            if (skeletalLineP.SkeletalLineStyle == netModel.Enum.SkeletalLineStyleEnum.Rectangle && skeletalLineP.LineStyleSource == 1 && 
                skeletalLineACopy.InnerSlotDepth == skeletalLineACopy.LineSlotDepth &&
                skeletalLineACopy.InnerSlotWidth + skeletalLineACopy.InnerEdgeDis > skeletalLineP.LineWidth - 0.00005 && 
                skeletalLineACopy.InnerSlotWidth + skeletalLineACopy.InnerEdgeDis < skeletalLineP.LineWidth + 0.00005)
            {
                skeletalLineACopy.SkeletalLineStyle = netModel.Enum.SkeletalLineStyleEnum.DoubleAreaLineSlot;
                skeletalLineACopy.LongSlotWidth = skeletalLineP.LineWidth - skeletalLineP.InnerEdgeDis;
            }
            return skeletalLineACopy;
        }

        /// <summary>
        /// Turns each groove from GetVertexListForLine into closed display polylines keyed from 1
        /// in creation order. Each groove gets a lower strip at LineSlotDepth, an upper strip at
        /// depth 0 and, for Rectangle style, an inner-slot strip at LineSlotDepth. As a side
        /// effect, each groove's full six-point outline, closed by repeating its first point, is
        /// appended to vectexList.
        /// </summary>
        private static Dictionary<int,Tuple<double,List<netDxf.Entities.LwPolylineVertex>>> GetLwPolyLineFromParam(netModel.netHole.CSkeletalLineParam param, List<netDxf.Entities.LwPolylineVertex> vectexList, double panelLength, double panelWidth, 
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            Dictionary<int, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>> dicPolyLine = new Dictionary<int, Tuple<double, List<netDxf.Entities.LwPolylineVertex>>>();
            // Only the groove lists are used here; the panel-edge segment in Item1 is discarded.
            List<List<netDxf.Entities.LwPolylineVertex>> grooves = GetVertexListForLine(param, panelLength, panelWidth, panelMaxX, panelMinX, panelMaxY, panelMinY).Item2;
            int index = 1;
            if (grooves.Count > 0)
            {
                for (int i = 0; i < grooves.Count; i++)
                {
                    List<netDxf.Entities.LwPolylineVertex> groove = grooves[i];
                    // Each groove list is ordered by height row, so indices 0 and 5 are the two
                    // ends of the bottom row, 1 and 4 the ends of the middle row at LineSlotWidth,
                    // and 2 and 3 the ends of the top row at LineWidth; the names here follow that
                    // pairing.
                    netDxf.Entities.LwPolylineVertex startPointA = groove[0];
                    netDxf.Entities.LwPolylineVertex endPointA = groove[1];
                    netDxf.Entities.LwPolylineVertex endPointL1 = groove[2];
                    netDxf.Entities.LwPolylineVertex endPointB = groove[5];
                    netDxf.Entities.LwPolylineVertex startPointB = groove[4];
                    netDxf.Entities.LwPolylineVertex endPointL2 = groove[3];
                    List<netDxf.Entities.LwPolylineVertex> polyline = new List<netDxf.Entities.LwPolylineVertex>();
                    // First strip: the band between the bottom and middle rows, from height 0 to
                    // LineSlotWidth.
                    polyline.Add(startPointA);
                    polyline.Add(endPointA);
                    polyline.Add(startPointB);
                    polyline.Add(endPointB);
                    polyline.Add(startPointA);
                    dicPolyLine.Add(index++, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(param.LineSlotDepth, polyline));
                    polyline = new List<netDxf.Entities.LwPolylineVertex>();
                    // Second strip: the band between the middle and top rows, from height
                    // LineSlotWidth to LineWidth, tagged with depth 0.
                    polyline.Add(endPointA);
                    polyline.Add(endPointL1);
                    polyline.Add(endPointL2);
                    polyline.Add(startPointB);
                    polyline.Add(endPointA);
                    dicPolyLine.Add(index++, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(0, polyline));
                    if (param.SkeletalLineStyle == netModel.Enum.SkeletalLineStyleEnum.Rectangle)
                    {
                        // vecA runs up the start end from the bottom corner to the top corner, and
                        // vecB runs up the far end. Both ends slope at 45 degrees with horizontal
                        // and vertical extent LineWidth, so each has length LineWidth times the
                        // square root of 2, and stepping d times that root along them rises
                        // exactly d in height.
                        netDxf.Vector2 vecA = endPointL1.Position - startPointA.Position;
                        netDxf.Vector2 vecB = endPointL2.Position - endPointB.Position;
                        var length = netDxf.Vector2.Distance(netDxf.Vector2.Zero, vecA);
                        var lengthB = netDxf.Vector2.Distance(netDxf.Vector2.Zero, vecB);
                        // Example: LineWidth 20, InnerEdgeDis 12 and InnerSlotWidth 8 step 16.97
                        // and 28.28 along each end from its bottom corner, which bounds an inner
                        // strip between heights 12 and 20.
                        var newStart = startPointA.Position + vecA / length * (param.InnerEdgeDis * Math.Sqrt(2));
                        var newEnd = startPointA.Position + vecA / length * ((param.InnerEdgeDis + param.InnerSlotWidth) * Math.Sqrt(2));
                        var newStartB = endPointB.Position + vecB / length * (param.InnerEdgeDis * Math.Sqrt(2));
                        var newEndB = endPointB.Position + vecB / length * ((param.InnerEdgeDis + param.InnerSlotWidth) * Math.Sqrt(2));
                        polyline = new List<netDxf.Entities.LwPolylineVertex>();
                        polyline.Add(new netDxf.Entities.LwPolylineVertex(newStart));
                        polyline.Add(new netDxf.Entities.LwPolylineVertex(newEnd));
                        polyline.Add(new netDxf.Entities.LwPolylineVertex(newEndB));
                        polyline.Add(new netDxf.Entities.LwPolylineVertex(newStartB));
                        polyline.Add(new netDxf.Entities.LwPolylineVertex(newStart));
                        dicPolyLine.Add(index++, new Tuple<double, List<netDxf.Entities.LwPolylineVertex>>(param.LineSlotDepth, polyline));
                    }
                    // The full outline starts at the bottom row, goes up the start end, back down
                    // the far end and closes at the start, which gives seven vertices per groove.
                    polyline = new List<netDxf.Entities.LwPolylineVertex>();
                    polyline.Add(startPointA);
                    polyline.Add(endPointA);
                    polyline.Add(endPointL1);
                    polyline.Add(endPointL2);
                    polyline.Add(startPointB);
                    polyline.Add(endPointB);
                    polyline.Add(startPointA);
                    vectexList.AddRange(polyline);
                }
            }
            return dicPolyLine;
        }

        /// <summary>
        /// Returns true whenever custom lengths are disabled. Otherwise it fails on an empty list,
        /// on any length shorter than twice LineWidth (which would make the bottom-row length in
        /// GetSkeletalLineAllLineGaps negative), or when FirstBias plus all lengths and the gaps
        /// between them reaches panelLen; no margin is reserved at the far end. Example: FirstBias
        /// 50, lengths 300 and 400 and LineGap 10 give 760, which is valid only for panelLen above
        /// 760.
        /// </summary>
        public static bool IsCustomerLengthsValid(netModel.netHole.CSkeletalLineParam param, double panelLen)
        {
            if (param.IsEnableCustomerLengths)
            {
                double position = param.FirstBias;
                if (param.CustomerLengths.Count < 1)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < param.CustomerLengths.Count; i++)
                    {
                        if (param.CustomerLengths[i].Position < param.LineWidth * 2)
                        {
                            return false;
                        }
                        // Each pass after the first adds the previous length and one gap, so after
                        // the loop position sits at the start of the last groove; the last length
                        // is added afterwards.
                        if(i > 0)
                        {
                            position = position + param.CustomerLengths[i - 1].Position + param.LineGap;
                        }
                    }
                    if (param.CustomerLengths.Count > 0)
                    {
                        position = position + param.CustomerLengths[param.CustomerLengths.Count - 1].Position;
                    }
                    if (position >= panelLen)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 获取所有槽带的长度 + 每个槽带的起始位置
        /// </summary>
        private static Tuple<List<double>, List<double>, List<double>, List<double>> GetSkeletalLineAllLineGaps(netModel.netHole.CSkeletalLineParam param, double panelLen)
        {
            // Returns, for each groove, its start offset and three row lengths. lenA is the bottom
            // row, LineLength less LineWidth at each end. lenB is the middle row, less LineWidth
            // minus LineSlotWidth at each end. lenC is the top row, the full length. Offsets are
            // relative to FirstBias, which GetVertexListForLine adds. Example: LineLength 400,
            // LineWidth 20 and LineSlotWidth 5 give 360, 370 and 400.
            List<double> startLen = new List<double>(); 
            List<double> lenA, lenB, lenC;
            lenA = new List<double>();
            lenB = new List<double>();
            lenC = new List<double>();
            double lineSlotWidth = param.LineSlotWidth;
            double lineWidth = param.LineWidth;
            if (param.IsEnableCustomerLengths)
            {
                // Custom lengths lay the grooves end to end with LineGap between them, and
                // panelLen is not consulted in this branch. Example: lengths 300 and 400 with gap
                // 10 start at offsets 0 and 310.
                double begin = 0;
                for(int i = 0; i < param.CustomerLengths.Count; i++)
                {
                    if(i > 0)
                    {
                        begin += param.CustomerLengths[i - 1].Position + param.LineGap;
                    }
                    startLen.Add(begin);
                    var lengthA = param.CustomerLengths[i].Position - 2 * lineWidth;
                    var lengthB = param.CustomerLengths[i].Position - 2 * (lineWidth - lineSlotWidth);
                    var lengthC = param.CustomerLengths[i].Position;
                    lenA.Add(lengthA);
                    lenB.Add(lengthB);
                    lenC.Add(lengthC);
                }
            }
            else
            {
                double lengthA = param.LineLength - 2 * lineWidth;
                double lengthB = param.LineLength - 2 * (lineWidth - lineSlotWidth);
                double lengthC = param.LineLength;
                double pitch = param.LineLength + param.LineGap;
                // The groove count is how many pitches fit after a FirstBias margin at both ends,
                // with one gap added back because the last groove needs no trailing gap. Example:
                // panelLen 2000, FirstBias 100, LineLength 400 and LineGap 50 give floor(1850 /
                // 450) = 4 grooves starting at 0, 450, 900 and 1350.
                int grooveCount = (int)Math.Floor((panelLen - param.FirstBias * 2 + param.LineGap) / pitch);
                // A panel too short for one full pitch still gets a single groove.
                if (grooveCount <= 0)
                {
                    grooveCount = 1;
                }
                for(int i = 0; i < grooveCount; i++)
                {
                    startLen.Add(i * pitch);
                    lenA.Add(lengthA);
                    lenB.Add(lengthB);
                    lenC.Add(lengthC);
                }
            }
            return new Tuple<List<double>, List<double>, List<double>, List<double>>(startLen, lenA, lenB, lenC);
        }

        /// <summary>
        /// Computes every groove's outer outline in panel coordinates, plus a reference edge
        /// segment. Each groove is a trapezoid: its bottom row (height 0, on the panel edge) is
        /// inset LineWidth from both ends, its middle row at LineSlotWidth is inset LineWidth minus
        /// LineSlotWidth, and its top row at LineWidth runs full length, giving 45-degree ends.
        /// Item2 holds one six-vertex list per groove.
        /// </summary>
        public static Tuple<Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>, List<List<netDxf.Entities.LwPolylineVertex>>> GetVertexListForLine(netModel.netHole.CSkeletalLineParam param, double panelLength, double panelWidth,
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            List<List<netDxf.Entities.LwPolylineVertex>> returnList = new List<List<netDxf.Entities.LwPolylineVertex>>();
            double panelLen = panelLength;
            // Slot3 and Slot4 directions run the grooves along the panel width, so the groove
            // count and the edge segment use panelWidth.
            if(param.Direction == netToolLib.OperatePlaneFlags.Slot3 || param.Direction== netToolLib.OperatePlaneFlags.Slot4)
            {
                panelLen = panelWidth;
            }
            Tuple<List<double>, List<double>, List<double>, List<double>> lineGaps = GetSkeletalLineAllLineGaps(param, panelLen);
            List<double> startLen = lineGaps.Item1;
            double lineSlotWidth = param.LineSlotWidth;
            double lineWidth = param.LineWidth;
            List<double> listA = lineGaps.Item2;
            List<double> listB = lineGaps.Item3;
            List<double> listC = lineGaps.Item4;
            // lineWidthB and lineWidthA are the insets of the bottom and middle rows from the
            // groove's start, and heightB, heightC and heightD are the heights of the bottom,
            // middle and top rows.
            var lineWidthB = lineWidth;
            var lineWidthA = lineWidth - lineSlotWidth;
            var heightA = 0d;
            var heightB = 0d;
            var heightC = lineSlotWidth;
            var heightD = lineWidth;
            // zooms and zoomd are plus or minus 1 signs for the length and height axes. An
            // ArrowFace of Slot2 or Slot4 lays grooves out in the negative direction, and a
            // Direction of Slot2 or Slot4 grows heights in the negative direction. Both base
            // values default to panelMaxX and panelMaxY for any other face.
            double zooms = 1;
            double zoomd = 1;
            double zoomScreenX = panelMaxX;
            double zoomScreenY = panelMaxY;
            if(param.Direction == netToolLib.OperatePlaneFlags.Slot2 || param.Direction == netToolLib.OperatePlaneFlags.Slot4)
            {
                zoomd = -1;
            }
            if(param.ArrowFace == netToolLib.OperatePlaneFlags.Slot2 || param.ArrowFace == netToolLib.OperatePlaneFlags.Slot4)
            {
                zooms = -1;
            }
            // The base chosen from ArrowFace is used as an X coordinate when Direction is Slot1 or
            // Slot2 and as a Y coordinate otherwise, which is why it can be taken from either
            // extent.
            if (param.ArrowFace == netToolLib.OperatePlaneFlags.Slot4)
            {
                zoomScreenX = panelMaxX;
            }
            else if(param.ArrowFace == netToolLib.OperatePlaneFlags.Slot3)
            {
                zoomScreenX = panelMinX;
            }
            else if (param.ArrowFace == netToolLib.OperatePlaneFlags.Slot1)
            {
                zoomScreenX = panelMinY;
            }
            else if (param.ArrowFace == netToolLib.OperatePlaneFlags.Slot2)
            {
                zoomScreenX = panelMaxY;
            }
            if (param.Direction == netToolLib.OperatePlaneFlags.Slot4)
            {
                zoomScreenY = panelMaxX;
            }
            else if (param.Direction == netToolLib.OperatePlaneFlags.Slot3)
            {
                zoomScreenY = panelMinX;
            }
            else if (param.Direction == netToolLib.OperatePlaneFlags.Slot1)
            {
                zoomScreenY = panelMinY;
            }
            else if (param.Direction == netToolLib.OperatePlaneFlags.Slot2)
            {
                zoomScreenY = panelMaxY;
            }
            double firstBias = param.FirstBias;
            for(int i = 0; i < startLen.Count; i++)
            {
                netDxf.Vector2 point0, point1, point2, point3, point4, point5;
                point0 = new netDxf.Vector2();
                point1 = new netDxf.Vector2();
                point2 = new netDxf.Vector2();
                point3 = new netDxf.Vector2();
                point4 = new netDxf.Vector2();
                point5 = new netDxf.Vector2();
                // Slot1 and Slot2 put the length along X and the height along Y; the else branch
                // uses the same formulas with X and Y swapped. Example: Direction Slot1, ArrowFace
                // Slot3, zero minimum extents, FirstBias 100, LineWidth 20, LineSlotWidth 5 and a
                // 400 groove at offset 0 give p0 (120,0), p1 (115,5), p2 (100,20), p3 (480,0), p4
                // (485,5) and p5 (500,20).
                if(param.Direction == netToolLib.OperatePlaneFlags.Slot1 || param.Direction == netToolLib.OperatePlaneFlags.Slot2)
                {
                    point0.X = zoomScreenX + startLen[i] * zooms + lineWidthB * zooms + firstBias * zooms;
                    point0.Y = zoomScreenY + heightB * zoomd ;
                    point1.X = zoomScreenX + startLen[i] * zooms + lineWidthA * zooms + firstBias * zooms;
                    point1.Y = zoomScreenY + heightC * zoomd ;
                    point2.X = zoomScreenX + startLen[i] * zooms + heightA * zooms + firstBias * zooms;
                    point2.Y = zoomScreenY + heightD * zoomd;
                    // Each far-end point is measured from its start-end partner on the same row,
                    // so each row's length comes straight from lenA, lenB or lenC.
                    point3.X = point0.X + listA[i] * zooms;
                    point3.Y = zoomScreenY + heightB * zoomd ;
                    point4.X = point1.X + listB[i] * zooms;
                    point4.Y = zoomScreenY + heightC * zoomd ;
                    point5.X = point2.X + listC[i] * zooms;
                    point5.Y = zoomScreenY + heightD * zoomd ;
                }
                else
                {
                    point0.Y = zoomScreenX + startLen[i] * zooms + lineWidthB * zooms + firstBias * zooms;
                    point0.X = zoomScreenY + heightB * zoomd;
                    point1.Y = zoomScreenX + startLen[i] * zooms + lineWidthA * zooms + firstBias * zooms;
                    point1.X = zoomScreenY + heightC * zoomd;
                    point2.Y = zoomScreenX + startLen[i] * zooms + heightA * zooms + firstBias * zooms;
                    point2.X = zoomScreenY + heightD * zoomd;
                    point3.Y = point0.Y + listA[i] * zooms;
                    point3.X = zoomScreenY + heightB * zoomd;
                    point4.Y = point1.Y + listB[i] * zooms;
                    point4.X = zoomScreenY + heightC * zoomd;
                    point5.Y = point2.Y + listC[i] * zooms;
                    point5.X = zoomScreenY + heightD * zoomd;
                }
                // The points are stored in the order p0, p1, p2, p5, p4, p3, which walks up the
                // start end and back down the far end; GetLwPolyLineFromParam and
                // GetMachineVertexByLines index into this order.
                List<netDxf.Entities.LwPolylineVertex> list = new List<netDxf.Entities.LwPolylineVertex>();
                list.Add(new netDxf.Entities.LwPolylineVertex(point0));
                list.Add(new netDxf.Entities.LwPolylineVertex(point1));
                list.Add(new netDxf.Entities.LwPolylineVertex(point2));
                list.Add(new netDxf.Entities.LwPolylineVertex(point5));
                list.Add(new netDxf.Entities.LwPolylineVertex(point4));
                list.Add(new netDxf.Entities.LwPolylineVertex(point3));
                // 0 - 5 1 - 4 2 - 3
                returnList.Add(list);
            }
            netDxf.Vector2 startPointA, endPointA;
            startPointA = new netDxf.Vector2(); 
            endPointA = new netDxf.Vector2();
            // The edge segment starts at the base point and runs panelLen along the length axis at
            // height 0, along the panel edge the grooves sit on.
            if (param.Direction == netToolLib.OperatePlaneFlags.Slot1 || param.Direction == netToolLib.OperatePlaneFlags.Slot2)
            {
                startPointA.X = zoomScreenX;
                startPointA.Y = zoomScreenY;
                endPointA.X = zoomScreenX + panelLen * zooms;
                endPointA.Y = zoomScreenY;
            }
            else
            {
                startPointA.Y = zoomScreenX;
                startPointA.X = zoomScreenY;
                endPointA.Y = zoomScreenX + panelLen * zooms;
                endPointA.X = zoomScreenY;
            }
            Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex> startEndA = new Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>
                (new netDxf.Entities.LwPolylineVertex(startPointA), new netDxf.Entities.LwPolylineVertex(endPointA));
            return new Tuple<Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>, List<List<netDxf.Entities.LwPolylineVertex>>>(startEndA, returnList);
        }

        /// <summary>
        /// 获取槽带加工枪的加工向量列表
        /// </summary>
        public static Tuple<Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>, List<Tuple<netDxf.Entities.LwPolylineVertex,netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex,netDxf.Entities.LwPolylineVertex>>>
            GetMachineVertexByLines(netModel.netHole.CSkeletalLineParam param, double panelLength, double panelWidth,
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Keeps the edge segment and reduces each groove to its four outer corners: v[0] and
            // v[5] end the bottom row and v[2] and v[3] end the top row. The tuple order is bottom
            // start, top start, top end, bottom end, and the middle row is dropped.
            Tuple<Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>, List<List<netDxf.Entities.LwPolylineVertex>>> lines = 
                GetVertexListForLine(param, panelLength, panelWidth, panelMaxX, panelMinX, panelMaxY, panelMinY);
            Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex> startEndA = lines.Item1;
            List<List<netDxf.Entities.LwPolylineVertex>> returnList = lines.Item2;
            List<Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>> machineList =
                new List<Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>>();
            foreach (var v in returnList)
            {
                // Every list built by GetVertexListForLine has six vertices, so no groove is
                // skipped here.
                if (v.Count == 6)
                {
                    machineList.Add(new Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>(
                        v[0], v[2], v[3], v[5]));
                }
            }
            return new Tuple<Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>, List<Tuple<netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex, netDxf.Entities.LwPolylineVertex>>>(
                startEndA, machineList);
        }

        /// <summary>
        /// Maps the skeletal parameter to a door-handle parameter for one face. DoubleLine style
        /// goes to GetHandleParamFromDoubleSlotSkeletalLine. Any other style gets a DoorHandle_2
        /// parameter spanning the full panel length for Slot1 and Slot2, or the width for any other
        /// face, with broken-skin settings from SlowLen and SlowSpeed and both broken-side and
        /// clear-edge switched on.
        /// </summary>
        private static netModel.netHole.CDoorHandleParam GetHandleParamFromKeletalLine(netModel.netHole.CSkeletalLineParam param, netToolLib.OperatePlaneFlags slotFace, double panelLenth, double panelWidth)
        {
            if(param.SkeletalLineStyle == netModel.Enum.SkeletalLineStyleEnum.DoubleLine)
            {
                return GetHandleParamFromDoubleSlotSkeletalLine(param, slotFace, panelLenth, panelWidth);
            }
            netModel.netHole.CDoorHandleParam handleParam = new netModel.netHole.CDoorHandleParam(netModel.netHole.EnumFlags.DoorHandlesType.DoorHandle_2);
            handleParam.Direction = slotFace;
            // Slot1 and Slot2 faces get ArrowFace Slot4, and every other face gets Slot1.
            if (slotFace == netToolLib.OperatePlaneFlags.Slot2 || slotFace == netToolLib.OperatePlaneFlags.Slot1)
            {
                handleParam.ArrowFace = netToolLib.OperatePlaneFlags.Slot4;
            }
            else
            {
                handleParam.ArrowFace = netToolLib.OperatePlaneFlags.Slot1;
            }
            if (slotFace == netToolLib.OperatePlaneFlags.Slot1 || slotFace == netToolLib.OperatePlaneFlags.Slot2)
            {
                handleParam.Length = panelLenth;
            }
            else
            {
                handleParam.Length = panelWidth;
            }
            handleParam.CurFace = param.CurFace;
            handleParam.Depth = param.Depth;
            handleParam.Width = param.Width;
            handleParam.ClearEdgeSpeed = param.ClearEdgeSpeed;
            handleParam.ClearEdgeThickness = param.ClearEdgeThickness;
            handleParam.BrokenSkinThickness = param.SlowLen;
            handleParam.BrokenSkinSpeed = param.SlowSpeed;
            handleParam.NeedBrokenSide = 1;
            handleParam.NeedClearEdge = 1 ;
            handleParam.ToolNo = param.ToolNo;
            // A MachineId is copied only when the face is one of Slot1 to Slot4 and the dictionary
            // already holds an id under the matching handle style; otherwise MachineId keeps
            // whatever value the constructor gave it.
            if(param.MachineIdDic != null)
            {
                if (slotFace == netToolLib.OperatePlaneFlags.Slot1 && param.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleFront))
                {
                    handleParam.MachineId = param.MachineIdDic[netModel.Enum.MachineStyleEnum.DoorHandleFront];
                }
                else if (slotFace == netToolLib.OperatePlaneFlags.Slot2 && param.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleBack))
                {
                    handleParam.MachineId = param.MachineIdDic[netModel.Enum.MachineStyleEnum.DoorHandleBack];
                }
                else if (slotFace == netToolLib.OperatePlaneFlags.Slot3 && param.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleLeft))
                {
                    handleParam.MachineId = param.MachineIdDic[netModel.Enum.MachineStyleEnum.DoorHandleLeft];
                }
                else if (slotFace == netToolLib.OperatePlaneFlags.Slot4 && param.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleRight))
                {
                    handleParam.MachineId = param.MachineIdDic[netModel.Enum.MachineStyleEnum.DoorHandleRight];
                }
            }
            return handleParam;
        }

        /// <summary>
        /// DoubleLine variant: a DoorHandle_1 parameter with Radius 0 on all corners, DistanceX and
        /// DistanceY both set to EdgeDis, and a Length equal to the panel dimension less two
        /// EdgeDis. Example: panelLenth 600 and EdgeDis 30 on Slot1 give Length 540. Unlike the
        /// DoorHandle_2 path, no clear-edge or broken-skin values are set.
        /// </summary>
        private static netModel.netHole.CDoorHandleParam GetHandleParamFromDoubleSlotSkeletalLine(netModel.netHole.CSkeletalLineParam param, netToolLib.OperatePlaneFlags slotFace, double panelLenth, double panelWidth)
        {
            netModel.netHole.CDoorHandleParam handleParam = new netModel.netHole.CDoorHandleParam(netModel.netHole.EnumFlags.DoorHandlesType.DoorHandle_1);
            handleParam.Direction = slotFace;
            if (slotFace == netToolLib.OperatePlaneFlags.Slot2 || slotFace == netToolLib.OperatePlaneFlags.Slot1)
            {
                handleParam.ArrowFace = netToolLib.OperatePlaneFlags.Slot4;
            }
            else
            {
                handleParam.ArrowFace = netToolLib.OperatePlaneFlags.Slot1;
            }
            if (slotFace == netToolLib.OperatePlaneFlags.Slot1 || slotFace == netToolLib.OperatePlaneFlags.Slot2)
            {
                handleParam.Length = panelLenth - 2 * param.EdgeDis;
            }
            else
            {
                handleParam.Length = panelWidth - 2 * param.EdgeDis;
            }
            handleParam.RadiusUnanimous = true;
            handleParam.Radius = 0;
            handleParam.DistanceX = param.EdgeDis;
            handleParam.CurFace = param.CurFace;
            handleParam.Depth = param.Depth;
            handleParam.Width = param.Width;
            handleParam.DistanceY = param.EdgeDis;
            handleParam.ToolNo = param.ToolNo;
            if (param.MachineIdDic != null)
            {
                if (slotFace == netToolLib.OperatePlaneFlags.Slot1 && param.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleFront))
                {
                    handleParam.MachineId = param.MachineIdDic[netModel.Enum.MachineStyleEnum.DoorHandleFront];
                }
                else if (slotFace == netToolLib.OperatePlaneFlags.Slot2 && param.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleBack))
                {
                    handleParam.MachineId = param.MachineIdDic[netModel.Enum.MachineStyleEnum.DoorHandleBack];
                }
                else if (slotFace == netToolLib.OperatePlaneFlags.Slot3 && param.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleLeft))
                {
                    handleParam.MachineId = param.MachineIdDic[netModel.Enum.MachineStyleEnum.DoorHandleLeft];
                }
                else if (slotFace == netToolLib.OperatePlaneFlags.Slot4 && param.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DoorHandleRight))
                {
                    handleParam.MachineId = param.MachineIdDic[netModel.Enum.MachineStyleEnum.DoorHandleRight];
                }
            }
            return handleParam;
        }

        /// <summary>
        /// True exactly when ToolNo is neither null nor empty; a null skeletalLine throws
        /// NullReferenceException.
        /// </summary>
        public static bool HasSelectedTools(netModel.netHole.CBaseSkeletalLine skeletalLine)
        {
            if (string.IsNullOrEmpty(skeletalLine.ToolNo))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Applies the same ToolNo test to a parameter object.
        /// </summary>
        public static bool HasSelectedTools(netModel.netHole.CSkeletalLineParam skeletalLineParam)
        {
            if (string.IsNullOrEmpty(skeletalLineParam.ToolNo))
            {
                return false;
            }
            return true;
        }
    }
}
