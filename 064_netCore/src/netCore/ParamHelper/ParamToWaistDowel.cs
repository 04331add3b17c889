/*
 * Builds a CBaseWaistDowel from a CWaistDowelParam and a panel. GetWaistDowelFromParam works on a
 * copy of the parameters and fills the male side first, then the female side. For each placement
 * mode (single, fixed count, fixed spacing, custom positions) it produces 3D center points and
 * matching closed preview outlines, and drops placements that overrun the edge. Side faces and
 * top/bottom faces (CurFace set) use separate center and outline formulas, with an oblique variant
 * for previews. Only after both sides are filled does GetWaistDowelSpecialValue derive the
 * bounding box, and identifiers are copied from an older object last. The remaining helpers
 * convert rotation angles to and from vectors.
 */
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Has only static methods and no fields, so every call works solely on the panel, parameter
    /// and dowel objects passed in.
    /// </summary>
    public class ParamToWaistDowel
    {
        /// <summary>
        /// 根据 套腰榫参数 获取套腰榫项
        /// </summary>
        /// <param name="panel">封板对象</param>
        /// <param name="waistDowelParamSource">套腰榫参数</param>
        /// <param name="sourceWaistDowel">旧的套腰榫项</param>
        /// <returns></returns>
        public static CBaseWaistDowel GetWaistDowelFromParam(CBasePanel panel, CWaistDowelParam waistDowelParamSource, CBaseWaistDowel sourceWaistDowel = null)
        {
            // A new object is built on every call. An older dowel passed as sourceWaistDowel only
            // lends its identifiers at the end, so none of its geometry carries over.
            CBaseWaistDowel newWaistDowel = new CBaseWaistDowel();
            // RotateAngleNormal, MachineId and ParentMachineId are later written into the object
            // returned by DeepCopy, not into waistDowelParamSource. That returned object is the
            // one assigned to ParamObj.
            CWaistDowelParam waistDowelParam = ObjectHelper.DeepCopy(waistDowelParamSource);
            // Plane priority runs in three steps. Direction is the default, a set CurFace replaces
            // it, and a set ObliquePlaneFace replaces both because it is checked last. Example:
            // Direction Left with CurFace Up and ObliquePlaneFace NULL gives Up.
            newWaistDowel.OperatePlane = waistDowelParam.Direction;
            if (waistDowelParam.CurFace != OperatePlaneFlags.NULL)
            {
                newWaistDowel.OperatePlane = waistDowelParam.CurFace;
            }
            if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.NULL)
            {
                newWaistDowel.OperatePlane = waistDowelParam.ObliquePlaneFace;
            }
            // IsUnprocessed here and ProcessStatus below are both derived from IsProcess and must
            // stay in step. IsProcess true gives IsUnprocessed false and ProcessFlags.NULL, while
            // false gives true and ProcessFlags.UnProcess.
            newWaistDowel.IsUnprocessed = !waistDowelParam.IsProcess;
            newWaistDowel.BindParentCamObj = false;
            // An empty MachineId keeps the GuIdCode the new object was constructed with. Either
            // way, both parent identifiers are then set equal to it, so the dowel is its own
            // parent unless a source dowel replaces them at the end.
            if (!String.IsNullOrEmpty(waistDowelParam.MachineId))
            {
                newWaistDowel.GuIdCode = waistDowelParam.MachineId;
            }
            newWaistDowel.ParentGuIdCode = newWaistDowel.GuIdCode;
            newWaistDowel.ParentMainGuIdCode = newWaistDowel.GuIdCode;
            newWaistDowel.ParamObj = waistDowelParam;
            newWaistDowel.MachineStyle = netModel.Enum.MachineStyleEnum.MachineWaistDowel;//套腰榫标识
            newWaistDowel.ProcessStatus = waistDowelParam.IsProcess ? ProcessFlags.NULL : ProcessFlags.UnProcess;
            // Span along the edge: Width for Left and Right, Length for Front and Back. It is used
            // by the count and spacing modes, and the female fixed-count mode shrinks it.
            double panelWidth = (waistDowelParam.Direction == OperatePlaneFlags.Right || waistDowelParam.Direction == OperatePlaneFlags.Left) ? panel.Width : panel.Length;
            // Male side. ToolsList collects the tools of both sides. ToolNo and Depth set in this
            // block are overwritten by the female block when both sides are enabled.
            if (waistDowelParam.IsEnableForMale)
            {
                // Clearing ensures no earlier shape sits under the keys that shapeNumber hands out
                // from 1.
                newWaistDowel.DicShowVertexesForMale.Clear();
                // Points holds the four corners of the whole edge face from GetPointsForMale,
                // regardless of how many placements follow.
                newWaistDowel.Points = GetPointsForMale(waistDowelParam, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness);
                // This vector is stored on the copied parameters because
                // GetVertexesForShowFromParam reads RotateAngleNormal back from them when it tilts
                // a side-face outline. It therefore has to be set before any outline of this side
                // is built.
                waistDowelParam.MaleTenonParam.RotateAngleNormal = GetVector3(waistDowelParam.CurFace, waistDowelParam.Direction, waistDowelParam.MaleTenonParam.RotateAngle);//获取旋转Vector3
                // shapeNumber is the outline key for each placement and only advances when a
                // placement is accepted. Keys therefore stay consecutive even when some positions
                // are dropped.
                int shapeNumber = 1;
                newWaistDowel.ToolNo = waistDowelParam.MaleTenonParam.ToolNo;//只使用公榫的刀具
                newWaistDowel.Depth = waistDowelParam.MaleTenonParam.Depth;//只使用公榫的刀具
                // A tool number is added only if it is non-empty and not already listed, so a tool
                // shared by the male and female sides appears once.
                if (!String.IsNullOrEmpty(waistDowelParam.MaleTenonParam.ToolNo) && !newWaistDowel.ToolsList.Contains(waistDowelParam.MaleTenonParam.ToolNo))
                {
                    newWaistDowel.ToolsList.Add(waistDowelParam.MaleTenonParam.ToolNo);
                }
                // Single mode places one shape whose center is halfway along the edge and whose
                // outline spans the whole edge. The bounds result is ignored here, so this point
                // is always added.
                if (waistDowelParam.IsCreateSingleMale)//水平方向生成单个孔
                {
                    // This picks Length for Front/Back and Width otherwise, the same span as
                    // panelWidth above. Example: a Front edge of a panel with Length 800 gives a
                    // center at distance 400 from either end and an outline 800 long.
                    double panelLength = (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back) ? panel.Length : panel.Width;
                    Vector3 centerPoint;
                    GetCenterPointFromUpDistance(waistDowelParam, waistDowelParam.MaleTenonParam, panelLength / 2, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness, true, out centerPoint);
                    newWaistDowel.CenterPointListForMale.Add(centerPoint);
                    // Radius 0 keeps square corners on the full-span outline. The key is 1,
                    // because this branch never advances shapeNumber.
                    newWaistDowel.DicShowVertexesForMale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, panelLength / 2, panelLength, waistDowelParam.MaleTenonParam.Width, 0, false, true));
                }
                else
                {
                    if (waistDowelParam.MaleTenonParam.CreateType == 1)//根据X方向固定数量创建
                    {
                        // Fixed-count mode spreads Amount placements evenly from DistanceXUp to
                        // the span minus DistanceXDown. Example: span 600, DistanceXUp 50,
                        // DistanceXDown 50 and Amount 3 give maleSpanWidth 500, offsetX 250, and
                        // center distances 50, 300 and 550.
                        double maleSpanWidth = panelWidth - waistDowelParam.MaleTenonParam.DistanceXDown - waistDowelParam.MaleTenonParam.DistanceXUp;
                        // With Amount 1 the step is 0, so the single placement sits at
                        // DistanceXUp. With Amount 0 or less, the loop below runs no times.
                        double offsetX = waistDowelParam.MaleTenonParam.Amount > 1 ? maleSpanWidth / (waistDowelParam.MaleTenonParam.Amount - 1) : 0;
                        for (int i = 0; i < waistDowelParam.MaleTenonParam.Amount; i++)
                        {
                            double tempoffsetX = offsetX * i;
                            Vector3 centerPoint;
                            // The distance passed is the shape's center. If the half-length
                            // overruns the panel along the edge, the call returns false and the
                            // placement is skipped: no point, no outline and no key.
                            if (GetCenterPointFromUpDistance(waistDowelParam, waistDowelParam.MaleTenonParam, waistDowelParam.MaleTenonParam.DistanceXUp + tempoffsetX, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness, true, out centerPoint))
                            {
                                newWaistDowel.CenterPointListForMale.Add(centerPoint);
                                newWaistDowel.DicShowVertexesForMale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, waistDowelParam.MaleTenonParam.DistanceXUp + tempoffsetX, waistDowelParam.MaleTenonParam.Length, waistDowelParam.MaleTenonParam.Width, waistDowelParam.MaleTenonParam.Radius, false, true));
                                shapeNumber++;
                            }
                        }
                    }
                    else if (waistDowelParam.MaleTenonParam.CreateType == 2)//根据自定义间隔创建
                    {
                        // Spacing mode steps from the up distance until the position passes the
                        // edge span. A spacing that is not positive creates no placements.
                        for (double offsetX = 0; waistDowelParam.MaleTenonParam.SpaceBetweenHole > 0 && offsetX + waistDowelParam.MaleTenonParam.DistanceXUp <= panelWidth; offsetX = offsetX + waistDowelParam.MaleTenonParam.SpaceBetweenHole)
                        {
                            Vector3 centerPoint;
                            // Example: DistanceXUp 50, spacing 200 and span 600 give center
                            // distances 50, 250 and 450, then the next value, 650, fails the loop
                            // test. Each distance still has to pass the half-length bounds check.
                            if (GetCenterPointFromUpDistance(waistDowelParam, waistDowelParam.MaleTenonParam, waistDowelParam.MaleTenonParam.DistanceXUp + offsetX, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness, true, out centerPoint))
                            {
                                newWaistDowel.CenterPointListForMale.Add(centerPoint);
                                newWaistDowel.DicShowVertexesForMale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, waistDowelParam.MaleTenonParam.DistanceXUp + offsetX, waistDowelParam.MaleTenonParam.Length, waistDowelParam.MaleTenonParam.Width, waistDowelParam.MaleTenonParam.Radius, false, true));
                                shapeNumber++;
                            }
                        }
                    }
                    else if (waistDowelParam.MaleTenonParam.CreateType == 3)//根据自定义位置创建
                    {
                        // Custom mode uses both lists. Up positions are measured from the end the
                        // arrow face selects and are bounds-checked, and down positions then
                        // continue the same key numbering.
                        if (waistDowelParam.MaleTenonParam.CustomerUpPosCoors.Count > 0)
                        {
                            foreach (var customerPoint in waistDowelParam.MaleTenonParam.CustomerUpPosCoors)
                            {
                                Vector3 centerPoint;
                                if (GetCenterPointFromUpDistance(waistDowelParam, waistDowelParam.MaleTenonParam, customerPoint.Position, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness, true, out centerPoint))
                                {
                                    newWaistDowel.CenterPointListForMale.Add(centerPoint);
                                    newWaistDowel.DicShowVertexesForMale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, customerPoint.Position, waistDowelParam.MaleTenonParam.Length, waistDowelParam.MaleTenonParam.Width, waistDowelParam.MaleTenonParam.Radius, false, true));
                                    shapeNumber++;
                                }
                            }
                        }
                        if (waistDowelParam.MaleTenonParam.CustomerDownPosCoors.Count > 0)
                        {
                            foreach (var customerPoint in waistDowelParam.MaleTenonParam.CustomerDownPosCoors)
                            {
                                // Down positions go through GetCenterPointFromDownDistance, which
                                // measures from the opposite end and has no bounds check, so each
                                // one is always added. Its inset uses only this child's Depth, and
                                // it does not look at CurFace.
                                newWaistDowel.CenterPointListForMale.Add(GetCenterPointFromDownDistance(waistDowelParam, waistDowelParam.MaleTenonParam, customerPoint.PositionDown, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness));
                                // Passing true lets GetVertexesForShowFromParam pick the
                                // down-distance preview center for side faces. For top/bottom
                                // faces, that method overwrites the center with the up-distance
                                // plan position.
                                newWaistDowel.DicShowVertexesForMale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, customerPoint.PositionDown, waistDowelParam.MaleTenonParam.Length, waistDowelParam.MaleTenonParam.Width, waistDowelParam.MaleTenonParam.Radius, true, true));
                                shapeNumber++;
                            }
                        }
                    }
                }
            }
            // Female side. It runs after the male side, and ToolNoObliqueSlot is set only here.
            if (waistDowelParam.IsEnableForFemale)
            {
                newWaistDowel.DicShowVertexesForFemale.Clear();
                waistDowelParam.FemaleTenonParam.RotateAngleNormal = GetVector3(waistDowelParam.CurFace, waistDowelParam.Direction, waistDowelParam.FemaleTenonParam.RotateAngle);//获取旋转Vector3
                // Female keys restart at 1 in their own dictionary, independent of the male
                // numbering.
                int shapeNumber = 1;
                // When both sides are enabled, these assignments replace the male ToolNo and
                // Depth, so the object reports the female values. GetWaistDowelSpecialValue takes
                // its depths from the parameters instead.
                newWaistDowel.ToolNo = waistDowelParam.FemaleTenonParam.ToolNo;
                newWaistDowel.ToolNoObliqueSlot = waistDowelParam.FemaleTenonParam.ToolNoObliqueSlot;
                newWaistDowel.Depth = waistDowelParam.FemaleTenonParam.Depth;
                if (!String.IsNullOrEmpty(waistDowelParam.FemaleTenonParam.ToolNo) && !newWaistDowel.ToolsList.Contains(waistDowelParam.FemaleTenonParam.ToolNo))
                {
                    newWaistDowel.ToolsList.Add(waistDowelParam.FemaleTenonParam.ToolNo);
                }
                // The oblique-slot tool also joins ToolsList. GetWaistDowelSpecialValue later
                // tests ToolNoObliqueSlot to detect the female-only oblique case.
                if (!String.IsNullOrEmpty(waistDowelParam.FemaleTenonParam.ToolNoObliqueSlot) && !newWaistDowel.ToolsList.Contains(waistDowelParam.FemaleTenonParam.ToolNoObliqueSlot))
                {
                    newWaistDowel.ToolsList.Add(waistDowelParam.FemaleTenonParam.ToolNoObliqueSlot);
                }
                if (waistDowelParam.FemaleTenonParam.CreateType == 1)//根据X方向固定数量创建
                {
                    // panelWidth here is still the full edge span, because the male block does
                    // not change it.
                    panelWidth = panelWidth - waistDowelParam.FemaleTenonParam.DistanceXDown - waistDowelParam.FemaleTenonParam.DistanceXUp;
                    // Example: span 600, DistanceXUp 40, DistanceXDown 60 and Amount 5 leave 500
                    // to divide, a step of 125, and starting distances 40, 165, 290, 415 and 540.
                    double offsetX = waistDowelParam.FemaleTenonParam.Amount > 1 ? panelWidth / (waistDowelParam.FemaleTenonParam.Amount - 1) : 0;
                    for (int i = 0; i < waistDowelParam.FemaleTenonParam.Amount; i++)
                    {
                        double tempoffsetX = offsetX * i;
                        Vector3 centerPoint;
                        // The center distance adds half the female Length, so the given distance
                        // is treated as the start of the shape. The outline call below receives
                        // the distance without that half length. Example: DistanceXUp 40 and
                        // Length 60 give a center distance of 70.
                        if (GetCenterPointFromUpDistance(waistDowelParam, waistDowelParam.FemaleTenonParam, waistDowelParam.FemaleTenonParam.DistanceXUp + tempoffsetX + waistDowelParam.FemaleTenonParam.Length / 2, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness, false, out centerPoint))
                        {
                            newWaistDowel.CenterPointListForFemale.Add(centerPoint);
                            newWaistDowel.DicShowVertexesForFemale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, waistDowelParam.FemaleTenonParam.DistanceXUp + tempoffsetX, waistDowelParam.FemaleTenonParam.Length, waistDowelParam.FemaleTenonParam.Width, waistDowelParam.FemaleTenonParam.Radius, false, false));
                            shapeNumber++;
                        }
                    }
                }
                else if (waistDowelParam.FemaleTenonParam.CreateType == 2)//根据自定义间隔创建
                {
                    // Female spacing compares against the full edge span, because the fixed-count
                    // branch that shrinks panelWidth is not taken here. Unlike the female
                    // fixed-count mode, no half length is added to the distance.
                    for (double offsetX = 0; waistDowelParam.FemaleTenonParam.SpaceBetweenHole > 0 && offsetX + waistDowelParam.FemaleTenonParam.DistanceXUp <= panelWidth; offsetX = offsetX + waistDowelParam.FemaleTenonParam.SpaceBetweenHole)
                    {
                        Vector3 centerPoint;
                        if (GetCenterPointFromUpDistance(waistDowelParam, waistDowelParam.FemaleTenonParam, waistDowelParam.FemaleTenonParam.DistanceXUp + offsetX, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness, false, out centerPoint))
                        {
                            newWaistDowel.CenterPointListForFemale.Add(centerPoint);
                            newWaistDowel.DicShowVertexesForFemale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, waistDowelParam.FemaleTenonParam.DistanceXUp + offsetX, waistDowelParam.FemaleTenonParam.Length, waistDowelParam.FemaleTenonParam.Width, waistDowelParam.FemaleTenonParam.Radius, false, false));
                            shapeNumber++;
                        }
                    }
                }
                else if (waistDowelParam.FemaleTenonParam.CreateType == 3)//根据自定义位置创建
                {
                    if (waistDowelParam.FemaleTenonParam.CustomerUpPosCoors.Count > 0)
                    {
                        foreach (var customerPoint in waistDowelParam.FemaleTenonParam.CustomerUpPosCoors)
                        {
                            Vector3 centerPoint;
                            // As in the female fixed-count mode, half the female Length is added
                            // to custom up positions for the center but not for the outline.
                            if (GetCenterPointFromUpDistance(waistDowelParam, waistDowelParam.FemaleTenonParam, customerPoint.Position + waistDowelParam.FemaleTenonParam.Length / 2, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness, false, out centerPoint))
                            {
                                newWaistDowel.CenterPointListForFemale.Add(centerPoint);
                                newWaistDowel.DicShowVertexesForFemale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, customerPoint.Position, waistDowelParam.FemaleTenonParam.Length, waistDowelParam.FemaleTenonParam.Width, waistDowelParam.FemaleTenonParam.Radius, false, false));
                                shapeNumber++;
                            }
                        }
                    }
                    if (waistDowelParam.FemaleTenonParam.CustomerDownPosCoors.Count > 0)
                    {
                        foreach (var customerPoint in waistDowelParam.FemaleTenonParam.CustomerDownPosCoors)
                        {
                            // Custom down positions are used as centers without the half-length
                            // offset or a bounds check. Their inset uses only the female Depth,
                            // not the male-plus-female depth that up-distance female centers use
                            // when the male side is enabled.
                            newWaistDowel.CenterPointListForFemale.Add(GetCenterPointFromDownDistance(waistDowelParam, waistDowelParam.FemaleTenonParam, customerPoint.PositionDown, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness));
                            newWaistDowel.DicShowVertexesForFemale.Add(shapeNumber, GetVertexesForShowFromParam(waistDowelParam, panel, customerPoint.PositionDown, waistDowelParam.FemaleTenonParam.Length, waistDowelParam.FemaleTenonParam.Width, waistDowelParam.FemaleTenonParam.Radius, true, false));
                            shapeNumber++;
                        }
                    }
                }
            }
            //生成Vertex缩写值
            GetWaistDowelSpecialValue(newWaistDowel, waistDowelParam, panel);
            // The bounds were computed just before this point from the finished points and
            // outlines, and copying identifiers does not touch them. A source dowel replaces all
            // three identifiers, the binding flag and ParentSourceType, so the returned object
            // carries the source's identity rather than the MachineId-based one.
            if (sourceWaistDowel != null)
            {
                newWaistDowel.GuIdCode = sourceWaistDowel.GuIdCode;
                newWaistDowel.ParentGuIdCode = sourceWaistDowel.ParentGuIdCode;
                newWaistDowel.ParentMainGuIdCode = sourceWaistDowel.ParentMainGuIdCode;
                newWaistDowel.BindParentCamObj = sourceWaistDowel.BindParentCamObj;
                newWaistDowel.ParentSourceType = sourceWaistDowel.ParentSourceType;
            }
            // The final identifiers are written into waistDowelParam, the object assigned to
            // ParamObj above, so those stored parameters carry the same MachineId and
            // ParentMachineId as the object.
            waistDowelParam.MachineId = newWaistDowel.GuIdCode;
            waistDowelParam.ParentMachineId = newWaistDowel.ParentGuIdCode;
            return newWaistDowel;
        }

        /// <summary>
        /// 根据Param参数获取预览斜面轮廓
        /// </summary>
        /// <param name="waistDowelParam"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMinY"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelHeight"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetShowVetexForMaleOblique(CWaistDowelParam waistDowelParam, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight)
        {
            // Returns a closed five-vertex rectangle whose last vertex repeats the first. It
            // covers the full length of the chosen edge and reaches panelHeight inward from it.
            // Example: a Left edge with MinX 0, MinY 0, MaxY 600 and panelHeight 18 gives (0,600),
            // (0,0), (18,0), (18,600), (0,600). Directions other than the four edges return an
            // empty list.
            List<LwPolylineVertex> lwVertexList = new List<LwPolylineVertex>();
            if (waistDowelParam.Direction == OperatePlaneFlags.Left)
            {
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMaxY));
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMinY));
                lwVertexList.Add(new LwPolylineVertex(panelMinX + panelHeight, panelMinY));
                lwVertexList.Add(new LwPolylineVertex(panelMinX + panelHeight, panelMaxY));
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMaxY));
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
            {
                lwVertexList.Add(new LwPolylineVertex(panelMaxX - panelHeight, panelMinY));
                lwVertexList.Add(new LwPolylineVertex(panelMaxX, panelMinY));
                lwVertexList.Add(new LwPolylineVertex(panelMaxX, panelMaxY));
                lwVertexList.Add(new LwPolylineVertex(panelMaxX - panelHeight, panelMaxY));
                lwVertexList.Add(new LwPolylineVertex(panelMaxX - panelHeight, panelMinY));
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
            {
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMinY));
                lwVertexList.Add(new LwPolylineVertex(panelMaxX, panelMinY));
                lwVertexList.Add(new LwPolylineVertex(panelMaxX, panelMinY + panelHeight));
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMinY + panelHeight));
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMinY));
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
            {
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMaxY - panelHeight));
                lwVertexList.Add(new LwPolylineVertex(panelMaxX, panelMaxY - panelHeight));
                lwVertexList.Add(new LwPolylineVertex(panelMaxX, panelMaxY));
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMaxY));
                lwVertexList.Add(new LwPolylineVertex(panelMinX, panelMaxY - panelHeight));
            }
            return lwVertexList;
        }

        /// <summary>
        /// 根据Param参数获取公榫Points参数
        /// </summary>
        /// <param name="waistDowelParam"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMinY"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelHeight"></param>
        /// <returns></returns>
        private static List<Vector3> GetPointsForMale(CWaistDowelParam waistDowelParam, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight)
        {
            // Returns the four corners of the edge face: one end of the edge at Z 0 and at
            // panelHeight, then the other end at panelHeight and at 0, so consecutive points trace
            // the face outline. Example: a Front edge with MinX 0, MaxX 800, MinY 0 and height 18
            // gives (0,0,0), (0,0,18), (800,0,18), (800,0,0). Other directions give an empty list.
            List<Vector3> pointsList = new List<Vector3>();
            if (waistDowelParam.Direction == OperatePlaneFlags.Left)
            {
                pointsList.Add(new Vector3(panelMinX, panelMaxY, 0));
                pointsList.Add(new Vector3(panelMinX, panelMaxY, panelHeight));
                pointsList.Add(new Vector3(panelMinX, panelMinY, panelHeight));
                pointsList.Add(new Vector3(panelMinX, panelMinY, 0));
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
            {
                pointsList.Add(new Vector3(panelMaxX, panelMaxY, 0));
                pointsList.Add(new Vector3(panelMaxX, panelMaxY, panelHeight));
                pointsList.Add(new Vector3(panelMaxX, panelMinY, panelHeight));
                pointsList.Add(new Vector3(panelMaxX, panelMinY, 0));
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
            {
                pointsList.Add(new Vector3(panelMinX, panelMinY, 0));
                pointsList.Add(new Vector3(panelMinX, panelMinY, panelHeight));
                pointsList.Add(new Vector3(panelMaxX, panelMinY, panelHeight));
                pointsList.Add(new Vector3(panelMaxX, panelMinY, 0));
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
            {
                pointsList.Add(new Vector3(panelMinX, panelMaxY, 0));
                pointsList.Add(new Vector3(panelMinX, panelMaxY, panelHeight));
                pointsList.Add(new Vector3(panelMaxX, panelMaxY, panelHeight));
                pointsList.Add(new Vector3(panelMaxX, panelMaxY, 0));
            }
            return pointsList;
        }

        /// <summary>
        /// 设置套腰榫物理属性
        /// </summary>
        /// <param name="waistDowel"></param>
        /// <param name="waistDowelParam"></param>
        /// <param name="panel"></param>
        private static void GetWaistDowelSpecialValue(CBaseWaistDowel waistDowel, CWaistDowelParam waistDowelParam, CBasePanel panel)
        {
            // When IsSide is false, the box comes from the plan-view preview outlines via
            // GetUpDownWaistDowelSpecialValue, and the side-face logic below is skipped.
            if (!waistDowel.IsSide)
            {
                GetUpDownWaistDowelSpecialValue(waistDowel, waistDowelParam, panel);
                return;
            }
            // A female-only oblique slot with its own oblique tool gets a box that ignores the
            // individual placements. The box is a strip along the whole edge, Thickness deep into
            // the panel and Thickness high. Example: a Right edge with MaxX 800 and Thickness 18
            // gives X 782 to 800 over the panel's full Y range.
            if (waistDowelParam.IsEnableForMale == false && waistDowelParam.IsEnableForFemale == true && waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.NULL && !string.IsNullOrEmpty(waistDowel.ToolNoObliqueSlot))
            {
                double panelMaxX = panel.MaxX;
                double panelMaxY = panel.MaxY;
                double panelMinX = panel.MinX;
                double panelMinY = panel.MinY;
                if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    waistDowel.XMin = panelMinX;
                    waistDowel.XMax = panelMinX + panel.Thickness;
                    waistDowel.YMax = panelMaxY;
                    waistDowel.YMin = panelMinY;
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    waistDowel.XMin = panelMaxX - panel.Thickness;
                    waistDowel.XMax = panelMaxX;
                    waistDowel.YMax = panelMaxY;
                    waistDowel.YMin = panelMinY;
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
                {
                    waistDowel.XMin = panelMinX;
                    waistDowel.XMax = panelMaxX;
                    waistDowel.YMax = panelMinY + panel.Thickness;
                    waistDowel.YMin = panelMinY;
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    waistDowel.XMin = panelMinX;
                    waistDowel.XMax = panelMaxX;
                    waistDowel.YMax = panelMaxY;
                    waistDowel.YMin = panelMaxY - panel.Thickness;
                }
                waistDowel.ZMin = 0;
                waistDowel.ZMax = panel.Thickness;
                return;
            }
            // General side-face case. The box starts as the extent of all male and female center
            // points, is widened by half the shape sizes, and is reset along the depth axis.
            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            double minZ = 0;
            double maxZ = 0;
            double depth = 0;
            double tempLength = 0;
            double tempWidth = 0;
            // The list is filled through its concrete type and then read through IEnumerable. Both
            // center lists go in, so one box covers every placement on both sides.
            IEnumerable<Vector3> allPoints = new List<Vector3>();
            ((List<Vector3>)allPoints).AddRange(waistDowel.CenterPointListForMale);
            ((List<Vector3>)allPoints).AddRange(waistDowel.CenterPointListForFemale);
            // With no center points, all six extents stay 0, and the widening below then works
            // around the origin.
            if (allPoints.Any())
            {
                minX = allPoints.Min(o => o.X);
                maxX = allPoints.Max(o => o.X);
                minY = allPoints.Min(o => o.Y);
                maxY = allPoints.Max(o => o.Y);
                minZ = allPoints.Min(o => o.Z);
                maxZ = allPoints.Max(o => o.Z);
            }
            if (waistDowelParam.IsEnableForMale && waistDowelParam.IsEnableForFemale)
            {
                // When both sides are enabled, depth is the sum of both. The along-edge extent
                // uses the larger length, and the height uses the larger width.
                depth = waistDowelParam.MaleTenonParam.Depth + waistDowelParam.FemaleTenonParam.Depth;// 公母榫使用外边界值时两者数值需合并
                tempLength = Math.Max(waistDowelParam.MaleTenonParam.Length, waistDowelParam.FemaleTenonParam.Length);
                tempWidth = Math.Max(waistDowelParam.MaleTenonParam.Width, waistDowelParam.FemaleTenonParam.Width);
            }
            else if (waistDowelParam.IsEnableForMale && !waistDowelParam.IsEnableForFemale)
            {
                depth = waistDowelParam.MaleTenonParam.Depth;
                tempLength = waistDowelParam.MaleTenonParam.Length;
                tempWidth = waistDowelParam.MaleTenonParam.Width;
            }
            else if (!waistDowelParam.IsEnableForMale && waistDowelParam.IsEnableForFemale)
            {
                depth = waistDowelParam.FemaleTenonParam.Depth;
                tempLength = waistDowelParam.FemaleTenonParam.Length;
                tempWidth = waistDowelParam.FemaleTenonParam.Width;
            }
            // For side faces, Z is the height across the panel's thickness, so half the shape
            // width is added below the lowest center and above the highest. Example: centers at Z
            // 9 with width 8 give Z 5 to 13.
            minZ -= tempWidth / 2;
            maxZ += tempWidth / 2;
            if (waistDowelParam.Direction == OperatePlaneFlags.Left)
            {
                // Left-edge centers sit at MinX plus their depth, so the deepest center sets maxX,
                // and minX is moved back by depth to the edge. Example: MinX 0, male depth 10 and
                // female depth 15 put female centers at X 25, giving X 0 to 25. Along the edge, Y
                // widens by half the length.
                minX = maxX - depth;
                minY -= tempLength / 2;
                maxY += tempLength / 2;
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
            {
                // The Right edge mirrors the Left case. Centers sit at MaxX minus depth, so the
                // smallest X sets minX and maxX is pushed outward by depth.
                maxX = minX + depth;
                minY -= tempLength / 2;
                maxY += tempLength / 2;
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
            {
                //搂腰榫外围边界值延长
                minX -= tempLength / 2;
                maxX += tempLength / 2;
                // Front centers sit at MinY plus depth, so maxY marks the deepest point and minY
                // steps back by depth. The Back case below mirrors this using minY.
                minY = maxY - depth;
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
            {
                //搂腰榫外围边界值延长
                minX -= tempLength / 2;
                maxX += tempLength / 2;
                maxY = minY + depth;
            }

            // Only the six box fields are written here. The tool, depth and point data set earlier
            // stay as they are.
            waistDowel.XMin = minX;
            waistDowel.YMin = minY;
            waistDowel.ZMin = minZ;
            waistDowel.XMax = maxX;
            waistDowel.YMax = maxY;
            waistDowel.ZMax = maxZ;
        }

        /// <summary>
        /// 设置顶底面套腰榫物理属性
        /// </summary>
        /// <param name="waistDowel"></param>
        /// <param name="waistDowelParam"></param>
        /// <param name="panel"></param>
        private static void GetUpDownWaistDowelSpecialValue(CBaseWaistDowel waistDowel, CWaistDowelParam waistDowelParam, CBasePanel panel)
        {
            // For top/bottom work, the plan-view extent comes from the preview outlines rather
            // than the center points. The outlines already include shape size, rotation and any
            // added corner vertices. The Z range is the combined depth measured from the working
            // face.
            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            double depth = 0;
            List<List<LwPolylineVertex>> vertexesList = new List<List<LwPolylineVertex>>();
            // With neither side enabled, depth stays 0 and no outlines are gathered. X and Y then
            // stay 0, and Z collapses to a single level.
            if (waistDowelParam.IsEnableForMale && waistDowelParam.IsEnableForFemale)
            {
                depth = waistDowelParam.MaleTenonParam.Depth + waistDowelParam.FemaleTenonParam.Depth;// 公母榫使用外边界值时两者数值需合并
                vertexesList.AddRange(waistDowel.DicShowVertexesForFemale.Values);
                vertexesList.AddRange(waistDowel.DicShowVertexesForMale.Values);
            }
            else if (waistDowelParam.IsEnableForMale && !waistDowelParam.IsEnableForFemale)
            {
                depth = waistDowelParam.MaleTenonParam.Depth;
                vertexesList.AddRange(waistDowel.DicShowVertexesForMale.Values);
            }
            else if (!waistDowelParam.IsEnableForMale && waistDowelParam.IsEnableForFemale)
            {
                depth = waistDowelParam.FemaleTenonParam.Depth;
                vertexesList.AddRange(waistDowel.DicShowVertexesForFemale.Values);
            }
            // Min and Max run over every vertex of every outline, so a rotated or rounded outline
            // widens the box by whatever vertices it has.
            if (vertexesList.Count > 0)
            {
                minX = vertexesList.Min(o => o.Min(p => p.Position.X));//公榫外边界值
                maxX = vertexesList.Max(o => o.Max(p => p.Position.X));//公榫外边界值
                minY = vertexesList.Min(o => o.Min(p => p.Position.Y));//公榫外边界值
                maxY = vertexesList.Max(o => o.Max(p => p.Position.Y));//公榫外边界值
            }
            // Whenever the male side is enabled, the along-edge range becomes the full panel
            // extent, even if female outlines are shorter: X for Front/Back, Y for Left/Right. The
            // depth-axis range still comes from the outlines.
            if (waistDowelParam.IsEnableForMale)
            {
                if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    minX = panel.MinX;
                    maxX = panel.MaxX;
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    minY = panel.MinY;
                    maxY = panel.MaxY;
                }
            }
            waistDowel.XMin = minX;
            waistDowel.YMin = minY;
            // Z uses OperatePlane, not CurFace. Up gives Thickness minus depth up to Thickness,
            // and any other plane gives 0 to depth. Example: Thickness 18 and depth 12 on Up give
            // Z 6 to 18.
            waistDowel.ZMin = (waistDowel.OperatePlane == OperatePlaneFlags.Up) ? panel.Thickness - depth : 0;
            waistDowel.XMax = maxX;
            waistDowel.YMax = maxY;
            waistDowel.ZMax = (waistDowel.OperatePlane == OperatePlaneFlags.Up) ? panel.Thickness : depth;
        }

        /// <summary>
        /// 根据左右方向数值获取小矩形中心点位置数值,中心点位于正上方
        /// </summary>
        /// <param name="windowBlindParam">套腰榫参数</param>
        /// <param name="offsetX">小矩形需要偏移s的数值</param>
        /// <param name="panelLength">板材长度</param>
        /// <param name="panelWidth">板材宽度</param>
        /// <param name="panelHeight">板材厚度</param>
        /// <param name="isMaleTenon">是否为公榫</param>
        /// <returns></returns>
        private static Vector2 GetCenterPointForShowFromUpDistance(CWaistDowelParam windowBlindParam, double offsetX, double panelLength, double panelWidth, double panelHeight, bool isMaleTenon)
        {
            // Returns a 2D preview point in the edge's own frame. X runs along the edge starting
            // from 0, and Y is the height across the thickness. Unlike the machining centers, it
            // uses panel Length and Width rather than Min/Max coordinates.
            Vector2 centerPointPosition = new Vector2();
            CWaistDowelChildParam param = isMaleTenon ? windowBlindParam.MaleTenonParam : windowBlindParam.FemaleTenonParam;
            // Y is SideToDownPanel measured from the datum face: from the bottom for Down, from
            // the top for Up. Example: height 18 and SideToDownPanel 5 give 13 for Up and 5 for
            // Down. Any other datum leaves Y at 0.
            if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Up)
            {
                centerPointPosition.Y = panelHeight - param.SideToDownPanel;
            }
            else if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Down)
            {
                centerPointPosition.Y = param.SideToDownPanel;
            }
            // Which end of the edge offsetX counts from depends on the edge and the arrow face.
            // Example: Front with Length 800 and offsetX 100 gives 700, or 100 when the arrow face
            // is Left; Back gives the reverse. Other directions leave X at 0.
            switch (windowBlindParam.Direction)
            {
                case OperatePlaneFlags.Back:
                    centerPointPosition.X = offsetX;
                    if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                    {
                        centerPointPosition.X = panelLength - offsetX;
                    }
                    break;
                case OperatePlaneFlags.Front:
                    centerPointPosition.X = panelLength - offsetX;
                    if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                    {
                        centerPointPosition.X = offsetX;
                    }
                    break;
                case OperatePlaneFlags.Left:
                    centerPointPosition.X = offsetX;
                    if (windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
                    {
                        centerPointPosition.X = panelWidth - offsetX;
                    }
                    break;
                case OperatePlaneFlags.Right:
                    centerPointPosition.X = panelWidth - offsetX;
                    if (windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
                    {
                        centerPointPosition.X = offsetX;
                    }
                    break;
            }
            return centerPointPosition;
        }

        /// <summary>
        /// 根据左右方向数值获取小矩形中心点位置数值,中心点位于正下方
        /// </summary>
        /// <param name="windowBlindParam">套腰榫参数</param>
        /// <param name="offsetX">小矩形需要偏移s的数值</param>
        /// <param name="panelLength">板材长度</param>
        /// <param name="panelWidth">板材宽度</param>
        /// <param name="panelHeight">板材厚度</param>
        /// <param name="isMaleTenon">是否为公榫</param>
        /// <returns></returns>
        private static Vector2 GetCenterPointForShowFromDownDistance(CWaistDowelParam windowBlindParam, double offsetX, double panelLength, double panelWidth, double panelHeight, bool isMaleTenon)
        {
            // Uses the same frame and Y rule as the up-distance version, but every X choice counts
            // from the other end. Example: Front with Length 800 and offsetX 100 gives 100, or 700
            // when the arrow face is Left.
            Vector2 centerPointPosition = new Vector2();
            CWaistDowelChildParam param = isMaleTenon ? windowBlindParam.MaleTenonParam : windowBlindParam.FemaleTenonParam;
            if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Up)
            {
                centerPointPosition.Y = panelHeight - param.SideToDownPanel;
            }
            else if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Down)
            {
                centerPointPosition.Y = param.SideToDownPanel;
            }
            switch (windowBlindParam.Direction)
            {
                case OperatePlaneFlags.Back:
                    centerPointPosition.X = panelLength - offsetX;
                    if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                    {
                        centerPointPosition.X = offsetX;
                    }
                    break;
                case OperatePlaneFlags.Front:
                    centerPointPosition.X = offsetX;
                    if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                    {
                        centerPointPosition.X = panelLength - offsetX;
                    }
                    break;
                case OperatePlaneFlags.Left:
                    centerPointPosition.X = panelWidth - offsetX;
                    if (windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
                    {
                        centerPointPosition.X = offsetX;
                    }
                    break;
                case OperatePlaneFlags.Right:
                    centerPointPosition.X = offsetX;
                    if (windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
                    {
                        centerPointPosition.X = panelWidth - offsetX;
                    }
                    break;
            }
            return centerPointPosition;
        }

        /// <summary>
        /// Computes the 3D machining center for a placement whose distance is measured from the end
        /// the arrow face selects. Returns whether the shape fits along the edge. centerPoint is
        /// filled even when false is returned, and the placement loops then drop it.
        /// </summary>
        private static bool GetCenterPointFromUpDistance(CWaistDowelParam windowBlindParam, CWaistDowelChildParam childParam, double distanceToEdge, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight, bool isMaleTenon, out Vector3 centerPoint)
        {
            // Top/bottom work (CurFace set) uses its own layout, where depth goes into Z instead
            // of inward from the edge.
            if (windowBlindParam.CurFace != OperatePlaneFlags.NULL)
            {
                return GetUpDownCenterPointFromUpDistance(windowBlindParam, childParam, distanceToEdge, panelMinX, panelMinY, panelMaxX, panelMaxY, panelHeight, isMaleTenon, out centerPoint);
            }
            centerPoint = new Vector3();
            // For side faces, Z is the height on the edge face measured from the datum. On an
            // oblique face with an Up datum, the thickness is scaled by √2 before SideToDownPanel
            // is subtracted. Example: height 18 and SideToDownPanel 5 give 13 plain and about
            // 20.46 oblique. Any other datum leaves Z at 0.
            if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Up)
            {
                if (windowBlindParam.ObliquePlaneFace == OperatePlaneFlags.NULL)
                {
                    centerPoint.Z = panelHeight - childParam.SideToDownPanel;
                }
                else
                {
                    centerPoint.Z = panelHeight * Math.Sqrt(2) - childParam.SideToDownPanel;
                }
            }
            else if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Down)
            {
                centerPoint.Z = childParam.SideToDownPanel;
            }
            // This is half the shape length, used as the margin for the bounds check below.
            double length = isMaleTenon ? windowBlindParam.MaleTenonParam.Length / 2 : windowBlindParam.FemaleTenonParam.Length / 2;
            double depth = (!isMaleTenon && windowBlindParam.IsEnableForMale) ? windowBlindParam.MaleTenonParam.Depth + windowBlindParam.FemaleTenonParam.Depth : childParam.Depth;//如果没有公榫则使用孔深  预览时如果有公榫则加上公榫深度
            // The center lies depth inward from the edge and distanceToEdge along it. The distance
            // counts from MaxX/MaxY when the arrow face is Right or Back, and from MinX/MinY when
            // it is Left or Front. Example: Front, arrow Right, MaxX 800, MinY 0, distance 100 and
            // depth 12 give (700, 12). Unlisted pairs leave X and Y at 0.
            if (windowBlindParam.Direction == OperatePlaneFlags.Front && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                centerPoint.X = panelMaxX - distanceToEdge;
                centerPoint.Y = panelMinY + depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Front && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                centerPoint.X = panelMinX + distanceToEdge;
                centerPoint.Y = panelMinY + depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Back && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                centerPoint.X = panelMaxX - distanceToEdge;
                centerPoint.Y = panelMaxY - depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Back && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                centerPoint.X = panelMinX + distanceToEdge;
                centerPoint.Y = panelMaxY - depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
            {
                centerPoint.Y = panelMinY + distanceToEdge;
                centerPoint.X = panelMinX + depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Back)
            {
                centerPoint.Y = panelMaxY - distanceToEdge;
                centerPoint.X = panelMinX + depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
            {
                centerPoint.Y = panelMinY + distanceToEdge;
                centerPoint.X = panelMaxX - depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Back)
            {
                centerPoint.Y = panelMaxY - distanceToEdge;
                centerPoint.X = panelMaxX - depth;
            }
            // A shape fits only if its whole length stays inside the panel along the edge.
            // Example: center X 770, half length 40 and MaxX 800 reach 810, so false is returned.
            // Directions other than the four edges skip the check and return true.
            if (windowBlindParam.Direction == OperatePlaneFlags.Front || windowBlindParam.Direction == OperatePlaneFlags.Back)
            {
                if (centerPoint.X - length < panelMinX || centerPoint.X + length > panelMaxX)
                {
                    return false;
                }
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left || windowBlindParam.Direction == OperatePlaneFlags.Right)
            {
                if (centerPoint.Y - length < panelMinY || centerPoint.Y + length > panelMaxY)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Top/bottom counterpart. Z is the depth below the top face for CurFace Up or above the
        /// bottom for Down, and the inset from the edge is SideToDownPanel instead of depth.
        /// Example: height 18, depth 12, Up, Front edge, arrow Left, MinX 0, MinY 0, distance 100
        /// and SideToDownPanel 20 give (100, 20, 6). Any other CurFace leaves Z at 0.
        /// </summary>
        private static bool GetUpDownCenterPointFromUpDistance(CWaistDowelParam windowBlindParam, CWaistDowelChildParam childParam, double distanceToEdge, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight, bool isMaleTenon, out Vector3 centerPoint)
        {
            centerPoint = new Vector3();
            double depth = (!isMaleTenon && windowBlindParam.IsEnableForMale) ? windowBlindParam.MaleTenonParam.Depth + windowBlindParam.FemaleTenonParam.Depth : childParam.Depth;//如果没有公榫则使用孔深  预览时如果有公榫则加上公榫深度
            if (windowBlindParam.CurFace == OperatePlaneFlags.Up)
            {
                centerPoint.Z = panelHeight - depth;
            }
            else if (windowBlindParam.CurFace == OperatePlaneFlags.Down)
            {
                centerPoint.Z = depth;
            }
            if (windowBlindParam.Direction == OperatePlaneFlags.Front && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                centerPoint.X = panelMaxX - distanceToEdge;
                centerPoint.Y = panelMinY + childParam.SideToDownPanel;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Front && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                centerPoint.X = panelMinX + distanceToEdge;
                centerPoint.Y = panelMinY + childParam.SideToDownPanel;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Back && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                centerPoint.X = panelMaxX - distanceToEdge;
                centerPoint.Y = panelMaxY - childParam.SideToDownPanel;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Back && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                centerPoint.X = panelMinX + distanceToEdge;
                centerPoint.Y = panelMaxY - childParam.SideToDownPanel;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
            {
                centerPoint.Y = panelMinY + distanceToEdge;
                centerPoint.X = panelMinX + childParam.SideToDownPanel;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Back)
            {
                centerPoint.Y = panelMaxY - distanceToEdge;
                centerPoint.X = panelMinX + childParam.SideToDownPanel;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
            {
                centerPoint.Y = panelMinY + distanceToEdge;
                centerPoint.X = panelMaxX - childParam.SideToDownPanel;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Back)
            {
                centerPoint.Y = panelMaxY - distanceToEdge;
                centerPoint.X = panelMaxX - childParam.SideToDownPanel;
            }
            // The fit test matches the side-face version: half the shape length on either side of
            // the center must stay within the panel along the edge.
            double length = isMaleTenon ? windowBlindParam.MaleTenonParam.Length / 2 : windowBlindParam.FemaleTenonParam.Length / 2;
            if (windowBlindParam.Direction == OperatePlaneFlags.Front || windowBlindParam.Direction == OperatePlaneFlags.Back)
            {
                if (centerPoint.X - length < panelMinX || centerPoint.X + length > panelMaxX)
                {
                    return false;
                }
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left || windowBlindParam.Direction == OperatePlaneFlags.Right)
            {
                if (centerPoint.Y - length < panelMinY || centerPoint.Y + length > panelMaxY)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Down-distance counterpart used for custom down positions. Distance counts from the
        /// opposite end to the up-distance version, and the inset is only this child's Depth. Z
        /// follows the datum face without the oblique √2 factor, and there is no bounds check or
        /// CurFace branch. Example: Front, arrow Right, MinX 0, MinY 0, distance 100 and Depth 12
        /// give X 100, Y 12.
        /// </summary>
        private static Vector3 GetCenterPointFromDownDistance(CWaistDowelParam windowBlindParam, CWaistDowelChildParam childParam, double distanceToEdge, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight)
        {
            Vector3 centerPoint = new Vector3();
            if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Up)
            {
                centerPoint.Z = panelHeight - childParam.SideToDownPanel;
            }
            else if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Down)
            {
                centerPoint.Z = childParam.SideToDownPanel;
            }

            // Direction and arrow pairs not listed below leave X and Y at 0, while Z keeps the
            // datum value.
            if (windowBlindParam.Direction == OperatePlaneFlags.Front && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                centerPoint.X = panelMinX + distanceToEdge;
                centerPoint.Y = panelMinY + childParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Front && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                centerPoint.X = panelMaxX - distanceToEdge;
                centerPoint.Y = panelMinY + childParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Back && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                centerPoint.X = panelMinX + distanceToEdge;
                centerPoint.Y = panelMaxY - childParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Back && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                centerPoint.X = panelMaxX - distanceToEdge;
                centerPoint.Y = panelMaxY - childParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
            {
                centerPoint.Y = panelMaxY - distanceToEdge;
                centerPoint.X = panelMinX + childParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Back)
            {
                centerPoint.Y = panelMinY + distanceToEdge;
                centerPoint.X = panelMinX + childParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
            {
                centerPoint.Y = panelMaxY - distanceToEdge;
                centerPoint.X = panelMaxX - childParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Back)
            {
                centerPoint.Y = panelMinY + distanceToEdge;
                centerPoint.X = panelMaxX - childParam.Depth;
            }
            return centerPoint;
        }

        /// <summary>
        /// 根据参数获取小矩形对应Vertexes
        /// </summary>
        /// <param name="windowBlindParam">套腰榫参数</param>
        /// <param name="panel">板材</param>
        /// <param name="distanceToEdge">小矩形中心点到直接边距</param>
        /// <param name="length">小矩形长度</param>
        /// <param name="width">小矩形宽度</param>
        /// <param name="radius">小矩形倒角</param>
        /// <returns></returns>
        private static List<LwPolylineVertex> GetVertexesForShowFromParam(CWaistDowelParam windowBlindParam, CBasePanel panel, double distanceToEdge, double length, double width, double radius, bool isCreateByDownDistance, bool isMale)
        {
            // Side-face oblique work goes to the oblique variant. When CurFace is also set, the
            // normal path runs, because the top/bottom layout takes precedence.
            if (windowBlindParam.CurFace == OperatePlaneFlags.NULL && windowBlindParam.ObliquePlaneFace != OperatePlaneFlags.NULL)
            {//斜面兼容
                return GetVertexesForObliqueShowFromParam(windowBlindParam, panel, distanceToEdge, length, width, radius, isCreateByDownDistance, isMale);
            }
            List<LwPolylineVertex> lwVertexList = new List<LwPolylineVertex>();
            Vector2 centerPointPosition = new Vector2();
            // This test reads the male child's CreateType for male and female shapes alike. A
            // female down-distance outline therefore gets the down-distance center only when the
            // male CreateType is 3.
            if (windowBlindParam.MaleTenonParam.CreateType == 3 & isCreateByDownDistance)//判断&而非&&  因为公榫本身有ISenableMale属性去判断公母榫是否创建
            {
                centerPointPosition = GetCenterPointForShowFromDownDistance(windowBlindParam, distanceToEdge, panel.Length, panel.Width, panel.Thickness, isMale);
            }
            else
            {
                centerPointPosition = GetCenterPointForShowFromUpDistance(windowBlindParam, distanceToEdge, panel.Length, panel.Width, panel.Thickness, isMale);
            }
            // By default, the rectangle's length lies along preview X, which runs along the edge,
            // and its width lies across it.
            double tempWidth = length;
            double tempHeight = width;
            // For top/bottom work, the preview center is replaced by the plan X/Y of the machining
            // center, and the fit result is ignored. On Left/Right edges, the length is laid along
            // Y because the edge runs along Y there.
            if (windowBlindParam.CurFace != OperatePlaneFlags.NULL)
            {
                Vector3 centerPoint = new Vector3();
                GetUpDownCenterPointFromUpDistance(windowBlindParam, isMale ? windowBlindParam.MaleTenonParam : windowBlindParam.FemaleTenonParam, distanceToEdge, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY, panel.Thickness, isMale, out centerPoint);
                centerPointPosition.X = centerPoint.X;
                centerPointPosition.Y = centerPoint.Y;
                if (windowBlindParam.Direction == OperatePlaneFlags.Left || windowBlindParam.Direction == OperatePlaneFlags.Right)
                {
                    tempWidth = width;
                    tempHeight = length;
                }
            }
            // Corners run top-left, bottom-left, bottom-right, top-right, then top-left again to
            // close the outline. Example: center (100, 9), length 40 and width 8 give (80,13),
            // (80,5), (120,5), (120,13), (80,13).
            LwPolylineVertex vertex1 = new LwPolylineVertex(centerPointPosition.X - tempWidth / 2, centerPointPosition.Y + tempHeight / 2);
            LwPolylineVertex vertex2 = new LwPolylineVertex(centerPointPosition.X - tempWidth / 2, centerPointPosition.Y - tempHeight / 2);
            LwPolylineVertex vertex3 = new LwPolylineVertex(centerPointPosition.X + tempWidth / 2, centerPointPosition.Y - tempHeight / 2);
            LwPolylineVertex vertex4 = new LwPolylineVertex(centerPointPosition.X + tempWidth / 2, centerPointPosition.Y + tempHeight / 2);
            LwPolylineVertex vertex5 = new LwPolylineVertex(centerPointPosition.X - tempWidth / 2, centerPointPosition.Y + tempHeight / 2);
            // RotateAngle is stored in degrees and converted to radians here. A value of 0 skips
            // both rotation paths below.
            double angle = isMale ? windowBlindParam.MaleTenonParam.RotateAngle * (Math.PI / 180) : windowBlindParam.FemaleTenonParam.RotateAngle * (Math.PI / 180);
            if (Math.Abs(angle) > 0 && windowBlindParam.CurFace == OperatePlaneFlags.NULL)//角度不等于0时候 需要计算针对默认值水平上下之间的角度
            {
                // Side faces with a nonzero angle rebuild the rectangle along the stored
                // RotateAngleNormal instead of rotating its points. For Left and Back, the vector
                // is first mirrored with CHoleMath.MirrorSingleFaceVector3. Its in-plane
                // components then become the direction: Y and Z for Left/Right, X and Z for
                // Front/Back.
                Vector2 dir = new Vector2(1, 1);
                Vector3 rotateAngleNormal = isMale ? windowBlindParam.MaleTenonParam.RotateAngleNormal : windowBlindParam.FemaleTenonParam.RotateAngleNormal;
                switch (windowBlindParam.Direction)
                {
                    case OperatePlaneFlags.Left:
                        {
                            rotateAngleNormal = CHoleMath.MirrorSingleFaceVector3(rotateAngleNormal, new Vector3(0, 0, 0), MirrorPlane.YPlane);
                            dir = new Vector2(rotateAngleNormal.Y, rotateAngleNormal.Z);
                            break;
                        }
                    case OperatePlaneFlags.Right:
                        {
                            dir = new Vector2(rotateAngleNormal.Y, rotateAngleNormal.Z);
                            break;
                        }
                    case OperatePlaneFlags.Front:
                        {
                            dir = new Vector2(rotateAngleNormal.X, rotateAngleNormal.Z);
                            break;
                        }
                    case OperatePlaneFlags.Back:
                        {
                            rotateAngleNormal = CHoleMath.MirrorSingleFaceVector3(rotateAngleNormal, new Vector3(0, 0, 0), MirrorPlane.XPlane);
                            dir = new Vector2(rotateAngleNormal.X, rotateAngleNormal.Z);
                            break;
                        }
                }
                // A center line of the rectangle's length runs along dir.
                // GeoMathUtil.PoylinePtVsDoCrc offsets it by half the width on the CRC_LEFT and
                // CRC_RIGH sides to give the two long sides. Example: 30° on a Front edge gives
                // dir (0.866, 0.5).
                List<Vector2> line = new List<Vector2>() { centerPointPosition - dir * tempWidth / 2, centerPointPosition + dir * tempWidth / 2 };
                double offset = tempHeight / 2;
                List<Vector2> pointsOut = GeoMathUtil.PoylinePtVsDoCrc(line, NceCrcHelper.NceCrcApi.crc_t.CRC_LEFT, offset, NceCrcHelper.NceCrcApi.insert_t.INSERT_ROUND);
                List<Vector2> pointsIn = GeoMathUtil.PoylinePtVsDoCrc(line, NceCrcHelper.NceCrcApi.crc_t.CRC_RIGH, offset, NceCrcHelper.NceCrcApi.insert_t.INSERT_ROUND);
                // The CRC_RIGH result (pointsIn) supplies the top corners and the CRC_LEFT result
                // (pointsOut) the bottom corners, in the plain rectangle's order. New vertex
                // objects replace the earlier ones, so the corner rounding below works on these.
                vertex1 = new LwPolylineVertex(pointsIn.First());
                vertex2 = new LwPolylineVertex(pointsOut.First());
                vertex3 = new LwPolylineVertex(pointsOut.Last());
                vertex4 = new LwPolylineVertex(pointsIn.Last());
                vertex5 = new LwPolylineVertex(pointsIn.First());
            }
            lwVertexList.Add(vertex1);
            lwVertexList.Add(vertex2);
            lwVertexList.Add(vertex3);
            lwVertexList.Add(vertex4);
            lwVertexList.Add(vertex5);
            // Top/bottom faces instead rotate the finished rectangle about its center in the XY
            // plane, using MathHelper.RotateAboutAxis around Z. Every vertex is moved, including
            // the closing one, which is a separate object.
            if (Math.Abs(angle) > 0 && windowBlindParam.CurFace != OperatePlaneFlags.NULL)//角度不等于0时候 需要计算针对默认值水平上下之间的角度
            {
                var centerPoint2 = new Vector3(centerPointPosition.X, centerPointPosition.Y, 0);
                foreach (var vertex in lwVertexList)
                {
                    var point = MathHelper.RotateAboutAxis(new Vector3(vertex.Position.X, vertex.Position.Y, 0) - centerPoint2, Vector3.UnitZ, angle);
                    point = point + centerPoint2;
                    var point3 = new Vector2(point.X, point.Y);
                    vertex.Position = point3;
                }
            }
            // Rounding comes last, after any rotation. It passes the four corner objects that sit
            // in the list; the closing vertex5 is not passed.
            if (radius > 0)
            {
                GeoMapHelper.InsertRCornerToVertexes(lwVertexList, vertex1, radius);
                GeoMapHelper.InsertRCornerToVertexes(lwVertexList, vertex2, radius);
                GeoMapHelper.InsertRCornerToVertexes(lwVertexList, vertex3, radius);
                GeoMapHelper.InsertRCornerToVertexes(lwVertexList, vertex4, radius);
            }
            return lwVertexList;
        }

        /// <summary>
        /// 根据参数获取斜面预览图片数值
        /// </summary>
        /// <param name="windowBlindParam"></param>
        /// <param name="panel"></param>
        /// <param name="distanceToEdge"></param>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="radius"></param>
        /// <param name="isMale"></param>
        /// <returns></returns>
        private static List<LwPolylineVertex> GetVertexesForObliqueShowFromParam(CWaistDowelParam windowBlindParam, CBasePanel panel, double distanceToEdge, double length, double width, double radius, bool isCreateByDownDistance, bool isMale)
        {
            // The oblique preview works in panel plan coordinates (Min/Max) and never rotates the
            // rectangle. Its position across the edge comes from SideToDownPanel divided by √2.
            List<LwPolylineVertex> lwVertexList = new List<LwPolylineVertex>();
            Vector2 centerPointPosition = new Vector2();
            double tempWidth = length;
            double tempHeight = width;
            // Left/Right edges run along Y, so the length goes on Y there; Front/Back keep it on
            // X.
            if (windowBlindParam.Direction != OperatePlaneFlags.Front && windowBlindParam.Direction != OperatePlaneFlags.Back)
            {
                tempWidth = width;
                tempHeight = length;
            }
            // Both branches of this test compute the center with the same steps, so
            // isCreateByDownDistance does not change the result here.
            if (windowBlindParam.MaleTenonParam.CreateType == 3 & isCreateByDownDistance)//判断&而非&&  因为公榫本身有ISenableMale属性去判断公母榫是否创建
            {
                var childParam = isMale ? windowBlindParam.MaleTenonParam : windowBlindParam.FemaleTenonParam;
                // The inset from the edge is SideToDownPanel/√2, taken as is or subtracted from
                // Thickness depending on the datum; ObliquePlaneFace Down swaps the two choices.
                // Example: Thickness 18 and SideToDownPanel 10 give about 7.07, or 10.93 with an
                // Up datum, and the reverse when ObliquePlaneFace is Down.
                double powerValue = (childParam.SideToDownPanel) / Math.Sqrt(2);//2的平方根
                if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Up)
                {
                    powerValue = panel.Thickness - (childParam.SideToDownPanel) / Math.Sqrt(2);//2的平方根
                }
                if (windowBlindParam.ObliquePlaneFace == OperatePlaneFlags.Down)
                {
                    powerValue = panel.Thickness - (childParam.SideToDownPanel) / Math.Sqrt(2);//2的平方根
                    if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Up)
                    {
                        powerValue = (childParam.SideToDownPanel) / Math.Sqrt(2);//2的平方根
                    }
                }
                // Along the edge, the distance counts from MaxX/MaxY. It counts from MinX/MinY
                // instead when the arrow face is Left on Front/Back edges or Front on Left/Right
                // edges. Example: Back edge, MaxX 800, MaxY 600, distance 100 and inset 7.07 give
                // (700, 592.93). Other directions leave the center at (0, 0).
                switch (windowBlindParam.Direction)
                {
                    case OperatePlaneFlags.Back:

                        centerPointPosition.Y = panel.MaxY - powerValue;
                        centerPointPosition.X = panel.MaxX - distanceToEdge;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            centerPointPosition.X = panel.MinX + distanceToEdge;
                        }
                        break;
                    case OperatePlaneFlags.Front:
                        centerPointPosition.Y = panel.MinY + powerValue;
                        centerPointPosition.X = panel.MaxX - distanceToEdge;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            centerPointPosition.X = panel.MinX + distanceToEdge;
                        }
                        break;
                    case OperatePlaneFlags.Left:

                        centerPointPosition.Y = panel.MaxY - distanceToEdge;
                        centerPointPosition.X = panel.MinX + powerValue;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
                        {
                            centerPointPosition.Y = panel.MinY + distanceToEdge;
                        }
                        break;
                    case OperatePlaneFlags.Right:
                        centerPointPosition.Y = panel.MaxY - distanceToEdge;
                        centerPointPosition.X = panel.MaxX - powerValue;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
                        {
                            centerPointPosition.Y = panel.MinY + distanceToEdge;
                        }
                        break;
                }
            }
            else
            {
                var childParam = isMale ? windowBlindParam.MaleTenonParam : windowBlindParam.FemaleTenonParam;
                double powerValue = (childParam.SideToDownPanel) / Math.Sqrt(2);//2的平方根
                if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Up)
                {
                    powerValue = panel.Thickness - (childParam.SideToDownPanel) / Math.Sqrt(2);//2的平方根
                }
                if (windowBlindParam.ObliquePlaneFace == OperatePlaneFlags.Down)
                {
                    powerValue = panel.Thickness - (childParam.SideToDownPanel) / Math.Sqrt(2);//2的平方根
                    if (windowBlindParam.ZDirDatumFace == OperatePlaneFlags.Up)
                    {
                        powerValue = (childParam.SideToDownPanel) / Math.Sqrt(2);//2的平方根
                    }
                }
                switch (windowBlindParam.Direction)
                {
                    case OperatePlaneFlags.Back:
                        centerPointPosition.Y = panel.MaxY - powerValue;
                        centerPointPosition.X = panel.MaxX - distanceToEdge;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            centerPointPosition.X = panel.MinX + distanceToEdge;
                        }
                        break;
                    case OperatePlaneFlags.Front:
                        centerPointPosition.Y = panel.MinY + powerValue;
                        centerPointPosition.X = panel.MaxX - distanceToEdge;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            centerPointPosition.X = panel.MinX + distanceToEdge;
                        }
                        break;
                    case OperatePlaneFlags.Left:
                        centerPointPosition.Y = panel.MaxY - distanceToEdge;
                        centerPointPosition.X = panel.MinX + powerValue;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
                        {
                            centerPointPosition.Y = panel.MinY + distanceToEdge;
                        }
                        break;
                    case OperatePlaneFlags.Right:
                        centerPointPosition.Y = panel.MaxY - distanceToEdge;
                        centerPointPosition.X = panel.MaxX - powerValue;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Front)
                        {
                            centerPointPosition.Y = panel.MinY + distanceToEdge;
                        }
                        break;
                }
            }

            // Uses the same corner order and closing vertex as the normal path. Example: a Left
            // edge with center (7.07, 300), length 40 and width 8 becomes 8 wide by 40 high,
            // giving (3.07, 320), (3.07, 280), (11.07, 280), (11.07, 320) and back to the first.
            LwPolylineVertex vertex1 = new LwPolylineVertex(centerPointPosition.X - tempWidth / 2, centerPointPosition.Y + tempHeight / 2);
            LwPolylineVertex vertex2 = new LwPolylineVertex(centerPointPosition.X - tempWidth / 2, centerPointPosition.Y - tempHeight / 2);
            LwPolylineVertex vertex3 = new LwPolylineVertex(centerPointPosition.X + tempWidth / 2, centerPointPosition.Y - tempHeight / 2);
            LwPolylineVertex vertex4 = new LwPolylineVertex(centerPointPosition.X + tempWidth / 2, centerPointPosition.Y + tempHeight / 2);
            LwPolylineVertex vertex5 = new LwPolylineVertex(centerPointPosition.X - tempWidth / 2, centerPointPosition.Y + tempHeight / 2);

            lwVertexList.Add(vertex1);
            lwVertexList.Add(vertex2);
            lwVertexList.Add(vertex3);
            lwVertexList.Add(vertex4);
            lwVertexList.Add(vertex5);

            // As in the normal path, only the four corner objects are passed for rounding.
            if (radius > 0)
            {
                GeoMapHelper.InsertRCornerToVertexes(lwVertexList, vertex1, radius);
                GeoMapHelper.InsertRCornerToVertexes(lwVertexList, vertex2, radius);
                GeoMapHelper.InsertRCornerToVertexes(lwVertexList, vertex3, radius);
                GeoMapHelper.InsertRCornerToVertexes(lwVertexList, vertex4, radius);
            }
            return lwVertexList;
        }

        /// <summary>
        /// 根据Param参数获取指定图形的角度数值
        /// </summary>
        /// <param name="curFace"></param>
        /// <param name="sideDir"></param>
        /// <param name="rotateAngleNormal"></param>
        /// <returns></returns>
        public static double GetRotateAngleFromVector3(OperatePlaneFlags curFace, OperatePlaneFlags sideDir, Vector3 rotateAngleNormal)
        {
            // Inverse of GetVector3: recovers a signed angle in degrees from a direction vector.
            // Vector3.AngleBetween gives only the unsigned size, measured from UnitX for
            // Front/Back edges and from UnitY for Left/Right.
            double rotateAngle = 0; //水平面Row方向上套腰榫角度
            Vector3 defaultVector = new Vector3();
            if (sideDir == OperatePlaneFlags.Front || sideDir == OperatePlaneFlags.Back)
            {
                rotateAngle = Vector3.AngleBetween(rotateAngleNormal, Vector3.UnitX) * (180 / Math.PI);//水平方向
            }
            else if (sideDir == OperatePlaneFlags.Left || sideDir == OperatePlaneFlags.Right)
            {
                rotateAngle = Vector3.AngleBetween(rotateAngleNormal, Vector3.UnitY) * (180 / Math.PI);//水平方向
            }
            // The sign comes from rebuilding the vector with the positive angle; if the rebuilt
            // vector is more than 0.1° away from the input, the angle is negated. Example: Front
            // edge, CurFace NULL, input (0.866, 0, -0.5) gives 30°. The rebuilt (0.866, 0, 0.5) is
            // 60° away, so -30 is returned.
            defaultVector = GetVector3(curFace, sideDir, rotateAngle);
            double originalBetween = Vector3.AngleBetween(rotateAngleNormal, defaultVector) * (180 / Math.PI);
            if (originalBetween > 0.1)
            {
                rotateAngle = -rotateAngle;
            }
            return rotateAngle;
        }

        /// <summary>
        ///根据Param参数生成角度对应Vector3
        /// </summary>
        /// <param name="curFace"></param>
        /// <param name="sideDir"></param>
        /// <param name="rotateAngle"></param>
        /// <returns></returns>
        private static Vector3 GetVector3(OperatePlaneFlags curFace, OperatePlaneFlags sideDir, double rotateAngle)
        {
            // Turns an angle in degrees into a unit direction. For side faces it tilts out of the
            // horizontal into Z, in the X–Z plane for Front/Back and the Y–Z plane for Left/Right.
            // For top/bottom faces it turns within the X–Y plane regardless of sideDir. A side
            // direction outside the four edges yields the zero vector. Example: 30° gives (0.866,
            // 0, 0.5) on a Front edge and (0.866, 0.5, 0) on a top face.
            Vector3 rotateAngleNormal = Vector3.Zero;
            var tempAngle1 = Math.Cos((Math.PI / 180) * rotateAngle);//vector X
            var tempAngle2 = Math.Sin((Math.PI / 180) * rotateAngle);//vector Z
            if (curFace == OperatePlaneFlags.NULL)
            {
                if (sideDir == OperatePlaneFlags.Front || sideDir == OperatePlaneFlags.Back)
                {
                    rotateAngleNormal.X = tempAngle1;
                    rotateAngleNormal.Z = tempAngle2;
                }
                else if (sideDir == OperatePlaneFlags.Left || sideDir == OperatePlaneFlags.Right)
                {
                    rotateAngleNormal.Y = tempAngle1;
                    rotateAngleNormal.Z = tempAngle2;
                }
            }
            else
            {
                rotateAngleNormal.X = tempAngle1;
                rotateAngleNormal.Y = tempAngle2;
            }
            return rotateAngleNormal;
        }

        /// <summary>
        /// 套腰榫是否已选择过刀具
        /// </summary>
        /// <param name="waistDowel"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(CBaseWaistDowel waistDowel)
        {
            // A null dowel counts as having tools and returns true; only a non-null dowel with an
            // empty ToolNo returns false. ToolNoObliqueSlot and ToolsList are not consulted.
            if (waistDowel != null && string.IsNullOrEmpty(waistDowel.ToolNo))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 套腰榫参数是否已选择过刀具
        /// </summary>
        /// <param name="waistDowelChildParam"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(CWaistDowelChildParam waistDowelChildParam)
        {
            // The child param must not be null, because ToolNo is read from it directly. A null or
            // empty ToolNo returns false.
            if (string.IsNullOrEmpty(waistDowelChildParam.ToolNo))
            {
                return false;
            }
            return true;
        }
    }
}
