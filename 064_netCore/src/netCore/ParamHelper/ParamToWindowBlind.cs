/*
 * Builds a window blind machining object from its parameter set on a panel. It works out the two
 * arc centres of each slot in panel coordinates, a 2D outline for display, and a bounding box.
 * GetWindowBlindFromParam is the entry point: it picks slot positions along the chosen edge by
 * CreateType, passes each position to a GetCenterPointFrom...Distance method for the 3D centre
 * pair and to GetWindowBlindVertexesForShowFromParam for the display outline, and then
 * GetWindowBlindSpecialValue takes the box from all centres. Each slot is an obround whose
 * centre-to-centre vector is RotateAngleNormal, built by GetVector3 from Length minus Width and
 * RotateAngle. GetWindowBlindVector3sFromParam and GetRotateAngleFromVector3 are public helpers
 * that rebuild a 3D outline from a centre pair and recover a signed angle from the stored vector.
 */
using Clipper2Lib;
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;

namespace netCore.ParamHelper
{
    /// <summary>
    /// 根据参数生成盲孔数据
    /// </summary>
    public class ParamToWindowBlind
    {
        #region 从窗拉筋参数生成现对象
        /// <summary>
        /// Returns a new CBaseWindowBlind filled from the parameters. When sourceWindowBlind is
        /// given, its identity fields replace the ones set here, so a rebuilt object keeps the
        /// codes of the object it stands in for.
        /// </summary>
        public static CBaseWindowBlind GetWindowBlindFromParam(CBasePanel panel, CWindowBlindParam windowBlindParamSource, CBaseWindowBlind sourceWindowBlind = null)
        {
            CBaseWindowBlind windowBlind = new CBaseWindowBlind();
            // Every later write, RotateAngleNormal and the MachineId pair at the end, goes to this
            // copy. The copy is also stored as ParamObj, so the object and its ParamObj agree.
            CWindowBlindParam windowBlindParam = ObjectHelper.DeepCopy(windowBlindParamSource);

            windowBlind.OperatePlane = windowBlindParam.Direction;
            windowBlind.IsUnprocessed = !windowBlindParam.IsProcess;
            windowBlind.Depth = windowBlindParam.Depth;
            // The tool number is added only when it is set and not already listed, so the list
            // gets no duplicate entry.
            if (!string.IsNullOrEmpty(windowBlindParam.ToolNo) && !windowBlind.ToolsList.Contains(windowBlindParam.ToolNo))
            {
                windowBlind.ToolsList.Add(windowBlindParam.ToolNo);
            }

            // Starts unbound; only sourceWindowBlind can change BindParentCamObj and
            // ParentSourceType further down.
            windowBlind.BindParentCamObj = false;
            // An empty MachineId keeps the GuIdCode that the new object starts with.
            if (!string.IsNullOrEmpty(windowBlindParam.MachineId))
            {
                windowBlind.GuIdCode = windowBlindParam.MachineId;
            }
            // Both parent codes point at the object's own code until sourceWindowBlind overrides
            // them.
            windowBlind.ParentGuIdCode = windowBlind.GuIdCode;
            windowBlind.ParentMainGuIdCode = windowBlind.GuIdCode;
            windowBlind.ParamObj = windowBlindParam;

            windowBlind.ToolNo = windowBlindParam.ToolNo;
            windowBlind.MachineStyle = MachineStyleEnum.WINDOWNBLIND;
            // ProcessStatus and IsUnprocessed both come from IsProcess, so they always agree:
            // Active with processing, Passive without.
            windowBlind.ProcessStatus = windowBlindParam.IsProcess ? ProcessFlags.Active : ProcessFlags.Passive;

            int _tempIndex = 1;     //临时序号，用于solidworks生成小圆

            // Left and Right slots run along panel.Width, the other directions along panel.Length.
            // This length limits placement for CreateType 1 and 2 and is not used for CreateType
            // 3.
            double operateLength = windowBlindParam.Direction == OperatePlaneFlags.Left || windowBlindParam.Direction == OperatePlaneFlags.Right ? panel.Width : panel.Length;
           
            windowBlind.DicVertexesForShow.Clear();
            // The panel extents anchor the 3D centres: the GetCenterPointFrom... methods measure
            // both the edge offset and the depth from these edges.
            double panelMinX = panel.Vertexes.Min(o => o.Position.X);
            double panelMaxX = panel.Vertexes.Max(o => o.Position.X);
            double panelMinY = panel.Vertexes.Min(o => o.Position.Y);
            double panelMaxY = panel.Vertexes.Max(o => o.Position.Y);

            // Must run before any slot is placed, because both centre methods and the display
            // outline add RotateAngleNormal to the first centre to get the second.
            windowBlindParam.RotateAngleNormal = GetVector3(windowBlindParam, windowBlindParam.RotateAngle);

            // CreateType 1 spreads Amount slots evenly, 2 repeats them at a fixed spacing, and 3
            // takes listed positions. Any other value creates no slots, and the bounding box is
            // then left unset.
            if (windowBlindParam.CreateType == 1)
            {
                // Taking off both margins makes operateLength the span from the first slot to the
                // last.
                operateLength = operateLength - windowBlindParam.DistanceXDown - windowBlindParam.DistanceXUp;
                // Slots are spread evenly between the two end margins, so the first sits at
                // DistanceXUp and the last at operateLength minus DistanceXDown. Example: an edge
                // of 1000 with margins 50 and 50 and Amount 5 gives a step of 900 / 4 = 225, so
                // slots sit at 50, 275, 500, 725 and 950. Amount 1 gives one slot at DistanceXUp.
                double everyLength = windowBlindParam.Amount > 1 ? operateLength / (windowBlindParam.Amount - 1) : 0;

                // An Amount of 0 or less skips the loop and creates no slots.
                for (int i = 0; i < windowBlindParam.Amount; i++)
                {
                    double itemDistance = everyLength * i;

                    // Each position adds a centre pair to CenterPointList and a display outline
                    // under the same running index, so the two collections stay in step.
                    windowBlind.CenterPointList.Add(
                        GetCenterPointFromUpDistance(
                            windowBlindParam,
                            windowBlindParam.DistanceXUp + itemDistance,
                            panelMinX, panelMinY, panelMaxX, panelMaxY, panel.Thickness
                         ));
                    windowBlind.DicVertexesForShow.Add(_tempIndex,
                        GetWindowBlindVertexesForShowFromParam(
                            windowBlindParam,
                            panel,
                            windowBlindParam.DistanceXUp + itemDistance
                         ));

                    _tempIndex++;
                }
            }
            else if (windowBlindParam.CreateType == 2)
            {
                // The offset past DistanceXUp; it grows by SpaceBetweenHole for each slot placed.
                double nowDistanceToEdge = 0;

                // Slots are placed every SpaceBetweenHole from DistanceXUp while they still fit on
                // the edge. Example: an edge of 1000 with DistanceXUp 100 and spacing 300 gives
                // 100, 400, 700 and 1000. A slot exactly at the far end is kept because the test
                // is inclusive. A spacing that is not positive creates no slots.
                while (windowBlindParam.SpaceBetweenHole > 0 && nowDistanceToEdge + windowBlindParam.DistanceXUp <= operateLength)
                {
                    windowBlind.CenterPointList.Add(
                        GetCenterPointFromUpDistance(
                            windowBlindParam,
                            windowBlindParam.DistanceXUp + nowDistanceToEdge,
                            panelMinX, panelMinY, panelMaxX, panelMaxY, panel.Thickness
                         ));
                    windowBlind.DicVertexesForShow.Add(_tempIndex,
                        GetWindowBlindVertexesForShowFromParam(
                            windowBlindParam,
                            panel,
                            (windowBlindParam.DistanceXUp + nowDistanceToEdge)
                         ));

                    nowDistanceToEdge += windowBlindParam.SpaceBetweenHole;

                    _tempIndex++;
                }
            }
            else if (windowBlindParam.CreateType == 3)
            {
                // Custom up positions come first, then down positions. _tempIndex carries on
                // across both lists, so display keys stay unique; a repeated key would make
                // Dictionary.Add throw.
                if (windowBlindParam.CustomerUpPosCoors.Count > 0)
                {
                    foreach (BaseCustomerPositionInfo item in windowBlindParam.CustomerUpPosCoors)
                    {
                        windowBlind.CenterPointList.Add(
                            GetCenterPointFromUpDistance(
                                windowBlindParam,
                                item.Position,
                                panelMinX, panelMinY, panelMaxX, panelMaxY, panel.Thickness
                             ));
                        windowBlind.DicVertexesForShow.Add(_tempIndex,
                            GetWindowBlindVertexesForShowFromParam(
                                windowBlindParam,
                                panel,
                                item.Position
                             ));

                        _tempIndex++;
                    }
                }

                // Down positions use PositionDown and the Down variants, which count from the
                // opposite end of the edge. The true flag tells the display builder to do the
                // same.
                if (windowBlindParam.CustomerDownPosCoors.Count > 0)
                {
                    foreach (BaseCustomerPositionInfo item in windowBlindParam.CustomerDownPosCoors)
                    {
                        windowBlind.CenterPointList.Add(
                            GetCenterPointFromDownDistance(
                                windowBlindParam,
                                item.PositionDown,
                                panelMinX, panelMinY, panelMaxX, panelMaxY, panel.Thickness
                             ));
                        windowBlind.DicVertexesForShow.Add(_tempIndex,
                            GetWindowBlindVertexesForShowFromParam(
                                windowBlindParam,
                                panel,
                                item.PositionDown,
                                true
                             ));

                        _tempIndex++;
                    }
                }
            }

            // Runs after every slot exists, because the box is taken over all centres.
            GetWindowBlindSpecialValue(windowBlind, windowBlindParam, panel);

            // Identity from an existing object wins over MachineId and the self-references set
            // earlier.
            if (sourceWindowBlind != null)
            {
                windowBlind.GuIdCode = sourceWindowBlind.GuIdCode;
                windowBlind.ParentGuIdCode = sourceWindowBlind.ParentGuIdCode;
                windowBlind.ParentMainGuIdCode = sourceWindowBlind.ParentMainGuIdCode;
                windowBlind.BindParentCamObj = sourceWindowBlind.BindParentCamObj;
                windowBlind.ParentSourceType = sourceWindowBlind.ParentSourceType;
            }
            // Writes the final codes back into the copied parameters, so ParamObj carries the same
            // ids as the object.
            windowBlindParam.MachineId = windowBlind.GuIdCode;
            windowBlindParam.ParentMachineId = windowBlind.ParentGuIdCode;
            return windowBlind;
        }

