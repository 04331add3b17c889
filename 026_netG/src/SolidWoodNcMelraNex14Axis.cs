/*
 * Generates the drilling and slotting NC program for a machine with two opposed vertical axes: Z1
 * works from the top face and Z2 from the reverse face. Each numbered block is appended to the
 * shared stringBuilder, and LineNumber advances with each one. The base generator calls the
 * overridden hooks. Holes and slots are first reordered into serpentine bands. Each hole, or each
 * slot layer, then gets an XY positioning move followed by Z1/Z2 depth moves.
 * SlotMaxWorkingDepthZ3 and half the material thickness decide how depth is split, and getCoor2
 * turns a Z1 height into the matching Z2 value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netMap;
using netCore.Util;
using netDxf;
using Obledex.Phoenix.Framework;

namespace netG
{
    /// <summary>
    ///双工位T轴转老4(14号气路)
    /// </summary>
    public class SolidWoodNcMelraNex14Axis : SolidWoodNcGenerator
    {
        /// <summary>
        /// Last drill position, passed by ref to every drilling NcCodeXYWithW call, so drill moves
        /// keep their own X/Y state apart from slot moves.
        /// </summary>
        private double DrillCurY = 0;//钻当前坐标
        private double DrillCurX = 0;//钻当前坐标
        /// <summary>
        /// Last slot position, passed by ref to every slotting NcCodeXYWithW call; kept separate
        /// from the drill pair above.
        /// </summary>
        private double SlotCurY = 0;//槽当前坐标
        private double SlotCurX = 0;//槽当前坐标
        /// <summary>
        /// 钻孔、横向槽的轴名称
        /// </summary>
        private string DrillSlotAxisNameX = "X";
        /// <summary>
        /// Z1轴名称
        /// </summary>
        private string AxisNameZ = "Z1=";
        /// <summary>
        /// Z2轴名称
        /// </summary>
        private string AxisNameZ2 = "Z2=";
        /// <summary>
        /// 切割工序轴名称
        /// </summary>
        private string CutAxisNameX = "X4=";
        /// <summary>
        /// 刀的axis名称为W，kassow轨道为T
        /// </summary>
        public string AxisNameV = "W";
        /// <summary>
        /// 当前使用刀号
        /// </summary>
        private int preSlotToolID { get; set; } = -1;

        /// <summary>
        /// IsG83 is the flag for the G83 peck-drilling canned cycle; with it false, the depth moves
        /// are written out explicitly by GenDrillNcProcessNotG83.
        /// </summary>
        public SolidWoodNcMelraNex14Axis(IxneNia map) : base(map)
        {
            //设置为假 每次都会换刀
            IsG83 = false;
        }
        /// <summary>
        /// Runs the base setup first, then clamps the slot depth limits to half the material
        /// thickness, because the other half is reached by the opposite axis.
        /// </summary>
        protected override void Initialization(IxneNia map)
        {
            base.Initialization(map);
            #region 通槽设置
            // Example with thickness 20: a Z3 of 15 is cut to 10 and sink slots also go to 10; a
            // Z3 of 8 stays and sink slots get the full 20.
            if (SlotMaxWorkingDepthZ3 > MaterialThickness / 2)
            {
                SlotMaxWorkingDepthZ3 = MaterialThickness / 2;
                SinkSlotWorkingDepth = MaterialThickness / 2;
            }
            else
            {
                SinkSlotWorkingDepth = MaterialThickness;
            }
            // A single pass may never go deeper than half the thickness, e.g. 12 becomes 10 for a
            // 20 mm board.
            if (SlotSingleMaxDepth > MaterialThickness / 2)
            {
                SlotSingleMaxDepth = MaterialThickness / 2;
            }
            #endregion

            
        }



        /// <summary>
        /// The order matters: drilling, then the slot pass with true, then the one with false, all
        /// share one builder and LineNumber, so the blocks stay consecutive.
        /// </summary>
        public override bool GenDrillSlotNc(IxneNia map, ref string msg)
        {
            GenDrillNc(map, ref msg);
            GenSlotNc(map, true, ref msg);
            GenSlotNc(map, false, ref msg);
            // M209 closes the block opened by M208 in GenSlotNcBefore; it is skipped when nothing
            // was drilled or slotted.
            if (HasDrillorSlot)
            {
                stringBuilder.AppendLine(string.Format("N{0} M209", LineNumber++));//钻孔工序结束
            }
            // The cutting stage continues in the same stringBuilder and LineNumber, using the
            // X4=/W axis names, and its result becomes the result of the whole call.
            return new SolidWoodRightDownOriginNc()
            {
                AxisNameX = this.CutAxisNameX, AxisNameV = this.AxisNameV
            }.GenNc(map.ProcessParams, map.CurFileName, ref msg, ref stringBuilder, ref LineNumber);
        }
        /// <summary>
        /// 槽加工前
        /// </summary>
        /// <param name="toolInfo">刀信息</param>
        /// <param name="IsSinkSlot">是否为通槽</param>
        protected override void GenSlotNcBefore(ToolInfo toolInfo, bool IsSinkSlot)
        {
            // M208 is emitted once, on the first drill or slot; the HasDrillorSlot flag stops
            // repeats and later decides whether M209 is written.
            if (!HasDrillorSlot)
            {
                HasDrillorSlot = true;
                stringBuilder.AppendLine(string.Format("N{0} M208", LineNumber++));//钻孔工序开始
            }
            // M214 marks the start of slotting once, however many slots follow.
            if (!HasSlot)
            {
                HasSlot = true;
                stringBuilder.AppendLine(string.Format("N{0} M214", LineNumber++));//槽加工开始
            }
            // M219 is written before every non-sink slot, not just the first.
            if (!IsSinkSlot)
            {
                stringBuilder.AppendLine(string.Format("N{0} M219", LineNumber++));//非通槽开始
            }
            //切换刀
            if (this.preSlotToolID != toolInfo.Id)
            {
                // The tool change happens only when the tool differs from the previous slot's.
                // preSlotToolID starts at -1, so the first slot always gets M05 and T; later slots
                // with the same Id skip it.
                stringBuilder.AppendLine(string.Format("N{0} M05", LineNumber++));//G代码停止
                stringBuilder.AppendLine(string.Format("N{0} T{1}", LineNumber++, toolInfo.Id));//换刀
                this.preSlotToolID = toolInfo.Id;
            }
        }
        /// <summary>
        /// Sorts holes into horizontal bands and runs them in a serpentine: bands go in increasing
        /// Y, and X direction alternates per band, starting from LeftCutDirection.
        /// </summary>
        protected override List<DrillInfo> DrillInfosOrder(IxneNia map, List<DrillInfo> oldDrillInfos)
        {
            // The band height is at least 1, so a zero or negative setting cannot divide by zero
            // or flip the bands.
            double drillGroupHeight = Math.Max(Phoenix.G.SolidW.DrillGroupHeight, 1d);
            // Example with a band height of 50: Y 30 gives band 0, Y 75 gives band 1, and Y -0.5
            // floors to band -1, which sorts first.
            var group = from x in oldDrillInfos
                        group x by (int)Math.Floor(x.CCircle.Center.Y / (drillGroupHeight))
                        into x
                        orderby x.Key
                        select x;
            List<DrillInfo> newDrillInfos = new List<DrillInfo>();
            bool order = map.ProcessParams["LeftCutDirection"];
            foreach (var item in group)
            {
                if (order)
                {
                    newDrillInfos.AddRange(from x in item orderby x.CCircle.Center.X select x);
                }
                else
                {
                    newDrillInfos.AddRange(from x in item orderby x.CCircle.Center.X descending select x);
                }
                // The direction flips per band that actually has holes, since grouping yields only
                // occupied keys. With holes only in bands 0 and 2, band 2 runs the opposite way to
                // band 0.
                order = !order;
            }
            return newDrillInfos;
        }
        /// <summary>
        /// Rapids to the hole centre in XY, then parks both Z axes clear: Z1 above the top face and
        /// Z2 below zero. With thickness 20 and DrillHeight 5, that is Z1=25 Z2=-5.
        /// </summary>
        protected override void GenDrillNcMoveTo(IxneNia map, DrillInfo circleInfo, int tool)
        {

            double currentToolUpperLimitY = getActiveUpperLimitY(map, tool);
            Vector3 v = circleInfo.CCircle.Center;
            SolidWoodRightDownOriginNc.NcCodeXYWithW("G00", currentToolUpperLimitY, v.X, v.Y, "", this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.DrillCurX, ref this.DrillCurY);
            //z2负方向加工为正
            stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####} {3}{4:0.####}", LineNumber++, this.AxisNameZ, MaterialThickness + DrillHeight, this.AxisNameZ2, -DrillHeight));

        }
        /// <summary>
        /// Drills one hole as a sequence of combined Z1/Z2 moves. The z and q arguments are
        /// replaced by values derived from the slot depth rules; only r is used as given.
        /// </summary>
        protected override void GenDrillNcProcessNotG83(double x, double y, double z, double r, double q, double f, double a)
        {
            // Approach: Z1 to r, Z2 to -DrillRHeight.
            stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####} {3}{4:0.####}", LineNumber++, this.AxisNameZ, r, this.AxisNameZ2, -DrillRHeight));//z2负方向加工为正

            // Final Z1 height comes from the non-sink remainder rule (type 2). Example: thickness
            // 20, Z3 8, overcut 1 gives a remainder of 13 and z = 7.
            z = MaterialThickness - this.GetSlotRemainder(2);
            var currentDrillHeight = r;//当前打过的孔深
            var surplusDrillHeight = r - z;//剩余打孔的孔深
            var isSlotMaxWorkingDepthZ3 = this.IsSlotMaxWorkingDepthZ3(2);//是否从反面开始加工
            double workDepth = 0;
            //从z轴最大值Z3开始加工
            q = Math.Max(this.MaterialThickness - this.SlotMaxWorkingDepthZ3, this.MaterialThickness / 2);
            // Each step descends by q = max(thickness - Z3, thickness / 2). Example: r 22, z 7, q
            // 12. The first move goes to Z1=10 with Z2=getCoor2(10)=8, the second to Z1=7 with Z2
            // at -SlotSafeHeight. If r is not above z, no depth move is written.
            while (surplusDrillHeight > 0)
            {
                var u = q;
                // The last step takes exactly the rest, when the remainder is no more than q plus
                // a 5e-5 tolerance, so the bottom is never overshot.
                if (surplusDrillHeight - q < 5 * 1e-5)
                {
                    u = surplusDrillHeight;
                }
                surplusDrillHeight -= u;
                currentDrillHeight = currentDrillHeight - u;
                // Z2 follows Z1 through getCoor2, so each block moves both axes together.
                workDepth = this.getCoor2(isSlotMaxWorkingDepthZ3, currentDrillHeight);
                stringBuilder.AppendLine(string.Format("N{0} G01 {1}{2:0.####} {3}{4:0.####} F{5:0}", LineNumber++, this.AxisNameZ, currentDrillHeight, this.AxisNameZ2, workDepth, DrillSpeed * 60));//Z、Z2互相切换
                // Exact zero is reached because the last step subtracts the full remainder.
                if (surplusDrillHeight == 0)
                {
                    break;
                }
            }
            // Retracts to the same park heights as GenDrillNcMoveTo, ready for the next hole.
            stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####} {3}{4:0.####}", LineNumber++, this.AxisNameZ, MaterialThickness + DrillHeight, this.AxisNameZ2, -DrillHeight));//z2负方向加工为正
        }
        /// <summary>
        /// 获取具体的z轴坐标
        /// </summary>
        /// <param name="isSlotMaxWorkingDepthZ3">是否为反面加工</param>
        /// <param name="coor">工艺参数Z轴坐标</param>
        /// <returns></returns>
        private double getCoor2(bool isSlotMaxWorkingDepthZ3, double coor)
        {
            // Maps a Z1 height (coor, measured from the bottom) to a Z2 value. Z2 is the depth
            // from the top, thickness - coor, but it is clamped to Z3 in reverse mode. Z2 is sent
            // to -SlotSafeHeight once Z1 alone has to go below its half.
            var z = this.MaterialThickness - coor;

            // Reverse mode with thickness 20 and Z3 8: coor 10 gives 10, clamped to 8; coor 7 is
            // under 8, so -SlotSafeHeight. When z is at most Z3, the half-thickness test below
            // applies instead.
            if (isSlotMaxWorkingDepthZ3 && z > this.SlotMaxWorkingDepthZ3)//反面加工
            {
                z = this.SlotMaxWorkingDepthZ3;
                if (coor < this.SlotMaxWorkingDepthZ3)
                {
                    z = -this.SlotSafeHeight;
                }
            }
            else if (coor - (this.MaterialThickness / 2) < -5 * 1e-05)
            {
                // Without reverse mode: coor 12 gives 8, coor 10 gives 10, and coor 9 is under
                // half, so -SlotSafeHeight, with a 5e-5 tolerance.
                z = -this.SlotSafeHeight;
            }
            return z;
        }
        /// <summary>
        /// Rapids to the slot start in XY, then sets Z1 to SlotUpZ and Z2 to its mirror, thickness
        /// - SlotUpZ. Thickness 20 and SlotUpZ 25 give Z2=-5.
        /// </summary>
        protected override void GenSlotNcMoveTo(IxneNia map, double SlotUpZ, Vector3 start, int tool)
        {

            double currentToolUpperLimitY = getActiveUpperLimitY(map, tool);
            SolidWoodRightDownOriginNc.NcCodeXYWithW("G00", currentToolUpperLimitY, start.X, start.Y, "", this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
            stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####} {3}{4:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ, this.AxisNameZ2, MaterialThickness - SlotUpZ));//Z、Z2互相切换

        }

        /// <summary>
        /// Picks straight or ramped cutting and the axis mode for one layer. processMethod 1 moves
        /// Z1 and Z2 together, 2 moves only Z2 and 3 only Z1; 4, ramped only, skips the entry move.
        /// </summary>
        protected override void GenSlotNcProcess(IxneNia map,double SlotUpZ, SlotInfo.MLayer layer, SlotInfo cFeatureInfo, int tool)
        {

            // Overcut applies only to the last layer, and only when DrillOvercutDepth is above
            // tolerance.
            bool overcutSlot = DrillOvercutDepth > (5 * 1e-05) && cFeatureInfo.Layers.IndexOf(layer) == cFeatureInfo.Layers.Count - 1;
            int SlotProcessMethod = Phoenix.G.SolidW.SlotProcessMethod;


            // Ramped entry needs SlotCutMethod 1 and a ramp distance of at least 5e-5; otherwise
            // the slot is plunged straight down.
            bool diagonalCut = this.SlotCutMethod == 1 && this.SlotCutDiagonalDistance >= 5 * 1e-5;
            // Sink slots always use the combined Z1/Z2 mode.
            if (cFeatureInfo.IsSinkSlot)
            {
                if (!diagonalCut)
                {
                    this.GenSlotNcProcessLine(map,SlotUpZ, layer, cFeatureInfo, tool);
                }
                else
                {
                    this.GenSlotNcProcessDiagonalLine(map,SlotUpZ, layer, cFeatureInfo, tool);
                }
            }
            else
            {
                if (!diagonalCut)
                {

                    // Single-pass mode, or the overcut layer, cuts with both axes at once.
                    if (SlotProcessMethod == 1 || overcutSlot)
                    {
                        this.GenSlotNcProcessLine(map,SlotUpZ, layer, cFeatureInfo, tool, 1);
                    }
                    else
                    {
                        this.GenSlotNcProcessLine(map,SlotUpZ, layer, cFeatureInfo, tool, 2);
                        // The split mode cuts the path twice, first with Z2 and then with Z1. The
                        // Z1 pass is dropped for the second-to-last layer when an overcut is set.
                        if (!(DrillOvercutDepth > 5 * 1e-05 && cFeatureInfo.Layers.IndexOf(layer) == cFeatureInfo.Layers.Count - 2))
                        {
                            this.GenSlotNcProcessLine(map,SlotUpZ, layer, cFeatureInfo, tool, 3);
                        }

                    }
                }
                else
                {
                    if (SlotProcessMethod == 1 || overcutSlot)
                    {
                        // The overcut last layer uses mode 4: the ramp starts from the current Z
                        // without the extra Step 0 entry block.
                        if (overcutSlot)
                        {
                            this.GenSlotNcProcessDiagonalLine(map, SlotUpZ, layer, cFeatureInfo, tool, 4);
                        }
                        else
                        {
                            this.GenSlotNcProcessDiagonalLine(map,SlotUpZ, layer, cFeatureInfo, tool, 1);
                        }

                    }
                    else
                    {
                        this.GenSlotNcProcessDiagonalLine(map,SlotUpZ, layer, cFeatureInfo, tool, 2);
                        if (!(DrillOvercutDepth > 5 * 1e-05 && cFeatureInfo.Layers.IndexOf(layer) == cFeatureInfo.Layers.Count - 2))
                        {
                            this.GenSlotNcProcessDiagonalLine(map,SlotUpZ, layer, cFeatureInfo, tool, 3);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 槽加工 直线
        /// </summary>
        /// <param name="SlotUpZ"></param>
        /// <param name="layer"></param>
        /// <param name="cFeatureInfo"></param>
        /// <param name="tool"></param>
        private void GenSlotNcProcessLine(IxneNia map, double SlotUpZ, SlotInfo.MLayer layer, SlotInfo cFeatureInfo, int tool, int processMethod = 1)
        {
            // Cuts one layer by plunging at the first point. Each step is a separate path of
            // fragments. The tool stays down between layers only when the slot has a single step,
            // so first approach and last retract happen once per slot; with several steps, every
            // step approaches and retracts.
            double currentToolUpperLimitY = getActiveUpperLimitY(map, tool);
            bool isSlotMaxWorkingDepthZ3 = IsSlotMaxWorkingDepthZ3(Convert.ToInt16(cFeatureInfo.IsSinkSlot));
            // The Z2 clearance value that mirrors SlotUpZ, e.g. thickness 20 with SlotUpZ 25 gives
            // -5.
            var SlotSafeHeight = this.MaterialThickness - SlotUpZ;
            //设置反向加工，正面部分相反
            double SlotWorkDepth = getCoor2(isSlotMaxWorkingDepthZ3, layer.ZCoor);
            //判断是否是层级首层
            int curlayerIndex = cFeatureInfo.Layers.IndexOf(layer);
            // First and last layer decide whether a single-step slot approaches from clearance and
            // retracts, or feeds through from the previous layer.
            bool lastLayer = curlayerIndex == cFeatureInfo.Layers.Count - 1;
            bool firstLayer = curlayerIndex == 0;
            // Points are handled as last point first, then first point, then second point. A
            // fragment of one point in the last position therefore gets no plunge.
            for (int nN = 0; nN < layer.Steps.Count; nN++)
            {
                var step = layer.Steps[nN];
                for (int nFrag = 0; nFrag < step.Count; nFrag++)
                {
                    var frag = step[nFrag];
                    for (int n = 0; n < frag.Count; n++)
                    {
                        var line = frag[n].X;
                        var colm = frag[n].Y;

                        if (nFrag == step.Count - 1 && n == frag.Count - 1)//最后一个坐标
                        {
                            // The end point is fed with the modal feed, then the axes for this
                            // processMethod retract.
                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm,"", this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                            // Retract happens for every step of a multi-step slot, but only on the
                            // last layer of a single-step slot, which keeps the tool down between
                            // its layers.
                            if ((lastLayer && layer.Steps.Count == 1) || layer.Steps.Count > 1)
                            {
                                if (processMethod == 1)
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####} {3}{4:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ, this.AxisNameZ2, SlotSafeHeight));//Z、Z2互相切换
                                }
                                else if (processMethod == 2)
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####}", LineNumber++, this.AxisNameZ2, SlotSafeHeight));
                                }
                                else
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ));

                                }
                            }

                        }
                        else if (nFrag == 0 && n == 0)//第一个坐标
                        {

                            // The same rule as the retract: a clearance approach and rapid XY for
                            // multi-step slots or the first layer, or else a feed move from where
                            // the previous layer ended.
                            if ((firstLayer && layer.Steps.Count == 1) || layer.Steps.Count > 1)
                            {
                                if (processMethod == 1)
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####} {3}{4:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ, this.AxisNameZ2, SlotSafeHeight));//Z、Z2互相切换
                                }
                                else if (processMethod == 2)
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####}", LineNumber++, this.AxisNameZ2, SlotSafeHeight));
                                }
                                else
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ));

                                }
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G00", currentToolUpperLimitY, line, colm,"", this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                            }
                            else
                            {
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm,"F" +
                                     Math.Round(SlotSpeed * 60), this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                            }

                            //下刀进Z
                            if (processMethod == 1)
                            {
                                // Plunge at SlotSpeedZ * 60, e.g. 5 gives F300, with Z1 to the
                                // layer height and Z2 to its getCoor2 value.
                                stringBuilder.AppendLine(string.Format("N{0} G01 {1}{2:0.####} {3}{4:0.####} F{5:0}", LineNumber++, this.AxisNameZ, layer.ZCoor, this.AxisNameZ2, SlotWorkDepth, SlotSpeedZ * 60));
                            }
                            else if (processMethod == 2)
                            {
                                stringBuilder.AppendLine(string.Format("N{0} G01 {1}{2:0.####} F{3:0}", LineNumber++, this.AxisNameZ2, SlotWorkDepth, SlotSpeedZ * 60));
                            }
                            else
                            {
                                stringBuilder.AppendLine(string.Format("N{0} G01 {1}{2:0.####} F{3:0}", LineNumber++, this.AxisNameZ, layer.ZCoor, SlotSpeedZ * 60));
                            }

                        }
                        else if (nFrag == 0 && n == 1)//第二个坐标
                        {
                            // The second point restores the XY feed after the Z plunge feed; later
                            // points rely on it being modal.
                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm, "F" + Math.Round(SlotSpeed * 60), this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                        }
                        else
                        {
                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm,"", this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 槽加工 斜插
        /// </summary>
        /// <param name="SlotUpZ"></param>
        /// <param name="layer"></param>
        /// <param name="cFeatureInfo"></param>
        /// <param name="tool"></param>
        private void GenSlotNcProcessDiagonalLine(IxneNia map, double SlotUpZ, SlotInfo.MLayer layer, SlotInfo cFeatureInfo, int tool, int processMethod = 1)
        {
            // Cuts one layer with a ramp entry. From the path start, Z falls in proportion to the
            // XY distance travelled, from the previous layer height to this layer's ZCoor over
            // dicingLength. The rest of the path is then cut flat. On the last layer the ramp
            // points are retraced at final depth before retracting.
            int curlayerIndex = cFeatureInfo.Layers.IndexOf(layer);
            double SlotCutRemainderDepth = 0;
            //判断是否是层级首层
            bool lastLayer = curlayerIndex == cFeatureInfo.Layers.Count - 1;
            bool firstLayer = curlayerIndex == 0;
            double currentToolUpperLimitY = getActiveUpperLimitY(map, tool);
            bool isSlotMaxWorkingDepthZ3 = IsSlotMaxWorkingDepthZ3(Convert.ToInt16(cFeatureInfo.IsSinkSlot));
            //设置反向加工，正面部分相反
            var SlotSafeHeight = this.MaterialThickness - SlotUpZ;
            // The ramp starts from the previous layer's floor, or from the top face for layer 0.
            double upLayerThickness = curlayerIndex == 0 ? this.MaterialThickness : cFeatureInfo.Layers[curlayerIndex - 1].ZCoor;
            //计算下刀长度
            double dicingLength = 0;
            //当前下刀位置距离本次层级上一个槽深度
            double dicingDepth = 0;
            double downDepth = 0;

            int Step = 0;
            List<Vector3> AllVectorsCmd = new List<Vector3>();
            for (int nN = 0; nN < layer.Steps.Count; nN++)
            {
                var step = layer.Steps[nN];
                for (int nFrag = 0; nFrag < step.Count; nFrag++)
                {
                    var frag = step[nFrag];
                    // All ramp state resets at the start of each step, so every step ramps again.
                    if (nFrag == 0)
                    {
                        // Capping by the first fragment's length lets the ramp finish inside that
                        // fragment, where frag[n - 1] exists.
                        dicingLength = Math.Min(LineHelper.CalculateTotalLength(frag, true), this.SlotCutDiagonalDistance);
                        // The depth to descend in this layer, e.g. from 20 to a ZCoor of 14 gives
                        // 6.
                        SlotCutRemainderDepth = (upLayerThickness - layer.ZCoor);
                        dicingDepth = 0;
                        downDepth = 0;
                        Step = 0;
                        AllVectorsCmd = new List<Vector3>();
                    }
                    for (int n = 0; n < frag.Count; n++)
                    {
                        var line = frag[n].X;
                        var colm = frag[n].Y;

                        //第一个坐标，安全高度下刀
                        if (nFrag == 0 && n == 0)
                        {

                            // The approach follows the same conditions as the straight version: a
                            // clearance approach and rapid for multi-step slots or the first
                            // layer, or else a feed move from the previous layer's end.
                            if ((firstLayer && layer.Steps.Count == 1) || layer.Steps.Count > 1)
                            {
                                if (processMethod == 1)
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####} {3}{4:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ, this.AxisNameZ2, SlotSafeHeight));//Z、Z2互相切换
                                }
                                else if (processMethod == 2)
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####}", LineNumber++, this.AxisNameZ2, SlotSafeHeight));
                                }
                                else
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ));

                                }
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G00", currentToolUpperLimitY, line, colm,"", this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                            }
                            else
                            {
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm,"F" + Math.Round(SlotSpeed * 60), this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                            }
                        }


                        string moveSuffix = "";
                        // Step 0 records the start point and puts the tool at the top of this
                        // layer, upLayerThickness, ready for the ramp.
                        if (Step == 0)
                        {
                            AllVectorsCmd.Add(frag[n]);
                            double workDepth1 = upLayerThickness;
                            double workDepth2 = getCoor2(isSlotMaxWorkingDepthZ3, workDepth1);
                            if (processMethod == 1)
                            {
                                moveSuffix = string.Format(" {0}{1:0.####} {2}{3:0.####}", this.AxisNameZ, workDepth1, this.AxisNameZ2, workDepth2);
                            }
                            else if (processMethod == 2)
                            {
                                moveSuffix = string.Format(" {0}{1:0.####}", this.AxisNameZ2, workDepth2);
                            }
                            else if (processMethod == 3)
                            {
                                moveSuffix = string.Format(" {0}{1:0.####}", this.AxisNameZ, workDepth1);
                            }
                            // In mode 4 no block is written here; the start point is still
                            // recorded for the retrace.
                            if (processMethod != 4)
                            {
                                moveSuffix += string.Format(" F{0:0}", SlotSpeedZ * 60);
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm, moveSuffix, this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                            }

                            Step = 1;
                        }
                        else if (Step == 1)
                        {
                            // Ramp progress is measured in XY only, so Z does not add to the
                            // distance.
                            double Dicing = Vector3.DistanceXY(frag[n], frag[n - 1]);
                            // The point lands exactly on the ramp end within 5e-5, so it takes
                            // full depth and the ramp ends on an existing point.
                            if (Math.Abs(dicingDepth + Dicing - dicingLength) <= 5 * 1e-5)
                            {
                                AllVectorsCmd.Add(frag[n]);
                                dicingDepth = dicingLength;
                                downDepth = SlotCutRemainderDepth * dicingDepth / dicingLength;
                                double workDepth1 = upLayerThickness - downDepth;
                                double workDepth2 = getCoor2(isSlotMaxWorkingDepthZ3, workDepth1);
                                if (processMethod == 1 || processMethod == 4)
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####} {2}{3:0.####}", this.AxisNameZ, workDepth1, this.AxisNameZ2, workDepth2);
                                }
                                else if (processMethod == 2)
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####}", this.AxisNameZ2, workDepth2);
                                }
                                else
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####}", this.AxisNameZ, workDepth1);
                                }
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm, moveSuffix, this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                                Step = 2;
                            }
                            else if ((dicingDepth + Dicing) > dicingLength)
                            {
                                // The segment passes the ramp end, so it is split. Example: ramp
                                // 30, 25 already done, segment 15, giving scale 1/3. The ramp ends
                                // at ZCoor one third along, then the rest of the segment feeds
                                // flat.
                                double scale = (dicingLength - dicingDepth) / Dicing;
                                dicingDepth = dicingLength;
                                downDepth = SlotCutRemainderDepth;
                                double workDepth1 = layer.ZCoor;
                                double workDepth2 = getCoor2(isSlotMaxWorkingDepthZ3, workDepth1);
                                if (processMethod == 1 || processMethod == 4)
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####} {2}{3:0.####}", this.AxisNameZ, workDepth1, this.AxisNameZ2, workDepth2);
                                }
                                else if (processMethod == 2)
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####}", this.AxisNameZ2, workDepth2);
                                }
                                else
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####}", this.AxisNameZ, workDepth1);
                                }
                                Vector3 direction = frag[n] - frag[n - 1];
                                Vector3 newcord = new Vector3(frag[n - 1].X + direction.X * scale, frag[n - 1].Y + direction.Y * scale, 0);
                                AllVectorsCmd.Add(newcord);
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, newcord.X, newcord.Y, moveSuffix, this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                                // After the ramp the feed changes back to the XY slot speed. Later
                                // points (step 3) start again from an empty moveSuffix.
                                moveSuffix = "F" + Math.Round(SlotSpeed * 60);
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm, moveSuffix, this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                                Step = 3;

                            }
                            else
                            {
                                // A point inside the ramp gets proportional depth. Example: with a
                                // depth of 6 and a ramp of 30, 10 travelled gives a descent of 2,
                                // so Z1 goes from 20 to 18.
                                AllVectorsCmd.Add(frag[n]);
                                dicingDepth += Dicing;
                                downDepth = SlotCutRemainderDepth * dicingDepth / dicingLength;
                                double workDepth1 = upLayerThickness - downDepth;
                                double workDepth2 = getCoor2(isSlotMaxWorkingDepthZ3, workDepth1);
                                if (processMethod == 1 || processMethod == 4)
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####} {2}{3:0.####}", this.AxisNameZ, workDepth1, this.AxisNameZ2, workDepth2);
                                }
                                else if (processMethod == 2)
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####}", this.AxisNameZ2, workDepth2);
                                }
                                else
                                {
                                    moveSuffix = string.Format(" {0}{1:0.####}", this.AxisNameZ, workDepth1);
                                }
                                SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm, moveSuffix, this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                            }
                        }
                        else if (Step == 2)
                        {
                            // The first point after a ramp that ended on a point resets the feed
                            // to the XY slot speed.
                            moveSuffix = "F" + Math.Round(SlotSpeed * 60);
                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm, moveSuffix, this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                            Step = 3;

                        }
                        else if (Step == 3)
                        {
                            // A flat cut at final depth with an empty suffix, relying on the modal
                            // feed.
                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, line, colm, moveSuffix, this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                        }
                       

                        // The end of a step: possible retrace, then possible retract.
                        if (nFrag == step.Count - 1 && n == frag.Count - 1)
                        {
                            // On the last layer the ramp left material above final depth along the
                            // recorded points. Feeding back through them at the current depth cuts
                            // that part flat.
                            if (cFeatureInfo.Layers.IndexOf(layer) == cFeatureInfo.Layers.Count - 1)
                            {
                                moveSuffix = string.Format("");
                                foreach (var i in AllVectorsCmd)
                                {
                                    SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", currentToolUpperLimitY, i.X, i.Y, moveSuffix, this.DrillSlotAxisNameX, this.AxisNameV, ref stringBuilder, ref LineNumber, ref this.SlotCurX, ref this.SlotCurY);
                                }
                            }
                            // Same retract rule as the straight version; mode 4 retracts both axes
                            // like mode 1.
                            if ((lastLayer && layer.Steps.Count == 1) || layer.Steps.Count > 1)
                            {
                                if (processMethod == 1 || processMethod == 4)
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####} {3}{4:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ, this.AxisNameZ2, SlotSafeHeight));//Z、Z2互相切换
                                }
                                else if (processMethod == 2)
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####}", LineNumber++, this.AxisNameZ2, SlotSafeHeight));
                                }
                                else
                                {
                                    stringBuilder.AppendLine(string.Format("N{0} G00 {1}{2:0.####}", LineNumber++, this.AxisNameZ, SlotUpZ));

                                }
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// 是否为反面加工
        /// </summary>
        /// <returns></returns>
        private bool IsSlotMaxWorkingDepthZ3(int type)
        {
            // Reverse-face mode is on when Z3 is positive and at most half the thickness;
            // Initialization's cap ensures the second test for any larger setting.
            return SlotMaxWorkingDepthZ3 > 0 && SlotMaxWorkingDepthZ3 <= MaterialThickness / 2;
        }

        protected override double GetSlotCurrentDepth(SlotInfo cFeatureInfo, double remainder, double depth)
        {
            double result = base.GetSlotCurrentDepth(cFeatureInfo, remainder, depth);

            return result;
        }
        /// <summary>
        /// 获取槽深度
        /// </summary>
        /// <param name="cFeatureInfo"></param>
        /// <returns></returns>
        protected override double GetSlotRemainder(IxneNia map, SlotInfo cFeatureInfo)
        {
            // Sink slots map to type 1 and other slots to 0; drilling calls the same rule with 2.
            return GetSlotRemainder(Convert.ToInt16(cFeatureInfo.IsSinkSlot));
        }
        private double GetSlotRemainder(int type)
        {
            // Sink slots start from SinkSlotWorkingDepth and others from the full thickness.
            double result = type == 1 ? SinkSlotWorkingDepth : MaterialThickness;
            if (IsSlotMaxWorkingDepthZ3(type))
            {
                // Reverse mode: the top side cuts everything the Z3 depth leaves, plus the
                // overcut. Thickness 20, Z3 8 and overcut 1 give 13.
                result = MaterialThickness - SlotMaxWorkingDepthZ3 + DrillOvercutDepth;
            }
            else
            {
                //略大于1/2可加工时间优化
                result = Math.Min(result, MaterialThickness / 2 + DrillOvercutDepth);
                // Otherwise the result is capped at half plus overcut, e.g. 11 for thickness 20. A
                // sink slot with a non-zero Z3 always gets exactly half plus overcut.
                if (type == 1)
                {
                    if (Math.Abs(this.SlotMaxWorkingDepthZ3) > 5 * 1e-5)
                    {
                        result = MaterialThickness / 2 + DrillOvercutDepth;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 获取槽排序后的数据
        /// </summary>
        /// <returns></returns>
        protected override List<SlotInfo> SlotInfoInfosOrder(IxneNia map,List<SlotInfo> oldSlotInfos)
        {

            // Slots with a parent are taken out and inserted next to their parent after the
            // top-level slots are banded.
            SlotInfo[] andChildSlotInfos = oldSlotInfos.Where(x => x.Parent != null).ToList().ToArray();
            oldSlotInfos = oldSlotInfos.Where(x => x.Parent == null).ToList();
            // Top-level slots are banded by the Y of their extent's upper-right corner and run in
            // a serpentine by that corner's X, like the drill ordering.
            double SlotGroupHeight = Math.Max(Phoenix.G.SolidW.SlotGroupHeight, 1d);
            //具体层的槽按 打刀组  左右切割方式 排序
            var group = from x in oldSlotInfos
                        group x by (int)Math.Floor(x.CFeature.Shape.Extent.UpRight.Y / SlotGroupHeight)
                       into x
                        orderby x.Key
                        select x;
            List<SlotInfo> newSlotInfos = new List<SlotInfo>();
            // The starting direction comes from LeftCutDirection and flips per occupied band.
            bool order = map.ProcessParams["LeftCutDirection"];
            foreach (var item in group)
            {

                if (order)
                {
                    var group2 = from x in item orderby  x.CFeature.Shape.Extent.UpRight.X   select x;
                    //每组分好后，标记该组的排序方式
                    foreach (var x in group2)
                    {
                        // IsAsc records the band direction so children can later be ordered the
                        // same way as their parent.
                        x.IsAsc = true;
                    }
                    newSlotInfos.AddRange( group2   );
                }
                else
                {
                    var group2 = from x in item orderby x.CFeature.Shape.Extent.UpRight.X descending select x;
                    //每组分好后，标记该组的排序方式
                    foreach (var x in group2)
                    {
                        x.IsAsc = false;
                    }
                    newSlotInfos.AddRange(group2);
                }
                order = !order;
            }

            //将有父级关系的槽根据 父级首坐标排序后 放入
            while (andChildSlotInfos.Count() != 0)
            {
                //排序newSlotInfos已从小到大排序，查找第一个与andChildSlotInfos相同的父级值，作为插入位置的基础
                var slotInfo1 = andChildSlotInfos.Where(x => newSlotInfos.Exists(y => y.CFeature == x.Parent)).First();
                // Takes the first pending child whose parent is already placed. Inserted children
                // join the list, so deeper levels can find their parents in later rounds. If no
                // pending child has a placed parent, First() throws InvalidOperationException.
                object parentSlotInfo = slotInfo1.Parent;
                // Where binds to the current array when called, so reassigning andChildSlotInfos
                // on the next line does not empty this query.
                var childSlotInfos = andChildSlotInfos.Where(x => x.Parent == parentSlotInfo);
                andChildSlotInfos = andChildSlotInfos.Where(x => x.Parent != parentSlotInfo).ToList().ToArray();

                // Children follow their parent's band direction on the upper-right X.
                if (newSlotInfos.Find(x => x.CFeature == parentSlotInfo).IsAsc)
                {
                    childSlotInfos = childSlotInfos.OrderBy(x => x.CFeature.Shape.Extent.UpRight.X);
                }
                else
                {
                    childSlotInfos = childSlotInfos.OrderByDescending(x => x.CFeature.Shape.Extent.UpRight.X);
                }
                // Inserting at the parent's index puts the children before the parent, so they are
                // cut first.
                newSlotInfos.InsertRange(newSlotInfos.FindIndex(x => x.CFeature == parentSlotInfo), childSlotInfos);
            }
            return newSlotInfos;
        }
        /// <summary>
        /// 获取当前刀的安全范围
        /// </summary>
        /// <param name="map">地图控件</param>
        /// <param name="tool">使用的刀id</param>
        /// <returns></returns>
        private double getActiveUpperLimitY(IxneNia map, int tool)
        {
            // Y offsets added from the current work coordinate, the public offset and the tool's
            // own offset.
            double offsetY = Phoenix.G.Ch0.WorkCoor.CurrentCoor.OffsetEx[1] + Phoenix.G.Ch0.WorkCoor.PublicOffsetEx[1] + Phoenix.G.Ch0.Tools[tool].Offset[1];
            // The Y axis upper limit in program coordinates for this tool. A limit of 1500 with
            // offsets 100, 20 and 5 gives 1375.
            return Phoenix.G.Ch0.Axes[1].ActiveUpperLimit - offsetY;
        }
    }
}
