/*
 * Decides whether a CBaseObliqueHole operation can be machined, and whether its dust cover must be
 * disabled. CanMachingForDoor asks GetObliqueHoleTools for candidates using the operating plane,
 * oblique face, diameter, depth, panel size and the oblique-plane flags. It removes candidates
 * outside the axis travel limits, then keeps the preset ToolNo or assigns the first survivor; each
 * failure writes MachineStatus and MachineStatusErrorMsgDic and returns false.
 * IsNeedDustCoverDisabled builds a set of face types from the current face joined with the paired
 * face of its oblique faces, then matches configured entries with the oblique flag set. This lets
 * one dust-cover rule per face cover oblique holes of any height.
 */
using netCore;
using netCore.Model;
using netCore.Util;
using netG;
using netModel;
using netModel.netG;
using netModel.Param;
using netModel.Tips;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using MapGObj = netCore.MapGObj;

namespace netHole
{
    /// <summary>
    /// 工具自动匹配帮助类
    /// </summary>
    public class ObliqueHoleUtil
    {
        #region 更匹配刀具
        public static bool CanMachingForDoor(CBaseObliqueHole entity, GlobalProcessParamUtil paramStation, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // Prefix for the limit and set-tool messages. There is no candidate-list expansion
            // here, so with no preset tool the prefix is empty.
            string oldToolsCode = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                oldToolsCode = entity.ToolNo;
            }
            var tools = MapGObj.ToolsForObj.GetObliqueHoleTools(CTool.Tools, paramStation, entity.OperatePlane, entity.ObliqueFace, entity.Diameter, entity.Depth, panel.Width, panel.Length, false, entity.IsFromObliquePlane, entity.IsHypotenuseCustomize);

