/*
 * Builds the point list for milling an inner pocket contour: a rapid move to the centre of the
 * contour's bounding box at cutting height, the closed contour with optional cutter compensation,
 * a return to the centre and a lift clear of the panel. The caller's vertex list is copied, so it
 * is left unchanged.
 */
using netCore.MachinePoints;
using netCore.netMap;
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netToolLib;
using NceCrcHelper;
using System.Collections.Generic;
using System.Linq;
using static NceCrcHelper.NceCrcApi;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 内侧svg以及直线或者雕刻的点位计算辅助类
    /// </summary>
    public class MillingPos
    {
        public static List<MachiningSpeedPoint> GetPocketInnerCraftMillingPoints(List<LwPolylineVertex> vertexes, CTool millingTool, CBaseMilling baseMilling, double panelHeight)
        {
            // Side milling and missing parameters give an empty list rather than an error.
            if (baseMilling == null || baseMilling.MillingParam == null || baseMilling.IsSide)
            {
                return new List<MachiningSpeedPoint>();
            }
            double safeDist = millingTool.SafeDist;
            double depth = 0;
            double z = 0;
            double machiningSpeed = 0;
            depth = baseMilling.MillingParam.InnerDepth;
            z = baseMilling.MillingParam.InnerHeight;
            machiningSpeed = baseMilling.MillingParam.MachiningSpeed;
            double curZ = 0;//实际z点位
            // On the lower face the height is mirrored: panelHeight 18 and InnerHeight 5 give curZ
            // 13.
            if (baseMilling.MillingParam.CurFace == OperatePlaneFlags.下)
            {
                curZ = panelHeight - z;
            }
            else
            {
                curZ = z;
            }
            List<LwPolylineVertex> dataV = ObjectHelper.DeepCopy(vertexes);
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            //先计算中心点
            double maxY = dataV.Max(o => o.Position.Y);
            double maxX = dataV.Max(o => o.Position.X);
            double minY = dataV.Min(o => o.Position.Y);
            double minX = dataV.Min(o => o.Position.X);
            Vector3 center = new Vector3((maxX + minX) / 2, (maxY + minY) / 2, panelHeight);
            Vector3 fastPos0 = new Vector3(center.X, center.Y, curZ);
            machinePositions.Add(new MachiningSpeedPoint(fastPos0, SpeedType.G05, false, 0));
            if (dataV.Count > 1)
            {
                // A straight first edge moves the start to that edge's midpoint and closes the
                // path there: (0,0),(10,0),(10,10),(0,10) becomes
                // (5,0),(10,0),(10,10),(0,10),(5,0).
                if (dataV[0].Bulge == 0)
                {
                    Vector2 temp = new Vector2((dataV[0].Position.X + dataV[1].Position.X) / 2, (dataV[0].Position.Y + dataV[1].Position.Y) / 2);
                    dataV.Insert(1, new LwPolylineVertex(temp));
                    dataV.RemoveAt(0);
                    dataV.Add(new LwPolylineVertex(temp));
                }
            }
            else
            {
                return new List<MachiningSpeedPoint>();
            }
            List<Vector3> vlist = GeoMapHelper.LwPolylineToPolyline(dataV, false, true);
            // Normalising to anticlockwise makes G41 and G42 below always mean the same side of
            // the contour.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vlist))
            {
                vlist.Reverse();
            }
            List<Vector3> rt = vlist;
            crc_t crc = crc_t.None;
            // InnerDepth is compared with the tool radius within 5e-05, and the offset is their
            // difference. With diameter 6, depth 5 gives G42 by 2, depth 1 gives G41 by 2, and
            // depth 3 gives no compensation.
            if (depth > 5e-05 + millingTool.Diameter / 2) 
            {
                crc = crc_t.G42;
            }
            else if (depth + 5e-05 < millingTool.Diameter / 2)
            {
                crc = crc_t.G41;
            }
            if (crc != crc_t.None)
            {
                rt = GeoMathUtil.PoylinePtVsDoCrc(vlist, crc, System.Math.Abs(depth - millingTool.Diameter / 2), insert_t.Head, false);
            }
            // Each contour point is set to curZ and carries the machining speed.
            rt.ForEach(p =>
            {
                p.Z = curZ;
                machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.G00, false, machiningSpeed));
            });
            //加工完回到中心位置
            machinePositions.Add(new MachiningSpeedPoint(fastPos0, SpeedType.G00, false, machiningSpeed));
            //  添加退刀指令
            Vector3 fastLift = (baseMilling.OperatePlane == OperatePlaneFlags.下) ? new Vector3(center.X, center.Y, panelHeight + safeDist) : new Vector3(center.X, center.Y, -safeDist);
            machinePositions.Add(new MachiningSpeedPoint(fastLift, SpeedType.G05, false, 0));
            return machinePositions;
        }
    }
}
