/*
 * Turns special-slot parameters into machining points through the handler that SpecialPosFactory
 * picks for the slot type. Each entry point follows the same fixed order. It gets a fresh handler,
 * copies the parameters, station settings, tool, machine style and panel size onto its fields, and
 * only then calls GetMachingPoints, which reads those fields. The three entry points differ in
 * where the slot type comes from and in which optional fields they set.
 */
using netCore.MachinePoints.SpecialSlot;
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
    public class SpecialSlotPos
    {
        /// <summary>
        /// 得到开槽型点位信息，厂长自带的槽型
        /// </summary>
        /// <param name="slotBase">参数的实体内容</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot slotBase, PanelSimpleForRotate panelSimple, Model.GlobalProcessParamUtil paramStation, CTool Tool, MachineStyleEnum machineStyle, bool advanceSettingEnable, AdvanceSettingEntity advanceSetting)
        {
            List<MachiningSpeedPoint> li = new List<MachiningSpeedPoint>();
            //1 根据类型实例化相应的加工对象
            SpecialSlot.BaseSpecialSlotPos slotPos = SpecialPosFactory.GetSpecialSlotPos(slotBase.SlotType);
            // Slot type and parameter object both come from slotBase, and slotBase itself is
            // handed over too. This is the only entry point that passes the whole slot object.
            slotPos.ParamSource = slotBase.ParamObj;
            slotPos.paramStation = paramStation;
            slotPos.Tool = Tool;
            slotPos.slotBase = slotBase;
            slotPos.machineStyle = machineStyle;
            slotPos.panelSimple = panelSimple;
            slotPos.AdvanceEnable = advanceSettingEnable;
            slotPos.AdvanceSetting = advanceSetting;
            // All fields are assigned before this call, since the handler computes its points from
            // them.
            li = slotPos.GetMachingPoints();
            return li;
        }

        /// <summary>
        /// 中控概念转换器中异形方孔等用
        /// 得到开槽型点位信息，厂长自带的槽型
        /// </summary>
        /// <param name="param">参数的实体内容</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsForCommon(CDoorHoleParam param, PanelSimpleForRotate panelSimple, Model.GlobalProcessParamUtil paramStation, CTool Tool, MachineStyleEnum machineStyle, SpecialSlotEnum slottype)
        {
            List<MachiningSpeedPoint> li = new List<MachiningSpeedPoint>();
            //1 根据类型实例化相应的加工对象
            SpecialSlot.BaseSpecialSlotPos slotPos = SpecialPosFactory.GetSpecialSlotPos(slottype);
            // Here the slot type is passed in directly. slotBase, AdvanceEnable and AdvanceSetting
            // are not assigned, so the handler keeps its own defaults for them.
            slotPos.ParamSource = param;
            slotPos.paramStation = paramStation;
            slotPos.Tool = Tool;
            slotPos.machineStyle = machineStyle;
            slotPos.panelSimple = panelSimple;
            li = slotPos.GetMachingPoints();
            return li;
        }

        /// <summary>
        /// 中控概念转换器中凸槽等用
        /// 得到开槽型点位信息，厂长自带的槽型
        /// </summary>
        /// <param name="param">参数的实体内容</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsForNormal(SpecialSlotParam param, PanelSimpleForRotate panelSimple, Model.GlobalProcessParamUtil paramStation, CTool Tool, MachineStyleEnum machineStyle, bool advanceSettingEnble, AdvanceSettingEntity advanceSetting)
        {
            List<MachiningSpeedPoint> li = new List<MachiningSpeedPoint>();
            //1 根据类型实例化相应的加工对象
            SpecialSlot.BaseSpecialSlotPos slotPos = SpecialPosFactory.GetSpecialSlotPos(SpecialSlotEnum.SpecialSlotNormal);
            // The slot type is always SpecialSlotNormal here, whatever the parameter holds.
            // Advance settings are passed through as in the first entry point.
            slotPos.ParamSource = param;
            slotPos.paramStation = paramStation;
            slotPos.Tool = Tool;
            slotPos.machineStyle = machineStyle;
            slotPos.panelSimple = panelSimple;
            slotPos.AdvanceEnable = advanceSettingEnble;
            slotPos.AdvanceSetting = advanceSetting;
            li = slotPos.GetMachingPoints();
            return li;
        }
    }
}
