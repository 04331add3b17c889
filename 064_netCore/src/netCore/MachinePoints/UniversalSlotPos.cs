/*
 * Turns a universal slot, given by a start and an end point, into a list of machining moves,
 * either for a milling cutter or for a saw blade. Narrow cutter slots and all saw slots are cut as
 * straight lines in depth passes, measured down from the top face or up from zero on other faces.
 * Between cuts the tool lifts to the tool's safe distance and moves fast to the next start. Cutter
 * slots wider than the tool become a closed outline handed to
 * CommonPosUtil.GetSpeedPointsForObjIn. Wide saw slots are cleared with parallel kerfs stepped
 * across the width.
 */
using netCore.Model;
using netCore.Util;
using netDxf;
using netG;
using netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints
{
    public class UniversalSlotPos
    {
        /// <summary>
        /// Wide-slot route: builds the outline from start, end, width and radius, and converts it
        /// to a closed Vector3 path. CommonPosUtil then plans the moves from the face, depth, width
        /// and panel height.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachiningSpeedPoints(CBaseUniversalSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelwidth, double panelheight, double panellength, CTool slotTool)
        {
            double slotWidth = slotTool.Diameter;
            double slotHeight = slotTool.Diameter / 2;
            CUniversalSlotParam param = slotBase.ParamObj;

            List<Vector3> path = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(ParamHelper.ParamToUniversalSlot.GetSlotVertexesFromParam(slotBase.StartPoint, slotBase.EndPoint, param.Width, param.Radius), true, true);
            return CommonPosUtil.GetSpeedPointsForObjIn(paramStation, path, slotTool, slotBase.ParamObj.CurFace, slotBase.ParamObj.Depth, slotBase.ParamObj.Width, panelheight, false);

        }

        /// <summary>
        /// A slot narrower than the cutter diameter plus 0.1 is milled with one pass along the line
        /// from start to end at each depth. Wider slots take the outline route.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsSlot(CBaseUniversalSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelwidth, double panelheight, double panellength, CTool slotTool)
        {
            if (slotBase.ParamObj.Width < slotTool.Diameter + 0.1)
            {
                List<MachiningSpeedPoint> retPath = new List<MachiningSpeedPoint>();
                Vector3 start = slotBase.StartPoint;
                Vector3 end = slotBase.EndPoint;
                double DeltaY = slotTool.Diameter / 2;
                // The segment must be at least one diameter long, because the radius is taken off
                // each end below.
                if(Vector3.Distance(start, end) < slotTool.Diameter)
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
                }
                Vector3 startAfterSubtract = LineHelper.GetVectorFromStartByLenth(start, end, DeltaY, false);
                Vector3 endAfterSubtract = LineHelper.GetVectorFromStartByLenth(end, start, DeltaY, false);
                double actualCuttingDepth = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation);


                OperatePlaneFlags faceType = slotBase.ParamObj.CurFace;
                double CutPanelDepth = slotBase.ParamObj.Depth;

                double totalDepth = 0;
                // Number of depth passes, worked example: depth 18 with a cut depth of 8 gives
                // Math.Ceiling(2.25) = 3 passes, at 8, 16 and 18 (the last is clamped to the slot
                // depth). A depth of 0 gives no passes and an empty list.
                int count = (int)Math.Ceiling(CutPanelDepth / actualCuttingDepth);
                for (int i = 0; i < count; i++)
                {
                    totalDepth += actualCuttingDepth;
                    if (totalDepth > CutPanelDepth)
                    {
                        totalDepth = CutPanelDepth;
                    }

                    // On TOP, cut Z is panelheight minus the depth, and the safe height lies above
                    // the panel. On other faces, Z grows from 0 and the safe height is SafeDist
                    // below 0.
                    Vector3 tempCutVector = faceType == OperatePlaneFlags.TOP ? new Vector3(0, 0, panelheight - totalDepth) : new Vector3(0, 0, totalDepth);
                    Vector3 tempSafeVector = faceType == OperatePlaneFlags.TOP ? new Vector3(0, 0, panelheight + slotTool.SafeDist) : new Vector3(0, 0, -slotTool.SafeDist);
                    //前一个孔的孔底安全距离处
                    if (retPath.Count > 0)
                    {
                        Vector3 firstVector = retPath[retPath.Count - 1].Point;
                        // Every pass after the first lifts to safe height above the previous end
                        // point, rapids over the start, then plunges. Each pass runs start to end
                        // in the same direction. The first pass has no approach moves and begins
                        // at the cut point.
                        retPath.Add(new MachiningSpeedPoint(new Vector3(firstVector.X, firstVector.Y, 0) + tempSafeVector, SpeedType.SlowYGo));
                        retPath.Add(new MachiningSpeedPoint(new Vector3(startAfterSubtract.X, startAfterSubtract.Y, 0) + tempSafeVector, SpeedType.FastGo));
                    }


                    retPath.Add(new MachiningSpeedPoint(new Vector3(startAfterSubtract.X, startAfterSubtract.Y, 0) + tempCutVector, SpeedType.SlowDepthGo));
                    retPath.Add(new MachiningSpeedPoint(new Vector3(endAfterSubtract.X, endAfterSubtract.Y, 0) + tempCutVector, SpeedType.SlowDepthGo));

                }
                return retPath;
            }
            return GetMachiningSpeedPoints(slotBase, panelMaxX, panelMinX, panelMaxY, panelMinY, paramStation, panelwidth, panelheight, panellength, slotTool);
        }

        /// <summary>
        /// Saw version: the blade cuts only straight lines, so the slot is split into parallel
        /// kerfs, and each kerf is cut at every depth level.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsSlotSaw(CBaseUniversalSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelwidth, double panelheight, double panellength, CTool slotTool)
        {
            List<MachiningSpeedPoint> retPath = new List<MachiningSpeedPoint>();

            Vector3 start = slotBase.StartPoint;
            Vector3 end = slotBase.EndPoint;

            Vector3 realStart = start;
            Vector3 realEnd = end;

            double DeltaY = slotTool.Diameter / 2;

            double CutPanelDepth = slotBase.ParamObj.Depth;

            if (paramStation.SlotBlindMachingType == 2)//往复预铣
            {
                // Insets each end by sqrt(r² − (r − depth)²), the half chord of a circle of radius
                // r at that depth. Example: r = 60 and depth 10 give sqrt(3600 − 2500) ≈ 33.17.
                // The root is real only while depth is at most 2r.
                double DeltaYForPre = Math.Sqrt(DeltaY * DeltaY - (DeltaY - CutPanelDepth) * (DeltaY - CutPanelDepth));
                realStart = LineHelper.GetVectorFromStartByLenth(start, end, DeltaYForPre, false);
                realEnd = LineHelper.GetVectorFromStartByLenth(end, start, DeltaYForPre, false);
            }

            List<Tuple<Vector3, Vector3>> retSingles = new List<Tuple<Vector3, Vector3>>();
            if (slotBase.ParamObj.Width < slotTool.SawThickness + 0.1)
            {
                retSingles.Add(new Tuple<Vector3, Vector3>(realStart, realEnd));
            }
            else
            {
                Vector3 first = end - start;
                first.Normalize();

                Vector3 axis = Vector3.UnitZ;
                // dir is the unit slot direction turned 90° about Z, so it points across the slot.
                // The outer kerfs lie half the width minus half the saw thickness on either side
                // of the centre line.
                Vector3 dir = MathHelper.RotateAboutAxis(first, axis, Math.PI / 2);

                Vector3 baseD = dir * (slotBase.ParamObj.Width / 2 - slotTool.SawThickness / 2);

                Vector3 firstLinePointStart = realStart - baseD;
                Vector3 firstLinePointEnd = realEnd - baseD;

                Vector3 lastLinePointStart = realStart + baseD;
                Vector3 lastLinePointEnd = realEnd + baseD;

                retSingles.Add(new Tuple<Vector3, Vector3>(firstLinePointStart, firstLinePointEnd));

                double moveLen = 0;

                // Steps one saw thickness at a time from the first kerf. A step within 0.1 of the
                // far edge snaps to the last kerf. Example: width 10 and thickness 4 give kerfs at
                // offsets −3, +1 and +3, cutting −5..−1, −1..3 and 1..5.
                while (slotBase.ParamObj.Width > moveLen + slotTool.SawThickness)
                {
                    moveLen += slotTool.SawThickness;

                    if (moveLen > slotBase.ParamObj.Width - slotTool.SawThickness - 0.1)
                    {
                        retSingles.Add(new Tuple<Vector3, Vector3>(lastLinePointStart, lastLinePointEnd));
                    }
                    else
                    {
                        Vector3 tempMove = firstLinePointStart + dir * moveLen;
                        Vector3 tempMove2 = firstLinePointEnd + dir * moveLen;
                        retSingles.Add(new Tuple<Vector3, Vector3>(tempMove, tempMove2));
                    }
                }
            }



            double actualCuttingDepth = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation);


            OperatePlaneFlags faceType = slotBase.ParamObj.CurFace;

            double totalDepth = 0;
            int count = (int)Math.Ceiling(CutPanelDepth / actualCuttingDepth);
            // Depth is the outer loop, so every kerf is cut at one level before the blade goes
            // deeper. The lift and rapid run before each kerf, including kerfs at the same level.
            for (int i = 0; i < count; i++)
            {
                totalDepth += actualCuttingDepth;
                if (totalDepth > CutPanelDepth)
                {
                    totalDepth = CutPanelDepth;
                }


                Vector3 tempCutVector = faceType == OperatePlaneFlags.TOP ? new Vector3(0, 0, panelheight - totalDepth) : new Vector3(0, 0, totalDepth);
                Vector3 tempSafeVector = faceType == OperatePlaneFlags.TOP ? new Vector3(0, 0, panelheight + slotTool.SafeDist) : new Vector3(0, 0, -slotTool.SafeDist);

                for (int j = 0; j < retSingles.Count; j++)
                {
                    Vector3 curStart = retSingles[j].Item1;
                    Vector3 curEnd = retSingles[j].Item2;

                    //前一个孔的孔底安全距离处
                    if (retPath.Count > 0)
                    {
                        Vector3 firstVector = retPath[retPath.Count - 1].Point;
                        retPath.Add(new MachiningSpeedPoint(new Vector3(firstVector.X, firstVector.Y, 0) + tempSafeVector, SpeedType.SlowYGo));
                        retPath.Add(new MachiningSpeedPoint(new Vector3(curStart.X, curStart.Y, 0) + tempSafeVector, SpeedType.FastGo));
                    }


                    retPath.Add(new MachiningSpeedPoint(new Vector3(curStart.X, curStart.Y, 0) + tempCutVector, SpeedType.SlowDepthGo));
                    retPath.Add(new MachiningSpeedPoint(new Vector3(curEnd.X, curEnd.Y, 0) + tempCutVector, SpeedType.SlowDepthGo));
                }
            }
            return retPath;
        }
    }
}
