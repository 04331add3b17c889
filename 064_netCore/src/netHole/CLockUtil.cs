/*
 * Static helpers for a panel's lock holes. They sort a panel's pending locks into penalty groups
 * for rotation scoring and turn those groups into a summed deduction. They check whether the
 * panel's locks can be milled with the given tools inside the axis limits, and check a door-slider
 * lock while recording why it fails. They also decide whether a lock's dust cover is disabled.
 * GetRotateScoreTypeLocks builds the dictionary that GetDebuctVal scores through GetScoresLocks.
 * The two machinability checks pass candidate tool lists to ToolsLimitHelper and judge the lists
 * that come back.
 */
using netCore;
using netCore.Model;
using netCore.Util;
using netHoleModel;
using netModel;
using netModel.netG;
using DrillService;
using netModel.Param;
using netModel.Tips;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using MapGObj = netCore.MapGObj;

namespace netHole
{
    public class CLockUtil
    {
        /// <summary>
        /// Walks panel.Locks once, skipping Processed and Deleted locks, and fills three lists
        /// keyed ClawCrash, GuaiRestrict and RearCrash. stype chooses which checks run, but all
        /// three keys are always returned, possibly with empty lists. A lock that lands in
        /// ClawCrash always skips the later checks. With canRepeat false, the GuaiRestrict and
        /// RearCrash checks also end that lock's pass. hasneartop is only ever set to true here,
        /// never reset, so the caller's starting value carries through.
        /// </summary>
        public static Dictionary<PanelRotateScoreType, List<CBaseLock>> GetRotateScoreTypeLocks(PanelRotateScoreType stype, OperatePlaneFlags pawFace, CBasePanel panel, double pawwidth, ref bool hasneartop, bool canRepeat = true)
        {
            Dictionary<PanelRotateScoreType, List<CBaseLock>> locks = new Dictionary<PanelRotateScoreType, List<CBaseLock>>();
            //夹爪碰撞风险数据过滤
            List<CBaseLock> clawLocks = new List<CBaseLock>();
            List<CBaseLock> realclawlocks = new List<CBaseLock>();
            List<CBaseLock> realRearLocks = new List<CBaseLock>();
            List<CBaseLock> tops = new List<CBaseLock>();

            // Claw band edge on the gripped side: with pawwidth 50 it is -50 for PALN1Plus and 50
            // otherwise.
            double cutCutY = pawFace == OperatePlaneFlags.PALN1Plus ? -pawwidth : pawwidth;
            // Half the panel width, signed like cutCutY: Width 600 gives -300 for PALN1Plus and
            // 300 otherwise.
            double abbocuty = pawFace == OperatePlaneFlags.PALN1Plus ? -panel.Width / 2 : panel.Width / 2;
            for (int i = 0; i < panel.Locks.Count; i++)
            {
                if (panel.Locks[i].ProcessStatus == ProcessFlags.Processed || panel.Locks[i].ProcessStatus == ProcessFlags.Deleted)
                    continue;
                //过滤爪碰风险
                if (stype == PanelRotateScoreType.Any || stype == PanelRotateScoreType.ClawCrash)
                {
                    // Half the lock's extent across Y, taken from WideLength by default.
                    double w = panel.Locks[i].ParamObj.WideLength / 2;
                    //过滤非铣锁孔加工槽锁孔
                    if ((panel.Locks[i].OperatePlane == OperatePlaneFlags.PALN_UP || panel.Locks[i].OperatePlane == OperatePlaneFlags.PALN_DOWN))
                    {
                        if (panel.Locks[i].ParamObj.Direction == LockDirection.Circular
                            || panel.Locks[i].ParamObj.Direction == LockDirection.NotCircular)
                        {
                            w = panel.Locks[i].ParamObj.WideWidth / 2;
                        }

                        // PALN1Plus example: cutCutY -50, lock at Y -40 with w 5 gives -35 > -50,
                        // so it is a claw crash. Other side: cutCutY 50, lock at Y 40 gives 35 <
                        // 50, also a crash.
                        if (pawFace == OperatePlaneFlags.PALN1Plus)
                        {
                            if (panel.Locks[i].CenterPoint.Y + w > cutCutY)
                            {
                                clawLocks.Add(panel.Locks[i]);
                                // Skipping here also skips the hasneartop update for this lock.
                                continue;
                            }
                        }
                        else
                        {
                            if (panel.Locks[i].CenterPoint.Y - w < cutCutY)
                            {
                                clawLocks.Add(panel.Locks[i]);
                                continue;
                            }
                        }
                    }
                }

                //过滤锁扣碰撞风险

                if (stype == PanelRotateScoreType.Any || stype == PanelRotateScoreType.GuaiRestrict)
                {
                    double centery = panel.Locks[i].CenterPoint.Y;
                    // A lock counts when its center lies past the half-width line on the gripped
                    // side, tested on the center only, with no lock extent added.
                    if (pawFace == OperatePlaneFlags.PALN1Plus)
                    {
                        if (centery > abbocuty)
                        {
                            realclawlocks.Add(panel.Locks[i]);
                            if (!canRepeat)
                                continue;
                        }
                    }
                    else
                    {
                        if (centery < abbocuty)
                        {
                            realclawlocks.Add(panel.Locks[i]);
                            if (!canRepeat)
                                continue;
                        }
                    }
                }

                //过滤反壳碰撞风险
                if (stype == PanelRotateScoreType.Any || stype == PanelRotateScoreType.RearCrash)
                {
                    // Every bottom-face lock is a rear-crash candidate, whatever its position.
                    if (panel.Locks[i].OperatePlane == OperatePlaneFlags.PALN_DOWN)
                    {
                        realRearLocks.Add(panel.Locks[i]);
                        if (!canRepeat)
                            continue;
                    }
                }

                // Set when a lock that reached this point has X above -Length/2, e.g. above -1000
                // for Length 2000.
                if (!hasneartop)
                {

                    if (panel.Locks[i].CenterPoint.X > -panel.Length / 2)
                    {
                        hasneartop = true;
                    }
                }
            }
            // SideCrash and NearTop are never filled here, so GetScoresLocks only sees those keys
            // from other callers.
            locks.Add(PanelRotateScoreType.ClawCrash, clawLocks);
            locks.Add(PanelRotateScoreType.GuaiRestrict, realclawlocks);
            locks.Add(PanelRotateScoreType.RearCrash, realRearLocks);
            return locks;
        }

