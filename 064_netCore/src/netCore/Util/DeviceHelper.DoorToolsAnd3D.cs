/*
 * Builds the table of spindle and cylinder M codes used to switch tools on door machines, and
 * projects 3D drill points by a rotation. GetToosInfoForDoor picks the CT tools, plus DT tools on
 * a double-head door machine, and matches them to spindle records by tool number. It stores one
 * SwitchInfo per tool number. On other machines it can also add entries from the tool-parameter
 * manager, and it appends one drill-package entry. GetMachinePointsFor3D shifts each machining
 * point by an offset, rotates it about an axis through the drill point, and keeps each point's
 * speed data.
 */
using Clipper2Lib;
using DoorToolManagement;
using DrillService;
using netCore.Model;
using netCore.netMap;
using netCore.RotatePanel;
using netDxf;
using netDxf.Collections;
using netDxf.Entities;
using netG;
using netHoleModel;
using netModel;
using netModel.Param;
using netToolLib;
using System.Collections.Generic;
using System.Linq;

namespace netCore.Util
{
    public partial class DeviceHelper
    {

        /// <summary>
        /// 获取 主轴和气缸气压 映射 刀仓对应 M代码,
        /// 主轴预启动，确认启动，停止
        /// CT 是0对应1，钻包1对应2，钻包2对应3
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="AvailableTools"></param>
        /// <param name="toolsList"></param>
        public static ParamToolsInfoEntity GetToosInfoForDoor(GlobalProcessParamUtil paramStation, List<CTool> AvailableTools, List<CToolSpindleInfo> toolsList) 
        {
            // On the non-double-head path this is filled in three steps: first the toolsList
            // entries, then tool-manager entries that may overwrite them, then the drill-package
            // switch.
            ParamToolsInfoEntity spindleSwitchInfoEntity = new ParamToolsInfoEntity();
            //CT BT DT 是否显示相同 

            List<CTool> spindleTempTools;
            // On a double-head door machine, tools in both the CT and DT bags drive spindles; on
            // other machines only CT bag tools are taken.
            if (paramStation.DeviceTypeAll == DeviceTypeEnum.DoorDoubleHead) //DT没有气缸 64+32+ 8 = 104
            {
                spindleTempTools = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.CT.ToString() || t.DrillBagName == DrillTypeEnum.DT.ToString());
            }
            else
            {
                spindleTempTools = AvailableTools.FindAll(t => t.DrillBagName == DrillTypeEnum.CT.ToString());
            }
            // Keeps only the spindle records whose ToolNo string equals the Number of an allowed
            // tool, in toolsList order; records for other bags or unknown numbers are dropped.
            List<CToolSpindleInfo> spindleTools = toolsList.Where(o => spindleTempTools.Exists(t => t.Number == o.ToolNo)).ToList(); //临时可使用的CT ，DT， 过滤框架字典

