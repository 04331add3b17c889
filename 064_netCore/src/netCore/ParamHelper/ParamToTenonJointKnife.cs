/*
 * Turns a tenon joint knife parameter set into a slot object on a panel, with its centre, cutting
 * line, outline and bounding box all derived from the panel's extents. The public builder copies
 * the parameters and fills in the identity, tool and process fields. It then places the slot along
 * the panel edge named by the direction, lets the private helper set the bounding box, and finally
 * takes over the ids of an existing slot when one is given. The chosen id is written back onto the
 * copied parameters that the slot keeps. Two overloads report whether a tool number has been
 * chosen.
 */
using netDxf;
using netDxf.Entities;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.ParamHelper
{
    public class ParamToTenonJointKnife
    {
        /// <summary>
        /// 根据榫接刀参数获取新的榫接刀槽
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="tenonJointKnifeParamSource"></param>
        /// <param name="sourceTenonJointKnife"></param>
        /// <returns></returns>
        public static BaseTenonJointKnife GetTenonJointKnifeFromParam(netHole.CBasePanel panel, TenonJointKnifeParam tenonJointKnifeParamSource, BaseTenonJointKnife sourceTenonJointKnife = null)
        {
            //深拷贝参数对象
            TenonJointKnifeParam tenonJointKnifeParam = ObjectHelper.DeepCopy(tenonJointKnifeParamSource);

            // Working on the deep copy leaves the caller's parameter object unchanged. That same
            // copy becomes ParamObj, so the MachineId written to it at the end is visible through
            // the slot.
            BaseTenonJointKnife newTenonJointKnife = new BaseTenonJointKnife();
            newTenonJointKnife.OperatePlane = tenonJointKnifeParam.CurFace;
            newTenonJointKnife.IsUnprocessed = !tenonJointKnifeParam.IsProcess;
            newTenonJointKnife.Depth = tenonJointKnifeParam.Depth;
            // The tool number is added only when it is non-empty and not already in the new slot's
            // tool list.
            if (!string.IsNullOrEmpty(tenonJointKnifeParam.ToolNo) && !newTenonJointKnife.ToolsList.Contains(tenonJointKnifeParam.ToolNo))
            {
                newTenonJointKnife.ToolsList.Add(tenonJointKnifeParam.ToolNo);
            }
            // When MachineId is empty, GuIdCode keeps the new object's default value. The parent
            // codes below then copy whichever value it holds, so a fresh slot refers to itself as
            // its parent.
            if (!string.IsNullOrEmpty(tenonJointKnifeParam.MachineId))
            {
                newTenonJointKnife.GuIdCode = tenonJointKnifeParam.MachineId;
            }
            newTenonJointKnife.ParentGuIdCode = newTenonJointKnife.GuIdCode;
            newTenonJointKnife.ParentMainGuIdCode = newTenonJointKnife.GuIdCode;
            //给此槽对象赋ParamObj属性
            newTenonJointKnife.ParamObj = tenonJointKnifeParam;
            newTenonJointKnife.ToolNo = tenonJointKnifeParam.ToolNo;
            //设置组件对象的类型
            newTenonJointKnife.MachineStyle = netModel.Enum.MachineStyleEnum.铣刀槽开料A;
            
            // IsProcess true maps to 进行中 and false to 未加工, matching the IsUnprocessed flag set
            // above.
            newTenonJointKnife.ProcessStatus = tenonJointKnifeParam.IsProcess ? netHoleModel.ProcessFlags.进行中 : netHoleModel.ProcessFlags.未加工;
            // Length, Width and Thickness are nominal sizes, used for the length of the cutting
            // line and outline. The vertex minimum and maximum give the real coordinate range,
            // used to position the slot.
            double xPanelMax = panel.Length;
            double yPanelMax = panel.Width;
            double zPanelMax = panel.Thickness;
            double xPanelMin = panel.Vertexes.Min(o => o.Position.X);
            double xPanelMax2 = panel.Vertexes.Max(o => o.Position.X);
            double yPanelMin = panel.Vertexes.Min(o => o.Position.Y);
            double yPanelMax2 = panel.Vertexes.Max(o => o.Position.Y);
            // These stay 0 for any direction other than the four edges, and the start point, end
            // point and outline are then not set either.
            double x = 0;
            double y = 0;
            double z = 0;

            List<LwPolylineVertex> lstStartPoint = new List<LwPolylineVertex>();

            // For a face slot, Depth goes into the thickness and Width is the band measured in
            // from the edge.
            if (!tenonJointKnifeParam.IsSide)
            {
                // This is the middle of the depth measured down from the top face, for example
                // thickness 18 and depth 6 give z = 18 - 6 + 3 = 15. On 左侧面 the depth is measured
                // up from 0, which gives 3.
                z = zPanelMax - tenonJointKnifeParam.Depth + tenonJointKnifeParam.Depth * 0.5;
                if (tenonJointKnifeParam.CurFace == OperatePlaneFlags.左侧面)
                {
                    z = tenonJointKnifeParam.Depth * 0.5;
                }

                // The centre sits half a band inside the chosen edge and midway along it. For
                // example, yMax 600 and Width 10 give y = 595, with x at the middle of the X
                // range.
                if (tenonJointKnifeParam.Direction == OperatePlaneFlags.上)
                {
                    y = yPanelMax2 - tenonJointKnifeParam.Width * 0.5;
                    x = (xPanelMin + xPanelMax2) * 0.5;
                }
                else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.下)
                {
                    y = yPanelMin + tenonJointKnifeParam.Width * 0.5;
                    x = (xPanelMin + xPanelMax2) * 0.5;
                }
                else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.左)
                {
                    x = xPanelMin + tenonJointKnifeParam.Width * 0.5;
                    y = (yPanelMin + yPanelMax2) * 0.5;
                }
                else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.右)
                {
                    x = xPanelMax2 - tenonJointKnifeParam.Width * 0.5;
                    y = (yPanelMin + yPanelMax2) * 0.5;
                }
            }
            else
            {
                // For a side slot the roles swap: Width spans the thickness and Depth is measured
                // in from the edge. The datum comes from ZDirDatumFace instead of CurFace.
                z = zPanelMax - tenonJointKnifeParam.Width + tenonJointKnifeParam.Width * 0.5;
                if (tenonJointKnifeParam.ZDirDatumFace == OperatePlaneFlags.左侧面)
                {
                    z = tenonJointKnifeParam.Width * 0.5;
                }

                if (tenonJointKnifeParam.Direction == OperatePlaneFlags.上)
                {
                    y = yPanelMax2 - tenonJointKnifeParam.Depth * 0.5;
                    x = (xPanelMin + xPanelMax2) * 0.5;
                }
                else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.下)
                {
                    y = yPanelMin + tenonJointKnifeParam.Depth * 0.5;
                    x = (xPanelMin + xPanelMax2) * 0.5;
                }
                else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.左)
                {
                    x = xPanelMin + tenonJointKnifeParam.Depth * 0.5;
                    y = (yPanelMin + yPanelMax2) * 0.5;
                }
                else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.右)
                {
                    x = xPanelMax2 - tenonJointKnifeParam.Depth * 0.5;
                    y = (yPanelMin + yPanelMax2) * 0.5;
                }
            }

            // The cutting line spans the nominal panel size and is centred on the slot centre.
            // Left and right slots run along Y from low to high, while top and bottom slots run
            // along X from high to low; for example, Length 800 and x 400 give a start at 800 and
            // an end at 0.
            if (tenonJointKnifeParam.Direction == OperatePlaneFlags.右 || tenonJointKnifeParam.Direction == OperatePlaneFlags.左)
            {
                newTenonJointKnife.StartPoint = new Vector3(x, y - yPanelMax * 0.5, z);
                newTenonJointKnife.EndPoint = new Vector3(x, y + yPanelMax * 0.5, z);
            }
            else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.上 || tenonJointKnifeParam.Direction == OperatePlaneFlags.下)
            {
                newTenonJointKnife.StartPoint = new Vector3(x + xPanelMax * 0.5, y, z);
                newTenonJointKnife.EndPoint = new Vector3(x - xPanelMax * 0.5, y, z);
            }

            newTenonJointKnife.CenterPoint = new Vector3(x, y, z);

            // This is the same in-plane band used for the offsets above, so the outline hugs the
            // edge exactly.
            double size = tenonJointKnifeParam.IsSide ? tenonJointKnifeParam.Depth : tenonJointKnifeParam.Width;

            //给槽孔多个点，赋予顺逆方向
            if (tenonJointKnifeParam.Direction == OperatePlaneFlags.下 || tenonJointKnifeParam.Direction == OperatePlaneFlags.上)
            {
                // The outline is a closed rectangle: five vertices with the first repeated as the
                // last. With x 400, Length 800, y 595 and size 10 the points are (800,590),
                // (800,600), (0,600), (0,590) and (800,590).
                lstStartPoint.Add(new LwPolylineVertex(x + xPanelMax / 2, y - size / 2));
                lstStartPoint.Add(new LwPolylineVertex(x + xPanelMax / 2, y + size / 2));
                lstStartPoint.Add(new LwPolylineVertex(x - xPanelMax / 2, y + size / 2));
                lstStartPoint.Add(new LwPolylineVertex(x - xPanelMax / 2, y - size / 2));
                lstStartPoint.Add(new LwPolylineVertex(x + xPanelMax / 2, y - size / 2));
            }
            else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.左 || tenonJointKnifeParam.Direction == OperatePlaneFlags.右)
            {
                lstStartPoint.Add(new LwPolylineVertex(x + size / 2, y - yPanelMax / 2));
                lstStartPoint.Add(new LwPolylineVertex(x + size / 2, y + yPanelMax / 2));
                lstStartPoint.Add(new LwPolylineVertex(x - size / 2, y + yPanelMax / 2));
                lstStartPoint.Add(new LwPolylineVertex(x - size / 2, y - yPanelMax / 2));
                lstStartPoint.Add(new LwPolylineVertex(x + size / 2, y - yPanelMax / 2));
            }

            newTenonJointKnife.Vertexes.AddRange(lstStartPoint);

            // The bounding box is filled in after the geometry, using the same copied parameters
            // and the same panel.
            GetTenonJointKnifeSpecialValue(newTenonJointKnife, tenonJointKnifeParam, panel);

            // When an existing slot is passed, its ids and source type replace the ones set above,
            // so a rebuilt slot keeps its identity.
            if(sourceTenonJointKnife != null)
            {
                newTenonJointKnife.GuIdCode = sourceTenonJointKnife.GuIdCode;
                newTenonJointKnife.ParentGuIdCode = sourceTenonJointKnife.ParentGuIdCode;
                newTenonJointKnife.ParentMainGuIdCode = sourceTenonJointKnife.ParentMainGuIdCode;
                newTenonJointKnife.ParentSourceType = sourceTenonJointKnife.ParentSourceType;
            }

            //给对应的参数赋值guid
            tenonJointKnifeParam.MachineId = newTenonJointKnife.GuIdCode;
            return newTenonJointKnife;
        }

        /// <summary>
        /// Sets an axis-aligned box for the slot: Z from the datum face and the thickness-side
        /// size, X and Y from the edge direction and the inward size. Any bound that no case
        /// reaches stays 0.
        /// </summary>
        private static void GetTenonJointKnifeSpecialValue(BaseTenonJointKnife tenonJointKnife, TenonJointKnifeParam tenonJointKnifeParam, netHole.CBasePanel panel)
        {
            #region 板件板件坐标

            double XMin = 0;//槽孔的X最小
            double XMax = 0;
            double YMin = 0;
            double YMax = 0;
            double ZMin = 0;
            double ZMax = 0;

            double xPanelMin = panel.Vertexes.Min(o => o.Position.X);
            double xPanelMax = panel.Vertexes.Max(o => o.Position.X);
            double yPanelMin = panel.Vertexes.Min(o => o.Position.Y);
            double yPanelMax = panel.Vertexes.Max(o => o.Position.Y);
            // For a side slot Width spans the thickness and Depth runs inward; a face slot uses
            // the reverse. This matches the placement in the builder.
            double width = tenonJointKnifeParam.IsSide ? tenonJointKnifeParam.Width : tenonJointKnifeParam.Depth;//槽在另一个方向上的厚度
            double depth = tenonJointKnifeParam.IsSide ? tenonJointKnifeParam.Depth : tenonJointKnifeParam.Width;//槽的深度
            // Z bounds are set only for 右侧面 and 左侧面. For example, thickness 18 and width 6 give
            // 12..18 on 右侧面 and 0..6 on 左侧面, and any other face leaves 0..0.
            if (tenonJointKnifeParam.IsSide)//侧面
            {
                if (tenonJointKnifeParam.ZDirDatumFace == OperatePlaneFlags.右侧面)
                {
                    ZMin = panel.Thickness - width;
                    ZMax = panel.Thickness;
                }
                else if (tenonJointKnifeParam.ZDirDatumFace == OperatePlaneFlags.左侧面)
                {
                    ZMin = 0;
                    ZMax = width;
                }
            }
            else//正反面
            {
                if (tenonJointKnifeParam.CurFace == OperatePlaneFlags.右侧面)
                {
                    ZMin = panel.Thickness - width;
                    ZMax = panel.Thickness;
                }
                else if (tenonJointKnifeParam.CurFace == OperatePlaneFlags.左侧面)
                {
                    ZMin = 0;
                    ZMax = width;
                }
            }

            // The box covers the band along the chosen edge and the full span of the other axis.
            // For example, with xMin 0 and depth 10, a left slot gets X 0..10 and the whole Y
            // range.
            if (tenonJointKnifeParam.Direction == OperatePlaneFlags.左)
            {
                XMin = xPanelMin;
                XMax = xPanelMin + depth;
                YMin = yPanelMin;
                YMax = yPanelMax;
            }
            else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.右)
            {
                XMin = xPanelMax - depth;
                XMax = xPanelMax;
                YMin = yPanelMin;
                YMax = yPanelMax;
            }
            else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.下)
            {
                XMin = xPanelMin;
                XMax = xPanelMax;
                YMin = yPanelMin;
                YMax = yPanelMin + depth;
            }
            else if (tenonJointKnifeParam.Direction == OperatePlaneFlags.上)
            {
                XMin = xPanelMin;
                XMax = xPanelMax;
                YMin = yPanelMax - depth;
                YMax = yPanelMax;
            }

            #endregion

            tenonJointKnife.XMin = XMin;
            tenonJointKnife.YMin = YMin;
            tenonJointKnife.ZMin = ZMin;
            tenonJointKnife.XMax = XMax;
            tenonJointKnife.YMax = YMax;
            tenonJointKnife.ZMax = ZMax;
        }

        /// <summary>
        /// Returns true exactly when ToolNo is non-empty.
        /// </summary>
        public static bool HasSelectedTools(TenonJointKnifeParam tenonJointKnifeParam)
        {
            if (string.IsNullOrEmpty(tenonJointKnifeParam.ToolNo))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null slot counts as true; only a non-null slot with an empty ToolNo returns false.
        /// </summary>
        public static bool HasSelectedTools(BaseTenonJointKnife tenonJointKnife)
        {
            if (tenonJointKnife != null)
            {
                if (string.IsNullOrEmpty(tenonJointKnife.ToolNo))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
