/*
 * Computes the outline of a special slot on a panel, and its machining points, as a base that
 * concrete slot types extend. Subclasses fill the public fields and override GetMachingPoints and
 * GetVertexesFromBackSide; the base versions of both return empty lists. GetVertexesFromParam
 * first turns the panel and a deep copy of ParamSource to a reference direction: FRONT for top or
 * bottom machining, LEFT otherwise. It then asks GetVertexesFromBackSide for the vertices in that
 * orientation, and may rotate them to the requested face.
 */
using netCore.Model;
using netG;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints.SpecialSlot
{
    public abstract class BaseSpecialSlotPos
    {
        /// <summary>
        /// 全局参数
        /// </summary>
        public GlobalProcessParamUtil paramStation;

        public netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot slotBase;

        public netHole.BaseGuideParam ParamSource;

        /// <summary>
        /// 是否启用高级设置
        /// </summary>
        public bool AdvanceEnable;

        public AdvanceSettingEntity AdvanceSetting;

        /// <summary>
        /// 铣床相关参数
        /// </summary>
        public CTool Tool;

        /// <summary>
        /// 工件
        /// </summary>
        public PanelSimpleForRotate panelSimple;

        public MachineStyleEnum machineStyle;

        /// <summary>
        /// Throws a CamException when the station parameters, the tool or the panel is null;
        /// slotBase, ParamSource and the other fields are not checked here.
        /// </summary>
        protected void CheckParamHasValue()
        {
            if (paramStation == null || Tool == null|| panelSimple == null)
            {
                throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nCheckParamHasValue:ParamIsNull", string.Empty);
            }
        }

        public virtual List<MachiningSpeedPoint> GetMachingPoints()
        {
            return new List<MachiningSpeedPoint>();
        }

        /// <summary>
        /// Returns a tuple of the oriented panel, the slot vertices and the adjusted parameter
        /// copy. The parameter copy is typed as object. VertexType selects which vertices are
        /// built, and targetFace is the orientation the vertices should end in.
        /// </summary>
        public virtual Tuple<PanelSimpleForRotate, List<netDxf.Entities.LwPolylineVertex>, object> GetVertexesFromParam(SpacialSlotViewVertexType VertexType = SpacialSlotViewVertexType.全部, netToolLib.OperatePlaneFlags targetFace = OperatePlaneFlags.FRONT)
        {
            List<netDxf.Entities.LwPolylineVertex> ret = new List<netDxf.Entities.LwPolylineVertex>();
            PanelSimpleForRotate pSimpleUsed = new PanelSimpleForRotate(panelSimple.Length, panelSimple.Width, panelSimple.Thickness, panelSimple.MaxX, panelSimple.MinX, panelSimple.MaxY, panelSimple.MinY);
            // The face, direction and arrow updates below are written to this copy, and this copy
            // is what the tuple returns.
            var tempParam = (netHole.CDoorHingeParam)ObjectHelper.DeepCopy(ParamSource);

            // Top and bottom machining is normalised to Direction FRONT. Any other machining face
            // takes the else branch, which does the same steps with LEFT as the reference.
            if (tempParam.CurMachiningFace == OperatePlaneFlags.TOP || tempParam.CurMachiningFace == OperatePlaneFlags.BOTTOM)
            {
                if (tempParam.Direction != OperatePlaneFlags.FRONT)
                {
          

                    // Rotates the panel copy by the angle that carries the slot direction onto
                    // FRONT. CurFace, Direction and ArrowFace are then recomputed for that same
                    // angle, so the parameters stay in step with the rotated panel.
                    double rangle = netCore.RotatePanel.RotateCommon.GetRangleFromDirection(tempParam.Direction, OperatePlaneFlags.FRONT);
                    pSimpleUsed = netCore.RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(rangle, pSimpleUsed).Item1;

                    OperatePlaneFlags tempBeforeRotateFace = OperatePlaneFlags.TOP;

                    var changedDirAndFace = netHole.CHoleMath.UpdateFaceArrowDirectionRotateResult(rangle, tempBeforeRotateFace, tempParam.CurFace, tempParam.Direction, tempParam.ArrowFace);
                    tempParam.CurFace = changedDirAndFace.Item1;
                    tempParam.Direction = changedDirAndFace.Item2;
                    tempParam.ArrowFace = changedDirAndFace.Item3;
                }

                // For 基准线 no vertices are requested, so ret stays empty. The rotation to
                // targetFace below is then skipped, and only the oriented panel and parameters are
                // returned.
                if (VertexType != SpacialSlotViewVertexType.基准线)
                {
                    ret = GetVertexesFromBackSide(pSimpleUsed, tempParam, VertexType, OperatePlaneFlags.FRONT);
                }

                if (targetFace == OperatePlaneFlags.FRONT)
                {
                    //用工件和孔的坐标  计算一个孔的顶点
                    return new Tuple<PanelSimpleForRotate, List<netDxf.Entities.LwPolylineVertex>, object>(pSimpleUsed, ret, tempParam);
                }
                else if (targetFace != OperatePlaneFlags.FRONT && tempParam.Direction == OperatePlaneFlags.FRONT && ret.Count > 0)
                {

                    // Only the vertices are turned from FRONT to targetFace. pTemp.Item1 is not
                    // used, so the returned panel stays in the FRONT orientation.
                    var pTemp = netCore.RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(netCore.RotatePanel.RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FRONT, targetFace), pSimpleUsed, ret);

                    ret = pTemp.Item2;
                }
            }
            else
            {
                if (tempParam.Direction != OperatePlaneFlags.LEFT)
                {
              

                    double rangle = netCore.RotatePanel.RotateCommon.GetRangleFromDirection(tempParam.Direction, OperatePlaneFlags.LEFT);
                    pSimpleUsed = netCore.RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(rangle, pSimpleUsed).Item1;

                    OperatePlaneFlags tempBeforeRotateFace = OperatePlaneFlags.TOP;

                    var changedDirAndFace = netHole.CHoleMath.UpdateFaceArrowDirectionRotateResult(rangle, tempBeforeRotateFace, tempParam.CurFace, tempParam.Direction, tempParam.ArrowFace);
                    tempParam.CurFace = changedDirAndFace.Item1;
                    tempParam.Direction = changedDirAndFace.Item2;
                    tempParam.ArrowFace = changedDirAndFace.Item3;
                }

                if (VertexType != SpacialSlotViewVertexType.基准线)
                {
                    ret = GetVertexesFromBackSide(pSimpleUsed, tempParam, VertexType, OperatePlaneFlags.LEFT);
                }

                if (targetFace == OperatePlaneFlags.LEFT)
                {
                    //用工件和孔的坐标  计算一个孔的顶点
                    return new Tuple<PanelSimpleForRotate, List<netDxf.Entities.LwPolylineVertex>, object>(pSimpleUsed, ret, tempParam);
                }
                else if (targetFace != OperatePlaneFlags.LEFT && tempParam.Direction == OperatePlaneFlags.LEFT && ret.Count > 0)
                {
                    var pTemp = netCore.RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(netCore.RotatePanel.RotateCommon.GetRangleFromDirection(OperatePlaneFlags.LEFT, targetFace), pSimpleUsed, ret);

                    ret = pTemp.Item2;
                }
            }
            // Reached when targetFace differs from the reference direction. ret has been rotated
            // only if Direction equals the reference and vertices exist; otherwise it stays in the
            // reference orientation.
            return new Tuple<PanelSimpleForRotate, List<netDxf.Entities.LwPolylineVertex>, object>(pSimpleUsed,ret ,tempParam);
        }

        /// <summary>
        /// Hook that builds the vertices for a panel and parameter copy already turned to the
        /// reference direction. The empty base result makes GetVertexesFromParam skip its final
        /// rotation.
        /// </summary>
        public virtual List<netDxf.Entities.LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, object tempParam, SpacialSlotViewVertexType VertexType, OperatePlaneFlags targetFace = OperatePlaneFlags.FRONT)
        {
            return new List<netDxf.Entities.LwPolylineVertex>();
        }
    }
}
