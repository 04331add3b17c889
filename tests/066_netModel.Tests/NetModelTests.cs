using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netMap;
using netMapModel;
using netModel.Enum;
using netModel.netBmp;
using netModel.netHole;
using netModel.netHole.EnumFlags;
using netToolLib;
using Xunit;

namespace NetModelTests
{
    public class NetModelTests
    {
        /// <summary>
        /// Four open corners counter-clockwise from the origin; the first point is not repeated at
        /// the end.
        /// </summary>
        private static List<LwPolylineVertex> Rect(double length, double width)
        {
            return new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(length, 0),
                new LwPolylineVertex(length, width), new LwPolylineVertex(0, width)
            };
        }

        // Job 1: a panel with edges, a hole and a machining step.
        [Fact]
        public void PanelWithEdgesHoleAndMachiningStep()
        {
            // The expected centre is half of each size: 600/2, 400/2 and 18/2 = (300, 200, 9).
            var panel = new CPanel { Length = 600, Width = 400, Thickness = 18 };
            panel.Vertexes.AddRange(Rect(600, 400));
            panel.Edges.Add(new CEdge { Thickness = 1, Face = (ushort)OperatePlaneFlags.Front, StartPoint = panel.Vertexes[0], EndPoint = panel.Vertexes[1] });
            var hole = new CBaseHole { CenterPoint = new Vector3(100, 50, 18), Diameter = 8, OperatePlane = OperatePlaneFlags.Up };
            panel.Holes.Add(hole);
            var step = new CMachining { ID = "1", Face = (ushort)OperatePlaneFlags.Up, X = 100, Y = 50, Depth = 12, Diameter = 8 };
            step.Vertexes.AddRange(Rect(10, 10));
            panel.Machines.Add(step);

            // Only the hole is among CamObjects; the step added to Machines is not, so Single
            // succeeds.
            Assert.Same(hole, panel.CamObjects.Single());
            Assert.Equal(600, panel.MaxX);
            Assert.Equal(new Vector3(300, 200, 9), panel.PanelCenter);
            Assert.Equal(OperatePlaneFlags.Up, CMachining.UshortConvertToOperatePlane(step.Face));
            // The face number comes back as text, "5" for Up.
            Assert.Equal("5", CMachining.OperatePlaneConvertToUshort(OperatePlaneFlags.Up));

            // a copy with its own (equal) vertices is the same step
            var copy = new CMachining { ID = "1", Face = step.Face, X = 100, Y = 50, Depth = 12, Diameter = 8 };
            copy.Vertexes.AddRange(Rect(10, 10));
            // Equality goes by vertex values, not by list identity. The copy has its own list with
            // equal corners, so it is equal. Moving one corner to (10,11) makes it differ.
            Assert.True(step.Equals(copy));
            copy.Vertexes[2].Position = new Vector2(10, 11);
            Assert.False(step.Equals(copy));
        }

        // Job 2: machining-operation objects: extents, display name, oblique hole axis.
        [Fact]
        public void OperationObjectsGiveExtentsNamesAndObliqueAxis()
        {
            var slot = new CBaseSlot { StartPoint = new Vector3(10, 50, 18), EndPoint = new Vector3(110, 50, 18), Width = 6, OperatePlane = OperatePlaneFlags.Up };
            // The extents come from the two end points only; the width of 6 does not widen XMin or
            // XMax.
            Assert.Equal(110, slot.XMax);
            Assert.Equal(10, slot.XMin);
            // The face is printed by its enum name; Up has aliases (Top, 正面, ...), any of which the runtime may print.
            Assert.Contains(OperatePlaneFlags.Up.ToString(), slot.ToString());

            var oblique = new CBaseObliqueHole { CenterPoint = new Vector3(100, 100, 18), Depth = 10, OperatePlane = OperatePlaneFlags.Up };
            oblique.ObliqueFace = OperatePlaneFlags.Right;
            // With ObliqueFace Right the axis tilts 45° toward +X, so the normal is (√½, 0, √½).
            // The bottom lies depth 10 back along it: x = 100 − 7.071 ≈ 92.93 and z = 18 − 7.071 ≈
            // 10.93.
            double h = System.Math.Sqrt(0.5);
            Assert.True(Vector3.Equals(new Vector3(h, 0, h), oblique.ObliqueNormal, 1e-9));
            Assert.True(Vector3.Equals(new Vector3(100 - 10 * h, 100, 18 - 10 * h), oblique.BottomCenterPoint, 1e-9));

            var panel = new CBasePanel { Length = 600, Width = 400, Thickness = 18 };
            panel.Vertexes.AddRange(Rect(600, 400));
            // An open cut through the full thickness of 18, from the edge at (0,200) to (300,200),
            // counts as an output shape.
            var cut = new CBaseMilling { Depth = 18, IsClosed = false };
            cut.Vertexes.Add(new LwPolylineVertex(0, 200));
            cut.Vertexes.Add(new LwPolylineVertex(300, 200));
            Assert.True(cut.MillingIsOutputShape(panel));
        }

        // Job 3: parameter sets: copies and face conversions.
        [Fact]
        public void ParameterSetsCopyAndConvertFaces()
        {
            var param = new CDoorHandleParam(DoorHandlesType.SquareMoon) { Width = 120, Depth = 9, CurFace = OperatePlaneFlags.Up };
            var copy = param.DeepCopySelf();
            Assert.NotSame(param, copy);
            Assert.Equal(120, copy.Width);
            Assert.Equal(9, copy.Depth);
            // The copy is independent, so changing its width leaves the original at 120.
            copy.Width = 80;
            Assert.Equal(120, param.Width);

            // Front maps to Back, while Up is returned unchanged.
            Assert.Equal(OperatePlaneFlags.Back, CObliqueHoleParam.GetObliqueFaceFromBottomOrTop(OperatePlaneFlags.Front));
            Assert.Equal(OperatePlaneFlags.Up, CObliqueHoleParam.GetObliqueFaceFromBottomOrTop(OperatePlaneFlags.Up));
        }

