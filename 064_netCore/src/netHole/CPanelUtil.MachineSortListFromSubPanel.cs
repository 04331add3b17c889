/*
 * Builds the machining-sort rows for one panel. Each feature in the panel's NeedMachineList is
 * turned, by its MachineStyle, into zero or more MachingSortEntity rows that carry three levels of
 * IDs, a base category, a style, a tool number and a rounded centre point. Companion rows, such as
 * clear-edge passes and side slots, take their SubMachingId from the previous row list when it
 * holds a row with the same parent and style, and from a fallback ID otherwise. After the switch,
 * hinge rows, unparented oblique milling rows and, depending on a station setting, door-lock rows
 * are moved to the end of the list in a fixed order, and the list is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.Enum;
using netModel.Attachment;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.EnumFlags;
using netModel.netG;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// Returns a new list and only reads oldcamobjlist, which it searches for IDs of companion
        /// rows built earlier so those rows keep their SubMachingId. paramStation is read on every
        /// call, so it must not be null. oldcamobjlist must not be null once any branch that calls
        /// Exists on it is reached. Each row's XYCoor is the rounded centre of the feature's
        /// XMin/XMax/YMin/YMax box, written as "x,y". DoorWindow rows are the exception and carry
        /// an empty string.
        /// </summary>
        public static List<MachingSortEntity> GetCreateMachineSortListFromSubPanel(List<MachingSortEntity> oldcamobjlist, CBasePanel panel,netCore.Model.GlobalProcessParamUtil paramStation)
        {
          
            // Rows collect in the order NeedMachineList yields its features, and within one
            // feature in the order its case adds them. The reorder passes after the loop depend on
            // this order, because FindAll and AddRange keep the relative order of the rows they
            // move.
            List<MachingSortEntity> templist = new List<MachingSortEntity>();
            // If NeedMachineList is null or empty, the loop is skipped. The reorder passes then
            // run over an empty list, which is returned; paramStation is still read.
            if (panel.NeedMachineList != null)
            {
                // A null list and an empty list end the same way, and neither throws.
                if(panel.NeedMachineList.Count > 0)
                {
                    // Each feature is handled on its own, and no case looks at rows made for
                    // earlier features. Changing the order of NeedMachineList therefore changes
                    // only the order of the rows, not their content.
                    foreach (var itemEntity in panel.NeedMachineList)
                    {
                        // MachineStyle picks the branch. A style with no case falls to the default
                        // and produces nothing, so a new feature style needs a case here or it is
                        // left out of the sort list without any error.
                        switch (itemEntity.MachineStyle)
                        {
                            // Rows for the DoorWindow style are made only for CBaseDoorHole
                            // features. Any other feature type with this style is skipped and gets
                            // no row.
                            case MachineStyleEnum.DoorWindow:
                                // The type test is the gate here. The row's XYCoor is an empty
                                // string rather than a centre point, unlike every other row this
                                // method builds.
                                if (itemEntity is CBaseDoorHole)
                                {
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Door,
                                        MachineStyle = MachineStyleEnum.DoorWindow,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = "",
                                    });
                                }
                                break;
                            // The two edge-fill styles share one case, and the row is always
                            // tagged EdgeFillWinOutLine. Code that reads the list therefore cannot
                            // tell an EdgeFillWinLine feature from an outline feature by
                            // MachineStyle.
                            case MachineStyleEnum.EdgeFillWinLine:
                            case MachineStyleEnum.EdgeFillWinOutLine:
                            // Worked centre point: XMin 10, XMax 31, YMin 0 and YMax 5 give
                            // midpoints that round to 20 and 2, so XYCoor becomes "20,2". With
                            // floating-point bounds, 20.5 and 2.5 go to the even neighbour under
                            // Math.Round's default rounding. The same expression is repeated in
                            // every row below.
                            templist.Add(new MachingSortEntity()
                                    {
                                 BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.ExtensionMacro,
                                MachineStyle = MachineStyleEnum.EdgeFillWinOutLine,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                                break;
                            case MachineStyleEnum.WinScribeRect:
                            // Window scribe rectangles keep their own style but share the
                            // ExtensionMacro category. Grouping by BaseStyle therefore puts them
                            // with the edge-fill and other window rows.
                            templist.Add(new MachingSortEntity()
                            {
                                 BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.ExtensionMacro,
                                MachineStyle = MachineStyleEnum.WinScribeRect,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                            break;
                            // Bubbles map the same way as WinScribeRect and differ only in
                            // MachineStyle, so the two stay apart after grouping by BaseStyle.
                            case MachineStyleEnum.WinScribeBubble:
                            templist.Add(new MachingSortEntity()
                            {
                                 BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.ExtensionMacro,
                                MachineStyle = MachineStyleEnum.WinScribeBubble,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                                break;
                            // Plain window rectangles also go into the ExtensionMacro category,
                            // with their own style and the feature's own IDs.
                            case MachineStyleEnum.WinRect:
                            templist.Add(new MachingSortEntity()
                            {
                                 BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.ExtensionMacro,
                                MachineStyle = MachineStyleEnum.WinRect,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                                break;

                            // UV milling holes are filed under Groove rather than Hole, so
                            // grouping by BaseStyle places them with the grooves.
                            case MachineStyleEnum.Uvmillingholes:
                            templist.Add(new MachingSortEntity()
                            {
                                BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.Groove,
                                MachineStyle = MachineStyleEnum.Uvmillingholes,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                                break;
                            // A body groove gives one row or two, depending on whether the feature
                            // has a clear-edge tool number.
                            case MachineStyleEnum.BodyGroove:
                                // With a clear-edge tool, the main row is restyled
                                // BodyGrooveWithClearEdge and a BodyGrooveClearEdge companion
                                // follows it. Without one, a single BodyGroove row is made. An
                                // empty string counts as no tool.
                                if (!string.IsNullOrEmpty(itemEntity.ToolNoClearEdge))
                                {
                                    // The main row keeps the feature's own GuIdCode as
                                    // SubMachingId. Only the companion row goes through the ID
                                    // lookup.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Groove,
                                        MachineStyle = MachineStyleEnum.BodyGrooveWithClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // Fallback ID for the companion row: a new GUID in "N" format,
                                    // which is 32 hex digits with no hyphens. It is kept only when
                                    // the previous list has no matching clear-edge row, so each
                                    // rebuild without history gives the companion a different ID.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    // The reuse is keyed on ParentMachingId plus the clear-edge
                                    // style, not on the feature's own GuIdCode. If two body
                                    // grooves under the same parent both have clear edges, both
                                    // companions get the SubMachingId of the first matching old
                                    // row.
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.BodyGrooveClearEdge))
                                    {
                                        // Exists has already proved that a match exists, so
                                        // FirstOrDefault returns a row here, and the earliest
                                        // match in oldcamobjlist wins.
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.BodyGrooveClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    // The companion carries the feature's ToolNo, not
                                    // ToolNoClearEdge. The clear-edge tool number only decides
                                    // whether this row exists.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Groove,
                                        MachineStyle = MachineStyleEnum.BodyGrooveClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    // Without a clear-edge tool, the single row keeps the
                                    // BodyGroove style and the feature's GuIdCode, and
                                    // oldcamobjlist is not searched.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Groove,
                                        MachineStyle = MachineStyleEnum.BodyGroove,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            // B-milling has its own B_Milling category and style, with one row per
                            // feature.
                            case MachineStyleEnum.BMilling:
                            templist.Add(new MachingSortEntity()
                            {
                                BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.B_Milling,
                                MachineStyle = MachineStyleEnum.BMilling,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                                break;
                            // Milling rectangles follow the body-groove clear-edge pattern with
                            // one difference. The main row keeps the MillingRectangle style in
                            // both branches, so only the MillingRectangleClearEdge companion shows
                            // that a clear edge is planned.
                            case MachineStyleEnum.MillingRectangle:
                                if (!string.IsNullOrEmpty(itemEntity.ToolNoClearEdge))
                                {
                                    // The main row is the same as in the plain branch, so the
                                    // plain and clear-edge variants differ only by the extra row
                                    // that follows.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Groove,
                                        MachineStyle = MachineStyleEnum.MillingRectangle,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // The companion ID is reused from an old
                                    // MillingRectangleClearEdge row under the same
                                    // ParentMachingId; otherwise a fresh 32-digit GUID is used.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.MillingRectangleClearEdge))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.MillingRectangleClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    // The companion shares the main row's Groove category, tool
                                    // number and centre point; only the style and SubMachingId
                                    // differ.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Groove,
                                        MachineStyle = MachineStyleEnum.MillingRectangleClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    // Without a clear-edge tool, one MillingRectangle row is made
                                    // and no lookup takes place.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Groove,
                                        MachineStyle = MachineStyleEnum.MillingRectangle,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            // Horizontal holes are the only style in this switch that maps to the
                            // Hole category.
                            case MachineStyleEnum.HorHole:
                            templist.Add(new MachingSortEntity()
                            {
                                BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.Hole,
                                MachineStyle = MachineStyleEnum.HorHole,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                            break;
                            // Panel hinges get their own PanelHinge category, which keeps them out
                            // of the Hinge-category reorder after the loop.
                            case MachineStyleEnum.PanelHinge:
                            templist.Add(new MachingSortEntity()
                            {
                                BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.PanelHinge,
                                MachineStyle = MachineStyleEnum.PanelHinge,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            }); 
                            break;
                            // Strip holes map one-to-one to the StripHole category and style.
                            case MachineStyleEnum.StripHole:
                            templist.Add(new MachingSortEntity()
                            {
                                BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.StripHole,
                                MachineStyle = MachineStyleEnum.StripHole,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                            break;
                            // Lamella features go into the Lamella category while keeping the
                            // PanelLamella style.
                            case MachineStyleEnum.PanelLamella:
                            templist.Add(new MachingSortEntity()
                            {
                                BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.Lamella,
                                MachineStyle = MachineStyleEnum.PanelLamella,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                            break;
                            // QuarterHeKou features go into the Block category. As in the other
                            // single-row cases, the IDs, tool and centre come straight from the
                            // feature.
                            case MachineStyleEnum.QuarterHeKou:
                            templist.Add(new MachingSortEntity()
                            {
                                BaseMachingId = itemEntity.ParentMainGuIdCode,
                                ParentMachingId = itemEntity.ParentGuIdCode,
                                SubMachingId = itemEntity.GuIdCode,
                                BaseStyle = CamObjectType.Block,
                                MachineStyle = MachineStyleEnum.QuarterHeKou,
                                ToolNo = itemEntity.ToolNo,
                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                            });
                                break;
                            // Woodwork features are read as door handles. The braces scope this
                            // case's locals (doorhandle, paramn, oldEntity) so they do not clash
                            // with same-named locals in later cases such as HingeHandle. The
                            // handle type picks one of three paths: rows driven by a dictionary,
                            // the embedded-slot handle with its optional slots, or rows specific
                            // to the type followed by optional clear-edge and side-slot rows.
                            case MachineStyleEnum.Woodwork:
                            {
                                // This is a direct cast, so a Woodwork-styled feature that is not
                                // a CBaseDoorHandle throws InvalidCastException here and stops the
                                // whole list build.
                                CBaseDoorHandle doorhandle = (CBaseDoorHandle)itemEntity;
                                // In this case the tool numbers come from paramn rather than from
                                // itemEntity, while the centre point still comes from itemEntity's
                                // bounding box.
                                CDoorHandleParam paramn = doorhandle.ParamObj;
                                // Only the BuddhistDoorOutHandle and BuddhistDoorInHandle types
                                // take this path. They get no clear-edge or side-slot rows, unlike
                                // the other handle types below.
                                if (paramn.DoorHandleType == DoorHandlesType.BuddhistDoorOutHandle || paramn.DoorHandleType == DoorHandlesType.BuddhistDoorInHandle)
                                {//对写四个字的佛门拉手做特殊处理，不在硬编码里面添加记录面板打孔ID。只采用字典中的entity.MachineIdDic
                                    // If MachineIdDic has entries, the dictionary alone defines
                                    // the rows. A null or empty dictionary falls back to one
                                    // Woodwork row that uses the handle's own GuIdCode.
                                    if (doorhandle.ParamObj.MachineIdDic != null && doorhandle.ParamObj.MachineIdDic.Count > 0)
                                    {
                                        // One row is made per key. The key becomes the row's
                                        // MachineStyle and its value becomes the SubMachingId, so
                                        // the row styles are not fixed by this code.
                                        foreach (var key in doorhandle.ParamObj.MachineIdDic.Keys)
                                        {
                                            // Every dictionary row shares the handle's parent IDs,
                                            // the DoorHandles category, paramn.ToolNo and the
                                            // centre point, and the rows follow the dictionary's
                                            // enumeration order. For example, a dictionary with
                                            // two keys gives two rows that differ only in
                                            // MachineStyle and SubMachingId.
                                            templist.Add(new MachingSortEntity()
                                            {
                                                BaseMachingId = doorhandle.ParentMainGuIdCode,
                                                ParentMachingId = doorhandle.ParentGuIdCode,
                                                SubMachingId = doorhandle.ParamObj.MachineIdDic[key],
                                                BaseStyle = CamObjectType.DoorHandles,
                                                MachineStyle = key,
                                                ToolNo = paramn.ToolNo,
                                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                            });

                                        }

                                    }
                                    else
                                    {
                                        // Fallback when the dictionary holds no IDs: a single
                                        // Woodwork row under the handle's own GuIdCode.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = doorhandle.GuIdCode,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.Woodwork,
                                            ToolNo = paramn.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                }
                                else if (paramn.DoorHandleType == DoorHandlesType.EmbeddedSlotHandle)
                                {
                                    // The embedded-slot handle uses the same
                                    // dictionary-or-fallback rule for its main rows. It then adds
                                    // up to two more rows, an embedded slot and a side slot, each
                                    // checked on its own.
                                    if (doorhandle.ParamObj.MachineIdDic != null && doorhandle.ParamObj.MachineIdDic.Count > 0)
                                    {
                                        // The keys again become the MachineStyle values, so which
                                        // main rows appear depends on the dictionary.
                                        foreach (var key in doorhandle.ParamObj.MachineIdDic.Keys)
                                        {
                                            templist.Add(new MachingSortEntity()
                                            {
                                                BaseMachingId = doorhandle.ParentMainGuIdCode,
                                                ParentMachingId = doorhandle.ParentGuIdCode,
                                                SubMachingId = doorhandle.ParamObj.MachineIdDic[key],
                                                BaseStyle = CamObjectType.DoorHandles,
                                                MachineStyle = key,
                                                ToolNo = paramn.ToolNo,
                                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                            });
                                        }
                                    }
                                    else
                                    {
                                        // Without dictionary IDs, one Woodwork row stands for the
                                        // handle under its own GuIdCode.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = doorhandle.GuIdCode,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.Woodwork,
                                            ToolNo = paramn.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                    // The embedded slot row is added only when
                                    // IsEmbeddedSideSlotActive is set. It uses ToolNoSlotInner
                                    // rather than the handle's main ToolNo.
                                    if (doorhandle.ParamObj.IsEmbeddedSideSlotActive)
                                    {
                                        // Fallback GUID for the embedded slot.
                                        var oldEntity = Guid.NewGuid().ToString("N");
                                        // The lookup matches the handle's ParentGuIdCode and the
                                        // DoorHandlesEmbeddedSlot style. A match replaces the
                                        // fallback with the first old row's SubMachingId.
                                        if (oldcamobjlist.Exists(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.DoorHandlesEmbeddedSlot))
                                        {
                                            oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.DoorHandlesEmbeddedSlot).FirstOrDefault().SubMachingId;
                                        }
                                        // The embedded slot row stays in the DoorHandles category
                                        // and shares the handle's centre point.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = oldEntity,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.DoorHandlesEmbeddedSlot,
                                            ToolNo = paramn.ToolNoSlotInner,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                    // ID order for the side slot: an old BuddhistDoorSideSlot row
                                    // under the same parent wins, then the GuIdCode of the
                                    // HandleSideSlot child, then a fresh GUID. For example, with
                                    // HandleSideSlot present and no old row, the slot row takes
                                    // HandleSideSlot.GuIdCode.
                                    if (doorhandle.HasSideSlot)
                                    {
                                        var oldEntity = Guid.NewGuid().ToString("N");
                                        // This replaces the fresh GUID only when a HandleSideSlot
                                        // object exists, and the old-list check below can still
                                        // replace it.
                                        if (doorhandle.HandleSideSlot != null) { oldEntity = doorhandle.HandleSideSlot.GuIdCode; }
                                        // The old list takes priority over HandleSideSlot, so an
                                        // ID that was already assigned survives even if the child
                                        // object now has a different GuIdCode.
                                        if (oldcamobjlist.Exists(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.BuddhistDoorSideSlot))
                                        {
                                            oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.BuddhistDoorSideSlot).FirstOrDefault().SubMachingId;
                                        }
                                        // The side slot row uses ToolNoSlotSide and the
                                        // BuddhistDoorSideSlot style, even though this branch
                                        // handles the embedded-slot type.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = oldEntity,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.BuddhistDoorSideSlot,
                                            ToolNo = paramn.ToolNoSlotSide,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                }
                                else
                                {
                                    // All other handle types take this path. First come one or
                                    // more rows specific to the type. Then every type in this
                                    // branch may get a clear-edge row and a side-slot row.
                                    if (paramn.DoorHandleType == DoorHandlesType.OpenHandleSpec1 || paramn.DoorHandleType == DoorHandlesType.OpenHandleSpec2)
                                    {
                                        // Open handle specs give a single Woodwork row under the
                                        // handle's own IDs and paramn.ToolNo.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = doorhandle.GuIdCode,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.Woodwork,
                                            ToolNo = paramn.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                    else if (paramn.DoorHandleType == DoorHandlesType.SpecialiseStrongLock || paramn.DoorHandleType == DoorHandlesType.SpecialiseStrongLock2)
                                    {
                                        // Strong-lock handles make rows for their narrow and wide
                                        // sub-handles instead of for the handle itself. The IDs
                                        // come from each sub-handle, while ToolNo and XYCoor still
                                        // come from the outer handle. If both sub-handles are
                                        // null, no type-specific row is added, though the
                                        // clear-edge and side-slot rows below may still be.
                                        if (doorhandle.NarrowHandle != null)
                                        {
                                            // The narrow sub-handle's row carries the NarrowHandle
                                            // style and its own three IDs.
                                            templist.Add(new MachingSortEntity()
                                            {
                                                BaseMachingId = doorhandle.NarrowHandle.ParentMainGuIdCode,
                                                ParentMachingId = doorhandle.NarrowHandle.ParentGuIdCode,
                                                SubMachingId = doorhandle.NarrowHandle.GuIdCode,
                                                BaseStyle = CamObjectType.DoorHandles,
                                                MachineStyle = MachineStyleEnum.NarrowHandle,
                                                ToolNo = paramn.ToolNo,
                                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                            }); 
                                        }
                                        // Checked separately from NarrowHandle, so the result is
                                        // zero, one or two sub-handle rows.
                                        if (doorhandle.WideHandle != null)
                                        {
                                            // The wide sub-handle's row carries the WideHandle
                                            // style and its own three IDs, with the outer handle's
                                            // tool number.
                                            templist.Add(new MachingSortEntity()
                                            {
                                                BaseMachingId = doorhandle.WideHandle.ParentMainGuIdCode,
                                                ParentMachingId = doorhandle.WideHandle.ParentGuIdCode,
                                                SubMachingId = doorhandle.WideHandle.GuIdCode,
                                                BaseStyle = CamObjectType.DoorHandles,
                                                MachineStyle = MachineStyleEnum.WideHandle,
                                                ToolNo = paramn.ToolNo,
                                                XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                            });
                                        }
                                    }
                                    else if (paramn.DoorHandleType == DoorHandlesType.OpenLockHandle)
                                    {
                                        // Open lock handles give a single Woodwork row, shaped
                                        // like the open handle specs.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = doorhandle.GuIdCode,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.Woodwork,
                                            ToolNo = paramn.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                    else if (!string.IsNullOrEmpty(paramn.ToolNoInner))
                                    {
                                        // Reached only for handle types not matched above that
                                        // have an inner tool. The DoorHandlesSlot row reuses an
                                        // old ID keyed on parent and style. The paired
                                        // DoorHandlesSlotNarrow row below uses the handle's
                                        // GuIdCode, so the narrow pass carries the handle's own
                                        // ID.
                                        var oldEntity = Guid.NewGuid().ToString("N");
                                        if (oldcamobjlist.Exists(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.DoorHandlesSlot))
                                        {
                                            oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.DoorHandlesSlot).FirstOrDefault().SubMachingId;
                                        }
                                        // Both slot rows use ToolNoInner; neither uses
                                        // paramn.ToolNo.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = oldEntity,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.DoorHandlesSlot,
                                            ToolNo = paramn.ToolNoInner,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                        // The narrow row comes right after the slot row, so the
                                        // two stay next to each other in the output unless a later
                                        // reorder moves one of them.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = doorhandle.GuIdCode,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.DoorHandlesSlotNarrow,
                                            ToolNo = paramn.ToolNoInner,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                    else
                                    {
                                        // Any other handle type without an inner tool falls back
                                        // to one Woodwork row.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = doorhandle.GuIdCode,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.Woodwork,
                                            ToolNo = paramn.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                    // The clear-edge row needs both the IsClearEdgeToolValid flag
                                    // and a non-empty ToolNoClearEdge; either one alone produces
                                    // nothing. The check runs after every type-specific branch
                                    // above, strong-lock handles included.
                                    if (paramn.IsClearEdgeToolValid && !string.IsNullOrEmpty(paramn.ToolNoClearEdge))
                                    {
                                        // ID order: an old DoorHandlesClearEdge row under the same
                                        // parent, then a DoorHandlesClearEdge entry in
                                        // MachineIdDic, then a fresh GUID.
                                        var oldEntity = Guid.NewGuid().ToString("N");
                                        // The old list is checked first, so an earlier ID beats
                                        // the one stored in the handle's parameters.
                                        if (oldcamobjlist.Exists(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.DoorHandlesClearEdge))
                                        {
                                            oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.DoorHandlesClearEdge).FirstOrDefault().SubMachingId;
                                        }
                                        else if (paramn.MachineIdDic != null && paramn.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandlesClearEdge))
                                        {
                                            // MachineIdDic is null-checked in the condition above,
                                            // so a null dictionary just skips this source and
                                            // leaves the fresh GUID.
                                            oldEntity = paramn.MachineIdDic[MachineStyleEnum.DoorHandlesClearEdge];
                                        }
                                        // The clear-edge row is the only handle row tooled with
                                        // ToolNoClearEdge.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = oldEntity,
  BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.DoorHandlesClearEdge,
                                            ToolNo = paramn.ToolNoClearEdge,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }

                                    // Same side-slot logic and ID order as in the embedded-slot
                                    // branch, applied to every handle type in this branch.
                                    if (doorhandle.HasSideSlot)
                                    {
                                        // Fallback GUID, replaced first by the HandleSideSlot
                                        // GuIdCode and then by an old row's ID where either
                                        // exists.
                                        var oldEntity = Guid.NewGuid().ToString("N");
                                        if (doorhandle.HandleSideSlot != null) { oldEntity = doorhandle.HandleSideSlot.GuIdCode; }
                                        if (oldcamobjlist.Exists(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.BuddhistDoorSideSlot))
                                        {
                                            oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.BuddhistDoorSideSlot).FirstOrDefault().SubMachingId;
                                        }
                                        // The row is tooled with ToolNoSlotSide and keeps the
                                        // handle's centre point.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = doorhandle.ParentMainGuIdCode,
                                            ParentMachingId = doorhandle.ParentGuIdCode,
                                            SubMachingId = oldEntity,
                                            BaseStyle = CamObjectType.DoorHandles,
                                            MachineStyle = MachineStyleEnum.BuddhistDoorSideSlot,
                                            ToolNo = paramn.ToolNoSlotSide,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                }
                                // This break ends the Woodwork case for all three handle paths.
                                break;
                            }
                            // Narrow handles listed directly in NeedMachineList map with the
                            // feature's own IDs and ToolNo. The strong-lock path above instead
                            // reaches them through the parent handle.
                            case MachineStyleEnum.NarrowHandle:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.DoorHandles,
                                    MachineStyle = MachineStyleEnum.NarrowHandle,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Wide handles listed directly map the same way, under the DoorHandles
                            // category.
                            case MachineStyleEnum.WideHandle:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.DoorHandles,
                                    MachineStyle = MachineStyleEnum.WideHandle,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // T-shaped skeleton door boards depend entirely on their dictionary. A
                            // null or empty MachineIdDic gives no row at all, and there is no
                            // single-row fallback.
                            case MachineStyleEnum.SkeletonDoorBoard_T:
                                // This is a direct cast, so a feature with this style that is not
                                // a CBaseSkeletonDoorBoardT throws.
                                CBaseSkeletonDoorBoardT skeletonboardT = (CBaseSkeletonDoorBoardT)itemEntity;
                                CSkeletonDoorBoardTParam paramboardT = skeletonboardT.ParamObj;
                                // The null and count checks guard the loop; an empty dictionary
                                // silently leaves the board out of the list.
                                if (paramboardT.MachineIdDic != null && paramboardT.MachineIdDic.Count > 0)
                                {
                                    foreach (var key in paramboardT.MachineIdDic.Keys)
                                    {
                                        // Each key becomes a SkeletonBoard_T row whose
                                        // MachineStyle is the key itself, tooled with the board
                                        // parameters' ToolNo.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = skeletonboardT.ParentMainGuIdCode,
                                            ParentMachingId = skeletonboardT.ParentGuIdCode,
                                            SubMachingId = skeletonboardT.ParamObj.MachineIdDic[key],
                                            BaseStyle = CamObjectType.SkeletonBoard_T,
                                            MachineStyle = key,
                                            ToolNo = paramboardT.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });

                                    }
                                }
                                break;
                            // The two large-board end styles are also read as T boards, so their
                            // features must be CBaseSkeletonDoorBoardT. The feature's own style is
                            // not used: each row's MachineStyle comes from a dictionary key.
                            case MachineStyleEnum.LargeBoardEndScriber:
                            case MachineStyleEnum.LargeBoardEndCrack:
                                CBaseSkeletonDoorBoardT skeletonboardTL2 = (CBaseSkeletonDoorBoardT)itemEntity;
                                CSkeletonDoorBoardTParam paramboardTL2 = skeletonboardTL2.ParamObj;
                                // As with the T board, an empty or null dictionary gives nothing
                                // for these styles.
                                if (skeletonboardTL2.ParamObj.MachineIdDic != null && skeletonboardTL2.ParamObj.MachineIdDic.Count > 0)
                                {
                                    foreach (var key in skeletonboardTL2.ParamObj.MachineIdDic.Keys)
                                    {
                                        // Rows from this case carry the SkeletonBoard_T category
                                        // and the ParamObj ToolNo, the same as the T board case.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = skeletonboardTL2.ParentMainGuIdCode,
                                            ParentMachingId = skeletonboardTL2.ParentGuIdCode,
                                            SubMachingId = skeletonboardTL2.ParamObj.MachineIdDic[key],
                                            BaseStyle = CamObjectType.SkeletonBoard_T,
                                            MachineStyle = key,
                                            ToolNo = paramboardTL2.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });

                                    }
                                }
                                break;
                            // The skeletal line styles from here on each map one feature to one
                            // SkeletonLine row, with the feature's style, IDs and ToolNo.
                            case MachineStyleEnum.SkeletalLine:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.SkeletonLine,
                                    MachineStyle = MachineStyleEnum.SkeletalLine,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Slot variant of the skeletal line, same single-row mapping.
                            case MachineStyleEnum.SkeletalLineSlot:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.SkeletonLine,
                                    MachineStyle = MachineStyleEnum.SkeletalLineSlot,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Crack variant of the skeletal line, same single-row mapping.
                            case MachineStyleEnum.SkeletalLineCrack:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.SkeletonLine,
                                    MachineStyle = MachineStyleEnum.SkeletalLineCrack,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Scriber variant of the skeletal line, same single-row mapping.
                            case MachineStyleEnum.SkeletalLineScriber:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.SkeletonLine,
                                    MachineStyle = MachineStyleEnum.SkeletalLineScriber,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // End variant of the skeletal line, same single-row mapping.
                            case MachineStyleEnum.SkeletalLineEnd:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.SkeletonLine,
                                    MachineStyle = MachineStyleEnum.SkeletalLineEnd,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // L-shaped skeleton door boards use the same dictionary-only rule as
                            // the T boards, under the SkeletonBoard_L category.
                            case MachineStyleEnum.SkeletonDoorBoard_L:
                                CBaseSkeletonDoorBoardL skeletonboardL2 = (CBaseSkeletonDoorBoardL)itemEntity;
                                CSkeletonDoorBoardLParam paramboardL2 = skeletonboardL2.ParamObj;
                                // Without dictionary entries no row is made, and the feature's own
                                // GuIdCode is never used in this case.
                                if (paramboardL2.MachineIdDic != null && paramboardL2.MachineIdDic.Count > 0)
                                {
                                    foreach (var key in paramboardL2.MachineIdDic.Keys)
                                    {
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = skeletonboardL2.ParentMainGuIdCode,
                                            ParentMachingId = skeletonboardL2.ParentGuIdCode,
                                            SubMachingId = skeletonboardL2.ParamObj.MachineIdDic[key],
                                            BaseStyle = CamObjectType.SkeletonBoard_L,
                                            MachineStyle = key,
                                            ToolNo = paramboardL2.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                }
                                break;
                            // Both L-board crack styles read the feature as an L board and make
                            // one row per dictionary key; an empty dictionary gives nothing.
                            case MachineStyleEnum.LBoardCrack140:
                            case MachineStyleEnum.LBoardCrack141:
                                CBaseSkeletonDoorBoardL skeletonboardL = (CBaseSkeletonDoorBoardL)itemEntity;
                                CSkeletonDoorBoardLParam paramboardL = skeletonboardL.ParamObj;
                                if (skeletonboardL.ParamObj.MachineIdDic != null && skeletonboardL.ParamObj.MachineIdDic.Count > 0)
                                {
                                    foreach (var key in skeletonboardL.ParamObj.MachineIdDic.Keys)
                                    {
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = skeletonboardL.ParentMainGuIdCode,
                                            ParentMachingId = skeletonboardL.ParentGuIdCode,
                                            SubMachingId = skeletonboardL.ParamObj.MachineIdDic[key],
                                            BaseStyle = CamObjectType.SkeletonBoard_L,
                                            MachineStyle = key,
                                            ToolNo = paramboardL.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });

                                    }
                                }
                                break;
                            // Plain LBoardCrack is read as a skeletal line, not an L board, so its
                            // rows go into the SkeletonLine category even though the style name
                            // mentions an L board.
                            case MachineStyleEnum.LBoardCrack:
                                // Direct cast to CBaseSkeletalLine, so a feature of another type
                                // throws here.
                                CBaseSkeletalLine skeletonboardL3 = (CBaseSkeletalLine)itemEntity;
                                CSkeletalLineParam paramboardL3 = skeletonboardL3.ParamObj;
                                if (skeletonboardL3.ParamObj.MachineIdDic != null && skeletonboardL3.ParamObj.MachineIdDic.Count > 0)
                                {
                                    foreach (var key in skeletonboardL3.ParamObj.MachineIdDic.Keys)
                                    {
                                        // Row styles again come from the dictionary keys, and the
                                        // tool comes from the skeletal line parameters.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = skeletonboardL3.ParentMainGuIdCode,
                                            ParentMachingId = skeletonboardL3.ParentGuIdCode,
                                            SubMachingId = skeletonboardL3.ParamObj.MachineIdDic[key],
                                            BaseStyle = CamObjectType.SkeletonLine,
                                            MachineStyle = key,
                                            ToolNo = paramboardL3.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });

                                    }
                                }
                                break;
                            // Correcting slots get the CorrectingCharacter category.
                            // V15CorrectingSlot rows without a parent are later moved toward the
                            // end of the list.
                            case MachineStyleEnum.V15CorrectingSlot:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.CorrectingCharacter,
                                    MachineStyle = MachineStyleEnum.V15CorrectingSlot,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Fixed V-grooves go into the Line category.
                            case MachineStyleEnum.FixedVeeGroove115:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Line,
                                    MachineStyle = MachineStyleEnum.FixedVeeGroove115,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // LockAssyCollor rows share the WallHanging category with
                            // DoorLockHoleSChan rows.
                            case MachineStyleEnum.LockAssyCollor:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.WallHanging, MachineStyle = MachineStyleEnum.LockAssyCollor,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // CrackFat rows go into the Track category, which PanelSoft rows also
                            // use.
                            case MachineStyleEnum.CrackFat:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Track,
                                    MachineStyle = MachineStyleEnum.CrackFat,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Door-straightener inner slots become either a pre-inner-slot pair or
                            // a single inner slot, depending on the source parameters.
                            case MachineStyleEnum.InnerSlot:
                                // ParamSourceObj is read with an as-cast and then used directly,
                                // so a feature whose ParamSourceObj is not a
                                // CDoorStraightenerParam throws NullReferenceException on the next
                                // line.
                                CDoorStraightenerParam param = itemEntity.ParamSourceObj as CDoorStraightenerParam;
                                // The pre-slot pair needs both the active flag and a non-empty
                                // PreInnerSlotToolNo; otherwise a single InnerSlot row is made.
                                if (param.IsPreInnerSlotActive && !string.IsNullOrEmpty(param.PreInnerSlotToolNo))
                                {
                                    // The PreInnerSlot row reuses an old ID keyed on parent and
                                    // style, while the PreInnerSlotNarrow row that follows takes
                                    // the feature's GuIdCode.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.PreInnerSlot))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.PreInnerSlot).FirstOrDefault().SubMachingId;
                                    }
                                    // Both pre-slot rows use the feature's ToolNo;
                                    // PreInnerSlotToolNo only serves as the gate above.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.DoorStraightener,
                                        MachineStyle = MachineStyleEnum.PreInnerSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // The narrow row follows the wide pre-slot row directly and
                                    // takes over the feature's own ID.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.DoorStraightener,
                                        MachineStyle = MachineStyleEnum.PreInnerSlotNarrow,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    // A single inner slot with the feature's IDs; oldcamobjlist is
                                    // not searched.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.DoorStraightener,
                                        MachineStyle = MachineStyleEnum.InnerSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            case MachineStyleEnum.Embed_Normal:
                                // Embed rows are among the few that copy SortShowIndex into
                                // SortIndex. Rows built without it leave SortIndex at its default.
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.Embed_Normal,
                                    SortIndex = itemEntity.SortShowIndex,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                // The embedded inner slot row takes the feature's GuIdCode as its
                                // ParentMachingId. The oldcamobjlist lookup matches on the same
                                // GuIdCode.
                                if (!string.IsNullOrEmpty(itemEntity.InnerSlotToolNo))
                                {
                                    // Fallback GUID, replaced by an old EmbedInnerSlot row's
                                    // SubMachingId when one exists under this feature's GuIdCode.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == itemEntity.GuIdCode && r.MachineStyle == MachineStyleEnum.EmbedInnerSlot))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == itemEntity.GuIdCode && r.MachineStyle == MachineStyleEnum.EmbedInnerSlot).FirstOrDefault().SubMachingId;
                                    }
                                    // InnerSlotToolNo only decides whether this row exists. The
                                    // row itself uses the feature's ToolNo and the same
                                    // SortShowIndex, so both embed rows share one SortIndex.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.GuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Master_ClampBolt,
                                        MachineStyle = MachineStyleEnum.EmbedInnerSlot,
                                        SortIndex = itemEntity.SortShowIndex,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                // Without an inner slot tool, the embed feature gives only its
                                // main row.
                                break;
                            // Pre-escutcheon inner slots also carry SortIndex, in the
                            // Master_ClampBolt category.
                            case MachineStyleEnum.PreEscutcheonInnerSlot:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.PreEscutcheonInnerSlot,
                                    SortIndex = itemEntity.SortShowIndex,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Narrow side slots map one-to-one without a SortIndex.
                            case MachineStyleEnum.SideSlotNarrow:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.SideSlotNarrow,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Side slots map the same way as their narrow variant, each with its
                            // own style.
                            case MachineStyleEnum.SideSlot:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.SideSlot,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Lock body slots use the restyle pattern. With a clear-edge tool, the
                            // main row becomes LockBodySlotWithClearEdge and a
                            // LockBodySlotClearEdge companion follows; otherwise a single
                            // LockBodySlot row is made.
                            case MachineStyleEnum.LockBodySlot:
                                if (!string.IsNullOrEmpty(itemEntity.ToolNoClearEdge))
                                {
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Master_ClampBolt,
                                        MachineStyle = MachineStyleEnum.LockBodySlotWithClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // Companion ID: an old LockBodySlotClearEdge row under the
                                    // same parent first, a fresh GUID otherwise.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.LockBodySlotClearEdge))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.LockBodySlotClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    // The companion keeps the Master_ClampBolt category and the
                                    // feature's ToolNo.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Master_ClampBolt,
                                        MachineStyle = MachineStyleEnum.LockBodySlotClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    // Without a clear-edge tool, the single row keeps the
                                    // LockBodySlot style.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Master_ClampBolt,
                                        MachineStyle = MachineStyleEnum.LockBodySlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            // Key hole rows take all three IDs from the DoorKeyHoleM child rather
                            // than from the feature, while ToolNo and XYCoor still come from the
                            // feature.
                            case MachineStyleEnum.DoorKeyInnerHole:
                                // Direct cast. DoorKeyHoleM is then read with no null check, so it
                                // must be set for this style.
                                CBaseDoorKeyHole doorkeyInnerHole = (CBaseDoorKeyHole)itemEntity;
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = doorkeyInnerHole.DoorKeyHoleM.ParentMainGuIdCode,
                                    ParentMachingId = doorkeyInnerHole.DoorKeyHoleM.ParentGuIdCode,
                                    SubMachingId = doorkeyInnerHole.DoorKeyHoleM.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.DoorKeyInnerHole,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            case MachineStyleEnum.DoorKey32Hole:
                                // Same mapping as the inner key hole, with the DoorKey32Hole
                                // style; the IDs again come from DoorKeyHoleM.
                                CBaseDoorKeyHole doorkey32Hole = (CBaseDoorKeyHole)itemEntity;
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = doorkey32Hole.DoorKeyHoleM.ParentMainGuIdCode,
                                    ParentMachingId = doorkey32Hole.DoorKeyHoleM.ParentGuIdCode,
                                    SubMachingId = doorkey32Hole.DoorKeyHoleM.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.DoorKey32Hole,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Base milling always gives its main row and at most one extra row,
                            // chosen by FromParamType. The braces keep basemilling and oldEntity
                            // inside this case.
                            case MachineStyleEnum.BaseMilling:
                            {
                                // Direct cast, so the feature must be a CBaseMilling.
                                CBaseMilling basemilling = (CBaseMilling)itemEntity;
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.MillingProcess,
                                    MachineStyle = MachineStyleEnum.BaseMilling,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                // The extra row's ID is looked up once, before the branch, under
                                // the CrackInnerSlot style. That same ID is used for whichever
                                // extra row is made, the HingeClearEagle row included.
                                var oldEntity = Guid.NewGuid().ToString("N");
                                if (oldcamobjlist.Exists(r => r.ParentMachingId == basemilling.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.CrackInnerSlot))
                                {
                                    oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == basemilling.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.CrackInnerSlot).FirstOrDefault().SubMachingId;
                                }
                                // With FromParamType 1, a CrackInnerSlot row is added only if the
                                // milling parameters enable the inner craft. With any other
                                // FromParamType, a HingeClearEagle row is added only if
                                // ToolNoClearEdge is set. For example, FromParamType 0 with an
                                // empty ToolNoClearEdge gives just the main row.
                                if (basemilling.FromParamType == 1)
                                {
                                    // MillingParam is read only on this path, so it must be
                                    // non-null when FromParamType is 1.
                                    if (basemilling.MillingParam.IsInnerCraftEnable)
                                    {
                                        // The inner slot row shares the main row's MillingProcess
                                        // category and ToolNo.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = itemEntity.ParentMainGuIdCode,
                                            ParentMachingId = itemEntity.ParentGuIdCode,
                                            SubMachingId = oldEntity,
                                            BaseStyle = CamObjectType.MillingProcess,
                                            MachineStyle = MachineStyleEnum.CrackInnerSlot,
                                            ToolNo = itemEntity.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(basemilling.ToolNoClearEdge))
                                    {
                                        // The HingeClearEagle row is filed under MillingProcess,
                                        // not Hinge, and uses the feature's ToolNo.
                                        templist.Add(new MachingSortEntity()
                                        {
                                            BaseMachingId = itemEntity.ParentMainGuIdCode,
                                            ParentMachingId = itemEntity.ParentGuIdCode,
                                            SubMachingId = oldEntity,
                                            BaseStyle = CamObjectType.MillingProcess,
                                            MachineStyle = MachineStyleEnum.HingeClearEagle,
                                            ToolNo = itemEntity.ToolNo,
                                            XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                        });
                                    }
                                }
                                break;
                            }
                            // Long edging slots are MillingProcess rows; those without a parent
                            // are moved toward the end of the list later.
                            case MachineStyleEnum.MillingBMillingBoardEdgingLongSlot:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.MillingProcess,
                                    MachineStyle = MachineStyleEnum.MillingBMillingBoardEdgingLongSlot,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // X-milling maps to one MillingProcess row.
                            case MachineStyleEnum.XMilling:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.MillingProcess,
                                    MachineStyle = MachineStyleEnum.XMilling,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // TopLeftRight features go into the SideMilling category.
                            case MachineStyleEnum.TopLeftRight:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.SideMilling,
                                    MachineStyle = MachineStyleEnum.TopLeftRight,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // 32 veneer slots go into the Master_ClampBolt category without a
                            // SortIndex.
                            case MachineStyleEnum.VeneerSlot32:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.VeneerSlot32,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Key shovel rows take their IDs from DoorKeyHoleM, like the key
                            // holes, but are filed under the Shovel category.
                            case MachineStyleEnum.DoorKeyInnerShovel:
                                CBaseDoorKeyHole doorkeyInnerShovel = (CBaseDoorKeyHole)itemEntity;
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = doorkeyInnerShovel.DoorKeyHoleM.ParentMainGuIdCode,
                                    ParentMachingId = doorkeyInnerShovel.DoorKeyHoleM.ParentGuIdCode,
                                    SubMachingId = doorkeyInnerShovel.DoorKeyHoleM.GuIdCode,
                                    BaseStyle = CamObjectType.Shovel,
                                    MachineStyle = MachineStyleEnum.DoorKeyInnerShovel,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            case MachineStyleEnum.DoorKey32Shovel:
                                // Direct cast again; the 32 key shovel maps like the inner shovel
                                // with its own style.
                                CBaseDoorKeyHole doorkey32Shovel = (CBaseDoorKeyHole)itemEntity;
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = doorkey32Shovel.DoorKeyHoleM.ParentMainGuIdCode,
                                    ParentMachingId = doorkey32Shovel.DoorKeyHoleM.ParentGuIdCode,
                                    SubMachingId = doorkey32Shovel.DoorKeyHoleM.GuIdCode,
                                    BaseStyle = CamObjectType.Shovel,
                                    MachineStyle = MachineStyleEnum.DoorKey32Shovel,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Hidden inner slots carry SortIndex from SortShowIndex.
                            case MachineStyleEnum.HiddenInnerSlot:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.HiddenInnerSlot,
                                    SortIndex = itemEntity.SortShowIndex,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Hidden door side slots also carry SortIndex, in the Master_ClampBolt
                            // category.
                            case MachineStyleEnum.HiddenDoorSideSlot:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Master_ClampBolt,
                                    MachineStyle = MachineStyleEnum.HiddenDoorSideSlot,
                                    SortIndex = itemEntity.SortShowIndex,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Door lock hole rows set SortIndex and share the WallHanging category
                            // with LockAssyCollor.
                            case MachineStyleEnum.DoorLockHoleSChan:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    SortIndex = itemEntity.SortShowIndex,
                                    BaseStyle = CamObjectType.WallHanging,
                                    MachineStyle = MachineStyleEnum.DoorLockHoleSChan,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // PanelLook rows are filed under DuctHole, alongside the duct slots.
                            case MachineStyleEnum.PanelLook:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.DuctHole,
                                    MachineStyle = MachineStyleEnum.PanelLook,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Duct slots keep the DuctSlot style on the main row in both branches;
                            // a clear-edge tool only adds the DuctSlotClearEdge companion.
                            case MachineStyleEnum.DuctSlot:
                                if (!string.IsNullOrEmpty(itemEntity.ToolNoClearEdge))
                                {
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.DuctHole,
                                        MachineStyle = MachineStyleEnum.DuctSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // Companion ID is reused from an old DuctSlotClearEdge row
                                    // under the same parent, or a fresh GUID is used.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.DuctSlotClearEdge))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.DuctSlotClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    // The companion keeps the DuctHole category and the feature's
                                    // ToolNo.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.DuctHole,
                                        MachineStyle = MachineStyleEnum.DuctSlotClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    // Without a clear-edge tool, one DuctSlot row is made and no
                                    // lookup takes place.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.DuctHole,
                                        MachineStyle = MachineStyleEnum.DuctSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            // Soft panels follow the same keep-style pattern as duct slots, in the
                            // Track category.
                            case MachineStyleEnum.PanelSoft:
                                if (!string.IsNullOrEmpty(itemEntity.ToolNoClearEdge))
                                {
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Track,
                                        MachineStyle = MachineStyleEnum.PanelSoft,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // Companion ID comes from an old PanelSoftClearEdge row under
                                    // the same parent when one exists.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.PanelSoftClearEdge))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.PanelSoftClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    // The companion is added right after the main PanelSoft row.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Track,
                                        MachineStyle = MachineStyleEnum.PanelSoftClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Track,
                                        MachineStyle = MachineStyleEnum.PanelSoft,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            // Hinge cups are the first of the Hinge-category styles. After the
                            // loop, all Hinge-category rows are moved as a block toward the end of
                            // the list.
                            case MachineStyleEnum.HingeCup:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Hinge,
                                    MachineStyle = MachineStyleEnum.HingeCup,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Hinge handles are read as CBaseDoorHandle, and their tool numbers
                            // come from the handle parameters. The braces keep these locals apart
                            // from those of the Woodwork case.
                            case MachineStyleEnum.HingeHandle:
                            {
                                CBaseDoorHandle doorhandle = (CBaseDoorHandle)itemEntity;
                                CDoorHandleParam handleParam = doorhandle.ParamObj;
                                // A non-empty ToolNoClearEdge on the handle parameters adds a
                                // HingeHandleClearEdge row after the main row; otherwise only the
                                // main row is made.
                                if (!string.IsNullOrEmpty(handleParam.ToolNoClearEdge))
                                {
                                    // ID order for the clear-edge row: an old HingeHandleClearEdge
                                    // row under the same parent, then the DoorHandlesClearEdge
                                    // entry of MachineIdDic, then a fresh GUID.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.HingeHandleClearEdge))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == doorhandle.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.HingeHandleClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    else if (handleParam.MachineIdDic != null && handleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandlesClearEdge))
                                    {
                                        // The dictionary key read here is the door-handle
                                        // clear-edge style, not the hinge one.
                                        oldEntity = handleParam.MachineIdDic[MachineStyleEnum.DoorHandlesClearEdge];
                                    }
                                    // The main hinge handle row keeps the handle's own GuIdCode.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.HingeHandle,
                                        ToolNo = handleParam.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // The clear-edge row uses handleParam.ToolNo, the same as the
                                    // main row; ToolNoClearEdge only decides whether the row is
                                    // made.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.HingeHandleClearEdge,
                                        ToolNo = handleParam.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    // Without a clear-edge tool, a single HingeHandle row is made.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.HingeHandle,
                                        ToolNo = handleParam.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            }
                            // A standalone HingeHandleClearEdge feature maps with its own
                            // GuIdCode. It is the one Hinge row here that uses ToolNoClearEdge,
                            // and it does no lookup in oldcamobjlist.
                            case MachineStyleEnum.HingeHandleClearEdge:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Hinge,
                                    MachineStyle = MachineStyleEnum.HingeHandleClearEdge,
                                    ToolNo = itemEntity.ToolNoClearEdge,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Hinge side holes map to one Hinge row with the feature's own IDs.
                            case MachineStyleEnum.HingeSideHole:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Hinge,
                                    MachineStyle = MachineStyleEnum.HingeSideHole,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Hinge screw holes map the same way.
                            case MachineStyleEnum.HingeScrewHole:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Hinge,
                                    MachineStyle = MachineStyleEnum.HingeScrewHole,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Hinge grooves map the same way.
                            case MachineStyleEnum.HingeGroove:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Hinge,
                                    MachineStyle = MachineStyleEnum.HingeGroove,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Hinge dowel holes map the same way.
                            case MachineStyleEnum.HingeDowelHole:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Hinge,
                                    MachineStyle = MachineStyleEnum.HingeDowelHole,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Hinge slots use the restyle pattern. With a clear-edge tool, the
                            // main row becomes HingeSlotWithClearEdge and a HingeSlotClearEdge
                            // companion follows.
                            case MachineStyleEnum.HingeSlot:
                                if (!string.IsNullOrEmpty(itemEntity.ToolNoClearEdge))
                                {
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.HingeSlotWithClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // Companion ID: an old HingeSlotClearEdge row under the same
                                    // parent, else a fresh GUID.
                                    var oldEntity = Guid.NewGuid().ToString("N");
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.HingeSlotClearEdge))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == itemEntity.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.HingeSlotClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.HingeSlotClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    // Without a clear-edge tool, a single HingeSlot row is made.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.HingeSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            // Special slots are read as CBaseSpecialSlot. The gate is the hinge
                            // parameters' ToolNoClearEdge, not the feature's.
                            case MachineStyleEnum.SpecialSlot:
                            {
                                CBaseSpecialSlot specialSlot = (CBaseSpecialSlot)itemEntity;
                                CDoorHingeParam hingeParam = specialSlot.ParamObj;
                                if (!string.IsNullOrEmpty(hingeParam.ToolNoClearEdge))
                                {
                                    // The fallback ID is the slot's stored ClearEdgeGuId rather
                                    // than a fresh GUID, so even without history the companion ID
                                    // stays the same between builds. An old SpecialSlotClearEdge
                                    // row under the same parent overrides it.
                                    var oldEntity = specialSlot.ClearEdgeGuId;
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == specialSlot.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.SpecialSlotClearEdge))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == specialSlot.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.SpecialSlotClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    // The main row keeps the SpecialSlot style in both branches.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.SpecialSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // The companion uses the feature's ToolNo; the hinge
                                    // parameters' clear-edge tool only acts as the gate.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.SpecialSlotClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.SpecialSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            }
                            // A standalone special-slot clear-edge feature builds only the
                            // companion row. Its ID comes from an old SpecialSlotClearEdge row
                            // under the same parent, or a fresh GUID; ClearEdgeGuId is not used
                            // here.
                            case MachineStyleEnum.SpecialSlotClearEdge:
                            {
                                CBaseSpecialSlot specialSlotCE = (CBaseSpecialSlot)itemEntity;
                                CDoorHingeParam hingeParamCE = specialSlotCE.ParamObj;
                                var oldEntity = Guid.NewGuid().ToString("N");
                                if (oldcamobjlist.Exists(r => r.ParentMachingId == specialSlotCE.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.SpecialSlotClearEdge))
                                {
                                    oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == specialSlotCE.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.SpecialSlotClearEdge).FirstOrDefault().SubMachingId;
                                }
                                // The row sits under the feature's parent IDs, so a later lookup
                                // for the same parent and style finds it.
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = oldEntity,
                                    BaseStyle = CamObjectType.Hinge,
                                    MachineStyle = MachineStyleEnum.SpecialSlotClearEdge,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            }
                            // Special side slots mirror special slots, using the side-slot
                            // clear-edge style. The ID order is an old SpecialSideSlotClearEdge
                            // row, then ClearEdgeGuId.
                            case MachineStyleEnum.SpecialSideSlot:
                            {
                                CBaseSpecialSlot specialSlot = (CBaseSpecialSlot)itemEntity;
                                CDoorHingeParam hingeParam = specialSlot.ParamObj;
                                if (!string.IsNullOrEmpty(hingeParam.ToolNoClearEdge))
                                {
                                    var oldEntity = specialSlot.ClearEdgeGuId;
                                    if (oldcamobjlist.Exists(r => r.ParentMachingId == specialSlot.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.SpecialSideSlotClearEdge))
                                    {
                                        oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == specialSlot.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.SpecialSideSlotClearEdge).FirstOrDefault().SubMachingId;
                                    }
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.SpecialSideSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                    // The companion follows the main SpecialSideSlot row directly.
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = oldEntity,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.SpecialSideSlotClearEdge,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                else
                                {
                                    templist.Add(new MachingSortEntity()
                                    {
                                        BaseMachingId = itemEntity.ParentMainGuIdCode,
                                        ParentMachingId = itemEntity.ParentGuIdCode,
                                        SubMachingId = itemEntity.GuIdCode,
                                        BaseStyle = CamObjectType.Hinge,
                                        MachineStyle = MachineStyleEnum.SpecialSideSlot,
                                        ToolNo = itemEntity.ToolNo,
                                        XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                    });
                                }
                                break;
                            }
                            // A standalone side-slot clear-edge feature follows the same rule as
                            // the special-slot one: an old row's ID or a fresh GUID.
                            case MachineStyleEnum.SpecialSideSlotClearEdge:
                            {
                                CBaseSpecialSlot specialSlotCE = (CBaseSpecialSlot)itemEntity;
                                CDoorHingeParam hingeParamCE = specialSlotCE.ParamObj;
                                var oldEntity = Guid.NewGuid().ToString("N");
                                if (oldcamobjlist.Exists(r => r.ParentMachingId == specialSlotCE.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.SpecialSideSlotClearEdge))
                                {
                                    oldEntity = oldcamobjlist.Where(r => r.ParentMachingId == specialSlotCE.ParentGuIdCode && r.MachineStyle == MachineStyleEnum.SpecialSideSlotClearEdge).FirstOrDefault().SubMachingId;
                                }
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = oldEntity,
                                    BaseStyle = CamObjectType.Hinge,
                                    MachineStyle = MachineStyleEnum.SpecialSideSlotClearEdge,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            }
                            // Lock strap grooves map to the LockStrap category.
                            case MachineStyleEnum.LockStrapGroove:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.LockStrap,
                                    MachineStyle = MachineStyleEnum.LockStrapGroove,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Adjuster handles map to the Adjuster category; this is the last
                            // style with a mapping before the default.
                            case MachineStyleEnum.AdjustHandle:
                                templist.Add(new MachingSortEntity()
                                {
                                    BaseMachingId = itemEntity.ParentMainGuIdCode,
                                    ParentMachingId = itemEntity.ParentGuIdCode,
                                    SubMachingId = itemEntity.GuIdCode,
                                    BaseStyle = CamObjectType.Adjuster,
                                    MachineStyle = MachineStyleEnum.AdjustHandle,
                                    ToolNo = itemEntity.ToolNo,
                                    XYCoor = Math.Round((itemEntity.XMin + itemEntity.XMax) / 2) + "," + Math.Round((itemEntity.YMin + itemEntity.YMax) / 2),
                                });
                                break;
                            // Styles without a mapping add nothing, and no error or log is raised.
                            default:
                                break;
                        }
                    }
                }
            }
            // Hinge reorder: the Hinge-category rows are split into HingeClearEagle rows and all
            // other Hinge rows, each group keeping its relative order. Both groups are then
            // removed and appended, the other rows first. For example, [A, H1, X, H2], with H1 and
            // H2 as ordinary Hinge rows, becomes [A, X, H1, H2].
            List<MachingSortEntity> hingeClearEagelist = templist.FindAll(r => r.BaseStyle == CamObjectType.Hinge && r.MachineStyle == MachineStyleEnum.HingeClearEagle);
            List<MachingSortEntity> hingehandlelist = templist.FindAll(r => r.BaseStyle == CamObjectType.Hinge && r.MachineStyle != MachineStyleEnum.HingeClearEagle);
            // Removal tests membership with List.Contains on the collected lists, so it relies on
            // MachingSortEntity's equality; the same row objects are then appended again.
            templist.RemoveAll(r => hingeClearEagelist.Contains(r));
            templist.RemoveAll(r => hingehandlelist.Contains(r));
            // Ordinary hinge rows go before the HingeClearEagle rows, so any clear-eagle pass
            // comes after the hinge work in the final list.
            templist.AddRange(hingehandlelist);
            templist.AddRange(hingeClearEagelist);

            // Second reorder: rows whose ParentMachingId equals CCore.NoneGuid and whose style is
            // BaseMilling, MillingBMillingBoardEdgingLongSlot or V15CorrectingSlot are pulled out
            // and appended. Because this pass runs later, they land after the hinge block. Rows of
            // these styles that have a real parent stay where they are.
            List<MachingSortEntity> obliqueSlotlist = templist.FindAll(r => r.ParentMachingId == CCore.NoneGuid && r.MachineStyle == MachineStyleEnum.BaseMilling);
            List<MachingSortEntity> obliqueLamellolist = templist.FindAll(r => r.ParentMachingId == CCore.NoneGuid && r.MachineStyle == MachineStyleEnum.MillingBMillingBoardEdgingLongSlot);
            List<MachingSortEntity> obliqueholelist = templist.FindAll(r => r.ParentMachingId == CCore.NoneGuid && r.MachineStyle == MachineStyleEnum.V15CorrectingSlot);
            // The three groups are removed before any is appended, so their order at the end
            // depends only on the append order below.
            templist.RemoveAll(r => obliqueSlotlist.Contains(r));
            templist.RemoveAll(r => obliqueLamellolist.Contains(r));
            templist.RemoveAll(r => obliqueholelist.Contains(r));
            // The append order is V15 correcting slots, then base milling, then long edging slots.
            // For example, [A, B, V, L, H], where B is base milling, V a V15 slot, L a long slot
            // (all without a parent) and H a hinge row, becomes [A, H, V, B, L].
            templist.AddRange(obliqueholelist);
            templist.AddRange(obliqueSlotlist);
            templist.AddRange(obliqueLamellolist);

            // DoorLockSortMachineType controls a last door-lock pass; any value other than 1, 2 or
            // 3 leaves the order unchanged.
            if (paramStation.DoorLockSortMachineType == 1 || paramStation.DoorLockSortMachineType == 3 || paramStation.DoorLockSortMachineType == 2)
            {
                // Both lists are drawn from DoorLock-category rows, split by the Updown and Side
                // styles, and keep their relative order.
                List<MachingSortEntity> updownlist = templist.FindAll(r => r.BaseStyle == CamObjectType.DoorLock && r.MachineStyle == MachineStyleEnum.Updown);
                List<MachingSortEntity> sidelist = templist.FindAll(r => r.BaseStyle == CamObjectType.DoorLock && r.MachineStyle == MachineStyleEnum.Side);

                // Types 1 and 3 move the Updown door-lock rows to the very end, and type 2 moves
                // the Side rows instead. The two conditions exclude each other, so at most one
                // group moves.
                if (paramStation.DoorLockSortMachineType == 1 || paramStation.DoorLockSortMachineType == 3)
                {
                    // The count check only skips work; removing and appending an empty list would
                    // leave the order as it was.
                    if (updownlist.Count > 0)
                    {
                        templist.RemoveAll(r => updownlist.Contains(r));
                        templist.AddRange(updownlist);
                    }
                }
                // For type 2, the Side rows end up after everything else, the hinge and oblique
                // blocks included.
                if (paramStation.DoorLockSortMachineType == 2)
                {
                    if (sidelist.Count > 0)
                    {
                        templist.RemoveAll(r => sidelist.Contains(r));
                        templist.AddRange(sidelist);
                    }
                }
            }

            // The final order is: ordinary rows in feature order, hinge rows, unparented oblique
            // rows, then the selected door-lock group, if any.
            return templist;
        }


    }


}
