/*
 * Builds the machining point list for a custom diagram profile cut into a panel.
 * GetMachiningSpeedPoints picks a cutting approach from the machine style and the parameters.
 * Inside milling goes to InternalMillingHelper with a tool-radius compensation side. The
 * through-cut style either walks the polyline itself through GetMachiningSpeedPointsForMiddle or,
 * for a closed outline with method 0, hands it to the router inside-milling helper. Reversing the
 * direction also flips the left/right compensation side, so the offset stays on the same physical
 * side of the path. Styles not handled here return an empty list.
 */
using netCore.Model;
using netCore.netMap;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MachinePoints
{
    public class CustomDiagramPos
    {
        /// <summary>
        /// 通过板件、刀具、铣深，产生加工坐标点
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(List<LwPolylineVertex> vertexes, CCustomDiagramParam ParamObj, PanelSimpleForRotate panelSimple, CTool tool, GlobalProcessParamUtil paramStation, List<Vector3> panelOutLinePoints, MachineStyleEnum MachineStyle, double depth, double toolDiameterOld = 0)
        {
            double PanelThicknessZ = panelSimple.Thickness;
            double panelMaxX = panelSimple.MaxX;
            double panelMinX = panelSimple.MinX;
            double panelMaxY = panelSimple.MaxY;
            double panelMinY = panelSimple.MinY;
            double panelLength = panelSimple.Length;
            double panelWidth = panelSimple.Width;
            double tdr = tool.Diameter * .5;
            int.TryParse(tool.Number, out int toolnm);
            double sdist = tool.SafeDist;

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            if (vertexes.Count < 1)
            {
                return machinePositions;
            }
            // Heights depend on the operating plane. From the top, safe Z is thickness plus safe
            // distance and cut Z is thickness minus depth: thickness 18, safe 10 and depth 5 give
            // 28 and 13. From below they are -safe and depth.
            Vector3 upZCoorForO = tool.OperatePlane == OperatePlaneFlags.Top ? new Vector3(0, 0, PanelThicknessZ + sdist) : new Vector3(0, 0, -sdist);
            Vector3 zCoor = tool.OperatePlane == OperatePlaneFlags.Top ? new Vector3(0, 0, PanelThicknessZ - ParamObj.Depth) : new Vector3(0, 0, ParamObj.Depth);
            #region 内部铣、仿形铣
            if (MachineStyle == MachineStyleEnum.InsideMilling104 || MachineStyle == MachineStyleEnum.InsideMilling106)
            {
                // Style 106 always uses left compensation. Style 104 follows the outline's
                // winding, left for anticlockwise and right for clockwise. When IsReverse is set,
                // the vertices go through SetVertexReverse and the side is swapped.
                NceCrcHelper.NceCrcApi.crc_t coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_LEFT;
                if (MachineStyle == MachineStyleEnum.InsideMilling104)
                {
                    if (GeoMathUtil.IsPolygonAntiClockWise(vertexes.Select(v => v.Position).ToList()))
                    {
                        //left
                        coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_LEFT;
                        if (ParamObj.IsReverse)
                        {
                            GeoMapHelper.SetVertexReverse(vertexes);
                            coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_RIGHT;
                        }
                    }
                    else
                    {
                        //right
                        coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_RIGHT;
                        if (ParamObj.IsReverse)
                        {
                            GeoMapHelper.SetVertexReverse(vertexes);
                            coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_LEFT;
                        }
                    }
                }

                // This path uses the depth argument and half of toolDiameterOld, not
                // ParamObj.Depth.
                machinePositions = InternalMillingHelper.GetClearAngleMachiningPoints(vertexes, depth, PanelThicknessZ, toolDiameterOld / 2, tool, coprr);
            }
            #endregion
            #region 中空
            else if (MachineStyle == MachineStyleEnum.OverSide103)
            {
                // An outline counts as closed when its first and last vertices lie within 0.1 of
                // each other.
                bool bIsClosePolyline = (Vector2.Distance(vertexes[0].Position, vertexes[vertexes.Count - 1].Position) < 0.1);

                // Any positive method, or method 0 on an open polyline, is cut along the line
                // itself. Method 2 offsets left, 3 offsets right, and 1 or 0 uses no compensation.
                // IsReverse swaps the side where one is set.
                if (ParamObj.MachiningMethod > 0 || (ParamObj.MachiningMethod == 0 && !bIsClosePolyline))
                {
                    NceCrcHelper.NceCrcApi.crc_t coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_NA;
                    if (2 == ParamObj.MachiningMethod)
                    {
                        coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_LEFT;
                        if (ParamObj.IsReverse)
                        {
                            GeoMapHelper.SetVertexReverse(vertexes);
                            coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_RIGHT;
                        }
                    }
                    else if (3 == ParamObj.MachiningMethod)
                    {
                        coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_RIGHT;
                        if (ParamObj.IsReverse)
                        {
                            GeoMapHelper.SetVertexReverse(vertexes);
                            coprr = NceCrcHelper.NceCrcApi.crc_t.E_CRC_LEFT;
                        }
                    }
                    else if (1 == ParamObj.MachiningMethod)
                    {
                        if (ParamObj.IsReverse)
                        {
                            GeoMapHelper.SetVertexReverse(vertexes);
                        }
                    }
                    machinePositions = GetMachiningSpeedPointsForMiddle(vertexes, zCoor, upZCoorForO, coprr, tdr);
                }
                else
                {
                // Closed outlines with method 0, and negative methods, go to the router helper
                // together with the panel size, station parameters and panel outline.
                machinePositions = InternalMillingHelper.GetRouterMillingInsideMachiningPoints(GeoMapHelper.LwPolylineToPolyline(vertexes, false, true), ParamObj.Depth, PanelThicknessZ, panelLength, panelWidth, tool, paramStation, panelOutLinePoints, ParamObj);
                }
            }
            #endregion
            return machinePositions;
        }

        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsForMiddle(List<LwPolylineVertex> vertexs, Vector3 zCoor, Vector3 upZCoorForO, NceCrcHelper.NceCrcApi.crc_t crcOffset, double crcRadius)
        {
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            List<Vector3> pts = GeoMapHelper.LwPolylineToPolyline(vertexs, false, true);
            // Compensation is tried only for left or right. If the offset routine returns false,
            // the uncompensated points are kept.
            if (NceCrcHelper.NceCrcApi.crc_t.E_CRC_LEFT == crcOffset || NceCrcHelper.NceCrcApi.crc_t.E_CRC_RIGHT == crcOffset)
            {
                List<Vector3> outpts = new List<Vector3>();
                if (GeoMathUtil.PoylinePtVsDoCrcJudgeException(pts, ref outpts, crcOffset, crcRadius, NceCrcHelper.NceCrcApi.insert_t.I_NONE_CORNER))
                {
                    pts = outpts;
                }
            }
            // Every cutting point is placed at the single cut height from zCoor.
            pts.ForEach(p =>
            {
                p.Z = zCoor.Z;
                machinePositions.Add(new MachiningSpeedPoint(p));
            });
            //往上堆
            Vector3 frontP = new Vector3(pts.FirstOrDefault().X, pts.FirstOrDefault().Y, upZCoorForO.Z);
            machinePositions.Insert(0, new MachiningSpeedPoint(frontP, SpeedType.Safe));
            Vector3 lastP = new Vector3(pts.LastOrDefault().X, pts.LastOrDefault().Y, upZCoorForO.Z);
            machinePositions.Add(new MachiningSpeedPoint(lastP, SpeedType.Safe));
            return machinePositions;
        }
    }
}
