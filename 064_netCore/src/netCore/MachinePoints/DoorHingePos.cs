/*
 * Builds tool-path point lists for milling hinge recess slots in door panels. Both methods follow
 * the same steps. They turn the slot parameters into an outline polygon, orient it, and build
 * offset rings with GeoMathUtil.PoylinePtVsDoCrc. They then join the rings into one feed path at
 * the final depth, with an approach and a retract at safe height. When the slot is deeper than one
 * cut allows, the whole path is repeated at successive depths. The first method has a single-pass
 * shortcut for slots one tool wide and spaces its rings by a step, while the second spaces its
 * extra rings by the inner tool diameter.
 */
using NceCrcHelper;
using netDxf;
using netDxf.Entities;
using netCore.MachinePoints;
using netCore.netMap;
using netCore.ParamHelper;
using netCore.Model;
using netDxf.Collections;
using netHole;
using netModel;
using netModel.Attachment;
using netToolLib;
using Obledex.Phoenix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using CAM_INSERTTYPE = NceCrcHelper.NceCrcApi.insert_t;





namespace netCore.MachinePoints
{
    /// <summary>
    /// 暗铰链坐标点生成
    /// </summary>
    public class DoorHingePos
    {
        /// <summary>
        /// 应用到门板分割
        /// 计算门铰链暗槽加工坐标 上下绕铣
        /// </summary>
        /// <param name="hingeParam"></param>
        /// <param name="slotBase"></param>
        /// <param name="panelheight"></param>
        /// <param name="paramStation"></param>
        /// <param name="advanceSettingEnble"></param>
        /// <param name="advanceSetting"></param>
        /// <param name="slotTool"></param>
        /// <returns></returns>
        public static List<netG.MachiningSpeedPoint> GetMachiningSpeedPointsForUpDownInvisibleHinge(CDoorHingeParam hingeParam, CBaseSlot slotBase,
            CTool slotTool, double panelheight, GlobalProcessParamUtil paramStation, bool advanceSettingEnble, AdvanceSettingEntity advanceSetting)
        {
            var pList = new List<netG.MachiningSpeedPoint>();

            //2018 1.12 刀具偏移
            var oldToolDia = slotTool.Diameter;
            // oldToolDia is the full diameter only while the first ring is sized; from the second
            // ring on, the loop replaces it with the step from GetCutLengthForDiameter.
            var slotToolRadius = slotTool.Diameter * 0.5;
            // The outline is made anticlockwise first, so the optional reversal below always
            // yields a known direction.
            var slotPoints = GeoMapHelper.LwPolylineToPolyline(ParamToSlot.GetSlotVertexesFromParam(slotBase, 0));
            if (!GeoMathUtil.IsPolygonAntiClockWise(slotPoints))
            {
                slotPoints.Reverse();
            }
            // Right compensation on an anticlockwise outline and left compensation on the
            // reversed, clockwise outline offset to the same geometric side; only the cutting
            // direction changes when ForwardOrBackwardMilling is 1.
            var crctype = NceCrcApi.crc_t.crc_r;

            if (hingeParam.ForwardOrBackwardMilling == 1)
            {
                slotPoints.Reverse();
                crctype = NceCrcApi.crc_t.crc_l;
            }

            //预处理线框 解决刀路异常
            if (slotBase.ToolNoClearEdge.StartsWith("T"))
            {
                var resultPoints = new List<Vector3>();
                // Only for a ToolNoClearEdge beginning with "T": a trial offset of 1 with Outside
                // insertion is made, and its polyline replaces the outline only when the call
                // returns true.
                if (GeoMathUtil.PoylinePtVsDoCrcJudgeException(slotPoints, ref resultPoints, crctype, 1, CAM_INSERTTYPE.Outside))
                    slotPoints = resultPoints;
            }

            // The bounding box drives both the one-tool-wide shortcut and the number of rings.
            double xMax = slotPoints.Max(o => o.X);
            double xMin = slotPoints.Min(o => o.X);
            double yMax = slotPoints.Max(o => o.Y);
            double yMin = slotPoints.Min(o => o.Y);
            // Safe_Tool and zCoorMachiningDiff are z-only vectors added to XY points. On the top
            // face, with panelheight 18 and Depth 12, the safe z is 18 + SafeDist and the cut z is
            // 6. Otherwise the safe z is -SafeDist and the cut z is 12.
            var Safe_Tool = slotBase.OperatePlane == OperatePlaneFlags.Top
            ? new Vector3(0, 0, panelheight + slotTool.SafeDist)
            : new Vector3(0, 0, -slotTool.SafeDist);
            var zCoorMachiningDiff = slotBase.OperatePlane == OperatePlaneFlags.Top
                ? new Vector3(0, 0, panelheight - slotBase.Depth)
                : new Vector3(0, 0, slotBase.Depth);

            //梯形钻形状切换到立直方向
            if (Math.Abs(xMax - xMin - slotToolRadius * 2) < 0.1)
            {
                // When the width equals the tool diameter within 0.1, one straight pass on the
                // centre line replaces ring milling. For x 10..18 and an 8 tool, centerX is 14,
                // and the tool feeds from yMax-4 to yMin+4 after plunging.
                var centerX = (xMax + xMin) * 0.5;
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(centerX, yMax - slotToolRadius, 0) + Safe_Tool, netG.SpeedType.SafeSpeed));
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(centerX, yMax - slotToolRadius, 0) + zCoorMachiningDiff, netG.SpeedType.AirSpeed));
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(centerX, yMin + slotToolRadius, 0) + zCoorMachiningDiff, netG.SpeedType.FeedSpeed));
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(centerX, yMin + slotToolRadius, 0) + Safe_Tool, netG.SpeedType.AirSpeed));
                return pList;
            }
            //梯形钻形状切换到横向方向
            if (Math.Abs(yMax - yMin - slotToolRadius * 2) < 0.1)
            {
                // The same shortcut applies along X when the height equals the tool diameter
                // within 0.1.
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(xMin + slotToolRadius, (yMax + yMin) * 0.5, 0) + Safe_Tool, netG.SpeedType.SafeSpeed));
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(xMin + slotToolRadius, (yMax + yMin) * 0.5, 0) + zCoorMachiningDiff, netG.SpeedType.AirSpeed));
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(xMax - slotToolRadius, (yMax + yMin) * 0.5, 0) + zCoorMachiningDiff, netG.SpeedType.FeedSpeed));
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(xMax - slotToolRadius, (yMax + yMin) * 0.5, 0) + Safe_Tool, netG.SpeedType.AirSpeed));
                return pList;
            }

            //框选槽长边和短边
            var longsidelength = Math.Min(Math.Abs(xMax - xMin), Math.Abs(yMax - yMin));
            //生成绕铣路径
            double diff = slotToolRadius; //距离线段的差距
            // longsidelength actually holds the shorter bounding side. sumlength counts width
            // cleared from both sides, so each normal ring adds twice the step.
            var sumlength = 0.0; //累积长度
            var isfirst = 0; //第1个点
            var list_arcpoints = new List<List<Vector3>>();

            // Example with a 40x20 slot, an 8 tool and a step of 6. Ring 1: 20 > 8, so diff = 4
            // and sumlength = 16. Ring 2: the remaining 4 is not above 6, so diff = 9.9 and
            // sumlength = 20. The loop ends with two rings.
            while (longsidelength - sumlength > 0.1)
            {
                //非第1步时重新计算步距
                if (isfirst != 0)
                    oldToolDia = netCore.MachinePoints.CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);
                //如果剩余槽长不大于步距
                if (longsidelength - sumlength <= oldToolDia)
                {
                    //偏置值改成长边一半(-0.1)
                    #region
                    var dd = ((longsidelength / 2.0) - 0.1);
                    // The last ring is offset to just under half the short side so the centre
                    // strip is cleared; forcing sumlength to the full side ends the loop.
                    diff = dd;
                    sumlength = longsidelength;
                    #endregion
                }
                else
                {
                    // Normal rings sit at radius + step * n inward, where n counts the rings
                    // already made; the first ring uses n = 0.
                    diff = slotToolRadius + oldToolDia * isfirst;
                    sumlength += (oldToolDia) * 2;
                    isfirst++;
                }
                // An offset of one point or none means the slot collapsed at this distance, and
                // the whole calculation aborts with a CamException.
                var pickPoints = GeoMathUtil.PoylinePtVsDoCrc(slotPoints, crctype, diff, CAM_INSERTTYPE.Inside);
                if (pickPoints.Count <= 1)
                    throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nSlotEdge MachinePosition");
                list_arcpoints.Add(pickPoints);
            }
            //翻转加工顺序
            if (hingeParam.ProcessingMethod == 2)
                list_arcpoints.Reverse();
            // Rings are emitted outermost first unless ProcessingMethod 2 reversed them. All rings
            // join into one continuous path, with no retract between rings.
            foreach (var item in list_arcpoints)
                pList.AddRange(item.Select(it => new netG.MachiningSpeedPoint(it, netG.SpeedType.FeedSpeed)));
            //首尾点特殊处理
            if (pList.Count > 0)
            {
                // Every point is moved to the final cut depth, the ends are marked AirSpeed, and a
                // safe-height approach and retract are added above the first and last points.
                pList = pList.Select(it => new netG.MachiningSpeedPoint(new Vector3(it.Point.X, it.Point.Y, 0) + zCoorMachiningDiff, netG.SpeedType.FeedSpeed)).ToList();
                //首点
                pList[0] = new netG.MachiningSpeedPoint(pList[0].Point, netG.SpeedType.AirSpeed);
                //尾点
                pList[pList.Count - 1] = new netG.MachiningSpeedPoint(pList.Last().Point, netG.SpeedType.AirSpeed);
                //上提点
                pList.Insert(0, new netG.MachiningSpeedPoint(new Vector3(pList[0].Point.X, pList[0].Point.Y, 0) + Safe_Tool, netG.SpeedType.FeedSpeed));
                //回到原点
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(pList.Last().Point.X, pList.Last().Point.Y, 0) + Safe_Tool, netG.SpeedType.AirSpeed));
            }
            //z轴分段
            double sliceDepth = netCore.MachinePoints.CommonPosUtil.GetCutDepthForTool(slotTool, paramStation, false, false, advanceSettingEnble, advanceSetting);
            // A custom first-pass depth applies only when advanced settings are enabled and
            // FirstMachingDepth lies strictly between 0 and SingleMaxMachingDepth.
            double firstDepth = sliceDepth;
            if (advanceSettingEnble && advanceSetting != null && advanceSetting.FirstMachingDepth > 0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
            {
                firstDepth = advanceSetting.FirstMachingDepth;
            }
            var zslice= slotBase.Depth;
            // Slicing happens only when Depth exceeds sliceDepth by more than 0.1, so firstDepth
            // matters only in that case. Otherwise the single full-depth path is returned.
            if (zslice-sliceDepth>0.1)
            {
                //2019 4.12
                List<netG.MachiningSpeedPoint> pList_Sliced = new List<netG.MachiningSpeedPoint>();
                double machinedDepth = 0;
                while (zslice - machinedDepth > 0.1)
                {
                    if (machinedDepth == 0)
                    {
                        // Depth 15 with slices of 6 gives passes at 6, 12 and 15. A remainder
                        // within 0.1 joins the last pass: 12.05 gives 6 and then 12.05.
                        var slc = ((zslice - (machinedDepth + firstDepth) > 0.1) ? firstDepth : zslice - machinedDepth);
                        machinedDepth = machinedDepth + slc;
                    }
                    else
                    {
                        var slc = ((zslice - (machinedDepth + sliceDepth) > 0.1) ? sliceDepth : zslice - machinedDepth);
                        machinedDepth = machinedDepth + slc;
                    }
                        // Each pass starts above the first point at safe Z. The whole pList, its
                        // own safe points included, is then copied at the pass depth.
                        pList_Sliced.Add(new netG.MachiningSpeedPoint(new Vector3(pList.First().Point.X, pList.First().Point.Y, Safe_Tool.Z), netG.SpeedType.FeedSpeed));
                    //切除x*3下来
                    var pListSliced = pList.Select(p=> new netG.MachiningSpeedPoint(
                       new Vector3(p.Point.X, p.Point.Y, slotBase.OperatePlane == OperatePlaneFlags.Top ? panelheight - machinedDepth : machinedDepth
                       ), netG.SpeedType.FeedSpeed)).ToList();
                    // The pass's first point becomes AirSpeed with its CanXYZGanged kept; the
                    // retract after the last point lifts back to safe Z before the next pass.
                    pListSliced[0] = new netG.MachiningSpeedPoint(pListSliced[0].Point, netG.SpeedType.AirSpeed, pListSliced[0].CanXYZGanged);
                    pList_Sliced.AddRange(pListSliced);
                    pList_Sliced.Add(new netG.MachiningSpeedPoint(new Vector3(pList_Sliced.Last().Point.X, pList_Sliced.Last().Point.Y, Safe_Tool.Z), netG.SpeedType.AirSpeed, pList[0].CanXYZGanged));
                }
                return pList_Sliced;
             
            }
            // This is reached when the depth fits in one cut, and the path already sits at full
            // depth.
            return pList;
        }

        /// <summary>
        /// 应用到门板分割
        /// 计算门铰链暗槽加工坐标：上下铰链暗槽-无视觉洞掏空方向和上下铰链暗槽一样
        /// </summary>
        /// <param name="hingeParam"></param>
        /// <param name="slotBase"></param>
        /// <param name="panelheight"></param>
        /// <param name="paramStation"></param>
        /// <param name="advanceSettingEnble"></param>
        /// <param name="advanceSetting"></param>
        /// <param name="slotTool"></param>
        /// <returns></returns>
        public static List<netG.MachiningSpeedPoint> GetMachiningSpeedPointsForUpDownInvisibleHingeClearAngle(CDoorHingeParam hingeParam, CBaseSlot slotBase,
            GlobalProcessParamUtil paramStation, double panelheight, CTool slotTool, bool advanceSettingEnble, AdvanceSettingEntity advanceSetting)
        {
            var pList = new List<netG.MachiningSpeedPoint>();
            var slotToolRadius = slotTool.Diameter * 0.5;
            // Half the inner tool diameter sets how many extra rings are milled beyond the first.
            var slotInnerRadius = slotBase.InnerToolDiameter * 0.5;
            var Safe_Tool = slotBase.OperatePlane == OperatePlaneFlags.Top
                ? new Vector3(0, 0, panelheight + slotTool.SafeDist)
                : new Vector3(0, 0, -slotTool.SafeDist);
            //工件坐标系偏移值
            var zCoorMachiningDiff = slotBase.OperatePlane == OperatePlaneFlags.Top
                ? new Vector3(0, 0, panelheight - slotBase.Depth)
                : new Vector3(0, 0, slotBase.Depth);

            // The outline is oriented and compensated exactly as in the other method.
            var slotPoints = GeoMapHelper.LwPolylineToPolyline(ParamToSlot.GetSlotVertexesFromParam(slotBase, 0));
            if (!GeoMathUtil.IsPolygonAntiClockWise(slotPoints))
            {
                slotPoints.Reverse();
            }
            var crctype = NceCrcApi.crc_t.crc_r;
            if (hingeParam.ForwardOrBackwardMilling == 1)
            {
                slotPoints.Reverse();
                crctype = NceCrcApi.crc_t.crc_l;
            }
            var oldToolDia = slotTool.Diameter;
            // The first ring is the outline offset by the tool radius with Outside insertion; if
            // it collapses, the method throws.
            var input1 = GeoMathUtil.PoylinePtVsDoCrc(slotPoints, crctype, oldToolDia * 0.5, CAM_INSERTTYPE.Outside);
            if (input1.Count <= 1)
                throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nSlotEdge MachinePosition");

            var arcPointList = new List<List<Vector3>>
            {
                input1
            };
            //根据长号刀半径确定绕铣步数
            var diff = slotInnerRadius - slotInnerRadius / Math.Sqrt(2) - slotToolRadius;
            // diff is Rin - Rin/√2 - r. With Rin 20 and r 2 it is 3.858, giving one extra ring
            // before diff turns negative; with Rin 10 and r 3 it is already negative, so no extra
            // rings. maxStepTimes caps the loop at 100 rings.
            int maxStepTimes = 100;
            int allStep = maxStepTimes;
            while (allStep > 0 && diff > 0)
            {
                // Each further ring is offset from the previous ring by a full tool diameter. A
                // collapsed offset simply stops adding rings instead of throwing.
                input1 = GeoMathUtil.PoylinePtVsDoCrc(input1, crctype, oldToolDia, CAM_INSERTTYPE.Outside);
                if (input1.Count <= 1)
                    break;

                arcPointList.Add(input1);
                diff = diff - oldToolDia;
                allStep--;
            }
            //翻转加工顺序
            if (hingeParam.ProcessingMethod == 2)
                arcPointList.Reverse();
            // The rings are flattened, taken to final depth and given an approach and a retract,
            // as in the other method.
            foreach (var item in arcPointList)
                pList.AddRange(item.Select(it => new netG.MachiningSpeedPoint(it, netG.SpeedType.FeedSpeed)));
            //首尾点特殊处理
            if (pList.Count > 0)
            {
                pList = pList.Select(it => new netG.MachiningSpeedPoint(new Vector3(it.Point.X, it.Point.Y, 0) + zCoorMachiningDiff, netG.SpeedType.FeedSpeed)).ToList();
                //首点
                pList[0] = new netG.MachiningSpeedPoint(pList[0].Point, netG.SpeedType.AirSpeed);
                //尾点
                pList[pList.Count - 1] = new netG.MachiningSpeedPoint(pList.Last().Point, netG.SpeedType.AirSpeed);
                //上提点
                pList.Insert(0, new netG.MachiningSpeedPoint(new Vector3(pList[0].Point.X, pList[0].Point.Y, 0) + Safe_Tool, netG.SpeedType.FeedSpeed));
                //回到原点
                pList.Add(new netG.MachiningSpeedPoint(new Vector3(pList.Last().Point.X, pList.Last().Point.Y, 0) + Safe_Tool, netG.SpeedType.AirSpeed));
            }
            #region z轴
            // The depth slicing below repeats the other method's rules for the first depth, the
            // 0.1 tolerance and the per-pass safe points.
            double sliceDepth = netCore.MachinePoints.CommonPosUtil.GetCutDepthForTool(slotTool, paramStation, false, false, advanceSettingEnble, advanceSetting);
            double firstDepth = sliceDepth;
            if (advanceSettingEnble && advanceSetting != null && advanceSetting.FirstMachingDepth > 0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
            {
                firstDepth = advanceSetting.FirstMachingDepth;
            }
            var zslice = slotBase.Depth;
            if (zslice - sliceDepth > 0.1)
            {
                //2019 4.12
                List<netG.MachiningSpeedPoint> pList_Sliced = new List<netG.MachiningSpeedPoint>();
                double machinedDepth = 0;
                while (zslice - machinedDepth > 0.1)
                {
                    if (machinedDepth == 0)
                    {
                        var slc = ((zslice - (machinedDepth + firstDepth) > 0.1) ? firstDepth : zslice - machinedDepth);
                        machinedDepth = machinedDepth + slc;
                    }
                    else
                    {
                        var slc = ((zslice - (machinedDepth + sliceDepth) > 0.1) ? sliceDepth : zslice - machinedDepth);
                        machinedDepth = machinedDepth + slc;
                    }
                    pList_Sliced.Add(new netG.MachiningSpeedPoint(new Vector3(pList.First().Point.X, pList.First().Point.Y, Safe_Tool.Z), netG.SpeedType.FeedSpeed));
                    //切除x*3下来
                    var pListSliced = pList.Select(p => new netG.MachiningSpeedPoint(
                       new Vector3(p.Point.X, p.Point.Y, slotBase.OperatePlane == OperatePlaneFlags.Top ? panelheight - machinedDepth : machinedDepth
                       ), netG.SpeedType.FeedSpeed)).ToList();
                    pListSliced[0] = new netG.MachiningSpeedPoint(pListSliced[0].Point, netG.SpeedType.AirSpeed, pListSliced[0].CanXYZGanged);
                    pList_Sliced.AddRange(pListSliced);
                    pList_Sliced.Add(new netG.MachiningSpeedPoint(new Vector3(pList_Sliced.Last().Point.X, pList_Sliced.Last().Point.Y, Safe_Tool.Z), netG.SpeedType.AirSpeed, pList[0].CanXYZGanged));
                }
                return pList_Sliced;

            }
            #endregion
            // The unsliced path at full depth is returned when one cut reaches the whole depth.
            return pList;
        }
    }
}
