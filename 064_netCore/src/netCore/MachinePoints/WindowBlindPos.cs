/*
 * Computes the tool path for through-milling each window blind slot. For every pair of slot points
 * it approaches from outside along the operating direction and feeds into the first point. It then
 * cuts either one out-and-back pass, when the tool is as wide as the slot, or several parallel
 * passes offset across the width. Finally it returns to the first point and retreats the way it
 * came. The offset passes come from ParamToWindowBlind.GetWindowBlindVector3sFromParam.
 */
using netDxf;
using netG;
using netModel;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using netCore.ParamHelper;
using System.Collections.Generic;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 点位计算辅助类
    /// </summary>
    public class WindowBlindPos
    {
        #region 通铣的点位计算

        /// <summary>
        /// 获取通铣的点位
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(CBaseWindowBlind windowBlindBase, PanelSimpleForRotate panelSimple, CTool tool)
        {
            CWindowBlindParam windowBlindParam = windowBlindBase.ParamObj;
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            // Pass offsets below are odd multiples of this radius.
            double d = tool.Diameter / 2;//刀具半径
            //不需要补偿半径转化
            Vector3 operatePos = Vector3.Zero;
            // Front and back shift the approach point along -Y and +Y, and left and right along -X
            // and +X, by Depth + SafeDist. Any other direction leaves it zero, so the approach
            // starts on the slot point itself.
            if (windowBlindParam.Direction == OperatePlaneFlags.前)
            {
                operatePos = new Vector3(0, -(windowBlindParam.Depth + tool.SafeDist), 0);
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.后)
            {
                operatePos = new Vector3(0, windowBlindParam.Depth + tool.SafeDist, 0);
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.左)
            {
                operatePos = new Vector3(-(windowBlindParam.Depth + tool.SafeDist), 0, 0);
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.右)
            {
                operatePos = new Vector3(windowBlindParam.Depth + tool.SafeDist, 0, 0);
            }
            for (int i = 0; i < windowBlindBase.CenterPointList.Count; i++)
            {
                // Approach point at speed 0, then a feed into Item1 at FeedSpeed.
                machinePositions.Add(new MachiningSpeedPoint(windowBlindBase.CenterPointList[i].Item1 + operatePos, SpeedType.G00, false, 0));
                machinePositions.Add(new MachiningSpeedPoint(windowBlindBase.CenterPointList[i].Item1, SpeedType.G00, false, windowBlindParam.FeedSpeed));
                // Only an exact match between the diameter and Width gives the single pass between
                // Item1 and Item2.
                if (tool.Diameter == windowBlindParam.Width)
                {
                    machinePositions.Add(new MachiningSpeedPoint(windowBlindBase.CenterPointList[i].Item2, SpeedType.G00, false, windowBlindParam.MachiningSpeed));
                    machinePositions.Add(new MachiningSpeedPoint(windowBlindBase.CenterPointList[i].Item1, SpeedType.G00, false, windowBlindParam.MachiningSpeed));
                }
                else
                {
                    List<Vector3> windowBlindPoints = new List<Vector3>();
                    // Passes are made at offsets r, 3r, 5r and so on, one diameter apart, while
                    // the counted width stays below Width. With diameter 6 and Width 20, 12 < 20
                    // gives offset 3, and 24 then ends the loop.
                    double offsetWidth = 2 * tool.Diameter;
                    int k = 1;
                    while (offsetWidth < windowBlindParam.Width)
                    {
                        List<Vector3> points = ParamToWindowBlind.GetWindowBlindVector3sFromParam(windowBlindParam, windowBlindBase.CenterPointList[i], d * k, panelSimple);//中心点位  这是水平方向直线的点位
                        windowBlindPoints.AddRange(points);
                        offsetWidth += tool.Diameter * 2;
                        k += 2;
                    }
                    // Once the loop ends, offsetWidth is at least Width, so this difference is
                    // zero or negative. The extra pass sits at Width/2 - r, which is 7 in the
                    // example, so the offset plus the radius equals half of Width.
                    if (windowBlindParam.Width - offsetWidth < 2 * tool.Diameter)//如果最后一段加工不满，就用末尾补齐
                    {
                        List<Vector3> points = ParamToWindowBlind.GetWindowBlindVector3sFromParam(windowBlindParam, windowBlindBase.CenterPointList[i], windowBlindParam.Width / 2 - d, panelSimple);//中心点位  这是水平方向直线的点位
                        windowBlindPoints.AddRange(points);
                    }
                    windowBlindPoints.ForEach(p =>
                    {
                        machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.G00, false, windowBlindParam.MachiningSpeed));
                    });
                }
                // Return to Item1, then retreat along operatePos before the next slot starts.
                machinePositions.Add(new MachiningSpeedPoint(windowBlindBase.CenterPointList[i].Item1, SpeedType.G00, false, windowBlindParam.MachiningSpeed));
                machinePositions.Add(new MachiningSpeedPoint(windowBlindBase.CenterPointList[i].Item1 + operatePos, SpeedType.G00, false, windowBlindParam.FeedSpeed));
            }
            return machinePositions;
        }
        #endregion
    }
}