            if (paramStation.DeviceTypeAll == DeviceTypeEnum.DoorDoubleHead)  //CT,DT钻
            {
                if (spindleTools.Count > 0) //CT
                {
                    foreach (var tool in spindleTools)
                    {
                        // Each entry starts typed CT, with the station's main-spindle start delay
                        // and no close delay; below, the type is changed according to the head
                        // index.
                        SwitchInfo item = new SwitchInfo() { DrillType = DrillTypeEnum.CT, OpenCode = tool.SpindleRunMCode, OpenDelay = paramStation.DelayMainStart, CloseDelay = 0, IsOpened = false };

                        //开关主轴代码
                        item.PreStartCode = tool.SpindlePreRunMCode;
                        item.OpenCodeCheck = tool.SpindleRunCheckMCode;
                        item.CyOnCode = tool.CylindleOpenMCode;
                        item.CyOnCheckCode = tool.CylindleOpenCheckMCode;
                        item.CyOffCode = tool.CylindleCloseMCode;
                        item.CyOffCheckCode = tool.CylindleCloseCheckMCode;
                        item.CloseCode = tool.SpindleStopMCode;
                        // If ToolNo is not a plain integer, TryParse leaves toolNo at 0, and the
                        // head lookup receives that 0.
                        int.TryParse(tool.ToolNo, out int toolNo);
                        // Tools that the station maps to head 2 are relabelled DT, so the
                        // machine's head assignment decides the type rather than the bag name.
                        if (PhoenixHelper.GetHeadIndexForDoorDoubleHead(paramStation, toolNo) == 2) //2号头
                        {
                            item.DrillType = DrillTypeEnum.DT;
                        }
                        // The first record for a tool number wins; later duplicates in toolsList
                        // are skipped instead of making Add throw.
                        if (!spindleSwitchInfoEntity.SpindleSwithInfoes.ContainsKey(tool.ToolNo))
                        {
                            spindleSwitchInfoEntity.SpindleSwithInfoes.Add(tool.ToolNo, item);
                        }
                    }
                }
            }
            else //CT钻
            {
                if (spindleTools.Count > 0) //CT
                {
                    foreach (var tool in spindleTools)
                    {

                        // Same mapping as the double-head branch but with no head check, so every
                        // entry here stays CT.
                        SwitchInfo item = new SwitchInfo() { DrillType = DrillTypeEnum.CT, OpenCode = tool.SpindleRunMCode, OpenDelay = paramStation.DelayMainStart, CloseDelay = 0, IsOpened = false };

                        //开关主轴代码
                        item.PreStartCode = tool.SpindlePreRunMCode;
                        item.OpenCodeCheck = tool.SpindleRunCheckMCode;
                        item.CyOnCode = tool.CylindleOpenMCode;
                        item.CyOnCheckCode = tool.CylindleOpenCheckMCode;
                        item.CyOffCode = tool.CylindleCloseMCode;
                        item.CyOffCheckCode = tool.CylindleCloseCheckMCode;
                        item.CloseCode = tool.SpindleStopMCode;

                        if (!spindleSwitchInfoEntity.SpindleSwithInfoes.ContainsKey(tool.ToolNo))
                        {
                            spindleSwitchInfoEntity.SpindleSwithInfoes.Add(tool.ToolNo, item);
                        }
                    }
                }

                // When tool data is read from the tool-parameter manager, its magazine tools are
                // added on top of the toolsList entries.
                if (ToolParaManagementData.IsReadToolDataFromToolParaManagement())
                {
                    foreach (var tool in ToolParaManagement.ToolManagement.Instance.AllTools)
                    {
                        //刀具可用
                        if (tool.IsEnable && tool.IsToolMagazineCT //是刀库刀具
                            && !string.IsNullOrEmpty(tool.SpindleStartCode))
                        {

                            // Here the start code serves as both the pre-start code and the open
                            // code, and a stop-check code is set, which the toolsList entries do
                            // not get; cylinder codes stay unset.
                            SwitchInfo itemCT = new SwitchInfo() { DrillType = DrillTypeEnum.CT, OpenCode = tool.SpindleStartCode, OpenDelay = paramStation.DelayMainStart, CloseDelay = 0, IsOpened = false };

                            //开关主轴代码
                            itemCT.PreStartCode = tool.SpindleStartCode;
                            itemCT.OpenCodeCheck = tool.SpindleStartDetectionCode;
                            itemCT.CloseCode = tool.SpindleStopCode;
                            itemCT.CloseCodeCheck = tool.SpindleStopDetectionCode;

                            // Keys get a "T" prefix, and an entry already under that exact key is
                            // replaced, so manager data overrides a toolsList entry only when the
                            // key strings match.
                            if (!spindleSwitchInfoEntity.SpindleSwithInfoes.ContainsKey("T" + tool.ToolNo))
                            {
                                spindleSwitchInfoEntity.SpindleSwithInfoes.Add("T" + tool.ToolNo, itemCT);
                            }
                            else
                            {
                                spindleSwitchInfoEntity.SpindleSwithInfoes["T" + tool.ToolNo] = itemCT;
                            }
                        }

                    }
                }


                {
                    // One drill-package switch, built from the station's drill start/end codes and
                    // drill delay, is appended on every non-double-head call, even when no spindle
                    // tools were found; the double-head path adds none.
                    SwitchInfo itemDrillPackages = new SwitchInfo() { DrillType = DrillTypeEnum.CT, OpenCode = paramStation.DrillStart, CloseCode = paramStation.DrillEnd, OpenDelay = paramStation.DelayDrillStart, CloseDelay = 0, IsOpened = false };
                    spindleSwitchInfoEntity.DrillPackagesSwithInfoes.Add(itemDrillPackages);
                }

            }

            return spindleSwitchInfoEntity; //气泵压力关键数据
        }

        /// <summary>
        /// 根据 三维的方向，将向量 转移到XY上面，然后获取三维上钻咀 在XY 上面的投影点
        /// </summary>
        /// <param name="machineList"></param>
        /// <param name="vectorXOY">XY平面的法向量</param>
        /// <param name="centerBase">三维上钻咀的点</param>
        /// <param name="centerNormal">三维上钻咀的法向量</param>
        /// <returns>三维钻咀在XY 平面上的投影点</returns>
        public static List<MachiningSpeedPoint> GetMachinePointsFor3D(List<MachiningSpeedPoint> machineList, Vector3 vectorXOY, Vector3 centerBase, Vector3 centerNormal)
        {
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>() ;
            // Offset added to each input point before rotation: the drill point minus the given
            // XY-plane vector.
            var cameravector = centerBase - vectorXOY;
            // The axis is perpendicular to both +Z and the drill normal, so turning by the angle
            // between them carries +Z onto the normal's direction.
            var v3 = Vector3.CrossProduct(new Vector3(0, 0, 1), centerNormal); //旋转轴

            var rotateAngle = GeoMathUtil.CalculateAngleRadians(new Vector3(0, 0, 1), centerNormal, 1);

            // The output keeps input order and length, and an empty list gives an empty list;
            // speed type, XYZ-ganged flag and milling speed are copied unchanged, and only the
            // position is replaced.
            for (int j = 0; j < machineList.Count; j++)
            {
                Vector3 rotatePoint = RotateCommon.RotatePointAroundAxis(machineList[j].Point + cameravector, centerBase, v3, rotateAngle, false);
                machinePositions.Add(new MachiningSpeedPoint(rotatePoint, machineList[j].SpeedType, machineList[j].CanXYZGanged,machineList[j].MillingSpeed));
            }

            return machinePositions;
        }

    }
}
