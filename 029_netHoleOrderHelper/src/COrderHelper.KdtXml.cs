/*
 * Builds a CPanel from a KDT-format XML document. The PANEL element supplies the panel's size, its
 * name, a table of named parameters and outline vertices with banding values. Each CAD element
 * becomes one CMachining, and its TypeNo picks the kind, face, coordinates and path. Coordinates
 * and sizes go through EvalExpress with the parameter table, so Params must come before any
 * element that uses its keys, and PanelThickness must come before any CAD element whose Z is taken
 * from the thickness. A part ID ending in "B" sends type 1 and type 6 operations to the back face.
 * Outline vertices form a closed polyline and, when the counts match, one CEdge per side that
 * carries the banding of its start vertex.
 */
using netCore;
using netModel.Base;
using netModel.Configuration;
using netModel.Enum;
using netModel.netBoard;
using netModel.netDevice;
using netModel.netMap;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// KDT格式工件解析
        /// </summary>
        public static CPanel GetPanelFromKDTXml(System.Xml.XmlDocument xml, string pID)
        {
            // The root element must be KDTPanelFormat. If it is missing, SelectSingleNode returns
            // null and the cast and ChildNodes access below fail before anything is parsed. Only
            // the direct children of this element are visited, in document order.
            var panelTempNode = xml.SelectSingleNode("KDTPanelFormat");

            CPanel result = new CPanel();
            // pID is stored unchanged and is also read just below. A null pID makes the EndsWith
            // call throw.
            result.PID = pID;

            // This parameter table is shared by every EvalExpress call in this method. It is
            // filled while the PANEL children are walked, so an expression only sees keys from
            // Params elements that appear earlier in the document.
            Dictionary<string, string> pnlParamsDic = new Dictionary<string, string>();

            // Back-side part IDs end in an uppercase B. This flag only changes type 1 and type 6
            // operations, which otherwise go to the front face at Z = thickness. Types 8 and 16 go
            // to the back regardless of the flag.
            bool isBack = pID.EndsWith("B");

            foreach (System.Xml.XmlNode node in ((System.Xml.XmlElement)panelTempNode).ChildNodes)
            {
                // Child elements other than PANEL and CAD fall through to default and are ignored.
                // The Points and closing block at the end of this loop body still runs for them.
                switch (node.Name)
                {
                    case "PANEL":
                        // The size fields use double.Parse with the current culture, so an empty
                        // or malformed value throws. Unlike outline and CAD values, they are not
                        // passed through EvalExpress and cannot refer to parameters.
                        foreach (System.Xml.XmlNode childNode in ((System.Xml.XmlElement)node).ChildNodes)
                        {
                            switch (childNode.Name)
                            {
                                case "PanelLength":
                                    {
                                        result.Length = double.Parse(childNode.InnerText);
                                    }
                                    break;
                                case "PanelWidth":
                                    {
                                        result.Width = double.Parse(childNode.InnerText);
                                    }
                                    break;
                                case "PanelThickness":
                                    {
                                        // Thickness must be set before the CAD elements are read,
                                        // because several types copy result.Thickness into Z or
                                        // EndZ at the moment they are parsed.
                                        result.Thickness = double.Parse(childNode.InnerText);
                                    }
                                    break;
                                case "PanelName":
                                    {
                                        result.Name = childNode.InnerText;
                                    }
                                    break;
                                case "PanelOutline":
                                    {
                                        // Each Vertex supplies X1 and Y1 as expressions, while
                                        // Bulge and Banding are optional and read as 0 when absent
                                        // or empty. bands keeps one banding value per vertex in
                                        // the same order, so bands[i] lines up with Vertexes[i].
                                        var outLineNode = childNode as System.Xml.XmlElement;

                                        List<double> bands = new List<double>();
                                        foreach (System.Xml.XmlNode ovNode in outLineNode.SelectNodes("Vertex"))
                                        {
                                            // X1 and Y1 are required. A Vertex without them makes
                                            // SelectSingleNode return null, and the InnerText
                                            // access then throws.
                                            double ovX = EvalExpress(pnlParamsDic, ovNode.SelectSingleNode("X1").InnerText);
                                            double ovY = EvalExpress(pnlParamsDic, ovNode.SelectSingleNode("Y1").InnerText);
                                            var bulgeValNode = ovNode.SelectSingleNode("Bulge");
                                            // The bulge shapes the segment that runs from this
                                            // vertex to the next one; 0 means a straight line.
                                            double ovB = (bulgeValNode == null || bulgeValNode.InnerText.Length < 1) ? 0 : double.Parse(bulgeValNode.InnerText);
                                            result.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(new netDxf.Vector2(ovX, ovY), ovB));

                                            var bandValNode = ovNode.SelectSingleNode("Banding");
                                            double ovBand = (bandValNode == null || bandValNode.InnerText.Length < 1) ? 0 : double.Parse(bandValNode.InnerText);
                                            bands.Add(ovBand);
                                        }

                                        //确定封闭加一个点
                                        if (result.Vertexes.Count > 2 && netDxf.Vector2.Distance(result.Vertexes[0].Position, result.Vertexes[result.Vertexes.Count - 1].Position) > 0.1)
                                        {
                                            // A closing copy of the first vertex is added only
                                            // when there are at least three vertices and the first
                                            // and last are more than 0.1 apart. It gets bulge 0
                                            // and a banding entry of 0, which keeps bands the same
                                            // length as Vertexes. The closing side takes its
                                            // banding from the last original vertex, because
                                            // bands[i] belongs to the side that starts at vertex
                                            // i.
                                            result.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(result.Vertexes[0].Position));
                                            bands.Add(0);
                                        }

                                        // Edges are built only when every vertex has a banding
                                        // entry. This holds when Vertexes was empty before this
                                        // PanelOutline; if it already held vertices, the counts
                                        // differ and no edges are made. Example: the rectangle
                                        // (0,0), (600,0), (600,400), (0,400) gets a fifth vertex
                                        // (0,0), giving 5 vertices, 5 bands and 4 edges with Index
                                        // 0 to 3.
                                        if (bands.Count == result.Vertexes.Count)
                                        {
                                            // n vertices give n-1 edges, one per consecutive pair.
                                            // Each edge copies both endpoints with their bulges
                                            // and takes the banding of its start vertex as its
                                            // Thickness.
                                            for (int i = 0; i < result.Vertexes.Count - 1; i++)
                                            {
                                                CEdge edge = new CEdge();
                                                edge.StartPoint.Position = result.Vertexes[i].Position;
                                                edge.StartPoint.Bulge = result.Vertexes[i].Bulge;
                                                edge.EndPoint.Position = result.Vertexes[i + 1].Position;
                                                edge.EndPoint.Bulge = result.Vertexes[i + 1].Bulge;
                                                edge.Index = i;
                                                edge.Thickness = bands[i];
                                                result.Edges.Add(edge);
                                            }
                                        }
                                    }
                                    break;
                                case "Params":
                                    {
                                        // Each Param maps Key to Value, and GetAttribute returns
                                        // an empty string for a missing attribute. Dictionary.Add
                                        // throws ArgumentException on a repeated key, so each key
                                        // may appear only once per panel.
                                        foreach (System.Xml.XmlElement child in ((System.Xml.XmlElement)childNode).SelectNodes("Param"))
                                        {
                                            var key = child.GetAttribute("Key");
                                            var value = child.GetAttribute("Value");
                                            pnlParamsDic.Add(key, value);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case "CAD":
                        {
                            // One CMachining is created per CAD element and is added to Machines
                            // after the switch, whatever its TypeNo. For an unrecognised TypeNo,
                            // this method sets only IsEnable on the machining.
                            CMachining machine = new CMachining();

                            //如果无法验证是否开启，默认开启
                            var enableNode = node.SelectSingleNode("Enable");
                            // A missing Enable element reads as "1", so the operation is enabled.
                            // Any other value disables it, including text that does not parse,
                            // since TryParse then leaves 0.
                            string enable = enableNode == null ? "1" : enableNode.InnerText;
                            int iEnable = 0;
                            int.TryParse(enable, out iEnable);
                            machine.IsEnable = iEnable == 1;

                            // TypeNo is required and compared as exact text, so values such as
                            // "01" or " 1" fall to default. ToolName is optional and is only read
                            // by types 7/17 and 21/22/31.
                            var typeNo = node.SelectSingleNode("TypeNo").InnerText;
                            var toolNameNode = node.SelectSingleNode("ToolName");
                            switch (typeNo)
                            {
                                case "1":
                                case "8":
                                    {
                                        // Types 1 and 8 are face drilling (Type 2). Type 1 follows
                                        // the part's side from isBack: Z is 0 on the back or the
                                        // panel thickness on the front. Type 8 is always on the
                                        // back at Z 0.
                                        machine.Type = 2;
                                        if (typeNo == "1")
                                        {
                                            if (isBack)
                                            {
                                                machine.Face = CorePointPosition.Back;
                                                machine.Z = 0;
                                            }
                                            else
                                            {
                                                machine.Face = CorePointPosition.Front;
                                                machine.Z = result.Thickness;
                                            }
                                        }
                                        else if (typeNo == "8")
                                        {
                                            machine.Face = CorePointPosition.Back;
                                            machine.Z = 0;
                                        }

                                        // Position, depth and diameter are all required
                                        // expressions, resolved against the parameter table.
                                        machine.X = EvalExpress(pnlParamsDic, node.SelectSingleNode("X1").InnerText);
                                        machine.Y = EvalExpress(pnlParamsDic, node.SelectSingleNode("Y1").InnerText);
                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);
                                        machine.Diameter = EvalExpress(pnlParamsDic, node.SelectSingleNode("Diameter").InnerText);
                                    }
                                    break;
                                case "2":
                                    {
                                        // Type 2 drills into an edge (Type 1). Quadrant values 1
                                        // to 4 map to Left, Right, Top and Down; any other number
                                        // leaves Face unassigned by this code. Quadrant must be
                                        // present, since it is read with int.Parse. Unlike face
                                        // drilling, Z comes from Z1 rather than from the
                                        // thickness.
                                        machine.Type = 1;
                                        var quadrant = int.Parse(node.SelectSingleNode("Quadrant").InnerText);
                                        switch (quadrant)
                                        {
                                            case 1:
                                                machine.Face = CorePointPosition.Left;
                                                break;
                                            case 2:
                                                machine.Face = CorePointPosition.Right;
                                                break;
                                            case 3:
                                                machine.Face = CorePointPosition.Top;
                                                break;
                                            case 4:
                                                machine.Face = CorePointPosition.Down;
                                                break;
                                            default:
                                                break;
                                        }

                                        machine.X = EvalExpress(pnlParamsDic, node.SelectSingleNode("X1").InnerText);
                                        machine.Y = EvalExpress(pnlParamsDic, node.SelectSingleNode("Y1").InnerText);
                                        machine.Z = EvalExpress(pnlParamsDic, node.SelectSingleNode("Z1").InnerText);
                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);
                                        machine.Diameter = EvalExpress(pnlParamsDic, node.SelectSingleNode("Diameter").InnerText);
                                    }
                                    break;
                                case "3":
                                case "13":
                                    {
                                        if (typeNo == "3")
                                        {
                                            machine.Face = netModel.Enum.CorePointPosition.Front;
                                            machine.Z = result.Thickness;
                                        }
                                        else if (typeNo == "13")
                                        {
                                            machine.Face = CorePointPosition.Back;
                                            machine.Z = 0;
                                        }

                                        // Types 3 and 13 are straight slots (Type 4) running from
                                        // BeginX/BeginY to EndX/EndY with the given Width. Type 3
                                        // is on the front at Z = thickness and type 13 on the back
                                        // at Z = 0.
                                        machine.Type = 4;
                                        machine.X = EvalExpress(pnlParamsDic, node.SelectSingleNode("BeginX").InnerText);
                                        machine.Y = EvalExpress(pnlParamsDic, node.SelectSingleNode("BeginY").InnerText);
                                        machine.EndX = EvalExpress(pnlParamsDic, node.SelectSingleNode("EndX").InnerText);
                                        machine.EndY = EvalExpress(pnlParamsDic, node.SelectSingleNode("EndY").InnerText);
                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);
                                        machine.Width = EvalExpress(pnlParamsDic, node.SelectSingleNode("Width").InnerText);

                                        // Correction is optional; a missing node or non-numeric
                                        // text leaves 0, which applies no offset. Values 1 and 2
                                        // move an axis-parallel slot sideways by half its width,
                                        // in opposite directions.
                                        int correction = 0;
                                        var correctionNode = node.SelectSingleNode("Correction");
                                        if (correctionNode != null)
                                        {
                                            int.TryParse(correctionNode.InnerText, out correction);
                                        }
                                        // The offset direction depends on which way the slot runs.
                                        // Example: correction 1 with Y = EndY = 100, X = 500, EndX
                                        // = 100 and Width = 6 takes this branch and moves both Y
                                        // values to 97; the same slot with correction 2 takes the
                                        // next branch and moves them to 103. Only exact equality
                                        // of the X or Y values counts as horizontal or vertical,
                                        // so a slanted slot is left where it is.
                                        if ((correction == 1 && machine.Y == machine.EndY && machine.X > machine.EndX)
                                            || (correction == 2 && machine.Y == machine.EndY && machine.X < machine.EndX))
                                        {
                                            machine.Y = machine.Y - machine.Width / 2;
                                            machine.EndY = machine.EndY - machine.Width / 2;
                                        }
                                        else if ((correction == 1 && machine.Y == machine.EndY && machine.X < machine.EndX) || (correction == 2 && machine.Y == machine.EndY && machine.X > machine.EndX))
                                        {
                                            machine.Y = machine.Y + machine.Width / 2;
                                            machine.EndY = machine.EndY + machine.Width / 2;
                                        }
                                        else if ((correction == 1 && machine.Y > machine.EndY && machine.X == machine.EndX) || (correction == 2 && machine.Y < machine.EndY && machine.X == machine.EndX))
                                        {
                                            // Vertical slots shift in X. Correction 1 running
                                            // downward (Y above EndY), or correction 2 running
                                            // upward, moves both X values up by half the width;
                                            // the next branch subtracts it instead.
                                            machine.X = machine.X + machine.Width / 2;
                                            machine.EndX = machine.EndX + machine.Width / 2;
                                        }
                                        else if ((correction == 1 && machine.X == machine.EndX && machine.Y < machine.EndY) || (correction == 2 && machine.X == machine.EndX && machine.Y > machine.EndY))
                                        {
                                            machine.X = machine.X - machine.Width / 2;
                                            machine.EndX = machine.EndX - machine.Width / 2;
                                        }
                                    }
                                    break;
                                case "4":
                                case "14":
                                    {
                                        // Types 4 and 14 are single arc paths (Type 3): a start
                                        // vertex and an end vertex, with the arc carried as a
                                        // bulge on the start vertex. Radius is only used to work
                                        // out that bulge and is not stored on the machining.
                                        machine.Type = 3;
                                        machine.X = EvalExpress(pnlParamsDic, node.SelectSingleNode("StartX").InnerText);
                                        machine.Y = EvalExpress(pnlParamsDic, node.SelectSingleNode("StartY").InnerText);
                                        var r = EvalExpress(pnlParamsDic, node.SelectSingleNode("Radius").InnerText);
                                        machine.EndX = EvalExpress(pnlParamsDic, node.SelectSingleNode("EndX").InnerText);
                                        machine.EndY = EvalExpress(pnlParamsDic, node.SelectSingleNode("EndY").InnerText);
                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);
                                        machine.Width = EvalExpress(pnlParamsDic, node.SelectSingleNode("Width").InnerText);

                                        List<netDxf.Entities.LwPolylineVertex> plvs = new List<netDxf.Entities.LwPolylineVertex>();
                                        plvs.Add(new netDxf.Entities.LwPolylineVertex(machine.X, machine.Y));
                                        plvs.Add(new netDxf.Entities.LwPolylineVertex(machine.EndX, machine.EndY));

                                        // Direction is required and parsed with int.Parse. Values
                                        // outside 0 to 3 leave the bulge at 0, which gives a
                                        // straight segment.
                                        int direction = int.Parse(node.SelectSingleNode("Direction").InnerText);
                                        int correct = 0;
                                        var correctNode = node.SelectSingleNode("Correction");
                                        if (correctNode != null)
                                        {
                                            int.TryParse(correctNode.InnerText, out correct);
                                        }
                                        // Correction maps 0, 1 and 2 to the offset strings 中, 左
                                        // and 右, and a missing node or unparsable text counts as
                                        // 0. Any other number leaves ToolOffset unassigned by this
                                        // code.
                                        if (correct == 0)
                                        {
                                            machine.ToolOffset = "中";
                                        }
                                        if (correct == 1)
                                        {
                                            machine.ToolOffset = "左";
                                        }
                                        if (correct == 2)
                                        {
                                            machine.ToolOffset = "右";
                                        }

                                        // Converts the radius into a DXF bulge from the short arc
                                        // between start and end. Directions 2 and 3 use 2pi minus the
                                        // sweep to get the long arc. Directions 0 and 2 make the
                                        // bulge negative. For example, a half circle gives
                                        // tan(pi/4) = 1.
                                        double a = netCore.CMathHelper.GetArcSmallSweepAngle(plvs[0].Position, plvs[1].Position, r);
                                        double bulge = 0;
                                        if (direction == 0 || direction == 1)
                                        {
                                            bulge = System.Math.Tan(a / 4);
                                        }
                                        else if (direction == 2 || direction == 3)
                                        {
                                            bulge = System.Math.Tan((2 * System.Math.PI - a) / 4);
                                        }

                                        if (direction == 0 || direction == 2)
                                        {
                                            bulge = bulge * -1;
                                        }
                                        // The bulge goes on the first vertex because a bulge
                                        // describes the segment leaving that vertex. The end
                                        // vertex keeps bulge 0.
                                        plvs[0].Bulge = bulge;

                                        machine.Pocket = 0;
                                        machine.IsClosed = 0;

                                        // On the front the arc starts at the top surface and EndZ
                                        // is that surface minus Depth; on the back it starts at 0
                                        // and EndZ equals Depth. Example: thickness 18 and depth 5
                                        // give Z 18 and EndZ 13 for type 4, and Z 0 and EndZ 5 for
                                        // type 14.
                                        if (typeNo == "4")
                                        {
                                            machine.Z = result.Thickness;
                                            machine.EndZ = result.Thickness - machine.Depth;
                                            machine.Face = CorePointPosition.Front;
                                        }
                                        else if (typeNo == "14")
                                        {
                                            machine.Z = 0;
                                            machine.EndZ = machine.Depth;
                                            machine.Face = CorePointPosition.Back;
                                        }

                                        // The vertices are appended to the list the new CMachining
                                        // already holds, whereas types 5 and 15 replace that list.
                                        machine.Vertexes.AddRange(plvs);
                                    }
                                    break;
                                case "5":
                                case "15":
                                    {
                                        // Types 5 and 15 are full circles (Type 3) around
                                        // CenterX/CenterY. X and Y keep the centre, and the circle
                                        // itself is described only by Vertexes.
                                        machine.Type = 3;
                                        if (typeNo == "5")
                                        {
                                            machine.Z = result.Thickness;
                                            machine.Face = CorePointPosition.Front;
                                        }
                                        else if (typeNo == "15")
                                        {
                                            machine.Z = 0;
                                            machine.Face = CorePointPosition.Back;
                                        }

                                        machine.X = EvalExpress(pnlParamsDic, node.SelectSingleNode("CenterX").InnerText);
                                        machine.Y = EvalExpress(pnlParamsDic, node.SelectSingleNode("CenterY").InnerText);
                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);

                                        var r = EvalExpress(pnlParamsDic, node.SelectSingleNode("Radius").InnerText);
                                        List<netDxf.Entities.LwPolylineVertex> plvs = new List<netDxf.Entities.LwPolylineVertex>();
                                        // The circle is drawn as four quarter arcs through the
                                        // left, bottom, right and top points and back to the left,
                                        // which is counter-clockwise with Y pointing up. Example:
                                        // centre (100, 50) with r = 10 gives (90,50), (100,40),
                                        // (110,50), (100,60), (90,50).
                                        plvs.Add(new netDxf.Entities.LwPolylineVertex(machine.X - r, machine.Y));
                                        plvs.Add(new netDxf.Entities.LwPolylineVertex(machine.X, machine.Y - r));
                                        plvs.Add(new netDxf.Entities.LwPolylineVertex(machine.X + r, machine.Y));
                                        plvs.Add(new netDxf.Entities.LwPolylineVertex(machine.X, machine.Y + r));
                                        plvs.Add(new netDxf.Entities.LwPolylineVertex(machine.X - r, machine.Y));

                                        // Every quarter has the same chord, so one angle serves
                                        // all four. For a quarter circle the short sweep is pi/2,
                                        // giving a bulge of tan(pi/8), about 0.414. The positive
                                        // sign matches the counter-clockwise order.
                                        double a = netCore.CMathHelper.GetArcSmallSweepAngle(plvs[0].Position, plvs[1].Position, r);
                                        double bulge = System.Math.Tan(a / 4);

                                        // Only the first four vertices get the bulge; the fifth is
                                        // the closing point and starts no segment.
                                        for (int i = 1; i < plvs.Count; i++)
                                        {
                                            plvs[i - 1].Bulge = bulge;
                                        }

                                        machine.Vertexes = plvs;

                                        // Circles are always closed, with a 左 offset and no
                                        // pocket. Correction is not read for these types.
                                        machine.ToolOffset = "左";
                                        machine.IsClosed = 1;
                                        machine.Pocket = 0;
                                    }
                                    break;
                                case "6":
                                case "16":
                                    {
                                        // Types 6 and 16 are rectangular pockets (Type 3). Like
                                        // type 1, type 6 follows isBack; type 16 is always on the
                                        // back at Z 0.
                                        machine.Type = 3;
                                        if (typeNo == "6")
                                        {
                                            if (isBack)
                                            {
                                                machine.Z = 0;
                                                machine.Face = CorePointPosition.Back;
                                            }
                                            else
                                            {
                                                machine.Z = result.Thickness;
                                                machine.Face = CorePointPosition.Front;
                                            }
                                        }
                                        else if (typeNo == "16")
                                        {
                                            machine.Z = 0;
                                            machine.Face = CorePointPosition.Back;
                                        }

                                        machine.X = EvalExpress(pnlParamsDic, node.SelectSingleNode("X1").InnerText);
                                        machine.Y = EvalExpress(pnlParamsDic, node.SelectSingleNode("Y1").InnerText);
                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);

                                        // Length and Width give the rectangle's size, and Radius
                                        // is passed on to the vertex helper. None of the three is
                                        // stored on the machining.
                                        var r = EvalExpress(pnlParamsDic, node.SelectSingleNode("Radius").InnerText);
                                        var l = EvalExpress(pnlParamsDic, node.SelectSingleNode("Length").InnerText);
                                        var w = EvalExpress(pnlParamsDic, node.SelectSingleNode("Width").InnerText);

                                        // A closed pocket ends where it starts, so EndX and EndY
                                        // repeat X and Y.
                                        machine.EndX = machine.X;
                                        machine.EndY = machine.Y;
                                        machine.IsClosed = 1;
                                        machine.Pocket = 1;

                                        // The helper receives X + l/2 and Y + w/2, the centre of
                                        // an l by w box whose corner with the smallest coordinates
                                        // is X1/Y1 when l and w are positive. Example: X1 = 100,
                                        // Y1 = 50, l = 200, w = 80 passes (200, 90).
                                        List<netDxf.Entities.LwPolylineVertex> plvs = netCore.netMap.GeoMapHelper.GetPocketMillingNewVertexesFromParam(l, w, machine.X + l / 2, machine.Y + w / 2, r, 0);

                                        machine.Vertexes.AddRange(plvs);
                                    }
                                    break;
                                case "7":
                                case "17":
                                    {
                                        // Types 7 and 17 are free polyline paths (Type 3) built
                                        // from the Point, Line and Arc children of Vertexes.
                                        // Depth, Width and Close are required, and Width is stored
                                        // as read.
                                        machine.Type = 3;

                                        if (typeNo == "7")
                                        {
                                            machine.Z = result.Thickness;
                                            machine.Face = CorePointPosition.Front;
                                        }
                                        else if (typeNo == "17")
                                        {
                                            machine.Z = 0;
                                            machine.Face = CorePointPosition.Back;
                                        }

                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);
                                        var width = EvalExpress(pnlParamsDic, node.SelectSingleNode("Width").InnerText);
                                        machine.Width = width;
                                        // Close is parsed with int.Parse and copied as-is into
                                        // IsClosed. No closing vertex is added here, whatever its
                                        // value.
                                        machine.IsClosed = int.Parse(node.SelectSingleNode("Close").InnerText);
                                        machine.ToolNumber = toolNameNode == null ? "" : toolNameNode.InnerText;
                                        machine.Pocket = 0;

                                        int correct = 0;
                                        var correctNode = node.SelectSingleNode("Correction");
                                        if (correctNode != null)
                                        {
                                            int.TryParse(correctNode.InnerText, out correct);
                                        }
                                        // Correction 0 also sets VertexesType to 原始轨迹, which
                                        // corrections 1 and 2 do not. The offset strings follow
                                        // the same 0/1/2 mapping as types 4 and 14.
                                        if (correct == 0)
                                        {
                                            machine.ToolOffset = "中";
                                            machine.VertexesType = (int)netModel.Enum.EnumPathVertexes.原始轨迹;
                                        }
                                        if (correct == 1)
                                        {
                                            machine.ToolOffset = "左";
                                        }
                                        if (correct == 2)
                                        {
                                            machine.ToolOffset = "右";
                                        }

                                        List<netDxf.Entities.LwPolylineVertex> plvs = new List<netDxf.Entities.LwPolylineVertex>();

                                        // Vertexes is required. Every Point, Line or Arc child
                                        // adds one vertex at its X1/Y1, and children with other
                                        // names are skipped. An Arc's bulge is written onto the
                                        // vertex before it, so it bends the segment that ends at
                                        // the Arc's point.
                                        foreach (System.Xml.XmlNode subNode in node.SelectSingleNode("Vertexes").ChildNodes)
                                        {
                                            if (subNode.Name == "Point")
                                            {
                                                // Only Point children update machine.X and
                                                // machine.Y, so after the loop they hold the last
                                                // Point's coordinates, not the path's first vertex.
                                                machine.X = EvalExpress(pnlParamsDic, subNode.SelectSingleNode("X1").InnerText);
                                                machine.Y = EvalExpress(pnlParamsDic, subNode.SelectSingleNode("Y1").InnerText);

                                                plvs.Add(new netDxf.Entities.LwPolylineVertex(machine.X, machine.Y));
                                            }
                                            else if (subNode.Name == "Line")
                                            {
                                                // A Line adds a plain vertex; its X1/Y1 is where the
                                                // straight segment from the previous vertex ends.
                                                var startX = EvalExpress(pnlParamsDic, subNode.SelectSingleNode("X1").InnerText);
                                                var startY = EvalExpress(pnlParamsDic, subNode.SelectSingleNode("Y1").InnerText);

                                                var end = new netDxf.Entities.LwPolylineVertex(startX, startY);
                                                plvs.Add(end);
                                            }
                                            else if (subNode.Name == "Arc")
                                            {
                                                var startX = EvalExpress(pnlParamsDic, subNode.SelectSingleNode("X1").InnerText);
                                                var startY = EvalExpress(pnlParamsDic, subNode.SelectSingleNode("Y1").InnerText);
                                                plvs.Add(new netDxf.Entities.LwPolylineVertex(startX, startY));

                                                var r = EvalExpress(pnlParamsDic, subNode.SelectSingleNode("Radius").InnerText);
                                                var direction = int.Parse(subNode.SelectSingleNode("Direction").InnerText);

                                                // An Arc needs at least one vertex before it: if
                                                // plvs holds only the Arc's own vertex, Count - 2 is
                                                // -1 and indexing throws. The bulge rules match
                                                // types 4 and 14, with Directions 0 and 2 giving a
                                                // negative bulge and Directions 2 and 3 taking the
                                                // long arc.
                                                double angle = netCore.CMathHelper.GetArcSmallSweepAngle(plvs[plvs.Count - 2].Position, plvs[plvs.Count - 1].Position, r);
                                                double bulge = 0;
                                                if (direction == 0 || direction == 1)
                                                {
                                                    bulge = System.Math.Tan(angle / 4);
                                                }
                                                else if (direction == 2 || direction == 3)
                                                {
                                                    bulge = System.Math.Tan((2 * System.Math.PI - angle) / 4);
                                                }

                                                if (direction == 0 || direction == 2)
                                                {
                                                    bulge = bulge * -1;
                                                }

                                                // The bulge is stored on the previous vertex because
                                                // a bulge shapes the segment leaving a vertex. The
                                                // Arc's own vertex keeps 0 unless a later Arc writes
                                                // to it.
                                                plvs[plvs.Count - 2].Bulge = bulge;
                                            }
                                        }

                                        // The end point is the last vertex added. An empty
                                        // Vertexes element leaves plvs empty, and this index then
                                        // throws.
                                        machine.EndX = plvs[plvs.Count - 1].Position.X;
                                        machine.EndY = plvs[plvs.Count - 1].Position.Y;

                                        machine.Vertexes.AddRange(plvs);
                                    }
                                    break;
                                case "21":
                                case "22":
                                case "31":
                                    {
                                        // Types 21, 22 and 31 share Type 1002. Type 21 is on the
                                        // front, type 31 on the back, and type 22 on an edge
                                        // chosen by Quadrant.
                                        machine.Type = 1002;

                                        if (typeNo == "21")
                                        {
                                            machine.Face = CorePointPosition.Front;
                                            double beginAngle = EvalExpress(pnlParamsDic, node.SelectSingleNode("Angle").InnerText);

                                            // Direction is 0 when Angle equals 0 or 180 as judged
                                            // by CompareDouble, and 1 for any other angle. Only
                                            // these two orientations are told apart.
                                            if (netCore.CMathHelper.CompareDouble(beginAngle, 0) || netCore.CMathHelper.CompareDouble(beginAngle, 180))
                                            {
                                                machine.Direction = 0;
                                            }
                                            else
                                            {
                                                machine.Direction = 1;
                                            }
                                        }
                                        else if (typeNo == "31")
                                        {
                                            machine.Face = CorePointPosition.Back;
                                            double beginAngle = EvalExpress(pnlParamsDic, node.SelectSingleNode("Angle").InnerText);

                                            if (netCore.CMathHelper.CompareDouble(beginAngle, 0) || netCore.CMathHelper.CompareDouble(beginAngle, 180))
                                            {
                                                machine.Direction = 0;
                                            }
                                            else
                                            {
                                                machine.Direction = 1;
                                            }
                                        }
                                        else if (typeNo == "22")
                                        {
                                            int quadrant = int.Parse(node.SelectSingleNode("Quadrant").InnerText);
                                            switch (quadrant)
                                            {
                                                case 1:
                                                    machine.Face = CorePointPosition.Left;
                                                    break;
                                                case 2:
                                                    machine.Face = CorePointPosition.Right;
                                                    break;
                                                case 3:
                                                    machine.Face = CorePointPosition.Top;
                                                    break;
                                                case 4:
                                                    machine.Face = CorePointPosition.Down;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            // CenterZ, like CenterX and CenterY below, is read
                                            // with TryParse instead of EvalExpress, so it cannot
                                            // use parameter names. Text that does not parse leaves
                                            // the value at 0.
                                            double.TryParse(node.SelectSingleNode("CenterZ").InnerText, out machine.Z);
                                        }

                                        // For types 21 and 31 this method does not set Z; only
                                        // type 22 reads CenterZ.
                                        double.TryParse(node.SelectSingleNode("CenterX").InnerText, out machine.X);
                                        double.TryParse(node.SelectSingleNode("CenterY").InnerText, out machine.Y);
                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);
                                        double width = EvalExpress(pnlParamsDic, node.SelectSingleNode("Width").InnerText);//长孔孔径
                                        var diameter = EvalExpress(pnlParamsDic, node.SelectSingleNode("Diameter").InnerText);
                                        // dis is half the chord of a circle of diameter D cut to
                                        // depth d: sqrt((D - d) * d). Example: D = 25 and d = 5
                                        // give sqrt(100) = 10 and a Length of 20. A depth larger
                                        // than the diameter makes the product negative, and Sqrt
                                        // then returns NaN.
                                        double dis = System.Math.Sqrt((diameter - machine.Depth) * machine.Depth);
                                        machine.Length = dis * 2;//长孔长度
                                        machine.ToolNumber = toolNameNode == null ? "" : toolNameNode.InnerText;

                                        // InnerWidth is optional. When it is missing, Width keeps
                                        // whatever value the new CMachining started with, and the
                                        // zero test below decides which branch applies.
                                        if (node.SelectSingleNode("InnerWidth") != null)
                                        {
                                            machine.Width = EvalExpress(pnlParamsDic, node.SelectSingleNode("InnerWidth").InnerText);//铣刀半径
                                        }
                                        // When Width is zero, it becomes the Width value read
                                        // above plus 2.8 and JumpingDistance becomes 1.4. That
                                        // equals (Width - width) / 2, so both branches follow the
                                        // same rule. Example: InnerWidth 12 with Width 8 gives a
                                        // JumpingDistance of 2.
                                        if (netCore.CMathHelper.CompareDouble(machine.Width, 0))
                                        {
                                            machine.Width = (width + 2.8);//铣刀半径加上钻刀的余量
                                            machine.JumpingDistance = 1.4;
                                        }
                                        else
                                        {
                                            machine.JumpingDistance = (machine.Width - width) * 0.5;
                                        }
                                    }
                                    break;
                                case "23":
                                    {
                                        // Type 23 is an edge slot (Type 4) with a constant Z along
                                        // its length (EndZ = Z). It runs from Begin to End in X
                                        // and Y, and its face comes from Quadrant.
                                        machine.Type = 4;
                                        machine.X = EvalExpress(pnlParamsDic, node.SelectSingleNode("BeginX").InnerText);
                                        machine.Y = EvalExpress(pnlParamsDic, node.SelectSingleNode("BeginY").InnerText);
                                        machine.Z = EvalExpress(pnlParamsDic, node.SelectSingleNode("Z").InnerText);
                                        machine.EndZ = machine.Z;
                                        machine.EndX = EvalExpress(pnlParamsDic, node.SelectSingleNode("EndX").InnerText);
                                        machine.EndY = EvalExpress(pnlParamsDic, node.SelectSingleNode("EndY").InnerText);
                                        machine.Depth = EvalExpress(pnlParamsDic, node.SelectSingleNode("Depth").InnerText);
                                        machine.Width = EvalExpress(pnlParamsDic, node.SelectSingleNode("Width").InnerText);

                                        int correct = 0;
                                        var correctNode = node.SelectSingleNode("Correction");
                                        if (correctNode != null)
                                        {
                                            int.TryParse(correctNode.InnerText, out correct);
                                        }

                                        // Quadrant maps to faces as for type 2, and the Z offset
                                        // below is chosen from that face.
                                        var quadrant = int.Parse(node.SelectSingleNode("Quadrant").InnerText);
                                        switch (quadrant)
                                        {
                                            case 1:
                                                machine.Face = CorePointPosition.Left;
                                                break;
                                            case 2:
                                                machine.Face = CorePointPosition.Right;
                                                break;
                                            case 3:
                                                machine.Face = CorePointPosition.Top;
                                                break;
                                            case 4:
                                                machine.Face = CorePointPosition.Down;
                                                break;
                                            default:
                                                break;
                                        }

                                        // dx is -1, 0 or 1 and moves both Z values by half the
                                        // slot width. Correction 0, a missing Correction node or a
                                        // face other than the four below leaves it at 0. For each
                                        // face, correction 2 is the opposite of correction 1, and
                                        // reversing the slot's direction flips the sign again.
                                        double dx = 0;
                                        if (machine.Face == CorePointPosition.Top)
                                        {
                                            // On the Top and Down faces the slot's direction is
                                            // read from X, and equal X values count as the
                                            // reversed case.
                                            if (machine.X < machine.EndX)
                                            {
                                                if (correct == 1)
                                                {
                                                    dx = -1;
                                                }
                                                else if (correct == 2)
                                                {
                                                    dx = 1;
                                                }
                                            }
                                            else
                                            {
                                                if (correct == 1)
                                                {
                                                    dx = 1;
                                                }
                                                else if (correct == 2)
                                                {
                                                    dx = -1;
                                                }
                                            }
                                        }
                                        else if (machine.Face == CorePointPosition.Down)
                                        {
                                            if (machine.X < machine.EndX)
                                            {
                                                if (correct == 1)
                                                {
                                                    dx = 1;
                                                }
                                                else if (correct == 2)
                                                {
                                                    dx = -1;
                                                }
                                            }
                                            else
                                            {
                                                if (correct == 1)
                                                {
                                                    dx = -1;
                                                }
                                                else if (correct == 2)
                                                {
                                                    dx = 1;
                                                }
                                            }
                                        }
                                        else if (machine.Face == CorePointPosition.Left)
                                        {
                                            // On the Left and Right faces the direction is read
                                            // from Y instead, and equal Y values again count as
                                            // the reversed case.
                                            if (machine.Y < machine.EndY)
                                            {
                                                if (correct == 1)
                                                {
                                                    dx = 1;
                                                }
                                                else if (correct == 2)
                                                {
                                                    dx = -1;
                                                }
                                            }
                                            else
                                            {
                                                if (correct == 1)
                                                {
                                                    dx = -1;
                                                }
                                                else if (correct == 2)
                                                {
                                                    dx = 1;
                                                }
                                            }
                                        }
                                        else if (machine.Face == CorePointPosition.Right)
                                        {
                                            if (machine.Y < machine.EndY)
                                            {
                                                if (correct == 1)
                                                {
                                                    dx = -1;
                                                }
                                                else if (correct == 2)
                                                {
                                                    dx = 1;
                                                }
                                            }
                                            else
                                            {
                                                if (correct == 1)
                                                {
                                                    dx = 1;
                                                }
                                                else if (correct == 2)
                                                {
                                                    dx = -1;
                                                }
                                            }
                                        }

                                        // Example: Top face, X < EndX, correction 1, Z = 9 and
                                        // Width = 6 give dx = -1, so Z and EndZ both become 6.
                                        machine.Z = machine.Z + dx * machine.Width / 2;
                                        machine.EndZ = machine.EndZ + dx * machine.Width / 2;
                                    }
                                    break;
                                default:
                                    break;
                            }

                            // Every CAD element ends up in Machines in document order, including
                            // disabled ones and unknown types.
                            result.Machines.Add(machine);
                        }
                        break;
                    default:
                        break;
                }

                // This loop and the closing check below sit inside the loop over top-level
                // children, so they run after each child, not once at the end. Points is not
                // filled anywhere in this method. Its entries become extra vertices, and a nonzero
                // Radius on the previous point becomes a bulge on the segment from that point to
                // this one, negative when the radius is negative.
                for (int i = 0; i < result.Points.Count; i++)
                {
                    result.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(result.Points[i].X, result.Points[i].Y));
                    if (i > 0 && System.Math.Abs(result.Points[i - 1].Radius) > 0)
                    {
                        // The bulge is tan(sweep/4), using the short arc of radius |Radius|
                        // between the last two vertices.
                        var tan = System.Math.Tan(netCore.CMathHelper.GetArcSmallSweepAngle(result.Vertexes[result.Vertexes.Count - 2].Position, result.Vertexes[result.Vertexes.Count - 1].Position, System.Math.Abs(result.Points[i - 1].Radius)) / 4);
                        if (result.Points[i - 1].Radius < 0) tan = tan * -1;
                        //集合坐标径是反着的
                        result.Vertexes[result.Vertexes.Count - 2].Bulge = tan;
                    }
                }

                // This comparison is exact, unlike the 0.1 tolerance used for the outline. An
                // outline whose last vertex is within 0.1 of its start, but not identical,
                // therefore gets one more copy of the first vertex here. The Edges already built
                // do not include that extra segment.
                if (result.Vertexes.Count > 0)
                {
                    var v1 = result.Vertexes[0].Position;
                    var v2 = result.Vertexes[result.Vertexes.Count - 1].Position;
                    //确保封闭
                    if (!v1.Equals(v2))
                    {
                        result.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(result.Vertexes[0].Position));
                    }
                }
            }

            // result is returned even when the PANEL or CAD elements are missing. A root with no
            // children yields a CPanel on which this method has set only PID.
            return result;
        }
    }
}
