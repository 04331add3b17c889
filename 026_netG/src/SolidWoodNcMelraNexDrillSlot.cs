/*
 * Writes the drilling, slotting and cutting NC program for one solid-wood part into the shared
 * stringBuilder. GenDrillSlotNc runs the inherited drilling pass and two slotting passes (flag
 * true, then false), appends M209 if any drill or slot was written, and hands the same builder and
 * line counter to SolidWoodRightDownOriginNc for the cutting part. The protected overrides supply
 * the ordering by ascending Y, the move to each feature and the cutting moves. Every XY move
 * written here goes through NcCodeXYWithW with a Y limit from getActiveUpperLimitY. Slot lifts
 * split depth between two Z axes whose values add up to the material thickness.
 */
using netMap;
using netDxf;
using netDxf.Entities;
using System.Collections.Generic;
using System;
using System.Linq;
using Obledex.Phoenix.Framework;

namespace netG
{
    /// <summary>
    /// 实木数控钻孔与开槽程序
    /// </summary>
    public class SolidWoodNcMelraNexDrillSlot : SolidWoodNcGenerator
    {
        /// <summary>
        /// Drilling and slotting keep separate last-position pairs because they use different X
        /// axes; each pair is passed by reference into every NcCodeXYWithW call of its own kind.
        /// </summary>
        private double DrillCurY, DrillCurX;         //数控中,钻孔记录的上一次位置
        private double SlotCurY, SlotCurX;            //数控中,开槽记录的上一次位置

        //输出给雕刻机框架程序的参数
        //定义为非const变量,可用于两端布局等

        private string DrillAxisNameX = "X1=";		    //数控钻孔-变量-钻孔电机-X方向轴名称
        /// <summary>
        /// Slot moves use their own X axis, while depth is split over two Z axes named below.
        /// </summary>
        private string SlotAxisNameX = "X3=";			//数控开槽-变量-槽  电机-X方向轴名称
        private string SlotAxisNameZ = "Z2=";
        private string SlotAxisNameZ2 = "Z3=";
        /// <summary>
        /// Only used for the cutting program, which is handed to SolidWoodRightDownOriginNc.
        /// </summary>
        private string CutAxisNameX = "X2=";           //数控切割-变量-切割电机-X方向轴名称
        /// <summary>
        /// Passed to every XY move and to the cutting generator, so drilling, slotting and cutting
        /// all name the same W axis.
        /// </summary>
        public string AxisNameV = "W";
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="map"></param>
        public SolidWoodNcMelraNexDrillSlot(IxneNia map)
            : base(map)
        { }
        /// <summary>
        /// 输出钻孔与开槽数控程序
        /// </summary>
        /// <param name="map">界面窗口控件,读取加工参数</param>
        /// <param name="msg">输出的提示信息</param>
        public override bool GenDrillSlotNc(IxneNia map, ref string msg)
        {
            // Drilling is written first; the two slot passes differ only in the flag passed.
            GenDrillNc(map, ref msg);
            GenSlotNc(map, true, ref msg);
            GenSlotNc(map, false, ref msg);
            if (HasDrillorSlot)
            {
                stringBuilder.AppendLine($"N{LineNumber++} M209");
            }
            SolidWoodRightDownOriginNc nc = new SolidWoodRightDownOriginNc();//左下角原点就是右下角与后侧面是镜像的
            nc.AxisNameX = CutAxisNameX;
            nc.AxisNameV = AxisNameV;
            // The builder and LineNumber go in by reference, so the cutting code continues the
            // same program and N numbering; ProcessParams must really be a Dictionary<string,
            // object>, or the cast throws.
            return nc.GenNc((Dictionary<string, object>)map.ProcessParams, map.CurFileName, ref msg, ref stringBuilder, ref LineNumber);
        }

        /// <summary>
        /// 按Y由小到大排序进行钻孔
        /// </summary>
        /// <param name="map"></param>
        /// <param name="oldDrillInfos"></param>
        /// <returns></returns>
        protected override List<DrillInfo> DrillInfosOrder(IxneNia map, List<DrillInfo> oldDrillInfos)
        {
           // OrderBy is stable, so holes with equal centre Y keep their incoming order.
           return oldDrillInfos.OrderBy(x=>x.CCircle.Center.Y).ToList();
        }

