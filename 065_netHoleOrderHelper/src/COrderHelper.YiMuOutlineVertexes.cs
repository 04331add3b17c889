/*
 * Converts one XML outline segment into lightweight-polyline vertices for a DXF outline. The
 * segment's start, end and center points are read from "(x,y,z)" attributes and shifted up in Y by
 * the plate width, and the start and end are always recorded in listposition. New vertices are
 * appended to the caller's shared vertexes list, so segments are fed in outline order and each
 * call joins onto the last vertex left by the previous one. Points within 0.1 of that vertex in
 * both X and Y are merged rather than duplicated.
 */
using netDxf;
using netDxf.Entities;
using netCore;
using netModel;
using netModel.netHole.CreatingEditingParam;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.JScript;
using System.Xml;
using netModel.netBmp;
namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        static void TranslatePointToVertex(XmlNode lineItem, double planeWidth, List<LwPolylineVertex> vertexes,
            List<CCornerLinePoint> listposition)
        {
            // The cast throws InvalidCastException if lineItem is not an element, for example a
            // text or comment node.
            var node = (XmlElement) lineItem;
            var strradius = node.GetAttribute("radius");
            var strarcdirection = node.GetAttribute("arcdirection");
            var o = new CCornerLinePoint();
            var p = new CCornerLinePoint();
            var s = new CCornerLinePoint();
            // Trim strips the parentheses and Split yields the coordinates; fewer than three parts
            // throws IndexOutOfRangeException, and text that double.Parse cannot read under the
            // current culture throws FormatException.
            var center = node.GetAttribute("startpoint").Trim('(').Trim(')').Split(',');
            o.EndX = double.Parse(center[0]);
            //不再取圆的半径，PQ的坐标加上板宽，进行转换
            o.EndY = double.Parse(center[1]) + planeWidth;
            o.EndZ = double.Parse(center[2]);

            center = node.GetAttribute("endpoint").Trim('(').Trim(')').Split(',');
            p.EndX = double.Parse(center[0]);
            //不再取圆的半径，PQ的坐标加上板宽，进行转换
            p.EndY = double.Parse(center[1]) + planeWidth;
            p.EndZ = double.Parse(center[2]);

            // The center gets the same Y shift as the endpoints, so the whole arc moves rigidly
            // and the bulge computed from the three points is unaffected.
            center = node.GetAttribute("center").Trim('(').Trim(')').Split(',');
            s.EndX = double.Parse(center[0]);
            //不再取圆的半径，PQ的坐标加上板宽，进行转换
            s.EndY = double.Parse(center[1]) + planeWidth;
            s.EndZ = double.Parse(center[2]);

            // Both endpoints, with Z, are recorded for every segment kind, while the center is not
            // recorded and the polyline vertices drop Z.
            listposition.Add(o);
            listposition.Add(p);
            // For "3" the segment adds zero-bulge vertices, and a point near the last vertex is
            // skipped. Example: last vertex (100, 50) and o = (100.05, 50.02) add nothing, then p
            // = (200, 50) is added.
            if (strarcdirection == "3")
            {
                if (vertexes.Count < 1 || (Math.Abs(o.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 ||
                                           Math.Abs(o.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1))
                {
                    vertexes.Add(new LwPolylineVertex(o.EndX, o.EndY, 0));
                }
                if (vertexes.Count < 1 || (Math.Abs(p.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 ||
                                           Math.Abs(p.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1))
                {
                    vertexes.Add(new LwPolylineVertex(p.EndX, p.EndY, 0));
                }
            }
            else
            {
                // "1" and "2" run the same steps and differ only in the boolean passed to
                // CMathHelper.GetArcSmallSweepBngle.
                if (strarcdirection == "1")
                {
                    double bulge = CMathHelper.GetArcSmallSweepBngle(new Vector2(o.EndX, o.EndY),
                        new Vector2(p.EndX, p.EndY), new Vector2(s.EndX, s.EndY), true);
                    if (vertexes.Count < 1)
                    {
                        vertexes.Add(new LwPolylineVertex(o.EndX, o.EndY, bulge));
                    }
                    else
                    {
                        // A vertex's bulge shapes the segment leaving it, so a matching start
                        // vertex with zero bulge takes this arc's bulge instead of a duplicate
                        // being added; one with a nonzero bulge is left unchanged. An offset of
                        // exactly 0.1 on an axis meets neither condition, so nothing is added or
                        // changed.
                        if (Math.Abs(o.EndX - vertexes[vertexes.Count - 1].Position.X) < 0.1 &&
                            Math.Abs(o.EndY - vertexes[vertexes.Count - 1].Position.Y) < 0.1 &&
                            vertexes[vertexes.Count - 1].Bulge==0)
                        {
                            vertexes[vertexes.Count - 1].Bulge = bulge;
                        }
                        else if (Math.Abs(o.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 ||
                                 Math.Abs(o.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                        {
                            vertexes.Add(new LwPolylineVertex(o.EndX, o.EndY, bulge));
                        }
                    }
                    // The end vertex gets bulge 0 so that a following arc can set its bulge
                    // through the merge above.
                    if (Math.Abs(p.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 ||
                        Math.Abs(p.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                    {
                        vertexes.Add(new LwPolylineVertex(p.EndX, p.EndY, 0));
                    }
                }
                else if (strarcdirection == "2")
                {
                    double bulge = CMathHelper.GetArcSmallSweepBngle(new Vector2(o.EndX, o.EndY),
                        new Vector2(p.EndX, p.EndY), new Vector2(s.EndX, s.EndY), false);
                    if (vertexes.Count < 1)
                    {
                        vertexes.Add(new LwPolylineVertex(o.EndX, o.EndY, bulge));
                    }
                    else
                    {
                        // Same merge rule as the branch above, using the bulge computed with
                        // false.
                        if (Math.Abs(o.EndX - vertexes[vertexes.Count - 1].Position.X) < 0.1 &&
                            Math.Abs(o.EndY - vertexes[vertexes.Count - 1].Position.Y) < 0.1 &&
                            vertexes[vertexes.Count - 1].Bulge == 0)
                        {
                            vertexes[vertexes.Count - 1].Bulge = bulge;
                        }
                        else if (Math.Abs(o.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 ||
                                 Math.Abs(o.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                        {
                            vertexes.Add(new LwPolylineVertex(o.EndX, o.EndY, bulge));
                        }
                    }
                    if (Math.Abs(p.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 ||
                        Math.Abs(p.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                    {
                        vertexes.Add(new LwPolylineVertex(p.EndX, p.EndY, 0));
                    }
                }
            }
        }

    }
}
