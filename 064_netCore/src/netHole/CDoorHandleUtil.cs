/*
 * Decides whether a door handle hole can be cut with a tool from the library, and whether its
 * dust-cover option must be disabled. The two door checks search for candidate tools through
 * ToolsForObj and drop candidates with ToolsLimitHelper. They then either confirm the tool number
 * already set on the entity or take the first remaining candidate. They report failure by writing
 * MachineStatus, MachineStatusErrorMsg and MachineStatusErrorMsgDic on the entity instead of
 * throwing, and each dictionary Add is guarded by ContainsKey so repeated calls never add a key
 * twice. On success they put the chosen number into ToolsList without duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netCore;
using netCore.Model;
using netDxf;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.Param;
using netModel.netG;
using netToolLib;
using Obledex.Phoenix.Localization;
using Tips = netModel.Tips;

namespace netHole
{
    /// <summary>
    /// 拉手孔工具类
    /// </summary>
    public class CDoorHandleUtil
    {
        /// <summary>
        /// 寻找合适的刀具
        /// </summary>
        /// <param name="entity">当前处理的数据条</param>
        /// <param name="sixSideDrillGlobalParams">全局参数</param>
        /// <param name="paramtools">候选刀具</param>
        /// <param name="panel">当前板件参数</param>
        /// <returns>调用是否成功</returns>   
        public static Boolean CanMachingSub(CBaseDoorHandle entity, GlobalProcessParamUtil sixSideDrillGlobalParams, List<CTool> paramtools, CBasePanel panel)
        {
            // 检查拉手孔是否存在轮廓自相交
            if (entity.ParamObj.SelfInterfPointsCount > 0)
            {
                // A contour with self-intersection points is rejected before any tool search, and
                // the status is overwritten whatever it held before.
                entity.MachineStatus = CanNotMachineReasonType.AreaExistSelfIntersecting;
                entity.MachineStatusErrorMsg = Localizer.LS("NcMatrix.UI.SelfInterfPointsCount", "轮廓存在自相交，请检查。");
                return false;
            }

            // oldtoolnums carries the preset tool number, if any, into the first lookup below.
            List<CTool> tools = new List<CTool>();
            List<String> oldtoolnums = new List<string>();
            if (!String.IsNullOrEmpty(entity.ParamObj.ToolNo))
            {
                oldtoolnums.Add(entity.ParamObj.ToolNo);
            }
            if (!String.IsNullOrEmpty(entity.ParamObj.ToolNo))
            {
                // With a preset tool number, the lookup runs with the true flag and the old
                // numbers. If the preset number is not among the results, the method fails at once
                // and does not fall back to an automatic choice.
                tools = netCore.MapGObj.ToolsForObj.GetToolsForDoorHandle(paramtools, entity.ParamObj,
                    panel.Thickness, sixSideDrillGlobalParams, true, HandleToolStyle.NONE, oldtoolnums);
                if (!tools.Exists(o => o.Number == entity.ParamObj.ToolNo))
                {
                    tools = new List<CTool>();
                    return false;
                }
            }

            // A preset tool that passed the check above leaves the list non-empty, so this
            // automatic lookup (false flag, no old numbers) only runs when no tool number was
            // preset.
            if (tools.Count == 0)
            {
                tools = netCore.MapGObj.ToolsForObj.GetToolsForDoorHandle(paramtools, entity.ParamObj,
                                                       panel.Thickness, sixSideDrillGlobalParams, false, HandleToolStyle.NONE, null);
            }

            // 没有最佳刀具则返回
            if (tools == null || tools.Count < 1)
                return false;

            // Apart from the self-intersection case, this check only reports whether a tool
            // exists; it leaves ToolNo, ToolsList and the status fields untouched.
            return true;
        }

        /// <summary>
        /// 寻找合适的刀具 侧面加槽
        /// </summary>
        /// <param name="entity">当前处理的数据条</param>
        /// <param name="sixSideDrillGlobalParams">全局参数</param>
        /// <param name="panel">当前板件参数</param>
        /// <param name="tripLimitEntity">行程限制</param>
        /// <returns>调用是否成功</returns>
        public static Boolean CanMachingForDoorSideSlot(CBaseDoorHandle entity, GlobalProcessParamUtil sixSideDrillGlobalParams,
            CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // A handle without a side slot needs no extra tool, so its main ToolNo is recorded in
            // ToolsList and the check passes.
            if (!entity.HasSideSlot)
            {
                if (!entity.ToolsList.Contains(entity.ToolNo))
                    entity.ToolsList.Add(entity.ToolNo);
                return true;
            }

            // toolnum prefixes the messages below; with ToolNo "T5" a message reads "T5 " followed
            // by the tip text, and with no tool it starts with a single space.
            String toolnum = "";
            if (!String.IsNullOrEmpty(entity.ToolNo))
                toolnum = entity.ToolNo;


            // Side-slot candidates come from the whole CTool.Tools library and are matched against
            // the panel width and length, not its thickness.
            List<CTool> tools = netCore.MapGObj.ToolsForObj.GetToolsForDoorHandleSlotSide(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams,
                                                                                        panel.Width, panel.Length, false);
            if (tools == null || tools.Count < 1)
            {
                // Only a NoAlarm entity gets CannotSetTool here, so a status set by an earlier
                // check is kept.
                if (entity.MachineStatus == CanNotMachineReasonType.NoAlarm)                            // 有干涉的情况下 优先级最低
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotSetTool;                       // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                }
                // The dictionary key depends on whether a tool number was preset: NotSetTool when
                // ToolNo is empty, ErrorToolNumber otherwise.
                if (String.IsNullOrEmpty(entity.ToolNo))
                {
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotSetTool))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotSetTool, toolnum + " " + Tips.CTips.CannotFindToolForNoneSetTool);

                }
                else
                {
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumber))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumber, toolnum + " " + Tips.CTips.CannotFindToolSetToolError);
                }
                return false;
            }

            // The list is tested again after this call, so an empty list from here on is reported
            // as a limit failure and not as a missing tool.
            netCore.Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            // 如果将刀具指定 且在刀库中 直接返回
            if (tools != null && entity.ParamObj.ToolNoSlotSide != null && tools.Count > 0 && tools.Exists(o => o.Number == entity.ParamObj.ToolNoSlotSide))
            {
                // When the preset side-slot tool is still among the candidates, the entity's main
                // ToolNo is the number recorded in ToolsList.
                if (!entity.ToolsList.Contains(entity.ToolNo))
                    entity.ToolsList.Add(entity.ToolNo);
                return true;
            }

            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.NoAlarm)                        // 左右吸盘干涉优先于没有找到刀具
                {
                    // An empty list at this point gives OutOfAngle only if the status is still
                    // NoAlarm, but the ErrorToolNumberForLimit entry is added in either case.
                    entity.MachineStatus = CanNotMachineReasonType.OutOfAngle;                      // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForLimit;
                }
                //计算出来过长刀，需要移除该条数据 20180105
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumberForLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumberForLimit, toolnum + " " + Tips.CTips.CannotFindToolForLimit);
                }

                return false;
            }


            // The list is non-empty here, and a preset ToolNoSlotSide found in it would already
            // have returned above. So a non-empty ToolNoSlotSide always fails in the inner branch,
            // which overwrites the status and records both the limit and the tool-number entries.
            if (!String.IsNullOrEmpty(entity.ParamObj.ToolNoSlotSide))
            {
                if (!tools.Exists(o => o.Number == entity.ParamObj.ToolNoSlotSide))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotSetTool;                   // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumberForLimit))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumberForLimit, entity.ParamObj.ToolNoSlotSide + " " + Tips.CTips.CannotFindToolForLimit);
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumber))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumber, entity.ParamObj.ToolNoSlotSide + " " + Tips.CTips.CannotFindToolSetToolError);
                    return false;
                }
            }
            else
            {
                // Door-wall devices never get an automatic side-slot tool; without a preset number
                // they fail here.
                if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotSetTool;                       // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForNoneSetTool;
                    return false;
                }
                // The first remaining candidate is taken, so the order returned by the lookup and
                // left by the limit helper decides the tool, and it is written into entity.ToolNo.
                entity.ToolNo = tools[0].Number;
                if (!entity.ToolsList.Contains(entity.ToolNo))
                    entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }

        /// <summary>
        /// 寻找合适的刀具
        /// </summary>
        /// <param name="entity">当前处理的数据条</param>
        /// <param name="sixSideDrillGlobalParams">全局参数</param>
        /// <param name="panel">当前板件参数</param>
        /// <param name="tripLimitEntity">行程限制</param>
        /// <returns>调用是否成功</returns>   
        public static Boolean CanMachingForDoor(CBaseDoorHandle entity,
       GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity,
       MachineStyleEnum machineStyle = MachineStyleEnum.CanZhen)
        {
            // 检查拉手孔是否存在轮廓自相交
            if (entity.ParamObj.SelfInterfPointsCount > 0)
            {
                // Same self-intersection rejection as in CanMachingSub, placed before any device
                // or tool test.
                entity.MachineStatus = CanNotMachineReasonType.AreaExistSelfIntersecting;
                entity.MachineStatusErrorMsg = Localizer.LS("NcMatrix.UI.SelfInterfPointsCount", "轮廓存在自相交，请检查。");
                return false;
            }

            String toolnum = "";
            if (!String.IsNullOrEmpty(entity.ToolNo))
                toolnum = entity.ToolNo;

            // On door-wall devices an empty ToolNo fails here before any search and records both
            // the status and the NotSetTool entry.
            if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
            {
                if (String.IsNullOrEmpty(entity.ToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotSetTool;                       // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForNoneSetTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotSetTool))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotSetTool, toolnum + " " + Tips.CTips.CannotFindToolForNoneSetTool);
                    // DOOR底板设备无次命令就退出
                    return false;
                }
            }

            List<String> oldtoolnums = new List<string>();
            if (!String.IsNullOrEmpty(entity.ToolNo))
                oldtoolnums.Add(entity.ToolNo);
            // DrillJ and DrillC pass CHAIN to the lookup; every other style, including the default
            // CanZhen, passes NONE.
            HandleToolStyle handleStyle = HandleToolStyle.NONE;
            // 影响拉手称重刀长选可选项标志作为参数
            if (machineStyle == MachineStyleEnum.DrillJ || machineStyle == MachineStyleEnum.DrillC)
                handleStyle = HandleToolStyle.CHAIN;

            // Unlike CanMachingSub, this lookup always uses the false flag, the whole CTool.Tools
            // library and no old tool numbers, with the panel thickness.
            List<CTool> tools = netCore.MapGObj.ToolsForObj.GetToolsForDoorHandle(CTool.Tools, entity.ParamObj,
                panel.Thickness, sixSideDrillGlobalParams, false, handleStyle, null);
            // A preset tool missing from the raw lookup only records ErrorToolNumber here and does
            // not stop; the decision comes after the limit helper.
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                if (tools == null || tools.Count == 0 || !tools.Exists(o => o.Number == entity.ToolNo))
                {
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumber))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumber,
                        toolnum + " " + Tips.CTips.CannotFindToolSetToolError);

                }
            }

            // Tools are passed to the travel-limit helper before the preset number is checked
            // again; an empty list afterwards is reported as OutOfAngle.
            netCore.Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            // 如果将刀具指定 且在刀库中 直接返回
            if (tools != null && entity.ToolNo != null && tools.Count > 0 && tools.Exists(o => o.Number == entity.ToolNo))
            {
                // A preset ToolNo still among the candidates ends the check successfully without
                // changing ToolNo.
                if (!entity.ToolsList.Contains(entity.ToolNo))
                    entity.ToolsList.Add(entity.ToolNo);
                return true;
            }

            if (tools == null || tools.Count < 1)
            {
                // OutOfAngle replaces only NoAlarm, while ErrorToolNumberForLimit is added
                // whatever the status is.
                if (entity.MachineStatus == CanNotMachineReasonType.NoAlarm)                        // 左右吸盘干涉优先于没有找到刀具
                {
                    entity.MachineStatus = CanNotMachineReasonType.OutOfAngle;                      // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForLimit;
                }
                //计算出来过长刀，需要移除该条数据 20180105
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumberForLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumberForLimit, toolnum + " " + Tips.CTips.CannotFindToolForLimit);
                }
                return false;
            }

            // A non-empty ToolNo that reaches this point is never in the list, because the earlier
            // Exists test would have returned. So this branch always fails with CannotSetTool and
            // adds ErrorToolNumberForLimit.
            if (!String.IsNullOrEmpty(entity.ToolNo))
            {
                if (!tools.Exists(o => o.Number == entity.ToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotSetTool;                   // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumberForLimit))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumberForLimit, toolnum + " " + Tips.CTips.CannotFindToolForLimit);

                    return false;
                }
            }
            else
            {
                if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotSetTool;                   // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForNoneSetTool;

                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotSetTool))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotSetTool, toolnum + " " + Tips.CTips.CannotFindToolForNoneSetTool);
                    // DOOR底板设备无次命令就退出
                    return false;
                }
                // With no preset number the first surviving candidate becomes ToolNo; for example,
                // a filtered list [T3, T7] gives ToolNo T3.
                entity.ToolNo = tools[0].Number;
            }

            // Every successful path ends with ToolNo present in ToolsList exactly once.
            if (!entity.ToolsList.Contains(entity.ToolNo))
                entity.ToolsList.Add(entity.ToolNo);
            return true;
        }

        /// <summary>
        /// 防粉尘开启选择件确认禁用选项 门/门拉直板件有此种需求
        /// </summary>
        /// <param name="itemObj">当前修改项</param>
        public static void IsNeedDustCoverDisabled(CBaseDoorHandle itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // 设默认值
            itemObj.DustCoverDisabled = false;

            //开始设置
            {
                // Rules are looked up by the parent's object type when the item has one, otherwise
                // by its own type. Without a matching key the rule list stays empty and
                // DustCoverDisabled stays false.
                List<DustCoverDistableInfo> dustCoverDistableInfos = new List<DustCoverDistableInfo>();
                if (itemObj.ParentSourceType != CamObjectType.NULL)
                {
                    if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                    {
                        dustCoverDistableInfos = dustCoverDistableDic[itemObj.ParentSourceType];
                    }
                }
                else
                {
                    if (itemObj.ObjectType != CamObjectType.NULL && dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                    {
                        dustCoverDistableInfos = dustCoverDistableDic[itemObj.ObjectType];
                    }
                }

                // isOblique is fixed to false, so only the oblique codes stored under false take
                // part in the match.
                bool isOblique = false;
                // 获得关联面
                List<Int32> intFaces = new List<Int32>();
                List<Int32> intobliques = new List<Int32>();
                // The face codes come from ParamObj.CurFace when it is set and is a DicFaceTypes
                // key, otherwise from the item's OperatePlane. If neither is a key, intFaces stays
                // empty and no rule can match.
                if (itemObj.ParamObj != null && itemObj.ParamObj.CurFace != OperatePlaneFlags.NULL && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                }
                else if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
                }

                if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isOblique))
                {
                    intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isOblique];
                }

                // 获得禁用项
                if (dustCoverDistableInfos.Exists
                    (o => intFaces.Contains(o.FaceType)
                     && intobliques.Contains(o.ObliqueContain)
                    )
                    )
                {
                    // Set only when a single rule matches both one of the face codes and one of
                    // the oblique codes.
                    itemObj.DustCoverDisabled = true;
                }
            }
        }
    }
}
