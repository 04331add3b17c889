/*
 * Panel-boundary checks for points in the plane, a radius limit for milling paths and a minimum-Z
 * check for machining points. All methods are static and work from the panel's X and Y limits or
 * from the parameters passed in. Edge tests use a 0.1 tolerance and outside tests 5e-5, so a point
 * just inside an edge can count as on it or beyond it. HasUnderZPoints returns nothing and signals
 * a violation only by throwing a CamException.
 */
namespace netCore.Util
{
    using DrillService;

    using netDxf;

    using netG;

    using netToolLib;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Obledex.Phoenix.Localization;

    public class PointHelper
    {
        /// <summary>
        /// 获取某个点是否在面某边的边缘矩形上
        /// </summary>
        /// <param name="panelXMax"></param>
        /// <param name="panelXMin"></param>
        /// <param name="panelYMax"></param>
        /// <param name="panelYMin"></param>
        /// <param name="point"></param>
        /// <param name="edgeThickness"></param>
        /// <returns></returns>
        public static bool GetPointFaceInRectPanel(double panelXMax, double panelXMin, double panelYMax, double panelYMin, Vector2 point, double edgeThickness)
        {
            bool isInFace = false;
            if (Math.Abs(point.Y - (panelYMax - edgeThickness)) < 0.1d && point.X >= panelXMin - 0.1 && point.X <= panelXMax + 0.1)//上
            {
                isInFace = true;
            }
            else if (Math.Abs(point.Y - (panelYMin + edgeThickness)) < 0.1d && point.X >= panelXMin - 0.1 && point.X <= panelXMax + 0.1)//下
            {
                isInFace = true;
            }
            else if (Math.Abs(point.X - (panelXMax - edgeThickness)) < 0.1d && point.Y >= panelYMin - 0.1 && point.Y <= panelYMax + 0.1)//右
            {
                isInFace = true;
            }
            else if (Math.Abs(point.X - (panelXMin + edgeThickness)) < 0.1d && point.Y >= panelYMin - 0.1 && point.Y <= panelYMax + 0.1)//左
            {
                isInFace = true;
            }

            return isInFace;
        }

        /// <summary>
        /// 计算刀径或者弧线半径得到最小值
        /// </summary>
        /// <param name="milling"></param>
        /// <returns></returns>
        public static double GetMaxRadiusFromVertexes(netHole.CBaseMilling milling)
        {
            double maxRadius = 100;
            if (milling.FromParamType == 4)
            {
                return maxRadius;
            }

            var tempVertexes = milling.Vertexes;
            bool hasBulgeVetext = tempVertexes.Count(v => Math.Abs(v.Bulge) > 0.0001f) > 0;
            for (int i = 0; i < tempVertexes.Count - 1; i++)
            {
                if (!hasBulgeVetext)
                {
                    double len = Vector2.Distance(tempVertexes[i].Position, tempVertexes[i + 1].Position);
                    if (len / 2 < maxRadius && len > 0)
                    {
                        if (string.IsNullOrEmpty(milling.ToolNo))
                        {
                            maxRadius = len / 2;
                        }
                    }
                }
                else
                {
                    var arc = CMathHelper.GetArcFromBulge(tempVertexes[i].Position, tempVertexes[i + 1].Position, tempVertexes[i].Bulge, Vector3.UnitZ);
                    if (arc.Radius < maxRadius && arc.Radius > 0)
                    {
                        maxRadius = arc.Radius;
                    }
                }
            }

            return maxRadius;
        }

        /// <summary>
        /// 检查是否有铣坐标在板子内
        /// </summary>
        /// <param name="millingPoints"></param>
        /// <returns></returns>
        public static bool HasPointsInPanel(List<Vector3> millingPoints, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            return millingPoints.Exists(o => o.Y > panelMinY && o.Y < panelMaxY && o.X > panelMinX && o.X < panelMaxX);
        }

