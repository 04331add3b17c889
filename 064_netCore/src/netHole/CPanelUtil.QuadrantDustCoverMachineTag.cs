/*
 * Moves a panel's machining objects into the first quadrant, flattens a panel's machining objects
 * for the dust cover rules, and clears an object's GUIDs from a panel's machined list.
 * ChangeQurantToFirst works on a deep copy and returns it. The other two methods change the panel
 * they are given. No method calls another, so they can be used in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using netCore;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netHoleModel;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netModel.netHole.EnumFlags;
namespace netHole {
    public static partial class CPanelUtil {
        /// <summary>
        /// The quadrant is taken from the centre of the panel's bounding box, and one offset is
        /// then added to every supported object. For example, a centre of (-300, 200) gives Second,
        /// so with panelLength 600 a hole at (-500, 100) moves to (100, 100). The input list is
        /// deep-copied first, so the caller's objects stay unchanged.
        /// </summary>
        public static List<BaseCamObject> ChangeQurantToFirst(List<BaseCamObject> camObjectList, double panelMinX, double panelMaxX, double panelMinY, double panelMaxY, double panelLength, double panelWidth) {
            List<BaseCamObject> list = (List<BaseCamObject>)camObjectList.DeepCopy();
            Vector3 offset = new Vector3(0.0);
            Vector2 panelCenter = new Vector2(0.0);
            panelCenter.X = (panelMinX + panelMaxX) / 2.0;
            panelCenter.Y = (panelMinY + panelMaxY) / 2.0;
            // Origion is kept for a centre in the first quadrant and for a centre lying exactly on
            // an axis, where neither coordinate is strictly negative in the tested pairs; the
            // offset then stays zero.
            Quadrant quadrant = Quadrant.Origion;
            if (panelCenter.X < 0.0 && panelCenter.Y > 0.0) {
                quadrant = Quadrant.Second;
            }
            else if (panelCenter.X < 0.0 && panelCenter.Y < 0.0) {
                quadrant = Quadrant.Third;
            }
            else if (panelCenter.X > 0.0 && panelCenter.Y < 0.0) {
                quadrant = Quadrant.Forth;
            }

            // A negative-X quadrant is shifted by the full panel length in X, and a negative-Y
            // quadrant by the full panel width in Y; the Third quadrant gets both.
            if(quadrant == Quadrant.Second) {
                offset.X = panelLength;
            } else if(quadrant == Quadrant.Third) {
                offset.X = panelLength;
                offset.Y = panelWidth;
            } else if(quadrant == Quadrant.Forth) {
                offset.Y = panelWidth;
            }
            foreach(BaseCamObject obj in list) {
                switch(obj.ObjectType) {
                    case CamObjectType.Hole:
                    CBaseHole cbasehole = (CBaseHole)obj;
                    cbasehole.CenterPoint += offset;
                    break;
                    case CamObjectType.Slot:
                    CBaseSlot cbaseSlot = (CBaseSlot)obj;
                    cbaseSlot.StartPoint += offset;
                    cbaseSlot.EndPoint += offset;
                    break;
                    case CamObjectType.Milling:
                    CBaseMilling cbaseMilling = (CBaseMilling)obj;
                    // Milling built from parameter type 5 stores its position in SideRCornerParam,
                    // so only that point moves and its Z stays as it was. Any other milling moves
                    // every vertex in X and Y.
                    if(cbaseMilling.FromParamType == 5) {
                        cbaseMilling.SideRCornerParam.Position = new Vector3(cbaseMilling.SideRCornerParam.Position.X + offset.X, cbaseMilling.SideRCornerParam.Position.Y + offset.Y, cbaseMilling.SideRCornerParam.Position.Z);
                    }
                    else {
                        cbaseMilling.Vertexes[0].Position = new Vector2(cbaseMilling.Vertexes[0].Position.X + offset.X, cbaseMilling.Vertexes[0].Position.Y + offset.Y);
                        for(int i = 1; i < cbaseMilling.Vertexes.Count; i++) {
                            cbaseMilling.Vertexes[i].Position = new Vector2(cbaseMilling.Vertexes[i].Position.X + offset.X, cbaseMilling.Vertexes[i].Position.Y + offset.Y);
                        }
                    }
                    break;
                    case CamObjectType.Lamello:
                    CBaseLamello lamello = (CBaseLamello)obj;
                    lamello.CenterPoint += offset;
                    break;
                    case CamObjectType.CustomDrill:
                    BaseCustomDiagram customDiagram = (BaseCustomDiagram)obj;
                    // Positions are converted to absolute coordinates before shifting. Without
                    // this, each entry of a relative list would get the offset and the error would
                    // pile up.
                    List<CustomPosition> positions = customDiagram.ParamObj.CustomerPosCoors.ConvertToAbsolutePosition(customDiagram.ParamObj.CoordinateMethod);
                    positions.ForEach(t => {
                        t.X = t.X + offset.X;
                        t.Y = t.Y + offset.Y;
                    });
                    // With coordinate method 1, the shifted absolute points are turned back into
                    // relative steps. The first point stays absolute, and each later point becomes
                    // its difference from the running previous point. For example, (10,0) and
                    // (30,5) shifted by (600,0) become (610,0) and (630,5). The second is then
                    // stored as (20,5), and lastPoint moves on to (630,5).
                    if(customDiagram.ParamObj.CoordinateMethod == 1) {
                        Vector2 lastPoint = Vector2.Zero;
                        for(int i = 0; i < positions.Count; i++) {
                            if(i == 0)
                                lastPoint = positions[i].Position;
                            else {
                                positions[i].X = positions[i].X - lastPoint.X;
                                positions[i].Y = positions[i].Y - lastPoint.Y;
                                lastPoint.X += positions[i].X;
                                lastPoint.Y += positions[i].Y;
                            }
                        }
                    }
                    // The parameter's position list is replaced with the shifted, re-encoded
                    // positions in the same order.
                    customDiagram.ParamObj.CustomerPosCoors.Clear();
                    foreach(CustomPosition pos in positions) {
                        customDiagram.ParamObj.CustomerPosCoors.Add(pos);
                    }
                    // Each custom rectangle moves both its stored centre and every corner point,
                    // so the two stay in step.
                    for(int j = 0; j < customDiagram.ParamObj.CustomerRectangles.Count; j++) {
                        CustomRectangle rect = customDiagram.ParamObj.CustomerRectangles[j];
                        rect.CenterPointX = rect.CenterPointX + offset.X;
                        rect.CenterPointY = rect.CenterPointY + offset.Y;
                        for(int k = 0; k < rect.Points.Count; k++) {
                            rect.Points[k] = new Vector2(rect.Points[k].X + offset.X, rect.Points[k].Y + offset.Y);
                        }
                    }
                    for(int l = 0; l < customDiagram.ParamObj.CustomerHoles.Count; l++) {
                        CustomHole hole = customDiagram.ParamObj.CustomerHoles[l];
                        hole.CenterPointX = hole.CenterPointX + offset.X;
                        hole.CenterPointY = hole.CenterPointY + offset.Y;
                    }
                    break;
                    case CamObjectType.ObliqueSlot:
                    CBaseObliqueSlot cbaseObliqueSlot = (CBaseObliqueSlot)obj;
                    cbaseObliqueSlot.StartPoint += offset;
                    cbaseObliqueSlot.EndPoint += offset;
                    break;
                    case CamObjectType.ObliqueHole:
                    CBaseObliqueHole cbaseObliqueHole = (CBaseObliqueHole)obj;
                    cbaseObliqueHole.CenterPoint += offset;
                    cbaseObliqueHole.BottomCenterPoint += offset;
                    break;
                    // Dust holes are cast as oblique holes, and both centre points are shifted here.
                    case CamObjectType.DustHole:
                    CBaseObliqueHole cdusthole = (CBaseObliqueHole)obj;
                    cdusthole.CenterPoint += offset;
                    cdusthole.BottomCenterPoint += offset;
                    break;
                    // Panel splits, tracks and any type not listed here are returned without a
                    // shift.
                    case CamObjectType.PanelSplit:
                    break;
                    case CamObjectType.Track:
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// Builds one flat list of every machining object on the panel, including nested parts.
        /// These are key hole M parts, the narrow and wide handles of the four listed bowl lock
        /// handle types, door straightener holes and custom drill holes. The list is then passed to
        /// the dust cover disable check. The panel's collections are not modified here; only the
        /// gathered objects are handed on.
        /// </summary>
        public static void BindDustCoverDisabled(CBasePanel Plane,GlobalProcessParamUtil paramStation) {

            List<BaseCamObject> objects = new List<BaseCamObject>();
            objects.AddRange(Plane.Holes);
            objects.AddRange(Plane.Millings);
            objects.AddRange(Plane.Slots);
            objects.AddRange(Plane.Lamellos);
            objects.AddRange(Plane.Locks);
            objects.AddRange(Plane.DoorGemels);
            objects.AddRange(Plane.DoorKeyHoles);
            foreach(CBaseDoorKeyHole item in Plane.DoorKeyHoles) {
                if(item.DoorKeyHoleM != null) {
                    objects.Add(item.DoorKeyHoleM);
                }
            }
            objects.AddRange(Plane.DoorHandles);
            foreach(CBaseDoorHandle item in Plane.DoorHandles) {
                if(item.ParamObj != null) {
                    // Only these four handle types add their narrow and wide sub-handles; other
                    // handle types contribute only the handle object itself.
                    if(item.ParamObj.DoorHandleType == DoorHandlesType.精雕铰碗锁 || item.ParamObj.DoorHandleType == DoorHandlesType.躺碗锁 || item.ParamObj.DoorHandleType == DoorHandlesType.碗锁 ||
                        item.ParamObj.DoorHandleType == DoorHandlesType.精雕碗锁) {
                        if(item.NarrowHandle != null) {
                            objects.Add(item.NarrowHandle);
                        }
                        if(item.WideHandle != null) {
                            objects.Add(item.WideHandle);
                        }
                    }
                }
            }
            objects.AddRange(Plane.ObjCollection);
            // Straighteners and custom drills are already in the list from ObjCollection, so only
            // their inner holes are added here.
            foreach(BaseCamObject item in Plane.ObjCollection) {
                if(item.ObjectType == CamObjectType.DoorStraightener) {
                    CBaseDoorStraightener doorStraightener = (CBaseDoorStraightener)item;
                    if(doorStraightener.Holes != null && doorStraightener.Holes.Count > 0) {
                        objects.AddRange(doorStraightener.Holes);
                    }
                }
                else if(item.ObjectType == CamObjectType.CustomDrill) {
                    var doorCustomDrill = (netModel.netHole.BasePanelHoleSlot.BaseCustomDiagram)item;
                    if(doorCustomDrill.Holes != null && doorCustomDrill.Holes.Count > 0) {
                        objects.AddRange(doorCustomDrill.Holes);
                    }
                }
            }
            objects.AddRange(Plane.ObliqueHoles);
            objects.AddRange(Plane.ObliqueSlots);
            // With no dust cover disable entries configured, the gathered list is dropped and no
            // object is touched.
            if(paramStation.DustCoverDistableDic != null && paramStation.DustCoverDistableDic.Count > 0) {
                ObjCollectionUtil.IsNeedDustCoverDisabled(objects,paramStation.DustCoverDistableDic);
            }
        }

        /// <summary>
        /// Collects the machining GUIDs that belong to the item on this panel and removes every
        /// matching entry from the panel's machined list. Nothing changes when the item yields no
        /// GUIDs or when the panel's list is null.
        /// </summary>
        public static void RemovePanelMachineTag(CBasePanel panel, BaseCamObject item) {
            List<string> machiningGuIds = ObjCollectionUtil.GetCamObjectMachingGuIds(item, panel, true);
            if(machiningGuIds.Count > 0 && panel.HasMachinedObjectGuIds != null) {
                panel.HasMachinedObjectGuIds.RemoveAll(x => machiningGuIds.Contains(x));
            }
        }
    }
}
