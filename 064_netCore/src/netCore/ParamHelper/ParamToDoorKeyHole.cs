/*
 * Builds a door keyhole machining object from keyhole parameters: a CBaseDoorKeyHole that owns one
 * closed, pocketed CBaseMilling whose outline is the keyhole shape. Both builders work on a deep
 * copy of the parameters. Each first resolves IDs and parent links, then calls GetXYCoor to turn
 * edge distances into panel coordinates, then GetKeyHoleVertexesFromParam to trace the outline
 * around that point, and finally ParamToMilling.GetAndBindMaxMinForMilling on the milling. The
 * copy is stored as ParamObj and gets the keyhole and milling GuIdCode written back into MachineId
 * and MillingMachineId, so a later build from that copy picks up the same IDs.
 */
using netDxf.Entities;
using netDxf;
using System.Collections.Generic;
using System.Linq;
using System;
using netHole;
using netModel.Enum;
using netToolLib;
using netHoleModel;
using netModel.netG;

namespace netCore.ParamHelper
{
    /// <summary>
    /// 门锁钥匙孔参数转钥匙孔工艺
    /// </summary>
    public class ParamToDoorKeyHole
    {
        /// <summary>
        /// 是否已选刀具
        /// </summary>
        /// <returns> true,已选刀具;false,未选刀具</returns>
        public static bool HasSelectedTools(CBaseDoorKeyHole doorKeyHole)
        {
            // A null or empty ToolNo counts as no tool; any other string, even one made only of
            // spaces, counts as selected.
            if (string.IsNullOrEmpty(doorKeyHole.ToolNo))
            {
                return false;
            }
            return true;
        }

