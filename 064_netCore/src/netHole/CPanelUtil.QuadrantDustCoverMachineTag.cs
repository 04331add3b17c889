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
        /// Returns a shifted deep copy; the input list and its objects are left unchanged. The
        /// offset depends only on which quadrant the panel's centre lies in: second adds
        /// panelLength to X, third adds panelLength to X and panelWidth to Y, fourth adds
        /// panelWidth to Y, and anything else gives no offset.
        /// </summary>
        public static List<BaseCamObject> ChangeQurantToFirst(List<BaseCamObject> camObjectList, double panelMinX, double panelMaxX, double panelMinY, double panelMaxY, double panelLength, double panelWidth) {
            List<BaseCamObject> list = (List<BaseCamObject>)camObjectList.DeepCopy();
            Vector3 vector = new Vector3(0.0);
            Vector2 vector2 = new Vector2(0.0);
            vector2.X = (panelMinX + panelMaxX) / 2.0;
            vector2.Y = (panelMinY + panelMaxY) / 2.0;
            // A centre lying exactly on an axis matches no branch because the tests are strict, so
            // it stays Origion and nothing moves.
            Quadrant quadrant = Quadrant.Origion;
            if (vector2.X < 0.0 && vector2.Y > 0.0) {
                quadrant = Quadrant.Second;
            }
            else if (vector2.X < 0.0 && vector2.Y < 0.0) {
                quadrant = Quadrant.Third;
            }
            else if (vector2.X > 0.0 && vector2.Y < 0.0) {
                quadrant = Quadrant.Forth;
            }

            // Example: a 600 x 400 panel with centre (-300, 200) is in the second quadrant, so
            // every X gains 600 and a hole at X -500 moves to X 100.
            if(quadrant == Quadrant.Second) {
                vector.X = panelLength;
            } else if(quadrant == Quadrant.Third) {
                vector.X = panelLength;
                vector.Y = panelWidth;
            } else if(quadrant == Quadrant.Forth) {
                vector.Y = panelWidth;
            }
            foreach(BaseCamObject obj in list) {
                CamObjectType objectType = obj.ObjectType;
                switch(objectType) {
                    case CamObjectType.Hole:
                    CBaseHole cbasehole = (CBaseHole)obj;
                    cbasehole.CenterPoint += vector;
                    break;
                    case CamObjectType.Slot:
                    CBaseSlot cbaseSlot = (CBaseSlot)obj;
                    cbaseSlot.StartPoint += vector;
                    cbaseSlot.EndPoint += vector;
                    break;
                    case CamObjectType.Milling:
                    CBaseMilling cbaseMilling = (CBaseMilling)obj;
                    // Type 5 millings keep their shape in SideRCornerParam, so only its position
                    // moves; Z is kept as it is.
                    if(cbaseMilling.FromParamType == 5) {
                        cbaseMilling.SideRCornerParam.Position = new Vector3(cbaseMilling.SideRCornerParam.Position.X + vector.X, cbaseMilling.SideRCornerParam.Position.Y + vector.Y, cbaseMilling.SideRCornerParam.Position.Z);
                    }
                    else {
                        cbaseMilling.Vertexes[0].Position = new Vector2(cbaseMilling.Vertexes[0].Position.X + vector.X, cbaseMilling.Vertexes[0].Position.Y + vector.Y);
                        for(int i = 1; i < cbaseMilling.Vertexes.Count; i++) {
                            cbaseMilling.Vertexes[i].Position = new Vector2(cbaseMilling.Vertexes[i].Position.X + vector.X, cbaseMilling.Vertexes[i].Position.Y + vector.Y);
                        }
                    }
                    break;
                    case CamObjectType.Lamello:
                    CBaseLamello cblock = (CBaseLamello)obj;
                    cblock.CenterPoint += vector;
                    break;
                    case CamObjectType.CustomDrill:
                    BaseCustomDiagram item1 = (BaseCustomDiagram)obj;
                    // Points are made absolute before the offset is added, so the shift also
                    // applies to step-style coordinates.
                    List<CustomPosition> tobablished = item1.ParamObj.CustomerPosCoors.ConvertToAbsolutePosition(item1.ParamObj.CoordinateMethod);
                    tobablished.ForEach(t => {
                        t.X = t.X + vector.X;
                        t.Y = t.Y + vector.Y;
                    });
                    // With method 1 the shifted absolute points are turned back into steps. The
                    // first point stays absolute, and each later point becomes its distance from
                    // the previous absolute point, which is then moved on by that step. Example:
                    // absolute (10,0),(30,0) becomes (10,0),(20,0).
                    if(item1.ParamObj.CoordinateMethod == 1) {
                        Vector2 lstPoint = Vector2.Zero;
                        for(int i = 0; i < tobablished.Count; i++) {
                            if(i == 0)
                                lstPoint = tobablished[i].Position;
                            else {
                                tobablished[i].X = tobablished[i].X - lstPoint.X;
                                tobablished[i].Y = tobablished[i].Y - lstPoint.Y;
                                lstPoint.X += tobablished[i].X;
                                lstPoint.Y += tobablished[i].Y;
                            }
                        }
                    }
                    // The list is cleared and then filled again rather than replaced, so every
                    // holder of this list instance sees the new points.
                    item1.ParamObj.CustomerPosCoors.Clear();
                    foreach(CustomPosition pos in tobablished) {
                        item1.ParamObj.CustomerPosCoors.Add(pos);
                    }
                    for(int j = 0; j < item1.ParamObj.CustomerRectangles.Count; j++) {
                        CustomRectangle rect = item1.ParamObj.CustomerRectangles[j];
                        rect.CenterPointX = rect.CenterPointX + vector.X;
                        rect.CenterPointY = rect.CenterPointY + vector.Y;
                        for(int k = 0; k < rect.Points.Count; k++) {
                            rect.Points[k] = new Vector2(rect.Points[k].X + vector.X, rect.Points[k].Y + vector.Y);
                        }
                    }
                    for(int l = 0; l < item1.ParamObj.CustomerHoles.Count; l++) {
                        CustomHole hole = item1.ParamObj.CustomerHoles[l];
                        hole.CenterPointX = hole.CenterPointX + vector.X;
                        hole.CenterPointY = hole.CenterPointY + vector.Y;
                    }
                    break;
                    case CamObjectType.ObliqueSlot:
                    CBaseObliqueSlot cbaseObliqueSlot = (CBaseObliqueSlot)obj;
                    cbaseObliqueSlot.StartPoint += vector;
                    cbaseObliqueSlot.EndPoint += vector;
                    break;
                    case CamObjectType.ObliqueHole:
                    CBaseObliqueHole cbaseObliqueHole = (CBaseObliqueHole)obj;
                    cbaseObliqueHole.CenterPoint += vector;
                    cbaseObliqueHole.BottomCenterPoint += vector;
                    break;
                    // Dust holes are cast as oblique holes, and both centre points are shifted here.
                    case CamObjectType.DustHole:
                    CBaseObliqueHole cdusthole = (CBaseObliqueHole)obj;
                    cdusthole.CenterPoint += vector;
                    cdusthole.BottomCenterPoint += vector;
                    break;
                    // Panel splits and tracks are copied without any change, and so is any type
                    // not listed.
                    case CamObjectType.PanelSplit:
                    break;
                    case CamObjectType.Track:
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// Collects every machining feature of the panel, including nested parts, and applies the
        /// dust-cover disabling rules to all of them together. If the rule dictionary is null or
        /// empty, nothing is changed.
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
            // Key-hole sub-objects are only a field on the key hole, so they are added separately
            // when present.
            foreach(CBaseDoorKeyHole item in Plane.DoorKeyHoles) {
                if(item.DoorKeyHoleM != null) {
                    objects.Add(item.DoorKeyHoleM);
                }
            }
            objects.AddRange(Plane.DoorHandles);
            // Only these bowl-lock handle types carry narrow and wide handle parts that take part
            // in the rule.
            foreach(CBaseDoorHandle item in Plane.DoorHandles) {
                if(item.ParamObj != null) {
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
            // Door straighteners and custom drills keep their generated holes inside themselves,
            // so those holes are added as well as the parent objects.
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
            if(paramStation.DustCoverDistableDic != null && paramStation.DustCoverDistableDic.Count > 0) {
                ObjCollectionUtil.IsNeedDustCoverDisabled(objects,paramStation.DustCoverDistableDic);
            }
        }

        /// <summary>
        /// Removes from the panel's machined list every GUID that the helper reports for this
        /// feature. If the panel has no list, or no GUIDs are found, nothing changes.
        /// </summary>
        public static void RemovePanelMachineTag(CBasePanel panel, BaseCamObject item) {
            List<string> listMove = ObjCollectionUtil.GetCamObjectMachingGuIds(item, panel, true);
            if(listMove.Count > 0 && panel.HasMachinedObjectGuIds != null) {
                panel.HasMachinedObjectGuIds.RemoveAll(x => listMove.Contains(x));
            }
        }
    }
}
