/*
 * Builds netDxf lightweight-polyline outlines for pocket milling, side-edge corner rounding and
 * slots on a panel, and turns such outlines into sampled point lists. Most builders follow one
 * path: make a five-vertex rectangle whose last vertex repeats the first position, replace chosen
 * corners with two arc vertices via InsertRCornerToVertexes, rotate about the centre for top and
 * bottom faces, and reverse with SetVertexReverse where the face needs the opposite winding. The
 * fillet tuple helpers feed InsertRCornerForMprLoad, which also handles corners next to arc
 * segments. LwPolylineToPolyline converts bulge segments into points, and
 * GetPointsHypotenuseFromPoints and IsPtFInActualPlaneXY use it. Every method is static, and the
 * only shared state is the vertex lists callers pass in, which several methods change in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netToolLib;
using netHole;
using Vector2 = netDxf.Vector2;
using Vector3 = netDxf.Vector3;
using module=netMapModel;
using netDxf.Tables;

namespace netCore.netMap
{
    /// <summary>
    /// 用来画封闭图形的类
    /// </summary>
    public class GeoMapHelper
    {
        /// <summary>
        /// 根据参数获取口袋铣二维数组
        /// </summary>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="xCoor"></param>
        /// <param name="yCoor"></param>
        /// <param name="radius"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetPocketMillingNewVertexesFromParam(
            double length, double width, double xCoor, double yCoor, double radius, double angle)
        {
            // Builds a rectangle with length along X and width along Y centred on (xCoor, yCoor),
            // optionally rounds all four corners, then rotates every vertex by angle degrees about
            // the centre. Only an exact 0.00 is raised to 0.1, so the outline never collapses into
            // a line and each corner keeps distinct neighbours. A tiny nonzero or negative size
            // passes through unchanged.
            if (width == 0.00)
            {
                width = 0.1;
            }
            if (length == 0.00)
            {
                length = 0.1;
            }
            var vertexes = new List<LwPolylineVertex>();
            // Corners run a (top-left), b (bottom-left), c (bottom-right), d (top-right), and e is
            // a separate object at a's position that closes the loop. With centre (0,0), length 10
            // and width 4 they are (-5,2), (-5,-2), (5,-2), (5,2), (-5,2).
            var a = new LwPolylineVertex(xCoor - (length / 2), yCoor + (width / 2));
            var b = new LwPolylineVertex(xCoor - (length / 2), yCoor - (width / 2));
            var c = new LwPolylineVertex(xCoor + (length / 2), yCoor - (width / 2));
            var d = new LwPolylineVertex(xCoor + (length / 2), yCoor + (width / 2));
            var e = new LwPolylineVertex(xCoor - (length / 2), yCoor + (width / 2));

            vertexes.Add(a);
            vertexes.Add(b);
            vertexes.Add(c);
            vertexes.Add(d);
            vertexes.Add(e);

            // The pivot is computed before any fillet is inserted, so it comes from the plain
            // rectangle corners and is not shifted by the arc vertices added next.
            Vector2 centerAll = CoreGeoUtil.GetPanelCenter(vertexes);
            Vector3 centerOfAll = new Vector3(centerAll.X, centerAll.Y, 0.00);

            if (radius > 0)
            {
                // Corners are found by reference, so a..d must be the same objects that were added
                // to the list. When a (index 0) is replaced, InsertRCornerToVertexes also swaps e
                // for a deep copy of the new first vertex, which keeps the loop closed.
                InsertRCornerToVertexes(vertexes, a, radius);
                InsertRCornerToVertexes(vertexes, b, radius);
                InsertRCornerToVertexes(vertexes, c, radius);
                InsertRCornerToVertexes(vertexes, d, radius);
            }

            // The caller passes degrees, but MathHelper.RotateAboutAxis works in radians.
            angle = angle * MathHelper.DegToRad;

            foreach (var vertex in vertexes)
            {
                // Each point is shifted into the pivot's frame, rotated about +Z and shifted back.
                // Only Position changes; bulges keep their values because a rotation does not
                // change an arc's turning direction.
                Vector3 newVector = MathHelper.RotateAboutAxis(new Vector3(vertex.Position.X, vertex.Position.Y, 0.00F) - centerOfAll, Vector3.UnitZ, angle);
                newVector = newVector + centerOfAll;

                Vector2 newPosition = new Vector2(newVector.X, newVector.Y);
                vertex.Position = newPosition;
            }

            return vertexes;
        }

        /// <summary>
        /// 口袋铣根据参数获取二维坐标
        /// </summary>
        /// <param name="pocketMillingParam"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetPocketMillingNewVertexesFromParam(
            netHoleModel.CPocketMillingParam pocketMillingParam, CBasePanel panel)
        {
            // Computes the pocket centre from the face, the datum arrow and the offsets, builds
            // the rectangle around it, rounds the corners, rotates on top and bottom faces, and
            // reverses the winding on the bottom face.
            double width = pocketMillingParam.Width;
            double length = pocketMillingParam.Length;
            // A non-side pocket whose Direction is left or right swaps length and width, so Width
            // lies along X. Side pockets always keep Length along X.
            if (!pocketMillingParam.IsSide)
            {
                if (pocketMillingParam.Direction == OperatePlaneFlags.LeftDirected || pocketMillingParam.Direction == OperatePlaneFlags.RightDirected)
                {
                    length = pocketMillingParam.Width;
                    width = pocketMillingParam.Length;
                }
            }

            // This uses the same 0.1 floor as the plain overload, so a zero-sized pocket still
            // gives a non-degenerate rectangle.
            if (width == 0.00)
            {
                width = 0.1;
            }
            if (length == 0.00)
            {
                length = 0.1;
            }

            // arrowPoint is the datum corner taken from the panel bounds for this Direction and
            // ArrowFace. Only the top/bottom branch below reads it.
            Vector2 arrowPoint = netModel.netHole.CreatingEditingParam.DirectionArrowFaceHelper.GetDatumPointByDirectionArrowFace(pocketMillingParam.Direction, pocketMillingParam.ArrowFace,
              panel.MinX, panel.MinY, panel.MaxX, panel.MaxY);
            Vector2 centerOfRect = Vector2.Zero;
            double offsetX = pocketMillingParam.XCoor, offsetY = pocketMillingParam.YCoor;
            // On a side face the centre is placed in that face's own 2D frame: X is SideOffset
            // along the face and Y is ZCoor as a height. With IsDistanceMiddle the height is half
            // the thickness, so an 18 thick panel gives 9.
            if (pocketMillingParam.CurFace != OperatePlaneFlags.TopDirected
                && pocketMillingParam.CurFace != OperatePlaneFlags.BottomDirected)
            {
                offsetX = pocketMillingParam.SideOffset;
                offsetY = pocketMillingParam.ZCoor;
                if (pocketMillingParam.IsDistanceMiddle)
                {
                    offsetY = panel.Thickness * 0.5;
                }
                centerOfRect = GetSideCenterPointPtV2FromDatumPointByDirectionArrowFace(pocketMillingParam.Direction, pocketMillingParam.ArrowFace,
              offsetX,
              offsetY, panel.Length, panel.Width);
            }
            else
            {
                // On top and bottom faces, XCoor and YCoor are offsets from the datum corner, and
                // each sign is set by Direction and ArrowFace.
                centerOfRect = GetCenterPointPtV2FromDatumPointByDirectionArrowFace(pocketMillingParam.Direction, pocketMillingParam.ArrowFace,
              arrowPoint.X, arrowPoint.Y, offsetX, offsetY);
            }
            
            // The corner order matches the plain overload: A top-left, B bottom-left, C
            // bottom-right, D top-right, E a closing copy of A.
            var vertexA = new LwPolylineVertex(centerOfRect.X - (length / 2), centerOfRect.Y + (width / 2));
            var vertexB = new LwPolylineVertex(centerOfRect.X - (length / 2), centerOfRect.Y - (width / 2));
            var vertexC = new LwPolylineVertex(centerOfRect.X + (length / 2), centerOfRect.Y - (width / 2));
            var vertexD = new LwPolylineVertex(centerOfRect.X + (length / 2), centerOfRect.Y + (width / 2));
            var vertexE = new LwPolylineVertex(centerOfRect.X - (length / 2), centerOfRect.Y + (width / 2));
            var vertexes = new List<LwPolylineVertex>();

            vertexes.Add(vertexA);
            vertexes.Add(vertexB);
            vertexes.Add(vertexC);
            vertexes.Add(vertexD);
            vertexes.Add(vertexE);

            // The pivot is the computed centre itself, not the mean of the corners.
            Vector3 centerOfAll = new Vector3(centerOfRect.X, centerOfRect.Y, 0);

            // With IsSinglySet each corner has its own radius: Radius1 for B, Radius2 for C,
            // Radius3 for D and Radius4 for A, the same code-to-corner mapping as
            // GetBasePointForPocketRCorner. A radius of zero or less leaves that corner sharp.
            if (pocketMillingParam.IsSinglySet)
            {
                if (pocketMillingParam.Radius1 > 0)
                {
                    InsertRCornerToVertexes(vertexes, vertexB, pocketMillingParam.Radius1);
                }

                if (pocketMillingParam.Radius2 > 0)
                {
                    InsertRCornerToVertexes(vertexes, vertexC, pocketMillingParam.Radius2);
                }

                if (pocketMillingParam.Radius3 > 0)
                {
                    InsertRCornerToVertexes(vertexes, vertexD, pocketMillingParam.Radius3);
                }

                if (pocketMillingParam.Radius4 > 0)
                {
                    InsertRCornerToVertexes(vertexes, vertexA, pocketMillingParam.Radius4);
                }
            }
            else
            {
                // Otherwise one shared Radius rounds all four corners, and a radius of zero or
                // less leaves the rectangle sharp.
                if (pocketMillingParam.Radius > 0)
                {
                    InsertRCornerToVertexes(vertexes, vertexA, pocketMillingParam.Radius);
                    InsertRCornerToVertexes(vertexes, vertexB, pocketMillingParam.Radius);
                    InsertRCornerToVertexes(vertexes, vertexC, pocketMillingParam.Radius);
                    InsertRCornerToVertexes(vertexes, vertexD, pocketMillingParam.Radius);
                }
            }

            // Only top and bottom faces are rotated by Angle. Side faces ignore Angle and keep an
            // axis-aligned rectangle in the face frame.
            if (pocketMillingParam.CurFace == OperatePlaneFlags.TopDirected
                || pocketMillingParam.CurFace == OperatePlaneFlags.BottomDirected)
            {
                double angle = pocketMillingParam.Angle * MathHelper.DegToRad;
                foreach (var vertex in vertexes)
                {
                    Vector3 newVector = MathHelper.RotateAboutAxis(new Vector3(vertex.Position.X, vertex.Position.Y, 0.00F) - centerOfAll, Vector3.UnitZ, angle);
                    newVector = newVector + centerOfAll;

                    Vector2 newPosition = new Vector2(newVector.X, newVector.Y);
                    vertex.Position = newPosition;
                }
            }

            // On the bottom face the whole list is reversed in place, and its bulges are negated
            // so the arcs keep their shape when traversed the other way.
            if (pocketMillingParam.CurFace == OperatePlaneFlags.BottomDirected)
            {
                //0517法向 下是反向
                SetVertexReverse(vertexes);
            }

            return vertexes;
        }

        /// <summary>
        /// 根据贴脸圆角类型获取口袋铣角点
        /// </summary>
        /// <param name="rCornerType"></param>
        /// <param name="vertexA"></param>
        /// <param name="vertexB"></param>
        /// <param name="vertexC"></param>
        /// <param name="vertexD"></param>
        /// <returns></returns>
        public static LwPolylineVertex GetBasePointForPocketRCorner(int rCornerType, LwPolylineVertex vertexA, LwPolylineVertex vertexB, LwPolylineVertex vertexC,
            LwPolylineVertex vertexD)
        {
            // Maps corner codes 1, 2 and 3 to B, C and D. Code 4 and any other value, including 0
            // or a negative number, falls through to A.
            switch (rCornerType)
            {
                case 1:
                    return vertexB;
                case 2:
                    return vertexC;
                case 3:
                    return vertexD;
                case 4:
                default:
                    return vertexA;
            }
        }

        /// <summary>
        /// 根据工艺库参数获取工件侧面法向圆角坐标
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="sideRCornerParam"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetSideRCornerNewVertexesFromParam(CBasePanel panel, netHole.CSideRCornerParam sideRCornerParam)
        {
            // Builds a three-vertex open profile for rounding one vertical panel edge, in the
            // frame of the chosen side face. X runs along that face and Y is the height. The first
            // vertex is the edge itself, the second starts the arc and carries the bulge, and the
            // third ends the arc. If Position is not at one of the four plan corners within 5e-05,
            // or Direction is not one of the two faces meeting at that corner, the list comes back
            // empty.
            var vertexes = new List<LwPolylineVertex>();
            double panelLength = panel.Length;
            double panelWidth = panel.Width;
            double panelThickness = panel.Thickness;
            Vector3 position;
            // Unless the Z datum is the bottom face, the height is replaced by the panel
            // thickness, which places the profile on the top edge. A bottom datum keeps Position.Z
            // as given.
            if (sideRCornerParam.ZDirDatumFace != OperatePlaneFlags.BottomDirected)
            {
                position = new Vector3(sideRCornerParam.Position.X, sideRCornerParam.Position.Y, panelThickness);
            }
            else
            {
                position = sideRCornerParam.Position;
            }
            // The bulge sign picks which side of the chord the arc bulges to, and concave is
            // negative. The magnitude 0.414213 equals Math.Tan(Math.PI / 8) to six places, the
            // same quarter-circle bulge that InsertRCornerToVertexes uses.
            double rCornerSign = sideRCornerParam.CornerStyle == netHoleModel.SideRCornerParamCornerStyle.Concave
                    ? -0.414213
                    : 0.414213;

            // The corner (MaxX, MaxY) lies at the far end of the right face (X = panelWidth) and
            // at the start of the back face (X = 0).
            if (Math.Abs(position.X - panel.MaxX) < 5e-05
                && Math.Abs(position.Y - panel.MaxY) < 5e-05)
            {
                //右侧
                if (sideRCornerParam.Direction == OperatePlaneFlags.RightDirected)
                {
                    // With a top datum the arc runs from R inward along the face down to R below
                    // the top. For panelWidth 600, height 18 and R 5 the profile is (600,18),
                    // (595,18) with the bulge, then (600,13).
                    Vector2 pointOfEnd = new Vector2(panelWidth, position.Z);
                    if (sideRCornerParam.ZDirDatumFace == OperatePlaneFlags.TopDirected)
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X - sideRCornerParam.Radius, position.Z, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z - sideRCornerParam.Radius));
                    }
                    else
                    {
                        // With a bottom datum the arc instead climbs from R above the given height
                        // to R inward along the face. The same example gives (600,18), (600,23)
                        // with the bulge, then (595,18).
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z + sideRCornerParam.Radius, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X - sideRCornerParam.Radius, position.Z));
                    }
                }
                //背面
                else if (sideRCornerParam.Direction == OperatePlaneFlags.BackDirected)
                {
                    // On the back face this corner sits at X = 0, so the radius is added along X
                    // rather than subtracted.
                    Vector2 pointOfEnd = new Vector2(0.00, position.Z);
                    if (sideRCornerParam.ZDirDatumFace == OperatePlaneFlags.TopDirected)
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z - sideRCornerParam.Radius, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X + sideRCornerParam.Radius, position.Z));
                    }
                    else
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X + sideRCornerParam.Radius, position.Z, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z + sideRCornerParam.Radius));
                    }
                }
            }
            else if (Math.Abs(position.X - panel.MaxX) < 5e-05
                && Math.Abs(position.Y - panel.MinY) < 5e-05)
            {
                //右侧
                if (sideRCornerParam.Direction == OperatePlaneFlags.RightDirected)
                {
                    // The right face measures from this corner, so the arc grows toward +X.
                    Vector2 pointOfEnd = new Vector2(0.00, position.Z);
                    if (sideRCornerParam.ZDirDatumFace == OperatePlaneFlags.TopDirected)
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z - sideRCornerParam.Radius, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X + sideRCornerParam.Radius, position.Z));
                    }
                    else
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X + sideRCornerParam.Radius, position.Z, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z + sideRCornerParam.Radius));
                    }
                }
                //正面
                else if (sideRCornerParam.Direction == OperatePlaneFlags.FrontDirected)
                {
                    // The front face ends here, so the arc grows back toward smaller X from
                    // panelLength.
                    Vector2 pointOfEnd = new Vector2(panelLength, position.Z);
                    if (sideRCornerParam.ZDirDatumFace == OperatePlaneFlags.TopDirected)
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X - sideRCornerParam.Radius, position.Z, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z - sideRCornerParam.Radius));
                    }
                    else
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z + sideRCornerParam.Radius, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X - sideRCornerParam.Radius, position.Z));
                    }
                }
            }
            else if (Math.Abs(position.X - panel.MinX) < 5e-05
                && Math.Abs(position.Y - panel.MaxY) < 5e-05)
            {
                //左侧
                if (sideRCornerParam.Direction == OperatePlaneFlags.LeftDirected)
                {
                    Vector2 pointOfEnd = new Vector2(0.00, position.Z);
                    if (sideRCornerParam.ZDirDatumFace == OperatePlaneFlags.TopDirected)
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z - sideRCornerParam.Radius, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X + sideRCornerParam.Radius, position.Z));
                    }
                    else
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X + sideRCornerParam.Radius, position.Z, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z + sideRCornerParam.Radius));
                    }
                }
                //背面
                else if (sideRCornerParam.Direction == OperatePlaneFlags.BackDirected)
                {
                    Vector2 pointOfEnd = new Vector2(panelLength, position.Z);
                    if (sideRCornerParam.ZDirDatumFace == OperatePlaneFlags.TopDirected)
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X - sideRCornerParam.Radius, position.Z, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z - sideRCornerParam.Radius));
                    }
                    else
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z + sideRCornerParam.Radius, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X - sideRCornerParam.Radius, position.Z));
                    }
                }
            }
            else if (Math.Abs(position.X - panel.MinX) < 5e-05
                && Math.Abs(position.Y - panel.MinY) < 5e-05)
            {
                //左侧
                if (sideRCornerParam.Direction == OperatePlaneFlags.LeftDirected)
                {
                    Vector2 pointOfEnd = new Vector2(panelWidth, position.Z);
                    if (sideRCornerParam.ZDirDatumFace == OperatePlaneFlags.TopDirected)
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X - sideRCornerParam.Radius, position.Z, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z - sideRCornerParam.Radius));
                    }
                    else
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z + sideRCornerParam.Radius, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X - sideRCornerParam.Radius, position.Z));
                    }
                }
                //正面
                else if (sideRCornerParam.Direction == OperatePlaneFlags.FrontDirected)
                {
                    Vector2 pointOfEnd = new Vector2(0.00, position.Z);
                    if (sideRCornerParam.ZDirDatumFace == OperatePlaneFlags.TopDirected)
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z - sideRCornerParam.Radius, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X + sideRCornerParam.Radius, position.Z));
                    }
                    else
                    {
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X + sideRCornerParam.Radius, position.Z, rCornerSign));
                        vertexes.Add(new LwPolylineVertex(pointOfEnd.X, position.Z + sideRCornerParam.Radius));
                    }
                }
            }

            return vertexes;
        }
        #region 倾斜镜像铣

        //根据中心点、长宽、长宽坐标系平面计算其它工艺二维数组 已翻转
        //IsGenNc 20230318
        public static List<LwPolylineVertex> GetMillingNewVertexesByCenterLenWidthAngle(OperatePlaneFlags curFace,
            Vector3 center, double width, double length, double radius, double angle, CBasePanel panel)
        {
            // Maps a 3D centre into the 2D frame of curFace, builds a rectangle around it, rounds
            // all corners with one radius, rotates only on top and bottom faces, and reverses on
            // the bottom face. A zero size is raised to 0.1, as in the pocket builders.
            if (width == 0.00)
            {
                width = 0.1;
            }
            if (length == 0.00)
            {
                length = 0.1;
            }

            var centerpoint = new Vector2(center.X, center.Y);
            // Side faces use the panel height center.Z as Y. X is measured from MinX on the front,
            // from MaxX on the back, from MaxY on the left and from MinY on the right. For
            // example, back with MaxX 800 and center.X 300 gives X 500. Top, bottom and any other
            // face match no case and keep center X and Y.
            switch (curFace)
            {
                case OperatePlaneFlags.FrontDirected://正面
                    centerpoint.X = centerpoint.X - panel.MinX;
                    centerpoint.Y = center.Z;
                    break;
                case OperatePlaneFlags.BackDirected://背面
                    centerpoint.X = panel.MaxX - centerpoint.X;
                    centerpoint.Y = center.Z;
                    break;
                case OperatePlaneFlags.LeftDirected://左侧面
                    centerpoint.X = panel.MaxY - centerpoint.Y;
                    centerpoint.Y = center.Z;
                    break;
                case OperatePlaneFlags.RightDirected://右侧面
                    centerpoint.X = centerpoint.Y - panel.MinY;
                    centerpoint.Y = center.Z;
                    break;
            }

            var vertexA = new LwPolylineVertex(centerpoint.X - (length / 2), centerpoint.Y + (width / 2));
            var vertexB = new LwPolylineVertex(centerpoint.X - (length / 2), centerpoint.Y - (width / 2));
            var vertexC = new LwPolylineVertex(centerpoint.X + (length / 2), centerpoint.Y - (width / 2));
            var vertexD = new LwPolylineVertex(centerpoint.X + (length / 2), centerpoint.Y + (width / 2));
            var vertexE = new LwPolylineVertex(centerpoint.X - (length / 2), centerpoint.Y + (width / 2));
            var vertexes = new List<LwPolylineVertex>();

            vertexes.Add(vertexA);
            vertexes.Add(vertexB);
            vertexes.Add(vertexC);
            vertexes.Add(vertexD);
            vertexes.Add(vertexE);

            Vector3 centerOfAll = new Vector3(centerpoint.X, centerpoint.Y, 0);

            // All four corners take the same radius, and a radius of zero or less leaves them
            // sharp.
            if (radius > 0)
            {
                InsertRCornerToVertexes(vertexes, vertexA, radius);
                InsertRCornerToVertexes(vertexes, vertexB, radius);
                InsertRCornerToVertexes(vertexes, vertexC, radius);
                InsertRCornerToVertexes(vertexes, vertexD, radius);
            }
            // Side faces skip the rotation, so angle only affects top and bottom outlines.
            if (curFace == OperatePlaneFlags.TopDirected ||
                curFace == OperatePlaneFlags.BottomDirected)
            {
                double angle1 = angle * MathHelper.DegToRad;
                foreach (var vertex in vertexes)
                {
                    Vector3 newVector = MathHelper.RotateAboutAxis(new Vector3(vertex.Position.X, vertex.Position.Y, 0.00F) - centerOfAll, Vector3.UnitZ, angle1);
                    newVector = newVector + centerOfAll;

                    Vector2 newPosition = new Vector2(newVector.X, newVector.Y);
                    vertex.Position = newPosition;
                }
            }

            //0517法向 与 正向 顺逆必须相反。
            if (curFace == OperatePlaneFlags.BottomDirected)
            {
                // Bottom-face outlines are reversed so their winding is the opposite of the top
                // face, as the existing note requires.
                SetVertexReverse(vertexes);
            }

            return vertexes;
        }

        //根据原点，方向箭头，偏移量偏移原点，并移动坐标系
        private static Vector2 GetCenterPointPtV2FromDatumPointByDirectionArrowFace(OperatePlaneFlags direction,
          OperatePlaneFlags arrowFace, double datumX, double datumY, double offsetX, double offsetY)
        {
            // Offsets the datum point by (offsetX, offsetY), with the sign on each axis chosen by
            // Direction and flipped on one axis by ArrowFace. For example, front with datum (0,0)
            // and offsets (100,50) gives (100,50), and front with ArrowFace right gives (-100,50).
            // A Direction outside the four side values leaves the zero vector.
            var retVector = Vector2.Zero;

            switch (direction)//  每条面的左下角 offset
            {
                case OperatePlaneFlags.FrontDirected://正面
                    retVector.X = datumX + offsetX;
                    retVector.Y = datumY + offsetY;
                    if (arrowFace == OperatePlaneFlags.RightDirected)//右下
                    {
                        retVector.X = datumX - offsetX;
                    }

                    break;
                case OperatePlaneFlags.BackDirected://背面 左上
                    retVector.X = datumX + offsetX;
                    retVector.Y = datumY - offsetY;
                    if (arrowFace == OperatePlaneFlags.RightDirected)//左上
                    {
                        retVector.X = datumX - offsetX;
                    }

                    break;
                case OperatePlaneFlags.LeftDirected://左侧 右下
                    retVector.X = datumX + offsetX;
                    retVector.Y = datumY + offsetY;
                    if (arrowFace == OperatePlaneFlags.BackDirected)//左下
                    {
                        retVector.Y = datumY - offsetY;
                    }

                    break;
                case OperatePlaneFlags.RightDirected://右侧  左下
                    retVector.X = datumX - offsetX;
                    retVector.Y = datumY + offsetY;
                    if (arrowFace == OperatePlaneFlags.BackDirected)//右下
                    {
                        retVector.Y = datumY - offsetY;
                    }

                    break;
            }
            // Both coordinates are rounded to three decimals, so 100.00049 becomes 100 and
            // 100.0005 becomes 100.001 under the default rounding.
            retVector.X = Math.Round(retVector.X, 3);
            retVector.Y = Math.Round(retVector.Y, 3);
            return retVector;
        }

        /// <summary>
        /// Places a side-face centre in that face's frame: Y is zCoor, and X runs along the face
        /// from 0 to panelLength on front and back, or to panelWidth on left and right. Back and
        /// left measure offsetX from 0, while front and right measure it from the far end unless
        /// ArrowFace flips them. For example, front with panelLength 1000 and offsetX 200 gives
        /// 800, or 200 with ArrowFace right. Other directions return the origin.
        /// </summary>
        private static Vector2 GetSideCenterPointPtV2FromDatumPointByDirectionArrowFace(OperatePlaneFlags direction,
            OperatePlaneFlags arrowFace, double offsetX, double zCoor, double panelLength, double panelWidth)
        {
            var retVector = Vector2.Zero;
            switch (direction)//  每条面的左下角 offset
            {
                case OperatePlaneFlags.BackDirected://背面
                    retVector.X = offsetX;
                    retVector.Y = zCoor;
                    if (arrowFace == OperatePlaneFlags.RightDirected)//右下
                    {
                        retVector.X = panelLength - offsetX;
                    }

                    break;
                case OperatePlaneFlags.FrontDirected:// 正面

                    retVector.X = panelLength - offsetX;
                    retVector.Y = zCoor;
                    if (arrowFace == OperatePlaneFlags.RightDirected) //左上
                    {
                        retVector.X = offsetX;
                    }

                    break;
                case OperatePlaneFlags.LeftDirected:// 左侧
                    retVector.X = offsetX;
                    retVector.Y = zCoor;
                    if (arrowFace == OperatePlaneFlags.BackDirected)
                    {
                        retVector.X = panelWidth - offsetX;
                    }

                    break;
                case OperatePlaneFlags.RightDirected:// 右侧 

                    retVector.X = panelWidth - offsetX;
                    retVector.Y = zCoor;
                    if (arrowFace == OperatePlaneFlags.BackDirected)
                    {
                        retVector.X = offsetX;
                    }

                    break;
            }
            retVector.X = Math.Round(retVector.X, 3);
            retVector.Y = Math.Round(retVector.Y, 3);
            return retVector;
        }
        #endregion

        #region 插入圆角三角函数计算策略

        /// <summary>
        /// Computes a fillet between two straight edges that meet at curPtV. The tangent points lie
        /// at distance radius / tan(θ/2) along each edge, where θ is the angle between the edges.
        /// At a right angle tan 45° is 1, so radius 5 gives points 5 from the corner. The bulge is
        /// −tan((π − θ)/4), about −0.414 for 90°, and it is always negative here.
        /// </summary>
        public static Tuple<Vector2, Vector2, double> GetRCornerPointsFromLineToLine(Vector2 curPtV,
            Vector2 prePtV, Vector2 nextPtV, double radius)
        {
            /*
             *  返回值元组
             *  Item1: 前一个圆弧圆角的坐标
             *  Item2: 后一个圆弧圆角的坐标
             *  Item3: 圆弧的突度值
             * */
            var toPre = prePtV - curPtV;
            // The edge vectors point away from the corner, toward each neighbour.
            var toNext = nextPtV - curPtV;
            var dxPre = prePtV.X - curPtV.X;
            var dyPre = prePtV.Y - curPtV.Y;
            var preLength = Math.Sqrt(dxPre * dxPre + dyPre * dyPre);
            var dxNext = nextPtV.X - curPtV.X;
            var dyNext = nextPtV.Y - curPtV.Y;
            var nextLength = Math.Sqrt(dxNext * dxNext + dyNext * dyNext);
            //求两条线段之间的夹角
            var angle = Vector2.AngleBetween(toPre, toNext);
            // This is the distance from the corner to each tangent point. It shrinks as the edges
            // open up: at θ = 120° it is radius / tan 60°, about 0.577·radius.
            var cornerOffset = (radius / Math.Tan(angle / 2.00));
            // 求出两条边上离交点相同距离的点
            var preOffset = (cornerOffset / preLength) * toPre;
            // Scaling the unit edge direction by cornerOffset gives the same distance along both
            // edges, whatever each edge's length.
            var nextOffset = (cornerOffset / nextLength) * toNext;
            //偏移交点到真实的转角点
            var point1 = curPtV + preOffset;
            var point2 = curPtV + nextOffset;
            // The fillet arc sweeps π − θ, and a bulge is tan of a quarter of the sweep. The
            // negative sign makes the arc run clockwise from Item1 to Item2.
            var bulge = Math.Tan((CoreConstants.PI - angle) / 4);
            bulge *= -1;
            return new Tuple<Vector2, Vector2, double>(point1, point2, bulge);
        }

        /// <summary>
        /// Finds the tangent point on the straight edge toward prePtV for a fillet centre at
        /// centerPtV. The centre sits at perpendicular distance radius from that edge, so its foot
        /// lies radius / tan(angle) from curPtV, where angle is measured between the edge and the
        /// direction to the centre.
        /// </summary>
        private static Vector2 GetLineAndCircularPoint(Vector2 curPtV,
            Vector2 prePtV, Vector2 centerPtV, double radius)
        {
            var toPre = prePtV - curPtV;
            var toCenter = centerPtV - curPtV;
            var dxPre = prePtV.X - curPtV.X;
            var dyPre = prePtV.Y - curPtV.Y;
            var preLength = Math.Sqrt(dxPre * dxPre + dyPre * dyPre);
            var dxCenter = centerPtV.X - curPtV.X;
            var dyCenter = centerPtV.Y - curPtV.Y;
            var centerDistance = Math.Sqrt(dxCenter * dxCenter + dyCenter * dyCenter);
            //求两条线段之间的夹角
            var angle = Vector2.AngleBetween(toPre, toCenter);
            // Dividing by the edge length turns that distance into a fraction of toPre, so the
            // tangent point is found by scaling the edge vector.
            var scale = (radius / Math.Tan(angle) / preLength);
            // 求出两条边上离交点相同距离的点
            var offset = scale * toPre;
            //偏移交点到真实的转角点
            return curPtV + offset;
        }

        /// <summary>
        /// Builds the two lines parallel to Ax + By + C = 0 and returns the one whose distance to
        /// endPoint is smaller. A and B both near zero throw. When B is nonzero, C is shifted by
        /// ±distance / sqrt(A² + B²).
        /// </summary>
        private static module.CLine FindParallelLine(double A, double B, double C, double distance, ref double value, Vector2 endPoint)
        {
            if (Math.Abs(A) < CoreConstants.PrecisionFloat && Math.Abs(B) < CoreConstants.PrecisionFloat)
            {
                throw new ArgumentException("Invalid line equation, cannot be all zero coefficients.");
            }

            double denominator = Math.Sqrt(Math.Pow(A, 2) + Math.Pow(B, 2));
            double delta = distance / denominator;
            double newC1 = 0;
            double newC2 = 0;
            module.CLine line1 = null, line2 = null;

            if (Math.Abs(B) >= CoreConstants.PrecisionFloat)
            {
                newC1 = C + delta;
                newC2 = C - delta;
                line1 = new module.CLine(A, B, newC1);
                line2 = new module.CLine(A, B, newC2);
            }
            else if (Math.Abs(A) >= CoreConstants.PrecisionFloat)
            {
                // A vertical line through the origin (x = 0) yields the lines x = ±distance,
                // written as (1, 0, −x).
                if (Math.Abs(C) < CoreConstants.PrecisionFloat)
                {
                    newC1 = C + distance;
                    newC2 = C - distance;
                    line1 = new module.CLine(1, 0, -newC1);
                    line2 = new module.CLine(1, 0, -newC2);
                }
                else
                {
                    // Any other vertical line returns null and reports its result through value
                    // instead. Value is x = −C/A ± distance, whichever is closer to endPoint.X.
                    // Callers detect the null and intersect with
                    // FindIntersectionPointForSpecitcal.
                    newC1 = -(C / A) + distance;
                    newC2 = -(C / A) - distance;
                    double newB1 = -(C / A) + distance;
                    double newB2 = -(C / A) - distance;
                    if (Math.Abs(endPoint.X - newB1) > Math.Abs(endPoint.X - newB2))
                    {
                        value = newB2;
                    }
                    else
                    {
                        value = newB1;
                    }
                    return null;
                }
            }

            double side1 = CalculateDistance(line1.a, line1.b, line1.c, endPoint);
            double side2 = CalculateDistance(line2.a, line2.b, line2.c, endPoint);

            // When endPoint is equally far from both lines, line1 (the +delta line) wins.
            if (side1 > side2)
            {
                return line2;
            }
            else
            {
                return line1;
            }
        }

        /// <summary>
        /// Gives the point-to-line distance |Ax + By + C| / sqrt(A² + B²). For the line (1, 0, −3)
        /// and the point (5,2) it is |5 − 3| / 1 = 2.
        /// </summary>
        private static double CalculateDistance(double A, double B, double C, Vector2 point)
        {
            double denominator = Math.Sqrt(Math.Pow(A, 2) + Math.Pow(B, 2));
            return Math.Abs(A * point.X + B * point.Y + C) / denominator;
        }

        /// <summary>
        /// Intersects the vertical line x = valueTemp with the circle centred at (j,k) with radius
        /// r, using y = k ± sqrt(r² − (x − j)²), and returns the hit closer to curPtV. For j=0,
        /// k=0, r=5 and x=3 the candidates are (3,4) and (3,−4). If the line misses the circle,
        /// both y stay 0 and (valueTemp, 0) is returned.
        /// </summary>
        private static Vector2 FindIntersectionPointForSpecitcal(double j, double k, double r, double valueTemp, Vector2 curPtV)
        {
            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;
            module.CCircularStandardEquation circle = new module.CCircularStandardEquation(j, k, r);
            x1 = valueTemp;
            x2 = x1;
            double newDistance = valueTemp - j;
            double newTemp = Math.Pow(r, 2) - Math.Pow(newDistance, 2);
            if (newTemp >= 0)
            {
                y1 = k + Math.Sqrt(newTemp);
                y2 = k - Math.Sqrt(newTemp);
            }
            Vector2 pt1 = new Vector2(x1, y1);
            Vector2 pt2 = new Vector2(x2, y2);
            var toPt1 = pt1 - curPtV;
            var toPt2 = pt2 - curPtV;
            var dx1 = pt1.X - curPtV.X;
            var dy1 = pt1.Y - curPtV.Y;
            var distance1 = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
            var dx2 = pt2.X - curPtV.X;
            var dy2 = pt2.Y - curPtV.Y;
            var distance2 = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            if (distance1 > distance2)
            {
                return pt2;
            }
            else
            {
                return pt1;
            }
        }

        /// <summary>
        /// Intersects the line ax + by + c = 0 with the circle centred at (j,k) with radius r, and
        /// returns the intersection closer to curPtV. Ties go to the first root.
        /// </summary>
        private static Vector2 FindIntersectionPointOfLineAndCircular(double a, double b, double c, double j, double k, double r, Vector2 curPtV)
        {
            double x1 = 0, y1 = 0;
            double x2 = 0, y2 = 0;

            // An exact b of 0 is solved as x = −c/a, like FindIntersectionPointForSpecitcal. When
            // that line misses the circle, both y stay 0.
            if (b == 0) // 直线为垂直线的特殊情况
            {
                module.CCircularStandardEquation circle = new module.CCircularStandardEquation(j, k, r);
                x1 = -c / a;
                x2 = x1;
                double newDistance = -c / a - j;
                double newTemp = Math.Pow(r, 2) - Math.Pow(newDistance, 2);
                if (newTemp >= 0)
                {
                    y1 = k + Math.Sqrt(newTemp);
                    y2 = k - Math.Sqrt(newTemp);
                }
            }
            else // 求解公共点
            {
                // Substituting y = m·x + n, with m = −a/b and n = −c/b, into (x − j)² + (y − k)² =
                // r² gives (1 + m²)x² + 2(m·n − j − m·k)x + (j² + n² − 2nk + k² − r²) = 0.
                double newA = -a / b; // 斜率
                double newC = -c / b; // 直线截距
                                      // 构造方程ax^2 + bx + c = 0
                double newX = 1 + newA * newA;
                double newB = 2 * (newA * newC - j - newA * k);
                double newC1 = j * j + newC * newC - 2 * newC * k + k * k - r * r;
                double delta = newB * newB - 4 * newX * newC1;
                // With no real root the method returns the origin rather than signalling a miss.
                if (delta < 0) // 方程无实数解
                {
                    return new Vector2(0, 0);
                }
                else // 求解交点
                {
                    x1 = (-newB + Math.Sqrt(delta)) / (2 * newX);
                    y1 = newA * x1 + newC;
                    x2 = (-newB - Math.Sqrt(delta)) / (2 * newX);
                    y2 = newA * x2 + newC;
                }
            }
            Vector2 pt1 = new Vector2(x1, y1);
            Vector2 pt2 = new Vector2(x2, y2);
            var toPt1 = pt1 - curPtV;
            var toPt2 = pt2 - curPtV;
            var dx1 = pt1.X - curPtV.X;
            var dy1 = pt1.Y - curPtV.Y;
            var distance1 = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
            var dx2 = pt2.X - curPtV.X;
            var dy2 = pt2.Y - curPtV.Y;
            var distance2 = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            if (distance1 > distance2)
            {
                return pt2;
            }
            else
            {
                return pt1;
            }
        }

        /// <summary>
        /// Fillets a straight edge (prePtV to curPtV) into an arc (curPtV to nextPtV) whose radius
        /// is given. The fillet centre is where a line parallel to the edge meets a circle
        /// concentric with the arc, with radius reduced by rCornerRadius. The tangent points and
        /// bulge are then derived from that centre. Item1 is on the line and Item2 is on the arc,
        /// so the result follows the travel direction.
        /// </summary>
        private static Tuple<Vector2, Vector2, double> GetRCornerPointsFromLineToCircular(Vector2 curPtV,
            Vector2 prePtV, Vector2 nextPtV, double radius, double rCornerRadius)
        {
            /*
             *  返回值元组
             *  Item1: 前一个圆弧圆角的坐标
             *  Item2: 后一个圆弧圆角的坐标
             *  Item3: 圆弧的突度值
             * */

            //偏移状态下的直线的直线方程
            module.CLine preLine = module.CLine.MakeLine(prePtV, curPtV);
            // This receives the x of the offset line when FindParallelLine returns null for a
            // vertical edge.
            var result = 0.0;
            // nextPtV is the reference point, so the offset line kept is the one closer to the
            // arc's far end.
            module.CLine offsetLine = FindParallelLine(preLine.a, preLine.b, preLine.c, rCornerRadius, ref result, nextPtV);
            //偏移状态下的圆的直线方程
            module.CCircularStandardEquation circleOfAll = module.CCircularStandardEquation.MakeCircularFromLineToCircular(prePtV, curPtV, nextPtV, radius);
            // The fillet centre must be rCornerRadius from the arc, so it lies on a circle with
            // radius − rCornerRadius around the same centre.
            module.CCircularStandardEquation circleOfOffset = new module.CCircularStandardEquation(circleOfAll.centerX, circleOfAll.centerY, radius - rCornerRadius);

            Vector2 intersectionPoint;
            if (offsetLine != null)
            {
                intersectionPoint = FindIntersectionPointOfLineAndCircular(offsetLine.a, offsetLine.b, offsetLine.c, circleOfOffset.centerX, circleOfOffset.centerY, circleOfOffset.radius, curPtV);
            }
            else
            {
                intersectionPoint = FindIntersectionPointForSpecitcal(circleOfOffset.centerX, circleOfOffset.centerY, circleOfOffset.radius, result, curPtV);
            }

            module.CCircularStandardEquation circleZRJYDZZ = new module.CCircularStandardEquation(intersectionPoint.X, intersectionPoint.Y, rCornerRadius);

            // The line-side tangent point is the foot of the fillet centre on the edge toward
            // prePtV.
            var linePoint = GetLineAndCircularPoint(curPtV, prePtV, intersectionPoint, rCornerRadius);

            var centerP = new Vector2(circleOfAll.centerX, circleOfAll.centerY);

            var newPoint0 = new Vector2(rCornerRadius, 0);

            // newAngle is measured between the direction from the fillet centre to the arc centre
            // and +X.
            var newAngle = Vector2.AngleBetween(centerP - intersectionPoint, newPoint0);

            // Rotating (rCornerRadius, 0) by π − newAngle and adding the fillet centre gives a
            // point at distance rCornerRadius from the fillet centre. It is taken as the arc-side
            // tangent point.
            Vector3 rotateResult = MathHelper.RotateAboutAxis(new Vector3(newPoint0.X, newPoint0.Y, 0), Vector3.UnitZ, CoreConstants.PI - newAngle);

            Vector3 originalPoint = new Vector3(intersectionPoint.X, intersectionPoint.Y, 0);

            var newResultPoint = rotateResult + originalPoint;

            //再次旋转之后的之前的圆心点 + 相交的点的坐标

            var nextNewPoint = new Vector2(newResultPoint.X, newResultPoint.Y);

            //第一个点和第二个点相减之后，获得新的向量，再次通过反正切函数，获得角度信息。

            var toLinePoint = linePoint - intersectionPoint;

            var toArcPoint = nextNewPoint - intersectionPoint;

            // The sweep of the fillet is the angle between its two radii, toward the line point
            // and toward the arc point.
            var radianAngle = Vector2.AngleBetween(toLinePoint, toArcPoint);

            // The bulge is minus tan(sweep / 4), so a 90° sweep gives about −0.414, the same sign
            // convention as the line-to-line case.
            var newCenterBulge = Math.Tan((radianAngle) / 4);

            newCenterBulge *= -1;

            return new Tuple<Vector2, Vector2, double>(linePoint, nextNewPoint, newCenterBulge);
        }

        /// <summary>
        /// Mirrors GetRCornerPointsFromLineToCircular for an arc that comes in (prePtV to curPtV)
        /// followed by a straight edge that goes out (curPtV to nextPtV). The offset line comes
        /// from the outgoing edge, and prePtV picks its side.
        /// </summary>
        private static Tuple<Vector2, Vector2, double> GetRCornerPointsFromCircularToLine(Vector2 curPtV,
            Vector2 prePtV, Vector2 nextPtV, double radius, double rCornerRadius)
        {
            /*
             *  返回值元组
             *  Item1: 前一个圆弧圆角的坐标
             *  Item2: 后一个圆弧圆角的坐标
             *  Item3: 圆弧的突度值
             * */

            //偏移状态下的直线的直线方程
            module.CLine nextLine = module.CLine.MakeLine(curPtV, nextPtV);

            var result = 0.0;
            // Here prePtV is the reference, so the parallel line kept is the one closer to where
            // the incoming arc starts.
            module.CLine offsetLine = FindParallelLine(nextLine.a, nextLine.b, nextLine.c, rCornerRadius, ref result, prePtV);
            //偏移状态下的圆的直线方程
            module.CCircularStandardEquation circleOfAll = module.CCircularStandardEquation.MakeCircularFromCircularToLine(prePtV, curPtV, nextPtV, radius);
            module.CCircularStandardEquation circleOfOffset = new module.CCircularStandardEquation(circleOfAll.centerX, circleOfAll.centerY, radius - rCornerRadius);

            Vector2 intersectionPoint;
            if (offsetLine != null)
            {
                intersectionPoint = FindIntersectionPointOfLineAndCircular(offsetLine.a, offsetLine.b, offsetLine.c, circleOfOffset.centerX, circleOfOffset.centerY, circleOfOffset.radius, curPtV);
            }
            else
            {
                intersectionPoint = FindIntersectionPointForSpecitcal(circleOfOffset.centerX, circleOfOffset.centerY, circleOfOffset.radius, result, curPtV);
            }

            module.CCircularStandardEquation circleZRJYDZZ = new module.CCircularStandardEquation(intersectionPoint.X, intersectionPoint.Y, rCornerRadius);


            // The line tangent point lies on the edge toward nextPtV, because that edge is now the
            // straight one.
            var linePoint = GetLineAndCircularPoint(curPtV, nextPtV, intersectionPoint, rCornerRadius);

            var centerP = new Vector2(circleOfAll.centerX, circleOfAll.centerY);

            var newPoint0 = new Vector2(rCornerRadius, 0);

            var newAngle = Vector2.AngleBetween(centerP - intersectionPoint, newPoint0);

            Vector3 rotateResult = MathHelper.RotateAboutAxis(new Vector3(newPoint0.X, newPoint0.Y, 0), Vector3.UnitZ, CoreConstants.PI - newAngle);

            Vector3 originalPoint = new Vector3(intersectionPoint.X, intersectionPoint.Y, 0);

            var newResultPoint = rotateResult + originalPoint;

            //再次旋转之后的之前的圆心点 + 相交的点的坐标

            var nextNewPoint = new Vector2(newResultPoint.X, newResultPoint.Y);

            //第一个点和第二个点相减之后，获得新的向量，再次通过反正切函数，获得角度信息。

            var toLinePoint = linePoint - intersectionPoint;

            var toArcPoint = nextNewPoint - intersectionPoint;

            var radianAngle = Vector2.AngleBetween(toLinePoint, toArcPoint);

            var newCenterBulge = Math.Tan((radianAngle) / 4);

            newCenterBulge *= -1;

            // The arc point comes first and the line point second, so Item1 still precedes Item2
            // along the outline.
            return new Tuple<Vector2, Vector2, double>(nextNewPoint, linePoint, newCenterBulge);
        }
        #endregion

        /// <summary>
        /// 方法说明: 载入MPR使用 用于板件干涉判定
        /// </summary>
        /// <param name="vertexes"></param>
        /// <param name="insertPoint"></param>
        /// <param name="radius"></param>
        public static void InsertRCornerForMprLoad(List<LwPolylineVertex> vertexes, LwPolylineVertex insertPoint, double radius)
        {
            // Replaces one vertex of a closed outline with a fillet, like InsertRCornerToVertexes,
            // but it can also handle a corner where one side is an arc. The vertex is found by
            // reference, and a vertex not in the list leaves it unchanged. The code reads the
            // entry after insertPoint, so insertPoint must not be the last entry.
            var insertPointIndex = vertexes.FindIndex(p => p == insertPoint);

            if (insertPointIndex < 0)
            {
                return;
            }

            var curPoint = insertPoint.Position;


            var datumVertexes = new List<LwPolylineVertex>();

            Tuple<Vector2, Vector2, double> rCornerTuple = null;
            // Both neighbours are read. The first vertex of a closed outline takes its previous
            // neighbour from before the closing copy at the end.
            var preIndex = insertPointIndex == 0 ? vertexes.Count - 2 : insertPointIndex - 1;
            // A vertex's bulge belongs to the segment leaving it. preBulge therefore describes the
            // edge coming into the corner, and curBulge the edge going out.
            var preBulge = vertexes[preIndex].Bulge;
            var nextBulge = vertexes[insertPointIndex + 1].Bulge;
            var curBulge = vertexes[insertPointIndex].Bulge;

            // With both edges straight, the first new vertex carries the fillet bulge. The second
            // has bulge 0, so the edge after it stays straight.
            if (Math.Abs(preBulge) < CoreConstants.PrecisionFloat
                && Math.Abs(curBulge) < CoreConstants.PrecisionFloat)
            {
                rCornerTuple = GetRCornerPointsFromLineToLine(curPoint, vertexes[preIndex].Position,
                    vertexes[insertPointIndex + 1].Position, radius);

                datumVertexes.Add(new LwPolylineVertex(rCornerTuple.Item1, rCornerTuple.Item3));
                datumVertexes.Add(new LwPolylineVertex(rCornerTuple.Item2));
            }
            else if (!(Math.Abs(preBulge) < CoreConstants.PrecisionFloat)
                && !(Math.Abs(curBulge) < CoreConstants.PrecisionFloat))

            {
                return;
            }
            else if (Math.Abs(preBulge) < CoreConstants.PrecisionFloat
                && !(Math.Abs(curBulge) < CoreConstants.PrecisionFloat))
            {
                // A straight edge in and an arc out: the outgoing arc is rebuilt from its bulge so
                // its radius can be used for the fillet.
                var arcCurToNext = CMathHelper.GetArcFromBulge(insertPoint.Position,
                    vertexes[insertPointIndex + 1].Position, insertPoint.Bulge, Vector3.UnitZ);

                rCornerTuple = GetRCornerPointsFromLineToCircular(curPoint, vertexes[preIndex].Position,
                    vertexes[insertPointIndex + 1].Position, arcCurToNext.Radius, radius);

                datumVertexes.Add(new LwPolylineVertex(rCornerTuple.Item1, rCornerTuple.Item3));

                // The outgoing arc now starts at the fillet's end. Its new bulge is −tan(sweep/4)
                // of the shorter arc left to the next vertex, so a remaining 60° sweep gives about
                // −0.268.
                var nextSweepAngle = CMathHelper.GetArcSmallSweepAngle(rCornerTuple.Item2,
                vertexes[insertPointIndex + 1].Position, arcCurToNext.Radius);

                var newTanForNext = Math.Tan(nextSweepAngle / 4);
                datumVertexes.Add(new LwPolylineVertex(rCornerTuple.Item2, -newTanForNext));

            }
            else
            {
                // An arc in and a straight edge out: the incoming arc's radius comes from the
                // previous vertex and its bulge.
                var arcPrePreToCur = CMathHelper.GetArcFromBulge(vertexes[preIndex].Position,
                   insertPoint.Position, preBulge, Vector3.UnitZ);

                rCornerTuple = GetRCornerPointsFromCircularToLine(curPoint, vertexes[preIndex].Position,
                   vertexes[insertPointIndex + 1].Position, arcPrePreToCur.Radius, radius);

                // The incoming arc now ends at the fillet's start, so the previous vertex's bulge
                // is rewritten in place for the shortened arc. This changes an existing list
                // entry, not only the inserted ones.
                var preSweepAngle = CMathHelper.GetArcSmallSweepAngle(vertexes[preIndex].Position,
                    rCornerTuple.Item1, arcPrePreToCur.Radius);

                var newTanForPre = Math.Tan(preSweepAngle / 4);

                //重新设置弧度值
                vertexes[preIndex].Bulge = -newTanForPre;

                datumVertexes.Add(new LwPolylineVertex(rCornerTuple.Item1, rCornerTuple.Item3));
                datumVertexes.Add(new LwPolylineVertex(rCornerTuple.Item2));
            }

            // Rounding the first vertex also drops the closing copy at the end, splices in the
            // fillet, and appends a deep copy of the new first vertex. For example, [A,B,C,D,A']
            // becomes [A1,A2,B,C,D,copy(A1)]. Any other vertex is simply replaced in place by its
            // two fillet vertices.
            if (insertPointIndex == 0)
            {
                vertexes.RemoveAt(insertPointIndex);
                vertexes.RemoveAt(vertexes.Count - 1);
                vertexes.InsertRange(insertPointIndex, datumVertexes);
                vertexes.Add(ObjectHelper.DeepCopy(vertexes[0]));
            }
            else
            {
                vertexes.RemoveAt(insertPointIndex);
                vertexes.InsertRange(insertPointIndex, datumVertexes);
            }
        }
        /// <summary>
        /// 在给定的顶点列表中插入新的顶点（用于绘制圆角矩形）
        /// </summary>
        /// <param name="vertexes">顶点列表</param>
        /// <param name="insertPoint">插入点</param>
        /// <param name="radius">半径</param>
        public static void InsertRCornerToVertexes(List<LwPolylineVertex> vertexes, LwPolylineVertex insertPoint, double radius)
        {
            // Rounds one corner by placing points radius away from the corner toward each
            // neighbour, joined by a fixed 90-degree arc. This matches a true tangent fillet only
            // when the corner is a right angle, as in the rectangles built here. The corner is
            // found by reference, and a vertex that is not in the list leaves it unchanged.
            var insertPointIndex = vertexes.FindIndex(p => p == insertPoint);

            if (insertPointIndex < 0)
            {
                return;
            }

            Vector2 curPoint = insertPoint.Position;

            // 初始化两个Vector2类型的变量，分别用于存储起点和终点的坐标

            var datumVertexOfStart = new Vector2();

            var datumVertexOfEnd = new Vector2();

            double thetaOfFormal = 0;
            double thetaOfLatter = 0;

            // 如果插入的是第一个顶点
            if (insertPointIndex == 0)
            {
                // 如果顶点列表中的第一个顶点和最后一个顶点相同，则使用倒数第二个顶点
                if (Vector2.Equals(vertexes[0].Position, vertexes[vertexes.Count - 1].Position, CoreConstants.PrecisionFloat))
                {
                    // Each neighbour direction is 360 minus GeoMathUtil.GetTheta in degrees. It is
                    // converted with CoreConstants.TORAD only when (radius, 0) is rotated below.
                    thetaOfFormal = 360 - GeoMathUtil.GetTheta(curPoint, vertexes[vertexes.Count - 2].Position);
                }
                else
                {
                    // 否则使用最后一个顶点
                    thetaOfFormal = 360 - GeoMathUtil.GetTheta(curPoint, vertexes[vertexes.Count - 1].Position);
                }

                // 使用第二个顶点
                thetaOfLatter = 360 - GeoMathUtil.GetTheta(curPoint, vertexes[insertPointIndex + 1].Position);
            }
            else if (insertPointIndex == vertexes.Count - 1)
            {
                // 如果插入的是最后一个顶点，使用倒数第二个顶点和第一个顶点
                thetaOfFormal = 360 - GeoMathUtil.GetTheta(curPoint, vertexes[insertPointIndex - 1].Position);
                // For the last vertex, the next neighbour wraps around to index 0.
                thetaOfLatter = 360 - GeoMathUtil.GetTheta(curPoint, vertexes[0].Position);
            }
            else
            {
                // 如果插入的是中间的顶点，使用前后两个顶点
                thetaOfFormal = 360 - GeoMathUtil.GetTheta(curPoint, vertexes[insertPointIndex - 1].Position);
                thetaOfLatter = 360 - GeoMathUtil.GetTheta(curPoint, vertexes[insertPointIndex + 1].Position);
            }

            // 旋转向量，然后加上起点坐标得到终点坐标

            datumVertexOfStart = GeoMathUtil.RotateAboutAxis(new Vector2(radius, 0),
                Vector3.UnitZ, CoreConstants.TORAD * thetaOfFormal) + curPoint;

            datumVertexOfEnd = GeoMathUtil.RotateAboutAxis(new Vector2(radius, 0),
                Vector3.UnitZ, CoreConstants.TORAD * thetaOfLatter) + curPoint;

            var datumVertexes = new List<LwPolylineVertex>();

            // Math.Tan(Math.PI / 8), about 0.4142, is the bulge of a 90° arc, and its positive
            // sign makes the arc counterclockwise. The end vertex gets bulge 0, so the edge after
            // the fillet is straight.
            datumVertexes.Add(new LwPolylineVertex(datumVertexOfStart, Math.Tan(Math.PI / 8)));

            datumVertexes.Add(new LwPolylineVertex(datumVertexOfEnd));

            // This uses the same splice as InsertRCornerForMprLoad: rounding the first vertex
            // rebuilds the closing copy from the new first vertex.
            if (insertPointIndex == 0)
            {
                vertexes.RemoveAt(insertPointIndex);
                vertexes.RemoveAt(vertexes.Count - 1);
                vertexes.InsertRange(insertPointIndex, datumVertexes);
                vertexes.Add(ObjectHelper.DeepCopy(vertexes[0]));
            }
            else
            {
                vertexes.RemoveAt(insertPointIndex);
                vertexes.InsertRange(insertPointIndex, datumVertexes);
            }

            // A fillet point can land on the next vertex, for example when the radius is half a
            // side and two fillets meet. Every consecutive pair closer than PrecisionFloat is
            // recorded, and the earlier vertex of the pair is dropped along with its bulge.
            var errorPoints = new List<int>();

            for (int i = 0; i < vertexes.Count - 1; i++)
            {
                if (Vector2.Distance(vertexes[i].Position, vertexes[i + 1].Position) < CoreConstants.PrecisionFloat)
                {
                    errorPoints.Add(i);
                }
            }

            // Indices are removed from the highest down, so each removal does not shift the
            // positions still waiting to be removed.
            for (int i = errorPoints.Count - 1; i >= 0; i--)
            {
                vertexes.RemoveAt(errorPoints[i]);
            }
        }

        /// <summary>
        /// 根据参数设置槽孔圆弧角
        /// 此处vector2(x,z) -> 根据算法，得到数组(0,1,2,3)
        /// 由于设定的顺序:
        ///  1---0
        ///  |   |
        ///  2---3
        /// </summary>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetSlotCircleCornerVertexesFromParam(netHole.CBaseSlot slot, bool isGenNC = false)
        {
            // A NaN or zero ObliqueNormal sends the slot to the face-aware builder. Any other
            // normal uses the plan-only oblique builder, which does not take isGenNC.
            if (Vector3.IsNaNOrZero(slot.ObliqueNormal))
            {
                return GetSlotCircleCornerVertexesFromParam(slot.CornerRadius, slot.OperatePlane, (slot.SlotType == netHoleModel.SlotTypeFlags.Horizontal), slot.StartPoint, slot.EndPoint, slot.Width, isGenNC);
            }
            else
            {
                return GetObliqueSlotCircleCornerVertexesFromParam(slot.CornerRadius, slot.OperatePlane, (slot.SlotType == netHoleModel.SlotTypeFlags.Horizontal), slot.StartPoint, slot.EndPoint, slot.Width);
            }
        }
        /// <summary>
        /// 根据参数设置斜边槽孔
        /// </summary>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetSlotCircleCornerVertexesFromParamHypotenuse(netHole.CBaseSlot slot)
        {
            // Builds a slot rectangle in plan along a slanted line. Both ends are moved half the
            // width along minus and plus slot.HypotenuseVector, the corners are rounded, and the
            // result comes back clockwise. A negative corner radius is treated as 0.
            double slotCornerRadius = slot.CornerRadius;
            List<LwPolylineVertex> slotVertexs = new List<LwPolylineVertex>();
            if (slotCornerRadius < 0.0) slotCornerRadius = 0.0;

            LwPolylineVertex A, B, C, D, E;
            A = new LwPolylineVertex();
            B = new LwPolylineVertex();
            C = new LwPolylineVertex();
            D = new LwPolylineVertex();
            E = new LwPolylineVertex();
            double slotLength = Vector3.Distance(slot.StartPoint, slot.EndPoint);
            Vector2 centerHypotenuse = slot.CenterHypotenuse;
            double slotWidth = slot.Width;

            Vector2 startPoint2 = new Vector2(slot.StartPoint.X, slot.StartPoint.Y);
            Vector2 endPoint2 = new Vector2(slot.EndPoint.X, slot.EndPoint.Y);

            Vector2 pointAMin = GeoMathUtil.MovePointAlongVector(startPoint2, -slot.HypotenuseVector, slot.Width * 0.5);
            Vector2 pointBMin = GeoMathUtil.MovePointAlongVector(endPoint2, -slot.HypotenuseVector, slot.Width * 0.5);

            Vector2 pointAMax = GeoMathUtil.MovePointAlongVector(startPoint2, slot.HypotenuseVector, slot.Width * 0.5);
            Vector2 pointBMax = GeoMathUtil.MovePointAlongVector(endPoint2, slot.HypotenuseVector, slot.Width * 0.5);

            // A and B are the start and end on the minus side, C and D the end and start on the
            // plus side, and E repeats A's position to close the loop.
            A = new LwPolylineVertex(pointAMin);
            B = new LwPolylineVertex(pointBMin);
            C = new LwPolylineVertex(pointBMax);
            D = new LwPolylineVertex(pointAMax);
            E = new LwPolylineVertex(pointAMin);

            slotVertexs.Add(A);
            slotVertexs.Add(B);
            slotVertexs.Add(C);
            slotVertexs.Add(D);
            slotVertexs.Add(E);

            // The list is made counterclockwise before rounding because InsertRCornerToVertexes
            // always writes a positive, counterclockwise bulge. List.Reverse only reorders
            // references, so A to D can still be found by reference afterwards.
            if (!GeoMathUtil.IsPolygonAntiClockWise(slotVertexs.Select(o => o.Position).ToList()))
            {
                SetVertexReverse(slotVertexs);
            }
            if (slotCornerRadius > 0.0)
            {
                InsertRCornerToVertexes(slotVertexs, A, slotCornerRadius);
                InsertRCornerToVertexes(slotVertexs, B, slotCornerRadius);
                InsertRCornerToVertexes(slotVertexs, C, slotCornerRadius);
                InsertRCornerToVertexes(slotVertexs, D, slotCornerRadius);
            }
            // After rounding, a counterclockwise outline is reversed, with its bulges negated, so
            // the caller always gets clockwise winding.
            if (GeoMathUtil.IsPolygonAntiClockWise(slotVertexs.Select(o => o.Position).ToList()))
            {
                SetVertexReverse(slotVertexs);
            }
            return slotVertexs;
        }


        /// <summary> 根据两点坐标获取对应的三维坐标点  即槽的中线(起点到终点的几何中心)
        /// 此处计算方式按顺序进行 vector3(x,y,z) -> 根据算法，得到数组(0,1,2,3)
        /// 由于设定的顺序:
        ///  1---0
        ///  |   |
        ///  2---3
        /// </summary>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static List<Vector3> GetPointsHypotenuseFromPoints(netHole.CBaseSlot slot)
        {
            // Builds the 3D point outline of a slot whose cross-section stands vertically along a
            // slanted plan line. The corners are rotated about a vertical axis through the
            // midpoint, treated as a 2D X/Z rectangle, rounded and sampled into points. The points
            // are then lifted back to 3D at the midpoint's Y and rotated back around the same
            // axis.
            List<Vector3> slotVertexs = new List<Vector3>();

            // The plan midpoint of start and end is the pivot for both rotations. The Z of each
            // pivot matches the point being rotated, so only X and Y move.
            Vector2 midLineStartPt2 = new Vector2((slot.StartPoint.X + slot.EndPoint.X) * 0.5, (slot.StartPoint.Y + slot.EndPoint.Y) * 0.5);



            // Each end gets points half the width below and above its Z, so the cross-section is
            // slot.Width tall.
            Vector3 A1 = new Vector3(slot.StartPoint.X, slot.StartPoint.Y, slot.StartPoint.Z - slot.Width / 2.0);
            Vector3 A2 = new Vector3(slot.StartPoint.X, slot.StartPoint.Y, slot.StartPoint.Z + slot.Width / 2.0);
            Vector3 B1 = new Vector3(slot.EndPoint.X, slot.EndPoint.Y, slot.EndPoint.Z + slot.Width / 2.0);
            Vector3 B2 = new Vector3(slot.EndPoint.X, slot.EndPoint.Y, slot.EndPoint.Z - slot.Width / 2.0);

            // angleZX2 comes from GeoMathUtil.CalculateAngle between +Y and the slot direction.
            // The rotation back below uses the same call with its third argument true instead of
            // false.
            double angleZX2 = GeoMathUtil.CalculateAngle(new Vector2(0, 1), slot.HypotenuseVector, false, 2);

            A1 = GeoMathUtil.RotatePointClockwise3(A1, new Vector3(midLineStartPt2.X, midLineStartPt2.Y, A1.Z), angleZX2);
            A2 = GeoMathUtil.RotatePointClockwise3(A2, new Vector3(midLineStartPt2.X, midLineStartPt2.Y, A2.Z), angleZX2);
            B1 = GeoMathUtil.RotatePointClockwise3(B1, new Vector3(midLineStartPt2.X, midLineStartPt2.Y, B1.Z), angleZX2);
            B2 = GeoMathUtil.RotatePointClockwise3(B2, new Vector3(midLineStartPt2.X, midLineStartPt2.Y, B2.Z), angleZX2);

            // Keeping X and Z lets the cross-section be handled as a 2D polygon whose Y holds the
            // original height.
            Vector2 pointAMin = new Vector2(A1.X, A1.Z);
            Vector2 pointBMin = new Vector2(A2.X, A2.Z);
            Vector2 pointBMax = new Vector2(B1.X, B1.Z);
            Vector2 pointAMax = new Vector2(B2.X, B2.Z);

            List<LwPolylineVertex> datumVertex = new List<LwPolylineVertex>();


            LwPolylineVertex A = new LwPolylineVertex(pointAMin);
            LwPolylineVertex B = new LwPolylineVertex(pointBMin);
            LwPolylineVertex C = new LwPolylineVertex(pointBMax);
            LwPolylineVertex D = new LwPolylineVertex(pointAMax);
            LwPolylineVertex E = new LwPolylineVertex(pointAMin);

            datumVertex.Add(A);
            datumVertex.Add(B);
            datumVertex.Add(C);
            datumVertex.Add(D);
            datumVertex.Add(E);

            // As in the planar hypotenuse builder, the polygon is made counterclockwise so the
            // fixed positive fillet bulge turns the right way, and the references to A to D
            // survive the reversal.
            if (!GeoMathUtil.IsPolygonAntiClockWise(datumVertex.Select(o => o.Position).ToList()))
            {
                SetVertexReverse(datumVertex);
            }
            if (slot.CornerRadius > 0.0)
            {
                InsertRCornerToVertexes(datumVertex, A, slot.CornerRadius);
                InsertRCornerToVertexes(datumVertex, B, slot.CornerRadius);
                InsertRCornerToVertexes(datumVertex, C, slot.CornerRadius);
                InsertRCornerToVertexes(datumVertex, D, slot.CornerRadius);
            }

            // The outline is sampled as an open polyline in machining direction, so no closing
            // segment is added beyond the last vertex.
            List<Vector3> flatPoints = LwPolylineToPolyline(datumVertex, false, true);


            var getResult = flatPoints.ToList();

            List<Vector3> points3D = new List<Vector3>();

            foreach (Vector3 item in getResult)
            {


                // The sampled Y carried the original height, so it moves back to Z, and every
                // point is placed at the midpoint's plan Y before the rotation back.
                var liftedPoint = new Vector3(item.X, midLineStartPt2.Y, item.Y);

                points3D.Add(liftedPoint);
            }

            var angleZX = GeoMathUtil.CalculateAngle(new Vector2(0, 1), slot.HypotenuseVector, true, 2);

            for (int i = 0; i < points3D.Count; i++)
            {
                points3D[i] = GeoMathUtil.RotatePointClockwise3(points3D[i], new Vector3(midLineStartPt2.X, midLineStartPt2.Y, points3D[i].Z), angleZX);
            }

            return points3D;
        }
        #region 倾斜镜像铣抽取
        //根据工艺库参数获取工件侧面法向圆弧槽孔坐标
        //IsGenNc 20230320
        public static List<LwPolylineVertex> GetObliqueSlotCircleCornerVertexesFromParam(double slotCornerRadius, OperatePlaneFlags slotOperatePlane,
            bool isHorX, Vector3 slotStartPoint, Vector3 slotEndPoint, double slotWidth)
        {
            // Builds a slot rectangle in plan X/Y whatever slotOperatePlane says, rounds its
            // corners, and never reverses it. A negative radius becomes 0, which leaves sharp
            // corners.
            var vertexes = new List<LwPolylineVertex>();

            if (slotCornerRadius < 0.0)
                slotCornerRadius = 0.0; //圆角半径小于0时，默认为0，不加圆角

            LwPolylineVertex upLeftPt, downLeftPt, downRightPt, upRightPt, leftPt;
            upLeftPt = new LwPolylineVertex();
            downLeftPt = new LwPolylineVertex();
            downRightPt = new LwPolylineVertex();
            upRightPt = new LwPolylineVertex();
            leftPt = new LwPolylineVertex();

            double leftPtValue = 0;
            double rightPtValue = 0;

            double aPoint = 0;

            // Along X, leftPtValue holds the larger X and rightPtValue the smaller, and the width
            // is centred on the start Y. For start X 100, end X 40, Y 50 and width 10 the corners
            // are (40,55), (40,45), (100,45), (100,55), closing at (40,55), which is
            // counterclockwise.
            if (isHorX)        // X方向为槽长，Y方向为宽
            {
                // 1---0
                // |   |
                // 2---3
                //确定最大，最小点 he 常量z
                if (slotStartPoint.X > slotEndPoint.X)
                {
                    leftPtValue = slotStartPoint.X;
                    rightPtValue = slotEndPoint.X;
                }
                else
                {
                    leftPtValue = slotEndPoint.X;
                    rightPtValue = slotStartPoint.X;
                }
                aPoint = slotStartPoint.Y;

                upLeftPt = new LwPolylineVertex(rightPtValue, aPoint + slotWidth / 2);
                downLeftPt = new LwPolylineVertex(rightPtValue, aPoint - slotWidth / 2);
                downRightPt = new LwPolylineVertex(leftPtValue, aPoint - slotWidth / 2);
                upRightPt = new LwPolylineVertex(leftPtValue, aPoint + slotWidth / 2);
                leftPt = new LwPolylineVertex(rightPtValue, aPoint + slotWidth / 2);
            }
            else                // Y方向为槽长，X方向为宽
            {
                //   0---1
                //   |   |
                //   3---2
                //确定最大，最小点 he 常量z
                if (slotStartPoint.Y > slotEndPoint.Y)
                {
                    // Along Y, leftPtValue again holds the larger coordinate and the width is
                    // centred on the start X. The corners run top-left, bottom-left, bottom-right,
                    // top-right, which is also counterclockwise and so fits the positive fillet
                    // bulge.
                    leftPtValue = slotStartPoint.Y;
                    rightPtValue = slotEndPoint.Y;
                }
                else
                {
                    leftPtValue = slotEndPoint.Y;
                    rightPtValue = slotStartPoint.Y;
                }
                aPoint = slotStartPoint.X;

                upLeftPt = new LwPolylineVertex(aPoint - slotWidth / 2, leftPtValue);
                downLeftPt = new LwPolylineVertex(aPoint - slotWidth / 2, rightPtValue);
                downRightPt = new LwPolylineVertex(aPoint + slotWidth / 2, rightPtValue);
                upRightPt = new LwPolylineVertex(aPoint + slotWidth / 2, leftPtValue);
                leftPt = new LwPolylineVertex(aPoint - slotWidth / 2, leftPtValue);
            }

            vertexes.Add(upLeftPt);
            vertexes.Add(downLeftPt);
            vertexes.Add(downRightPt);
            vertexes.Add(upRightPt);
            vertexes.Add(leftPt);

            // The four corners are rounded by reference. The closing vertex is rebuilt when the
            // first corner is replaced.
            if (slotCornerRadius > 0.0)
            {
                InsertRCornerToVertexes(vertexes, upLeftPt, slotCornerRadius);
                InsertRCornerToVertexes(vertexes, downLeftPt, slotCornerRadius);
                InsertRCornerToVertexes(vertexes, downRightPt, slotCornerRadius);
                InsertRCornerToVertexes(vertexes, upRightPt, slotCornerRadius);
            }

            return vertexes;
        }



        //根据工艺库参数获取工件侧面法向圆弧槽孔坐标  坡口角矩形已翻转
        //IsGenNc 20230320
        public static List<LwPolylineVertex> GetSlotCircleCornerVertexesFromParam(double slotCornerRadius, OperatePlaneFlags slotOperatePlane,
            bool isHorX, Vector3 slotStartPoint, Vector3 slotEndPoint, double slotWidth, bool isGenNC = false)
        {
            // Builds a slot rectangle in the 2D frame of its operating face. Top and bottom use
            // plan X/Y, front and back use X and Z, and left and right use Y and Z. The corners
            // are rounded, and bottom, back and left are reversed unless isGenNC is set. Any other
            // plane keeps the five vertices from the parameterless constructor.
            var vertexes = new List<LwPolylineVertex>();

            if (slotCornerRadius < 0.0)
                slotCornerRadius = 0.0; //圆角半径小于0时，默认为0，不加圆角

            LwPolylineVertex upLeftPt, downLeftPt, downRightPt, upRightPt, leftPt;
            upLeftPt = new LwPolylineVertex();
            downLeftPt = new LwPolylineVertex();
            downRightPt = new LwPolylineVertex();
            upRightPt = new LwPolylineVertex();
            leftPt = new LwPolylineVertex();

            double leftPtValue = 0;
            double rightPtValue = 0;

            double aPoint = 0;
            bool isDirReversed = false;       // 是否反向

            // On top and bottom faces the corners match the oblique builder: the larger coordinate
            // along the slot is in leftPtValue, and the width is centred on the start's other
            // coordinate.
            if (slotOperatePlane == OperatePlaneFlags.TopDirected || slotOperatePlane == OperatePlaneFlags.BottomDirected)//左下基准坐标
            {
                if (isHorX)        // X方向为槽长，Y方向为宽
                {
                    // 1---0
                    // |   |
                    // 2---3
                    //确定最大，最小点 he 常量z
                    if (slotStartPoint.X > slotEndPoint.X)
                    {
                        leftPtValue = slotStartPoint.X;
                        rightPtValue = slotEndPoint.X;
                    }
                    else
                    {
                        leftPtValue = slotEndPoint.X;
                        rightPtValue = slotStartPoint.X;
                    }
                    aPoint = slotStartPoint.Y;

                    upLeftPt = new LwPolylineVertex(rightPtValue, aPoint + slotWidth / 2);
                    downLeftPt = new LwPolylineVertex(rightPtValue, aPoint - slotWidth / 2);
                    downRightPt = new LwPolylineVertex(leftPtValue, aPoint - slotWidth / 2);
                    upRightPt = new LwPolylineVertex(leftPtValue, aPoint + slotWidth / 2);
                    leftPt = new LwPolylineVertex(rightPtValue, aPoint + slotWidth / 2);
                }
                else                // Y方向为槽长，X方向为宽
                {
                    //   0---1
                    //   |   |
                    //   3---2
                    //确定最大，最小点 he 常量z
                    if (slotStartPoint.Y > slotEndPoint.Y)
                    {
                        leftPtValue = slotStartPoint.Y;
                        rightPtValue = slotEndPoint.Y;
                    }
                    else
                    {
                        leftPtValue = slotEndPoint.Y;
                        rightPtValue = slotStartPoint.Y;
                    }
                    aPoint = slotStartPoint.X;

                    upLeftPt = new LwPolylineVertex(aPoint - slotWidth / 2, leftPtValue);
                    downLeftPt = new LwPolylineVertex(aPoint - slotWidth / 2, rightPtValue);
                    downRightPt = new LwPolylineVertex(aPoint + slotWidth / 2, rightPtValue);
                    upRightPt = new LwPolylineVertex(aPoint + slotWidth / 2, leftPtValue);
                    leftPt = new LwPolylineVertex(aPoint - slotWidth / 2, leftPtValue);
                }

                // The bottom face is flagged for reversal, which takes effect after the corners
                // are rounded.
                if (slotOperatePlane == OperatePlaneFlags.BottomDirected)
                    isDirReversed = true;
            }

            else if (slotOperatePlane == OperatePlaneFlags.FrontDirected || slotOperatePlane == OperatePlaneFlags.BackDirected)
            {

                //确定最大，最小点 he 常量z
                if (slotStartPoint.X > slotEndPoint.X)
                {
                    leftPtValue = slotStartPoint.X;
                    rightPtValue = slotEndPoint.X;
                }
                else
                {
                    leftPtValue = slotEndPoint.X;
                    rightPtValue = slotStartPoint.X;
                }
                // On front and back faces the slot runs along X, and the width is centred on the
                // start height Z.
                aPoint = slotStartPoint.Z;

                //左下基准位置
                upLeftPt = new LwPolylineVertex(rightPtValue, aPoint + slotWidth / 2);
                downLeftPt = new LwPolylineVertex(rightPtValue, aPoint - slotWidth / 2);
                downRightPt = new LwPolylineVertex(leftPtValue, aPoint - slotWidth / 2);
                upRightPt = new LwPolylineVertex(leftPtValue, aPoint + slotWidth / 2);
                leftPt = new LwPolylineVertex(rightPtValue, aPoint + slotWidth / 2);

                if (slotOperatePlane == OperatePlaneFlags.BackDirected)
                    isDirReversed = true;
            }

            else if (slotOperatePlane == OperatePlaneFlags.LeftDirected || slotOperatePlane == OperatePlaneFlags.RightDirected)
            {
                //确定最大，最小点 he 常量z
                if (slotStartPoint.Y > slotEndPoint.Y)
                {
                    leftPtValue = slotStartPoint.Y;
                    rightPtValue = slotEndPoint.Y;
                }
                else
                {
                    leftPtValue = slotEndPoint.Y;
                    rightPtValue = slotStartPoint.Y;
                }
                // On left and right faces the slot runs along Y, and the width is centred on the
                // start height Z.
                aPoint = slotStartPoint.Z;

                upLeftPt = new LwPolylineVertex(rightPtValue, aPoint + slotWidth / 2);
                downLeftPt = new LwPolylineVertex(rightPtValue, aPoint - slotWidth / 2);
                downRightPt = new LwPolylineVertex(leftPtValue, aPoint - slotWidth / 2);
                upRightPt = new LwPolylineVertex(leftPtValue, aPoint + slotWidth / 2);
                leftPt = new LwPolylineVertex(rightPtValue, aPoint + slotWidth / 2);

                if (slotOperatePlane == OperatePlaneFlags.LeftDirected)
                    isDirReversed = true;
            }

            vertexes.Add(upLeftPt);
            vertexes.Add(downLeftPt);
            vertexes.Add(downRightPt);
            vertexes.Add(upRightPt);
            vertexes.Add(leftPt);

            // Rounding happens while the outline is still counterclockwise, so the fixed positive
            // bulge suits it. Any reversal comes afterwards and negates the bulges.
            if (slotCornerRadius > 0.0)
            {
                InsertRCornerToVertexes(vertexes, upLeftPt, slotCornerRadius);
                InsertRCornerToVertexes(vertexes, downLeftPt, slotCornerRadius);
                InsertRCornerToVertexes(vertexes, downRightPt, slotCornerRadius);
                InsertRCornerToVertexes(vertexes, upRightPt, slotCornerRadius);
            }

            // When isGenNC is true the outline keeps its counterclockwise order even on a bottom,
            // back or left face.
            if (!isGenNC & isDirReversed)
            {
                SetVertexReverse(vertexes);
            }

            return vertexes;
        }

        /// <summary>
        /// A positive signed area means counterclockwise with Y pointing up. Fewer than three
        /// points give area 0, and so false.
        /// </summary>
        public static bool IsPolygonConterclock(List<module.CMPoint> polygon)
        {
            return (AreaOfPolygon(polygon) > 0);
        }

        /// <summary>
        /// Uses the shoelace form: half the sum of y[i]·(x[i−1] − x[i+1]) with cyclic indices. For
        /// (0,0), (1,0), (1,1), (0,1) the terms are 0, 0, 1 and 1, giving +1. A trailing point that
        /// repeats the first adds nothing, so closed and open lists give the same area.
        /// </summary>
        private static double AreaOfPolygon(List<module.CMPoint> polygon)
        {
            double s = 0;

            if (polygon.Count < 3)
                return 0;  // 不能构成一个三角形

            s = polygon[0].y * (polygon[polygon.Count - 1].x - polygon[1].x);
            for (int i = 1; i < polygon.Count; ++i)
                s += polygon[i].y * (polygon[i - 1].x - polygon[(i + 1) % polygon.Count].x);

            return s / 2;
        }
        #endregion
        /// <summary>
        /// 分割圆弧为线段
        /// </summary>
        /// <param name="vertexes"></param>
        /// <param name="isClosed"></param>
        /// <param name="isProcesDir"></param>
        /// <returns></returns>
        public static List<Vector3> LwPolylineToPolyline(List<LwPolylineVertex> vertexes, bool isClosed, bool isProcesDir)
        {
            // Uses the default arc tolerance of 0.02 for callers that do not choose one.
            return LwPolylineToPolyline(vertexes, isClosed, isProcesDir, 0.02);
        }

        /// <summary>Callers of one version pass only the vertexes: an open outline in machining direction.</summary>
        public static List<Vector3> LwPolylineToPolyline(List<LwPolylineVertex> vertexes)
        {
            return LwPolylineToPolyline(vertexes, false, true, 0.02);
        }

        /// <summary>
        /// 分割圆弧为线段
        /// </summary>
        /// <param name="vertexes"></param>
        /// <param name="isClosed"></param>
        /// <param name="isProcesDir"></param>
        /// <param name="ellipseToPointsTolerance">弧度插值角度</param>
        /// <returns></returns>
        public static List<Vector3> LwPolylineToPolyline(List<LwPolylineVertex> vertexes, bool isClosed, bool isProcesDir, double ellipseToPointsTolerance = 0.02)
        {
            // 圆弧线段化，圆弧标志：flag --> bulge(突度值)
            int devideCount = 0;
            // Walks the vertices and checks the bulge stored on the previous one. A zero bulge
            // appends the current vertex as the end of a straight segment. Otherwise the segment
            // is an arc, which is sampled from the previous point to this one.
            double devideDegree = 0.0;        // 弧度
            double tanOfAngle = 0.0;          // 剩余弧的弧度
            double lastAngle = 0.0;

            List<Vector3> odPoints = new List<Vector3>();
            double bulge = 0.0;

            List<Vector3> tempArc = new List<Vector3>();
            Vector3 vertex = new Vector3();
            Vector3 lastVertex = new Vector3();
            for (int i = 0; i < vertexes.Count; i++)
            {
                LwPolylineVertex currentVertex = vertexes[i];

                vertex = new Vector3(currentVertex.Position.X, currentVertex.Position.Y,
                     currentVertex.Z);


                // The first vertex is always emitted, and its bulge governs the segment to the
                // second vertex.
                if (i == 0)
                {
                    lastVertex = vertex;

                    bulge = currentVertex.Bulge;
                    odPoints.Add(vertex);
                }
                else
                {
                    // 圆弧标志
                    if (CMathHelper.CompareDouble(bulge, 0))
                    {
                        odPoints.Add(vertex);
                    }
                    else
                    {
                        // The arc is rebuilt from its two endpoints and the bulge.
                        // GetCurvePointsCount then supplies the step angle, the number of full
                        // steps and a remaining fraction of a step, and reports whether there is
                        // anything to sample.
                        global::netMap.CArc arc = CMathHelper.GetArcFromBulge(lastVertex, vertex, bulge, Vector3.UnitZ);

                        lastAngle = arc.StartAngle;
                        var isVaildCount = CMathHelper.GetCurvePointsCount(lastAngle, arc.EndAngle, arc.Radius * 2,
                            arc.Radius * 2, ref devideDegree,
                            ref devideCount, ref tanOfAngle, ellipseToPointsTolerance);
                        //插值过小
                        tempArc.Clear();
                        if (isVaildCount)
                        {
                            // Points are generated from StartAngle in devideDegree steps, with the
                            // degree and radian constants converting between units. Each point
                            // takes its Z from the arc centre, while straight segments keep each
                            // vertex's own Z.
                            tempArc
                              .Add(new Vector3(arc.Radius * Math.Cos(lastAngle * CoreConstants.TORAD),
                                arc.Radius * Math.Sin(lastAngle * CoreConstants.TORAD),
                                0) + arc.Center);
                            for (int numCount = 0; numCount < devideCount; numCount++)
                            {
                                lastAngle += devideDegree * CoreConstants.TODEG;
                                tempArc
                                  .Add(new Vector3(arc.Radius * Math.Cos(lastAngle * CoreConstants.TORAD),
                                    arc.Radius * Math.Sin(lastAngle * CoreConstants.TORAD),
                                    0) + arc.Center);
                            }

                            // A final partial step of tanOfAngle times the step angle reaches the
                            // arc end exactly, even when the sweep is not a whole number of steps.
                            lastAngle += (tanOfAngle * devideDegree) * CoreConstants.TODEG;

                            tempArc
                              .Add(new Vector3(arc.Radius * Math.Cos(lastAngle * CoreConstants.TORAD),
                                arc.Radius * Math.Sin(lastAngle * CoreConstants.TORAD),
                                0) + arc.Center);


                            // The sampled points are reversed when the bulge sign and isProcesDir
                            // disagree: a positive bulge with isProcesDir false, or a negative
                            // bulge with it true.
                            if ((bulge > 0 && !isProcesDir) || (bulge < 0 && isProcesDir))
                            {
                                tempArc.Reverse();
                            }
                            // If the last sample lies less than 0.1 from the one before it, that
                            // second-to-last sample is dropped so the endpoint is not preceded by
                            // a near-duplicate.
                            if (tempArc.Count > 2 &&  Vector3.Distance(tempArc[tempArc.Count -1], tempArc[tempArc.Count - 2]) < 0.1)
                            {
                                tempArc.RemoveAt(tempArc.Count - 2);
                            }
                            // The first sample repeats the point already emitted for the previous
                            // vertex, so it is removed after any reversal.
                            tempArc.RemoveAt(0);
                        }
                        else
                        {
                            // When no samples are produced, the arc is replaced by its chord, and
                            // only the end vertex is appended.
                            tempArc
                              .Add(vertex);
                        }
                        odPoints.AddRange(tempArc);
                    }
                    lastVertex = vertex;
                    bulge = currentVertex.Bulge;
                }
            }
            // A closed outline adds the segment from the last emitted point back to vertex 0,
            // using the last vertex's bulge. A straight closing segment is skipped when the
            // outline already ends on the first point. An empty input with isClosed false gives an
            // empty result.
            if (isClosed)
            {
                vertex = new Vector3(vertexes[0].Position.X, vertexes[0].Position.Y,
                    vertexes[0].Z);
                //圆弧标志
                if (GeoMathUtil.CompareDouble(bulge, 0))
                {
                    if (!odPoints[odPoints.Count - 1].Equals(vertex))
                    {
                        odPoints.Add(vertex);
                    }
                }
                else
                {
                    //圆弧路径产生
                    global::netMap.CArc arc = CMathHelper.GetArcFromBulge(odPoints[odPoints.Count - 1], vertex, bulge, Vector3.UnitZ);

                    lastAngle = arc.StartAngle;
                    // The closing arc is always sampled with a fixed 0.02, whatever
                    // ellipseToPointsTolerance is.
                    var isVaildCount = CMathHelper.GetCurvePointsCount(lastAngle, arc.EndAngle, arc.Radius * 2,
                            arc.Radius * 2, ref devideDegree,
                            ref devideCount, ref tanOfAngle, 0.02);
                    //插值过小
                    tempArc.Clear();
                    if (isVaildCount)
                    {
                        tempArc
                          .Add(new Vector3(arc.Radius * Math.Cos(lastAngle * CoreConstants.TORAD),
                            arc.Radius * Math.Sin(lastAngle * CoreConstants.TORAD),
                            0) + arc.Center);
                        for (int numCount = 0; numCount < devideCount; numCount++)
                        {
                            lastAngle += devideDegree * CoreConstants.TODEG;
                            tempArc
                              .Add(new Vector3(arc.Radius * Math.Cos(lastAngle * CoreConstants.TORAD),
                                arc.Radius * Math.Sin(lastAngle * CoreConstants.TORAD),
                                0) + arc.Center);
                        }

                        lastAngle += (tanOfAngle * devideDegree) * CoreConstants.TODEG;

                        tempArc
                          .Add(new Vector3(arc.Radius * Math.Cos(lastAngle * CoreConstants.TORAD),
                            arc.Radius * Math.Sin(lastAngle * CoreConstants.TORAD),
                            0) + arc.Center);
                        if ((bulge > 0 && !isProcesDir) || (bulge < 0 && isProcesDir))
                        {
                            tempArc.Reverse();
                        }
                        if (tempArc.Count > 2 && Vector3.Distance(tempArc[tempArc.Count - 1], tempArc[tempArc.Count - 2]) < 0.1)
                        {
                            tempArc.RemoveAt(tempArc.Count - 2);
                        }
                        tempArc.RemoveAt(0);
                        
                    }
                    else
                    {
                        if (!odPoints[odPoints.Count - 1].Equals(vertex))
                        {
                            tempArc.Add(vertex);
                        }
                    }

                    odPoints.AddRange(tempArc);


                    // After the closing arc, the final point is checked once more for a neighbour
                    // within 0.1, and the earlier point of that pair is dropped.
                    if (odPoints.Count > 2 && Vector3.Distance(odPoints[odPoints.Count - 1], odPoints[odPoints.Count - 2]) < 0.1)
                    {
                        odPoints.RemoveAt(odPoints.Count - 2);
                    }

                }
            }

            return odPoints;
        }


        /// <summary>
        /// 反转顶点顺序，并相应调整各顶点的突度值
        /// </summary>
        /// <param name="vertexes"></param>
        public static void SetVertexReverse(List<LwPolylineVertex> vertexes)
        {
            // Reverses the list in place and moves each bulge so it still belongs to its segment.
            // After reversal, entry i takes the negated bulge of entry i+1, and the last entry
            // takes the negated original bulge of the new first one. For example, [P0 0.4, P1 0,
            // P2 0] becomes [P2 0, P1 −0.4, P0 0].
            vertexes.Reverse();//反转
            // When no vertex has a bulge, the order change is all that is needed.
            if (vertexes.Count(v => v.Bulge != 0) > 0)
            {
                var firstBulge = vertexes[0].Bulge;
                for (int i = 0; i < vertexes.Count; i++)
                {
                    if (i == vertexes.Count - 1)
                        vertexes[i].Bulge = -firstBulge;
                    else
                        vertexes[i].Bulge = -vertexes[i + 1].Bulge;
                }

            }
        }

        /// <summary>
        /// 判断点的平面位置是否在板内
        /// </summary>
        /// <param name="plane">板件</param>
        /// <param name="ptV">点</param>
        /// <param name="face">面</param>
        /// <returns></returns>
        public static bool IsPtFInActualPlaneXY(CBasePanel plane, Vector3 ptV, OperatePlaneFlags face)
        {
            // Tests whether a point's plan position lies inside the panel outline. First it
            // flattens the panel's vertices into points without a closing segment and drops the
            // point's Z.
            var odPoints = LwPolylineToPolyline(plane.Vertexes, false, true);//获取周长点
            ptV = new Vector3(ptV.X, ptV.Y, 0.00);
            switch (face)
            {
                case OperatePlaneFlags.FrontDirected:
                    // On a side face the point is moved 3 units inward (front +Y, back −Y, left
                    // +X, right −X), so a point on that edge tests as inside.
                    ptV.Y += 3;
                    break;
                case OperatePlaneFlags.BackDirected:
                    ptV.Y -= 3;
                    break;
                case OperatePlaneFlags.LeftDirected:
                    ptV.X += 3;
                    break;
                case OperatePlaneFlags.RightDirected:
                    ptV.X -= 3;
                    break;
                default:
                    // On any other face the point moves up to 3 units toward the centre of the
                    // outline's bounding box on each axis, and snaps to the centre when it is
                    // closer than that. For centre (300,200) and point (10,200), X becomes 13 and
                    // Y becomes 200.
                    if (odPoints.Count > 0)
                    {
                        double midX = (odPoints.Min(O => O.X) + odPoints.Max(O => O.X)) * 0.5;
                        double midY = (odPoints.Min(O => O.Y) + odPoints.Max(O => O.Y)) * 0.5;
                        if (midX > ptV.X + 3)
                        {
                            ptV.X = ptV.X + 3;
                        }
                        else if (midX < ptV.X - 3)
                        {
                            ptV.X = ptV.X - 3;
                        }
                        else
                        {
                            ptV.X = midX;
                        }

                        if (midY > ptV.Y + 3)
                        {
                            ptV.Y = ptV.Y + 3;
                        }
                        else if (midY < ptV.Y - 3)
                        {
                            ptV.Y = ptV.Y - 3;
                        }
                        else
                        {
                            ptV.Y = midY;
                        }

                    }
                    break;
            }
            //判断点是否位于板件内
            return GeoMathUtil.PointInPolygon(ptV, odPoints);
        }
    }
}
