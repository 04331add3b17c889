/*
 * Turns a DoorDovetailParam and a panel into a BaseDoorDovetail holding top-view outlines
 * (Vertexes), side profiles (VertexesForSide) and center points, plus a bounding box or four edge
 * points depending on type. GetDoorDovetailFromParam sets plane, tools and identity, then
 * branches. Oblique types D and E fix TenonCount first and build that many outlines spaced
 * IntervalDistance apart from Distance. Other types step along the edge until a piece would start
 * past its length. Direction picks the edge (FaceSide1 minimum Y, FaceSide2 maximum Y, FaceSide3
 * minimum X, FaceSide4 maximum X), ArrowFace picks the end distances are measured from, and the
 * mutated working param is kept as ParamObj.
 */
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Holds no fields. Apart from its arguments, the only outside state read is CTool.Tools, which
    /// three profile builders search by tool number for a diameter.
    /// </summary>
    public class ParamToDoorDovetail
    {
        /// <summary>
        /// 根据钻头参数列表和面板创建钻头
        /// </summary>
        /// <param name="panel">面板</param>
        /// <param name="dovetailParamSource">源参数列表</param>
        /// <param name="sourceDovetail">源工艺</param>
        /// <returns>钻头孔参数</returns>
        public static BaseDoorDovetail GetDoorDovetailFromParam(CBasePanel panel, DoorDovetailParam dovetailParamSource
            , BaseDoorDovetail sourceDovetail = null)
        {
            // Every later write (TenonCount, Width, Distance, IntervalDistance, MachineId) goes to
            // this returned object rather than through the dovetailParamSource reference. The same
            // object ends up as ParamObj, so the result carries the values that were actually used
            // for the geometry.
            DoorDovetailParam dovetailParam = ObjectHelper.DeepCopy(dovetailParamSource);
            // A fresh feature whose ToolsList, Vertexes, CenterPointList and VertexesForSide are
            // filled below. GuIdCode keeps its initial value unless MachineId or sourceDovetail
            // supplies one.
            BaseDoorDovetail dovetail = new BaseDoorDovetail();
            // Operate plane choice: oblique types D and E take ObliquePlaneFace. Among the other
            // types, a male tenon takes the edge face given by Direction and a female slot takes
            // the face CurFace.
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD ||
                dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                dovetail.OperatePlane = dovetailParam.ObliquePlaneFace;
            }
            else
            {
                if (dovetailParam.IsMale)
                {
                    dovetail.OperatePlane = dovetailParam.Direction;
                }
                else
                {
                    dovetail.OperatePlane = dovetailParam.CurFace;
                }
            }
            // IsUnprocessed here and ProcessStatus below both come from IsProcess, so IsProcess
            // false yields a feature that is both unprocessed and DISENABLE; change them together.
            dovetail.IsUnprocessed = !dovetailParam.IsProcess;
            dovetail.Depth = dovetailParam.Depth;
            // The main tool number is added only when it is non-empty, and the Contains check
            // keeps it from appearing twice in ToolsList.
            if (!String.IsNullOrEmpty(dovetailParam.ToolNo) && !dovetail.ToolsList.Contains(dovetailParam.ToolNo))
            {
                dovetail.ToolsList.Add(dovetailParam.ToolNo);
            }
            // Second tool for the oblique slot: TypeD needs it only on the female side, while
            // TypeE needs it on both sides. These are the same combinations HasSelectedTools
            // checks, so a param that passes that check gets both tools here.
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD)
            {
                if (!dovetailParam.IsMale && !String.IsNullOrEmpty(dovetailParam.ToolNoObliqueSlot))
                    dovetail.ToolsList.Add(dovetailParam.ToolNoObliqueSlot);
            }
            else if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                if (!String.IsNullOrEmpty(dovetailParam.ToolNoObliqueSlot))
                    dovetail.ToolsList.Add(dovetailParam.ToolNoObliqueSlot);
            }
            // An existing MachineId becomes the GUID. When it is empty, GuIdCode keeps whatever
            // the new BaseDoorDovetail already holds, and that value is written back to MachineId
            // at the end, so a later call with the same param reuses it.
            if (!String.IsNullOrEmpty(dovetailParam.MachineId))
                dovetail.GuIdCode = dovetailParam.MachineId;

            dovetail.ParentGuIdCode = dovetail.GuIdCode;//用于在进行工艺生成时，能知道各个工艺属于那个型材孔
            dovetail.ParentMainGuIdCode = dovetail.GuIdCode;//如上
            // ParamObj refers to the working param, which is still changed below (TenonCount,
            // Width, MachineId). The feature therefore keeps its final state, not its state at
            // this point.
            dovetail.ParamObj = dovetailParam;
            dovetail.ToolNo = dovetailParam.ToolNo;
            dovetail.MachineStyle = MachineStyleEnum.PDovetail;
            dovetail.ProcessStatus = dovetailParam.IsProcess ? ProcessFlags.NORMAL : ProcessFlags.DISENABLE;

            // Length of the chosen edge: FaceSide3 and FaceSide4 run along Y and use panel.Width,
            // the others run along X and use panel.Length. For a 600 by 400 panel with Direction
            // FaceSide3, upToDownLen is 400.
            double upToDownLen = (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 ||
                dovetailParam.Direction == OperatePlaneFlags.FaceSide3) ? panel.Width : panel.Length;
            // Bounds come from the outline vertices, and Min and Max throw
            // InvalidOperationException if panel.Vertexes is empty. The straight builders use
            // these values, while the oblique builders read the panel's MinX, MinY, MaxX and MaxY
            // properties instead.
            double panelMinX = panel.Vertexes.Min(o => o.Position.X);
            double panelMaxX = panel.Vertexes.Max(o => o.Position.X);
            double panelMinY = panel.Vertexes.Min(o => o.Position.Y);
            double panelMaxY = panel.Vertexes.Max(o => o.Position.Y);
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD ||
                dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                // With no count given, the count is the ceiling of (edge length - Distance + half
                // Length) / IntervalDistance. For an edge of 600, Distance 50, Length 40 and
                // interval 100 that is ceiling(5.7) = 6. IntervalDistance has to be positive for
                // this to be a usable count.
                if (dovetailParam.TenonCount < 1)
                {
                    dovetailParam.TenonCount = (int)Math.Ceiling((upToDownLen -
                        dovetailParam.Distance + 0.5 * dovetailParam.Length) / dovetailParam.IntervalDistance);
                }
                else
                {
                    // A given count is recomputed by UpdateTenonCount from the edge length, and
                    // for TypeE that also overwrites Distance and IntervalDistance. Its bool
                    // result is ignored, so a zero or negative count just yields empty outline and
                    // center lists.
                    UpdateTenonCount(dovetailParam, upToDownLen);
                }
                // TenonCount, Distance and IntervalDistance must be final before these builders
                // run, since each loops until it holds TenonCount items. This branch does not call
                // GetDovetailSpecialValue, so the XMin..ZMax box is not filled for oblique types.
                dovetail.Vertexes = GetVertexesFromUpForOblique(panel, dovetailParam, upToDownLen, panelMinX, panelMinY,
                    panelMaxX, panelMaxY);
                dovetail.CenterPointList = GetCenterPointForOblique(panel, dovetailParam, upToDownLen, panelMinX, panelMinY,
                    panelMaxX, panelMaxY);
                // Side outlines use the panel's Length, Width and Thickness rather than the vertex
                // bounds, because they are drawn in a section frame where the edge starts at 0.
                dovetail.VertexesForSide = GetVertexesFromSideForOblique(panel, dovetailParam, upToDownLen);
                // Edge points are produced for both male and female oblique pieces, from the
                // panel's MinX/MaxX/MinY/MaxY properties.
                dovetail.Points = GetPointsForMale(dovetailParam, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness);
            }
            else
            {
                if (dovetailParam.IsMale)
                {
                    // A TypeC male forces Width to the panel thickness. GetVertexesFromSide and
                    // GetCenterPoint then read that Width, and the change persists in ParamObj.
                    if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeC)
                    {
                        dovetailParam.Width = panel.Thickness;
                    }
                    double i = 0;
                    int count = 0;
                    // A male row's top view is built from the slots between tenons. Each slot
                    // starts where a tenon ends, at Distance + half Length + i, and the loop stops
                    // once that start passes the edge. With Distance 50, Length 40, interval 100
                    // and edge 300, slots start at 70, 170 and 270, and 370 stops the loop.
                    while (i + dovetailParam.Distance + 0.5 * dovetailParam.Length <= upToDownLen)
                    {
                        // Each call uses type -1, the gap-slot mode, whose far side is clamped to
                        // the panel so that the last slot can overhang the end and be cut there.
                        List<LwPolylineVertex> verts = GetVertexesFromUp(panel, dovetailParam,
                            dovetailParam.Distance + 0.5 * dovetailParam.Length + i,
                            panelMinX, panelMinY, panelMaxX, panelMaxY, -1);
                        dovetail.Vertexes.Add(verts);
                        i += dovetailParam.IntervalDistance;
                        count++;
                    }
                    // The slot in front of the first tenon is built in type 0 from the negative
                    // offset -(IntervalDistance - Distance - half Length), which is -30 in the
                    // example above. Its edge-side far point then lands at 30, where the first
                    // tenon begins, and type 0 closes it against the edge end.
                    List<LwPolylineVertex> endSlot = GetVertexesFromUp(panel, dovetailParam,
                            -(dovetailParam.IntervalDistance - dovetailParam.Distance - 0.5 * dovetailParam.Length),
                            panelMinX, panelMinY, panelMaxX, panelMaxY, 0);
                    // Inserting at index 0 keeps Vertexes ordered from the measured end of the
                    // edge outward.
                    dovetail.Vertexes.Insert(0, endSlot);

                    i = 0;
                    // Side profiles and centers test the tenon start, Distance - half Length + i,
                    // so a tenon counts if it begins inside the edge even when it runs past the
                    // end. In the example, starts at 30, 130 and 230 are kept and 330 is not.
                    while (i + dovetailParam.Distance - 0.5 * dovetailParam.Length <= upToDownLen)
                    {
                        // Center points use the tenon middle, Distance + i (50, 150 and 250 in the
                        // example), while the side profile below is anchored at the tenon start.
                        Vector3 vec = GetCenterPoint(dovetailParam, dovetailParam.Distance + i,
                            panelMinX, panelMinY, panelMaxX, panelMaxY, panel.Thickness);
                        dovetail.CenterPointList.Add(vec);
                        List<LwPolylineVertex> verts = GetVertexesFromSide(dovetailParam, dovetailParam.Distance - 0.5 * dovetailParam.Length + i, panel.Length, panel.Width);
                        dovetail.VertexesForSide.Add(verts);
                        i += dovetailParam.IntervalDistance;
                        count++;
                    }
                    dovetail.Points = GetPointsForMale(dovetailParam, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness);
                }
                else
                {
                    double i = 0;

                    // Horizontal run of each slanted flank: Depth / tan(Angle), with Angle in
                    // degrees. Depth 10 at 45 degrees gives 10, so a Length of 40 narrows to
                    // trapezoidLen 20 at the face. Small angles make the run very large.
                    double trapezoidDistance = dovetailParam.Depth / Math.Tan((dovetailParam.Angle * Math.PI / 180));
                    double trapezoidLen = dovetailParam.Length - 2 * trapezoidDistance;
                    // Same stopping rule as the male side loop: a slot is kept while its nominal
                    // start, Distance - half Length + i, lies within the edge.
                    while (i + dovetailParam.Distance - 0.5 * dovetailParam.Length <= upToDownLen)
                    {
                        Vector3 vec = GetCenterPoint(dovetailParam, dovetailParam.Distance + i,
                            panelMinX, panelMinY, panelMaxX, panelMaxY, panel.Thickness);
                        dovetail.CenterPointList.Add(vec);
                        // The top outline starts half a trapezoidLen before Distance + i, so it is
                        // centered on the slot position: 50 - 10 = 40 in the example, ending at
                        // 60.
                        List<LwPolylineVertex> verts = GetVertexesFromUpForFemale(dovetailParam,
                            dovetailParam.Distance - 0.5 * trapezoidLen + i,
                            panelMinX, panelMinY, panelMaxX, panelMaxY);
                        dovetail.Vertexes.Add(verts);
                        i += dovetailParam.IntervalDistance;
                    }

                    // This loop uses the same condition as the one above, so VertexesForSide gets
                    // one profile per center point and stays index-aligned with CenterPointList
                    // and Vertexes.
                    i = 0;
                    while (i + dovetailParam.Distance - 0.5 * dovetailParam.Length <= upToDownLen)
                    {
                        // The side builder receives the slot middle (Distance + i), not its start,
                        // and applies the half-trapezoidLen offset itself.
                        List<LwPolylineVertex> verts = GetVertexesFromSideForFemale(dovetailParam,
                            dovetailParam.Distance + i, panel.Length, panel.Width, panel.Thickness);
                        dovetail.VertexesForSide.Add(verts);
                        i += dovetailParam.IntervalDistance;
                    }
                }
                // The bounding values are derived from the center points collected above, so this
                // call has to come after the loops.
                GetDovetailSpecialValue(dovetail, dovetailParam, panel);
            }

            //当源工艺存在，如何编辑保存时，进行属性复制
            if (sourceDovetail != null)
            {
                // These identity fields override any GUID taken from MachineId, so a regenerated
                // feature keeps the identity and parent links of the one being edited.
                dovetail.GuIdCode = sourceDovetail.GuIdCode;
                dovetail.ParentGuIdCode = sourceDovetail.ParentGuIdCode;
                dovetail.ParentMainGuIdCode = sourceDovetail.ParentMainGuIdCode;
                dovetail.ParentSourceType = sourceDovetail.ParentSourceType;
            }

            // Writing the final GUID into the param, which is also ParamObj, lets the next call
            // pick it up through MachineId.
            dovetailParam.MachineId = dovetail.GuIdCode;
            return dovetail;
        }

        /// <summary>
        /// Public and mutating: rewrites TenonCount on the passed param, and for TypeE also
        /// IntervalDistance and Distance. It returns whether the count came out positive.
        /// panelLength is the length of the edge being divided.
        /// </summary>
        public static bool UpdateTenonCount(DoorDovetailParam curDovetailParam, double panelLength)
        {
            if (curDovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                // The TypeE pitch is twice the tenon Length less two flank runs: 2*Length -
                // 2*TenonLength/tan(Angle). Length 40, TenonLength 10 and 45 degrees give 80 - 20
                // = 60.
                curDovetailParam.IntervalDistance = curDovetailParam.Length * 2 -
                    curDovetailParam.TenonLength / Math.Tan((curDovetailParam.Angle * Math.PI / 180)) * 2;
                // count is the number of whole pitches that fit after one Length. mod puts half
                // the leftover at each end and adds half a Length to reach the first middle. On a
                // 600 edge: floor(560/60) = 9, leftover 20, mod = 10 + 20 = 30.
                int count = (int)Math.Floor((panelLength - curDovetailParam.Length) / curDovetailParam.IntervalDistance);
                double mod = (panelLength - curDovetailParam.Length - curDovetailParam.IntervalDistance * count) / 2 +
                    curDovetailParam.Length / 2;
                // Female rows start at mod with count + 1 pieces, so middles fall at 30, 90 up to
                // 570 in the example. Male rows start one pitch later at 90 with two fewer pieces,
                // 8 in the example, ending at 510.
                if (curDovetailParam.IsMale)
                {
                    curDovetailParam.Distance = mod + curDovetailParam.IntervalDistance;
                    curDovetailParam.TenonCount = count + 1 - 2;
                }
                else
                {
                    curDovetailParam.Distance = mod;
                    curDovetailParam.TenonCount = count + 1;
                }
            }
            else
            {
                // Other types use the same ceiling formula as the caller's no-count case, leaving
                // Distance and IntervalDistance untouched.
                int count = (int)Math.Ceiling((panelLength - curDovetailParam.Distance +
                    0.5 * curDovetailParam.Length) / curDovetailParam.IntervalDistance);
                curDovetailParam.TenonCount = count;
            }
            // A zero or negative count returns false. For example, a TypeE male on an edge of 100
            // gets floor(60/60) = 1 and a count of 1 + 1 - 2 = 0.
            return curDovetailParam.TenonCount > 0;
        }

        #region 斜插榫的顶点和中心点的计算
        /// <summary>
        /// 获得打钻坐标
        /// </summary>
        /// <param name="panel">面板</param>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <param name="upToDownLen">方向边的长度</param>
        /// <param name="panelMinX">The panel min x.</param>
        /// <param name="panelMinY">The panel min y.</param>
        /// <param name="panelMaxX">The panel max x.</param>
        /// <param name="panelMaxY">The panel max y.</param>
        /// <returns>打钻坐标</returns>
        private static List<List<LwPolylineVertex>> GetVertexesFromUpForOblique(CBasePanel panel, DoorDovetailParam dovetailParam, double upToDownLen
            , double panelMinX, double panelMinY, double panelMaxX, double panelMaxY)
        {
            // Builds TenonCount top-view outlines, each starting at Distance - half Length plus a
            // multiple of IntervalDistance. For male D/E rows it then replaces them with the
            // material pieces around the tenons. A TenonCount of zero or less returns an empty
            // list.
            double curLen = 0;
            List<List<LwPolylineVertex>> verts = new List<List<LwPolylineVertex>>();
            while (verts.Count < dovetailParam.TenonCount)
            {
                List<LwPolylineVertex> curVerts;
                curVerts = GetVertexesFromUpOblique(panel, dovetailParam, dovetailParam.Distance - 0.5 * dovetailParam.Length + curLen);
                verts.Add(curVerts);
                curLen += dovetailParam.IntervalDistance;
            }
            // Only male pieces are reworked. Female outlines are returned as built, one per tenon.
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD ||
                dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                if (dovetailParam.IsMale && verts.Count > 0)
                {
                    // The first two corners of the first outline and the last two corners of the
                    // last outline connect the row to the edge ends. The indexing needs at least
                    // two vertices per outline, which the four-corner male outlines supply.
                    Vector2 firstVert = verts[0][0].Position;
                    Vector2 firstVert1 = verts[0][1].Position;
                    Vector2 lastVert = verts[verts.Count - 1][verts[verts.Count - 1].Count - 1].Position;
                    Vector2 lastVert1 = verts[verts.Count - 1][verts[verts.Count - 1].Count - 2].Position;
                    // secondPoint and secondLastPoint are the panel corners on the edge line at
                    // each end. ff and tt are used when an end piece is needed, ff1 and tt1 when
                    // it is not; each takes the cross-edge coordinate of the neighbouring outline
                    // corner.
                    Vector3 ff1 = new Vector3(), ff = new Vector3();
                    Vector3 secondPoint = new Vector3();
                    Vector3 tt1 = new Vector3(), tt = new Vector3();
                    Vector3 secondLastPoint = new Vector3();
                    // ffMove and ttMove record whether the first outline stops short of the
                    // measured end and whether the last stops short of the far end. Only then is a
                    // piece of material between that tenon and the edge end produced.
                    bool ffMove = false;
                    bool ttMove = false;
                    // For FaceSide1 the pieces lie on the minimum-Y edge. The start-end points go
                    // at maximum X when ArrowFace is FaceSide4 and at minimum X otherwise, and the
                    // far-end points go at the opposite X.
                    if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1)
                    {
                        if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                        {
                            secondPoint.X = panelMaxX;
                            ff1.X = panelMaxX;
                            ff.X = panelMaxX;
                            secondLastPoint.X = panelMinX;
                            tt1.X = panelMinX;
                            tt.X = panelMinX;
                        }
                        else
                        {
                            secondPoint.X = panelMinX;
                            ff1.X = panelMinX;
                            ff.X = panelMinX;
                            secondLastPoint.X = panelMaxX;
                            tt1.X = panelMaxX;
                            tt.X = panelMaxX;
                        }
                        secondPoint.Y = panelMinY;
                        ff1.Y = firstVert.Y;
                        ff.Y = firstVert1.Y;
                        secondLastPoint.Y = panelMinY;
                        tt1.Y = lastVert.Y;
                        tt.Y = lastVert1.Y;
                        // Corners were clamped into the panel by GetVertexesFromUpOblique, so an
                        // outline reaching past the end lands exactly on it, this test fails, and
                        // no end piece is made for that side.
                        if (!MathHelper.IsEqual(firstVert.X, secondPoint.X))
                        {
                            ffMove = true;
                        }
                        if (!MathHelper.IsEqual(lastVert.X, secondLastPoint.X))
                        {
                            ttMove = true;
                        }
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2)
                    {
                        if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                        {
                            secondPoint.X = panelMaxX;
                            ff1.X = panelMaxX;
                            ff.X = panelMaxX;
                            secondLastPoint.X = panelMinX;
                            tt1.X = panelMinX;
                            tt.X = panelMinX;
                        }
                        else
                        {
                            secondPoint.X = panelMinX;
                            ff1.X = panelMinX;
                            ff.X = panelMinX;
                            secondLastPoint.X = panelMaxX;
                            tt1.X = panelMaxX;
                            tt.X = panelMaxX;
                        }
                        secondPoint.Y = panelMaxY;
                        ff1.Y = firstVert.Y;
                        ff.Y = firstVert1.Y;
                        secondLastPoint.Y = panelMaxY;
                        tt1.Y = lastVert.Y;
                        tt.Y = lastVert1.Y;
                        if (!MathHelper.IsEqual(firstVert.X, secondPoint.X))
                        {
                            ffMove = true;
                        }
                        if (!MathHelper.IsEqual(lastVert.X, secondLastPoint.X))
                        {
                            ttMove = true;
                        }
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3)
                    {
                        // For the Y-running edges the roles swap: ArrowFace FaceSide1 measures
                        // from minimum Y, any other ArrowFace from maximum Y, and the end test
                        // compares Y instead of X.
                        if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                        {
                            secondPoint.Y = panelMinY;
                            ff1.Y = panelMinY;
                            ff.Y = panelMinY;
                            secondLastPoint.Y = panelMaxY;
                            tt1.Y = panelMaxY;
                            tt.Y = panelMaxY;
                        }
                        else
                        {
                            secondPoint.Y = panelMaxY;
                            ff1.Y = panelMaxY;
                            ff.Y = panelMaxY;
                            secondLastPoint.Y = panelMinY;
                            tt1.Y = panelMinY;
                            tt.Y = panelMinY;
                        }
                        secondPoint.X =  panelMinX;
                        ff1.X = firstVert.X;
                        ff.X = firstVert1.X;
                        secondLastPoint.X = panelMinX;
                        tt1.X = lastVert.X;
                        tt.X = lastVert1.X;
                        if (!MathHelper.IsEqual(firstVert.Y, secondPoint.Y))
                        {
                            ffMove = true;
                        }
                        if (!MathHelper.IsEqual(lastVert.Y, secondLastPoint.Y))
                        {
                            ttMove = true;
                        }
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4)
                    {
                        if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                        {
                            secondPoint.Y = panelMinY;
                            ff1.Y = panelMinY;
                            ff.Y = panelMinY;
                            secondLastPoint.Y = panelMaxY;
                            tt1.Y = panelMaxY;
                            tt.Y = panelMaxY;
                        }
                        else
                        {
                            secondPoint.Y = panelMaxY;
                            ff1.Y = panelMaxY;
                            ff.Y = panelMaxY;
                            secondLastPoint.Y = panelMinY;
                            tt1.Y = panelMinY;
                            tt.Y = panelMinY;
                        }
                        secondPoint.X = panelMaxX;
                        ff1.X = firstVert.X;
                        ff.X = firstVert1.X;
                        secondLastPoint.X = panelMaxX;
                        tt1.X = lastVert.X;
                        tt.X = lastVert1.X;
                        if (!MathHelper.IsEqual(firstVert.Y, secondPoint.Y))
                        {
                            ffMove = true;
                        }
                        if (!MathHelper.IsEqual(lastVert.Y, secondLastPoint.Y))
                        {
                            ttMove = true;
                        }
                    }
                    // A TypeE with a positive TenonLength merges everything into one closed
                    // polyline. It walks the start end, then each outline's corners in the order
                    // 1, 0, 3, 2, then the far end. For a single outline with both flags set, the
                    // path is secondPoint, ff, corners 1, 0, 3, 2, tt, secondLastPoint.
                    if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE && dovetailParam.TenonLength > 0)
                    {
                        List<LwPolylineVertex> newVerts = new List<LwPolylineVertex>();
                        for (int i = 0; i < verts.Count; i++)
                        {
                            if (i == 0)
                            {
                                // Without ffMove the start contributes only secondPoint and ff1,
                                // and the first outline's corners 1 and 0 are skipped, as its
                                // clamped corners already sit on the end.
                                if (ffMove)
                                {
                                    newVerts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y));
                                    newVerts.Add(new LwPolylineVertex(ff.X, ff.Y));
                                    newVerts.Add(new LwPolylineVertex(verts[i][1].Position.X, verts[i][1].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(verts[i][0].Position.X, verts[i][0].Position.Y));
                                }
                                else
                                {
                                    newVerts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y));
                                    newVerts.Add(new LwPolylineVertex(ff1.X, ff1.Y));
                                }
                                if (verts.Count > 1)
                                {
                                    newVerts.Add(new LwPolylineVertex(verts[i][3].Position.X, verts[i][3].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(verts[i][2].Position.X, verts[i][2].Position.Y));
                                }
                            }
                            if (i == verts.Count - 1)
                            {
                                if (i > 0)
                                {
                                    newVerts.Add(new LwPolylineVertex(verts[i][1].Position.X, verts[i][1].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(verts[i][0].Position.X, verts[i][0].Position.Y));
                                }
                                if (ttMove)
                                {
                                    newVerts.Add(new LwPolylineVertex(verts[i][3].Position.X, verts[i][3].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(verts[i][2].Position.X, verts[i][2].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(tt.X, tt.Y));
                                    newVerts.Add(new LwPolylineVertex(secondLastPoint.X, secondLastPoint.Y));
                                }
                                else
                                {
                                    newVerts.Add(new LwPolylineVertex(tt1.X, tt1.Y));
                                    newVerts.Add(new LwPolylineVertex(secondLastPoint.X, secondLastPoint.Y));
                                }
                            }
                            else if (i > 0)
                            {
                                newVerts.Add(new LwPolylineVertex(verts[i][1].Position.X, verts[i][1].Position.Y));
                                newVerts.Add(new LwPolylineVertex(verts[i][0].Position.X, verts[i][0].Position.Y));
                                newVerts.Add(new LwPolylineVertex(verts[i][3].Position.X, verts[i][3].Position.Y));
                                newVerts.Add(new LwPolylineVertex(verts[i][2].Position.X, verts[i][2].Position.Y));
                            }
                        }
                        // The first vertex is repeated to close the path; for a non-empty list
                        // this is the start corner secondPoint.
                        if (newVerts.Count > 0)
                        {
                            newVerts.Add(newVerts[0]);
                        }
                        // The merged path replaces all per-tenon outlines, so the caller receives
                        // a single-element list.
                        verts.Clear();
                        verts.Add(newVerts);
                    }
                    else
                    {
                        // Otherwise the result becomes separate pieces. There is a start piece
                        // only when ffMove, one gap piece per pair of neighbouring outlines, and
                        // an end piece only when ttMove. Three outlines with both flags set give
                        // four pieces.
                        List<List<LwPolylineVertex>> newVertsList = new List<List<LwPolylineVertex>>();
                        for (int i = 0; i < verts.Count; i++)
                        {
                            List<LwPolylineVertex> newVerts = new List<LwPolylineVertex>();
                            // At index 0 there is no previous outline, so only the start piece can
                            // be made; it repeats secondPoint to close itself, unlike the other
                            // pieces.
                            if (i == 0)
                            {
                                if (ffMove)
                                {
                                    newVerts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y));
                                    newVerts.Add(new LwPolylineVertex(ff.X, ff.Y));
                                    newVerts.Add(new LwPolylineVertex(verts[i][1].Position.X, verts[i][1].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(verts[i][0].Position.X, verts[i][0].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y));
                                    newVertsList.Add(newVerts);
                                }
                            }
                            else
                            {
                                // A gap piece takes corners 3 and 2 of the previous outline and
                                // corners 1 and 0 of the current one, the sides that face each
                                // other across the gap.
                                newVerts.Add(new LwPolylineVertex(verts[i - 1][3].Position.X, verts[i - 1][3].Position.Y));
                                newVerts.Add(new LwPolylineVertex(verts[i - 1][2].Position.X, verts[i - 1][2].Position.Y));
                                newVerts.Add(new LwPolylineVertex(verts[i][1].Position.X, verts[i][1].Position.Y));
                                newVerts.Add(new LwPolylineVertex(verts[i][0].Position.X, verts[i][0].Position.Y));
                                newVertsList.Add(newVerts);
                            }
                            // The last index can also be 0, so a single outline may produce both a
                            // start and an end piece and no gap piece.
                            if (i == verts.Count - 1)
                            {
                                if (ttMove)
                                {
                                    newVerts = new List<LwPolylineVertex>();
                                    newVerts.Add(new LwPolylineVertex(verts[i][3].Position.X, verts[i][3].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(verts[i][2].Position.X, verts[i][2].Position.Y));
                                    newVerts.Add(new LwPolylineVertex(tt.X, tt.Y));
                                    newVerts.Add(new LwPolylineVertex(secondLastPoint.X, secondLastPoint.Y));
                                    newVertsList.Add(newVerts);
                                }
                            }
                        }
                        // For male rows the caller receives material pieces in place of the
                        // per-tenon outlines.
                        verts = newVertsList;
                    }
                }
            }
            return verts;
        }
        /// <summary>
        /// 获得打钻坐标
        /// </summary>
        /// <param name="panel">面板</param>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <param name="distanceToEdge">与方向边的距离</param>
        /// <returns>打钻坐标</returns>
        private static List<LwPolylineVertex> GetVertexesFromUpOblique(CBasePanel panel, DoorDovetailParam dovetailParam, double distanceToEdge)
        {
            // 多边形要逆时针，才能加8大边
            double obliqueDistance = 0;
            // Builds one four-corner top outline for an oblique tenon at distanceToEdge along the
            // edge. The corners run along the edge line, across to the far line, along it, and
            // back. The offsets below decide, per type and gender, where the outline sits across
            // the edge and how its two long sides differ in length.
            double projectDistanceBeg = 0;
            double projectDistanceEnd = 0;
            double tenonMoveLen = 0;
            double width = dovetailParam.Width;
            double length = dovetailParam.Length;
            // TypeD spans the full thickness across the edge, and a male keeps the plain Length. A
            // female gets a flank run of thickness / tan(Angle), which is dropped to 0 when it
            // exceeds half Length: thickness 18 at 60 degrees gives 10.39, while at 20 degrees it
            // gives 49.5, above 20, so it becomes 0. In the female length line the added and
            // subtracted runs cancel, so length stays Length.
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD)
            {
                width = panel.Thickness;
                if (dovetailParam.IsMale)
                {
                    obliqueDistance = 0;
                    length = dovetailParam.Length + 2*obliqueDistance;
                }
                else
                {
                    projectDistanceBeg = panel.Thickness / Math.Tan((dovetailParam.Angle * Math.PI / 180));
                    if (projectDistanceBeg > dovetailParam.Length * 0.5)
                    {
                        projectDistanceBeg = 0;
                    }
                    length = dovetailParam.Length - 2*projectDistanceBeg + 2*projectDistanceBeg;
                }
            }
            else if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                tenonMoveLen = panel.Thickness - dovetailParam.TenonLength;
                width = dovetailParam.TenonLength;
                if (dovetailParam.IsMale)
                {
                    obliqueDistance = dovetailParam.TenonLength / Math.Tan((dovetailParam.Angle * Math.PI / 180));
                    obliqueDistance *= -1;
                    length = dovetailParam.Length + 2 * obliqueDistance;
                }
                else
                {
                    projectDistanceEnd = dovetailParam.TenonLength / Math.Tan((dovetailParam.Angle * Math.PI / 180));
                    length = dovetailParam.Length - 2 * projectDistanceEnd;
                }
            }
            // These are the panel's property bounds, not the vertex bounds the caller passes to
            // the other builders.
            double panelMaxX = panel.MaxX;
            double panelMinX = panel.MinX;
            double panelMaxY = panel.MaxY;
            double panelMinY = panel.MinY;
            Vector3 firstPoint = new Vector3();
            Vector3 firstPoint2 = new Vector3();
            Vector3 secondLastPoint = new Vector3();
            Vector3 secondLastPoint2 = new Vector3();
            // Trace for FaceSide1 measured from maximum X 600, distanceToEdge 60, TypeE male
            // (obliqueDistance -10, length 20): firstPoint 540, firstPoint2 530, secondLastPoint
            // 510, secondLastPoint2 500. The side nearer the edge spans the full 40 and the far
            // side 20. A TypeD female with run 10 gives 530, 540, 500, 510, so it is wider on the
            // far side.
            if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1)
            {
                if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                {
                    firstPoint.X = panelMaxX - distanceToEdge - projectDistanceBeg - projectDistanceEnd;
                    firstPoint2.X = firstPoint.X + obliqueDistance + projectDistanceBeg;
                    secondLastPoint.X = firstPoint2.X - length;
                    secondLastPoint2.X = secondLastPoint.X + obliqueDistance + projectDistanceBeg;
                }
                else
                {
                    firstPoint.X = panelMinX + distanceToEdge + projectDistanceBeg + projectDistanceEnd;
                    firstPoint2.X = firstPoint.X - obliqueDistance - projectDistanceBeg;
                    secondLastPoint.X = firstPoint2.X + length;
                    secondLastPoint2.X = secondLastPoint.X - obliqueDistance - projectDistanceBeg;

                }
                // Across the edge the outline runs from tenonMoveLen to tenonMoveLen + width in
                // from the minimum-Y edge.
                firstPoint.Y = panelMinY + tenonMoveLen;
                firstPoint2.Y = panelMinY + tenonMoveLen + width;
                secondLastPoint.Y = panelMinY + tenonMoveLen + width;
                secondLastPoint2.Y = panelMinY + tenonMoveLen;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2)
            {
                if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                {
                    firstPoint.X = panelMaxX - distanceToEdge - projectDistanceBeg - projectDistanceEnd;
                    firstPoint2.X = firstPoint.X + obliqueDistance + projectDistanceBeg;
                    secondLastPoint.X = firstPoint2.X - length;
                    secondLastPoint2.X = secondLastPoint.X + obliqueDistance + projectDistanceBeg;
                }
                else
                {
                    firstPoint.X = panelMinX + distanceToEdge + projectDistanceBeg + projectDistanceEnd;
                    firstPoint2.X = firstPoint.X - obliqueDistance - projectDistanceBeg;
                    secondLastPoint.X = firstPoint2.X + length;
                    secondLastPoint2.X = secondLastPoint.X - obliqueDistance - projectDistanceBeg;
                }
                // FaceSide2 mirrors FaceSide1 against maximum Y, subtracting the set-back and the
                // width.
                firstPoint.Y = panelMaxY - tenonMoveLen;
                firstPoint2.Y = panelMaxY - tenonMoveLen - width;
                secondLastPoint.Y = panelMaxY - tenonMoveLen - width;
                secondLastPoint2.Y = panelMaxY - tenonMoveLen;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3)
            {
                // FaceSide3 and FaceSide4 run along Y. ArrowFace FaceSide1 measures up from
                // minimum Y, any other ArrowFace down from maximum Y, with the same offset pattern
                // as the X-running edges.
                if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                {
                    firstPoint.Y = panelMinY + distanceToEdge + projectDistanceBeg + projectDistanceEnd;
                    firstPoint2.Y = firstPoint.Y - obliqueDistance - projectDistanceBeg;
                    secondLastPoint.Y = firstPoint2.Y + length;
                    secondLastPoint2.Y = secondLastPoint.Y - obliqueDistance - projectDistanceBeg;
                }
                else
                {
                    firstPoint.Y = panelMaxY - distanceToEdge - projectDistanceBeg - projectDistanceEnd;
                    firstPoint2.Y = firstPoint.Y + obliqueDistance + projectDistanceBeg;
                    secondLastPoint.Y = firstPoint2.Y - length;
                    secondLastPoint2.Y = secondLastPoint.Y + obliqueDistance + projectDistanceBeg;
                }
                firstPoint.X = panelMinX + tenonMoveLen;
                firstPoint2.X = panelMinX + tenonMoveLen + width;
                secondLastPoint.X = panelMinX + tenonMoveLen + width;
                secondLastPoint2.X = panelMinX + tenonMoveLen;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4)
            {
                if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                {
                    firstPoint.Y = panelMinY + distanceToEdge + projectDistanceBeg + projectDistanceEnd;
                    firstPoint2.Y = firstPoint.Y - obliqueDistance - projectDistanceBeg;
                    secondLastPoint.Y = firstPoint2.Y + length;
                    secondLastPoint2.Y = secondLastPoint.Y - obliqueDistance - projectDistanceBeg;
                }
                else
                {
                    firstPoint.Y = panelMaxY - distanceToEdge - projectDistanceBeg - projectDistanceEnd;
                    firstPoint2.Y = firstPoint.Y + obliqueDistance + projectDistanceBeg;
                    secondLastPoint.Y = firstPoint2.Y - length;
                    secondLastPoint2.Y = secondLastPoint.Y + obliqueDistance + projectDistanceBeg;
                }
                firstPoint.X = panelMaxX - tenonMoveLen;
                firstPoint2.X = panelMaxX - tenonMoveLen - width;
                secondLastPoint.X = panelMaxX - tenonMoveLen - width;
                secondLastPoint2.X = panelMaxX - tenonMoveLen;
            }
            // Each corner is clamped into the panel box on its own, so outlines near the ends are
            // cut at the edge end rather than dropped. The male end-piece tests in the caller
            // depend on these clamped corners landing exactly on the end.
            if (firstPoint.X > panelMaxX)
            {
                firstPoint.X = panelMaxX;
            }
            if (firstPoint.X < panelMinX)
            {
                firstPoint.X = panelMinX;
            }
            if (firstPoint.Y > panelMaxY)
            {
                firstPoint.Y = panelMaxY;
            }
            if (firstPoint.Y < panelMinY)
            {
                firstPoint.Y = panelMinY;
            }
            if (secondLastPoint2.X > panelMaxX)
            {
                secondLastPoint2.X = panelMaxX;
            }
            if (secondLastPoint2.X < panelMinX)
            {
                secondLastPoint2.X = panelMinX;
            }
            if (secondLastPoint2.Y > panelMaxY)
            {
                secondLastPoint2.Y = panelMaxY;
            }
            if (secondLastPoint2.Y < panelMinY)
            {
                secondLastPoint2.Y = panelMinY;
            }
            if (firstPoint2.X > panelMaxX)
            {
                firstPoint2.X = panelMaxX;
            }
            if (firstPoint2.X < panelMinX)
            {
                firstPoint2.X = panelMinX;
            }
            if (firstPoint2.Y > panelMaxY)
            {
                firstPoint2.Y = panelMaxY;
            }
            if (firstPoint2.Y < panelMinY)
            {
                firstPoint2.Y = panelMinY;
            }
            if (secondLastPoint.X > panelMaxX)
            {
                secondLastPoint.X = panelMaxX;
            }
            if (secondLastPoint.X < panelMinX)
            {
                secondLastPoint.X = panelMinX;
            }
            if (secondLastPoint.Y > panelMaxY)
            {
                secondLastPoint.Y = panelMaxY;
            }
            if (secondLastPoint.Y < panelMinY)
            {
                secondLastPoint.Y = panelMinY;
            }
            // Corner order is firstPoint, firstPoint2, secondLastPoint, secondLastPoint2. The
            // caller reads indices 0/1 as the start-side corners and 2/3 as the far-side corners.
            List<LwPolylineVertex> verts = new List<LwPolylineVertex>();
            verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
            verts.Add(new LwPolylineVertex(firstPoint2.X, firstPoint2.Y));
            verts.Add(new LwPolylineVertex(secondLastPoint.X, secondLastPoint.Y));
            verts.Add(new LwPolylineVertex(secondLastPoint2.X, secondLastPoint2.Y));

            // Only TypeE female outlines get rounded corners.
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE && dovetailParam.IsMale == false)
            {
                //添加圆角
                double angle = -Math.Tan((22.5 / 180) * Math.PI);
                // The bulge -tan(22.5 degrees) above gives quarter-circle arcs under the DXF bulge
                // convention, where bulge is the tangent of a quarter of the arc angle, and the
                // minus sets the turning direction. r = TenonLength/2 - TenonLength/tan(Angle):
                // TenonLength 10 at 80 degrees gives 5 - 1.76 = 3.24, while 45 degrees gives -5.
                double r = dovetailParam.TenonLength / 2 - dovetailParam.TenonLength / Math.Tan(dovetailParam.Angle * Math.PI / 180);

                // The end corners are captured before any insertion, since the rounding below
                // shifts the list indices.
                double firstVecX = firstPoint.X, firstVecY = firstPoint.Y;
                double lastVecX = secondLastPoint2.X, lastVecY = secondLastPoint2.Y;
                // A clockwise outline is reversed. The end corners are then reread, because after
                // reversal index 0 holds what was the last corner and index 3 what was the first.
                if (!GeoMathUtil.IsPolygonAntiClockWise(verts.Select(o => o.Position).ToList()))
                {
                    GeoMapHelper.SetVertexReverse(verts);
                    firstVecX = verts[0].Position.X;
                    firstVecY = verts[0].Position.Y;
                    lastVecX = verts[3].Position.X;
                    lastVecY = verts[3].Position.Y;
                }
                // The two corners away from the edge line are rounded with radius r. Index 2 is
                // passed before index 1, so anything added after index 2 cannot move the vertex at
                // index 1.
                GeoMapHelper.InsertRCornerToVertexes(verts, verts[2], r);
                GeoMapHelper.InsertRCornerToVertexes(verts, verts[1], r);
                // The first and last corners are each replaced by two points r apart from the
                // corner, and the first point of each pair carries the bulge, so that corner
                // becomes an arc. Direction picks the offset signs for each edge.
                switch (dovetailParam.Direction)
                {
                    // For FaceSide3, the first corner becomes (x, y - r) with bulge followed by (x
                    // + r, y), and the last becomes (x + r, y) with bulge followed by (x, y + r).
                    case OperatePlaneFlags.FaceSide3:
                        verts.RemoveAt(0);
                        verts.Insert(0, new LwPolylineVertex(firstVecX + r, firstVecY));
                        verts.Insert(0, new LwPolylineVertex(firstVecX, firstVecY - r, angle));
                        verts.RemoveAt(verts.Count - 1);
                        verts.Add(new LwPolylineVertex(lastVecX + r, lastVecY, angle));
                        verts.Add(new LwPolylineVertex(lastVecX, lastVecY + r));
                        break;
                    case OperatePlaneFlags.FaceSide4:
                        verts.RemoveAt(0);
                        verts.Insert(0, new LwPolylineVertex(firstVecX - r, firstVecY));
                        verts.Insert(0, new LwPolylineVertex(firstVecX, firstVecY + r, angle));
                        verts.RemoveAt(verts.Count - 1);
                        verts.Add(new LwPolylineVertex(lastVecX - r, lastVecY, angle));
                        verts.Add(new LwPolylineVertex(lastVecX, lastVecY - r));
                        break;
                    case OperatePlaneFlags.FaceSide1:
                        verts.RemoveAt(0);
                        verts.Insert(0, new LwPolylineVertex(firstVecX, firstVecY + r));
                        verts.Insert(0, new LwPolylineVertex(firstVecX + r, firstVecY, angle));
                        verts.RemoveAt(verts.Count - 1);
                        verts.Add(new LwPolylineVertex(lastVecX, lastVecY + r, angle));
                        verts.Add(new LwPolylineVertex(lastVecX - r, lastVecY));
                        break;
                    case OperatePlaneFlags.FaceSide2:
                        verts.RemoveAt(0);
                        verts.Insert(0, new LwPolylineVertex(firstVecX, firstVecY - r));
                        verts.Insert(0, new LwPolylineVertex(firstVecX - r, firstVecY, angle));
                        verts.RemoveAt(verts.Count - 1);
                        verts.Add(new LwPolylineVertex(lastVecX, lastVecY - r, angle));
                        verts.Add(new LwPolylineVertex(lastVecX + r, lastVecY));
                        break;
                }
            }
            return verts;
        }
        #endregion

        #region 直插榫的顶点计算
        /// <summary>
        /// 获得打钻坐标
        /// </summary>
        /// <param name="panel">面板</param>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <param name="distanceToEdge">与方向边的距离</param>
        /// <param name="panelMinX">panel的最小X</param>
        /// <param name="panelMinY">panel的最小Y</param>
        /// <param name="panelMaxX">panel的最大X</param>
        /// <param name="panelMaxY">panel的最大Y</param>
        /// <param name="type">默认处理小槽和大槽，小于0的则为小槽，0为大槽</param>
        /// <returns>打钻坐标</returns>
        private static List<LwPolylineVertex> GetVertexesFromUp(CBasePanel panel, DoorDovetailParam dovetailParam, double distanceToEdge
            , double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, int type = -1)
        {
            // Builds the top outline of one slot beside a straight male tenon: a trapezoid Depth
            // deep, narrow on the edge line and wider at Depth. type 0 builds the slot before the
            // first tenon, closed against the panel end. Any other value builds a gap slot whose
            // far side is clamped to the panel.
            List<LwPolylineVertex> verts = new List<LwPolylineVertex>();
            Vector3 firstPoint = new Vector3();
            Vector3 secondPoint = new Vector3();
            Vector3 secondLastPoint = new Vector3();
            Vector3 lastPoint = new Vector3();
            // These two points are the measured end of the edge, at Depth and on the edge line;
            // only type 0 uses them.
            Vector2 mostRightPoint = new Vector2();
            Vector2 mostRightPoint1 = new Vector2();


            // trapezoidDistance is the flank run Depth / tan(Angle). trapezoidIntervalDistance is
            // the slot width at Depth: the gap IntervalDistance - Length widened by one run on
            // each side. Depth 10 at 45 degrees, interval 100 and Length 40 give a run of 10 and a
            // width of 80.
            double trapezoidDistance = dovetailParam.Depth / Math.Tan((dovetailParam.Angle * Math.PI / 180));
            double trapezoidIntervalDistance = dovetailParam.IntervalDistance - dovetailParam.Length + 2 * trapezoidDistance;
            // Trace for FaceSide1 measured from minimum X 0, distanceToEdge 70: firstPoint 70 on
            // the edge, secondPoint 60 at Depth, secondLastPoint 140 at Depth, lastPoint 130 on
            // the edge. The slot is 60 wide at the edge, between a tenon ending at 70 and the next
            // starting at 130.
            if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1)
            {
                if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                {
                    firstPoint.X = panelMaxX - distanceToEdge;
                    secondPoint.X = firstPoint.X + trapezoidDistance;
                    secondLastPoint.X = secondPoint.X - trapezoidIntervalDistance;
                    lastPoint.X = secondLastPoint.X + trapezoidDistance;
                    mostRightPoint.X = panelMaxX;
                    mostRightPoint1.X = panelMaxX;
                }
                else
                {
                    firstPoint.X = panelMinX + distanceToEdge;
                    secondPoint.X = firstPoint.X - trapezoidDistance;
                    secondLastPoint.X = secondPoint.X + trapezoidIntervalDistance;
                    lastPoint.X = secondLastPoint.X - trapezoidDistance;
                    mostRightPoint.X = panelMinX;
                    mostRightPoint1.X = panelMinX;
                }
                firstPoint.Y = panelMinY;
                secondPoint.Y = panelMinY + dovetailParam.Depth;
                secondLastPoint.Y = panelMinY + dovetailParam.Depth;
                lastPoint.Y = panelMinY;
                mostRightPoint.Y = panelMinY + dovetailParam.Depth;
                mostRightPoint1.Y = panelMinY;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2)
            {
                if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                {
                    firstPoint.X = panelMaxX - distanceToEdge;
                    secondPoint.X = firstPoint.X + trapezoidDistance;
                    secondLastPoint.X = secondPoint.X - trapezoidIntervalDistance;
                    lastPoint.X = secondLastPoint.X + trapezoidDistance;
                    mostRightPoint.X = panelMaxX;
                    mostRightPoint1.X = panelMaxX;
                }
                else
                {
                    firstPoint.X = panelMinX + distanceToEdge;
                    secondPoint.X = firstPoint.X - trapezoidDistance;
                    secondLastPoint.X = secondPoint.X + trapezoidIntervalDistance;
                    lastPoint.X = secondLastPoint.X - trapezoidDistance;
                    mostRightPoint.X = panelMinX;
                    mostRightPoint1.X = panelMinX;
                }
                firstPoint.Y = panelMaxY;
                secondPoint.Y = panelMaxY - dovetailParam.Depth;
                secondLastPoint.Y = panelMaxY - dovetailParam.Depth;
                lastPoint.Y = panelMaxY;
                mostRightPoint.Y = panelMaxY - dovetailParam.Depth;
                mostRightPoint1.Y = panelMaxY;

            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3)
            {
                if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                {
                    firstPoint.Y = panelMinY + distanceToEdge;
                    secondPoint.Y = firstPoint.Y - trapezoidDistance;
                    secondLastPoint.Y = secondPoint.Y + trapezoidIntervalDistance;
                    lastPoint.Y = secondLastPoint.Y - trapezoidDistance;
                    mostRightPoint.Y = panelMinY;
                    mostRightPoint1.Y = panelMinY;
                }
                else
                {
                    firstPoint.Y = panelMaxY - distanceToEdge;
                    secondPoint.Y = firstPoint.Y + trapezoidDistance;
                    secondLastPoint.Y = secondPoint.Y - trapezoidIntervalDistance;
                    lastPoint.Y = secondLastPoint.Y + trapezoidDistance;
                    mostRightPoint.Y = panelMaxY;
                    mostRightPoint1.Y = panelMaxY;
                }
                firstPoint.X = panelMinX;
                secondPoint.X = panelMinX + dovetailParam.Depth;
                secondLastPoint.X = panelMinX + dovetailParam.Depth;
                lastPoint.X = panelMinX;
                mostRightPoint.X = panelMinX + dovetailParam.Depth;
                mostRightPoint1.X = panelMinX;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4)
            {
                if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                {
                    firstPoint.Y = panelMinY + distanceToEdge;
                    secondPoint.Y = firstPoint.Y - trapezoidDistance;
                    secondLastPoint.Y = secondPoint.Y + trapezoidIntervalDistance;
                    lastPoint.Y = secondLastPoint.Y - trapezoidDistance;
                    mostRightPoint.Y = panelMinY;
                    mostRightPoint1.Y = panelMinY;
                }
                else
                {
                    firstPoint.Y = panelMaxY - distanceToEdge;
                    secondPoint.Y = firstPoint.Y + trapezoidDistance;
                    secondLastPoint.Y = secondPoint.Y - trapezoidIntervalDistance;
                    lastPoint.Y = secondLastPoint.Y + trapezoidDistance;
                    mostRightPoint.Y = panelMaxY;
                    mostRightPoint1.Y = panelMaxY;
                }
                firstPoint.X = panelMaxX;
                secondPoint.X = panelMaxX - dovetailParam.Depth;
                secondLastPoint.X = panelMaxX - dovetailParam.Depth;
                lastPoint.X = panelMaxX;
                mostRightPoint.X = panelMaxX - dovetailParam.Depth;
                mostRightPoint1.X = panelMaxX;
            }

            // type 0 uses the panel end for its first two points. For distanceToEdge -30 the shape
            // runs from the end corner on the edge, to the end at Depth, to 40 at Depth, to 30 on
            // the edge, covering the material before the first tenon. These points are not
            // clamped.
            if (type == 0)
            {
                verts.Add(new LwPolylineVertex(mostRightPoint1));
                verts.Add(new LwPolylineVertex(mostRightPoint));
                verts.Add(new LwPolylineVertex(secondLastPoint.X, secondLastPoint.Y));
                verts.Add(new LwPolylineVertex(lastPoint.X, lastPoint.Y));
            }
            else
            {
                // Only the far side is clamped, and only along the edge, against panel.MinX/MaxX
                // or MinY/MaxY. In the 300 example the last slot reaches 340 at Depth and 330 on
                // the edge, and both are cut back to 300.
                if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 || dovetailParam.Direction == OperatePlaneFlags.FaceSide2)
                {
                    if (secondLastPoint.X > panel.MaxX)
                    {
                        secondLastPoint.X = panel.MaxX;
                    }
                    if (secondLastPoint.X < panel.MinX)
                    {
                        secondLastPoint.X = panel.MinX;
                    }
                    if (lastPoint.X > panel.MaxX)
                    {
                        lastPoint.X = panel.MaxX;
                    }
                    if (lastPoint.X < panel.MinX)
                    {
                        lastPoint.X = panel.MinX;
                    }
                }
                else
                {
                    if (secondLastPoint.Y > panel.MaxY)
                    {
                        secondLastPoint.Y = panel.MaxY;
                    }
                    if (secondLastPoint.Y < panel.MinY)
                    {
                        secondLastPoint.Y = panel.MinY;
                    }
                    if (lastPoint.Y > panel.MaxY)
                    {
                        lastPoint.Y = panel.MaxY;
                    }
                    if (lastPoint.Y < panel.MinY)
                    {
                        lastPoint.Y = panel.MinY;
                    }
                }
                // Gap-slot order is edge point at the slot start, start at Depth, end at Depth,
                // edge point at the slot end; no closing vertex is added.
                verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
                verts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y));
                verts.Add(new LwPolylineVertex(secondLastPoint.X, secondLastPoint.Y));
                verts.Add(new LwPolylineVertex(lastPoint.X, lastPoint.Y));
            }
            return verts;
        }

        /// <summary>
        /// Builds TenonCount side-view outlines in section coordinates, with X along the edge from
        /// 0 and Y through the thickness from 0. For male D and E rows it then turns them into the
        /// material pieces around the tenons, framed by the edge ends.
        /// </summary>
        private static List<List<LwPolylineVertex>> GetVertexesFromSideForOblique(CBasePanel panel, DoorDovetailParam dovetailParam, double upToDownLen)
        {
            List<List<LwPolylineVertex>> verts = new List<List<LwPolylineVertex>>();
            // Outline starts use the same Distance - half Length + multiple-of-IntervalDistance
            // formula as the top view, so the n-th side outline and the n-th top outline describe
            // the same tenon.
            double curLen = 0;
            // 同时生成斜插榫侧面顶点
            while (verts.Count < dovetailParam.TenonCount)
            {
                List<LwPolylineVertex> curVerts;
                curVerts = GetVertexesFromSideOblique(dovetailParam, dovetailParam.Distance - 0.5 * dovetailParam.Length + curLen, panel.Length, panel.Width, panel.Thickness);
                verts.Add(curVerts);
                curLen += dovetailParam.IntervalDistance;
            }
            // Frame points at the edge ends: firstPoint and secondLastPoint sit at the measured
            // end on opposite faces, and firstPoint2 and lastPoint at the far end.
            Vector2 firstPoint = new Vector2();
            Vector2 firstPoint2 = new Vector2();
            Vector2 secondLastPoint = new Vector2();
            Vector2 lastPoint = new Vector2();
            // ObliquePlaneFace FaceSide5 puts firstPoint and firstPoint2 at the thickness; any
            // other face puts them at 0 and the other two points at the thickness.
            if (dovetailParam.ObliquePlaneFace == OperatePlaneFlags.FaceSide5)
            {
                firstPoint.Y = panel.Thickness;
                firstPoint2.Y = panel.Thickness;
                secondLastPoint.Y = 0;
                lastPoint.Y = 0;
            }
            else
            {
                firstPoint.Y = 0;
                firstPoint2.Y = 0;
                secondLastPoint.Y = panel.Thickness;
                lastPoint.Y = panel.Thickness;
            }
            // For each Direction and ArrowFace pair, the measured end is at Length or Width when
            // the outline builder counts down from it, and at 0 when it counts up. A pair outside
            // these eight leaves every X at 0.
            if ((dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4))
            {
                firstPoint.X = panel.Length;
                firstPoint2.X = 0;
                secondLastPoint.X = panel.Length;
                lastPoint.X = 0;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
            {
                firstPoint.X = 0;
                firstPoint2.X = panel.Length;
                secondLastPoint.X = 0;
                lastPoint.X = panel.Length;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
            {
                firstPoint.X = 0;
                firstPoint2.X = panel.Length;
                secondLastPoint.X = 0;
                lastPoint.X = panel.Length;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
            {
                firstPoint.X = panel.Length;
                firstPoint2.X = 0;
                secondLastPoint.X = panel.Length;
                lastPoint.X = 0;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
            {
                firstPoint.X = panel.Width;
                firstPoint2.X = 0;
                secondLastPoint.X = panel.Width;
                lastPoint.X = 0;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
            {
                firstPoint.X = 0;
                firstPoint2.X = panel.Width;
                secondLastPoint.X = 0;
                lastPoint.X = panel.Width;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
            {
                firstPoint.X = 0;
                firstPoint2.X = panel.Width;
                secondLastPoint.X = 0;
                lastPoint.X = panel.Width;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
            {
                firstPoint.X = panel.Width;
                firstPoint2.X = 0;
                secondLastPoint.X = panel.Width;
                lastPoint.X = 0;
            }
            if (verts.Count > 0)
            {
                // TypeD male: ffMove is set if either of the first outline's corners 0 and 1 is
                // off the start X, and ttMove if either of the last outline's corners 3 and 2 is
                // off the far end. The pieces are a start piece (frame, then corners 0 and 1), gap
                // pieces, and an end piece (corners 2 and 3, then frame).
                if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD &&
                    dovetailParam.IsMale)
                {
                    bool ffMove = false;
                    bool ttMove = false;
                    if (!MathHelper.IsEqual(firstPoint.X, verts[0][0].Position.X) ||
                        !MathHelper.IsEqual(firstPoint.X, verts[0][1].Position.X))
                    {
                        ffMove = true;
                    }
                    if (!MathHelper.IsEqual(firstPoint2.X, verts[verts.Count - 1][3].Position.X) ||
                        !MathHelper.IsEqual(firstPoint2.X, verts[verts.Count - 1][2].Position.X))
                    {
                        ttMove = true;
                    }
                    // The new list replaces verts only after the loop, so every index still refers
                    // to the original outlines while the pieces are built.
                    List<List<LwPolylineVertex>> newVertsList = new List<List<LwPolylineVertex>>();
                    for (int i = 0; i < verts.Count; i++)
                    {
                        List<LwPolylineVertex> newVerts = new List<LwPolylineVertex>();
                        if (i == 0)
                        {
                            if (ffMove)
                            {
                                newVerts.Add(new LwPolylineVertex(secondLastPoint.X, secondLastPoint.Y));
                                newVerts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
                                // Corner 0 is skipped when it coincides with firstPoint, as
                                // happens when clamping puts it on the end, so the piece gets no
                                // zero-length segment; corner 3 is checked against firstPoint2 the
                                // same way.
                                if (!MathHelper.IsEqual(firstPoint.X, verts[i][0].Position.X)
                                    || !MathHelper.IsEqual(firstPoint.Y, verts[i][0].Position.Y))
                                {
                                    newVerts.Add(verts[i][0]);
                                }
                                newVerts.Add(verts[i][1]);
                                newVertsList.Add(newVerts);
                            }
                        }
                        else
                        {
                            // A gap piece runs from the previous outline's corners 2 and 3 to the
                            // current outline's corners 0 and 1.
                            newVerts.Add(verts[i - 1][2]);
                            newVerts.Add(verts[i - 1][3]);
                            newVerts.Add(verts[i][0]);
                            newVerts.Add(verts[i][1]);
                            newVertsList.Add(newVerts);
                        }
                        // As in the top view, the last index may be 0, so a single tenon can yield
                        // both a start and an end piece.
                        if (i == verts.Count - 1)
                        {
                            if (ttMove)
                            {
                                newVerts = new List<LwPolylineVertex>();
                                newVerts.Add(verts[i][2]);
                                if (!MathHelper.IsEqual(firstPoint2.X, verts[i][3].Position.X)
                                    || !MathHelper.IsEqual(firstPoint2.Y, verts[i][3].Position.Y))
                                {
                                    newVerts.Add(verts[i][3]);
                                }
                                newVerts.Add(new LwPolylineVertex(firstPoint2.X, firstPoint2.Y));
                                newVerts.Add(new LwPolylineVertex(lastPoint.X, lastPoint.Y));
                                newVertsList.Add(newVerts);
                            }
                        }
                    }
                    verts = newVertsList;
                }
                else if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE && dovetailParam.IsMale)
                {
                    List<List<LwPolylineVertex>> newVertsList = new List<List<LwPolylineVertex>>();
                    List<LwPolylineVertex> newVerts2 = new List<LwPolylineVertex>();
                    //多边形逆时针才能加凸包
                    bool isAnticlockWise = true;
                    // Orientation is inferred from which end lies at the smaller X on the chosen
                    // face. In the other case the halves swap roles (first outline's 4 to 7, last
                    // outline's 0 to 3) and the frame points are taken in reverse order.
                    if ((dovetailParam.ObliquePlaneFace == OperatePlaneFlags.FaceSide5 && secondLastPoint.X < lastPoint.X) ||
                        (dovetailParam.ObliquePlaneFace == OperatePlaneFlags.FaceSide6 && secondLastPoint.X > lastPoint.X))
                    {
                        isAnticlockWise = false;
                    }
                    if (isAnticlockWise)
                    {
                        for (int i = 0; i < verts.Count; i++)
                        {
                            List<LwPolylineVertex> newVerts = new List<LwPolylineVertex>();
                            if (i == 0)
                            {
                                newVerts2.Add(new LwPolylineVertex(secondLastPoint));
                                newVerts2.Add(new LwPolylineVertex(firstPoint));
                                newVerts2.Add(verts[i][0]);
                                newVerts2.Add(verts[i][1]);
                                newVerts2.Add(verts[i][2]);
                                newVerts2.Add(verts[i][3]);
                            }
                            else
                            {
                                newVerts.Add(verts[i - 1][4]);
                                newVerts.Add(verts[i - 1][5]);
                                newVerts.Add(verts[i - 1][6]);
                                newVerts.Add(verts[i - 1][7]);
                                newVerts.Add(verts[i][0]);
                                newVerts.Add(verts[i][1]);
                                newVerts.Add(verts[i][2]);
                                newVerts.Add(verts[i][3]);
                                newVertsList.Add(newVerts);
                            }
                            if (i == verts.Count - 1)
                            {
                                newVerts2.Add(verts[i][4]);
                                newVerts2.Add(verts[i][5]);
                                newVerts2.Add(verts[i][6]);
                                newVerts2.Add(verts[i][7]);
                                newVerts2.Add(new LwPolylineVertex(firstPoint2));
                                newVerts2.Add(new LwPolylineVertex(lastPoint));
                                newVertsList.Add(newVerts2);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < verts.Count; i++)
                        {
                            List<LwPolylineVertex> newVerts = new List<LwPolylineVertex>();
                            if (i == 0)
                            {
                                newVerts2.Add(verts[i][4]);
                                newVerts2.Add(verts[i][5]);
                                newVerts2.Add(verts[i][6]);
                                newVerts2.Add(verts[i][7]);
                                newVerts2.Add(new LwPolylineVertex(firstPoint));
                                newVerts2.Add(new LwPolylineVertex(secondLastPoint));
                            }
                            else
                            {
                                newVerts.Add(verts[i - 1][0]);
                                newVerts.Add(verts[i - 1][1]);
                                newVerts.Add(verts[i - 1][2]);
                                newVerts.Add(verts[i - 1][3]);
                                newVerts.Add(verts[i][4]);
                                newVerts.Add(verts[i][5]);
                                newVerts.Add(verts[i][6]);
                                newVerts.Add(verts[i][7]);
                                newVertsList.Add(newVerts);
                            }
                            if (i == verts.Count - 1)
                            {
                                newVerts2.Add(new LwPolylineVertex(lastPoint));
                                newVerts2.Add(new LwPolylineVertex(firstPoint2));
                                newVerts2.Add(verts[i][0]);
                                newVerts2.Add(verts[i][1]);
                                newVerts2.Add(verts[i][2]);
                                newVerts2.Add(verts[i][3]);
                                newVertsList.Add(newVerts2);
                            }
                        }
                    }
                    // With one outline, newVerts2 alone is returned: frame points, all eight
                    // vertices of that outline, and frame points.
                    verts = newVertsList;
                    
                }
            }
            return verts;
        }
        /// <summary>
        /// 获得打钻坐标
        /// </summary>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <param name="distanceToEdge">与方向边的距离</param>
        /// <param name="panelLength">The panel length.</param>
        /// <param name="panelWidth">The panel width.</param>
        /// <param name="panelHeight">The panel height.</param>
        /// <returns>打钻坐标</returns>
        private static List<LwPolylineVertex> GetVertexesFromSideOblique(DoorDovetailParam dovetailParam, double distanceToEdge, double panelLength, double panelWidth, double panelHeight)
        {
            // Side profile of one oblique tenon: four corners, the first and last on the oblique
            // face and the middle two width deep. The profile is clamped to the panel section,
            // then rounded for a TypeE male or stretched for a TypeE female.
            List<LwPolylineVertex> verts = new List<LwPolylineVertex>();
            Vector2 firstPoint = new Vector2();
            Vector2 secondPoint = new Vector2();
            Vector2 secondLastPoint = new Vector2();
            Vector2 lastPoint = new Vector2();


            double width = dovetailParam.Width;
            double obliqueDistanceBeg = 0;
            double projectDistanceBeg = 0;
            double length = dovetailParam.Length;

            // TypeD goes through the whole thickness. For a male, runs of thickness / tan(Angle)
            // at both ends shorten the deep side: thickness 18 at 60 degrees gives runs of 10.39
            // and a deep length of 40 - 20.78 = 19.22. A female puts the same run into
            // projectDistanceBeg with the same shortening.
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD)
            {
                width = panelHeight;
                if (dovetailParam.IsMale)
                {
                    obliqueDistanceBeg = panelHeight / Math.Tan((dovetailParam.Angle * Math.PI / 180));
                    length = dovetailParam.Length - obliqueDistanceBeg * 2;
                }
                else
                {
                    obliqueDistanceBeg = 0;
                    projectDistanceBeg = panelHeight / Math.Tan((dovetailParam.Angle * Math.PI / 180));
                    length = dovetailParam.Length - 2*projectDistanceBeg;
                }
            }
            else if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                // TypeE goes TenonLength deep. obliqueDistanceBeg and projectDistanceBeg stay 0
                // here, so both genders keep the full Length, and the slant comes later from
                // rounding or stretching.
                width = dovetailParam.TenonLength;
                if (dovetailParam.IsMale)
                {
                    length = dovetailParam.Length + obliqueDistanceBeg * 2;
                }
                else
                {
                    length = dovetailParam.Length;
                }
            }
            // floatWidth is the depth in the section: FaceSide5 hangs it down from panelHeight,
            // and other faces raise it from 0.
            double floatWidth = width;
            if (dovetailParam.ObliquePlaneFace == OperatePlaneFlags.FaceSide5)
            {
                firstPoint.Y = panelHeight;
                secondPoint.Y = panelHeight - floatWidth;
                secondLastPoint.Y = secondPoint.Y;
                lastPoint.Y = panelHeight;
            }
            else
            {
                firstPoint.Y = 0;
                secondPoint.Y = 0 + floatWidth;
                secondLastPoint.Y = secondPoint.Y;
                lastPoint.Y = 0;
            }
            // For FaceSide1 measured from Length 600, distanceToEdge 60 and the TypeD male above,
            // the corners are 540, 529.61, 510.39 and 500. The face side spans the full 40 and the
            // deep side 19.22. Cases measured from 0 add instead of subtract.
            if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
            {
                firstPoint.X = panelLength - distanceToEdge;
                secondPoint.X = firstPoint.X - obliqueDistanceBeg - projectDistanceBeg;
                secondLastPoint.X = secondPoint.X - length;
                lastPoint.X = secondLastPoint.X - obliqueDistanceBeg - projectDistanceBeg;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
            {
                firstPoint.X = distanceToEdge;
                secondPoint.X = firstPoint.X + obliqueDistanceBeg + projectDistanceBeg;
                secondLastPoint.X = secondPoint.X + length;
                lastPoint.X = secondLastPoint.X + obliqueDistanceBeg + projectDistanceBeg;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
            {
                firstPoint.X = distanceToEdge;
                secondPoint.X = firstPoint.X + obliqueDistanceBeg + projectDistanceBeg;
                secondLastPoint.X = secondPoint.X + length;
                lastPoint.X = secondLastPoint.X + obliqueDistanceBeg + projectDistanceBeg;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
            {
                firstPoint.X = panelLength - distanceToEdge;
                secondPoint.X = firstPoint.X - obliqueDistanceBeg - projectDistanceBeg;
                secondLastPoint.X = secondPoint.X - length;
                lastPoint.X = secondLastPoint.X - obliqueDistanceBeg - projectDistanceBeg;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
            {
                firstPoint.X = panelWidth - distanceToEdge;
                secondPoint.X = firstPoint.X - obliqueDistanceBeg - projectDistanceBeg;
                secondLastPoint.X = secondPoint.X - length;
                lastPoint.X = secondLastPoint.X - obliqueDistanceBeg - projectDistanceBeg;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
            {
                firstPoint.X = distanceToEdge;
                secondPoint.X = firstPoint.X + obliqueDistanceBeg + projectDistanceBeg;
                secondLastPoint.X = secondPoint.X + length;
                lastPoint.X = secondLastPoint.X + obliqueDistanceBeg + projectDistanceBeg;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
            {
                firstPoint.X = distanceToEdge;
                secondPoint.X = firstPoint.X + obliqueDistanceBeg + projectDistanceBeg;
                secondLastPoint.X = secondPoint.X + length;
                lastPoint.X = secondLastPoint.X + obliqueDistanceBeg + projectDistanceBeg;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
            {
                firstPoint.X = panelWidth - distanceToEdge;
                secondPoint.X = firstPoint.X - obliqueDistanceBeg - projectDistanceBeg;
                secondLastPoint.X = secondPoint.X - length;
                lastPoint.X = secondLastPoint.X - obliqueDistanceBeg - projectDistanceBeg;
            }

            // The clamp limit along the edge is Width for FaceSide3 and FaceSide4 and Length
            // otherwise, matching the caller's upToDownLen.
            double panelLenWid = panelLength;
            if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 || dovetailParam.Direction == OperatePlaneFlags.FaceSide4)
            {
                panelLenWid = panelWidth;
            }

            // Every coordinate is clamped into 0..panelLenWid by 0..panelHeight, so tenons past
            // the edge ends are cut at the end; the male piece builder detects this with IsEqual.
            if (firstPoint.X > panelLenWid)
            {
                firstPoint.X = panelLenWid;
            }
            if (firstPoint.X < 0)
            {
                firstPoint.X = 0;
            }
            if (firstPoint.Y > panelHeight)
            {
                firstPoint.Y = panelHeight;
            }
            if (firstPoint.Y < 0)
            {
                firstPoint.Y = 0;
            }
            if (lastPoint.X > panelLenWid)
            {
                lastPoint.X = panelLenWid;
            }
            if (lastPoint.X < 0)
            {
                lastPoint.X = 0;
            }
            if (lastPoint.Y > panelHeight)
            {
                lastPoint.Y = panelHeight;
            }
            if (lastPoint.Y < 0)
            {
                lastPoint.Y = 0;
            }
            if (secondPoint.X > panelLenWid)
            {
                secondPoint.X = panelLenWid;
            }
            if (secondPoint.X < 0)
            {
                secondPoint.X = 0;
            }
            if (secondPoint.Y > panelHeight)
            {
                secondPoint.Y = panelHeight;
            }
            if (secondPoint.Y < 0)
            {
                secondPoint.Y = 0;
            }
            if (secondLastPoint.X > panelLenWid)
            {
                secondLastPoint.X = panelLenWid;
            }
            if (secondLastPoint.X < 0)
            {
                secondLastPoint.X = 0;
            }
            if (secondLastPoint.Y > panelHeight)
            {
                secondLastPoint.Y = panelHeight;
            }
            if (secondLastPoint.Y < 0)
            {
                secondLastPoint.Y = 0;
            }
            // Corner order is first, second, secondLast, last. The TypeD male builder reads 0/1 on
            // the measured side and 2/3 on the far side.
            verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
            verts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y));
            verts.Add(new LwPolylineVertex(secondLastPoint.X, secondLastPoint.Y));
            verts.Add(new LwPolylineVertex(lastPoint.X, lastPoint.Y));
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                // The bulge tan(22.5 degrees) gives quarter-circle arcs, and r uses the same
                // formula as the top view.
                double obliqueAngleTan = Math.Tan((22.5 / 180) * Math.PI);
                double r = dovetailParam.TenonLength / 2 - dovetailParam.TenonLength / Math.Tan(dovetailParam.Angle * Math.PI / 180);

                if (dovetailParam.IsMale)
                {
                    // Male: each of the four corners is replaced by two points r apart, leaving
                    // eight vertices. Indices 2, 1 and 0 are handled before the last, so earlier
                    // insertions never shift a later target. Unlike the top view, the list is
                    // reversed when it is anticlockwise, and the corner coordinates are reread
                    // afterwards.
                    bool isAnticlockWise = GeoMathUtil.IsPolygonAntiClockWise(verts.Select(o => o.Position).ToList());
                    double firstVecX = firstPoint.X, firstVecY = firstPoint.Y;
                    double secondVecX = secondPoint.X, secondVecY = secondPoint.Y;
                    double thirdVecX = secondLastPoint.X, thirdVecY = secondLastPoint.Y;
                    double lastVecX = lastPoint.X, lastVecY = lastPoint.Y;
                    if (isAnticlockWise)
                    {
                        GeoMapHelper.SetVertexReverse(verts);
                        firstVecX = verts[0].Position.X;
                        firstVecY = verts[0].Position.Y;
                        secondVecX = verts[1].Position.X;
                        secondVecY = verts[1].Position.Y;
                        thirdVecX = verts[2].Position.X;
                        thirdVecY = verts[2].Position.Y;
                        lastVecX = verts[3].Position.X;
                        lastVecY = verts[3].Position.Y;
                    }
                    // FaceSide6, whose profile rises from 0, and the other face use opposite signs
                    // for each r offset and opposite bulge signs.
                    if (dovetailParam.ObliquePlaneFace == OperatePlaneFlags.FaceSide6)
                    {
                        verts.RemoveAt(2);
                        verts.Insert(2, new LwPolylineVertex(thirdVecX, thirdVecY - r));
                        verts.Insert(2, new LwPolylineVertex(thirdVecX + r, thirdVecY, obliqueAngleTan));

                        verts.RemoveAt(1);
                        verts.Insert(1, new LwPolylineVertex(secondVecX - r, secondVecY));
                        verts.Insert(1, new LwPolylineVertex(secondVecX, secondVecY - r, obliqueAngleTan));

                        verts.RemoveAt(0);
                        verts.Insert(0, new LwPolylineVertex(firstVecX, firstVecY + r));
                        verts.Insert(0, new LwPolylineVertex(firstVecX + r, firstVecY, -obliqueAngleTan));

                        verts.RemoveAt(verts.Count - 1);
                        verts.Add(new LwPolylineVertex(lastVecX, lastVecY + r, -obliqueAngleTan));
                        verts.Add(new LwPolylineVertex(lastVecX - r, lastVecY));
                    }
                    else
                    {
                        verts.RemoveAt(2);
                        verts.Insert(2, new LwPolylineVertex(thirdVecX, thirdVecY + r));
                        verts.Insert(2, new LwPolylineVertex(thirdVecX - r, thirdVecY, obliqueAngleTan));

                        verts.RemoveAt(1);
                        verts.Insert(1, new LwPolylineVertex(secondVecX + r, secondVecY));
                        verts.Insert(1, new LwPolylineVertex(secondVecX, secondVecY + r, obliqueAngleTan));

                        verts.RemoveAt(0);
                        verts.Insert(0, new LwPolylineVertex(firstVecX, firstVecY - r));
                        verts.Insert(0, new LwPolylineVertex(firstVecX - r, firstVecY, -obliqueAngleTan));

                        verts.RemoveAt(verts.Count - 1);
                        verts.Add(new LwPolylineVertex(lastVecX, lastVecY - r, -obliqueAngleTan));
                        verts.Add(new LwPolylineVertex(lastVecX + r, lastVecY));
                    }
                }
                else
                {
                    // Female: there is no rounding. After an anticlockwise list is reversed, the
                    // first vertex shifts by -TenonLength/tan(Angle) along X and the last by the
                    // same amount in the other direction. TenonLength 10 at 45 degrees gives 10,
                    // and FaceSide6 flips both signs.
                    double trapezoidDistance = dovetailParam.TenonLength / Math.Tan(dovetailParam.Angle * Math.PI / 180);
                    bool isAnticlockWise = GeoMathUtil.IsPolygonAntiClockWise(verts.Select(o => o.Position).ToList());
                    if (isAnticlockWise)
                    {
                        GeoMapHelper.SetVertexReverse(verts);
                    }
                    if (dovetailParam.ObliquePlaneFace == OperatePlaneFlags.FaceSide6)
                    {
                        trapezoidDistance *= -1;
                    }
                    verts[0].Position = new Vector2(verts[0].Position.X - trapezoidDistance, verts[0].Position.Y);
                    verts[verts.Count - 1].Position = new Vector2(verts[verts.Count - 1].Position.X + trapezoidDistance, verts[verts.Count - 1].Position.Y);
                }
            }
            return verts;
        }
        /// <summary>
        /// 获得侧面打钻坐标
        /// </summary>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <param name="distanceToEdge">与方向边的距离</param>
        /// <param name="panelLength">The panel length.</param>
        /// <param name="panelWidth">The panel width.</param>
        /// <returns>侧面打钻坐标</returns>
        private static List<LwPolylineVertex> GetVertexesFromSide(DoorDovetailParam dovetailParam, double distanceToEdge
            , double panelLength, double panelWidth)
        {
            // Side profile of one straight male tenon as six points. It rises from the edge line
            // at the measured end, runs across at Width with both corners rounded by reduceLen,
            // and drops at the far end. Y runs from 0 to Width in profile coordinates.
            List<LwPolylineVertex> verts = new List<LwPolylineVertex>();
            Vector2 firstPoint = new Vector2();
            Vector2 secondPoint = new Vector2();
            Vector2 thirdPoint = new Vector2();
            Vector2 fourthPoint = new Vector2();
            Vector2 fifthPoint = new Vector2();
            Vector2 sixthPoint = new Vector2();
            // The bulge tan(22.5 degrees) makes each rounded corner a quarter-circle arc.
            double bulge = Math.Tan((22.5 / 180) * Math.PI);
            double toolRadius = 5;
            // The radius is half the diameter of the first CTool whose Number equals ToolNo; it
            // stays 5 when none matches.
            CTool curTool = CTool.Tools.FirstOrDefault(t => t.Number == dovetailParam.ToolNo);
            if (curTool != null)
            {
                toolRadius = curTool.Diameter / 2;
            }
            // A TypeC male gets square corners: with reduceLen 0 the third point equals the second
            // and the fourth equals the fifth. Other types round by the tool radius, and newWidth
            // is where the rounding starts.
            double reduceLen = dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeC && dovetailParam.IsMale ? 0 : toolRadius;
            double newWidth = dovetailParam.Width - reduceLen;
            // First and sixth points lie on the edge line at 0, second and fifth at newWidth, and
            // third and fourth on top at Width.
            firstPoint.Y = 0;
            secondPoint.Y = newWidth;
            fifthPoint.Y = secondPoint.Y;
            sixthPoint.Y = 0;
            thirdPoint.Y = dovetailParam.Width;
            fourthPoint.Y = dovetailParam.Width;
            if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
            {
                firstPoint.X = panelLength - distanceToEdge;
                secondPoint.X = firstPoint.X;
                fifthPoint.X = secondPoint.X - dovetailParam.Length;
                sixthPoint.X = fifthPoint.X;
                thirdPoint.X = secondPoint.X - reduceLen;
                fourthPoint.X = fifthPoint.X + reduceLen;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
            {
                // Trace for ArrowFace FaceSide3, distanceToEdge 30, Length 40, Width 18, radius 5:
                // (30,0), (30,13), (35,18), (65,18), (70,13), (70,0). The bulge is negated in the
                // cases that count up from 0, so its sign follows the traversal direction.
                firstPoint.X = distanceToEdge;
                secondPoint.X = firstPoint.X;
                fifthPoint.X = secondPoint.X + dovetailParam.Length;
                sixthPoint.X = fifthPoint.X;
                thirdPoint.X = secondPoint.X + reduceLen;
                fourthPoint.X = fifthPoint.X - reduceLen;
                bulge *= -1;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
            {
                firstPoint.X = distanceToEdge;
                secondPoint.X = firstPoint.X;
                fifthPoint.X = secondPoint.X + dovetailParam.Length;
                sixthPoint.X = fifthPoint.X;
                thirdPoint.X = secondPoint.X + reduceLen;
                fourthPoint.X = fifthPoint.X - reduceLen;
                bulge *= -1;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
            {
                firstPoint.X = panelLength - distanceToEdge;
                secondPoint.X = firstPoint.X;
                fifthPoint.X = secondPoint.X - dovetailParam.Length;
                sixthPoint.X = fifthPoint.X;
                thirdPoint.X = secondPoint.X - reduceLen;
                fourthPoint.X = fifthPoint.X + reduceLen;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
            {
                firstPoint.X = panelWidth - distanceToEdge;
                secondPoint.X = firstPoint.X;
                fifthPoint.X = secondPoint.X - dovetailParam.Length;
                sixthPoint.X = fifthPoint.X;
                thirdPoint.X = secondPoint.X - reduceLen;
                fourthPoint.X = fifthPoint.X + reduceLen;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
            {
                firstPoint.X = distanceToEdge;
                secondPoint.X = firstPoint.X;
                fifthPoint.X = secondPoint.X + dovetailParam.Length;
                sixthPoint.X = fifthPoint.X;
                thirdPoint.X = secondPoint.X + reduceLen;
                fourthPoint.X = fifthPoint.X - reduceLen;
                bulge *= -1;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
            {
                firstPoint.X = distanceToEdge;
                secondPoint.X = firstPoint.X;
                fifthPoint.X = secondPoint.X + dovetailParam.Length;
                sixthPoint.X = fifthPoint.X;
                thirdPoint.X = secondPoint.X + reduceLen;
                fourthPoint.X = fifthPoint.X - reduceLen;
                bulge *= -1;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
            {
                firstPoint.X = panelWidth - distanceToEdge;
                secondPoint.X = firstPoint.X;
                fifthPoint.X = secondPoint.X - dovetailParam.Length;
                sixthPoint.X = fifthPoint.X;
                thirdPoint.X = secondPoint.X - reduceLen;
                fourthPoint.X = fifthPoint.X + reduceLen;
            }
            // The bulge is on the second and fourth points, the starts of the two arc segments.
            verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
            verts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y, bulge));
            verts.Add(new LwPolylineVertex(thirdPoint.X, thirdPoint.Y));
            verts.Add(new LwPolylineVertex(fourthPoint.X, fourthPoint.Y, bulge));
            verts.Add(new LwPolylineVertex(fifthPoint.X, fifthPoint.Y));
            verts.Add(new LwPolylineVertex(sixthPoint.X, sixthPoint.Y));
            return verts;
        }

        /// <summary>
        /// Public profile for TypeB tenons in local coordinates, with X from 0 to Length and Y
        /// through panelThickness. Other types return an empty list. needClosed repeats the first
        /// point at the end; pass false for an open profile.
        /// </summary>
        public static List<LwPolylineVertex> GetVertexesFromSide3D(DoorDovetailParam dovetailParam, double panelThickness, bool needClosed = true)
        {
            List<LwPolylineVertex> verts = new List<LwPolylineVertex>();
            // Male: when ZDirDatumFace is FaceSide5 or FaceSide6 the profile rises from 0 to Width
            // with a negated bulge; otherwise it hangs from panelThickness down to panelThickness
            // - Width. The top corners are rounded by the tool radius, 5 when no tool matches.
            if (dovetailParam.IsMale && dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeB)
            {
                Vector2 firstPoint = new Vector2();
                Vector2 secondPoint = new Vector2();
                Vector2 thirdPoint = new Vector2();
                Vector2 forthPoint = new Vector2();
                Vector2 fifthPoint = new Vector2();
                Vector2 sixthPoint = new Vector2();
                double bulge = Math.Tan((22.5 / 180) * Math.PI);
                double toolRadius = 5;
                CTool curTool = CTool.Tools.FirstOrDefault(t => t.Number == dovetailParam.ToolNo);
                if (curTool != null)
                {
                    toolRadius = curTool.Diameter / 2;
                }
                double slotRadius = toolRadius;
                double slotWidthFloat = dovetailParam.Width - slotRadius;
                if (dovetailParam.ZDirDatumFace == OperatePlaneFlags.FaceSide6 || dovetailParam.ZDirDatumFace == OperatePlaneFlags.FaceSide5)
                {
                    firstPoint = new Vector2(0, 0);
                    secondPoint = new Vector2(0, slotWidthFloat);
                    thirdPoint = new Vector2(secondPoint.X + slotRadius, slotWidthFloat + slotRadius);
                    fifthPoint = new Vector2(dovetailParam.Length, slotWidthFloat);
                    forthPoint = new Vector2(fifthPoint.X - slotRadius, slotWidthFloat + slotRadius);
                    sixthPoint = new Vector2(dovetailParam.Length, 0);
                    bulge *= -1;
                }
                else
                {
                    firstPoint = new Vector2(0, panelThickness);
                    secondPoint = new Vector2(0, panelThickness - slotWidthFloat);
                    thirdPoint = new Vector2(secondPoint.X + slotRadius, panelThickness - slotWidthFloat - slotRadius);
                    fifthPoint = new Vector2(dovetailParam.Length, panelThickness - slotWidthFloat);
                    forthPoint = new Vector2(fifthPoint.X - slotRadius, panelThickness - slotWidthFloat - slotRadius);
                    sixthPoint = new Vector2(dovetailParam.Length, panelThickness);
                }
                verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
                verts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y, bulge));
                verts.Add(new LwPolylineVertex(thirdPoint.X, thirdPoint.Y));
                verts.Add(new LwPolylineVertex(forthPoint.X, forthPoint.Y, bulge));
                verts.Add(new LwPolylineVertex(fifthPoint.X, fifthPoint.Y));
                verts.Add(new LwPolylineVertex(sixthPoint.X, sixthPoint.Y));
                if (needClosed)
                {
                    verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
                }
            }
            else if (!dovetailParam.IsMale && dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeB)
            {
                Vector2 firstPoint = new Vector2();
                Vector2 secondPoint = new Vector2();
                Vector2 thridPoint = new Vector2();
                Vector2 fourthPoint = new Vector2();
                Vector2 fivthPoint = new Vector2();
                Vector2 sixthPoint = new Vector2();
                double bulge = Math.Tan((22.5 / 180) * Math.PI);
                double toolRadius = 5;
                CTool curTool = CTool.Tools.FirstOrDefault(t => t.Number == dovetailParam.ToolNo);
                if (curTool != null)
                {
                    toolRadius = curTool.Diameter / 2;
                }
                if (dovetailParam.Angle < 90)// 如果是图纸上修改角度只有这里判断以前生成的会有问题. 角度只有前面的界面输入时存在
                {
                    toolRadius = toolRadius - dovetailParam.Depth * Math.Cos(dovetailParam.Angle * Math.PI / 180);
                }
                // Female: the corner radius is the tool radius, reduced below 90 degrees by Depth
                // times cos(Angle); radius 6, Depth 5 and 60 degrees give 3.5. The profile always
                // rises from 0, and Width - radius is where the rounding starts.
                double slotRadius = toolRadius;
                double slotWidthFloat = dovetailParam.Width - slotRadius;
                firstPoint = new Vector2(0, 0);
                secondPoint = new Vector2(0, slotWidthFloat);
                thridPoint = new Vector2(slotRadius, slotWidthFloat + slotRadius);
                fourthPoint = new Vector2(dovetailParam.Length - slotRadius, slotWidthFloat + slotRadius);
                fivthPoint = new Vector2(dovetailParam.Length, slotWidthFloat);
                sixthPoint = new Vector2(dovetailParam.Length, 0);
                bulge *= -1;
                verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
                verts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y, bulge));
                // When Length is no more than twice the radius plus 0.00005, the two arcs meet.
                // Only the single top point is kept, carrying the bulge into the fifth point:
                // Length 7 and radius 3.5 leave just (3.5, Width).
                if (dovetailParam.Length > (slotRadius * 2 + 0.00005))
                {
                    verts.Add(new LwPolylineVertex(thridPoint.X, thridPoint.Y));
                    verts.Add(new LwPolylineVertex(fourthPoint.X, fourthPoint.Y, bulge));
                }

                else
                {
                    verts.Add(new LwPolylineVertex(thridPoint.X, thridPoint.Y, bulge));
                }
                verts.Add(new LwPolylineVertex(fivthPoint.X, fivthPoint.Y));
                verts.Add(new LwPolylineVertex(sixthPoint.X, sixthPoint.Y));
                if (needClosed)
                {
                    verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
                }
            }
            return verts;
        }

        #endregion

        #region 梯形燕尾的顶点计算

        /// <summary>
        /// Top outline of a straight female slot as six points. It goes in from the edge at the
        /// slot start, through a rounded corner, along the far side at Width, through a second
        /// rounded corner, and back out at the slot end. The slot spans trapezoidLen along the edge
        /// and Width across it.
        /// </summary>
        private static List<LwPolylineVertex> GetVertexesFromUpForFemale(DoorDovetailParam dovetailParam, double distanceToEdge
            , double panelMinX, double panelMinY, double panelMaxX, double panelMaxY)
        {
            List<LwPolylineVertex> verts = new List<LwPolylineVertex>();
            Vector2 firstPoint = new Vector2();
            Vector2 secondPoint = new Vector2();
            Vector2 thirdPoint = new Vector2();
            Vector2 fourthPoint = new Vector2();
            Vector2 fifthPoint = new Vector2();
            Vector2 sixthPoint = new Vector2();

            double bulge = Math.Tan((22.5 / 180) * Math.PI);
            // trapezoidLen, Length minus two flank runs, is the slot length on the edge; Depth 10
            // at 45 degrees and Length 40 give 20.
            double trapezoidDistance = dovetailParam.Depth / Math.Tan((dovetailParam.Angle * Math.PI / 180));
            double trapezoidLen = dovetailParam.Length - 2 * trapezoidDistance;

            double toolRadius = 5;
            CTool curTool = CTool.Tools.FirstOrDefault(t => t.Number == dovetailParam.ToolNo);
            if (curTool != null)
            {
                toolRadius = curTool.Diameter / 2;
            }
            // The corner radius is the tool radius, 5 when no CTool matches ToolNo. reduceWidth is
            // the straight part of the sides, Width - radius.
            double slotRadius = toolRadius;
            double slotWidthFloat = dovetailParam.Width - slotRadius;
            double reduceLen = trapezoidLen;
            double reduceWidth = slotWidthFloat;
            // Trace for FaceSide1, ArrowFace FaceSide3, minimum corner 0, distanceToEdge 40,
            // trapezoidLen 20, Width 18, radius 5: (40,0), (40,13), (45,18), (55,18), (60,13),
            // (60,0). An unhandled Direction or ArrowFace leaves those coordinates at 0.
            switch (dovetailParam.Direction)
            {
                case OperatePlaneFlags.FaceSide2:
                    firstPoint.Y = panelMaxY;
                    secondPoint.Y = panelMaxY - reduceWidth;
                    thirdPoint.Y = secondPoint.Y;
                    fourthPoint.Y = firstPoint.Y;
                    fifthPoint.Y = secondPoint.Y - slotRadius;
                    sixthPoint.Y = fifthPoint.Y;
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                    {
                        firstPoint.X = panelMaxX - distanceToEdge;
                        secondPoint.X = firstPoint.X;
                        thirdPoint.X = secondPoint.X - reduceLen;
                        fourthPoint.X = thirdPoint.X;
                        fifthPoint.X = secondPoint.X - slotRadius;
                        sixthPoint.X = thirdPoint.X + slotRadius;
                        bulge *= -1;
                    }
                    else if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
                    {
                        firstPoint.X = panelMinX + distanceToEdge;
                        secondPoint.X = firstPoint.X;
                        thirdPoint.X = secondPoint.X + reduceLen;
                        fourthPoint.X = thirdPoint.X;
                        fifthPoint.X = secondPoint.X + slotRadius;
                        sixthPoint.X = thirdPoint.X - slotRadius;
                    }
                    break;
                case OperatePlaneFlags.FaceSide1:
                    firstPoint.Y = panelMinY;
                    secondPoint.Y = panelMinY + reduceWidth;
                    thirdPoint.Y = secondPoint.Y;
                    fourthPoint.Y = firstPoint.Y;
                    fifthPoint.Y = secondPoint.Y + slotRadius;
                    sixthPoint.Y = fifthPoint.Y;
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                    {
                        firstPoint.X = panelMaxX - distanceToEdge;
                        secondPoint.X = firstPoint.X;
                        thirdPoint.X = secondPoint.X - reduceLen;
                        fourthPoint.X = thirdPoint.X;
                        fifthPoint.X = secondPoint.X - slotRadius;
                        sixthPoint.X = thirdPoint.X + slotRadius;
                    }
                    else if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
                    {
                        firstPoint.X = panelMinX + distanceToEdge;
                        secondPoint.X = firstPoint.X;
                        thirdPoint.X = secondPoint.X + reduceLen;
                        fourthPoint.X = thirdPoint.X;
                        fifthPoint.X = secondPoint.X + slotRadius;
                        sixthPoint.X = thirdPoint.X - slotRadius;
                        bulge *= -1;
                    }
                    break;
                case OperatePlaneFlags.FaceSide3:
                    firstPoint.X = panelMinX;
                    secondPoint.X = panelMinX + reduceWidth;
                    thirdPoint.X = secondPoint.X;
                    fourthPoint.X = firstPoint.X;
                    fifthPoint.X = secondPoint.X + slotRadius;
                    sixthPoint.X = fifthPoint.X;
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                    {
                        firstPoint.Y = panelMinY + distanceToEdge;
                        secondPoint.Y = firstPoint.Y;
                        thirdPoint.Y = secondPoint.Y + reduceLen;
                        fourthPoint.Y = thirdPoint.Y;
                        fifthPoint.Y = secondPoint.Y + slotRadius;
                        sixthPoint.Y = thirdPoint.Y - slotRadius;
                    }
                    else if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
                    {
                        firstPoint.Y = panelMaxY - distanceToEdge;
                        secondPoint.Y = firstPoint.Y;
                        thirdPoint.Y = secondPoint.Y - reduceLen;
                        fourthPoint.Y = thirdPoint.Y;
                        fifthPoint.Y = secondPoint.Y - slotRadius;
                        sixthPoint.Y = thirdPoint.Y + slotRadius;
                        bulge *= -1;
                    }
                    break;
                case OperatePlaneFlags.FaceSide4:
                    firstPoint.X = panelMaxX;
                    secondPoint.X = panelMaxX - reduceWidth;
                    thirdPoint.X = secondPoint.X;
                    fourthPoint.X = firstPoint.X;
                    fifthPoint.X = secondPoint.X - slotRadius;
                    sixthPoint.X = fifthPoint.X;
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                    {
                        firstPoint.Y = panelMinY + distanceToEdge;
                        secondPoint.Y = firstPoint.Y;
                        thirdPoint.Y = secondPoint.Y + reduceLen;
                        fourthPoint.Y = thirdPoint.Y;
                        fifthPoint.Y = secondPoint.Y + slotRadius;
                        sixthPoint.Y = thirdPoint.Y - slotRadius;
                        bulge *= -1;
                    }
                    else if (dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
                    {
                        firstPoint.Y = panelMaxY - distanceToEdge;
                        secondPoint.Y = firstPoint.Y;
                        thirdPoint.Y = secondPoint.Y - reduceLen;
                        fourthPoint.Y = thirdPoint.Y;
                        fifthPoint.Y = secondPoint.Y - slotRadius;
                        sixthPoint.Y = thirdPoint.Y + slotRadius;
                    }
                    break;
            }
            // Points are emitted in path order first, second, fifth, sixth, third, fourth, not in
            // name order. The bulges on second and sixth start the two corner arcs, and the bulge
            // sign varies by case so that each arc follows its traversal direction.
            verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
            verts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y, bulge));
            verts.Add(new LwPolylineVertex(fifthPoint.X, fifthPoint.Y));
            verts.Add(new LwPolylineVertex(sixthPoint.X, sixthPoint.Y, bulge));
            verts.Add(new LwPolylineVertex(thirdPoint.X, thirdPoint.Y));
            verts.Add(new LwPolylineVertex(fourthPoint.X, fourthPoint.Y));
            return verts;
        }

        /// <summary>
        /// 获得侧面打钻坐标
        /// </summary>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <param name="distanceToEdge">与方向边的距离</param>
        /// <param name="panelLength">The panel length.</param>
        /// <param name="panelWidth">The panel width.</param>
        /// <returns>侧面打钻坐标</returns>
        private static List<LwPolylineVertex> GetVertexesFromSideForFemale(DoorDovetailParam dovetailParam, double distanceToEdge
            , double panelLength, double panelWidth, double panelHeight)
        {
            // Side profile of a female slot: a trapezoid Depth deep from face CurFace that is
            // trapezoidLen wide at the face and Length wide at Depth. The four points are face,
            // depth, depth, face, with no clamping.
            List<LwPolylineVertex> verts = new List<LwPolylineVertex>();
            Vector2 firstPoint = new Vector2();
            Vector2 secondPoint = new Vector2();
            Vector2 thirdPoint = new Vector2();
            Vector2 fourthPoint = new Vector2();
            
            double trapezoidDistance = dovetailParam.Depth / Math.Tan((dovetailParam.Angle * Math.PI / 180));
            // intervalDistance here is simply Length, the slot width at full depth.
            double intervalDistance = dovetailParam.Length;
            double trapezoidLen = dovetailParam.Length - 2 * trapezoidDistance;
            // CurFace FaceSide5 profiles run down from panelHeight and FaceSide6 profiles up from
            // 0; any other face leaves every Y at 0.
            if (dovetailParam.CurFace == OperatePlaneFlags.FaceSide5)
            {
                firstPoint.Y = panelHeight;
                secondPoint.Y = panelHeight - dovetailParam.Depth;
                thirdPoint.Y = secondPoint.Y;
                fourthPoint.Y = firstPoint.Y;
            }
            else if (dovetailParam.CurFace == OperatePlaneFlags.FaceSide6)
            {
                firstPoint.Y = 0;
                secondPoint.Y = dovetailParam.Depth;
                thirdPoint.Y = secondPoint.Y;
                fourthPoint.Y = firstPoint.Y;
            }
            // distanceToEdge is the slot middle. For FaceSide1 with ArrowFace FaceSide3 at 50,
            // trapezoidLen 20 and run 10, the points are 40 at the face, 30 and 70 at Depth, and
            // 60 at the face. Cases counting down from Length or Width mirror this.
            if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
            {
                firstPoint.X = panelLength - distanceToEdge + 0.5 * trapezoidLen;
                secondPoint.X = firstPoint.X + trapezoidDistance;
                thirdPoint.X = secondPoint.X - intervalDistance;
                fourthPoint.X = thirdPoint.X + trapezoidDistance;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
            {
                firstPoint.X = distanceToEdge - 0.5 * trapezoidLen;
                secondPoint.X = firstPoint.X - trapezoidDistance;
                thirdPoint.X = secondPoint.X + intervalDistance;
                fourthPoint.X = thirdPoint.X - trapezoidDistance;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
            {
                firstPoint.X = distanceToEdge - 0.5 * trapezoidLen;
                secondPoint.X = firstPoint.X - trapezoidDistance;
                thirdPoint.X = secondPoint.X + intervalDistance;
                fourthPoint.X = thirdPoint.X - trapezoidDistance;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
            {
                firstPoint.X = panelLength - distanceToEdge + 0.5 * trapezoidLen;
                secondPoint.X = firstPoint.X + trapezoidDistance;
                thirdPoint.X = secondPoint.X - intervalDistance;
                fourthPoint.X = thirdPoint.X + trapezoidDistance;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
            {
                firstPoint.X = panelWidth - distanceToEdge + 0.5 * trapezoidLen;
                secondPoint.X = firstPoint.X + trapezoidDistance;
                thirdPoint.X = secondPoint.X - intervalDistance;
                fourthPoint.X = thirdPoint.X + trapezoidDistance;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
            {
                firstPoint.X = distanceToEdge - 0.5 * trapezoidLen;
                secondPoint.X = firstPoint.X - trapezoidDistance;
                thirdPoint.X = secondPoint.X + intervalDistance;
                fourthPoint.X = thirdPoint.X - trapezoidDistance;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
            {
                firstPoint.X = distanceToEdge - 0.5 * trapezoidLen;
                secondPoint.X = firstPoint.X - trapezoidDistance;
                thirdPoint.X = secondPoint.X + intervalDistance;
                fourthPoint.X = thirdPoint.X - trapezoidDistance;
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
            {
                firstPoint.X = panelWidth - distanceToEdge + 0.5 * trapezoidLen;
                secondPoint.X = firstPoint.X + trapezoidDistance;
                thirdPoint.X = secondPoint.X - intervalDistance;
                fourthPoint.X = thirdPoint.X + trapezoidDistance;
            }
            verts.Add(new LwPolylineVertex(firstPoint.X, firstPoint.Y));
            verts.Add(new LwPolylineVertex(secondPoint.X, secondPoint.Y));
            verts.Add(new LwPolylineVertex(thirdPoint.X, thirdPoint.Y));
            verts.Add(new LwPolylineVertex(fourthPoint.X, fourthPoint.Y));

            return verts;
        }

        #endregion

        #region 通用处理
        /// <summary>
        /// 获得专用值，用于编辑下保存到图纸上的出刀点和高效点
        /// </summary>
        /// <param name="dovetail">梯形直插榫/斜插榫孔</param>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <param name="panel">面板</param>
        private static void GetDovetailSpecialValue(BaseDoorDovetail dovetail, DoorDovetailParam dovetailParam,CBasePanel panel)
        {
            // Sets the feature's XMin..ZMax box. It starts from the extent of the center points,
            // then overwrites values per gender. With no center points nothing is written.
            if (dovetail.CenterPointList.Count > 0)
            {
                // lengthHalf widens the female box along the edge by half a Length beyond the
                // outermost middles.
                double lengthHalf = dovetailParam.Length / 2;
                List<Vector3> vecList = new List<Vector3>();
                foreach (Vector3 p in dovetail.CenterPointList)
                {
                    vecList.Add(p);
                }
                double vecXMin = vecList.Min(o => o.X);
                double vecXMax = vecList.Max(o => o.X);
                double vecYMin = vecList.Min(o => o.Y);
                double vecYMax = vecList.Max(o => o.Y);
                double vecZMin = vecList.Min(o => o.Z);
                double vecZMax = vecList.Max(o => o.Z);
                // Panel extents come from the outline vertices, the same bounds the straight
                // builders used.
                double panelXMin = panel.Vertexes.Min(o => o.Position.X);
                double panelXMax = panel.Vertexes.Max(o => o.Position.X);
                double panelYMin = panel.Vertexes.Min(o => o.Position.Y);
                double panelYMax = panel.Vertexes.Max(o => o.Position.Y);
                // Male: the box is the whole edge strip, Depth deep and the full thickness,
                // independent of where the centers lie.
                if (dovetailParam.IsMale)
                {
                    vecZMin = 0;
                    vecZMax = panel.Thickness;
                    if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3)
                    {
                        vecXMin = panelXMin;
                        vecXMax = panelXMin + dovetailParam.Depth;
                        vecYMin = panelYMin;
                        vecYMax = panelYMax;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4)
                    {
                        vecXMin = panelXMax - dovetailParam.Depth;
                        vecXMax = panelXMax;
                        vecYMin = panelYMin;
                        vecYMax = panelYMax;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1)
                    {
                        vecXMin = panelXMin;
                        vecXMax = panelXMax;
                        vecYMin = panelYMin;
                        vecYMax = panelYMin + dovetailParam.Depth;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2)
                    {
                        vecXMin = panelXMin;
                        vecXMax = panelXMax;
                        vecYMin = panelYMax - dovetailParam.Depth;
                        vecYMax = panelYMax;
                    }
                }
                else
                {
                    // Female Z runs from the center depth to the top for CurFace FaceSide5, or
                    // from 0 to Depth for FaceSide6; other faces keep the centers' Z range. Across
                    // the edge the box is Width deep. Along it, centers at X 50, 150 and 250 on
                    // FaceSide1 with Length 40 give X 30 to 270.
                    if (dovetailParam.CurFace == OperatePlaneFlags.FaceSide5)
                    {
                        vecZMin = vecList.Min(o => o.Z);
                        vecZMax = panel.Thickness;
                    }
                    else if (dovetailParam.CurFace == OperatePlaneFlags.FaceSide6)
                    {
                        vecZMin = 0;
                        vecZMax = dovetailParam.Depth;
                    }
                    if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3)
                    {
                        vecXMin = panelXMin;
                        vecXMax = panelXMin + dovetailParam.Width;
                        vecYMin -= lengthHalf;
                        vecYMax += lengthHalf;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4)
                    {
                        vecXMax = panelXMax;
                        vecXMin = vecXMax - dovetailParam.Width;
                        vecYMin -= lengthHalf;
                        vecYMax += lengthHalf;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1)
                    {
                        vecXMin -= lengthHalf;
                        vecXMax += lengthHalf;
                        vecYMin = panelYMin;
                        vecYMax = panelYMin + dovetailParam.Width;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2)
                    {
                        vecXMin -= lengthHalf;
                        vecXMax += lengthHalf;
                        vecYMax = panelYMax;
                        vecYMin = vecYMax - dovetailParam.Width;
                    }
                }
                // These six fields are only written inside the non-empty branch.
                dovetail.XMin = vecXMin;
                dovetail.YMin = vecYMin;
                dovetail.ZMin = vecZMin;
                dovetail.XMax = vecXMax;
                dovetail.YMax = vecYMax;
                dovetail.ZMax = vecZMax;
            }
        }

        /// <summary>
        /// 参数对应的工具是否被选择
        /// </summary>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <returns>判断</returns>
        public static bool HasSelectedTools(DoorDovetailParam dovetailParam)
        {
            // A ToolNo is always required. The oblique-slot tool is also required for a TypeD
            // female and for any TypeE, the same combinations GetDoorDovetailFromParam adds to
            // ToolsList.
            if (String.IsNullOrEmpty(dovetailParam.ToolNo))
            {
                return false;
            }
            // A TypeD male needs only the main tool.
            if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD)
            {
                if (!dovetailParam.IsMale && String.IsNullOrEmpty(dovetailParam.ToolNoObliqueSlot))
                {
                    return false;
                }
            }
            else if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE)
            {
                if (String.IsNullOrEmpty(dovetailParam.ToolNoObliqueSlot))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// 获取中间点
        /// </summary>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <returns>中间点</returns>
        private static Vector3 GetCenterPoint(DoorDovetailParam dovetailParam, double distanceToEdge, double panelMinX, double panelMinY
                , double panelMaxX, double panelMaxY, double panelHeight)
        {
            // Center of one piece at distanceToEdge along the edge. X and Y come from the measured
            // end plus an offset in from the edge, and Z from the face. A Direction and ArrowFace
            // pair outside the eight cases leaves X and Y at 0.
            Vector3 point = new Vector3();
            double floatWidth = dovetailParam.Width;
            double floatDepth = dovetailParam.Depth;
            // For male D and E, both offsets become the panel thickness, except that a TypeE with
            // positive TenonLength uses TenonLength for the Z offset.
            if ((dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD ||
                    dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE))
            {
                if (dovetailParam.IsMale) //只有公的需要变厚度
                {
                    floatWidth = panelHeight;
                    floatDepth = panelHeight;
                    if (dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE && dovetailParam.TenonLength > 0)
                    {
                        floatWidth = dovetailParam.TenonLength;
                    }
                }
            }
            // widthHaft equals floatWidth without halving. Only the female branch uses it, and
            // there floatWidth is still Width.
            double widthHaft = floatWidth;
            if (dovetailParam.IsMale)
            {
                // Male Z: D and E measure floatWidth up from 0 on ObliquePlaneFace FaceSide6 and
                // down from panelHeight otherwise. Other types do the same with Width, according
                // to ZDirDatumFace; thickness 18, Width 10 and FaceSide5 give Z 8.
                if ((dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeD ||
                    dovetailParam.StraightDowelType == (int)TenonTypeEnum.TypeE))
                {
                    if (dovetailParam.ObliquePlaneFace == OperatePlaneFlags.FaceSide6)
                    {
                        point.Z = floatWidth;
                    }
                    else
                    {
                        point.Z = panelHeight - floatWidth;
                    }
                }
                else if (dovetailParam.ZDirDatumFace == OperatePlaneFlags.FaceSide5)
                {
                    point.Z = panelHeight - floatWidth;
                }
                else
                {
                    point.Z = floatWidth;
                }
                // Along the edge, X or Y is distanceToEdge from the measured end; across it, the
                // offset is floatDepth in from the edge. FaceSide1 measured from maximum X 600 at
                // 50 with depth 18 gives (550, minimum Y + 18).
                if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                {                   
                    point.X = panelMaxX - distanceToEdge;
                    point.Y = panelMinY + floatDepth;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
                {
                    point.X = panelMinX + distanceToEdge;
                    point.Y = panelMinY + floatDepth;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                {
                    point.X = panelMaxX - distanceToEdge;
                    point.Y = panelMaxY - floatDepth;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
                {
                    point.X = panelMinX + distanceToEdge;
                    point.Y = panelMaxY - floatDepth;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                {
                    point.Y = panelMinY + distanceToEdge;
                    point.X = panelMinX + floatDepth;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
                {
                    point.Y = panelMaxY - distanceToEdge;
                    point.X = panelMinX + floatDepth;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                {
                    point.Y = panelMinY + distanceToEdge;
                    point.X = panelMaxX - floatDepth;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
                {
                    point.Y = panelMaxY - distanceToEdge;
                    point.X = panelMaxX - floatDepth;
                }
            }
            else
            {
                // Female Z is Depth below the top for CurFace FaceSide5, Depth above the bottom
                // for FaceSide6, and 0 otherwise. Width 18, Depth 10, thickness 18, CurFace
                // FaceSide5, FaceSide1 with ArrowFace FaceSide3 at 50 give (50, minimum Y + 18,
                // 8).
                if (dovetailParam.CurFace == OperatePlaneFlags.FaceSide5)
                {
                    point.Z = panelHeight - dovetailParam.Depth;
                }
                else if (dovetailParam.CurFace == OperatePlaneFlags.FaceSide6)
                {
                    point.Z = dovetailParam.Depth;
                }
                if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                {
                    point.X = panelMaxX - distanceToEdge;
                    point.Y = panelMinY + widthHaft;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
                {
                    point.X = panelMinX + distanceToEdge;
                    point.Y = panelMinY + widthHaft;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                {
                    point.X = panelMaxX - distanceToEdge;
                    point.Y = panelMaxY - widthHaft;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
                {
                    point.X = panelMinX + distanceToEdge;
                    point.Y = panelMaxY - widthHaft;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                {
                    point.Y = panelMinY + distanceToEdge;
                    point.X = panelMinX + widthHaft;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
                {
                    point.Y = panelMaxY - distanceToEdge;
                    point.X = panelMinX + widthHaft;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                {
                    point.Y = panelMinY + distanceToEdge;
                    point.X = panelMaxX - widthHaft;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
                {
                    point.Y = panelMaxY - distanceToEdge;
                    point.X = panelMaxX - widthHaft;
                }
            }
            return point;
        }

        /// <summary>
        /// Returns exactly TenonCount centers at Distance plus whole multiples of IntervalDistance.
        /// These are the middles of the outlines the oblique builders start half a Length earlier.
        /// A zero or negative count gives an empty list.
        /// </summary>
        private static List<Vector3> GetCenterPointForOblique(CBasePanel panel, DoorDovetailParam dovetailParam
            , double upToDownLen, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY)
        {
            List<Vector3> points = new List<Vector3>();
            double curLen = 0;
            while (points.Count < dovetailParam.TenonCount)
            {
                Vector3 curPoint = GetCenterPoint(dovetailParam,
                    dovetailParam.Distance + curLen,
                    panelMinX, panelMinY, panelMaxX, panelMaxY,
                    panel.Thickness);
                points.Add(curPoint);
                curLen += dovetailParam.IntervalDistance;
            }
            return points;
        }
        /// <summary>
        /// 更改中心点
        /// </summary>
        /// <param name="dovetailParam">The dovetail param.</param>
        /// <param name="centerPointOlds">原来的中心点列表</param>
        public static List<Vector3> UpdateCenterPoint(DoorDovetailParam dovetailParam, List<Vector3> centerPointOlds, double toolRadius)
        {
            // Returns new points derived from existing centers and a tool radius. Male: X and Y
            // are kept and Z becomes Width - toolRadius (18 and 5 give 13). Female: Z is kept and
            // toolRadius is added to Y on FaceSide1/2 or to X on FaceSide3/4. A pair outside the
            // eight cases leaves X and Y at 0.
            List<Vector3> centerPoints = new List<Vector3>();
            double widthHaft = dovetailParam.Width - toolRadius;
            double depthHaft = toolRadius;
            if (dovetailParam.IsMale)
            {
                foreach (Vector3 cenPoint in centerPointOlds)
                {
                    Vector3 point = new Vector3();
                    point.Z = widthHaft;
                    point.X = cenPoint.X;
                    point.Y = cenPoint.Y;
                    centerPoints.Add(point);
                }
            }
            else
            {
                foreach (Vector3 cenPoint in centerPointOlds)
                {
                    Vector3 point = new Vector3();
                    point.Z = cenPoint.Z;
                    // The shift is positive along the axis across the edge, and ArrowFace does not
                    // change it.
                    if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                    {
                        point.X = cenPoint.X;
                        point.Y = cenPoint.Y + depthHaft;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
                    {
                        point.X = cenPoint.X;
                        point.Y = cenPoint.Y + depthHaft;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide4)
                    {
                        point.X = cenPoint.X;
                        point.Y = cenPoint.Y + depthHaft;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide3)
                    {
                        point.X = cenPoint.X;
                        point.Y = cenPoint.Y + depthHaft;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                    {
                        point.Y = cenPoint.Y;
                        point.X = cenPoint.X + depthHaft;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
                    {
                        point.Y = cenPoint.Y;
                        point.X = cenPoint.X + depthHaft;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide1)
                    {
                        point.Y = cenPoint.Y;
                        point.X = cenPoint.X + depthHaft;
                    }
                    else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4 && dovetailParam.ArrowFace == OperatePlaneFlags.FaceSide2)
                    {
                        point.Y = cenPoint.Y;
                        point.X = cenPoint.X + depthHaft;
                    }
                    centerPoints.Add(point);
                }
            }
            return centerPoints;
        }


        #region 特殊处理：梯形直插榫的公榫孔高效点

        /// <summary>
        /// Four corners of the edge face the row sits on, spanning the whole edge and the full
        /// thickness. They are traced at Z 0, at the top, along the edge at the top, and back to Z
        /// 0. X-running edges start at minimum X, Y-running edges at maximum Y, and any other
        /// Direction returns an empty list.
        /// </summary>
        private static List<Vector3> GetPointsForMale(DoorDovetailParam dovetailParam
            , double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight)
        {
            List<Vector3> points = new List<Vector3>();

            if (dovetailParam.Direction == OperatePlaneFlags.FaceSide3)
            {
                points.Add(new Vector3(panelMinX, panelMaxY, 0));
                points.Add(new Vector3(panelMinX, panelMaxY, panelHeight));
                points.Add(new Vector3(panelMinX, panelMinY, panelHeight));
                points.Add(new Vector3(panelMinX, panelMinY, 0));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide4)
            {
                points.Add(new Vector3(panelMaxX, panelMaxY, 0));
                points.Add(new Vector3(panelMaxX, panelMaxY, panelHeight));
                points.Add(new Vector3(panelMaxX, panelMinY, panelHeight));
                points.Add(new Vector3(panelMaxX, panelMinY, 0));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide1)
            {
                
                points.Add(new Vector3(panelMinX, panelMinY, 0));
                points.Add(new Vector3(panelMinX, panelMinY, panelHeight));
                points.Add(new Vector3(panelMaxX, panelMinY, panelHeight));
                points.Add(new Vector3(panelMaxX, panelMinY, 0));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.FaceSide2)
            {                
                points.Add(new Vector3(panelMinX, panelMaxY, 0));
                points.Add(new Vector3(panelMinX, panelMaxY, panelHeight));
                points.Add(new Vector3(panelMaxX, panelMaxY, panelHeight));
                points.Add(new Vector3(panelMaxX, panelMaxY, 0));
            }


            return points;
        }
        #endregion
    }
}
