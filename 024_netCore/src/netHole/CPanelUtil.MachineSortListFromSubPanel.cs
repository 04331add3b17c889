/*
 * Turns the machining objects attached to one panel into a flat list of sort entries. Each entry
 * carries a three-level id chain, a category, a machining style, a tool number and a rounded
 * bounding-box centre. A single switch on each object's machining style decides the shape of its
 * entries, and some styles fan out into extra derived entries such as clear-edge, inner-slot or
 * side-slot passes. Derived entries reuse the SubMachingId of a matching entry in the caller's
 * previous list, so their ids stay stable when the list is rebuilt. A final pass moves certain
 * styles to the end of the list, partly steered by a station parameter.
 */
using netCore.Model;
using netHole.Model;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DoorHandlesType = netModel.netHole.EnumFlags.DoorHandlesType;

namespace netHole
{
	public static partial class CPanelUtil
	{
		/// <summary>
		/// Builds the sort list from panel.NeedMachineList. oldcamobjlist is the previously built
		/// list and is only read, to recover ids for derived entries. It must be non-null whenever
		/// a case consults it, because Exists is called on it directly. paramStation must be
		/// non-null because its DoorLockSortMachineType is always read at the end. A panel with a
		/// null or empty NeedMachineList returns an empty list, since the reordering passes then
		/// have nothing to move.
		/// </summary>
		public static List<MachingSortEntity> GetCreateMachineSortListFromSubPanel(List<MachingSortEntity> oldcamobjlist, CBasePanel panel, GlobalProcessParamUtil paramStation)
		{
			// Result list. It is filled in the order objects appear in NeedMachineList and then
			// partly reordered after the loop.
			List<MachingSortEntity> machingentitylist = new List<MachingSortEntity>();
			// Both checks are needed: a null list would throw in foreach, and the count test skips
			// straight to the reordering passes.
			if (null != panel.NeedMachineList && panel.NeedMachineList.Count > 0)
			{
				// Objects whose style has no case below produce no entry, because the switch has
				// no default branch. Some objects add more than one entry, and some add none.
				foreach (BaseCamObject itementity in panel.NeedMachineList)
				{
					// Unless a case says otherwise, an entry copies the object's
					// ParentMainGuIdCode, ParentGuIdCode and GuIdCode into BaseMachingId,
					// ParentMachingId and SubMachingId, and uses the object's ToolNo. Cases that
					// read ids from a sub-object, a parameter dictionary or the old list are noted
					// where they do so.
					switch (itementity.MachineStyle)
					{
					// Ride-side door-board holes are the only case that checks the runtime type
					// before use instead of casting.
					case MachineStyleEnum.DoorBoardHoleRideSide:
					{
						// Only door-hole objects qualify. An object with this style but of another
						// type is skipped without an entry instead of failing a cast.
						if (!(itementity is CBaseDoorHole))
						{
							break;
						}
						// This entry carries an empty coordinate string, where every other entry
						// in the method gets the rounded bounding-box centre.
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.DoorBoardHole,
							MachineStyle = MachineStyleEnum.DoorBoardHoleRideSide,
							ToolNo = itementity.ToolNo,
							XYCoor = ""
						});
						break;
					}
					// Both styles collapse into a single Wood entry, so the MaxTenania style does
					// not survive into the output.
					case MachineStyleEnum.MaxTenania:
					case MachineStyleEnum.Wood:
						// XYCoor is the bounding-box centre, rounded with Math.Round's default
						// to-even rule. Example: XMin 10, XMax 25, YMin 0, YMax 5 give 17.5 and
						// 2.5, which round to 18 and 2, so the string is 18,2. The rounded values
						// are whole numbers, so no decimal separator appears in the text.
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.CirclePath,
							MachineStyle = MachineStyleEnum.Wood,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Like the Wood case, this is a one-to-one entry in the CirclePath category,
					// but it keeps its own style.
					case MachineStyleEnum.QuarryDrillPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.CirclePath,
							MachineStyle = MachineStyleEnum.QuarryDrillPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Separate holes are also CirclePath entries that keep the incoming style.
					case MachineStyleEnum.SeparateHole:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.CirclePath,
							MachineStyle = MachineStyleEnum.SeparateHole,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// This is the last of the CirclePath cases. Its style is copied through
					// unchanged.
					case MachineStyleEnum.SepcialBackRest:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.CirclePath,
							MachineStyle = MachineStyleEnum.SepcialBackRest,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Crease paths get a category that matches their style.
					case MachineStyleEnum.CreaseLookPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.CreaseLookPath,
							MachineStyle = MachineStyleEnum.CreaseLookPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Screw-hole paths map to the ScrewHole category.
					case MachineStyleEnum.ScrewHolePath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.ScrewHole,
							MachineStyle = MachineStyleEnum.ScrewHolePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Door handles are expanded according to DoorHandleType on the handle's
					// parameter object. Staging and embedded handles may fan out through
					// MachineIdDic. The remaining types add one or two base entries and then
					// optional clear-edge and side-slot entries. Each entry uses the handle's
					// bounding box for its coordinate.
					case MachineStyleEnum.DoorHandleHolePath:
					{
						// This is a direct cast. An object with this style must be a
						// CBaseDoorHandle, otherwise InvalidCastException ends the whole build.
						CBaseDoorHandle doorhandle = (CBaseDoorHandle)itementity;
						CDoorHandleParam handleParam = doorhandle.ParamObj;
						// Covers both staging-handle variants.
						if (handleParam.DoorHandleType == DoorHandlesType.StagingHandle || handleParam.DoorHandleType == DoorHandlesType.StagingHandleEx)
						{
							// With a populated MachineIdDic, one entry is added per key. The key
							// becomes the machining style and its value the SubMachingId, so the
							// handle's own GuIdCode is not used. Entries follow the dictionary's
							// enumeration order and all share the parameter's ToolNo.
							if (null != doorhandle.ParamObj.MachineIdDic && doorhandle.ParamObj.MachineIdDic.Count > 0)
							{
								// A dictionary key can be any machining style, so entries produced
								// here may later be caught by the reordering passes after the
								// loop.
								foreach (MachineStyleEnum itemkey in doorhandle.ParamObj.MachineIdDic.Keys)
								{
									machingentitylist.Add(new MachingSortEntity
									{
										BaseMachingId = doorhandle.ParentMainGuIdCode,
										ParentMachingId = doorhandle.ParentGuIdCode,
										SubMachingId = doorhandle.ParamObj.MachineIdDic[itemkey],
										BaseStyle = CamObjectType.DoorHandleHoleToolPath,
										MachineStyle = itemkey,
										ToolNo = handleParam.ToolNo,
										XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
									});
								}
							}
							else
							{
								// Without dictionary ids, the handle falls back to a single
								// DoorHandleHolePath entry keyed by its own GuIdCode.
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = doorhandle.GuIdCode,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorHandleHolePath,
									ToolNo = handleParam.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						else if (handleParam.DoorHandleType == DoorHandlesType.EmbeddedHandle)
						{
							// Embedded handles start with the same choice between dictionary
							// entries and a single entry as staging handles, then may add up to
							// two slot entries.
							if (null != doorhandle.ParamObj.MachineIdDic && doorhandle.ParamObj.MachineIdDic.Count > 0)
							{
								// Same per-key expansion as for staging handles: key as style,
								// value as id.
								foreach (MachineStyleEnum itemkey in doorhandle.ParamObj.MachineIdDic.Keys)
								{
									machingentitylist.Add(new MachingSortEntity
									{
										BaseMachingId = doorhandle.ParentMainGuIdCode,
										ParentMachingId = doorhandle.ParentGuIdCode,
										SubMachingId = doorhandle.ParamObj.MachineIdDic[itemkey],
										BaseStyle = CamObjectType.DoorHandleHoleToolPath,
										MachineStyle = itemkey,
										ToolNo = handleParam.ToolNo,
										XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
									});
								}
							}
							else
							{
								// Single-entry fallback, identical to the staging-handle one.
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = doorhandle.GuIdCode,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorHandleHolePath,
									ToolNo = handleParam.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
							// The embedded side slot takes its tool from ToolNoSlotInner rather
							// than ToolNo.
							if (doorhandle.ParamObj.IsEmbeddedSideSlotActive)
							{
								// Id resolution for derived entries: the default is a fresh
								// 32-digit hex GUID, because format N drops the hyphens. It is
								// replaced by the SubMachingId of the first old-list entry with
								// the same parent id and the derived style. This keeps a derived
								// pass's id stable when the list is rebuilt for an unchanged
								// handle.
								string guidcode1 = Guid.NewGuid().ToString("N");
								// The lookup is keyed on the handle's ParentGuIdCode plus the
								// style, not on the handle's own id.
								if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorEmbeddedSideSlotToolPath))
								{
									// Exists has just confirmed a match, so FirstOrDefault returns
									// an entry here. When several old entries match, the first one
									// wins.
									guidcode1 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorEmbeddedSideSlotToolPath).SubMachingId;
								}
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = guidcode1,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorEmbeddedSideSlotToolPath,
									ToolNo = handleParam.ToolNoSlotInner,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
							// Side slot for embedded handles. It is added only when HasSideSlot is
							// set and uses ToolNoSlotSide.
							if (doorhandle.HasSideSlot)
							{
								// The id has three levels of priority. A fresh GUID comes first,
								// then the HandleSideSlot object's GuIdCode if that object exists,
								// then a matching old-list entry, which overrides both.
								string guidcode2 = Guid.NewGuid().ToString("N");
								if (null != doorhandle.HandleSideSlot)
								{
									guidcode2 = doorhandle.HandleSideSlot.GuIdCode;
								}
								// The old-list match is checked last on purpose, so it wins even
								// over HandleSideSlot's own id.
								if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HandleSideSlotToolPath))
								{
									guidcode2 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HandleSideSlotToolPath).SubMachingId;
								}
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = guidcode2,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.HandleSideSlotToolPath,
									ToolNo = handleParam.ToolNoSlotSide,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						else
						{
							// Every handle type not handled above lands here. The first if-chain
							// adds the base entries. The clear-edge and side-slot steps after it
							// run for every type in this branch, including the final fallback.
							if (handleParam.DoorHandleType == DoorHandlesType.ConcealedHandle || handleParam.DoorHandleType == DoorHandlesType.ConcealedHandleEx)
							{
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = doorhandle.GuIdCode,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorHandleHolePath,
									ToolNo = handleParam.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
							else if (handleParam.DoorHandleType == DoorHandlesType.NarrowWideHandle || handleParam.DoorHandleType == DoorHandlesType.NarrowWideHandleEx)
							{
								// Narrow and wide parts each add an entry only when the sub-object
								// exists. Their three ids come from the sub-object, while the
								// coordinate still comes from the outer handle's bounding box and
								// the tool from the handle parameter. If both sub-objects are
								// null, no base entry is added for this handle.
								if (null != doorhandle.NarrowHandle)
								{
									machingentitylist.Add(new MachingSortEntity
									{
										BaseMachingId = doorhandle.NarrowHandle.ParentMainGuIdCode,
										ParentMachingId = doorhandle.NarrowHandle.ParentGuIdCode,
										SubMachingId = doorhandle.NarrowHandle.GuIdCode,
										BaseStyle = CamObjectType.DoorHandleHoleToolPath,
										MachineStyle = MachineStyleEnum.HandleNarrowToolPath,
										ToolNo = handleParam.ToolNo,
										XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
									});
								}
								// The wide part uses the HandleWideTooLPath style, spelled as the
								// enum member is.
								if (null != doorhandle.WideHandle)
								{
									machingentitylist.Add(new MachingSortEntity
									{
										BaseMachingId = doorhandle.WideHandle.ParentMainGuIdCode,
										ParentMachingId = doorhandle.WideHandle.ParentGuIdCode,
										SubMachingId = doorhandle.WideHandle.GuIdCode,
										BaseStyle = CamObjectType.DoorHandleHoleToolPath,
										MachineStyle = MachineStyleEnum.HandleWideTooLPath,
										ToolNo = handleParam.ToolNo,
										XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
									});
								}
							}
							else if (handleParam.DoorHandleType == DoorHandlesType.CylinderHandle)
							{
								// Cylinder handles add the same single entry as concealed handles.
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = doorhandle.GuIdCode,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorHandleHolePath,
									ToolNo = handleParam.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
							else if (!string.IsNullOrEmpty(handleParam.ToolNoInner))
							{
								// This branch is reached only for types other than concealed,
								// narrow-wide and cylinder when ToolNoInner is non-empty. Two
								// entries follow, both using ToolNoInner: an inner-slot pass with
								// a resolved id, then the inner path under the handle's own
								// GuIdCode.
								string guidcode3 = Guid.NewGuid().ToString("N");
								if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorHandleInnerSlotPath))
								{
									guidcode3 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorHandleInnerSlotPath).SubMachingId;
								}
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = guidcode3,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorHandleInnerSlotPath,
									ToolNo = handleParam.ToolNoInner,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
								// The inner path keeps the handle's own GuIdCode, so only the slot
								// pass needs id preservation.
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = doorhandle.GuIdCode,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorHandleInnerPath,
									ToolNo = handleParam.ToolNoInner,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
							else
							{
								// Fallback for any other type without an inner tool: one
								// DoorHandleHolePath entry using ToolNo.
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = doorhandle.GuIdCode,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorHandleHolePath,
									ToolNo = handleParam.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
							// The clear-edge pass needs both the validity flag and a non-empty
							// ToolNoClearEdge. Either one alone adds nothing.
							if (handleParam.IsClearEdgeToolValid && !string.IsNullOrEmpty(handleParam.ToolNoClearEdge))
							{
								string guidcode4 = Guid.NewGuid().ToString("N");
								// Id priority: an old-list match wins. Otherwise the id stored
								// under DoorHandleClearEdge in MachineIdDic is used, and failing
								// that the fresh GUID. The dictionary is only read when it is
								// non-null.
								if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorHandleClearEdge))
								{
									guidcode4 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorHandleClearEdge).SubMachingId;
								}
								else if (null != handleParam.MachineIdDic && handleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge))
								{
									guidcode4 = handleParam.MachineIdDic[MachineStyleEnum.DoorHandleClearEdge];
								}
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = guidcode4,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.DoorHandleClearEdge,
									ToolNo = handleParam.ToolNoClearEdge,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
							// Same side-slot step and id priority as in the embedded branch. Here
							// it can follow any of the base entries above.
							if (doorhandle.HasSideSlot)
							{
								string guidcode5 = Guid.NewGuid().ToString("N");
								if (null != doorhandle.HandleSideSlot)
								{
									guidcode5 = doorhandle.HandleSideSlot.GuIdCode;
								}
								// As before, an old-list match for HandleSideSlotToolPath
								// overrides the HandleSideSlot id.
								if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HandleSideSlotToolPath))
								{
									guidcode5 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HandleSideSlotToolPath).SubMachingId;
								}
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = doorhandle.ParentMainGuIdCode,
									ParentMachingId = doorhandle.ParentGuIdCode,
									SubMachingId = guidcode5,
									BaseStyle = CamObjectType.DoorHandleHoleToolPath,
									MachineStyle = MachineStyleEnum.HandleSideSlotToolPath,
									ToolNo = handleParam.ToolNoSlotSide,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						break;
					}
					// Narrow and wide toolpaths that arrive as objects of their own, rather than
					// through a parent handle, map one-to-one with the object's ids and tool.
					case MachineStyleEnum.HandleNarrowToolPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.DoorHandleHoleToolPath,
							MachineStyle = MachineStyleEnum.HandleNarrowToolPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.HandleWideTooLPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.DoorHandleHoleToolPath,
							MachineStyle = MachineStyleEnum.HandleWideTooLPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// T-shaped skeleton boards produce entries only from MachineIdDic. Each key
					// adds an entry with that key as its style and the value as its id, and all of
					// them share the parameter's ToolNo. A null or empty dictionary adds nothing,
					// so the board drops out of the list.
					case MachineStyleEnum.SkeletonDoorBoardT:
					{
						// The object must be a CBaseSkeletonDoorBoardT for the cast to succeed.
						CBaseSkeletonDoorBoardT boardT = (CBaseSkeletonDoorBoardT)itementity;
						CSkeletonDoorBoardTParam boardTParam = boardT.ParamObj;
						if (null != boardTParam.MachineIdDic && boardTParam.MachineIdDic.Count > 0)
						{
							foreach (MachineStyleEnum itemkey in boardTParam.MachineIdDic.Keys)
							{
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = boardT.ParentMainGuIdCode,
									ParentMachingId = boardT.ParentGuIdCode,
									SubMachingId = boardT.ParamObj.MachineIdDic[itemkey],
									BaseStyle = CamObjectType.FlatSkeletonDoorBoardZ,
									MachineStyle = itemkey,
									ToolNo = boardTParam.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						break;
					}
					// These two styles reuse the T-board expansion and the FlatSkeletonDoorBoardZ
					// category. They too must be CBaseSkeletonDoorBoardT objects.
					case MachineStyleEnum.BranchXFigureGoHeader:
					case MachineStyleEnum.SkeletonDoorBoardZ:
					{
						CBaseSkeletonDoorBoardT tpc = (CBaseSkeletonDoorBoardT)itementity;
						CSkeletonDoorBoardTParam tff = tpc.ParamObj;
						if (null != tpc.ParamObj.MachineIdDic && tpc.ParamObj.MachineIdDic.Count > 0)
						{
							foreach (MachineStyleEnum it13 in tpc.ParamObj.MachineIdDic.Keys)
							{
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = tpc.ParentMainGuIdCode,
									ParentMachingId = tpc.ParentGuIdCode,
									SubMachingId = tpc.ParamObj.MachineIdDic[it13],
									BaseStyle = CamObjectType.FlatSkeletonDoorBoardZ,
									MachineStyle = it13,
									ToolNo = tff.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						break;
					}
					// Skeleton styles without a parameter dictionary map one-to-one into the
					// SkeletalLine category, as do the next four cases.
					case MachineStyleEnum.SkeletonDoorBoardX:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.SkeletalLine,
							MachineStyle = MachineStyleEnum.SkeletonDoorBoardX,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.SkeletonDoorBoardHandleHole:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.SkeletalLine,
							MachineStyle = MachineStyleEnum.SkeletonDoorBoardHandleHole,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.SkeletonDoorBoardHolePath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.SkeletalLine,
							MachineStyle = MachineStyleEnum.SkeletonDoorBoardHolePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.CutBracketsLayerSlot:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.SkeletalLine,
							MachineStyle = MachineStyleEnum.CutBracketsLayerSlot,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.SkeletonDoorBoardX1:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.SkeletalLine,
							MachineStyle = MachineStyleEnum.SkeletonDoorBoardX1,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// L-shaped boards expand through MachineIdDic just like T-boards, but they
					// cast to CBaseSkeletonDoorBoardL and use the FlatSkeletonDoorBoardL category.
					case MachineStyleEnum.SkeletonDoorBoardL:
					{
						CBaseSkeletonDoorBoardL boardL = (CBaseSkeletonDoorBoardL)itementity;
						CSkeletonDoorBoardLParam boardLParam = boardL.ParamObj;
						if (null != boardLParam.MachineIdDic && boardLParam.MachineIdDic.Count > 0)
						{
							foreach (MachineStyleEnum itemkey in boardLParam.MachineIdDic.Keys)
							{
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = boardL.ParentMainGuIdCode,
									ParentMachingId = boardL.ParentGuIdCode,
									SubMachingId = boardL.ParamObj.MachineIdDic[itemkey],
									BaseStyle = CamObjectType.FlatSkeletonDoorBoardL,
									MachineStyle = itemkey,
									ToolNo = boardLParam.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						break;
					}
					// Z0 and Z1 reuse the L-board expansion. An empty dictionary leaves them out.
					case MachineStyleEnum.SkeletonDoorBoardZ0:
					case MachineStyleEnum.SkeletonDoorBoardZ1:
					{
						CBaseSkeletonDoorBoardL tbh = (CBaseSkeletonDoorBoardL)itementity;
						CSkeletonDoorBoardLParam tbi = tbh.ParamObj;
						if (null != tbh.ParamObj.MachineIdDic && tbh.ParamObj.MachineIdDic.Count > 0)
						{
							foreach (MachineStyleEnum it14 in tbh.ParamObj.MachineIdDic.Keys)
							{
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = tbh.ParentMainGuIdCode,
									ParentMachingId = tbh.ParentGuIdCode,
									SubMachingId = tbh.ParamObj.MachineIdDic[it14],
									BaseStyle = CamObjectType.FlatSkeletonDoorBoardL,
									MachineStyle = it14,
									ToolNo = tbi.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						break;
					}
					// Low-carbon skeletal lines also expand only through MachineIdDic, here under
					// the SkeletalLine category. Without dictionary entries they add nothing.
					case MachineStyleEnum.LowCarbonSkeletalLine:
					{
						CBaseSkeletalLine tbd = (CBaseSkeletalLine)itementity;
						CSkeletalLineParam tbe = tbd.ParamObj;
						if (null != tbd.ParamObj.MachineIdDic && tbd.ParamObj.MachineIdDic.Count > 0)
						{
							foreach (MachineStyleEnum it16 in tbd.ParamObj.MachineIdDic.Keys)
							{
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = tbd.ParentMainGuIdCode,
									ParentMachingId = tbd.ParentGuIdCode,
									SubMachingId = tbd.ParamObj.MachineIdDic[it16],
									BaseStyle = CamObjectType.SkeletalLine,
									MachineStyle = it16,
									ToolNo = tbe.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						break;
					}
					// Stage styles fall into the generic ToolPath category.
					case MachineStyleEnum.StageStyle02:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.ToolPath,
							MachineStyle = MachineStyleEnum.StageStyle02,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Unlike StageStyle02, this entry also carries the object's SortShowIndex as
					// SortIndex.
					case MachineStyleEnum.StageStyle03:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.ToolPath,
							MachineStyle = MachineStyleEnum.StageStyle03,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}",
							SortIndex = itementity.SortShowIndex
						});
						break;
					// Lock-hole entries take all three ids from the DoorKeyHoleM sub-object but
					// take tool number and coordinate from the key-hole object itself.
					// DoorKeyHoleM must be non-null.
					case MachineStyleEnum.DoorHoleLockHolePath:
					{
						CBaseDoorKeyHole tgx = (CBaseDoorKeyHole)itementity;
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = tgx.DoorKeyHoleM.ParentMainGuIdCode,
							ParentMachingId = tgx.DoorKeyHoleM.ParentGuIdCode,
							SubMachingId = tgx.DoorKeyHoleM.GuIdCode,
							BaseStyle = CamObjectType.DoorHoleLockToolPath,
							MachineStyle = MachineStyleEnum.DoorHoleLockHolePath,
							ToolNo = tgx.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					}
					case MachineStyleEnum.DoorHoleLockSlotPath:
					{
						// Lock-slot paths also read their ids from DoorKeyHoleM rather than from
						// the slot object.
						CBaseDoorKeyHole tgy = (CBaseDoorKeyHole)itementity;
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = tgy.DoorKeyHoleM.ParentMainGuIdCode,
							ParentMachingId = tgy.DoorKeyHoleM.ParentGuIdCode,
							SubMachingId = tgy.DoorKeyHoleM.GuIdCode,
							BaseStyle = CamObjectType.DoorHoleLockToolPath,
							MachineStyle = MachineStyleEnum.DoorHoleLockSlotPath,
							ToolNo = tgy.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					}
					// Styles from here through the special-slot cases all use the
					// BackGroundSeamToolPath category.
					case MachineStyleEnum.HardwareSlotsNeedAllLineTraversalPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BackGroundSeamToolPath,
							MachineStyle = MachineStyleEnum.HardwareSlotsNeedAllLineTraversalPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Clear-edge mill path for a door handle. When the handle parameter has a
					// clear-edge tool, this adds the mill entry under the object's own id and then
					// a DoorHolePath entry with a resolved id. Both take the parameter's ToolNo,
					// not the object's. Without a clear-edge tool, only the mill entry is added.
					case MachineStyleEnum.DoorHandleClearEdgeMillPath:
					{
						CBaseDoorHandle doorhandle = (CBaseDoorHandle)itementity;
						CDoorHandleParam ty = doorhandle.ParamObj;
						if (!string.IsNullOrEmpty(ty.ToolNoClearEdge))
						{
							string guidcode7 = Guid.NewGuid().ToString("N");
							// Id priority: an old-list DoorHolePath entry under the same parent,
							// then the DoorHandleClearEdge id in MachineIdDic, then the fresh
							// GUID.
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorHolePath))
							{
								guidcode7 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == doorhandle.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorHolePath).SubMachingId;
							}
							else if (null != ty.MachineIdDic && ty.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge))
							{
								guidcode7 = ty.MachineIdDic[MachineStyleEnum.DoorHandleClearEdge];
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.DoorHandleClearEdgeMillPath,
								ToolNo = ty.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							// The derived DoorHolePath entry shares the object's base and parent
							// ids, so later rebuilds find it under the same parent.
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode7,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.DoorHolePath,
								ToolNo = ty.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							// The single-entry fallback still takes the tool from the handle
							// parameter.
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.DoorHandleClearEdgeMillPath,
								ToolNo = ty.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					}
					// A standalone DoorHolePath object uses its ToolNoClearEdge as the tool
					// number, not ToolNo.
					case MachineStyleEnum.DoorHolePath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BackGroundSeamToolPath,
							MachineStyle = MachineStyleEnum.DoorHolePath,
							ToolNo = itementity.ToolNoClearEdge,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// The handle-tip styles and the hardware path below map one-to-one into the
					// same category.
					case MachineStyleEnum.HandleTipN026_1607_1609:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BackGroundSeamToolPath,
							MachineStyle = MachineStyleEnum.HandleTipN026_1607_1609,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.HardwareNotNeedRemoveImpurityPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BackGroundSeamToolPath,
							MachineStyle = MachineStyleEnum.HardwareNotNeedRemoveImpurityPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.HandleTip:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BackGroundSeamToolPath,
							MachineStyle = MachineStyleEnum.HandleTip,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.HandleTipND965_1601_9:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BackGroundSeamToolPath,
							MachineStyle = MachineStyleEnum.HandleTipND965_1601_9,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// The matched style ends in a lowercase p. BackGroundSeamToolPath, with a
					// capital P, is a separate member produced below. With a clear-edge tool, the
					// object's own id goes to a BackGroundClearEdgeMillToolPath entry, and a
					// BackGroundSeamToolPath entry follows with a resolved id. Without one, a
					// single entry keeps the incoming style.
					case MachineStyleEnum.BackGroundSeamToolpath:
						if (!string.IsNullOrEmpty(itementity.ToolNoClearEdge))
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.BackGroundClearEdgeMillToolPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							string guidcode6 = Guid.NewGuid().ToString("N");
							// The lookup is keyed by the object's parent id and the capital-P
							// style. Entries of that style are later moved toward the end of the
							// list.
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.BackGroundSeamToolPath))
							{
								guidcode6 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.BackGroundSeamToolPath).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode6,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.BackGroundSeamToolPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							// This fallback keeps the lowercase-p style, so the move-to-end pass
							// does not catch it.
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.BackGroundSeamToolpath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					// Special hinge-lock milling. When the hinge parameter has a clear-edge tool,
					// this adds the milling entry and a SpecialHingeLockClearEdgeMilling entry.
					// The derived entry's id defaults to the slot's ClearEdgeGuId instead of a
					// fresh GUID, though an old-list match still wins. Both entries use the
					// object's ToolNo.
					case MachineStyleEnum.SpecialHingeLockMilling:
					{
						// The object must be a CBaseSpecialSlot for the cast to succeed.
						CBaseSpecialSlot specialSlot = (CBaseSpecialSlot)itementity;
						CDoorHingeParam hingeParam = specialSlot.ParamObj;
						if (!string.IsNullOrEmpty(hingeParam.ToolNoClearEdge))
						{
							string guidcode8 = specialSlot.ClearEdgeGuId;
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == specialSlot.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.SpecialHingeLockClearEdgeMilling))
							{
								guidcode8 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == specialSlot.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.SpecialHingeLockClearEdgeMilling).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.SpecialHingeLockMilling,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode8,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.SpecialHingeLockClearEdgeMilling,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.SpecialHingeLockMilling,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					}
					// A standalone clear-edge object gets a fresh or preserved id, never its own
					// GuIdCode.
					case MachineStyleEnum.SpecialHingeLockClearEdgeMilling:
					{
						CBaseSpecialSlot specialSlotCE = (CBaseSpecialSlot)itementity;
						CDoorHingeParam hingeParam = specialSlotCE.ParamObj;
						string guidcode9 = Guid.NewGuid().ToString("N");
						if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == specialSlotCE.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.SpecialHingeLockClearEdgeMilling))
						{
							guidcode9 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == specialSlotCE.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.SpecialHingeLockClearEdgeMilling).SubMachingId;
						}
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = guidcode9,
							BaseStyle = CamObjectType.BackGroundSeamToolPath,
							MachineStyle = MachineStyleEnum.SpecialHingeLockClearEdgeMilling,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					}
					// Same two-entry scheme as hinge-lock milling, with SpecialSlotClearEdgePath
					// as the derived style and ClearEdgeGuId as its default id.
					case MachineStyleEnum.SpecialSlotPath:
					{
						CBaseSpecialSlot specialSlot = (CBaseSpecialSlot)itementity;
						CDoorHingeParam hingeParam = specialSlot.ParamObj;
						if (!string.IsNullOrEmpty(hingeParam.ToolNoClearEdge))
						{
							string guidcode10 = specialSlot.ClearEdgeGuId;
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == specialSlot.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.SpecialSlotClearEdgePath))
							{
								guidcode10 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == specialSlot.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.SpecialSlotClearEdgePath).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.SpecialSlotPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode10,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.SpecialSlotClearEdgePath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BackGroundSeamToolPath,
								MachineStyle = MachineStyleEnum.SpecialSlotPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					}
					// Mirrors the standalone hinge-lock clear-edge case, with a fresh GUID unless
					// the old list has a match.
					case MachineStyleEnum.SpecialSlotClearEdgePath:
					{
						CBaseSpecialSlot specialSlotCE = (CBaseSpecialSlot)itementity;
						CDoorHingeParam hingeParam = specialSlotCE.ParamObj;
						string guidcode11 = Guid.NewGuid().ToString("N");
						if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == specialSlotCE.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.SpecialSlotClearEdgePath))
						{
							guidcode11 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == specialSlotCE.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.SpecialSlotClearEdgePath).SubMachingId;
						}
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = guidcode11,
							BaseStyle = CamObjectType.BackGroundSeamToolPath,
							MachineStyle = MachineStyleEnum.SpecialSlotClearEdgePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					}
					// First of the HardwareHoleLook cases. With a clear-edge tool, this adds the
					// drill path under the object's own id and a DoorHardWareSideSlotClearEdgePath
					// entry with a resolved id, both using ToolNo rather than ToolNoClearEdge.
					case MachineStyleEnum.DoorHardWareSideSlotDrillPath:
						if (!string.IsNullOrEmpty(itementity.ToolNoClearEdge))
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.HardwareHoleLook,
								MachineStyle = MachineStyleEnum.DoorHardWareSideSlotDrillPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							string guidcode12 = Guid.NewGuid().ToString("N");
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorHardWareSideSlotClearEdgePath))
							{
								guidcode12 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.DoorHardWareSideSlotClearEdgePath).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode12,
								BaseStyle = CamObjectType.HardwareHoleLook,
								MachineStyle = MachineStyleEnum.DoorHardWareSideSlotClearEdgePath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.HardwareHoleLook,
								MachineStyle = MachineStyleEnum.DoorHardWareSideSlotDrillPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					// Here the derived pair renames both entries. The object's own id goes to
					// HardwareHoleLookClearEdgePath and the resolved id to
					// HardwareHoleLookInnerPath. Without a clear-edge tool, the object keeps
					// HardwareHoleLookPath.
					case MachineStyleEnum.HardwareHoleLookPath:
						if (!string.IsNullOrEmpty(itementity.ToolNoClearEdge))
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.HardwareHoleLook,
								MachineStyle = MachineStyleEnum.HardwareHoleLookClearEdgePath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							string guidcode13 = Guid.NewGuid().ToString("N");
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HardwareHoleLookInnerPath))
							{
								guidcode13 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HardwareHoleLookInnerPath).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode13,
								BaseStyle = CamObjectType.HardwareHoleLook,
								MachineStyle = MachineStyleEnum.HardwareHoleLookInnerPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.HardwareHoleLook,
								MachineStyle = MachineStyleEnum.HardwareHoleLookPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					// Irregular hardware shapes map one-to-one into HardwareHoleLook.
					case MachineStyleEnum.IrregularShapeHardWarePath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.HardwareHoleLook,
							MachineStyle = MachineStyleEnum.IrregularShapeHardWarePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Hinge paths use the HingeToolpath category. Drill paths map one-to-one.
					case MachineStyleEnum.HingeDrillToolPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.HingeToolpath,
							MachineStyle = MachineStyleEnum.HingeDrillToolPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Hinge layer paths add a HingeClearEdgeToolPath entry with a resolved id when
					// a clear-edge tool is set. Both entries use ToolNo.
					case MachineStyleEnum.HingeLayerToolPath:
						if (!string.IsNullOrEmpty(itementity.ToolNoClearEdge))
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.HingeToolpath,
								MachineStyle = MachineStyleEnum.HingeLayerToolPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							string guidcode14 = Guid.NewGuid().ToString("N");
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HingeClearEdgeToolPath))
							{
								guidcode14 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HingeClearEdgeToolPath).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode14,
								BaseStyle = CamObjectType.HingeToolpath,
								MachineStyle = MachineStyleEnum.HingeClearEdgeToolPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.HingeToolpath,
								MachineStyle = MachineStyleEnum.HingeLayerToolPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					// Both back-in milling styles use the PlasticReliefRing category.
					case MachineStyleEnum.BackInProfileMilling:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.PlasticReliefRing,
							MachineStyle = MachineStyleEnum.BackInProfileMilling,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Same two-entry clear-edge scheme, with BackInClearEdgeMilling as the derived
					// style.
					case MachineStyleEnum.BackInBackHandleMilling:
						if (!string.IsNullOrEmpty(itementity.ToolNoClearEdge))
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.PlasticReliefRing,
								MachineStyle = MachineStyleEnum.BackInBackHandleMilling,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							string guidcode15 = Guid.NewGuid().ToString("N");
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.BackInClearEdgeMilling))
							{
								guidcode15 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.BackInClearEdgeMilling).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode15,
								BaseStyle = CamObjectType.PlasticReliefRing,
								MachineStyle = MachineStyleEnum.BackInClearEdgeMilling,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.PlasticReliefRing,
								MachineStyle = MachineStyleEnum.BackInBackHandleMilling,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					// Embedded hardware paths map one-to-one into HardwareEmbedPath.
					case MachineStyleEnum.HardwareEmbedToolNoCircular:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.HardwareEmbedPath,
							MachineStyle = MachineStyleEnum.HardwareEmbedToolNoCircular,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// C-lines get the CLine category. The bracket drill path below uses DrillPath.
					case MachineStyleEnum.CLineMill:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.CLine,
							MachineStyle = MachineStyleEnum.CLineMill,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.CutBracketsLayerDrillPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.DrillPath,
							MachineStyle = MachineStyleEnum.CutBracketsLayerDrillPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Profile paths always add their own entry first, then at most one follow-up
					// entry.
					case MachineStyleEnum.ProfilePath:
					{
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.ProfilePath,
							MachineStyle = MachineStyleEnum.ProfilePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						// The object must be a CBaseMilling. The entry above has already been
						// added before this cast runs.
						CBaseMilling baseMilling = (CBaseMilling)itementity;
						// The id is looked up once, under the style of the follow-up entry, before the branch.
						// It serves whichever follow-up entry is added. If neither entry is added,
						// the id goes unused.
						MachineStyleEnum profileSubStyle = baseMilling.FromParamType == 1 ? MachineStyleEnum.ProfileInnerSlotPath : MachineStyleEnum.ProfileTransitionAreaToolPath;
						string guidcode = Guid.NewGuid().ToString("N");
						if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == baseMilling.ParentGuIdCode && x.MachineStyle == profileSubStyle))
						{
							guidcode = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == baseMilling.ParentGuIdCode && x.MachineStyle == profileSubStyle).SubMachingId;
						}
						// FromParamType 1 adds an inner-slot entry only when the milling parameter
						// enables inner craft. Any other value adds a transition-area entry only
						// when the milling has a clear-edge tool. Both follow-ups take the
						// object's ToolNo.
						if (baseMilling.FromParamType == 1)
						{
							if (baseMilling.MillingParam.IsInnerCraftEnable)
							{
								machingentitylist.Add(new MachingSortEntity
								{
									BaseMachingId = itementity.ParentMainGuIdCode,
									ParentMachingId = itementity.ParentGuIdCode,
									SubMachingId = guidcode,
									BaseStyle = CamObjectType.ProfilePath,
									MachineStyle = MachineStyleEnum.ProfileInnerSlotPath,
									ToolNo = itementity.ToolNo,
									XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
								});
							}
						}
						else if (!string.IsNullOrEmpty(baseMilling.ToolNoClearEdge))
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode,
								BaseStyle = CamObjectType.ProfilePath,
								MachineStyle = MachineStyleEnum.ProfileTransitionAreaToolPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					}
					// Rough and finish profile passes map one-to-one into the ProfilePath
					// category.
					case MachineStyleEnum.ProfileRoughPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.ProfilePath,
							MachineStyle = MachineStyleEnum.ProfileRoughPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.ProfileFinishPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.ProfilePath,
							MachineStyle = MachineStyleEnum.ProfileFinishPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// B-line milling maps into the PlankLine category.
					case MachineStyleEnum.BLineMillPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.PlankLine,
							MachineStyle = MachineStyleEnum.BLineMillPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// BelongingPath category. This case and the drill, mill and carve cases below
					// also carry SortShowIndex as SortIndex. The door-lock, key-hole,
					// staging-edge, angle-slot and virtual-rectangle cases in the same category do
					// not.
					case MachineStyleEnum.RelieveToolNo:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.RelieveToolNo,
							SortIndex = itementity.SortShowIndex,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// ParamSourceObj is read with as, so it must be a CDoorStraightenerParam.
					// Otherwise tay is null and the property read on the next line throws
					// NullReferenceException.
					case MachineStyleEnum.HardWareHoleClearEdgeMillToolNo:
					{
						CDoorStraightenerParam tay = itementity.ParamSourceObj as CDoorStraightenerParam;
						// When the pre-inner slot is active and has a tool, two entries replace
						// the single one. The inner-slot pass with a resolved id comes first, then
						// the clear-edge mill path under the object's own id. Both use the
						// object's ToolNo, not PreInnerSlotToolNo.
						if (tay.IsPreInnerSlotActive && !string.IsNullOrEmpty(tay.PreInnerSlotToolNo))
						{
							string guidcode5 = Guid.NewGuid().ToString("N");
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HardWareHoleClearEdgeMillInnerSlotPath))
							{
								guidcode5 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.HardWareHoleClearEdgeMillInnerSlotPath).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode5,
								BaseStyle = CamObjectType.HardWareHoleClearEdgeMillToolNo,
								MachineStyle = MachineStyleEnum.HardWareHoleClearEdgeMillInnerSlotPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.HardWareHoleClearEdgeMillToolNo,
								MachineStyle = MachineStyleEnum.HardWareHoleClearEdgeMillPath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							// The fallback keeps the incoming style as its machining style.
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.HardWareHoleClearEdgeMillToolNo,
								MachineStyle = MachineStyleEnum.HardWareHoleClearEdgeMillToolNo,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					}
					case MachineStyleEnum.BelongingDrillPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.BelongingDrillPath,
							SortIndex = itementity.SortShowIndex,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.BelongingMillPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.BelongingMillPath,
							SortIndex = itementity.SortShowIndex,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						// The inner-slot entry is parented to the mill path itself: both the
						// old-list lookup and the new entry use the object's GuIdCode as
						// ParentMachingId. Each mill path under one parent therefore keeps its own
						// inner-slot id. The other derived entries are keyed by the shared parent
						// id.
						if (!string.IsNullOrEmpty(itementity.InnerSlotToolNo))
						{
							string guidcode16 = Guid.NewGuid().ToString("N");
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == itementity.GuIdCode && x.MachineStyle == MachineStyleEnum.BelongingInnerSlotPath))
							{
								guidcode16 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == itementity.GuIdCode && x.MachineStyle == MachineStyleEnum.BelongingInnerSlotPath).SubMachingId;
							}
							// Only ParentMachingId differs from the mill entry's pattern;
							// SortIndex and ToolNo are copied from the mill object.
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.GuIdCode,
								SubMachingId = guidcode16,
								BaseStyle = CamObjectType.BelongingPath,
								MachineStyle = MachineStyleEnum.BelongingInnerSlotPath,
								SortIndex = itementity.SortShowIndex,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					case MachineStyleEnum.Carve:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.Carve,
							SortIndex = itementity.SortShowIndex,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Door lock holes map one-to-one into BelongingPath without a SortIndex.
					case MachineStyleEnum.DoorLockHolePath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.DoorLockHolePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Key-hole and key-slot entries take their ids from DoorKeyHoleM, like the
					// lock-hole cases above, but in the BelongingPath category.
					case MachineStyleEnum.BelongingKeyHolePath:
					{
						CBaseDoorKeyHole keyhole = (CBaseDoorKeyHole)itementity;
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = keyhole.DoorKeyHoleM.ParentMainGuIdCode,
							ParentMachingId = keyhole.DoorKeyHoleM.ParentGuIdCode,
							SubMachingId = keyhole.DoorKeyHoleM.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.BelongingKeyHolePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					}
					case MachineStyleEnum.BelongingKeySlotPath:
					{
						CBaseDoorKeyHole keyhole = (CBaseDoorKeyHole)itementity;
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = keyhole.DoorKeyHoleM.ParentMainGuIdCode,
							ParentMachingId = keyhole.DoorKeyHoleM.ParentGuIdCode,
							SubMachingId = keyhole.DoorKeyHoleM.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.BelongingKeySlotPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					}
					// Staging edges and angle-slot drill paths map one-to-one into BelongingPath.
					case MachineStyleEnum.StagingEdge:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.StagingEdge,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.DoorAngleSlotDrillPath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.BelongingPath,
							MachineStyle = MachineStyleEnum.DoorAngleSlotDrillPath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					// Virtual rectangles: with a clear-edge tool, the object's own id moves to a
					// VirtualRectangleClearEdgePath entry, and a VirtualRectanglePath entry
					// follows with a resolved id. Otherwise a single entry keeps
					// MachiningVirtualRectangle.
					case MachineStyleEnum.MachiningVirtualRectangle:
						if (!string.IsNullOrEmpty(itementity.ToolNoClearEdge))
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BelongingPath,
								MachineStyle = MachineStyleEnum.VirtualRectangleClearEdgePath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
							string guidcode2 = Guid.NewGuid().ToString("N");
							if (oldcamobjlist.Exists((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.VirtualRectanglePath))
							{
								guidcode2 = oldcamobjlist.FirstOrDefault((MachingSortEntity x) => x.ParentMachingId == itementity.ParentGuIdCode && x.MachineStyle == MachineStyleEnum.VirtualRectanglePath).SubMachingId;
							}
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = guidcode2,
								BaseStyle = CamObjectType.BelongingPath,
								MachineStyle = MachineStyleEnum.VirtualRectanglePath,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						else
						{
							machingentitylist.Add(new MachingSortEntity
							{
								BaseMachingId = itementity.ParentMainGuIdCode,
								ParentMachingId = itementity.ParentGuIdCode,
								SubMachingId = itementity.GuIdCode,
								BaseStyle = CamObjectType.BelongingPath,
								MachineStyle = MachineStyleEnum.MachiningVirtualRectangle,
								ToolNo = itementity.ToolNo,
								XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
							});
						}
						break;
					// The remaining cases map one-to-one, each into a category named after it,
					// except BackCap, which goes to GenericBracketPath.
					case MachineStyleEnum.StaticStone:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.StaticStone,
							MachineStyle = MachineStyleEnum.StaticStone,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.TransitionStepCylinder:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.TransitionStep,
							MachineStyle = MachineStyleEnum.TransitionStepCylinder,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.BackCap:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.GenericBracketPath,
							MachineStyle = MachineStyleEnum.BackCap,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.ShallowStaffCirclePath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.ShallowStaffCircle,
							MachineStyle = MachineStyleEnum.ShallowStaffCirclePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					case MachineStyleEnum.CardHoleFramePath:
						machingentitylist.Add(new MachingSortEntity
						{
							BaseMachingId = itementity.ParentMainGuIdCode,
							ParentMachingId = itementity.ParentGuIdCode,
							SubMachingId = itementity.GuIdCode,
							BaseStyle = CamObjectType.CardHoleFrame,
							MachineStyle = MachineStyleEnum.CardHoleFramePath,
							ToolNo = itementity.ToolNo,
							XYCoor = $"{Math.Round((itementity.XMin + itementity.XMax) / 2.0)},{Math.Round((itementity.YMin + itementity.YMax) / 2.0)}"
						});
						break;
					}
				}
			}
			// Post-processing pulls selected styles out and appends them at the end in a fixed
			// order. No case above assigns HingeHandle, the three inclined-slot styles or the door
			// round styles directly, so in this method such entries come only from MachineIdDic
			// keys.
			List<MachingSortEntity> hingeClearEagelist = machingentitylist.FindAll((MachingSortEntity x) => x.MachineStyle == MachineStyleEnum.BackGroundSeamToolPath);
			List<MachingSortEntity> hingehandlelist = machingentitylist.FindAll((MachingSortEntity x) => x.MachineStyle == MachineStyleEnum.HingeHandle);
			// Entries are removed before they are appended, so each moved entry appears once.
			// FindAll and AddRange keep the moved entries in their original relative order.
			// Hinge-handle entries end up just before BackGroundSeamToolPath entries.
			machingentitylist.RemoveAll((MachingSortEntity x) => hingehandlelist.Contains(x));
			machingentitylist.RemoveAll((MachingSortEntity x) => hingeClearEagelist.Contains(x));
			machingentitylist.AddRange(hingehandlelist);
			machingentitylist.AddRange(hingeClearEagelist);
			// The second move places the inclined styles after the hinge and seam groups. They go
			// in the order outbound narrow-section slots, inclined angle slots, inclined leaf
			// slots, whatever order they were found in.
			List<MachingSortEntity> obliqueSlotlist = machingentitylist.FindAll((MachingSortEntity x) => x.MachineStyle == MachineStyleEnum.InclinedAngleSlot);
			List<MachingSortEntity> obliqueLamellolist = machingentitylist.FindAll((MachingSortEntity x) => x.MachineStyle == MachineStyleEnum.InclinedLeafSlot);
			List<MachingSortEntity> obliqueholelist = machingentitylist.FindAll((MachingSortEntity x) => x.MachineStyle == MachineStyleEnum.OutboundNarrowSectionInclinedSlot);
			machingentitylist.RemoveAll((MachingSortEntity x) => obliqueSlotlist.Contains(x));
			machingentitylist.RemoveAll((MachingSortEntity x) => obliqueLamellolist.Contains(x));
			machingentitylist.RemoveAll((MachingSortEntity x) => obliqueholelist.Contains(x));
			machingentitylist.AddRange(obliqueholelist);
			machingentitylist.AddRange(obliqueSlotlist);
			machingentitylist.AddRange(obliqueLamellolist);
			// Door-lock reordering happens only for station types 1, 2 and 3; any other value
			// leaves the list as it is. Types 1 and 3 move the DoorUpDownRound5 and
			// DoorUpDownRound6 entries to the very end, and type 2 moves the side round entries.
			// At most one group moves, and only when it is non-empty.
			if (paramStation.DoorLockSortMachineType == 1 || paramStation.DoorLockSortMachineType == 3 || paramStation.DoorLockSortMachineType == 2)
			{
				List<MachingSortEntity> updownlist = machingentitylist.FindAll((MachingSortEntity x) => x.MachineStyle == MachineStyleEnum.DoorUpDownRound5 || x.MachineStyle == MachineStyleEnum.DoorUpDownRound6);
				List<MachingSortEntity> sidelist = machingentitylist.FindAll((MachingSortEntity x) => x.MachineStyle == MachineStyleEnum.DoorSideOtudRound5 || x.MachineStyle == MachineStyleEnum.DoorSideOtudRound6);
				// Example: with entries A, U1, S1, U2, where U marks up-down entries and S side
				// entries, type 3 gives A, S1, U1, U2. Type 2 would give A, U1, U2, S1 instead.
				if ((paramStation.DoorLockSortMachineType == 1 || paramStation.DoorLockSortMachineType == 3) && updownlist.Count > 0)
				{
					machingentitylist.RemoveAll((MachingSortEntity x) => updownlist.Contains(x));
					machingentitylist.AddRange(updownlist);
				}
				else if (paramStation.DoorLockSortMachineType == 2 && sidelist.Count > 0)
				{
					machingentitylist.RemoveAll((MachingSortEntity x) => sidelist.Contains(x));
					machingentitylist.AddRange(sidelist);
				}
			}
			// The caller receives the new list. This method only reads oldcamobjlist and
			// panel.NeedMachineList and does not change them.
			return machingentitylist;
		}
	}
}