        /// <summary>
        /// 补充窗拉筋的其他属性
        /// </summary>
        /// <param name="windowBlind"></param>
        /// <param name="windowBlindParam"></param>
        /// <param name="panel"></param>
        private static void GetWindowBlindSpecialValue(CBaseWindowBlind windowBlind, CWindowBlindParam windowBlindParam, CBasePanel panel)
        {
            // Sets XMin through ZMax only when at least one slot exists; with no slots the bounds
            // keep whatever values they had.
            if (windowBlind.CenterPointList.Count > 0)
            {
                // Width / 2 is the radius of each rounded slot end, so the box is widened by it
                // across the slot.
                double semiWidth = windowBlindParam.Width / 2;

                #region 计算最大及最小值，并设置包围盒
                // Both centres of every slot are pooled, so the box covers each slot's full length
                // and rotation.
                List<Vector3> _tempAllPoints = new List<Vector3>();
                foreach (var item in windowBlind.CenterPointList)
                {
                    _tempAllPoints.Add(item.Item1);
                    _tempAllPoints.Add(item.Item2);
                }
                double minX = _tempAllPoints.Min(o => o.X);
                double maxX = _tempAllPoints.Max(o => o.X);
                double minY = _tempAllPoints.Min(o => o.Y);
                double maxY = _tempAllPoints.Max(o => o.Y);
                // Z is always widened, since every slot lies in a plane that contains Z.
                double minZ = _tempAllPoints.Min(o => o.Z) - semiWidth;
                double maxZ = _tempAllPoints.Max(o => o.Z) + semiWidth;

                // Along the cut direction, the box runs from the panel edge to the plane of the
                // centres. Example for Left: the centres sit at panelMinX + Depth, so with
                // panelMinX 0 and Depth 12, maxX is 12 and minX becomes 12 - 12 = 0. Across the
                // slot, Y is widened by semiWidth.
                if (windowBlindParam.Direction == OperatePlaneFlags.Left)
                {
                    minX = maxX - windowBlindParam.Depth;
                    minY = minY - semiWidth;
                    maxY = maxY + semiWidth;
                }
                else if (windowBlindParam.Direction == OperatePlaneFlags.Right)
                {
                    // Right mirrors Left: the centres sit at panelMaxX - Depth, so the box runs
                    // from there out to panelMaxX.
                    maxX = minX + windowBlindParam.Depth;
                    minY = minY - semiWidth;
                    maxY = maxY + semiWidth;
                }
                else if (windowBlindParam.Direction == OperatePlaneFlags.Up)
                {
                    minX = minX - semiWidth;
                    maxX = maxX + semiWidth;
                    // For Up the centres sit at panelMinY + Depth, so minY falls back to panelMinY
                    // and X is widened by semiWidth.
                    minY = maxY - windowBlindParam.Depth;
                }
                else if (windowBlindParam.Direction == OperatePlaneFlags.Down)
                {
                    minX = minX - semiWidth;
                    maxX = maxX + semiWidth;
                    // For Down the centres sit at panelMaxY - Depth, so maxY reaches panelMaxY.
                    maxY = minY + windowBlindParam.Depth;
                }
                windowBlind.XMin = minX;
                windowBlind.YMin = minY;
                windowBlind.ZMin = minZ;
                windowBlind.XMax = maxX;
                windowBlind.YMax = maxY;
                windowBlind.ZMax = maxZ;
                #endregion
            }
        }

