/*
 * Builds CNC milling point lists (MachiningSpeedPoint) for waist-dowel joints on a panel: male
 * tenons and female slots cut into an edge or a face, plus an entry for oblique slots that only
 * delegates. GetMachiningSpeedPoints is the main entry. It hands a male tenon that is neither
 * oblique nor a single male to GetMaleRotateAngleWaistDowelPoints. Each path is first planned as
 * 2D points in a section plane: on an edge, the along-edge coordinate against panel height; on a
 * face, X against Y. The path is then repeated at every depth layer and lifted into 3D. Entry and
 * exit moves come from CompleteMachiningSpeedPoints or, in the rotated method, from safe-distance
 * points. All members are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netHole.HandlesInst;
using netDxf;
using netG;
using netToolLib;
using netModel;
using netModel.netHole;
using netModel.netHole.HandlesPart;
using netModel.netHole.CreatingEditingParam;
using netCore.Model;
using NceCrcHelper;
using netDxf.Entities;
using netCore.netMap;
using netModel.netHole.BasePanelHoleSlot;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Has no fields. Every member is static and works only on its arguments and on the parameter
    /// objects reached through them.
    /// </summary>
    public class WaistDowelPos
    {
        /// <summary>
        /// Returns one flat list of points for a single joint, in cutting order. For a male tenon
        /// the order is: an optional oblique pre-stage; then, for each depth layer, the outer waste
        /// rings, the pockets between tenons and each tenon outline. For a female joint the list
        /// holds every slot, each with all its layers. Every contiguous run is wrapped by
        /// CompleteMachiningSpeedPoints, so each run starts and ends outside the panel along
        /// outPanelVector3.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(CBaseWaistDowel waistDowelBase, PanelSimpleForRotate panelSimple, CTool tool, bool isMaleTenon, GlobalProcessParamUtil paramStation)
        {
            // This object is read throughout and is also written. For oblique joints the tenon
            // rotate angles are set to zero on it before any of them is read below.
            CWaistDowelParam waistDowelParam = waistDowelBase.ParamObj;
            List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();
            var r = tool.Diameter / 2.0;
            Vector2 outlinePoint1 = new Vector2();
            Vector2 outlinePoint2 = new Vector2();
            Vector2 outlinePoint3 = new Vector2();
            Vector2 outlinePoint4 = new Vector2();
            Vector2 lowLeftPoint = new Vector2();
            // Stays zero when Direction is none of Up, Down, Left or Right. In that case
            // CompleteMachiningSpeedPoints adds entry and exit points that coincide with the path
            // ends.
            var outPanelVector3 = Vector3.Zero;

            var thickness = panelSimple.Thickness;
            // For an oblique joint the section height becomes Thickness·√2, so 18 becomes about
            // 25.46. Every later use of thickness in this method works on that scaled height,
            // including the outline corners, the datum-face Z of the centers and the margins.
            if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.Null)
            {
                thickness = thickness * Math.Sqrt(2.0);

                //斜面榫槽不做榫头
                waistDowelParam.MaleTenonParam.RotateAngle = 0;
                // Zeroing both angles here means rotateAngle below is 0 for any oblique joint. The
                // rectangles produced by CommonPosUtil.GetInnerRectangleMachiningPoints in this
                // method are then unrotated.
                waistDowelParam.FemaleTenonParam.RotateAngle = 0;
            }

            if (isMaleTenon)
            {
                // Only an edge male that is not oblique and not a single male takes the
                // rotated-tenon path. Its result is returned as is, and none of the code below
                // runs for it.
                if (waistDowelParam.ObliquePlaneFace == OperatePlaneFlags.Null && !waistDowelParam.IsCreateSingleMale)
                    return GetMaleRotateAngleWaistDowelPoints(waistDowelBase, panelSimple, tool, paramStation);

                // Total depth of the male cut. For an oblique joint it becomes the unscaled
                // Thickness/√2, so 18 gives about 12.73. The part above MaleTenonParam.Depth is
                // then removed by the oblique pre-stage.
                var maleDepth = waistDowelParam.MaleTenonParam.Depth;
                if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.Null)
                {
                    maleDepth = panelSimple.Thickness / Math.Sqrt(2.0);
                }
                // The retract vector points out of the panel along the edge normal and is depth
                // plus SafeDist long. For example, Up with depth 10 and SafeDist 5 gives (0, -15,
                // 0). Up cuts are placed at MinY + depth, so the Up edge is the MinY side and the
                // vector points toward smaller Y.
                if (waistDowelParam.Direction == OperatePlaneFlags.Up)
                {
                    outPanelVector3 = new Vector3(0, -(maleDepth + tool.SafeDist), 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    outPanelVector3 = new Vector3(0, maleDepth + tool.SafeDist, 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    outPanelVector3 = new Vector3(-(maleDepth + tool.SafeDist), 0, 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    outPanelVector3 = new Vector3(maleDepth + tool.SafeDist, 0, 0);
                }

                double distanceToWrongSide = waistDowelParam.MaleTenonParam.Length;
                double distanceToRightSide = waistDowelParam.MaleTenonParam.Width;

                double radius = waistDowelParam.MaleTenonParam.Radius; //半径（倒角）

                double spaceBetweenHole = waistDowelParam.MaleTenonParam.SpaceBetweenHole;

                // Degrees converted to radians, so 30 becomes about 0.5236. After the oblique
                // branch above it is 0 for oblique joints.
                double rotateAngle = waistDowelParam.MaleTenonParam.RotateAngle * (Math.PI / 180.0);
                
                #region 端面多排laydown情况

                // The male centers gain a Z taken from the datum face. Zf measures SideToDownPanel
                // down from the (possibly scaled) thickness; Zb measures it up from 0. Any other
                // datum face adds no point.
                List<Vector3> tempVector3List = new List<Vector3>();

                for (int mi = 0; mi < waistDowelBase.CenterPointListForMale.Count; mi++)
                {
                    if (waistDowelParam.ZDirDatumFace == OperatePlaneFlags.Zf)
                    {
                        var itemArc = waistDowelBase.CenterPointListForMale[mi];
                        tempVector3List.Add(new Vector3(itemArc.X, itemArc.Y, thickness - waistDowelParam.MaleTenonParam.SideToDownPanel));
                    }
                    else if (waistDowelParam.ZDirDatumFace == OperatePlaneFlags.Zb)
                    {
                        var itemArc = waistDowelBase.CenterPointListForMale[mi];
                        tempVector3List.Add(new Vector3(itemArc.X, itemArc.Y, waistDowelParam.MaleTenonParam.SideToDownPanel));
                    }
                }

                // Min and Max throw InvalidOperationException on an empty sequence. At least one
                // center with a Zf or Zb datum face is therefore required. Only the along-edge
                // extremes and maxZ feed the margins below.
                var minX = tempVector3List.Min(o => o.X);
                var maxX = tempVector3List.Max(o => o.X);
                var minY = tempVector3List.Min(o => o.Y);
                var maxY = tempVector3List.Max(o => o.Y);
                var minZ = tempVector3List.Min(o => o.Z);
                var maxZ = tempVector3List.Max(o => o.Z);

                #endregion

                // maleRbt is true unless MachiningDirection is 1, and it is then inverted for Down
                // and Left edges. Outer rings are reversed when it is true. Inner pockets and
                // tenon outlines are reversed when it is false, so the two groups always run in
                // opposite senses.
                bool maleRbt = true;
                if (waistDowelParam.MaleTenonParam.MachiningDirection == 1)
                {
                    maleRbt = false;
                }

                if (waistDowelParam.Direction == OperatePlaneFlags.Down || waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    maleRbt = !maleRbt;
                }
                
                Vector2 headOut = new Vector2();
                var TopRectangleY = 0d;
                // Free band above the tenon, equal to thickness - (maxZ + Width/2). With thickness
                // 18, maxZ 9 and Width 8 it is 5. It becomes the up-edge distance of the outer
                // rings. BottomRectangleYByCenter is the band below the tenon, maxZ - Width/2 (9 -
                // 4 = 5 here), and becomes the down-edge distance. Both are clamped at 0 just
                // below.
                var BottomRectangleY = thickness - maxZ - waistDowelParam.MaleTenonParam.Width / 2;
                var BottomRectangleYByCenter = maxZ - waistDowelParam.MaleTenonParam.Width / 2;
                var LeftRectangleX = 0d;
                var RightRectangleX = 0d;

                List<Vector2> centerPoints = new List<Vector2>();

                List<Vector2> obliquePoints;

                if (BottomRectangleY < 0)
                {
                    BottomRectangleY = 0;
                }

                if (BottomRectangleYByCenter < 0)
                {
                    BottomRectangleYByCenter = 0;
                }

                // A Left or Right edge is unfolded onto the (Y, Z) plane, and an Up or Down edge
                // onto (X, Z). lowLeftPoint sits at the span end at the first center's height and
                // is where each outer ring starts. headOut is the middle of the section.
                // TopRectangleY is the full span plus one tool diameter, used as the width of the
                // oblique pre-stage rectangle.
                if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    tempVector3List.ForEach(it => { centerPoints.Add(new Vector2(it.Y, it.Z)); });
                    outlinePoint1 = new Vector2(panelSimple.MinY, thickness);
                    outlinePoint2 = new Vector2(panelSimple.MaxY, thickness);
                    outlinePoint3 = new Vector2(panelSimple.MinY, 0);
                    outlinePoint4 = new Vector2(panelSimple.MaxY, 0);
                    lowLeftPoint = new Vector2(panelSimple.MaxY, tempVector3List.First().Z);
                    headOut = new Vector2((panelSimple.MaxY + panelSimple.MinY) * 0.5, thickness * 0.5);

                    TopRectangleY = panelSimple.MaxY - panelSimple.MinY + tool.Diameter;

                    // Margins from each span end to the tenon run. For span 0..600, centers at 100
                    // and 500 and Length 40: left = 100 - 20 = 80 and right = 600 - 500 - 20 = 80.
                    // A single male uses the whole panel width or length as distance. If its
                    // center sits mid-span, both margins come out 0, which
                    // GetOuterRectangleMachiningPoints treats as having no side margin.
                    var distance = waistDowelParam.IsCreateSingleMale ? panelSimple.Width : waistDowelParam.MaleTenonParam.Length;
                    LeftRectangleX = Math.Abs(panelSimple.MinY - minY) - distance / 2;
                    RightRectangleX = panelSimple.MaxY - maxY - distance / 2;
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Up || waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    tempVector3List.ForEach(it => { centerPoints.Add(new Vector2(it.X, it.Z)); });
                    outlinePoint1 = new Vector2(panelSimple.MinX, thickness);
                    outlinePoint2 = new Vector2(panelSimple.MaxX, thickness);
                    outlinePoint3 = new Vector2(panelSimple.MinX, 0);
                    outlinePoint4 = new Vector2(panelSimple.MaxX, 0);
                    lowLeftPoint = new Vector2(panelSimple.MaxX, tempVector3List.First().Z);
                    headOut = new Vector2((panelSimple.MaxX + panelSimple.MinX) * 0.5, thickness * 0.5);

                    TopRectangleY = panelSimple.MaxX - panelSimple.MinX + tool.Diameter;

                    var distance = waistDowelParam.IsCreateSingleMale ? panelSimple.Length : waistDowelParam.MaleTenonParam.Length;
                    LeftRectangleX = Math.Abs(panelSimple.MinX - minX) - distance / 2;
                    RightRectangleX = panelSimple.MaxX - maxX - distance / 2;
                }

                obliquePoints = new List<Vector2>();

                // The arguments are positional: right margin, band below, left margin, band above,
                // then corners in the order right-up, right start, right-down, left-down, left-up.
                // These full-depth rings are computed once. Every non-oblique layer, and the last
                // oblique one, reuses them through obliquePoints.
                var outerCrossPoints = GetOuterRectangleMachiningPoints(RightRectangleX, BottomRectangleYByCenter, LeftRectangleX, BottomRectangleY, outlinePoint2, lowLeftPoint, outlinePoint4, outlinePoint3, outlinePoint1, tool);
                for (int oc = 0; oc < outerCrossPoints.Count; oc++)
                {
                    if (maleRbt)
                    {
                        // List.Reverse works in place, so the ring stored in outerCrossPoints is
                        // flipped before it is flattened into obliquePoints.
                        outerCrossPoints[oc].Reverse();
                    }
                    obliquePoints.AddRange(outerCrossPoints[oc]);
                }

                //内圈机加
                List<List<Vector2>> innerFrameCrossPoints = new List<List<Vector2>>();
                Vector2 cutLeftCeterPoint;

                // Pockets between tenons exist only with two or more centers. Their width and
                // position come from the first two centers alone, and every later gap is placed at
                // a multiple of that spacing.
                if (centerPoints.Count > 1)
                {
                    cutLeftCeterPoint = centerPoints.FirstOrDefault();
                    // Only when the gap exactly equals the tool diameter is a single vertical pass
                    // used. It runs from Width/2 below to Width/2 above the first center's height,
                    // at first center X - Length/2 - r.
                    if (tool.Diameter == (spaceBetweenHole - distanceToWrongSide))
                    {
                        //机加中间一竖排
                        innerFrameCrossPoints.Add(new List<Vector2>());
                        innerFrameCrossPoints.FirstOrDefault().Add(new Vector2(cutLeftCeterPoint.X - distanceToWrongSide / 2 - (r), cutLeftCeterPoint.Y - distanceToRightSide / 2));
                        innerFrameCrossPoints.FirstOrDefault().Add(new Vector2(cutLeftCeterPoint.X - distanceToWrongSide / 2 - (r), cutLeftCeterPoint.Y + distanceToRightSide / 2));
                    }
                    else
                    {
                        // Otherwise the gap is pocketed as an unrounded rectangle,
                        // spaceBetweenHole - Length wide and Width high, centered midway between
                        // the first two centers. For example, spacing 60 and Length 40 give a
                        // pocket 20 wide.
                        innerFrameCrossPoints = CommonPosUtil.GetInnerRectangleMachiningPoints(
                            spaceBetweenHole - distanceToWrongSide,
                            distanceToRightSide,
                            0,
                            rotateAngle,
                            new Vector2((centerPoints[0].X + centerPoints[1].X) / 2, cutLeftCeterPoint.Y),
                            tool, paramStation);
                    }
                }

                List<Vector2> tenonPointsAll = new List<Vector2>();
                for (int oc = 0; oc < innerFrameCrossPoints.Count; oc++)
                {
                    if (!maleRbt)
                    {
                        innerFrameCrossPoints[oc].Reverse();
                    }
                    tenonPointsAll.AddRange(innerFrameCrossPoints[oc]);
                }

                //榫头
                List<Vector2> tenonPointsAll2 = new List<Vector2>();

                // Outlines are built once around the first center only. The layer loops copy them
                // to every other center by shifting along the edge. A single male gets an empty
                // list here, so no outline is cut.
                var maleCrossPoints = GetMaleTenonMachinePoints(waistDowelParam, centerPoints.First(), tool, paramStation);
                for (int oc = 0; oc < maleCrossPoints.Count; oc++)
                {
                    if (!maleRbt)
                    {
                        maleCrossPoints[oc].Reverse();
                    }
                    tenonPointsAll2.AddRange(maleCrossPoints[oc]);
                }

                double spaceBetweenCenterPoint = 0;
                // The per-layer step comes from the station settings. A non-positive result is
                // replaced by 1000, which yields a single full-depth layer for any depth up to
                // 1000.
                double cutDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(0, tool, paramStation, true, false);
                if (cutDepth <= 0)
                    cutDepth = 1000;

                // cutDepthTemp is shared on purpose. The main layer loop below starts from the
                // depth the oblique pre-stage reached, not from 0.
                double cutDepthTemp = 0;

                #region 斜面加工
                //斜向加工，单面到底
                if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.Null)
                {
                    // The pre-stage removes the part of maleDepth beyond MaleTenonParam.Depth.
                    // With thickness 18 and Depth 8 that is 12.73 - 8 = 4.73. If Depth already
                    // exceeds Thickness/√2, the value is negative, the loop never runs and the
                    // empty list gets no entry or exit.
                    var cutDepthTemp1 = maleDepth - waistDowelParam.MaleTenonParam.Depth;

                    List<Vector2> machiningPoints = new List<Vector2>();

                    List<MachiningSpeedPoint> machiningSpeedPoints1 = new List<MachiningSpeedPoint>();
                    // The 0.00005 tolerance stops a floating-point remainder from adding an extra
                    // sliver layer. The clamp makes the last layer land exactly on the target
                    // depth.
                    while (cutDepthTemp < cutDepthTemp1 - 0.00005)
                    {
                        cutDepthTemp = cutDepthTemp + cutDepth;
                        if (cutDepthTemp > cutDepthTemp1)
                            cutDepthTemp = cutDepthTemp1;

                        machiningPoints.Clear();
                        // Each layer pockets a rectangle as long as the whole span plus one
                        // diameter and twice the current depth high, centered on the section
                        // middle. With a step of 3, the layers are 6 and then 9.46 high.
                        var crossPoints2 = CommonPosUtil.GetInnerRectangleMachiningPoints(TopRectangleY, cutDepthTemp * 2, 0, rotateAngle, headOut, tool, paramStation);
                        for (int oc = 0; oc < crossPoints2.Count; oc++)
                        {
                            if (!maleRbt)
                            {
                                crossPoints2[oc].Reverse();
                            }
                            machiningPoints.AddRange(crossPoints2[oc]);
                        }

                        // Section points map into 3D with section X as the along-edge coordinate
                        // and section Y as Z. The depth axis is offset inward from the edge: MinY
                        // + depth for Up, MaxY - depth for Down, MinX + depth for Left and MaxX -
                        // depth for Right.
                        if (waistDowelParam.Direction == OperatePlaneFlags.Up)
                        {
                            machiningPoints.ForEach(p =>
                            {
                                machiningSpeedPoints1.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimple.MinY + cutDepthTemp, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });
                        }
                        else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                        {
                            machiningPoints.ForEach(p =>
                            {
                                machiningSpeedPoints1.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimple.MaxY - cutDepthTemp, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });
                        }
                        else if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                        {
                            machiningPoints.ForEach(p =>
                            {
                                machiningSpeedPoints1.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp, p.X, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });
                        }
                        else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
                        {
                            machiningPoints.ForEach(p =>
                            {
                                machiningSpeedPoints1.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - cutDepthTemp, p.X, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });
                        }
                    }

                    // All pre-stage layers share one list, so they get a single entry and exit and
                    // are joined directly from layer to layer.
                    CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref machiningSpeedPoints1);
                    machiningSpeedPoints.AddRange(machiningSpeedPoints1);
                }

                #endregion

                cutDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(0, tool, paramStation, true, false);
                if (cutDepth <= 0)
                    cutDepth = 1000;

                // Continues from the depth left by the pre-stage. With maleDepth 12.73, Depth 8
                // and step 3, the pre-stage cuts 3 and 4.73, and this loop cuts 7.73, 10.73 and
                // 12.73.
                while (cutDepthTemp < maleDepth - 0.00005)
                {
                    //必须加，包括最后一层
                    cutDepthTemp = cutDepthTemp + cutDepth;
                    if (cutDepthTemp > maleDepth)
                        cutDepthTemp = maleDepth;

                    List<Vector2> machiningPoints = new List<Vector2>();

                    //斜向加工，单面到底内外圈合并
                    if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.Null && cutDepthTemp < maleDepth)
                    {
                        // The band kept for cutting shrinks by the remaining depth at both the top
                        // and the bottom. The margins above and below shrink by the same amount
                        // and are clamped at 0. With maleDepth 12.73 and a current depth of 7.73,
                        // the remainder is 5: the corners sit at heights 5 and thickness - 5, and
                        // each band loses 5.
                        var cutDepthTemp2 = maleDepth - cutDepthTemp;
                        var BottomRectangleY2 = thickness - cutDepthTemp2 - maxZ - waistDowelParam.MaleTenonParam.Width / 2;
                        var BottomRectangleY2Center = maxZ - waistDowelParam.MaleTenonParam.Width / 2 - cutDepthTemp2;

                        if (BottomRectangleY2Center < 0)
                        {
                            BottomRectangleY2Center = 0;
                        }

                        if (BottomRectangleY2 < 0)
                        {
                            BottomRectangleY2 = 0;
                        }

                        Vector2 outRectangleRightUpPoint2 = new Vector2();
                        Vector2 outRectangleRightCenterPoint2 = new Vector2();
                        Vector2 outRectangleRightDownPoint2 = new Vector2();
                        Vector2 outRectangleLeftDownPoint2 = new Vector2();
                        Vector2 outRectangleLeftCenterPoint2 = new Vector2();

                        // The names of these corner variables do not match the parameter slots
                        // they fill. In the call below they are passed positionally as right-up,
                        // right start, right-down, left-down and left-up.
                        if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                        {
                            outRectangleRightUpPoint2 = new Vector2(panelSimple.MinY, thickness - cutDepthTemp2);
                            outRectangleRightCenterPoint2 = new Vector2(panelSimple.MaxY, thickness - cutDepthTemp2);
                            outRectangleRightDownPoint2 = new Vector2(panelSimple.MinY, cutDepthTemp2);
                            outRectangleLeftDownPoint2 = new Vector2(panelSimple.MaxY, cutDepthTemp2);
                            outRectangleLeftCenterPoint2 = new Vector2(panelSimple.MaxY, tempVector3List.First().Z);
                        }
                        else if (waistDowelParam.Direction == OperatePlaneFlags.Up || waistDowelParam.Direction == OperatePlaneFlags.Down)
                        {
                            outRectangleRightUpPoint2 = new Vector2(panelSimple.MinX, thickness - cutDepthTemp2);
                            outRectangleRightCenterPoint2 = new Vector2(panelSimple.MaxX, thickness - cutDepthTemp2);
                            outRectangleRightDownPoint2 = new Vector2(panelSimple.MinX, cutDepthTemp2);
                            outRectangleLeftDownPoint2 = new Vector2(panelSimple.MaxX, cutDepthTemp2);
                            outRectangleLeftCenterPoint2 = new Vector2(panelSimple.MaxX, tempVector3List.First().Z);
                        }

                        var outerCrossPoints2 = GetOuterRectangleMachiningPoints(RightRectangleX, BottomRectangleY2Center, LeftRectangleX, BottomRectangleY2, outRectangleRightCenterPoint2,
                            outRectangleLeftCenterPoint2, outRectangleLeftDownPoint2, outRectangleRightDownPoint2, outRectangleRightUpPoint2, tool);

                        for (int oc = 0; oc < outerCrossPoints2.Count; oc++)
                        {
                            if (maleRbt)
                            {
                                outerCrossPoints2[oc].Reverse();
                            }
                            machiningPoints.AddRange(outerCrossPoints2[oc]);
                        }
                    }
                    else
                    {
                        machiningPoints.AddRange(obliquePoints);
                    }

                    // Each layer emits, in order, the outer waste, each inter-tenon pocket and
                    // each tenon outline. Every group is a separate run with its own entry and
                    // exit.
                    if (waistDowelParam.Direction == OperatePlaneFlags.Up)
                    {
                        List<MachiningSpeedPoint> machiningSpeedPointsOfPoints1 = new List<MachiningSpeedPoint>();
                        machiningPoints.ForEach(p =>
                        {
                            machiningSpeedPointsOfPoints1.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimple.MinY + cutDepthTemp, p.Y),
                                SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                        });

                        CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                            ref machiningSpeedPointsOfPoints1);
                        machiningSpeedPoints.AddRange(machiningSpeedPointsOfPoints1);

                        // There are Count - 1 pockets. spaceBetweenCenterPoint is c0.X - c1.X, so
                        // pocket i is shifted by -spacing·i. For centers 100 and 160 the spacing
                        // is -60 and pocket i moves +60·i. The value persists into the tenon loop
                        // below; with one center it stays 0.
                        for (int i = 0; i < centerPoints.Count - 1; i++)
                        {
                            spaceBetweenCenterPoint = centerPoints[0].X - centerPoints[1].X;
                            List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                            tenonPointsAll.ForEach(p =>
                            {
                                childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X - spaceBetweenCenterPoint * i, panelSimple.MinY + cutDepthTemp, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });

                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }

                        // One outline per center, each shifted by the same spacing multiple as the
                        // pockets. This assumes evenly spaced centers.
                        for (int i = 0; i < centerPoints.Count; i++)
                        {
                            //榫头
                            List<MachiningSpeedPoint> machiningSpeedPoints2 = new List<MachiningSpeedPoint>();
                            tenonPointsAll2.ForEach(p =>
                            {
                                machiningSpeedPoints2.Add(new MachiningSpeedPoint(new Vector3(p.X - spaceBetweenCenterPoint * i, panelSimple.MinY + cutDepthTemp, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });

                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref machiningSpeedPoints2);
                            machiningSpeedPoints.AddRange(machiningSpeedPoints2);
                        }
                    }
                    else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                    {
                        List<MachiningSpeedPoint> machiningSpeedPointsOfPoints1 = new List<MachiningSpeedPoint>();
                        machiningPoints.ForEach(p =>
                        {
                            machiningSpeedPointsOfPoints1.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimple.MaxY - cutDepthTemp, p.Y),
                                SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                        });

                        CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                            ref machiningSpeedPointsOfPoints1);
                        machiningSpeedPoints.AddRange(machiningSpeedPointsOfPoints1);

                        for (int i = 0; i < centerPoints.Count - 1; i++)
                        {
                            spaceBetweenCenterPoint = centerPoints[0].X - centerPoints[1].X;

                            List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                            tenonPointsAll.ForEach(p =>
                            {
                                childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X - spaceBetweenCenterPoint * i, panelSimple.MaxY - cutDepthTemp, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });

                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }

                        for (int i = 0; i < centerPoints.Count; i++)
                        {
                            //榫头
                            List<MachiningSpeedPoint> machiningSpeedPoints2 = new List<MachiningSpeedPoint>();
                            tenonPointsAll2.ForEach(p =>
                            {
                                machiningSpeedPoints2.Add(new MachiningSpeedPoint(new Vector3(p.X - spaceBetweenCenterPoint * i, panelSimple.MaxY - cutDepthTemp, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });

                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref machiningSpeedPoints2);
                            machiningSpeedPoints.AddRange(machiningSpeedPoints2);
                        }
                    }
                    else if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                    {
                        List<MachiningSpeedPoint> machiningSpeedPointsOfPoints1 = new List<MachiningSpeedPoint>();
                        machiningPoints.ForEach(p =>
                        {
                            machiningSpeedPointsOfPoints1.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp, p.X, p.Y),
                                SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                        });

                        CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                            ref machiningSpeedPointsOfPoints1);
                        machiningSpeedPoints.AddRange(machiningSpeedPointsOfPoints1);

                        for (int i = 0; i < centerPoints.Count - 1; i++)
                        {
                            spaceBetweenCenterPoint = centerPoints[0].X - centerPoints[1].X;
                            List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                            tenonPointsAll.ForEach(p =>
                            {
                                childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp, p.X - spaceBetweenCenterPoint * i, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });

                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }

                        for (int i = 0; i < centerPoints.Count; i++)
                        {
                            //榫头
                            List<MachiningSpeedPoint> machiningSpeedPoints2 = new List<MachiningSpeedPoint>();
                            tenonPointsAll2.ForEach(p =>
                            {
                                machiningSpeedPoints2.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp, p.X - spaceBetweenCenterPoint * i, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });

                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref machiningSpeedPoints2);
                            machiningSpeedPoints.AddRange(machiningSpeedPoints2);
                        }
                    }
                    else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
                    {
                        List<MachiningSpeedPoint> machiningSpeedPointsOfPoints1 = new List<MachiningSpeedPoint>();
                        machiningPoints.ForEach(p =>
                        {
                            machiningSpeedPointsOfPoints1.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - cutDepthTemp, p.X, p.Y),
                                SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                        });

                        CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                            ref machiningSpeedPointsOfPoints1);
                        machiningSpeedPoints.AddRange(machiningSpeedPointsOfPoints1);


                        for (int i = 0; i < centerPoints.Count - 1; i++)
                        {
                            spaceBetweenCenterPoint = centerPoints[0].X - centerPoints[1].X;
                            List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                            tenonPointsAll.ForEach(p =>
                            {
                                childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - cutDepthTemp, p.X - spaceBetweenCenterPoint * i, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });

                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }

                        for (int i = 0; i < centerPoints.Count; i++)
                        {
                            //榫头
                            List<MachiningSpeedPoint> machiningSpeedPoints2 = new List<MachiningSpeedPoint>();
                            tenonPointsAll2.ForEach(p =>
                            {
                                machiningSpeedPoints2.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - cutDepthTemp, p.X - spaceBetweenCenterPoint * i, p.Y),
                                    SpeedType.Milling, false, waistDowelParam.MaleTenonParam.MachiningSpeed));
                            });

                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3, ref machiningSpeedPoints2);
                            machiningSpeedPoints.AddRange(machiningSpeedPoints2);
                        }
                    }
                }
            }
            else
            {
                // Female depth stacks up. For example, Female.Depth 10 plus Male.Depth 8 gives 18.
                // On an oblique joint with thickness 18 it adds 12.73 more, giving 30.73, and
                // parameterDepth becomes 12.73, so the layers run from 12.73 to 30.73. With step 6
                // they are 18.73, 24.73 and 30.73.
                var femaleDepth = waistDowelParam.FemaleTenonParam.Depth;
                var parameterDepth = 0.0;
                if (waistDowelParam.IsEnableForMale)
                {
                    femaleDepth = femaleDepth + waistDowelParam.MaleTenonParam.Depth;

                    if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.Null)
                    {
                        femaleDepth = femaleDepth + panelSimple.Thickness / Math.Sqrt(2.0);
                        parameterDepth = panelSimple.Thickness / Math.Sqrt(2.0);
                    }
                }

                if (waistDowelParam.Direction == OperatePlaneFlags.Up)
                {
                    outPanelVector3 = new Vector3(0, -(femaleDepth + tool.SafeDist), 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    outPanelVector3 = new Vector3(0, femaleDepth + tool.SafeDist, 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    outPanelVector3 = new Vector3(-(femaleDepth + tool.SafeDist), 0, 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    outPanelVector3 = new Vector3(femaleDepth + tool.SafeDist, 0, 0);
                }

                // Face mortises retract along Z, away from the machined face. This vector replaces
                // any edge retract set above.
                if (waistDowelParam.CurFace != OperatePlaneFlags.Null)
                {
                    outPanelVector3 = new Vector3(0, 0, waistDowelParam.CurFace == OperatePlaneFlags.Zb ? -(femaleDepth + tool.SafeDist) : femaleDepth + tool.SafeDist);
                }

                //公母槽
                bool femaleRbt = waistDowelParam.FemaleTenonParam.MachiningDirection == 1;
                if (waistDowelParam.CurFace == OperatePlaneFlags.Null)
                {
                    if (waistDowelParam.Direction == OperatePlaneFlags.Down || waistDowelParam.Direction == OperatePlaneFlags.Left)
                    {
                        femaleRbt = !femaleRbt;
                    }
                }

                List<List<Vector2>> crossPoints;

                List<Vector2> tenonPointsAll = new List<Vector2>();
                List<Vector2> centerPoints = new List<Vector2>();

                // Edge slots unfold onto (Y, Z) for Left and Right or (X, Z) for Up and Down. Face
                // slots use plain (X, Y). An edge slot with any other direction produces no
                // centers and no points.
                if (waistDowelParam.CurFace == OperatePlaneFlags.Null)
                {
                    if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                    {
                        waistDowelBase.CenterPointListForFemale.ForEach(it => { centerPoints.Add(new Vector2(it.Y, it.Z)); });
                    }
                    else if (waistDowelParam.Direction == OperatePlaneFlags.Up || waistDowelParam.Direction == OperatePlaneFlags.Down)
                    {
                        waistDowelBase.CenterPointListForFemale.ForEach(it => { centerPoints.Add(new Vector2(it.X, it.Z)); });
                    }
                }
                else
                {
                    waistDowelBase.CenterPointListForFemale.ForEach(it => { centerPoints.Add(new Vector2(it.X, it.Y)); });
                }

                for (int it = 0; it < centerPoints.Count; it++)
                {
                    List<MachiningSpeedPoint> children = new List<MachiningSpeedPoint>();

                    double radius = waistDowelParam.FemaleTenonParam.Radius;
                    double distanceToWrongSide = waistDowelParam.FemaleTenonParam.Length;
                    double distanceToRightSide = waistDowelParam.FemaleTenonParam.Width;
                    double rotateAngle = waistDowelParam.FemaleTenonParam.RotateAngle * (Math.PI / 180.0);

                    var a1 = distanceToWrongSide;
                    var b = distanceToRightSide;

                    // On a face slot with a Left or Right direction, length and width are swapped,
                    // so the rectangle lies across X instead of along it.
                    if (waistDowelParam.CurFace != OperatePlaneFlags.Null)
                    {
                        if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                        {
                            a1 = distanceToRightSide;
                            b = distanceToWrongSide;
                        }
                    }

                    // Each slot is a rounded rectangle pocket of size a1 by b, with the slot
                    // radius, turned by rotateAngle about this slot's own center.
                    crossPoints = CommonPosUtil.GetInnerRectangleMachiningPoints(
                        a1, b,
                        radius,
                        rotateAngle,
                        centerPoints[it], tool, paramStation);

                    // Rings are reversed in place when femaleRbt is false, then flattened into one
                    // path for the slot.
                    for (int oc = 0; oc < crossPoints.Count; oc++)
                    {
                        //机加公方向
                        if (!femaleRbt)
                        {
                            crossPoints[oc].Reverse();
                        }
                        tenonPointsAll.AddRange(crossPoints[oc]);
                    }

                    // Layers begin at parameterDepth, not at 0, and step to femaleDepth with the
                    // same tolerance and clamp as the male loops. A non-positive step again
                    // becomes 1000.
                    var cutDepthTemp1 = parameterDepth;
                    double cutDepth1 = CommonPosUtil.GetCutDepthBySetPerCutDepth(0, tool, paramStation, true, false);
                    if (cutDepth1 <= 0)
                        cutDepth1 = 1000;

                    while (cutDepthTemp1 < femaleDepth - 0.00005)
                    {
                        cutDepthTemp1 = cutDepthTemp1 + cutDepth1;
                        if (cutDepthTemp1 > femaleDepth)
                            cutDepthTemp1 = femaleDepth;

                        if (waistDowelParam.CurFace == OperatePlaneFlags.Null)
                        {
                            if (waistDowelParam.Direction == OperatePlaneFlags.Up)
                            {
                                tenonPointsAll.ForEach(p =>
                                {
                                    children.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimple.MinY + cutDepthTemp1, p.Y),
                                        SpeedType.Milling, false,
                                        waistDowelParam.FemaleTenonParam.MachiningSpeed));
                                });
                            }
                            else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                            {
                                tenonPointsAll.ForEach(p =>
                                {
                                    children.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimple.MaxY - cutDepthTemp1, p.Y),
                                        SpeedType.Milling, false,
                                        waistDowelParam.FemaleTenonParam.MachiningSpeed));
                                });
                            }
                            else if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                            {
                                tenonPointsAll.ForEach(p =>
                                {
                                    children.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp1, p.X, p.Y),
                                        SpeedType.Milling, false,
                                        waistDowelParam.FemaleTenonParam.MachiningSpeed));
                                });
                            }
                            else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
                            {
                                tenonPointsAll.ForEach(p =>
                                {
                                    children.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - cutDepthTemp1, p.X, p.Y),
                                        SpeedType.Milling, false,
                                        waistDowelParam.FemaleTenonParam.MachiningSpeed));
                                });
                            }
                        }
                        else
                        {
                            tenonPointsAll.ForEach(p =>
                            {
                                // Face slots are cut from the machined face. Depth is measured
                                // from Thickness on the top face and from 0 on the bottom face.
                                children.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, waistDowelParam.CurFace == OperatePlaneFlags.Zb ? cutDepthTemp1 : panelSimple.Thickness - cutDepthTemp1),
                                    SpeedType.Milling, false,
                                    waistDowelParam.FemaleTenonParam.MachiningSpeed));
                            });
                        }
                    }

                    // All layers of one slot sit in one list. The slot gets a single entry and
                    // exit, and the layers follow one another directly.
                    CompleteMachiningSpeedPoints(waistDowelParam.FemaleTenonParam.FeedSpeed, outPanelVector3,
                        ref children);
                    machiningSpeedPoints.AddRange(children);

                    // Required because the path for the next slot is appended with AddRange.
                    // Without clearing, each slot would also re-cut every earlier slot.
                    tenonPointsAll.Clear();
                }
            }

            return machiningSpeedPoints;
        }

        /// <summary>
        /// 获取45度内余料点位
        /// </summary>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMaleRotateAngleWaistDowelPoints(CBaseWaistDowel waistDowelBase, PanelSimpleForRotate panelSimple, CTool tool, GlobalProcessParamUtil paramStation)
        {
            // Plans rotated male tenons in a 2D section. First it traces each tenon's tool-center
            // outline plus growing offset sections, then it builds rectangular rings that clear
            // the border waste, and then passes that clear the waste beside and between the
            // tenons. Finally the paths are repeated per depth layer. Every path runs as a move
            // above its start, a feed to depth, the cut, and a feed back to the safe height.
            CWaistDowelParam waistDowelParam = waistDowelBase.ParamObj;
            var r = tool.Diameter / 2.0;

            // Scaled for oblique joints as in GetMachiningSpeedPoints, but the only caller in this
            // class reaches here for non-oblique joints.
            var thickness = panelSimple.Thickness;
            if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.Null)
            {
                thickness = thickness * Math.Sqrt(2.0);
            }
            // In this method the width is the tenon's extent across its normal and the length its
            // extent along the normal, the reverse of the pairing in GetMachiningSpeedPoints.
            double distanceToWrongSide = waistDowelParam.MaleTenonParam.Width; //公管口方向宽度
            double distanceToRightSide = waistDowelParam.MaleTenonParam.Length; //公管中心点方向宽度
            double rotateAngle = waistDowelParam.MaleTenonParam.RotateAngle * (Math.PI / 180.0);
            // The rotation normal is normalised and projected into the section. Edge joints take Z
            // as the section Y, and Left and Right edges also take Y as the section X. Face joints
            // keep X and Y.
            Vector3 rotateAngleNormal = waistDowelParam.MaleTenonParam.RotateAngleNormal;
            rotateAngleNormal.Normalize();
            Vector2 rotateAngleNormalMale = new Vector2(rotateAngleNormal.X, rotateAngleNormal.Y);
            if(waistDowelParam.CurFace == OperatePlaneFlags.Null)
            {
                rotateAngleNormalMale.Y = rotateAngleNormal.Z;
                if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    rotateAngleNormalMale.X = rotateAngleNormal.Y;
                }
            }
            
            double space = waistDowelParam.MaleTenonParam.SpaceBetweenHole;
            // dX is the spacing measured across the section and dY the spacing along it. If the
            // tenons do not fit side by side (dX < width + 2r) but fit end to end (length + 2r <
            // |dY|), length and width swap and everything turns 90°. For example, spacing 40 at
            // 10° gives dX 6.95 and dY 39.39; with width 10, length 20 and r 3, 6.95 < 16 and 26 <
            // 39.39, so the turn is +90°.
            double dX = space * Math.Sin(rotateAngle);
            double dY = space * Math.Cos(rotateAngle);
            if (dX < distanceToWrongSide + r * 2 && distanceToRightSide + r * 2 < Math.Abs(dY))
            {
                //公母相对，长宽调换
                distanceToWrongSide = waistDowelParam.MaleTenonParam.Length;
                distanceToRightSide = waistDowelParam.MaleTenonParam.Width;
                var turn = Math.PI / 2;
                if (dY < 0)
                    turn = -turn;
                rotateAngle = waistDowelParam.MaleTenonParam.RotateAngle * (Math.PI / 180.0) + turn;
                rotateAngleNormalMale = MathHelper.RotateAboutAxis(rotateAngleNormalMale, Vector3.UnitZ, turn);
            }
            // Panel center in XY. It is the pivot for the quarter turns that lay Left and Right
            // face joints horizontal.
            Vector2 center = new Vector2(panelSimple.PanelCenter.X, panelSimple.PanelCenter.Y);
            bool maleRbt = true; //是否为顺铣
            if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
            {
                maleRbt = false;
            }
            if (waistDowelParam.CurFace == OperatePlaneFlags.Null) 
            { 
                if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    maleRbt = !maleRbt;
                }
            }

            //最终刀路
            List<List<Vector2>> crossLinesRes = new List<List<Vector2>>();
            #region 获取关键点

            // These are running extremes over all tenon outlines. TopRectangleY collects the
            // smallest Y, BottomRectangleY the largest Y, LeftRectangleX the smallest X and
            // RightRectangleX the largest X.
            var TopRectangleY = double.MaxValue;
            var BottomRectangleY = double.MinValue;
            var LeftRectangleX = double.MaxValue;
            var RightRectangleX = double.MinValue;

            // Half-width of the tool-center path around the tenon, Width/2 + r; for example, 10/2
            // + 3 = 8. Dividing by sin(rotateAngle) gives its extent along the section's
            // horizontal.
            double maleTenonRadius = distanceToWrongSide / 2 + r; 

            double rotateAngleHypotenuse = maleTenonRadius / Math.Sin(rotateAngle);

            List<Vector2> centerPoints = new List<Vector2>();
            foreach (var centerPoint3 in waistDowelBase.CenterPointListForMale)
            {
                Vector2 centerPoint = new Vector2(centerPoint3.X, centerPoint3.Y);
                // Edge joints use the full 3D center with Z as section Y. Face joints with Left or
                // Right direction are turned +90° about the panel center, and
                // SetCorrectPointV3ByV2 undoes that turn at output.
                if (waistDowelParam.CurFace == OperatePlaneFlags.Null)
                {
                    centerPoint.Y = centerPoint3.Z;//获取完整中心点
                    if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                    {
                        centerPoint.X = centerPoint3.Y;
                    }
                }
                else
                {
                    if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                    {
                        centerPoint = MathHelper.RotateAboutAxis(centerPoint - center, Vector3.UnitZ, Math.PI / 2) + center;
                    }
                }
                centerPoints.Add(centerPoint);
                //获取旋转后矩形位置点坐标
                Vector2 voOri = MathHelper.RotateAboutAxis(rotateAngleNormalMale, Vector3.UnitZ, Math.PI / 2);//获取旋转截面朝向
                //90°左右截面的左中右点坐标
                Vector2 voRectangleLeft = centerPoint - voOri * maleTenonRadius;
                Vector2 voRectangleMid = voRectangleLeft + rotateAngleNormalMale * (distanceToRightSide / 2 + r);
                Vector2 voRectangleRight = voRectangleMid + voOri * maleTenonRadius * 2;
                //旋转矩形平面
                Vector2 voRectangleFarRight = centerPoint + voOri * maleTenonRadius;
                List<LwPolylineVertex> outRectangle = new List<LwPolylineVertex>();
                outRectangle.Add(new LwPolylineVertex(voRectangleLeft));
                LwPolylineVertex v1 = new LwPolylineVertex(voRectangleMid);
                outRectangle.Add(v1);
                LwPolylineVertex v2 = new LwPolylineVertex(voRectangleRight);
                outRectangle.Add(v2);
                outRectangle.Add(new LwPolylineVertex(voRectangleFarRight));

                var radius = waistDowelParam.MaleTenonParam.Radius;
                // Corners are filleted with the tenon radius plus the tool radius, so the path
                // keeps a constant offset from the rounded tenon. Both fillets are inserted at the
                // far end of the half outline.
                if(radius > 0)
                {
                    GeoMapHelper.InsertRCornerToVertexes(outRectangle, v2, radius + r);
                    GeoMapHelper.InsertRCornerToVertexes(outRectangle, v1, radius + r);
                }

                List<Vector3> outLinePathList = GeoMapHelper.LwPolylineToPolyline(outRectangle, false, true);
                List<Vector2> deRoundRes = new List<Vector2>();
                foreach (var pv3 in outLinePathList)
                {
                    deRoundRes.Add(new Vector2(pv3.X, pv3.Y));
                }
                //旋转180度截面
                List<Vector2> flipRoundRes = new List<Vector2>();
                // Turning the half outline 180° about the center gives the other half. Together
                // the halves form the full contour, whose bounds widen the running extremes.
                for (int i = 0; i < deRoundRes.Count; i++)
                {
                    var vVO = deRoundRes[i] - centerPoint;
                    flipRoundRes.Add(MathHelper.RotateAboutAxis(vVO, Vector3.UnitZ, Math.PI) + centerPoint);
                }
                List<Vector2> fullRoundRes = new List<Vector2>();
                fullRoundRes.AddRange(deRoundRes);
                fullRoundRes.AddRange(flipRoundRes);
                var OutlinePointOffsetXMin = fullRoundRes.Min(a => a.X);
                var OutlinePointOffsetXMax = fullRoundRes.Max(a => a.X);
                var OutlinePointOffsetYMin = fullRoundRes.Min(a => a.Y);
                var OutlinePointOffsetYMax = fullRoundRes.Max(a => a.Y);
                if (OutlinePointOffsetYMin < TopRectangleY)
                {
                    TopRectangleY = OutlinePointOffsetYMin;
                }
                if (OutlinePointOffsetYMax > BottomRectangleY)
                {
                    BottomRectangleY = OutlinePointOffsetYMax;
                }
                if (OutlinePointOffsetXMin < LeftRectangleX)
                {
                    LeftRectangleX = OutlinePointOffsetXMin;
                }
                if (OutlinePointOffsetXMax > RightRectangleX)
                {
                    RightRectangleX = OutlinePointOffsetXMax;
                }

                //沿法向的两条截取线
                double sectionHalfLength = (BottomRectangleY - TopRectangleY) / 2 / Math.Sin(rotateAngle);
                double hypotenuseOffset = Math.Abs(rotateAngleHypotenuse * Math.Cos(rotateAngle));
                double guideLength = sectionHalfLength + hypotenuseOffset;
                Vector2 guideFarPoint = centerPoint + guideLength * rotateAngleNormalMale;
                Vector2 guideNearPoint = centerPoint - guideLength * rotateAngleNormalMale;
                List<Vector2> guideLine1 = new List<Vector2>() { guideFarPoint + voOri * maleTenonRadius, guideNearPoint + voOri * maleTenonRadius };
                List<Vector2> guideLine2 = new List<Vector2>() { guideFarPoint - voOri * maleTenonRadius, guideNearPoint - voOri * maleTenonRadius };

                // Offset rings of the half outline, widened by one tool diameter each time, are
                // clipped between the two guide lines. This keeps the sections that clear material
                // beside this tenon.
                double offsetDistance = tool.Diameter;
                var crcType = NceCrcApi.crc_t.Left;
                List<Vector2> offsetPath = GeoMathUtil.PoylinePtVsDoCrc(deRoundRes, crcType, offsetDistance, NceCrcApi.insert_t.Off);
                List<Tuple<int, Vector2>> intersections = new List<Tuple<int, Vector2>>();
                intersections.AddRange(GeoMathUtil.LineIntersect(offsetPath, guideLine1));
                intersections.AddRange(GeoMathUtil.LineIntersect(offsetPath, guideLine2));
                int minIndex = -1;
                int maxIndex = -1;
                List<List<Vector2>> sectionPaths = new List<List<Vector2>>();
                if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                {
                    fullRoundRes.Reverse();
                }
                sectionPaths.Add(fullRoundRes);
                // Stops as soon as an offset ring does not cross the guide lines exactly twice.
                // Each accepted ring becomes one closed section path.
                while (intersections.Count == 2)
                {
                    minIndex = intersections.Min(t => t.Item1);
                    maxIndex = intersections.Max(t => t.Item1);
                    // When several crossings share a segment index, only the first one is kept.
                    Dictionary<int, Vector2> intersectionByIndex = new Dictionary<int, Vector2>();
                    foreach (var crossing in intersections)
                    {
                        if (!intersectionByIndex.ContainsKey(crossing.Item1))
                        {
                            intersectionByIndex.Add(crossing.Item1, crossing.Item2);
                        }
                    }
                    List<Vector2> sectionPath = new List<Vector2>();
                    // The kept stretch is the offset ring's vertices after the lower crossing's
                    // segment, up to and including the upper one, with the two crossing points
                    // added as its ends.
                    for (int i = 0; i < offsetPath.Count; i++)
                    {
                        if (i > minIndex && i <= maxIndex)
                        {
                            sectionPath.Add(offsetPath[i]);
                        }
                    }
                    sectionPath.Insert(0, intersectionByIndex[minIndex]);
                    sectionPath.Add(intersectionByIndex[maxIndex]);
                    List<Vector2> flipSectionPath = new List<Vector2>();
                    for (int i = 0; i < sectionPath.Count; i++)
                    {
                        var vVO = sectionPath[i] - centerPoint;
                        flipSectionPath.Add(MathHelper.RotateAboutAxis(vVO, Vector3.UnitZ, Math.PI) + centerPoint);
                    }
                    // The stretch is mirrored through the center to cover the opposite side, then
                    // closed back to its first point. It is reversed for MachiningDirection 0,
                    // like the contour above.
                    sectionPath.AddRange(flipSectionPath);
                    sectionPath.Add(sectionPath[0]);
                    if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                    {
                        sectionPath.Reverse();
                    }
                    sectionPaths.Add(sectionPath);

                    offsetDistance += tool.Diameter;
                    offsetPath = GeoMathUtil.PoylinePtVsDoCrc(deRoundRes, crcType, offsetDistance, NceCrcApi.insert_t.Off);
                    intersections.Clear();
                    intersections.AddRange(GeoMathUtil.LineIntersect(offsetPath, guideLine1));
                    intersections.AddRange(GeoMathUtil.LineIntersect(offsetPath, guideLine2));
                }

                // One entry per tenon: the contour followed by all its section paths, cut as one
                // continuous run.
                List<Vector2> tenonPointsAll2s = new List<Vector2>();
                sectionPaths.ForEach(c => tenonPointsAll2s.AddRange(c));
                crossLinesRes.Add(tenonPointsAll2s);
            }

            #endregion
            Vector2 pointLT = new Vector2();
            Vector2 pointRT = new Vector2();
            Vector2 pointLB = new Vector2();
            Vector2 pointRB = new Vector2();
            // Section corners: on edges, the span against 0..thickness; on faces, the panel XY
            // rectangle. For a Left or Right face, the corners turn 90° with the centers and are
            // relabelled, so LT, RT, LB and RB still name the displayed corners.
            if (waistDowelParam.CurFace == OperatePlaneFlags.Null)
            {
                if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    pointLT = new Vector2(panelSimple.MinY, thickness);
                    pointRT = new Vector2(panelSimple.MaxY, thickness);
                    pointLB = new Vector2(panelSimple.MinY, 0);
                    pointRB = new Vector2(panelSimple.MaxY, 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Up || waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    pointLT = new Vector2(panelSimple.MinX, thickness);
                    pointRT = new Vector2(panelSimple.MaxX, thickness);
                    pointLB = new Vector2(panelSimple.MinX, 0);
                    pointRB = new Vector2(panelSimple.MaxX, 0);
                }
            }
            else
            {
                pointLT = new Vector2(panelSimple.MinX, panelSimple.MaxY);
                pointRT = new Vector2(panelSimple.MaxX, panelSimple.MaxY);
                pointLB = new Vector2(panelSimple.MinX, panelSimple.MinY);
                pointRB = new Vector2(panelSimple.MaxX, panelSimple.MinY);
                if(waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    Vector2 pointLTs = pointLT - center, pointRTs = pointRT - center, pointLBs = pointLB - center, pointRBs = pointRB - center;
                    //水平展示方向
                    pointLB = MathHelper.RotateAboutAxis(pointLTs, Vector3.UnitZ, Math.PI / 2) + center;
                    pointLT = MathHelper.RotateAboutAxis(pointRTs, Vector3.UnitZ, Math.PI / 2) + center;
                    pointRB = MathHelper.RotateAboutAxis(pointLBs, Vector3.UnitZ, Math.PI / 2) + center;
                    pointRT = MathHelper.RotateAboutAxis(pointRBs, Vector3.UnitZ, Math.PI / 2) + center;
                }
            }
            //外圈
            List<Vector2> outCross = new List<Vector2>();
            // Border waste on each side, measured between the panel corners and the tenon extremes
            // and clamped at 0.
            var OutlinePointOffsetX = LeftRectangleX - pointLT.X;
            if (OutlinePointOffsetX < 0)  OutlinePointOffsetX = 0;
            var OutlinePointOffsetY = pointLT.Y - BottomRectangleY;
            if(OutlinePointOffsetY < 0)  OutlinePointOffsetY = 0;
            var RightRectangleXSize = pointRB.X - RightRectangleX;
            if(RightRectangleXSize < 0) RightRectangleXSize = 0;
            var LeftRectangleYSize = TopRectangleY - pointRB.Y;
            if(LeftRectangleYSize < 0) LeftRectangleYSize = 0;

            // The ring step calcR is r + r/√2, and the first pass sits r/√2 in from the border.
            // With r 3 the step is about 5.12 and the first offset about 2.12.
            var calcR = r + r / Math.Sqrt(2);
            var calcRChui = calcR - r;
            var calcRShui = calcR - r;
            var calcRTop = calcR - r;
            var calcRDown = calcR - r;

            // Passes per side are ceil(margin/step) + 1. The ring count is the largest of the
            // four, and sides that finish early repeat their last line.
            var rxNum = (int)Math.Ceiling(OutlinePointOffsetX / calcR) + 1;
            var ryNum = (int)Math.Ceiling(OutlinePointOffsetY / calcR) + 1;
            var rcNum = (int)Math.Ceiling(RightRectangleXSize / calcR) + 1;
            var rdNum = (int)Math.Ceiling(LeftRectangleYSize / calcR) + 1;

            var maxXYCDNum = Math.Max(Math.Max(Math.Max(ryNum, rdNum), rxNum), rcNum);
            // For a left margin of 12 with r 3 there are ceil(2.34) + 1 = 4 passes: lines at 2.12
            // and 7.24, then pinned at 12 when 12.36 overshoots, then 12 again on the last ring.
            for (int xi = 0; xi < maxXYCDNum; xi++)
            {
                // A margin under 0.1 puts every pass at the raw distance between the tenon extreme
                // and the border, which can be negative because it is unclamped.
                if ((OutlinePointOffsetX < 0.1))
                {
                    calcRChui = LeftRectangleX - pointLT.X;
                }
                else if (xi >= rxNum - 1 || calcRChui > OutlinePointOffsetX)
                {
                    calcRChui = OutlinePointOffsetX;
                }
                // Each guide line overshoots the panel by 100 on both ends, so neighbouring lines
                // always cross inside their extents.
                var crossLineFrameLeft = new List<Vector2>() {
                    new Vector2(pointLT.X + calcRChui, pointLB.Y - 100),
                    new Vector2(pointLT.X + calcRChui, pointLT.Y + 100)
                };
                calcRChui += calcR;

                if ((OutlinePointOffsetY < 0.1))
                {
                    calcRShui = pointLT.Y - BottomRectangleY;
                }
                else if (xi >= ryNum - 1 || calcRShui > OutlinePointOffsetY)
                {
                    calcRShui = OutlinePointOffsetY;
                }
                var crossLineFrameTop = new List<Vector2>() {
                    new Vector2(pointLT.X - 100, pointLT.Y - calcRShui),
                    new Vector2(pointRT.X + 100, pointLT.Y - calcRShui)
                };
                calcRShui += calcR;

                if ((RightRectangleXSize < 0.1))
                {
                    calcRTop = pointRT.X - RightRectangleX;
                }
                else if (xi >= rcNum - 1 || calcRTop > RightRectangleXSize)
                {
                    calcRTop = RightRectangleXSize;
                }
                var crossLineFrameRight = new List<Vector2>() {
                    new Vector2(pointRT.X - calcRTop, pointRT.Y + 100),
                    new Vector2(pointRT.X - calcRTop, pointRB.Y - 100)
                };
                calcRTop += calcR;

                if ((LeftRectangleYSize < 0.1))
                {
                    calcRDown = TopRectangleY - pointRB.Y;
                }
                else if (xi >= rdNum - 1 || calcRDown > LeftRectangleYSize)
                {
                    calcRDown = LeftRectangleYSize;
                }
                var crossLineFrameBottom = new List<Vector2>() {
                    new Vector2(pointRB.X + 100, pointRB.Y + calcRDown),
                    new Vector2(pointLB.X - 100, pointRB.Y + calcRDown)
                };
                calcRDown += calcR;

                // The four pairwise crossings form a closed rectangle: bottom-left, bottom-right,
                // top-right, top-left, then back to bottom-left.
                Vector2 intersection = crossLineFrameLeft[0];
                GeoMathUtil.LineIntersect(crossLineFrameBottom, crossLineFrameLeft, ref intersection);
                Vector2 intersection2 = crossLineFrameTop[0];
                GeoMathUtil.LineIntersect(crossLineFrameLeft, crossLineFrameTop, ref intersection2);
                Vector2 intersection3 = crossLineFrameRight[0];
                GeoMathUtil.LineIntersect(crossLineFrameTop, crossLineFrameRight, ref intersection3);
                Vector2 intersection4 = crossLineFrameBottom[0];
                GeoMathUtil.LineIntersect(crossLineFrameRight, crossLineFrameBottom, ref intersection4);

                var crossLine = new List<Vector2>() {
                        intersection, intersection4, intersection3, intersection2, intersection
                    };
                // Reversed for MachiningDirection 0, like every other path in this method.
                if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                {
                    crossLine.Reverse();
                }
                outCross.AddRange(crossLine);
            }

            //公榫之间及两侧余料
            var mdisctBetweenCenterPoint = space * Math.Sin(rotateAngle) - distanceToWrongSide;
            var cutWidth = r * 2 / Math.Sin(rotateAngle);
            var gapLength = mdisctBetweenCenterPoint / Math.Sin(rotateAngle);
            var sectionHalf = (BottomRectangleY - TopRectangleY) / 2 / Math.Sin(rotateAngle);
            double halfWidth = distanceToWrongSide / 2 / Math.Sin(rotateAngle);
            List<Vector2> innerPoints = new List<Vector2>();
            bool isAscending = false;
            // The order is judged from the first two centers only and then made ascending in X, so
            // the left margin attaches to index 0 and the right margin to the last index.
            if (centerPoints.Count > 1)
            {
                isAscending = centerPoints[1].X > centerPoints[0].X;
            }
            if (!isAscending)
            {
                centerPoints.Reverse();
            }
            for (int ci = 0; ci < centerPoints.Count; ci++)
            {
                Vector2 sideUp = centerPoints[ci] + sectionHalf * rotateAngleNormalMale;
                Vector2 sideDown = centerPoints[ci] - sectionHalf * rotateAngleNormalMale;
                double sideShift = Math.Abs(sectionHalf * Math.Cos(rotateAngle));
                // Left waste is cleared in concentric quadrilaterals that shrink by cutWidth from
                // each side. For example, with cutWidth 6 and margin 14: ceil(14/12) = 2 passes;
                // the first has offset 3, then the remainder of 2 is under 6, so the second uses
                // margin/2 = 7 and both sides meet in the middle. A margin under cutWidth gets no
                // pass.
                if (ci == 0)
                {
                    double leftMargin = centerPoints.Min(c => c.X) - LeftRectangleX + sideShift - halfWidth;
                    Vector2 leftOuterUp = new Vector2(sideUp.X - halfWidth - leftMargin, sideUp.Y);
                    Vector2 leftOuterDown = new Vector2(sideDown.X - halfWidth - leftMargin, sideDown.Y);
                    Vector2 leftInnerUp = new Vector2(sideUp.X - halfWidth, sideUp.Y);
                    Vector2 leftInnerDown = new Vector2(sideDown.X - halfWidth, sideDown.Y);
                    int leftCount = (int)Math.Ceiling(leftMargin / cutWidth / 2);
                    if (leftMargin < cutWidth)
                    {
                        leftCount = 0;
                    }
                    double leftOffset = cutWidth / 2;
                    double leftRemain = leftMargin;
                    for (int li = 0; li < leftCount; li++)
                    {
                        if (leftRemain < cutWidth)
                        {
                            leftOffset = leftMargin / 2;
                        }
                        List<Vector2> leftPath = new List<Vector2>();
                        leftPath.Add(leftOuterUp + new Vector2(leftOffset, 0));
                        leftPath.Add(leftOuterDown + new Vector2(leftOffset, 0));
                        leftPath.Add(leftInnerDown - new Vector2(leftOffset, 0));
                        leftPath.Add(leftInnerUp - new Vector2(leftOffset, 0));
                        if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                        {
                            leftPath.Reverse();
                        }
                        innerPoints.AddRange(leftPath);
                        leftOffset += cutWidth;
                        leftRemain -= cutWidth * 2;
                    }
                }
                // A pocket is cut between each tenon and the next when their horizontal gap is
                // positive.
                if (ci < centerPoints.Count - 1 && gapLength > 0)
                {
                    Vector2 nextUp = centerPoints[ci + 1] + sectionHalf * rotateAngleNormalMale;
                    Vector2 nextDown = centerPoints[ci + 1] - sectionHalf * rotateAngleNormalMale;
                    // A gap narrower than one pass gets a single line through the midpoints, up
                    // and back down, with the lower midpoint repeated.
                    if (gapLength < cutWidth)
                    {
                        innerPoints.Add(Vector2.MidPoint(sideUp, nextUp));
                        innerPoints.Add(Vector2.MidPoint(sideDown, nextDown));
                        innerPoints.Add(Vector2.MidPoint(sideDown, nextDown));
                        innerPoints.Add(Vector2.MidPoint(sideUp, nextUp));
                    }
                    else
                    {
                        Vector2 gapLeftUp = new Vector2(sideUp.X + halfWidth, sideUp.Y);
                        Vector2 gapLeftDown = new Vector2(sideDown.X + halfWidth, sideDown.Y);
                        Vector2 gapRightUp = new Vector2(nextUp.X - halfWidth, nextUp.Y);
                        Vector2 gapRightDown = new Vector2(nextDown.X - halfWidth, nextDown.Y);
                        int gapCount = (int)Math.Ceiling(gapLength / cutWidth / 2);
                        double gapOffset = cutWidth / 2;
                        double gapRemain = gapLength;
                        for (int gi = 0; gi < gapCount; gi++)
                        {
                            if (gapRemain < cutWidth)
                            {
                                gapOffset = gapLength / 2;
                            }
                            List<Vector2> gapPath = new List<Vector2>();
                            gapPath.Add(gapLeftUp + new Vector2(gapOffset, 0));
                            gapPath.Add(gapLeftDown + new Vector2(gapOffset, 0));
                            gapPath.Add(gapRightDown - new Vector2(gapOffset, 0));
                            gapPath.Add(gapRightUp - new Vector2(gapOffset, 0));
                            if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                            {
                                gapPath.Reverse();
                            }
                            innerPoints.AddRange(gapPath);
                            gapOffset += cutWidth;
                            gapRemain -= cutWidth * 2;
                        }
                    }
                }
                // Mirror of the left-margin passes, for the rightmost tenon. With a single center,
                // both the left and the right blocks run for it.
                if (ci == centerPoints.Count - 1)
                {
                    double rightMargin = RightRectangleX - centerPoints.Max(c => c.X) + sideShift - halfWidth;
                    Vector2 rightInnerUp = new Vector2(sideUp.X + halfWidth, sideUp.Y);
                    Vector2 rightInnerDown = new Vector2(sideDown.X + halfWidth, sideDown.Y);
                    Vector2 rightOuterUp = new Vector2(sideUp.X + halfWidth + rightMargin, sideUp.Y);
                    Vector2 rightOuterDown = new Vector2(sideDown.X + halfWidth + rightMargin, sideDown.Y);
                    int rightCount = (int)Math.Ceiling(rightMargin / cutWidth / 2);
                    if (rightMargin < cutWidth)
                    {
                        rightCount = 0;
                    }
                    double rightOffset = cutWidth / 2;
                    double rightRemain = rightMargin;
                    for (int ri = 0; ri < rightCount; ri++)
                    {
                        if (rightRemain < cutWidth)
                        {
                            rightOffset = rightMargin / 2;
                        }
                        List<Vector2> rightPath = new List<Vector2>();
                        rightPath.Add(rightInnerUp + new Vector2(rightOffset, 0));
                        rightPath.Add(rightInnerDown + new Vector2(rightOffset, 0));
                        rightPath.Add(rightOuterDown - new Vector2(rightOffset, 0));
                        rightPath.Add(rightOuterUp - new Vector2(rightOffset, 0));
                        if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                        {
                            rightPath.Reverse();
                        }
                        innerPoints.AddRange(rightPath);
                        rightOffset += cutWidth;
                        rightRemain -= cutWidth * 2;
                    }
                }
            }

            var maleDepth = waistDowelParam.MaleTenonParam.Depth;
            List<MachiningSpeedPoint> cuttingPoints = new List<MachiningSpeedPoint>();
            // The step, the 1000 fallback, the tolerance and the clamp behave as in
            // GetMachiningSpeedPoints.
            var cutDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(0, tool, paramStation, true, false);
            if (cutDepth <= 0)
                cutDepth = 1000;
            double cutDepthTemp = 0;
            var safeDist = tool.SafeDist;
            var millingSpeed = waistDowelParam.MaleTenonParam.MachiningSpeed;

            //外圈、榫头、余料依次加工
            List<List<Vector2>> cuttingPaths = new List<List<Vector2>>() { outCross };
            cuttingPaths.AddRange(crossLinesRes);
            if (innerPoints.Count > 0)
            {
                cuttingPaths.Add(innerPoints);
            }

            while (cutDepthTemp < maleDepth - 0.00005)
            {
                cutDepthTemp = cutDepthTemp + cutDepth;
                if (cutDepthTemp > maleDepth)
                    cutDepthTemp = maleDepth;

                // Each path is emitted as a move above its start at safe height, a feed down to
                // -cutDepthTemp (a negative offset means into the panel for
                // SetCorrectPointV3ByV2), the cut, and a feed back to safe height.
                foreach (var cuttingPath in cuttingPaths)
                {
                    Vector2 startPoint = cuttingPath[0];
                    cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, startPoint, safeDist, panelSimple), SpeedType.Moving, false, 0));
                    cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, startPoint, -cutDepthTemp, panelSimple), SpeedType.Feed, true, tool.FeedSpeed));
                    foreach (var point in cuttingPath)
                    {
                        cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, point, -cutDepthTemp, panelSimple), SpeedType.Cut, true, millingSpeed));
                    }
                    Vector2 endPoint = cuttingPath[cuttingPath.Count - 1];
                    cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, endPoint, safeDist, panelSimple), SpeedType.Feed, true, tool.FeedSpeed));
                }
            }
            // At least one layer must have been emitted. With Depth at or below 0.00005 the list
            // is empty and RemoveAt(0) throws. The first approach and the last retract are
            // replaced by points built with GetPanelSurfacePointV3 from the neighbouring 3D point.
            cuttingPoints.RemoveAt(0);
            cuttingPoints.RemoveAt(cuttingPoints.Count - 1);
            var startPoint3 = cuttingPoints[0].Point;
            //最上面空走
            Vector3 aboveStartPoint3 = GetPanelSurfacePointV3(waistDowelParam, startPoint3, safeDist, panelSimple);
            cuttingPoints.Insert(0, new MachiningSpeedPoint(aboveStartPoint3, SpeedType.Moving, false, 0));
            //最后位置最上方空走
            var endPoint3 = cuttingPoints[cuttingPoints.Count - 1].Point;
            Vector3 aboveEndPoint3 = GetPanelSurfacePointV3(waistDowelParam, endPoint3, safeDist, panelSimple);
            cuttingPoints.Add(new MachiningSpeedPoint(aboveEndPoint3, SpeedType.Feed, true, tool.FeedSpeed));

            return cuttingPoints;
        }

        /// <summary>
        /// Lifts a 2D section point into panel coordinates. A positive deltaDepthOrSafe moves away
        /// from the machined surface and a negative one moves into the panel.
        /// </summary>
        private static Vector3 SetCorrectPointV3ByV2(CWaistDowelParam waistDowelParam, Vector2 itemXY, double deltaDepthOrSafe, PanelSimpleForRotate panelSimple)
        { 
            // Starts as NaN, so any axis that no branch sets stays NaN, for example when Direction
            // is none of the four edges on an edge joint.
            Vector3 itemPoint = Vector3.NaN;
            if (waistDowelParam.CurFace != OperatePlaneFlags.Null)
            {
                if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
                {
                    Vector2 center = new Vector2(panelSimple.PanelCenter.X, panelSimple.PanelCenter.Y);
                    // Turns -90° about the panel center, undoing the +90° applied to Left and
                    // Right face joints during planning.
                    itemXY = MathHelper.RotateAboutAxis(itemXY - center, Vector3.UnitZ, -Math.PI / 2) + center;
                }
                itemPoint.X = itemXY.X;
                itemPoint.Y = itemXY.Y;
                // On the Zf face the depth is measured down from Thickness. Any other face is
                // measured from 0, so a depth of 5 gives Z 13 on an 18 panel for Zf and Z 5
                // otherwise.
                if(waistDowelParam.CurFace == OperatePlaneFlags.Zf)
                {
                    itemPoint.Z = panelSimple.Thickness + deltaDepthOrSafe;
                }
                else
                {
                    itemPoint.Z = -deltaDepthOrSafe;
                }
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Up || waistDowelParam.Direction == OperatePlaneFlags.Down)
            {
                itemPoint.X = itemXY.X;
                itemPoint.Z = itemXY.Y;
                // Section X is the along-edge coordinate and section Y becomes Z. The edge
                // coordinate is placed deltaDepthOrSafe outside MinY for Up or MaxY for Down.
                if (waistDowelParam.Direction == OperatePlaneFlags.Up)
                {
                    itemPoint.Y = panelSimple.MinY - deltaDepthOrSafe;
                }
                else
                {
                    itemPoint.Y = panelSimple.MaxY + deltaDepthOrSafe;
                }
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
            {
                itemPoint.Y = itemXY.X;
                itemPoint.Z = itemXY.Y;
                if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    itemPoint.X = panelSimple.MinX - deltaDepthOrSafe;
                }
                else
                {
                    itemPoint.X = panelSimple.MaxX + deltaDepthOrSafe;
                }
            }
            return itemPoint;
        }
        /// <summary>
        /// Same axis rule as SetCorrectPointV3ByV2, but only the depth axis of an existing 3D point
        /// is replaced. No rotation is applied, because the point is already in panel coordinates.
        /// </summary>
        private static Vector3 GetPanelSurfacePointV3(CWaistDowelParam waistDowelParam, Vector3 itemXYZ, double deltaDepthOrSafe, PanelSimpleForRotate panelSimple)
        { 
            Vector3 itemPoint = itemXYZ;
            if (waistDowelParam.CurFace != OperatePlaneFlags.Null)
            {
                if (waistDowelParam.CurFace == OperatePlaneFlags.Zf)
                {
                    itemPoint.Z = panelSimple.Thickness + deltaDepthOrSafe;
                }
                else
                {
                    itemPoint.Z = -deltaDepthOrSafe;
                }
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Up || waistDowelParam.Direction == OperatePlaneFlags.Down)
            {
                if (waistDowelParam.Direction == OperatePlaneFlags.Up)
                {
                    itemPoint.Y = panelSimple.MinY - deltaDepthOrSafe;
                }
                else
                {
                    itemPoint.Y = panelSimple.MaxY + deltaDepthOrSafe;
                }
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Right)
            {
                if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    itemPoint.X = panelSimple.MinX - deltaDepthOrSafe;
                }
                else
                {
                    itemPoint.X = panelSimple.MaxX + deltaDepthOrSafe;
                }
            }
            return itemPoint;
        }

        /// <summary>
        /// Oblique slots are planned entirely by CommonPosUtil, driven by the female machining
        /// direction and speeds.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsObliqueSlot(CBaseWaistDowel waistDowelBase, PanelSimpleForRotate panelSimple, CTool tool, GlobalProcessParamUtil paramStation)
        {
            CWaistDowelParam waistDowelParam = waistDowelBase.ParamObj;
            return CommonPosUtil.GetObliqueFaceMachiningPoints(
                waistDowelParam.Direction,
                waistDowelParam.ObliquePlaneFace,
                waistDowelParam.FemaleTenonParam.MachiningDirection,
                waistDowelParam.FemaleTenonParam.MachiningSpeed,
                waistDowelParam.FemaleTenonParam.FeedSpeed,
                tool,
                panelSimple,
                paramStation);
        }

        //一条路径的进出刀位置计算
        private static void CompleteMachiningSpeedPoints(double feedSpeed, Vector3 outPanelVector3, ref List<MachiningSpeedPoint> machiningSpeedPoints)
        {
            // Turns a path into a complete run. The first point takes feedSpeed, a point shifted
            // by outPanelVector3 at speed 0 is inserted before it, and a shifted copy of the last
            // point is appended. For an Up edge with depth 10 and SafeDist 5 the vector is (0,
            // -15, 0), so a layer at depth 4 starts and ends at MinY - 11. An empty list is left
            // unchanged.
            if (machiningSpeedPoints.Count > 0)
            {
                machiningSpeedPoints[0] = new MachiningSpeedPoint(machiningSpeedPoints.FirstOrDefault().Point, SpeedType.Milling, false, feedSpeed);
                machiningSpeedPoints.Insert(0, new MachiningSpeedPoint(machiningSpeedPoints.FirstOrDefault().Point + outPanelVector3, SpeedType.Milling, false, 0));
                machiningSpeedPoints.Add(new MachiningSpeedPoint(machiningSpeedPoints.LastOrDefault().Point + outPanelVector3, SpeedType.Milling, false, feedSpeed));
            }
        }

        //外矩形逐圈向内的机加点位
        private static List<List<Vector2>> GetOuterRectangleMachiningPoints(double distanceToRightEdge, double distanceToDownEdge, double distanceToLeftEdge, double distanceToUpEdge, Vector2 RightUpPoint, Vector2 RightCenterPoint, Vector2 RightDownPoint, Vector2 LeftDownPoint, Vector2 LeftUpPoint, CTool tool)
        {
            // Builds concentric rings that clear the waste between the section border and the
            // tenon band. Each ring goes down the right side, across the bottom, up the left side
            // and across the top, then closes. It takes the corner points by value, shifts them
            // inward by one diameter per ring, and repeats each side's final line until all four
            // sides are done.
            var r = tool.Diameter / 2.0;
            List<List<Vector2>> crossPoints = new List<List<Vector2>>();
            double cutLeft = 0;
            double cutRight = 0;
            double cutUp = 0;
            double cutDown = 0;
            bool rightGoing = true;
            bool upGoing = true;
            bool leftGoing = true;
            bool downGoing = true;
            // When both side margins are essentially zero, the final side passes sit one diameter,
            // rather than one radius, beyond the tenon boundary.
            bool noSideMargin = distanceToLeftEdge <= 0.00005 && distanceToRightEdge <= 0.00005;
            while (rightGoing || upGoing || leftGoing || downGoing)
            {
                List<Vector2> path = new List<Vector2>();
                // The right side steps inward by one diameter while a full diameter of margin
                // remains, and the final pass puts the tool edge on the boundary. With diameter 6
                // and margin 14: X = Max - 3, then Max - 9, then Max - 14 + 3 = Max - 11.
                if (distanceToRightEdge - cutRight >= tool.Diameter)
                {
                    path.Add(new Vector2(RightCenterPoint.X - r, RightCenterPoint.Y));
                    path.Add(new Vector2(RightDownPoint.X - r, RightDownPoint.Y));
                    RightCenterPoint.X -= tool.Diameter;
                    RightDownPoint.X -= tool.Diameter;
                    cutRight += tool.Diameter;
                }
                else if (distanceToRightEdge - cutRight < tool.Diameter)
                {
                    double sideOffset = noSideMargin ? tool.Diameter : r;
                    path.Add(new Vector2(RightCenterPoint.X - distanceToRightEdge + cutRight + sideOffset, RightCenterPoint.Y));
                    path.Add(new Vector2(RightDownPoint.X - distanceToRightEdge + cutRight + sideOffset, RightDownPoint.Y));
                    rightGoing = false;
                }

                // Unlike the sides, this uses a strict comparison. A band of exactly one diameter
                // goes straight to the final pass at distanceToDownEdge - r above the bottom.
                if (distanceToDownEdge - cutDown > tool.Diameter)
                {
                    path.Add(new Vector2(path.LastOrDefault().X, RightDownPoint.Y + r));
                    path.Add(new Vector2(LeftDownPoint.X, LeftDownPoint.Y + r));
                    RightDownPoint.Y += tool.Diameter;
                    LeftDownPoint.Y += tool.Diameter;
                    cutDown += tool.Diameter;
                }
                else if (distanceToDownEdge - cutDown <= tool.Diameter)
                {
                    path.Add(new Vector2(path.LastOrDefault().X, RightDownPoint.Y + distanceToDownEdge - cutDown - r));
                    path.Add(new Vector2(LeftDownPoint.X, LeftDownPoint.Y + distanceToDownEdge - cutDown - r));
                    downGoing = false;
                }

                // The left side mirrors the right, ending with the tool center at Min + margin -
                // r.
                if (distanceToLeftEdge - cutLeft >= tool.Diameter)
                {
                    path.Add(new Vector2(LeftDownPoint.X + r, path.LastOrDefault().Y));
                    path.Add(new Vector2(LeftUpPoint.X + r, LeftUpPoint.Y));
                    LeftDownPoint.X += tool.Diameter;
                    LeftUpPoint.X += tool.Diameter;
                    cutLeft += tool.Diameter;
                }
                else if (distanceToLeftEdge - cutLeft < tool.Diameter)
                {
                    double sideOffset = noSideMargin ? tool.Diameter : r;
                    path.Add(new Vector2(LeftDownPoint.X + distanceToLeftEdge - cutLeft - sideOffset, path.LastOrDefault().Y));
                    path.Add(new Vector2(LeftUpPoint.X + distanceToLeftEdge - cutLeft - sideOffset, LeftUpPoint.Y));
                    leftGoing = false;
                }

                // The top pass returns toward the ring's first X. Its final height is thickness -
                // distanceToUpEdge + r, which puts the tool's lower edge on the tenon top.
                if (distanceToUpEdge - cutUp > tool.Diameter)
                {
                    path.Add(new Vector2(path.LastOrDefault().X, LeftUpPoint.Y - r));
                    path.Add(new Vector2(path.FirstOrDefault().X + r, RightUpPoint.Y - r));
                    path.Add(new Vector2(path.FirstOrDefault().X, RightUpPoint.Y - r));
                    LeftUpPoint.Y -= tool.Diameter;
                    RightUpPoint.Y -= tool.Diameter;
                    cutUp += tool.Diameter;
                }
                else if (distanceToUpEdge - cutUp <= tool.Diameter)
                {
                    path.Add(new Vector2(path.LastOrDefault().X, LeftUpPoint.Y - distanceToUpEdge + cutUp + r));
                    path.Add(new Vector2(RightUpPoint.X, RightUpPoint.Y - distanceToUpEdge + cutUp + r));
                    path.Add(new Vector2(path.FirstOrDefault().X, RightUpPoint.Y - distanceToUpEdge + cutUp + r));
                    upGoing = false;
                }

                // Resets the right-up X to the ring's first X minus r. The ring is then closed by
                // repeating its first point.
                RightUpPoint.X = path.FirstOrDefault().X - r;
                path.Add(path.FirstOrDefault());
                crossPoints.Add(path);
            }
            return crossPoints;
        }

        //公榫头外轮廓及倒角余料的机加点位
        private static List<List<Vector2>> GetMaleTenonMachinePoints(CWaistDowelParam waistDowelParam, Vector2 centerPoint, CTool tool, GlobalProcessParamUtil paramStation)
        {
            // Returns the tenon's tool path for one center: any extra corner-waste rings first,
            // then the basic contour offset. A single male gets an empty list.
            List<List<Vector2>> crossPoints = new List<List<Vector2>>();
            if (waistDowelParam.IsCreateSingleMale)
            {
                return crossPoints;
            }
            double radius = waistDowelParam.MaleTenonParam.Radius;
            double length = waistDowelParam.MaleTenonParam.Length;
            double width = waistDowelParam.MaleTenonParam.Width;

            // A closed rectangle of Length by Width around the center. Its first vertex is
            // repeated at the end, and each corner is filleted when Radius is positive.
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            LwPolylineVertex leftUp = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y + width / 2);
            LwPolylineVertex leftDown = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y - width / 2);
            LwPolylineVertex rightDown = new LwPolylineVertex(centerPoint.X + length / 2, centerPoint.Y - width / 2);
            LwPolylineVertex rightUp = new LwPolylineVertex(centerPoint.X + length / 2, centerPoint.Y + width / 2);
            LwPolylineVertex closeVertex = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y + width / 2);
            vertexes.Add(leftUp);
            vertexes.Add(leftDown);
            vertexes.Add(rightDown);
            vertexes.Add(rightUp);
            vertexes.Add(closeVertex);
            if (radius > 0)
            {
                GeoMapHelper.InsertRCornerToVertexes(vertexes, leftUp, radius);
                GeoMapHelper.InsertRCornerToVertexes(vertexes, leftDown, radius);
                GeoMapHelper.InsertRCornerToVertexes(vertexes, rightDown, radius);
                GeoMapHelper.InsertRCornerToVertexes(vertexes, rightUp, radius);
            }

            // The outline is forced counter-clockwise, so left compensation always offsets to the
            // same side of the outline.
            List<Vector3> outline = GeoMapHelper.LwPolylineToPolyline(vertexes, false, true);
            if (!GeoMathUtil.IsPolygonAntiClockWise(outline))
            {
                outline.Reverse();
            }
            var crcType = NceCrcApi.crc_t.Left;
            List<List<Vector3>> offsetPaths = new List<List<Vector3>>();
            // The basic path is the outline offset by the tool radius.
            List<Vector3> toolPath = GeoMathUtil.PoylinePtVsDoCrc(outline, crcType, tool.Diameter / 2.0, NceCrcApi.insert_t.Off, false);
            List<Vector3> lastPath = toolPath;
            //倒角处余料
            double residual = radius * (Math.Sqrt(2.0) - 1) + tool.Diameter * 0.5;
            if (residual > tool.Diameter)
            {
                double maxX = toolPath.Max(o => o.X);
                double minX = toolPath.Min(o => o.X);
                double maxY = toolPath.Max(o => o.Y);
                double minY = toolPath.Min(o => o.Y);
                // Ring spacing comes from the station's slot tool spacing, and each extra ring
                // offsets the previous one by it.
                double spacing = CommonPosUtil.GetCutLengthForDiameter(tool.Diameter, paramStation.SlotToolSpacing, false);
                double remain = residual - tool.Diameter;
                // Stops once the leftover is used up, when the offset collapses to one point or
                // fewer, or when nothing of it lies inside the bounds of the basic path.
                while (remain > 0)
                {
                    List<Vector3> offsetPath = GeoMathUtil.PoylinePtVsDoCrc(lastPath, crcType, spacing, NceCrcApi.insert_t.Off, false);
                    if (offsetPath.Count <= 1)
                    {
                        break;
                    }
                    Dictionary<OperatePlaneFlags, double> rangeFlags = new Dictionary<OperatePlaneFlags, double>();
                    // Each extra ring is clipped to the bounding box of the basic path, so only
                    // its corner pieces are kept.
                    List<Vector3> pointsInRange = HandlesCommonUtil.GetPointsInPanelRange(offsetPath, maxX, minX, maxY, minY, rangeFlags, 0);
                    if (pointsInRange.Count <= 0)
                    {
                        break;
                    }
                    lastPath = pointsInRange;
                    offsetPaths.Add(pointsInRange);
                    remain -= spacing;
                }
            }

            if (offsetPaths.Count > 0)
            {
                // Reversed so the ring generated last comes first. The basic contour is appended
                // after all of them and is cut last.
                offsetPaths.Reverse();
                for (int pi = 0; pi < offsetPaths.Count; pi++)
                {
                    List<Vector2> tempVector2List = new List<Vector2>();
                    offsetPaths[pi].ForEach(o => tempVector2List.Add(new Vector2(o.X, o.Y)));
                    crossPoints.Add(tempVector2List);
                }
            }

            List<Vector2> tempVector2Last = new List<Vector2>();
            toolPath.ForEach(o => tempVector2Last.Add(new Vector2(o.X, o.Y)));
            crossPoints.Add(tempVector2Last);
            return crossPoints;
        }
    }
}