        /// <summary>
        /// 从参考点移动到要钻孔位置
        /// </summary>
        /// <param name="map"></param>
        /// <param name="circleInfo"></param>
        /// <param name="tool"></param>
        protected override void GenDrillNcMoveTo(IxneNia map, DrillInfo circleInfo, int tool)
        {
            double activeUpperLimitY = getActiveUpperLimitY(map, tool);

            Vector3 cCenter = circleInfo.CCircle.Center;
            // Rapid XY move on the drill X axis, limited in Y by the value computed above.
            SolidWoodRightDownOriginNc.NcCodeXYWithW("G00", activeUpperLimitY, cCenter.X, cCenter.Y, "", DrillAxisNameX, AxisNameV, ref stringBuilder, ref LineNumber, ref DrillCurX, ref DrillCurY);
            // Rapid to a clearance height above the top face, for example thickness 40 and
            // DrillHeight 10 give Z50.
            stringBuilder.AppendLine(string.Format("N{0} G00 Z{1}", LineNumber++, (MaterialThickness + DrillHeight).ToString("0.####")));
        }

        protected override void GenDrillNcProcess( DrillInfo circleInfo)
        {
            // Peck drilling cycle with R at thickness plus DrillRHeight and Q as the single peck
            // depth; the speed is multiplied by 60, so DrillSpeed 5 gives F300.
            stringBuilder.AppendLine($"N{LineNumber++} G83 Z{DrillOvercutDepth:0.####} R{MaterialThickness + DrillRHeight:0.####} Q{DrillSingleMaxDepth:0.####} F{DrillSpeed * 60:0} K1");
        }

