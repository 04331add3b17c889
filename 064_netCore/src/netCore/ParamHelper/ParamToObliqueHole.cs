/*
 * Turns an oblique-hole parameter set into a list of CBaseObliqueHole features on a panel.
 * GetObliqueHoleFromParam is the entry point: it either walks a custom hypotenuse edge, or picks a
 * panel corner and sign pair and hands them to the top/bottom-face builder or the side-face
 * builder. Both builders lay out Count holes at IntervalSpace steps from that corner, then append
 * copies mirrored about the panel center. The entry point finally carries an existing hole's
 * identity onto the first result and writes that code back into the parameter's MachineId, so a
 * later regeneration from the same parameter reuses it.
 */
using netDxf;
using netHole;
using netHoleModel;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Stateless helper: every member is static and works only on the panel and parameter passed
    /// in, though some paths write back into the parameter (MachineId, ObliqueBottomFace2).
    /// </summary>
    public class ParamToObliqueHole
    {

        /// <summary>
        /// 获取斜孔并处理对应特征
        /// </summary>
        /// <param name="mapPlane"></param>
        /// <param name="obliqueHoleParam"></param>
        /// <returns></returns>
        public static List<CBaseObliqueHole> GetObliqueHoleFromParam(CBasePanel mapPlane, CObliqueHoleParam obliqueHoleParam,CBaseObliqueHole oldObliqueHole)
        {
            // Stays empty when no hole fits, e.g. a null hypotenuse edge or every side hole
            // falling outside the panel; the identity block below is then skipped.
            var result = new List<CBaseObliqueHole>();
            if (obliqueHoleParam.IsHypotenuseCustomize)
            {
                // The hypotenuse path ignores ReferencePoint and the mirror flags; positions come
                // from distances along the edge between HypotenuseStartEndPoint's two points.
                result.AddRange(GetHypotenuseHoleFeaturedFromParam(mapPlane, obliqueHoleParam));
            }
            else
            {
                // refPoint is the panel corner that offsets are measured from, and offsetRatio
                // holds the signs that turn positive offsets into moves toward the panel interior.
                // A ReferencePoint outside 0 to 3 leaves both at zero, so every computed X and Y
                // reduces to 0 before mirroring.
                Vector3 refPoint = Vector3.Zero;
                Vector3 offsetRatio = Vector3.Zero;
                if (obliqueHoleParam.ReferencePoint == 0)
                {
                    // Corner 0 is (MinX, MaxY); signs (1, -1) move right and down from it.
                    refPoint.X = mapPlane.MinX;
                    refPoint.Y = mapPlane.MaxY;
                    offsetRatio.X = 1;
                    offsetRatio.Y = -1;
                }
                else if (obliqueHoleParam.ReferencePoint == 1)
                {
                    // Corner 1 is (MinX, MinY); signs (1, 1) move right and up.
                    refPoint.X = mapPlane.MinX;
                    refPoint.Y = mapPlane.MinY;
                    offsetRatio.X = 1;
                    offsetRatio.Y = 1;
                }
                else if (obliqueHoleParam.ReferencePoint == 2)
                {
                    // Corner 2 is (MaxX, MaxY); signs (-1, -1) move left and down.
                    refPoint.X = mapPlane.MaxX;
                    refPoint.Y = mapPlane.MaxY;
                    offsetRatio.X = -1;
                    offsetRatio.Y = -1;
                }
                else if (obliqueHoleParam.ReferencePoint == 3)
                {
                    // Corner 3 is (MaxX, MinY); signs (-1, 1) move left and up.
                    refPoint.X = mapPlane.MaxX;
                    refPoint.Y = mapPlane.MinY;
                    offsetRatio.X = -1;
                    offsetRatio.Y = 1;
                }
                // Only the two vertical faces go to the face-drilling builder; every other face,
                // including Undefined, goes to the side builder.
                if (obliqueHoleParam.CurFace == OperatePlaneFlags.VerticalBottom || obliqueHoleParam.CurFace == OperatePlaneFlags.VerticalTop)
                {
                    result.AddRange(GetVerHoleFeaturesFromParam(mapPlane, obliqueHoleParam, refPoint, offsetRatio));
                }
                else
                {
                    result.AddRange(GetSideHoleFeaturedFromParam(mapPlane, obliqueHoleParam, refPoint, offsetRatio));
                }
            }

            // 如果有原有的id，此时生成相关底层对象则沿用id
            if (result.Count > 0)
            {
                // Only the first hole inherits identity; mirrored copies and further holes keep
                // their own codes. An earlier hole's codes win over MachineId, and its parent
                // codes and source type come along with its own code.
                if (oldObliqueHole != null && !string.IsNullOrEmpty(oldObliqueHole.GuIdCode) && result.Count > 0)
                {
                    result[0].GuIdCode = oldObliqueHole.GuIdCode;
                    result[0].ParentMainGuIdCode = oldObliqueHole.ParentMainGuIdCode;
                    result[0].ParentGuIdCode = oldObliqueHole.ParentGuIdCode;
                    result[0].ParentSourceType = oldObliqueHole.ParentSourceType;
                }
                else if (!string.IsNullOrEmpty(obliqueHoleParam.MachineId))
                {
                    result[0].GuIdCode = obliqueHoleParam.MachineId;
                }
                // Writing the code back means the next call with this parameter, even without
                // oldObliqueHole, gives result[0] the same code through the MachineId branch.
                obliqueHoleParam.MachineId = result[0].GuIdCode;
            }
            return result;
        }

        /// <summary>
        /// 上下面斜孔
        /// </summary>
        /// <param name="mapPlane"></param>
        /// <param name="obliqueHoleParam"></param>
        /// <param name="refPoint"></param>
        /// <param name="offsetRatio"></param>
        /// <returns></returns>
        private static List<CBaseObliqueHole> GetVerHoleFeaturesFromParam(CBasePanel mapPlane, CObliqueHoleParam obliqueHoleParam, Vector3 refPoint, Vector3 offsetRatio)
        {
            // Builds Count holes stepping from refPoint, then appends mirror copies; with Count
            // zero or negative the list stays empty.
            var holes = new List<CBaseObliqueHole>();
            for (int i = 0; i < obliqueHoleParam.Count; i++)
            {
                CBaseObliqueHole obliqueHole = new CBaseObliqueHole();
                obliqueHole.CenterPoint = refPoint;
                obliqueHole.HoleType = HoleTypeFlags.Drill;
                // Each new hole is its own parent, so both parent codes equal its own code.
                obliqueHole.ParentMainGuIdCode = obliqueHole.GuIdCode;
                obliqueHole.ParentGuIdCode = obliqueHole.GuIdCode;
                obliqueHole.MachineStyle = MachineStyleEnum.OblqueHole;
                obliqueHole.OperatePlane = obliqueHoleParam.CurFace;
                // Size and coordinates are rounded to three decimals, e.g. 8.12345 becomes 8.123.
                obliqueHole.Diameter = Math.Round(obliqueHoleParam.Diameter, 3);
                obliqueHole.Depth = Math.Round(obliqueHoleParam.Depth, 3);
                // Bottom-face holes start at the panel's thickness (absolute value, so a negative
                // Thickness still gives a positive Z); top-face holes start at Z 0.
                obliqueHole.CenterPoint.Z = obliqueHoleParam.CurFace == OperatePlaneFlags.VerticalBottom
                    ? Math.Round(Math.Abs(mapPlane.Thickness), 3)
                    : 0;
                // IsCreateHorizontal decides the axis holes step along: X here, Y in the else
                // branch, while the other axis takes only its fixed offset. Example with corner 0,
                // MinX 0, MaxY 600, XOffset 50, YOffset 37, IntervalSpace 32 and i 2: X = 0 + 1 ×
                // (64 + 50) = 114, Y = 600 − 37 = 563.
                if (obliqueHoleParam.IsCreateHorizontal)
                {
                    obliqueHole.CenterPoint.X = Math.Round(obliqueHole.CenterPoint.X + offsetRatio.X * (i * obliqueHoleParam.IntervalSpace + obliqueHoleParam.XOffset), 3);
                    obliqueHole.CenterPoint.Y = Math.Round(obliqueHole.CenterPoint.Y + offsetRatio.Y * obliqueHoleParam.YOffset, 3);
                }
                else
                {
                    obliqueHole.CenterPoint.X = Math.Round(obliqueHole.CenterPoint.X + offsetRatio.X * obliqueHoleParam.XOffset, 3);
                    obliqueHole.CenterPoint.Y = Math.Round(obliqueHole.CenterPoint.Y + offsetRatio.Y * (i * obliqueHoleParam.IntervalSpace + obliqueHoleParam.YOffset), 3);
                }
                // Face-drilled holes carry no second oblique face; the first is derived from
                // ObliqueBottomFace through CObliqueHoleParam's helper.
                obliqueHole.ObliqueFace2 = OperatePlaneFlags.Undefined;
                obliqueHole.ObliqueFace = CObliqueHoleParam.GetObliqueFaceFromBottomOrTop(obliqueHoleParam.ObliqueBottomFace);
                obliqueHole.ToolNo = obliqueHoleParam.ToolNum;
                // An empty tool number still sets ToolNo but adds nothing to ToolsList.
                if (!string.IsNullOrEmpty(obliqueHoleParam.ToolNum))
                {
                    obliqueHole.ToolsList.Add(obliqueHoleParam.ToolNum);
                }
                // Unprocessed holes are still returned, only marked Deleted, so the number of
                // holes and mirror copies does not depend on IsProcess.
                if (!obliqueHoleParam.IsProcess)
                {
                    obliqueHole.ProcessStatus = ProcessFlags.Deleted;
                }
                holes.Add(obliqueHole);
            }
            // Copies are gathered separately and appended after the loop, so only the original
            // holes are mirrored and no copy is mirrored again. One flag doubles the list; both
            // flags give four holes per original: the Y copy, the X copy and the copy reflected on
            // both axes.
            var secondHoles = new List<CBaseObliqueHole>();
            Vector3 centerPointCopy = mapPlane.PanelCenter;
            foreach (CBaseObliqueHole obliqueHole in holes)
            {
                if (obliqueHoleParam.IsYMirror)
                {
                    CBaseObliqueHole newObliqueHole = ObjectHelper.DeepCopy(obliqueHole);
                    // Reflects across the panel center's Y: with center Y 300, Y 563 becomes 300 −
                    // 263 = 37.
                    newObliqueHole.CenterPoint.Y = centerPointCopy.Y - (newObliqueHole.CenterPoint.Y - centerPointCopy.Y);
                    // DeepCopy duplicates the source's code, so each copy needs a fresh one;
                    // format N gives 32 hex digits without hyphens, and the parent codes follow
                    // the new code.
                    newObliqueHole.GuIdCode = Guid.NewGuid().ToString("N");
                    newObliqueHole.ParentMainGuIdCode = newObliqueHole.GuIdCode;
                    newObliqueHole.ParentGuIdCode = newObliqueHole.GuIdCode;
                    secondHoles.Add(newObliqueHole);
                }
                if (obliqueHoleParam.IsXMirror)
                {
                    CBaseObliqueHole newObliqueHole = ObjectHelper.DeepCopy(obliqueHole);
                    newObliqueHole.CenterPoint.X = centerPointCopy.X - (newObliqueHole.CenterPoint.X - centerPointCopy.X);
                    newObliqueHole.GuIdCode = Guid.NewGuid().ToString("N");
                    newObliqueHole.ParentMainGuIdCode = newObliqueHole.GuIdCode;
                    newObliqueHole.ParentGuIdCode = newObliqueHole.GuIdCode;
                    secondHoles.Add(newObliqueHole);
                }

                // The combined copy reflects both axes of the original hole, not of the
                // single-axis copies made above.
                if (obliqueHoleParam.IsYMirror && obliqueHoleParam.IsXMirror)
                {
                    CBaseObliqueHole newObliqueHole = ObjectHelper.DeepCopy(obliqueHole);
                    newObliqueHole.CenterPoint.X = centerPointCopy.X - (newObliqueHole.CenterPoint.X - centerPointCopy.X);
                    newObliqueHole.CenterPoint.Y = centerPointCopy.Y - (newObliqueHole.CenterPoint.Y - centerPointCopy.Y);
                    newObliqueHole.GuIdCode = Guid.NewGuid().ToString("N");
                    newObliqueHole.ParentMainGuIdCode = newObliqueHole.GuIdCode;
                    newObliqueHole.ParentGuIdCode = newObliqueHole.GuIdCode;
                    secondHoles.Add(newObliqueHole);
                }
            }
            holes.AddRange(secondHoles);

            return holes;
        }

        /// <summary>
        /// 侧面斜孔
        /// </summary>
        /// <param name="mapPlane"></param>
        /// <param name="sideObliqueHoleParam"></param>
        /// <param name="refPoint"></param>
        /// <param name="offsetRatio"></param>
        /// <returns></returns>
        private static List<CBaseObliqueHole> GetSideHoleFeaturedFromParam(CBasePanel mapPlane, CObliqueHoleParam sideObliqueHoleParam, Vector3 refPoint, Vector3 offsetRatio)
        {
            // Holes are laid out as in the vertical builder but along one edge chosen by CurFace,
            // and a hole whose stepped coordinate leaves the panel bounds is dropped, so fewer
            // than Count holes may come back.
            bool isPanelInside = true;
            int count = sideObliqueHoleParam.Count;
            var holes = new List<CBaseObliqueHole>();
            // Debug.WriteLine output appears only in DEBUG builds.
            Debug.WriteLine($"上版侧钻孔：设置初始坐标{refPoint.ToString()}");
            for (int i = 0; i < count; i++)
            {
                CBaseObliqueHole obliqueHole = new CBaseObliqueHole();
                obliqueHole.CenterPoint = refPoint;
                // Reset per hole, so one out-of-bounds hole does not suppress later ones.
                isPanelInside = true;
                double dis = i * sideObliqueHoleParam.IntervalSpace;
                obliqueHole.OperatePlane = sideObliqueHoleParam.CurFace;
                switch (obliqueHole.OperatePlane)
                {
                    case OperatePlaneFlags.Left:
                    case OperatePlaneFlags.Right:
                        // Left and Right holes step along X, at DistanceRefPoint plus i ×
                        // IntervalSpace from the corner; the compound assignment inside Math.Round
                        // updates X first and the rounded value then overwrites it. Example:
                        // corner 2 with MaxX 800, DistanceRefPoint 40, IntervalSpace 32 and i 1
                        // gives X = 800 − 72 = 728.
                        obliqueHole.CenterPoint.X = Math.Round(obliqueHole.CenterPoint.X += offsetRatio.X * (dis + sideObliqueHoleParam.DistanceRefPoint), 3);
                        // Only the stepped axis is tested, and a coordinate exactly on MinX or
                        // MaxX counts as inside.
                        if (obliqueHole.CenterPoint.X > mapPlane.MaxX || obliqueHole.CenterPoint.X < mapPlane.MinX)
                        {
                            isPanelInside = false;
                        }
                        break;
                    // Up and Down holes step along Y the same way. Any other face leaves X and Y
                    // at the corner and passes the bounds check.
                    case OperatePlaneFlags.Up:
                    case OperatePlaneFlags.Down:
                        obliqueHole.CenterPoint.Y = Math.Round(obliqueHole.CenterPoint.Y += offsetRatio.Y * (dis + sideObliqueHoleParam.DistanceRefPoint), 3);
                        if (obliqueHole.CenterPoint.Y > mapPlane.MaxY || obliqueHole.CenterPoint.Y < mapPlane.MinY)
                        {
                            isPanelInside = false;
                        }
                        break;
                }
                // Side holes take a fixed height from ZCoor rather than from the panel thickness.
                obliqueHole.CenterPoint.Z = sideObliqueHoleParam.ZCoor;
                Debug.WriteLine($"上版侧钻孔：坐标{obliqueHole.CenterPoint.ToString()}，偏移比例{offsetRatio.ToString()}；基础距离{sideObliqueHoleParam.DistanceRefPoint}；间隔{dis}");
                if (isPanelInside)
                {
                    // Unlike the vertical builder, diameter and depth are taken without rounding.
                    obliqueHole.Diameter = sideObliqueHoleParam.Diameter;
                    obliqueHole.Depth = sideObliqueHoleParam.Depth;
                    obliqueHole.HoleType = HoleTypeFlags.Side;
                    obliqueHole.ParentMainGuIdCode = obliqueHole.GuIdCode;
                    obliqueHole.ParentGuIdCode = obliqueHole.GuIdCode;
                    obliqueHole.MachineStyle = MachineStyleEnum.OblqueHole;
                    if (sideObliqueHoleParam.IsFromObliquePlane)
                    {
                        obliqueHole.IsFromObliquePlane = true;
                        obliqueHole.DepthLeave = sideObliqueHoleParam.DepthLeave;
                        // r = ZCoor − DepthLeave moves the center off the stepped axis, with the
                        // sign set by the face; e.g. ZCoor 18 and DepthLeave 5 move a Left hole 13
                        // in +Y and a Right hole 13 in −Y.
                        var r = sideObliqueHoleParam.ZCoor - sideObliqueHoleParam.DepthLeave;
                        switch (obliqueHole.OperatePlane)
                        {
                            case OperatePlaneFlags.Left:
                                obliqueHole.CenterPoint.Y += r;
                                break;
                            case OperatePlaneFlags.Right:
                                obliqueHole.CenterPoint.Y -= r;
                                break;
                            case OperatePlaneFlags.Up:
                                obliqueHole.CenterPoint.X += r;
                                break;
                            case OperatePlaneFlags.Down:
                                obliqueHole.CenterPoint.X -= r;
                                break;
                        }

                        // Defaulting writes VerticalTop back into the caller's parameter object,
                        // so the value persists after this call.
                        if (sideObliqueHoleParam.ObliqueBottomFace2 == OperatePlaneFlags.Undefined)
                        {
                            sideObliqueHoleParam.ObliqueBottomFace2 = OperatePlaneFlags.VerticalTop;
                        }
                        obliqueHole.ObliqueFace2 = sideObliqueHoleParam.ObliqueBottomFace2;
                        // In this branch ObliqueFace takes ObliqueBottomFace as it is, while the
                        // else branch converts it through GetObliqueFaceFromBottomOrTop.
                        obliqueHole.ObliqueFace = sideObliqueHoleParam.ObliqueBottomFace;
                    }
                    else
                    {
                        obliqueHole.ObliqueFace = CObliqueHoleParam.GetObliqueFaceFromBottomOrTop(sideObliqueHoleParam.ObliqueBottomFace);
                    }
                    obliqueHole.ToolNo = sideObliqueHoleParam.ToolNum;
                    if (!string.IsNullOrEmpty(sideObliqueHoleParam.ToolNum))
                    {
                        obliqueHole.ToolsList.Add(sideObliqueHoleParam.ToolNum);
                    }
                    if (!sideObliqueHoleParam.IsProcess)
                    {
                        obliqueHole.ProcessStatus = ProcessFlags.Deleted;
                    }
                    holes.Add(obliqueHole);
                }
            }
            // Mirroring follows the vertical builder, but each copy also flips the face it lies on
            // so the face matches the reflected side; the reflected center already includes any
            // oblique-plane shift.
            var secondHoles = new List<CBaseObliqueHole>();
            Vector3 centerPointCopy = mapPlane.PanelCenter;
            foreach (CBaseObliqueHole sideObliqueHole in holes)
            {
                if (sideObliqueHoleParam.IsYMirror)
                {
                    CBaseObliqueHole newSideObliqueHole = ObjectHelper.DeepCopy(sideObliqueHole);
                    newSideObliqueHole.CenterPoint.Y = centerPointCopy.Y - (newSideObliqueHole.CenterPoint.Y - centerPointCopy.Y);
                    // A Y reflection swaps Left and Right; Up and Down holes keep their face.
                    if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Left)
                    {
                        newSideObliqueHole.OperatePlane = OperatePlaneFlags.Right;
                    }
                    else if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Right)
                    {
                        newSideObliqueHole.OperatePlane = OperatePlaneFlags.Left;
                    }
                    if (sideObliqueHoleParam.IsFromObliquePlane)
                    {
                        newSideObliqueHole.IsFromObliquePlane = true;
                        newSideObliqueHole.DepthLeave = sideObliqueHoleParam.DepthLeave;
                        // For oblique-plane holes the oblique face is recomputed only when the
                        // copy sits on Left or Right; otherwise the copied value stays.
                        if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Left || newSideObliqueHole.OperatePlane == OperatePlaneFlags.Right)
                        {
                            newSideObliqueHole.ObliqueFace = CObliqueHoleParam.GetObliqueFaceFromBottomOrTop(sideObliqueHoleParam.ObliqueBottomFace);
                        }
                    }
                    else
                    {
                        newSideObliqueHole.ObliqueFace = newSideObliqueHole.ObliqueFace;
                    }
                    newSideObliqueHole.GuIdCode = Guid.NewGuid().ToString("N");
                    newSideObliqueHole.ParentMainGuIdCode = newSideObliqueHole.GuIdCode;
                    newSideObliqueHole.ParentGuIdCode = newSideObliqueHole.GuIdCode;
                    secondHoles.Add(newSideObliqueHole);
                }

                if (sideObliqueHoleParam.IsXMirror)
                {
                    CBaseObliqueHole newSideObliqueHole = ObjectHelper.DeepCopy(sideObliqueHole);
                    newSideObliqueHole.CenterPoint.X = centerPointCopy.X - (newSideObliqueHole.CenterPoint.X - centerPointCopy.X);
                    // An X reflection swaps Up and Down; Left and Right holes keep their face.
                    if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Up)
                    {
                        newSideObliqueHole.OperatePlane = OperatePlaneFlags.Down;
                    }
                    else if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Down)
                    {
                        newSideObliqueHole.OperatePlane = OperatePlaneFlags.Up;
                    }
                    if (sideObliqueHoleParam.IsFromObliquePlane)
                    {
                        newSideObliqueHole.IsFromObliquePlane = true;
                        newSideObliqueHole.DepthLeave = sideObliqueHoleParam.DepthLeave;
                        if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Up || newSideObliqueHole.OperatePlane == OperatePlaneFlags.Down)
                        {
                            newSideObliqueHole.ObliqueFace = CObliqueHoleParam.GetObliqueFaceFromBottomOrTop(sideObliqueHoleParam.ObliqueBottomFace);
                        }
                    }
                    else
                    {
                        newSideObliqueHole.ObliqueFace = newSideObliqueHole.ObliqueFace;
                    }
                    newSideObliqueHole.GuIdCode = Guid.NewGuid().ToString("N");
                    newSideObliqueHole.ParentMainGuIdCode = newSideObliqueHole.GuIdCode;
                    newSideObliqueHole.ParentGuIdCode = newSideObliqueHole.GuIdCode;
                    secondHoles.Add(newSideObliqueHole);
                }

                if (sideObliqueHoleParam.IsYMirror && sideObliqueHoleParam.IsXMirror)
                {
                    CBaseObliqueHole newSideObliqueHole = ObjectHelper.DeepCopy(sideObliqueHole);
                    newSideObliqueHole.CenterPoint.X = centerPointCopy.X - (newSideObliqueHole.CenterPoint.X - centerPointCopy.X);
                    newSideObliqueHole.CenterPoint.Y = centerPointCopy.Y - (newSideObliqueHole.CenterPoint.Y - centerPointCopy.Y);
                    // The copy reflected on both axes swaps both pairs; only one of the two swaps
                    // can match a given face.
                    if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Up)
                    {
                        newSideObliqueHole.OperatePlane = OperatePlaneFlags.Down;
                    }
                    else if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Down)
                    {
                        newSideObliqueHole.OperatePlane = OperatePlaneFlags.Up;
                    }
                    if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Left)
                    {
                        newSideObliqueHole.OperatePlane = OperatePlaneFlags.Right;
                    }
                    else if (newSideObliqueHole.OperatePlane == OperatePlaneFlags.Right)
                    {
                        newSideObliqueHole.OperatePlane = OperatePlaneFlags.Left;
                    }
                    if (sideObliqueHoleParam.IsFromObliquePlane)
                    {
                        newSideObliqueHole.IsFromObliquePlane = true;
                        newSideObliqueHole.DepthLeave = sideObliqueHoleParam.DepthLeave;
                        // Here the oblique face is recomputed whatever the face, whenever
                        // IsFromObliquePlane is set.
                        newSideObliqueHole.ObliqueFace = CObliqueHoleParam.GetObliqueFaceFromBottomOrTop(sideObliqueHoleParam.ObliqueBottomFace);
                    }
                    else
                    {
                        newSideObliqueHole.ObliqueFace = newSideObliqueHole.ObliqueFace;
                    }
                    newSideObliqueHole.GuIdCode = Guid.NewGuid().ToString("N");
                    newSideObliqueHole.ParentMainGuIdCode = newSideObliqueHole.GuIdCode;
                    newSideObliqueHole.ParentGuIdCode = newSideObliqueHole.GuIdCode;
                    secondHoles.Add(newSideObliqueHole);
                }
            }
            holes.AddRange(secondHoles);

            return holes;
        }

        /// <summary>
        /// 获取斜边斜孔
        /// 根据斜边的起始点确定斜孔的移动方向，如外圈板件则逆时针确认方向
        /// </summary>
        /// <param name="mapPlane"></param>
        /// <param name="obliqueHoleParam"></param>
        /// <returns></returns>
        public static CBaseObliqueHole GetHypotenuseHoleFromParam(CBasePanel mapPlane, CObliqueHoleParam obliqueHoleParam, CBaseObliqueHole oldCam, ref bool canCreate)
        {
            // Builds one hole DistanceRefPoint along the edge from HypotenuseStartEndPoint's first
            // point toward its second; canCreate reports whether a hole came back, and null is
            // returned whenever it is false. The caller must ensure HypotenuseStartEndPoint is not
            // null, since only the list builder checks it.
            var holeStartAndEndPoint = obliqueHoleParam.HypotenuseStartEndPoint;
            Vector2 startPoint = holeStartAndEndPoint.Item1;
            Vector2 endPoint = holeStartAndEndPoint.Item2;
            List<Vector2> mapVertexes = mapPlane.Vertexes.Select(p => p.Position).ToList();
            // Checks the edge against the panel outline; Item1 false with Item2 null aborts, and
            // otherwise Item2 gives the panel's winding, which decides which side of the edge the
            // perpendicular points to.
            var ifEdgePoint = netCore.netMap.GeoMathUtil.GetIsSameClockDirection(obliqueHoleParam.HypotenuseStartEndPoint, mapVertexes);
            if (!ifEdgePoint.Item1)
            {
                if (ifEdgePoint.Item2 == null)
                {
                    canCreate = false;
                    return null;
                }
            }
            bool isPanelClockwise = ifEdgePoint.Item2.Value;
            // The perpendicular is stored as HypotenuseVector and later scales the oblique-plane
            // shift.
            Vector2 offset = netCore.netMap.GeoMathUtil.GetPerpendicularVector(startPoint, endPoint, isPanelClockwise);
            double distancetStartToEnd = Vector2.Distance(startPoint, endPoint);
            CBaseObliqueHole obliqueHole = new CBaseObliqueHole();
            obliqueHole.IsHypotenuseCustomize = true;
            // Every hypotenuse hole is placed on the Right face with Z measured from VerticalTop,
            // whatever the edge's direction.
            obliqueHole.OperatePlane = OperatePlaneFlags.Right;
            obliqueHole.IsClockWiseBottom = obliqueHoleParam.IsClockWiseBottom;
            obliqueHole.HypotenuseVector = offset;
            // The hole needs half its diameter of edge left beyond its center: with an edge of 100
            // and Diameter 8, a DistanceRefPoint of 96 or more fails and 95.9 passes.
            if (obliqueHoleParam.DistanceRefPoint >= distancetStartToEnd - obliqueHoleParam.Diameter * 0.5)
            {
                canCreate = false;
                return null;
            }
            var refPointXy = netCore.netMap.GeoMathUtil.GetPointOnLine(startPoint, endPoint, obliqueHoleParam.DistanceRefPoint);
            obliqueHole.CenterPoint = new Vector3(refPointXy.X, refPointXy.Y, 0);
            obliqueHole.ZReferenceFace = OperatePlaneFlags.VerticalTop;
            // ParamObj keeps the parameter on the hole; from the list builder this is its per-hole
            // copy.
            obliqueHole.ParamObj = obliqueHoleParam;
            obliqueHole.CenterPoint.Z = obliqueHoleParam.ZCoor;
            obliqueHole.Diameter = obliqueHoleParam.Diameter;
            obliqueHole.Depth = obliqueHoleParam.Depth;
            obliqueHole.HoleType = HoleTypeFlags.Side;
            obliqueHole.ParentMainGuIdCode = obliqueHole.GuIdCode;
            obliqueHole.ParentGuIdCode = obliqueHole.GuIdCode;
            obliqueHole.MachineStyle = MachineStyleEnum.OblqueHole;
            if (obliqueHoleParam.IsFromObliquePlane)
            {
                obliqueHole.IsFromObliquePlane = true;
                obliqueHole.DepthLeave = obliqueHoleParam.DepthLeave;
                // Moves the center by r = ZCoor − DepthLeave times HypotenuseVector, e.g. r 13 and
                // vector (0, 1) shift it 13 in +Y.
                var r = obliqueHoleParam.ZCoor - obliqueHoleParam.DepthLeave;
                obliqueHole.CenterPoint.X = obliqueHole.CenterPoint.X + r * obliqueHole.HypotenuseVector.X;
                obliqueHole.CenterPoint.Y = obliqueHole.CenterPoint.Y + r * obliqueHole.HypotenuseVector.Y;
            }
            obliqueHole.ToolNo = obliqueHoleParam.ToolNum;
            if (!string.IsNullOrEmpty(obliqueHoleParam.ToolNum))
            {
                obliqueHole.ToolsList.Add(obliqueHoleParam.ToolNum);
            }
            if (!obliqueHoleParam.IsProcess)
            {
                obliqueHole.ProcessStatus = ProcessFlags.Deleted;
            }
            canCreate = true;
            return obliqueHole;
        }

        /// <summary>
        /// Lays out Count holes along the hypotenuse by calling GetHypotenuseHoleFromParam once per
        /// position; returns an empty list for a null edge.
        /// </summary>
        private static List<CBaseObliqueHole> GetHypotenuseHoleFeaturedFromParam(CBasePanel mapPlane, CObliqueHoleParam obliqueHoleParam)
        {
            if (obliqueHoleParam.HypotenuseStartEndPoint == null)
            {
                return new List<CBaseObliqueHole>();
            }
            var holeStartAndEndPoint = obliqueHoleParam.HypotenuseStartEndPoint;
            Vector2 startPoint = holeStartAndEndPoint.Item1;
            Vector2 endPoint = holeStartAndEndPoint.Item2;
            int count = obliqueHoleParam.Count;
            var holesHypotenuse = new List<CBaseObliqueHole>();
            double distancetStartToEnd = Vector2.Distance(startPoint, endPoint);
            for (int i = 0; i < count; ++i)
            {
                // Example: DistanceRefPoint 10, IntervalSpace 30, edge 100 and Diameter 8 give
                // holes at 10, 40 and 70; then 100 reaches the limit of 96 and ends the loop.
                var disOnHypotenuse = obliqueHoleParam.DistanceRefPoint + i * obliqueHoleParam.IntervalSpace;
                // Breaking rather than skipping stops at the first position past the limit.
                if (disOnHypotenuse >= distancetStartToEnd - obliqueHoleParam.Diameter * 0.5)
                {
                    break;
                }
                // Each hole gets its own deep copy so changing DistanceRefPoint and Count leaves
                // the caller's parameter untouched, and each hole's ParamObj describes only that
                // hole.
                var param = ObjectHelper.DeepCopy(obliqueHoleParam);
                param.DistanceRefPoint = disOnHypotenuse;
                param.Count = 1;
                var ifSuccess = false;
                var cam = GetHypotenuseHoleFromParam(mapPlane, param, null, ref ifSuccess);
                // A failed winding check drops that hole silently and the loop continues.
                if (ifSuccess)
                {
                    holesHypotenuse.Add(cam);
                }
            }
            return holesHypotenuse;
        }
    }
}
