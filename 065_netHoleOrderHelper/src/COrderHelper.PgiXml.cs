/*
 * Reads a PGI XML document into a CPanel. GetPanelFromPGIXml takes the panel's identity and size
 * from the panel element, then walks its children and turns each lamello and lamelloV element into
 * a Joggle-type CMachining added to panel.Machines. Lamello slots come as two end points plus a
 * cutter radius, so their centre, depth and direction are derived; lamelloV slots carry these
 * values directly and pick a face from an angle. Within the same per-child loop, the panel's
 * Points are converted into DXF polyline vertices with arc bulges and then closed. ProcessToolNo
 * and TransferYByPanelWidth are separate helpers that match a tool code against the
 * ToolMatchInfoes process parameters and mirror a Y value against the panel width.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using netModel.Model;
using netDxf.Entities;
using Obledex.Phoenix.Localization;

using netCore.Model;
using netCore;
using Obledex.Phoenix.Log;
using netDxf;
using netModel.netBmp;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 加工订单帮助类
    /// </summary>
    public partial class COrderHelper
    {
        /// <summary>
        /// 根据板件宽度转换Y值
        /// </summary>
        /// <param name="fileY">文件中的Y值</param>
        /// <param name="panelWidth">板件宽度</param>
        /// <returns></returns>
        private static double TransferYByPanelWidth(double fileY, double panelWidth)
        {
            // Mirrors Y so it is measured from the opposite edge; for example, width 600 and fileY
            // 100 give 500, and a fileY larger than the width gives a negative value.
            return panelWidth - fileY;
        }
        
        /// <summary>
        /// 处理刀具编码
        /// </summary>
        /// <param name="sixSideDrillParamUtil">六面钻生效的公共加工参数</param>
        /// <param name="machining">加工信息</param>
        /// <param name="toolNo">刀具编码</param>
        /// <param name="panel">板件</param>
        /// <returns>加工参数获取到的匹配刀具是否成功</returns>
        private static bool ProcessToolNo(GlobalProcessParamUtil sixSideDrillParamUtil, CMachining machining, string toolNo, CPanel panel)
        {
            // Starts as true and is cleared only when matching fails, so the return value reports
            // whether the tool code was resolved.
            bool bSucess = true;

            //非支持刀具编码的机型, 直接将刀具编码转换为实际的刀具类型
            var dicMynToolMatchInfoes = sixSideDrillParamUtil.ProcessParames["ToolMatchInfoes"];
            // MatchXmlTool receives toolNo by ref, so on success the matched code replaces the
            // input, and that matched code is what gets stored on the machining.
            if (ToolMatchInfoUtil.MatchXmlTool(dicMynToolMatchInfoes, ref toolNo))
            {
                machining.ToolNumber = toolNo;
            }
            else
            {
                // On failure, machining.ToolNumber is left unchanged and the panel is flagged;
                // each message is appended after a line break, so several unmatched tools build up
                // in PanelErrorMsg, each followed by its code.
                bSucess = false;
                panel.PanelError = true;
                panel.PanelErrorMsg += "\r\n" + Localizer.LS("NcMatrix.UI.UnmatchedAutoToolNo", "未自动匹配到刀具号") + " " + toolNo;
            }

            return bSucess;

        }


        /// <summary>
        /// 从PGI板件直线中获取板件对象
        /// </summary>
        /// <param name="xml">pgi</param>
        /// <param name="fileName">文件名</param>
        /// <returns>板件对象</returns>
        public static CPanel GetPanelFromPGIXml(XmlDocument xml, string fileName)
        {
            // Collects every pgi/params/param pair. A missing or unparsable value is stored as 0
            // because TryParse sets its out value to 0, and a repeated key makes Dictionary.Add
            // throw.
            Dictionary<string, double> paramDict = new Dictionary<string, double>();

            foreach (XmlElement paramElement in xml.SelectSingleNode("pgi").SelectSingleNode("params").SelectNodes("param"))
            {
                string key = paramElement.GetAttribute("key");
                double.TryParse(paramElement.GetAttribute("value"), out double val);
                paramDict.Add(key, val);
            }

            XmlElement panelElement = (XmlElement)xml.SelectSingleNode("pgi").SelectSingleNode("panel");
            CPanel panel = new CPanel()
            {
                PID = panelElement.GetAttribute("code")
            };

            // GetAttribute returns an empty string for a missing attribute, so the ID falls back
            // to the file name and then to the current time formatted to the millisecond, which
            // means an ID is always set.
            if (string.IsNullOrEmpty(panel.PID))
                panel.PID = fileName;

            if (string.IsNullOrEmpty(panel.PID))
                panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            panel.Name = panelElement.GetAttribute("name");
            panel.Material = panelElement.GetAttribute("material");
            // Unlike the other numeric attributes, length, width and thickness use double.Parse,
            // so a missing or non-numeric value throws instead of defaulting to 0.
            panel.Length = double.Parse(panelElement.GetAttribute("length"));
            panel.Width = double.Parse(panelElement.GetAttribute("width"));
            panel.Thickness = double.Parse(panelElement.GetAttribute("thickness"));

            foreach (XmlNode node in panelElement.ChildNodes)
            {
                // Each child node is cast directly to XmlElement, so the panel element is expected
                // to hold only element children.
                XmlElement machningele = (XmlElement)node;
                CMachining machining = null;

                switch (node.Name)
                {
                    case "outlines":
                        {
                            foreach (XmlElement outlineElement in node.SelectNodes("outline"))
                            {

                            }
                        }
                        break;
                    case "lamello":
                        {
                            machining = new CMachining();
                            // The PGI axis string selects the machining face through
                            // TransferMachingFaceFromPGIDirection.
                            machining.Face = TransferMachingFaceFromPGIDirection(machningele.GetAttribute("direction"));

                            double val = 0;
                            //槽铣的起点和终点
                            Vector3 startPoint = new Vector3();
                            // Any missing coordinate defaults to 0 through TryParse; val is reused
                            // for every attribute.
                            double.TryParse(machningele.GetAttribute("x1"), out val); startPoint.X = val;
                            double.TryParse(machningele.GetAttribute("y1"), out val); startPoint.Y = val;
                            double.TryParse(machningele.GetAttribute("z1"), out val); startPoint.Z = val;

                            Vector3 endPoint = new Vector3();
                            double.TryParse(machningele.GetAttribute("x2"), out val); endPoint.X = val;
                            double.TryParse(machningele.GetAttribute("y2"), out val); endPoint.Y = val;
                            double.TryParse(machningele.GetAttribute("z2"), out val); endPoint.Z = val;

                            double radius, width;
                            //半径
                            double.TryParse(machningele.GetAttribute("radius"), out val);
                            radius = val;

                            double.TryParse(machningele.GetAttribute("width"), out val);
                            width = val;//宽度
                            // The two ends form a chord of the cutter circle, and the slot is
                            // stored as its midpoint plus the chord length. The depth below is the
                            // sagitta r − √(r² − L²/4); for example, radius 50 and chord 60 give
                            // 50 − 40 = 10. A chord longer than the diameter makes the root
                            // negative and the depth NaN.
                            double length = Vector3.Distance(startPoint, endPoint);
                            Vector3 centerPoint = Vector3.MidPoint(startPoint, endPoint);

                            //铣刀应该切削的厚度
                            machining.Depth = radius - Math.Sqrt(radius * radius - (length * length) / 4);

                            // Ends whose Y values differ by less than 0.1 mean a slot running
                            // along X (Direction 0); otherwise Direction is 1. For example,
                            // (100,50) to (160,50) gives 0.
                            machining.Direction = (Math.Abs(startPoint.Y - endPoint.Y) < 0.1 ? 0 : 1); //根据开始的Y值和结束的Y值判断加工方向
                            machining.Type = (ushort)enumMachingType.Joggle;
                            machining.X = centerPoint.X;
                            machining.Y = centerPoint.Y;
                            machining.Z = centerPoint.Z;
                            machining.JumpingDistance = 0;
                            machining.Length = length;
                            machining.Width = width;

                            panel.Machines.Add(machining);
                        }
                        break;
                    case "lamelloV":
                        {
                            machining = new CMachining();
                            double val = 0;
                            // lamelloV supplies centre, length, width and depth directly, each
                            // defaulting to 0 when missing.
                            double.TryParse(machningele.GetAttribute("cx"), out val); machining.X = val;
                            double.TryParse(machningele.GetAttribute("cy"), out val); machining.Y = val;
                            double.TryParse(machningele.GetAttribute("cz"), out val); machining.Z = val;

                            double.TryParse(machningele.GetAttribute("length"), out val); machining.Length = val;
                            double.TryParse(machningele.GetAttribute("width"), out val); machining.Width = val;
                            double.TryParse(machningele.GetAttribute("depth"), out val); machining.Depth = val;

                            double C_;
                            // C_ is checked with a 1-degree tolerance against each angle and its
                            // negative equivalent, so 89.5 or -270.4 both select face 3. The
                            // windows do not overlap, so the order of the branches does not change
                            // the result.
                            double.TryParse(machningele.GetAttribute("C_"), out C_);

                            //角度为90时, 选择Y正面, 转换方向正铣
                            if (Math.Abs(C_ - 90) < 1 || Math.Abs(C_ + 270) < 1)
                            {
                                machining.Face = 3;
                                machining.Direction = 1;
                            }

                            //角度为180时, 选择X反面, 转换方向正铣
                            else if (Math.Abs(C_ - 180) < 1 || Math.Abs(C_ + 180) < 1)
                            {
                                machining.Face = 1;
                                machining.Direction = 0;
                            }

                            //角度为270时, 选择Y反面, 转换方向正铣
                            else if (Math.Abs(C_ - 270) < 1 || Math.Abs(C_ + 90) < 1)
                            {
                                machining.Face = 4;
                                machining.Direction = 1;
                            }

                            //其他情况, 选择X正面, 转换方向反铣
                            else
                            {
                                // Any angle outside the three windows lands here, including 0 or a
                                // missing C_.
                                machining.Face = 2;
                                machining.Direction = 0;
                            }

                            // ObliqueFace is fixed at 5 for every lamelloV, whichever face was
                            // chosen above.
                            machining.ObliqueFace = 5;
                            machining.Type = (ushort)enumMachingType.Joggle;
                            machining.JumpingDistance = 0;

                            panel.Machines.Add(machining);
                        }
                        break;
                }

                // Each entry in panel.Points becomes a polyline vertex at its X and Y; arc
                // information is attached afterwards to the preceding vertex.
                for (int i = 0; i < panel.Points.Count; i++)
                {
                    panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));

                    // A non-zero Radius on the previous point marks the segment from it to the
                    // current point as an arc. The bulge is the tangent of a quarter of the
                    // smaller sweep angle for that chord and radius, as DXF defines it; for
                    // example, a 90° sweep gives tan(22.5°) ≈ 0.414.
                    if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0d)
                    {
                        double bulge = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position , panel.Vertexes[panel.Vertexes.Count - 1].Position , Math.Abs(panel.Points[i - 1].Radius)) / 4.0);

                        // The radius sign carries the arc's turning direction; negating the bulge
                        // reverses it, since DXF reads a negative bulge as clockwise.
                        if (panel.Points[i - 1].Radius < 0d)
                            bulge *= -1.0d;

                        // A bulge belongs to the vertex that starts the segment, which is the
                        // second-to-last vertex just added.
                        panel.Vertexes[panel.Vertexes.Count - 2].Bulge = bulge;
                    }
                }

                //如果第一个点和最后一个点不重合(pgi的板件外形不是闭合, 很奇怪), 这里进行补偿闭合一下
                if (panel.Vertexes.Count > 0)
                {
                    // Closing appends a copy of the first position as a new vertex rather than
                    // altering existing ones.
                    if (!panel.Vertexes[0].Position.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                    {
                        panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                    }
                }
            }

            return panel;
        }

        /// <summary>
        /// 将Pgi的加工方向转换为标准的加工方向
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        private static ushort TransferMachingFaceFromPGIDirection(string direction)
        {
            // front is the default, so an empty or unrecognised direction is treated the same as
            // z-; only the axis letter may be upper or lower case, and the sign must be exactly +
            // or -.
            ushort face = (ushort)enumPanelSide.front;
            switch (direction)
            {
                case "z+":
                case "Z+":
                    {
                        // z+ maps to back and z- to front, while the X and Y signs map to
                        // right/left and top/bottom respectively.
                        face = (ushort)enumPanelSide.back;
                        break;
                    }
                case "z-":
                case "Z-":
                    {
                        face = (ushort)enumPanelSide.front;
                        break;
                    }
                case "x+":
                case "X+":
                    {
                        face = (ushort)enumPanelSide.right;
                        break;
                    }
                case "x-":
                case "X-":
                    {
                        face = (ushort)enumPanelSide.left;
                        break;
                    }
                case "y+":
                case "Y+":
                    {
                        face = (ushort)enumPanelSide.top;
                        break;
                    }
                case "y-":
                case "Y-":
                    {
                        face = (ushort)enumPanelSide.bottom;
                        break;
                    }
            }

            return face;

        }

    }
}
