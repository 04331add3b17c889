/*
 * Turns a door-hinge parameter into the CAM objects machined on a panel. A normal hinge gets an
 * outer slot, an inner slot, a second inner slot and round holes. A special or image hinge gets a
 * special slot, an optional pre-slot handle and holes. GetDoorHingesFromParam places one or more
 * hinges along an edge by CreateType, takes each hinge's stored machine IDs through
 * GetNewCDoorHingeParam and builds each one with GetDoorHingeFromParamSub, which calls
 * GetSlotFromDoorHingeParam, GetDoorHingeHolesFromParamSub and, for pre-slots, GetDoorHandleParam.
 * The GUIDs a hinge ends up with are written back into its parameter and gathered into a shared
 * MachineListForCreate, so a rebuild from that list reuses them in order. HasSelectedTools and
 * GetAdvanceSettingList check tool numbers and list per-part setting rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netHole;
using netModel.Attachment;
using netModel.netHole.BasePanelHoleSlot;
using Obledex.Phoenix.Localization;
using netModel.Enum;
using netModel.netG;
using netCore.Geo;
using netCore.netMap;
using netToolLib;
using netHoleModel;
using netDxf;
using netDxf.Entities;
using netModel.netHole;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Holds only static methods and no fields, so no state is kept between calls; everything a
    /// method needs arrives through its arguments.
    /// </summary>
    public class ParamToDoorHinge
    {
        /// <summary>
        /// Maps a hinge parameter onto a FootPlate door-handle parameter. handlesource 0 uses the
        /// hinge's own slot data with the normal machine IDs and the Handle_Up_WiseLighting style.
        /// Values 1, 2 and 3 build a pre-slot from NormalPreSlotMachineId, PreSlotDepth and
        /// PreSlotToolNo with the Handle_WiseLighting style. GetDoorHingeFromParamSub calls it with
        /// 2 for Special and 3 for SpecialImage hinges. DistanceX is measured from the far end of
        /// the edge: the edge size minus DistanceXUp minus the handle length.
        /// </summary>
        public static CDoorHandleParam GetDoorHandleParam(CDoorHingeParam hingeParam, double panellength, double panelwidth, int handlesource = 0)//handleSource 0:普通把手 1:特殊把手
        {
            CDoorHandleParam doorHandleParam = new CDoorHandleParam(netModel.netHole.EnumFlags.DoorHandlesType.FootPlate);
            //更多功能二次优化版本，铰通全铣的合页预孔用的是AB面
            if (hingeParam.CurMachiningFace != OperatePlaneFlags.OperateFaceA && hingeParam.CurMachiningFace != OperatePlaneFlags.OperateFaceB)
            {
                // OffsetDistance is carried over only for edge machining; when the hinge is milled
                // from face A or B, the handle keeps whatever OffsetDistance the new object starts
                // with.
                doorHandleParam.OffsetDistance = hingeParam.OffsetDistance;
            }
            doorHandleParam.ArrowFace = hingeParam.ArrowFace;
            doorHandleParam.SourceType = CamObjectType.HingeObj;

            //创建普通预孔、包含导入、扫码创建的预孔加工数据
            //此处参考把手的创建使用一种机床 双层格配置
            if (handlesource == 1 || handlesource ==2 || handlesource == 3)
            {
                // With an empty NormalPreSlotMachineId, MachineId is left as the new handle
                // parameter set it, but the machine style is still switched.
                if (!string.IsNullOrEmpty(hingeParam.NormalPreSlotMachineId))
                    doorHandleParam.MachineId = hingeParam.NormalPreSlotMachineId;//20230314 此处造成不同类型的铰孔加工id相同导致的问题
                doorHandleParam.MachineStyle = netModel.Enum.MachineStyleEnum.Handle_WiseLighting;
            }
            else
            {
                //创建普通铰孔、包含导入、扫码创建的铰孔加工数据
                //此处参考把手的创建使用一种机床 双层格配置
                if (!string.IsNullOrEmpty(hingeParam.NormalMachineId))
                {
                    // The three normal IDs are copied together and only when NormalMachineId is
                    // set, so a hinge with an empty NormalMachineId passes none of them, even if
                    // its inner or forming IDs are filled.
                    doorHandleParam.MachineId = hingeParam.NormalMachineId;//20230314 此处造成不同类型的铰孔加工id相同导致的问题
                    doorHandleParam.NarrowMachineId = hingeParam.NormalInnerMachineId;
                    doorHandleParam.WideMachineId = hingeParam.NormalFormingMachineId;
                }
                doorHandleParam.MachineStyle = netModel.Enum.MachineStyleEnum.Handle_Up_WiseLighting;
            }

            // The dictionary is new on each call and holds at most one Handle entry from here and
            // one Handle_ClearEdge entry from below; the two keys differ, so the Add calls cannot
            // collide.
            doorHandleParam.MachineIdDic = new Dictionary<netModel.Enum.MachineStyleEnum, string>();
            if (handlesource == 1 || handlesource == 2 || handlesource == 3)
            {
                if (!string.IsNullOrEmpty(hingeParam.NormalPreSlotMachineId))
                    doorHandleParam.MachineIdDic.Add(netModel.Enum.MachineStyleEnum.Handle, hingeParam.NormalPreSlotMachineId);
            }
            else
            {
                if (!string.IsNullOrEmpty(hingeParam.NormalMachineId))
                    doorHandleParam.MachineIdDic.Add(netModel.Enum.MachineStyleEnum.Handle, hingeParam.NormalMachineId);
            }
                
            // CurFace starts as the hinge's face; the A/B block below replaces it with
            // CurMachiningFace.
            doorHandleParam.CurFace = hingeParam.CurFace;
            //普通把手显示特殊预孔的加工数据。需要把铰的长度width宽放进把手的width
            //铰的长度赋值给了高长length
            if (handlesource == 1 || handlesource == 2)//如果是导入的参数
            {
                doorHandleParam.Width = hingeParam.Depth;
                doorHandleParam.Depth = hingeParam.PreSlotDepth;
            }
            else if(handlesource == 3)//20230316 没有给参数。属于铰孔撞间距创建预孔。为了让用户看得清楚
            {
                doorHandleParam.Width = hingeParam.Depth;
                doorHandleParam.Depth = hingeParam.PreSlotDepth;
            }
            else //如果除了把手 铰孔还显示其他类型的预孔
            {
                doorHandleParam.Width = hingeParam.Depth;
                doorHandleParam.Depth = hingeParam.Width;
            }
                

            // When milling from face A or B, width and depth are set again. Sources 1 and 2 use
            // the full hinge Width, source 3 narrows it by Radius, and source 0 keeps the hinge's
            // own Depth and Width. Example for source 3: Width 20 and Radius 3 give a handle width
            // of 17.
            if (hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceA || hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceB)
            {
                doorHandleParam.CurFace = hingeParam.CurMachiningFace;
                if (handlesource == 1 || handlesource == 2)//如果是导入的参数
                {
                    doorHandleParam.Depth = hingeParam.PreSlotDepth;
                    doorHandleParam.Width = hingeParam.Width;
                }
                else if (handlesource == 3)//20230316 没有给参数。属于铰孔撞间距创建预孔。为了让用户看得清楚
                {
                    doorHandleParam.Depth = hingeParam.PreSlotDepth;
                    doorHandleParam.Width = hingeParam.Width-hingeParam.Radius;
                }
                else //如果除了把手 铰孔还显示其他类型的预孔
                {
                    doorHandleParam.Depth = hingeParam.Depth;
                    doorHandleParam.Width = hingeParam.Width;
                }
            }
            doorHandleParam.Direction = hingeParam.Direction;
            doorHandleParam.BrokenSkinSpeed = hingeParam.BrokenSkinSpeed;
            doorHandleParam.BrokenSkinThickness = hingeParam.BrokenSkinThickness;
            doorHandleParam.CleanEdgeDirection = hingeParam.CleanEdgeDirection;
            doorHandleParam.ClearEdgeSpeed = hingeParam.ClearEdgeSpeed;
            doorHandleParam.ClearEdgeThickness = hingeParam.ClearEdgeThickness;
            doorHandleParam.DoorHandleType = netModel.netHole.EnumFlags.DoorHandlesType.FootPlate;
            doorHandleParam.IsProcess = hingeParam.IsProcess;
            // Source 2 places the handle over the short part. With a C or D direction, panellength
            // 700, DistanceXUp 100, ShortBias 5 and LengthShort 30, DistanceX is 700 - 100 - 5 -
            // 30 = 565 and Length is 30. Directions other than C and D measure against panelwidth.
            if (handlesource == 2)
            {
                if (hingeParam.Direction == OperatePlaneFlags.OperateFaceC || hingeParam.Direction == OperatePlaneFlags.OperateFaceD)
                {
                    doorHandleParam.DistanceX = panellength - hingeParam.DistanceXUp - hingeParam.ShortBias - hingeParam.LengthShort;
                } else {
                    doorHandleParam.DistanceX = panelwidth - hingeParam.DistanceXUp - hingeParam.ShortBias - hingeParam.LengthShort;
                }
                doorHandleParam.Length = hingeParam.LengthShort;
            }
            else
            {
                // The other sources span the full hinge length: panellength 700, DistanceXUp 100
                // and Length 50 give a DistanceX of 550.
                if (hingeParam.Direction == OperatePlaneFlags.OperateFaceC || hingeParam.Direction == OperatePlaneFlags.OperateFaceD)
                {
                    doorHandleParam.DistanceX = panellength - hingeParam.DistanceXUp - hingeParam.Length;
                }
                else
                {
                    doorHandleParam.DistanceX = panelwidth - hingeParam.DistanceXUp - hingeParam.Length;
                }
                doorHandleParam.Length = hingeParam.Length;
            }

            // Pre-slot sources use PreSlotToolNo and never get a clear-edge tool; only source 0
            // can add one.
            if (handlesource == 1 || handlesource == 2 || handlesource == 3)
                doorHandleParam.ToolNo = hingeParam.PreSlotToolNo;
            else
            {
                doorHandleParam.ToolNo = hingeParam.ToolNo;
                // A clear-edge tool adds a Handle_ClearEdge machine entry. It is keyed to
                // NormalFormingMachineId when that is set, otherwise to a fresh GUID in the
                // 32-digit "N" format, which differs on every call.
                if (!string.IsNullOrEmpty(hingeParam.ToolNoClearEdge))//含有清边刀
                {
                    doorHandleParam.ToolNo = hingeParam.ToolNo;
                    doorHandleParam.ToolNoClearEdge = hingeParam.ToolNoClearEdge;
                    doorHandleParam.IsClearEdgeToolValid = true;
                    if (!string.IsNullOrEmpty(hingeParam.NormalFormingMachineId))
                    {
                        doorHandleParam.MachineIdDic.Add(MachineStyleEnum.Handle_ClearEdge, hingeParam.NormalFormingMachineId);
                    }
                    else
                    {
                        doorHandleParam.MachineIdDic.Add(MachineStyleEnum.Handle_ClearEdge, Guid.NewGuid().ToString("N"));
                    }
                }
            }
            return doorHandleParam;
        }
        /// <summary>
        /// 用户可能会调整铰的自动装配ID数量 这里用于实际创建铰时，按照空间创建相应的数量铰
        /// 此函数的改动可能会影响到1.及自动创建铰孔2.及参数中设置的铰3.点击参数设置按生成方式创建铰
        /// 暂时会全部关联参数设置的生成方式
        /// </summary>
        /// <param name="hingeParamSource"></param>
        /// <param name="machineIdIndex"></param>
        /// <returns></returns>
        static CDoorHingeParam GetNewCDoorHingeParam(CDoorHingeParam hingeParamSource, int machineIdIndex)
        {
            // All changes below are made on the DeepCopy result, and that object is returned;
            // hingeParamSource itself is never assigned to here.
            CDoorHingeParam hingeParam = ObjectHelper.DeepCopy(hingeParamSource);

            //用户调整过的铰参数，并且自动装配的总数要大于index
            if (hingeParam.MachineListForCreate != null && hingeParam.MachineListForCreate.Count > machineIdIndex)
            {
                // machineIdIndex is the position of the hinge being built, so the nth hinge of a
                // layout takes the nth stored machine entry. Example: with three stored entries,
                // index 3 falls to the branch below, so a fourth hinge gets blank IDs.
                netHole.HingeMachineEntity firstMachine = hingeParam.MachineListForCreate[machineIdIndex];
                hingeParam.MachineId = firstMachine.MachineId;
                hingeParam.NormalMachineId = firstMachine.NormalMachineId;
                hingeParam.NormalInnerMachineId = firstMachine.NormalInnerMachineId;
                hingeParam.NormalFormingMachineId = firstMachine.NormalFormingMachineId;
                hingeParam.HideOutMachineId = firstMachine.HideOutMachineId;
                hingeParam.HideInnerMachineId = firstMachine.HideInnerMachineId;
                hingeParam.HideInner2MachineId = firstMachine.HideInner2MachineId;
                hingeParam.ParentMachineId = firstMachine.ParentMachineId;
                hingeParam.BaseMachineId = firstMachine.BaseMachineId;
                hingeParam.NormalPreSlotMachineId = firstMachine.NormalPreSlotMachineId;
                hingeParam.SpecialSlotId = firstMachine.SpecialSlotId;
                hingeParam.SpecialSlotClearEdgeId = firstMachine.SpecialSlotClearEdgeId;
                hingeParam.HoleSubMachineId = firstMachine.HoleSubMachineId;
            }
            else
            {
                //如果是程序创建(导入或者通过铰孔撞间距、自动创建铰孔等方式)
                //暂时不判断当前关于孔是否导入的逻辑，仅仅以关联参数生成方式的逻辑为主
                hingeParam.MachineId = "";
                // Blank IDs make GetDoorHingeFromParamSub fall back to its parentGuidCode argument
                // for the parent key and to new GUIDs for the three slots and the pre-slot handle.
                // The hinge's own GuIdCode stays as the new CBaseDoorHinge sets it.
                hingeParam.ParentMachineId = "";
                hingeParam.BaseMachineId = "";
                hingeParam.NormalMachineId = "";
                hingeParam.NormalInnerMachineId = "";
                hingeParam.NormalFormingMachineId = "";
                hingeParam.HideOutMachineId = "";
                hingeParam.HideInnerMachineId = "";
                hingeParam.HideInner2MachineId = "";
                hingeParam.NormalPreSlotMachineId = "";
                hingeParam.SpecialSlotId = "";
                hingeParam.SpecialSlotClearEdgeId = "";
                // An empty list means no hole can reuse a stored ID through this parameter.
                hingeParam.HoleSubMachineId = new List<string> { };
            }
            return hingeParam;
        }

        /// <summary>
        /// Builds all hinges of one parameter along one panel edge. CreateType 1 spreads Amount
        /// hinges evenly, 2 steps by SpaceBetweenHole, and 3 uses custom upper and lower positions;
        /// any other value returns an empty list. An old hinge supplies only the shared parent key
        /// here and is not passed on to GetDoorHingeFromParamSub.
        /// </summary>
        public static List<CBaseDoorHinge> GetDoorHingesFromParam(CBasePanel panel, CDoorHingeParam hingeParamSource, CBaseDoorHinge olddoorHinge = null)
        {
            List<CBaseDoorHinge> lstHinges = new List<CBaseDoorHinge>();
            CDoorHingeParam hingeParam = ObjectHelper.DeepCopy(hingeParamSource);
            double width = panel.Width;
            double length = panel.Length;
            // Directions E and F run along the panel width; all other directions run along its
            // length.
            var actualLength = (hingeParam.Direction == OperatePlaneFlags.OperateFaceF || hingeParam.Direction == OperatePlaneFlags.OperateFaceE) ? width: length;
            //20230219 添加对于三级父主键GuidCode2的判断
            //在关系中一级铰与二级铰有相同的父主键
            string parentGuidCode = Guid.NewGuid().ToString("N");
            // One parent key is shared by all hinges built in this call: the old hinge's parent,
            // else BaseMachineId, else a new GUID. GetDoorHingeFromParamSub still prefers a
            // non-empty BaseMachineId on each per-hinge parameter, so this value decides the
            // parent only where that field is blank.
            if (olddoorHinge != null)
            {
                parentGuidCode = olddoorHinge.ParentGuIdCode;
            }
            else if (!string.IsNullOrEmpty(hingeParam.BaseMachineId))
            {
                parentGuidCode = hingeParam.BaseMachineId;
            }
            // Counts hinges as they are built, so each one picks its own entry from
            // MachineListForCreate.
            int machineIndex = 0;
            if (hingeParam.CreateType == 1)
            {
                // This is the free span between the first and the last hinge start. Example: edge
                // 2000, DistanceXUp 100, DistanceXDown 100, Length 50 and Amount 3 give a span of
                // 1750 and a space of 875. Starts fall at 100, 975 and 1850, and the last hinge
                // ends at 1900. With Amount 1 the double division by zero yields infinity, but the
                // loop runs once and uses only the start at DistanceXUp.
                actualLength = actualLength - hingeParam.DistanceXDown - hingeParam.DistanceXUp - hingeParam.Length;
                double space = actualLength / (hingeParam.Amount - 1);//注意最小值为2
                double currentStart = hingeParam.DistanceXUp;//根据用户原始的设置
                for (int i = 0; i < hingeParam.Amount; i++)
                {
                    // Each per-hinge parameter comes from the previous iteration's one.
                    // GetNewCDoorHingeParam overwrites or blanks every machine ID field it
                    // handles, so those IDs do not pass from one hinge to the next. DistanceXUp is
                    // set afterwards because that method leaves positions alone.
                    hingeParam = GetNewCDoorHingeParam(hingeParam, machineIndex);
                    hingeParam.DistanceXUp = currentStart;
                    CBaseDoorHinge dh = GetDoorHingeFromParamSub(hingeParam, panel, parentGuidCode);
                    lstHinges.Add(dh);
                    currentStart = currentStart + space;
                    machineIndex++;
                }
            }
            else if (hingeParam.CreateType == 2)
            {
                // Hinges are stepped by SpaceBetweenHole for as long as a whole hinge still fits
                // on the edge. A SpaceBetweenHole of zero or less makes no hinges.
                for (double currentStart = hingeParam.DistanceXUp; hingeParam.SpaceBetweenHole > 0 && currentStart + hingeParam.Length <= actualLength; currentStart = currentStart + hingeParam.SpaceBetweenHole)
                {
                    // Example: usable edge 1000, DistanceXUp 100, SpaceBetweenHole 300 and Length
                    // 50 give starts at 100, 400 and 700. A start at 1000 would end at 1050 and
                    // stops the loop, so three hinges are made.
                    hingeParam = GetNewCDoorHingeParam(hingeParam, machineIndex);
                    machineIndex++;
                    hingeParam.DistanceXUp = currentStart;
                    CBaseDoorHinge dh = GetDoorHingeFromParamSub(hingeParam, panel, parentGuidCode);
                    lstHinges.Add(dh);
                }
            }
            else if (hingeParam.CreateType == 3)
            {
                // foreach reads CustomerPosCoors once at the start, so reassigning hingeParam
                // inside the loop does not change the sequence. Upper positions go into
                // DistanceXUp. machineIndex keeps counting across both loops, so stored entries go
                // to upper positions first and then to lower ones.
                foreach (var customPosition in hingeParam.CustomerPosCoors)
                {
                    hingeParam = GetNewCDoorHingeParam(hingeParam, machineIndex);
                    hingeParam.isDownPos = false;
                    hingeParam.DistanceXUp = customPosition.Position;
                    CBaseDoorHinge dh = GetDoorHingeFromParamSub(hingeParam, panel, parentGuidCode);
                    lstHinges.Add(dh);
                    machineIndex++;
                }
                // CustomerDownPosCoors is read from the parameter made in the last upper
                // iteration, or from the first DeepCopy result when there were none. Lower
                // positions set isDownPos, and GetDoorHingeFromParamSub turns DistanceXDown into a
                // DistanceXUp.
                foreach (var customPosition in hingeParam.CustomerDownPosCoors)
                {
                    hingeParam = GetNewCDoorHingeParam(hingeParam, machineIndex);
                    hingeParam.isDownPos = true;
                    hingeParam.DistanceXDown = customPosition.PositionDown;
                    CBaseDoorHinge dh = GetDoorHingeFromParamSub(hingeParam, panel, parentGuidCode);
                    lstHinges.Add(dh);
                    machineIndex++;
                }
            }
            //总机床数据
            List<HingeMachineEntity> machineList = new List<HingeMachineEntity> { };
            for (int i = 0; i < lstHinges.Count; i++)
            {
                CDoorHingeParam paramHinge = lstHinges[i].ParamObj;
                HingeMachineEntity singleMachine=new HingeMachineEntity()
                {
                    MachineId = paramHinge.MachineId,
                    NormalMachineId = paramHinge.NormalMachineId,
                    NormalInnerMachineId = paramHinge.NormalInnerMachineId,
                    NormalFormingMachineId = paramHinge.NormalFormingMachineId,
                    HideOutMachineId = paramHinge.HideOutMachineId,
                    HideInnerMachineId = paramHinge.HideInnerMachineId,
                    HideInner2MachineId = paramHinge.HideInner2MachineId,
                    ParentMachineId = paramHinge.ParentMachineId,
                    BaseMachineId = paramHinge.BaseMachineId,
                    NormalPreSlotMachineId = paramHinge.NormalPreSlotMachineId,
                    SpecialSlotId = paramHinge.SpecialSlotId,
                    SpecialSlotClearEdgeId = paramHinge.SpecialSlotClearEdgeId,
                    HoleSubMachineId = new List<string> { },
                };
                if (lstHinges[i].SubHoleList != null && lstHinges[i].SubHoleList.Count > 0)
                {
                    foreach (var hingeHole in lstHinges[i].SubHoleList)
                    {
                        singleMachine.HoleSubMachineId.Add(hingeHole.GuIdCode);
                    }
                }
                machineList.Add(singleMachine);
            }
            // Every hinge gets the same list instance. A later rebuild through
            // GetNewCDoorHingeParam with index i therefore hands hinge i the IDs it had, and its
            // holes their GUIDs in order.
            for (int i = 0; i < lstHinges.Count; i++)
            {
                lstHinges[i].ParamObj.MachineListForCreate = machineList;
            }
            return lstHinges;
        }

        /// <summary>
        /// Builds the round holes of one hinge from hingeParam.Holes. Each hole is placed from the
        /// panel's bounding box, the hinge offset DistanceXUp and the hole's DistanceD1 and
        /// DistanceD2. Holes come back in parameter order, minus those marked UnProcessed and those
        /// GeoMapHelper finds off the panel. Enumerable.Min and Max throw InvalidOperationException
        /// if the panel has no vertexes.
        /// </summary>
        private static List<CBaseHole> GetDoorHingeHolesFromParamSub(CDoorHingeParam hingeParam, CBasePanel panel, CBaseDoorHinge cBaseDoorHinge, CBaseDoorHinge oldDoorHinge)
        {
            double xMin = panel.Vertexes.Min(o => o.Position.X);
            double xMax = panel.Vertexes.Max(o => o.Position.X);
            double yMin = panel.Vertexes.Min(o => o.Position.Y);
            double yMax = panel.Vertexes.Max(o => o.Position.Y);
            double thick = panel.Thickness;

            List<CBaseHole> doorHingeHoles = new List<CBaseHole> { };
            // A null or empty hole list gives an empty result.
            if (hingeParam.Holes != null && hingeParam.Holes.Count > 0)
            {
                for (int i = 0; i < hingeParam.Holes.Count; i++)
                {
                    var paramSingleHole = hingeParam.Holes[i];//界面编辑的界面
                    // Holes marked unprocessed are skipped, yet i still advances. SortShowIndex
                    // stays tied to the param index, while saved IDs follow the returned list.
                    if (!paramSingleHole.UnProcessed)//不加工则没有创建的必要
                    {
                        CBaseHole hole = new CBaseHole();
                        // The hole's face falls back from its own CurFace to the hinge's
                        // CurMachiningFace and then to its Direction.
                        OperatePlaneFlags operatePlane = paramSingleHole.CurFace;
                        if (operatePlane == OperatePlaneFlags.Unknown)
                        {
                            operatePlane = hingeParam.CurMachiningFace;//圆孔加工面
                        }
                        if (operatePlane == OperatePlaneFlags.Unknown)
                        {
                            operatePlane = hingeParam.Direction;
                        }
                        // For an edge face, the hole runs along the edge named by Direction and is
                        // measured from the end named by ArrowFace. For CurFace A its height is
                        // measured down from the top. Example: ArrowFace F, Direction D, xMax 800,
                        // DistanceXUp 100, DistanceD2 16, thick 18 and DistanceD1 9 give (684,
                        // yMax, 9). Pairs not listed, or a CurFace other than A or B, leave
                        // CenterPoint unassigned here.
                        if (operatePlane != OperatePlaneFlags.OperateFaceA && operatePlane != OperatePlaneFlags.OperateFaceB)
                        {
                            hole.HoleType = HoleTypeFlags.VerticalHole;
                            if (hingeParam.CurFace == OperatePlaneFlags.OperateFaceA)
                            {
                                if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF && hingeParam.Direction == OperatePlaneFlags.OperateFaceD)
                                {
                                    hole.CenterPoint = new Vector3(
                                        xMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2,
                                        yMax,
                                        thick - paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF && hingeParam.Direction == OperatePlaneFlags.OperateFaceC)
                                {
                                    hole.CenterPoint = new Vector3(xMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2,
                                        yMin,
                                        thick - paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE && hingeParam.Direction == OperatePlaneFlags.OperateFaceD)
                                {
                                    hole.CenterPoint = new Vector3(xMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2,
                                        yMax,
                                        thick - paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE && hingeParam.Direction == OperatePlaneFlags.OperateFaceC)
                                {
                                    hole.CenterPoint = new Vector3(xMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2,
                                        yMin,
                                        thick - paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD && hingeParam.Direction == OperatePlaneFlags.OperateFaceF)
                                {
                                    hole.CenterPoint = new Vector3(xMax, yMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2,
                                        thick - paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD && hingeParam.Direction == OperatePlaneFlags.OperateFaceE)
                                {
                                    hole.CenterPoint = new Vector3(xMin, yMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2,
                                        thick - paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC && hingeParam.Direction == OperatePlaneFlags.OperateFaceF)
                                {
                                    hole.CenterPoint = new Vector3(xMax,
                                        yMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2, 
                                        thick - paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC && hingeParam.Direction == OperatePlaneFlags.OperateFaceE)
                                {
                                    hole.CenterPoint = new Vector3(xMin,
                                        yMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2,
                                        thick - paramSingleHole.DistanceD1);
                                }
                            }
                            else if (hingeParam.CurFace == OperatePlaneFlags.OperateFaceB)
                            {
                                // For CurFace B the Z value is DistanceD1 itself, measured up from
                                // zero. With DistanceD1 5 on an 18 thick panel, Z is 5 here
                                // against 13 on face A.
                                if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF && hingeParam.Direction == OperatePlaneFlags.OperateFaceD)
                                {
                                    hole.CenterPoint = new Vector3(
                                        xMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2,
                                        yMax,
                                        paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF && hingeParam.Direction == OperatePlaneFlags.OperateFaceC)
                                {
                                    hole.CenterPoint = new Vector3(xMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2,
                                        yMin,
                                        paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE && hingeParam.Direction == OperatePlaneFlags.OperateFaceD)
                                {
                                    hole.CenterPoint = new Vector3(xMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2,
                                        yMax,
                                        paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE && hingeParam.Direction == OperatePlaneFlags.OperateFaceC)
                                {
                                    hole.CenterPoint = new Vector3(xMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2,
                                        yMin,
                                        paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD && hingeParam.Direction == OperatePlaneFlags.OperateFaceF)
                                {
                                    hole.CenterPoint = new Vector3(xMax, yMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2,
                                        paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD && hingeParam.Direction == OperatePlaneFlags.OperateFaceE)
                                {
                                    hole.CenterPoint = new Vector3(xMin, yMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2,
                                        paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC && hingeParam.Direction == OperatePlaneFlags.OperateFaceF)
                                {
                                    hole.CenterPoint = new Vector3(xMax,
                                        yMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2,
                                        paramSingleHole.DistanceD1);
                                }
                                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC && hingeParam.Direction == OperatePlaneFlags.OperateFaceE)
                                {
                                    hole.CenterPoint = new Vector3(xMin,
                                        yMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2,
                                        paramSingleHole.DistanceD1);
                                }
                            }
                        }
                        else
                        {
                            // For face A or B, DistanceD1 sets the inset from the Direction edge,
                            // and DistanceXUp plus DistanceD2 sets the position from the ArrowFace
                            // end. Example: Direction C with yMin 0 and DistanceD1 22 gives Y 22;
                            // ArrowFace E with xMin 0, DistanceXUp 100 and DistanceD2 16 gives X
                            // 116; face A then puts Z at thick. When both faces lie on the same
                            // axis, the second switch overwrites the first.
                            hole.HoleType = HoleTypeFlags.HorizontalHole;
                            // Starting from the origin leaves any axis that no switch touches at
                            // 0.
                            hole.CenterPoint = new Vector3(0, 0, 0);
                            //上下
                            switch (hingeParam.Direction)
                            {
                                case OperatePlaneFlags.OperateFaceC:
                                    hole.CenterPoint.Y = yMin + paramSingleHole.DistanceD1;
                                    break;
                                case OperatePlaneFlags.OperateFaceD:
                                    hole.CenterPoint.Y = yMax - paramSingleHole.DistanceD1;
                                    break;
                                case OperatePlaneFlags.OperateFaceE:
                                    hole.CenterPoint.X = xMin + paramSingleHole.DistanceD1;
                                    break;
                                case OperatePlaneFlags.OperateFaceF:
                                    hole.CenterPoint.X = xMax - paramSingleHole.DistanceD1;
                                    break;
                            }
                            //左右赋值
                            switch (hingeParam.ArrowFace)
                            {
                                case OperatePlaneFlags.OperateFaceC:
                                    hole.CenterPoint.Y = yMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2;
                                    break;
                                case OperatePlaneFlags.OperateFaceD:
                                    hole.CenterPoint.Y = yMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2;
                                    break;
                                case OperatePlaneFlags.OperateFaceE:
                                    hole.CenterPoint.X = xMin + hingeParam.DistanceXUp + paramSingleHole.DistanceD2;
                                    break;
                                case OperatePlaneFlags.OperateFaceF:
                                    hole.CenterPoint.X = xMax - hingeParam.DistanceXUp - paramSingleHole.DistanceD2;
                                    break;
                            }

                            if (operatePlane == OperatePlaneFlags.OperateFaceA)
                            {
                                hole.CenterPoint.Z = thick;
                            }
                            else if (operatePlane == OperatePlaneFlags.OperateFaceB)
                            {
                                hole.CenterPoint.Z = 0;
                            }
                        }
                        // Both parent fields point at the hinge here; GetDoorHingeFromParamSub
                        // later resets ParentMainGuIdCode to the hinge's own parent key.
                        hole.ParentGuIdCode = cBaseDoorHinge.GuIdCode;
                        hole.ParentMainGuIdCode = cBaseDoorHinge.GuIdCode;
                        hole.SortShowIndex = i + 1;
                        hole.BindParentCamObj = true;
                        hole.ParentSourceType = CamObjectType.HingeObj;
                        hole.ParamSourceObj = paramSingleHole;
                        // The diameter is rounded to three decimals, so 5.0004 becomes 5.
                        hole.Diameter = Math.Round(paramSingleHole.Diameter, 3);
                        hole.ForwardOrBackwardMilling = hingeParam.ForwardOrBackwardMilling;
                        // Depths under 0.1, including 0, mean the full panel thickness: Depth 0 on
                        // an 18 thick panel gives 18.
                        hole.Depth = paramSingleHole.Depth < 0.1 ? thick : paramSingleHole.Depth;
                        hole.MachineStyle = MachineStyleEnum.Hole;
                        hole.OperatePlane = operatePlane;
                        hole.ToolNo = paramSingleHole.ToolNo;
                        if (!string.IsNullOrEmpty(paramSingleHole.ToolNo))
                        {
                            hole.ToolsList.Add(paramSingleHole.ToolNo);
                        }
                        // Example: if parameter hole 0 is unprocessed, parameter hole 1 gets
                        // subIndex 0 and takes the first stored ID.
                        int subIndex = doorHingeHoles.Count;
                        if (hingeParam.HoleSubMachineId != null && hingeParam.HoleSubMachineId.Count > subIndex && !string.IsNullOrEmpty(hingeParam.HoleSubMachineId[subIndex]))
                        {
                            hole.GuIdCode=hingeParam.HoleSubMachineId[subIndex];
                        }
                        paramSingleHole.MachineId = hole.GuIdCode;
                        // Only tool numbers that start with T count as set tools. An empty or
                        // null ToolNo gives false.
                        hole.IsSetTool = !string.IsNullOrEmpty(hole.ToolNo) && hole.ToolNo.ToUpper().StartsWith("T");//数据中没有包含刀号则无需传给加工 20200823
                        // With IsProcess false the hole is still built but marked NotOutPut.
                        hole.ProcessStatus = hingeParam.IsProcess ? ProcessFlags.None : ProcessFlags.NotOutPut;
                        //20230227 从参数转换
                        hole.AdvanceSettingEnable = hingeParam.AdvanceSettingEnable;
                        // Settings are matched by machine style, tool number and the hole's own
                        // SettingGuIdCode, out of the hinge-level settings list that the slots
                        // also use.
                        hole.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(hingeParam.AdvanceSettings, hole.MachineStyle,hole.ToolNo, hingeParam.Holes[i].SettingGuIdCode);
                        // Holes that GeoMapHelper finds off the panel are dropped and use up no
                        // subIndex. For a kept hole, the old hinge's hole GUID at the same
                        // position wins over the stored ID, so rebuilding an existing hinge keeps
                        // its hole IDs.
                        if (GeoMapHelper.IsPtFInActualPlaneXY(panel, hole.CenterPoint, hole.OperatePlane))
                        {
                            //20230219
                            if (oldDoorHinge != null && oldDoorHinge.SubHoleList != null && oldDoorHinge.SubHoleList.Count > subIndex)
                            {
                                hole.GuIdCode = oldDoorHinge.SubHoleList[subIndex].GuIdCode;
                            }
                            else if(hingeParam.HoleSubMachineId != null && hingeParam.HoleSubMachineId.Count > subIndex && hingeParam.HoleSubMachineId[subIndex]!=null && !string.IsNullOrEmpty(hingeParam.HoleSubMachineId[subIndex]))
                            {
                                hole.GuIdCode = hingeParam.HoleSubMachineId[subIndex];
                            }
                            doorHingeHoles.Add(hole);
                        }
                    }
                }
            }
            return doorHingeHoles;
        }
        /// <summary>
        /// One hinge from one stored hinge parameter (the ObleDex reader keeps one parameter per
        /// hinge, its position already in DistanceXUp); the parent key is BaseMachineId when set.
        /// </summary>
        public static CBaseDoorHinge GetDoorHingeFromParam(CBasePanel panel, CDoorHingeParam hingeParam)
        {
            // No old hinge is passed, so the slot, pre-slot and hole IDs come only from IDs stored
            // in the parameter or from new GUIDs.
            return GetDoorHingeFromParamSub(hingeParam, panel, Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// 铰孔底层生成方法类
        /// </summary>
        /// <param name="hingeParamSource">generate的铰参数</param>
        /// <param name="plane">板件</param>
        /// <param name="parentGuidCode">铰二级父guid</param>
        /// <param name="oldhinge">原铰</param>
        /// <returns></returns>
        public static CBaseDoorHinge GetDoorHingeFromParamSub(CDoorHingeParam hingeParamSource, CBasePanel plane,string parentGuidCode, CBaseDoorHinge oldhinge=null)
        {
            // Builds one hinge at the position in DistanceXUp, or from DistanceXDown when
            // isDownPos is set. All work goes onto the DeepCopy result, which gets each chosen ID
            // written back and becomes ParamObj; the only change to hingeParamSource is its
            // rebuilt HoleSubMachineId. For slot and pre-slot IDs the old hinge's value comes
            // first, then the ID stored in the parameter, then a new GUID.
            CDoorHingeParam hingeParam = ObjectHelper.DeepCopy(hingeParamSource);
            double width = plane.Width;
            double length = plane.Length;
            CBaseDoorHinge doorHinge = new CBaseDoorHinge();


            // The old hinge's parents win, then BaseMachineId, then the key passed in by the
            // caller; both parent fields always get the same source.
            if (oldhinge != null)
            {
                doorHinge.ParentGuIdCode = oldhinge.ParentGuIdCode;
                doorHinge.ParentMainGuIdCode = oldhinge.ParentMainGuIdCode;
            }
            else if (!string.IsNullOrEmpty(hingeParam.BaseMachineId))
            {   
                doorHinge.ParentGuIdCode = hingeParam.BaseMachineId;
                doorHinge.ParentMainGuIdCode = hingeParam.BaseMachineId;
            }
            else
            {
                //20230219赋值
                doorHinge.ParentGuIdCode = parentGuidCode;
                doorHinge.ParentMainGuIdCode = parentGuidCode;
            }
            // Written back so GetDoorHingesFromParam can gather it into the machine list.
            hingeParam.BaseMachineId = doorHinge.ParentMainGuIdCode;

            // Without an old hinge or a stored MachineId, GuIdCode stays as the new CBaseDoorHinge
            // set it, and that value is written back.
            if(oldhinge!=null)
            {
                doorHinge.GuIdCode = oldhinge.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(hingeParam.MachineId))
            {
                doorHinge.GuIdCode = hingeParam.MachineId;
            }
                
            hingeParam.MachineId = doorHinge.GuIdCode;
            doorHinge.OperatePlane = hingeParam.CurFace;
            hingeParam.ParentMachineId = doorHinge.ParentGuIdCode;
            // The hinge's plane is CurMachiningFace for A or B milling and otherwise the edge face
            // in Direction, so the CurFace assigned just above is always replaced.
            if (hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceA || hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceB)
            {
                doorHinge.OperatePlane = hingeParam.CurMachiningFace;
            }
            else
            {
                doorHinge.OperatePlane = hingeParam.Direction;
            }

            // A lower position becomes an upper one measured from the other end. Example:
            // ArrowFace E on a panel of length 2000 with DistanceXDown 150 and Length 50 gives
            // DistanceXUp 1800. ArrowFace E or F measures along the length, C or D along the
            // width. The hinge's own DistanceXUp is not set on this path.
            if (hingeParam.isDownPos)
            {
                doorHinge.DistanceXDown = hingeParam.DistanceXDown;
                if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF || hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE)
                {
                    hingeParam.DistanceXUp = length - hingeParam.DistanceXDown - hingeParam.Length;
                }
                else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC || hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD)
                {
                    hingeParam.DistanceXUp = width - hingeParam.DistanceXDown - hingeParam.Length;
                }
            }
            else
            {
                // On the upper path, the hinge's DistanceXUp is copied only for arrow faces C, D,
                // E and F.
                if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF || hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE || hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC || hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD)
                {
                    doorHinge.DistanceXUp = hingeParam.DistanceXUp;
                }
            }
            //前面判断了铰是第一孔还是第二孔，可能还要考虑第三孔方向不同的问题
            if (hingeParam.HingeType == netModel.Enum.HingeTypeEnum.Normal)
            {
                // A normal hinge gets three slots from the same parameter: slotType 0 for the
                // outer slot, 1 for the inner and 2 for the second inner. Each is bound to the
                // hinge by its GuIdCode and shares its parent key.
                CBaseSlot slotOut = GetSlotFromDoorHingeParam(hingeParam, "", plane, 0);
                slotOut.ParentGuIdCode = doorHinge.GuIdCode;
                slotOut.ParentMainGuIdCode = doorHinge.ParentMainGuIdCode;
                slotOut.MachineStyle = MachineStyleEnum.Slot;
                slotOut.BindParentCamObj = true;
                slotOut.ParentSourceType = CamObjectType.HingeObj;
                slotOut.ParamSourceObj = hingeParam;
                slotOut.ToolNo = hingeParam.ToolNo;
                slotOut.ToolNoClearEdge = hingeParam.ToolNoClearEdge;
                
                //20230227
                slotOut.AdvanceSettingEnable = hingeParam.AdvanceSettingEnable;
                slotOut.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(hingeParam.AdvanceSettings, slotOut.MachineStyle, slotOut.ToolNo,"");

                slotOut.IsClearAnglePrior = hingeParam.IsClearAnglePrior;
                // The outer slot ID comes from the old hinge, then HideOutMachineId, then a new
                // GUID, and is written back to HideOutMachineId.
                if (oldhinge != null && oldhinge.HingeSlotOut!=null)
                {
                    slotOut.GuIdCode = oldhinge.HingeSlotOut.GuIdCode;
                }
                else if (!string.IsNullOrEmpty(hingeParam.HideOutMachineId))
                {
                    slotOut.GuIdCode = hingeParam.HideOutMachineId;
                }
                else
                {
                    slotOut.GuIdCode = Guid.NewGuid().ToString("N");//后续调整机床选择后 及译文相应的Guid
                }
                hingeParam.HideOutMachineId = slotOut.GuIdCode;

                // Tool numbers are added to both the slot and the hinge lists, skipping
                // duplicates.
                if (!string.IsNullOrEmpty(hingeParam.ToolNo))
                {
                    if (!slotOut.ToolsList.Contains(hingeParam.ToolNo))
                        slotOut.ToolsList.Add(hingeParam.ToolNo);
                    if (!doorHinge.ToolsList.Contains(hingeParam.ToolNo))
                        doorHinge.ToolsList.Add(hingeParam.ToolNo);
                }
                    
                if (!string.IsNullOrEmpty(hingeParam.ToolNoClearEdge))//混铣清边刀
                {
                    if (!slotOut.ToolsList.Contains(hingeParam.ToolNoClearEdge))
                        slotOut.ToolsList.Add(hingeParam.ToolNoClearEdge);
                    if(!doorHinge.ToolsList.Contains(hingeParam.ToolNoClearEdge))
                        doorHinge.ToolsList.Add(hingeParam.ToolNoClearEdge);  
                }

                slotOut.ProcessStatus = hingeParam.IsProcess ? ProcessFlags.None : ProcessFlags.NotOutPut;

                doorHinge.HingeSlotOut = slotOut;


                CBaseSlot slotInner = GetSlotFromDoorHingeParam(hingeParam, "", plane, 1);
                slotInner.ParentGuIdCode = doorHinge.GuIdCode;
                slotInner.ParentMainGuIdCode = doorHinge.ParentMainGuIdCode;
                slotInner.MachineStyle = MachineStyleEnum.Slot_Inner;
                slotInner.BindParentCamObj = true;
                slotInner.ParentSourceType = CamObjectType.HingeObj;
                slotInner.ParamSourceObj = hingeParam;
                slotInner.ToolNo = hingeParam.ToolNoInner;
                if (!string.IsNullOrEmpty(hingeParam.ToolNoInner))
                {
                    if (!slotInner.ToolsList.Contains(hingeParam.ToolNoInner))
                        slotInner.ToolsList.Add(hingeParam.ToolNoInner);
                    if (!doorHinge.ToolsList.Contains(hingeParam.ToolNoInner))
                        doorHinge.ToolsList.Add(hingeParam.ToolNoInner);
                }
                
                if (oldhinge != null && oldhinge.HingeSlotInner != null)
                {
                    slotInner.GuIdCode = oldhinge.HingeSlotInner.GuIdCode;
                }
                else if (!string.IsNullOrEmpty(hingeParam.HideInnerMachineId))
                {
                    slotInner.GuIdCode = hingeParam.HideInnerMachineId;
                }
                else
                {
                    slotInner.GuIdCode = Guid.NewGuid().ToString("N");//后续调整机床选择后 及译文相应的Guid
                }

                //20230227
                slotInner.AdvanceSettingEnable = hingeParam.AdvanceSettingEnable;
                slotInner.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(hingeParam.AdvanceSettings, slotInner.MachineStyle, slotInner.ToolNo, "");

                hingeParam.HideInnerMachineId = slotInner.GuIdCode;

                slotInner.ProcessStatus = hingeParam.IsProcess ? ProcessFlags.None : ProcessFlags.NotOutPut;

                doorHinge.HingeSlotInner = slotInner;
                //判断是否需要切割内置2
                if (hingeParam.InnerFirst == 2 && slotOut.Depth < slotInner.Depth && hingeParam.Width >= hingeParam.WidthInner && hingeParam.Length >= hingeParam.LengthInner)
                {
                    slotInner.HasCutDepth = slotOut.Depth;
                }


                // The second inner slot is built whether or not IsInner2Enable is set; the flag
                // governs only its SortShowIndex below and the tool and setting checks in other
                // methods.
                CBaseSlot slotInner2 = GetSlotFromDoorHingeParam(hingeParam, "", plane, 2);
                slotInner2.ParentGuIdCode = doorHinge.GuIdCode;
                slotInner2.ParentMainGuIdCode = doorHinge.ParentMainGuIdCode;
                slotInner2.MachineStyle = MachineStyleEnum.Slot_Inner2;
                slotInner2.BindParentCamObj = true;
                slotInner2.ParentSourceType = CamObjectType.HingeObj;
                slotInner2.ParamSourceObj = hingeParam;
                slotInner2.ToolNo = hingeParam.ToolNoInner2;
                if (!string.IsNullOrEmpty(hingeParam.ToolNoInner2))
                {
                    if (!slotInner2.ToolsList.Contains(hingeParam.ToolNoInner2))
                        slotInner2.ToolsList.Add(hingeParam.ToolNoInner2);
                    if (!doorHinge.ToolsList.Contains(hingeParam.ToolNoInner2))
                        doorHinge.ToolsList.Add(hingeParam.ToolNoInner2);
                }
                
                if (oldhinge != null && oldhinge.HingeSlotInner2 != null)
                {
                    slotInner2.GuIdCode = oldhinge.HingeSlotInner2.GuIdCode;
                }
                else if (!string.IsNullOrEmpty(hingeParam.HideInner2MachineId))
                {
                    slotInner2.GuIdCode = hingeParam.HideInner2MachineId;
                }
                else
                {
                    slotInner2.GuIdCode = Guid.NewGuid().ToString("N");//后续调整机床选择后 及译文相应的Guid
                }
                //20230227
                slotInner2.AdvanceSettingEnable = hingeParam.AdvanceSettingEnable;
                slotInner2.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(hingeParam.AdvanceSettings, slotInner2.MachineStyle, slotInner2.ToolNo, "");

                hingeParam.HideInner2MachineId = slotInner2.GuIdCode;

                slotInner2.ProcessStatus = hingeParam.IsProcess ? ProcessFlags.None : ProcessFlags.NotOutPut;
                doorHinge.HingeSlotInner2 = slotInner2;
                //判断是否需要切割内置2
                if (hingeParam.InnerFirst == 2 && slotInner.Depth < slotInner2.Depth && hingeParam.WidthInner >= hingeParam.WidthInner2 && hingeParam.LengthInner >= hingeParam.LengthInner2)
                {
                    slotInner2.HasCutDepth = slotInner.Depth;
                }

                // For display order, InnerFirst 1 numbers the second inner, inner and outer slots
                // 1, 2 and 3, while InnerFirst 2 numbers the outer slot first. Any other value
                // leaves SortShowIndex untouched, as does a disabled second inner slot.
                if (hingeParam.InnerFirst == 1)
                {
                    if (hingeParam.IsInner2Enable && doorHinge.HingeSlotInner2 != null)
                        doorHinge.HingeSlotInner2.SortShowIndex = 1;
                    if (doorHinge.HingeSlotInner != null)
                        doorHinge.HingeSlotInner.SortShowIndex = 2;
                    if (doorHinge.HingeSlotOut != null)
                        doorHinge.HingeSlotOut.SortShowIndex = 3;
                }
                else if (hingeParam.InnerFirst == 2)
                {
                    if (hingeParam.IsInner2Enable && doorHinge.HingeSlotInner2 != null)
                        doorHinge.HingeSlotInner2.SortShowIndex = 3;
                    if (doorHinge.HingeSlotInner != null)
                        doorHinge.HingeSlotInner.SortShowIndex = 2;
                    if (doorHinge.HingeSlotOut != null)
                        doorHinge.HingeSlotOut.SortShowIndex = 1;
                }

                // Each hole's tool joins the tool lists of the hinge and of all three slots; all
                // three slots are assigned above, so these lookups see non-null objects.
                doorHinge.SubHoleList = GetDoorHingeHolesFromParamSub(hingeParam, plane, doorHinge,oldhinge);
                foreach (var hole in doorHinge.SubHoleList)
                {
                    hole.ParentMainGuIdCode = doorHinge.ParentMainGuIdCode;
                    if (!string.IsNullOrEmpty(hole.ToolNo))
                    {
                        if (!doorHinge.ToolsList.Contains(hole.ToolNo))
                            doorHinge.ToolsList.Add(hole.ToolNo);
                        if (!doorHinge.HingeSlotOut.ToolsList.Contains(hole.ToolNo))
                            doorHinge.HingeSlotOut.ToolsList.Add(hole.ToolNo);
                        if (!doorHinge.HingeSlotInner.ToolsList.Contains(hole.ToolNo))
                            doorHinge.HingeSlotInner.ToolsList.Add(hole.ToolNo);
                        if (!doorHinge.HingeSlotInner2.ToolsList.Contains(hole.ToolNo))
                            doorHinge.HingeSlotInner2.ToolsList.Add(hole.ToolNo);
                    }
                }
            }
            else if (hingeParam.HingeType == netModel.Enum.HingeTypeEnum.Special||hingeParam.HingeType == netModel.Enum.HingeTypeEnum.SpecialImage)
            {
                // The old special slot, if there is one, goes to
                // ParamToSpecialSlot.GetSpecialSlotFromHingeParam, and the IDs of the returned
                // slot are written back into SpecialSlotId and SpecialSlotClearEdgeId.
                CBaseSpecialSlot oldSlot = null;
                if(oldhinge!=null&& oldhinge.HingeSpecialSlot != null)
                {
                    oldSlot = oldhinge.HingeSpecialSlot;
                }
                CBaseSpecialSlot hingeSpecialSlot = ParamToSpecialSlot.GetSpecialSlotFromHingeParam(hingeParam, plane, oldSlot);
                hingeSpecialSlot.BindParentCamObj = true;
                hingeSpecialSlot.ParentGuIdCode = doorHinge.GuIdCode;
                hingeSpecialSlot.ParentMainGuIdCode = doorHinge.ParentMainGuIdCode;
                hingeSpecialSlot.IsClearAnglePrior = hingeParam.IsClearAnglePrior;
                // Special gives the Slot_Special style; SpecialImage gives ImageMachine.
                if (hingeParam.HingeType == netModel.Enum.HingeTypeEnum.Special)
                {
                    hingeSpecialSlot.MachineStyle = MachineStyleEnum.Slot_Special;
                }
                else
                {
                    hingeSpecialSlot.MachineStyle = MachineStyleEnum.ImageMachine;
                }
                hingeSpecialSlot.ParentSourceType = CamObjectType.HingeObj;
                hingeSpecialSlot.ParamSourceObj = hingeParam;

                //20230227
                hingeSpecialSlot.AdvanceSettingEnable = hingeParam.AdvanceSettingEnable;
                hingeSpecialSlot.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(hingeParam.AdvanceSettings, hingeSpecialSlot.MachineStyle, hingeSpecialSlot.ToolNo, "");

                hingeParam.SpecialSlotId = hingeSpecialSlot.GuIdCode;
                hingeParam.SpecialSlotClearEdgeId = hingeSpecialSlot.ClearEdgeGuId;
                if (!string.IsNullOrEmpty(hingeParam.ToolNo))
                    doorHinge.ToolsList.Add(hingeParam.ToolNo);
                if (!string.IsNullOrEmpty(hingeParam.ToolNoClearEdge) && !doorHinge.ToolsList.Contains(hingeParam.ToolNoClearEdge))
                    doorHinge.ToolsList.Add(hingeParam.ToolNoClearEdge);
                doorHinge.HingeSpecialSlot = hingeSpecialSlot;

                //特殊铰孔生成后会产生普通把手预孔
                if (hingeParam.NeedPreSlot)
                {
                    //source:2代表铰创建预孔 3：代表特殊铰创建预孔
                    int source = 2;
                    // Source 2 is passed for Special and 3 for SpecialImage. length and width are
                    // the panel's Length and Width and fill GetDoorHandleParam's panellength and
                    // panelwidth.
                    if(hingeParam.HingeType == netModel.Enum.HingeTypeEnum.SpecialImage)
                    {
                        source = 3;
                    }
                    CDoorHandleParam doorHandleParam = GetDoorHandleParam(hingeParam, length, width, source);//此函数中需要区分哪种加
                    CBaseDoorHandle doorHandle = ParamToDoorHandle.GetDoorHandleFromParam(plane, doorHandleParam, null);
                    doorHandle.BindParentCamObj = true;
                    doorHandle.ParentGuIdCode = doorHinge.GuIdCode;
                    doorHandle.ParentMainGuIdCode = doorHinge.ParentMainGuIdCode;
                    // Whatever style ParamToDoorHandle assigned, the pre-slot is set to
                    // Handle_WiseLighting and tied to the hinge as its parent.
                    doorHandle.MachineStyle = MachineStyleEnum.Handle_WiseLighting;
                    doorHandle.ParentSourceType = CamObjectType.HingeObj;
                    doorHandle.ParamSourceObj = hingeParam;
                    doorHandle.ForwardOrBackwardMilling = hingeParam.ForwardOrBackwardMilling;
                    if (!string.IsNullOrEmpty(hingeParam.PreSlotToolNo))
                    {
                        doorHinge.ToolsList.Add(hingeParam.PreSlotToolNo);
                    }
                    // The pre-slot ID comes from the old hinge, then NormalPreSlotMachineId, then
                    // a new GUID, and is written back so the machine list carries it.
                    if (oldhinge != null && oldhinge.HingeDoorHandlePre != null)
                    {
                        doorHandle.GuIdCode = oldhinge.HingeDoorHandlePre.GuIdCode;
                    }
                    else if (!string.IsNullOrEmpty(hingeParam.NormalPreSlotMachineId))
                    {
                        doorHandle.GuIdCode = hingeParam.NormalPreSlotMachineId;
                    }
                    else
                    {
                        doorHandle.GuIdCode = Guid.NewGuid().ToString("N");//后续调整机床选择后 及译文相应的Guid
                    }
                    //20230227
                    doorHandle.AdvanceSettingEnable = hingeParam.AdvanceSettingEnable;
                    doorHandle.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(hingeParam.AdvanceSettings, doorHandle.MachineStyle, doorHandle.ToolNo, "");

                    hingeParam.NormalPreSlotMachineId = doorHandle.GuIdCode;
                    doorHandle.ProcessStatus = hingeParam.IsProcess ? ProcessFlags.None : ProcessFlags.NotOutPut;
                    doorHinge.HingeDoorHandlePre = doorHandle;
                }
                // Holes are built after the special slot and pre-slot with the same old-hinge ID
                // reuse as normal hinges, but their tools reach only the hinge list, through the
                // loop below.
                doorHinge.SubHoleList = GetDoorHingeHolesFromParamSub(hingeParam, plane, doorHinge, oldhinge);
            }

            // HoleSubMachineId is rebuilt from the kept holes, in order, on both the caller's
            // parameter and the DeepCopy result, replacing the IDs read while placing holes. This
            // is the only write to hingeParamSource.
            hingeParamSource.HoleSubMachineId = new List<string>();
            hingeParam.HoleSubMachineId = new List<string> { };
            foreach (CBaseHole singleHole in doorHinge.SubHoleList)
            {
                // Parent links are set again for every hole, so holes of either hinge type end
                // with the hinge as parent and its parent key as main parent.
                singleHole.ParentMainGuIdCode = doorHinge.ParentMainGuIdCode;
                singleHole.ParentGuIdCode = doorHinge.GuIdCode;

                hingeParamSource.HoleSubMachineId.Add(singleHole.GuIdCode);
                hingeParam.HoleSubMachineId.Add(singleHole.GuIdCode);
                if (!string.IsNullOrEmpty(singleHole.ToolNo) && !doorHinge.ToolsList.Contains(singleHole.ToolNo))
                    doorHinge.ToolsList.Add(singleHole.ToolNo);
            }

            // ParamObj holds the parameter with all written-back IDs; GetDoorHingesFromParam
            // builds the machine list from it.
            doorHinge.ParamObj = hingeParam;
            doorHinge.ToolNo = hingeParam.ToolNo;
            doorHinge.ProcessStatus = hingeParam.IsProcess ? ProcessFlags.None : ProcessFlags.NotOutPut;
            return doorHinge;
        }
        /// <summary>
        /// Builds one hinge slot: slotType 0 is the outer slot, 1 the inner and 2 the second inner;
        /// any other value gets the outer values. Every shown caller passes an empty guid, so
        /// GuIdCode is left for the caller to set.
        /// </summary>
        private static CBaseSlot GetSlotFromDoorHingeParam(CDoorHingeParam hingeParam, string guid, CBasePanel panel, int slotType)
        {
            CBaseSlot slot = new CBaseSlot();
            slot.OperatePlane = hingeParam.Direction;
            if (hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceA || hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceB)
            {
                slot.OperatePlane = hingeParam.CurMachiningFace;
            }
            if (!String.IsNullOrEmpty(guid))
            {
                slot.GuIdCode = guid;
            }

            double xMin = panel.Vertexes.Min(o => o.Position.X);
            double xMax = panel.Vertexes.Max(o => o.Position.X);
            double yMin = panel.Vertexes.Min(o => o.Position.Y);
            double yMax = panel.Vertexes.Max(o => o.Position.Y);

            double depth = hingeParam.Depth, width = hingeParam.Width;
            double length = hingeParam.Length;
            // slotThick is SideToDownPanel plus half the outer Width; 3 and 10 give 8. It is
            // always based on the outer width, even for inner slots.
            double slotThick = hingeParam.SideToDownPanel + 0.5 * hingeParam.Width;
            double innerShift = 0;
            string toolNo = hingeParam.ToolNo;
            double outRadius = hingeParam.OutRadius;
            if (slotType == 1)
            {
                depth = hingeParam.DepthInner;
                width = hingeParam.WidthInner;
                length = hingeParam.LengthInner;
                // innerShift centres a shorter slot within the outer length: Length 50 and
                // LengthInner 40 give 5, so the inner slot runs from 5 to 45 past the hinge start.
                innerShift = (hingeParam.Length - hingeParam.LengthInner) * 0.5;
                toolNo = hingeParam.ToolNoInner;
                outRadius = hingeParam.InnerRadius;
            }
            else if (slotType == 2)
            {
                depth = hingeParam.DepthInner2;
                width = hingeParam.WidthInner2;
                length = hingeParam.LengthInner2;
                innerShift = (hingeParam.Length - hingeParam.LengthInner2) * 0.5;
                toolNo = hingeParam.ToolNoInner2;
                outRadius = hingeParam.InnerRadius2;
            }
            slot.Depth = depth;
            slot.Width = width;
            slot.CornerRadius = outRadius;
            slot.ToolNo = toolNo;
            slot.IsZMiddle = hingeParam.IsInMiddleZ;
            slot.ForwardOrBackwardMilling = hingeParam.ForwardOrBackwardMilling;
            /*20210727如果加工面是AB面的话*/
            if (hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceA || hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceB)
            {
                switch (slot.OperatePlane)
                {
                    case OperatePlaneFlags.OperateFaceA:
                        slot.StartPoint.Z = panel.Thickness;
                        slot.EndPoint.Z = slot.StartPoint.Z;
                        break;
                    case OperatePlaneFlags.OperateFaceB:
                        slot.StartPoint.Z = 0;
                        slot.EndPoint.Z = slot.StartPoint.Z;
                        break;
                }
            }
            else
            {
                // Edge milling places the slot inside the thickness: thickness 18 and slotThick 8
                // give Z 10 for CurFace A and 8 for B. Other CurFace values leave Z unchanged.
                OperatePlaneFlags curFace = hingeParam.CurFace;
                //20230228如果不是指定加工面的话则
                if (hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceA || hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceB)
                {
                    curFace = hingeParam.CurMachiningFace;
                }
                switch (curFace)
                {
                    case OperatePlaneFlags.OperateFaceA:
                        slot.StartPoint.Z = panel.Thickness - slotThick;
                        slot.EndPoint.Z = slot.StartPoint.Z;
                        break;
                    case OperatePlaneFlags.OperateFaceB:
                        slot.StartPoint.Z = slotThick;
                        slot.EndPoint.Z = slot.StartPoint.Z;
                        break;
                }
            }
            // Only one of offsetX and offsetZ can be non-zero, so the inset from the edge is
            // either slotThick for A or B milling or OffsetDistance for edge milling.
            double offsetX = 0;
            double offsetZ = 0;
            if (hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceA || hingeParam.CurMachiningFace == OperatePlaneFlags.OperateFaceB)
            {
                offsetZ = slotThick;
            }
            else
            {
                //更多功能铰全铣中出现的偏移参数 2023年7月26日17:29:51
                offsetX = hingeParam.OffsetDistance;
                //通过X偏移值
                //预孔X偏移改为Y偏移  铰的偏移方向弄反 导致应该往X轴偏移的弄成了Y轴
                //办法就是吧相应OperatePlaneFlags改成相反的
            }
            // Each Direction and ArrowFace pair fixes the edge the slot lies on and the end it is
            // measured from. Example: Direction C, ArrowFace E, xMin 0, DistanceXUp 100, length
            // 50, innerShift 0 and offsetZ 8 give a slot from X 100 to 150 at Y yMin + 8.
            // ArrowFace F runs the same way back from xMax. Pairs not listed leave X and Y of both
            // ends unchanged.
            if (hingeParam.Direction == OperatePlaneFlags.OperateFaceC && hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE) {//上
                slot.StartPoint.X = xMin + hingeParam.DistanceXUp + innerShift;
                slot.EndPoint.X = xMin + hingeParam.DistanceXUp + length + innerShift;
                slot.StartPoint.Y = yMin + offsetZ + offsetX;
                slot.EndPoint.Y = yMin + offsetZ + offsetX;
            } else if (hingeParam.Direction == OperatePlaneFlags.OperateFaceC && hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF) {//下
                slot.StartPoint.X = xMax - hingeParam.DistanceXUp - innerShift;
                slot.EndPoint.X = xMax - hingeParam.DistanceXUp - length - innerShift;
                slot.StartPoint.Y = yMin + offsetZ + offsetX;
                slot.EndPoint.Y = yMin + offsetZ + offsetX;
            } else if (hingeParam.Direction == OperatePlaneFlags.OperateFaceD && hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE) {
                slot.StartPoint.X = xMin + hingeParam.DistanceXUp + innerShift;
                slot.EndPoint.X = xMin + hingeParam.DistanceXUp + length + innerShift;
                slot.StartPoint.Y = yMax - offsetZ - offsetX;
                slot.EndPoint.Y = yMax - offsetZ - offsetX;
            } else if (hingeParam.Direction == OperatePlaneFlags.OperateFaceD && hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF) {
                slot.StartPoint.X = xMax - hingeParam.DistanceXUp - innerShift;
                slot.EndPoint.X = xMax - hingeParam.DistanceXUp - length - innerShift;
                slot.StartPoint.Y = yMax - offsetZ - offsetX;
                slot.EndPoint.Y = yMax - offsetZ - offsetX;
            } else if (hingeParam.Direction == OperatePlaneFlags.OperateFaceE && hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC) {
                slot.StartPoint.X = xMin + offsetZ + offsetX;
                slot.EndPoint.X = xMin + offsetZ + offsetX;
                slot.StartPoint.Y = yMin + hingeParam.DistanceXUp + innerShift;
                slot.EndPoint.Y = yMin + hingeParam.DistanceXUp + length + innerShift;
            } else if (hingeParam.Direction == OperatePlaneFlags.OperateFaceE && hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD) {
                slot.StartPoint.X = xMin + offsetZ + offsetX;
                slot.EndPoint.X = xMin + offsetZ + offsetX;
                slot.StartPoint.Y = yMax - hingeParam.DistanceXUp - innerShift;
                slot.EndPoint.Y = yMax - hingeParam.DistanceXUp - length - innerShift;
            } else if (hingeParam.Direction == OperatePlaneFlags.OperateFaceF && hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC) {
                slot.StartPoint.X = xMax - offsetZ - offsetX;
                slot.EndPoint.X = xMax - offsetZ - offsetX;
                slot.StartPoint.Y = yMin + hingeParam.DistanceXUp + innerShift;
                slot.EndPoint.Y = yMin + hingeParam.DistanceXUp + length + innerShift;
            } else if (hingeParam.Direction == OperatePlaneFlags.OperateFaceF && hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD) {
                slot.StartPoint.X = xMax - offsetZ - offsetX;
                slot.EndPoint.X = xMax - offsetZ - offsetX;
                slot.StartPoint.Y = yMax - hingeParam.DistanceXUp - innerShift;
                slot.EndPoint.Y = yMax - hingeParam.DistanceXUp - length - innerShift;
            }
            //预设值给铰类型里的上下是0 左右是1
            if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceF || hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceE) {
                slot.SlotType = SlotTypeFlags.Square;
            } else if (hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceC || hingeParam.ArrowFace == OperatePlaneFlags.OperateFaceD)  {
                slot.SlotType = SlotTypeFlags.Round;
            }

            //要先计算铰的槽长分布区间为点集合
            slot.Points.Clear();
            // Points are computed only after the plane, type, start, end and width are set. The
            // corner vertexes are added after that, since GetSlotCircleCornerVertexesFromParam
            // receives the whole slot.
            slot.Points = CamObjectHelper.GetSlotPoints(slot.OperatePlane, slot.SlotType, slot.StartPoint, slot.EndPoint, slot.Width);

            List<LwPolylineVertex> vertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot, false);//圆角点分布
            slot.Vertexes.AddRange(vertexes);

            // Only the unprocessed status is set here; GetDoorHingeFromParamSub sets ProcessStatus
            // again on each slot it builds.
            if (!hingeParam.IsProcess)
            {
                //槽加工与否的状态
                slot.ProcessStatus = ProcessFlags.NotOutPut;
            }
            slot.ParamSourceObj = hingeParam;
            return slot;
        }
        /// <summary>
        /// Reports whether a built hinge has a tool on each of its parts. Parts that are null are
        /// skipped, the second inner slot counts only when IsInner2Enable is set, and every
        /// sub-hole must have a tool. Hinge types other than Normal, Special and SpecialImage are
        /// judged on their holes alone.
        /// </summary>
        public static bool HasSelectedTools(CBaseDoorHinge doorHinge)
        {
            if (doorHinge.ParamObj.HingeType == netModel.Enum.HingeTypeEnum.Normal)
            {
                if (doorHinge.HingeSlotOut != null && string.IsNullOrEmpty(doorHinge.HingeSlotOut.ToolNo))
                {
                    return false;
                }
                if (doorHinge.HingeSlotInner != null && string.IsNullOrEmpty(doorHinge.HingeSlotInner.ToolNo))
                {
                    return false;
                }
                if (doorHinge.ParamObj.IsInner2Enable && doorHinge.HingeSlotInner2 != null && string.IsNullOrEmpty(doorHinge.HingeSlotInner2.ToolNo))
                {
                    return false;
                }
            }
            else if (doorHinge.ParamObj.HingeType == netModel.Enum.HingeTypeEnum.Special || doorHinge.ParamObj.HingeType == netModel.Enum.HingeTypeEnum.SpecialImage)
            {
                if (doorHinge.HingeSpecialSlot != null && string.IsNullOrEmpty(doorHinge.HingeSpecialSlot.ToolNo))
                {
                    return false;
                }
                if (doorHinge.ParamObj.NeedPreSlot && doorHinge.HingeDoorHandlePre != null && string.IsNullOrEmpty(doorHinge.HingeDoorHandlePre.ToolNo))
                {
                    return false;
                }
            }
            if (doorHinge.SubHoleList.Count > 0)
            {
                foreach (var subhole in doorHinge.SubHoleList)
                {
                    if (string.IsNullOrEmpty(subhole.ToolNo))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Runs the same test on the parameter before building. Each named tool must be set whether
        /// or not the slot exists, and every hole counts, including holes marked UnProcessed, which
        /// GetDoorHingeHolesFromParamSub would skip.
        /// </summary>
        public static bool HasSelectedTools(CDoorHingeParam doorHingeParam)
        {
            if (doorHingeParam.HingeType == netModel.Enum.HingeTypeEnum.Normal)
            {
                if (string.IsNullOrEmpty(doorHingeParam.ToolNo))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(doorHingeParam.ToolNoInner))
                {
                    return false;
                }
                if (doorHingeParam.IsInner2Enable && string.IsNullOrEmpty(doorHingeParam.ToolNoInner2))
                {
                    return false;
                }
            }
            else if (doorHingeParam.HingeType == netModel.Enum.HingeTypeEnum.Special || doorHingeParam.HingeType == netModel.Enum.HingeTypeEnum.SpecialImage)
            {
                if (string.IsNullOrEmpty(doorHingeParam.ToolNo))
                {
                    return false;
                }
                if (doorHingeParam.NeedPreSlot && string.IsNullOrEmpty(doorHingeParam.PreSlotToolNo))
                {
                    return false;
                }
            }
            foreach (CDoorHingeHoleParam singleS in doorHingeParam.Holes)
            {
                if (string.IsNullOrEmpty(singleS.ToolNo))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Merges the freshly built rows with the settings stored on the parameter through
        /// ParamCommonHelper.MergeSettingAndAddSpeed.
        /// </summary>
        public static List<AdvanceSettingEntity> GetAdvanceSettings(CDoorHingeParam doorHingeParam)
        {
            return ParamCommonHelper.MergeSettingAndAddSpeed(GetAdvanceSettingList(doorHingeParam), doorHingeParam.AdvanceSettings);
        }
        /// <summary>
        /// Lists one setting row per machining part in a fixed order: the slot rows for the hinge
        /// type first, then one row per hole. Example: a normal hinge with the second inner slot
        /// enabled and tooled, no clear-edge tool and two holes gives Slot, Slot_Inner,
        /// Slot_Inner2, Hole and Hole, with Sort 1 to 5.
        /// </summary>
        public static List<AdvanceSettingEntity> GetAdvanceSettingList(CDoorHingeParam doorHingeParam)
        {
            List<AdvanceSettingEntity> advanceSettings = new List<AdvanceSettingEntity> { };
            if (doorHingeParam.HingeType == HingeTypeEnum.Normal)
            {
                // The outer and inner rows are added even when their tool number is empty; the
                // second inner and clear-edge rows need a tool.
                advanceSettings.Add(new AdvanceSettingEntity
                {
                    SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                    MachineStyle = MachineStyleEnum.Slot,
                    ToolNo = doorHingeParam.ToolNo
                });
                advanceSettings.Add(new AdvanceSettingEntity
                {
                    SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                    MachineStyle = MachineStyleEnum.Slot_Inner,
                    ToolNo = doorHingeParam.ToolNoInner
                });
                if (doorHingeParam.IsInner2Enable && !string.IsNullOrEmpty(doorHingeParam.ToolNoInner2))
                {
                    advanceSettings.Add(new AdvanceSettingEntity
                    {
                        SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                        MachineStyle = MachineStyleEnum.Slot_Inner2,
                        ToolNo = doorHingeParam.ToolNoInner2
                    });
                }
                if (!string.IsNullOrEmpty(doorHingeParam.ToolNoClearEdge))
                {
                    advanceSettings.Add(new AdvanceSettingEntity
                    {
                        SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                        MachineStyle = MachineStyleEnum.Slot_ClearEdge,
                        ToolNo = doorHingeParam.ToolNoClearEdge
                    });
                }
            }
            else if (doorHingeParam.HingeType == HingeTypeEnum.Special)
            {
                advanceSettings.Add(new AdvanceSettingEntity
                {
                    SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                    MachineStyle = MachineStyleEnum.Slot_Special,
                    ToolNo = doorHingeParam.ToolNo
                });
                if (!string.IsNullOrEmpty(doorHingeParam.ToolNoClearEdge))
                {
                    advanceSettings.Add(new AdvanceSettingEntity
                    {
                        SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                        MachineStyle = MachineStyleEnum.Slot_SpecialClearEdge,
                        ToolNo = doorHingeParam.ToolNoClearEdge
                    });
                }
                // The pre-slot row uses Handle_WiseLighting, the same style
                // GetDoorHingeFromParamSub gives the pre-slot handle, so settings bound by style
                // find this row.
                if (doorHingeParam.NeedPreSlot)
                {
                    advanceSettings.Add(new AdvanceSettingEntity
                    {
                        SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                        MachineStyle = MachineStyleEnum.Handle_WiseLighting,
                        ToolNo = doorHingeParam.PreSlotToolNo
                    });
                }
            }
            else if (doorHingeParam.HingeType == HingeTypeEnum.SpecialImage)
            {
                advanceSettings.Add(new AdvanceSettingEntity
                {
                    SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                    MachineStyle = MachineStyleEnum.ImageMachine,
                    ToolNo = doorHingeParam.ToolNo
                });
                if (!string.IsNullOrEmpty(doorHingeParam.ToolNoClearEdge))
                {
                    advanceSettings.Add(new AdvanceSettingEntity
                    {
                        SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                        MachineStyle = MachineStyleEnum.ImageMachineClearEdge,
                        ToolNo = doorHingeParam.ToolNoClearEdge
                    });
                }
                // As for Special hinges, a pre-slot row is added only when NeedPreSlot is set,
                // whether or not PreSlotToolNo is filled.
                if (doorHingeParam.NeedPreSlot)
                {
                    advanceSettings.Add(new AdvanceSettingEntity
                    {
                        SettingGuIdCode = doorHingeParam.SettingGuIdCode,
                        MachineStyle = MachineStyleEnum.Handle_WiseLighting,
                        ToolNo = doorHingeParam.PreSlotToolNo
                    });
                }
            }
            if (doorHingeParam.Holes != null && doorHingeParam.Holes.Count > 0)
            {
                for (int i = 0; i < doorHingeParam.Holes.Count; i++)
                {
                    // Hole rows carry each hole's own SettingGuIdCode and are listed even when
                    // UnProcessed, with that flag copied; the name is the localized label plus the
                    // 1-based hole number.
                    advanceSettings.Add(new AdvanceSettingEntity
                    {
                        ShowName = Localizer.LS("MatrixControl.UI.CircleHole", "圆孔") + (i + 1).ToString(),
                        SettingGuIdCode = doorHingeParam.Holes[i].SettingGuIdCode,
                        MachineStyle = MachineStyleEnum.Hole,
                        ToolNo = doorHingeParam.Holes[i].ToolNo,
                        UnProcessed = doorHingeParam.Holes[i].UnProcessed
                    });
                }
            }
            // Sort is numbered from 1 in list order once every row is in. Rows without a name get
            // one from their machine style, which here means every non-hole row.
            for (int i = 0; i < advanceSettings.Count; i++)
            {
                advanceSettings[i].Sort = i + 1;
                if (string.IsNullOrEmpty(advanceSettings[i].ShowName))
                {
                    advanceSettings[i].ShowName = CommonTextShow.GetShowNameFromMachineStyle(advanceSettings[i].MachineStyle);
                }
            }
            return advanceSettings;
        }
    }
}
