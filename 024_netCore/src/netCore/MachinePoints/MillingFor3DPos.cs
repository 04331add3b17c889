/*
 * Turns 3D milling parameters into machining points through a position object chosen by a factory.
 * The static entry point looks up that object for the parameter and returns an empty list if there
 * is none. Otherwise it copies the panel, vertex list, station settings, tool, machine style and
 * arc flag onto the object before asking it for points. The door-hole variant delegates to the 3D
 * oblong special-slot position and, in arc mode, maps those flat points onto an arc.
 */
using netCore.MachinePoints.SpecialSlot;
using netCore.Model;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Attachment;
using netToolLib;
using System;
using System.Collections.Generic;

namespace netCore.MachinePoints
{
    public class MillingFor3DPos
    {
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(netModel.netHole.BaseParam3D baseParam,
            PanelSimpleForRotate panelSimple, List<VectorExpandForDxf3D> dxfVerterex, GlobalProcessParamUtil paramStation, CTool Tool, netModel.Enum.MachineStyleEnum machineStyle,bool isforArc)
        {
            var tempParameter = MillingFor3DFactory.GetMillingFor3DPos(baseParam);
            // A parameter type with no position object yields no points rather than failing.
            if (tempParameter == null)
                return new List<MachiningSpeedPoint>();

            tempParameter.ParamSource = baseParam;
            tempParameter.paramStation = paramStation;
            tempParameter.Tool = Tool;
            tempParameter.machineStyle = machineStyle;
            tempParameter.panelSimple = panelSimple;
            tempParameter.DxfVerterex = dxfVerterex;
            tempParameter.IsForArc = isforArc;

            // Every property above must be set before this call, since GetMachingPoints reads
            // them.
            return tempParameter.GetMachingPoints();
        }
    }


    public class MillingFor3DDoorHolePos : BaseMillingFor3DPos
    {
        CDoorHoleParam paramEntity;
        public MillingFor3DDoorHolePos(CDoorHoleParam param)
        {
            this.paramEntity = param;
        }
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            return GetMachingPointsContain3D();
        }
        /// <summary>
        /// 铰链槽 圆 
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsContain3D()
        {
            List<MachiningSpeedPoint> basePointsData = new List<MachiningSpeedPoint>();
            //暂时没有圆槽
            BaseSpecialSlotPos temposition = SpecialPosFactory.GetSpecialSlotPos(netModel.Enum.SpecialSlotEnum.Oblong_3D);

            temposition.ParamSource = paramEntity;
            temposition.paramStation = paramStation;
            temposition.Tool = Tool;
            temposition.machineStyle = machineStyle;
            temposition.panelSimple = panelSimple;

            basePointsData = temposition.GetMachingPoints();

            // Arc mapping needs a base centre that is a number, a non-zero normal and at least two
            // DXF vertices; if any check fails, the flat slot points are returned unchanged.
            if (IsForArc && paramEntity.SelectLineVertexInfo != null && !Vector3.IsNaN(paramEntity.SelectLineVertexInfo.BaseCenterInSolid) && !Vector3.IsNaNOrZero(paramEntity.SelectLineVertexInfo.BaseCenterNormal)
                && DxfVerterex != null && DxfVerterex.Count > 1)
            {
                // The centre is projected onto Z 0 for the XOY mapping, while the full 3D centre
                // is passed separately.
                Vector3 tempYIndex = new Vector3(paramEntity.SelectLineVertexInfo.BaseCenterInSolid.X, paramEntity.SelectLineVertexInfo.BaseCenterInSolid.Y, 0);

                int angelType = 1;
                // Angle type 2 is used when the station's AxisABOnlyRotateTool is 1, and type 1
                // otherwise.
                if (paramStation.AxisABOnlyRotateTool == 1)
                {
                    angelType = 2;
                }
                Vector3 targetCenter3D = paramEntity.SelectLineVertexInfo.BaseCenterInSolid;
                return CommonPosUtil3D.GetArcPointFromXOY(basePointsData, DxfVerterex, tempYIndex, targetCenter3D, angelType);
            }
            else
            {
                return basePointsData;
            }

        }
    }
}
