/*
 * Builds the spindle and drill-package switching data for a drill/mill station and answers tool
 * and device questions used when machining holes. GetToosInfo reads comma- and
 * underscore-separated M-code settings from GlobalProcessParamUtil. It maps each spindle tool
 * number to a start code and each start code to a SwitchInfo, groups start codes that share a
 * signal, and lists the on/off switches of the drill packages. GetSpindleSwitchInfo supplies the
 * record for a bag with a single spindle. GetAvailableTools filters the static CTool.Tools list by
 * device type, channel, drill count and disabled axes, and PanelHoleNeedToolMilling combines it
 * with GetEnableDoubleDrill, IsDrillHoleTool and IsBigHoleTool to decide whether a hole must be
 * milled.
 */
namespace netCore.Util
{
    using DrillService;
    using Model;
    using netCore.netMap;
    using netG;
    using netHoleModel;
    using netModel.Param;
    using netToolLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obledex.Phoenix.Localization;

    public partial class DeviceHelper
    {
        /// <summary>
        /// 读取机床信息
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="AvailableTools"></param>
        /// <returns></returns>
        public static ParamToolsInfoEntity GetToosInfo(GlobalProcessParamUtil paramStation, List<CTool> AvailableTools)
        {
            // The result is filled in place by every step below. startCodeList collects each
            // spindle start code seen, so the signal-sharing step can check codes against it and
            // give codes that are in no group a group of their own.
            ParamToolsInfoEntity tParamToolsInfo = new ParamToolsInfoEntity();
            List<string> startCodeList = new List<string>();
            // Mode 1 takes the spindle data from the tool spindle list helper, which receives the
            // same result object and startCodeList. Any other value builds the data here from the
            // per-bag start code settings. Both paths then run the signal-sharing, same-tool and
            // drill-package steps.
            if (paramStation.MultiSpindleConfigMode == 1)//从刀包读取
            {
                GetToolsInfoEntityFromToolSpindleList(tParamToolsInfo, paramStation, AvailableTools, startCodeList);
            }
            else
            {
                #region 主轴工具
                // Only spindle tools of the down-drill bag are taken. If none match, the whole bag
                // is skipped, so its start code never enters startCodeList and cannot be named in
                // SpindleMultiSignalShare.
                List<CTool> tools = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.DOWN_DRILL.ToString() && ToolsUtil.IsSpindleTool(t));
                if (tools.Count > 0)
                {
                    // startCode is the fallback code for every tool of this bag that no split list
                    // assigns.
                    string startCode = "";
                    // A comma in MainKnifeStart means this bag has several spindles, each with its
                    // own start code. UpSpindleToolsSplit must then hold one underscore list of
                    // tool numbers per code, in the same order.
                    if (paramStation.MainKnifeStart.Contains(","))
                    {
                        string[] tKnifeStarts = paramStation.MainKnifeStart.Split(',');
                        string[] tKnifeToolsSplits = paramStation.UpSpindleToolsSplit.Split(',');
                        // If the two lists differ in length, a CamException naming the setting is
                        // thrown and the whole build stops.
                        if (tKnifeStarts.Length != tKnifeToolsSplits.Length)
                        {
                            throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpSpindleToolsSplit");
                        }
                        // Example: MainKnifeStart "A,B" with UpSpindleToolsSplit "1_2,3" gives
                        // switch entries A and B, maps tool numbers "1" and "2" to A and "3" to B,
                        // and leaves startCode as A. The loop after this branch then assigns A to
                        // every other down-drill spindle tool.
                        for (int i = 0; i < tKnifeStarts.Length; i++)
                        {
                            string tKnifeStart = tKnifeStarts[i];
                            string tKnifeToolsSplit = tKnifeToolsSplits[i];
                            // A per-spindle entry here carries only the open code and the open
                            // delay. The pre-start, ready, cylinder and close lists further down
                            // are only counted against the start codes.
                            SwitchInfo tspindle = new SwitchInfo();
                            tspindle.DrillType = DrillTypeEnum.DOWN_DRILL;
                            tspindle.OpenCode = tKnifeStart;
                            tspindle.OpenDelay = paramStation.DelayMainStart;
                            tspindle.CloseDelay = 0;
                            tspindle.IsOpened = false;
                            // When a start code repeats, the first entry is kept.
                            if (!tParamToolsInfo.SpindleStartMCodeSwithInfoDics.ContainsKey(tKnifeStart))
                            {
                                tParamToolsInfo.SpindleStartMCodeSwithInfoDics.Add(tKnifeStart, tspindle);
                            }
                            // Only a non-empty code is recorded in startCodeList and given tool
                            // numbers. Its tool list is split on underscores, and blank pieces are
                            // skipped.
                            if (!string.IsNullOrEmpty(tKnifeStart))
                            {
                                if (!startCodeList.Contains(tKnifeStart))
                                {
                                    startCodeList.Add(tKnifeStart);
                                }
                                string[] nos = tKnifeToolsSplit.Split('_');
                                foreach (string no in nos)
                                {
                                    if (!string.IsNullOrEmpty(no))
                                    {
                                        // A tool number listed under two codes stays with the
                                        // first one.
                                        if (!tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.ContainsKey(no))
                                        {
                                            tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.Add(no, tKnifeStart);
                                        }
                                    }
                                }
                                // startCode ends up as the first non-empty code in the list.
                                if (string.IsNullOrEmpty(startCode))
                                {
                                    startCode = tKnifeStart;
                                }
                            }
                        }
                        // Each optional per-spindle list must have exactly one comma-separated
                        // item per start code whenever it is set. Only the count is checked here;
                        // the items themselves are not stored.
                        if (!string.IsNullOrEmpty(paramStation.UpSpindlePreSatrtCode))
                        {
                            string[] tPreStartCodes = paramStation.UpSpindlePreSatrtCode.Split(',');
                            if (tKnifeStarts.Length != tPreStartCodes.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpSpindlePreSatrtCode");
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.UpSpindleDownReadyCode))
                        {
                            string[] tOpenCodeChecks = paramStation.UpSpindleDownReadyCode.Split(',');
                            if (tKnifeStarts.Length != tOpenCodeChecks.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpSpindleDownReadyCode");
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.UpSpindleCyOnM))
                        {
                            string[] tCyOnCodes = paramStation.UpSpindleCyOnM.Split(',');
                            if (tKnifeStarts.Length != tCyOnCodes.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpSpindleCyOnM");
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.UpSpindleCyOffM))
                        {
                            string[] tCyOffCodes = paramStation.UpSpindleCyOffM.Split(',');
                            if (tKnifeStarts.Length != tCyOffCodes.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpSpindleCyOffM");
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.MainKnifeEnd))
                        {
                            string[] tclosecodes = paramStation.MainKnifeEnd.Split(',');
                            if (tKnifeStarts.Length != tclosecodes.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "MainKnifeEnd");
                            }
                        }
                    }
                    else
                    {
                        // With a single spindle, the configured start code is used as it is. The
                        // full SwitchInfo, including close, pre-start, ready and cylinder codes,
                        // comes from GetSpindleSwitchInfo.
                        if (!startCodeList.Contains(paramStation.MainKnifeStart))
                        {
                            startCodeList.Add(paramStation.MainKnifeStart);
                        }
                        if (string.IsNullOrEmpty(startCode))
                        {
                            startCode = paramStation.MainKnifeStart;
                        }
                        SwitchInfo tspindle = GetSpindleSwitchInfo(paramStation, DrillTypeEnum.DOWN_DRILL.ToString());
                        if (!tParamToolsInfo.SpindleStartMCodeSwithInfoDics.ContainsKey(startCode))
                        {
                            tParamToolsInfo.SpindleStartMCodeSwithInfoDics.Add(startCode, tspindle);
                        }
                    }
                    // Every spindle tool of the bag that the split list has not already mapped
                    // goes to startCode. In the single-spindle case, that is every tool of the
                    // bag.
                    foreach (CTool tool in tools)
                    {
                        if (!tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.ContainsKey(tool.Number))
                        {
                            tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.Add(tool.Number, startCode);
                        }
                    }
                }

