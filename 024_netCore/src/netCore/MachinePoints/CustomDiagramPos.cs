/*
 * Builds tool paths for a custom-shape feature from its polyline vertices, the tool and the panel
 * data. Both GetMachiningSpeedPoints overloads derive a retract height and a cutting height from
 * the tool's operate plane, the panel thickness, the tool's safe distance and the feature depth.
 * They then choose a strategy: a direct follow of the polyline through
 * GetMachiningSpeedPointsForMiddle or, for closed shapes, one of the InternalMillingHelper
 * routines picked by MachineStyleEnum. GetMachiningSpeedPointsForMiddle lays the polyline at the
 * cutting height and brackets it with quick moves at the retract height above the first and last
 * vertex.
 */
using netDxf;
using netDxf.Entities;
using netG;
using netCore.netMap;
using netCore.Util;
using netDxf.Tables;
using netModel;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using netModel.Enum;
using netCore.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using DXFLayer = netDxf.Tables.Layer;
namespace netCore.MachinePoints
{
    // 以转换节点数据作为源数据
    // 产生加工点数据

    public class CustomDiagramPos
    {
        /// <summary>
        /// Instance field; the static methods here take the style as a parameter and do not read
        /// it.
        /// </summary>
        public MachineStyleEnum machineStyle;
        /// <summary>
        /// 获得异型的刀路
        /// </summary>
        /// <param name="customDiagram"></param>
        /// <param name="panelSimple"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="panelOutLinePoints"></param>
        /// <param name="MachineStyle"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(BaseCustomDiagram customDiagram,
            PanelSimpleForRotate panelSimple,
            CTool tool,
            GlobalProcessParamUtil paramStation,
            List<Vector3> panelOutLinePoints, MachineStyleEnum MachineStyle)
        {

            CCustomDiagramParam ParamObj = customDiagram.ParamObj;
            double thickness = panelSimple.Thickness;
            double maxX = panelSimple.MaxX;
            double minX = panelSimple.MinX;
            double maxY = panelSimple.MaxY;
            double minY = panelSimple.MinY;
            double xLength = panelSimple.Length;
            double yWidth = panelSimple.Width;

            double machiningDiametor = tool.Diameter;//机床正在使用的铣刀直径
            int oneKindOfMillingNum = tool.Number; //机床正在使用的铣刀个数
            double millingModelSafeDistance = tool.SafeDist;//机床正在使用的铣刀安全距离
            List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();//返回的加工点

            // An empty vertex list returns an empty path before polyline[0] is read below.
            if (customDiagram.Vertexes.Count < 1)
            {
                return machiningSpeedPoints;
            }
            // With 上操作 the retract height is thickness plus safe distance and the cut height is
            // thickness minus depth; otherwise they are minus the safe distance and plus the
            // depth. With thickness 18, safe distance 5 and depth 6 that gives 23 and 12 for 上操作,
            // and -5 and 6 otherwise.
            Vector3 upZCoor = tool.OperatePlane == OperatePlaneFlags.上操作 ? new Vector3(0, 0, thickness + millingModelSafeDistance) : new Vector3(0, 0, -millingModelSafeDistance);
            Vector3 customerZCoor = tool.OperatePlane == OperatePlaneFlags.上操作 ? new Vector3(0, 0, thickness - ParamObj.Depth) : new Vector3(0, 0, ParamObj.Depth);

            
            // MachiningMethod 1 always takes the direct polyline path, whether the shape is closed
            // or open.
            if (ParamObj.MachiningMethod == 1)
            {
                machiningSpeedPoints = GetMachiningSpeedPointsForMiddle(customDiagram.Vertexes
                    , customerZCoor, upZCoor);
            }
            else
            {
                List<Vector3> polyline = GeoMapHelper.LwPolylineToPolyline(customDiagram.Vertexes);
                // A shape counts as closed when its first and last converted points lie within 0.1
                // of each other; only closed shapes reach the InternalMillingHelper calls.
                if (Vector3.Distance(polyline[0], polyline[polyline.Count - 1]) < 0.1)//封闭形状
                {//内铣和清角时,是相同的刀路
                    // 重合点 calls GetClearAngleMachiningPoints with half the diagram's own tool
                    // diameter, 角度 calls GetRouterMillingInsideMachiningPoints with the converted
                    // polyline, and any other style leaves the path empty.
                    if (MachineStyle == MachineStyleEnum.重合点)//内铣
                    {
                        machiningSpeedPoints = InternalMillingHelper.GetClearAngleMachiningPoints(customDiagram.Vertexes, ParamObj.Depth
                            , thickness, xLength, yWidth, customDiagram.ToolDiameter / 2, tool, paramStation, panelOutLinePoints,ParamObj);
                    }
                    else if (MachineStyle == MachineStyleEnum.角度) //清角
                    {
                        machiningSpeedPoints = InternalMillingHelper.GetRouterMillingInsideMachiningPoints(polyline, ParamObj.Depth
                        , thickness, xLength, yWidth, tool, paramStation, panelOutLinePoints, ParamObj);
                    }
                }
                else //不封闭形状
                {
                    // An open shape falls back to the direct path at the cutting height.
                    machiningSpeedPoints = GetMachiningSpeedPointsForMiddle(customDiagram.Vertexes
                    , customerZCoor, upZCoor);//不封闭的形状不能做内铣和清角
                }



            }
            return machiningSpeedPoints;
        }
        /// <summary>
        /// 获得异型的刀路
        /// </summary>
        /// <param name="vertexes"></param>
        /// <param name="ParamObj"></param>
        /// <param name="panelSimple"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="panelOutLinePoints"></param>
        /// <param name="MachineStyle"></param>
        /// <param name="depth"></param>
        /// <param name="isAttachRectangleClearEdge"></param>
        /// <param name="toolDiameterOld"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(List<LwPolylineVertex> vertexes,
            CCustomDiagramParam ParamObj,
            PanelSimpleForRotate panelSimple,
            CTool tool,
            GlobalProcessParamUtil paramStation,
            List<Vector3> panelOutLinePoints, MachineStyleEnum MachineStyle, double depth, bool isAttachRectangleClearEdge,double toolDiameterOld=0)
        {

            // This overload takes the vertices and parameters directly, with an explicit depth, a
            // flag and an earlier tool diameter in place of a BaseCustomDiagram.
            double thickness = panelSimple.Thickness;
            double maxX = panelSimple.MaxX;
            double minX = panelSimple.MinX;
            double maxY = panelSimple.MaxY;
            double minY = panelSimple.MinY;
            double xLength = panelSimple.Length;
            double yWidth = panelSimple.Width;

            double machiningDiametor = tool.Diameter;//机床正在使用的铣刀直径
            int oneKindOfMillingNum = tool.Number; //机床正在使用的铣刀个数
            double millingModelSafeDistance = tool.SafeDist;//机床正在使用的铣刀安全距离
            List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();//返回的加工点

            if (vertexes.Count < 1)
            {
                return machiningSpeedPoints;
            }
            Vector3 upZCoor = tool.OperatePlane == OperatePlaneFlags.上操作 ? new Vector3(0, 0, thickness + millingModelSafeDistance) : new Vector3(0, 0, -millingModelSafeDistance);
            Vector3 customerZCoor = tool.OperatePlane == OperatePlaneFlags.上操作 ? new Vector3(0, 0, thickness - ParamObj.Depth) : new Vector3(0, 0, ParamObj.Depth);


            // When isAttachRectangleClearEdge is true, MachiningMethod 1 no longer forces the
            // direct path, so closed shapes can still reach the style branches.
            if (ParamObj.MachiningMethod == 1&&!isAttachRectangleClearEdge)
            {
                machiningSpeedPoints = GetMachiningSpeedPointsForMiddle(vertexes
                    , customerZCoor, upZCoor);
            }
            else
            {
                List<Vector3> polyline = GeoMapHelper.LwPolylineToPolyline(vertexes);
                if (Vector3.Distance(polyline[0], polyline[polyline.Count - 1]) < 0.1)//封闭形状
                {//内铣和清角时,是相同的刀路
                    if (MachineStyle == MachineStyleEnum.重合点)//内铣
                    {
                        // The radius passed is toolDiameterOld / 2, which is 0 when the caller
                        // leaves the default.
                        machiningSpeedPoints = InternalMillingHelper.GetClearAngleMachiningPoints(vertexes, ParamObj.Depth
                            , thickness, xLength, yWidth, toolDiameterOld/2, tool, paramStation, panelOutLinePoints, ParamObj);
                    }
                    else if (MachineStyle == MachineStyleEnum.贴框子)//贴框子
                    {
                        // 贴框子 calls the same helper as 重合点 but passes the depth argument in place
                        // of ParamObj.Depth.
                        machiningSpeedPoints = InternalMillingHelper.GetClearAngleMachiningPoints(vertexes, depth
                            , thickness, xLength, yWidth, toolDiameterOld / 2 , tool, paramStation, panelOutLinePoints, ParamObj);
                    }else if (MachineStyle == MachineStyleEnum.角度) //清角
                    {
                        // 角度 works on the converted polyline rather than on the raw vertices.
                        machiningSpeedPoints = InternalMillingHelper.GetRouterMillingInsideMachiningPoints(polyline, ParamObj.Depth
                        , thickness, xLength, yWidth, tool, paramStation, panelOutLinePoints, ParamObj);
                    }
                    
                }
                else //不封闭形状
                {
                    // An open shape ignores MachineStyle and gets the direct path.
                    machiningSpeedPoints = GetMachiningSpeedPointsForMiddle(vertexes
                    , customerZCoor, upZCoor);//不封闭的形状不能做内铣和清角
                }



            }
            return machiningSpeedPoints;
        }
        /// <summary>
        /// Only the Z values of zCoor and upZCoorForO are used. The result is a retract point, then
        /// every polyline point as an Other move, then a second retract point.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsForMiddle(List<LwPolylineVertex> vertexs
            , Vector3 zCoor, Vector3 upZCoorForO)
        {
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            List<Vector3> polyline = GeoMapHelper.LwPolylineToPolyline(vertexs);
            // Each converted point gets its Z replaced with the cut height before it is added, so
            // any Z from the conversion is discarded.
            polyline.ForEach(p =>
            {
                p.Z = zCoor.Z;
                machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.Other));
            });

            // The entry point is a quick move at retract height over the first vertex's X and Y,
            // inserted at index 0 so that it comes before every cutting point.
            Vector3 upPoint = new Vector3(vertexs.FirstOrDefault().Position.X, vertexs.FirstOrDefault().Position.Y, upZCoorForO.Z);
            machinePositions.Insert(0, new MachiningSpeedPoint(upPoint, SpeedType.QuickMove));

            Vector3 upPoint1 = new Vector3(vertexs.LastOrDefault().Position.X, vertexs.LastOrDefault().Position.Y, upZCoorForO.Z);


            // A matching quick move at retract height over the last vertex closes the path.
            machinePositions.Add(new MachiningSpeedPoint(upPoint1, SpeedType.QuickMove));
            return machinePositions;
        }
    }
}
