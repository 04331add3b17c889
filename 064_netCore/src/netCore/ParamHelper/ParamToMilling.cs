/*
 * Turns cavity-pocket and side R-corner parameter objects into CBaseMilling records and computes
 * each milling's X/Y extent on the panel. Both builders copy the parameter fields, take the
 * outline from GeoMapHelper, and set ParentMainGuIdCode and ParentGuIdCode to the milling's own
 * GuIdCode. GetAndBindMaxMinForMilling then fills XMin/XMax/YMin/YMax. It uses a face-to-panel
 * mapping for side faces (Up, Down, Left, Right). For Front and Back it uses the outline itself,
 * widened in Y by the tool's reach according to Pocket and ToolOffset.
 */
using netCore.netMap;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel.Enum;
using netToolLib;
using NceCrcHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.ParamHelper
{
    public class ParamToMilling
    {
        /// <summary>
        /// 生成型腔铣槽库位对象
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="millingParam"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static CBaseMilling GetPocketMillingFromParam(CBasePanel panel, CPocketMillingParam millingParam, string guid)
        {
            CBaseMilling newMilling = new CBaseMilling();
            newMilling.OperatePlane = millingParam.CurFace;
            newMilling.Depth = millingParam.Depth;
            // FromParamType 1 marks a record built from pocket parameters; the R-corner builder
            // below uses 5.
            newMilling.FromParamType = 1;
            newMilling.MillingParam = ObjectHelper.DeepCopy(millingParam);
            //开粗补偿没有选择，所以不存在限中心之类，就判断什么最终补偿类型
            if (millingParam.PocketMillingType == 0)//精铣
            {
                newMilling.Pocket = 1;
                newMilling.ToolOffset = ToolOffset.Normal;
                if (millingParam.CurFace == OperatePlaneFlags.Back)
                {
                    newMilling.ToolOffset = ToolOffset.Check;
                }
            }
            else if (millingParam.PocketMillingType == 1)//开粗
            {
                newMilling.Pocket = 0;
                newMilling.ToolOffset = ToolOffset.Normal;
                if (millingParam.CurFace == OperatePlaneFlags.Back)
                {
                    newMilling.ToolOffset = ToolOffset.Check;
                }
            }
            else if (millingParam.PocketMillingType == 2)//限中心补偿
            {
                // Type 2 sets Limit offset on every face, with no Back-face switch.
                newMilling.ToolOffset = ToolOffset.Limit;
                newMilling.Pocket = 0;
            }
            else if (millingParam.PocketMillingType == 3)//批量精铣槽
            {
                newMilling.Pocket = 0;
                // Type 3 reverses the rule of types 0 and 1: Check by default, Normal on the Back
                // face.
                newMilling.ToolOffset = ToolOffset.Check;
                if (millingParam.CurFace == OperatePlaneFlags.Back)
                {
                    newMilling.ToolOffset = ToolOffset.Normal;
                }
            }

            newMilling.PocketRadius = millingParam.Radius;

            List<LwPolylineVertex> newVertexes = GeoMapHelper.GetPocketMillingNewVertexesFromParam(millingParam, panel);
            // The generated outline is appended to the existing Vertexes list, not assigned over
            // it.
            newMilling.Vertexes.AddRange(newVertexes);
            newMilling.IsClosed = true;
            // A null or empty guid leaves GuIdCode as it was. The parent codes below are copied
            // only after this step, so they always match the final GuIdCode.
            if (!string.IsNullOrEmpty(guid))
                newMilling.GuIdCode = guid;
            newMilling.ToolNo = millingParam.SetToolNum;
            newMilling.ToolNoClearEdge = millingParam.ToolNoClearEdge;
            newMilling.ProcessingSpeed = millingParam.ProcessingSpeed;
            newMilling.DownSpeed = millingParam.DownSpeed;
            // The Z-middle flag is copied only for side faces; Front and Back never set it.
            if (newMilling.OperatePlane != OperatePlaneFlags.Front && newMilling.OperatePlane != OperatePlaneFlags.Back)
            {
                newMilling.IsZMiddle = millingParam.IsDistanceMiddle;
            }
            if (!string.IsNullOrEmpty(millingParam.SetToolNum))
            {
                newMilling.ToolsList.Add(millingParam.SetToolNum);
            }
            // When IsProcess is true, the existing ProcessStatus is kept; otherwise it is forced
            // to NoProcessing.
            newMilling.ProcessStatus = millingParam.IsProcess ? newMilling.ProcessStatus : ProcessFlags.NoProcessing;
            newMilling.ParentMainGuIdCode = newMilling.GuIdCode;
            newMilling.ParentGuIdCode = newMilling.GuIdCode;

            newMilling.MachineStyle = MachineStyleEnum.FivePointCenter;
            return newMilling;
        }

        /// <summary>
        /// 生成侧R角槽库位对象
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="millingParam"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static CBaseMilling GetRCornerMillingFromParam(CBasePanel panel, CSideRCornerParam millingParam, string guid)
        {
            CBaseMilling newMilling = new CBaseMilling();
            // The outline is computed first, from the panel and the parameters, and replaces the
            // Vertexes list on the assignment below.
            List<LwPolylineVertex> newVertexes = GeoMapHelper.GetSideRCornerNewVertexesFromParam(panel, millingParam);
            newMilling.Depth = millingParam.Depth;
            newMilling.MachineStyle = MachineStyleEnum.FivePointCenter;
            newMilling.OperatePlane = millingParam.Direction;
            newMilling.ZReferenceFace = millingParam.ZDirDatumFace;
            newMilling.Vertexes = newVertexes;
            newMilling.ToolNo = millingParam.ToolNo;
            newMilling.FromParamType = 5;
            newMilling.IsClosed = true;
            // IsUnprocessed and ProcessStatus are both derived from IsProcess, so the two flags
            // stay consistent.
            newMilling.IsUnprocessed = !millingParam.IsProcess;
            newMilling.ProcessStatus = millingParam.IsProcess ? newMilling.ProcessStatus : ProcessFlags.NoProcessing;
            if (!string.IsNullOrEmpty(guid))
                newMilling.GuIdCode = guid;
            newMilling.ParentMainGuIdCode = newMilling.GuIdCode;
            newMilling.ParentGuIdCode = newMilling.GuIdCode;

            newMilling.MachineStyle = MachineStyleEnum.FivePointCenter;

            newMilling.SideRCornerParam = ObjectHelper.DeepCopy(millingParam);

            return newMilling;
        }

        /// <summary>
        /// 铣刀侧铣时，刀心轨迹大于边线尺寸
        /// </summary>
        /// <param name="operatePlane"></param>
        /// <param name="Vertexes"></param>
        /// <param name="ToolNo"></param>
        /// <param name="Pocket"></param>
        /// <param name="toolOffset"></param>
        /// <param name="ymax"></param>
        /// <returns></returns>
        private static double GetMillingYMax(OperatePlaneFlags operatePlane, List<LwPolylineVertex> Vertexes, string ToolNo, int Pocket, ToolOffset toolOffset, double ymax)
        {
            // The caller's value is passed back only for side faces. For Front and Back, ymax is
            // ignored and a fresh top is computed from the vertices.
            if (operatePlane != OperatePlaneFlags.Front && operatePlane != OperatePlaneFlags.Back)
            {
                return ymax;
            }
            // LINQ Max throws on an empty vertex list, so the outline must have at least one
            // point.
            double realtope = Vertexes.Max(o => o.Position.Y);
            double toolDiameter = 0;
            // If ToolNo is empty or not in CTool.Tools, the tool's reach is unknown, so the bare
            // outline top is used.
            if (!string.IsNullOrEmpty(ToolNo) && CTool.Tools.Exists(o => o.Number == ToolNo))
            {
                toolDiameter = CTool.Tools.Find(o => o.Number == ToolNo).Diameter;
            }
            else
            {
                return realtope;//没有刀直接处理

            }
            // Pocket equals 1 only for pocket type 0. In that case the outline top is returned
            // with no tool allowance.
            if (Pocket == 1)
            {
                return realtope;//精铣，直接返回
            }
            // Limit offset adds half the tool diameter. Example: outline top Y=100 with a 6 mm
            // tool gives 103.
            if (toolOffset == ToolOffset.Limit)//开粗补偿
            {
                return realtope + toolDiameter / 2;
            }

            // Normal maps to left compensation and Check maps to right compensation. Any other
            // offset keeps NCE_NOCRC.
            NceCrcApi.crc_t doCrcFlag = NceCrcApi.crc_t.NCE_NOCRC;

            if (toolOffset == ToolOffset.Normal)
            {
                doCrcFlag = NceCrcApi.crc_t.NCE_CRC_LEFT;
            }
            else if (toolOffset == ToolOffset.Check)
            {
                doCrcFlag = NceCrcApi.crc_t.NCE_CRC_RIGHT;
            }
            // The compensated tool path is built from the outline and the tool diameter. The
            // higher of its top and the outline top is returned, so the result is never below the
            // outline.
            return Math.Max(GeoMathUtil.PoylinePtVsDoCrc(Vertexes, doCrcFlag, toolDiameter).Max(v => v.Position.Y), realtope);//默认开粗；
        }
        /// <summary>
        /// 铣刀侧铣时，刀心轨迹大于边线尺寸
        /// </summary>
        /// <param name="operatePlane"></param>
        /// <param name="Vertexes"></param>
        /// <param name="ToolNo"></param>
        /// <param name="Pocket"></param>
        /// <param name="toolOffset"></param>
        /// <param name="ymin"></param>
        /// <returns></returns>
        private static double GetMillingYMin(OperatePlaneFlags operatePlane, List<LwPolylineVertex> Vertexes, string ToolNo, int Pocket, ToolOffset toolOffset, double ymin)
        {
            // Mirrors GetMillingYMax for the bottom edge: side faces return ymin unchanged.
            if (operatePlane != OperatePlaneFlags.Front && operatePlane != OperatePlaneFlags.Back)
            {
                return ymin;
            }
            // LINQ Min throws on an empty vertex list.
            double realtope = Vertexes.Min(o => o.Position.Y);
            double toolDiameter = 0;
            if (!string.IsNullOrEmpty(ToolNo) && CTool.Tools.Exists(o => o.Number == ToolNo))
            {
                toolDiameter = CTool.Tools.Find(o => o.Number == ToolNo).Diameter;
            }
            else
            {
                return realtope;//没有刀直接处理
            }
            if (Pocket == 1)
            {
                return realtope;//精铣，直接返回
            }
            // Limit subtracts half the tool diameter. Example: bottom Y=10 with a 6 mm tool gives
            // 7.
            if (toolOffset == ToolOffset.Limit)//开粗补偿
            {
                return realtope - toolDiameter / 2;
            }

            NceCrcApi.crc_t doCrcFlag = NceCrcApi.crc_t.NCE_NOCRC;

            if (toolOffset == ToolOffset.Normal)
            {
                doCrcFlag = NceCrcApi.crc_t.NCE_CRC_LEFT;
            }
            else if (toolOffset == ToolOffset.Check)
            {
                doCrcFlag = NceCrcApi.crc_t.NCE_CRC_RIGHT;
            }
            // The lower of the compensated path's bottom and the outline bottom is returned, so
            // the result is never above the outline.
            return Math.Min(GeoMathUtil.PoylinePtVsDoCrc(Vertexes, doCrcFlag, toolDiameter).Min(v => v.Position.Y), realtope);//默认开粗；
        }


        /// <summary>
        /// 按铣削边界和轨迹计算最大最小XY，并绑定到库位
        /// </summary>
        /// <param name="milling"></param>
        /// <param name="panel"></param>
        public static void GetAndBindMaxMinForMilling(CBaseMilling milling, CBasePanel panel)
        {
            // The bounds start at zero and are overwritten in one branch or the other below.
            double minX = 0;
            double minY = 0;
            double maxX = 0;
            double maxY = 0;
            if (milling.OperatePlane != OperatePlaneFlags.Front && milling.OperatePlane != OperatePlaneFlags.Back)
            {
                // Side faces map the outline onto the panel edge using the panel bounds and the
                // milling depth.
                var xy = GetSideBorderXYFromVertexesByFaceNormal(milling.OperatePlane, milling.Vertexes, milling.Depth, panel.MinX, panel.MinY, panel.MaxX, panel.MaxY);
                minX = xy.Item1;
                minY = xy.Item2;
                maxX = xy.Item3;
                maxY = xy.Item4;
            }
            else
            {
                // Front and Back take X straight from the outline. Y is then widened by the tool's
                // reach.
                maxX = milling.Vertexes.Max(o => o.Position.X);
                minX = milling.Vertexes.Min(o => o.Position.X);
                maxY = milling.Vertexes.Max(o => o.Position.Y);
                minY = milling.Vertexes.Min(o => o.Position.Y);
                // The outline extremes are passed in, but these helpers return them only for side
                // faces, which this branch never has. For Front and Back, Y comes from the
                // tool-dependent calculation.
                minY = GetMillingYMin(milling.OperatePlane, milling.Vertexes, milling.ToolNo, milling.Pocket, milling.ToolOffset, minY);
                maxY = GetMillingYMax(milling.OperatePlane, milling.Vertexes, milling.ToolNo, milling.Pocket, milling.ToolOffset, maxY);
            }
            // The four results are stored on the milling, overwriting any previous bounds.
            milling.XMax = maxX;
            milling.XMin = minX;
            milling.YMax = maxY;
            milling.YMin = minY;
        }

        /// <summary>
        /// 传了板面对应的参数，就是用于面铣时的，根据铣削面和板件大小获得真实XY范围
        /// </summary>
        /// <param name="face"></param>
        /// <param name="vertexes"></param>
        /// <param name="depth"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMinY"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMaxY"></param>
        /// <returns></returns>
        public static Tuple<double, double, double, double> GetSideBorderXYFromVertexesByFaceNormal(OperatePlaneFlags face, List<LwPolylineVertex> vertexes, double depth,
            double panelMinX,
            double panelMinY,
            double panelMaxX,
            double panelMaxY)
        {
            // Only the vertex X values are used, as the position along the edge. Faces not handled
            // by the switch, including Front and Back, return all zeros.
            double minX = 0;
            double minY = 0;
            double maxX = 0;
            double maxY = 0;
            switch (face)
            {
                // Up runs along the bottom panel edge. X is offset from panelMinX, and Y spans
                // from panelMinY inward by depth. Example: panelMinY=0 and depth 20 give Y 0–20.
                case OperatePlaneFlags.Up:
                    minX = vertexes.Min(v => v.Position.X) + panelMinX;
                    maxX = vertexes.Max(v => v.Position.X) + panelMinX;
                    minY = panelMinY;
                    maxY = panelMinY + depth;
                    break;
                case OperatePlaneFlags.Down:
                    // Down is mirrored: positions are measured back from panelMaxX. Example:
                    // panelMaxX=600 and vertex X 50–150 give X 450–550. With panelMaxY=400 and
                    // depth 20, Y spans 380–400.
                    minX = -vertexes.Max(v => v.Position.X) + panelMaxX;
                    maxX = -vertexes.Min(v => v.Position.X) + panelMaxX;
                    maxY = panelMaxY;
                    minY = panelMaxY - depth;
                    break;
                case OperatePlaneFlags.Left:
                    // Left lies along the X-minimum edge. The depth extends along X, and the
                    // outline runs down from panelMaxY, so the largest vertex X gives minY.
                    minX = panelMinX;
                    maxX = panelMinX + depth;
                    minY = -vertexes.Max(v => v.Position.X) + panelMaxY;
                    maxY = -vertexes.Min(v => v.Position.X) + panelMaxY;
                    break;
                case OperatePlaneFlags.Right:
                    // Right lies along the X-maximum edge. The depth extends back from panelMaxX,
                    // and the outline runs up from panelMinY without mirroring.
                    maxX = panelMaxX;
                    minX = panelMaxX - depth;
                    minY = vertexes.Min(v => v.Position.X) + panelMinY;
                    maxY = vertexes.Max(v => v.Position.X) + panelMinY;
                    break;
            }
            return new Tuple<double, double, double, double>(minX, minY, maxX, maxY);
        }
    }
}