        // Job 4: map geometries give their extents.
        [Fact]
        public void MapGeometriesGiveExtents()
        {
            IGeometry arc = new CArc { Center = new Vector3(50, 50, 0), Radius = 10, StartAngle = 0, EndAngle = 90 };
            // Extent is the box of the whole circle, centre ± radius (40..60), although the arc
            // only spans 0°–90°.
            CRectangle box = arc.Extent;
            Assert.Equal(new Vector3(40, 40, 0), new Vector3(box.LowLeft.X, box.LowLeft.Y, 0));
            Assert.Equal(new Vector3(60, 60, 0), new Vector3(box.UpRight.X, box.UpRight.Y, 0));

            // GetExtent is the tight box of the quarter arc: x from 50 to 60 and y up to 60. It is
            // compared to 9 places because the ends come from cosines.
            var tight = ((CArc)arc).GetExtent;
            Assert.Equal(50, tight.LowLeft.X, 9);
            Assert.Equal(60, tight.UpRight.X, 9);
            Assert.Equal(60, tight.UpRight.Y, 9);
        }

        // Job 5: axis positions for NC output.
        [Fact]
        public void PositionsSplitAndMerge()
        {
            var cur = new Position { X1 = 0, X2 = 0, Y1 = 0 };
            var dest = new Position { X1 = 100, X2 = 100, Y1 = 50 };
            // Moving 10 of the 100 along X moves Y in proportion: 50 × 10 / 100 = 5. Z1 is set in
            // neither position, so it stays null.
            Position split = Position.GetXSplitPosition(cur, dest, 10);
            Assert.Equal(10, split.X1);
            Assert.Equal(5, split.Y1);
            Assert.Null(split.Z1);

            var a = new Position { X1 = 10 };
            // A value 0.05 from the existing X1 is accepted and X1 keeps 10, while the missing Y1
            // is filled in. A difference of 1 throws.
            a.Merge(new Position { X1 = 10.05, Y1 = 3 });
            Assert.Equal(10, a.X1);
            Assert.Equal(3, a.Y1);
            Assert.Throws<CamException>(() => a.Merge(new Position { X1 = 11 }));

            Assert.True(DeviceTypeHelper.IsPTPAndDoorWallDevice(DeviceTypeEnum.PTP));
        }

        // Job 6: a circle of radius 10 fitted at the corner (10,0) between a line coming from (20,0) and the point (0,10).
        [Fact]
        public void ArcFittedAtCorner()
        {
            // The line from (20,0) ends at the corner (10,0). A radius-10 circle tangent there and
            // passing through (0,10) has its centre at (10,10).
            var circle = CCircularStandardEquation.MakeCircularFromLineToCircular(new Vector2(20, 0), new Vector2(10, 0), new Vector2(0, 10), 10);
            Assert.Equal(10, circle.centerX, 9);
            Assert.Equal(10, circle.centerY, 9);
            double y = 0;
            // x = 0 lies on the circle at y = 10. x = 25 lies outside the range 10 ± 10, so there
            // is no edge point.
            Assert.True(circle.GetCircleEdgeYByX(0, ref y));
            Assert.Equal(10, y, 9);
            Assert.False(circle.GetCircleEdgeYByX(25, ref y));

            // The corner turning the other way, and the arc-then-line builder both ways: the circle
            // still passes through the corner and the far point.
            circle = CCircularStandardEquation.MakeCircularFromLineToCircular(new Vector2(20, 0), new Vector2(10, 0), new Vector2(0, -10), 10);
            Assert.Equal(10, circle.centerX, 9);
            Assert.Equal(-10, circle.centerY, 9);
            circle = CCircularStandardEquation.MakeCircularFromCircularToLine(new Vector2(0, -10), new Vector2(10, 0), new Vector2(20, 0), 10);
            Assert.Equal(10, circle.centerX, 9);
            Assert.Equal(-10, circle.centerY, 9);
            circle = CCircularStandardEquation.MakeCircularFromCircularToLine(new Vector2(0, 10), new Vector2(10, 0), new Vector2(20, 0), 10);
            Assert.Equal(10, circle.centerX, 9);
            Assert.Equal(10, circle.centerY, 9);
        }

        // Job 7: face names and placement directions round trip.
        [Fact]
        public void FaceNamesRoundTrip()
        {
            // All six faces must survive name → face. Front's name is "Y-".
            foreach (var face in new[] { OperatePlaneFlags.Front, OperatePlaneFlags.Back, OperatePlaneFlags.Left, OperatePlaneFlags.Right, OperatePlaneFlags.Up, OperatePlaneFlags.Down })
                Assert.Equal(face, PlacementDirectionEnum.GetDoorLockHoleCurFaceEnum(PlacementDirectionEnum.GetDoorLockHoleCurFaceName(face)));
            Assert.Equal("Y-", PlacementDirectionEnum.GetDoorLockHoleCurFaceName(OperatePlaneFlags.Front));
            // Directions 0..3 survive value → name → value.
            for (int i = 0; i < 4; i++)
                Assert.Equal(i, PlacementDirectionEnum.GetPlacementDirectionValue(PlacementDirectionEnum.GetPlacementDirectionName(i)));
        }
    }
}
