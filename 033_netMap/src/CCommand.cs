/*
 * Undoable map edits. Each command holds what it needs to apply and reverse one edit, and takes
 * the IxneNia map as an argument on every call. CCommandList.Do runs a command's Redo first and
 * only then adds it to the map's history, so Undo is called on a command that has already been
 * applied. Deleting removes features and remembers their indices. Transforming and moving rewrite
 * each feature's geometry in place through the shared point-mapping routine
 * CCommandTransformFeatures.Apply; moving builds its translate and inverse-translate mappings from
 * a delta it captures.
 */
namespace netMap
{
    /// <summary>
    /// Commands receive the map on each Redo and Undo call rather than storing it, so one instance
    /// can act on whatever map is passed.
    /// </summary>
    public abstract class CCommand
    {
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="map"></param>
        public abstract void Undo(IxneNia map);
        /// <summary>
        /// 重做
        /// </summary>
        /// <param name="map"></param>
        public abstract void Redo(IxneNia map);
    }
}

namespace netMap
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using netDxf;
    using netDxf.Entities;
    using netMapModel;

    /// <summary>
    /// 删除要素: Redo 从地图 (与选中表) 拿掉, Undo 放回原位置
    /// </summary>
    public class CCommandDeleteFeatures : CCommand
    {
        /// <summary>
        /// The caller's list is stored by reference, not copied, so later changes the caller makes
        /// to it also change what Redo removes and Undo restores.
        /// </summary>
        private readonly List<CFeature> deleted;
        /// <summary>
        /// positions[i] is the index deleted[i] had at the moment it was removed during the latest
        /// Redo, or -1 if it was not in the map.
        /// </summary>
        private readonly List<int> positions = new List<int>();

        public CCommandDeleteFeatures(List<CFeature> features)
        {
            deleted = features;
        }

        public override void Redo(IxneNia map)
        {
            // Cleared so that a Redo after an Undo records fresh indices instead of appending to
            // old ones, which keeps positions aligned with deleted.
            positions.Clear();
            foreach (var f in deleted)
            {
                // The index is read after earlier items of this batch were already removed, so it
                // is relative to the shrinking list. For example, deleting items at 2 and 5
                // records 2 and then 4.
                positions.Add(map.Features.IndexOf(f));
                map.Features.Remove(f);
                map.SelectedFeatures.Remove(f);
                // Removed features are also dropped from SelectedFeatures and deselected, so Undo
                // puts them back unselected.
                f.IsSelected = false;
            }
        }

        public override void Undo(IxneNia map)
        {
            // Walking backwards re-inserts each item into the same list state its index was
            // recorded against. Continuing the example above, the item at 4 goes back first and
            // then the one at 2, which restores 2 and 5.
            for (int i = deleted.Count - 1; i >= 0; i--)
            {
                int at = positions[i];
                // A negative index means the feature was not in the map at Redo time, so nothing
                // is re-inserted for it.
                if (at < 0)
                    continue;
                // Math.Min clamps the index to the end if the list has shrunk since Redo, so
                // Insert never gets an out-of-range index.
                map.Features.Insert(Math.Min(at, map.Features.Count), deleted[i]);
            }
        }
    }

    /// <summary>
    /// 变换要素的几何 (平移, 旋转, 镜像): Redo 用 forward, Undo 用 inverse. 镜像时圆弧起止对调, 凸度反号.
    /// </summary>
    public class CCommandTransformFeatures : CCommand
    {
        private readonly List<CFeature> features;
        /// <summary>
        /// forward and inverse must be exact inverses of each other. Undo only applies inverse, so
        /// any mismatch leaves the geometry shifted after a Redo/Undo cycle.
        /// </summary>
        private readonly Func<Vector3, Vector3> forward;
        private readonly Func<Vector3, Vector3> inverse;
        private readonly bool isMirror;

        public CCommandTransformFeatures(List<CFeature> features, Func<Vector3, Vector3> forward, Func<Vector3, Vector3> inverse, bool isMirror)
        {
            this.features = features;
            this.forward = forward;
            this.inverse = inverse;
            this.isMirror = isMirror;
        }

        public override void Redo(IxneNia map)
        {
            foreach (var f in features)
                Apply(f.Shape, forward, isMirror);
        }

        public override void Undo(IxneNia map)
        {
            // The same isMirror flag is passed because the inverse of a reflection is also a
            // reflection.
            foreach (var f in features)
                Apply(f.Shape, inverse, isMirror);
        }

        /// <summary>
        /// 把点变换 f 用到一个几何对象上
        /// </summary>
        public static void Apply(IGeometry shape, Func<Vector3, Vector3> f, bool isMirror)
        {
            // Dispatches on the concrete geometry type; shapes of any other type are left
            // unchanged without error. Each branch assigns new values to the shape's properties.
            if (shape is CPolyline pl)
                pl.Points = pl.Points.Select(f).ToList();
            else if (shape is CLwPolyLine lw)
            {
                // Points may be null on a CLwPolyLine; the LwVertex list is transformed either
                // way.
                if (lw.Points != null)
                    lw.Points = lw.Points.Select(f).ToList();
                foreach (var v in lw.LwVertex)
                {
                    // Vertices are 2D, so each is lifted to 3D with the polyline's Elevation as Z
                    // before mapping, and the mapped Z is dropped.
                    var p = f(new Vector3(v.Position.X, v.Position.Y, lw.Elevation));
                    v.Position = new Vector2(p.X, p.Y);
                    // A reflection reverses the turning direction, so the bulge sign is flipped to
                    // keep each arc segment bulging toward the same side of its mapped chord.
                    if (isMirror)
                        v.Bulge = -v.Bulge;
                }
            }
            else if (shape is CArc arc)
            {
                // The arc is rebuilt from its mapped end points. Start and end are placed from the
                // old center, mapped, and their angles are then measured from the mapped center.
                // Radius is kept, so f is expected to preserve distances.
                var start = f(Polar(arc.Center, arc.Radius, arc.StartAngle));
                var end = f(Polar(arc.Center, arc.Radius, arc.EndAngle));
                arc.Center = f(arc.Center);
                double a0 = Angle(arc.Center, start), a1 = Angle(arc.Center, end);
                // Under reflection, the sweep from the old start to the old end reverses
                // direction, so start and end are swapped. Example: an arc from 0° to 90° mirrored
                // across the X axis maps to 0° and 270°; after the swap it runs 270°→0°, the same
                // quarter.
                arc.StartAngle = isMirror ? a1 : a0;
                arc.EndAngle = isMirror ? a0 : a1;
            }
            else if (shape is CCircle c)
                c.Center = f(c.Center);
            else if (shape is CEllipse e)
            {
                // Orientation is tracked by mapping a point one unit along the Rotation direction
                // and measuring its angle from the mapped center; the axis lengths are kept.
                var axis = f(Polar(e.Center, 1, e.Rotation));
                e.Center = f(e.Center);
                e.Rotation = Angle(e.Center, axis);
            }
            else if (shape is CRectangle r)
            {
                // The four corners are mapped independently, so each name keeps its own point even
                // after a rotation changes which corner is lowest or leftmost.
                r.LowLeft = f(r.LowLeft);
                r.LowRight = f(r.LowRight);
                r.UpLeft = f(r.UpLeft);
                r.UpRight = f(r.UpRight);
            }
            else if (shape is CPoint pt)
                pt.Position = f(pt.Position);
            else if (shape is CAnnonation an)
                an.Position = f(an.Position);
        }

        /// <summary>
        /// Returns the point at distance r and angle deg (in degrees, counter-clockwise from +X)
        /// around center, keeping center's Z.
        /// </summary>
        private static Vector3 Polar(Vector3 center, double r, double deg)
        {
            double a = deg * Math.PI / 180;
            return new Vector3(center.X + r * Math.Cos(a), center.Y + r * Math.Sin(a), center.Z);
        }

        private static double Angle(Vector3 center, Vector3 p)
        {
            // Atan2 returns values in -180..180, and negative results get 360 added, so the result
            // lies in [0, 360). For example, a point straight below the center gives -90, which is
            // returned as 270.
            double a = Math.Atan2(p.Y - center.Y, p.X - center.X) * 180 / Math.PI;
            return a < 0 ? a + 360 : a;
        }
    }
}

