/*
 * Checks whether a universal slot can be cut by a library tool, turns a start and end point into
 * an angle in degrees counted from a chosen zero face, and decides whether the slot's dust-cover
 * option must be disabled. The tool check follows the same sequence as the door-handle checks:
 * search, travel-limit helper, then the preset or first candidate. Failures are written into the
 * entity's status fields and MachineStatusErrorMsgDic, and the chosen number goes into ToolsList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netCore;
using netHole;
using netToolLib;
using netModel;
using netModel.Param;
using netModel.netG;
using Obledex.Phoenix.Localization;
using Tips = netModel.Tips;

namespace netHole
{
    public class CUniversalSlotUtil
    {
        public static bool CanMachingForDoor(CBaseUniversalSlot entity, netCore.Model.GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            String toolnum = "";
            if (!String.IsNullOrEmpty(entity.ToolNo))
                toolnum = entity.ToolNo;

            // Candidates are searched by the slot's face, width, depth and radius, together with
            // the panel width and length.
            List<CTool> tools = netCore.MapGObj.ToolsForObj.GetToolsForUniversalSlot(CTool.Tools, sixSideDrillGlobalParams, entity.ParamObj.CurFace,
                entity.ParamObj.Width, entity.ParamObj.Depth, entity.ParamObj.Radius,
                panel.Width, panel.Length, false);

            // 没有最佳刀具
            if (tools == null || tools.Count < 1)
            {
                // An empty lookup only records CannotFindTool and carries on; the empty-list
                // branch after the limit helper is what returns false.
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindTool, Tips.CTips.CannotFindTool);
                }
            }

            netCore.Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            // 如果将刀具指定 且在刀库中 直接返回
            if (tools != null && entity.ToolNo != null && tools.Count > 0 && tools.Exists(o => o.Number == entity.ToolNo))
            {
                if (!entity.ToolsList.Contains(entity.ToolNo))
                    entity.ToolsList.Add(entity.ToolNo);
                return true;
            }

            if (tools == null || tools.Count < 1)
            {
                // Unlike the door-handle checks, an empty list here sets CannotSetTool rather than
                // OutOfAngle, again only when the status is NoAlarm.
                if (entity.MachineStatus == CanNotMachineReasonType.NoAlarm)                        // 左右吸盘干涉优先于没有找到刀具
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotSetTool;                   // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                }

                //计算出来过长刀，需要移除该条数据 20180105
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumberForLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumberForLimit, toolnum + " " + Tips.CTips.CannotFindToolForLimit);
                }

                return false;
            }

            // A non-empty ToolNo reaching here is never in the list, since the earlier Exists test
            // would have returned. The branch therefore always fails and records both
            // ErrorToolNumber and ErrorToolNumberForLimit.
            if (!String.IsNullOrEmpty(entity.ToolNo))
            {
                if (!tools.Exists(o => o.Number == entity.ToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotSetTool;                   // 没有找到刀具
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumber))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumber, toolnum + " " + Tips.CTips.CannotFindToolSetToolError);
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ErrorToolNumberForLimit))
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ErrorToolNumberForLimit, toolnum + " " + Tips.CTips.CannotFindToolForLimit);
                    return false;
                }
            }
            else
            {
                // There is no device-type test here, so with no preset number any device takes the
                // first remaining candidate.
                entity.ToolNo = tools[0].Number;
            }

            if (!entity.ToolsList.Contains(entity.ToolNo))
                entity.ToolsList.Add(entity.ToolNo);
            return true;
        }

        /// <summary>
        /// Classifies the direction from startPos to endPos into one of four faces by the signs of
        /// the X and Y differences. It takes the angle inside that 90-degree sector and adds 90
        /// degrees per sector counted from zeroFace, giving a value in [0, 360). Each face branch
        /// divides by a difference its own condition makes non-zero.
        /// </summary>
        public static double GetAngleByStartAndEnd(Vector3 startPos, Vector3 endPos, OperatePlaneFlags zeroFace)
        {
            //判断当前刀头方位角
            OperatePlaneFlags curFace = 0;
            // Equal points match no branch, so curFace stays 0, the angle stays 0 and the sector
            // index stays 0.
            if (endPos.X > startPos.X && endPos.Y >= startPos.Y)
                curFace = OperatePlaneFlags.Left;
            else if (endPos.X <= startPos.X && endPos.Y > startPos.Y)
                curFace = OperatePlaneFlags.Front;
            else if (endPos.X < startPos.X && endPos.Y <= startPos.Y)
                curFace = OperatePlaneFlags.Right;
            else if (endPos.X >= startPos.X && endPos.Y < startPos.Y)
                curFace = OperatePlaneFlags.Back;
            //计算与左边垂直线夹角
            double angle = 0;
            if (curFace == OperatePlaneFlags.Left)
            {
                angle = Math.Atan(Math.Abs(endPos.Y - startPos.Y) / Math.Abs(endPos.X - startPos.X)) * (180.0 / System.Math.PI);
            }
            else if (curFace == OperatePlaneFlags.Front)
            {
                angle = Math.Atan(Math.Abs(endPos.X - startPos.X) / Math.Abs(endPos.Y - startPos.Y)) * (180.0 / System.Math.PI);
            }
            else if (curFace == OperatePlaneFlags.Right)
            {
                angle = Math.Atan(Math.Abs(endPos.Y - startPos.Y) / Math.Abs(endPos.X - startPos.X)) * (180.0 / System.Math.PI);
            }
            else if (curFace == OperatePlaneFlags.Back)
            {
                angle = Math.Atan(Math.Abs(endPos.X - startPos.X) / Math.Abs(endPos.Y - startPos.Y)) * (180.0 / System.Math.PI);
            }
            int curActAngle = 0;
            //将当前方位角按前、右、后、左依次以0到3来表示
            if (curFace == OperatePlaneFlags.Front)
                curActAngle = 0;
            else if (curFace == OperatePlaneFlags.Right)
                curActAngle = 1;
            else if (curFace == OperatePlaneFlags.Back)
                curActAngle = 2;
            else if (curFace == OperatePlaneFlags.Left)
                curActAngle = 3;
            //计算数值差
            int tempFace = 0;
            if (zeroFace == OperatePlaneFlags.Front)
                tempFace = 3;
            else if (zeroFace == OperatePlaneFlags.Right)
                tempFace = 0;
            else if (zeroFace == OperatePlaneFlags.Back)
                tempFace = 1;
            else if (zeroFace == OperatePlaneFlags.Left)
                tempFace = 2;
            // Example: start (0,0) to end (1,1) is Left with 45 degrees and curActAngle 3. With
            // zeroFace Front, 3 - 3 = 0 gives 45; with zeroFace Right, 3 - 0 = 3 gives 315.
            int result = curActAngle - tempFace;
            // Wrapping keeps the sector count in 0..3; Front with zeroFace Front gives 0 - 3 = -3,
            // which becomes 1, so 90 is added to the angle.
            if (result < 0)
                result = result + 4;
            return result * 90 + angle;
        }

        /// <summary>
        /// Same dust-cover rule as for door handles, except CurFace is used whenever it is a
        /// DicFaceTypes key, without a separate NULL test.
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseUniversalSlot itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // 设默认值
            itemObj.DustCoverDisabled = false;

            //开始设置
            {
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

                bool isOblique = false;
                // 获得关联面
                List<Int32> intFaces = new List<Int32>();
                List<Int32> intobliques = new List<Int32>();
                if (itemObj.ParamObj != null && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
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
                    itemObj.DustCoverDisabled = true;
                }
            }
        }
    }
}