        public static bool HasSelectedTools(CDoorKeyHoleParam doorParam)
        {
            // Same rule as the CBaseDoorKeyHole overload, applied to the parameter object's own
            // ToolNo.
            if (string.IsNullOrEmpty(doorParam.ToolNo))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据钥匙孔几何参数获取钥匙孔对象
        /// </summary>
        /// <param name="panel">板件对象</param>
        /// <param name="doorhandleP">钥匙孔对象参数</param>
        /// <param name="baseCamObj">原父铣刷对象</param>
        public static CBaseDoorKeyHole GetDoorKeyHoleFromParam(CBasePanel panel, CDoorKeyHoleParam doorhandleP, BaseCamObject baseCamObj = null)
        {
            CBaseDoorKeyHole doorkehole = new CBaseDoorKeyHole();
            // Every later read and write, including GetXYCoor's coordinate update and the ID
            // write-backs, goes to this DeepCopy result, which is the object stored as ParamObj.
            CDoorKeyHoleParam doorKeyHoleParam = ObjectHelper.DeepCopy(doorhandleP);

            doorkehole.ParamObj = doorKeyHoleParam;
            doorkehole.OperatePlane = doorKeyHoleParam.CurFace;
            // A stored MachineId replaces GuIdCode before the parent IDs are taken from it.
            if (!string.IsNullOrEmpty(doorKeyHoleParam.MachineId))
            {
                doorkehole.GuIdCode = doorKeyHoleParam.MachineId;
            }
            // The keyhole is its own parent; only the main parent ID changes when baseCamObj is
            // given.
            doorkehole.ParentGuIdCode = doorkehole.GuIdCode;
            doorkehole.ParentMainGuIdCode = baseCamObj == null ?
                                            doorkehole.GuIdCode :  //如果父铣刷为空，则父铣刷ID=钥匙孔ID
                                            baseCamObj.GuIdCode;  //如果父铣刷不为空，则父铣刷ID=父铣刷ID
            doorkehole.ToolNo = doorKeyHoleParam.ToolNo;
            doorkehole.MachineStyle = MachineStyleEnum.钥匙孔;
            // The tool goes into ToolsList only when one is set, so an unset tool adds no empty
            // entry.
            if (!string.IsNullOrEmpty(doorKeyHoleParam.ToolNo))
            {
                doorkehole.ToolsList.Add(doorKeyHoleParam.ToolNo);
            }
            // IsProcess drives both flags: false gives IsUnprocessed true and
            // ProcessFlags.Disabled, true gives IsUnprocessed false and ProcessFlags.Processed.
            doorkehole.IsUnprocessed = !doorKeyHoleParam.IsProcess;
            doorkehole.ProcessStatus = doorKeyHoleParam.IsProcess ? ProcessFlags.Processed : ProcessFlags.Disabled;
            // Writing the final GuIdCode back means a rebuild from this ParamObj takes the
            // MachineId branch above and keeps the same keyhole ID.
            doorKeyHoleParam.MachineId = doorkehole.GuIdCode;
            //获取钥匙孔的直线坐标
            GetXYCoor(panel, doorKeyHoleParam);
            // GetXYCoor must run first, because every vertex is placed around XCoor and YCoor,
            // which it has just set from the panel's bounds.
            List<LwPolylineVertex> vertexes = GetKeyHoleVertexesFromParam(doorKeyHoleParam);

            //获取洞口铣刷
            CBaseMilling doorKeyholeM = new CBaseMilling();
            doorKeyholeM.Depth = doorKeyHoleParam.Depth;
            doorKeyholeM.IsClosed = true;
            doorKeyholeM.OperatePlane = doorKeyHoleParam.CurFace;
            doorKeyholeM.Pocket = 1;
            doorKeyholeM.ParentGuIdCode = doorkehole.GuIdCode;  //父部件ID需对应起来
            doorKeyholeM.ParentMainGuIdCode = doorkehole.ParentMainGuIdCode;//父板件ID需对应起来
            doorKeyholeM.ParentSourceType = CamObjectType.钥匙孔;
            doorKeyholeM.MachineStyle = MachineStyleEnum.钥匙孔铣刷;
            doorKeyholeM.BindParentCamObj = true;
            doorKeyholeM.ToolOffset = ToolOffset.NO;
            doorKeyholeM.Vertexes = vertexes;
            doorKeyholeM.ToolNo = doorKeyHoleParam.ToolNo;
            if (!string.IsNullOrEmpty(doorKeyHoleParam.ToolNo))
            {
                doorKeyholeM.ToolsList.Add(doorKeyHoleParam.ToolNo);
            }
            // The milling copies the keyhole's process flags, so both are enabled or disabled
            // together.
            doorKeyholeM.IsUnprocessed = doorkehole.IsUnprocessed;
            doorKeyholeM.ProcessStatus = doorkehole.ProcessStatus;
            // Advance settings are carried over only when baseCamObj is itself a keyhole that has
            // a milling. Any other parent, or none, leaves the new milling's settings as
            // constructed.
            var parentDoor = baseCamObj as CBaseDoorKeyHole;
            if (parentDoor != null && parentDoor.DoorKeyHoleM != null)
            {
                doorKeyholeM.AdvanceSettingEnable = parentDoor.DoorKeyHoleM.AdvanceSettingEnable;
                doorKeyholeM.AdvanceSetting = parentDoor.DoorKeyHoleM.AdvanceSetting;
                doorKeyholeM.AdvanceSettingList = parentDoor.DoorKeyHoleM.AdvanceSettingList;
            }
            // Same ID reuse as for the keyhole: a stored MillingMachineId becomes the milling's
            // GuIdCode. The following line writes the result back unconditionally, so the copy
            // names this milling.
            if (!string.IsNullOrEmpty(doorKeyHoleParam.MillingMachineId))
            {
                doorKeyholeM.GuIdCode = doorKeyHoleParam.MillingMachineId;
            }
            doorKeyHoleParam.MillingMachineId = doorKeyholeM.GuIdCode;
            //计算铣刷的外扩外缩
            ParamToMilling.GetAndBindMaxMinForMilling(doorKeyholeM,panel);
            doorkehole.DoorKeyHoleM = doorKeyholeM;
            return doorkehole;
        }

        /// <summary>
        /// 修改钥匙孔刀路，通过钥匙孔参数转钥匙孔工艺
        /// </summary>
        /// <param name="panel">板件对象</param>
        /// <param name="KeyHoleParam">修改后的钥匙孔参数</param>
        /// <param name="oldkeyhole">原钥匙孔</param>
        public static CBaseDoorKeyHole GetEditDoorKeyHoleFromParam(CBasePanel panel, CDoorKeyHoleParam KeyHoleParam, CBaseDoorKeyHole oldkeyhole = null)
        {
            // Edit counterpart of GetDoorKeyHoleFromParam. IDs and parent links are taken first
            // from oldkeyhole, then from the parameter's stored IDs, and otherwise stay as the new
            // objects' own.
            CBaseDoorKeyHole doorkehole = new CBaseDoorKeyHole();
            CDoorKeyHoleParam doorKeyHoleParam = ObjectHelper.DeepCopy(KeyHoleParam);
            doorkehole.ParamObj = doorKeyHoleParam;
            doorkehole.OperatePlane = doorKeyHoleParam.CurFace;
            doorkehole.ToolNo = doorKeyHoleParam.ToolNo;
            doorkehole.IsUnprocessed = !doorKeyHoleParam.IsProcess;
            doorkehole.ProcessStatus = doorKeyHoleParam.IsProcess ? ProcessFlags.Processed : ProcessFlags.Disabled;
            // Keyhole ID precedence: oldkeyhole's GuIdCode, then MachineId read from KeyHoleParam
            // as passed in, then the new object's own GuIdCode.
            if (oldkeyhole != null)
            {
                doorkehole.GuIdCode = oldkeyhole.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(KeyHoleParam.MachineId))
            {
                doorkehole.GuIdCode = KeyHoleParam.MachineId;
            }
            // Without an old keyhole, the keyhole is its own parent and main parent and is not
            // bound to a parent object.
            if (oldkeyhole != null)
            {
                doorkehole.ParentGuIdCode = oldkeyhole.ParentGuIdCode;
                doorkehole.ParentMainGuIdCode = oldkeyhole.ParentMainGuIdCode;
                doorkehole.BindParentCamObj = oldkeyhole.BindParentCamObj;
            }
            else
            {
                doorkehole.ParentGuIdCode = doorkehole.GuIdCode;
                doorkehole.ParentMainGuIdCode = doorkehole.GuIdCode;
                doorkehole.BindParentCamObj = false;
            }
            doorkehole.MachineStyle = MachineStyleEnum.钥匙孔;
            doorkehole.ToolNo = doorKeyHoleParam.ToolNo;
            //获取钥匙孔的直线坐标
            GetXYCoor(panel, doorKeyHoleParam);
            List<LwPolylineVertex> vertexes = GetKeyHoleVertexesFromParam(doorKeyHoleParam);
            //获取铣刷
            CBaseMilling doorKeyholeM = new CBaseMilling();
            doorKeyholeM.Depth = doorKeyHoleParam.Depth;
            doorKeyholeM.IsClosed = true;
            doorKeyholeM.OperatePlane = doorKeyHoleParam.CurFace;
            doorKeyholeM.Pocket = 1;
            // Milling ID precedence mirrors the keyhole's: the old milling's GuIdCode, then
            // MillingMachineId, then the new milling's own.
            if (oldkeyhole != null && oldkeyhole.DoorKeyHoleM != null)
            {
                doorKeyholeM.GuIdCode = oldkeyhole.DoorKeyHoleM.GuIdCode; //修改铣刷时，需将原来铣刷GUID赋值
            }
            else if (!string.IsNullOrEmpty(doorKeyHoleParam.MillingMachineId))
            {
                doorKeyholeM.GuIdCode = doorKeyHoleParam.MillingMachineId;
            }
            // With an old milling, its binding, parent IDs, source type and advance settings carry
            // over, so the edited milling keeps its place in the existing parent chain. Otherwise
            // it is bound to this keyhole as in the create path.
            if (oldkeyhole != null && oldkeyhole.DoorKeyHoleM != null)
            {
                doorKeyholeM.BindParentCamObj = oldkeyhole.DoorKeyHoleM.BindParentCamObj;
                doorKeyholeM.ParentGuIdCode = oldkeyhole.DoorKeyHoleM.ParentGuIdCode;
                doorKeyholeM.ParentMainGuIdCode = oldkeyhole.DoorKeyHoleM.ParentMainGuIdCode;
                doorKeyholeM.ParentSourceType = oldkeyhole.DoorKeyHoleM.ParentSourceType;
                doorKeyholeM.AdvanceSettingEnable = oldkeyhole.DoorKeyHoleM.AdvanceSettingEnable;
                doorKeyholeM.AdvanceSetting = oldkeyhole.DoorKeyHoleM.AdvanceSetting;
                doorKeyholeM.AdvanceSettingList = oldkeyhole.DoorKeyHoleM.AdvanceSettingList;
            }
            else
            {
                doorKeyholeM.BindParentCamObj = true;
                doorKeyholeM.ParentGuIdCode = doorkehole.ParentGuIdCode;
                doorKeyholeM.ParentMainGuIdCode = doorkehole.ParentMainGuIdCode;
                doorKeyholeM.ParentSourceType = CamObjectType.钥匙孔;
            }
            doorKeyholeM.MachineStyle = MachineStyleEnum.钥匙孔铣刷;
            doorKeyholeM.ToolOffset = ToolOffset.NO;
            doorKeyholeM.Vertexes = vertexes;
            //计算铣刷的外扩外缩
            ParamToMilling.GetAndBindMaxMinForMilling(doorKeyholeM,panel);
            doorKeyholeM.ToolNo = doorKeyHoleParam.ToolNo;
            doorKeyholeM.IsUnprocessed = doorkehole.IsUnprocessed;
            doorKeyholeM.ProcessStatus = doorkehole.ProcessStatus;
            // Both final IDs go into the copy, so a later edit of this ParamObj finds them even
            // when no oldkeyhole is passed.
            doorKeyHoleParam.MachineId = doorkehole.GuIdCode;
            doorKeyHoleParam.MillingMachineId = doorKeyholeM.GuIdCode;
            doorkehole.DoorKeyHoleM = doorKeyholeM;
            return doorkehole;
        }
        /// <summary>
        /// 获取钥匙孔的端点集
        /// </summary>
        public static List<LwPolylineVertex> GetKeyHoleVertexesFromParam(CDoorKeyHoleParam doorHandleParam, bool isformaching = false)
        {
            // Before any rotation, the outline is a big circle centred at (XCoor, YCoor). A
            // straight neck as wide as CircleSmallDiameter leads up from it to a half circle of
            // the small radius, centred DistanceBetweenCircles above.
            double bigRadius = doorHandleParam.CircleGreatDiameter / 2;
            double smallRadius = doorHandleParam.CircleSmallDiameter / 2;
            // Zero radii are raised to 0.1, which keeps every arc's two endpoints apart. For
            // example, CircleSmallDiameter 0 gives smallRadius 0.1.
            if (bigRadius == 0)
            {
                bigRadius = 0.1;
            }
            if (smallRadius == 0)
            {
                smallRadius = 0.1;
            }
            // A bulge is the tangent of a quarter of the arc's included angle, so tan(22.5°) ≈
            // 0.414 makes each segment that carries it a 90° arc. Positive bulges turn
            // counter-clockwise in DXF.
            double Bulge_0h = Math.Tan(22.5 * Math.PI / 180.0);
            // Half-height of the chord where the small circle's sides meet the big circle; needs
            // the big diameter to be at least the small one, otherwise the square root is NaN and
            // every joint vertex becomes NaN. Example: diameters 10 and 6 give bigRadius=5, smallRadius=3, y=4.
            double y = Math.Sqrt(bigRadius * bigRadius - smallRadius * smallRadius);
            Vector2 Ptemp = new Vector2((bigRadius), (0));
            Vector2 Ctemp = new Vector2((smallRadius), (y));
            Vector2 Cptemp = new Vector2(0, 0);
            List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

            // Point1 and Point24 are the same spot, the top of the left neck edge at the small
            // circle's centre height, so the default list starts and ends there. Vertices built
            // without a bulge begin straight segments.
            LwPolylineVertex Point1 = new LwPolylineVertex(doorHandleParam.XCoor - smallRadius, doorHandleParam.YCoor + doorHandleParam.DistanceBetweenCircles);
            // The bulge is tan of a quarter of the angle between (bigRadius,0) and (smallRadius,y), so the arc from
            // the joint down round the big circle spans the big circle's part outside the neck.
            // With bigRadius=5, smallRadius=3, y=4 that angle is about 53.13°, giving a bulge near 0.236.
            LwPolylineVertex Point1_Reference = new LwPolylineVertex(doorHandleParam.XCoor - smallRadius, doorHandleParam.YCoor + y, Math.Tan(Vector2.AngleBetween(Ptemp - Cptemp, Ctemp - Cptemp) / 4));
            // Point5, Point9 and Point13 are the left, bottom and right ends of the big circle,
            // joined by two quarter arcs. Point13's bulge then runs the mirror of the left joint
            // arc up to the right joint.
            LwPolylineVertex Point5 = new LwPolylineVertex(doorHandleParam.XCoor - bigRadius, doorHandleParam.YCoor, Bulge_0h);
            LwPolylineVertex Point9 = new LwPolylineVertex(doorHandleParam.XCoor, doorHandleParam.YCoor - bigRadius, Bulge_0h);
            LwPolylineVertex Point13 = new LwPolylineVertex(doorHandleParam.XCoor + bigRadius, doorHandleParam.YCoor, Math.Tan(Vector2.AngleBetween(Ptemp - Cptemp, Ctemp - Cptemp) / 4));
            // From the right joint, a straight segment climbs the neck to Point17, and two quarter
            // arcs cross the small circle's top. Example: centre (100,100), diameters 10 and 6,
            // distance 20 gives (103,104), (103,120), (100,123), (97,120).
            LwPolylineVertex Point13_Reference = new LwPolylineVertex(doorHandleParam.XCoor + smallRadius, doorHandleParam.YCoor + y);
            LwPolylineVertex Point17 = new LwPolylineVertex(doorHandleParam.XCoor + smallRadius, doorHandleParam.YCoor + doorHandleParam.DistanceBetweenCircles, Bulge_0h);
            LwPolylineVertex Point21 = new LwPolylineVertex(doorHandleParam.XCoor, doorHandleParam.YCoor + doorHandleParam.DistanceBetweenCircles + smallRadius, Bulge_0h);
            LwPolylineVertex Point24 = new LwPolylineVertex(doorHandleParam.XCoor - smallRadius, doorHandleParam.YCoor + doorHandleParam.DistanceBetweenCircles);
            //酷家乐加工数据预览算法有问题，需进行反相处理，确保预览结果与实际加工一致
            if (doorHandleParam.PlacementDirection == 1)
            {
                //默认0度，往右旋转90度
                Point1 = RoteChangePoint(Point1, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                // Every vertex, joints included, turns by the same angle about the big circle's
                // centre. RoteChangePoint turns clockwise: at 90° it maps (rx, ry+1) to (rx+1,
                // ry), so PlacementDirection 1 points the small end right. Values 2 and 3 give
                // 180° and 270°, and any other value leaves it pointing up.
                Point1_Reference = RoteChangePoint(Point1_Reference, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                // RoteChangePoint keeps each bulge. A rotation does not reverse arc direction, so
                // the bulges stay valid after turning.
                Point5 = RoteChangePoint(Point5, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                Point9 = RoteChangePoint(Point9, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                Point13 = RoteChangePoint(Point13, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                Point13_Reference = RoteChangePoint(Point13_Reference, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                Point17 = RoteChangePoint(Point17, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                Point21 = RoteChangePoint(Point21, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                Point24 = RoteChangePoint(Point24, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
            }
            else if (doorHandleParam.PlacementDirection == 2)
            {
                //默认0度，往下右旋转180度
                Point1 = RoteChangePoint(Point1, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                Point1_Reference = RoteChangePoint(Point1_Reference, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                Point5 = RoteChangePoint(Point5, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                Point9 = RoteChangePoint(Point9, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                Point13 = RoteChangePoint(Point13, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                Point13_Reference = RoteChangePoint(Point13_Reference, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                Point17 = RoteChangePoint(Point17, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                Point21 = RoteChangePoint(Point21, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                Point24 = RoteChangePoint(Point24, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
            }
            else if (doorHandleParam.PlacementDirection == 3)
            {
                //默认0度，往左旋转270度
                Point1 = RoteChangePoint(Point1, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                Point1_Reference = RoteChangePoint(Point1_Reference, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                Point5 = RoteChangePoint(Point5, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                Point9 = RoteChangePoint(Point9, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                Point13 = RoteChangePoint(Point13, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                Point13_Reference = RoteChangePoint(Point13_Reference, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                Point17 = RoteChangePoint(Point17, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                Point21 = RoteChangePoint(Point21, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                Point24 = RoteChangePoint(Point24, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
            }
            // The machining order starts at Point5 on the big circle and skips Point1, because
            // Point24 lies on the same spot. It ends with a fresh copy of Point5 so the path
            // returns to its start; the default order starts at the neck top instead.
            if (isformaching)
            {
                Vertexes.Add(Point5);
                Vertexes.Add(Point9);
                Vertexes.Add(Point13);
                Vertexes.Add(Point13_Reference);
                Vertexes.Add(Point17);
                Vertexes.Add(Point21);
                Vertexes.Add(Point24);
                Vertexes.Add(Point1_Reference);
                Vertexes.Add(new LwPolylineVertex(Point5.Position.X, Point5.Position.Y, Point5.Bulge));

            }
            else{            
            Vertexes.Add(Point1);
            Vertexes.Add(Point1_Reference);
            Vertexes.Add(Point5);
            Vertexes.Add(Point9);
            Vertexes.Add(Point13);
            Vertexes.Add(Point13_Reference);
            Vertexes.Add(Point17);
            Vertexes.Add(Point21);
            Vertexes.Add(Point24);
            }
            return Vertexes;
        }

        /// <summary>
        /// 获取钥匙孔的端点集(合并大小孔)
        /// </summary>
        public static List<LwPolylineVertex> GetKeyHoleVertexesFromParamBig(CDoorKeyHoleParam doorHandleParam, bool isformaching = false)
        {
            // Outline of the big circle alone: four 90° counter-clockwise arcs from its left end,
            // plus a closing copy of the first vertex, with neither neck nor small circle.
            // Example: diameter 10 at (100,100) gives (95,100), (100,95), (105,100), (100,105),
            // (95,100).
            double radius = doorHandleParam.CircleGreatDiameter / 2;

            // A zero diameter falls back to radius 0.1, as in the keyhole outline.
            if (radius == 0)
            {
                radius = 0.1;
            }
            double Bulge_0h = Math.Tan(22.5 * Math.PI / 180.0);
            List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

            LwPolylineVertex point1 = new LwPolylineVertex(doorHandleParam.XCoor - radius, doorHandleParam.YCoor, Bulge_0h);
            LwPolylineVertex point2 = new LwPolylineVertex(doorHandleParam.XCoor, doorHandleParam.YCoor - radius, Bulge_0h);
            LwPolylineVertex point3 = new LwPolylineVertex(doorHandleParam.XCoor + radius, doorHandleParam.YCoor, Bulge_0h);
            LwPolylineVertex point4 = new LwPolylineVertex(doorHandleParam.XCoor, doorHandleParam.YCoor + radius, Bulge_0h);
            //酷家乐加工数据预览算法有问题，需进行反相处理，确保预览结果与实际加工一致
            if (doorHandleParam.PlacementDirection == 1)
            {
                //默认0度，往右旋转90度
                point2 = RoteChangePoint(point2, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                // Each rotated point stays on the same circle and keeps its bulge, so rotation
                // here only moves where the circle's path starts.
                point3 = RoteChangePoint(point3, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                point4 = RoteChangePoint(point4, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
                point1 = RoteChangePoint(point1, doorHandleParam.XCoor, doorHandleParam.YCoor, 90);
            }
            else if (doorHandleParam.PlacementDirection == 2)
            {
                //默认0度，往下右旋转180度
                point2 = RoteChangePoint(point2, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                point3 = RoteChangePoint(point3, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                point4 = RoteChangePoint(point4, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
                point1 = RoteChangePoint(point1, doorHandleParam.XCoor, doorHandleParam.YCoor, 180);
            }
            else if (doorHandleParam.PlacementDirection == 3)
            {
                //默认0度，往左旋转270度
                point2 = RoteChangePoint(point2, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                point3 = RoteChangePoint(point3, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                point4 = RoteChangePoint(point4, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
                point1 = RoteChangePoint(point1, doorHandleParam.XCoor, doorHandleParam.YCoor, 270);
            }

            Vertexes.Add(point1);
            Vertexes.Add(point2);
            Vertexes.Add(point3);
            Vertexes.Add(point4);
            // The closing vertex is built after rotation, so it copies point1's rotated position
            // and bulge.
            Vertexes.Add(new LwPolylineVertex(point1.Position.X, point1.Position.Y, point1.Bulge));
            return Vertexes;
        }


        /// <summary>
        /// 获取钥匙孔的直线坐标
        /// </summary>
        /// <param name="panel">板件</param>
        /// <param name="doorHandleParam">钥匙孔参数</param>
        private static void GetXYCoor(CBasePanel panel, CDoorKeyHoleParam doorHandleParam)
        {
            //示例：线1：按正向竖着切，箭头朝右，选左面定位边,X和Y轴的左缩进坐标就完了
            if (doorHandleParam.Direction == OperatePlaneFlags.Down && doorHandleParam.ArrowFace == OperatePlaneFlags.Right)
            {
                // A Down or Up Direction measures DistanceY from the panel's bottom or top edge.
                // ArrowFace Right or Left measures DistanceX from its left or right edge. Example:
                // a panel spanning X 0..600 and Y 0..2000, with DistanceX 50 and DistanceY 1000,
                // gives (50,1000) here and (550,1000) for Up with Left.
                doorHandleParam.XCoor = panel.Vertexes.Min(o => o.Position.X) + doorHandleParam.DistanceX;
                doorHandleParam.YCoor = panel.Vertexes.Min(o => o.Position.Y) + doorHandleParam.DistanceY;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Down && doorHandleParam.ArrowFace == OperatePlaneFlags.Left)
            {
                // Min and Max over an empty panel.Vertexes throw InvalidOperationException, so a
                // panel with no outline vertices fails here.
                doorHandleParam.XCoor = panel.Vertexes.Max(o => o.Position.X) - doorHandleParam.DistanceX;
                doorHandleParam.YCoor = panel.Vertexes.Min(o => o.Position.Y) + doorHandleParam.DistanceY;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Up && doorHandleParam.ArrowFace == OperatePlaneFlags.Right)
            {
                doorHandleParam.XCoor = panel.Vertexes.Min(o => o.Position.X) + doorHandleParam.DistanceX;
                doorHandleParam.YCoor = panel.Vertexes.Max(o => o.Position.Y) - doorHandleParam.DistanceY;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Up && doorHandleParam.ArrowFace == OperatePlaneFlags.Left)
            {
                doorHandleParam.XCoor = panel.Vertexes.Max(o => o.Position.X) - doorHandleParam.DistanceX;
                doorHandleParam.YCoor = panel.Vertexes.Max(o => o.Position.Y) - doorHandleParam.DistanceY;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Left && doorHandleParam.ArrowFace == OperatePlaneFlags.Up)
            {
                // With a Left or Right Direction, the distances swap axes. DistanceY is measured
                // from the left or right edge, and DistanceX from the bottom edge (ArrowFace Up)
                // or the top edge (ArrowFace Down).
                doorHandleParam.XCoor = panel.Vertexes.Min(o => o.Position.X) + doorHandleParam.DistanceY;
                doorHandleParam.YCoor = panel.Vertexes.Min(o => o.Position.Y) + doorHandleParam.DistanceX;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Left && doorHandleParam.ArrowFace == OperatePlaneFlags.Down)
            {
                doorHandleParam.XCoor = panel.Vertexes.Min(o => o.Position.X) + doorHandleParam.DistanceY;
                doorHandleParam.YCoor = panel.Vertexes.Max(o => o.Position.Y) - doorHandleParam.DistanceX;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Right && doorHandleParam.ArrowFace == OperatePlaneFlags.Up)
            {
                doorHandleParam.XCoor = panel.Vertexes.Max(o => o.Position.X) - doorHandleParam.DistanceY;
                doorHandleParam.YCoor = panel.Vertexes.Min(o => o.Position.Y) + doorHandleParam.DistanceX;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Right && doorHandleParam.ArrowFace == OperatePlaneFlags.Down)
            {
                // Any Direction and ArrowFace pair not listed in these eight branches leaves XCoor
                // and YCoor as the parameters already held them.
                doorHandleParam.XCoor = panel.Vertexes.Max(o => o.Position.X) - doorHandleParam.DistanceY;
                doorHandleParam.YCoor = panel.Vertexes.Max(o => o.Position.Y) - doorHandleParam.DistanceX;
            }
        }

        /// <summary>
        /// 根据旋转中心，角度调整位置
        /// </summary>
        private static LwPolylineVertex RoteChangePoint(LwPolylineVertex point, double rx, double ry, double angle)
        {
            //x' =(x- rx)cos(θ) + (y - ry)sin(θ) + rx ;
            //y' =(y - ry)cos(θ) - (x - rx)sin(θ) + ry ;
            return new LwPolylineVertex((point.Position.X - rx) * Math.Cos(Math.PI * angle / 180) + (point.Position.Y - ry) * Math.Sin(Math.PI * angle / 180) + rx,
                                        (point.Position.Y - ry) * Math.Cos(Math.PI * angle / 180) - (point.Position.X - rx) * Math.Sin(Math.PI * angle / 180) + ry, point.Bulge);
        }
    }
}