        /// <summary>
        /// 根据参数生成窗拉筋的详细数据,返回生成的坐标数据
        /// 这里是用来模拟成2D展开图所用的坐标
        /// </summary>
        /// <param name="windowBlindParam">参数对象</param>
        /// <param name="radius">半径</param>
        /// <param name="panelSimple">板件的数据（XYZ的范围）</param>
        public static List<Vector3> GetWindowBlindVector3sFromParam(CWindowBlindParam windowBlindParam, Tuple<Vector3, Vector3> centerPoints,
            double radius, PanelSimpleForRotate panelSimple)
        {
            // Projects the centre pair into the face's plane, builds an obround of the given
            // radius around it, turns the outline into points, and lifts them back to 3D at the
            // depth plane. radius is taken as passed and is not derived from Width. A Direction
            // outside the four sides produces no 3D points.
            List<LwPolylineVertex> _tempAllClipperPolylineVertexes = new List<LwPolylineVertex>();
            List<Vector3> actualVector3List = new List<Vector3>();
            List<Vector2> _tempProfilePoints = new List<Vector2>();
            // Up and Down faces keep X and Z, while Left and Right keep Y and Z. The dropped axis
            // is restored further down from Depth.
            if (windowBlindParam.Direction == OperatePlaneFlags.Up || windowBlindParam.Direction == OperatePlaneFlags.Down)
            {
                //顶面、底面
                _tempProfilePoints.Add(new Vector2(centerPoints.Item1.X, centerPoints.Item1.Z));
                _tempProfilePoints.Add(new Vector2(centerPoints.Item2.X, centerPoints.Item2.Z));
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left || windowBlindParam.Direction == OperatePlaneFlags.Right)
            {
                //左右面
                _tempProfilePoints.Add(new Vector2(centerPoints.Item1.Y, centerPoints.Item1.Z));
                _tempProfilePoints.Add(new Vector2(centerPoints.Item2.Y, centerPoints.Item2.Z));
            }
            // Two copies of the centre line, offset by radius on the inner and outer side, give
            // the straight sides of the outline. Their First and Last points lie beside the first
            // and second centre.
            var _tempLinePointList = GeoMathUtil.PoylinePtVsDoCrc(_tempProfilePoints, NceCrcHelper.NceCrcApi.crc_t.inner,
                radius, NceCrcHelper.NceCrcApi.insert_t.move_to_start);
            var _tempLinePointList2 = GeoMathUtil.PoylinePtVsDoCrc(_tempProfilePoints, NceCrcHelper.NceCrcApi.crc_t.outer,
                radius, NceCrcHelper.NceCrcApi.insert_t.move_to_start);
            // The third LwPolylineVertex value is the DXF bulge; a value of 1 or -1 makes the
            // segment to the next vertex a half circle. The outline is therefore side, end arc,
            // side, end arc, closed by repeating the first vertex. MachiningDirection 0 starts on
            // the outer side with bulge -1, and 1 starts on the inner side with bulge 1, tracing
            // the same shape in opposite turning. Any other value leaves the outline empty.
            if (windowBlindParam.MachiningDirection == 0)
            {
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList2.First().X, _tempLinePointList2.First().Y, 0));
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList2.Last().X, _tempLinePointList2.Last().Y, -1));
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList.Last().X, _tempLinePointList.Last().Y, 0));
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList.First().X, _tempLinePointList.First().Y, -1));
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList2.First().X, _tempLinePointList2.First().Y, 0));
            }
            else if (windowBlindParam.MachiningDirection == 1)
            {
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList.First().X, _tempLinePointList.First().Y, 0));
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList.Last().X, _tempLinePointList.Last().Y, 1));
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList2.Last().X, _tempLinePointList2.Last().Y, 0));
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList2.First().X, _tempLinePointList2.First().Y, 1));
                _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempLinePointList.First().X, _tempLinePointList.First().Y, 0));
            }
            // LwPolylineToPolyline turns the bulged vertices into the point list whose X and Y are
            // mapped back to 3D below.
            var polyLines = GeoMapHelper.LwPolylineToPolyline(
                _tempAllClipperPolylineVertexes, false, true
                );
            // The fixed coordinate matches the centres from GetCenterPointFromUpDistance: Up at
            // MinY + Depth, Down at MaxY - Depth, Left at MinX + Depth, Right at MaxX - Depth. The
            // 2D X returns to X or Y, and the 2D Y returns to Z.
            if (windowBlindParam.Direction == OperatePlaneFlags.Up)
            {
                polyLines.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(p.X, panelSimple.MinY + windowBlindParam.Depth, p.Y));
                }
               );
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Down)
            {
                polyLines.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(p.X, panelSimple.MaxY - windowBlindParam.Depth, p.Y));
                }
             );
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left)
            {
                polyLines.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(panelSimple.MinX + windowBlindParam.Depth, p.X, p.Y));
                }
               );
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right)
            {
                polyLines.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(panelSimple.MaxX - windowBlindParam.Depth, p.X, p.Y));
                }
             );
            }
            return actualVector3List;
        }
        #endregion

        /// <summary>
        /// 根据参数获取窗拉筋位置中心点
        /// </summary>
        /// <param name="windowBlindParam"></param>
        /// <param name="offsetX">和板件端头的距离</param>
        /// <returns></returns>
        private static Vector2 GetCenterPointForShowFromUpDistance(CWindowBlindParam windowBlindParam, double offsetX, double panelLength, double panelWidth, double panelHeight)
        {
            // Places a slot's first centre in the 2D display view of the face. Y is the height
            // across the thickness: Front gives panelHeight - SideToDownPanel, Back gives
            // SideToDownPanel, and any other face leaves 0. X runs along panelLength for Up and
            // Down and along panelWidth for Left and Right, and ArrowFace picks the end that
            // offsetX counts from.
            Vector2 _tempCenterPoint = new Vector2();
            if (windowBlindParam.CurFace == OperatePlaneFlags.Front)
            {
                _tempCenterPoint.Y = panelHeight - windowBlindParam.SideToDownPanel;
            }
            else if (windowBlindParam.CurFace == OperatePlaneFlags.Back)
            {
                _tempCenterPoint.Y = windowBlindParam.SideToDownPanel;
            }
            // Example with panelLength 800 and offsetX 100: Down gives X 100, or 700 when
            // ArrowFace is Left; Up gives the reverse, 700 or 100. A Direction outside the four
            // sides leaves X at 0.
            switch (windowBlindParam.Direction)
            {
                case OperatePlaneFlags.Down:
                    {
                        _tempCenterPoint.X = offsetX;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            _tempCenterPoint.X = panelLength - offsetX;
                        }
                        break;
                    }
                case OperatePlaneFlags.Up:
                    {
                        _tempCenterPoint.X = panelLength - offsetX;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            _tempCenterPoint.X = offsetX;
                        }
                        break;
                    }
                case OperatePlaneFlags.Left:
                    {
                        _tempCenterPoint.X = offsetX;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Up)
                        {
                            _tempCenterPoint.X = panelWidth - offsetX;
                        }
                        break;
                    }
                case OperatePlaneFlags.Right:
                    {
                        _tempCenterPoint.X = panelWidth - offsetX;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Up)
                        {
                            _tempCenterPoint.X = offsetX;
                        }
                        break;
                    }
            }

            return _tempCenterPoint;
        }
        /// <summary>
        /// Same as GetCenterPointForShowFromUpDistance with every X branch swapped, so an offset
        /// given from the down end lands at the other end of the edge. Example: panelLength 800,
        /// offsetX 100, Down without ArrowFace Left gives 700 here and 100 in the up version.
        /// </summary>
        private static Vector2 GetCenterPointForShowFromDownDistance(CWindowBlindParam windowBlindParam, double offsetX, double panelLength, double panelWidth, double panelHeight)
        {
            Vector2 _tempCenterPoint = new Vector2();
            if (windowBlindParam.CurFace == OperatePlaneFlags.Front)
            {
                _tempCenterPoint.Y = panelHeight - windowBlindParam.SideToDownPanel;
            }
            else if (windowBlindParam.CurFace == OperatePlaneFlags.Back)
            {
                _tempCenterPoint.Y = windowBlindParam.SideToDownPanel;
            }
            switch (windowBlindParam.Direction)
            {
                case OperatePlaneFlags.Down:
                    {
                        _tempCenterPoint.X = panelLength - offsetX;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            _tempCenterPoint.X = offsetX;
                        }
                        break;
                    }
                case OperatePlaneFlags.Up:
                    {
                        _tempCenterPoint.X = offsetX;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            _tempCenterPoint.X = panelLength - offsetX;
                        }
                        break;
                    }
                case OperatePlaneFlags.Left:
                    {
                        _tempCenterPoint.X = panelWidth - offsetX;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Up)
                        {
                            _tempCenterPoint.X = offsetX;
                        }
                        break;
                    }
                case OperatePlaneFlags.Right:
                    {
                        _tempCenterPoint.X = offsetX;
                        if (windowBlindParam.ArrowFace == OperatePlaneFlags.Up)
                        {
                            _tempCenterPoint.X = panelWidth - offsetX;
                        }
                        break;
                    }
            }

            return _tempCenterPoint;
        }

        /// <summary>
        /// 根据参数获取窗拉筋位置中心点
        /// </summary>
        /// <param name="windowBlindParam"></param>
        /// <param name="distanceToEdge">和板件端头的距离</param>
        /// <returns></returns>
        private static Tuple<Vector3, Vector3> GetCenterPointFromUpDistance(CWindowBlindParam windowBlindParam,
            double distanceToEdge, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight)
        {
            // Returns the 3D centre pair for one slot. The first centre sits distanceToEdge along
            // the edge and Depth in from the face, and the second is the first plus
            // RotateAngleNormal. Z follows CurFace as in the display version, with panelHeight
            // being the panel thickness.
            Vector3 _tempCenterPoint = new Vector3();
            if (windowBlindParam.CurFace == OperatePlaneFlags.Front)
            {
                _tempCenterPoint.Z = panelHeight - windowBlindParam.SideToDownPanel;
            }
            else if (windowBlindParam.CurFace == OperatePlaneFlags.Back)
            {
                _tempCenterPoint.Z = windowBlindParam.SideToDownPanel;
            }
            // Direction picks the face, and ArrowFace picks the end that distances count from.
            // Example: panelMaxX 800, distance 100, Up with ArrowFace Right gives X 700 and Y
            // panelMinY + Depth; with ArrowFace Left, X becomes panelMinX + 100. Pairs not listed,
            // such as Up with ArrowFace Up, leave X and Y at 0.
            if (windowBlindParam.Direction == OperatePlaneFlags.Up && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                _tempCenterPoint.X = panelMaxX - distanceToEdge;
                _tempCenterPoint.Y = panelMinY + windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Up && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                _tempCenterPoint.X = panelMinX + distanceToEdge;
                _tempCenterPoint.Y = panelMinY + windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Down && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                _tempCenterPoint.X = panelMaxX - distanceToEdge;
                _tempCenterPoint.Y = panelMaxY - windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Down && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                _tempCenterPoint.X = panelMinX + distanceToEdge;
                _tempCenterPoint.Y = panelMaxY - windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Up)
            {
                _tempCenterPoint.Y = panelMinY + distanceToEdge;
                _tempCenterPoint.X = panelMinX + windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Down)
            {
                _tempCenterPoint.Y = panelMaxY - distanceToEdge;
                _tempCenterPoint.X = panelMinX + windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Up)
            {
                _tempCenterPoint.Y = panelMinY + distanceToEdge;
                _tempCenterPoint.X = panelMaxX - windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Down)
            {
                _tempCenterPoint.Y = panelMaxY - distanceToEdge;
                _tempCenterPoint.X = panelMaxX - windowBlindParam.Depth;
            }

            // The two centres lie Length - Width apart along the rotation, so they are the centres
            // of the rounded slot ends.
            Vector3 _tempCenterPoint2 = _tempCenterPoint + windowBlindParam.RotateAngleNormal;

            return new Tuple<Vector3, Vector3>(_tempCenterPoint, _tempCenterPoint2);
        }
        private static Tuple<Vector3, Vector3> GetCenterPointFromDownDistance(CWindowBlindParam windowBlindParam,
            double distanceToEdge, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight)
        {
            // Mirror of GetCenterPointFromUpDistance: every pair measures distanceToEdge from the
            // opposite end. This is how CustomerDownPosCoors positions are counted from the other
            // end of the edge.
            Vector3 _tempCenterPoint = new Vector3();
            if (windowBlindParam.CurFace == OperatePlaneFlags.Front)
            {
                _tempCenterPoint.Z = panelHeight - windowBlindParam.SideToDownPanel;
            }
            else if (windowBlindParam.CurFace == OperatePlaneFlags.Back)
            {
                _tempCenterPoint.Z = windowBlindParam.SideToDownPanel;
            }
            if (windowBlindParam.Direction == OperatePlaneFlags.Up && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                _tempCenterPoint.X = panelMinX + distanceToEdge;
                _tempCenterPoint.Y = panelMinY + windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Up && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                _tempCenterPoint.X = panelMaxX - distanceToEdge;
                _tempCenterPoint.Y = panelMinY + windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Down && windowBlindParam.ArrowFace == OperatePlaneFlags.Right)
            {
                _tempCenterPoint.X = panelMinX + distanceToEdge;
                _tempCenterPoint.Y = panelMaxY - windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Down && windowBlindParam.ArrowFace == OperatePlaneFlags.Left)
            {
                _tempCenterPoint.X = panelMaxX - distanceToEdge;
                _tempCenterPoint.Y = panelMaxY - windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Up)
            {
                _tempCenterPoint.Y = panelMaxY - distanceToEdge;
                _tempCenterPoint.X = panelMinX + windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left && windowBlindParam.ArrowFace == OperatePlaneFlags.Down)
            {
                _tempCenterPoint.Y = panelMinY + distanceToEdge;
                _tempCenterPoint.X = panelMinX + windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Up)
            {
                _tempCenterPoint.Y = panelMaxY - distanceToEdge;
                _tempCenterPoint.X = panelMaxX - windowBlindParam.Depth;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Right && windowBlindParam.ArrowFace == OperatePlaneFlags.Down)
            {
                _tempCenterPoint.Y = panelMinY + distanceToEdge;
                _tempCenterPoint.X = panelMaxX - windowBlindParam.Depth;
            }

            Vector3 _tempCenterPoint2 = _tempCenterPoint + windowBlindParam.RotateAngleNormal;
            return new Tuple<Vector3, Vector3>(_tempCenterPoint, _tempCenterPoint2);
        }

        /// <summary>
        /// Builds the closed display outline for one slot. The first centre comes from the display
        /// position and the second from RotateAngleNormal projected into the view. An obround of
        /// half Width is then drawn around the line between them. The result is stored under the
        /// slot's key in DicVertexesForShow.
        /// </summary>
        private static List<LwPolylineVertex> GetWindowBlindVertexesForShowFromParam(CWindowBlindParam windowBlindParam, CBasePanel panel, double distanceToEdge, bool isCreateByDownDistance = false)
        {
            List<LwPolylineVertex> _tempAllClipperPolylineVertexes = new List<LwPolylineVertex>();
            Vector2 _tempCenterPoint = new Vector2();
            // Down-distance placement applies only to CreateType 3 with the flag set; every other
            // call measures from the up end.
            if (windowBlindParam.CreateType == 3 && isCreateByDownDistance)//根据底部距离生成
            {
                _tempCenterPoint = GetCenterPointForShowFromDownDistance(windowBlindParam, distanceToEdge, panel.Length, panel.Width, panel.Thickness);
            }
            else//根据顶部距离生成
            {
                _tempCenterPoint = GetCenterPointForShowFromUpDistance(windowBlindParam, distanceToEdge, panel.Length, panel.Width, panel.Thickness);
            }
            double semiWidth = windowBlindParam.Width / 2;

            Vector3 _tempVector3 = windowBlindParam.RotateAngleNormal;

            Vector2 _tempCenterPoint2 = new Vector2();
            // The view uses the face's in-plane components: X and Z of the vector for Up and Down,
            // Y and Z for Left and Right. Left first mirrors the vector with
            // MirrorSingleFaceVector3 about MirrorPlane.YAxis, and Down about MirrorPlane.XAxis. A
            // Direction outside the four leaves the second centre at the origin.
            switch (windowBlindParam.Direction)
            {
                case OperatePlaneFlags.Left:
                    {
                        _tempVector3 = CHoleMath.MirrorSingleFaceVector3(_tempVector3, new Vector3(0, 0, 0), MirrorPlane.YAxis);
                        _tempCenterPoint2 = new Vector2(_tempCenterPoint.X + _tempVector3.Y, _tempCenterPoint.Y + _tempVector3.Z);
                        break;
                    }
                case OperatePlaneFlags.Right:
                    {
                        _tempCenterPoint2 = new Vector2(_tempCenterPoint.X + _tempVector3.Y, _tempCenterPoint.Y + _tempVector3.Z);
                        break;
                    }
                case OperatePlaneFlags.Up:
                    {
                        _tempCenterPoint2 = new Vector2(_tempCenterPoint.X + _tempVector3.X, _tempCenterPoint.Y + _tempVector3.Z);
                        break;
                    }
                case OperatePlaneFlags.Down:
                    {
                        _tempVector3 = CHoleMath.MirrorSingleFaceVector3(_tempVector3, new Vector3(0, 0, 0), MirrorPlane.XAxis);
                        _tempCenterPoint2 = new Vector2(_tempCenterPoint.X + _tempVector3.X, _tempCenterPoint.Y + _tempVector3.Z);
                        break;
                    }
            }

            List<Vector2> _points = new List<Vector2>() { _tempCenterPoint, _tempCenterPoint2 };

            // Inner and outer copies offset by semiWidth supply the two straight sides of the
            // outline.
            List<Vector2> _tempCircle1List = GeoMathUtil.PoylinePtVsDoCrc(_points,
                NceCrcHelper.NceCrcApi.crc_t.inner,
               semiWidth,
               NceCrcHelper.NceCrcApi.insert_t.move_to_start);

            List<Vector2> _tempCircle2List = GeoMathUtil.PoylinePtVsDoCrc(_points,
               NceCrcHelper.NceCrcApi.crc_t.outer,
              semiWidth,
              NceCrcHelper.NceCrcApi.insert_t.move_to_start);

            // The order is inner start, inner end with bulge 1 (so the edge to the outer end is a
            // half circle), outer end, outer start with bulge 1 for the arc back, and then the
            // inner start again, which closes the shape.
            _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempCircle1List.First()));
            _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempCircle1List.Last(), 1));

            _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempCircle2List.Last()));
            _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempCircle2List.First(), 1));
            _tempAllClipperPolylineVertexes.Add(new LwPolylineVertex(_tempCircle1List.First()));
            return _tempAllClipperPolylineVertexes;
        }

        /// <summary>
        /// 获取窗拉筋旋转的角度
        /// </summary>
        /// <param name="windowBlindParam"></param>
        /// <returns></returns>
        public static double GetRotateAngleFromVector3(CWindowBlindParam windowBlindParam)
        {
            // Recovers RotateAngle in degrees from RotateAngleNormal. AngleBetween gives an angle
            // with no sign, measured to UnitX for Up and Down or UnitY for Left and Right. The
            // vector is therefore rebuilt with GetVector3, and if it points more than 0.1 degree
            // away from the stored one, the true angle was negative.
            double _tempResult = 0;
            Vector3 _tempVector3 = new Vector3();
            if (windowBlindParam.Direction == OperatePlaneFlags.Up || windowBlindParam.Direction == OperatePlaneFlags.Down)
            {
                _tempResult = Vector3.AngleBetween(windowBlindParam.RotateAngleNormal, Vector3.UnitX) * MainConstant.RadToDegree;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left || windowBlindParam.Direction == OperatePlaneFlags.Right)
            {
                _tempResult = Vector3.AngleBetween(windowBlindParam.RotateAngleNormal, Vector3.UnitY) * MainConstant.RadToDegree;
            }
            _tempVector3 = GetVector3(windowBlindParam, _tempResult);
            // Example for Up: the normal (0, 0, -30) is 90 degrees from UnitX. GetVector3 at 90
            // gives about (0, 0, 30), which is 180 degrees off, so the result becomes -90.
            if (Vector3.AngleBetween(windowBlindParam.RotateAngleNormal, _tempVector3) * MainConstant.RadToDegree > 0.1)
            {
                _tempResult = -_tempResult;
            }
            return _tempResult;
        }

        /// <summary>
        /// Builds a slot's centre-to-centre vector. Its length is Length - Width, since each
        /// rounded end adds Width / 2, and it is turned by rotateAngle degrees from the edge axis
        /// toward Z. Example: Length 40, Width 10, angle 0 gives (30, 0, 0) for Up and Down and (0,
        /// 30, 0) for Left and Right; angle 90 puts about 30 on Z. Any other direction gives the
        /// zero vector.
        /// </summary>
        private static Vector3 GetVector3(CWindowBlindParam windowBlindParam, double rotateAngle)
        {
            Vector3 _tempVector3 = Vector3.Zero;
            double _tempLength = windowBlindParam.Length - windowBlindParam.Width;

            double x = _tempLength * Math.Cos(MainConstant.DegreeToRad * rotateAngle);//cosθ*|v|
            double z = _tempLength * Math.Sin(MainConstant.DegreeToRad * rotateAngle);//sinθ*|v|

            if (windowBlindParam.Direction == OperatePlaneFlags.Up || windowBlindParam.Direction == OperatePlaneFlags.Down)
            {
                _tempVector3.X = x;
                _tempVector3.Z = z;
            }
            else if (windowBlindParam.Direction == OperatePlaneFlags.Left || windowBlindParam.Direction == OperatePlaneFlags.Right)
            {
                _tempVector3.Y = x;
                _tempVector3.Z = z;
            }

            return _tempVector3;
        }

        /// <summary>
        /// 检查是否已选择了窗拉筋工具
        /// </summary>
        /// <param name="doorHinge"></param>
        /// <returns>true:是,false:否</returns>
        public static bool HasSelectedTools(CBaseWindowBlind doorHinge)
        {
            // A null argument returns true; only an object whose ToolNo is null or empty returns
            // false.
            if (doorHinge != null && string.IsNullOrEmpty(doorHinge.ToolNo))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        ///  检查是否已选择了窗拉筋工具
        /// </summary>
        /// <param name="windowBlindParam"></param>
        /// <returns>true:是,false:否</returns>
        public static bool HasSelectedTools(CWindowBlindParam windowBlindParam)
        {
            // Expects a non-null parameter object and returns true only when ToolNo is set.
            if (string.IsNullOrEmpty(windowBlindParam.ToolNo))
            {
                return false;
            }
            return true;
        }
    }
}
