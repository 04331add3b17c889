/*
 * Turns a door-hole parameter object from a dialog into a CBaseDoorHole machining object placed on
 * a panel. GetDoorHoleFromParam deep-copies the parameters and carries over identity from an
 * existing hole when one is given. It then gets the hole center from GetCenterForDoorHole and
 * derives a bounding box from the face. When a 3D line vertex is selected, it re-anchors the
 * center on the panel's 3D outline through GetCenterAndDistanceFrom3D, which writes the face
 * distances back into the copy. Finally it builds outline and corner vertices: Top/Bottom holes
 * use a special-slot position object through GetVertexesFromBackSide, and side faces use a rounded
 * rectangle in the face plane plus corners extruded by the depth.
 */
using netCore.MachinePoints;
using netCore.MachinePoints.SpecialSlot;
using netCore.netMap;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;

namespace netCore.ParamHelper
{
    public class ParamToDoorHole
    {
        /// <summary>
        /// Dialog 或Dialogcoldbase 通过此函数获取xDialog面板上的Param参数，和dialogcoldBase指的基孔，坐标面板信息，然后转换成孔对象
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="doorHolePSource"></param>
        /// <param name="coldBaseDoorHole"></param>
        /// <returns></returns>
        public static CBaseDoorHole GetDoorHoleFromParam(CBasePanel panel, BaseParam3D doorHolePSource, CBaseDoorHole coldBaseDoorHole = null)
        {
            // Returned as is when the source is not a CDoorHoleParam, so the caller then gets a
            // default hole with none of the fields below assigned.
            CBaseDoorHole doorHole = new CBaseDoorHole();
            double curMinPosX = panel.MinX;
            double curMinPosY = panel.MinY;
            double curMaxPosX = panel.MaxX;
            double curMaxPosY = panel.MaxY;
            // Panel thickness is the Z of the Bottom face in GetCenterForDoorHole; the Top face
            // sits at Z 0.
            double holeZDepth = panel.Thickness;
            if (doorHolePSource is CDoorHoleParam hole)
            {
                // Working on a deep copy leaves the caller's dialog parameter untouched;
                // MachineId, MillingId, CenterVectorMapXY and the distance fields written by
                // GetCenterAndDistanceFrom3D all land only in the copy, which is attached as
                // ParamObj at the end.
                CDoorHoleParam curHoleParaam = ObjectHelper.DeepCopy(hole);
                // When an existing hole is rebuilt, its GuIdCode and dust cover flag are kept so
                // the new object keeps the same identity; otherwise the parameter's MachineId is
                // used if it is non-empty, and if neither applies GuIdCode keeps the default of a
                // new CBaseDoorHole.
                if (coldBaseDoorHole != null)
                {
                    doorHole.GuIdCode = coldBaseDoorHole.GuIdCode;
                    doorHole.DustCoverDisabled = coldBaseDoorHole.DustCoverDisabled;
                }
                else
                {
                    if (!string.IsNullOrEmpty(curHoleParaam.MachineId))
                        doorHole.GuIdCode = curHoleParaam.MachineId;
                }
                // The existing hole's MillingId replaces the copy's only when that hole carries a
                // CDoorHoleParam with a non-empty MillingId.
                if (coldBaseDoorHole != null && coldBaseDoorHole.ParamObj != null)
                {
                    CDoorHoleParam baseParam = coldBaseDoorHole.ParamObj as CDoorHoleParam;
                    if (baseParam != null && !string.IsNullOrEmpty(baseParam.MillingId))
                    {
                        curHoleParaam.MillingId = baseParam.MillingId;
                    }
                }
                // Written back so the parameter copy and the hole always report the same id.
                curHoleParaam.MachineId = doorHole.GuIdCode;
                doorHole.OperatePlane = curHoleParaam.CurFace;
                // The center is measured against the real panel extents; Z is the face plane for
                // Top/Bottom, and Y or X is the face plane for the side faces.
                Vector3 center = GetCenterForDoorHole(curHoleParaam, holeZDepth, curMaxPosX,
                    curMinPosX, curMaxPosY, curMinPosY);
                doorHole.MachineStyle = MachineStyleEnum.DoorHole;
                // The hole is its own parent: both the main and the direct parent id equal its own
                // GuIdCode.
                doorHole.ParentMainGuIdCode = doorHole.GuIdCode;
                doorHole.ParentGuIdCode = doorHole.GuIdCode;
                doorHole.ParentSourceType = CamObjectType.DoorHoleKindHC;
                doorHole.MachineStyle = MachineStyleEnum.DoorHole;

                // Half extents are clamped to at least the corner radius, so Length 10 with Radius
                // 8 gives halfLength 8 rather than 5, and the box is never narrower than a full
                // rounded end.
                double halfLength = curHoleParaam.Length * 0.5;
                double halfWidth = curHoleParaam.Width * 0.5;
                double rRadius = curHoleParaam.Radius;

                if (halfLength < rRadius) halfLength = rRadius;
                if (halfWidth < rRadius) halfWidth = rRadius;

                #region<MinMax>
                // Top/Bottom boxes span length along X and width along Y around the center.
                // Side-face boxes run Depth into the panel from the face: Left goes +Y from the
                // center, Right goes −Y, Front goes +X and Rear goes −X, with length on the other
                // horizontal axis. For example, a Left face at panelMinY 0 with Depth 12 gives
                // YMin 0 and YMax 12.
                if (curHoleParaam.CurFace == OperatePlaneFlags.Top || curHoleParaam.CurFace == OperatePlaneFlags.Bottom)
                {
                    doorHole.YMax = center.Y + halfWidth; doorHole.YMin = center.Y - halfWidth;
                    doorHole.XMax = center.X + halfLength; doorHole.XMin = center.X - halfLength;

                }
                else if (curHoleParaam.CurFace == OperatePlaneFlags.Left)
                {
                    doorHole.YMin = center.Y;
                    doorHole.YMax = center.Y + curHoleParaam.Depth;
                    doorHole.XMax = center.X + halfLength; doorHole.XMin = center.X - halfLength;
                }
                else if (curHoleParaam.CurFace == OperatePlaneFlags.Right)
                {
                    doorHole.YMin = center.Y - curHoleParaam.Depth;
                    doorHole.YMax = center.Y;
                    doorHole.XMax = center.X + halfLength; doorHole.XMin = center.X - halfLength;
                }
                else if (curHoleParaam.CurFace == OperatePlaneFlags.Front)
                {
                    doorHole.XMin = center.X;
                    doorHole.XMax = center.X + curHoleParaam.Depth;
                    doorHole.YMax = center.Y + halfLength; doorHole.YMin = center.Y - halfLength;
                }
                else if (curHoleParaam.CurFace == OperatePlaneFlags.Rear)
                {
                    doorHole.XMin = center.X - curHoleParaam.Depth; doorHole.XMax = center.X;
                    doorHole.YMax = center.Y + halfLength; doorHole.YMin = center.Y - halfLength;
                }
                #endregion

                // Default map center; it is replaced below only when the 3D intersection succeeds,
                // and the bounding box above keeps the face-based center either way.
                curHoleParaam.CenterVectorMapXY = center;

                // Both the line-vertex selection and the panel's 3D outline are required. The
                // intersection is found from the tangent direction, vertex index and tangent
                // distance, and a null result keeps the face-based center. Item1 is the
                // intersection point and Item2 the normal; the stored BaseCenterInSolid supplies X
                // and Y for the map center, with Z set to 0.
                if (curHoleParaam.SelectLineVertexInfo != null && panel.DxfInfoForPanel3D != null)
                {
                    var InterVector = LineHelper.GetInterPointFor3D(panel.DxfInfoForPanel3D, curHoleParaam.SelectLineVertexInfo.TangentDirection, curHoleParaam.SelectLineVertexInfo.SelectLineVertexIndex, curHoleParaam.SelectLineVertexInfo.TangentDistance);
                    if (InterVector != null)
                    {
                        GetCenterAndDistanceFrom3D(curHoleParaam, panel, InterVector.Item1, InterVector.Item2);
                        curHoleParaam.CenterVectorMapXY = new Vector3(curHoleParaam.SelectLineVertexInfo.BaseCenterInSolid.X, curHoleParaam.SelectLineVertexInfo.BaseCenterInSolid.Y, 0);
                    }
                }
                doorHole.ToolNo = curHoleParaam.ToolNo;
                // Simplified panel carrying only the dimensions and extents, handed to the vertex
                // builders below.
                PanelSimpleForRotate tempPanel = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                // Filled only for side faces, so for Top/Bottom holes MainPoints and Points end up
                // as empty lists.
                List<Vector3> vertexes = new List<Vector3>();

                List<Vector3> points = new List<Vector3>();

                doorHole.DicVertexesForShow = new Dictionary<MachineStyleEnum, Tuple<double, List<LwPolylineVertex>>>();
                // Top/Bottom outlines are delegated to the special-slot position object, with the
                // hole's Direction passed as the target face.
                if (doorHole.OperatePlane == OperatePlaneFlags.Bottom || doorHole.OperatePlane == OperatePlaneFlags.Top)
                {
                    Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> backSideOutline = ParamToDoorHole.GetVertexesFromBackSide(tempPanel, curHoleParaam, MachineStyleEnum.DoorHole, SpacialSlotViewVertexType.BackSide, targetFace: curHoleParaam.Direction);


                    doorHole.Vertexes.AddRange(backSideOutline.Item2);
                    // The display entry uses doorHole.Depth, which is never set from the parameters in
                    // this method.
                    doorHole.DicVertexesForShow.Add(MachineStyleEnum.DoorHole, new Tuple<double, List<LwPolylineVertex>>(doorHole.Depth, backSideOutline.Item2));
                }

                else
                {
                    // Recomputed from tempPanel, which holds the same extents as panel, so
                    // simpleCenter matches center.
                    Vector3 simpleCenter = GetCenterForDoorHole(curHoleParaam, tempPanel.Thickness, tempPanel.MaxX,
                    tempPanel.MinX, tempPanel.MaxY, tempPanel.MinY);
                    double outlineLength = curHoleParaam.Length;
                    double outlineWidth = curHoleParaam.Width;
                    // Side faces are drawn in a 2D plane: Left/Right use (X, Z) and Front/Rear use
                    // (Y, Z) as plane coordinates. The outline uses the full Length and Width with
                    // the unclamped Radius.
                    Vector3 planeCenter = new Vector3(simpleCenter.X, simpleCenter.Z, 0);
                    if (curHoleParaam.CurFace == OperatePlaneFlags.Front ||
                        curHoleParaam.CurFace == OperatePlaneFlags.Rear)
                    {
                        planeCenter = new Vector3(simpleCenter.Y, simpleCenter.Z, 0);
                    }
                    var curverList = LineHelper.GetLwPolylineVertex(outlineLength, outlineWidth, rRadius,
                        planeCenter);

                    doorHole.Vertexes.AddRange(curverList);
                    doorHole.DicVertexesForShow.Add(MachineStyleEnum.DoorHole, new Tuple<double, List<LwPolylineVertex>>(doorHole.Depth, curverList));

                    #region Calpoints
                    // The polyline is flattened to points and each 2D point is lifted back onto
                    // the face. For Front/Rear the plane X becomes Y and the plane Y becomes Z,
                    // with X fixed at the center. For Left/Right the plane X stays X and the plane
                    // Y becomes Z, with Y fixed. For example, a Left face centered at (100, 0, 9)
                    // maps plane point (95, 4) to (95, 0, 4).
                    var pointsList = GeoMapHelper.LwPolylineToPolyline(curverList, true, true);

                    for (int i = 0; i < pointsList.Count; i++)
                    {
                        if (curHoleParaam.CurFace == OperatePlaneFlags.Front || curHoleParaam.CurFace == OperatePlaneFlags.Rear)
                        {
                            pointsList[i] = new Vector3(simpleCenter.X, pointsList[i].X, pointsList[i].Y);

                        }
                        else
                        {
                            pointsList[i] = new Vector3(pointsList[i].X, simpleCenter.Y, pointsList[i].Y);
                        }
                    }
                    points.AddRange(pointsList);

                    // The four corners ignore the radius. Half the length lies along X for
                    // Left/Right or along Y for Front/Rear, and half the width lies along Z. For
                    // example, a center of (100, 0, 9) with Length 40 and Width 10 gives corners
                    // at X 80..120 and Z 4..14.
                    double curXLength = curHoleParaam.Length * 0.5; double curYWidth = curHoleParaam.Width * 0.5; double curZDepth = curHoleParaam.Depth;
                    List<Vector3> corners = new List<Vector3>();
                    if (curHoleParaam.CurFace == OperatePlaneFlags.Left || curHoleParaam.CurFace == OperatePlaneFlags.Right)
                    {
                        Vector3 v1, v2, v3, v4;
                        v1 = new Vector3(simpleCenter.X - curXLength, simpleCenter.Y, simpleCenter.Z - curYWidth);
                        v2 = new Vector3(simpleCenter.X + curXLength, simpleCenter.Y, simpleCenter.Z - curYWidth);
                        v3 = new Vector3(simpleCenter.X + curXLength, simpleCenter.Y, simpleCenter.Z + curYWidth);
                        v4 = new Vector3(simpleCenter.X - curXLength, simpleCenter.Y, simpleCenter.Z + curYWidth);
                        corners.Add(v1);
                        corners.Add(v2);
                        corners.Add(v3);
                        corners.Add(v4);
                    }
                    else if (curHoleParaam.CurFace == OperatePlaneFlags.Front || curHoleParaam.CurFace == OperatePlaneFlags.Rear)
                    {
                        Vector3 v1, v2, v3, v4;
                        v1 = new Vector3(simpleCenter.X, simpleCenter.Y - curXLength, simpleCenter.Z - curYWidth);
                        v2 = new Vector3(simpleCenter.X, simpleCenter.Y + curXLength, simpleCenter.Z - curYWidth);
                        v3 = new Vector3(simpleCenter.X, simpleCenter.Y + curXLength, simpleCenter.Z + curYWidth);
                        v4 = new Vector3(simpleCenter.X, simpleCenter.Y - curXLength, simpleCenter.Z + curYWidth);
                        corners.Add(v1);
                        corners.Add(v2);
                        corners.Add(v3);
                        corners.Add(v4);
                    }
                    // Each corner is followed by a copy pushed Depth into the panel, in the same
                    // direction as the bounding box above, giving eight points that alternate
                    // between face and floor. Top/Bottom never reach this switch, and the default
                    // case adds nothing.
                    switch (curHoleParaam.CurFace)
                    {
                        case OperatePlaneFlags.Left:
                            foreach (var corner in corners)
                            {
                                vertexes.Add(corner);
                                vertexes.Add(new Vector3(corner.X, corner.Y + curZDepth, corner.Z));
                            }
                            break;
                        case OperatePlaneFlags.Right:
                            foreach (var corner in corners)
                            {
                                vertexes.Add(corner);
                                vertexes.Add(new Vector3(corner.X, corner.Y - curZDepth, corner.Z));
                            }
                            break;
                        case OperatePlaneFlags.Front:
                            foreach (var corner in corners)
                            {
                                vertexes.Add(corner);
                                vertexes.Add(new Vector3(corner.X + curZDepth, corner.Y, corner.Z));
                            }
                            break;
                        case OperatePlaneFlags.Rear:
                            foreach (var corner in corners)
                            {
                                vertexes.Add(corner);
                                vertexes.Add(new Vector3(corner.X - curZDepth, corner.Y, corner.Z));
                            }
                            break;
                        default:
                            break;
                    }
                    #endregion
                }


                doorHole.MainPoints = vertexes;

                doorHole.Points = points;



                // Both flags are derived from the copy's IsProcess: IsUnprocessed is its inverse,
                // and ProcessStatus is chosen from the same value.
                doorHole.IsUnprocessed = !curHoleParaam.IsProcess;
                doorHole.ProcessStatus = curHoleParaam.IsProcess ? ProcessFlags.Unprocessed : ProcessFlags.NoProcessed;
                // The modified copy, not the caller's parameter object, is attached to the hole.
                doorHole.ParamObj = curHoleParaam;
            }
            return doorHole;
        }

