/*
 * Places a copy of one machining feature on a panel. It shifts positions by an offset taken from
 * the panel bounds and the station's coordinate quadrant, and gives the copy new identifiers. The
 * method first reduces the panel's X and Y extents to absolute magnitudes, picks one corner for
 * the quadrant and negates it into refV. It then dispatches on the copy's ObjectType: some kinds
 * are moved by refV directly, while others have their machine ids blanked and are rebuilt from
 * their parameter object by a matching ParamTo builder. The result goes into the matching panel
 * list or ObjCollection, and left or right face slots on the fallback path are also clipped to the
 * panel outline. Most paths append exactly one feature, but the lock, door hole and door lock
 * paths can append nothing, and the hinge, gemel and lamello paths can append several.
 */
using netCore;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using netCore.netMap;
using netModel.netUiData;

namespace netHole
{
    public static partial class CPanelUtil
    {

        /// <summary>
        /// 添加加工对象到板件，加工对象分布在一个长宽都为正数的区域
        /// </summary>
        public static void AddCamObjectToPanelForCollection(CBasePanel panel, BaseCamObject camObjectParam, GlobalProcessParamUtil paramStation)
        {
            // Extents are taken as absolute values, so a panel lying on negative axes gives the
            // same magnitudes as one on positive axes; minX and maxX are the smaller and larger of
            // |MinX| and |MaxX|, for example MinX=-600 and MaxX=0 give maxX=600 and minX=0.
            double minX = 0; double maxX = 0; double minY = 0; double maxY = 0;
            maxX = Math.Max(Math.Abs(panel.MaxX), Math.Abs(panel.MinX)); minX = Math.Min(Math.Abs(panel.MaxX), Math.Abs(panel.MinX));
            maxY = Math.Max(Math.Abs(panel.MaxY), Math.Abs(panel.MinY)); minY = Math.Min(Math.Abs(panel.MaxY), Math.Abs(panel.MinY));
            // refV is the negated corner chosen for the station's quadrant and is the only offset
            // added to positions this method moves directly; for a panel from (0,0) to (600,400),
            // quadrant1 gives (-600,0), quadrant2 (-600,-400), quadrant3 (0,-400), and quadrant0
            // or any other value (0,0).
            Vector2 refV = Vector2.Zero;
            switch (paramStation.CoorQuadrantValue)
            {
                case Quadrant.quadrant1:
                    refV -= new Vector2(maxX, minY); 
                    break;
                case Quadrant.quadrant2:
                    refV -= new Vector2(maxX, maxY); 
                    break;
                case Quadrant.quadrant3:
                    refV -= new Vector2(minX, maxY); 
                    break;
                case Quadrant.quadrant0:
                default:
                    refV -= new Vector2(minX, minY);
                    break;
            }
            // Depths of the slot end points, saved before clipping so a clipped end keeps its
            // original Z instead of the 2D crossing point's missing one.
            double zStart = 0;
            double zEnd = 0;
            // Panel outline used only by the slot clipping below, as the polygon for the
            // point-in-polygon and segment intersection tests.
            var panelVtxPointList = GeoMapHelper.LwPolylineToPolyline(panel.Vertexes, false, true);
            // Two-point segment buffer reused by the slot clipping; both entries are overwritten
            // before each intersection test that reads them.
            List<Vector3> vtx = new List<Vector3>();
            // Starts as NaN and is read only after LineIntersect returns true, so a failed
            // intersection never moves a slot end.
            Vector2 crossPoint = Vector2.NaN;
          
            // All edits below go to the object returned by ObjectHelper.DeepCopy; camObjectParam
            // itself is passed to nothing else in this method.
            var camObj = ObjectHelper.DeepCopy(camObjectParam);
            // Each case casts the copy to its concrete class, so ObjectType must agree with the
            // runtime type or the cast throws InvalidCastException.
            switch (camObj.ObjectType)
            {
                case CamObjectType.Hole:
                    {
                        var holeClsObject = ((CBaseHole)camObj);
                        // A hole moves by refV in X and Y only; its depth coordinate stays as
                        // copied.
                        holeClsObject.CenterPoint += new Vector3(refV.X, refV.Y, 0);
                        // The new id is a GUID in "N" format, 32 hex digits without hyphens;
                        // parent and main parent ids are pointed at the copy itself so it stands
                        // as its own root, and BindParentCamObj is set false to match.
                        holeClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        holeClsObject.ParentGuIdCode = holeClsObject.GuIdCode;
                        holeClsObject.ParentMainGuIdCode = holeClsObject.GuIdCode;

                        holeClsObject.BindParentCamObj = false;
                        panel.Holes.Add(holeClsObject);
                        break;
                    }
                case CamObjectType.CustomDiagram:
                    {
                        // Custom diagrams are rebuilt from their parameter: the point list,
                        // rectangle centres and hole centres in ParamObj are all shifted by refV
                        // first, then GetCustomDiagramFromParam builds the object that is actually
                        // added.
                        var customObject = (BaseCustomDiagram)camObj;


                        customObject.GuIdCode = Guid.NewGuid().ToString("N");
                        customObject.ParentGuIdCode = customObject.GuIdCode;
                        customObject.ParentMainGuIdCode = customObject.GuIdCode;

                        customObject.BindParentCamObj = false;
                        var param = customObject.ParamObj;
                        // Points are resolved to absolute positions according to CoordinateMethod
                        // before shifting, so refV is applied to real locations even when the
                        // stored values are deltas.
                        List<Vector2> vtxPoint = param.CustomerPosCoors.ConvertToAbsolutePosition(param.CoordinateMethod).Select(it => it.Position).ToList();
                        vtxPoint = vtxPoint.Select(it => it += new Vector2(refV.X, refV.Y)).ToList();


                        // 修正坐标为绝对坐标
                        for (int i = 0; i < vtxPoint.Count; i++)
                        {
                            // The writes index CustomerPosCoors by the converted list's count;
                            // after this loop every entry holds an absolute value regardless of
                            // CoordinateMethod, which the relative branch below relies on.
                            param.CustomerPosCoors[i].X = vtxPoint[i].X;
                            param.CustomerPosCoors[i].Y = vtxPoint[i].Y;
                        }

                        //如果坐标方式是相对坐标，转换成绝对坐标后，再次计算相对坐标，以确保之间的关系
                        if (param.CoordinateMethod == (int)CoordinateFlags.Relative)
                        {
                            // Rebuilds deltas from the absolute values: entry 0 stays absolute and
                            // seeds refPoint, each later entry becomes its offset from the
                            // previous point, and adding that offset moves refPoint onto the
                            // current point. Example: (10,10),(30,10),(30,50) become
                            // (10,10),(20,0),(0,40).
                            Vector2 refPoint = Vector2.Zero;
                            for (int i = 0; i < param.CustomerPosCoors.Count; i++)
                            {
                                if (i == 0)
                                {
                                    refPoint = param.CustomerPosCoors[i].Position;
                                    continue;
                                }
                                param.CustomerPosCoors[i].X = param.CustomerPosCoors[i].X - refPoint.X;
                                param.CustomerPosCoors[i].Y = param.CustomerPosCoors[i].Y - refPoint.Y;

                                refPoint.X += param.CustomerPosCoors[i].X;
                                refPoint.Y += param.CustomerPosCoors[i].Y;
                            }
                        }

                        // Rectangle centres get a plain refV shift with no coordinate-method
                        // conversion, written back entry by entry.
                        vtxPoint = param.CustomerRectangles.Select(it => new Vector2(it.CenterPointX, it.CenterPointY)).ToList();
                        vtxPoint = vtxPoint.Select(it => it += new Vector2(refV.X, refV.Y)).ToList();

                        for (int i = 0; i < param.CustomerRectangles.Count; i++)
                        {
                            param.CustomerRectangles[i].CenterPointX = vtxPoint[i].X;
                            param.CustomerRectangles[i].CenterPointY = vtxPoint[i].Y;
                        }


                        // Hole centres get the same plain shift as the rectangle centres.
                        vtxPoint = param.CustomerHoles.Select(it => new Vector2(it.CenterPointX, it.CenterPointY)).ToList();
                        vtxPoint = vtxPoint.Select(it => it += new Vector2(refV.X, refV.Y)).ToList();


                        for (int i = 0; i < param.CustomerHoles.Count; i++)
                        {
                            param.CustomerHoles[i].CenterPointX = vtxPoint[i].X;
                            param.CustomerHoles[i].CenterPointY = vtxPoint[i].Y;
                        }


                        //生成定制孔 
                        BaseCustomDiagram customObj;

                        // The machine id fields are overwritten so the ids from the source
                        // parameter are not handed to the builder; the built object, not the copy,
                        // is what goes into ObjCollection.
                        param.MachineId = "";
                        param.MachineIdClearEdge = "";
                        customObj = ParamToCustomDiagram.GetCustomDiagramFromParam(panel, param, null);
                        panel.ObjCollection.Add(customObj);

                        break;
                    }
                case CamObjectType.Slot:
                    {
                        // Slots take one of two routes: regeneration from ParamObj, or a manual
                        // shift and clip of the copy when no parameter is available or generation
                        // reports no slot.
                        var slotClsObject = ((CBaseSlot)camObj);
                        slotClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        slotClsObject.ParentGuIdCode = slotClsObject.GuIdCode;
                        slotClsObject.ParentMainGuIdCode = slotClsObject.GuIdCode;

                        slotClsObject.BindParentCamObj = false;

                        // A missing parameter, or one on the clamp face, is replaced by one
                        // derived from the slot and the panel; if that still yields null,
                        // generation is skipped and the fallback path runs.
                        if (slotClsObject.ParamObj == null || slotClsObject.ParamObj.Face == OperatePlaneFlags.ClampFace)
                        {
                            slotClsObject.ParamObj = slotClsObject.GetParamFromBaseSlot(panel);
                        }

                        if (slotClsObject.ParamObj != null)
                        {
                            // hasSlot starts true and GetSlotFromParam can clear it through the
                            // ref argument; while it stays true the generated slot replaces the
                            // copy and the case ends here, without the refV shift below.
                            bool hasSlot = true;

                            var createSlot = slotClsObject.ParamObj.GetSlotFromParam(slotClsObject,panel,ref hasSlot);
                            if (hasSlot)
                            {
                                slotClsObject = createSlot;
                                panel.Slots.Add(slotClsObject);
                                break;
                            }


                        }



                        // Fallback path: both ends move by refV in X and Y and keep their Z.
                        slotClsObject.StartPoint += new Vector3(refV.X, refV.Y, 0);
                        slotClsObject.EndPoint += new Vector3(refV.X, refV.Y, 0);


                        // 剪裁掉超过外边界的铣槽
                        if (slotClsObject.OperatePlane == OperatePlaneFlags.Left || slotClsObject.OperatePlane == OperatePlaneFlags.Right)
                        {
                            // Z values are captured here because the crossing point is 2D and
                            // would otherwise give no depth for a clipped end.
                            zStart = slotClsObject.StartPoint.Z;
                            zEnd = slotClsObject.EndPoint.Z;

                            vtx.Clear();
                            vtx.Add(slotClsObject.StartPoint);
                            vtx.Add(slotClsObject.EndPoint);

                            // The midpoint anchors both clipping segments, midpoint to end for the
                            // end point and start to midpoint for the start point, so each
                            // crossing is searched on the half of the slot next to the point being
                            // fixed.
                            var midPoint = Vector3.MidPoint(slotClsObject.StartPoint, slotClsObject.EndPoint);

                            // An end outside the polygon still counts as valid when its X or Y
                            // lies within 0.1 of 0, Length or Width; each coordinate is tested
                            // alone, so an end at (0.05, 900) passes on X alone.
                            var endPointValid = GeoMathUtil.PointInPolygon(slotClsObject.EndPoint, panelVtxPointList);

                            if (!endPointValid)
                            {
                                endPointValid = GeoMathUtil.CompareDouble(slotClsObject.EndPoint.X, 0, 0.1) || GeoMathUtil.CompareDouble(slotClsObject.EndPoint.Y, 0, 0.1) ||
                                                 GeoMathUtil.CompareDouble(slotClsObject.EndPoint.X, panel.Length, 0.1) || GeoMathUtil.CompareDouble(slotClsObject.EndPoint.Y, panel.Width, 0.1);
                            }
                            if (!endPointValid)
                            {
                                // vtx becomes midpoint to original end; if that segment crosses
                                // the outline, the end moves to the crossing point with its saved
                                // Z, otherwise it stays where it is.
                                vtx[0] = midPoint;
                                if (GeoMathUtil.LineIntersect(vtx, panelVtxPointList, ref crossPoint))
                                {
                                    slotClsObject.EndPoint = new Vector3(crossPoint.X, crossPoint.Y, zEnd);
                                }
                            }

                            // The start is tested the same way, against the midpoint computed
                            // before the end was clipped.
                            var startPointValid = GeoMathUtil.PointInPolygon(slotClsObject.StartPoint, panelVtxPointList);
                            if (!startPointValid)
                            {
                                startPointValid = GeoMathUtil.CompareDouble(slotClsObject.StartPoint.X, 0, 0.1) || GeoMathUtil.CompareDouble(slotClsObject.StartPoint.Y, 0, 0.1) ||
                                                 GeoMathUtil.CompareDouble(slotClsObject.StartPoint.X, panel.Length, 0.1) || GeoMathUtil.CompareDouble(slotClsObject.StartPoint.Y, panel.Width, 0.1);
                            }
                            if (!startPointValid)
                            {
                                // Both entries are rewritten because the end clipping above may
                                // have overwritten vtx[0] with the midpoint.
                                vtx[0] = slotClsObject.StartPoint;
                                vtx[1] = midPoint;
                                if (!startPointValid &&
                                    GeoMathUtil.LineIntersect(vtx, panelVtxPointList, ref crossPoint))
                                {
                                    slotClsObject.StartPoint = new Vector3(crossPoint.X, crossPoint.Y, zStart);
                                }
                            }
                        }

                        //如果是非直槽，但有圆角，更新顶点数据
                        if (slotClsObject.OperatePlane == OperatePlaneFlags.Left || slotClsObject.OperatePlane == OperatePlaneFlags.Right)
                        {
                            // Left or Right slots with a corner radius over 0.1 have their vertex
                            // outline rebuilt with rounded corners from the slot as it stands
                            // after clipping.
                            if (slotClsObject.CornerRadius > 0.1)
                            {
                                slotClsObject.Vertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slotClsObject, false);
                            }
                        }

                        // UpdateSlotPoints runs after every shift and clip so it works on the
                        // final end points before the slot is added.
                        CSlotUtil.UpdateSlotPoints(slotClsObject);
                        panel.Slots.Add(slotClsObject);
                        break;
                    }
                case CamObjectType.Milling:
                    {
                        // Millings are rebuilt only when MillingParam exists and FromParamType is
                        // 1; every other milling is shifted in place and the copy is added.
                        var millingClsObject = ((CBaseMilling)camObj);
                        millingClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        millingClsObject.ParentGuIdCode = millingClsObject.GuIdCode;
                        millingClsObject.ParentMainGuIdCode = millingClsObject.GuIdCode;

                        millingClsObject.BindParentCamObj = false;

                        if (millingClsObject.MillingParam != null && millingClsObject.FromParamType == 1)
                        {
                            millingClsObject.MillingParam.MachineId = "";
                            // The pocket milling built from the parameter is added instead of the
                            // copy, and no refV shift is applied on this path.
                            var createMilling = ParamToMilling.GetPocketMillingFromParam(panel, millingClsObject.MillingParam, "");
                            panel.Millings.Add(createMilling);
                            break;
                        }

                        // SIDE_R millings carry their location in SideRCornerParam.Position, so
                        // only that point moves; other millings move each vertex position by refV.
                        if (millingClsObject.FromParamType == (int)SpecalMillingType.SIDE_R)
                        {
                            millingClsObject.SideRCornerParam.Position += new Vector3(refV.X, refV.Y, 0);
                        }
                        else
                        {
                            for (int i = 0; i < millingClsObject.Vertexes.Count; i++)
                            {
                                millingClsObject.Vertexes[i].Position += refV;
                            }
                        }



                        panel.Millings.Add(millingClsObject);
                        break;
                    }
                case CamObjectType.Lamello:
                    {
                        // Only GuIdCode is renewed for a lamello; parent ids and BindParentCamObj
                        // keep the values held by the copy.
                        var lamelloClsObject = ((CBaseLamello)camObj);
                        lamelloClsObject.GuIdCode = Guid.NewGuid().ToString("N");


                        if (lamelloClsObject.ParamSourceObj != null && lamelloClsObject.ParamSourceObj is LamelloParam)
                        {
                            // Machine ids are blanked and MachineListForCreate replaced with an
                            // empty list before the parameter is handed to the builder together
                            // with the new GuIdCode.
                            var lamelloParam = (LamelloParam)lamelloClsObject.ParamSourceObj;
                            lamelloParam.MachineId = "";
                            lamelloParam.MachineListForCreate = new List<LamelloMachineEntity>();
                            lamelloParam.HoleMachineId = "";
                            lamelloParam.ObliqueHoleMachineId = ("");

                            var features = ParamToLamello.GetLamelloFeaturesFromParam(paramStation, panel, lamelloParam, lamelloClsObject.GuIdCode);

                            // The builder returns three lists, lamellos, holes and oblique holes,
                            // each appended to its own panel list; the copy itself is not added.
                            panel.Lamellos.AddRange(features.Item1);
                            panel.Holes.AddRange(features.Item2);
                            panel.ObliqueHoles.AddRange(features.Item3);
                        }
                        else
                        {
                            // Without a LamelloParam source the copy is shifted by refV and added
                            // as is.
                            lamelloClsObject.CenterPoint += new Vector3(refV.X, refV.Y, 0);

                            panel.Lamellos.Add(lamelloClsObject);

                        }
                        break;
                    }
                case CamObjectType.Lock:
                    {
                        var lockClsObject = ((CBaseLock)camObj);
                        lockClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        lockClsObject.ParentGuIdCode = lockClsObject.GuIdCode;
                        lockClsObject.ParentMainGuIdCode = lockClsObject.GuIdCode;



                        // Offsets are shifted only when both XOffset and YOffset are non-zero; a
                        // parameter with XOffset 0 and YOffset 25 keeps both unchanged.
                        if (lockClsObject.ParamObj != null && lockClsObject.ParamObj.XOffset != 0 && lockClsObject.ParamObj.YOffset != 0)
                        {
                            lockClsObject.ParamObj.XOffset += refV.X;
                            lockClsObject.ParamObj.YOffset += refV.Y;
                        }
                        if (lockClsObject.ParamObj != null)
                        {

                            // GetLockFromParam can clear canCreate through the ref argument, in
                            // which case nothing is added for this lock.
                            bool canCreate = true;
                            var createLock = ParamToLock.GetLockFromParam(panel, lockClsObject.ParamObj, lockClsObject, ref canCreate);
                            if (canCreate)
                            {
                                panel.Locks.Add(createLock);
                            }

                        }
                        else
                        {
                            // A lock with no parameter is added as copied, with its new ids but no
                            // shift.
                            panel.Locks.Add(lockClsObject);

                        }
                        break;
                    }
                case CamObjectType.ObliqueHole:
                    {
                        var objectClsObject = ((CBaseObliqueHole)camObj);
                        objectClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        objectClsObject.ParentMainGuIdCode = objectClsObject.GuIdCode;

                        objectClsObject.ParentGuIdCode = objectClsObject.GuIdCode;

                        objectClsObject.BindParentCamObj = false;
                        // Top and bottom centres move by the same refV, so the hole's axis
                        // direction and length are unchanged.
                        objectClsObject.CenterPoint += new Vector3(refV.X, refV.Y, 0);
                        objectClsObject.BottomCenterPoint += new Vector3(refV.X, refV.Y, 0);

                        panel.ObliqueHoles.Add(objectClsObject);

                        break;
                    }
                case CamObjectType.DoorHandle:
                    {
                        var doorHandleClsObject = ((CBaseDoorHandle)camObj);

                        // The four machine ids are blanked, then the handle is rebuilt from its
                        // parameter; the rebuilt object goes to ObjCollection and no refV shift is
                        // applied on this path.
                        doorHandleClsObject.ParamObj.MachineId = "";
                        doorHandleClsObject.ParamObj.NarrowMachineId = "";
                        doorHandleClsObject.ParamObj.WideMachineId = "";
                        doorHandleClsObject.ParamObj.RectInnerSlotMachineId = "";
                        doorHandleClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        doorHandleClsObject.ParentGuIdCode = doorHandleClsObject.GuIdCode;
                        doorHandleClsObject.ParentMainGuIdCode = doorHandleClsObject.GuIdCode;




                        doorHandleClsObject.BindParentCamObj = false;

                      

                        var param = doorHandleClsObject.ParamObj;
                        var dh = ParamToDoorHandle.GetDoorHandleFromParam(panel, param, null);
                        panel.ObjCollection.Add(dh);





                        break;
                    }
                case CamObjectType.DoorHinge:
                    {
                        var doorHingeClsObject = (CBaseDoorHinge)camObj;

                        // The null-conditional Clear tolerates a parameter with no machine list,
                        // while HoleSubMachineId is simply given a fresh empty list.
                        doorHingeClsObject.ParamObj.MachineListForCreate?.Clear();
                        doorHingeClsObject.ParamObj.ParentMachineId = "";
                        doorHingeClsObject.ParamObj.MachineId = "";

                        doorHingeClsObject.ParamObj.BaseMachineId = "";
                        doorHingeClsObject.ParamObj.NormalMachineId = "";
                        doorHingeClsObject.ParamObj.SpecialSlotId = "";
                        doorHingeClsObject.ParamObj.HoleSubMachineId = new List<string>();
                        doorHingeClsObject.ParamObj.SpecialSlotClearEdgeId = "";
                        doorHingeClsObject.ParamObj.NormalPreSlotMachineId = "";
                        doorHingeClsObject.ParamObj.NormalInnerMachineId = "";
                        doorHingeClsObject.ParamObj.NormalFormingMachineId = "";
                        doorHingeClsObject.ParamObj.HideOutMachineId = "";
                        doorHingeClsObject.ParamObj.HideInnerMachineId = "";
                        doorHingeClsObject.ParamObj.HideInner2MachineId = "";
                        


                        doorHingeClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        doorHingeClsObject.ParentMainGuIdCode = doorHingeClsObject.GuIdCode;
                        doorHingeClsObject.ParentGuIdCode = doorHingeClsObject.GuIdCode;

                        var param = doorHingeClsObject.ParamObj;
                        // The hinge builder returns a collection, and all of it is appended to
                        // DoorHinges.
                        var dh = ParamToDoorHinge.GetDoorHingesFromParam(panel, param, null);
                        panel.DoorHinges.AddRange(dh);

                        break;
                    }
                case CamObjectType.DoorGemel:
                    {
                        var doorGemelClsObject = ((CBaseDoorGemel)camObj);

                        // The parameter's GuId is blanked along with the machine ids; the new
                        // GuIdCode is passed to the builder and every gemel it returns is appended
                        // to DoorGemels.
                        doorGemelClsObject.ParamObj.GuId = "";
                        doorGemelClsObject.ParamObj.MachineListForCreate?.Clear();
                        doorGemelClsObject.ParamObj.MachineId = "";
                        doorGemelClsObject.ParamObj.BigHoleMachineId = "";
                        doorGemelClsObject.ParamObj.SmallHole1MachineId = "";
                        doorGemelClsObject.ParamObj.SmallHole2MachineId = "";
                        doorGemelClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        doorGemelClsObject.ParentMainGuIdCode = doorGemelClsObject.GuIdCode;
                        doorGemelClsObject.ParentGuIdCode = doorGemelClsObject.GuIdCode;




                        doorGemelClsObject.BindParentCamObj = false;


                        var param = doorGemelClsObject.ParamObj;

                        panel.DoorGemels.AddRange(ParamToDoorGemel.GetEditDoorGemelFromParamSub(panel, param, null, doorGemelClsObject.GuIdCode));



                        break;
                    }
                case CamObjectType.DoorKeyHole:

                    {
                        var doorGemelClsObject = ((CBaseDoorKeyHole)camObj);

                        doorGemelClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        doorGemelClsObject.ParentMainGuIdCode = doorGemelClsObject.GuIdCode;
                        doorGemelClsObject.ParentGuIdCode = doorGemelClsObject.GuIdCode;






                        doorGemelClsObject.BindParentCamObj = false;


                        // Key holes keep their parameter's ids untouched and are rebuilt from
                        // ParamObj; the builder's result goes to DoorKeyHoles.
                        var param = doorGemelClsObject.ParamObj;
                        var key = ParamToDoorKeyHole.GetEditDoorKeyHoleFromParam(panel, param, null);

                        panel.DoorKeyHoles.Add(key);
                        break;
                    }

                case CamObjectType.DoorCloser:
                    {
                        var doorCloserClsObject = ((CBaseDoorCloser)camObj);

                        doorCloserClsObject.ParamObj.MachineId = "";
                        doorCloserClsObject.ParamObj.OutMachineId = "";
                        doorCloserClsObject.ParamObj.InnerMachineId = "";




                        // Only GuIdCode is renewed for a door closer; parent ids and
                        // BindParentCamObj stay as copied.
                        doorCloserClsObject.GuIdCode = Guid.NewGuid().ToString("N");



                        var param = doorCloserClsObject.ParamObj;
                        // The closer is built by the parameter's own method from the panel and
                        // added to DoorClosers.
                        var cl = param.GetDoorClosersFromParamSub(panel);

                        panel.DoorClosers.Add(cl);



                        break;
                    }

                case CamObjectType.ObliqueSlot:
                    {
                        var objectClsObject = ((CBaseObliqueSlot)camObj);

                        objectClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        objectClsObject.ParentMainGuIdCode = objectClsObject.GuIdCode;
                        objectClsObject.ParentGuIdCode = objectClsObject.GuIdCode;






                        objectClsObject.BindParentCamObj = false;
                        // hasValue stays false when ParamObj is null or generation does not set
                        // it; then the copy itself is added unshifted, so one oblique slot is
                        // added either way.
                        bool hasValue = false;
                        if (objectClsObject.ParamObj != null)
                        {
                            objectClsObject.ParamObj.MachineId = "";

                            var slot = objectClsObject.ParamObj.GetObliqueSlotBasicInfoFromParam(panel,ref hasValue);
                            if (hasValue)
                            {
                                panel.ObliqueSlots.Add(slot);
                            }
                        }

                        if (!hasValue)
                        {
                            panel.ObliqueSlots.Add(objectClsObject);
                        }
                        break;
                    }

                case CamObjectType.DoorHole:
                    {
                        var holeClsObject = ((CBaseDoorHole)camObj);
                        var param = holeClsObject.ParamObj;
                        // Only a CDoorHoleParam gets its machine and milling ids blanked; other
                        // parameter types are passed on unchanged.
                        if(param is CDoorHoleParam temp)
                        {
                            temp.MachineId = "";
                            temp.MillingId = "";
                        }

                        holeClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        holeClsObject.ParentMainGuIdCode = holeClsObject.GuIdCode;
                        holeClsObject.ParentGuIdCode = holeClsObject.GuIdCode;



                        var createObj = ParamToDoorHole.GetDoorHoleFromParam(panel, param, null);

                        // A null result from the builder adds nothing to the panel.
                        if (createObj != null)
                        {
                            panel.ObjCollection.Add(createObj);
                        }
                        break;
                    }

                case CamObjectType.DoorStraightener:
                    {
                        var objectClsObject = ((CBaseDoorStraightener)camObj);
                        objectClsObject.GuIdCode = Guid.NewGuid().ToString("N");


                        objectClsObject.ParamObj.MachineId = "";
                        objectClsObject.ParamObj.SlotMachineId = "";
                        // HoleMachineIds is cleared only when it exists; the rebuilt straightener
                        // goes to ObjCollection.
                        objectClsObject.ParamObj.HoleMachineIds?.Clear();
                        var createObj = ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(panel, objectClsObject.ParamObj, null);
                        panel.ObjCollection.Add(createObj);

                        break;
                    }

                case CamObjectType.DoorComboSlot:
                    {
                        var objectClsObject = ((CBaseUniversalSlot)camObj);
                        // The combo slot keeps the copy's GuIdCode; only MachineId is blanked
                        // before rebuilding.
                        objectClsObject.ParamObj.MachineId = "";
                        var createObj = ParamToUniversalSlot.GetUniversalSlotFromParam(panel, objectClsObject.ParamObj, null);
                        panel.ObjCollection.Add(createObj);

                        break;
                    }

                case CamObjectType.SkeletalLine:
                    {
                        var objectClsObject = ((CBaseSkeletalLine)camObj);
                        objectClsObject.ParamObj.MachineId = "";
                        // MachineIdDic gets a fresh empty dictionary beside the blanked MachineId;
                        // this builder receives the copy as its third argument, unlike the
                        // skeleton board builders, which get null.
                        objectClsObject.ParamObj.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
                        var createObj = ParamToSkeletalLine.GetSkeletalLineFromParam(panel, objectClsObject.ParamObj, objectClsObject);
                        panel.ObjCollection.Add(createObj);

                        break;
                    }

                case CamObjectType.SkeletonDoorBoardT:
                    {
                        var objectClsObject = ((CBaseSkeletonDoorBoardT)camObj);
                        objectClsObject.ParamObj.MachineId = "";
                        objectClsObject.ParamObj.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
                        var createObj = ParamToSkeletonT.GetSkeletonDoorBoardTFromParam(panel, objectClsObject.ParamObj, null);
                        panel.ObjCollection.Add(createObj);

                        break;
                    }

                case CamObjectType.SkeletonDoorBoardL:
                    {
                        var objectClsObject = ((CBaseSkeletonDoorBoardL)camObj);
                        objectClsObject.ParamObj.MachineId = "";
                        objectClsObject.ParamObj.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
                        var createObj = ParamToSkeletalBoardL.GetBoardFromParam(panel, objectClsObject.ParamObj, null);
                        panel.ObjCollection.Add(createObj);

                        break;
                    }

                case CamObjectType.DoorLock:
                    {
                        var doorHandleClsObject = ((CBaseDoorLock)camObj);
                        doorHandleClsObject.ParamObj.MachineId = "";
                        doorHandleClsObject.ParamObj.OutMachineId = "";
                        doorHandleClsObject.ParamObj.InsideMachineId = "";
                        doorHandleClsObject.GuIdCode = Guid.NewGuid().ToString("N");
                        var param = doorHandleClsObject.ParamObj;
                        // The door lock builder returns a list, appended only when it holds at
                        // least one object.
                        var createObjs = ParamToDoorLock.GetDoorLockFromParam(panel, param, null, null);
                        if (createObjs.Count > 0)
                        {
                            panel.ObjCollection.AddRange(createObjs);
                        }

                        break;
                    }

                case CamObjectType.HeavenEarthSide:
                    {
                        var createObj = (CBaseHeavenEarthSide)camObj;
                        // The side and up variants blank the same three id fields and differ only
                        // in the builder called.
                        createObj.ParamObj.MachineId = "";
                        createObj.ParamObj.ShallowMachineId = "";
                        createObj.ParamObj.DeepMachineId = "";

                        createObj.GuIdCode = Guid.NewGuid().ToString("N");
                        var cr = ParamToHeavenEarth.GetHeavenEarthSideFromParam(panel, createObj.ParamObj, null);
                        panel.ObjCollection.Add(cr);
                        break;
                    }
                case CamObjectType.HeavenEarthUp:
                    {
                        var createObj = (CBaseHeavenEarthUp)camObj;
                        createObj.ParamObj.MachineId = "";
                        createObj.ParamObj.ShallowMachineId = "";
                        createObj.ParamObj.DeepMachineId = "";

                        createObj.GuIdCode = Guid.NewGuid().ToString("N");
                        var cr = ParamToHeavenEarth.GetHeavenEarthUpFromParam(panel, createObj.ParamObj, null);
                        panel.ObjCollection.Add(cr);
                        break;
                    }


                case CamObjectType.WindowBlind:
                    {
                        var createObj = (CBaseWindowBlind)camObj;
                        // WindowBlind, WaistDowel, DoorDovetail and TenonJointKnife share one
                        // pattern: blank MachineId, renew GuIdCode, build from ParamObj and add
                        // the result to ObjCollection.
                        createObj.ParamObj.MachineId = "";

                        createObj.GuIdCode = Guid.NewGuid().ToString("N");
                        var cr = ParamToWindowBlind.GetWindowBlindFromParam(panel, createObj.ParamObj, null);
                        panel.ObjCollection.Add(cr);
                        break;
                    }

                case CamObjectType.WaistDowel:
                    {
                        var createObj = (CBaseWaistDowel)camObj;
                        createObj.ParamObj.MachineId = "";

                        createObj.GuIdCode = Guid.NewGuid().ToString("N");
                        var cr = ParamToWaistDowel.GetWaistDowelFromParam(panel, createObj.ParamObj, null);
                        panel.ObjCollection.Add(cr);
                        break;
                    }

                case CamObjectType.DoorDovetail:
                    {
                        var createObj = (BaseDoorDovetail)camObj;
                        createObj.ParamObj.MachineId = "";

                        createObj.GuIdCode = Guid.NewGuid().ToString("N");
                        var cr = ParamToDoorDovetail.GetDoorDovetailFromParam(panel, createObj.ParamObj, null);
                        panel.ObjCollection.Add(cr);
                        break;
                    }

                case CamObjectType.TenonJointKnife:
                    {
                        var createObj = (BaseTenonJointKnife)camObj;
                        createObj.ParamObj.MachineId = "";

                        createObj.GuIdCode = Guid.NewGuid().ToString("N");
                        var cr = ParamToTenonJointKnife.GetTenonJointKnifeFromParam(panel, createObj.ParamObj, null);
                        panel.ObjCollection.Add(cr);
                        break;
                    }

                default:
                    // Any other type is added to ObjCollection as copied, with neither a new id
                    // nor a shift.
                    panel.ObjCollection.Add(camObj);
                    break;
            }
        }
    }
}
