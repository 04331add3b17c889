/*
 * Turns a custom-shape parameter object into a BaseCustomDiagram for machining and display.
 * GetCustomDiagramFromParam deep-copies the parameters, sets identity and tool fields, and then
 * builds the geometry. ConvertToAbsolutePosition resolves the path points, ConverPositionToVertex
 * turns them into polyline vertices with fillet arcs computed by GetRealBulge, and rectangles and
 * round holes become milling and hole objects. Bounds and start and end points are then derived
 * from the polyline, template identifiers may override the generated ones, and the final ids are
 * written back into the copied parameters kept on the diagram. The HasSelectedTools overloads
 * check that tool numbers are filled in.
 */
using netDxf.Entities;
using netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netHoleModel;
using netDxf;
using netCore.netMap;
using System.Collections.ObjectModel;
using netModel.netHole;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Holds no fields; every method works only on its arguments and on the objects they reference.
    /// </summary>
    public class ParamToCustomDiagram
    {
        /// <summary>
        /// 由参数转换为自定义形状对象
        /// </summary>
        /// <param name="panel">板件对象</param>
        /// <param name="paramObj">参数对象</param>
        /// <param name="tempCustomDiagram">模板工艺卡的自定义形状对象</param>
        /// <returns>自定义形状对象</returns>
        public static BaseCustomDiagram GetCustomDiagramFromParam(CBasePanel panel, CCustomDiagramParam paramObj, BaseCustomDiagram tempCustomDiagram = null)
        {
            // A new diagram is built on each call; identity fields start from the parameters and
            // may be replaced by the template further down.
            BaseCustomDiagram customDiagram = new BaseCustomDiagram();

            // 参数值拷贝，防止其他地方修改对参数值引起联动
            CCustomDiagramParam paramCopy = ObjectHelper.DeepCopy(paramObj);

            // The unprocessed flag and ProcessStatus both derive from IsProcess, so the two stay
            // consistent.
            customDiagram.IsUnprocessed = !paramCopy.IsProcess;
            customDiagram.BindParentCamObj = false;

            // 基础参数
            if (!string.IsNullOrEmpty(paramCopy.MachineId))
            {
                customDiagram.GuIdCode = paramCopy.MachineId;
            }
            if (!string.IsNullOrEmpty(paramCopy.MachineIdClearEdge))
            {
                customDiagram.ClearEdgeGuId = paramCopy.MachineIdClearEdge;
            }

            // Without a template the diagram is its own parent and main parent; both lines read
            // GuIdCode, so the guid assignment above must come first.
            customDiagram.ParentGuIdCode = customDiagram.GuIdCode;

            customDiagram.ParentMainGuIdCode = customDiagram.GuIdCode;

            customDiagram.ParentSourceType = netModel.netG.CamObjectType.顶面绘制加工;

            customDiagram.OperatePlane = paramCopy.CurFace;

            customDiagram.MachineStyle = netModel.Enum.MachineStyleEnum.CustomDiagram;

            customDiagram.ProcessStatus = paramCopy.IsProcess ? ProcessFlags.VaildProcess : ProcessFlags.Unprocess;

            customDiagram.ToolNo = paramCopy.ToolNo;
            customDiagram.ToolNoClearEdge = paramCopy.ToolNoClearEdge;

            customDiagram.Depth = paramCopy.Depth;

            // The main tool number is added to ToolsList at most once, and only when it is not
            // empty.
            if (!string.IsNullOrEmpty(paramCopy.ToolNo) && !customDiagram.ToolsList.Contains(paramCopy.ToolNo))
            {
                customDiagram.ToolsList.Add(paramCopy.ToolNo);
            }

            // Geometry is built from the copy, and this call writes ids and corner points back
            // into the copy's rectangles and holes and sets IsClosed on the diagram.
            Tuple<List<LwPolylineVertex>, List<CBaseMilling>, List<CBaseHole>> coordinates = GetCustomDiagramVertexesForShowFromParam(paramCopy, panel, customDiagram);
            customDiagram.Vertexes = coordinates.Item1;
            customDiagram.RectangleVertexes = coordinates.Item2;
            customDiagram.Holes = coordinates.Item3;
            // Must run after Vertexes is assigned, because the bounds and the start and end points
            // are taken from the polyline vertices.
            GetCustomDiagramSpecialValue(customDiagram, paramCopy, panel);

            // A template's identifiers, parent links, source type and dust-cover flag override the
            // values set from the parameters, so a shape rebuilt against a template keeps the
            // template's ids.
            if (tempCustomDiagram != null)
            {
                customDiagram.GuIdCode = tempCustomDiagram.GuIdCode;
                customDiagram.ClearEdgeGuId = tempCustomDiagram.ClearEdgeGuId;
                customDiagram.ParentGuIdCode = tempCustomDiagram.ParentGuIdCode;
                customDiagram.ParentMainGuIdCode = tempCustomDiagram.ParentMainGuIdCode;
                customDiagram.BindParentCamObj = tempCustomDiagram.BindParentCamObj;
                customDiagram.ParentSourceType = tempCustomDiagram.ParentSourceType;
                customDiagram.DustCoverDisabled = tempCustomDiagram.DustCoverDisabled;
            }


            // A clear-edge id exists only while a clear-edge tool is set. Without that tool the id
            // is cleared; with it, a missing id (including an empty one taken from the template)
            // is replaced by a new 32-hex-digit guid in format N.
            if (string.IsNullOrEmpty(customDiagram.ToolNoClearEdge))
            {
                customDiagram.ClearEdgeGuId = "";
            }
            else
            {
                if (string.IsNullOrEmpty(customDiagram.ClearEdgeGuId))
                {
                    customDiagram.ClearEdgeGuId = Guid.NewGuid().ToString("N");
                }
            }

            // 记录guid
            paramCopy.MachineId = customDiagram.GuIdCode;
            // Writing the final ids into the copy makes the ParamObj stored on the diagram carry
            // the same ids as the diagram itself.
            paramCopy.MachineIdClearEdge = customDiagram.ClearEdgeGuId;
            paramCopy.ParentMachineId = customDiagram.ParentGuIdCode;

            customDiagram.ParamObj = paramCopy;

            return customDiagram;
        }


        /// <summary>
        /// 获取自定义形状图的绝对坐标
        /// </summary>
        /// <param name="customDiagramParam">自定义形状参数</param>
        /// <param name="panel">板件对象</param>
        /// <returns></returns>

        private static Tuple<List<LwPolylineVertex>, List<CBaseMilling>, List<CBaseHole>> GetCustomDiagramVertexesForShowFromParam(CCustomDiagramParam customDiagramParam, CBasePanel panel, BaseCustomDiagram baseCustomDiagram)
        {
            List<LwPolylineVertex> polylineVertices = new List<LwPolylineVertex>();
            List<CBaseMilling> customizeRectangles = new List<CBaseMilling>();
            List<CBaseHole> customHoles = new List<CBaseHole>();

            // With no path points, rectangles or holes, three empty lists are returned and
            // IsClosed is left as it was.
            if (customDiagramParam.CustomerPosCoors.Count == 0 && customDiagramParam.CustomerRectangles.Count == 0 &&
                customDiagramParam.CustomerHoles.Count == 0)
            {
                return new Tuple<List<LwPolylineVertex>, List<CBaseMilling>, List<CBaseHole>>(polylineVertices, customizeRectangles, customHoles);
            }

            List<CustomPosition> absoluteCoors = ConvertToAbsolutePosition(customDiagramParam.CustomerPosCoors, customDiagramParam.CoordinateMethod);
            // Hole centres lie at Z equal to the panel thickness on the bottom face and at 0
            // otherwise.
            double absoluteZ = customDiagramParam.CurFace == OperatePlaneFlags.BottomFace ? panel.Thickness : 0;

            // The path counts as closed only with more than two points whose first and last
            // positions are exactly equal; (0,0),(100,0),(0,0) qualifies, while two equal points
            // do not.
            baseCustomDiagram.IsClosed = (absoluteCoors.Count > 2 && Vector2.Equals(absoluteCoors.FirstOrDefault().Position, absoluteCoors.LastOrDefault().Position));
            polylineVertices = ConverPositionToVertex(absoluteCoors, baseCustomDiagram.IsClosed);
            #region 矩形数据
            // Each rectangle becomes a closed five-vertex outline around its centre: top-left,
            // top-right, bottom-right, bottom-left and back to top-left. For example, centre
            // (100,50) with XLength 40 and YLength 20 gives
            // (80,60),(120,60),(120,40),(80,40),(80,60).
            for (int i = 0; i < customDiagramParam.CustomerRectangles.Count; i++)
            {
                List<LwPolylineVertex> vertices = new List<LwPolylineVertex>()
                {
                    new LwPolylineVertex(customDiagramParam.CustomerRectangles[i].CenterPointX - customDiagramParam.CustomerRectangles[i].XLength / 2, customDiagramParam.CustomerRectangles[i].CenterPointY + customDiagramParam.CustomerRectangles[i].YLength / 2, 0),
                    new LwPolylineVertex(customDiagramParam.CustomerRectangles[i].CenterPointX + customDiagramParam.CustomerRectangles[i].XLength / 2, customDiagramParam.CustomerRectangles[i].CenterPointY + customDiagramParam.CustomerRectangles[i].YLength / 2, 0),
                    new LwPolylineVertex(customDiagramParam.CustomerRectangles[i].CenterPointX + customDiagramParam.CustomerRectangles[i].XLength / 2, customDiagramParam.CustomerRectangles[i].CenterPointY - customDiagramParam.CustomerRectangles[i].YLength / 2, 0),
                    new LwPolylineVertex(customDiagramParam.CustomerRectangles[i].CenterPointX - customDiagramParam.CustomerRectangles[i].XLength / 2, customDiagramParam.CustomerRectangles[i].CenterPointY - customDiagramParam.CustomerRectangles[i].YLength / 2, 0),
                    new LwPolylineVertex(customDiagramParam.CustomerRectangles[i].CenterPointX - customDiagramParam.CustomerRectangles[i].XLength / 2, customDiagramParam.CustomerRectangles[i].CenterPointY + customDiagramParam.CustomerRectangles[i].YLength / 2, 0)
                };
                CBaseMilling rectangle = new CBaseMilling();
                rectangle.Vertexes = vertices;
                rectangle.Depth = customDiagramParam.CustomerRectangles[i].Depth;

                if (!string.IsNullOrEmpty(customDiagramParam.CustomerRectangles[i].MachineId))
                {
                    rectangle.GuIdCode = customDiagramParam.CustomerRectangles[i].MachineId;
                }
                if (!string.IsNullOrEmpty(customDiagramParam.CustomerRectangles[i].MachineIdClearEdge))
                {
                    rectangle.ClearEdgeGuId = customDiagramParam.CustomerRectangles[i].MachineIdClearEdge;
                }
                // Follows the same clear-edge rule as the diagram: no clear-edge tools means no
                // id, otherwise the given id is kept or a new one is generated.
                if (customDiagramParam.CustomerRectangles[i].ToolNumsClearEdge == null || customDiagramParam.CustomerRectangles[i].ToolNumsClearEdge.Count == 0)
                {
                    rectangle.ClearEdgeGuId = "";
                }
                else
                {
                    if (string.IsNullOrEmpty(rectangle.ClearEdgeGuId))
                    {
                        rectangle.ClearEdgeGuId = Guid.NewGuid().ToString("N");
                    }
                }
              

                customizeRectangles.Add(rectangle);

                // Corner points and final ids are written back into the parameter rectangle, so
                // the stored parameters match the generated milling.
                customDiagramParam.CustomerRectangles[i].Points = vertices.Select(it => it.Position).ToList();
                customDiagramParam.CustomerRectangles[i].MachineId = rectangle.GuIdCode;
                customDiagramParam.CustomerRectangles[i].MachineIdClearEdge = rectangle.ClearEdgeGuId;
            }
            #endregion

            #region 铣圆数据

            foreach (CustomHole customHole in customDiagramParam.CustomerHoles)
            {
                CBaseHole hole = new CBaseHole
                {
                    CenterPoint = new Vector3(customHole.CenterPointX, customHole.CenterPointY, absoluteZ),
                    Diameter = customHole.Diameter,
                    Depth = customHole.Depth,
                    ToolNo = customHole.ToolNo,
                    IsSetTool = true,
                    OperatePlane = customDiagramParam.CurFace,
                    ParentSourceType = baseCustomDiagram.ParentSourceType
                };
                // The parameter hole records whatever GuIdCode the newly created CBaseHole
                // carries.
                customHole.MachineId = hole.GuIdCode;
                customHoles.Add(hole);
            }

            #endregion
            return new Tuple<List<LwPolylineVertex>, List<CBaseMilling>,List<CBaseHole>>(polylineVertices, customizeRectangles, customHoles);
        }
        /// <summary>
        /// 转换为绝对坐标系
        /// </summary>
        /// <param name="customerPosCoors"></param>
        /// <param name="coordinateMethod"></param>
        /// <returns></returns>
        public static List<CustomPosition> ConvertToAbsolutePosition(ObservableCollection<CustomPosition> customerPosCoors, int coordinateMethod)
        {
            // Mode 0 takes the points as they are through a copy; any other value is handled below
            // as relative input.
            List<CustomPosition> absoluteCoors = new List<CustomPosition>();

            // 是否相对坐标
            if (coordinateMethod == 0)
            {
                // 将当前坐标加到参数中
                absoluteCoors.AddRange(ObjectHelper.DeepCopyListByTransExp(customerPosCoors));
            }
            else
            {
                // Each point after the first is an offset from the previous absolute point, so
                // (10,10),(5,0),(0,5) becomes (10,10),(15,10),(15,15); the radius R is taken per
                // point and is not accumulated.
                for (int i = 0; i < customerPosCoors.Count; i++)
                {
                    if (i == 0)
                    {
                        // 加到参数中
                        absoluteCoors.Add(ObjectHelper.DeepCopyByTransExp(customerPosCoors[i]));
                    }
                    else
                    {

                        absoluteCoors.Add(new CustomPosition
                        {
                            ID = customerPosCoors[i].ID,

                            X = absoluteCoors[i - 1].X + customerPosCoors[i].X,

                            Y = absoluteCoors[i - 1].Y + customerPosCoors[i].Y,
                            R = customerPosCoors[i].R
                        });
                    }
                }
            }

            return absoluteCoors;
        }

        /// <summary>
        /// Builds vertices in path order. An inner point with a positive radius that fits becomes
        /// two vertices, the fillet start carrying the bulge and then the fillet end. The first
        /// point can only be filleted through the last point of a closed path.
        /// </summary>
        public static List<LwPolylineVertex> ConverPositionToVertex(List<CustomPosition> absoluteCoors, bool isClosed)
        {
            List<LwPolylineVertex> polylineVertices = new List<LwPolylineVertex>();

            for (int i = 0; i < absoluteCoors.Count; i++)
            {
                if (i == 0)
                {
                    // The first point is added without a bulge; on a closed path it may be
                    // replaced when the last point is handled.
                    polylineVertices.Add(new LwPolylineVertex(absoluteCoors[i].Position));
                }
                else if (i == (absoluteCoors.Count - 1))
                {
                    // The last point equals the first on a closed path, so its fillet uses the
                    // second-to-last point and point 1 as neighbours, unless one of them equals it.
                    CustomPosition prePosition = absoluteCoors.LastOrDefault();
                    if (isClosed && prePosition.R > 0 && !Vector2.Equals(prePosition.Position, absoluteCoors[absoluteCoors.Count - 2].Position) && !Vector2.Equals(prePosition.Position, absoluteCoors[1].Position))
                    {
                        // On a closed path the last corner's fillet runs onto the first edge, so
                        // its end point replaces the original first vertex and also ends the path,
                        // keeping start and end equal.
                        var result = GetRealBulge(absoluteCoors[absoluteCoors.Count - 2], prePosition, absoluteCoors[1], out bool success);
                        if (success)
                        {
                            polylineVertices.Add(new LwPolylineVertex(result.Item1, result.Item3));
                            polylineVertices.Add(new LwPolylineVertex(result.Item2));
                            // 去掉原来的首点
                            polylineVertices.RemoveAt(0);
                            // 添加新创建的首点
                            polylineVertices.Insert(0, new LwPolylineVertex(result.Item2));
                        }
                        else
                        {
                            // If the radius does not fit this corner, the sharp corner is kept.
                            polylineVertices.Add(new LwPolylineVertex(prePosition.Position));
                        }
                    }
                    else
                    {
                        polylineVertices.Add(new LwPolylineVertex(absoluteCoors[i].Position));

                    }
                }
                else
                {
                    // A point equal to the previous or next one gets no fillet, because the direction
                    // to that point would be zero length.
                    if (absoluteCoors[i].R > 0 && !Vector2.Equals(absoluteCoors[i].Position, absoluteCoors[i + 1].Position) && !Vector2.Equals(absoluteCoors[i].Position, absoluteCoors[i - 1].Position))
                    {
                        var result = GetRealBulge(absoluteCoors[i - 1], absoluteCoors[i], absoluteCoors[i + 1], out bool success);
                        if (success)
                        {
                            // The bulge goes on the fillet start vertex because a polyline bulge
                            // describes the segment from that vertex to the next one, which here
                            // is the arc to the fillet end.
                            polylineVertices.Add(new LwPolylineVertex(result.Item1, result.Item3));
                            polylineVertices.Add(new LwPolylineVertex(result.Item2));
                        }
                        else
                        {
                            // A degenerate angle or a radius too large for the adjacent edges
                            // leaves the sharp corner in place.
                            polylineVertices.Add(new LwPolylineVertex(absoluteCoors[i].Position));
                        }

                    }
                    else
                    {
                        polylineVertices.Add(new LwPolylineVertex(absoluteCoors[i].Position));
                    }
                }
            }
            return polylineVertices;
        }

        /// <summary>
        /// The bounding box uses only the polyline vertices, not rectangles or holes; with no
        /// vertices the X and Y bounds stay 0 and no start or end point is set.
        /// </summary>
        private static void GetCustomDiagramSpecialValue(BaseCustomDiagram customDiagram, CCustomDiagramParam customDiagramParam, CBasePanel panel)
        {
            double xMin = 0;
            double xMax = 0;
            double yMin = 0;
            double yMax = 0;
            double zMin = 0;
            double zMax = 0;
            if (customDiagram.Vertexes.Count > 0)
            {
                xMin = customDiagram.Vertexes.Min(o => o.Position.X);
                xMax = customDiagram.Vertexes.Max(o => o.Position.X);
                yMin = customDiagram.Vertexes.Min(o => o.Position.Y);
                yMax = customDiagram.Vertexes.Max(o => o.Position.Y);
                zMin = customDiagram.Vertexes.Min(o => o.Z);
                zMax = customDiagram.Vertexes.Max(o => o.Z);
                // Start and end Z sit at the cutting depth measured from the worked face:
                // thickness 18 and depth 5 give 13 on the bottom face and 5 otherwise.
                double Zcoor = customDiagramParam.CurFace == OperatePlaneFlags.BottomFace ? panel.Thickness - customDiagramParam.Depth : customDiagramParam.Depth;

                customDiagram.StartPoint = new Vector3(customDiagram.Vertexes.FirstOrDefault().Position.X, customDiagram.Vertexes.FirstOrDefault().Position.Y, Zcoor);
                customDiagram.EndPoint = new Vector3(customDiagram.Vertexes.LastOrDefault().Position.X, customDiagram.Vertexes.LastOrDefault().Position.Y, Zcoor);
            }

            // Z bounds run from 0 to the thickness minus the diagram depth regardless of the
            // vertex values; thickness 18 and depth 5 give 0 to 13.
            zMin = 0;
            zMax = panel.Thickness - customDiagram.Depth;
            customDiagram.XMin = xMin;
            customDiagram.YMin = yMin;
            customDiagram.ZMin = zMin;
            customDiagram.XMax = xMax;
            customDiagram.YMax = yMax;
            customDiagram.ZMax = zMax;
        }

        /// <summary>
        /// 根据当前点获取圆弧线段所需参数
        /// </summary>
        /// <param name="prePosition"></param>
        /// <param name="curPostion"></param>
        /// <param name="nextPostion"></param>
        /// <param name="isVaild"></param>
        /// <returns></returns>
        public static Tuple<Vector2, Vector2, double> GetRealBulge(CustomPosition prePosition, CustomPosition curPostion, CustomPosition nextPostion, out bool isVaild)
        {
            /*
             *      *-------*
             *     / p2     \
             *    /         p3
             *   / p1
             * -*--------*-----------*
             *              p4
             * p0(prePosition), p1(curPosition), p2(nextPosition)
            */
            Vector2 p0 = prePosition.Position;
            // p1 is the corner being rounded; p0 and p4 are its neighbouring points.
            Vector2 p1 = curPostion.Position;
            Vector2 p4 = nextPostion.Position;

            // p1指向p0和p2的向量
            Vector2 dir1 = p0 - p1;
            Vector2 dir2 = p4 - p1;

            // 计算角度
            double included_angle = Vector2.AngleBetween(dir1, dir2);

            // An angle within the 5e-05 tolerance means both neighbours lie in the same direction,
            // so no fillet exists; the out flag is false and the returned vectors are directions,
            // not positions.
            if (included_angle <= 5e-05)
            {
                isVaild = false;
                return Tuple.Create(dir1, dir2, 0d);
            }

            double newbulge = 0;
            // The distance from the corner to each tangent point is R / tan(angle/2). A 90 degree
            // corner with R 10 gives 10, so both edges must be at least that long, within
            // tolerance, or the fillet is rejected.
            double dis = curPostion.R / Math.Tan(included_angle / 2);
            if (dis > dir1.Modulus() + 5e-05 || dis > dir2.Modulus() + 5e-05)
            {
                isVaild = false;
                return Tuple.Create(dir1, dir2, 0d);
            }

            // p21 and p22 are the tangent points on the edges towards the previous and the next
            // point.
            Vector2 p21 = p1 + dis * Vector2.Normalize(dir1);
            Vector2 p22 = p1 + dis * Vector2.Normalize(dir2);
            // A bulge is the tangent of a quarter of the arc sweep, and a fillet sweeps pi minus
            // the corner angle; a 90 degree corner gives tan(pi/8), about 0.414.
            newbulge = Math.Tan((Math.PI - included_angle) / 4);

            // The bulge is negated when p21, p22 and the corner run anticlockwise, so that the arc
            // curves towards the corner point rather than away from it.
            if (GeoMathUtil.IsPolygonAntiClockWise(new List<Vector2>() { p21, p22, p1 }))
                newbulge = -newbulge;


            isVaild = true;
            return Tuple.Create(p21, p22, newbulge);
        }

        /// <summary>
        /// 判断参数中是否已经选择了铣刀
        /// </summary>
        /// <param name="customDiagramParam"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(CCustomDiagramParam customDiagramParam)
        {
            // Null, empty and whitespace-only tool numbers all count as not selected.
            if (string.IsNullOrEmpty(customDiagramParam.ToolNo?.Trim()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断参数中是否已经选择了铣刀
        /// </summary>
        /// <param name="customRectangles"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(List<CustomRectangle> customRectangles)
        {
            // Every rectangle needs a non-blank tool number; one blank entry fails the whole list,
            // and an empty list passes.
            foreach (CustomRectangle it in customRectangles)
            {
                if (string.IsNullOrEmpty(it.ToolNo?.Trim()))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool HasSelectedTools(List<CustomHole> customHoles)
        {
            foreach (var it in customHoles)
            {
                // Uses the same rule as for rectangles: one blank tool number fails the list, and
                // an empty list returns true.
                if (string.IsNullOrEmpty(it.ToolNo?.Trim()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 判断参数中是否已经选择了铣刀
        /// </summary>
        /// <param name="customDiagram"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(BaseCustomDiagram customDiagram)
        {
            // A null diagram returns true, and the tool number is not trimmed here, so only a null
            // or empty string fails.
            if (customDiagram != null && string.IsNullOrEmpty(customDiagram.ToolNo))
            {
                return false;
            }

            return true;
        }
    }
}
