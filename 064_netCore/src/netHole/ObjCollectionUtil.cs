/*
 * Sorts, scores and updates the machining objects (BaseCamObject) of a panel; the class is
 * stateless and every method is static. GetRotateScoreTypeObjs scans the panel's ObjCollection and
 * files objects into four penalty lists by their Y, Z and X extents relative to the clamp side.
 * GetDebuctVal then sums a per-object penalty for each list through GetScoresObjCollection, giving
 * one score for that clamp arrangement. CanMaching, CanMachingForDoorObject and
 * IsNeedDustCoverDisabled switch on ObjectType, cast the object and hand it to the matching
 * per-type util class. GetCamObjectMachingGuIds collects the GuIdCode of an object and its
 * sub-parts, and EditStatusForCamObject writes one ProcessFlags value to the same kinds of parts
 * and syncs ParamObj.IsProcess.
 */
using netCore;
using netCore.HolesHelper;
using netCore.Model;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole.BasePanelHoleSlot;
using netModel.Param;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netHole;

namespace netHole
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state beyond the objects and
    /// dictionaries passed in.
    /// </summary>
    public class ObjCollectionUtil
    {
        /// <summary>
        /// Walks panel.ObjCollection once by index and runs the tests chosen by stype: ALL runs all
        /// four groups, and any other value runs only its own group. With canrepeat true an object
        /// can land in several lists, and even twice in allList. With canrepeat false, the first
        /// test that matches files it and the loop moves on. hasneartop is only ever set to true
        /// here, never reset, so a true value from the caller is kept.
        /// </summary>
        public static Dictionary<PanelRotateScoreType, List<BaseCamObject>> GetRotateScoreTypeObjs(PanelRotateScoreType stype, OperatePlaneFlags pawFace, CBasePanel panel, double pawwidth, double safeDistance, double downYSafeDistance, double pressSafeDistance1, double downSpinderBias, double downSsdrillzOff, double ZPlusLimit, ref bool hasneartop, bool canrepeat = true)
        {
            // The returned map always gets the same four keys at the end, whatever stype is; lists
            // whose tests were not run stay empty.
            Dictionary<PanelRotateScoreType, List<BaseCamObject>> coldic = new Dictionary<PanelRotateScoreType, List<BaseCamObject>>();
            // allList is returned under DownAll and bigDrillList under ReverseDrill; slotList and
            // collapseList keep their own key names.
            List<BaseCamObject> allList = new List<BaseCamObject>();
            List<BaseCamObject> slotList = new List<BaseCamObject>();
            List<BaseCamObject> collapseList = new List<BaseCamObject>();
            List<BaseCamObject> bigDrillList = new List<BaseCamObject>();
            // Signed clamp width: negative when the clamp face is Down, so the Y limits below are
            // mirrored. Example: pawwidth 50 gives -50 for Down and 50 for any other face.
            double pawFaceOff = pawFace == OperatePlaneFlags.Down ? -pawwidth : pawwidth;
            //板件中线
            double panelYCenter = pawFace == OperatePlaneFlags.Down ? -panel.Width / 2 : panel.Width / 2;
            // The same list is read for every test; nothing in this loop adds to it or removes
            // from it.
            List<BaseCamObject> objCollections = panel.ObjCollection;
            for (int i = 0; i < objCollections.Count; i++)
            {
                // Objects already flagged TempSelected or ForceProcess go into no list and are not
                // looked at for hasneartop either.
                if (objCollections[i].ProcessStatus == ProcessFlags.TempSelected || objCollections[i].ProcessStatus == ProcessFlags.ForceProcess)
                {
                    continue;
                }
                //平面机到下夹手
                if (stype == PanelRotateScoreType.ALL || stype == PanelRotateScoreType.DownAll)
                {
                    // Only objects whose OperatePlane is All can enter allList; two separate
                    // reasons can each add them.
                    if (objCollections[i].OperatePlane == OperatePlaneFlags.All)
                    {
                        // The Z top minus downSsdrillzOff must stay within ZPlusLimit. Example:
                        // ZMax 60, downSsdrillzOff 10, ZPlusLimit 45 gives 50 > 45, so the object
                        // is added.
                        if (objCollections[i].ZMax - downSsdrillzOff > ZPlusLimit)//超过Z正坐标极限位
                        {
                            allList.Add(objCollections[i]);
                            // With canrepeat false this continue skips every later test for this
                            // object, including the second DownAll test and the hasneartop check
                            // below.
                            if (!canrepeat) continue;
                        }
                        // For Down the distance is |YMax|, otherwise |YMin|; the nested Math.Abs
                        // gives the same value as a single one.
                        double dis = pawFace == OperatePlaneFlags.Down ? Math.Abs(objCollections[i].YMax) : Math.Abs(Math.Abs(objCollections[i].YMin));//Y坐标最即超出安全距离
                        // The clearance needed is the clamp width plus pressSafeDistance1 plus
                        // downSpinderBias. Example: 50 + 20 + 5 = 75; a Down-side object with YMax
                        // -60 has dis 60 < 75 and is added.
                        if (dis < pawwidth + pressSafeDistance1 + downSpinderBias)
                        {
                            allList.Add(objCollections[i]);
                            if (!canrepeat) continue;
                        }

                    }
                }
                // The Slot test looks at objects on every OperatePlane. SlotPlane objects use
                // safeDistance, and all others use downYSafeDistance.
                if (stype == PanelRotateScoreType.ALL || stype == PanelRotateScoreType.Slot)
                {
                    //上下走刀方向====0==================向下方走刀
                    if (pawFace == OperatePlaneFlags.Down)
                    {
                        if (objCollections[i].OperatePlane == OperatePlaneFlags.SlotPlane)
                        {
                            double offset = objCollections[i].YMax;
                            // Down side: the object's highest Y must stay below -pawwidth -
                            // safeDistance. Example: pawwidth 50, safeDistance 30 gives -80; YMax
                            // -70 > -80 is added, YMax -90 is not.
                            if (offset > pawFaceOff - safeDistance)
                            {
                                slotList.Add(objCollections[i]);
                                if (!canrepeat) continue;
                            }
                        }
                        else
                        {
                            double offset = objCollections[i].YMax;
                            // Same rule as the SlotPlane branch above, but with downYSafeDistance
                            // as the margin.
                            if (offset > pawFaceOff - downYSafeDistance)
                            {
                                slotList.Add(objCollections[i]);
                                if (!canrepeat) continue;
                            }
                        }
                    }
                    //上下走刀方向 =========================1===========向上走刀
                    else
                    {
                        if (objCollections[i].OperatePlane == OperatePlaneFlags.SlotPlane)
                        {
                            // Other side, mirrored: the lowest Y must stay above pawwidth +
                            // safeDistance. Example: 50 + 30 = 80; YMin 70 < 80 is added.
                            if (objCollections[i].YMin < pawFaceOff + safeDistance)
                            {
                                slotList.Add(objCollections[i]);
                                if (!canrepeat) continue;
                            }
                        }
                        else
                        {

                            double offset = objCollections[i].YMin;
                            // Same mirrored rule with downYSafeDistance. Example: pawwidth 50,
                            // downYSafeDistance 10 gives 60; YMin 55 is added.
                            if (offset < pawFaceOff + downYSafeDistance)
                            {
                                slotList.Add(objCollections[i]);
                                if (!canrepeat) continue;
                            }
                        }
                    }
                }


                // Collapse compares the object's Y midpoint with the panel mid line and applies to
                // every OperatePlane. For Down the mid line is -Width/2, otherwise +Width/2.
                if (stype == PanelRotateScoreType.ALL || stype == PanelRotateScoreType.Collapse)
                {
                    double ox = objCollections[i].YMax;
                    double cx = objCollections[i].YMin;
                    // ox and cx are both Y bounds despite their names. Example: YMax -100 and YMin
                    // -200 give -150. With Width 600 and face Down, -150 > -300, so the object is
                    // added.
                    double offset = (ox + cx) / 2.0;
                    if (pawFace == OperatePlaneFlags.Down)
                    {
                        if (offset > panelYCenter)
                        {
                            collapseList.Add(objCollections[i]);
                            if (!canrepeat) continue;
                        }
                    }
                    else
                    {
                        // Mirrored test. Example: Width 600 puts the line at 300; a midpoint of
                        // 150 is below it and is added.
                        if (offset < panelYCenter)
                        {
                            collapseList.Add(objCollections[i]);
                            if (!canrepeat) continue;
                        }
                    }
                }
                //大钻
                if (stype == PanelRotateScoreType.ALL || stype == PanelRotateScoreType.ReverseDrill)
                {
                    // Every OperatePlane All object that reaches this point is added. With ALL and
                    // canrepeat true, that means every such object, even one already in allList.
                    if (objCollections[i].OperatePlane == OperatePlaneFlags.All)
                    {
                        bigDrillList.Add(objCollections[i]);
                        if (!canrepeat) continue;
                    }

                }
                // Once any examined object has XMax > -Length/2 the flag is set and later objects
                // are not checked. Example: Length 2000 gives -1000; XMax -900 sets it, XMax -1100
                // does not.
                if (!hasneartop)
                {
                    if (objCollections[i].XMax > -panel.Length / 2)//最大X坐标远离上基准
                    {
                        hasneartop = true;
                    }
                }
            }


            // Keys are added in a fixed order on a fresh dictionary, so duplicates cannot occur.
            coldic.Add(PanelRotateScoreType.DownAll, allList);
            coldic.Add(PanelRotateScoreType.Slot, slotList);
            coldic.Add(PanelRotateScoreType.Collapse, collapseList);
            coldic.Add(PanelRotateScoreType.ReverseDrill, bigDrillList);
            return coldic;
        }

        /// <summary>
        /// Returns the summed penalty of every object in one list, all of the given scoretype. Null
        /// or empty lists give 0, and a scoretype other than the five handled adds 0 per object.
        /// </summary>
        public static double GetScoresObjCollection(PanelRotateScoreType scoretype, List<BaseCamObject> millings, double panelwidth, double panellength)
        {
            double debuctscore = 0;
            // The early return also keeps the foreach below from running on a null list.
            if (millings == null || millings.Count == 0) return debuctscore;
            foreach (BaseCamObject mobj in millings)
            {
                if (scoretype == PanelRotateScoreType.DownAll)//平面机扣分
                {
                    // A flat, very large penalty per object, so a single DownAll object outweighs
                    // the other groups in normal ranges. Example: two objects give -12000000.
                    debuctscore += -6000000;
                }
                else if (scoretype == PanelRotateScoreType.Slot)//铣槽扣分
                {
                    double maxx = mobj.XMax;
                    double minx = mobj.XMin;
                    // Penalty grows with the object's X extent as a share of the panel length.
                    // Example: XMax 700, XMin 200, panellength 2000 gives 500/2000 × -30000 =
                    // -7500. A panellength of 0 gives an infinite or NaN double, not an exception.
                    debuctscore += (maxx - minx) / panellength * -30000;
                }
                else if (scoretype == PanelRotateScoreType.Collapse)//塌方扣分
                {
                    double maxc = mobj.YMax;
                    double minc = mobj.YMin;
                    double offset = (maxc + minc) / 2.0;
                    // Largest penalty for objects centred on Y 0, falling to 0 at the panel edge.
                    // Example: panelwidth 600, YMax -100, YMin -200 gives a midpoint of -150, then
                    // (600 - 300)/600 × -200 = -100. A midpoint of 0 gives -200. If |midpoint|
                    // exceeds panelwidth/2 the term becomes positive.
                    debuctscore += (panelwidth - 2 * Math.Abs(offset)) / panelwidth * -200;
                }
                else if (scoretype == PanelRotateScoreType.BelowNoReachLimit)//下方point点小钻和下板上方体
                {
                    // The only branch that adds a positive amount. GetRotateScoreTypeObjs never
                    // fills this key, so it only counts when a caller puts it into the dictionary.
                    debuctscore += 500;

                }
                else if (scoretype == PanelRotateScoreType.ReverseDrill)//下方point点大钻和下板下方体
                {
                    // A flat -1000 per object. Example: three objects give -3000.
                    debuctscore += -1000;
                }
            }
            return debuctscore;
        }


        /// <summary>
        /// Sums GetScoresObjCollection over every key whose list is non-empty, and returns 0 for a
        /// null or empty dictionary. Example: Slot with one 500-long object on a 2000 panel
        /// (-7500), Collapse with one midpoint -150 on a 600 width (-100), and two ReverseDrill
        /// objects (-2000) total -9600.
        /// </summary>
        public static double GetDebuctVal(Dictionary<PanelRotateScoreType, List<BaseCamObject>> dicmillings, double panelwidth, double panellength)
        {
            double debuctscore = 0;
            if (dicmillings != null && dicmillings.Keys.Count > 0)
            {
                foreach (PanelRotateScoreType panelRotateScoreType in dicmillings.Keys)
                {
                    // Null or empty lists are skipped here, so GetScoresObjCollection only ever
                    // sees lists with items from this path.
                    if (dicmillings[panelRotateScoreType] != null && dicmillings[panelRotateScoreType].Count > 0)
                    {
                        debuctscore += GetScoresObjCollection(panelRotateScoreType, dicmillings[panelRotateScoreType], panelwidth, panellength);
                    }
                }
            }
            return debuctscore;
        }


        /// <summary>
        /// 验证数据是否有加工
        /// </summary>
        /// <param name="objs"></param>
        /// <param name="paramStation"></param>
        /// <param name="paramtools"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool CanMaching(List<BaseCamObject> objs, GlobalProcessParamUtil paramStation, List<CTool> paramtools, CBasePanel panel)
        {
            // Returns false at the first failing object and true when all pass or the list is
            // empty. Only the two door object types get a sub-check; other types pass unless they
            // are on OperatePlane All. A null list throws when the foreach starts.
            foreach (var item in objs)
            {
                // The OperatePlane All test runs before any type check, so such an object fails
                // even if its own sub-check would pass.
                if (item.OperatePlane == OperatePlaneFlags.All)
                {
                    return false;
                }
                if (item.ObjectType == CamObjectType.小门把手)
                {
                    // The cast relies on ObjectType matching the runtime type; a mismatch throws
                    // InvalidCastException instead of returning false.
                    if (!CDoorHandleUtil.CanMachingSub((CBaseDoorHandle)item, paramStation, paramtools, panel))
                    {
                        return false;
                    }
                }
                else if (item.ObjectType == CamObjectType.小门燕尾)
                {
                    // Note the argument order differs from the handle check: tools come before
                    // panel, and paramStation comes last.
                    if (!CDovetailUtil.CanMachingSub((BaseDoorDovetail)item, paramtools, panel, paramStation))
                    {
                        return false;
                    }
                }
            }
            // Reached only when no object triggered an early false.
            return true;
        }



        /// <summary>
        /// 判断像东门特殊 可能 在Y方向冲突的数据
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="paramStation"></param>
        /// <param name="panel"></param>
        public static bool CanMachingForDoorObject(BaseCamObject entity, GlobalProcessParamUtil paramStation, CBasePanel panel)
        {

            // The limit entity is built once per call and shared by whichever per-type check runs,
            // including the several checks made for one hinge. It is built even for types that
            // have no case below.
            var limitEntity = PhoenixHelper.GetLimitEntity(paramStation, false);

            // Starts true, so types with no case (for example 门铁件, 小门锁, 小门关闭件, 骨架门大直槽 and the two
            // 门B扣 types) are reported as machinable.
            bool canMachine = true;
            switch (entity.ObjectType)
            {
                case CamObjectType.孔:
                    {
                        // Each case casts to the class tied to its ObjectType; a mismatched pair
                        // throws InvalidCastException.
                        canMachine = CHoleUtil.CanMachingForDoor((CBaseHole)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.锁孔:
                    {
                        canMachine = CLockUtil.CanMachingForDoor((CBaseLock)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.暗销:
                    {
                        canMachine = CLamelloUtil.CanMachingForDoor((CBaseLamello)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.槽:
                    {
                        canMachine = CSlotUtil.CanMachingForDoor((CBaseSlot)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.铣:
                    {
                        canMachine = CMillingUtil.CanMachingForDoor((CBaseMilling)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.斜槽:
                    {
                        canMachine = ObliqueSlotUtil.CanMachingForDoor((CBaseObliqueSlot)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.斜孔:
                    {
                        canMachine = ObliqueHoleUtil.CanMachingForDoor((CBaseObliqueHole)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.小门把手:
                    {
                        // Some checks also take a MachineStyleEnum member with the same name as
                        // the object type; the others take only the four common arguments.
                        canMachine = CDoorHandleUtil.CanMachingForDoor((CBaseDoorHandle)entity, paramStation, panel, limitEntity, MachineStyleEnum.小门把手);
                    }
                    break;
                case CamObjectType.钥匙孔:
                    {
                        canMachine = DoorKeyHoleUtil.CanMachingForDoor((CBaseDoorKeyHole)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.特殊槽:
                    {
                        canMachine = SpecialSlotUtil.CanMachingForDoor((netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot)entity, paramStation, panel, limitEntity, MachineStyleEnum.特殊槽);
                    }
                    break;
                case CamObjectType.骨架门:
                    {
                        canMachine = CSkeletalLineUtil.CanMachingForDoor((netModel.netHole.CBaseSkeletalLine)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.骨架门T:
                    {
                        canMachine = CSkeletonTUtil.CanMachingForDoor((netModel.netHole.CBaseSkeletonDoorBoardT)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.骨架门L:
                    {
                        canMachine = CSkeletonLUtil.CanMachingForDoor((netModel.netHole.CBaseSkeletonDoorBoardL)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.万用槽:
                    {
                        canMachine = CUniversalSlotUtil.CanMachingForDoor((CBaseUniversalSlot)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.门窗扣:
                    {
                        canMachine = CWindowBlindUtil.CanMachingForDoor((netModel.netHole.BasePanelHoleSlot.CBaseWindowBlind)entity, paramStation, panel, limitEntity, MachineStyleEnum.门窗扣);
                    }
                    break;
                case CamObjectType.腰圆销:
                    {
                        canMachine = CWaistDowelUtil.CanMachingForDoor((netModel.netHole.BasePanelHoleSlot.CBaseWaistDowel)entity, paramStation, panel, limitEntity, MachineStyleEnum.腰圆销);
                    }
                    break;
                case CamObjectType.小门燕尾:
                    {
                        canMachine = CDovetailUtil.CanMachingForDoor((netModel.netHole.BasePanelHoleSlot.BaseDoorDovetail)entity, paramStation, panel, limitEntity, MachineStyleEnum.小门燕尾);
                    }
                    break;
                case CamObjectType.插榫刀:
                    {
                        canMachine = TenonJointKnifeUtil.CanMachingForDoor((netModel.netHole.BasePanelHoleSlot.BaseTenonJointKnife)entity, paramStation, panel, limitEntity, MachineStyleEnum.插榫刀);
                    }
                    break;
                case CamObjectType.异形图形:
                    {
                        canMachine = CCustomDiagramUtil.CanMachingForDoor((netModel.netHole.BasePanelHoleSlot.BaseCustomDiagram)entity, paramStation, panel, limitEntity, MachineStyleEnum.异形图形);
                    }
                    break;
                case CamObjectType.背板圆孔:
                    {
                        canMachine = CDoorHoleUtil.CanMachingForDoor((netModel.netHole.CBaseDoorHole)entity, paramStation, panel, limitEntity);
                    }
                    break;
                case CamObjectType.小门铰链:
                    {
                        // A hinge passes only if every part passes. The canMachine checks stop the later
                        // parts from being tested once one part has failed.
                        CBaseDoorHinge doorHinge = (CBaseDoorHinge)entity;
                        // Hinge types other than 衣柜铰链, 大门铰链 and 未定义 skip both slot branches, so
                        // only their SubHoleList decides the result.
                        if (doorHinge.ParamObj.HingeType == HingeTypeEnum.衣柜铰链)
                        {
                            // The inner slot is checked first and its result seeds the chain.
                            // HingeSlotInner2 is consulted only when IsInner2Enable is set, and
                            // HingeSlotOut is checked last.
                            canMachine = CSlotUtil.CanMachingForDoor(doorHinge.HingeSlotInner, paramStation, panel, limitEntity);
                            if (doorHinge.ParamObj.IsInner2Enable)
                            {
                                if (canMachine)
                                    canMachine = CSlotUtil.CanMachingForDoor(doorHinge.HingeSlotInner2, paramStation, panel, limitEntity);
                            }
                            if (canMachine)
                                canMachine = CSlotUtil.CanMachingForDoor(doorHinge.HingeSlotOut, paramStation, panel, limitEntity);
                        }
                        else if (doorHinge.ParamObj.HingeType == HingeTypeEnum.大门铰链 || doorHinge.ParamObj.HingeType == HingeTypeEnum.未定义)
                        {
                            // The pre-slot handle is checked only when it is needed and present.
                            // Without it, canMachine stays true going into the special slot check.
                            if (doorHinge.ParamObj.NeedPreSlot && doorHinge.HingeDoorHandlePre != null)
                            {
                                // This result replaces the initial true, so a failing pre-slot
                                // handle also stops the special slot check below.
                                canMachine = CDoorHandleUtil.CanMachingForDoor(doorHinge.HingeDoorHandlePre, paramStation, panel, limitEntity, MachineStyleEnum.小门把手);
                            }
                            if (canMachine)
                            {
                                // HingeSpecialSlot is passed without a null check, so this branch
                                // expects every such hinge to have one.
                                canMachine = SpecialSlotUtil.CanMachingForDoor(doorHinge.HingeSpecialSlot, paramStation, panel, limitEntity, MachineStyleEnum.特殊槽);
                            }
                        }
                        // Sub holes are checked for every hinge type, after the slots. They only
                        // run while canMachine is still true.
                        foreach (var item in doorHinge.SubHoleList)
                        {
                            // An empty SubHoleList leaves the slot result unchanged.
                            if (canMachine)
                                canMachine = CHoleUtil.CanMachingForDoor(item, paramStation, panel, limitEntity);
                        }
                    }
                    break;
            }
            // For a hinge, this is the combined result of all the parts checked.
            return canMachine;
        }


        /// <summary>
        /// 判断是否需要禁用防尘罩
        /// </summary>
        /// <param name="camObjList"></param>
        /// <param name="dustCoverDistableDic"></param>
        public static void IsNeedDustCoverDisabled(List<BaseCamObject> camObjList, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // Hands each object in list order to its type's util, passing the same dictionary to
            // every call. This method adds nothing itself, so the dictionary ends up holding only
            // what those helpers write. Types with no case are skipped, among them 小门铰链, 小门锁,
            // 小门关闭件, 骨架门大直槽 and both 门B扣 types.
            foreach (var item in camObjList)
            {
                // Unlike CanMachingForDoorObject, this switch handles 门铁件 but has no case for
                // 小门铰链.
                switch (item.ObjectType)
                {
                    case CamObjectType.异形图形:
                        CCustomDiagramUtil.IsNeedDustCoverDisabled((netModel.netHole.BasePanelHoleSlot.BaseCustomDiagram)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.门铁件:
                        DoorGemelUtil.IsNeedDustCoverDisabled((CBaseDoorGemel)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.小门把手:
                        CDoorHandleUtil.IsNeedDustCoverDisabled((CBaseDoorHandle)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.背板圆孔:
                        CDoorHoleUtil.IsNeedDustCoverDisabled((netModel.netHole.CBaseDoorHole)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.钥匙孔:
                        DoorKeyHoleUtil.IsNeedDustCoverDisabled((CBaseDoorKeyHole)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.小门燕尾:
                        CDovetailUtil.IsNeedDustCoverDisabled((netModel.netHole.BasePanelHoleSlot.BaseDoorDovetail)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.孔:
                        CHoleUtil.IsNeedDustCoverDisabled((CBaseHole)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.铣:
                        CMillingUtil.IsNeedDustCoverDisabled((CBaseMilling)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.暗销:
                        CLamelloUtil.IsNeedDustCoverDisabled((CBaseLamello)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.锁孔:
                        CLockUtil.IsNeedDustCoverDisabled((CBaseLock)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.斜孔:
                        ObliqueHoleUtil.IsNeedDustCoverDisabled((CBaseObliqueHole)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.斜槽:
                        ObliqueSlotUtil.IsNeedDustCoverDisabled((CBaseObliqueSlot)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.骨架门:
                        CSkeletalLineUtil.IsNeedDustCoverDisabled((netModel.netHole.CBaseSkeletalLine)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.骨架门L:
                        CSkeletonLUtil.IsNeedDustCoverDisabled((netModel.netHole.CBaseSkeletonDoorBoardL)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.骨架门T:
                        CSkeletonTUtil.IsNeedDustCoverDisabled((netModel.netHole.CBaseSkeletonDoorBoardT)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.槽:
                        CSlotUtil.IsNeedDustCoverDisabled((CBaseSlot)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.特殊槽:
                        SpecialSlotUtil.IsNeedDustCoverDisabled((netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.万用槽:
                        CUniversalSlotUtil.IsNeedDustCoverDisabled((CBaseUniversalSlot)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.插榫刀:
                        TenonJointKnifeUtil.IsNeedDustCoverDisabled((netModel.netHole.BasePanelHoleSlot.BaseTenonJointKnife)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.腰圆销:
                        CWaistDowelUtil.IsNeedDustCoverDisabled((netModel.netHole.BasePanelHoleSlot.CBaseWaistDowel)item, dustCoverDistableDic);
                        break;
                    case CamObjectType.门窗扣:
                        CWindowBlindUtil.IsNeedDustCoverDisabled((netModel.netHole.BasePanelHoleSlot.CBaseWindowBlind)item, dustCoverDistableDic);
                        break;
                }
            }
        }


        /// <summary>
        /// 获取组层级可能不同的需要关联删除的数据属性information
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static List<string> GetCamObjectMachingGuIds(BaseCamObject camObjectBase, CBasePanel panel, bool needContainSelf = true)
        {
            // Returns the object's own GuIdCode followed by those of its sub-parts, in a fixed
            // order per type. The list is not de-duplicated. Types with no case, such as 小门把手 or
            // 门窗扣, return an empty list. needContainSelf only affects 大门铰链 and 未定义 hinges, and
            // panel is read only for hinges.
            List<string> guids = new List<string>();
            switch (camObjectBase.ObjectType)
            {
                case CamObjectType.孔:
                    guids.Add(camObjectBase.GuIdCode);
                    // The second id is added only when GuIdCodeDown is non-empty; otherwise the
                    // hole yields one id.
                    if (!string.IsNullOrEmpty(camObjectBase.GuIdCodeDown))
                    {
                        //只对孔产生的背面产生
                        guids.Add(camObjectBase.GuIdCodeDown);
                    }
                    break;
                case CamObjectType.槽:
                    {
                        guids.Add(camObjectBase.GuIdCode);
                        // The clear-edge id is added only when both it and ToolNoClearEdge are
                        // non-empty. A clear-edge id without a tool number is left out.
                        if (!string.IsNullOrEmpty(camObjectBase.ClearEdgeGuId) && !string.IsNullOrEmpty(camObjectBase.ToolNoClearEdge))
                        {
                            guids.Add(camObjectBase.ClearEdgeGuId);
                        }
                    }
                    break;
                // These five types share one body and contribute only their own id.
                case CamObjectType.铣:
                case CamObjectType.锁孔:
                case CamObjectType.暗销:
                case CamObjectType.斜槽:
                case CamObjectType.斜孔:
                    guids.Add(camObjectBase.GuIdCode);
                    break;
                case CamObjectType.钥匙孔:
                    CBaseDoorKeyHole keyHole = (CBaseDoorKeyHole)camObjectBase;
                    guids.Add(keyHole.GuIdCode);
                    // DoorKeyHoleM is read without a null check, so this case expects the key hole
                    // to always carry it.
                    guids.Add(keyHole.DoorKeyHoleM.GuIdCode);
                    break;
                case CamObjectType.门铁件:
                    {
                        CBaseDoorGemel doorGemel = (CBaseDoorGemel)camObjectBase;
                        guids.Add(doorGemel.GuIdCode);
                        // Each child is null-checked, so a gemel with no hole or screw holes
                        // yields just its own id.
                        if (doorGemel.GemelHole != null)
                        {
                            guids.Add(doorGemel.GemelHole.GuIdCode);
                        }
                        if (doorGemel.ScrewHoleList != null && doorGemel.ScrewHoleList.Count > 0)
                        {
                            doorGemel.ScrewHoleList.ForEach(s =>
                            {
                                guids.Add(s.GuIdCode);
                            });
                        }
                    }
                    break;
                case CamObjectType.小门铰链:
                    {
                        // With no panel, only this hinge and its own parts are collected. With a
                        // panel, every hinge in its group on the panel is collected instead, as in
                        // the else branch.
                        if (panel == null)
                        {
                            CBaseDoorHinge doorHinge = (CBaseDoorHinge)camObjectBase;

                            // A 衣柜铰链 always adds its own id, whatever needContainSelf says; the
                            // three slots are each added only when present.
                            if (doorHinge.ParamObj.HingeType == HingeTypeEnum.衣柜铰链)
                            {
                                guids.Add(doorHinge.GuIdCode);
                                if (doorHinge.HingeSlotOut != null)
                                {
                                    guids.Add(doorHinge.HingeSlotOut.GuIdCode);
                                }
                                if (doorHinge.HingeSlotInner != null)
                                {
                                    guids.Add(doorHinge.HingeSlotInner.GuIdCode);
                                }
                                if (doorHinge.HingeSlotInner2 != null)
                                {
                                    guids.Add(doorHinge.HingeSlotInner2.GuIdCode);
                                }
                                if (doorHinge.SubHoleList != null && doorHinge.SubHoleList.Count > 0)
                                {
                                    doorHinge.SubHoleList.ForEach(s =>
                                    {
                                        guids.Add(s.GuIdCode);
                                    });
                                }
                            }
                            else if (doorHinge.ParamObj.HingeType == HingeTypeEnum.大门铰链 || doorHinge.ParamObj.HingeType == HingeTypeEnum.未定义)
                            {
                                // needContainSelf false drops only the hinge's own id. Its special
                                // slot, clear-edge id and sub holes are still returned.
                                if (needContainSelf)
                                {
                                    guids.Add(doorHinge.GuIdCode);
                                }
                                if (doorHinge.HingeSpecialSlot != null)
                                {
                                    guids.Add(doorHinge.HingeSpecialSlot.GuIdCode);
                                    // Same clear-edge rule as plain slots: both ClearEdgeGuId and
                                    // ToolNoClearEdge must be non-empty.
                                    if (!string.IsNullOrEmpty(doorHinge.HingeSpecialSlot.ClearEdgeGuId) && !string.IsNullOrEmpty(doorHinge.HingeSpecialSlot.ToolNoClearEdge))
                                    {
                                        guids.Add(doorHinge.HingeSpecialSlot.ClearEdgeGuId);
                                    }
                                }
                                if (doorHinge.SubHoleList != null && doorHinge.SubHoleList.Count > 0)
                                {
                                    doorHinge.SubHoleList.ForEach(s =>
                                    {
                                        guids.Add(s.GuIdCode);
                                    });
                                }
                            }
                        }
                        else
                        {
                            // Groups all panel hinges by ParentMainGuIdCode. A group is taken when
                            // its key equals this object's ParentGuIdCode, a different property
                            // from the one grouped on. Example: hinges A and B under key P and C
                            // under Q, with the object's ParentGuIdCode P, collect ids from A and
                            // B only.
                            IEnumerable<IGrouping<string, CBaseDoorHinge>> doorHingesObj = panel.DoorHinges.GroupBy(o => o.ParentMainGuIdCode);
                            foreach (IGrouping<string, CBaseDoorHinge> grouping in doorHingesObj)
                            {
                                List<CBaseDoorHinge> doorHinges = grouping.ToList();
                                // Every member of a group shares its key, so Exists is true for
                                // the whole group or for none of it. At most one group can match.
                                if (doorHinges.Exists(o => o.ParentMainGuIdCode == camObjectBase.ParentGuIdCode))
                                {
                                    // The object passed in contributes only if it belongs to the
                                    // matched group; if no group matches, the result stays empty.
                                    foreach (var item in doorHinges)
                                    {
                                        if (item.ParamObj.HingeType == HingeTypeEnum.衣柜铰链)
                                        {
                                            guids.Add(item.GuIdCode);
                                            if (item.HingeSlotOut != null)
                                            {
                                                guids.Add(item.HingeSlotOut.GuIdCode);
                                            }
                                            if (item.HingeSlotInner != null)
                                            {
                                                guids.Add(item.HingeSlotInner.GuIdCode);
                                            }
                                            if (item.HingeSlotInner2 != null)
                                            {
                                                guids.Add(item.HingeSlotInner2.GuIdCode);
                                            }
                                            if (item.SubHoleList != null && item.SubHoleList.Count > 0)
                                            {
                                                item.SubHoleList.ForEach(s =>
                                                {
                                                    guids.Add(s.GuIdCode);
                                                });
                                            }
                                        }
                                        else if (item.ParamObj.HingeType == HingeTypeEnum.大门铰链 || item.ParamObj.HingeType == HingeTypeEnum.未定义)
                                        {
                                            // needContainSelf is applied to every matched 大门铰链 or
                                            // 未定义 hinge, not just the one passed in.
                                            if (needContainSelf)
                                            {
                                                guids.Add(item.GuIdCode);
                                            }
                                            if (item.HingeSpecialSlot != null)
                                            {
                                                guids.Add(item.HingeSpecialSlot.GuIdCode);
                                                if (!string.IsNullOrEmpty(item.HingeSpecialSlot.ClearEdgeGuId) && !string.IsNullOrEmpty(item.HingeSpecialSlot.ToolNoClearEdge))
                                                {
                                                    guids.Add(item.HingeSpecialSlot.ClearEdgeGuId);
                                                }
                                            }
                                            if (item.SubHoleList != null && item.SubHoleList.Count > 0)
                                            {
                                                item.SubHoleList.ForEach(s =>
                                                {
                                                    guids.Add(s.GuIdCode);
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    break;
                case CamObjectType.特殊槽:
                    {
                        // Same two-part clear-edge rule as for 槽 and hinge special slots.
                        netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot specialSlot = (netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot)camObjectBase;
                        guids.Add(specialSlot.GuIdCode);
                        if (!string.IsNullOrEmpty(specialSlot.ClearEdgeGuId) && !string.IsNullOrEmpty(specialSlot.ToolNoClearEdge))
                        {
                            guids.Add(specialSlot.ClearEdgeGuId);
                        }
                    }
                    break;
                case CamObjectType.骨架门大直槽:
                    {
                        // Own id first, then the slot if present, then each hole id in list order.
                        CBaseDoorStraightener doorStraightener = (CBaseDoorStraightener)camObjectBase;
                        guids.Add(doorStraightener.GuIdCode);
                        if (doorStraightener.Slot != null)
                        {
                            guids.Add(doorStraightener.Slot.GuIdCode);
                        }
                        if (doorStraightener.Holes != null && doorStraightener.Holes.Count > 0)
                        {
                            doorStraightener.Holes.ForEach(s =>
                            {
                                guids.Add(s.GuIdCode);
                            });
                        }
                    }
                    break;
                case CamObjectType.小门锁:
                    {
                        // Own id, the inside and outside slots, then the six sub-lists in a fixed
                        // order. Each list is null-checked and skipped when empty.
                        CBaseDoorLock doorLock = (CBaseDoorLock)camObjectBase;
                        guids.Add(doorLock.GuIdCode);
                        if (doorLock.LockInsideSlot != null)
                        {
                            guids.Add(doorLock.LockInsideSlot.GuIdCode);
                        }
                        if (doorLock.LockOutSlot != null)
                        {
                            guids.Add(doorLock.LockOutSlot.GuIdCode);
                        }
                        if (doorLock.SubHoleList != null && doorLock.SubHoleList.Count > 0)
                        {
                            doorLock.SubHoleList.ForEach(s =>
                            {
                                guids.Add(s.GuIdCode);
                            });
                        }
                        if (doorLock.SubKeyHoleList != null && doorLock.SubKeyHoleList.Count > 0)
                        {
                            doorLock.SubKeyHoleList.ForEach(s =>
                            {
                                guids.Add(s.GuIdCode);
                            });
                        }
                        if (doorLock.SubCircleSlotList != null && doorLock.SubCircleSlotList.Count > 0)
                        {
                            doorLock.SubCircleSlotList.ForEach(s =>
                            {
                                guids.Add(s.GuIdCode);
                            });
                        }
                        if (doorLock.SubRectInnerSlotList != null && doorLock.SubRectInnerSlotList.Count > 0)
                        {
                            doorLock.SubRectInnerSlotList.ForEach(s =>
                            {
                                guids.Add(s.GuIdCode);
                            });
                        }
                        if (doorLock.SideLabelSlot != null && doorLock.SideLabelSlot.Count > 0)
                        {
                            doorLock.SideLabelSlot.ForEach(s =>
                            {
                                guids.Add(s.GuIdCode);
                            });
                        }
                        if (doorLock.SideLabelSpecialSlot != null && doorLock.SideLabelSpecialSlot.Count > 0)
                        {
                            doorLock.SideLabelSpecialSlot.ForEach(s =>
                            {
                                guids.Add(s.GuIdCode);
                            });
                        }
                    }
                    break;
                case CamObjectType.小门关闭件:
                    {
                        CBaseDoorCloser doorCloser = (CBaseDoorCloser)camObjectBase;
                        guids.Add(doorCloser.GuIdCode);
                        // SlotInner is included only for 老版 closers. SlotExt also needs
                        // HasValidTools, while SlotOut is included for any closer type when
                        // present.
                        if (doorCloser.ParamObj.CloserType == CloserTypeEnum.老版 && doorCloser.SlotInner != null)
                        {
                            guids.Add(doorCloser.SlotInner.GuIdCode);
                        }
                        if (doorCloser.ParamObj.CloserType == CloserTypeEnum.老版 && doorCloser.HasValidTools && doorCloser.SlotExt != null)
                        {
                            guids.Add(doorCloser.SlotExt.GuIdCode);
                        }
                        if (doorCloser.SlotOut != null)
                        {
                            guids.Add(doorCloser.SlotOut.GuIdCode);
                        }
                    }
                    break;
                case CamObjectType.背板圆孔:
                    // Contributes only its own id, the same as the shared case above.
                    guids.Add(camObjectBase.GuIdCode);
                    break;
                case CamObjectType.门B扣顶部孔:
                    {
                        // Own id plus the in and out side slots, each only when present.
                        CBaseHeavenEarthSide heavenEarthSide = (CBaseHeavenEarthSide)camObjectBase;
                        guids.Add(heavenEarthSide.GuIdCode);
                        if (heavenEarthSide.SideInSlot != null)
                        {
                            guids.Add(heavenEarthSide.SideInSlot.GuIdCode);
                        }
                        if (heavenEarthSide.SideOutSlot != null)
                        {
                            guids.Add(heavenEarthSide.SideOutSlot.GuIdCode);
                        }
                    }
                    break;
                case CamObjectType.门B扣底部孔:
                    {
                        // Own id plus both vertical millings, each only when present.
                        CBaseHeavenEarthUp heavenEarthUp = (CBaseHeavenEarthUp)camObjectBase;
                        guids.Add(heavenEarthUp.GuIdCode);
                        if (heavenEarthUp.VerInMiling != null)
                        {
                            guids.Add(heavenEarthUp.VerInMiling.GuIdCode);
                        }
                        if (heavenEarthUp.VerOutMiling != null)
                        {
                            guids.Add(heavenEarthUp.VerOutMiling.GuIdCode);
                        }
                    }
                    break;
                case CamObjectType.骨架门:
                    {
                        netModel.netHole.CBaseSkeletalLine skeletalLine = (netModel.netHole.CBaseSkeletalLine)camObjectBase;
                        guids.Add(skeletalLine.GuIdCode);
                        // The four through handles are collected only for the 带锁带把手 style. Other
                        // styles return just the skeletal line's own id.
                        if (skeletalLine.ParamObj.SkeletalLineStyle == SkeletalLineStyleEnum.带锁带把手)
                        {
                            if (skeletalLine.ThroughHandleFront != null)
                                guids.Add(skeletalLine.ThroughHandleFront.GuIdCode);
                            if (skeletalLine.ThroughHandleBack != null)
                                guids.Add(skeletalLine.ThroughHandleBack.GuIdCode);
                            if (skeletalLine.ThroughHandleLeft != null)
                                guids.Add(skeletalLine.ThroughHandleLeft.GuIdCode);
                            if (skeletalLine.ThroughHandleRight != null)
                                guids.Add(skeletalLine.ThroughHandleRight.GuIdCode);
                        }
                    }
                    break;
                // Unlisted types fall through with nothing added.
                default:
                    break;
            }
            return guids;
        }







        /// <summary>Callers of one version (the rotations) leave out ismirror: not mirrored.</summary>
        public static void RatateMirrorCamObjectSuffix(BaseCamObject camObjectBase)
        {
            RatateMirrorCamObjectSuffix(camObjectBase, false);
        }

        /// <summary>
        ///  镜像旋转孔Name后缀
        /// </summary>
        /// <param name="camObjectBase"></param>
        /// <param name="ismirror"></param>
        public static void RatateMirrorCamObjectSuffix(BaseCamObject camObjectBase, bool ismirror)
        {
        }

        /// <summary>
        /// 执行优化标记
        /// </summary>
        /// <param name="camObjectBase"></param>
        /// <param name="panel"></param>
        /// <param name="tmpProcessFlag"></param>
        public static void EditStatusForCamObject(BaseCamObject camObjectBase, CBasePanel panel, ProcessFlags tmpProcessFlag)
        {
            // Writes tmpProcessFlag to ProcessStatus on the object and, for composite types, on
            // its sub-parts. It then sets ParamObj.IsProcess from IsUnprocessed, read after the
            // status write. Types with no case are left untouched. panel is read only for 小门铰链, so
            // it can be null for other types.
            switch (camObjectBase.ObjectType)
            {
                case CamObjectType.孔:
                    // A plain hole only gets its status; there is no ParamObj update for this
                    // type.
                    camObjectBase.ProcessStatus = tmpProcessFlag;
                    break;
                case CamObjectType.槽:
                    {
                        CBaseSlot slot = (CBaseSlot)camObjectBase;
                        slot.ProcessStatus = tmpProcessFlag;
                        // A null ParamObj leaves the status written but skips IsProcess. Several
                        // later cases (斜槽, 小门把手 and others) have no such guard and expect ParamObj
                        // to be set.
                        if (slot.ParamObj == null)
                            break;
                        slot.ParamObj.IsProcess = !slot.IsUnprocessed;
                    }
                    break;
                case CamObjectType.暗销:
                    {
                        CBaseLamello lamello = (CBaseLamello)camObjectBase;
                        lamello.ProcessStatus = tmpProcessFlag;
                        if (lamello.ParamObj == null)
                            break;
                        lamello.ParamObj.IsProcess = !lamello.IsUnprocessed;
                    }
                    break;
                case CamObjectType.锁孔:
                    {
                        CBaseLock @lock = (CBaseLock)camObjectBase;
                        @lock.ProcessStatus = tmpProcessFlag;
                        if (@lock.ParamObj == null)
                            break;
                        @lock.ParamObj.IsProcess = !@lock.IsUnprocessed;
                    }
                    break;
                case CamObjectType.铣:
                    {
                        CBaseMilling milling = (CBaseMilling)camObjectBase;
                        milling.ProcessStatus = tmpProcessFlag;
                        // A milling keeps two parameter objects, each updated only when present.
                        if (milling.MillingParam != null)
                            milling.MillingParam.IsProcess = !milling.IsUnprocessed;
                        if (milling.SideRCornerParam == null)
                            break;
                        milling.SideRCornerParam.IsProcess = !milling.IsUnprocessed;
                    }
                    break;
                case CamObjectType.斜槽:
                    {
                        CBaseObliqueSlot obliqueSlot = (CBaseObliqueSlot)camObjectBase;
                        obliqueSlot.ProcessStatus = tmpProcessFlag;
                        obliqueSlot.ParamObj.IsProcess = !obliqueSlot.IsUnprocessed;
                    }
                    break;
                case CamObjectType.斜孔:
                    {
                        CBaseObliqueHole obliqueHole = (CBaseObliqueHole)camObjectBase;
                        obliqueHole.ProcessStatus = tmpProcessFlag;
                        if (obliqueHole.ParamObj == null)
                            break;
                        obliqueHole.ParamObj.IsProcess = !obliqueHole.IsUnprocessed;
                    }
                    break;
                case CamObjectType.小门把手:
                    {
                        CBaseDoorHandle handle = (CBaseDoorHandle)camObjectBase;
                        handle.ProcessStatus = tmpProcessFlag;
                        handle.ParamObj.IsProcess = !handle.IsUnprocessed;
                    }
                    break;
                case CamObjectType.钥匙孔:
                    {
                        CBaseDoorKeyHole doorKeyHole = (CBaseDoorKeyHole)camObjectBase;
                        doorKeyHole.ProcessStatus = tmpProcessFlag;
                        // The key hole's DoorKeyHoleM gets the same flag, matching the two ids
                        // GetCamObjectMachingGuIds returns for it.
                        doorKeyHole.DoorKeyHoleM.ProcessStatus = tmpProcessFlag;
                        doorKeyHole.ParamObj.IsProcess = !doorKeyHole.IsUnprocessed;
                    }
                    break;
                case CamObjectType.背板圆孔:
                    {
                        netModel.netHole.CBaseDoorHole doorHole = (netModel.netHole.CBaseDoorHole)camObjectBase;
                        doorHole.ProcessStatus = tmpProcessFlag;
                        doorHole.ParamObj.IsProcess = !doorHole.IsUnprocessed;
                    }
                    break;
                case CamObjectType.骨架门:
                    {
                        netModel.netHole.CBaseSkeletalLine skeletalLine = (netModel.netHole.CBaseSkeletalLine)camObjectBase;
                        skeletalLine.ProcessStatus = tmpProcessFlag;
                        skeletalLine.ParamObj.IsProcess = !skeletalLine.IsUnprocessed;
                    }
                    break;
                case CamObjectType.骨架门T:
                    {
                        netModel.netHole.CBaseSkeletonDoorBoardT skeletonDoorBoardT = (netModel.netHole.CBaseSkeletonDoorBoardT)camObjectBase;
                        skeletonDoorBoardT.ProcessStatus = tmpProcessFlag;
                        skeletonDoorBoardT.ParamObj.IsProcess = !skeletonDoorBoardT.IsUnprocessed;
                    }
                    break;
                case CamObjectType.骨架门L:
                    {
                        netModel.netHole.CBaseSkeletonDoorBoardL skeletonDoorBoardL = (netModel.netHole.CBaseSkeletonDoorBoardL)camObjectBase;
                        skeletonDoorBoardL.ProcessStatus = tmpProcessFlag;
                        skeletonDoorBoardL.ParamObj.IsProcess = !skeletonDoorBoardL.IsUnprocessed;
                    }
                    break;
                case CamObjectType.万用槽:
                    {
                        CBaseUniversalSlot universalSlot = (CBaseUniversalSlot)camObjectBase;
                        universalSlot.ProcessStatus = tmpProcessFlag;
                        universalSlot.ParamObj.IsProcess = !universalSlot.IsUnprocessed;
                    }
                    break;
                case CamObjectType.小门锁:
                    {
                        CBaseDoorLock doorLock = (CBaseDoorLock)camObjectBase;
                        // Only the lock's parts receive the flag, not the lock object's own
                        // ProcessStatus. Both slots and all six lists are dereferenced unchecked,
                        // so they must be non-null here, although GetCamObjectMachingGuIds
                        // tolerates nulls.
                        doorLock.LockInsideSlot.ProcessStatus = tmpProcessFlag;
                        doorLock.LockOutSlot.ProcessStatus = tmpProcessFlag;
                        doorLock.SubHoleList.ForEach(o => { o.ProcessStatus = tmpProcessFlag; });
                        doorLock.SubKeyHoleList.ForEach(o => { o.ProcessStatus = tmpProcessFlag; });
                        doorLock.SubCircleSlotList.ForEach(o => { o.ProcessStatus = tmpProcessFlag; });
                        doorLock.SubRectInnerSlotList.ForEach(o => { o.ProcessStatus = tmpProcessFlag; });
                        doorLock.SideLabelSlot.ForEach(o => { o.ProcessStatus = tmpProcessFlag; });
                        doorLock.SideLabelSpecialSlot.ForEach(o => { o.ProcessStatus = tmpProcessFlag; });
                        doorLock.ParamObj.IsProcess = !doorLock.IsUnprocessed;
                    }
                    break;
                case CamObjectType.小门关闭件:
                    {
                        CBaseDoorCloser doorCloser = (CBaseDoorCloser)camObjectBase;
                        // As with the lock, the closer's own ProcessStatus is not written. The 老版
                        // and HasValidTools conditions mirror those in GetCamObjectMachingGuIds,
                        // so both methods reach the same slots.
                        if (doorCloser.SlotOut != null)
                            doorCloser.SlotOut.ProcessStatus = tmpProcessFlag;
                        if (doorCloser.ParamObj.CloserType == CloserTypeEnum.老版 && doorCloser.SlotInner != null)
                            doorCloser.SlotInner.ProcessStatus = tmpProcessFlag;
                        if (doorCloser.ParamObj.CloserType == CloserTypeEnum.老版 && doorCloser.HasValidTools && doorCloser.SlotExt != null)
                            doorCloser.SlotExt.ProcessStatus = tmpProcessFlag;
                        doorCloser.ParamObj.IsProcess = !doorCloser.IsUnprocessed;
                    }
                    break;
                case CamObjectType.骨架门大直槽:
                    {
                        CBaseDoorStraightener doorStraightener = (CBaseDoorStraightener)camObjectBase;
                        doorStraightener.ProcessStatus = tmpProcessFlag;
                        // Slot and Holes are used without null checks here, so both must be set.
                        doorStraightener.Slot.ProcessStatus = tmpProcessFlag;
                        doorStraightener.ParamObj.IsProcess = !doorStraightener.IsUnprocessed;
                        doorStraightener.Holes.ForEach(h => { h.ProcessStatus = tmpProcessFlag; });
                    }
                    break;
                case CamObjectType.门B扣顶部孔:
                    {
                        CBaseHeavenEarthSide heavenEarthSide = (CBaseHeavenEarthSide)camObjectBase;
                        heavenEarthSide.ProcessStatus = tmpProcessFlag;
                        // Both side slots must be non-null.
                        heavenEarthSide.SideInSlot.ProcessStatus = tmpProcessFlag;
                        heavenEarthSide.SideOutSlot.ProcessStatus = tmpProcessFlag;
                        heavenEarthSide.ParamObj.IsProcess = !heavenEarthSide.IsUnprocessed;
                    }
                    break;
                case CamObjectType.门B扣底部孔:
                    {
                        CBaseHeavenEarthUp heavenEarthUp = (CBaseHeavenEarthUp)camObjectBase;
                        heavenEarthUp.ProcessStatus = tmpProcessFlag;
                        // Both vertical millings must be non-null.
                        heavenEarthUp.VerInMiling.ProcessStatus = tmpProcessFlag;
                        heavenEarthUp.VerOutMiling.ProcessStatus = tmpProcessFlag;
                        heavenEarthUp.ParamObj.IsProcess = !heavenEarthUp.IsUnprocessed;
                    }
                    break;
                case CamObjectType.门窗扣:
                    {
                        netModel.netHole.BasePanelHoleSlot.CBaseWindowBlind windowBlind = (netModel.netHole.BasePanelHoleSlot.CBaseWindowBlind)camObjectBase;
                        windowBlind.ProcessStatus = tmpProcessFlag;
                        windowBlind.ParamObj.IsProcess = !windowBlind.IsUnprocessed;
                    }
                    break;
                case CamObjectType.腰圆销:
                    {
                        CBaseWaistDowel baseWaistDowel = (CBaseWaistDowel)camObjectBase;
                        baseWaistDowel.ProcessStatus = tmpProcessFlag;
                        baseWaistDowel.ParamObj.IsProcess = !baseWaistDowel.IsUnprocessed;
                    }
                    break;
                case CamObjectType.小门燕尾:
                    {
                        BaseDoorDovetail baseDoorDovetail = (BaseDoorDovetail)camObjectBase;
                        baseDoorDovetail.ProcessStatus = tmpProcessFlag;
                        baseDoorDovetail.ParamObj.IsProcess = !baseDoorDovetail.IsUnprocessed;
                    }
                    break;
                case CamObjectType.插榫刀:
                    {
                        BaseTenonJointKnife baseTenonJointKnife = (BaseTenonJointKnife)camObjectBase;
                        baseTenonJointKnife.ProcessStatus = tmpProcessFlag;
                        baseTenonJointKnife.ParamObj.IsProcess = !baseTenonJointKnife.IsUnprocessed;
                    }
                    break;
                case CamObjectType.异形图形:
                    {
                        BaseCustomDiagram baseCustomDiagram = (BaseCustomDiagram)camObjectBase;
                        baseCustomDiagram.ProcessStatus = tmpProcessFlag;
                        baseCustomDiagram.ParamObj.IsProcess = !baseCustomDiagram.IsUnprocessed;
                    }
                    break;
                case CamObjectType.门铁件:
                    {
                        CBaseDoorGemel doorGemel = (CBaseDoorGemel)camObjectBase;
                        doorGemel.ProcessStatus = tmpProcessFlag;
                        // GemelHole and ScrewHoleList must be non-null here, unlike in
                        // GetCamObjectMachingGuIds.
                        doorGemel.GemelHole.ProcessStatus = tmpProcessFlag;
                        doorGemel.ScrewHoleList.ForEach(o => { o.ProcessStatus = tmpProcessFlag; });
                        doorGemel.ParamObj.IsProcess = !doorGemel.IsUnprocessed;
                    }
                    break;
                case CamObjectType.小门铰链:
                    {
                        // Needs a non-null panel because it reads panel.DoorHinges. It uses the
                        // same group match as GetCamObjectMachingGuIds, so every hinge whose
                        // ParentMainGuIdCode equals this object's ParentGuIdCode gets the flag,
                        // and none do if no group matches.
                        IEnumerable<IGrouping<string, CBaseDoorHinge>> doorHingesObj = panel.DoorHinges.GroupBy(o => o.ParentMainGuIdCode);
                        foreach (IGrouping<string, CBaseDoorHinge> grouping in doorHingesObj)
                        {
                            List<CBaseDoorHinge> doorHinges = grouping.ToList();
                            if (doorHinges.Exists(o => o.ParentMainGuIdCode == camObjectBase.ParentGuIdCode))
                            {
                                foreach (var item in doorHinges)
                                {
                                    item.ProcessStatus = tmpProcessFlag;
                                    if (item.ParamObj.HingeType == HingeTypeEnum.衣柜铰链)
                                    {
                                        // A 衣柜铰链 must have all three slots set, including
                                        // HingeSlotInner2, even though the machinability check
                                        // reads that slot only when IsInner2Enable is set.
                                        item.HingeSlotOut.ProcessStatus = tmpProcessFlag;
                                        item.HingeSlotInner.ProcessStatus = tmpProcessFlag;
                                        item.HingeSlotInner2.ProcessStatus = tmpProcessFlag;
                                    }
                                    else if (item.ParamObj.HingeType == HingeTypeEnum.大门铰链 || item.ParamObj.HingeType == HingeTypeEnum.未定义)
                                    {
                                        item.HingeSpecialSlot.ProcessStatus = tmpProcessFlag;
                                    }
                                    // Sub holes get the flag for every hinge type; hinge types
                                    // outside the two branches get only this step and their own
                                    // status.
                                    item.SubHoleList.ForEach(o => { o.ProcessStatus = tmpProcessFlag; });
                                    // Every matched hinge then has its own IsProcess synced, not
                                    // just the one passed in.
                                    item.ParamObj.IsProcess = !item.IsUnprocessed;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
