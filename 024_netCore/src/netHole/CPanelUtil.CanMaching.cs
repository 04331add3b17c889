/*
 * Decides whether a panel can be machined with the chosen process parameters and the tools the
 * device can use. It reads on/off switches and axis IDs from the parameter dictionary and takes a
 * copy of the global tool list from ObjectHelper.DeepCopy. That list is then narrowed by device
 * type, panel width, work area and disabled axes. The narrowed list goes in turn to the hole,
 * slot, lamello, lock, milling and object-collection checks. The first check that fails makes the
 * result false.
 */
using netCore;
using netG;
using netHole;
using netHole.Hole;
using netHoleModel;
using netMachining;
using netMachining.Milling;
using netToolLib;
using netWorkProcess;
using StructinformationDll;
using System;
using System.Collections.Generic;
using System.Linq;
using static netMachining.MillingHelper;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 判断选择的工艺参数与上料类型是否匹配
        /// </summary>
        private static bool CanMaching(CBasePanel panel, netCore.Model.GlobalProcessParamUtil sixSideDrillGlobalParams)
        {
            Dictionary<string, dynamic> processParams = sixSideDrillGlobalParams.ProcessParames;
            #region 这些属性用于判断是增加了那几种加工，从而来判断是否根据设备生产不同的排版拆板是否匹配
            // A switch counts as on only when its value equals 1; keys read with the plain indexer
            // must exist, or Dictionary throws KeyNotFoundException.
            bool IsOutputVerHoles = processParams["IsOutputVerHoles"] == 1;
            bool IsOutputVerHolesBack = processParams["IsOutputVerHolesBack"] == 1;
            bool IsOutputHorHoles = processParams["IsOutputHorHoles"] == 1;
            bool IsOutputShape = processParams["IsOutputShape"] == 1;
            bool IsOutputShapeHor = processParams["IsOutputShapeHor"] == 1;
            bool IsOutputSlots = processParams["IsOutputSlots"] == 1;
            bool IsOutputSlotsBack = processParams["IsOutputSlotsBack"] == 1;
            // When this key is absent the switch counts as on, so a parameter set without it
            // behaves as if the output were enabled.
            bool IsOutputSideSlots = processParams.ContainsKey("IsOutputSideSlots") ? processParams["IsOutputSideSlots"] == 1 : true;//新增参数
            bool IsOutputLamelloes = processParams.ContainsKey("IsOutputLamelloes") ? processParams["IsOutputLamelloes"] == 1 : true;//单双铣 开就进行铣排版 
            bool IsOutputBottomLamelloes = processParams.ContainsKey("IsOutputBottomLamelloes") ? processParams["IsOutputBottomLamelloes"] == 1 : true;//单双铣反面 开就进行铣排版 
            bool IsOutputSideLamelloes = processParams.ContainsKey("IsOutputSideLamelloes") ? processParams["IsOutputSideLamelloes"] == 1 : true;//侧排槽 开就进行侧排槽排版 
            bool IsOutputMillings = processParams.ContainsKey("IsOutputMillings") ? processParams["IsOutputMillings"] == 1 : true;//前面铣 开就进行前面铣排版 
            bool IsOutputMillingsBack = processParams.ContainsKey("IsOutputMillingsBack") ? processParams["IsOutputMillingsBack"] == 1 : true;//后面铣 开就进行后面铣排版 
            #region Y轴排版设置
            //通过当前面与工艺参数中设置的Y轴面来判断该生产哪种类型的钻咀
            string YAxisID = processParams["YAxisID"];
            // Each Y/Z pair names the axes of one drill bag: Y/Z for Up, Y2/Z2 for Down, Y3/Z3 for
            // Side and Y4/Z4 for SideScrapSide.
            string Y2AxisID = processParams["Y2AxisID"];
            string Y3AxisID = processParams["Y3AxisID"];
            string Y4AxisID = processParams["Y4AxisID"];
            string ZAxisID = processParams["ZAxisID"];
            string Z2AxisID = processParams["Z2AxisID"];
            string Z3AxisID = processParams["Z3AxisID"];
            string Z4AxisID = processParams["Z4AxisID"]; 
            #endregion
            #endregion

            #region 根据当前板件Y轴是否是六面钻生产的Y轴排版来生产，上料类型默认从设备参数中取出，也可以在工艺参数中设置陌生，在有疑问的文档说明中
            List<CTool> Tools = (List<CTool>)ObjectHelper.DeepCopy(CTool.Tools);
            List<string> axis = new List<string>();
            string disableAxis = processParams["DisableAxisID"];
            // The disabled IDs are split on single spaces; for example "A B" yields the two
            // entries "A" and "B".
            axis.AddRange(disableAxis.Split(' '));
            // When the global tool list is null, no narrowing happens and the copy goes to the
            // checks unchanged.
            if (CTool.Tools != null)
            {
                #region 一拖二机三面钻切换从Panel的宽度来判断生产不同面的钻头
                if (sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.SixDrillMachine)
                {                  
                    // Only panels narrower than UseDoubleDrillMinWidth are limited to one work
                    // area. For example, with a minimum of 600, a 500 wide panel in area 2 loses
                    // its Up and Down drills. Any area other than 1 or 2 keeps every drill.
                    if (!(panel.Width >= processParams["UseDoubleDrillMinWidth"]))
                    {
                        int workArea = processParams["CurWorkArea"];
                        if (workArea == 1)
                        {
                            // Work area 1 keeps only the Up and Down drills by removing both side
                            // bags.
                            Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Side.ToString() || o.DrillBagName == DrillTypeEnum.SideScrapSide.ToString());
                        }
                        else if (workArea == 2)
                        {
                            Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Up.ToString() || o.DrillBagName == DrillTypeEnum.Down.ToString());
                        }
                    }
                }
                else if (sixSideDrillGlobalParams.IsSingleUpDrillDevice)
                {
                    // The device branches are tried in order and only the first match applies, so
                    // a six-drill machine never reaches this single-up rule.
                    Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Side.ToString() || o.DrillBagName == DrillTypeEnum.SideScrapSide.ToString());
                }
                else if (sixSideDrillGlobalParams.HasOnlyOneDrill)
                {
                    // A device with only one drill also loses its Down bag, so Side, SideScrapSide
                    // and Down drills are all removed.
                    Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Side.ToString() || o.DrillBagName == DrillTypeEnum.SideScrapSide.ToString() || o.DrillBagName == DrillTypeEnum.Down.ToString());
                }
                else if (sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.UpDown || sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.SingleUp_SinuleDown || sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.SinuleUp_SingleDown_ShowUpTable)
                {
                    // Up/down devices keep their Side drills and drop only the SideScrapSide bag.
                    Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.SideScrapSide.ToString());
                }
                #endregion
                #region 去除多余的钻咀
                // The disabled-axis removals run after the device rules, so both reductions add
                // up; disabling either axis of a pair removes that bag.
                if (axis.Contains(YAxisID) || axis.Contains(ZAxisID))
                {
                    Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Up.ToString());
                }
                if (axis.Contains(Y3AxisID) || axis.Contains(Z3AxisID))
                {
                    Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Side.ToString());
                }
                if (axis.Contains(Y2AxisID) || axis.Contains(Z2AxisID))
                {
                    Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Down.ToString());
                }
                if (axis.Contains(Y4AxisID) || axis.Contains(Z4AxisID))
                {
                    Tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.SideScrapSide.ToString());
                }
                #endregion
            } 
            #endregion
            // Every check gets the same narrowed Tools and the same panel, and the method returns
            // at the first check that fails.
            if (!CHoleUtil.CanMaching(panel.Holes, sixSideDrillGlobalParams, Tools, panel))
                return false;
            if (!CSlotUtil.CanMaching(panel.Slots, sixSideDrillGlobalParams, Tools, panel))
                return false;
            if (!CLamelloUtil.CanMaching(panel.Lamellos, sixSideDrillGlobalParams, Tools, panel))
                return false;
            if (!CLockUtil.CanMaching(sixSideDrillGlobalParams, Tools, panel))
                return false;
            if (!CMillingUtil.CanMaching(sixSideDrillGlobalParams, Tools, panel))
                return false;
            if (!ObjCollectionUtil.CanMaching(panel.ObjCollection, sixSideDrillGlobalParams, Tools, panel))
                return false;
            // Reached only when all six checks accept the panel.
            return true;

        }

    }

}