        /// <summary>
        /// 从参考点移动到要开槽位置
        /// </summary>
        /// <param name="map"></param>
        /// <param name="SlotUpZ"></param>
        /// <param name="start"></param>
        /// <param name="tool"></param>
        protected override void GenSlotNcMoveTo(IxneNia map, double SlotUpZ, Vector3 start, int tool)
        {
            double activeUpperLimitY = getActiveUpperLimitY(map, tool);

            SolidWoodRightDownOriginNc.NcCodeXYWithW("G00", activeUpperLimitY, start.X, start.Y, "", SlotAxisNameX, AxisNameV, ref stringBuilder, ref LineNumber, ref SlotCurX, ref SlotCurY);
            // The two Z values always sum to the thickness: thickness 40 and SlotUpZ 25 give Z2=25
            // and Z3=15.
            stringBuilder.AppendLine($"N{LineNumber++} G00 {SlotAxisNameZ}{SlotUpZ:0.####} {SlotAxisNameZ2}{MaterialThickness - SlotUpZ:0.####}");
        }
        protected override void GenSlotNcProcess(IxneNia map, double SlotUpZ, SlotInfo.MLayer layer, SlotInfo cFeatureInfo, int tool)
        {
            double activeUpperLimitY = getActiveUpperLimitY(map, tool);
            foreach (var step in layer.Steps)
            {
                // Each step holds several point lists; i picks the list and j the point within it.
                for (int i = 0; i < step.Count; i++)
                {
                    var pnts = step[i];
                    for (int j = 0; j < pnts.Count; j++)
                    {
                        Vector3 vec = pnts[j];
                        double x = vec.X;
                        double y = vec.Y;
                        // Checked before the start case, so the final point of a step always ends
                        // with a lift; the feed is added here only when this point is also the
                        // second point of the first list.
                        if (i == step.Count - 1 && j == pnts.Count - 1)//路径的最后一个点
                        {
                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", activeUpperLimitY, x, y, (i == 0 && j == 1) ? "F" + Math.Round(SlotSpeed * 60) : "", SlotAxisNameX, AxisNameV, ref stringBuilder, ref LineNumber, ref SlotCurX, ref SlotCurY);
                            stringBuilder.AppendLine($"N{LineNumber++} G00 {SlotAxisNameZ}{SlotUpZ:0.####} {SlotAxisNameZ2}{MaterialThickness - SlotUpZ:0.####}");
                        }
                        else if (i == 0 && j == 0)//开始一条路径
                        {
                            // Only the first list of a step starts with a lift, rapid and plunge;
                            // the first points of later lists are reached by plain G01 moves
                            // without lifting.
                            stringBuilder.AppendLine($"N{LineNumber++} G00 {SlotAxisNameZ}{SlotUpZ:0.####} {SlotAxisNameZ2}{MaterialThickness - SlotUpZ:0.####}");

                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G00", activeUpperLimitY, x, y, "", SlotAxisNameX, AxisNameV, ref stringBuilder, ref LineNumber, ref SlotCurX, ref SlotCurY);

                            //Z3不能超过Z3最大工作深度,这里进行矫正
                            double SlotMaxWorkingDepthZ3 = base.SlotMaxWorkingDepthZ3;
                            // Z3 mirrors the layer depth against the thickness, for example
                            // thickness 40 and ZCoor 10 give Z3 30, which a limit of 15 cuts to
                            // 15.
                            double Z3 = MaterialThickness - layer.ZCoor;
                            if (IsSlotMaxWorkingDepthZ3(cFeatureInfo) && (Z3 > SlotMaxWorkingDepthZ3)) {
                                Z3 = SlotMaxWorkingDepthZ3;
                            }
                            stringBuilder.AppendLine($"N{LineNumber++} G01 {SlotAxisNameZ}{layer.ZCoor:0.####} {SlotAxisNameZ2}{Z3:0.####} F{SlotSpeedZ * 60:0}");
                        }
                        else if (i == 0 && j == 1)
                        {
                            // The feed word is written once on the first cutting move; later G01
                            // lines leave it out.
                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", activeUpperLimitY, x, y, "F" + Math.Round(SlotSpeed * 60), SlotAxisNameX, AxisNameV, ref stringBuilder, ref LineNumber, ref SlotCurX, ref SlotCurY);
                        }
                        else
                        {
                            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", activeUpperLimitY, x, y, "", SlotAxisNameX, AxisNameV, ref stringBuilder, ref LineNumber, ref SlotCurX, ref SlotCurY);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 该机器Z3方向有MaterialThickness/2的限制行程,故尽可能将工件翻面加工
        /// </summary>
        /// <param name="cFeatureInfo"></param>
        /// <returns></returns>
        private bool IsSlotMaxWorkingDepthZ3(SlotInfo cFeatureInfo)
        {
            // The Z3 limit counts only when it lies strictly between 0 and half the thickness.
            bool z= SlotMaxWorkingDepthZ3 > 0 && SlotMaxWorkingDepthZ3 < MaterialThickness / 2;
            // Through slots use the limit whenever it counts; sink slots use it only when their
            // working depth equals exactly half the thickness.
            return z && (SinkSlotWorkingDepth == MaterialThickness / 2 && cFeatureInfo.IsSinkSlot || z && !cFeatureInfo.IsSinkSlot);
        }
        /// <summary>
        /// 计算槽加工剩余深度
        /// </summary>
        /// <param name="map"></param>
        /// <param name="cFeatureInfo"></param>
        /// <returns></returns>
        protected override double GetSlotRemainder(IxneNia map, SlotInfo cFeatureInfo)
        {
            //根据开槽通透属性计算z向刀具抬刀高度
            double SlotRemainder = cFeatureInfo.IsSinkSlot ? SinkSlotWorkingDepth : MaterialThickness;
            // With the limit in force the remainder is the thickness minus the limit, for example
            // 40 minus 15 gives 25, ignoring the value set above.
            if (IsSlotMaxWorkingDepthZ3(cFeatureInfo))
            {
                //如果有Z3最大工作深度,直接赋值
                SlotRemainder = MaterialThickness- SlotMaxWorkingDepthZ3; 
            }
            else
            {
                //Z3不能超过MaterialThickness/2
                SlotRemainder = Math.Min(SlotRemainder, MaterialThickness / 2);
                //非通透槽,含有Z3最大工作深度时,不超过Z3最大工作深度
                if (cFeatureInfo.IsSinkSlot && SlotMaxWorkingDepthZ3 > 0)
                {
                    // For example a sink slot of depth 12 with thickness 40 and limit 25: min(12,
                    // 20) is 12, and min(12, 25) stays 12.
                    SlotRemainder = Math.Min(SlotRemainder, SlotMaxWorkingDepthZ3);
                }
            }
            return SlotRemainder;
        }

        /// <summary>
        /// 按Y由小到大排序进行槽加工
        /// </summary>
        /// <param name="map"></param>
        /// <param name="oldSlotInfos"></param>
        /// <returns></returns>
        protected override List<SlotInfo> SlotInfoInfosOrder(IxneNia map, List<SlotInfo> oldSlotInfos)
        {
            // Slots are ordered by the Y of the upper-right corner of their shape extent,
            // ascending.
            return oldSlotInfos.OrderBy(x=>x.CFeature.Shape.Extent.UpRight.Y).ToList();
        }

        /// <summary>
        /// 获取活动的上支撑块的上极限
        /// </summary>
        /// <param name="map"></param>
        /// <param name="tool"></param>
        /// <returns></returns>
        private double getActiveUpperLimitY(IxneNia map,int tool)
        {
            // Sums the Y components (index 1) of the current work offset, the public offset and
            // the chosen tool's offset, all read from Phoenix.G.Ch0.
            double offsetY = Phoenix.G.Ch0.WorkCoor.CurrentCoor.OffsetEx[1] + Phoenix.G.Ch0.WorkCoor.PublicOffsetEx[1] + Phoenix.G.Ch0.Tools[tool].Offset[1];
            // For example an axis limit of 1200 with offsets summing to 200 gives 1000.
            return Phoenix.G.Ch0.Axes[1].ActiveUpperLimit - offsetY;
        }
    }
}
