/*
 * Builds the tool path for milling a rectangular inner slot. It takes the slot's outline vertices
 * and centres the path on their bounding box. It puts the outline in counter-clockwise order and
 * offsets it by the tool radius. It then adds up to two cutting passes, one at InnerHeightStart
 * and one at InnerHeightEnd, each entering at the slot centre and tracing the offset outline.
 * Rapid moves to the safe height come first and last.
 */
using netCore.Model;
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netToolLib;
using NceCrcHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;
using netModel.netHole;

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        /// <summary>
        /// 计算一个矩形槽的铣孔机床加工路径，最后的路径点需要根据加工次序重新调节。
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningPosForRectInnerSlotIn(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelwidth, double panelheight, double panellength, CTool slotTool)
        {
            List<MachiningSpeedPoint> machinePosList = new List<MachiningSpeedPoint>();

            //注意是内切槽
            CSlotParam param = slotBase.ParamObj;

            List<LwPolylineVertex> lwPolyVertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slotBase, true);//需要圆弧的话就必须把圆弧转成折线
            // An empty vertex list is an error and throws, rather than giving an empty path.
            if (lwPolyVertexes.Count <= 0) throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "RectInnerSlot vertexes null", string.Empty);

            double minX = lwPolyVertexes.Min(o => o.Position.X);
            double maxX = lwPolyVertexes.Max(o => o.Position.X);
            double minY = lwPolyVertexes.Min(o => o.Position.Y);
            double maxY = lwPolyVertexes.Max(o => o.Position.Y);
            // The centre is the bounding-box midpoint, so vertices spanning x 10..50 and y 0..20
            // give (30, 10, 0); every entry and retract move passes through it.
            Vector3 slotCenter = new Vector3((minX + maxX) * 0.5, (minY + maxY) * 0.5, 0);

            List<Vector3> polygon = GeoMapHelper.LwPolylineToPolyline(lwPolyVertexes, true, true);
            // The offset call below receives the outline in counter-clockwise order.
            if (!GeoMathUtil.IsPolygonAntiClockWise(polygon))
            {
                polygon.Reverse();//必须是逆时针
            }

            List<Vector3> polylinePoints = polygon;
            NceCrcApi.crc_t dir = NceCrcApi.crc_t.NCE_DEFAULT;//顺铣或逆铣的参数
            // The offset distance is half the tool diameter, so an 8 mm tool offsets by 4.
            polylinePoints = GeoMathUtil.PoylinePtVsDoCrc(polygon, dir, slotTool.Diameter * 0.5, NceCrcApi.insert_t.TOOL_IN_LEFT, false);
            
            // On the top face the safe Z is panelheight plus SafeDist (18 + 5 gives 23); on any
            // other face it is SafeDist below zero.
            Vector3 beginSafeZCoor = (param.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelheight + slotTool.SafeDist) : new Vector3(0, 0, -slotTool.SafeDist));

            if (param.InnerHeightStart > 0)
            {
                //插入初始的高度
                machinePosList.Add(new MachiningSpeedPoint(slotCenter + beginSafeZCoor, SpeedType.MS_Rapid, false, 0));
                // Depth is measured down from the top surface on the top face (panelheight 18,
                // InnerHeightStart 6 gives Z 12) and up from zero otherwise (Z 6).
                Vector3 zCoorFor1 = param.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelheight - param.InnerHeightStart) : new Vector3(0, 0, param.InnerHeightStart);
                machinePosList.Add(new MachiningSpeedPoint(slotCenter + zCoorFor1, SpeedType.MS_Cut, false, 0));
                polylinePoints.ForEach(o => machinePosList.Add(new MachiningSpeedPoint(o + zCoorFor1, SpeedType.MS_Cut, false, 0)));//加工槽的最宽处
            }

            // The second pass is skipped when its depth is not positive or equals the first pass
            // depth.
            if (param.InnerHeightEnd > 0 && param.InnerHeightStart != param.InnerHeightEnd)
            {
                //插入初始的高度
                Vector3 zCoorFor2 = param.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelheight - param.InnerHeightEnd) : new Vector3(0, 0, param.InnerHeightEnd);
                if (machinePosList.Count > 0)
                {
                    // The move back to the slot centre keeps the last cut point's Z.
                    var pp = machinePosList.Last().Point;
                    machinePosList.Add(new MachiningSpeedPoint(slotCenter + new Vector3(0, 0, pp.Z), SpeedType.MS_Rapid, false, 0));//快速抬刀
                }
                else
                {
                    // With no first pass the tool comes in from the safe height first.
                    machinePosList.Add(new MachiningSpeedPoint(slotCenter + beginSafeZCoor, SpeedType.MS_Rapid, false, 0));
                }
                
                machinePosList.Add(new MachiningSpeedPoint(slotCenter + zCoorFor2, SpeedType.MS_Cut, false, 0));
                polylinePoints.ForEach(o => machinePosList.Add(new MachiningSpeedPoint(o + zCoorFor2, SpeedType.MS_Cut, false, 0)));//加工槽的最窄处
            }

            //最后的机床路径
            if (machinePosList.Count > 0)
            {
                //退刀
                var pp = machinePosList.Last().Point;
                // Retraction is two steps: back to the centre at the last cutting Z, then straight
                // up to the safe height.
                machinePosList.Add(new MachiningSpeedPoint(slotCenter + new Vector3(0, 0, pp.Z), SpeedType.MS_Rapid, false, 0));//快速抬刀
                machinePosList.Add(new MachiningSpeedPoint(slotCenter + beginSafeZCoor, SpeedType.MS_Rapid, false, 0));
                return machinePosList;
            }
            else
            {
                // When neither depth is positive, no pass is generated and the caller receives
                // null instead of an empty list.
                return null;
            }
        }

    }
}
