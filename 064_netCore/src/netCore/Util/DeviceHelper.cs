/*
 * Turns a station's process parameters (GlobalProcessParamUtil) into device-side settings: lower
 * press-plate geometry when a support plate is opened, axis entities chosen by device type and
 * coordinate quadrant, table-rise and paw switch settings, and spindle switch maps keyed by tool.
 * Most methods read the station parameters and return a newly built object.
 * GetToolsInfoEntityFromToolSpindleList instead fills the entity and list passed in, so its result
 * also depends on what earlier calls left there. LoadAxisFromParam routes every axis through
 * GetAixsEntity, which marks an axis inactive when its code is listed as disabled. The rounding
 * helpers are thin wrappers over Math.Round.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using netG;
using netToolLib;
using netModel;
using netHoleModel;
using netModel.Param;
using netCore.Model;

namespace netCore.Util
{
    /// <summary>
    /// 和设备相关的功能类
    /// </summary>
    public partial class DeviceHelper
    {
        /// <summary>
        /// 转换下压板的中心坐标
        /// </summary>
        /// <param name="press"></param>
        /// <param name="paramStation"></param>
        /// <param name="downSupportStatus"></param>
        /// <returns></returns>
        public static double GetDownPallteCenterY(CPressInfo press,GlobalProcessParamUtil paramStation,int downSupportStatus)
        {
            // Only status 2 moves the centre; any other status returns CenterY as is.
            double downY = press.CenterY;
            if (downSupportStatus == 2)
            {
                // Quadrants one and two shift by +half the plate length, all others by -half.
                // Example: CenterY 100 and DownSupportPlateLen 40 give 120 in quadrant one and 80
                // in quadrant three.
                if (paramStation.CoorQuadrant == BaseConst.CoorQuadrantOne || paramStation.CoorQuadrant == BaseConst.CoorQuadrantTwo)
                {
                    downY += paramStation.DownSupportPlateLen * 0.5;
                }
                else
                {
                    downY -= paramStation.DownSupportPlateLen  * 0.5;
                }
            }
            return downY;
        }

        /// <summary>
        /// 转换下压板的宽度，如果开辟了
        /// </summary>
        /// <param name="press"></param>
        /// <param name="paramStation"></param>
        /// <param name="downSupportStatus"></param>
        /// <returns></returns>
        public static double GetDownPallteWidth(CPressInfo press, GlobalProcessParamUtil paramStation, int downSupportStatus)
        {
            // Together with GetDownPallteCenterY, one edge stays put. Example: centre 100, width
            // 300 spans -50..250; with status 2, length 40 and quadrant one, the plate becomes
            // centre 120, width 260, spanning -10..250.
            double downWidth = press.Width;
            if (downSupportStatus == 2)
            {
                // The full length is subtracted here, while the centre moves by only half of it.
                downWidth -= paramStation.DownSupportPlateLen;
            }
            return downWidth;
        }


        /// <summary>
        /// 处理坐标值，保留三位小数
        /// </summary>
        public static double ProcessAxisCoorDouble(double value)
        {
            // Math.Round defaults to MidpointRounding.ToEven, so a value exactly halfway between
            // steps rounds to the even digit, not always up.
            return Math.Round(value, 3);
        }

        /// <summary>
        /// 保留小数点后N位小数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fixnum"></param>
        /// <returns></returns>
        public static double DoubleFix(double value, int fixnum)
        {
            // Math.Round throws ArgumentOutOfRangeException when fixnum is below 0 or above 15.
            return Math.Round(value, fixnum);
        }

        /// <summary>
        /// 四舍五入取整
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double DoubleRoundToInt(double value)
        {
            // Banker's rounding applies here too: 2.5 gives 2 and 3.5 gives 4. The result stays a
            // double.
            return Math.Round(value, 0);
        }


        /// <summary>
        /// 根据轴号获取轴对象的值
        /// </summary>
        /// <param name="aixscode"></param>
        /// <returns></returns>
        static AxisEntity GetAixsEntity(string aixscode, List<string> disableAxisIDs)
        {
            // A new entity is built on every call. IsActive is only ever set to false here;
            // otherwise it keeps whatever default AxisEntity gives it.
            AxisEntity entity = new AxisEntity() { Code = aixscode };
            // A null list means no axis is disabled. Contains is an exact, case-sensitive string
            // match against the axis code.
            if (disableAxisIDs != null && disableAxisIDs.Contains(aixscode))
            {
                entity.IsActive = false;
            } 
            return entity;

        }


        /// <summary>
        /// 从参数加载轴对象信息
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="coorQuadrant"></param>
        /// <returns></returns>
        public static DeviceAxisEntity LoadAxisFromParam(GlobalProcessParamUtil paramStation, int coorQuadrant)
        {
            // May be null; GetAixsEntity handles that case.
            List<string> disableaxisids = paramStation.DisableAxisID;
            DeviceAxisEntity deviceaxis = new DeviceAxisEntity();

            // This branch fills only X1, Y1 and Z1, plus W1 or Y3/Z3 for the two types tested
            // below. Every other axis property keeps its DeviceAxisEntity default.
            if (paramStation.DeviceTypeAll.IsPTPAndDoorWallDevice())
            {
                deviceaxis.X1AxisID = GetAixsEntity(paramStation.X1AxisID, disableaxisids);
                deviceaxis.Y1AxisID = GetAixsEntity(paramStation.Y1AxisID, disableaxisids);
                deviceaxis.Z1AxisID = GetAixsEntity(paramStation.Z1AxisID, disableaxisids);

                // Any other type accepted by IsPTPAndDoorWallDevice gets just the three base axes.
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.PTP)
                {
                    deviceaxis.W1AxisID = GetAixsEntity(paramStation.W1AxisID, disableaxisids);
                }
                else if (paramStation.DeviceTypeAll == DeviceTypeEnum.DOORWALLDRILL)
                {
                    deviceaxis.Y3AxisID = GetAixsEntity(paramStation.Y3AxisID, disableaxisids);
                    deviceaxis.Z3AxisID = GetAixsEntity(paramStation.Z3AxisID, disableaxisids);
                }

            }
            else
            {
                //官方泡打派系列
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.OFFICIALPAODAPAI)
                {
                    // For this series the X3 and X4 parameters feed the X1Up and X2Down slots, not
                    // X3/X4-named slots.
                    deviceaxis.X1AxisID = GetAixsEntity(paramStation.X1AxisID, disableaxisids);
                    deviceaxis.X2AxisID = GetAixsEntity(paramStation.X2AxisID, disableaxisids);
                    deviceaxis.X1UpAxisID = GetAixsEntity(paramStation.X3AxisID, disableaxisids);
                    deviceaxis.X2DownAxisID = GetAixsEntity(paramStation.X4AxisID, disableaxisids);
                }
                else if (paramStation.HasThreePawsMaching)
                {
                    // With three-paw machining, the X3 parameter feeds X2Down, and no X1Up is
                    // assigned.
                    deviceaxis.X1AxisID = GetAixsEntity(paramStation.X1AxisID, disableaxisids);
                    deviceaxis.X2AxisID = GetAixsEntity(paramStation.X2AxisID, disableaxisids);
                    deviceaxis.X2DownAxisID = GetAixsEntity(paramStation.X3AxisID, disableaxisids);
                }
                else if (coorQuadrant == BaseConst.CoorQuadrantThree || coorQuadrant == BaseConst.CoorQuadrantFour || paramStation.DeviceTypeAll != DeviceTypeEnum.PTPTWO)
                {
                    // Reached in quadrants three and four, or for any device type other than
                    // PTPTWO. So only PTPTWO outside quadrants three and four falls to the branch
                    // below.
                    deviceaxis.X1AxisID = GetAixsEntity(paramStation.X1AxisID, disableaxisids);
                    deviceaxis.X2AxisID = GetAixsEntity(paramStation.X2AxisID, disableaxisids);
                    
                }
                else
                {
                    // PTPTWO in quadrant one, two or any other value takes the X3 and X4
                    // parameters into the X1 and X2 slots.
                    deviceaxis.X1AxisID = GetAixsEntity(paramStation.X3AxisID, disableaxisids);
                    deviceaxis.X2AxisID = GetAixsEntity(paramStation.X4AxisID, disableaxisids);
                }

                // The V, Y and Z axes are mapped the same way whichever X branch ran above.
                deviceaxis.V1AxisID = GetAixsEntity(paramStation.V1AxisID, disableaxisids);
                deviceaxis.V2AxisID = GetAixsEntity(paramStation.V2AxisID, disableaxisids);

                deviceaxis.Y1AxisID = GetAixsEntity(paramStation.Y1AxisID, disableaxisids);
                deviceaxis.Y2AxisID = GetAixsEntity(paramStation.Y2AxisID, disableaxisids);
                deviceaxis.Y3AxisID = GetAixsEntity(paramStation.Y3AxisID, disableaxisids);
                deviceaxis.Y4AxisID = GetAixsEntity(paramStation.Y4AxisID, disableaxisids);

                deviceaxis.Z1AxisID = GetAixsEntity(paramStation.Z1AxisID, disableaxisids);
                deviceaxis.Z2AxisID = GetAixsEntity(paramStation.Z2AxisID, disableaxisids);
                deviceaxis.Z3AxisID = GetAixsEntity(paramStation.Z3AxisID, disableaxisids);
                deviceaxis.Z4AxisID = GetAixsEntity(paramStation.Z4AxisID, disableaxisids);
            }


            return deviceaxis;
        }

        public static List<CTool> GetToolsFromString(string code, List<CTool> AvailableTools)
        {
            // An empty or null code returns an empty list rather than null.
            List<CTool> spTools = new List<CTool>();
            if (string.IsNullOrEmpty(code))
            {
                return spTools;
            }
            // Each id gets a "T" prefix before matching CTool.Number, so "1,3" finds T1 and T3 in
            // the order written. Parts are not trimmed, so "1, 3" looks for "T 3" and skips it.
            string[] ids = code.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                string id = ids[i];
                
                // FindIndex takes the first tool with that number. A null AvailableTools throws
                // NullReferenceException here once code is non-empty.
                int index = AvailableTools.FindIndex(t => t.Number == "T" + id);

                // Unknown ids are skipped silently. Repeated ids add the same tool again.
                if (index != -1)
                {
                    spTools.Add(AvailableTools[index]);
                }
            }

            return spTools;
        }

        /// <summary>
        /// Static, so a single value is shared by every caller in the process.
        /// </summary>
        public static bool IshypotenuseSideHole;
        /// <summary>
        /// 重新设定工作台升降动作
        /// </summary>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static TableRiseEntity GetTableRiseInfo(GlobalProcessParamUtil paramStation)
        {
            // Both X table-rise infos are marked opened. The Y infos' IsOpened is not assigned
            // here.
            TableRiseEntity entity = new TableRiseEntity();
            entity.XHorTableRiseInfo.IsOpened = true;
            entity.XHorTableRiseInfo2.IsOpened = true;
            entity.XHorTableRiseInfo.IsOpened = true;
            entity.XHorTableRiseInfo2.IsOpened = true;

            // The open action uses the panel-down M code and the close action the panel-up code,
            // so opening means lowering the table.
            entity.XHorTableRiseInfo.OpenCode = paramStation.XHorPanelDownMCode;
            entity.XHorTableRiseInfo.OpenCodeCheck = paramStation.XHorPanelDownMCodeCheck;

            entity.XHorTableRiseInfo.CloseCode = paramStation.XHorPanelUpMCode;
            entity.XHorTableRiseInfo.CloseCodeCheck = paramStation.XHorPanelUpMCodeCheck;

            // All four table infos share TableDownDelay for opening and TableUpDelay for closing.
            entity.XHorTableRiseInfo.OpenDelay = paramStation.TableDownDelay;
            entity.XHorTableRiseInfo.CloseDelay = paramStation.TableUpDelay;

            entity.YHorTableRiseInfo.OpenCode = paramStation.YHorPanelDownMCode;
            entity.YHorTableRiseInfo.OpenCodeCheck = paramStation.YHorPanelDownMCodeCheck;

            entity.YHorTableRiseInfo.CloseCode = paramStation.YHorPanelUpMCode;
            entity.YHorTableRiseInfo.CloseCodeCheck = paramStation.YHorPanelUpMCodeCheck;

            entity.YHorTableRiseInfo.OpenDelay = paramStation.TableDownDelay;
            entity.YHorTableRiseInfo.CloseDelay = paramStation.TableUpDelay;
  

            // The right-area infos take only open and close codes; their check codes are not
            // assigned here.
            entity.XHorTableRiseInfo2.OpenCode = paramStation.RightAreaXHorPanelDownMCode;
            entity.XHorTableRiseInfo2.CloseCode = paramStation.RightAreaXHorPanelUpMCode;
            entity.XHorTableRiseInfo2.OpenDelay = paramStation.TableDownDelay;
            entity.XHorTableRiseInfo2.CloseDelay = paramStation.TableUpDelay;

            entity.YHorTableRiseInfo2.OpenCode = paramStation.RightAreaYHorPanelDownMCode;
            entity.YHorTableRiseInfo2.CloseCode = paramStation.RightAreaYHorPanelUpMCode;
            entity.YHorTableRiseInfo2.OpenDelay = paramStation.TableDownDelay;
            entity.YHorTableRiseInfo2.CloseDelay = paramStation.TableUpDelay;

            return entity;

        }


        /// <summary>
        /// 重新设定夹具动作
        /// </summary>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static ParamPawInfo GetPawInfo(GlobalProcessParamUtil paramStation)
        {
            // Both paw switches start closed.
            ParamPawInfo entity = new ParamPawInfo();
            entity.PawX1FloatingSwitchInfo.IsOpened = false;
            entity.PawX2FloatingSwitchInfo.IsOpened = false;
            // A PTP station uses the paw 1/2 move codes. Every other station type uses the paw 3/4
            // floating codes for the same X1/X2 switches.
            if (paramStation.StationType == StationTypeEnum.PTPSTATION)
            {
                entity.PawX1FloatingSwitchInfo.OpenCode = paramStation.Paw1MoveDownCode;
                entity.PawX1FloatingSwitchInfo.CloseCode = paramStation.Paw1MoveUpCode;
                

                entity.PawX2FloatingSwitchInfo.OpenCode = paramStation.Paw2MoveDownCode;
                entity.PawX2FloatingSwitchInfo.CloseCode = paramStation.Paw2MoveUpCode;

                
            }
            else
            {
                entity.PawX1FloatingSwitchInfo.OpenCode = paramStation.Paw3FloatingDownCode;
                entity.PawX1FloatingSwitchInfo.CloseCode = paramStation.Paw3FloatingUpCode;
         

                entity.PawX2FloatingSwitchInfo.OpenCode = paramStation.Paw4FloatingDownCode;
                entity.PawX2FloatingSwitchInfo.CloseCode = paramStation.Paw4FloatingUpCode;

                
            }

            // The delays are set after the branch, so they are identical for both station kinds.
            entity.PawX1FloatingSwitchInfo.OpenDelay = paramStation.MoveDownDelay;
            entity.PawX2FloatingSwitchInfo.OpenDelay = paramStation.MoveDownDelay;

            entity.PawX1FloatingSwitchInfo.CloseDelay = paramStation.MoveUpDelay;
            entity.PawX2FloatingSwitchInfo.CloseDelay = paramStation.MoveUpDelay;



            return entity;

        }

        /// <summary>
        /// 检查两个工具是否属于两个主轴
        /// </summary>
        /// <param name="toolsSpindleDicMap"></param>
        /// <param name="toolno1"></param>
        /// <param name="toolno2"></param>
        /// <returns></returns>
        public static bool IsDoubleSpindleInDrill(Dictionary<string, string> toolsSpindleDicMap, string toolno1, string toolno2)
        {
            // A null map, or a tool missing from it, counts as not on two spindles.
            if (toolsSpindleDicMap == null)
            {
                return false;
            }

            // ContainsKey throws ArgumentNullException if either tool number is null.
            if (!toolsSpindleDicMap.ContainsKey(toolno1) || !toolsSpindleDicMap.ContainsKey(toolno2))
            {
                return false;
            }

            // The result is true only when both tools map to different spindle values. Example:
            // {T1:S1, T2:S2} gives true for T1,T2. The same tool passed twice gives false.
            if (toolsSpindleDicMap[toolno1] != toolsSpindleDicMap[toolno2])
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// 根据刀具主轴配置生成刀具对应的主轴开关信息
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="paramStation"></param>
        /// <param name="availableTools"></param>
        /// <param name="SpindleActualList"></param>
        /// <returns></returns>
        public static ParamToolsInfoEntity GetToolsInfoEntityFromToolSpindleList(ParamToolsInfoEntity entity, GlobalProcessParamUtil paramStation,
             List<CTool> availableTools, List<string> SpindleActualList)
        {
           
            // Read once and then searched for each spindle tool by ToolNo.
            List<CToolSpindleInfo> toolsSpindleInfos = paramStation.ProcessParames["ToolsSpindleInfos"];
          

            foreach (var t in availableTools)
            {
                // Non-spindle tools get no switch entry at all.
                if (!t.IsSpindleTool())
                {
                    continue;
                }

                // These defaults hold only when the tool has its own spindle run code below.
                SwitchInfo sw = new SwitchInfo();
                sw.CloseDelay = 0;
                sw.IsOpened = false;
                sw.OpenDelay = paramStation.DelayMainStart;

                // DrillBagName must equal an enum name exactly. If nothing matches, DrillType
                // keeps its SwitchInfo default.
                if (t.DrillBagName == DrillTypeEnum.Normal.ToString())
                {
                    sw.DrillType = DrillTypeEnum.Normal;
                }
                else if (t.DrillBagName == DrillTypeEnum.FaceBottonDrill.ToString())
                {
                    sw.DrillType = DrillTypeEnum.FaceBottonDrill;
                }
                else if (t.DrillBagName == DrillTypeEnum.FaceFrontDrill.ToString())
                {
                    sw.DrillType = DrillTypeEnum.FaceFrontDrill;
                }
                else if (t.DrillBagName == DrillTypeEnum.FaceBackDrill.ToString())
                {
                    sw.DrillType = DrillTypeEnum.FaceBackDrill;
                } 

                //根据刀具号匹配其主轴信息
                CToolSpindleInfo tooldata = toolsSpindleInfos.FirstOrDefault(tt => tt.ToolNo == t.Number);
                //未找到刀具对应主轴信息，则默认使用关键设置一 
                if (tooldata == null || string.IsNullOrEmpty(tooldata.SpindleRunMCode))
                {
                     // This replaces the whole switch object, so the delay and DrillType assigned
                     // above are lost unless GetSpindleSwitchInfo sets them itself.
                     sw = GetSpindleSwitchInfo(paramStation, t.DrillBagName);
                }
                else
                {

                    //运行码
                    if (!string.IsNullOrEmpty(tooldata.SpindleRunMCode))
                    {
                        // Each code below is copied only when non-empty. A blank field leaves the
                        // switch's existing value.
                        sw.OpenCode = tooldata.SpindleRunMCode; 
                    }
                    //运行检查码
                    if (!string.IsNullOrEmpty(tooldata.SpindleRunCheckMCode))
                    {
                        sw.OpenCodeCheck = tooldata.SpindleRunCheckMCode;
       
                    }
                    //预启码
                    if (!string.IsNullOrEmpty(tooldata.SpindlePreRunMCode))
                    {
                        sw.PreStartCode = tooldata.SpindlePreRunMCode;
       
                    }
                    //停止码
                    if (!string.IsNullOrEmpty(tooldata.SpindleStopMCode))
                    {
                        sw.CloseCode = tooldata.SpindleStopMCode;
       
                    }
                    //主轴打开气缸码
                    if (!string.IsNullOrEmpty(tooldata.CylindleOpenMCode))
                    {
                        sw.CyOnCode = tooldata.CylindleOpenMCode;
       
                    }
                    //主轴打开气缸检查码
                    if (!string.IsNullOrEmpty(tooldata.CylindleOpenCheckMCode))
                    {
                        sw.CyOnCheckCode = tooldata.CylindleOpenCheckMCode;
       
                    }
                    //主轴关闭气缸码
                    if (!string.IsNullOrEmpty(tooldata.CylindleCloseMCode))
                    {
                        sw.CyOffCode = tooldata.CylindleCloseMCode;
       
                    }
                    //主轴关闭气缸检查码
                    if (!string.IsNullOrEmpty(tooldata.CylindleCloseCheckMCode))
                    {
                        sw.CyOffCheckCode = tooldata.CylindleCloseCheckMCode;
       
                    }
                }

                //获取刀具对应主轴开主命令码
                string spindleKey = sw.OpenCode;


                // The spindle is identified by its open code, so tools with the same open code
                // share one spindle. The caller's list gains each new code once, in the order it
                // is first seen.
                if (!SpindleActualList.Contains(spindleKey))
                {
                    SpindleActualList.Add(spindleKey);
                }

                //如果字典中不存在该主轴配置，新添加一个对应关系
                if (!entity.SpindleStartMCodeSwithInfoDics.ContainsKey(spindleKey))
                {
                    // The first tool seen with a given open code decides the stored switch.
                    // Example: if T1 and T2 both open with the same code, T2 reuses T1's switch
                    // and T2's own stop and cylinder codes are dropped.
                    entity.SpindleStartMCodeSwithInfoDics.Add(spindleKey, sw);
                }

                //如果字典中不存在该刀具与主轴的对应关系，新添加一个对应关系
                if (!entity.SpindleToolNumberAndStartMCodeDics.ContainsKey(t.Number))
                {
                    // A tool already mapped by an earlier call keeps its old key. The line that
                    // follows resolves each tool through that key, so every tool on a spindle
                    // points at the same shared switch object.
                    entity.SpindleToolNumberAndStartMCodeDics.Add(t.Number,spindleKey);
                }

                //获取主轴信息并赋给刀具
                entity.SpindleSwithInfoes.Add(t.Number, entity.SpindleStartMCodeSwithInfoDics[entity.SpindleToolNumberAndStartMCodeDics[t.Number]]);


            }



            // Returns the same entity that was passed in, now filled; SpindleActualList has also
            // been extended in place.
            return entity;

        }

    }
}
