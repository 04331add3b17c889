/*
 * Decides whether a panel can be machined by first building a filtered copy of the tool list and
 * then asking each feature checker in turn. The tool list is trimmed by the device type, the panel
 * width against the double-drill minimum width, the current work area and the axis IDs listed as
 * disabled. The same trimmed list is passed to the checkers for holes, slots, lamellos, locks,
 * milling and the object collection, and the first checker that fails ends the check with false.
 */
using Clipper2Lib;
using netCore;
using netCore.Model;
using netG;
using netHole;
using netHoleModel;
using netModel;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netHole
{
    public static partial class CPanelUtil
    {
        ///<summary>
        ///<para>Description:判断面板是否可加工</para>
        ///<para></para>
        ///</summary>
        ///<param name="panel">面板信息</param>
        ///<param name="sixSideDrillGlobalParams">四面加工全局参数信息</param>
        ///<returns></returns>
        private static bool CanMaching(CBasePanel panel, GlobalProcessParamUtil sixSideDrillGlobalParams)
        {
            var param = sixSideDrillGlobalParams.ProcessParames;

            string spinAxisID = param["YAxisID"];
            string spinAxisID2 = param["Y2AxisID"];
            string spinAxisID3 = param["Y3AxisID"];
            string spinAxisID4 = param["Y4AxisID"];
            string rAxisID = param["ZAxisID"];
            string rAxisID2 = param["Z2AxisID"];
            string rAxisID3 = param["Z3AxisID"];
            string rAxisID4 = param["Z4AxisID"];

            // Every RemoveAll below acts on tools, the list returned by DeepCopy, and never on
            // CTool.Tools itself.
            List<CTool> tools = ObjectHelper.DeepCopy(CTool.Tools);

            List<string> disableAxis = new List<string>();
            // DisableAxisID is split on single spaces, so "A B" gives the two IDs A and B. Each
            // axis ID read above is then tested for membership in this list.
            string[] axis = param["DisableAxisID"].Split(' ');
            disableAxis.AddRange(axis);

            if (CTool.Tools != null)
            {
                // Only the first matching device branch runs. The disabled-axis removals after
                // this chain run for every device type.
                if (sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.SixSide)
                {
                    // This holds when the panel is narrower than UseDoubleDrillMinWidth. A wider
                    // panel keeps all its drill bags on a six-side device.
                    if (!(panel.Width >= param["UseDoubleDrillMinWidth"]))
                    {
                        int curWorkArea = param["CurWorkArea"];
                        // Work area 1 drops the double left and right bags, and work area 2 drops
                        // the front and back bags. Any other value removes nothing.
                        if (curWorkArea == 1)
                        {
                            tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Type_DoubleLeft.ToString() || o.DrillBagName == DrillTypeEnum.Type_DoubleRight.ToString());
                        }
                        else if (curWorkArea == 2)
                        {
                            tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Type_FrontOrTop.ToString() || o.DrillBagName == DrillTypeEnum.Type_BackOrLowe.ToString());
                        }
                    }
                }
                else if (sixSideDrillGlobalParams.IsSingleUpDrillDevice)
                {
                    tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Type_DoubleLeft.ToString() || o.DrillBagName == DrillTypeEnum.Type_DoubleRight.ToString());
                }
                else if (sixSideDrillGlobalParams.HasOnlyOneDrill)
                {
                    tools.RemoveAll(o =>
                        o.DrillBagName == DrillTypeEnum.Type_DoubleLeft.ToString() ||
                        o.DrillBagName == DrillTypeEnum.Type_DoubleRight.ToString() ||
                        o.DrillBagName == DrillTypeEnum.Type_BackOrLowe.ToString());
                }
                else if (sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.SingleDrill ||
                         sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.QuadrangleLeftRightDrill ||
                         sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.QuadrangleFrontBackDrill)
                {
                    tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Type_DoubleRight.ToString());
                }

                // A drill bag is removed if either of its two axes is disabled. The pairs are Y/Z
                // for FrontOrTop, Y3/Z3 for DoubleLeft, Y2/Z2 for BackOrLowe and Y4/Z4 for
                // DoubleRight.
                if (disableAxis.Contains(spinAxisID) ||
                    disableAxis.Contains(rAxisID))
                {
                    tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Type_FrontOrTop.ToString());
                }
                if (disableAxis.Contains(spinAxisID3) ||
                    disableAxis.Contains(rAxisID3))
                {
                    tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Type_DoubleLeft.ToString());
                }
                if (disableAxis.Contains(spinAxisID2) ||
                    disableAxis.Contains(rAxisID2))
                {
                    tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Type_BackOrLowe.ToString());
                }
                if (disableAxis.Contains(spinAxisID4) ||
                    disableAxis.Contains(rAxisID4))
                {
                    tools.RemoveAll(o => o.DrillBagName == DrillTypeEnum.Type_DoubleRight.ToString());
                }
            }
            // The checkers run in a fixed order and the method returns at the first failure, so a
            // checker after a failing one is never called.
            if (!CHoleUtil.CanMaching(panel.Holes, sixSideDrillGlobalParams, tools, panel))
            {
                return false;
            }

            if (!CSlotUtil.CanMaching(panel.Slots, sixSideDrillGlobalParams, tools, panel))
            {
                return false;
            }

            if (!CLamelloUtil.CanMaching(panel.Lamellos, sixSideDrillGlobalParams, tools, panel))
            {
                return false;
            }

            // The lock and milling checkers get the whole panel rather than a feature collection
            // taken from it.
            if (!CLockUtil.CanMaching(sixSideDrillGlobalParams, tools, panel))
            {
                return false;
            }

            if (!CMillingUtil.CanMaching(sixSideDrillGlobalParams, tools, panel))
            {
                return false;
            }

            if (!ObjCollectionUtil.CanMaching(panel.ObjCollection, sixSideDrillGlobalParams, tools, panel))
            {
                return false;
            }

            // This point is reached only when all six checkers accept the panel with the filtered
            // tool list.
            return true;
        }
    }
}
