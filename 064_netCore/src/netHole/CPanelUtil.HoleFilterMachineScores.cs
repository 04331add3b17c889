using System.Collections.Generic;
using System.Linq;
using netCore;
using netCore.Model;
using netHoleModel;
using netModel.netG;
using netModel.netHole;
using netToolLib;

namespace netHole
{
    // Members that only the older copy 024_netCore had (024 CPanelUtil.PanelRangeChecksDoublePanel.cs / CPanelUtil.SortSlotsMachineScores.cs),
    // joined into the built CPanelUtil; SixDrillPanelAutoRotateUtil calls them.
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 根据过滤参数进行一次对象过滤并更新和修改板对象
        /// 目前支持(过滤孔内孔)
        /// </summary>
        /// <param name="panel"></param>
        public static void ConstructPanelPreByFilterObj(CBasePanel panel, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            //孔内孔过滤
            var listDelete = new List<CBaseHole>();
            foreach (var item in panel.Holes)
            {
                // Holes already queued for deletion are skipped as the outer hole, so a removed
                // hole cannot remove others.
                if (listDelete.Contains(item))
                {
                    continue;
                }
                foreach (var otherHole in panel.Holes)
                {
                    if (otherHole == item)
                    {
                        continue;
                    }
                    if (CHoleUtil.IsHoleInHole(otherHole, item, panel.Thickness))
                    {
                        listDelete.Add(otherHole);
                    }
                }
            }


            // Deletion waits until the scan is done because removing inside the foreach would
            // break the enumeration.
            listDelete.ForEach(s => panel.Holes.Remove(s));

            // Slot-in-slot removal is skipped when slots at the same position are meant to be
            // machined; it uses a fixed tolerance of 0.00005.
            if (!paramStation.MachineForSamePositionSlot)
            {
                var listDeleteSlot = new List<CBaseSlot>();
                foreach (var item in panel.Slots)
                {
                    if (listDeleteSlot.Contains(item))
                    {
                        continue;
                    }
                    foreach (var otherSlot in panel.Slots)
                    {
                        if (otherSlot == item)
                        {
                            continue;
                        }
                        if (CSlotUtil.IsSlotInSlot(otherSlot, item, 0.00005))
                        {
                            listDeleteSlot.Add(otherSlot);
                        }
                    }
                }
                listDeleteSlot.ForEach(s => panel.Slots.Remove(s));
            }

            //槽内连接过滤
            if (paramStation.SlotConnectionDistance > 0)
            {
                var listSlotConnect = new List<CBaseSlot>();
                foreach (var item in panel.Slots)
                {
                    if (listSlotConnect.Contains(item))
                    {
                        continue;
                    }
                    foreach (var otherSlot in panel.Slots)
                    {
                        if (otherSlot == item)
                        {
                            continue;
                        }
                        bool isUpper = false;
                        if (CSlotUtil.ConnectSlot(otherSlot, item, ref isUpper, paramStation.SlotConnectionDistance))
                        {
                            // isUpper tells which slot of a connected pair survives: the surviving
                            // slot's parameters are rebuilt and the other is queued for removal.
                            if (isUpper)
                            {
                                listSlotConnect.Add(item);
                                otherSlot.ParamObj = netCore.ParamHelper.ParamToSlot.GetParamFromBaseSlot(otherSlot, panel);
                                break;
                            }
                            else
                            {
                                listSlotConnect.Add(otherSlot);
                                item.ParamObj = netCore.ParamHelper.ParamToSlot.GetParamFromBaseSlot(item, panel);
                            }
                        }
                    }
                }
                listSlotConnect.ForEach(s => panel.Slots.Remove(s));
                // All slot points are rebuilt after merging, since the connected slots' geometry
                // has changed.
                panel.Slots.ForEach(s => CSlotUtil.UpdateSlotPoints(s));
            }

            //槽内孔过滤
            foreach (var item in panel.Slots)
            {
                // Scanning backward keeps the remaining indices valid while holes inside the slot
                // are removed. This runs after slot merging, so holes are tested against the
                // merged slots.
                for (int i = panel.Holes.Count - 1; i >= 0; i--)
                {
                    if (CHoleUtil.IsHoleInSlot(panel.Holes[i], item))
                    {
                        panel.Holes.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for three-hole hinge patterns matching each configured tool group and returns
        /// 10000 per match. Matched holes are marked for six-sided drilling: 1 for the anchor hole,
        /// 2 for its two partners.
        /// </summary>
        public static double CheckDoorGemelHolesForSixSideDrill(List<CBaseHole> holes, GlobalProcessParamUtil paramStation)
        {
            double score = 0;

            foreach (var toolsgroup in paramStation.GemelHoleToolGroupDic)
            {
                // Only groups with exactly three tools are checked. Groups of any other size are
                // ignored.
                if (toolsgroup.Count == 3)
                {
                    // Y offsets are negated to compare them with the hole centre offsets. Only the
                    // differences v12 and v13 from tool 0 matter, so the pattern is independent of
                    // where it sits on the panel.
                    var v01 = new netDxf.Vector2(toolsgroup[0].XOff, -toolsgroup[0].YOff);
                    var v02 = new netDxf.Vector2(toolsgroup[1].XOff, -toolsgroup[1].YOff);
                    var v03 = new netDxf.Vector2(toolsgroup[2].XOff, -toolsgroup[2].YOff);
                    var v12 = v02 - v01;
                    var v13 = v03 - v01;
                    foreach (var holea in holes)
                    {
                        // Diameters match within 0.1, and offset vectors match within 0.1 per
                        // component. All three holes must share holea's operate plane.
                        if (System.Math.Abs(holea.Diameter - toolsgroup[0].Diameter) <= 0.1)
                        {
                            CBaseHole holeb = null;
                            CBaseHole holec = null;
                            foreach (var hole in holes)
                            {
                                if (holea != hole && holea.OperatePlane == hole.OperatePlane && System.Math.Abs(hole.Diameter - toolsgroup[1].Diameter) <= 0.1)
                                {
                                    netDxf.Vector2 temp12 = new netDxf.Vector2(hole.CenterPoint.X - holea.CenterPoint.X, hole.CenterPoint.Y - holea.CenterPoint.Y);
                                    if (temp12.Equals(v12, 0.1))
                                    {
                                        holeb = hole;
                                        break;
                                    }
                                }
                            }
                            foreach (var hole in holes)
                            {
                                if (holea != hole && holea.OperatePlane == hole.OperatePlane && System.Math.Abs(hole.Diameter - toolsgroup[2].Diameter) <= 0.1)
                                {
                                    netDxf.Vector2 temp13 = new netDxf.Vector2(hole.CenterPoint.X - holea.CenterPoint.X, hole.CenterPoint.Y  - holea.CenterPoint.Y);
                                    if (temp13.Equals(v13, 0.1))
                                    {
                                        holec = hole;
                                        break;
                                    }
                                }
                            }
                            // Because every hole is tried as the anchor, one hole can be counted
                            // in several matches. A later match overwrites an earlier hole type.
                            if (holeb != null && holec != null)
                            {
                                score += 10000;

                                holea.DoorGemelHoleTypeForSixSideDrill = 1;
                                holeb.DoorGemelHoleTypeForSixSideDrill = 2;
                                holec.DoorGemelHoleTypeForSixSideDrill = 2;
                            }
                        }
                    }
                }
            }

            return score;
        }

        /// <summary>
        /// 计算加工评分，数值越大越靠前（即正分靠前，负分靠后）
        /// </summary>
        /// <param name="pawFace"></param>
        /// <param name="parampanel"></param>
        /// <param name="safeDistance"></param>
        /// <param name="downYSafeDistance"></param>
        /// <param name="pressSafeDistance1"></param>
        /// <param name="downSpinderBias"></param>
        /// <param name="downSsdrillzOff"></param>
        /// <param name="ZPlusLimit"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static double GetMachineScores(OperatePlaneFlags pawFace, CBasePanel parampanel, double safeDistance,
           double downYSafeDistance, double pressSafeDistance1,
           double downSpinderBias, double downSsdrillzOff, double ZPlusLimit,
           GlobalProcessParamUtil paramStation)
        {
            // Works on a deep copy so that the added vertex millings and the hinge hole marks do
            // not change the caller's panel.
            CBasePanel panel = ObjectHelper.DeepCopy(parampanel);
            panel.Millings.AddRange(CMillingUtil.PanelVertexesToMillings(panel, paramStation, false));
            double score = 0;

            //各工位动作评分--START
            var doorgemelholescore = CheckDoorGemelHolesForSixSideDrill(panel.Holes,paramStation);
            //检查是否有门板洞,如果有直接返回分数不继续计算
            if (doorgemelholescore > 0)
                return doorgemelholescore;
            score += CMillingUtil.GetScoresMillings(PanelRotateScoreType.ForceRotateNone, panel.Millings, panel.Width, panel.Length, paramStation);
            score += CSlotUtil.GetScoresSlots(PanelRotateScoreType.ForceRotateNone, panel.Slots, panel.Width, panel.Length, paramStation);
            score += CHoleUtil.GetScoresHoles(PanelRotateScoreType.ForceRotateNone, panel.Holes, panel.Length, paramStation);
            score += CLamelloUtil.GetScoresLamellos(PanelRotateScoreType.ForceRotateNone, panel.Lamellos, paramStation);
            score += CLockUtil.GetScoresLocks(PanelRotateScoreType.ForceRotateNone, panel.Locks, paramStation);
            //各工位动作评分--END

            double pawWidth = paramStation.PawWidth;
            // Set by reference by the rotate-type collectors below. It suppresses the long-panel
            // penalty when any station reports a forced operation.
            bool hasStationScoresForcedOperation = false;

            var rotateScoreTypeObjs = ObjCollectionUtil.GetRotateScoreTypeObjs(PanelRotateScoreType.PreferedRotateNone,
                pawFace,
                panel, pawWidth, safeDistance, downYSafeDistance, pressSafeDistance1,
                downSpinderBias, downSsdrillzOff, ZPlusLimit, ref hasStationScoresForcedOperation, true);
            var rotateScoreTypeMillings = CMillingUtil.GetRotateScoreTypeMillings(PanelRotateScoreType.PreferedRotateNone, pawFace, panel, pawWidth, safeDistance,
                downYSafeDistance, pressSafeDistance1,
                downSpinderBias, downSsdrillzOff, ZPlusLimit, ref hasStationScoresForcedOperation, true);
            var rotateScoreTypeSlots = CSlotUtil.GetRotateScoreTypeSlots(PanelRotateScoreType.PreferedRotateNone, pawFace, panel, paramStation, safeDistance,
                downYSafeDistance, pressSafeDistance1,
                downSpinderBias, downSsdrillzOff, ZPlusLimit, ref hasStationScoresForcedOperation, true);
            var rotateScoreTypeHoles = CHoleUtil.GetRotateScoreTypeHoles(PanelRotateScoreType.PreferedRotateNone,
                pawFace,
				panel, paramStation, pawWidth,
                ZPlusLimit, ref hasStationScoresForcedOperation, true);
            var rotateScoreTypeLamellos = CLamelloUtil.GetRotateScoreTypeLamellos(PanelRotateScoreType.PreferedRotateNone, pawFace, panel, pawWidth, ref hasStationScoresForcedOperation, true);
            var rotateScoreTypeLocks = CLockUtil.GetRotateScoreTypeLocks(PanelRotateScoreType.PreferedRotateNone, pawFace, panel, pawWidth, ref hasStationScoresForcedOperation, true);
            score += ObjCollectionUtil.GetDebuctVal(rotateScoreTypeObjs, panel.Width, panel.Length);
            score += CMillingUtil.GetDebuctVal(rotateScoreTypeMillings, panel.Width, panel.Length, paramStation);
            score += CSlotUtil.GetDebuctVal(rotateScoreTypeSlots, panel.Width, panel.Length, paramStation);
            score += CHoleUtil.GetDebuctVal(rotateScoreTypeHoles, panel.Length, paramStation);
            score += CLamelloUtil.GetDebuctVal(rotateScoreTypeLamellos, paramStation);
            score += CLockUtil.GetDebuctVal(rotateScoreTypeLocks, paramStation);

			var param = paramStation.ProcessParames;
            // Unprocessed top-face slots with no unprocessed bottom-face slots push this
            // orientation back. The priority is capped at 10, so the most this can take off is
            // 60,000,000.
            if (paramStation.PanelRotateSoltUp > 0)
            {
                if (panel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.Up && (o.ProcessStatus == ProcessFlags.NotProcessed || o.ProcessStatus == ProcessFlags.Failed)))
                {
                    if (!panel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.Down && (o.ProcessStatus == ProcessFlags.NotProcessed || o.ProcessStatus == ProcessFlags.Failed)))
                    {
                        int upPrioity = paramStation.PanelRotateSoltUp;
                        if (upPrioity > 10)
                        {
                            upPrioity = 10;
                        }
                        score += upPrioity * -6000000;
                    }
                }
            }
            // Applies when more tracked-diameter holes remain on the top face than on the bottom.
            // The priority is capped at 10, giving at most -55,000,000.
            if (paramStation.HoleNeedUpDonePriority > 0 && panel.Holes.Count(o => o.OperatePlane == OperatePlaneFlags.Up && paramStation.HoleNeedUpDoneInDiametersDic.Contains(o.Diameter) && 
                (o.ProcessStatus == ProcessFlags.NotProcessed || o.ProcessStatus == ProcessFlags.Failed)) > panel.Holes.Count(o => o.OperatePlane == OperatePlaneFlags.Down && paramStation.HoleNeedUpDoneInDiametersDic.Contains(o.Diameter) && 
                (o.ProcessStatus == ProcessFlags.NotProcessed || o.ProcessStatus == ProcessFlags.Failed)))
            {
                int upPrioity = paramStation.HoleNeedUpDonePriority;
                if (upPrioity > 10)
                {
                    upPrioity = 10;
                }
                score += upPrioity * -5500000;
            }

            // Each rejection adds -1,000,000,000. That outweighs every other term, so an
            // unmachinable orientation always ranks below a machinable one.
            if (!CanMaching(panel, paramStation))
            {
                score += -1000000000;
            }

            // Grip feasibility is checked only for panels shorter than 500. It uses the
            // ForceRotateTop buckets of each collector.
            if (panel.Length < 500 && !CanPaw(panel, rotateScoreTypeMillings[PanelRotateScoreType.ForceRotateTop], rotateScoreTypeSlots[PanelRotateScoreType.ForceRotateTop], rotateScoreTypeHoles[PanelRotateScoreType.ForceRotateTop], rotateScoreTypeLamellos[PanelRotateScoreType.ForceRotateTop], rotateScoreTypeLocks[PanelRotateScoreType.ForceRotateTop], paramStation))
            {
                score += -1000000000;
            }
            // The penalty is 1500 per operation of any kind. It applies when half the panel length
            // exceeds a third of the maximum board length.
            if (paramStation.HorMaxDistanceFromPaw > 0 && !hasStationScoresForcedOperation && paramStation.MaxBoardLength / 3 < panel.Length / 2)
            {
                score += -3000 * (panel.ObjCollection.Count() + panel.Millings.Count() + panel.Slots.Count() + panel.Holes.Count() + panel.Lamellos.Count() + panel.Locks.Count()) / 2;
            }

			// This rule is on when the key is missing or set to 1.
			if (!param.ContainsKey("HasSideAndUpFaceDownFirst") || param["HasSideAndUpFaceDownFirst"] == 1)
			{
				bool hasDownSlots = panel.Slots.Count(s => s.OperatePlane == OperatePlaneFlags.Down && (s.ProcessStatus == ProcessFlags.NotProcessed || s.ProcessStatus == ProcessFlags.Failed)) > 0;
                bool hasUpSlots = panel.Slots.Count(s => s.OperatePlane == OperatePlaneFlags.Up && (s.ProcessStatus == ProcessFlags.NotProcessed || s.ProcessStatus == ProcessFlags.Failed)) > 0;
                bool hasSideSlots = panel.Slots.Count(s => s.OperatePlane != OperatePlaneFlags.Down && s.OperatePlane != OperatePlaneFlags.Up && (s.ProcessStatus == ProcessFlags.NotProcessed || s.ProcessStatus == ProcessFlags.Failed)) > 0;

				// Bottom and side slots with nothing on the top face score -100,000,000.
				if (hasDownSlots && !hasUpSlots && hasSideSlots) 
				{
					score += -100000000;
				}

                // Bottom-face work with no bottom spindle or milling tool, and no top-face work at
                // all, gets the same penalty. The tool check reads the global CTool.Tools list
                // rather than paramStation.
                bool hasDownSpindle = (CTool.Tools.Count(t => t.OperatePlane == OperatePlaneFlags.Down && (t.ToolType == "SPINDLE" || t.ToolType == "MILLING_TOOL")) > 0);
			    bool hasDownJobs = panel.Millings.Count(s => s.OperatePlane == OperatePlaneFlags.Down && (s.ProcessStatus == ProcessFlags.NotProcessed || s.ProcessStatus == ProcessFlags.Failed)) > 0 || panel.ObjCollection.Count(s => s.OperatePlane == OperatePlaneFlags.Down && s.ObjectType == CamObjectType.Optionoperation && (s.ProcessStatus == ProcessFlags.NotProcessed || s.ProcessStatus == ProcessFlags.Failed)) > 0;
			    bool hasUpJobs = panel.Millings.Count(s => s.OperatePlane == OperatePlaneFlags.Up && (s.ProcessStatus == ProcessFlags.NotProcessed || s.ProcessStatus == ProcessFlags.Failed)) > 0 || panel.ObjCollection.Count(s => s.OperatePlane == OperatePlaneFlags.Up && s.ObjectType == CamObjectType.Optionoperation && (s.ProcessStatus == ProcessFlags.NotProcessed || s.ProcessStatus == ProcessFlags.Failed)) > 0;
			    if (!hasDownSpindle && (hasDownSlots || hasDownJobs) && !hasUpSlots && !hasUpJobs)
			    {
				    score += -100000000;//必加条件
			    }
            }
            //Hole35RotateRule
            if (paramStation.Hole35RotateRule != 0)
            {
                var rotateScoreTypeHoles35 = CHoleUtil.GetRotateScoreTypeHoles35(paramStation, pawFace, panel);
                if (rotateScoreTypeHoles35.Keys.Contains((Hole35RotateRuleType)paramStation.Hole35RotateRule))
                {
                    // This is a bonus of 50,000,000 for each 35 hole matching the configured rule
                    // type.
                    score += 50000000 * rotateScoreTypeHoles35[(Hole35RotateRuleType)paramStation.Hole35RotateRule].Count;
                }
            }

            // Holes beyond the horizontal reach allowed for this thickness reject the orientation
            // in the same way as the machinability checks.
            if (paramStation.MaxHorMaxDistanceToTop < panel.Thickness && CHoleUtil.HasOverHorHoles(paramStation, panel))
            {
                score += -1000000000;
            }

            return score;
        }
    }
}