            // No candidate at all: returns at once, and the dictionary message carries no tool
            // prefix.
            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindTool, CTips.CannotFindTool);
                }
                return false;
            }
            // Filters tools in place against the axis travel limits for this panel; the check
            // below reads the reduced list.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, paramStation, panel, tripLimitEntity);

            // Every candidate was out of limits, reported as CannotFindToolInLimit if no earlier
            // reason was recorded.
            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindToolInLimit;
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForLimit;

                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForLimit, oldToolsCode + " " + CTips.CannotFindToolForLimit);
                }
                return false;
            }
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                // A preset tool that is missing after filtering overwrites MachineStatus and
                // records both the set-tool and limit reasons.
                if (tools.Exists(o => o.Number == entity.ToolNo) == false)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;

                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolSetToolError))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolSetToolError, oldToolsCode + " " + CTips.CannotFindToolSetToolError);
                    }

                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForLimit, oldToolsCode + " " + CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                // No preset tool: the first surviving candidate is taken, so GetObliqueHoleTools'
                // order decides priority.
                entity.ToolNo = tools[0].Number;
            }
            // ToolsList gains the assigned tool only once.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
        #endregion
        #region
        /// <summary>
        /// <para>斜孔工序加入排钉故障区判断,斜孔的高度不一定是50或30，根据它是从大板还是从斜面上的，计算出它的类型是某个面的50还是30的斜孔，为了使用起来简单</para>
        /// <para>而不限高度50 30 20 之类的</para>
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseObliqueHole itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // Reset first so a previous true value does not survive a non-match.
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> lstInfo = new List<DustCoverDistableInfo>();
            // ParentSourceType takes precedence over ObjectType; no configured entry means lstInfo
            // stays empty and the result is false.
            if (itemObj.ParentSourceType != CamObjectType.NONE)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    lstInfo = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else if (itemObj.ObjectType != CamObjectType.NONE)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                {
                    lstInfo = dustCoverDistableDic[itemObj.ObjectType];
                }
            }
            // True here, unlike the plain-hole helpers, so only entries whose ObliqueContain value
            // is allowed for oblique operations can match.
            bool obliquedirection = true;

            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            // Used only when ParamObj has both a current face and a bottom face and the current
            // face is mapped; otherwise the OperatePlane branch below applies.
            if ((itemObj.ParamObj != null) && (itemObj.ParamObj.CurFace != OperatePlaneFlags.None) && (itemObj.ParamObj.ObliqueBottomFace != OperatePlaneFlags.None) && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
            {
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                // Adds the face types of the partner face: Y pairs with YY and X with XX. Only the
                // first matching pair applies, and Z bottom faces add nothing. Example: CurFace
                // mapping to {A} and bottom face POSITIVE_Y with POSITIVE_YY mapping to {B} gives
                // {A, B}.
                if (itemObj.ParamObj.ObliqueBottomFace == OperatePlaneFlags.POSITIVE_Y && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_YY))
                {
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_YY]).ToList();
                }
                else if (itemObj.ParamObj.ObliqueBottomFace == OperatePlaneFlags.POSITIVE_YY && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_Y))
                {
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_Y]).ToList();
                }
                else if (itemObj.ParamObj.ObliqueBottomFace == OperatePlaneFlags.POSITIVE_X && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_XX))
                {
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_XX]).ToList();
                }
                else if (itemObj.ParamObj.ObliqueBottomFace == OperatePlaneFlags.POSITIVE_XX && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_X))
                {
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_X]).ToList();
                }
            }
            else if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
            {
                // Fallback: starts from OperatePlane and adds the partner of ObliqueFace using the
                // same Y/YY and X/XX pairing.
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
                if (itemObj.ObliqueFace == OperatePlaneFlags.POSITIVE_Y && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_YY))
                {
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_YY]).ToList();
                }
                else if (itemObj.ObliqueFace == OperatePlaneFlags.POSITIVE_YY && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_Y))
                {
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_Y]).ToList();
                }
                else if (itemObj.ObliqueFace == OperatePlaneFlags.POSITIVE_X && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_XX))
                {
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_XX]).ToList();
                }
                else if (itemObj.ObliqueFace == OperatePlaneFlags.POSITIVE_XX && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_X))
                {
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_X]).ToList();
                }

                // A second oblique face adds its partner as well, with Z/ZZ also paired. This
                // happens only in the OperatePlane branch, never when ParamObj supplied the faces.
                if (itemObj.ObliqueFace2 != OperatePlaneFlags.None)
                {
                    if (itemObj.ObliqueFace2 == OperatePlaneFlags.POSITIVE_Z && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_ZZ))
                    {
                        intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_ZZ]).ToList();
                    }
                    else if (itemObj.ObliqueFace2 == OperatePlaneFlags.POSITIVE_ZZ && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_Z))
                    {
                        intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_Z]).ToList();
                    }
                    else if (itemObj.ObliqueFace2 == OperatePlaneFlags.POSITIVE_Y && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_YY))
                    {
                        intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_YY]).ToList();
                    }
                    else if (itemObj.ObliqueFace2 == OperatePlaneFlags.POSITIVE_YY && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_Y))
                    {
                        intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_Y]).ToList();
                    }
                    else if (itemObj.ObliqueFace2 == OperatePlaneFlags.POSITIVE_X && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_XX))
                    {
                        intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_XX]).ToList();
                    }
                    else if (itemObj.ObliqueFace2 == OperatePlaneFlags.POSITIVE_XX && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(OperatePlaneFlags.POSITIVE_X))
                    {
                        intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[OperatePlaneFlags.POSITIVE_X]).ToList();
                    }
                }
            }
            // Union has already removed duplicate face codes; an unmapped flag leaves intobliques
            // empty, so nothing can match.
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(obliquedirection))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[obliquedirection];
            }

            // Disabled when one entry matches both a collected face type and an allowed
            // ObliqueContain value.
            if (lstInfo.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
                return;
            }
            else
            {
                return;
            }
        }
        #endregion
    }
}
