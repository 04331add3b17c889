/*
 * Builds a custom-contour machining model for a panel from entered parameters, and supplies
 * helpers used around that model. GetCustomDiagramFromParam works on the object returned by
 * ObjectHelper.DeepCopy. It turns the entered points (relative or absolute) into absolute
 * positions, puts them in anticlockwise order, and expands corners that have a radius into
 * arc-start and arc-end vertices carrying a bulge. Rectangles become closed outlines paired with
 * their depth, and entered holes become CBaseHole objects on the operated face. Extents and
 * start/end points are then derived from those vertices. Other helpers shift all geometry when the
 * datum face changes, check tool selection and list machining types.
 */
using netCore.netMap;
using netCore.netMap.netBaseMap.geoText;
using netCore.netMap.Ultility;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netBaseModel.netSetting;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netModel.netHole.HoleSlotSundries;
using netModel.netHoleManagement;
using netModel.Utilty;
using netTable;
using netToolLib;
using serialize.Ncx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ToolParaManagement;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Log;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Stateless static helpers: every method works only on the objects passed in, and several of
    /// them write results back into those objects.
    /// </summary>
    public class ParamToCustomDiagram
    {
        /// <summary>
        /// 根据原始XML录入参数形成异形模型
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramObj"></param>
        /// <returns></returns>
        public static BaseCustomDiagram GetCustomDiagramFromParam(CBasePanel panel, CCustomDiagramParam paramObj, BaseCustomDiagram tempCustomDiagram = null)
        {
            BaseCustomDiagram newModel = new BaseCustomDiagram();
            var originalParam = (CCustomDiagramParam)ObjectHelper.DeepCopy(paramObj);

            //根据客户端传来的录入参数 来初始化对象
            newModel.IsUnprocessed = !originalParam.IsProcess;
            // False by default; it is only set to true by copying it from tempCustomDiagram.
            newModel.BindParentCamObj = false;
            if (!string.IsNullOrEmpty(originalParam.MachineId))
            {
                //预览模式下的板件对象
                newModel.GuIdCode = newModel.GuIdCode;
            }
            // A diagram built without a template is its own parent and main parent, so both parent
            // ids equal GuIdCode.
            newModel.ParentGuIdCode = newModel.GuIdCode;
            newModel.ParentMainGuIdCode = newModel.GuIdCode;
            newModel.ParamObj = originalParam;
            newModel.OperatePlane = originalParam.CurFace;
            newModel.MachineStyle = MachineStyleEnum.TwoCustomDlg;//这个反射类中 此字段是没有初始化的 因此把类型信息通过新对象传递给前端
            // Kept consistent with IsUnprocessed: IsProcess true gives WaitProcess, otherwise
            // NoProcess.
            newModel.ProcessStatus = originalParam.IsProcess ? ProcessFlags.WaitProcess : ProcessFlags.NoProcess;
            newModel.ToolNo = originalParam.ToolNo;
            newModel.ToolNoClearEdge = originalParam.ToolNoClearEdge;
            newModel.Depth = originalParam.Depth;
            // Only the main ToolNo is recorded in ToolsList, and only once; ToolNoClearEdge is
            // stored on the model but not added to this list.
            if (!string.IsNullOrEmpty(originalParam.ToolNo))
            {
                if (!newModel.ToolsList.Contains(originalParam.ToolNo))
                {
                    newModel.ToolsList.Add(originalParam.ToolNo);
                }
            }
            // Besides returning the geometry, this call sets newModel.IsClosed and writes
            // rectangle Points back into originalParam.CustomerRectangles.
            var VerticesAndHoles = GetCustomDiagramVertexesForShowFromParam(originalParam, panel, newModel);
            newModel.Vertexes = VerticesAndHoles.Item1;
            newModel.RectangleVertexes = VerticesAndHoles.Item2;
            newModel.Holes = VerticesAndHoles.Item3;
            // Must run after Vertexes and Depth are assigned, because extents, start/end points
            // and ZMax are read from them.
            GetCustomDiagramSpecialValue(newModel, originalParam, panel);
            // With a template, geometry still comes from the new parameters, but identity, parent
            // links, binding flag and parent source type are taken from the template.
            if (tempCustomDiagram != null)
            {
                newModel.GuIdCode = tempCustomDiagram.GuIdCode;
                newModel.ParentGuIdCode = tempCustomDiagram.ParentGuIdCode;
                newModel.ParentMainGuIdCode = tempCustomDiagram.ParentMainGuIdCode;
                newModel.BindParentCamObj = tempCustomDiagram.BindParentCamObj;
                newModel.ParentSourceType = tempCustomDiagram.ParentSourceType;
            }

            // Writes the final ids into the parameter object stored as ParamObj, so it points at
            // this model's GuIdCode and parent, including ids taken from a template.
            originalParam.MachineId = newModel.GuIdCode;
            originalParam.ParentMachineId = newModel.ParentGuIdCode;
            return newModel;
        }
        /// <summary>
        /// 获取异形模型的关键属性 如 XMin XMax  闭合异形模型的起始终止点 
        /// 移动复制功能 也会考虑到 基准面变化导致的 点位变换问题  因此会调用此函数 因此 此函数需 清除原始XML的属性信息
        /// </summary>
        /// <param name="customDiagramParam"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        private static Tuple<List<LwPolylineVertex>,
            List<Tuple<double,        //深度
                List<LwPolylineVertex>//轮廓的闭合边界线
                >
             >,
            List<CBaseHole>
            > GetCustomDiagramVertexesForShowFromParam(CCustomDiagramParam customDiagramParam, CBasePanel panel, BaseCustomDiagram baseCustomDiagram)
        {
            //根据XML录入参数 形成矩阵单元组数据 显示在界面上
            //先默认赋值
            List<LwPolylineVertex> vertices = new List<LwPolylineVertex>();
            // Each item pairs one rectangle's Depth with its closed outline of five vertices.
            List<Tuple<double, List<LwPolylineVertex>>> rectangleVertexes = new List<Tuple<double, List<LwPolylineVertex>>>();
            List<CBaseHole> holes = new List<CBaseHole>();

            // With no points, rectangles or holes, three empty lists are returned and
            // baseCustomDiagram.IsClosed is left untouched.
            if (customDiagramParam.CustomerPosCoors.Count == 0
                && customDiagramParam.CustomerRectangles.Count == 0
                && customDiagramParam.CustomerHoles.Count == 0)
            {
                return new Tuple<List<LwPolylineVertex>, List<Tuple<double, List<LwPolylineVertex>>>, List<CBaseHole>>(vertices, rectangleVertexes, holes);
            }

            //计算绝对坐标系下的 位置参数 保持录入模式为相对坐标 但是也能 计算或获取绝对坐标
            var absoluteCoors = ConvertToAbsolutePosition(customDiagramParam.CustomerPosCoors, customDiagramParam.CoordinateMethod);

            //Z坐标
            double deep = customDiagramParam.CurFace == OperatePlaneFlags.Front ? panel.Thickness : 0;

            //判断是否是逆时针方向
            bool isPolygonAntiClockWise = GeoMathUtil.IsPolygonAntiClockWise(absoluteCoors.Select(it => it.Position).ToList());
            //若是顺时针排布值参与运算，同小孔输入的逻辑处理一致
            if (!isPolygonAntiClockWise)
            {
                // Reversal makes the list anticlockwise, but the flag passed on below stays false.
                // ConverPositionToVertex then takes the closing corner from the first element,
                // which after reversal is the originally last point. Either way, the closing
                // radius comes from the last point entered.
                absoluteCoors.Reverse();
            }
            // Closed means more than two points and a last point whose Position equals the first;
            // a triangle entered as A, B, C, A counts, while A, B, C does not.
            baseCustomDiagram.IsClosed = //绝对坐标集合中大于2个点 且 第一个点与最后一个点重合
                absoluteCoors.Count > 2
                && Vector2.Equals(absoluteCoors.FirstOrDefault().Position,
                                    absoluteCoors.LastOrDefault().Position);

            //下述处理逻辑是为了兼容红派异形的矩阵集合匹配
            vertices = ConverPositionToVertex(absoluteCoors, baseCustomDiagram.IsClosed, isPolygonAntiClockWise);
            //获取矩形阵列轮廓的点
            var deepCopyList = (List<CustomRectangle>)ObjectHelper.DeepCopyListByTransExp(customDiagramParam.CustomerRectangles);
            // Corners run from (cx − w/2, cy + h/2) round to the same point again, with Z = 0.
            // Example: centre (100, 50), XLength 40, YLength 20 gives (80,60), (120,60), (120,40),
            // (80,40), (80,60).
            for (int i = 0; i < deepCopyList.Count; i++)
            {
                List<LwPolylineVertex> pointList = new List<LwPolylineVertex>
                    {
                        new LwPolylineVertex(deepCopyList[i].CenterPointX - (deepCopyList[i].XLength / 2),deepCopyList[i].CenterPointY + (deepCopyList[i].YLength / 2), 0),
                        new LwPolylineVertex(deepCopyList[i].CenterPointX + (deepCopyList[i].XLength / 2),deepCopyList[i].CenterPointY + (deepCopyList[i].YLength / 2), 0),
                        new LwPolylineVertex(deepCopyList[i].CenterPointX + (deepCopyList[i].XLength / 2),deepCopyList[i].CenterPointY - (deepCopyList[i].YLength / 2), 0),
                        new LwPolylineVertex(deepCopyList[i].CenterPointX - (deepCopyList[i].XLength / 2),deepCopyList[i].CenterPointY - (deepCopyList[i].YLength / 2), 0),
                        new LwPolylineVertex(deepCopyList[i].CenterPointX - (deepCopyList[i].XLength / 2),deepCopyList[i].CenterPointY + (deepCopyList[i].YLength / 2), 0)
                    };
                // The depth comes from the copy, which is read only here, so the depth and corner
                // values are those the entered rectangle had when the copy was made.
                rectangleVertexes.Add(new Tuple<double, List<LwPolylineVertex>>(deepCopyList[i].Depth, pointList));
                // Writes the corner positions back to the entered rectangle at the same index,
                // which relies on the copy keeping the original count and order.
                customDiagramParam.CustomerRectangles[i].Points = pointList.Select(it => it.Position).ToList();
            }
            //获取小孔 也只是通过那两个点位 通过映射到Holes属性里
            List<CustomHole> deepCopyHoleList = new List<CustomHole>();
            // Each entered hole becomes one CBaseHole; order is preserved and no duplicates are
            // removed.
            deepCopyHoleList.AddRange((List<CustomHole>)ObjectHelper.DeepCopyListByTransExp(customDiagramParam.CustomerHoles));
            foreach (CustomHole customHole in deepCopyHoleList)
            {
                // Hole centres sit at Z = panel thickness on the Front face and Z = 0 otherwise;
                // each hole keeps its own diameter, depth and tool, and IsSetTool is set to true.
                CBaseHole hole = new CBaseHole
                {
                    CenterPoint = new Vector3(customHole.CenterPointX, customHole.CenterPointY, deep),
                    Diameter = customHole.Diameter,
                    Depth = customHole.Depth,
                    ToolNo = customHole.ToolNo,
                    IsSetTool = true,
                    OperatePlane = customDiagramParam.CurFace
                };
                holes.Add(hole);
            }
            return new Tuple<List<LwPolylineVertex>, List<Tuple<double, List<LwPolylineVertex>>>, List<CBaseHole>>(vertices, rectangleVertexes, holes);
        }

        /// <summary>
        /// 根据相对位置生成绝对位置
        /// </summary>
        /// <param name="customerPosCoors"></param>
        /// <param name="coordinateMethod"></param>
        /// <returns></returns>
        public static List<CustomPosition> ConvertToAbsolutePosition(ObservableCollection<CustomPosition> customerPosCoors, int coordinateMethod)
        {
            List<CustomPosition> absoluteCoors = new List<CustomPosition>();
            // A coordinateMethod of 0 means absolute positions; any other value is treated as
            // relative.
            if (coordinateMethod == 0)
            {//绝对坐标
                absoluteCoors.AddRange((List<CustomPosition>)ObjectHelper.DeepCopyListByTransExp(customerPosCoors));
            }
            else
            {//相对坐标
                // In relative mode the first point is taken as is, and each later point adds its X
                // and Y to the previous absolute point. Example: (10,0), (5,5), (0,−5) gives
                // (10,0), (15,5), (15,0).
                for (int i = 0; i < customerPosCoors.Count; i++)
                {
                    if (i == 0)
                    {
                        absoluteCoors.Add((CustomPosition)ObjectHelper.DeepCopyByTransExp(customerPosCoors[i]));
                    }
                    else
                    {
                        // Only ID, X, Y and R are set on the later points; R is carried over
                        // unchanged.
                        absoluteCoors.Add(new CustomPosition()
                        {
                            ID = customerPosCoors[i].ID,
                            X = absoluteCoors[i - 1].X + customerPosCoors[i].X,
                            Y = absoluteCoors[i - 1].Y + customerPosCoors[i].Y,
                            R = customerPosCoors[i].R//return的时候做了判断
                        });
                    }
                }
            }
            return absoluteCoors;
        }
        /// <summary>
        /// 将CustomPosition转化为Vertex ,其中LwPolylineVertex的 属性Position = CustomPosition的属性Position;
        ///                                 LwPolylineVertex的 属性 Blug = 圆弧的高度 半径的
        /// </summary>
        /// <param name="absoluteCoors"></param>
        /// <param name="isClosed"></param>
        /// <param name="isPolygonAntiClockWise"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> ConverPositionToVertex(List<CustomPosition> absoluteCoors, bool isClosed, bool isPolygonAntiClockWise)
        {
            // Output can be longer than the input: each corner rounded successfully adds two
            // vertices, the arc start carrying the bulge and the arc end with the default bulge.
            List<LwPolylineVertex> vertices = new List<LwPolylineVertex>();
            for (int i = 0; i < absoluteCoors.Count; i++)
            {
                // The first point is never rounded here; a closed outline's first corner is
                // handled when the loop reaches the last point.
                if (i == 0)
                {
                    //所有情况 顶点第一个都是普通直线 下一个才判断
                    vertices.Add(new LwPolylineVertex(absoluteCoors[i].Position));
                }
                else if (i == absoluteCoors.Count - 1)
                {
                    // For a closed outline the last and first points share a position, so this
                    // only picks whose R is used for the closing corner.
                    CustomPosition curPostion;
                    if (isPolygonAntiClockWise)
                    {//逆时针 也就是逆路
                        curPostion = absoluteCoors.LastOrDefault();
                    }
                    else
                    {//顺时针 也就是顺路
                        curPostion = absoluteCoors.FirstOrDefault();
                    }
                    // The closing corner is formed by the second-to-last point, the closing point
                    // and absoluteCoors[1], because index 0 repeats the closing point. IsClosed
                    // guarantees at least three points, so these indices exist.
                    if (isClosed && curPostion.R > 0)
                    {
                        //判断是不是距离够?否则就是普通的直线
                        var bulgeResult = GetRealBulge(absoluteCoors[absoluteCoors.Count - 2], curPostion, absoluteCoors[1], out var isValid);
                        if (isValid)
                        {
                            // The arc start with bulge and the arc end finish the outline, and the
                            // first vertex is replaced by the arc end. The polyline then starts
                            // and ends at the same point, where the rounded corner ends.
                            vertices.Add(new LwPolylineVertex(bulgeResult.Item1, bulgeResult.Item3));
                            vertices.Add(new LwPolylineVertex(bulgeResult.Item2));
                            //补加一个属性 是用于描述的 但从三维场景上终点在哪没有任何影响
                            vertices.RemoveAt(0);
                            vertices.Insert(0, new LwPolylineVertex(bulgeResult.Item2));
                        }
                        else
                        {
                            // If the radius cannot fit, the closing point is kept as a sharp
                            // corner.
                            vertices.Add(new LwPolylineVertex(curPostion.Position));
                        }
                    }
                    else
                    {
                        // An open outline, or a closing point with no radius, ends exactly at the
                        // last point.
                        vertices.Add(new LwPolylineVertex(absoluteCoors[i].Position));
                    }
                }
                else
                {
                    //第三种情况，非第一个，非尾节点
                    //使用重合点的时候
                    if (absoluteCoors[i].R > 0 && !Vector2.Equals(absoluteCoors[i].Position, absoluteCoors[i + 1].Position))
                    {
                        var bulgeResult = GetRealBulge(absoluteCoors[i - 1], absoluteCoors[i], absoluteCoors[i + 1], out var isValid);
                        //判断给定的三个点能否生成合法bulge
                        if (isValid)
                        {
                            vertices.Add(new LwPolylineVertex(bulgeResult.Item1, bulgeResult.Item3));
                            vertices.Add(new LwPolylineVertex(bulgeResult.Item2));
                        }
                        else
                        {
                            // The radius does not fit this corner, so the point stays sharp rather
                            // than failing.
                            vertices.Add(new LwPolylineVertex(absoluteCoors[i].Position));
                        }
                    }
                    else
                    {
                        vertices.Add(new LwPolylineVertex(absoluteCoors[i].Position));
                    }
                }
            }
            return vertices;
        }

        /// <summary>
        /// 异形处理模型 同吊装孔 其它组件一样 初始化时 默认算哪些关键属性
        /// </summary>
        /// <param name="customDiagram"></param>
        /// <param name="customDiagramParam"></param>
        /// <param name="panel"></param>
        private static void GetCustomDiagramSpecialValue(BaseCustomDiagram customDiagram, CCustomDiagramParam customDiagramParam, CBasePanel panel)
        {
            // With no vertices, all extents stay 0 and StartPoint and EndPoint are not set.
            double xMin = 0, xMax = 0, yMin = 0, yMax = 0, zMin = 0, zMax = 0;
            if (customDiagram.Vertexes.Count > 0)
            {
                // X and Y extents come from vertex positions only; arcs between vertices are not
                // evaluated.
                xMin = customDiagram.Vertexes.Min(o => o.Position.X);
                xMax = customDiagram.Vertexes.Max(o => o.Position.X);
                yMin = customDiagram.Vertexes.Min(o => o.Position.Y);
                yMax = customDiagram.Vertexes.Max(o => o.Position.Y);
                zMin = customDiagram.Vertexes.Min(o => o.Z);
                zMax = customDiagram.Vertexes.Max(o => o.Z);
                //因为计算时会考虑到三维的情况 因此需要区分情况
                double curZ = customDiagramParam.CurFace == OperatePlaneFlags.Front ? panel.Thickness - customDiagramParam.Depth : customDiagramParam.Depth;
                // Start and end Z: on the Front face this is thickness minus Depth, otherwise
                // Depth. With thickness 18 and depth 5 that is 13 or 5.
                customDiagram.StartPoint = new Vector3(customDiagram.Vertexes.FirstOrDefault().Position.X, customDiagram.Vertexes.FirstOrDefault().Position.Y, curZ);
                customDiagram.EndPoint = new Vector3(customDiagram.Vertexes.LastOrDefault().Position.X, customDiagram.Vertexes.LastOrDefault().Position.Y, curZ);
            }
            // The final Z range is always 0 to thickness minus the model's Depth, whatever the
            // vertices hold; thickness 18 and depth 5 gives 0 to 13.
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
        /// 根据前后两点及当前点的圆角半径 计算圆弧的起止点与凸度
        /// </summary>
        /// <param name="prePosition"></param>
        /// <param name="curPostion"></param>
        /// <param name="nextPostion"></param>
        /// <param name="isVaild">能否生成合法的圆弧</param>
        /// <returns>圆弧起点 圆弧终点 凸度</returns>
        public static Tuple<Vector2, Vector2, double> GetRealBulge(CustomPosition prePosition, CustomPosition curPostion, CustomPosition nextPostion, out bool isVaild)
        {
            // Fits a fillet of radius curPostion.R into the corner at curPoint between the legs to
            // the previous and next points.
            Vector2 prePoint = prePosition.Position;
            Vector2 curPoint = curPostion.Position;
            Vector2 nextPoint = nextPostion.Position;
            Vector2 toPre = prePoint - curPoint;
            Vector2 toNext = nextPoint - curPoint;
            // The corner angle is in radians, between 0 and π; the Tan and π arithmetic below
            // relies on that.
            double angle = Vector2.AngleBetween(toPre, toNext);
            // Legs that fold back onto each other cannot take a fillet. On any invalid result the
            // tuple holds the two leg vectors, not points, with a bulge of 0, so callers must
            // check isVaild first.
            if (angle <= 5e-05)
            {
                isVaild = false;
                return Tuple.Create(toPre, toNext, 0d);
            }
            double bulge = 0;
            // Tangent distance from the corner along each leg is R / tan(angle/2). A right angle
            // with R = 10 gives 10; the result is invalid if this exceeds either leg's length by
            // more than 5e-05.
            double distance = curPostion.R / Math.Tan(angle / 2);
            if (distance > toPre.Modulus() + 5e-05 || distance > toNext.Modulus() + 5e-05)
            {
                isVaild = false;
                return Tuple.Create(toPre, toNext, 0d);
            }
            // Arc ends lie on each leg at the tangent distance, so the arc meets both legs
            // tangentially.
            Vector2 arcStart = curPoint + distance * Vector2.Normalize(toPre);
            Vector2 arcEnd = curPoint + distance * Vector2.Normalize(toNext);
            // The bulge is tan(sweep/4), with sweep = π − angle. A right angle sweeps π/2 and
            // gives tan(π/8) ≈ 0.414.
            bulge = Math.Tan((Math.PI - angle) / 4);
            // The sign follows the turning direction: when arcStart, arcEnd and the corner run
            // anticlockwise, the bulge is negated.
            if (GeoMathUtil.IsPolygonAntiClockWise(new List<Vector2> { arcStart, arcEnd, curPoint }))
            {
                bulge = -bulge;
            }
            isVaild = true;
            return Tuple.Create(arcStart, arcEnd, bulge);
        }

        /// <summary>
        /// 基准面变更时 图形的位置也会变更
        /// </summary>
        /// <param name="vertices"></param>
        /// <param name="rectangleVertexes"></param>
        /// <param name="holes"></param>
        /// <param name="actualVector2"></param>
        /// <param name="radian"></param>
        public static void UpdatePositionWhileChangeDatumFace(List<LwPolylineVertex> vertices, List<Tuple<double, List<LwPolylineVertex>>> rectangleVertexes, List<CBaseHole> holes, Vector2 actualVector2, double radian)
        {
            //起始点也一样 结束点也一样
            foreach (var vertex in vertices)
            {
                // Every point is turned by radian about the Z axis through the origin and then
                // shifted by actualVector2, changing the vertex objects in place.
                vertex.Position = GeoMathUtil.RotateAboutAxis(vertex.Position, Vector3.UnitZ, radian) + actualVector2;
            }
            // Rectangle outlines get the same rotate-then-shift; their depths are untouched.
            foreach (var holder in rectangleVertexes)
            {
                foreach (var vertex in holder.Item2)
                {
                    vertex.Position = GeoMathUtil.RotateAboutAxis(vertex.Position, Vector3.UnitZ, radian) + actualVector2;
                }
            }
            foreach (var hole in holes)
            {
                // For holes the shift has Z = 0, so each hole keeps the Z it had on its face.
                hole.CenterPoint = MathHelper.RotateAboutAxis(hole.CenterPoint, Vector3.UnitZ, radian)
                                                                                + new Vector3(actualVector2.X, actualVector2.Y, 0);
            }

        }

        private static void GetCustomDiagramSpecialValue(object waistDowel, CCustomDiagramParam waistDowelParam, CBasePanel panel)
        {
        }

        public static bool HasSelectedTools(CCustomDiagramParam customDiagramParam)
        {
            // A tool number that is null, empty or only whitespace counts as not selected.
            if (string.IsNullOrEmpty(customDiagramParam.ToolNo?.Trim()))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// False as soon as any rectangle lacks a tool; an empty list returns true.
        /// </summary>
        public static bool HasSelectedTools(List<CustomRectangle> customRectangles)
        {
            foreach (var customRectangle in customRectangles)
            {
                if (string.IsNullOrEmpty(customRectangle.ToolNo?.Trim()))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Same rule for holes: every hole needs a non-blank tool, and an empty list passes.
        /// </summary>
        public static bool HasSelectedTools(List<CustomHole> customHoles)
        {
            foreach (var customHole in customHoles)
            {
                if (string.IsNullOrEmpty(customHole.ToolNo?.Trim()))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null diagram returns true, and unlike the parameter overload there is no Trim, so a
        /// whitespace-only ToolNo counts as selected.
        /// </summary>
        public static bool HasSelectedTools(BaseCustomDiagram customDiagram)
        {
            if (customDiagram != null
                && string.IsNullOrEmpty(customDiagram.ToolNo))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 一体板异形的加工类型
        /// </summary>
        /// <returns></returns>
        public static List<CamObjectMachineType> GetMachineTypeList(BaseCustomDiagram baseobjEntity, List<MachineStyleEnum> listMachineStyle)
        {
            // Two lists are filled in step: the returned one and the caller's listMachineStyle,
            // which this method appends to.
            List<CamObjectMachineType> listType = new List<CamObjectMachineType>();

            // Main with TwoCustomDlg is always present.
            listType.Add(CamObjectMachineType.Main);
            listMachineStyle.Add(MachineStyleEnum.TwoCustomDlg);

            // A clearing-edge tool adds a second pair, CustomDiagram with TwoCustomDlgEdge;
            // ParamObj must not be null here.
            if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
            {

                listType.Add(CamObjectMachineType.CustomDiagram);
                listMachineStyle.Add(MachineStyleEnum.TwoCustomDlgEdge);
            }

            return listType;
        }
    }
}