                // The right down-drill bag follows the same procedure, using MainKnifeStart2,
                // UpRightSpindleToolsSplit and the UpRight/UpSpindle2 settings. A start code
                // already added by the left bag keeps the left bag's SwitchInfo.
                tools = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.DOWN_DRILL_RIGHT.ToString() && ToolsUtil.IsSpindleTool(t));
                if (tools.Count > 0)
                {
                    string startCode = "";
                    if (paramStation.MainKnifeStart2.Contains(","))
                    {
                        string[] tKnifeStarts = paramStation.MainKnifeStart2.Split(',');
                        string[] tKnifeToolsSplits = paramStation.UpRightSpindleToolsSplit.Split(',');
                        if (tKnifeStarts.Length != tKnifeToolsSplits.Length)
                        {
                            throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpRightSpindleToolsSplit");
                        }
                        for (int i = 0; i < tKnifeStarts.Length; i++)
                        {
                            string tKnifeStart = tKnifeStarts[i];
                            string tKnifeToolsSplit = tKnifeToolsSplits[i];
                            SwitchInfo tspindle = new SwitchInfo();
                            tspindle.DrillType = DrillTypeEnum.DOWN_DRILL_RIGHT;
                            tspindle.OpenCode = tKnifeStart;
                            tspindle.OpenDelay = paramStation.DelayMainStart;
                            tspindle.CloseDelay = 0;
                            tspindle.IsOpened = false;
                            if (!tParamToolsInfo.SpindleStartMCodeSwithInfoDics.ContainsKey(tKnifeStart))
                            {
                                tParamToolsInfo.SpindleStartMCodeSwithInfoDics.Add(tKnifeStart, tspindle);
                            }
                            if (!string.IsNullOrEmpty(tKnifeStart))
                            {
                                if (!startCodeList.Contains(tKnifeStart))
                                {
                                    startCodeList.Add(tKnifeStart);
                                }
                                string[] nos = tKnifeToolsSplit.Split('_');
                                foreach (string no in nos)
                                {
                                    if (!string.IsNullOrEmpty(no))
                                    {
                                        if (!tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.ContainsKey(no))
                                        {
                                            tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.Add(no, tKnifeStart);
                                        }
                                    }
                                }
                                if (string.IsNullOrEmpty(startCode))
                                {
                                    startCode = tKnifeStart;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.UpRightSpindlePreSatrtCode))
                        {
                            string[] tPreStartCodes = paramStation.UpRightSpindlePreSatrtCode.Split(',');
                            if (tKnifeStarts.Length != tPreStartCodes.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpRightSpindlePreSatrtCode");
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.UpRightSpindleDownReadyCode))
                        {
                            string[] tOpenCodeChecks = paramStation.UpRightSpindleDownReadyCode.Split(',');
                            if (tKnifeStarts.Length != tOpenCodeChecks.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpRightSpindleDownReadyCode");
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.UpSpindle2CyOnM))
                        {
                            string[] tCyOnCodes = paramStation.UpSpindle2CyOnM.Split(',');
                            if (tKnifeStarts.Length != tCyOnCodes.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpSpindle2CyOnM");
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.UpSpindle2CyOffM))
                        {
                            string[] tCyOffCodes = paramStation.UpSpindle2CyOffM.Split(',');
                            if (tKnifeStarts.Length != tCyOffCodes.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "UpSpindle2CyOffM");
                            }
                        }
                        if (!string.IsNullOrEmpty(paramStation.MainKnifeEnd2))
                        {
                            string[] tclosecodes = paramStation.MainKnifeEnd2.Split(',');
                            if (tKnifeStarts.Length != tclosecodes.Length)
                            {
                                throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "MainKnifeEnd2");
                            }
                        }
                    }
                    else
                    {
                        if (!startCodeList.Contains(paramStation.MainKnifeStart2))
                        {
                            startCodeList.Add(paramStation.MainKnifeStart2);
                        }
                        if (string.IsNullOrEmpty(startCode))
                        {
                            startCode = paramStation.MainKnifeStart2;
                        }
                        SwitchInfo tspindle = GetSpindleSwitchInfo(paramStation, DrillTypeEnum.DOWN_DRILL_RIGHT.ToString());
                        if (!tParamToolsInfo.SpindleStartMCodeSwithInfoDics.ContainsKey(startCode))
                        {
                            tParamToolsInfo.SpindleStartMCodeSwithInfoDics.Add(startCode, tspindle);
                        }
                    }

