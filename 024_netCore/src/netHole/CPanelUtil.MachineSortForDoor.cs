/*
 * Decides which rotated sub-panels (faces) of a panel will machine its objects, and in what order,
 * then splits the objects into machinable and not machinable. GetPanelMachineSortForDoor offers
 * the faces to AddStepRotatePanelCanList in a fixed priority. It then passes the panel's
 * SubPartRotatePanelDic and a shared list of unplaced GUIDs to SortSubPanelForDoor, which drops
 * redundant faces from that dictionary and removes covered GUIDs from the list. GUIDs still in the
 * list afterwards mark the objects that cannot be machined. When every object is covered, the face
 * order is regrouped by DoorLock planes and by U开槽件, 毛化毛料 and oblique 斜度加工 content, and each face
 * is given the objects no earlier face claimed.
 */
using Clipper2Lib;
using netCore;
using netCore.BoardComponent;
using netCore.Config;
using netCore.CornerComponent;
using netCore.DoorComponent;
using netCore.Model;
using netCore.TQNewComponent;
using netCore.Tools;
using netCore.WindowComponent;
using netDxf;
using netModel;
using netModel.Enum;
using netModel.netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netHole
{
    public static partial class CPanelUtil
    {

        /// <summary>
        /// 得到排序后的非完整板件
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool GetPanelMachineSortForDoor(CBasePanel panel, GlobalProcessParamUtil paramStation, AxisTripLimitEntity tripLimitEntity)
        {
            // Records a timing checkpoint tagged with the panel PID. The later GetCheckTimeContent
            // calls mark the start and end of the sort step and the end of the path with
            // sub-panels.
            netCore.CommonHelper.GetCheckTimeContent("GetPanelMachineSortForDoor2: " + panel.PID, 2, false, true);
            List<RotatePanelEnum> sortList = new List<RotatePanelEnum>();
            List<BaseCamObject> objcanNot = new List<BaseCamObject>();
            // objsub is the full object list. On the path with sub-panels, both CanMachineList and
            // CanNotMachineList are built from it, so each object lands in exactly one of them.
            List<BaseCamObject> objsub = panel.PanelObjSubAll;
            // Only a panel that already has rotated sub-panels can be sorted. Otherwise every
            // object goes to the else branch as not machinable.
            if (panel.SubPartRotatePanelDic.Count > 0)
            {
                // objallTemp starts with every object's GUID and is passed to each step below.
                // Whatever GUIDs remain in it at the end decide which objects count as not
                // machinable.
                List<string> objallTemp = objsub.Select(o => o.GuIdCode).ToList();

                // A snapshot of each face's machinable GUIDs, keyed by rotation, so the steps
                // compare GUID strings instead of objects.
                Dictionary<RotatePanelEnum, List<string>> subPanelObjGuids = new Dictionary<RotatePanelEnum, List<string>>();
                foreach (var item in panel.SubPartRotatePanelDic)
                {
                    subPanelObjGuids.Add(item.Key, item.Value.CanMachineList.Select(o => o.GuIdCode).ToList());
                }

                #region 优先加工正面 如果有底边板但位并且有可加工物体添加面0和面100

                // Faces are offered in a fixed priority: the front face first, then sides 2, 1 and
                // 3, each followed by its NoAxis variant. The order of these calls is the order in
                // which faces are offered.
                RotatePanelEnum rotatePanelEnum = RotatePanelEnum.Face0;
                AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                rotatePanelEnum = RotatePanelEnum.Face0NoAxis;
                AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                rotatePanelEnum = RotatePanelEnum.Face2;
                AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                rotatePanelEnum = RotatePanelEnum.Face2NoAxis;
                AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                rotatePanelEnum = RotatePanelEnum.Face1;
                AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                rotatePanelEnum = RotatePanelEnum.Face1NoAxis;
                AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                rotatePanelEnum = RotatePanelEnum.Face3;
                AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                rotatePanelEnum = RotatePanelEnum.Face3NoAxis;
                AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);

                // The bottom-part faces (10 to 13 and their 110 to 113 counterparts) are tried
                // only when the panel has a down part and objallTemp is still non-empty after the
                // eight faces above.
                if (panel.HasDownPartPanel && objallTemp.Count > 0)
                {
                    // Mode 1 offers the 12/112 pair before the 10/110 pair, and any other value
                    // reverses them. Faces 11/111 and 13/113 come last in either case.
                    if (paramStation.FiveSidePanelRotateMode == 1)
                    {
                        //短边面优先 
                        rotatePanelEnum = RotatePanelEnum.Face12;
                        AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                        rotatePanelEnum = RotatePanelEnum.Face112;
                        AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);

                        rotatePanelEnum = RotatePanelEnum.Face10;
                        AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                        rotatePanelEnum = RotatePanelEnum.Face110;
                        AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                    }
                    else
                    {
                        //长边面优先   
                        rotatePanelEnum = RotatePanelEnum.Face10;
                        AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                        rotatePanelEnum = RotatePanelEnum.Face110;
                        AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);

                        rotatePanelEnum = RotatePanelEnum.Face12;
                        AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                        rotatePanelEnum = RotatePanelEnum.Face112;
                        AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                    }

                    rotatePanelEnum = RotatePanelEnum.Face11;
                    AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                    rotatePanelEnum = RotatePanelEnum.Face111;
                    AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);

                    rotatePanelEnum = RotatePanelEnum.Face13;
                    AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                    rotatePanelEnum = RotatePanelEnum.Face113;
                    AddStepRotatePanelCanList(sortList, objallTemp, subPanelObjGuids, rotatePanelEnum);
                }

                #endregion

                CommonHelper.GetCheckTimeContent("SortSubPanelForDoor2: " + panel.PID, 2, false, true);
                // SortSubPanelForDoor receives the panel's own dictionary and objallTemp and edits
                // both in place. After this call, faces may be gone from SubPartRotatePanelDic and
                // covered GUIDs are gone from objallTemp.
                sortList = SortSubPanelForDoor(paramStation, objsub, objallTemp, panel.SubPartRotatePanelDic, sortList);
                CommonHelper.GetCheckTimeContent("SortSubPanelForDoor2E: " + panel.PID, 2, false, true);
                objcanNot.Clear();
                // Objects whose GUIDs survived the sort have no face that machines them.
                objcanNot.AddRange(objsub.FindAll(o => objallTemp.Contains(o.GuIdCode)));

                // For each such object, the first sub-panel that lists it as not machinable with
                // reason AxisCanNotMachine or GuideRelationRecord supplies the status and message.
                // Entries with any other reason are skipped and the search goes on to later
                // sub-panels. An object with no matching entry keeps its current status.
                foreach (var item in objcanNot)
                {
                    foreach (var t in panel.SubPartRotatePanelDic)
                    {
                        if (t.Value.CanNotMachineList.Exists(o => item.GuIdCode == o.GuIdCode))
                        {
                            var obj = t.Value.CanNotMachineList.Find(o => item.GuIdCode == o.GuIdCode);
                            if (obj.MachineStatus == CanNotMachineReasonType.AxisCanNotMachine)
                            {
                                item.MachineStatus = obj.MachineStatus;
                                item.MachineStatusErrorMsg = obj.MachineStatusErrorMsg;
                                break;
                            }
                            else if (obj.MachineStatus == CanNotMachineReasonType.GuideRelationRecord)
                            {
                                item.MachineStatus = obj.MachineStatus;
                                item.MachineStatusErrorMsg = obj.MachineStatusErrorMsg;
                                break;
                            }
                        }
                    }
                }

                // The reordering below runs only when every object has a face and there is more
                // than one face to order.
                if (objallTemp.Count == 0 && sortList.Count > 1)
                {
                    //已加工面优先
                    List<string> camstrlist = new List<string>();
                    // Each face, in order, drops objects already claimed by an earlier face, so
                    // each GUID stays in only one CanMachineList. This edits the sub-panels' lists
                    // permanently. Example: faces A{1,2} then B{2,3} leave B with {3}.
                    foreach (var item in sortList)
                    {
                        panel.SubPartRotatePanelDic[item].CanMachineList.RemoveAll(o => camstrlist.Contains(o.GuIdCode));
                        camstrlist.AddRange(panel.SubPartRotatePanelDic[item].CanMachineList.Select(o => o.GuIdCode));
                    }

                    // DoorLockSortMachineType 1, 2 or 3 regroups faces by the planes of their
                    // DoorLock objects. Any other value leaves the order unchanged.
                    if (paramStation.DoorLockSortMachineType == 1 || paramStation.DoorLockSortMachineType == 3 || paramStation.DoorLockSortMachineType == 2)
                    {
                        List<RotatePanelEnum> sortListNormal = new List<RotatePanelEnum>();
                        List<RotatePanelEnum> sortListTop = new List<RotatePanelEnum>();
                        List<RotatePanelEnum> sortListNormalTop = new List<RotatePanelEnum>();
                        // Faces whose DoorLock objects use both top/bottom and side planes go to
                        // sortListNormalTop, top/bottom only to sortListTop, and side only to
                        // sortListNormal. Faces with no DoorLock object on these planes are left
                        // ungrouped here.
                        foreach (var item in sortList)
                        {
                            List<BaseCamObject> layerTemp = panel.SubPartRotatePanelDic[item].CanMachineList.FindAll(o => o.ParentSourceType == CamObjectType.DoorLock);
                            if (layerTemp.Exists(o => o.OperatePlane == OperatePlaneFlags.TopFace || o.OperatePlane == OperatePlaneFlags.BottomFace))
                            {
                                if (layerTemp.Exists(o => o.OperatePlane == OperatePlaneFlags.LeftFace || o.OperatePlane == OperatePlaneFlags.RightFace || o.OperatePlane == OperatePlaneFlags.FrontFace || o.OperatePlane == OperatePlaneFlags.BackFace))
                                {
                                    sortListNormalTop.Add(item);
                                }
                                else
                                {
                                    sortListTop.Add(item);
                                }
                            }
                            else if (layerTemp.Exists(o => o.OperatePlane == OperatePlaneFlags.LeftFace || o.OperatePlane == OperatePlaneFlags.RightFace || o.OperatePlane == OperatePlaneFlags.FrontFace || o.OperatePlane == OperatePlaneFlags.BackFace))
                            {
                                sortListNormal.Add(item);
                            }
                        }


                        List<RotatePanelEnum> sortListResult = new List<RotatePanelEnum>();
                        // Types 1 and 3 put side-only faces first and top/bottom-only faces last.
                        // Type 2 reverses that order, with mixed faces in the middle in both
                        // cases.
                        if (paramStation.DoorLockSortMachineType == 1 || paramStation.DoorLockSortMachineType == 3)
                        {
                            sortListResult.AddRange(sortListNormal);
                            sortListResult.AddRange(sortListNormalTop);
                            sortListResult.AddRange(sortListTop);
                        }
                        else if (paramStation.DoorLockSortMachineType == 2)
                        {
                            sortListResult.AddRange(sortListTop);
                            sortListResult.AddRange(sortListNormalTop);
                            sortListResult.AddRange(sortListNormal);
                        }
                        // Ungrouped faces are appended in their prior order, so no face is lost by
                        // the regrouping.
                        sortListResult.AddRange(sortList.FindAll(o => !sortListResult.Contains(o)));

                        sortList = sortListResult;
                    }

                    // When the panel has both U开槽件 and 毛化毛料 objects, faces holding both move to
                    // the front, then faces with U开槽件 only, then all others. Each group keeps its
                    // prior relative order; faces with 毛化毛料 but no U开槽件 fall into the last group.
                    if (objsub.Exists(o => o.ParentSourceType == CamObjectType.U开槽件))
                    {
                        if (objsub.Exists(o => o.ParentSourceType == CamObjectType.毛化毛料))
                        {
                            List<RotatePanelEnum> sortListUHasMaoHua = new List<RotatePanelEnum>();
                            List<RotatePanelEnum> sortListUNoMaoHua = new List<RotatePanelEnum>();
                            List<RotatePanelEnum> sortListNoU = new List<RotatePanelEnum>();
                            foreach (var item in sortList)
                            {
                                if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.毛化毛料))
                                {
                                    if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.U开槽件))
                                    {
                                        sortListUHasMaoHua.Add(item);
                                    }
                                    else
                                        sortListNoU.Add(item);
                                }
                                else
                                {
                                    if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.U开槽件))
                                    {
                                        sortListUNoMaoHua.Add(item);
                                    }
                                    else
                                        sortListNoU.Add(item);
                                }
                            }
                            List<RotatePanelEnum> sortListResult = new List<RotatePanelEnum>();
                            sortListResult.AddRange(sortListUHasMaoHua);
                            sortListResult.AddRange(sortListUNoMaoHua);
                            sortListResult.AddRange(sortListNoU);
                            sortList = sortListResult;
                        }
                    }

                    // The same three-way split runs again, with oblique 斜度加工 objects in place of
                    // 毛化毛料. Because it runs last, it sets the outer grouping, and the earlier
                    // splits only order faces within each group. Example: [A(U), B(U and oblique)]
                    // becomes [B, A].
                    if (objsub.Exists(o => o.ParentSourceType == CamObjectType.U开槽件))
                    {
                        if (objsub.Exists(o => o.ParentSourceType == CamObjectType.斜度加工 && o.IsOblique))
                        {

                            List<RotatePanelEnum> sortListUHasOBlique = new List<RotatePanelEnum>();
                            List<RotatePanelEnum> sortListUNoOBlique = new List<RotatePanelEnum>();
                            List<RotatePanelEnum> sortListNoU = new List<RotatePanelEnum>();
                            foreach (var item in sortList)
                            {
                                if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.斜度加工 && o.IsOblique))
                                {
                                    if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.U开槽件))
                                    {
                                        sortListUHasOBlique.Add(item);
                                    }
                                    else
                                        sortListNoU.Add(item);
                                }
                                else
                                {
                                    if (panel.SubPartRotatePanelDic[item].CanMachineList.Exists(o => o.ParentSourceType == CamObjectType.U开槽件))
                                    {
                                        sortListUNoOBlique.Add(item);
                                    }
                                    else
                                        sortListNoU.Add(item);
                                }
                            }
                            List<RotatePanelEnum> sortListResult = new List<RotatePanelEnum>();
                            sortListResult.AddRange(sortListUHasOBlique);
                            sortListResult.AddRange(sortListUNoOBlique);
                            sortListResult.AddRange(sortListNoU);
                            sortList = sortListResult;
                        }
                    }

                }
                if (sortList.Count > 0)
                {
                    //筛选已加工数量
                    List<string> hasObjs = new List<string>();
                    // Each object is assigned as NeedMachineList to the first face in sortList
                    // whose CanMachineList holds it. After the dedupe above, this equals
                    // CanMachineList. When objects stayed unplaced, the dedupe did not run, so
                    // this first-come assignment is made here.
                    for (int i = 0; i < sortList.Count; i++)
                    {
                        List<BaseCamObject> List1 = panel.SubPartRotatePanelDic[sortList[i]].CanMachineList.FindAll(o => !hasObjs.Contains(o.GuIdCode));
                        hasObjs.AddRange(List1.Select(o => o.GuIdCode));
                        panel.SubPartRotatePanelDic[sortList[i]].NeedMachineList = List1;
                    }
                }
                // CanMachineList and CanNotMachineList split objsub by whether an object's GUID is
                // still in objallTemp.
                panel.CanMachineList = objsub.FindAll(o => !objallTemp.Contains(o.GuIdCode));
                panel.CanNotMachineList = objcanNot;
                panel.SubPanelMachineSort = sortList;
                // Returns true only when every object has a face. Otherwise the method records a
                // timing checkpoint and falls through to return false.
                if (objcanNot.Count == 0)
                {
                    return true;
                }
                CommonHelper.GetCheckTimeContent("SortSubPanelForDoor2ER: " + panel.PID, 2, false, true);
            }
            else//以上逻辑只适用于非完整板件
            {
                // With no sub-panels, nothing is machinable. All objects are appended to whatever
                // CanNotMachineList already holds rather than replacing it.
                panel.CanMachineList = new List<BaseCamObject>();
                panel.CanNotMachineList.AddRange(objsub);
            }
            return false;
        }

        /// <summary>
        /// Narrows the panel's faces to those needed to cover the unplaced GUIDs and returns them.
        /// It mutates both panelSubPartRotatePanelDic and objallTemp, and the caller reads both
        /// afterwards.
        /// </summary>
        private static List<RotatePanelEnum> SortSubPanelForDoor(GlobalProcessParamUtil paramStation, List<BaseCamObject> objall, List<string> objallTemp, Dictionary<RotatePanelEnum, CBasePanel> panelSubPartRotatePanelDic, List<RotatePanelEnum> sortList)
        {
            List<string> objallguids = new List<string>();
            objallguids.AddRange(objall.Select(o => o.GuIdCode).ToList());
            Dictionary<RotatePanelEnum, List<string>> subPanelObjGuids = new Dictionary<RotatePanelEnum, List<string>>();
            // Rebuilt from the dictionary, so it covers every face present there, not only the
            // faces in sortList.
            foreach (var item in panelSubPartRotatePanelDic)
            {
                subPanelObjGuids.Add(item.Key, item.Value.CanMachineList.Select(o => o.GuIdCode).ToList());
            }

            List<RotatePanelEnum> canSortListOne = new List<RotatePanelEnum>();
            // Rule 1 ranks Face0 first, then Face1, Face2 and Face3 by descending lowest Y, then
            // every other face (NoAxis and bottom-part faces) the same way. Otherwise faces are
            // ranked by how few machinable objects they have.
            if (paramStation.DoorRotateRuleInFace == 1)
            {
                List<Tuple<RotatePanelEnum, double>> sortdowns = new List<Tuple<RotatePanelEnum, double>>();
                List<Tuple<RotatePanelEnum, double>> sortkeysNormals = new List<Tuple<RotatePanelEnum, double>>();
                List<Tuple<RotatePanelEnum, double>> sortkeysTops = new List<Tuple<RotatePanelEnum, double>>();
                foreach (var item in panelSubPartRotatePanelDic)
                {
                    if (item.Key == RotatePanelEnum.Face0)
                    {
                        // Min needs each sub-panel's CanMachineList to be non-empty, because Min
                        // on an empty sequence throws InvalidOperationException.
                        sortdowns.Add(new Tuple<RotatePanelEnum, double>(item.Key, item.Value.CanMachineList.Min(o => o.YMin)));
                    }
                    else if (item.Key == RotatePanelEnum.Face2 || item.Key == RotatePanelEnum.Face1 || item.Key == RotatePanelEnum.Face3)
                    {
                        sortkeysNormals.Add(new Tuple<RotatePanelEnum, double>(item.Key, item.Value.CanMachineList.Min(o => o.YMin)));
                    }
                    else
                    {
                        sortkeysTops.Add(new Tuple<RotatePanelEnum, double>(item.Key, item.Value.CanMachineList.Min(o => o.YMin)));
                    }
                }
                // 侧面降序排序
                sortkeysNormals = DescendingSort(sortkeysNormals);
                sortkeysTops = DescendingSort(sortkeysTops);
                foreach (var item in sortdowns)
                {
                    canSortListOne.Add(item.Item1);
                }
                foreach (var item in sortkeysNormals)
                {
                    canSortListOne.Add(item.Item1);
                }
                foreach (var item in sortkeysTops)
                {
                    canSortListOne.Add(item.Item1);
                }
            }
            else
            {
                // OrderBy is stable, so faces with equal counts keep the dictionary's enumeration
                // order. Example: {Face1:3, Face0:1, Face2:3} ranks Face0, Face1, Face2.
                canSortListOne = subPanelObjGuids.OrderBy(s => s.Value.Count).Select(s => s.Key).ToList();
            }

            // Subset pass: a face later in the ranking whose GUIDs are all held by an earlier,
            // non-dropped face is dropped. Under the count ranking a later face is never smaller,
            // so it is dropped only when both sets are equal. A face with no GUIDs is dropped
            // whenever any face ranks ahead of it, since All on an empty set is true.
            List<RotatePanelEnum> ignoreFace = new List<RotatePanelEnum>(); ;
            List<int> ignoreModel = new List<int>();
            for (int i = 0; i < canSortListOne.Count; i++)
            {
                if (!ignoreModel.Contains(i))
                {
                    for (int j = canSortListOne.Count - 1; j >= 0; j--)
                    {
                        if (!ignoreModel.Contains(j) && i < j)
                        {
                            if (subPanelObjGuids[canSortListOne[j]].All(s => subPanelObjGuids[canSortListOne[i]].Contains(s)))
                            {
                                ignoreFace.Add(canSortListOne[j]);
                                ignoreModel.Add(j);
                            }
                        }
                    }
                }
            }
            // Dropped faces are removed from the panel's own dictionary, not only from the local
            // map.
            foreach (var item in ignoreFace)
            {
                subPanelObjGuids.Remove(item);
                panelSubPartRotatePanelDic.Remove(item);
            }
            ignoreFace.Clear();
            // If Face0 remains, the first other face that covers every unplaced GUID together with
            // Face0 is found. If one exists, all faces except those two are dropped. When
            // objallTemp is empty, the first other face passes the test, so Face0 and that face
            // survive.
            if (subPanelObjGuids.ContainsKey(RotatePanelEnum.Face0))
            {
                List<string> itemListNormal = new List<string>();
                itemListNormal = subPanelObjGuids[RotatePanelEnum.Face0];
                RotatePanelEnum key = RotatePanelEnum.Face0;
                bool IsFind = false;
                foreach (var itemSub in subPanelObjGuids)
                {
                    if (itemSub.Key != RotatePanelEnum.Face0 && objallTemp.All(o => itemListNormal.Contains(o) || itemSub.Value.Contains(o)))
                    {
                        key = itemSub.Key;
                        IsFind = true;
                        break;
                    }
                }
                if (IsFind)
                {
                    foreach (var itemSub in subPanelObjGuids)
                    {
                        if (itemSub.Key != RotatePanelEnum.Face0 && itemSub.Key != key)
                        {
                            ignoreFace.Add(itemSub.Key);
                        }
                    }
                }
            }
            foreach (var item in ignoreFace)
            {
                subPanelObjGuids.Remove(item);
                panelSubPartRotatePanelDic.Remove(item);
            }
            ignoreFace.Clear();


            // Next, if a single face covers every unplaced GUID, the first such face becomes the
            // only face. When objallTemp is empty, the first face in enumeration order passes.
            RotatePanelEnum key1 = RotatePanelEnum.Face0NoAxis;
            bool IsFind1 = false;
            foreach (var itemSub in subPanelObjGuids)
            {
                if (objallTemp.All(o => itemSub.Value.Contains(o)))
                {
                    key1 = itemSub.Key;
                    IsFind1 = true;
                    break;
                }
            }
            if (IsFind1)
            {
                foreach (var itemSub in subPanelObjGuids)
                {
                    if (itemSub.Key != key1)
                    {
                        ignoreFace.Add(itemSub.Key);
                    }
                }
            }
            foreach (var item in ignoreFace)
            {
                subPanelObjGuids.Remove(item);
                panelSubPartRotatePanelDic.Remove(item);
            }
            ignoreFace.Clear();
            // Greedy cover in enumeration order: each face removes its GUIDs from objallTemp. A
            // face that removes nothing new, or comes after the list is already empty, is dropped.
            // Example: unplaced {a,b,c} with faces X{a,b}, Y{b}, Z{c}: X removes a and b, Y
            // removes nothing and is dropped, Z removes c. GUIDs left afterwards have no face.
            foreach (var item in subPanelObjGuids)
            {
                if (objallTemp.Count < 1)
                {
                    ignoreFace.Add(item.Key);
                }
                if (objallTemp.RemoveAll(o => item.Value.Contains(o)) == 0)
                {
                    ignoreFace.Add(item.Key);
                }
            }
            foreach (var item in ignoreFace)
            {
                subPanelObjGuids.Remove(item);
                panelSubPartRotatePanelDic.Remove(item);
            }
            // The result lists the surviving faces in the dictionary's enumeration order, not in
            // the ranking built above. That ranking only decided which faces survive the subset
            // pass.
            canSortListOne.Clear();
            foreach (var item in panelSubPartRotatePanelDic)
            {
                canSortListOne.Add(item.Key);
            }
            // If every face was dropped, the caller's sortList is returned unchanged.
            if (canSortListOne.Count > 0)
            {
                sortList = canSortListOne;
            }
            return sortList;
        }

        /// <summary>
        /// 降序
        /// </summary>
        /// <param name="sortkeylistdown"></param>
        /// <returns></returns>
        private static List<Tuple<RotatePanelEnum, double>> DescendingSort(List<Tuple<RotatePanelEnum, double>> sortkeylistdown)
        {
            // Orders by Item2 truncated to int, largest first, and breaks ties by position in the
            // input. For example, 12.7 and 12.2 both become 12 and keep their input order.
            return sortkeylistdown.Select((value, index) => new { Value = value, Index = index })
                             .OrderByDescending(x => (int)x.Value.Item2).ThenBy(x => x.Index)
                             .Select(x => x.Value)
                             .ToList();
        }
    }
}