        /// <summary>
        /// 板子外面点
        /// </summary>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static bool JuglePointIsOutPanel(Vector3 vector, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double spacevalue = 0)
        {
            if (vector.X < panelMinX - spacevalue + 0.1 || vector.X > panelMaxX + spacevalue - 0.1)
            {
                return true;
            }

            if (vector.Y < panelMinY - spacevalue + 0.1 || vector.Y > panelMaxY + spacevalue - 0.1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 板子外面点，判断点到面的距离，取值-1表示不外面
        /// </summary>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static Tuple<OperatePlaneFlags, double> GetDistanceFromOutPos(Vector3 vector, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, OperatePlaneFlags sideFace = OperatePlaneFlags.None)
        {
            OperatePlaneFlags side = 0;
            double distance = -1;

            if (sideFace == OperatePlaneFlags.None || sideFace == OperatePlaneFlags.LeftFace)//左面
            {
                if (vector.X <= panelMinX + 5e-5)
                {
                    var t = panelMinX - vector.X;
                    if (t > distance)
                    {
                        distance = t;
                        side = OperatePlaneFlags.LeftFace;
                    }
                }
            }

            if (sideFace == OperatePlaneFlags.None || sideFace == OperatePlaneFlags.DownFace)//下面
            {
                if (vector.Y <= panelMinY + 5e-5)
                {
                    var t = panelMinY - vector.Y;
                    if (t > distance)
                    {
                        distance = t;
                        side = OperatePlaneFlags.DownFace;
                    }
                }
            }

            if (sideFace == OperatePlaneFlags.None || sideFace == OperatePlaneFlags.RightFace)//右面
            {
                if (vector.X >= panelMaxX - 5e-5)
                {
                    var t = vector.X - panelMaxX;
                    if (t > distance)
                    {
                        distance = t;
                        side = OperatePlaneFlags.RightFace;
                    }
                }
            }

            if (sideFace == OperatePlaneFlags.None || sideFace == OperatePlaneFlags.UpFace)//上面
            {
                if (vector.Y >= panelMaxY - 5e-5)
                {
                    var t = vector.Y - panelMaxY;
                    if (t > distance)
                    {
                        distance = t;
                        side = OperatePlaneFlags.UpFace;
                    }
                }
            }

            return new Tuple<OperatePlaneFlags, double>(side, distance);
        }

        /// <summary>
        /// 在计算刀位或者id点之后，检查下是否有z1坐标在限制的板子Z坐标下。
        /// </summary>
        /// <param name="machinePoints"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="machineFace"></param>
        public static void HasUnderZPoints(List<MachiningSpeedPoint> machinePoints, netToolLib.CTool tool, netCore.Model.GlobalProcessParamUtil paramStation, OperatePlaneFlags machineFace)
        {
            bool isEffect = false;
            double minZValue = 0;
            if (paramStation.AxisABOnlyRotateTool == 1 || paramStation.AxisABOnlyRotateTool == 2)
            {
                if (machinePoints.Count > 0)
                {
                    if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString())
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.SideTool)//立式铣刀
                        {
                            if (paramStation.MinZInSideForVerticalDic.ContainsKey(machineFace))
                            {
                                minZValue = paramStation.MinZInSideForVerticalDic[machineFace];
                                isEffect = true;
                            }
                        }
                        else//卧式铣刀
                        {
                            if (paramStation.MinZInSideForSideToolDic.ContainsKey(machineFace))
                            {
                                minZValue = paramStation.MinZInSideForSideToolDic[machineFace];
                                isEffect = true;
                            }
                        }
                    }
                    else if (tool.ToolType == "XSAW" || tool.ToolType == "YSAW")
                    {
                        if (paramStation.MinZInSideForVerticalDic.ContainsKey(machineFace))
                        {
                            minZValue = paramStation.MinZInSideForVerticalDic[machineFace];
                            isEffect = true;
                        }
                    }
                    else
                    {
                        if (paramStation.MinZInSideForSideToolDic.ContainsKey(machineFace))
                        {
                            minZValue = paramStation.MinZInSideForSideToolDic[machineFace];
                            isEffect = true;
                        }
                    }
                }
            }

            //同一个面被限制，就取最大的Z
            if (paramStation.MinZForToolsDic.ContainsKey(tool.Number))
            {
                if (!isEffect)
                {
                    if (paramStation.MinZForToolsDic.ContainsKey(tool.Number))
                    {
                        Dictionary<OperatePlaneFlags, Double> dict = paramStation.MinZForToolsDic[tool.Number];
                        if (dict.ContainsKey(machineFace))
                        {
                            minZValue = dict[machineFace];
                            isEffect = true;
                        }
                    }
                }
                else
                {
                    if (paramStation.MinZForToolsDic.ContainsKey(tool.Number))
                    {
                        Dictionary<OperatePlaneFlags, Double> dict = paramStation.MinZForToolsDic[tool.Number];

                        if (dict.ContainsKey(machineFace))
                        {
                            // Example: a face limit of -2 and a per-tool limit of 1 give 1, so a
                            // point at Z 0.5 then throws.
                            if (minZValue < dict[machineFace])
                            {
                                minZValue = dict[machineFace];
                            }
                        }
                    }
                }
            }

            // No limit found, or no points, lets the check pass silently.
            if (isEffect && machinePoints.Count > 0)
            {
                var minZ = machinePoints.Min(o => o.Point.Z);
                if (minZ < minZValue - 5e-5)
                {
                    throw new CamException(Localizer.LS("MatrixControl.UI.ToolsHasUnderMinZ", "刀具超出Z轴最低高度！") + "\r\n" + Localizer.LS("MatrixControl.UI.PleaseCheckUserParam", "请检查参数") + ":MinZInSideForVertical,MinZInSideForSideTool,MinZForTools", string.Empty);
                }
            }
        }
    }
}