namespace netMap
{
    using System.Collections.Generic;
    using System.Linq;
    using netDxf;

    /// <summary>
    /// 平移要素: 做出时取给定的要素 (没有给时取地图选中的要素) 与地图的 DeltaV (拖动的增量)
    /// </summary>
    public class CCommandMoveFeatures : CCommand
    {
        private readonly List<CFeature> features;
        private readonly Vector3 delta;

        public CCommandMoveFeatures(IxneNia map, CFeature feature = null)
        {
            // ToList snapshots the selection, and DeltaV is read now. The command must therefore
            // be created while DeltaV still holds the drag offset; later changes to the selection
            // or to DeltaV do not affect it.
            features = feature != null ? new List<CFeature> { feature } : map.SelectedFeatures.ToList();
            delta = map.DeltaV;
        }

        public override void Redo(IxneNia map)
        {
            foreach (var f in features)
                CCommandTransformFeatures.Apply(f.Shape, p => p + delta, false);
        }

        public override void Undo(IxneNia map)
        {
            foreach (var f in features)
                CCommandTransformFeatures.Apply(f.Shape, p => p - delta, false);
        }
    }

    /// <summary>
    /// 执行命令并记入地图的撤销历史
    /// </summary>
    public class CCommandList
    {
        private readonly IxneNia map;

        public CCommandList(IxneNia map)
        {
            this.map = map;
        }

        public void Do(CCommand command)
        {
            // Redo runs before the command is recorded, so a command whose Redo throws never
            // enters the history.
            command.Redo(map);
            map.AddCommandToHistory(command);
        }
    }
}
