/*
 * Builds a CPanel from a PGI XML document. It reads the numeric pgi/params entries, then the
 * panel's id, name, material and size attributes. Each lamello or lamelloV child of the panel
 * element becomes a CMachining of type 1002 in panel.Machines. Lamello faces come from
 * TransferMachingFaceFromPGIDirection, and lamelloV faces come from the C_ angle. Existing
 * panel.Points are turned into bulged polyline vertexes and then closed. ProcessToolNo separately
 * resolves a tool number through the configured tool match table, and marks the panel as failed
 * when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using netCore.TypeHelper;
using netDxf.Entities;
using netDxf;
using System.Xml.Linq;
using netCore.DynamicCAD.details;
using netCore;
using netCore.Model;
using Obledex.Phoenix.Localization;
using netCore.Devexpress;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// On a match, toolNo is rewritten through the ref argument and stored on the machining,
        /// and the method returns true. On no match, ToolNumber is left as it was, the panel is
        /// flagged, and the method returns false.
        /// </summary>
        private static bool ProcessToolNo(GlobalProcessParamUtil sixSideDrillParamUtil, CMachining machining, string toolNo, CPanel panel)
        {
            var bRet = true;

            dynamic toolMatchInfoes = sixSideDrillParamUtil.ProcessParames["ToolMatchInfoes"];

            if (ToolMatchInfoUtil.MatchXmlTool(toolMatchInfoes, ref toolNo))
            {
                machining.ToolNumber = toolNo;
            }
            else
            {
                bRet = false;

                panel.PanelError = true;
                // The leading line break lets several unmatched tools build up in one
                // PanelErrorMsg instead of overwriting each other.
                panel.PanelErrorMsg += "\r\n" +Localizer.LS("NcMatrix.UI.UnmatchedAutoToolNo", "未自动匹配到刀具号") + " " + toolNo;
            }

            return bRet;
        }

        public static CPanel GetPanelFromPGIXml(XmlDocument xml, string fileName)
        {
			Dictionary<string, double> keyValues = new Dictionary<string, double>();

            // TryParse leaves val at 0 when the value is not a number, so bad values are stored as
            // 0 rather than skipped. A repeated key makes Add throw.
            foreach (XmlElement valueNode in xml.SelectSingleNode("pgi").SelectSingleNode("params").SelectNodes("param"))
            {
                var key = valueNode.GetAttribute("key");
                double.TryParse(valueNode.GetAttribute("value"), out double val);

                keyValues.Add(key, val);
            }

            XmlElement panelNode = (XmlElement)xml.SelectSingleNode("pgi").SelectSingleNode("panel");
            CPanel panel = new CPanel();
            panel.PID = panelNode.GetAttribute("code");

            // GetAttribute returns an empty string when the attribute is missing. The id therefore
            // falls back from the code attribute to fileName, and then to a timestamp with
            // millisecond precision.
            if (string.IsNullOrEmpty(panel.PID))
            {
                panel.PID = fileName;
            }
            if (string.IsNullOrEmpty(panel.PID))
            {
                panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }

            panel.Name = panelNode.GetAttribute("name");
            panel.Material = panelNode.GetAttribute("material");
            // Unlike the other reads, these use double.Parse with the current culture, so a
            // missing or non-numeric length, width or thickness throws instead of becoming 0.
            panel.Length = double.Parse(panelNode.GetAttribute("length"));
            panel.Width = double.Parse(panelNode.GetAttribute("width"));
            panel.Thickness = double.Parse(panelNode.GetAttribute("thickness"));

            foreach (XmlNode node in panelNode.ChildNodes)
            {
                XmlElement itemNode = (XmlElement)node;
                CMachining machining = null;

                switch (node.Name)
                {
                    case "outlines":
                        foreach (XmlElement outlineNode in node.SelectNodes("outline"))
                        {
                        }
                        break;
                    case "lamello":
                        machining = new CMachining();
                        machining.Face = TransferMachingFaceFromPGIDirection(itemNode.GetAttribute("direction"));
                        double temp = 0;
                        Vector3 start = new Vector3();
                        Vector3 end = new Vector3();

                        // Any coordinate that is missing or does not parse ends up as 0, because
                        // TryParse resets temp on failure.
                        double.TryParse(itemNode.GetAttribute("x1"), out temp);
                        start.X = temp;
                        double.TryParse(itemNode.GetAttribute("y1"), out temp);
                        start.Y = temp;
                        double.TryParse(itemNode.GetAttribute("z1"), out temp);
                        start.Z = temp;

                        double.TryParse(itemNode.GetAttribute("x2"), out temp);
                        end.X = temp;
                        double.TryParse(itemNode.GetAttribute("y2"), out temp);
                        end.Y = temp;
                        double.TryParse(itemNode.GetAttribute("z2"), out temp);
                        end.Z = temp;

                        double r, w;

                        double.TryParse(itemNode.GetAttribute("radius"), out temp);
                        r = temp;
                        double.TryParse(itemNode.GetAttribute("width"), out temp);
                        w = temp;

                        double l = Vector3.Distance(start, end);
                        Vector3 center = Vector3.MidPoint(start, end);
                        // Depth is the sagitta of a blade of radius r cutting a chord of length l.
                        // For example, r=50 and l=60 give sqrt(2500-900)=40, so the depth is
                        // 50-40=10.
                        machining.Depth = r - Math.Sqrt((r * r) - ((l * l) / 4.0));
                        // Direction is 0 when both ends have Y values within 0.1 of each other,
                        // and 1 otherwise.
                        machining.Direction = Math.Abs(start.Y - end.Y) < 0.1 ? (ushort)(0) : (ushort)(1);
                        machining.Type = 1002;
                        machining.X = center.X;
                        machining.Y = center.Y;
                        machining.Z = center.Z;
                        machining.JumpingDistance = 0;
                        machining.Length = l;
                        machining.Width = w;
                        panel.Machines.Add(machining);
                        break;
                    case "lamelloV":
                        machining = new CMachining();

                        double.TryParse(itemNode.GetAttribute("cx"), out temp);
                        machining.X = temp;
                        double.TryParse(itemNode.GetAttribute("cy"), out temp);
                        machining.Y = temp;
                        double.TryParse(itemNode.GetAttribute("cz"), out temp);
                        machining.Z = temp;

                        double.TryParse(itemNode.GetAttribute("length"), out temp);
                        machining.Length = temp;
                        double.TryParse(itemNode.GetAttribute("width"), out temp);
                        machining.Width = temp;
                        double.TryParse(itemNode.GetAttribute("depth"), out temp);
                        machining.Depth = temp;

                        double oriAngle = 0;
                        // C_ is compared in degrees with a tolerance of 1. For example, -89.5 is
                        // within 1 of -90, so it gives face 4 and direction 1. Any angle not near
                        // ±90, ±180 or ±270, including a missing one read as 0, falls through to
                        // face 2 and direction 0.
                        double.TryParse(itemNode.GetAttribute("C_"), out oriAngle);

                        if (Math.Abs(oriAngle - 90) < 1 || Math.Abs(oriAngle - (-270)) < 1)
                        {
                            machining.Face = 3;
                            machining.Direction = 1;
                        }
                        else if (Math.Abs(oriAngle - 180) < 1 || Math.Abs(oriAngle - (-180)) < 1)
                        {
                            machining.Face = 1;
                            machining.Direction = 0;
                        }
                        else if (Math.Abs(oriAngle - 270) < 1 || Math.Abs(oriAngle - (-90)) < 1)
                        {
                            machining.Face = 4;
                            machining.Direction = 1;
                        }
                        else
                        {
                            machining.Face = 2;
                            machining.Direction = 0;
                        }

                        machining.ObliqueFace = (ushort)(5);
                        machining.Type = 1002;
                        machining.JumpingDistance = 0;
                        panel.Machines.Add(machining);
                        break;
                }

                // Each point's Radius describes the arc to the following point. The bulge is
                // therefore written onto the previous vertex, once both ends of that arc exist in
                // Vertexes.
                for (int i = 0; i < panel.Points.Count; i++)
                {
                    panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));

                    if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                    {
                        // The bulge is tan(sweep/4), the same bulge convention the netDxf polyline
                        // vertexes use. For a half circle, sweep π gives tan(π/4)=1.
                        double bulgeMD = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position, panel.Vertexes[panel.Vertexes.Count - 1].Position, Math.Abs(panel.Points[i - 1].Radius)) / 4.0);

                        if (panel.Points[i - 1].Radius < 0)
                        {
                            // A negative radius reverses the arc's turning direction, which is
                            // encoded by the sign of the bulge.
                            bulgeMD *= -1;
                        }

                        panel.Vertexes[panel.Vertexes.Count - 2].Bulge = bulgeMD;
                    }
                }

                //资料的第一个点与最后一个点确保不一致，消除开放线问题
                if (panel.Vertexes.Count > 0)
                {
                    if (!panel.Vertexes[0].Position.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                    {
                        // The closing vertex copies only the first position, so its bulge stays at
                        // the default, and the final segment back to the start is straight.
                        panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                    }
                }
            }

            return panel;
        }

        /// <summary>
        /// Upper and lower case axis names map to the same face: z+ 6, z- 5, x+ 4, x- 3, y+ 2, y-
        /// 1. Any other string, including an empty one, keeps the default 5, the same as z-.
        /// </summary>
        private static ushort TransferMachingFaceFromPGIDirection(string direction)
        {
            ushort face = 5;

            switch (direction)
            {
                case "z+":
                case "Z+":
                    face = 6;
                    break;
                case "z-":
                case "Z-":
                    face = 5;
                    break;
                case "x+":
                case "X+":
                    face = 4;
                    break;
                case "x-":
                case "X-":
                    face = 3;
                    break;
                case "y+":
                case "Y+":
                    face = 2;
                    break;
                case "y-":
                case "Y-":
                    face = 1;
                    break;
            }

            return face;
        }
    }
}