        /// <summary>
        /// 通过参数好面板信息获取顶点
        /// </summary>
        /// <param name="tempPanel"></param>
        /// <param name="tempParam"></param>
        /// <param name="styleEnum"></param>
        /// <param name="VertexType"></param>
        /// <param name="targetFace"></param>
        /// <returns></returns>
        public static Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, Object tempParam, MachineStyleEnum styleEnum, SpacialSlotViewVertexType VertexType = SpacialSlotViewVertexType.PanelParam, OperatePlaneFlags targetFace = OperatePlaneFlags.Right)
        {

            // Always uses the SaoBiao special-slot position, whatever styleEnum is passed. Because
            // the parameter is assigned through dynamic, the conversion to ParamSource's type is
            // bound at run time, and a type with no such conversion throws there instead of
            // failing to compile.
            BaseSpecialSlotPos spPos = SpecialPosFactory.GetSpecialSlotPos(SpecialSlotEnum.SaoBiao);
            spPos.ParamSource = (dynamic)tempParam;
            spPos.machineStyle = styleEnum;
            spPos.panelSimple = tempPanel;
            // The returned tuple is produced entirely by the slot position; GetDoorHoleFromParam
            // uses only Item2, the outline vertices.
            return spPos.GetVertexesFromParam(VertexType, targetFace: targetFace);
        }
        /// <summary>
        /// Does nothing when there is no selection info or the intersection is NaN. With AxisInXOrY
        /// 1, the intersection gives Y and Z and the normal lies in YZ; with 2, it gives X and Z
        /// and the normal lies in XZ. Any other value stores the origin with a NaN normal. Only for
        /// the Bottom face is the remaining coordinate set from DistanceXOrY, measured from the
        /// Direction side and falling back to ArrowFace; otherwise that coordinate stays 0.
        /// </summary>
        public static void GetCenterAndDistanceFrom3D(CDoorHoleParam EditHoleParam, CBasePanel CurPanel, Vector2 InterVector, Vector2 center2Normal)
        {
            if (EditHoleParam.SelectLineVertexInfo != null && !Vector2.IsNaN(InterVector))
            {
                double dis = EditHoleParam.DistanceXOrY;
                Vector3 curCentVec = new Vector3();
                Vector3 centerNormal = Vector3.NaN;
                if (EditHoleParam.AxisInXOrY == 1)
                {
                    curCentVec.Y = InterVector.X;
                    curCentVec.Z = InterVector.Y;
                    centerNormal = new Vector3(0, center2Normal.X, center2Normal.Y);
                    if (EditHoleParam.CurFace == OperatePlaneFlags.Bottom)
                    {
                        if (EditHoleParam.Direction == OperatePlaneFlags.Front)
                        {
                            curCentVec.X = CurPanel.MinX + dis;
                        }
                        else if (EditHoleParam.Direction == OperatePlaneFlags.Rear)
                        {
                            curCentVec.X = CurPanel.MaxX - dis;
                        }
                        else if (EditHoleParam.ArrowFace == OperatePlaneFlags.Front)
                        {
                            curCentVec.X = CurPanel.MinX + dis;
                        }
                        else if (EditHoleParam.ArrowFace == OperatePlaneFlags.Rear)
                        {
                            curCentVec.X = CurPanel.MaxX - dis;
                        }
                    }
                }
                else if (EditHoleParam.AxisInXOrY == 2)
                {
                    curCentVec.X = InterVector.X;
                    curCentVec.Z = InterVector.Y;
                    centerNormal = new Vector3(center2Normal.X, 0, center2Normal.Y);
                    if (EditHoleParam.CurFace == OperatePlaneFlags.Bottom)
                    {
                        if (EditHoleParam.Direction == OperatePlaneFlags.Left)
                        {
                            curCentVec.Y = CurPanel.MinY + dis;
                        }
                        else if (EditHoleParam.Direction == OperatePlaneFlags.Right)
                        {
                            curCentVec.Y = CurPanel.MaxY - dis;
                        }
                        else if (EditHoleParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            curCentVec.Y = CurPanel.MinY + dis;
                        }
                        else if (EditHoleParam.ArrowFace == OperatePlaneFlags.Right)
                        {
                            curCentVec.Y = CurPanel.MaxY - dis;
                        }
                    }
                }
                // After storing the solid center, both distances are recomputed so that a later
                // GetCenterForDoorHole reproduces the center. For example, Direction Right with
                // MaxY 600 and center Y 550 gives 50, and 600 − 50 returns 550. Top/Bottom store
                // 0, and other values keep the previous distance.
                EditHoleParam.SelectLineVertexInfo.BaseCenterInSolid = curCentVec;
                EditHoleParam.SelectLineVertexInfo.BaseCenterNormal = centerNormal;
                switch (EditHoleParam.Direction)
                {
                    case OperatePlaneFlags.Left:
                        EditHoleParam.DistanceToDirection = curCentVec.Y - CurPanel.MinY;
                        break;
                    case OperatePlaneFlags.Right:
                        EditHoleParam.DistanceToDirection = CurPanel.MaxY - curCentVec.Y;
                        break;
                    case OperatePlaneFlags.Front:
                        EditHoleParam.DistanceToDirection = curCentVec.X - CurPanel.MinX;
                        break;
                    case OperatePlaneFlags.Rear:
                        EditHoleParam.DistanceToDirection = CurPanel.MaxX - curCentVec.X;
                        break;
                    case OperatePlaneFlags.Top:
                    case OperatePlaneFlags.Bottom:
                        EditHoleParam.DistanceToDirection = 0;
                        break;

                    default:
                        break;
                }
                switch (EditHoleParam.ArrowFace)
                {
                    case OperatePlaneFlags.Left:
                        EditHoleParam.DistanceToArrowFace = curCentVec.Y - CurPanel.MinY;
                        break;
                    case OperatePlaneFlags.Right:
                        EditHoleParam.DistanceToArrowFace = CurPanel.MaxY - curCentVec.Y;
                        break;
                    case OperatePlaneFlags.Front:
                        EditHoleParam.DistanceToArrowFace = curCentVec.X - CurPanel.MinX;
                        break;
                    case OperatePlaneFlags.Rear:
                        EditHoleParam.DistanceToArrowFace = CurPanel.MaxX - curCentVec.X;
                        break;
                    case OperatePlaneFlags.Top:
                    case OperatePlaneFlags.Bottom:
                        EditHoleParam.DistanceToArrowFace = 0;
                        break;
                    default:
                        break;
                }

            }
        }
        /// <summary>
        /// 獲取孔位中照射
        /// </summary>
        /// <param name="doorHoleParam"></param>
        /// <param name="panelHeight"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <returns></returns>
        public static Vector3 GetCenterForDoorHole(CDoorHoleParam doorHoleParam, double panelHeight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Starts at the origin and fixes the face-plane coordinate: Bottom uses Z =
            // |panelHeight| rounded to 3 decimals, Top uses Z 0, Left and Right use Y min and max,
            // and Front and Rear use X min and max. Direction and then ArrowFace each set one
            // coordinate as an offset from that side. Because ArrowFace is applied last, it wins
            // when both name the same axis.
            Vector3 center = new Vector3(0);
            if (doorHoleParam.CurFace == OperatePlaneFlags.Bottom)
            {
                center.Z = Math.Round(Math.Abs(panelHeight), 3);
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.Top)
            {
                center.Z = 0;
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.Left)
            {
                center.Y = panelMinY;
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.Right)
            {
                center.Y = panelMaxY;
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.Front)
            {
                center.X = panelMinX;
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.Rear)
            {
                center.X = panelMaxX;
            }
            // For example, face Top with Direction Front at 50 and ArrowFace Left at 30, on a
            // panel with MinX 0 and MinY 0, gives (50, 30, 0). A Bottom Direction uses the
            // unrounded panelHeight.
            switch (doorHoleParam.Direction)
            {

                case OperatePlaneFlags.Left:
                    center.Y = panelMinY + doorHoleParam.DistanceToDirection;
                    break;
                case OperatePlaneFlags.Right:
                    center.Y = panelMaxY - doorHoleParam.DistanceToDirection;
                    break;
                case OperatePlaneFlags.Front:
                    center.X = panelMinX + doorHoleParam.DistanceToDirection;
                    break;
                case OperatePlaneFlags.Rear:
                    center.X = panelMaxX - doorHoleParam.DistanceToDirection;
                    break;
                case OperatePlaneFlags.Bottom:
                    center.Z = panelHeight - doorHoleParam.DistanceToDirection;
                    break;
                case OperatePlaneFlags.Top:
                    center.Z = 0 + doorHoleParam.DistanceToDirection;
                    break;
                default:
                    break;
            }
            switch (doorHoleParam.ArrowFace)
            {

                case OperatePlaneFlags.Left:
                    center.Y = panelMinY + doorHoleParam.DistanceToArrowFace;
                    break;
                case OperatePlaneFlags.Right:
                    center.Y = panelMaxY - doorHoleParam.DistanceToArrowFace;
                    break;
                case OperatePlaneFlags.Front:
                    center.X = panelMinX + doorHoleParam.DistanceToArrowFace;
                    break;
                case OperatePlaneFlags.Rear:
                    center.X = panelMaxX - doorHoleParam.DistanceToArrowFace;
                    break;
                case OperatePlaneFlags.Bottom:
                    center.Z = panelHeight - doorHoleParam.DistanceToArrowFace;
                    break;
                case OperatePlaneFlags.Top:
                    center.Z = 0 + doorHoleParam.DistanceToArrowFace;
                    break;
                default:
                    break;
            }
            return center;
        }
        /// <summary>
        /// True only when ToolNo is neither null nor empty; a whitespace-only ToolNo still counts
        /// as a selected tool.
        /// </summary>
        public static bool HasSelectedTools(CBaseDoorHole item)
        {
            if (string.IsNullOrEmpty(item.ToolNo))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Applies the same test as the overload above, but to a parameter object instead of a
        /// built hole.
        /// </summary>
        public static bool HasSelectedTools(BaseParam3D item)
        {
            if (string.IsNullOrEmpty(item.ToolNo))
            {
                return false;
            }
            return true;
        }
    }
}
