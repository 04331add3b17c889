using System;
using System.Collections.Generic;
using netDxf;
using netHole;
using netToolLib;

namespace netMap
{
    /// <summary>
    /// 门板一个面的图: 面的大小与板件坐标到面图坐标的换算
    /// </summary>
    public class CMarkBanModel
    {
        public CMarkBanModel(eOperatingPlane plane)
        {
            Plane = plane;
        }

        public eOperatingPlane Plane { get; }

        /// <summary>面图的宽 (X 向): 门板高</summary>
        public double FaceWidth(double panelWidth, double panelHigh, double thickness)
        {
            // The width is panel height on every plane.
            return panelHigh;
        }

        /// <summary>面图的高 (Y 向): 正反面为门板宽, 侧面为门板厚</summary>
        public double FaceHeight(double panelWidth, double panelHigh, double thickness)
        {
            // For example, a panel 600 wide and 18 thick gives a height of 600 on A and B and 18
            // on C and D. Any other plane also gets the thickness.
            return Plane == eOperatingPlane.A || Plane == eOperatingPlane.B ? panelWidth : thickness;
        }

        /// <summary>
        /// 板件坐标 -> 面图坐标: A 照原样; B 从背面看, X 反向; C, D 为侧面, 点在厚度中间 (D 从另一侧看, X 反向)
        /// </summary>
        public Vector2 MapPoint(Vector3 p, double panelWidth, double panelHigh, double thickness)
        {
            switch (Plane)
            {
                // X is mirrored about the panel height. For example, X 100 on a 2000 panel becomes
                // 1900.
                case eOperatingPlane.B: return new Vector2(panelHigh - p.X, p.Y);
                // The hole's Y is dropped, and the point sits at mid-thickness (9 for 18).
                case eOperatingPlane.C: return new Vector2(p.X, thickness / 2);
                case eOperatingPlane.D: return new Vector2(panelHigh - p.X, thickness / 2);
                default: return new Vector2(p.X, p.Y);
            }
        }
    }

    public static class MarkModelFactory
    {
        /// <summary>
        /// 面的图模型
        /// </summary>
        public static CMarkBanModel GetBanType(eOperatingPlane plane)
        {
            return new CMarkBanModel(plane);
        }
    }

    /// <summary>
    /// 画门板一个面的尺寸标注
    /// </summary>
    public static class MarkDimensionDrawing
    {
        /// <summary>
        /// 面的外框, 及每个标注孔的一条尺寸: 尺寸界线 (孔到尺寸线), 尺寸线 (基准到孔), 数值 (isDrawNums 时).
        /// X 向的尺寸线在面下 (IsCreateDownPos) 或面上 markPos 处, Y 向的在面左或面右 markPos 处.
        /// 基准: Linear 从面的起边 (0), Angle 从近的一边, Radius 从面的中线. 全图移到 (xMinMove, yMinMove).
        /// 实时绘制 (isRealTime) 时为虚线.
        /// </summary>
        public static List<CFeature> DrawPanelFeatures(CBasePanel panel, CMarkBanModel ban, List<CMarkInfo> holes, double markPos,
            double panelWidth, double panelHigh, double thickness, double xMinMove, double yMinMove, bool isDrawNums, int layerIndex,
            eMarkInfoType selectStandard, bool isRealTime)
        {
            var features = new List<CFeature>();
            double w = ban.FaceWidth(panelWidth, panelHigh, thickness);
            double h = ban.FaceHeight(panelWidth, panelHigh, thickness);
            var move = new Vector2(xMinMove, yMinMove);

            // Every point is shifted by move and Z is set to 0.
            Func<Vector2[], bool, CFeature> line = (pts, isMark) =>
            {
                var pl = new CPolyline { LayerIndex = layerIndex };
                foreach (var p in pts)
                    pl.Points.Add(new Vector3(p.X + move.X, p.Y + move.Y, 0));
                return new CFeature { Shape = pl, IsMarkLine = isMark, IsDashedLine = isRealTime };
            };

            // The first point is repeated so the outline is closed.
            features.Add(line(new[] { new Vector2(0, 0), new Vector2(w, 0), new Vector2(w, h), new Vector2(0, h), new Vector2(0, 0) }, false));

            foreach (var hole in holes)
            {
                var p = ban.MapPoint(hole.CenterPoint, panelWidth, panelHigh, thickness);
                bool alongY = hole.Direction == OperatePlaneFlags.Y;
                double extent = alongY ? h : w;
                double at = alongY ? p.Y : p.X;
                double reference;
                switch ((eMarkType)hole.MarkType)
                {
                    case eMarkType.Angle:
                        // A point exactly at the middle measures from 0. For example, with extent
                        // 600 and at 450, the reference is 600 and the value is 150.
                        reference = at <= extent / 2 ? 0 : extent;
                        break;
                    case eMarkType.Radius:
                        // With extent 600 and at 450, the value is 150.
                        reference = extent / 2;
                        break;
                    default:
                        // Linear and any other mark type measure from 0.
                        reference = 0;
                        break;
                }

                Vector2 dimStart, dimEnd, foot;
                if (alongY)
                {
                    // IsCreateDownPos also selects the left side for Y-direction dimensions.
                    double x = hole.IsCreateDownPos ? -markPos : w + markPos;
                    foot = new Vector2(x, p.Y);
                    dimStart = new Vector2(x, reference);
                    dimEnd = foot;
                }
                else
                {
                    double y = hole.IsCreateDownPos ? -markPos : h + markPos;
                    foot = new Vector2(p.X, y);
                    dimStart = new Vector2(reference, y);
                    dimEnd = foot;
                }

                // The extension line runs from the hole to the foot, and the dimension line runs
                // from the reference to the foot. When at equals the reference, the dimension line
                // has zero length and the text reads "0".
                features.Add(line(new[] { p, foot }, true));
                features.Add(line(new[] { dimStart, dimEnd }, true));
                if (isDrawNums)
                {
                    // Move is added here by hand because the text does not go through line(). The
                    // text sits at the middle of the dimension line.
                    var text = new CAnnonation
                    {
                        Position = new Vector3((dimStart.X + dimEnd.X) / 2 + move.X, (dimStart.Y + dimEnd.Y) / 2 + move.Y, 0),
                        Rotation = alongY ? 90 : 0,
                        Text = Math.Abs(at - reference).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture),
                        LayerIndex = layerIndex,
                    };
                    features.Add(new CFeature { Shape = text, IsMarkLine = true, IsDashedLine = isRealTime });
                }
            }
            return features;
        }
    }
}
