/*
 * Builds the machining-point sequences, lists of MachiningSpeedPoint, for waist-dowel joints: the
 * male tenon left standing on a panel edge or face, and the female pocket cut into the mating
 * panel. GetMachiningSpeedPoints is the entry point. It either hands a rotated male tenon to
 * GetMaleRotateAngleWaistDowelPoints, or it draws 2D rings in the working plane and repeats them
 * at stepped depths, mapping each point to 3D according to the joint Direction.
 * CompleteMachiningSpeedPoints wraps each group of cutting points with an approach point and a
 * retract point, offset from the panel. GetOuterRectangleMachiningPoints and
 * GetMaleTenonMachinePoints supply the rings used by the male path, and SetCorrectPointV3ByV2 and
 * GetPanelSurfacePointV3 turn plane points back into machine coordinates for the rotated path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NceCrcHelper;
using netDxf;
using netDxf.Entities;
using netG;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using netCore.Model;
using netCore.netMap;
using netModel;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Stateless holder of static path builders; nothing is cached between calls, so every result
    /// depends only on the arguments passed in.
    /// </summary>
    public class WaistDowelPos
    {
        /// <summary>
        /// Returns points in cutting order, with each group already bracketed by approach and
        /// retract points; male and female joints take separate branches chosen by isMaleTenon. On
        /// an oblique face it first writes 0 into both tenon RotateAngle values of the parameter
        /// object, so any later reading of those angles sees 0.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(CBaseWaistDowel waistDowelBase, PanelSimpleForRotate panelSimple,
            CTool tool,  bool isMaleTenon, GlobalProcessParamUtil paramStation)
        {
            CWaistDowelParam waistDowelParam = waistDowelBase.ParamObj;
            var machiningSpeedPoints = new List<MachiningSpeedPoint>();
            //实际刀的半径
            var toolRadius = tool.Diameter / 2;
            // These five corners describe the cross-section of the edge being cut, as seen in the
            // working plane of (along-edge coordinate, Z); they are filled in per Direction below.
            Vector2 RightUpPoint = new Vector2();
            Vector2 RightCenterPoint = new Vector2();
            Vector2 RightDownPoint = new Vector2();
            Vector2 LeftDownPoint = new Vector2();
            Vector2 LeftUpPoint = new Vector2();
            // Retract and approach offset handed to CompleteMachiningSpeedPoints; it stays zero
            // when Direction is none of Left, Down, Front or Back.
            var outPanelVector3 = Vector3.Zero;

            double curpanelThickness = panelSimple.Thickness;
            // On an oblique face the working height is the thickness times √2, so an 18 panel is
            // handled as about 25.46 tall, and both rotate angles are zeroed so the rectangles
            // below are axis-aligned.
            if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.None)
            {
                curpanelThickness *= Math.Sqrt(2);
                waistDowelParam.MaleTenonParam.RotateAngle = 0;
                waistDowelParam.FemaleTenonParam.RotateAngle = 0;
            }
            if (isMaleTenon)
            {
                // A male tenon on a square edge that is not a single full-length tenon is cut by
                // the rotated-tenon routine instead, which returns its own completed point list.
                if (waistDowelParam.ObliquePlaneFace == OperatePlaneFlags.None && waistDowelParam.IsCreateSingleMale == false)
                {
                    return GetMaleRotateAngleWaistDowelPoints(waistDowelBase, panelSimple, tool, paramStation);
                }
                //当有偏转角度的时候，深度可能比板材厚度小
                double depthTemp = waistDowelParam.MaleTenonParam.Depth;
                if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.None)
                {
                     depthTemp = panelSimple.Thickness / Math.Sqrt(2);
                }
                //大板的安全面-大板在机械坐标系的位置
                if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    outPanelVector3 = new Vector3(0, -(depthTemp + tool.SafeDist), 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    outPanelVector3 = new Vector3(0, +(depthTemp + tool.SafeDist), 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
                {
                    outPanelVector3 = new Vector3(-(depthTemp + tool.SafeDist), 0, 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    outPanelVector3 = new Vector3(+(depthTemp + tool.SafeDist), 0, 0);
                }

                var length = waistDowelParam.MaleTenonParam.Length;
                var width = waistDowelParam.MaleTenonParam.Width;
                var spaceBetweenCenterPint = waistDowelParam.MaleTenonParam.SpaceBetweenHole;

                // Degrees to radians; on an oblique face this is 0 because the angle was cleared
                // above.
                var angleInRadian = waistDowelParam.MaleTenonParam.RotateAngle * (Math.PI / 180.0);

                var zPoints = new List<Vector3>();
                // Each male centre gets its Z from the datum face: thickness − SideToDownPanel
                // when measured from the top, SideToDownPanel when measured from the bottom. With
                // any other datum nothing is added, and the Min calls below then throw
                // InvalidOperationException on the empty list.
                waistDowelBase.CenterPointListForMale.ForEach(it =>
                {
                    if (waistDowelParam.ZDirDatumFace == OperatePlaneFlags.TopOut)
                    {
                        zPoints.Add(new Vector3(it.X, it.Y, curpanelThickness - waistDowelParam.MaleTenonParam.SideToDownPanel));
                    }
                    else if (waistDowelParam.ZDirDatumFace == OperatePlaneFlags.BottomOut)
                    {
                        zPoints.Add(new Vector3(it.X, it.Y, waistDowelParam.MaleTenonParam.SideToDownPanel));
                    }
                });
                // Bounding box of all tenon centres; the outer edge distances and tenon heights
                // below are measured from it.
                var minX = zPoints.Min(o => o.X);
                var maxX = zPoints.Max(o => o.X);
                var minY = zPoints.Min(o => o.Y);
                var maxY = zPoints.Max(o => o.Y);
                var maxZ = zPoints.Max(o => o.Z);

                // MachiningDirection 1 means clockwise; Down and Front flip the flag because their
                // mapping into 3D mirrors the plane used here.
                var clockwise = waistDowelParam.MaleTenonParam.MachiningDirection == 1; //铣槽方向
                if (waistDowelParam.Direction == OperatePlaneFlags.Down ||
                    waistDowelParam.Direction == OperatePlaneFlags.Front)
                {
                    clockwise = !clockwise;
                }
                var cornerCenterPoint = new Vector2();
                double deFeatureCenterHeight = 0;
                // Gap from the tenon's upper long side to the top of the profile: thickness − maxZ
                // − Width/2. With thickness 18, maxZ 9 and Width 8 this gives 5.
                var maleTenonZ = curpanelThickness - maxZ - waistDowelParam.MaleTenonParam.Width / 2;
                // Gap from the tenon's lower long side to Z 0: maxZ − Width/2. With maxZ 9 and
                // Width 8 this is also 5.
                var outZTemp = maxZ - waistDowelParam.MaleTenonParam.Width / 2;
                var outConvertedDepth = 0.00;
                var inConvertedDepth = 0.00;

                var centerPoints = new List<Vector2>();
                // Front and Back edges run along Y, so the plane coordinates are (Y, Z), and the
                // profile spans MinY..MaxY by 0..thickness.
                if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    zPoints.ForEach(it => centerPoints.Add(new Vector2(it.Y, it.Z)));

                    RightUpPoint = new Vector2(panelSimple.MinY, curpanelThickness);
                    RightCenterPoint = new Vector2(panelSimple.MaxY, curpanelThickness);
                    RightDownPoint = new Vector2(panelSimple.MinY, 0);
                    LeftDownPoint = new Vector2(panelSimple.MaxY, 0);
                    // This corner starts the first ring at the tenon's Z on the max end, so the
                    // ring opens at tenon height rather than at a panel corner.
                    LeftUpPoint = new Vector2(panelSimple.MaxY, zPoints.First().Z);

                 
                    // The middle of the profile, and the profile span plus one tool diameter, size
                    // the growing rectangle used by the oblique pre-cut passes.
                    cornerCenterPoint = new Vector2((panelSimple.MaxY + panelSimple.MinY) * 0.5, curpanelThickness * 0.5);
                    deFeatureCenterHeight = panelSimple.MaxY - panelSimple.MinY + tool.Diameter;

                    // A single male tenon is treated as running the full panel width, so its end
                    // gaps collapse to about zero.
                    var lengthTemp = waistDowelParam.IsCreateSingleMale ? panelSimple.Width : waistDowelParam.MaleTenonParam.Length;

                    // Distance from each panel end to the nearest tenon end. With MinY 0, MaxY
                    // 600, tenons centred at 100 and 500 and Length 40, both come to 80; a single
                    // tenon of width 600 centred at 300 gives 0.
                    outConvertedDepth = Math.Abs(panelSimple.MinY - minY) - lengthTemp / 2;
                    inConvertedDepth = panelSimple.MaxY - maxY - lengthTemp / 2;
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    zPoints.ForEach(it => centerPoints.Add(new Vector2(it.X, it.Z)));

                    RightUpPoint = new Vector2(panelSimple.MinX, curpanelThickness);
                    RightCenterPoint = new Vector2(panelSimple.MaxX, curpanelThickness);
                    RightDownPoint = new Vector2(panelSimple.MinX, 0);
                    LeftDownPoint = new Vector2(panelSimple.MaxX, 0);
                    LeftUpPoint = new Vector2(panelSimple.MaxX, zPoints.First().Z);

                  
                    cornerCenterPoint = new Vector2((panelSimple.MaxX + panelSimple.MinX) * 0.5, curpanelThickness * 0.5);
                    deFeatureCenterHeight = panelSimple.MaxX - panelSimple.MinX + tool.Diameter;

                    var lengthTemp = waistDowelParam.IsCreateSingleMale ? panelSimple.Length : waistDowelParam.MaleTenonParam.Length;

                    outConvertedDepth = Math.Abs(panelSimple.MinX - minX) - lengthTemp / 2;
                    inConvertedDepth = panelSimple.MaxX - maxX - lengthTemp / 2;
                }

                //外侧跑内部圆形
                var indataPoints = new List<Vector2>();
                // The corners are passed in a rotated order. The callee's start corner is (max
                // end, tenon Z). Its path runs down the max end to Z 0, along the bottom to the
                // min end, up to full thickness and back along the top. The four distances say how
                // much material lies beyond the tenon on each side.
                var cornerPoints = GetOuterRectangleMachiningPoints(inConvertedDepth, outZTemp, outConvertedDepth, maleTenonZ,
                    RightCenterPoint, LeftUpPoint, LeftDownPoint, RightDownPoint, RightUpPoint, tool);


                // These outer rings are reversed when clockwise is true, whereas the slot and
                // tenon rings below are reversed when it is false, because the outer rings are
                // drawn with the opposite winding.
                for (int i = 0; i < cornerPoints.Count; i++)
                {
                    if (clockwise)
                    {
                        cornerPoints[i].Reverse();
                    }
                    indataPoints.AddRange(cornerPoints[i]);
                }
                //底面捞
                var hammerHeadSlotPoints = new List<List<Vector2>>();

                // With two or more tenons, the gap between the first two tenons is cleared as its
                // own pocket.
                if (centerPoints.Count > 1) //居中
                {
                    var cornerCenterPointFirst = centerPoints.FirstOrDefault();
                    // When the gap exactly equals the tool diameter, a single straight stroke
                    // across the tenon width is enough. It sits one radius outside the first
                    // tenon's min end; for example, centre X 100, Length 40 and radius 3 put it at
                    // X 77.
                    if (tool.Diameter == spaceBetweenCenterPint - length)
                    {
                        hammerHeadSlotPoints.Add(new List<Vector2>());
                        hammerHeadSlotPoints.FirstOrDefault().Add(new Vector2(cornerCenterPointFirst.X - length / 2 - toolRadius, cornerCenterPointFirst.Y - width / 2));
                        hammerHeadSlotPoints.FirstOrDefault().Add(new Vector2(cornerCenterPointFirst.X - length / 2 - toolRadius, cornerCenterPointFirst.Y + width / 2));
                    }
                    else
                    {
                        // Otherwise a rectangle pocket is cut, as long as the gap
                        // (SpaceBetweenHole − Length) and as wide as the tenon, centred midway
                        // between the first two centres.
                        hammerHeadSlotPoints = CommonPosUtil.GetInnerRectangleMachiningPoints(spaceBetweenCenterPint - length, width, 0,
                            angleInRadian, new Vector2((centerPoints[0].X + centerPoints[1].X) / 2, cornerCenterPointFirst.Y),
                            tool, paramStation, true, false);
                    }
                }
                var bottomFacePoints = new List<Vector2>();

                for (int i = 0; i < hammerHeadSlotPoints.Count; i++)
                {
                    if (!clockwise)
                    {
                        hammerHeadSlotPoints[i].Reverse();
                    }
                    bottomFacePoints.AddRange(hammerHeadSlotPoints[i]);
                }
                //外侧跑内部圆形
                var mortisePoints = new List<Vector2>();
                // Rings around the first tenon only; the depth loop copies them to the other
                // centres by shifting X. For a single full-length tenon the list is empty.
                var cornerMortiseListPoints = GetMaleTenonMachinePoints(waistDowelParam, centerPoints.First(), tool,
                    paramStation);
                for (int i = 0; i < cornerMortiseListPoints.Count; i++)
                {
                    if (!clockwise)
                    {
                        cornerMortiseListPoints[i].Reverse();
                    }
                    mortisePoints.AddRange(cornerMortiseListPoints[i]);
                }

                // Shift between neighbouring copies; it is only set once a second centre exists,
                // so with one centre every copy lands on the first.
                double spaceBetweenCenterPoint = 0;

                // Per-pass depth from the station settings; a value of zero or less is replaced by
                // 1000, so every depth up to 1000 is then reached in one pass.
                var cutDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(0.0, tool, paramStation, true, false);
                if (cutDepth <= 0)
                {
                    cutDepth = 1000;
                }

                // Shared by the pre-cut and the main layer loop. It is not reset between them, so
                // the main loop on an oblique face starts where the pre-cut stopped.
                double cutDepthTemp = 0;
                
                if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.None)
                {
                    // The oblique pre-cut removes the depth band between the configured tenon
                    // depth and the diagonal depth. If Depth is not smaller than depthTemp, preCutDepth ≤ 0
                    // and no pre-cut pass runs.
                    double preCutDepth = depthTemp - waistDowelParam.MaleTenonParam.Depth;
                    var cornerPoints2 = new List<Vector2>();

                    var childMachinePositions=new List<MachiningSpeedPoint>(); 
                    // The 0.00005 tolerance prevents an extra, near-zero pass caused by rounding.
                    // The last pass is clamped to the target: a step of 2 with preCutDepth 5 runs
                    // passes at 2, 4 and 5.
                    while (cutDepthTemp < preCutDepth - 0.00005)
                    {
                        cutDepthTemp += cutDepth;
                        if (cutDepthTemp > preCutDepth)
                        {
                            cutDepthTemp = preCutDepth;
                        }

                        cornerPoints2.Clear();
                        // Each pass clears a rectangle centred on the profile, as long as the
                        // profile plus one tool diameter and 2·cutDepthTemp wide, so the cleared
                        // band widens with depth.
                        var cornerRectangleList3 = CommonPosUtil.GetInnerRectangleMachiningPoints(deFeatureCenterHeight, cutDepthTemp * 2, 0, angleInRadian, cornerCenterPoint, tool, paramStation, true, false);

                        for (int i = 0; i < cornerRectangleList3.Count; i++)
                        {
                            if (!clockwise)
                            {
                                cornerRectangleList3[i].Reverse();
                            }
                            cornerPoints2.AddRange(cornerRectangleList3[i]);
                        }
                        // The plane point becomes 3D by Direction. Left puts the plane X on X and
                        // the depth on Y from MinY, Down on Y from MaxY, and Front and Back put
                        // the plane X on Y and the depth on X from MinX or MaxX; the plane Y
                        // always becomes Z.
                        if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                        {
                            cornerPoints2.ForEach(
                              p =>
                                  childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X,
                                      panelSimple.MinY + cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                      waistDowelParam.MaleTenonParam.MachiningSpeed)));
                        }
                        else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                        {
                            cornerPoints2.ForEach(
                               p =>
                                   childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X,
                                       panelSimple.MaxY - cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                       waistDowelParam.MaleTenonParam.MachiningSpeed)));
                        }
                        else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
                        {
                            cornerPoints2.ForEach(
                             p =>
                                 childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp,
                                     p.X, p.Y), SpeedType.ProcessUnknown, false,
                                     waistDowelParam.MaleTenonParam.MachiningSpeed)));
                        }
                        else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
                        {
                            cornerPoints2.ForEach(
                              p =>
                                  childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - cutDepthTemp,
                                      p.X, p.Y), SpeedType.ProcessUnknown, false,
                                      waistDowelParam.MaleTenonParam.MachiningSpeed)));
                        }
                    }
                    // All pre-cut passes share one group, so the tool approaches once before the
                    // first pass and retracts once after the last.
                    CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                        ref childMachinePositions);
                    machiningSpeedPoints.AddRange(childMachinePositions);
                }

                // Same call with the same arguments as before the pre-cut, so it yields the same
                // step.
                cutDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(0.0, tool, paramStation, true, false);
                if (cutDepth <= 0)
                {
                    cutDepth = 1000;
                }

                //2.深度方向分层切割
                while (cutDepthTemp < depthTemp - 0.00005)
                {
                    cutDepthTemp += cutDepth;
                    if (cutDepthTemp > depthTemp)
                    {
                        cutDepthTemp = depthTemp;
                    }


                    var delBottomFacePoints = new List<Vector2>();

                    // On an oblique face every pass short of full depth uses a smaller outer
                    // profile. The lowered top and raised bottom are both moved in by h, the depth
                    // still left to cut.
                    if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.None && cutDepthTemp < depthTemp)
                    {
                        double h = depthTemp - cutDepthTemp;

                        // With height 25.46, maxZ 12.73, Width 8 and h 8, both remaining gaps come
                        // to about 0.73. Negative gaps are clamped to 0 so no ring crosses the
                        // tenon.
                        var deBottomthickness = curpanelThickness - h - maxZ - waistDowelParam.MaleTenonParam.Width / 2;
                        var deBottomDepth = maxZ - waistDowelParam.MaleTenonParam.Width / 2 - h;

                        if (deBottomDepth < 0)
                        {
                            deBottomDepth = 0;
                        }
                        if (deBottomthickness < 0)
                        {
                            deBottomthickness = 0;
                        }
                        Vector2 RightUpPoint1=new Vector2();
                        Vector2 RightCenterPoint1=new Vector2();
                        Vector2 RightDownPoint1=new Vector2();
                        Vector2 LeftDownPoint1=new Vector2();
                        Vector2 LeftUpPoint1=new Vector2();

                        if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
                        {
                            RightUpPoint1 = new Vector2(panelSimple.MinY, curpanelThickness - h);
                            RightCenterPoint1 = new Vector2(panelSimple.MaxY, curpanelThickness - h);
                            RightDownPoint1 = new Vector2(panelSimple.MinY, h);
                            LeftDownPoint1 = new Vector2(panelSimple.MaxY, h);
                            // The start corner keeps the tenon Z, matching the full-depth profile
                            // built earlier.
                            LeftUpPoint1 = new Vector2(panelSimple.MaxY, zPoints.First().Z);

                        }
                        else if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Down)
                        {          
                            RightUpPoint1 = new Vector2(panelSimple.MinX, curpanelThickness - h);
                            RightCenterPoint1 = new Vector2(panelSimple.MaxX, curpanelThickness - h);
                            RightDownPoint1 = new Vector2(panelSimple.MinX, h);
                            LeftDownPoint1 = new Vector2(panelSimple.MaxX, h);
                            LeftUpPoint1 = new Vector2(panelSimple.MaxX, zPoints.First().Z);
                        }

                        //外侧跑内部圆形
                        var cornerPoints1 = GetOuterRectangleMachiningPoints(inConvertedDepth, deBottomDepth, outConvertedDepth,
                            deBottomthickness, RightCenterPoint1, LeftUpPoint1, LeftDownPoint1, RightDownPoint1, RightUpPoint1, tool);

                        for (int i = 0; i < cornerPoints1.Count; i++)
                        {
                            if (clockwise)
                            {
                                cornerPoints1[i].Reverse();
                            }
                            delBottomFacePoints.AddRange(cornerPoints1[i]);
                        }
                    }
                    else
                    {
                        // At full depth, and on every pass of a square edge, the precomputed outer
                        // rings are reused unchanged.
                        delBottomFacePoints.AddRange(indataPoints);
                    }



                    //加工底面的点
                    if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                    {
                        var childMachinePositionsSub = new List<MachiningSpeedPoint>();
                        delBottomFacePoints.ForEach(
                            p =>
                                childMachinePositionsSub.Add(new MachiningSpeedPoint(new Vector3(p.X,
                                    panelSimple.MinY + cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                    waistDowelParam.MaleTenonParam.MachiningSpeed)));
                        CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                            ref childMachinePositionsSub);
                        machiningSpeedPoints.AddRange(childMachinePositionsSub);
                        for (int i = 0; i < centerPoints.Count - 1; i++)
                        {
                            // The shift is the first centre's X minus the second's, so copy i
                            // moves by i times the spacing. With centres at 100 and 300, copy 1
                            // moves by +200.
                            spaceBetweenCenterPoint = centerPoints[0].X - centerPoints[1].X;
                            var childMachinePositions = new List<MachiningSpeedPoint>();
                            bottomFacePoints.ForEach(
                                p =>
                                    childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X - spaceBetweenCenterPoint * i,
                                        panelSimple.MinY + cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                        waistDowelParam.MaleTenonParam.MachiningSpeed)));
                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                                ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }
                        // Tenon rings are emitted once per centre, all copied from the first
                        // centre's rings.
                        for (int i = 0; i < centerPoints.Count; i++)
                        {
                            var childMachinePositions = new List<MachiningSpeedPoint>();
                            mortisePoints.ForEach(
                                p =>
                                    childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X - spaceBetweenCenterPoint * i,
                                        panelSimple.MinY + cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                        waistDowelParam.MaleTenonParam.MachiningSpeed)));
                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                                ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }
                    }
                    else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                    {
                        // Down mirrors Left but measures depth down from MaxY.
                        var childMachinePositionsSub = new List<MachiningSpeedPoint>();
                        delBottomFacePoints.ForEach(
                            p =>
                                childMachinePositionsSub.Add(new MachiningSpeedPoint(new Vector3(p.X,
                                    panelSimple.MaxY - cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                    waistDowelParam.MaleTenonParam.MachiningSpeed)));
                        CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                            ref childMachinePositionsSub);
                        machiningSpeedPoints.AddRange(childMachinePositionsSub);
                        for (int i = 0; i < centerPoints.Count - 1; i++)
                        {
                            spaceBetweenCenterPoint = centerPoints[0].X - centerPoints[1].X;
                            var childMachinePositions = new List<MachiningSpeedPoint>();
                            bottomFacePoints.ForEach(
                                p =>
                                    childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X - spaceBetweenCenterPoint * i,
                                        panelSimple.MaxY - cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                        waistDowelParam.MaleTenonParam.MachiningSpeed)));
                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                                ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }
                        for (int i = 0; i < centerPoints.Count; i++)
                        {
                            var childMachinePositions = new List<MachiningSpeedPoint>();
                            mortisePoints.ForEach(
                                p =>
                                    childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X - spaceBetweenCenterPoint * i,
                                        panelSimple.MaxY - cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                        waistDowelParam.MaleTenonParam.MachiningSpeed)));
                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                                ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }
                    }
                    else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
                    {
                        // Front works on the YZ plane; the depth runs along X from MinX, and the
                        // plane X shift becomes a Y shift.
                        var childMachinePositionsSub = new List<MachiningSpeedPoint>();
                        delBottomFacePoints.ForEach(
                            p =>
                                childMachinePositionsSub.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp, p.X,
                                    p.Y), SpeedType.ProcessUnknown, false,
                                    waistDowelParam.MaleTenonParam.MachiningSpeed)));
                        CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                            ref childMachinePositionsSub);
                        machiningSpeedPoints.AddRange(childMachinePositionsSub);
                        for (int i = 0; i < centerPoints.Count - 1; i++)
                        {
                            spaceBetweenCenterPoint = centerPoints[0].X - centerPoints[1].X;
                            var childMachinePositions = new List<MachiningSpeedPoint>();
                            bottomFacePoints.ForEach(
                                p =>
                                    childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp,
                                        p.X - spaceBetweenCenterPoint * i, p.Y), SpeedType.ProcessUnknown, false,
                                        waistDowelParam.MaleTenonParam.MachiningSpeed)));
                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                                ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }
                        for (int i = 0; i < centerPoints.Count; i++)
                        {
                            var childMachinePositions = new List<MachiningSpeedPoint>();
                            mortisePoints.ForEach(
                                p =>
                                    childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + cutDepthTemp,
                                        p.X - spaceBetweenCenterPoint * i, p.Y), SpeedType.ProcessUnknown, false,
                                        waistDowelParam.MaleTenonParam.MachiningSpeed)));
                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                                ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }
                    }
                    else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
                    {
                        // Back mirrors Front with depth measured from MaxX.
                        var childMachinePositionsSub = new List<MachiningSpeedPoint>();
                        delBottomFacePoints.ForEach(
                            p =>
                                childMachinePositionsSub.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - cutDepthTemp, p.X, p.Y),
                                    SpeedType.ProcessUnknown, false,
                                    waistDowelParam.MaleTenonParam.MachiningSpeed)));
                        CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                            ref childMachinePositionsSub);
                        machiningSpeedPoints.AddRange(childMachinePositionsSub);
                        for (int i = 0; i < centerPoints.Count - 1; i++)
                        {
                            spaceBetweenCenterPoint = centerPoints[0].X - centerPoints[1].X;
                            var childMachinePositions = new List<MachiningSpeedPoint>();

                            bottomFacePoints.ForEach(
                                p =>
                                    childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - cutDepthTemp,
                                        p.X - spaceBetweenCenterPoint * i, p.Y), SpeedType.ProcessUnknown, false, waistDowelParam.MaleTenonParam.MachiningSpeed)));
                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                                ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);

                        }
                        for (int i = 0; i < centerPoints.Count; i++)
                        {
                            var childMachinePositions = new List<MachiningSpeedPoint>();
                            mortisePoints.ForEach(
                                p =>
                                    childMachinePositions.Add(new MachiningSpeedPoint(
                                        new Vector3(panelSimple.MaxX - cutDepthTemp, p.X - spaceBetweenCenterPoint * i, p.Y), SpeedType.ProcessUnknown, false, waistDowelParam.MaleTenonParam.MachiningSpeed)));
                            CompleteMachiningSpeedPoints(waistDowelParam.MaleTenonParam.FeedSpeed, outPanelVector3,
                                ref childMachinePositions);
                            machiningSpeedPoints.AddRange(childMachinePositions);
                        }
                    }
                }
            }
            //女榫的位移点
            else
            {
                // The female pocket depth also covers the mating male depth when IsEnableForMale
                // is set, plus thickness/√2 on an oblique face. Female 10, male 12 and thickness
                // 18 give about 34.73 in total, starting at about 12.73.
                var totalDepth = waistDowelParam.FemaleTenonParam.Depth;

                var startDepth = 0.0;
                if (waistDowelParam.IsEnableForMale)
                {
                    totalDepth += waistDowelParam.MaleTenonParam.Depth;
                    if (waistDowelParam.ObliquePlaneFace!=OperatePlaneFlags.None)
                    {
                        totalDepth += panelSimple.Thickness / Math.Sqrt(2);
                        // Passes start at startDepth, so on an oblique face the first thickness/√2 of
                        // depth, already opened by the oblique cut, is not cut again.
                        startDepth = panelSimple.Thickness / Math.Sqrt(2);
                    }
                }
                //大板的安全面-大板在机械坐标系的位置
                if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    outPanelVector3 = new Vector3(0, -(totalDepth + tool.SafeDist), 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    outPanelVector3 = new Vector3(0, (totalDepth + tool.SafeDist), 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
                {
                    outPanelVector3 = new Vector3(-(totalDepth + tool.SafeDist), 0, 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    outPanelVector3 = new Vector3((totalDepth + tool.SafeDist), 0, 0);
                }
                // A female cut on a face rather than an edge retracts along Z, away from the
                // machined face, overriding the edge offset chosen above.
                if (waistDowelParam.CurFace != OperatePlaneFlags.None)
                {
                    outPanelVector3 = new Vector3(0, 0, waistDowelParam.CurFace == OperatePlaneFlags.BottomOut ? -(totalDepth + tool.SafeDist) : (totalDepth + tool.SafeDist));
                }
                //铣槽方向
                var clockwise = waistDowelParam.FemaleTenonParam.MachiningDirection == 1;
                if (waistDowelParam.CurFace == OperatePlaneFlags.None)
                {
                    if (waistDowelParam.Direction == OperatePlaneFlags.Down ||
                          waistDowelParam.Direction == OperatePlaneFlags.Front)
                    {
                        clockwise = !clockwise;
                    }
                }

                // indataPoints holds one pocket's rings, and indataPoints1 holds them flattened;
                // it is cleared after each centre so rings never carry over to the next one.
                var indataPoints = new List<List<Vector2>>();
                var indataPoints1 = new List<Vector2>();
                var centerPoints = new List<Vector2>();
                // Edge cuts project centres onto (Y, Z) or (X, Z) by Direction, and face cuts onto
                // (X, Y). An edge Direction outside the four handled leaves the list empty, and no
                // points are produced.
                if (waistDowelParam.CurFace == OperatePlaneFlags.None)
                {
                    if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
                    {
                        waistDowelBase.CenterPointListForFemale.ForEach(it => centerPoints.Add(new Vector2(it.Y, it.Z)));
                    }
                    else if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Down)
                    {
                        waistDowelBase.CenterPointListForFemale.ForEach(it => centerPoints.Add(new Vector2(it.X, it.Z)));
                    }
                }
                else
                {
                    waistDowelBase.CenterPointListForFemale.ForEach(it => centerPoints.Add(new Vector2(it.X, it.Y)));
                }
                    
                // Each centre becomes its own group: every pass of one pocket is followed by a
                // single retract before the next centre.
                for (int i = 0; i < centerPoints.Count; i++)
                {
                    var childMachinePositions = new List<MachiningSpeedPoint>();

                    var radius = waistDowelParam.FemaleTenonParam.Radius;
                    var length = waistDowelParam.FemaleTenonParam.Length;
                    var width = waistDowelParam.FemaleTenonParam.Width;
                    var angleInRadian = waistDowelParam.FemaleTenonParam.RotateAngle * (Math.PI / 180.0);

                    double pocketLength = length;
                    double  pocketWidth= width;
                    // On a face with Front or Back direction, Length and Width are swapped so the
                    // pocket is turned 90° in the XY plane.
                    if (waistDowelParam.CurFace != OperatePlaneFlags.None)
                    {
                        if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
                        {
                            pocketLength = width;
                            pocketWidth = length;
                        }
                    }

                    // The pocket rings come from the shared inner-rectangle helper, which is given
                    // the corner radius and the rotation.
                    indataPoints =
                        CommonPosUtil.GetInnerRectangleMachiningPoints(pocketLength, pocketWidth, radius, angleInRadian,
                            centerPoints[i], tool, paramStation, true, false);
                    for (int j = 0; j < indataPoints.Count; j++)
                    {
                        if (!clockwise)
                        {
                            indataPoints[j].Reverse();
                        }
                        indataPoints1.AddRange(indataPoints[j]);
                    }

                    var cutDepth =
                        CommonPosUtil.GetCutDepthBySetPerCutDepth(0.0, tool, paramStation, true, false);
                    if (cutDepth <= 0)
                    {
                        cutDepth = 1000;
                    }

                    // Passes start at startDepth and step by cutDepth, with the last one clamped.
                    // A start of 12.73, a total of 34.73 and a step of 8 give passes at 20.73,
                    // 28.73 and 34.73.
                    var cutDepthTemp = startDepth;
                    while (cutDepthTemp < totalDepth - 0.00005)
                    {
                        cutDepthTemp += cutDepth;
                        if (cutDepthTemp > totalDepth)
                        {
                            cutDepthTemp = totalDepth;
                        }

                        // Edge pockets are mapped to 3D exactly as in the male branch, with the
                        // depth measured inward from the cut edge.
                        if (waistDowelParam.CurFace == OperatePlaneFlags.None)
                        {
                            if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                            {
                                indataPoints1.ForEach(
                                    p =>
                                        childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X,
                                            panelSimple.MinY + cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                            waistDowelParam.FemaleTenonParam.MachiningSpeed)));
                            }
                            else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
                            {
                                indataPoints1.ForEach(
                                    p =>
                                        childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X,
                                            panelSimple.MaxY - cutDepthTemp, p.Y), SpeedType.ProcessUnknown, false,
                                            waistDowelParam.FemaleTenonParam.MachiningSpeed)));
                            }
                            else if (waistDowelParam.Direction == OperatePlaneFlags.Front)
                            {
                                indataPoints1.ForEach(
                                    p =>
                                        childMachinePositions.Add(new MachiningSpeedPoint(
                                            new Vector3(panelSimple.MinX + cutDepthTemp, p.X, p.Y), SpeedType.ProcessUnknown,
                                            false, waistDowelParam.FemaleTenonParam.MachiningSpeed)));
                            }
                            else if (waistDowelParam.Direction == OperatePlaneFlags.Back)
                            {
                                indataPoints1.ForEach(
                                    p =>
                                        childMachinePositions.Add(new MachiningSpeedPoint(
                                            new Vector3(panelSimple.MaxX - cutDepthTemp, p.X, p.Y), SpeedType.ProcessUnknown,
                                            false, waistDowelParam.FemaleTenonParam.MachiningSpeed)));
                            }
                        }
                        else
                        {
                            // Face cuts measure depth from the machined face: down from Thickness
                            // on the top face, up from 0 on the bottom face.
                            indataPoints1.ForEach(
                                  p =>
                                      childMachinePositions.Add(new MachiningSpeedPoint(
                                          new Vector3(p.X, p.Y, waistDowelParam.CurFace == OperatePlaneFlags.BottomOut ? cutDepthTemp : panelSimple.Thickness -cutDepthTemp), SpeedType.ProcessUnknown, false, waistDowelParam.FemaleTenonParam.MachiningSpeed)));
                        }
                       
                    }
                    // Adds one approach point and one retract point around all passes of this
                    // pocket.
                    CompleteMachiningSpeedPoints(waistDowelParam.FemaleTenonParam.FeedSpeed, outPanelVector3,
                        ref childMachinePositions);
                    machiningSpeedPoints.AddRange(childMachinePositions);
                    indataPoints1.Clear();
                }
            }
            // Male points come from the layered groups and female points from the per-pocket
            // groups, both in cutting order.
            return machiningSpeedPoints;
        }
        /// <summary>
        /// 得到男榫斜角的点
        /// </summary>
        public static List<MachiningSpeedPoint> GetMaleRotateAngleWaistDowelPoints(CBaseWaistDowel waistDowelBase,
            PanelSimpleForRotate panelSimple, CTool tool, GlobalProcessParamUtil paramStation)
        {
            // Builds the path for male tenons rotated in the working plane. It works in 2D:
            // tool-centre contours are drawn around each tenon, then concentric rectangles clear
            // the margin between the tenons' bounding box and the panel outline, then straight
            // strokes clear the slanted strips beside and between tenons. Each pass adds a safe,
            // plunge, cut and retract sequence, and SetCorrectPointV3ByV2 maps every point to 3D.
            CWaistDowelParam waistDowelParam = waistDowelBase.ParamObj;
            //实际刀的半径
            var toolRadius = tool.Diameter / 2;

            double curpanelThickness = panelSimple.Thickness;
            // Has an effect only when an oblique face is set; GetMachiningSpeedPoints reaches this
            // method only when there is none.
            if (waistDowelParam.ObliquePlaneFace != OperatePlaneFlags.None)
            {
                curpanelThickness *= Math.Sqrt(2);
            }
            var width = waistDowelParam.MaleTenonParam.Width;
            var length = waistDowelParam.MaleTenonParam.Length;
            var angleInRadian = waistDowelParam.MaleTenonParam.RotateAngle * (Math.PI / 180.0);
            // The tenon's long axis as a unit 2D vector in the working plane: (X, Y) on a face,
            // (X, Z) on a Left or Down edge, (Y, Z) on a Front or Back edge.
            var normal = waistDowelParam.MaleTenonParam.RotateAngleNormal;
            normal.Normalize();
            var tenonAxis = new Vector2(normal.X, normal.Y);
            if(waistDowelParam.CurFace == OperatePlaneFlags.None)
            {
                tenonAxis.Y = normal.Z;
                if (waistDowelParam.Direction == OperatePlaneFlags.Front|| waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    tenonAxis.X = normal.Y;
                }
            }


            // The centre spacing is split into components, s·sin θ and s·cos θ, used by the swap
            // test below.
            var centerSpacing = waistDowelParam.MaleTenonParam.SpaceBetweenHole;
            var x = centerSpacing*Math.Sin(angleInRadian);
            var y = centerSpacing*Math.Cos(angleInRadian);
            // When the sine component leaves no room for the tenon width plus one tool diameter,
            // but the cosine component clears the length plus one diameter, length and width are
            // swapped and the angle and axis are turned 90°. The turn is negative when y < 0. With
            // s 100, θ 10°, Width 40, Length 60 and radius 3, x ≈ 17.4 < 46 and 66 < 98.5, so the
            // angle becomes 100°.
            if (x<width+toolRadius*2 && length + toolRadius * 2 <Math.Abs(y) )
            {
                //把公坦的长宽互换
                width = waistDowelParam.MaleTenonParam.Length;
                length = waistDowelParam.MaleTenonParam.Width;
                var addWidthAngle = Math.PI/2;
                if (y<0)
                {
                    addWidthAngle *= -1;
                }

                angleInRadian = waistDowelParam.MaleTenonParam.RotateAngle * (Math.PI / 180.0) +  addWidthAngle;
                tenonAxis = MathHelper.RotateAboutAxis(tenonAxis, Vector3.UnitZ, addWidthAngle);
            }

            // The panel centre is the pivot for the 90° turns used on Front and Back face cuts.
            var center = new Vector2(panelSimple.PanelCenter.X, panelSimple.PanelCenter.Y);

            //搜集到4个或2个凸块
            var tenonPointsAll = new List<List<Vector2>>();

            // The bounding box, grown over every tenon's full contour, sizes the margin rectangles
            // and the side strokes below.
            var miX = double.MaxValue;
            var maX = double.MinValue;
            var miY = double.MaxValue;
            var maY = double.MinValue;
            // Distance from the tenon centreline to the tool centre beside a long side: half the
            // width plus the tool radius.
            var cutManger = width/2 + toolRadius;

            var bot = cutManger/Math.Sin(angleInRadian);
            var centerPoints = new List<Vector2>();
            foreach (var centerPoint in waistDowelBase.CenterPointListForMale)
            {
                var cen = new Vector2(centerPoint.X, centerPoint.Y);
                // On an edge the centre becomes (along-edge coordinate, Z). On a Front or Back
                // face it is turned +90° about the panel centre, and SetCorrectPointV3ByV2 turns
                // it back by −90°.
                if (waistDowelParam.CurFace == OperatePlaneFlags.None)
                {
                    cen.Y = centerPoint.Z;
                    if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
                    {
                        cen.X = centerPoint.Y;
                    }
                }
                else
                {
                    if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
                    {
                       cen= MathHelper.RotateAboutAxis(cen- center, Vector3.UnitZ, Math.PI / 2) + center;
                    }
                }
                centerPoints.Add(cen);
                //正交
                var crossAxis = MathHelper.RotateAboutAxis(tenonAxis, Vector3.UnitZ, Math.PI / 2);
                //左下角点
                var LeftDown = cen - crossAxis * cutManger;

                var maxLineP1 = LeftDown + tenonAxis * (length / 2 + toolRadius);
                var maxLineP2 = maxLineP1 + crossAxis * cutManger * 2;
                var minLineP2 = cen + crossAxis * cutManger;

                var maxLineVertex1 = new LwPolylineVertex(maxLineP1);
                var maxLineVertex2 = new LwPolylineVertex(maxLineP2);
                var tenonPointsAll1 = new List<LwPolylineVertex>
                {
                    new LwPolylineVertex(LeftDown),
                    maxLineVertex1,
                    maxLineVertex2,
                    new LwPolylineVertex(minLineP2)
                };

                var cornerRadius = waistDowelParam.MaleTenonParam.Radius;
                // The two far corners are rounded with tenon radius + tool radius, so the tool
                // rounds the tenon's corners at the tenon radius.
                if (cornerRadius>0)
                {
                    GeoMapHelper.InsertRCornerToVertexes(tenonPointsAll1, maxLineVertex2, cornerRadius+toolRadius);
                    GeoMapHelper.InsertRCornerToVertexes(tenonPointsAll1, maxLineVertex1, cornerRadius + toolRadius);
                }
                var tenonPointsAll2New = GeoMapHelper.LwPolylineToPolyline(tenonPointsAll1, false, true);

                var tenonPointsAll2 = new List<Vector2>();
                foreach (var outlinePoint in tenonPointsAll2New)
                {
                    tenonPointsAll2.Add(new Vector2(outlinePoint.X,outlinePoint.Y));
                }
                // The other half is this half turned 180° about the centre; together they close
                // the full contour around the tenon.
                var tenonII = new List<Vector2>();
                for (int i = 0; i < tenonPointsAll2.Count; i++)
                {
                    var outlineOffset = tenonPointsAll2[i] - cen;
                    tenonII.Add(MathHelper.RotateAboutAxis(outlineOffset, Vector3.UnitZ, Math.PI) + cen);
                }
                var tenonBothSides = new List<Vector2>();
                tenonBothSides.AddRange(tenonPointsAll2);
                tenonBothSides.AddRange(tenonII);
               var outlineMinX = tenonBothSides.Min(a => a.X);
                var outlineMaxX = tenonBothSides.Max(a => a.X);

                var outlineMinY = tenonBothSides.Min(a => a.Y);
                var outlineMaxY = tenonBothSides.Max(a => a.Y);

                if (outlineMinX<miX)
                {
                    miX = outlineMinX;
                }
                if (outlineMaxX > maX)
                {
                    maX = outlineMaxX;
                }
                if (outlineMinY < miY)
                {
                    miY = outlineMinY;
                }
                if (outlineMaxY > maY)
                {
                    maY = outlineMaxY;
                }

                // Half the box height divided by sin θ; a height of 60 at θ 60° gives about 34.64.
                // It sets how far the flank lines below reach along the axis.
                var yyrw = (maY - miY) / 2 / Math.Sin(angleInRadian);
                //添加等腰梯形的切割扣除
                var cutManger1 = Math.Abs(bot*Math.Cos(angleInRadian));
                var cutManger2 = yyrw + cutManger1;
                var upLeft1 = cen + cutManger2 * tenonAxis;

                var downLeft2 = cen - cutManger2 * tenonAxis;
                var upLeft22 = upLeft1 + crossAxis * cutManger;
                var upLeft21 = downLeft2 + crossAxis * cutManger;

                var downLeft22 = upLeft1 - crossAxis * cutManger;
                var downLeft21 = downLeft2 - crossAxis * cutManger;

                var centerPoints1 = new List<Vector2> {upLeft22, upLeft21};
                var centerPoints2 = new List<Vector2> {downLeft22, downLeft21};

                // Each extra ring is the half contour offset by one more tool diameter; the offset
                // is applied to the right of the path.
                var offsetDistance = tool.Diameter;
                var offsetSide = NceCrcApi.crc_t.RIGHT;
                var tenonPointsAll2ss = GeoMathUtil.PoylinePtVsDoCrc(tenonPointsAll2, offsetSide, offsetDistance);
                var flankIntersections = new List<Tuple<int, Vector2>>();
                flankIntersections.AddRange(GeoMathUtil.LineIntersect(tenonPointsAll2ss, centerPoints1));
                flankIntersections.AddRange(GeoMathUtil.LineIntersect(tenonPointsAll2ss, centerPoints2));

                var firstSegment = -1;
                var lastSegment = -1;

                var tenonRings = new List<List<Vector2>>();
                // MachiningDirection 0 reverses every ring and stroke in this method, making the
                // cut run the other way.
                if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                {
                    tenonBothSides.Reverse();
                }
                tenonRings.Add(tenonBothSides);
                // Another ring is added only while the offset contour crosses the two flank lines
                // exactly twice. Once the offset passes beyond the flank lines the count changes
                // and the loop ends.
                while (flankIntersections.Count==2)
                {
                    firstSegment = flankIntersections.Min(i => i.Item1);
                    lastSegment = flankIntersections.Max(i => i.Item1);

                    var intersectionBySegment = new Dictionary<int, Vector2>();
                    // Only the first crossing reported for each segment index is kept.
                    foreach (var tuple in flankIntersections)
                    {
                        if (!intersectionBySegment.ContainsKey(tuple.Item1))
                        {
                            intersectionBySegment.Add(tuple.Item1, tuple.Item2);
                        }
                    }

                    var ringPoints = new List<Vector2>();
                    // The ring is the offset contour between the two crossed segments, plus the
                    // crossing points at both ends and its 180° mirror. It is closed by repeating
                    // its first point.
                    for (int j = 0; j < tenonPointsAll2ss.Count; j++)
                    {
                        if (j>firstSegment && j<=lastSegment)
                        {
                            ringPoints.Add(tenonPointsAll2ss[j]);
                        }
                    }
                    ringPoints.Insert(0, intersectionBySegment[firstSegment]);
                    ringPoints.Add(intersectionBySegment[lastSegment]);
                    var mirroredPoints = new List<Vector2>();
                    foreach (var ringPoint in ringPoints)
                    {
                        var ringOffset = ringPoint - cen;
                        mirroredPoints.Add(  MathHelper.RotateAboutAxis(ringOffset, Vector3.UnitZ, Math.PI) + cen);
                    }
                    ringPoints.AddRange(mirroredPoints);
                    ringPoints.Add(ringPoints[0]);
                    if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                    {
                        ringPoints.Reverse();
                    }
                    tenonRings.Add(ringPoints);
                    offsetDistance += tool.Diameter;
                    tenonPointsAll2ss = GeoMathUtil.PoylinePtVsDoCrc(tenonPointsAll2, offsetSide, offsetDistance);
                    flankIntersections.Clear();
                    flankIntersections.AddRange(GeoMathUtil.LineIntersect(tenonPointsAll2ss, centerPoints1));
                    flankIntersections.AddRange(GeoMathUtil.LineIntersect(tenonPointsAll2ss, centerPoints2));
                }
                var tenonPointsAll2s = new List<Vector2>();

                foreach (var ring in tenonRings)
                {
                    tenonPointsAll2s.AddRange(ring);
                }
                // One flattened point list per tenon: the full contour first, then the widening
                // rings.
                tenonPointsAll.Add(tenonPointsAll2s);
            }
            var tempPointsInRange = new List<Vector2>();
            Vector2 topLeft = new Vector2();
            Vector2 topRight = new Vector2();
            Vector2 bottomLeft = new Vector2();
            Vector2 bottomRight = new Vector2();

            // The outline to clear: on an edge, the profile of the edge by the thickness; on a
            // face, the panel outline. On a Front or Back face the outline is turned 90° about the
            // centre, and the corners are renamed so they keep their left, right, top and bottom
            // roles.
            if (waistDowelParam.CurFace == OperatePlaneFlags.None)
            {

                if (waistDowelParam.Direction == OperatePlaneFlags.Front ||
                    waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    topLeft = new Vector2(panelSimple.MinY, curpanelThickness);
                    topRight = new Vector2(panelSimple.MaxY, curpanelThickness);
                    bottomLeft = new Vector2(panelSimple.MinY, 0);
                    bottomRight = new Vector2(panelSimple.MaxY, 0);
                }
                else if (waistDowelParam.Direction == OperatePlaneFlags.Left ||
                         waistDowelParam.Direction == OperatePlaneFlags.Down)
                {
                    topLeft = new Vector2(panelSimple.MinX, curpanelThickness);
                    topRight = new Vector2(panelSimple.MaxX, curpanelThickness);
                    bottomLeft = new Vector2(panelSimple.MinX, 0);
                    bottomRight = new Vector2(panelSimple.MaxX, 0);
                }
            }
            else
            {
                topLeft = new Vector2(panelSimple.MinX, panelSimple.MaxY);
                topRight = new Vector2(panelSimple.MaxX, panelSimple.MaxY);
                bottomLeft = new Vector2(panelSimple.MinX, panelSimple.MinY);
                bottomRight = new Vector2(panelSimple.MaxX, panelSimple.MinY);
                if (waistDowelParam.Direction == OperatePlaneFlags.Front ||
                    waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    var topLeftFromCenter = topLeft - center;
                    var topRightFromCenter = topRight - center;
                    var bottomLeftFromCenter = bottomLeft - center;
                    var bottomRightFromCenter = bottomRight - center;
                    bottomLeft = MathHelper.RotateAboutAxis(topLeftFromCenter, Vector3.UnitZ, Math.PI / 2) + center;
                    topLeft = MathHelper.RotateAboutAxis(topRightFromCenter, Vector3.UnitZ, Math.PI / 2) + center;
                    bottomRight = MathHelper.RotateAboutAxis(bottomLeftFromCenter, Vector3.UnitZ, Math.PI / 2) + center;
                    topRight = MathHelper.RotateAboutAxis(bottomRightFromCenter, Vector3.UnitZ, Math.PI / 2) + center;
                }
            }
            // Margins between the tenon box and the outline on the left, top, right and bottom;
            // negative margins are clamped to 0.
            var outCornerXOne = miX - topLeft.X;
            if (outCornerXOne < 0)
            {
                outCornerXOne = 0;
            }
            var outCornerYOne = topLeft.Y - maY;
            if (outCornerYOne < 0)
            {
                outCornerYOne = 0;
            }
            var inCornerXTwo = bottomRight.X - maX;
            if (inCornerXTwo < 0)
            {
                inCornerXTwo = 0;
            }
            var inCornerYTwo = miY - bottomRight.Y;
            if (inCornerYTwo < 0)
            {
                inCornerYTwo = 0;
            }
            // The ring step is r + r/√2, about 5.12 for radius 3. The first ring sits r/√2 (about
            // 2.12) in from each edge.
            var loopStep = toolRadius + toolRadius/Math.Sqrt(2);
            //X之间的间隔
            var spaceX = loopStep - toolRadius;

            var spaceY = loopStep - toolRadius;

            var xxOne = loopStep - toolRadius;

            var yyOne = loopStep - toolRadius;
            // Rings needed per side are ceil(margin/step) + 1, and the loop runs for the largest
            // count. Each count is at least 1, so at least one rectangle is produced.
            var xNumOne = (int)(Math.Ceiling(outCornerXOne / loopStep)) + 1;
            var yNumOne = (int)Math.Ceiling(outCornerYOne / loopStep) + 1;

            var xNumTwo = (int)(Math.Ceiling(inCornerXTwo / loopStep)) + 1;
            var yNumTwo = (int)Math.Ceiling(inCornerYTwo / loopStep) + 1;

            var stepCount = Math.Max(Math.Max(Math.Max(yNumOne, yNumTwo), xNumOne), xNumTwo);
            for (int j = 0; j < stepCount; j++)
            {
                // A margin under 0.1 puts that side's line on the tenon box edge. Otherwise the
                // offset advances by one step per ring and sticks at the margin once it would pass
                // it or the side's count is reached: margin 12 and step 5.12 give lines at 2.12,
                // 7.24, 12 and 12.
                if (outCornerXOne<0.1)
                {
                    spaceX = miX - topLeft.X;
                }
                else if (j >= xNumOne-1 || spaceX > outCornerXOne)
                {
                    spaceX = outCornerXOne;
                }

                // The lines reach 100 beyond the outline so the four lines always cross inside
                // their extents.
                var leftXradius = new List<Vector2>()
                {
                    new Vector2(topLeft.X + spaceX, bottomLeft.Y - 100),
                    new Vector2(topLeft.X + spaceX, topLeft.Y + 100)
                };
                spaceX += loopStep;

                if (outCornerYOne < 0.1)
                {
                    spaceY = topLeft.Y - maY;
                }
                else if (j >= yNumOne - 1 || spaceY > outCornerYOne)
                {
                    spaceY = outCornerYOne;
                }
                var rightXradius = new List<Vector2>()
                {
                    new Vector2(topLeft.X - 100, topLeft.Y - spaceY),
                    new Vector2(topRight.X + 100, topLeft.Y - spaceY)
                };
                spaceY += loopStep;
                if (inCornerXTwo < 0.1)
                {
                    xxOne = topRight.X - maX;
                }
                else if (j >= xNumTwo - 1 || xxOne > inCornerXTwo)
                {
                    xxOne = inCornerXTwo;
                }
                var upYYLine = new List<Vector2>()
                {
                    new Vector2(topRight.X - xxOne, topRight.Y + 100),
                    new Vector2(topRight.X - xxOne, bottomRight.Y - 100)
                };
                xxOne += loopStep;

                if (inCornerYTwo < 0.1)
                {
                    yyOne = miY - bottomRight.Y;
                }
                else if (j >= yNumTwo - 1 || yyOne > inCornerYTwo)
                {
                    yyOne = inCornerYTwo;
                }
                var downYYLine = new List<Vector2>()
                {
                    new Vector2(bottomRight.X + 100, bottomRight.Y + yyOne),
                    new Vector2(bottomLeft.X - 100, bottomRight.Y + yyOne)
                };
                yyOne += loopStep;


                // The rectangle's corners are where the four lines cross each other, and the loop
                // returns to its starting corner to close.
                var r1 = leftXradius[0];
                GeoMathUtil.LineIntersect(downYYLine, leftXradius, ref r1);
                var r2 = rightXradius[0];
                GeoMathUtil.LineIntersect(leftXradius, rightXradius, ref r2);
                var r4 = upYYLine[0];
                GeoMathUtil.LineIntersect(rightXradius, upYYLine, ref r4);
                var r3 = downYYLine[0];
                GeoMathUtil.LineIntersect(upYYLine, downYYLine, ref r3);
                var rectangleLoop = new List<Vector2> { r1, r3, r4, r2, r1 };

                if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                {
                    rectangleLoop.Reverse();
                }

                tempPointsInRange.AddRange(rectangleLoop);
            }

            // Clear width between neighbouring tenons across their width (s·sin θ − Width). It,
            // alpha (2r/sin θ) and space (half the width over sin θ) are widths measured along X,
            // which is the direction the strokes below move in.
            var tenonGap = centerSpacing * Math.Sin(angleInRadian) - width;

            var alpha = toolRadius*2/Math.Sin(angleInRadian);

            var dis1 = tenonGap/Math.Sin(angleInRadian);

            var yyrw1 = (maY - miY) / 2 / Math.Sin(angleInRadian);

            var space = width / 2 / Math.Sin(angleInRadian);

            var tempVector2List = new List<Vector2>();

            // Centres are put in ascending X order so the left-side strokes follow the first
            // centre and the right-side strokes the last. With one centre the reverse leaves it
            // unchanged.
            var isAscendingX = false;
            if (centerPoints.Count>1)
            {
                isAscendingX = centerPoints[1].X > centerPoints[0].X;
            }
            if(isAscendingX == false)
            {
                centerPoints.Reverse();
            }

            for (int j = 0; j < centerPoints.Count; j++)
            {
                var upLeft = centerPoints[j] + yyrw1 * tenonAxis;
                var upLeft2 = centerPoints[j] - yyrw1 * tenonAxis;

                var bot1 = Math.Abs(yyrw1 * Math.Cos(angleInRadian));

                if (j==0)
                {
                    // The width of the slanted strip between the outline's left edge and the first
                    // tenon. Each stroke is a four-point loop cutting both sides of the strip, so
                    // it uses 2·alpha of width. With width 16 and alpha 6, ceil(16/12) gives 2
                    // strokes, at offsets 3 and then 8, since the remaining 4 is under alpha and
                    // the second stroke goes to the middle.
                    var miX1 = centerPoints.Min(c => c.X) - miX + bot1 - space;

                    var outCornerXOne1 = new Vector2(upLeft.X - space - miX1, upLeft.Y);
                    var inCornerXTwo1 = new Vector2(upLeft2.X - space - miX1, upLeft2.Y);
                    var upYYLine1 = new Vector2(upLeft.X - space, upLeft.Y);
                    var downYYLine2 = new Vector2(upLeft2.X - space, upLeft2.Y);
                    var xNumOne1 = (int)(Math.Ceiling(miX1 / alpha / 2)) ;
                    // A strip narrower than one alpha gets no stroke.
                    if (miX1 < alpha)
                    {
                        xNumOne1 = 0;
                    }
                    
                    var strokeOffset = alpha / 2;
                    var remainingWidth = miX1;

                    for (int i = 0; i < xNumOne1; i++)
                    {
                        if (remainingWidth < alpha)
                        {
                            strokeOffset = miX1 / 2;
                        }
                        var strokePoints = new List<Vector2>();
                        strokePoints.Add(outCornerXOne1 + new Vector2(strokeOffset, 0));
                        strokePoints.Add(inCornerXTwo1 + new Vector2(strokeOffset, 0));
                        strokePoints.Add(downYYLine2 - new Vector2(strokeOffset, 0));
                        strokePoints.Add(upYYLine1 - new Vector2(strokeOffset, 0));
                        if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                        {
                            strokePoints.Reverse();
                        }
                        tempVector2List.AddRange(strokePoints);
                        strokeOffset += alpha;
                        remainingWidth -= alpha * 2;
                    }
                }

                if (j < centerPoints.Count - 1)
                {
                    // Strokes run between tenons only when the clear gap is positive. A gap
                    // narrower than alpha gets one out-and-back stroke along its midline, and a
                    // wider gap is cleared with paired strokes as at the left side.
                    if (dis1 > 0)
                    {
                        var downLeft2 = centerPoints[j + 1] + yyrw1 * tenonAxis;
                        var downLeft22 = centerPoints[j + 1] - yyrw1 * tenonAxis;

                        if (dis1<alpha)
                        {
                            var strokePoints = new List<Vector2>();
                            strokePoints.Add(Vector2.MidPoint(upLeft, downLeft2));
                            strokePoints.Add(Vector2.MidPoint(upLeft2, downLeft22));
                            strokePoints.Add(Vector2.MidPoint(upLeft2, downLeft22));
                            strokePoints.Add(Vector2.MidPoint(upLeft, downLeft2));

                            tempVector2List.AddRange(strokePoints);
                        }
                        else
                        {
                            var upLeft1 = new Vector2(upLeft.X + space, upLeft.Y);
                            var upLeft21 = new Vector2(upLeft2.X + space, upLeft2.Y);
                            var downLeft21 = new Vector2(downLeft2.X - space, downLeft2.Y);
                            var downLeft221 = new Vector2(downLeft22.X - space, downLeft22.Y);

                            var xNumTwo2 = (int)(Math.Ceiling(dis1 / alpha /2));
                            
                            var strokeOffset = alpha / 2;
                            var remainingWidth = dis1;
                            for (int i = 0; i < xNumTwo2; i++)
                            {
                                if (remainingWidth < alpha)
                                {
                                    strokeOffset = dis1 / 2;
                                }

                                var strokePoints = new List<Vector2>();
                                strokePoints.Add(upLeft1 + new Vector2(strokeOffset, 0));
                                strokePoints.Add(upLeft21 + new Vector2(strokeOffset, 0));
                                strokePoints.Add(downLeft221 - new Vector2(strokeOffset, 0));
                                strokePoints.Add(downLeft21 - new Vector2(strokeOffset, 0));

                                if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                                {
                                    strokePoints.Reverse();
                                }
                                tempVector2List.AddRange(strokePoints);
                                strokeOffset += alpha;
                                remainingWidth -= alpha * 2;
                            }
                        }
                    }
                }

                // Mirrors the left side for the strip between the last tenon and the outline's
                // right edge. With one centre both the left and right side blocks run.
                if (j == centerPoints.Count - 1)
                {
                    var miX1 =
                      maX - centerPoints.Max(c => c.X) + bot1 - space;
                    var outCornerXOne1 = new Vector2(upLeft.X + space, upLeft.Y);
                    var inCornerXTwo1 = new Vector2(upLeft2.X + space, upLeft2.Y);
                    var upYYLine1 = new Vector2(upLeft.X + space + miX1, upLeft.Y);
                    var downYYLine2 = new Vector2(upLeft2.X + space + miX1, upLeft2.Y);
                    var xNumOne1 = (int)(Math.Ceiling(miX1 / alpha / 2));
                    if (miX1 < alpha)
                    {
                        xNumOne1 = 0;
                    }
                    var strokeOffset = alpha / 2;
                    var remainingWidth = miX1;

                    for (int i = 0; i < xNumOne1; i++)
                    {
                        if (remainingWidth < alpha)
                        {
                            strokeOffset = miX1 / 2;
                        }
                        var strokePoints = new List<Vector2>();
                        strokePoints.Add(outCornerXOne1 + new Vector2(strokeOffset, 0));
                        strokePoints.Add(inCornerXTwo1 + new Vector2(strokeOffset, 0));
                        strokePoints.Add(downYYLine2 - new Vector2(strokeOffset, 0));
                        strokePoints.Add(upYYLine1 - new Vector2(strokeOffset, 0));
                        if (waistDowelParam.MaleTenonParam.MachiningDirection == 0)
                        {
                            strokePoints.Reverse();
                        }
                        tempVector2List.AddRange(strokePoints);
                        strokeOffset += alpha;
                        remainingWidth -= alpha * 2;
                    }
                }
            }

            double cutDepthAll = waistDowelParam.MaleTenonParam.Depth;

            var cuttingPoints = new List<MachiningSpeedPoint>();

            // A non-positive per-pass depth becomes 1000, as in GetMachiningSpeedPoints.
            var cutDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(0.0, tool, paramStation, true, false);
            if (cutDepth <= 0)
            {
                cutDepth = 1000;
            }
            double cutDepthTemp = 0;

            // Positive offsets in SetCorrectPointV3ByV2 lie outside the panel surface, and
            // negative values are depths into it. safeHeight is the safe height and −cutDepthTemp is the
            // cutting depth.
            var safeHeight = tool.SafeDist;

            // Plunge and retract use the tool's own feed rate, while moves along the contour use
            // the tenon MachiningSpeed.
            var feedSpeed = tool.FeedSpeed;
            // Every pass cuts the margin rectangles, then each tenon's rings, then the strokes.
            // Each group starts at safe height over its first point, plunges to −cutDepthTemp,
            // follows its points and retracts at its last point.
            while (cutDepthTemp < cutDepthAll - 0.00005)
            {
                cutDepthTemp += cutDepth;
                if (cutDepthTemp > cutDepthAll)
                {
                    cutDepthTemp = cutDepthAll;
                }
                var outConvertedDepthFromZInsertPoint = tempPointsInRange[0];
                cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, outConvertedDepthFromZInsertPoint,
                        safeHeight, panelSimple), SpeedType.ToolSafeToolProcess, false, 0.0));
                cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam,outConvertedDepthFromZInsertPoint, -cutDepthTemp, panelSimple),SpeedType.ProcessZFace,true, feedSpeed));

                tempPointsInRange.ForEach(
                         point =>
                             cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, point,
                                      -cutDepthTemp, panelSimple), SpeedType.ProcessWFace, true,
                                  waistDowelParam.MaleTenonParam.MachiningSpeed)));

                outConvertedDepthFromZInsertPoint = tempPointsInRange[tempPointsInRange.Count - 1];
                    cuttingPoints.Add( new MachiningSpeedPoint(
                               SetCorrectPointV3ByV2(waistDowelParam, outConvertedDepthFromZInsertPoint, safeHeight,
                                   panelSimple), SpeedType.ProcessZFace, true, feedSpeed));

                foreach (var points in tenonPointsAll)
                {
                    outConvertedDepthFromZInsertPoint = points[0];
                    cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, outConvertedDepthFromZInsertPoint,
                            safeHeight, panelSimple), SpeedType.ToolSafeToolProcess, false, 0.0));
                    cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, outConvertedDepthFromZInsertPoint, -cutDepthTemp, panelSimple), SpeedType.ProcessZFace, true, feedSpeed));
                    points.ForEach(
                        point =>
                            cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, point,
                                    -cutDepthTemp, panelSimple), SpeedType.ProcessWFace, true,
                                waistDowelParam.MaleTenonParam.MachiningSpeed)));

                        outConvertedDepthFromZInsertPoint = points[points.Count - 1];
                        cuttingPoints.Add(new MachiningSpeedPoint(
                                SetCorrectPointV3ByV2(waistDowelParam, outConvertedDepthFromZInsertPoint, safeHeight,
                                    panelSimple), SpeedType.ProcessZFace, true, feedSpeed));
                }

                if (tempVector2List.Count > 0)
                {
                    outConvertedDepthFromZInsertPoint = tempVector2List[0];
                    cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, outConvertedDepthFromZInsertPoint, safeHeight, panelSimple),
                        SpeedType.ToolSafeToolProcess, false, 0.0));
                    cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, outConvertedDepthFromZInsertPoint, -cutDepthTemp, panelSimple), SpeedType.ProcessZFace, true, feedSpeed));
                    tempVector2List.ForEach(
                        point =>
                            cuttingPoints.Add(new MachiningSpeedPoint(SetCorrectPointV3ByV2(waistDowelParam, point,
                                    -cutDepthTemp, panelSimple), SpeedType.ProcessWFace, true, waistDowelParam.MaleTenonParam.MachiningSpeed)));
                    outConvertedDepthFromZInsertPoint = tempVector2List[tempVector2List.Count - 1];
                    cuttingPoints.Add(new MachiningSpeedPoint(
                            SetCorrectPointV3ByV2(waistDowelParam, outConvertedDepthFromZInsertPoint, safeHeight,
                                panelSimple), SpeedType.ProcessZFace, true, feedSpeed));
                }
            }
            // The first safe move and the final retract are rebuilt from the 3D points of the
            // first and last cutting points. If Depth is 0.00005 or less no pass runs, the list is
            // empty, and RemoveAt throws ArgumentOutOfRangeException.
            cuttingPoints.RemoveAt(0);
            cuttingPoints.RemoveAt(cuttingPoints.Count - 1);

            var firstCutPoint = cuttingPoints[0].Point;
            cuttingPoints.Insert(0, new MachiningSpeedPoint(GetPanelSurfacePointV3(waistDowelParam, firstCutPoint, safeHeight, panelSimple), SpeedType.ToolSafeToolProcess, false, 0.0));
            var lastCutPoint = cuttingPoints[cuttingPoints.Count - 1].Point;
            cuttingPoints.Add(new MachiningSpeedPoint(GetPanelSurfacePointV3(waistDowelParam, lastCutPoint, safeHeight, panelSimple), SpeedType.ProcessZFace, true, tool.FeedSpeed));
            return cuttingPoints;
        }

        /// <summary>
        /// Maps a working-plane point and a signed offset to 3D. Positive offsets lie outside the
        /// cut surface and negative ones go into the panel. For example, Left with MinY 0 puts
        /// offset −5 at Y 5 and offset 10 at Y −10. An edge Direction other than the four handled
        /// leaves the result as Vector3.NaN.
        /// </summary>
        private static Vector3 SetCorrectPointV3ByV2(CWaistDowelParam waistDowelParam, Vector2 itemXY, double deltaDepthOrSafe, PanelSimpleForRotate panelSimple)
        {
            var cuttingPointV3 = Vector3.NaN;
            if (waistDowelParam.CurFace != OperatePlaneFlags.None)
            {
                // Undoes the +90° turn applied to Front and Back face geometry by turning −90°
                // about the panel centre.
                if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
                {
                    var oc = new Vector2(panelSimple.PanelCenter.X, panelSimple.PanelCenter.Y);
                    itemXY = MathHelper.RotateAboutAxis(itemXY - oc, Vector3.UnitZ, -Math.PI / 2) + oc;
                }
                cuttingPointV3.X = itemXY.X;
                cuttingPointV3.Y = itemXY.Y;
                // The top face is measured up from the thickness, and the bottom face downward
                // from 0, so offsets on both faces point away from the panel.
                if (waistDowelParam.CurFace == OperatePlaneFlags.TopOut)
                {
                    cuttingPointV3.Z = panelSimple.Thickness + deltaDepthOrSafe;
                }
                else
                {
                    cuttingPointV3.Z = -deltaDepthOrSafe;
                }
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Left || waistDowelParam.Direction == OperatePlaneFlags.Down)
            {
                cuttingPointV3.X = itemXY.X;
                cuttingPointV3.Z = itemXY.Y;

                if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    cuttingPointV3.Y = panelSimple.MinY - deltaDepthOrSafe;
                }
                else
                {
                    cuttingPointV3.Y = panelSimple.MaxY + deltaDepthOrSafe;
                }
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Front || waistDowelParam.Direction == OperatePlaneFlags.Back)
            {
                cuttingPointV3.Y = itemXY.X;
                cuttingPointV3.Z = itemXY.Y;
                if (waistDowelParam.Direction == OperatePlaneFlags.Front)
                {
                    cuttingPointV3.X = panelSimple.MinX - deltaDepthOrSafe;
                }
                else
                {
                    cuttingPointV3.X = panelSimple.MaxX + deltaDepthOrSafe;
                }
            }
            return cuttingPointV3;
        }

        /// <summary>
        /// Like SetCorrectPointV3ByV2, but starts from a 3D point already in machine coordinates.
        /// Only the depth-axis coordinate is replaced, so no plane mapping or rotation is applied
        /// again.
        /// </summary>
        private static Vector3 GetPanelSurfacePointV3(CWaistDowelParam waistDowelParam, Vector3 itemXYZ,
            double deltaDepthOrSafe, PanelSimpleForRotate panelSimple)
        {
            var cuttingPointV3 = itemXYZ;
            if (waistDowelParam.CurFace != OperatePlaneFlags.None)
            {
                if (waistDowelParam.CurFace == OperatePlaneFlags.TopOut)
                {
                    cuttingPointV3.Z = panelSimple.Thickness + deltaDepthOrSafe;
                }
                else
                {
                    cuttingPointV3.Z = -deltaDepthOrSafe;
                }
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Left ||
                   waistDowelParam.Direction == OperatePlaneFlags.Down)
            {
              
                if (waistDowelParam.Direction == OperatePlaneFlags.Left)
                {
                    cuttingPointV3.Y = panelSimple.MinY - deltaDepthOrSafe;
                }
                else
                {
                    cuttingPointV3.Y = panelSimple.MaxY + deltaDepthOrSafe;
                }
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Front ||
                     waistDowelParam.Direction == OperatePlaneFlags.Back)
            {
                if (waistDowelParam.Direction == OperatePlaneFlags.Front)
                {
                    cuttingPointV3.X = panelSimple.MinX - deltaDepthOrSafe;
                }
                else
                {
                    cuttingPointV3.X = panelSimple.MaxX + deltaDepthOrSafe;
                }
            }
            return cuttingPointV3;
        }

        /// <summary>
        /// Delegates the oblique-face cut to the shared helper using the female tenon's direction,
        /// speed and feed, whatever the male settings are.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsObliqueSlot(CBaseWaistDowel waistDowelBase, PanelSimpleForRotate panelSimple,
            CTool tool, GlobalProcessParamUtil paramStation)
        {
            CWaistDowelParam waistDowelParam = waistDowelBase.ParamObj;
            return CommonPosUtil.GetObliqueFaceMachiningPoints(waistDowelParam.Direction, waistDowelParam.ObliquePlaneFace,
                waistDowelParam.FemaleTenonParam.MachiningDirection, waistDowelParam.FemaleTenonParam.MachiningSpeed,
                waistDowelParam.FemaleTenonParam.FeedSpeed, tool, panelSimple, paramStation);
        }

        /// <summary>
        /// An empty list is left unchanged. Otherwise the first point takes feedSpeed, an approach
        /// point at first + offset with speed 0 is put in front, and an exit at last + offset is
        /// appended. A first point of (100, 0, 5) with offset (0, −22, 0) gives an approach at
        /// (100, −22, 5).
        /// </summary>
        private static void CompleteMachiningSpeedPoints(double feedSpeed, Vector3 outPanelVector3,
            ref List<MachiningSpeedPoint> machiningSpeedPoints)
        {
            if (machiningSpeedPoints.Count > 0)
            {
                machiningSpeedPoints[0] = new MachiningSpeedPoint(machiningSpeedPoints.FirstOrDefault().Point,
                    SpeedType.ProcessUnknown, false, feedSpeed);
                machiningSpeedPoints.Insert(0,
                    new MachiningSpeedPoint(machiningSpeedPoints.FirstOrDefault().Point + outPanelVector3,
                        SpeedType.ProcessUnknown, false, 0.0));
                machiningSpeedPoints.Add(
                    new MachiningSpeedPoint(machiningSpeedPoints.LastOrDefault().Point + outPanelVector3,
                        SpeedType.ProcessUnknown,
                        false, feedSpeed));
            }
        }

        /// <summary>
        /// Builds concentric rectangular rings that clear the material between the profile edges
        /// and the tenon, moving each side inward by one tool diameter per ring. Each ring runs
        /// down the right edge, along the bottom, up the left edge, along the top and back to its
        /// first point. A side that has stopped keeps reproducing its final position while the
        /// others continue, and the loop ends once all four sides have stopped.
        /// </summary>
        private static List<List<Vector2>> GetOuterRectangleMachiningPoints(double distanceToRightEdge,
             double distanceToDownEdge, double distanceToLeftEdge, double distanceToUpEdge,
             Vector2 RightUpPoint, Vector2 RightCenterPoint, Vector2 RightDownPoint, Vector2 LeftDownPoint, Vector2 LeftUpPoint, CTool tool)
        {
            //实际刀的半径
            var toolRadius = tool.Diameter/2;
            var cornerRectangleList = new List<List<Vector2>>();

            var convertedDistanceToLeftDirCutLen = 0.00;
            var convertedDistanceToRightDirCutLen = 0.00;
            var convertedDistanceToDownDirCutLen = 0.00;
            var convertedDistanceToUpDirCutLen = 0.00;

            var rightSideMoving = true;

            var upSideMoving = true;

            var leftSideMoving = true;
            var downSideMoving = true;

            // A true flag means there is no material at either end, and the last ring on those
            // sides is placed a full diameter in instead of a radius.
            var isRectangle = distanceToLeftEdge <= 0.00005
                              && distanceToRightEdge <= 0.00005;
            while (rightSideMoving == true || upSideMoving == true || leftSideMoving == true || downSideMoving == true)
            {
                var cornerPoints = new List<Vector2>();

                //绘制右侧方向的点
                if (distanceToRightEdge - convertedDistanceToRightDirCutLen >= tool.Diameter)
                {
                    cornerPoints.Add(new Vector2(RightCenterPoint.X - toolRadius, RightCenterPoint.Y));
                    cornerPoints.Add(new Vector2(RightDownPoint.X - toolRadius, RightDownPoint.Y));
                    RightCenterPoint.X -= tool.Diameter;
                    RightDownPoint.X -= tool.Diameter;
                    convertedDistanceToRightDirCutLen += tool.Diameter;
                }
                else if (distanceToRightEdge - convertedDistanceToRightDirCutLen < tool.Diameter)
                {
                    var lastRingOffset = isRectangle ? tool.Diameter : toolRadius;
                    cornerPoints.Add(new Vector2(
                    RightCenterPoint.X - distanceToRightEdge + convertedDistanceToRightDirCutLen + lastRingOffset,
                        RightCenterPoint.Y));
                    cornerPoints.Add(new Vector2(
                   RightDownPoint.X - distanceToRightEdge + convertedDistanceToRightDirCutLen + lastRingOffset,
                        RightDownPoint.Y));
                    rightSideMoving = false;
                }

                //绘制底侧方向的点
                if (distanceToDownEdge - convertedDistanceToDownDirCutLen > tool.Diameter)
                {
                    cornerPoints.Add(new Vector2(cornerPoints.LastOrDefault().X, RightDownPoint.Y + toolRadius));
                    cornerPoints.Add(new Vector2(LeftDownPoint.X, LeftDownPoint.Y + toolRadius));
                    RightDownPoint.Y += tool.Diameter;
                    LeftDownPoint.Y += tool.Diameter;
                    convertedDistanceToDownDirCutLen += tool.Diameter;
                }
                else if (distanceToDownEdge - convertedDistanceToDownDirCutLen <= tool.Diameter)
                {
                    cornerPoints.Add(new Vector2(cornerPoints.LastOrDefault().X,
                        RightDownPoint.Y + (distanceToDownEdge - convertedDistanceToDownDirCutLen - toolRadius)));
                    cornerPoints.Add(new Vector2(LeftDownPoint.X,
                        LeftDownPoint.Y + (distanceToDownEdge - convertedDistanceToDownDirCutLen - toolRadius)));
                    downSideMoving = false;
                }

                //绘制左侧方向的点
                if (distanceToLeftEdge - convertedDistanceToLeftDirCutLen >= tool.Diameter)
                {
                    cornerPoints.Add(new Vector2(LeftDownPoint.X + toolRadius, cornerPoints.LastOrDefault().Y));
                    cornerPoints.Add(new Vector2(LeftUpPoint.X + toolRadius, LeftUpPoint.Y));
                    LeftDownPoint.X += tool.Diameter;
                    LeftUpPoint.X += tool.Diameter;
                    convertedDistanceToLeftDirCutLen += tool.Diameter;
                }
                else if (distanceToLeftEdge - convertedDistanceToLeftDirCutLen < tool.Diameter)
                {
                    var lastRingOffset = isRectangle ? tool.Diameter : toolRadius;

                    cornerPoints.Add(new Vector2(
                        LeftDownPoint.X + distanceToLeftEdge - convertedDistanceToLeftDirCutLen - lastRingOffset,
                        cornerPoints.LastOrDefault().Y));
                    cornerPoints.Add(new Vector2(
                       LeftUpPoint.X + distanceToLeftEdge - convertedDistanceToLeftDirCutLen - lastRingOffset,
                        LeftUpPoint.Y));
                    leftSideMoving = false;
                }


                //绘制正上侧方向的点
                if (distanceToUpEdge - convertedDistanceToUpDirCutLen > tool.Diameter)
                {
                    cornerPoints.Add(new Vector2(cornerPoints.LastOrDefault().X, LeftUpPoint.Y - toolRadius));
                    cornerPoints.Add(new Vector2(cornerPoints.FirstOrDefault().X + toolRadius, RightUpPoint.Y - toolRadius));
                    cornerPoints.Add(new Vector2(cornerPoints.FirstOrDefault().X, RightUpPoint.Y - toolRadius));
                    LeftUpPoint.Y -= tool.Diameter;
                    RightUpPoint.Y -= tool.Diameter;
                    convertedDistanceToUpDirCutLen += tool.Diameter;
                }
                else if (distanceToUpEdge - convertedDistanceToUpDirCutLen <= tool.Diameter)
                {
                    cornerPoints.Add(new Vector2(cornerPoints.LastOrDefault().X,
                        LeftUpPoint.Y - (distanceToUpEdge - convertedDistanceToUpDirCutLen - toolRadius)));
                    cornerPoints.Add(new Vector2(RightUpPoint.X,
                        RightUpPoint.Y - (distanceToUpEdge - convertedDistanceToUpDirCutLen - toolRadius)));
                    cornerPoints.Add(new Vector2(cornerPoints.FirstOrDefault().X,
                        RightUpPoint.Y - (distanceToUpEdge - convertedDistanceToUpDirCutLen - toolRadius)));
                    upSideMoving = false;
                }

                // The top run ends above this ring's right side, which moves inward each ring
                // along with that side.
                RightUpPoint.X = cornerPoints.FirstOrDefault().X - toolRadius;
                cornerPoints.Add(cornerPoints.FirstOrDefault());

                cornerRectangleList.Add(cornerPoints);
            }
            return cornerRectangleList;
        }

        /// <summary>
        /// Returns the rings around one male tenon. The tenon rectangle is rounded at its corners
        /// and forced anticlockwise, then offset by a tool radius to give the tool-centre contour.
        /// When the corner rounding leaves more than one diameter of material, extra wider rings
        /// are added. The widest ring comes first and the base contour last. A single male tenon
        /// gets an empty list.
        /// </summary>
        private static List<List<Vector2>> GetMaleTenonMachinePoints(CWaistDowelParam waistDowelParam,
            Vector2 centerPoint, CTool tool, GlobalProcessParamUtil paramStation)
        {
            var cornerRectangleList = new List<List<Vector2>>();
            if (waistDowelParam.IsCreateSingleMale)
            {
                return cornerRectangleList;
            }
            var radius = waistDowelParam.MaleTenonParam.Radius;
            var length = waistDowelParam.MaleTenonParam.Length;
            var width = waistDowelParam.MaleTenonParam.Width;

            var tenonPointsAll = new List<LwPolylineVertex>();
            var LeftUpPoint = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y + width / 2);
            var LeftDownPoint = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y - width / 2);
            var RightDownPoint = new LwPolylineVertex(centerPoint.X + length / 2, centerPoint.Y - width / 2);
            var RightUpPoint = new LwPolylineVertex(centerPoint.X + length / 2, centerPoint.Y + width / 2);
            var LeftUpPoint1 = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y + width / 2);

               
            tenonPointsAll.Add(LeftUpPoint);
            tenonPointsAll.Add(LeftDownPoint);
            tenonPointsAll.Add(RightDownPoint);
            tenonPointsAll.Add(RightUpPoint);
            tenonPointsAll.Add(LeftUpPoint1);
            if (radius > 0)
            {

                GeoMapHelper.InsertRCornerToVertexes(tenonPointsAll, LeftUpPoint, radius);
                GeoMapHelper.InsertRCornerToVertexes(tenonPointsAll, LeftDownPoint, radius);
                GeoMapHelper.InsertRCornerToVertexes(tenonPointsAll, RightDownPoint, radius);
                GeoMapHelper.InsertRCornerToVertexes(tenonPointsAll, RightUpPoint, radius);
            }
            var tenonPointsAll2New = GeoMapHelper.LwPolylineToPolyline(tenonPointsAll, false, true);

            #region 如果圆角是顺时针，则对顶点进行逆序

            // Anticlockwise winding makes the right-side offset below land outside the tenon.
            if (!GeoMathUtil.IsPolygonAntiClockWise(tenonPointsAll2New))
            {
                tenonPointsAll2New.Reverse();
            }

            #endregion

            const NceCrcApi.crc_t direction = NceCrcApi.crc_t.RIGHT;

            var cornerMortiseListPoints = new List<List<Vector3>>();
            var oufmin = GeoMathUtil.PoylinePtVsDoCrc(tenonPointsAll2New, direction, tool.Diameter/2);
            var points1 = oufmin;
            // r(√2 − 1) is how far the square corner lies beyond the rounded corner along the
            // diagonal, plus the tool radius. Radius 20 and diameter 6 give about 11.28, which
            // exceeds 6, so about 5.28 is left to clear in extra rings.
            var xrcLength = radius*(Math.Sqrt(2)-1)+ tool.Diameter*0.5;
            if (xrcLength > tool.Diameter)
            {
                var maxX = oufmin.Max(o => o.X);
                var minX = oufmin.Min(o => o.X);
                var maxY = oufmin.Max(o => o.Y);
                var minY = oufmin.Min(o => o.Y);
                // Extra rings step outward by a length derived from the station's slot tool
                // spacing and are trimmed to the base contour's bounding box. They stop when the
                // remaining width runs out, the offset collapses, or trimming leaves nothing.
                var cutLengthForDiameter=      CommonPosUtil.GetCutLengthForDiameter(tool.Diameter, paramStation.SlotToolSpacing, false);

                var yy = xrcLength-tool.Diameter;
                while (yy > 0)
                {
                    var rou = GeoMathUtil.PoylinePtVsDoCrc(points1, direction, cutLengthForDiameter);
                    if (rou.Count<=1)
                    {
                        break;
                    }
                    var pointsInRangeOfPanelPosDic = new Dictionary<OperatePlaneFlags, double>();
                    var outInRangePointsAll2 = HandlesCommonUtil.GetPointsInPanelRange(rou, maxX,
                        minX, maxY, minY, pointsInRangeOfPanelPosDic, 0);
                    if (outInRangePointsAll2.Count <= 0)
                    {
                        break;
                    }
                    points1 = outInRangePointsAll2;
                    cornerMortiseListPoints.Add(outInRangePointsAll2);
                    yy -= cutLengthForDiameter;
                }
            }
            if (cornerMortiseListPoints.Count > 0)
            {
                // The rings were built from the inside out, so they are reversed to cut the widest
                // ring first.
                cornerMortiseListPoints.Reverse();

                for (int i = 0; i < cornerMortiseListPoints.Count; i++)
                {
                    var tempVector2List = new List<Vector2>();
                    cornerMortiseListPoints[i].ForEach( o => tempVector2List.Add(new Vector2(o.X, o.Y)));
                    cornerRectangleList.Add(tempVector2List);
                }
            }


            #region 加凸块

            var tempVector2Last = new List<Vector2>();
            oufmin.ForEach(o => tempVector2Last.Add(new Vector2(o.X, o.Y)));

            // The base contour is always added last, so the final cut follows the tenon's own
            // outline.
            cornerRectangleList.Add(tempVector2Last);

            #endregion

            return cornerRectangleList;
        }
    }
}
