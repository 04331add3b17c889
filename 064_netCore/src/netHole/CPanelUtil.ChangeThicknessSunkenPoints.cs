/*
 * Keeps a panel's side-face features in step with a change of thickness, and gathers the face
 * features that count toward sunken points as axis-aligned rectangles. PanelChangeThickness moves
 * side holes, slots and lamellos to mid-thickness and rebuilds slots and parameter-generated
 * lamellos through the shared ParamHelper builders. The panel is changed in place. Geometry
 * helpers return a panel's eight corners, pick the corner nearest a point, add up the machined
 * length along one outline edge, and test whether an outline reaches the far side. The
 * GetUnprocessed*SunkenPoints methods share one filter chain and each returns tuples ordered
 * (minX, maxX, minY, maxY).
 */
using netModel.netHole;
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using netCore.Model;
using netHoleModel;
using netToolLib;
using netModel.netUiData;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 改变厚板厚度，需要处理相关的木眼位置，开槽，吸合片
        /// 调用此方法前，应先确认此块板的厚度确实有改变
        /// </summary>
        /// <param name="panelnew"></param>
        public static bool PanelChangeThickness(CBasePanel panelnew, double oldthickness, GlobalProcessParamUtil paramStation, int changeType = 1)
        {
            // changeType 1 returns true before anything is compared or changed, so that mode
            // reports success while leaving every feature as it was.
            if (changeType == 1)
            {
                return true;
            }
            else if (panelnew.Thickness != oldthickness)
            {
                //孔处理
                if (panelnew.Holes.Count > 0)
                {
                    // Only side-face holes are handled here; front and back holes, and holes tied
                    // to a lamello, are left alone. Lamello holes are rebuilt with their lamello
                    // further down.
                    for (int i = 0; i < panelnew.Holes.Count; i++)
                    {
                        if (!panelnew.Holes[i].IsLamelloRelated && panelnew.Holes[i].OperatePlane != OperatePlaneFlags.FrontPlane && panelnew.Holes[i].OperatePlane != OperatePlaneFlags.BackPlane)
                        {
                            CBaseHole hole = panelnew.Holes[i];
                            //修改位置
                            if (changeType == 2)
                            {
                                // Mode 2 re-centres the hole in the new thickness. For example, an
                                // 18 mm panel changed to 25 mm moves Z from 9 to 12.5. Other modes
                                // leave Z unchanged.
                                hole.CenterPoint.Z = panelnew.Thickness * 0.5;
                            }
                        }
                    }
                }
                //槽处理
                if (panelnew.Slots.Count > 0)
                {
                    // The loop runs backwards because RemoveAt below can delete the current slot,
                    // and later indexes would shift if the loop ran forwards.
                    for (int i = panelnew.Slots.Count - 1; i >= 0; i--)
                    {
                        if (panelnew.Slots[i].OperatePlane != OperatePlaneFlags.FrontPlane && panelnew.Slots[i].OperatePlane != OperatePlaneFlags.BackPlane)
                        {
                            // The slot's own parameter object is edited, so the change to
                            // IsDistanceMiddle stays on the original parameters as well as on the
                            // rebuilt slot.
                            CSlotParam mparam = panelnew.Slots[i].ParamObj;
                            //修改位置
                            if (changeType == 2)
                            {
                                mparam.IsDistanceMiddle = true;
                            }
                            bool ischange = true;
                            // Every side slot is rebuilt from its parameters against the new
                            // thickness, whatever the mode other than 1. The builder clears
                            // ischange to report that the slot can no longer be produced.
                            CBaseSlot mslot = netCore.ParamHelper.ParamToSlot.GetSlotFromParam(mparam, panelnew.Slots[i], panelnew, ref ischange);
                            if (ischange)
                            {
                                panelnew.Slots[i] = mslot;
                            }
                            else
                            {
                                // A slot the builder rejects is dropped from the panel rather than
                                // kept in its old position.
                                panelnew.Slots.RemoveAt(i);
                            }
                        }
                    }
                }
                //吸合片处理
                if (panelnew.Lamellos.Count > 0)
                {
                    //吸合片中有很多工艺是通过参数自动生成的，这种需要重新生成,由于一个吸合片有很多参数项，需要先重组吸合片参数列表，把自动生成的项汇总在一个吸合片参数项中 
                    Dictionary<string, List<LamelloParam>> paramLamellos = new Dictionary<string, List<LamelloParam>>();
                    List<string> delLamello = new List<string>();
                    for (int i = 0; i < panelnew.Lamellos.Count; i++)
                    {
                        CBaseLamello lamello = panelnew.Lamellos[i];
                        // Side-face lamellos split into two groups: those with a parent code and a
                        // parameter object are collected for regeneration, and the rest are only
                        // moved.
                        if (lamello.OperatePlane != OperatePlaneFlags.FrontPlane && lamello.OperatePlane != OperatePlaneFlags.BackPlane)
                        {
                            //是由参数自动生成的吸合片
                            if (!string.IsNullOrEmpty(lamello.ParentMainGuIdCode) && lamello.ParamObj != null)
                            {
                                // Every parameter in a group gets the new ZCoor in mode 2, but
                                // only the first one after sorting is later passed to the builder.
                                // The others contribute just their machine ids.
                                LamelloParam fparam = lamello.ParamObj;
                                //修改位置
                                if (changeType == 2)
                                {
                                    fparam.ZCoor = panelnew.Thickness * 0.5;
                                }

                                // Lamellos generated from one parameter set share a
                                // ParentMainGuIdCode, so grouping by it rebuilds each set once
                                // instead of once per lamello.
                                string dicKey = lamello.ParentMainGuIdCode;
                                if (!paramLamellos.ContainsKey(dicKey))
                                {
                                    paramLamellos.Add(dicKey, new List<LamelloParam>());
                                }
                                paramLamellos[dicKey].Add(fparam);
                            }
                            //不是由参数自动生成的吸合片
                            else
                            {
                                // Lamellos not generated from parameters are not rebuilt; mode 2
                                // only moves their centre to half the thickness.
                                CBaseLamello lamelloobj = panelnew.Lamellos[i];
                                //修改位置
                                if (changeType == 2)
                                {
                                    lamelloobj.CenterPoint.Z = panelnew.Thickness * 0.5;
                                }
                            }
                        }
                    }


                    if (paramLamellos != null && paramLamellos.Keys.Count > 0)
                    {
                        // Each group is rebuilt by first generating the new features, then
                        // removing every lamello, hole and oblique hole that carries the group's
                        // parent code, then adding the generated ones. Adding last keeps RemoveAll
                        // from sweeping away new items that carry the same code.
                        foreach (var dicKey in paramLamellos.Keys)
                        {
                            List<LamelloParam> mlamellos = paramLamellos[dicKey];
                            if (mlamellos.Count > 0)
                            {
                                //根据加工距离对工艺排序
                                mlamellos = mlamellos.OrderBy(o => o.DistanceXUp).ToList();
                                // After sorting by DistanceXUp, the parameter with the smallest
                                // distance becomes the template for the whole group. Its
                                // MachineListForCreate is replaced, so any list it held before is
                                // lost.
                                LamelloParam baseParam = mlamellos[0];
                                baseParam.MachineListForCreate = new List<LamelloMachineEntity>();
                                // One machine entry is added per grouped lamello in sorted order.
                                // For example, three lamellos give three entries, each with that
                                // lamello's machine, hole-machine and oblique-hole-machine ids.
                                for (int i = 0; i < mlamellos.Count; i++)
                                {
                                    LamelloMachineEntity mach = new LamelloMachineEntity();
                                    mach.MachineId = mlamellos[i].MachineId;
                                    mach.HoleMachineId = mlamellos[i].HoleMachineId;
                                    mach.ObliqueHoleMachineId = mlamellos[i].ObliqueHoleMachineId;
                                    baseParam.MachineListForCreate.Add(mach);
                                }
                                // The returned tuple holds lamellos in Item1, holes in Item2 and
                                // oblique holes in Item3. A null item means nothing of that kind
                                // is added back, although the old items were still removed.
                                var createresult = netCore.ParamHelper.ParamToLamello.GetLamelloFeaturesFromParam(paramStation, panelnew, baseParam, dicKey);
                                if (panelnew.Lamellos.Exists(o => o.ParentMainGuIdCode == dicKey))
                                {
                                    panelnew.Lamellos.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
                                }
                                if (panelnew.Holes.Exists(o => o.ParentMainGuIdCode == dicKey))
                                {
                                    panelnew.Holes.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
                                }
                                if (panelnew.ObliqueHoles.Exists(o => o.ParentMainGuIdCode == dicKey))
                                {
                                    panelnew.ObliqueHoles.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
                                }

                                if (createresult.Item1 != null)
                                {
                                    panelnew.Lamellos.AddRange(createresult.Item1);
                                }
                                if (createresult.Item2 != null)
                                {
                                    panelnew.Holes.AddRange(createresult.Item2);
                                }
                                if (createresult.Item3 != null)
                                {
                                    panelnew.ObliqueHoles.AddRange(createresult.Item3);
                                }
                            }
                        }
                    }
                    if (delLamello.Count > 0)
                    {
                        panelnew.Lamellos.RemoveAll(o => delLamello.Contains(o.GuIdCode));
                    }
                }
                // True means the thickness differed and the rework ran; a mode other than 1 with
                // an unchanged thickness falls through to false.
                return true;
            }
            return false;
        }


        //  计算面板的八个顶点
        //  参数依次为面板的长宽高和中心点坐标
        private static List<PanelVertex> GetPanelVertexes(double panellength, double panelwidth, double panelthickness, Vector3 panelCenter)
        {
            // The eight corners are built from the centre's X and Y, but Z is always 0 or the full
            // thickness and ignores panelCenter.Z. For example, a 600×400×18 panel centred at
            // (300,200) spans X 0–600, Y 0–400, Z 0–18. Indexes 0–3 sit at the low X and 4–7 at
            // the high X.
            List<PanelVertex> vertexlist = new List<PanelVertex>();
            //前表面左下角水平坐标
            var leftx = panelCenter.X - panellength / 2;
            //前表面右下角水平坐标
            var rightx = panelCenter.X + panellength / 2;
            //后表面下边水平坐标
            var downy = panelCenter.Y - panelwidth / 2;
            //后表面上边水平坐标
            var upy = panelCenter.Y + panelwidth / 2;

            //前表左下角坐标 leftDownFront
            vertexlist.Add(new PanelVertex() { FaceKey = PanelVertexFace.leftDownFront, Index = 0, VertexPosition = new Vector3() { X = leftx, Y = downy, Z = 0 } });
            //前表左上角坐标 leftUpFront
            vertexlist.Add(new PanelVertex() { FaceKey = PanelVertexFace.leftUpFront, Index = 1, VertexPosition = new Vector3() { X = leftx, Y = downy, Z = panelthickness } });
            //后表左下角坐标 leftDownBack
            vertexlist.Add(new PanelVertex() { FaceKey = PanelVertexFace.leftDownBack, Index = 2, VertexPosition = new Vector3() { X = leftx, Y = upy, Z = 0 } });
            //后表左上角坐标 leftUpBack
            vertexlist.Add(new PanelVertex() { FaceKey = PanelVertexFace.leftUpBack, Index = 3, VertexPosition = new Vector3() { X = leftx, Y = upy, Z = panelthickness } });

            //前表右下角坐标 rightDownFront
            vertexlist.Add(new PanelVertex() { FaceKey = PanelVertexFace.rightDownFront, Index = 4, VertexPosition = new Vector3() { X = rightx, Y = downy, Z = 0 } });
            //前表右上角坐标 rightUpFront
            vertexlist.Add(new PanelVertex() { FaceKey = PanelVertexFace.rightUpFront, Index = 5, VertexPosition = new Vector3() { X = rightx, Y = downy, Z = panelthickness } });
            //后表右下角坐标 rightDownBack
            vertexlist.Add(new PanelVertex() { FaceKey = PanelVertexFace.rightDownBack, Index = 6, VertexPosition = new Vector3() { X = rightx, Y = upy, Z = 0 } });
            //后表右上角坐标 rightUpBack
            vertexlist.Add(new PanelVertex() { FaceKey = PanelVertexFace.rightUpBack, Index = 7, VertexPosition = new Vector3() { X = rightx, Y = upy, Z = panelthickness } });
            // The list order is fixed, so callers can rely on Index matching the position in the
            // list.
            return vertexlist;
        }

        /// <summary>
        /// 获取指定点最近的顶点
        /// </summary>
        /// <param name="vertexobj">指定的点</param>
        /// <param name="list">顶点列表</param>
        /// <returns></returns>
        private static PanelVertex GetNearestVertex(Vector3 vertexobj, List<PanelVertex> list)
        {
            // list[0] is read before the loop, so an empty list throws ArgumentOutOfRangeException
            // instead of returning null.
            var result = list[0];
            //计算此点距离最近顶点的长度
            var distance = double.MaxValue;
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                var mdistance = Vector3.Distance(vertexobj, item.VertexPosition);
                // The comparison is strict, so when two corners are equally near, the one earlier
                // in the list wins.
                if (distance > mdistance)
                {
                    distance = mdistance;
                    result = item;
                }
            }
            return result;
        }



        /// <summary>Callers of one version give no lengths: every run counts and no gap is bridged.</summary>
        public static double GetActiveLengthPawFace(OperatePlaneFlags pawFace, CBasePanel panel, OperatePlaneFlags lengFlag)
        {
            // With activeMinLength 0, a run made of a single vertex, which has zero length, is
            // still skipped.
            return GetActiveLengthPawFace(pawFace, panel, lengFlag, 0, 0);
        }

        /// <summary>
        /// 获取指定边主动加工的路径(主动加工指的是起铣点到下刀点、上抬点到出铣点的路径，不包括忽略一定间距的路径（木眼和柞木钉等）)
        /// </summary>
        /// <param name="pawFace">指定边</param>
        /// <param name="panel">板子信息</param>
        /// <param name="lengFlag">指定边</param> 
        /// <returns></returns>
        public static double GetActiveLengthPawFace(OperatePlaneFlags pawFace, CBasePanel panel, OperatePlaneFlags lengFlag, double ignoreGapMaxLength, double activeMinLength)
        {
            // These bounds describe the panel's frame for the given pawFace. Top puts the outline
            // in X −Length..0 and Y −Width..0; Buttom puts it in X −Length..0 and Y 0..Width. Any
            // other pawFace leaves all four at 0.
            double bottomYFloor = 0;
            double upYFloor = 0;
            double leftXFloor = 0;
            double rightXFloor = 0;
            if (pawFace == OperatePlaneFlags.Top)
            {
                bottomYFloor = -panel.Length;
                upYFloor = 0;
                leftXFloor = -panel.Width;
                rightXFloor = 0;
            }
            else if (pawFace == OperatePlaneFlags.Buttom)
            {
                bottomYFloor = -panel.Length;
                upYFloor = 0;
                leftXFloor = 0;
                rightXFloor = panel.Width;
            }

            // The chosen value is the coordinate of the edge line. Top and Buttom edges are
            // matched against vertex Y and measured along X; Left and Right edges are matched
            // against vertex X and measured along Y. So the value named for X feeds the Y test and
            // the reverse.
            double mlineY = 0;
            if (lengFlag == OperatePlaneFlags.Top)
            {
                mlineY = rightXFloor;
            }
            else if (lengFlag == OperatePlaneFlags.Buttom)
            {
                mlineY = leftXFloor;
            }
            else if (lengFlag == OperatePlaneFlags.Left)
            {
                mlineY = bottomYFloor;
            }
            else if (lengFlag == OperatePlaneFlags.Right)
            {
                mlineY = upYFloor;
            }

            // Vertices are read in outline order, and consecutive vertices lying on the edge line
            // form a run. Each run is one stretch of the edge that the outline actually follows.
            List<LwPolylineVertex> mstationver = panel.Vertexes;

            List<List<LwPolylineVertex>> resultver = new List<List<LwPolylineVertex>>();
            List<LwPolylineVertex> tempver = new List<LwPolylineVertex>();
            for (int i = 0; i < mstationver.Count; i++)
            {
                var item = mstationver[i];
                if (lengFlag == OperatePlaneFlags.Top || lengFlag == OperatePlaneFlags.Buttom)
                {
                    // A tolerance of ±0.1 decides whether a vertex lies on the edge line. For
                    // example, with the line at 0, Y = 0.05 counts and Y = 0.2 does not.
                    if (item.Position.Y > mlineY - 0.1 && item.Position.Y < mlineY + 0.1)
                    {
                        tempver.Add(item);
                    }
                    else
                    {
                        // A vertex off the line closes the current run, so an edge broken by a
                        // notch yields one run on each side of the notch.
                        if (tempver.Count > 0)
                        {
                            resultver.Add(tempver);
                            tempver = new List<LwPolylineVertex>();
                        }
                    }
                }
                else if (lengFlag == OperatePlaneFlags.Left || lengFlag == OperatePlaneFlags.Right)
                {
                    if (item.Position.X > mlineY - 0.1 && item.Position.X < mlineY + 0.1)
                    {
                        tempver.Add(item);
                    }
                    else
                    {
                        if (tempver.Count > 0)
                        {
                            resultver.Add(tempver);
                            tempver = new List<LwPolylineVertex>();
                        }
                    }
                }
            }

            // A run still open when the outline ends would otherwise be lost.
            if (tempver.Count > 0)
            {
                resultver.Add(tempver);
            }

            double mnengralen = 0;
            double mpranlen = 0;
            double mstartX = 0;
            double mendX = 0;
            // The first run's direction picks the corner the traversal starts from. For a Top or
            // Buttom edge, decreasing X starts at 0 and increasing X starts at −Length. A run with
            // equal ends leaves the start at 0.
            if (resultver != null && resultver.Count > 0)
            {
                List<LwPolylineVertex> mverff = resultver[0];
                if (lengFlag == OperatePlaneFlags.Top || lengFlag == OperatePlaneFlags.Buttom)
                {
                    mstartX = mverff[0].Position.X;
                    mendX = mverff[mverff.Count - 1].Position.X;
                    if (mstartX > mendX)
                    {
                        mpranlen = 0;
                    }
                    else if (mstartX < mendX)
                    {
                        mpranlen = -panel.Length;
                    }
                }
                else if (lengFlag == OperatePlaneFlags.Left || lengFlag == OperatePlaneFlags.Right)
                {
                    // For Left and Right edges the start corner also depends on pawFace, because
                    // Top and Buttom place Y on opposite sides of 0.
                    mstartX = mverff[0].Position.Y;
                    mendX = mverff[mverff.Count - 1].Position.Y;
                    if (mstartX > mendX)
                    {
                        if (pawFace == OperatePlaneFlags.Top)
                        {
                            mpranlen = 0;
                        }
                        else
                        {
                            mpranlen = panel.Width;
                        }
                    }
                    else if (mstartX < mendX)
                    {
                        if (pawFace == OperatePlaneFlags.Top)
                        {
                            mpranlen = -panel.Width;
                        }
                        else
                        {
                            mpranlen = 0;
                        }
                    }
                }
            }


            // mstartX and mendX are reassigned for every run, including skipped ones, so after the
            // loop they hold the last run's ends.
            for (int i = 0; i < resultver.Count; i++)
            {
                var item = resultver[i];
                if (lengFlag == OperatePlaneFlags.Top || lengFlag == OperatePlaneFlags.Buttom)
                {
                    mstartX = item[0].Position.X;
                    mendX = item[item.Count - 1].Position.X;  //X的坐标值
                }
                else if (lengFlag == OperatePlaneFlags.Left || lengFlag == OperatePlaneFlags.Right)
                {
                    mstartX = item[0].Position.Y;
                    mendX = item[item.Count - 1].Position.Y;
                }

                // Run length is the distance between its first and last vertex along the edge;
                // intermediate vertices do not change it.
                double mthisleng = Math.Abs(mstartX - mendX);

                // A run no longer than activeMinLength adds nothing and does not move the
                // reference point. The gap to the next counted run is then measured across it.
                if (mthisleng > activeMinLength)
                {

                    var tempgap = Math.Abs(mstartX - mpranlen);
                    // A gap is bridged only when it is more than 0.00005 and less than
                    // ignoreGapMaxLength. Example: Top edge, pawFace Top, Length 1000, limit 50.
                    // Runs −1000→−600 and −570→0 give 400, then a 30 gap bridged, then 570, for
                    // 1000 in total. A 0 limit bridges nothing.
                    if (tempgap > 0.00005 && tempgap < ignoreGapMaxLength)
                    {
                        mpranlen = mendX;
                        mnengralen = mnengralen + tempgap;
                    }
                    else
                    {
                        mpranlen = mendX;
                    }
                    mnengralen = mnengralen + mthisleng;
                }
            }

            //最后一块与终止点计算偏移量(只计算后边),忽略小段
            double mbackleng = 0;
            // The last run's direction picks the corner where the traversal ends. Increasing X on
            // a Top or Buttom edge ends at 0, and decreasing X ends at −Length.
            if (mstartX > mendX)
            {
                if (lengFlag == OperatePlaneFlags.Top || lengFlag == OperatePlaneFlags.Buttom)
                {
                    mbackleng = -panel.Length;
                }
                else if (lengFlag == OperatePlaneFlags.Left || lengFlag == OperatePlaneFlags.Right)
                {
                    if (pawFace == OperatePlaneFlags.Top)
                    {
                        mbackleng = -panel.Width;
                    }
                    else
                    {
                        mbackleng = 0;
                    }
                }
            }
            else if (mstartX < mendX)
            {
                if (lengFlag == OperatePlaneFlags.Top || lengFlag == OperatePlaneFlags.Buttom)
                {
                    mbackleng = 0;
                }
                else if (lengFlag == OperatePlaneFlags.Left || lengFlag == OperatePlaneFlags.Right)
                {
                    if (pawFace == OperatePlaneFlags.Top)
                    {
                        mbackleng = 0;
                    }
                    else
                    {
                        mbackleng = panel.Width;
                    }
                }
            }

            // The stretch between the last counted run's end and that corner is added under the
            // same gap limit. For example, a last run ending at −20 with the end at 0 and a limit
            // of 50 adds 20. With no runs at all, every value is 0 and the result is 0.
            var mback = Math.Abs(mpranlen - mbackleng);
            if (mback > 0.00005 && mback < ignoreGapMaxLength)
            {
                mnengralen = mnengralen + mback;
            }
            return mnengralen;
        }


        /// <summary>
        /// 判断多段线指定边中是否有侧钻边
        /// </summary>
        /// <param name="Vertexes"></param>
        /// <param name="paramStation"></param>
        /// <param name="panelwidth"></param>
        /// <returns></returns>
        public static bool HasSideMilling(List<LwPolylineVertex> Vertexes, GlobalProcessParamUtil paramStation, double panelwidth)
        {
            // The setting picks which side of the panel counts as the far edge: +panelwidth when
            // it is true, −panelwidth otherwise. A tolerance of 0.1 applies in both cases.
            if (paramStation.IsSidePressYLargerThanPawY)
            {
                // Max and Min throw InvalidOperationException on an empty vertex list, so callers
                // must pass at least one vertex.
                var findList = Vertexes.Max(t => t.Position.Y);
                if (findList >= panelwidth - 0.1)
                {
                    return true;
                }
            }
            else
            {
                var findList = Vertexes.Min(t => t.Position.Y);
                if (findList <= -panelwidth + 0.1)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Returns one square per qualifying through hole on the front or back face, ordered (minX,
        /// maxX, minY, maxY). Side holes never appear in the result.
        /// </summary>
        public static List<Tuple<double, double, double, double>> GetUnprocessedHoleSunkenPoints(double panelThickness, List<CBaseHole> panelHoles, GlobalProcessParamUtil paramStation)
        {

            // Features whose measured size is below this value are left out; a size equal to it is
            // kept.
            double machiningTolerance = paramStation.MaxWidthForIgnoreSunken; // 木头的加工公差
            List<Tuple<double, double, double, double>> result = new List<Tuple<double, double, double, double>>();  

            foreach (var hole in panelHoles)
            {
                if (hole.OperatePlane != OperatePlaneFlags.FrontPlane && hole.OperatePlane != OperatePlaneFlags.BackPlane)
                {
                    continue;
                }
                else
                {
                    // The processed-state test applies only when the station outputs vertical
                    // holes for that face. Otherwise the hole goes straight on to the depth test.
                    if ((hole.OperatePlane == OperatePlaneFlags.FrontPlane && paramStation.IsOutputVerHoles == true)
                        || (hole.OperatePlane == OperatePlaneFlags.BackPlane && paramStation.IsOutputVerHolesBack == true))
                    {
                        // With output on, a hole is kept only if it is flagged unprocessed and its
                        // status is not UnProcess.
                        if (!hole.IsUnprocessed || hole.ProcessStatus == ProcessFlags.UnProcess)
                        {
                            continue;
                        }
                    }
                }

                // Because && binds tighter than ||, the test reads FrontPlane || (BackPlane &&
                // Depth >= thickness). Front holes pass at any depth, and back holes only when
                // they go through the panel.
                if ((hole.OperatePlane == OperatePlaneFlags.FrontPlane || hole.OperatePlane == OperatePlaneFlags.BackPlane && hole.Depth >= panelThickness) == false)
                {
                    continue;
                }

                if(hole.Diameter < machiningTolerance)
                {
                    continue;
                }

                // The box is the square around the circle. For example, centre (100,50) and
                // diameter 8 give (96, 104, 46, 54).
                var minX = hole.CenterPoint.X - hole.Diameter / 2;
                var maxX = minX + hole.Diameter;
                var minY = hole.CenterPoint.Y - hole.Diameter / 2;
                var maxY = minY + hole.Diameter;

                Tuple<double, double, double, double> xy = new Tuple<double, double, double, double>
                    (minX, maxX, minY, maxY);
                result.Add(xy);

            }
            return result;

        }


        /// <summary>
        /// Uses the same filter chain as the hole version, with the slot output flags, and returns
        /// one rectangle per qualifying slot.
        /// </summary>
        public static List<Tuple<double, double, double, double>> GetUnprocessedSlotSunkenPoints(double panelThickness, List<CBaseSlot> panelSlots, GlobalProcessParamUtil paramStation)
        {
            List<Tuple<double, double, double, double>> result = new List<Tuple<double, double, double, double>>();

            double machiningTolerance = paramStation.MaxWidthForIgnoreSunken; // 木头的加工公差



            foreach (var slot in panelSlots)
            {
                if (slot.OperatePlane != OperatePlaneFlags.FrontPlane && slot.OperatePlane != OperatePlaneFlags.BackPlane)
                {
                    continue;
                }
                else
                {
                    if ((slot.OperatePlane == OperatePlaneFlags.FrontPlane && paramStation.IsOutputSlots == true)
                        || (slot.OperatePlane == OperatePlaneFlags.BackPlane && paramStation.IsOutputSlotsBack == true))
                    {
                        if (!slot.IsUnprocessed || slot.ProcessStatus == ProcessFlags.UnProcess)
                        {
                            continue;
                        }
                    }
                }

                if ((slot.OperatePlane == OperatePlaneFlags.FrontPlane || slot.OperatePlane == OperatePlaneFlags.BackPlane && slot.Depth >= panelThickness) == false)
                {
                    continue;
                }

                // Slot length is the straight distance between its end points, and width comes
                // from the slot.
                double XLength = Vector3.Distance(slot.StartPoint, slot.EndPoint) as double? ?? 0;
                double YWidth = slot.Width as double? ?? 0;
                //计算槽体尺寸(长和宽)
                if (XLength < machiningTolerance || YWidth < machiningTolerance)
                {
                    continue;
                }


                // The rectangle is centred on the midpoint of the two end points. For SlotType
                // X_OR_01 the extents are swapped, so length runs along Y. Example: start (0,0),
                // end (100,0), width 6 gives (0, 100, −3, 3) normally and (47, 53, −50, 50) for
                // X_OR_01.
                Vector3 mCenterVecter = Vector3.MidPoint(slot.StartPoint, slot.EndPoint);
                double mTempValue = YWidth;
                //转换中心坐标,因为当排钻类型是横向是在加工参数中,中点坐标是两段端点的中点,当放入绘图区域后,中点坐标是按X长方向,Y宽方向,而移动横排钻坐标按长宽值与正常方向相反,因此需转换为标准排钻的中点坐标和长宽值
                if (slot.SlotType == SlotTypeFlags.X_OR_01)
                {
                    mTempValue = XLength;
                    XLength = YWidth;
                }

                var minX = mCenterVecter.X - XLength / 2;
                var maxX = minX + XLength;
                var minY = mCenterVecter.Y - mTempValue / 2;
                var maxY = minY + mTempValue;

                Tuple<double, double, double, double> xy = new Tuple<double, double, double, double>
                    (minX, maxX, minY, maxY);
                result.Add(xy);
            }
            return result;
        }



        /// <summary>
        /// 获得所有需要吸合的面板孔位
        /// </summary>
        /// <param name="panelobjs"></param>
        /// <returns></returns>
        public static List<Tuple<double, double, double, double>> GetUnprocessedObjsSunkenPoints(double panelThickness, List<BaseCamObject> panelobjs, GlobalProcessParamUtil paramStation)
        {
            // Generic CAM objects are gated by the milling output flags rather than a flag of
            // their own. Their box comes straight from their XMin, XMax, YMin and YMax.
            List<Tuple<double, double, double, double>> result = new List<Tuple<double, double, double, double>>();
            var machiningTolerance = paramStation.MaxWidthForIgnoreSunken; // 木头的加工公差
            foreach (var hole in panelobjs)
            {
                if (hole.OperatePlane != OperatePlaneFlags.FrontPlane && hole.OperatePlane != OperatePlaneFlags.BackPlane)
                {
                    continue;
                }
                else
                {
                    if ((hole.OperatePlane == OperatePlaneFlags.FrontPlane && paramStation.IsOutputMillings == true)
                        || (hole.OperatePlane == OperatePlaneFlags.BackPlane && paramStation.IsOutputMillingsBack == true))
                    {
                        if (!hole.IsUnprocessed || hole.ProcessStatus == ProcessFlags.UnProcess)
                        {
                            continue;
                        }
                    }
                }

                if ((hole.OperatePlane == OperatePlaneFlags.FrontPlane || hole.OperatePlane == OperatePlaneFlags.BackPlane && hole.Depth >= panelThickness) == false)
                {
                    continue;
                }
                double minX, maxX, minY, maxY;
                minX = hole.XMin;
                maxX = hole.XMax;
                minY = hole.YMin;
                maxY = hole.YMax;
                // An object is dropped when either side of its box is below the limit, so a long
                // but very narrow object is still ignored.
                if ((maxX - minX) < machiningTolerance ||(maxY - minY) < machiningTolerance)
                {
                    continue;
                }
                Tuple<double, double, double, double> xy = new Tuple<double, double, double, double>
                    (minX, maxX, minY, maxY);
                result.Add(xy);

            }
            return result;
        }


        /// <summary>
        /// Same chain as the others, plus one earlier step: shape millings are skipped whenever the
        /// station does not output shapes, before any output-flag test.
        /// </summary>
        public static List<Tuple<double, double, double, double>> GetUnprocessedMillingSunkenPoints(double panelThickness, List<CBaseMilling> panelMillings, GlobalProcessParamUtil paramStation)
        {
            List<Tuple<double, double, double, double>> result = new List<Tuple<double, double, double, double>>();
            var machiningTolerance = paramStation.MaxWidthForIgnoreSunken; // 木头的加工公差
            foreach (var hole in panelMillings)
            {
                if (hole.OperatePlane != OperatePlaneFlags.FrontPlane && hole.OperatePlane != OperatePlaneFlags.BackPlane)
                {
                    continue;
                }
                else if (hole.IsOutputShape && !paramStation.IsOutputShape)
                {
                    continue;
                }
                else
                {
                    if ((hole.OperatePlane == OperatePlaneFlags.FrontPlane && paramStation.IsOutputMillings == true)
                        || (hole.OperatePlane == OperatePlaneFlags.BackPlane && paramStation.IsOutputMillingsBack == true))
                    {
                        if (!hole.IsUnprocessed || hole.ProcessStatus == ProcessFlags.UnProcess)
                        {
                            continue;
                        }
                    }
                }

                if ((hole.OperatePlane == OperatePlaneFlags.FrontPlane || hole.OperatePlane == OperatePlaneFlags.BackPlane && hole.Depth >= panelThickness) == false)
                {
                    continue;
                }

                // The box is taken from the milling outline's extreme vertices; an empty vertex
                // list makes Min throw.
                double minX = hole.Vertexes.Min(v => v.Position.X);
                double maxX = hole.Vertexes.Max(v => v.Position.X);
                double minY = hole.Vertexes.Min(v => v.Position.Y);
                double maxY = hole.Vertexes.Max(v => v.Position.Y);
                if ((maxX - minX) < machiningTolerance || (maxY - minY) < machiningTolerance)
                {
                    continue;
                }

                Tuple<double, double, double, double> xy = new Tuple<double, double, double, double>
                    (minX, maxX, minY, maxY);
                result.Add(xy);

            }
            return result;
        }



        /// <summary>
        /// Uses the same filter chain with the lamello output flags, one for the front face and one
        /// for the back face, and builds the box around the lamello centre.
        /// </summary>
        public static List<Tuple<double, double, double, double>> GetUnprocessedLamelloSunkenPoints(double panelThickness, List<CBaseLamello> panelLamellos, GlobalProcessParamUtil paramStation)
        {

            List<Tuple<double, double, double, double>> result = new List<Tuple<double, double, double, double>>();

            var machiningTolerance = paramStation.MaxWidthForIgnoreSunken; // 木头的加工公差

            foreach (var lamello in panelLamellos)
            {
                if (lamello.OperatePlane != OperatePlaneFlags.FrontPlane && lamello.OperatePlane != OperatePlaneFlags.BackPlane)
                {
                    continue;
                }
                else
                {
                    if ((lamello.OperatePlane == OperatePlaneFlags.FrontPlane && paramStation.IsOutputLamelloes == true)
                        || (lamello.OperatePlane == OperatePlaneFlags.BackPlane && paramStation.IsOutputBottomLamelloes == true))
                    {
                        if (!lamello.IsUnprocessed || lamello.ProcessStatus == ProcessFlags.UnProcess)
                        {
                            continue;
                        }
                    }
                }

                if ((lamello.OperatePlane == OperatePlaneFlags.FrontPlane || lamello.OperatePlane == OperatePlaneFlags.BackPlane && lamello.Depth >= panelThickness) == false)
                {
                    continue;
                }


                double sideLength = lamello.Length as double? ?? 0;
                double otherSide = lamello.Width as double? ?? 0;

                //计算槽体尺寸(长和宽)
                if (sideLength < machiningTolerance || otherSide < machiningTolerance)
                {
                    continue;
                }

                //转换中心坐标,因为当排钻类型是横向是在加工参数中,中点坐标是两段端点的中点,当放入绘图区域后,中点坐标是按X长方向,Y宽方向,而移动横排钻坐标按长宽值与正常方向相反,因此需转换为标准排钻的中点坐标和长宽值
                if (lamello.Direction == LamelloDirType.Vertical)//当前坐标是标准坐标时,X作业方向按长度
                {
                    // For a Vertical lamello, Length and Width are swapped so that length lies
                    // along Y. Example: length 50, width 10, centre (0,0) gives (−5, 5, −25, 25)
                    // instead of (−25, 25, −5, 5).
                    double mtemp = sideLength;
                    sideLength = otherSide;
                    otherSide = mtemp;
                }

                var minX = lamello.CenterPoint.X - sideLength / 2;
                var maxX = minX + sideLength;
                var minY = lamello.CenterPoint.Y - otherSide / 2;
                var maxY = minY + otherSide;

                Tuple<double, double, double, double> xy = new Tuple<double, double, double, double>
                    (minX, maxX, minY, maxY);
                result.Add(xy);
            }

            return result;
        }


        /// <summary>
        /// 判断是否是面板内部的点，离开边缘的距离大于加工公差
        /// </summary>
        /// <param name="xPos"></param>
        /// <param name="yPos"></param>
        /// <returns></returns>
        public static bool IsInnerPanelEdge(double maxX, double maxY, double minX, double minY, double xPos, double yPos, double machiningTolerance)
        {
            // The point must lie strictly inside the panel box shrunk by the tolerance on every
            // side. For example, with X 0–600 and tolerance 5, only X in (5, 595) passes. The
            // parameter order is maxX, maxY, minX, minY.
            return xPos < maxX - machiningTolerance && xPos > minX + machiningTolerance &&
                        yPos < maxY - machiningTolerance && yPos > minY + machiningTolerance;
        }
        /// <summary>
        /// 获得需要生成的锁结构
        /// </summary>
        /// <param name="panelLocks"></param>
        /// <returns></returns>
        public static List<Tuple<double, double, double, double>> GetUnprocessedLockSunkenPoints(double panelThickness, List<CBaseLock> panelLocks, GlobalProcessParamUtil paramStation)
        {

            // Unlike the other collectors, locks have no output flag: every front or back lock
            // must be unprocessed and not in UnProcess status to be kept.
            List<Tuple<double, double, double, double>> result = new List<Tuple<double, double, double, double>>();

            var machiningTolerance = paramStation.MaxWidthForIgnoreSunken; // 木头的加工公差
            foreach (var Lock in panelLocks)
            {
                if (Lock.OperatePlane != OperatePlaneFlags.FrontPlane && Lock.OperatePlane != OperatePlaneFlags.BackPlane)
                {
                    continue;
                }
                else
                {
                    if (!Lock.IsUnprocessed || Lock.ProcessStatus == ProcessFlags.UnProcess)
                    {
                        continue;
                    }
                }

                // As in the other collectors, front locks pass at any depth and back locks only
                // when their depth reaches the panel thickness.
                if ((Lock.OperatePlane == OperatePlaneFlags.FrontPlane || Lock.OperatePlane == OperatePlaneFlags.BackPlane && Lock.Depth >= panelThickness) == false)
                {
                    continue;
                }

                // With ObliqueCraftType 1, the wide part's length along the lock is taken from
                // WideWidth; otherwise it comes from WideLength.
                double wideLength = Lock.ParamObj.ObliqueCraftType == 1 ? Lock.ParamObj.WideWidth : Lock.ParamObj.WideLength;//铣槽长
                // The size test uses the full length, narrow plus wide, against the limit. The
                // width across the lock is always WideWidth.
                double narrowLength = Lock.ParamObj.NarrowLength + wideLength as double? ?? 0;
                double wideWidth = Lock.ParamObj.WideWidth as double? ?? 0;
                if (narrowLength < machiningTolerance || wideWidth < machiningTolerance)
                {
                    continue;
                }

                double minX = 0.0, maxX = 0.0, minY = 0.0, maxY = 0.0;
                // The centre sits where the wide and narrow parts meet, with the wide part on one
                // side and NarrowLength on the other. A direction not listed leaves the box at all
                // zeros.
                switch (Lock.ParamObj.Direction)
                {
                    // Left places the wide part toward −X. Example: centre (200,100), wide length
                    // 20, NarrowLength 30, WideWidth 10 gives (180, 230, 95, 105).
                    case LockDirection.Left:
                        minX = Lock.CenterPoint.X - wideLength;
                        maxX = Lock.CenterPoint.X + Lock.ParamObj.NarrowLength;
                        minY = Lock.CenterPoint.Y - Lock.ParamObj.WideWidth / 2;
                        maxY = Lock.CenterPoint.Y + Lock.ParamObj.WideWidth / 2;
                        break;
                    // Here NarrowLength extends toward −X and the wide part toward +X.
                    case LockDirection.Right: //右边为窄边
                        minX = Lock.CenterPoint.X - Lock.ParamObj.NarrowLength;
                        maxX = Lock.CenterPoint.X + wideLength;
                        minY = Lock.CenterPoint.Y - Lock.ParamObj.WideWidth / 2;
                        maxY = Lock.CenterPoint.Y + Lock.ParamObj.WideWidth / 2;
                        break;

                    // Up puts the wide part toward −Y and NarrowLength toward +Y, with WideWidth
                    // across X.
                    case LockDirection.Up:
                        minX = Lock.CenterPoint.X - Lock.ParamObj.WideWidth / 2;
                        maxX = Lock.CenterPoint.X + Lock.ParamObj.WideWidth / 2;
                        minY = Lock.CenterPoint.Y - wideLength;
                        maxY = Lock.CenterPoint.Y + Lock.ParamObj.NarrowLength;
                        break;


                    // Down puts NarrowLength toward −Y and the wide part toward +Y.
                    case LockDirection.Down: //下面为窄边

                        minX = Lock.CenterPoint.X - Lock.ParamObj.WideWidth / 2;
                        maxX = Lock.CenterPoint.X + Lock.ParamObj.WideWidth / 2;
                        minY = Lock.CenterPoint.Y - Lock.ParamObj.NarrowLength;
                        maxY = Lock.CenterPoint.Y + wideLength;
                        break;

                }

                Tuple<double, double, double, double> xy = new Tuple<double, double, double, double>
                    (minX, maxX, minY, maxY);
                result.Add(xy);

            }
            return result;
        }

    }
}