        //获取锁孔分值
        public static double GetScoresLocks(PanelRotateScoreType scoretype, List<CBaseLock> locks, GlobalProcessParamUtil paramStation)
        {
            // Null or empty input scores 0. ClawCrash, GuaiRestrict and SideCrash scale with the
            // lock count (2 claw locks give -6000). NearTop and RearCrash give flat +300 and -1000
            // whatever the count.
            double dbscore = 0;
            if (locks == null || locks.Count == 0)
                return dbscore;
            if (scoretype == PanelRotateScoreType.ClawCrash)
            {
                dbscore = locks.Count * -3000;
            }
            else if (scoretype == PanelRotateScoreType.GuaiRestrict)
            {
                dbscore = locks.Count * -100;
            }
            else if (scoretype == PanelRotateScoreType.SideCrash)
            {
                dbscore = locks.Count * -30;
            }
            else if (scoretype == PanelRotateScoreType.NearTop)
            {
                dbscore += 300 * 1;
            }
            else if (scoretype == PanelRotateScoreType.RearCrash)
            {
                dbscore += -1000 * 1;
            }
            return dbscore;
        }

        /// <summary>
        /// Sums GetScoresLocks over every key with a non-empty list. For 1 claw, 2 GuaiRestrict and
        /// 1 rear lock it gives -3000 - 200 - 1000 = -4200. A null or empty dictionary gives 0.
        /// </summary>
        public static double GetDebuctVal(Dictionary<PanelRotateScoreType, List<CBaseLock>> dics, GlobalProcessParamUtil paramStation)
        {
            var v = 0.0;
            if(dics!=null && dics.Keys.Count>0)
            {
                foreach(var st in dics.Keys)
                {
                    if(dics[st]!=null && dics[st].Count>0)
                    {
                        v += GetScoresLocks(st, dics[st], paramStation);
                    }
                }
            }
            return v;
        }
        /// <summary>
        /// 判断面板是否可以生产
        /// </summary>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="paramtools"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool CanMaching(GlobalProcessParamUtil sixSideDrillGlobalParams, List<CTool> paramtools, CBasePanel panel)
        {
            // Returns false when a non-deleted lock has no milling-lock-hole tool on its face, or
            // when every such tool falls outside the Y and depth limits. A panel with no
            // non-deleted locks skips both checks and returns true.
            var dicparam = sixSideDrillGlobalParams.ProcessParames;
            //选取当前面的待生产锁孔
            var visiblelocks = panel.Locks.FindAll(o => o.ProcessStatus != ProcessFlags.Deleted);
            //是否可以生产，判读是否包含对应刀具
            if (visiblelocks.Count > 0 && visiblelocks.All(o => paramtools.Any(t =>
            {
                if (o.OperatePlane == t.OperatePlane
                        && t.ToolType == VisualType.MillingLockHole.ToString())
                {
                    return Math.Abs(t.Diameter - o.ParamObj.WideWidth) < 0.1;
                }
                return false;
            }
            ))==false)
            {
                return false;
            }

            bool isCoorQuadrant2or3 = false;
           
            // CoorQuadrant values 1 and 2 set the flag passed on to the Y limit check; any other
            // value clears it.
            if (dicparam["CoorQuadrant"] == 1 || dicparam["CoorQuadrant"] == 2)
            {
                isCoorQuadrant2or3 = true;
            }
            else
            {
                isCoorQuadrant2or3 = false;
            }

            foreach (var entity in visiblelocks)
            {

                // Extra Y reach on the long side: WideWidth when ObliqueCraftType is 1, otherwise
                // WideLength.
                double spacingLen = entity.ParamObj.ObliqueCraftType == 1 ? entity.ParamObj.WideWidth : entity.ParamObj.WideLength;
                double upY;
                double downy;
                double? tooldepth = null;
                double? mindepth = null;
                {
                    upY = entity.CenterPoint.Y;
                    downy = entity.CenterPoint.Y;
                    // Y span swept by the tool. Right example: center 100, WideWidth 10,
                    // NarrowLength 20, spacingLen 30 gives downy 75 and upY 135. LeftTop mirrors
                    // this, and any other direction is just ±WideWidth/2.
                    if (entity.ParamObj.Direction == LockDirection.Right)
                    {
                        downy -= entity.ParamObj.NarrowLength + entity.ParamObj.WideWidth / 2;
                        upY += spacingLen + entity.ParamObj.WideWidth / 2;
                    }
                    else if (entity.ParamObj.Direction == LockDirection.LeftTop)
                    {
                        downy -= spacingLen + entity.ParamObj.WideWidth / 2;
                        upY += entity.ParamObj.NarrowLength + entity.ParamObj.WideWidth / 2;
                    }
                    else
                    {
                        upY += entity.ParamObj.WideWidth / 2;
                        downy -= entity.ParamObj.WideWidth / 2;
                    }
                }
                // This filter uses the same 0.1 diameter tolerance as the check above.
                var listtools = paramtools.FindAll(t =>
                    Math.Abs(t.Diameter - entity.ParamObj.WideWidth) < 0.1
                    && t.OperatePlane == entity.OperatePlane
                    && t.ToolType == VisualType.MillingLockHole.ToString()
                    );
                // One lock without a matching tool fails the whole panel.
                if (listtools == null || listtools.Count < 1)
                {
                    return false;
                }

                // Top-face locks cut from Thickness - DeepDepth up to Thickness (18 and 12 give 6
                // to 18). Bottom-face locks cut from 0 to DeepDepth. Other faces leave both depths
                // null.
                if (entity.OperatePlane == OperatePlaneFlags.PALN_UP)
                {
                    tooldepth = panel.Thickness;
                    mindepth = panel.Thickness - entity.ParamObj.DeepDepth;
                }
                else if (entity.OperatePlane == OperatePlaneFlags.PALN_DOWN)
                {
                    tooldepth = entity.ParamObj.DeepDepth;
                    mindepth = 0;
                }
                // listtools is checked again after this call, and an empty list there fails the
                // panel.
                ToolsLimitHelper.RemoveOutLimitYTools(listtools,
                    sixSideDrillGlobalParams, isCoorQuadrant2or3, entity.OperatePlane, downy, upY,
                    panel.Width, mindepth, tooldepth, entity.ObjectType, entity.ParentSourceType);
                if (listtools == null || listtools.Count < 1)
                {
                    return false;
                }
            }
            // Reached only when every visible lock kept at least one tool.
            return true;
        }
        /// <summary>
        /// 判断门长滑块板件是否可以加工
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="panel"></param>
        /// <param name="tripLimitEntity"></param>
        /// <returns></returns>
        public static bool CanMachingForDoor(CBaseLock entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel,AxisTripLimitEntity tripLimitEntity)
        {
            // Used only as the prefix of the error messages below.
            string toolnohead = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
                toolnohead = entity.ToolNo;
            // Candidate tools are selected by lock width, current face, direction face, depth and
            // obliqueness.
            var listtools = MapGObj.ToolsForObj.GetToolsForLock(
            CTool.Tools,sixSideDrillGlobalParams,
                entity.ParamObj.WideWidth,
                entity.ParamObj.CurFace,
                entity.ParamObj.DirectionFace,
                entity.Depth,
                entity.ParamObj.IsOblique,
                false
                );
            // MachineStatus and its message are written only while the status is still None, so
            // the first recorded reason is kept. Each MachineStatusErrorMsgDic key is added at
            // most once.
            if (listtools == null || listtools.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolNotFound;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey( CanNotMachineReasonEnum.ToolAndPosAndDocNull))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolAndPosAndDocNull, CTips.CannotFindTool);
                }
                return false;
            }
            //限位更新
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(listtools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // A lock with a preset ToolNo must keep that exact tool after limit filtering. A lock
            // without one takes the first tool that remains.
            if (listtools != null
                && entity.ToolNo != null
                && !string.IsNullOrEmpty(entity.ToolNo)
                )
            {
                // When the preset tool was removed or never matched, both the tool-setting and the
                // limit messages are recorded.
                if (listtools.Exists(o => o.Number == entity.ToolNo) == false)
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.None)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolNotFound;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolSetError))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolSetError, toolnohead+" "+CTips.CannotFindToolSetToolError);
                    }

                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.DriverLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.DriverLimit, toolnohead + " "+CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
                //常规刀号存在
                if (entity.ToolsList.Contains(entity.ToolNo) == false)
                {
                    // ToolsList gains the tool number only if it is not already listed.
                    entity.ToolsList.Add(entity.ToolNo);
                }

                return true;
            }
            else
            {
                //限位后盖板刀不在存在
                if (listtools == null || listtools.Count < 1)
                {
                    // No tool survived the limits, so the reason is ToolOutOfLimit rather than
                    // ToolNotFound.
                    if (entity.MachineStatus == CanNotMachineReasonType.None)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolOutOfLimit;
                        entity.MachineStatusErrorMsg = CTips.CannotFindToolForLimit;
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.DriverLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.DriverLimit, toolnohead + " " + CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
                else
                {
                    // Takes the first remaining tool in list order. Because ToolNo is now set, a
                    // later call on this lock goes through the preset-tool branch.
                    entity.ToolNo = listtools[0].Number;
                    //常规刀号不存在
                    if (entity.ToolsList.Contains(entity.ToolNo) == false)
                    {
                        entity.ToolsList.Add(entity.ToolNo);
                    }
                
                    return true;
                }
            }
        }

        /// <summary>
        /// 是否需要除尘钉
        /// </summary>
        /// <param name="itemObj"></param>
        public static void IsNeedDustCoverDisabled(CBaseLock itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // Cleared first, so each call recomputes the flag from scratch.
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> distableobjinfos = new List<DustCoverDistableInfo>();
            // ParentSourceType is used when defined. If it is defined but has no entry, ObjectType
            // is not tried, the list stays empty and the flag stays false.
            if (itemObj.ParentSourceType != CamObjectType.Undefined)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    distableobjinfos = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else
            {
                if (itemObj.ObjectType != CamObjectType.Undefined)
                {
                    if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                    {
                        distableobjinfos = dustCoverDistableDic[itemObj.ObjectType];
                    }
                }
            }
            // ParamObj.IsOblique, when ParamObj exists, overrides the lock's own IsOblique.
            bool isoblique = itemObj.IsOblique;
            if (itemObj.ParamObj != null)
            {
                isoblique = itemObj.ParamObj.IsOblique;
            }

            var facetypes = new List<int>();
            var obliquetypes = new List<int>();

            // Oblique locks use the union of the face types of CurFace and DirectionFace. Both
            // faces must be non-PALN0 and present in DicFaceTypes, otherwise facetypes stays empty
            // and no entry can match.
            if (isoblique)
            {
                if (itemObj.ParamObj != null
                    && itemObj.ParamObj.CurFace != OperatePlaneFlags.PALN0
                    && itemObj.ParamObj.DirectionFace != OperatePlaneFlags.PALN0
                    && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace)
                    && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.DirectionFace)
                    )
                {
                    facetypes = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                    facetypes = facetypes.Union(DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.DirectionFace]).ToList();
                }
            }
            else
            {
                if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
                {
                    facetypes = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
                }
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isoblique))
            {
                obliquetypes = DustCoverObjTypeDic.DicObliqueContainTypes[isoblique];
            }

            // Disabled when any configured entry matches both a collected face type and an
            // oblique-containment type for this obliqueness.
            if (distableobjinfos.Exists(o =>
                 facetypes.Contains(o.FaceType)
                && obliquetypes.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
