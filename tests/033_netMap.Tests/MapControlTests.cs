/*
 * Tests for the map control, checked through what the control exposes. They cover fitting the view
 * to the drawing, click selection, deleting with undo and redo, mirroring, dragging one line among
 * two, the pixels the canvas draws, and the checks a panel must pass before a vertical-hole edit
 * reaches the host. A shared helper builds a 400 by 300 map holding a rectangle spanning x 10 to
 * 40 and a polyline from (50,0) up to (75,50) and down to (100,0), then fits the view to them.
 */
using System.Collections.Generic;
using System.Drawing;
using netCore.Model;
using netDxf;
using netHole;
using netHoleModel;
using netMap;
using netMapModel;
using netModel.netHole;
using Xunit;

namespace NetMapTests
{
    public class MapControlTests
    {
        private static IxneNia MapWithRectangleAndPolyline(out CFeature rect, out CFeature polyline)
        {
            // The size is set before features are added and the view is fitted, because the
            // expected Zoom depends on the canvas size.
            var map = new IxneNia { Size = new Size(400, 300) };
            rect = new CFeature { Shape = new CRectangle(40, 10, 40, 10) };
            var pl = new CPolyline();
            pl.Points.AddRange(new[] { new Vector3(50, 0, 0), new Vector3(75, 50, 0), new Vector3(100, 0, 0) });
            polyline = new CFeature { Shape = pl };
            map.AddFeatures(new[] { rect, polyline });
            // Fitting centres the view on the joint extents, x 10 to 100 and y 0 to 50, which
            // gives the centre (55, 25) the test checks.
            map.Zoom2Fullext();
            return map;
        }

        // Job 1: fit, zoom, click-select, delete, undo/redo and mirror on the map control.
        [Fact]
        public void MapFitsSelectsDeletesMirrorsAndUndoes()
        {
            var map = MapWithRectangleAndPolyline(out var rect, out var polyline);
            var canvas = map.CanvasSize;
            Assert.Equal(55f, map.CenterX, 3);
            Assert.Equal(25f, map.CenterY, 3);
            // Zoom is world units per canvas pixel: the larger of 90 over the canvas width and 50
            // over the canvas height, so both spans fit, divided by 0.97 to leave a margin.
            Assert.Equal(System.Math.Max(90f / canvas.Width, 50f / canvas.Height) / 0.97f, map.Zoom, 5);
            float fitted = map.Zoom;
            map.ZoomIn();
            // ZoomIn halves the units per pixel, so the drawing shows twice as large.
            Assert.Equal(fitted / 2, map.Zoom, 5);
            map.Zoom2Fullext();

            // The polyline's apex is mapped back to screen space after refitting, so the click
            // lands on the polyline and not on the rectangle.
            var onPolyline = map.WorldToScreen(new Vector3(75, 50, 0));
            // Passing the same point as both ends of the pointer gesture makes it a click, not a
            // drag.
            map.Pointer(onPolyline, onPolyline);
            Assert.Equal(new[] { polyline }, map.SelectedFeatures);
            // Selecting alone records no undo step.
            Assert.False(map.CanUndo);

            map.DeleteSelection();
            Assert.Equal(new[] { rect }, map.Features);
            Assert.True(map.CanUndo);
            Assert.False(map.CanRedo);
            map.Undo();
            Assert.Equal(new[] { rect, polyline }, map.Features);
            Assert.True(map.CanRedo);
            map.Redo();
            Assert.Equal(new[] { rect }, map.Features);
            // This undo brings the polyline back, so the mirror below acts on both features.
            map.Undo();

            // With nothing selected, every feature is mirrored about the centre of the extents, x
            // = 55. The rectangle's left edge at 10 goes to 100 and its right edge at 40 goes to
            // 70, while the polyline end (100,0) goes to (10,0).
            map.MirrorFeatures(MirrorPlane.ZOY); // nothing selected: all features about x = 55
            var r = (CRectangle)rect.Shape;
            Assert.Equal(70, r.Left, 6);
            Assert.Equal(100, r.Right, 6);
            Assert.Equal(new Vector3(10, 0, 0), ((CPolyline)polyline.Shape).Points[2]);
            // The undo restores coordinates on the same shape object that r still refers to, so
            // r.Left reads 10 again.
            map.Undo();
            Assert.Equal(10, r.Left, 6);
            Assert.True(map.CanRedo);
        }

