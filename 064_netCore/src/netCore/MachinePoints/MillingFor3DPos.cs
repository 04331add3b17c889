/*
 * Computes toolpath points for 3D milling features. The static entry asks MillingFor3DFactory for
 * a handler matching the parameter object, copies the inputs onto it, and then asks it for points.
 * The door-hole handler takes its base points from the lock-plate-hole slot generator. In arc mode
 * it maps those points onto an arc through CommonPosUtil3D.
 */
using netDxf;
using netG;
using netHole;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System.Collections.Generic;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 3D铣形位置点
    /// </summary>
    public class MillingFor3DPos
    {
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(BaseParam3D baseParam, PanelSimpleForRotate panelSimple,
            List<VectorExpandForDxf3D> dxfVerterex, netCore.Model.GlobalProcessParamUtil paramStation,
            CTool Tool, MachineStyleEnum machineStyle, bool isforArc = false)
        {
            BaseMillingFor3DPos baseMilling = MillingFor3DFactory.GetMillingFor3DPos(baseParam);
            // When no handler matches the parameter, the caller gets an empty list rather than
            // null.
            if (baseMilling == null)
                return new List<MachiningSpeedPoint>();
            // All of these properties must be set before GetMachingPoints is called, because the
            // handler reads them there.
            baseMilling.ParamSource = baseParam;
            baseMilling.paramStation = paramStation;
            baseMilling.Tool = Tool;
            baseMilling.machineStyle = machineStyle;
            baseMilling.panelSimple = panelSimple;
            baseMilling.DxfVerterex = dxfVerterex;
            baseMilling.IsForArc = isforArc;

            return baseMilling.GetMachingPoints();


        }
    }
    /// <summary>
    /// Door-hole handler. It keeps its own CDoorHoleParam from the constructor and hands that, not
    /// the inherited ParamSource, to the slot generator.
    /// </summary>
    public class MillingFor3DDoorHolePos : BaseMillingFor3DPos
    {
        private CDoorHoleParam paramEntity = null;
        public MillingFor3DDoorHolePos(CDoorHoleParam param)
        {
            this.paramEntity = param;
        }
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
           
            return this.GetMachingPointsContain3D();
        }
        private List<MachiningSpeedPoint> GetMachingPointsContain3D()
        {
            List<MachiningSpeedPoint> machingSpeedPoints = new List<MachiningSpeedPoint>();
            //先铣的是锁底孔这里特殊处理下
            var basePos = SpecialPosFactory.GetSpecialSlotPos(SpecialSlotEnum.LockPlateHole);
            basePos.ParamSource = this.paramEntity;
            basePos.paramStation = this.paramStation;
            basePos.Tool = this.Tool;
            basePos.machineStyle = this.machineStyle;
            basePos.panelSimple = this.panelSimple;

            machingSpeedPoints = basePos.GetMachingPoints();
            // The arc mapping runs only when all of these hold: arc mode is on, the selected-line
            // info exists, its base center is not NaN, its normal is neither NaN nor zero, and
            // there are at least two DXF vertices. Otherwise the flat points are returned
            // unchanged.
            if (this.IsForArc && this.paramEntity.SelectLineVertexInfo != null
                && !Vector3.IsNaN(this.paramEntity.SelectLineVertexInfo.BaseCenterInSolid)
                && !Vector3.IsNaNOrZero(this.paramEntity.SelectLineVertexInfo.BaseCenterNormal) &&
                 this.DxfVerterex != null && this.DxfVerterex.Count > 1)
            {
                // The center for the XOY plane drops Z to 0, while the full 3D base center is
                // passed separately.
                Vector3 baseCenter = new Vector3(this.paramEntity.SelectLineVertexInfo.BaseCenterInSolid.X,
                    this.paramEntity.SelectLineVertexInfo.BaseCenterInSolid.Y, 0);
                // The axis mode passed on is 2 when the station's AxisABOnlyRotateTool is 1, and 1
                // for any other value.
                int axisABOnlyRotateTool = 1;
                if (paramStation.AxisABOnlyRotateTool == 1)
                    axisABOnlyRotateTool = 2;
                Vector3 baseCenterInSolid = this.paramEntity.SelectLineVertexInfo.BaseCenterInSolid;
                return CommonPosUtil3D.GetArcPointFromXOY(machingSpeedPoints, this.DxfVerterex, baseCenter, baseCenterInSolid, axisABOnlyRotateTool);
            }
            else
                return machingSpeedPoints;
        }
    }
}
