/*
 * Works out whether a hole's quadrant must be swapped for a sub-panel, and regenerates a panel's
 * machining features from their stored parameter objects after its coordinate quadrant changes.
 * GetQuadrantForSubPanel asks GetIsSymmetryQuadrant whether the station type and rotation call for
 * a swap, and if so maps the quadrant through GetQuadrantSymmetry. ChangeCoorQurant first calls
 * UpdateToCurQuadrantFromFirst on the panel. It then walks each feature list on the panel and
 * replaces items with ones rebuilt from their ParamObj: locks, slots, door handles, hinges,
 * gemels, lamellos, key holes, oblique slots and the mixed ObjCollection. All changes are made in
 * place on the passed panel, and nothing is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using netModel.Model;
using netHoleModel;
using netCore.ParamHelper;
using netModel.Enum;
using netCore.Model;
using System.Xml.Serialization;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// The result depends only on codesSym, stationType and rotatePanel; CoorAngle is accepted
        /// but never read.
        /// </summary>
        public static bool GetIsSymmetryQuadrant(bool codesSym, int stationType, double CoorAngle, RotatePanelEnum rotatePanel)
        {
            
            bool sym = false;
            // With codesSym false the answer is false for every station type and rotation.
            if (!codesSym)
            {
                return sym;
            }
            // Station type 1 has its own table. Angle90, Angle180, Angle0_HorMirror and
            // Angle90_HorMirror give true, and the other four named rotations give false. Any
            // other enum value reaches default and keeps false.
            if (stationType == 1)
            {
                switch (rotatePanel)
                {
                    case RotatePanelEnum.Angle0:
                    case RotatePanelEnum.Angle270:
                        sym = false;
                        break;
                    case RotatePanelEnum.Angle90:
                    case RotatePanelEnum.Angle180:
                        sym = true;
                        break;
                    case RotatePanelEnum.Angle0_HorMirror:
                    case RotatePanelEnum.Angle90_HorMirror:
                        sym = true;
                        break;
                    case RotatePanelEnum.Angle180_HorMirror:
                    case RotatePanelEnum.Angle270_HorMirror:
                        sym = false;
                        break;
                    default:
                        break;
                }
                return sym;
            }
            

            // Every station type other than 1 uses this second table. Here Angle180, Angle270,
            // Angle0_HorMirror and Angle270_HorMirror give true. For example, Angle90 gives true
            // on station type 1 but false on station type 2.
            switch (rotatePanel)
            {
                case RotatePanelEnum.Angle0:
                case RotatePanelEnum.Angle90:
                    sym = false;
                    break;
                case RotatePanelEnum.Angle180:
                case RotatePanelEnum.Angle270:
                    sym = true;
                    break;
                case RotatePanelEnum.Angle0_HorMirror:
                case RotatePanelEnum.Angle270_HorMirror:
                    sym = true;
                    break;
                case RotatePanelEnum.Angle90_HorMirror:
                case RotatePanelEnum.Angle180_HorMirror:
                    sym = false;
                    break;
                default:
                    break;
            }

            return sym;

        }
        /// <summary>
        /// 对孔象限进行子板对称操作
        /// </summary>
        public static int GetQuadrantForSubPanel(bool codesSym, int quadrant, double CoorAngle, int stationType, RotatePanelEnum rotatePanel)
        {
            // The arguments are reordered to match GetIsSymmetryQuadrant's parameter order
            // (codesSym, stationType, CoorAngle, rotatePanel).
            bool isQuadrantSymmetry = GetIsSymmetryQuadrant(codesSym, stationType, CoorAngle, rotatePanel);
            if (!isQuadrantSymmetry)
            {
                return quadrant;
            }
            // Example: quadrant 3 with symmetry required returns 4. An input outside 1..4, such as
            // 0 or 5, comes back as 0.
            return GetQuadrantSymmetry(quadrant);
            
        }
        /// <summary>
        /// Swaps quadrants in pairs, 1 with 2 and 3 with 4. The mapping is its own inverse, so
        /// applying it twice gives back any valid quadrant. Anything else yields 0.
        /// </summary>
        public static int GetQuadrantSymmetry(int coorquadrant)
        {
            if (coorquadrant == 1)
            {
                return 2;
            }
            if (coorquadrant == 2)
            {
                return 1;
            }
            if (coorquadrant == 3)
            {
                return 4;
            }
            if (coorquadrant == 4)
            {
                return 3;
            }
            return 0;
        }
        /// <summary>
        /// 改变坐标系象限
        /// </summary>
        public static void ChangeCoorQurant(Quadrant curQuadrant, double coorAngle, CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // This update runs before any feature is regenerated, so every rebuild call below
            // works on the panel as it stands after it.
            UpdateToCurQuadrantFromFirst(panel, curQuadrant);
            
            //锁
            for (var i = 0; i < panel.Locks.Count; i++)
            {
                // Locks with no ParamObj are left untouched. isChangedInParam starts true and is
                // passed by ref, and the rebuilt lock is kept only if it is still true afterward.
                // Otherwise the existing lock stays in place.
                if (panel.Locks[i].ParamObj != null)
                {
                    var isChangedInParam = true;
                    var lockTemp = netCore.ParamHelper.ParamToLock.GetLockFromParam(panel, panel.Locks[i].ParamObj ,panel.Locks[i], ref isChangedInParam);
                    if (isChangedInParam == true)
                    {
                        panel.Locks[i] = lockTemp;
                    }
                }
            }
            //槽
            if (panel.Slots.Count > 0)
            {
                for (var i = 0; i < panel.Slots.Count; i++)
                {
                    // A slot with no parameters, or whose parameters have Face None, first gets a
                    // ParamObj derived from the slot itself. This lets it go through the same
                    // regeneration as slots that already carried parameters.
                    if (panel.Slots[i].ParamObj == null || panel.Slots[i].ParamObj.Face == OperatePlaneFlags.None)
                    {
                        panel.Slots[i].ParamObj = netCore.ParamHelper.ParamToSlot.GetParamFromBaseSlot(panel.Slots[i], panel);
                    }
                    // Checked again because the derivation above may still leave ParamObj null,
                    // and such slots are then kept unchanged.
                    if(panel.Slots[i].ParamObj != null)
                    {
                        var isChangedInParam = true;
                        var slotTemp = netCore.ParamHelper.ParamToSlot.GetSlotFromParam(panel.Slots[i].ParamObj, panel.Slots[i], panel, ref isChangedInParam);
                        if (isChangedInParam == true)
                        {
                            panel.Slots[i] = slotTemp;
                        }
                    }
                    
                }
            }
            //手铰
            if (panel.DoorHandles.Count > 0)
            {
                for (var i = 0; i < panel.DoorHandles.Count; i++)
                {
                    // Handles are replaced with no null or change check. Whatever the call returns
                    // is stored as is, even when ParamObj is null.
                    panel.DoorHandles[i] = ParamToDoorHandle.GetDoorHandleFromParam(panel, panel.DoorHandles[i].ParamObj, panel.DoorHandles[i]);
                }
            }
            //铰
            if (panel.DoorHinges.Count > 0)
            {
                // GetDoorHingesFromParam produces a whole set of hinges from one parameter object.
                // So hinges are grouped by ParentMainGuIdCode, and only the first of each group is
                // used as the source. ToList takes a snapshot, so later changes to
                // panel.DoorHinges do not disturb this loop.
                var doorHinges = panel.DoorHinges.GroupBy(param => param.ParentMainGuIdCode).Select(g => g.First()).ToList();
                //每个铰模型替换换
                for (int i = 0; i < doorHinges.Count; i++)
                {   
                    // The parameters are deep-copied before the group's hinges are removed, so the
                    // rebuild does not work on the parameter object of a hinge that has just been
                    // dropped.
                    var param = netCore.ObjectHelper.DeepCopy(doorHinges[i].ParamObj);
                    // Example: hinges A1, A2 and B1 form groups A and B. The first pass removes A1
                    // and A2 and appends the new A set, and the second pass does the same for B.
                    // The new hinges are appended and are not revisited.
                    panel.DoorHinges.RemoveAll(it => it.ParentMainGuIdCode == doorHinges[i].ParentMainGuIdCode);
                    panel.DoorHinges.AddRange(ParamToDoorHinge.GetDoorHingesFromParam(panel, param));
                }
               
            }
            //门锁
            if (panel.DoorGemels.Count > 0)
            {
                for (var i = 0; i < panel.DoorGemels.Count; i++)
                {
                    var param = panel.DoorGemels[i].ParamObj;
                    // The existing gemel's ParentGuIdCode is passed through, and only the first
                    // element of the returned list replaces the gemel.
                    panel.DoorGemels[i] = ParamToDoorGemel.GetEditDoorGemelFromParamSub(panel,param, panel.DoorGemels[i], panel.DoorGemels[i].ParentGuIdCode)[0];
                }
            }
            //接线盒
            if (panel.Lamellos.Count > 0)
            {
                for (var i = 0; i < panel.Lamellos.Count; i++)
                {
                    var param = panel.Lamellos[i].ParamObj;
                    // Lamellos with no parent code or no parameters are skipped and keep their
                    // current form.
                    if(!string.IsNullOrEmpty(panel.Lamellos[i].ParentMainGuIdCode)&&param!=null)
                    {
                        // The tuple carries the rebuilt lamello with its companion hole and
                        // oblique hole, and either companion may be null. Nothing changes when the
                        // tuple or its lamello is null.
                        Tuple<CBaseLamello, CBaseHole, CBaseObliqueHole> lamelloParts = ParamToLamello.GetLamelloSubFromParam(param, panel, sixSideDrillParamUtil, panel.Lamellos[i].ParentMainGuIdCode,panel.Lamellos[i].ParamSourceObj);
                        if (lamelloParts!=null && lamelloParts.Item1!=null)
                        {
                            bool isLamelloInPlane = true;
                            // A lamello with a customized hypotenuse skips the in-plane test and
                            // is always kept.
                            if (lamelloParts.Item1.IsHypotenuseCustomize)
                                isLamelloInPlane = false;
                            if (!isLamelloInPlane || ParamToLamello.IsLamelloInPlane(panel, lamelloParts.Item1))
                            {
                                panel.Lamellos[i] = lamelloParts.Item1;
                                // The companion hole replaces, at the same index, the panel hole
                                // whose GuIdCode equals param.HoleMachineId. If no hole matches,
                                // nothing is added.
                                if (lamelloParts.Item2 != null && !string.IsNullOrEmpty(param.HoleMachineId) && panel.Holes.Exists(o => o.GuIdCode == param.HoleMachineId))
                                {
                                    int indexHole = panel.Holes.FindIndex(o => o.GuIdCode == param.HoleMachineId);
                                    panel.Holes[indexHole] = lamelloParts.Item2;
                                }
                                if (lamelloParts.Item3 != null && !string.IsNullOrEmpty(param.ObliqueHoleMachineId) && panel.ObliqueHoles.Exists(o => o.GuIdCode == param.ObliqueHoleMachineId))
                                {
                                    int indexObliqueHole = panel.ObliqueHoles.FindIndex(o => o.GuIdCode == param.ObliqueHoleMachineId);
                                    panel.ObliqueHoles[indexObliqueHole] = lamelloParts.Item3;
                                }
                            }
                            else
                            {
                                // For an out-of-plane lamello, the old lamello entry is left in
                                // the list, but its linked hole and oblique hole are removed from
                                // the panel.
                                if (lamelloParts.Item2 != null && !string.IsNullOrEmpty(param.HoleMachineId) && panel.Holes.Exists(o => o.GuIdCode == param.HoleMachineId))
                                {
                                    panel.Holes.RemoveAll(o => o.GuIdCode == param.HoleMachineId);
                                }
                                if (lamelloParts.Item3 != null && !string.IsNullOrEmpty(param.ObliqueHoleMachineId) && panel.ObliqueHoles.Exists(o => o.GuIdCode == param.ObliqueHoleMachineId))
                                {
                                    panel.ObliqueHoles.RemoveAll(o => o.GuIdCode == param.ObliqueHoleMachineId);
                                }
                            }
                            
                        }
                    }
                }
            }
            //门方孔锁
            if (panel.DoorKeyHoles.Count > 0)
            {
                for (var i = 0; i < panel.DoorKeyHoles.Count; i++)
                {
                    panel.DoorKeyHoles[i] = ParamToDoorKeyHole.GetEditDoorKeyHoleFromParam(panel,panel.DoorKeyHoles[i].ParamObj, panel.DoorKeyHoles[i]);
                }
                
            }
            //斜槽
            if (panel.ObliqueSlots.Count > 0)
            {
                // The loop runs backward because items may be removed with RemoveAt. Going from
                // the end keeps the indices of the items not yet visited valid.
                for (var i = panel.ObliqueSlots.Count-1; i >= 0 ; i--)
                {
                    var isChangedInParam = true;
                    // Unlike locks and slots, where a false flag keeps the old item, a false
                    // isChangedInParam here deletes the oblique slot.
                    var doorToolObliqueSlotTemp = ParamToObliqueSlot.GetObliqueSlotBasicInfoFromParam(panel.ObliqueSlots[i].ParamObj, panel, ref isChangedInParam, panel.ObliqueSlots[i]);

                    if (isChangedInParam == true)
                    {
                        panel.ObliqueSlots[i] = doorToolObliqueSlotTemp;
                    }
                    else
                    {
                        panel.ObliqueSlots.RemoveAt(i);
                    }
                }

            }
            //模型和参数
            for (int i = 0; i < panel.ObjCollection.Count; i++)
            {
                // ObjCollection holds mixed feature types, so each entry is dispatched on
                // ObjectType and cast to the matching class. Types not listed are left as they
                // are. An entry whose ObjectType does not match its actual class would make the
                // cast throw InvalidCastException.
                if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorHoleObj)
                {
                    var oldDoorHole = (CBaseDoorHole)panel.ObjCollection[i];
                    var newDoorHole = ParamToDoorHole.GetDoorHoleFromParam(panel, oldDoorHole.ParamObj, oldDoorHole);
                    // Door holes are the only branch that guards against a null result. Every
                    // other branch stores the rebuilt object directly.
                    if (newDoorHole!=null)
                    {
                        panel.ObjCollection[i] = newDoorHole;
                    }
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorStraightenerObj)
                {
                    var objtmp = (CBaseDoorStraightener)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(panel, objtmp.ParamObj, objtmp);
                }
                else if(panel.ObjCollection[i].ObjectType == CamObjectType.UniversalSlotObj)
                {
                    var tempbase = (CBaseUniversalSlot)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToUniversalSlot.GetUniversalSlotFromParam(panel,tempbase.ParamObj,tempbase);
                }
                else if(panel.ObjCollection[i].ObjectType == CamObjectType.DoorSkeletonLineObj)
                {
                    var tempbase = (CBaseSkeletalLine)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToSkeletalLine.GetSkeletalLineFromParam(panel, tempbase.ParamObj, tempbase);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorSkeletonDoorBoardTObj)
                {
                    var tempbase = (CBaseSkeletonDoorBoardT)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToSkeletonT.GetSkeletonDoorBoardTFromParam(panel, tempbase.ParamObj, tempbase);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorSkeletonDoorBoardLObj)
                {

                    var tempbase = (CBaseSkeletonDoorBoardL)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToSkeletalBoardL.GetBoardFromParam(panel, tempbase.ParamObj, tempbase);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorHandleObj)
                {

                    var tempbase = (CBaseDoorHandle)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToDoorHandle.GetDoorHandleFromParam(panel, tempbase.ParamObj, tempbase);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorLockObj)
                {

                    var tempbase = (CBaseDoorLock)panel.ObjCollection[i];
                    // Door locks keep only the first returned element, and this is the only
                    // ObjCollection branch that passes sixSideDrillParamUtil.
                    panel.ObjCollection[i] = ParamToDoorLock.GetDoorLockFromParam(panel, tempbase.ParamObj, tempbase, sixSideDrillParamUtil)[0];
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorCloserObj)
                {

                    var tempbase = (CBaseDoorCloser)panel.ObjCollection[i];
                    // The door closer call takes the parameters before the panel, unlike the
                    // neighbouring branches. Its result still replaces the entry at the same
                    // index.
                    panel.ObjCollection[i] = ParamToDoorCloser.GetDoorClosersFromParamSub(tempbase.ParamObj, panel, tempbase);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.HeavenEarthSideObj)
                {
                    var tempObj = (CBaseHeavenEarthSide)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToHeavenEarth.GetHeavenEarthSideFromParam(panel, tempObj.ParamObj, tempObj);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.HeavenEarthUpObj)
                {
                    var tempObj = (CBaseHeavenEarthUp)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToHeavenEarth.GetHeavenEarthUpFromParam(panel, tempObj.ParamObj, tempObj);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.WindowBlindObj)
                {
                    var tempObj = (CBaseWindowBlind)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToWindowBlind.GetWindowBlindFromParam(panel, tempObj.ParamObj, tempObj);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.WaistDowelObj)
                {
                    var tempObj = (CBaseWaistDowel)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToWaistDowel.GetWaistDowelFromParam(panel, tempObj.ParamObj, tempObj);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorDovetailObj)
                {
                    var tempObj = (BaseDoorDovetail)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToDoorDovetail.GetDoorDovetailFromParam(panel, tempObj.ParamObj, tempObj);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorTenonJointKnifeObj)
                {
                    var tempObj = (BaseTenonJointKnife)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToTenonJointKnife.GetTenonJointKnifeFromParam(panel, tempObj.ParamObj, tempObj);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.DoorCustomDiagramObj)
                {
                    var tempObj = (BaseCustomDiagram)panel.ObjCollection[i];
                    // Custom diagrams are the last type handled. Any entry whose ObjectType
                    // matches none of these branches is left in place unchanged.
                    panel.ObjCollection[i] = ParamToCustomDiagram.GetCustomDiagramFromParam(panel, tempObj.ParamObj, tempObj);
                }
            }
        }
    }
}
