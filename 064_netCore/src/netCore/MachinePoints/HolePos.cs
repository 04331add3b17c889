/*
 * Builds the tool path for a hole that runs along an in-plane hypotenuse direction instead of
 * straight down. When the hole diameter matches the tool within 0.1, the tool simply steps along
 * that direction to the depth. Otherwise the shared milling routine produces a circular pocket
 * path in the panel frame, which is rotated 90 degrees about an in-plane axis so its depth runs
 * along the hypotenuse line.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netG;
using netCore.netMap;
using netCore.Model;
using netCore.Util;
using netToolLib;
using netModel.netG;
using netHoleModel;

namespace netCore.MachinePoints
{
    public class HolePos
    {
        public static List<MachiningSpeedPoint> GetMachingPointsForHypotenuseCustomizeHole(
                        Vector3 centerPoint, Vector2 hypotenuseVector,
                        double depth,
                        double diameter,
                        CTool tool,
                        GlobalProcessParamUtil paramStation,
                        CamObjectType sourceObjectType,
                        double panelMaxX, double panelMinX, double panelMaxY, double panelMinY,
                        double panelHeight,
                        bool canReverse)
        {
            List<MachiningSpeedPoint> machpoints = new List<MachiningSpeedPoint>();
            //直接使用贯穿斜边孔的刀和尺寸
            if (Math.Abs(diameter - tool.Diameter) < 0.1)
            {
                double CutDepth = CommonPosUtil.GetCutDepthForTool(tool, paramStation, true, false, false, null);
                // Steps along hypotenuseVector in CutDepth increments. A step is shortened when a
                // full one would leave 0.1 or less, so the last point lands exactly on depth.
                // Example: depth 20 and step 8 give points at 8, 16 and 20.
                if (depth - CutDepth > 0.1)
                {
                    double curdepth = 0;
                    while (depth - curdepth > 0.1)
                    {
                        double shouldmachdeep = (depth - (curdepth + CutDepth)) > 0.1 ? CutDepth : (depth - curdepth);

                        curdepth += shouldmachdeep;
                        machpoints.Add(new MachiningSpeedPoint(centerPoint + curdepth * new Vector3(hypotenuseVector.X, hypotenuseVector.Y, 0),
                                SpeedType.Linear, false));
                    }
                }
                else
                {
                    // Depth is within one step plus 0.1: a single point at full depth.
                    machpoints.Add(new MachiningSpeedPoint(centerPoint + depth * new Vector3(hypotenuseVector.X, hypotenuseVector.Y, 0),
                                                SpeedType.Linear, false));
                }

            }
            else//使用类似门孔，然后旋转铣刀的方式来实现
            {
                //添加一个红色圆
                var circleRed = (CMathHelper.Circle2Polyline(diameter, new Vector3(centerPoint.X, centerPoint.Y, 0)));

                //计算机床的刀具轨迹点
                DeviceHelper.IshypotenuseSideHole = true;
                // The static flag set just above is shared state read elsewhere and is not reset
                // here. The path is computed for a circle of the hole diameter at Z 0, with no
                // tool offset.
                var tmpMachingPts = DeviceHelper.GetMillingMachiningPoints(circleRed, ToolOffset.NO_OFFSET, true, depth, false, false,
                        panelMaxX, panelMinX, panelMaxY, panelMinY, paramStation, true, canReverse,
                        panelHeight,
                        false, //这个参数最好与上面的IshypotenuseSideHole 参数保持一致
                        tool,
                        sourceObjectType, null, ToolMachineFaceEnum.Free, false);//最后一个参数，计算出来还不可以

                //计算旋转轴
                Vector2 HypotenusePolylineMachingVector = MathHelper.RotateAboutAxis(hypotenuseVector, Vector3.UnitZ, 270 * MathHelper.DegToRad);
                // The rotation axis is hypotenuseVector turned 270 degrees about Z, a horizontal
                // line perpendicular to it. Points are taken relative to the centre at panel-top
                // height, rotated 90 degrees about that axis, and moved back onto centerPoint,
                // each keeping its speed type and ganged flag.
                var tmpCenter = centerPoint;
                tmpCenter.Z = panelHeight;//相对于门板来设置机床的对象坐标系
                foreach (var pt in tmpMachingPts)
                {
                    var tmpRotatePt = MathHelper.RotateAboutAxis(pt.Point - tmpCenter, new Vector3(HypotenusePolylineMachingVector.X, HypotenusePolylineMachingVector.Y, 0),
                                                                    90 * MathHelper.DegToRad);//逆时针旋转90度
                    machpoints.Add(new MachiningSpeedPoint(centerPoint + tmpRotatePt, pt.SpeedType, pt.CanXYZGanged));
                }
            }
            return machpoints;
        }
    }
}
