/*
 * Turns one XML outline segment (straight line or arc) into lightweight polyline vertices,
 * appending them to a vertex list that callers share across calls so consecutive segments join
 * into one outline. Every point's Y is shifted by planeWidth. A segment whose start lies within
 * 0.1 of the last vertex reuses that vertex rather than adding a duplicate, so segments must be
 * passed in outline order. Both endpoints are also recorded in listposition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using netDxf;
using netDxf.Tables;
using netDxf.Header;
using netDxf.Entities;
using metadata;
using Obledex.Phoenix.Framework;
using netHole;
using PFramework;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Precondition: startpoint, endpoint and center must each hold three comma-separated
        /// numbers, even for straight lines, or double.Parse throws.
        /// </summary>
        private static void TranslatePointToVertex(XmlNode lineItem, double planeWidth, List<LwPolylineVertex> vertexes, List<CCornerLinePoint> listposition)
        {
            XmlElement item = (XmlElement)lineItem;
            string radius = item.GetAttribute("radius");
            string Dir = item.GetAttribute("arcdirection");// 角线延圆弧方向  1逆时针2顺时针 3直线

            CCornerLinePoint cplstart = new CCornerLinePoint();
            CCornerLinePoint cplend = new CCornerLinePoint();
            CCornerLinePoint cplcenter = new CCornerLinePoint();

            // Brackets are trimmed before splitting, so "(1,2,3)" with planeWidth 100 yields X 1,
            // Y 102, Z 3.
            string[] pstart = item.GetAttribute("startpoint").Trim('(').Trim(')').Split(',');
            cplstart.EndX = double.Parse(pstart[0]);
            cplstart.EndY = double.Parse(pstart[1]) + planeWidth;
            cplstart.EndZ = double.Parse(pstart[2]);

            string[] pend = item.GetAttribute("endpoint").Trim('(').Trim(')').Split(',');
            cplend.EndX = double.Parse(pend[0]);
            cplend.EndY = double.Parse(pend[1]) + planeWidth;
            cplend.EndZ = double.Parse(pend[2]);

            string[] pcenter = item.GetAttribute("center").Trim('(').Trim(')').Split(',');
            cplcenter.EndX = double.Parse(pcenter[0]);
            cplcenter.EndY = double.Parse(pcenter[1]) + planeWidth;
            cplcenter.EndZ = double.Parse(pcenter[2]);

            // Both endpoints go into listposition on every call, even when the vertex checks below
            // skip them as duplicates.
            listposition.Add(cplstart);
            listposition.Add(cplend);

            // Any arcdirection other than 1, 2 or 3 adds no vertices, though listposition has
            // already received the points.
            if (Dir == "3")
            {
                // A point is added only if the list is empty or it differs from the last vertex by
                // more than 0.1 in X or Y; new vertices get bulge 0, which DXF treats as a
                // straight run to the next vertex.
                if (vertexes.Count < 1 || Math.Abs(cplstart.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 || Math.Abs(cplstart.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                {
                    vertexes.Add(new LwPolylineVertex(cplstart.EndX, cplstart.EndY, 0d));
                }
                if (vertexes.Count < 1 || Math.Abs(cplend.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 || Math.Abs(cplend.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                {
                    vertexes.Add(new LwPolylineVertex(cplend.EndX, cplend.EndY, 0d));
                }
            }
            else if (Dir == "1")//逆时针
            {
                // In DXF a bulge describes the segment leaving a vertex, so it belongs on the
                // arc's start vertex; the boolean passed here differs between the two arc
                // branches.
                double bulge = netCore.CMathHelper.GetArcSmallSweepBngle(new Vector2(cplstart.EndX, cplstart.EndY), new Vector2(cplend.EndX, cplend.EndY), new Vector2(cplcenter.EndX, cplcenter.EndY), true);

                if (vertexes.Count < 1)
                {
                    vertexes.Add(new LwPolylineVertex(cplstart.EndX, cplstart.EndY, bulge));
                }
                else if (Math.Abs(cplstart.EndX - vertexes[vertexes.Count - 1].Position.X) < 0.1 && Math.Abs(cplstart.EndY - vertexes[vertexes.Count - 1].Position.Y) < 0.1 && vertexes[vertexes.Count - 1].Bulge == 0)
                {
                    vertexes[vertexes.Count - 1].Bulge = bulge;
                }
                else if (Math.Abs(cplstart.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 || Math.Abs(cplstart.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                {
                    vertexes.Add(new LwPolylineVertex(cplstart.EndX, cplstart.EndY, bulge));
                }

                // The end vertex gets bulge 0; a following arc that starts here will overwrite it
                // through the merge case above.
                if (Math.Abs(cplend.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 || Math.Abs(cplend.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                {
                    vertexes.Add(new LwPolylineVertex(cplend.EndX, cplend.EndY, 0d));
                }
            }
            else if (Dir == "2")//顺时针
            {
                // Same steps as the counterclockwise branch, differing only in the boolean passed
                // when computing the bulge.
                double bulge = netCore.CMathHelper.GetArcSmallSweepBngle(new Vector2(cplstart.EndX, cplstart.EndY), new Vector2(cplend.EndX, cplend.EndY), new Vector2(cplcenter.EndX, cplcenter.EndY), false);

                if (vertexes.Count < 1)
                {
                    vertexes.Add(new LwPolylineVertex(cplstart.EndX, cplstart.EndY, bulge));
                }
                else if (Math.Abs(cplstart.EndX - vertexes[vertexes.Count - 1].Position.X) < 0.1 && Math.Abs(cplstart.EndY - vertexes[vertexes.Count - 1].Position.Y) < 0.1 && vertexes[vertexes.Count - 1].Bulge == 0)
                {
                    vertexes[vertexes.Count - 1].Bulge = bulge;
                }
                else if (Math.Abs(cplstart.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 || Math.Abs(cplstart.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                {
                    vertexes.Add(new LwPolylineVertex(cplstart.EndX, cplstart.EndY, bulge));
                }

                if (Math.Abs(cplend.EndX - vertexes[vertexes.Count - 1].Position.X) > 0.1 || Math.Abs(cplend.EndY - vertexes[vertexes.Count - 1].Position.Y) > 0.1)
                {
                    vertexes.Add(new LwPolylineVertex(cplend.EndX, cplend.EndY, 0d));
                }
            }
        }
    }
}
