/*
 * Decides, for a door panel split into rotated sub-panel faces, which faces are used, in what
 * order, and which of the panel's machining objects each face handles. GetPanelMachineSortForDoor
 * gathers each face's machinable object guids and builds a candidate face order through
 * AddStepRotatePanelCanList. It then hands the panel's own face dictionary and a working guid list
 * to SortSubPanelForDoor, which prunes faces from that dictionary and removes each guid a kept
 * face covers. Guids still left afterwards mark objects no kept face can machine. The caller may
 * then regroup faces by drill, slot and oblique-edge content, gives each object to the first face
 * in order that can machine it, and writes the covered, uncovered and ordered results back onto
 * the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.Enum;
using netModel;
using netToolLib;
using netCore.Model;
using netCore;
using netModel.netG;


namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 获取板件加工机会(门板用)
        /// </summary>
        /// <returns>true:成功 false:失败</returns>
        public static bool GetPanelMachineSortForDoor(CBasePanel panel, GlobalProcessParamUtil paramStation, AxisTripLimitEntity tripLimitEntity)
        {
            CommonHelper.GetCheckTimeContent("GetPanelMachineSortForDoor2: " + panel.PID, 2, false, true);
            List<RotatePanelEnum> sortList = new List<RotatePanelEnum>();
            List<BaseCamObject> objNeedMachineList = new List<BaseCamObject>();
            // objallList is read here but never modified; the guid list built below is the working
            // set that shrinks as faces claim objects.
            List<BaseCamObject> objallList = panel.PanelObjSubAll;

            if (panel.SubPartRotatePanelDic.Count > 0) //有小板-将加工对象分开加工
            {
                // objallTemp is shared state: it goes to every AddStepRotatePanelCanList call and
                // to SortSubPanelForDoor, which removes covered guids, so whatever remains
                // afterwards is treated as unmachinable.
                List<string> objallTemp = objallList.Select(o => o.GuIdCode).ToList();
                //每个小板可以加工的对象
                Dictionary<RotatePanelEnum, List<string>> panelSubPartRotatePanelDic = new Dictionary<RotatePanelEnum, List<string>>();
                foreach (var item in panel.SubPartRotatePanelDic)
                {
                    // Guid snapshot of each face's CanMachineList, taken before
                    // SortSubPanelForDoor prunes faces; it shares its name with that method's
                    // parameter but holds guid lists, not panels.
                    panelSubPartRotatePanelDic.Add(item.Key, item.Value.CanMachineList.Select(o => o.GuIdCode).ToList());
                }

                //依次添加 0、2、1、3 面及其反向面
                AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.DOWN);
                AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.DOWNREVERSE);
                AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.SIDEL);
                AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.SIDELREVERSE);
                AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.SIDER);
                AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.SIDERREVERSE);
                AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.TOP);
                AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.TOPREVERSE);
                //有下部小板且还有未加工对象时，再添加 10、11、12、13 面及其反向面
                if (panel.HasDownPartPanel && objallTemp.Count > 0)
                {
                    // Mode 1 offers the DOWNFRONT pair before the UPFRONT pair; any other value
                    // swaps them, while UP, DOWNBACK and their reverses come last either way.
                    if (paramStation.FiveSidePanelRotateMode == 1)
                    {
                        AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.DOWNFRONT);
                        AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.DOWNFRONTREVERSE);
                        AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.UPFRONT);
                        AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.UPFRONTREVERSE);
                    }
                    else
                    {
                        AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.UPFRONT);
                        AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.UPFRONTREVERSE);
                        AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.DOWNFRONT);
                        AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.DOWNFRONTREVERSE);
                    }
                    AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.UP);
                    AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.UPREVERSE);
                    AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.DOWNBACK);
                    AddStepRotatePanelCanList(sortList, objallTemp, panelSubPartRotatePanelDic, RotatePanelEnum.DOWNBACKREVERSE);
                }

                CommonHelper.GetCheckTimeContent("SortSubPanelForDoor2: " + panel.PID, 2, false, true);
                // panel.SubPartRotatePanelDic itself is passed, so faces pruned inside are gone
                // from the panel afterwards. The returned order replaces sortList unless every
                // face was pruned, in which case the list built above comes back.
                sortList = SortSubPanelForDoor(paramStation, objallList, objallTemp, panel.SubPartRotatePanelDic, sortList);
                CommonHelper.GetCheckTimeContent("SortSubPanelForDoor2E: " + panel.PID, 2, false, true);
                objNeedMachineList.Clear();
                // Objects whose guid no kept face covered; they become the panel's
                // CanNotMachineList.
                objNeedMachineList.AddRange(objallList.FindAll(o => objallTemp.Contains(o.GuIdCode)));
                //当前加工对象在加工列表中不存在
                foreach (BaseCamObject entity in objNeedMachineList)
                {
                    // Only faces that survived pruning are searched. The first face recording this
                    // object with DOWNERROR or NOERROR supplies status and message and ends the
                    // search; records with any other status are passed over, so such an object
                    // keeps whatever status it had.
                    foreach (var itemMachine in panel.SubPartRotatePanelDic)
                    {
                        if (itemMachine.Value.CanNotMachineList.Exists(o => entity.GuIdCode == o.GuIdCode))
                        {
                            BaseCamObject objUn = itemMachine.Value.CanNotMachineList.Find(o => entity.GuIdCode == o.GuIdCode);
                            if (objUn.MachineStatus == CanNotMachineReasonType.DOWNERROR)//下刀
                            {
                                entity.MachineStatus = objUn.MachineStatus;
                                entity.MachineStatusErrorMsg = objUn.MachineStatusErrorMsg;
                                break;
                            }
                            else if (objUn.MachineStatus == CanNotMachineReasonType.NOERROR)//无错误
                            {
                                entity.MachineStatus = objUn.MachineStatus;
                                entity.MachineStatusErrorMsg = objUn.MachineStatusErrorMsg;
                                break;
                            }

                        }
                    }
                }

                //列表为空均为下刀动作，
                if (objallTemp.Count == 0 && sortList.Count > 1)
                {
                    // 加工次的面减去加工列表最多的面
                    var camstrlist = new List<string>();
                    // Walking faces in order, each face drops objects an earlier face already
                    // claimed, then claims what it has left; e.g. A{1,2} then B{2,3} leaves B with
                    // {3}. This edits the sub-panels' CanMachineList, so the grouping below sees
                    // only each face's own share.
                    foreach (var rotate in sortList)
                    {
                        panel.SubPartRotatePanelDic[rotate].CanMachineList.RemoveAll(o => camstrlist.Contains(o.GuIdCode));
                        camstrlist.AddRange(panel.SubPartRotatePanelDic[rotate].CanMachineList.Select(o => o.GuIdCode));

                    }

                    // Door lock sort types 1, 2 and 3 regroup faces by their drill objects; any
                    // other value keeps the current order.
                    if (paramStation.DoorLockSortMachineType == 1 || paramStation.DoorLockSortMachineType == 3 || paramStation.DoorLockSortMachineType == 2)
                    {
                        List<RotatePanelEnum> mixSideListOne = new List<RotatePanelEnum>();
                        List<RotatePanelEnum> mixSideNoList = new List<RotatePanelEnum>();
                        List<RotatePanelEnum> mixSideListTwo = new List<RotatePanelEnum>();
                        foreach (var item in sortList)
                        {
                            // Only DRILL objects decide the group; a face without drills, or whose
                            // drills use none of the listed planes, joins no group.
                            List<BaseCamObject> camlistt = panel.SubPartRotatePanelDic[item].CanMachineList.FindAll(o => o.ParentSourceType == CamObjectType.DRILL);
                            // A face with both a top-side plane (TOPVERTICAL or UPFRONTVERTICAL)
                            // and a bottom-or-side plane goes to mixSideListOne and skips the
                            // checks below, so each face lands in at most one group.
                            if (camlistt.Exists(o => o.OperatePlane == OperatePlaneFlags.TOPVERTICAL || o.OperatePlane == OperatePlaneFlags.UPFRONTVERTICAL))
                            {
                                if (camlistt.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOMVERTICAL || o.OperatePlane == OperatePlaneFlags.DOWNFRONTVERTICAL || o.OperatePlane == OperatePlaneFlags.SIDELVERTICAL || o.OperatePlane == OperatePlaneFlags.SIDERVERTICAL))
                                {
                                    mixSideListOne.Add(item);//铣面混面  
                                    continue;
                                }
                            }
                            // Faces reaching here have planes from one side only: top-side ones go
                            // to mixSideListTwo, otherwise bottom/side ones to mixSideNoList.
                            if (camlistt.Exists(o => o.OperatePlane == OperatePlaneFlags.TOPVERTICAL || o.OperatePlane == OperatePlaneFlags.UPFRONTVERTICAL))
                            {
                                mixSideListTwo.Add(item);//铣面非混，左右面  
                            }
                            else if (camlistt.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOMVERTICAL || o.OperatePlane == OperatePlaneFlags.DOWNFRONTVERTICAL || o.OperatePlane == OperatePlaneFlags.SIDELVERTICAL || o.OperatePlane == OperatePlaneFlags.SIDERVERTICAL))
                            {
                                mixSideNoList.Add(item);//铣面非混，上下面  
                            }
                        }
                        List<RotatePanelEnum> resetSort = new List<RotatePanelEnum>();
                        // Types 1 and 3 put bottom/side-only faces first, then mixed, then
                        // top-only; type 2 reverses that.
                        if (paramStation.DoorLockSortMachineType == 1 || paramStation.DoorLockSortMachineType == 3)
                        {
                            resetSort.AddRange(mixSideNoList);
                            resetSort.AddRange(mixSideListOne);
                            resetSort.AddRange(mixSideListTwo);
                        }
                        else if (paramStation.DoorLockSortMachineType == 2)
                        {
                            resetSort.AddRange(mixSideListTwo);
                            resetSort.AddRange(mixSideListOne);
                            resetSort.AddRange(mixSideNoList);
                        }
                        // Ungrouped faces are appended in their previous relative order; resetSort
                        // is not changed while FindAll runs, so Contains sees only grouped faces.
                        // E.g. [DOWN, SIDEL, TOP] with DOWN ungrouped and groups giving [SIDEL,
                        // TOP] becomes [SIDEL, TOP, DOWN].
                        resetSort.AddRange(sortList.FindAll((RotatePanelEnum o) => { return !resetSort.Contains(o); }));
                        sortList = resetSort;
                    }

                    //宽面槽-为了防止其他面过多铣面导致宽面槽的铣面需要最后铣
                    if (objallList.Exists(o => o.ParentSourceType == CamObjectType.SLOTCAM))
                    {
                        // Applies only when the panel has both SLOTCAM and TurnEvolveCam objects
                        // somewhere; per-face tests use the trimmed CanMachineList, so a face
                        // whose slot went to an earlier face counts as slot-free.
                        if (objallList.Exists(o => o.ParentSourceType == CamObjectType.TurnEvolveCam))
                        {
                            List<RotatePanelEnum> camlistLit0005 = new List<RotatePanelEnum>();
                            List<RotatePanelEnum> camlistLit0001 = new List<RotatePanelEnum>();
                            List<RotatePanelEnum> camlistLit0003 = new List<RotatePanelEnum>();
                            // Faces holding both kinds come first, then slot-only faces, then the
                            // rest, each group keeping the current order; e.g. [A(slot), B(both),
                            // C(none)] becomes [B, A, C].
                            foreach (var item in sortList)
                            {
                                if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.TurnEvolveCam))
                                {
                                    if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.SLOTCAM))
                                    {
                                        camlistLit0005.Add(item);
                                        continue;
                                    }
                                }

                                if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.SLOTCAM))
                                {
                                    camlistLit0001.Add(item);
                                }
                                else
                                {
                                    camlistLit0003.Add(item);
                                }
                            }
                            List<RotatePanelEnum> camlistLit00 = new List<RotatePanelEnum>();
                            camlistLit00.AddRange(camlistLit0005);
                            camlistLit00.AddRange(camlistLit0001);
                            camlistLit00.AddRange(camlistLit0003);
                            sortList = camlistLit00;
                        }
                    }

                    // Same three-way split with oblique EDGE objects in place of TurnEvolveCam. It
                    // runs on the order produced above, so when both conditions hold this grouping
                    // sets the final order and the earlier one only orders faces within each
                    // group.
                    if (objallList.Exists(o => o.ParentSourceType == CamObjectType.SLOTCAM))
                    {
                        //有斜孔
                        if (objallList.Exists(o => o.ParentSourceType == CamObjectType.EDGE && o.IsOblique))
                        {
                            List<RotatePanelEnum> camlistLit0005 = new List<RotatePanelEnum>();
                            List<RotatePanelEnum> camlistLit0001 = new List<RotatePanelEnum>();
                            List<RotatePanelEnum> camlistLit0003 = new List<RotatePanelEnum>();
                            foreach (var item in sortList)
                            {
                                if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.EDGE && o.IsOblique))
                                {
                                    if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.SLOTCAM))
                                    {
                                        camlistLit0005.Add(item);
                                        continue;
                                    }
                                }

                                if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.SLOTCAM))
                                {
                                    camlistLit0001.Add(item);
                                }
                                else
                                {
                                    camlistLit0003.Add(item);
                                }
                            }
                            List<RotatePanelEnum> camlistLit00 = new List<RotatePanelEnum>();
                            camlistLit00.AddRange(camlistLit0005);
                            camlistLit00.AddRange(camlistLit0001);
                            camlistLit00.AddRange(camlistLit0003);
                            sortList = camlistLit00;
                        }
                    }
                }

                //等于0则全是沉孔
                if (sortList.Count > 0)
                {
                    //合并在一个步骤里面的加工对象
                    List<string> hasObjs = new List<string>();
                    // Gives each object to the first face in order that can machine it;
                    // NeedMachineList receives that share while CanMachineList is left as it is.
                    for (int i = 0; i < sortList.Count; i++)
                    {
                        var canMachineObjs = panel.SubPartRotatePanelDic[sortList[i]].CanMachineList.FindAll(o => !hasObjs.Contains(o.GuIdCode));
                        hasObjs.AddRange(canMachineObjs.Select(o => o.GuIdCode));
                        panel.SubPartRotatePanelDic[sortList[i]].NeedMachineList = canMachineObjs;
                    }
                }

                // Objects whose guid left objallTemp count as machinable; together with
                // CanNotMachineList below they split objallList by that test.
                panel.CanMachineList = objallList.FindAll(o => !objallTemp.Contains(o.GuIdCode));
                panel.CanNotMachineList = objNeedMachineList;
                panel.SubPanelMachineSort = sortList;
                // Success means every object found a face; the panel fields are written in both
                // outcomes.
                if (objNeedMachineList.Count == 0)
                {
                    return true;
                }
                // Reached only when some object stayed unmachinable, since the success path
                // returns before this checkpoint.
                CommonHelper.GetCheckTimeContent("SortSubPanelForDoor2ER: " + panel.PID, 2, false, true);
            }
            else
            {
                // Without sub-panel faces nothing is machined: every object is appended to the
                // existing CanNotMachineList, which must already be non-null.
                panel.CanMachineList = new List<BaseCamObject>();
                panel.CanNotMachineList.AddRange(objallList);
            }
            return false;
        }

        /// <summary>
        /// Prunes the caller's face dictionary and consumes objallTemp: rank faces, drop faces
        /// whose objects are a subset of an earlier-ranked face, narrow to DOWN plus one partner or
        /// to one face when they cover everything, then keep only faces that add coverage. Returns
        /// the surviving keys in dictionary enumeration order, or the incoming sortList when none
        /// survive.
        /// </summary>
        private static List<RotatePanelEnum> SortSubPanelForDoor(GlobalProcessParamUtil paramStation, List<BaseCamObject> objall, List<string> objallTemp, Dictionary<RotatePanelEnum, CBasePanel> panelSubPartRotatePanelDic, List<RotatePanelEnum> sortList)
        {
            //每个小板可以加工的对象
            Dictionary<RotatePanelEnum, List<string>> subPanelObjGuids = new Dictionary<RotatePanelEnum, List<string>>();
            // subPanelObjGuids mirrors the dictionary's keys; every removal below is made on both
            // so they stay in step.
            foreach (var item in panelSubPartRotatePanelDic)
            {
                subPanelObjGuids.Add(item.Key, item.Value.CanMachineList.Select(o => o.GuIdCode).ToList());
            }

            #region
            List<RotatePanelEnum> canSortListOne = new List<RotatePanelEnum>();
            // Rule 1 ranks DOWN first, then SIDEL/SIDER/TOP, then all other faces including every
            // reverse face, later groups ordered by lowest YMin, highest first; Min throws
            // InvalidOperationException if a face has no machinable object. Any other value ranks
            // by machinable-object count, fewest first, ties in dictionary order because OrderBy
            // is stable.
            if (paramStation.DoorRotateRuleInFace == 1)
            {
                List<Tuple<RotatePanelEnum, double>> lableY0 = new List<Tuple<RotatePanelEnum, double>>();
                List<Tuple<RotatePanelEnum, double>> lableY6123 = new List<Tuple<RotatePanelEnum, double>>();
                List<Tuple<RotatePanelEnum, double>> lableY10121113 = new List<Tuple<RotatePanelEnum, double>>();
                foreach (var item in panelSubPartRotatePanelDic)
                {
                    if (item.Key == RotatePanelEnum.DOWN)
                    {
                        lableY0.Add(new Tuple<RotatePanelEnum, double>(item.Key, item.Value.CanMachineList.Min(o => o.YMin)));
                    }
                    else if (item.Key == RotatePanelEnum.SIDEL || item.Key == RotatePanelEnum.SIDER || item.Key == RotatePanelEnum.TOP)
                    {
                        lableY6123.Add(new Tuple<RotatePanelEnum, double>(item.Key, item.Value.CanMachineList.Min(o => o.YMin)));
                    }
                    else
                    {
                        lableY10121113.Add(new Tuple<RotatePanelEnum, double>(item.Key, item.Value.CanMachineList.Min(o => o.YMin)));
                    }
                }
                lableY6123 = DescendingSort(lableY6123);
                lableY10121113 = DescendingSort(lableY10121113);

                foreach (var item in lableY0)
                {
                    canSortListOne.Add(item.Item1);
                }
                foreach (var item in lableY6123)
                {
                    canSortListOne.Add(item.Item1);
                }
                foreach (var item in lableY10121113)
                {
                    canSortListOne.Add(item.Item1);
                }
            }
            else
            {
                //先加工对象少的面排序，再执行其他面
                canSortListOne = subPanelObjGuids.OrderBy(s => s.Value.Count).Select(s => s.Key).ToList();
            }
            #endregion

            #region 去重（剔除全为重叠面：较少加工内容加工）
            // Compares each face i with every later-ranked face j; a j whose guids all lie in i's
            // list is dropped and never used as i. E.g. ranking [A{1,2,3}, B{2}, C{1,4}] drops
            // only B; of two identical faces the earlier survives, and a face with no guids is
            // dropped by any face ranked before it.
            List<int> dislist = new List<int>();
            List<RotatePanelEnum> deleteList = new List<RotatePanelEnum>();
            for (int i = 0; i < canSortListOne.Count; i++)
            {
                if (dislist.Contains(i))
                {
                    continue;
                }
                for (int j = canSortListOne.Count - 1; j >= 0; j--)
                {
                    if (dislist.Contains(j))
                    {
                        continue;
                    }
                    if (i < j)
                    {
                        var results = subPanelObjGuids[canSortListOne[j]].All(s => subPanelObjGuids[canSortListOne[i]].Contains(s));
                        if (results)
                        {
                            deleteList.Add(canSortListOne[j]);
                            dislist.Add(j);
                        }
                    }
                }
            }
            // Removal is deferred so neither dictionary changes while being enumerated; it also
            // removes the face from the caller's dictionary.
            foreach (var item in deleteList)
            {
                subPanelObjGuids.Remove(item);
                panelSubPartRotatePanelDic.Remove(item);
            }
            #endregion

            #region 去重（剔除全为重叠面：较少加工内容加工）
            deleteList.Clear();

            // When DOWN remains, the first other face that with DOWN covers every guid in
            // objallTemp is kept alongside DOWN and all other faces are dropped; e.g. objallTemp
            // {1,2,3}, DOWN {1,2}, SIDEL {4}, TOP {3} keeps DOWN and TOP.
            if (subPanelObjGuids.ContainsKey(RotatePanelEnum.DOWN))
            {
                //过滤Y面重复
                var itemListNormal = new List<string>();
                itemListNormal = subPanelObjGuids[RotatePanelEnum.DOWN];
                RotatePanelEnum deleteItem = RotatePanelEnum.DOWN;
                var deleteCount = false;
                foreach (var itemSub in subPanelObjGuids)
                {
                    if (itemSub.Key == RotatePanelEnum.DOWN)
                    {
                        continue;
                    }
                    if (objallTemp.All(o => itemListNormal.Contains(o) || itemSub.Value.Contains(o)))  //其他面存在Y面重复面
                    {
                        deleteItem = itemSub.Key;
                        deleteCount = true;
                        break;
                    }
                }
                if (deleteCount)
                {
                    foreach (var itemSub in subPanelObjGuids)
                    {
                        if (itemSub.Key == RotatePanelEnum.DOWN || itemSub.Key == deleteItem)
                        {
                            continue;
                        }
                        deleteList.Add(itemSub.Key);
                    }
                }

            }

            foreach (var item in deleteList)
            {
                subPanelObjGuids.Remove(item);
                panelSubPartRotatePanelDic.Remove(item);
            }
            deleteList.Clear();

            #endregion

            #region 去重（剔除全为重叠面：只剩下同方向面进行时）
            {
                // Placeholder value, read only when deleteCount is true.
                RotatePanelEnum deleteItem = (RotatePanelEnum)(-1);
                bool deleteCount = false;
                // The first face that alone covers every guid in objallTemp is kept and all others
                // dropped; All on an empty objallTemp is true, so with nothing left to cover the
                // first face in enumeration order is picked.
                foreach (var itemSub in subPanelObjGuids)
                {
                    if (objallTemp.All(o => itemSub.Value.Contains(o)))
                    {
                        deleteItem = itemSub.Key;
                        deleteCount = true;
                        break;
                    }
                }
                if (deleteCount)
                {
                    foreach (var itemSub in subPanelObjGuids)
                    {
                        if (itemSub.Key == deleteItem)
                        {
                            continue;
                        }
                        deleteList.Add(itemSub.Key);
                    }
                }

                foreach (var item in deleteList)
                {
                    subPanelObjGuids.Remove(item);
                    panelSubPartRotatePanelDic.Remove(item);
                }
                deleteList.Clear();

                //上两步骤没有去掉需要面，取最大值
                foreach (var item in subPanelObjGuids)
                {
                    if (objallTemp.Count < 1)
                    {
                        deleteList.Add(item.Key);
                    }
                    if (objallTemp.RemoveAll(o => item.Value.Contains(o)) == 0)
                    {
                        deleteList.Add(item.Key);
                    }
                }
                foreach (var item in deleteList)
                {
                    subPanelObjGuids.Remove(item);
                    panelSubPartRotatePanelDic.Remove(item);
                }

                // The returned order is the surviving keys in dictionary enumeration order; the
                // ranking built at the start only decided which overlapping face survived.
                canSortListOne.Clear();
                foreach (var item in panelSubPartRotatePanelDic)
                {
                    canSortListOne.Add(item.Key);
                }
                if (canSortListOne.Count > 0)
                {
                    sortList = canSortListOne;
                }
                return sortList;
                #endregion
            }
        }

        /// <summary>
        /// Sorts by Item2 truncated to int, highest first, breaking ties by original position; e.g.
        /// [(A,5.9),(B,7.1),(C,5.2)] gives B, A, C because 5.9 and 5.2 both become 5.
        /// </summary>
        static List<Tuple<RotatePanelEnum, double>> DescendingSort(List<Tuple<RotatePanelEnum, double>> sortkeylistdown)
        {
            return sortkeylistdown.Select((value, index) => new { value, index })
                .OrderByDescending(x => (int)x.value.Item2)
                .ThenBy(x => x.index).Select(x => x.value).ToList();
        }
    }
}