                    foreach (CTool tool in tools)
                    {
                        if (!tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.ContainsKey(tool.Number))
                        {
                            tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.Add(tool.Number, startCode);
                        }
                    }
                }

                // Each up-drill bag supports only one start code (SMainStart here, SMainStart2 for
                // the right bag), so no comma splitting is done for them.
                tools = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.UP_DRILL.ToString() && ToolsUtil.IsSpindleTool(t));
                if (tools.Count > 0)
                {
                    string startCode = "";
                    if (!startCodeList.Contains(paramStation.SMainStart))
                    {
                        startCodeList.Add(paramStation.SMainStart);
                    }
                    if (string.IsNullOrEmpty(startCode))
                    {
                        startCode = paramStation.SMainStart;
                    }
                    SwitchInfo tspindle = GetSpindleSwitchInfo(paramStation, DrillTypeEnum.UP_DRILL.ToString());
                    if (!tParamToolsInfo.SpindleStartMCodeSwithInfoDics.ContainsKey(startCode))
                    {
                        tParamToolsInfo.SpindleStartMCodeSwithInfoDics.Add(startCode, tspindle);
                    }
                    foreach (CTool tool in tools)
                    {
                        if (!tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.ContainsKey(tool.Number))
                        {
                            tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.Add(tool.Number, startCode);
                        }
                    }
                }

                // The right up-drill bag uses the same single-code handling with SMainStart2.
                tools = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.UP_DRILL_RIGHT.ToString() && ToolsUtil.IsSpindleTool(t));
                if (tools.Count > 0)
                {
                    string startCode = "";
                    if (!startCodeList.Contains(paramStation.SMainStart2))
                    {
                        startCodeList.Add(paramStation.SMainStart2);
                    }
                    if (string.IsNullOrEmpty(startCode))
                    {
                        startCode = paramStation.SMainStart2;
                    }
                    SwitchInfo tspindle = GetSpindleSwitchInfo(paramStation, DrillTypeEnum.UP_DRILL_RIGHT.ToString());
                    if (!tParamToolsInfo.SpindleStartMCodeSwithInfoDics.ContainsKey(startCode))
                    {
                        tParamToolsInfo.SpindleStartMCodeSwithInfoDics.Add(startCode, tspindle);
                    }
                    foreach (CTool tool in tools)
                    {
                        if (!tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.ContainsKey(tool.Number))
                        {
                            tParamToolsInfo.SpindleToolNumberAndStartMCodeDics.Add(tool.Number, startCode);
                        }
                    }
                }

                // Each spindle tool number is resolved to its SwitchInfo through the two maps
                // built above: tool number to start code, then start code to switch entry. A
                // number with no mapping makes the indexer throw KeyNotFoundException. A tool
                // number that appears in more than one bag makes Add throw ArgumentException.
                List<CTool> tlist = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.DOWN_DRILL.ToString() && ToolsUtil.IsSpindleTool(t));
                if (tlist != null)
                {
                    foreach (CTool t in tlist)
                    {
                        tParamToolsInfo.SpindleSwithInfoes.Add(t.Number, tParamToolsInfo.SpindleStartMCodeSwithInfoDics[tParamToolsInfo.SpindleToolNumberAndStartMCodeDics[t.Number]]);
                    }
                }
                tlist = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.UP_DRILL.ToString() && ToolsUtil.IsSpindleTool(t));
                if (tlist != null)
                {
                    foreach (CTool t in tlist)
                    {
                        tParamToolsInfo.SpindleSwithInfoes.Add(t.Number, tParamToolsInfo.SpindleStartMCodeSwithInfoDics[tParamToolsInfo.SpindleToolNumberAndStartMCodeDics[t.Number]]);
                    }
                }
                tlist = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.DOWN_DRILL_RIGHT.ToString() && ToolsUtil.IsSpindleTool(t));
                if (tlist != null)
                {
                    foreach (CTool t in tlist)
                    {
                        tParamToolsInfo.SpindleSwithInfoes.Add(t.Number, tParamToolsInfo.SpindleStartMCodeSwithInfoDics[tParamToolsInfo.SpindleToolNumberAndStartMCodeDics[t.Number]]);
                    }
                }
                tlist = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.UP_DRILL_RIGHT.ToString() && ToolsUtil.IsSpindleTool(t));
                if (tlist != null)
                {
                    foreach (CTool t in tlist)
                    {
                        tParamToolsInfo.SpindleSwithInfoes.Add(t.Number, tParamToolsInfo.SpindleStartMCodeSwithInfoDics[tParamToolsInfo.SpindleToolNumberAndStartMCodeDics[t.Number]]);
                    }
                }
                #endregion
            }
            // SpindleMultiSignalShare holds groups separated by commas, with codes inside a group
            // separated by underscores. Every code must be a start code collected above; otherwise
            // a CamException names that code.
            if (!string.IsNullOrEmpty(paramStation.SpindleMultiSignalShare))
            {
                string[] splitSignalShares = paramStation.SpindleMultiSignalShare.Split(',');
                foreach (string splitSignalShare in splitSignalShares)
                {
                    // Share=R29029_R29032_R29034_R29036_R29038_R29040
                    List<string> SignalShareList = splitSignalShare.Split('_').ToList();
                    foreach (string tMultiSignalControl in SignalShareList)
                    {
                        if (!startCodeList.Contains(tMultiSignalControl))
                        {
                            throw new CamException(Localizer.LS("netCore.SpindleMatchNumError", "钻包多主轴配置错误！"), "SpindleMultiSignalShare:" + tMultiSignalControl);
                        }
                        // Each code maps to its whole group list, and a code listed in two groups
                        // keeps the first group. Example: groups "A_B,C" with start codes A, B, C
                        // and D give A and B the list [A,B], and give C the list [C].
                        if (!string.IsNullOrEmpty(tMultiSignalControl))
                        {
                            if (!tParamToolsInfo.ViarableSignalShareDic.ContainsKey(tMultiSignalControl))
                            {
                                tParamToolsInfo.ViarableSignalShareDic.Add(tMultiSignalControl, SignalShareList);
                            }
                        }

                    }
                }
            }
            // Start codes named in no group become a group of their own, so ViarableSignalShareDic
            // holds an entry for every start code. In the example above, D maps to [D].
            foreach (string tMultiSignalControl in startCodeList)
            {
                if (!tParamToolsInfo.ViarableSignalShareDic.ContainsKey(tMultiSignalControl))
                {
                    tParamToolsInfo.ViarableSignalShareDic.Add(tMultiSignalControl, new List<string> { tMultiSignalControl });
                }
            }
            // Each comma group of tool numbers becomes one string with "T" before and "_" after
            // each number. For example, "1_3,5" yields "T1_T3_" and "T5_".
            string[] sameToolHandles = paramStation.SameToolHandle.Split(',');
            foreach (string sameToolHandleGroup in sameToolHandles)
            {
                // toolGroupStr is built fresh for each group. A group made only of separators
                // stays empty and is not added.
                string toolGroupStr = string.Empty;
                string[] sameToolHandle = sameToolHandleGroup.Split('_');
                foreach (string toolStr in sameToolHandle)
                {
                    if (!string.IsNullOrEmpty(toolStr))
                    {
                        toolGroupStr += "T" + toolStr + "_";
                    }
                }
                if (!string.IsNullOrEmpty(toolGroupStr))
                {
                    tParamToolsInfo.SameToolHandles.Add(toolGroupStr);
                }
            }
            // Drill packages are always listed in this order: down, up, then the optional right
            // ones. All of them use DelayDrillStart as the open delay and a zero close delay.
            SwitchInfo pinDrill = new SwitchInfo();
            pinDrill.DrillType = DrillTypeEnum.DOWN_DRILL;
            pinDrill.OpenCode = paramStation.DrillStart;
            pinDrill.CloseCode = paramStation.DrillEnd;
            pinDrill.OpenDelay = paramStation.DelayDrillStart;
            pinDrill.CloseDelay = 0;
            pinDrill.IsOpened = false;
            tParamToolsInfo.DrillPackagesSwithInfoes.Add(pinDrill);

            SwitchInfo sPinDrill = new SwitchInfo();
            sPinDrill.DrillType = DrillTypeEnum.UP_DRILL;
            sPinDrill.OpenCode = paramStation.SDrillStart;
            sPinDrill.CloseCode = paramStation.SDrillEnd;
            sPinDrill.OpenDelay = paramStation.DelayDrillStart;
            sPinDrill.CloseDelay = 0;
            sPinDrill.IsOpened = false;
            tParamToolsInfo.DrillPackagesSwithInfoes.Add(sPinDrill);

            // IsDoubleUpDrillDevice adds the DOWN_DRILL_RIGHT package with the Drill2 start and
            // stop codes.
            if (paramStation.IsDoubleUpDrillDevice)
            {
                SwitchInfo sPinDrillRight = new SwitchInfo();
                sPinDrillRight.DrillType = DrillTypeEnum.DOWN_DRILL_RIGHT;
                sPinDrillRight.OpenCode = paramStation.Drill2Start;
                sPinDrillRight.CloseCode = paramStation.Drill2Stop;
                sPinDrillRight.OpenDelay = paramStation.DelayDrillStart;
                sPinDrillRight.CloseDelay = 0;
                sPinDrillRight.IsOpened = false;
                tParamToolsInfo.DrillPackagesSwithInfoes.Add(sPinDrillRight);
            }

            // IsDoubleDownDrillDevice adds the UP_DRILL_RIGHT package with the DownDrill2 start
            // and stop codes.
            if (paramStation.IsDoubleDownDrillDevice)
            {
                SwitchInfo pinDrillRight = new SwitchInfo();
                pinDrillRight.DrillType = DrillTypeEnum.UP_DRILL_RIGHT;
                pinDrillRight.OpenCode = paramStation.DownDrill2Start;
                pinDrillRight.CloseCode = paramStation.DownDrill2Stop;
                pinDrillRight.OpenDelay = paramStation.DelayDrillStart;
                pinDrillRight.CloseDelay = 0;
                pinDrillRight.IsOpened = false;
                tParamToolsInfo.DrillPackagesSwithInfoes.Add(pinDrillRight);
            }

            return tParamToolsInfo;
        }

        /// <summary>
        /// 读取机床主轴信息
        /// </summary>
        /// <param name="paramStation">设备全局参数</param>
        /// <returns></returns>
        private static SwitchInfo GetSpindleSwitchInfo(GlobalProcessParamUtil paramStation, string tDrillBagName)
        {
            // Starts from the down-drill record. Any bag name other than the three compared below,
            // including DOWN_DRILL itself, returns this record. The settings are copied unsplit,
            // so a comma list stays one string in each code field.
            SwitchInfo tspindle = new SwitchInfo();
            tspindle.DrillType = DrillTypeEnum.DOWN_DRILL;
            tspindle.OpenCode = paramStation.MainKnifeStart;
            tspindle.OpenDelay = paramStation.DelayMainStart;
            tspindle.CloseDelay = 0;
            tspindle.IsOpened = false;
            tspindle.PreStartCode = paramStation.UpSpindlePreSatrtCode;
            tspindle.OpenCodeCheck = paramStation.UpSpindleDownReadyCode;
            tspindle.CyOnCode = paramStation.UpSpindleCyOnM;
            tspindle.CyOffCode = paramStation.UpSpindleCyOffM;
            tspindle.CloseCode = paramStation.MainKnifeEnd;
            // Each matching branch replaces the record with a new one built from that bag's own
            // start, end, pre-start, ready and cylinder settings.
            if (tDrillBagName == DrillTypeEnum.DOWN_DRILL_RIGHT.ToString())
            {
                tspindle = new SwitchInfo();
                tspindle.DrillType = DrillTypeEnum.DOWN_DRILL_RIGHT;
                tspindle.OpenCode = paramStation.MainKnifeStart2;
                tspindle.OpenDelay = paramStation.DelayMainStart;
                tspindle.CloseDelay = 0;
                tspindle.IsOpened = false;
                tspindle.PreStartCode = paramStation.UpRightSpindlePreSatrtCode;
                tspindle.OpenCodeCheck = paramStation.UpRightSpindleDownReadyCode;
                tspindle.CyOnCode = paramStation.UpSpindle2CyOnM;
                tspindle.CyOffCode = paramStation.UpSpindle2CyOffM;
                tspindle.CloseCode = paramStation.MainKnifeEnd2;
            }
            else if (tDrillBagName == DrillTypeEnum.UP_DRILL.ToString())
            {
                tspindle = new SwitchInfo();
                tspindle.DrillType = DrillTypeEnum.UP_DRILL;
                tspindle.OpenCode = paramStation.SMainStart;
                tspindle.OpenDelay = paramStation.DelayMainStart;
                tspindle.CloseDelay = 0;
                tspindle.IsOpened = false;
                // UP_DRILL takes its pre-start, ready and cylinder codes from the DownSpindle
                // settings and its close code from SMainEnd.
                tspindle.PreStartCode = paramStation.DownSpindlePreSatrtCode;
                tspindle.OpenCodeCheck = paramStation.DownSpindleDownReadyCode;
                tspindle.CyOnCode = paramStation.DownSpindleCyOnM;
                tspindle.CyOffCode = paramStation.DownSpindleCyOffM;
                tspindle.CloseCode = paramStation.SMainEnd;
            }
            else if (tDrillBagName == DrillTypeEnum.UP_DRILL_RIGHT.ToString())
            {
                tspindle = new SwitchInfo();
                tspindle.DrillType = DrillTypeEnum.UP_DRILL_RIGHT;
                tspindle.OpenCode = paramStation.SMainStart2;
                tspindle.OpenDelay = paramStation.DelayMainStart;
                tspindle.CloseDelay = 0;
                tspindle.IsOpened = false;
                // UP_DRILL_RIGHT takes its pre-start and ready codes from the RightAreaDownSpindle
                // settings and its cylinder codes from the DownSpindle2 settings.
                tspindle.PreStartCode = paramStation.RightAreaDownSpindlePreSatrtCode;
                tspindle.OpenCodeCheck = paramStation.RightAreaDownSpindleDownReadyCode;
                tspindle.CyOnCode = paramStation.DownSpindle2CyOnM;
                tspindle.CyOffCode = paramStation.DownSpindle2CyOffM;
                tspindle.CloseCode = paramStation.SMainEnd2;
            }
            return tspindle;
        }

        /// <summary>
        /// 判断工具是否大钻
        /// </summary>
        /// <param name="tool">指定工具对象</param>
        /// <returns>是否大钻</returns>
        public static bool IsBigHoleTool(CTool tool)
        {
            // Only tools flagged as default craft tools count; any other tool returns false
            // whatever its type.
            if (!tool.IsDefaultCraftTool)//判断是否为常用钻头
            {
                return false;
            }
            // Both the plain and the chain big-hole types qualify.
            if (tool.ToolType == VisualType.BIG_HOLE_TOOL.ToString() || tool.ToolType == VisualType.BIG_HOLE_CHAIN_TOOL.ToString())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 大板面孔是否需要铣刀替换
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="panelwidth"></param>
        /// <param name="holeface"></param>
        /// <param name="holediameter"></param>
        /// <returns></returns>
        public static bool PanelHoleNeedToolMilling(GlobalProcessParamUtil paramStation, double panelwidth, OperatePlaneFlags holeface, double holediameter)
        {
            // Only holes on the up or down face are considered; side-face holes always return
            // false.
            if (holeface != OperatePlaneFlags.DOWN_DRILL && holeface != OperatePlaneFlags.UP_DRILL)
            {
                return false;
            }
            // The right bags are included only when the device type and panel width allow it. So
            // the same hole can need milling on a narrow panel and not on a wide one.
            List<CTool> tAvailableTools = GetAvailableTools(GetEnableDoubleDrill(paramStation, panelwidth), paramStation);

            // Returns true only when two things hold. No drill-type tool on that face matches the
            // diameter within the 0.1 tolerance passed to CompareDouble, and some big-hole tool on
            // that face is smaller than the hole. Example: a face has drills of 5 and 8 and a
            // big-hole tool of 20. A 35 hole returns true, an 8 hole returns false because a drill
            // matches, and a 15 hole returns false because the big-hole tool is larger.
            if (tAvailableTools.FindIndex(t => t.OperatePlane == holeface && GeoMathUtil.CompareDouble(t.Diameter, holediameter, 0.1) && IsDrillHoleTool(t.ToolType, holeface)) < 0
                && tAvailableTools.FindIndex(t => t.OperatePlane == holeface && t.Diameter < holediameter - 0.00005 && IsBigHoleTool(t)) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断工具是否铣刀
        /// </summary>
        /// <param name="tool">工具对象</param>
        /// <param name="isCheckNormalTool">是否检查常用钻头</param>
        /// <returns>是否铣刀</returns>
        public static bool IsMillingTool(CTool tool, bool isCheckNormalTool = true)
        {
            // Passing false skips the default-craft check, so a tool of a matching type counts
            // whatever its flag.
            if (isCheckNormalTool && !tool.IsDefaultCraftTool)//判断是否为常用钻头
            {
                return false;
            }
            // BIG_HOLE_TOOL counts as milling here, but BIG_HOLE_CHAIN_TOOL does not. Any other
            // type qualifies when its name contains the substring MILLING_TOOL.
            return tool.ToolType == VisualType.BIG_HOLE_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL");
        }

        /// <summary>
        /// 判断工具类型是否是钻头,不区分左右刀
        /// </summary>
        /// <param name="toolType"></param>
        /// <param name="holeface"></param>
        /// <returns></returns>
        public static bool IsDrillHoleTool(string toolType, OperatePlaneFlags holeface)
        {
            VisualType type;
            // The up and down faces both expect DRILL_TOOL_SIDE. Each side face expects its own
            // type, and any other face expects NONE.
            switch (holeface)
            {
                case OperatePlaneFlags.DOWN_DRILL:
                case OperatePlaneFlags.UP_DRILL:
                    type = VisualType.DRILL_TOOL_SIDE;
                    break;
                case OperatePlaneFlags.SIDE_0:
                    type = VisualType.DRILL_TOOL;
                    break;
                case OperatePlaneFlags.SIDE_90:
                    type = VisualType.DRILL_TOOL_SIDEZ;
                    break;
                case OperatePlaneFlags.SIDE_270:
                    type = VisualType.DRILL_TOOL_SIDEZ_LEFT;
                    break;
                case OperatePlaneFlags.SIDE_180:
                    type = VisualType.DRILL_TOOL_SIDEZ_RIGHT;
                    break;
                default:
                    type = VisualType.NONE;
                    break;
            }
            VisualType toolv;
            // If toolType does not parse, toolv keeps the enum's default value and is compared as
            // that value.
            Enum.TryParse(toolType, out toolv);
            return type == toolv;
        }

        /// <summary>
        /// 判断工具类型是否是侧面钻,不区分左右刀
        /// </summary>
        /// <param name="toolType"></param>
        /// <returns></returns>
        public static bool IsDrillHoleToolSide(string toolType)
        {
            VisualType toolv;
            // Parsing works the same way as in IsDrillHoleTool. The result is true for the plain
            // drill type and the three SIDEZ types, and false for everything else, including
            // unparsable names.
            Enum.TryParse(toolType, out toolv);
            switch (toolv)
            {
                case VisualType.DRILL_TOOL:
                case VisualType.DRILL_TOOL_SIDEZ:
                case VisualType.DRILL_TOOL_SIDEZ_LEFT:
                case VisualType.DRILL_TOOL_SIDEZ_RIGHT:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 是否启用右包
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="panelwidth"></param>
        /// <returns></returns>
        public static bool GetEnableDoubleDrill(GlobalProcessParamUtil paramStation, double panelwidth)
        {
            // Both conditions must hold: the device is one of five drill types, and the panel is
            // at least UseDoubleDrillMinWidth wide. Example: with a minimum of 1200, a width of
            // 1200 gives true and a width of 1199.9 gives false.
            return (paramStation.DeviceTypeAll == DeviceTypeEnum.DRILL || paramStation.DeviceTypeAll == DeviceTypeEnum.DRILLMILLER ||
                paramStation.DeviceTypeAll == DeviceTypeEnum.DRILLMILLAUTO || paramStation.DeviceTypeAll == DeviceTypeEnum.DRILLMILLERSINGLEAUTO || paramStation.DeviceTypeAll == DeviceTypeEnum.COMPACTDRILLMILLERAUTO) &&
                panelwidth >= paramStation.UseDoubleDrillMinWidth;
        }

        /// <summary>
        /// 获取可以用到的工具
        /// </summary>
        /// <param name="enableDoubleDrill">启用右包</param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<CTool> GetAvailableTools(bool enableDoubleDrill, GlobalProcessParamUtil paramStation)
        {
            List<CTool> AvailableTools = new List<CTool>();
            // CTool.Tools is a static list shared by all callers; when it is null the result is
            // empty. The filters run in order, and a tool skipped by any one of them is left out.
            if (CTool.Tools != null)
            {
                foreach (CTool tool in CTool.Tools)
                {
                    // On the compact auto device with the right bags not enabled, channel Ch0
                    // keeps only the left bags and Ch1 keeps only the right bags. Any other
                    // channel name drops nothing at this step.
                    if (paramStation.DeviceTypeAll == DeviceTypeEnum.COMPACTDRILLMILLERAUTO && enableDoubleDrill == false)
                    {
                        if (paramStation.CurrentChannelName == "Ch0")//下轴配
                        {
                            if (tool.DrillBagName == DrillTypeEnum.DOWN_DRILL_RIGHT.ToString()) { continue; }
                            if (tool.DrillBagName == DrillTypeEnum.UP_DRILL_RIGHT.ToString()) { continue; }
                        }
                        else if (paramStation.CurrentChannelName == "Ch1")//上轴配
                        {
                            if (tool.DrillBagName == DrillTypeEnum.DOWN_DRILL.ToString()) { continue; }
                            if (tool.DrillBagName == DrillTypeEnum.UP_DRILL.ToString()) { continue; }
                        }
                    }
                    // A single-drill station keeps only DOWN_DRILL tools and tools whose bag name
                    // is none of the four enum values.
                    if (paramStation.HasOnlyOneDrill == true)//单钻
                    {
                        if (tool.DrillBagName == DrillTypeEnum.UP_DRILL.ToString()) { continue; }
                        if (tool.DrillBagName == DrillTypeEnum.DOWN_DRILL_RIGHT.ToString()) { continue; }
                        if (tool.DrillBagName == DrillTypeEnum.UP_DRILL_RIGHT.ToString()) { continue; }
                    }
                    // A single up-drill device drops both right bags.
                    if (paramStation.IsSingleUpDrillDevice == true)
                    {
                        if (tool.DrillBagName == DrillTypeEnum.DOWN_DRILL_RIGHT.ToString()) { continue; }
                        if (tool.DrillBagName == DrillTypeEnum.UP_DRILL_RIGHT.ToString()) { continue; }
                    }
                    // These three device types drop only the right up bag; their DOWN_DRILL_RIGHT
                    // tools stay.
                    if (paramStation.DeviceTypeAll == DeviceTypeEnum.DRILL || paramStation.DeviceTypeAll == DeviceTypeEnum.DRILLMILLER || paramStation.DeviceTypeAll == DeviceTypeEnum.DRILLMILLAUTO)//单上台面钻机
                    {
                        if (tool.DrillBagName == DrillTypeEnum.UP_DRILL_RIGHT.ToString()) { continue; }//上右包
                    }
                    // Tools of a bag with a disabled axis are left out of the list.
                    if (IsDisableAxis(tool.DrillBagName, paramStation)) { continue; }
                    // A tool reaches this point only after passing every filter above.
                    AvailableTools.Add(tool);
                }
            }
            return AvailableTools;
        }

        /// <summary>
        /// 是否是禁用轴
        /// </summary>
        /// <param name="disableAxisID"></param>
        /// <param name="packageID"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        private static bool IsDisableAxis(string disableAxisID, string packageID, GlobalProcessParamUtil paramStation)
        {
            // An axis ID disables a bag when it equals either the Y or the Z axis ID of that bag:
            // axes 1 for down, 3 for down-right, 2 for up and 4 for up-right. A match on an axis
            // pair returns only if packageID is that bag; otherwise checking goes on, so an ID
            // equal to several axis IDs is tested against each.
            if (disableAxisID == paramStation.Y1AxisID || disableAxisID == paramStation.Z1AxisID)
            {
                if (packageID == DrillTypeEnum.DOWN_DRILL.ToString()) { return true; }
            }
            if (disableAxisID == paramStation.Y3AxisID || disableAxisID == paramStation.Z3AxisID)
            {
                if (packageID == DrillTypeEnum.DOWN_DRILL_RIGHT.ToString()) { return true; }
            }
            if (disableAxisID == paramStation.Y2AxisID || disableAxisID == paramStation.Z2AxisID)
            {
                if (packageID == DrillTypeEnum.UP_DRILL.ToString()) { return true; }
            }
            if (disableAxisID == paramStation.Y4AxisID || disableAxisID == paramStation.Z4AxisID)
            {
                if (packageID == DrillTypeEnum.UP_DRILL_RIGHT.ToString()) { return true; }
            }
            return false;
        }

        /// <summary>
        /// 是否是禁用轴
        /// </summary>
        /// <param name="packageID"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static bool IsDisableAxis(string packageID, GlobalProcessParamUtil paramStation)
        {
            // Returns true at the first disabled axis ID that belongs to the bag named by
            // packageID. An empty DisableAxisID list returns false.
            for (int i = 0; i < paramStation.DisableAxisID.Count; i++)
            {
                string disableAxisStr = paramStation.DisableAxisID[i];
                if (IsDisableAxis(disableAxisStr, packageID, paramStation))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 测厚方式
        /// </summary>
        /// <param name="paramStation"></param>
        public static int GetMearuringLengthMethod(GlobalProcessParamUtil paramStation)
        {
            // -1 stays when the property cannot be read, and that case falls through to a result
            // of 1.
            int LengthMeasurementMode = -1;
            // 0= 基站气管 1=基点测长 2=连续测长
            object tmpValue;
            // The property is read before IsCheckLength is checked. The cast needs the stored
            // value to be a boxed int, or it throws InvalidCastException.
            if (PhoenixHelper.GetProperty("SheetMeasurement.LengthMeasurementMode", out tmpValue))
            {
                LengthMeasurementMode = (int)tmpValue;
            }
            // The checks run in priority order: no length check returns 0, double-channel
            // measuring returns 3, continuous mode 2 returns 2, and anything else returns 1.
            // Example: checking on, a single channel and mode 1 give 1.
            if (!paramStation.IsCheckLength)
            {
                return 0;//不测长
            }
            else if (paramStation.IsDoubleChannelMeasure)//双测厚
            {
                return 3;
            }
            else if (LengthMeasurementMode == 2)//支持连续测长
            {
                return 2;
            }
            return 1;
        }
    }
}