        /// <summary>A two-point line whose geometry type is the editor's line type.</summary>
        private class LineShape : CPolyline, IGeometry
        {
            /// <summary>
            /// Only the geometry type is overridden, so the editor handles this two-point polyline
            /// as a line.
            /// </summary>
            GeometryTypeFlags IGeometry.GeoType => (GeometryTypeFlags)HoleSlice.CONST_LINE;
        }

        private static netMap.CLine Line(Vector3 start, Vector3 end)
        {
            var line = new netMap.CLine(start, end);
            // The line's shape is swapped for a LineShape holding the same two points, so dragging
            // works on the line type.
            line.Shape = new LineShape { Points = new List<Vector3> { start, end } };
            return line;
        }

        // Dragging one of two lines moves that line and returns it; the other line stays put.
        [Fact]
        public void DraggingALineMovesThatLineOnly()
        {
            var map = new IxneNia();
            var first = Line(new Vector3(0, 0, 0), new Vector3(10, 0, 0));
            var second = Line(new Vector3(0, 20, 0), new Vector3(10, 20, 0));
            map.AddFeatures(new CFeature[] { first, second });

            var delta = new Vector3();
            // Dragging from (1,1) to (4,5) returns the hit line and sets delta to the offset
            // (3,4), and both of its points move by that offset.
            var moved = new CGeoEdit().GetFeatureMoveToPt(map, first, new Vector3(1, 1, 0), new Vector3(4, 5, 0), ref delta);

            Assert.Same(first, moved);
            Assert.Equal(new Vector3(3, 4, 0), delta);
            Assert.Equal(new[] { new Vector3(3, 4, 0), new Vector3(13, 4, 0) }, first.Points);
            Assert.Equal(new[] { new Vector3(0, 20, 0), new Vector3(10, 20, 0) }, second.Points);
        }

        // Job 1: the canvas draws the rectangle's edge in the layer colour on the background.
        [Fact]
        public void CanvasDrawsTheRectangleEdge()
        {
            var map = MapWithRectangleAndPolyline(out _, out _);
            // With the grid off, the pixel inside the rectangle shows the bare black background.
            map.ShowNetGrid = false;
            var canvas = map.CanvasSize;
            using (var bmp = new Bitmap(canvas.Width, canvas.Height))
            {
                map.pictureBox_Canvas.DrawToBitmap(bmp, new Rectangle(0, 0, canvas.Width, canvas.Height));
                // (25,10) lies on one of the rectangle's edges and (25,25) lies inside it, and
                // both are rounded to whole pixels before being read.
                var edge = Point.Round(map.WorldToScreen(new Vector3(25, 10, 0)));
                var inside = Point.Round(map.WorldToScreen(new Vector3(25, 25, 0)));
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(edge.X, edge.Y).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(inside.X, inside.Y).ToArgb());
            }
        }

        // Job 2: EditVerticalHole reaches the host only after the panel checks let it through.
        [Fact]
        public void EditVerticalHoleIsRaisedOnlyWhenThePanelChecksPass()
        {
            var map = new IxneNia();
            var panel = new CBasePanel { Length = 600, Width = 400 };
            // The panel gets a parameter set holding a depth and a shelf distance, and the hole
            // gets a hole-type table with one row.
            panel.ParamUtil = new GlobalProcessParamUtil(1, new Dictionary<string, object> { { "Depth", 12.0 }, { "ShelvesDistance", 32.0 } });
            var hole = new CBaseHole { CenterPoint = new Vector3(100, 50, 0), Diameter = 5 };
            hole.ParentPanel = panel;
            var table = new HoleParamTable();
            table.Rows.Add(new Dictionary<string, object> { { "HoleValue", "1" } });
            hole.HoleParamsDictionary[ECncDataName.Model_VerticalHole_HoleType] = table;
            var raised = new List<GlobalProcessParamUtil>();
            map.EditVerticalHole += (h, p, u) => raised.Add(u);

            // When the checks pass, the event hands the host the panel's own parameter object.
            map.OnEditVerticalHole(hole, panel);
            Assert.Equal(new[] { panel.ParamUtil }, raised);

            panel.ParamUtil = null; // no parameters: the first check stops the edit
            map.OnEditVerticalHole(hole, panel);
            Assert.Single(raised);
        }
    }
}
