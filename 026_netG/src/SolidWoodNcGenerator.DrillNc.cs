/*
 * Generates the drilling part of a solid-wood NC program as numbered lines added to the shared
 * stringBuilder. LineNumber goes up after each line, so the numbering runs on across every writer.
 * GenDrillSlotNc runs drilling, then the two slot passes, then passes the builder and counter by
 * ref to a generator chosen by mode and returns that generator's result. GenDrillNc groups holes
 * by a matching tool, writes a tool change for each group and a positioning and drilling block for
 * each hole, and marks holes and tools as built. HasDrillorSlot, set here on the first drilled
 * group, later decides whether M209 is written.
 */
using netCore;
using netDxf;
using netMap;
using netMap.SolidWood;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;

namespace netG
{
    public partial class SolidWoodNcGenerator
    {
        public virtual bool GenDrillSlotNc(IxneNia map, ref string msg)
        {
            // The return value is not used, so only msg and the appended lines carry the outcome
            // of drilling into the slot passes.
            GenDrillNc(map, ref msg);
            this.GenSlotNc(map, true, ref msg);
            this.GenSlotNc(map, false, ref msg);
            if (HasDrillorSlot)
            {
                stringBuilder.AppendLine(string.Format("N{0} M209", LineNumber++));
            }

            if (map.ProcessParams.ContainsKey("UseMatrixLayer") && map.ProcessParams["UseMatrixLayer"])
            {
                // Pairs each map layer with its index and keeps the indexes of layers named in
                // CutTechnicLayerNames. The first match then indexes LayerParams by map layer
                // index, so both lists must follow the same order.
                var matrixLayerIndexes = map.Layers.Select((item, index) => new KeyValuePair<int, CLayer>(index, item)).Where(x => ((string[])Phoenix.G.MatrixLayer.CutTechnicLayerNames).Contains(x.Value.Name)).Select(x => x.Key);
                if (matrixLayerIndexes.Any())
                {
                    stringBuilder.AppendLine(string.Format("N{0} S{1}", LineNumber++, Phoenix.G.MatrixLayer.LayerParams[matrixLayerIndexes.First()].S));
                }
            }

            // Both branches get the builder and LineNumber by ref, so their lines continue the
            // same numbering.
            if (this.WorkingMode == WorkingMode.SinglePiece)
            {
                //单件木工控制生成
                return SolidWoodSinglePieceAutoPathNc.GenNc(map.ProcessParams, map.CurFileName, ref msg, ref stringBuilder, ref LineNumber);

            }
            else
            {
                //平移自动送料控制生成
                SolidWoodRightDownOriginNc driller = new SolidWoodRightDownOriginNc();
                return driller.GenNc(map.ProcessParams, map.CurFileName, ref msg, ref stringBuilder, ref LineNumber);

            }
        }


        protected virtual void GenDrillNc(IxneNia map, ref string msg)
        {
            stringBuilder.AppendLine(string.Format("N{0} M212", LineNumber++));

            // M212 has already been written at this point, so it appears even when there are no
            // tools or no holes.
            if (Tools.Count == 0) return; //未设置工具，跳过，不生成

            List<CFeature> drills = map.ProcessParams["Drill"] as List<CFeature>;
            // The as cast gives null when the Drill entry is not a List<CFeature>, and that case
            // is skipped like an empty list.
            if (drills == null || drills.Count == 0) return; //未选择钻孔信息，跳过

            this.CircleInfos = drills.Select(x => new DrillInfo() { CCircle = x.Shape as CCircle }).ToList();
            // The sort decides which diameter group comes first. The scan below takes the first
            // unbuilt hole, in this order, that has an unbuilt matching tool.
            if (DrillOrder == 0)
            {
                this.CircleInfos = this.CircleInfos.OrderBy(x => x.CCircle.Radius).ToList();
            }
            else
            {
                this.CircleInfos = this.CircleInfos.OrderByDescending(x => x.CCircle.Radius).ToList();
            }

            // Each pass marks either one hidden hole or a whole group plus its tool as built, so
            // the loop ends once no unbuilt hole has an unbuilt matching tool.
            while (true)
            {
                ToolInfo tmpTool = null;
                foreach (var tmpCircleInfo in CircleInfos.Where(x => !x.IsBuilded))
                {
                    // A tool matches when its diameter is within DrillTolerance of the hole
                    // diameter. For example, radius 4 and tolerance 0.1 accept tools from 7.9 to
                    // 8.1. Tools are tried in list order.
                    tmpTool = Tools.FirstOrDefault(x => !x.IsBuilded && x.Diameter >= tmpCircleInfo.CCircle.Radius * 2 - this.DrillTolerance && x.Diameter <= tmpCircleInfo.CCircle.Radius * 2 + this.DrillTolerance);
                    if (tmpTool != null) break;
                }
                if (tmpTool == null) break;

                // Gathers every unbuilt hole the chosen tool fits, not only the one that found it,
                // and then orders them with DrillInfosOrder.
                var tmpCircleInfos = CircleInfos.Where(x => !x.IsBuilded && tmpTool.Diameter >= x.CCircle.Radius * 2 - this.DrillTolerance && tmpTool.Diameter <= x.CCircle.Radius * 2 + this.DrillTolerance).ToList();
                tmpCircleInfos = this.DrillInfosOrder(map, tmpCircleInfos);
                #region 切换图层可见性,打开钻孔电主轴
                // Visibility is checked only until the first group is drilled. Once HasDrillorSlot
                // is true, holes on hidden layers are drilled too.
                if (!HasDrillorSlot)
                {
                    //这里只针对钻孔和开榫的组合操作的机床的初始化，如果没有这两个功能，那么，切换图层/打开电主轴/等等功能需要被注释/删除
                    if (!map.Layers[tmpCircleInfos.First().CCircle.LayerIndex].IsVisible)
                    {
                        // If the layer of the first hole is hidden before any drilling has
                        // started, that hole is skipped and the next hole is tried.
                        tmpCircleInfos.First().IsBuilded = true;
                        continue;
                    }
                    else
                    {
                        HasDrillorSlot = true;
                        stringBuilder.AppendLine(string.Format("N{0} M208", LineNumber++));
                    }
                }
                #endregion

                #region 进入刀具换刀环节
                //主轴移动到换刀位置
                stringBuilder.AppendLine(string.Format("N{0} M05", LineNumber++));//增加主电机停止指令
                stringBuilder.AppendLine(string.Format("N{0} T{1}", LineNumber++, tmpTool.Id));
                stringBuilder.AppendLine(string.Format("N{0} G17", LineNumber++));
                stringBuilder.AppendLine(string.Format("N{0} G90", LineNumber++));
                // In standard G-code, G98 returns the canned cycle to its initial plane. It is
                // needed only when the G83 cycle is used.
                if (this.IsG83)
                {
                    stringBuilder.AppendLine(string.Format("N{0} G98", LineNumber++));
                }

                #endregion

                int i = 0;
                foreach (var circleInfo in tmpCircleInfos)
                {
                    // The counter restarts for each tool, giving names such as Drill_T3_1 and
                    // Drill_T3_2.
                    string drillPartName = string.Format("Drill_T{0}_{1}", tmpTool.Id, ++i);

                    stringBuilder.AppendLine("// " + drillPartName);

                    List<List<List<Vector3>>> millingPoints = new List<List<List<Vector3>>>();
                    SoltHelper.GetmillingMachiningPoints(netCore.CMathHelper.Circle2Polyline(circleInfo.CCircle), circleInfo.CCircle.Radius, 0, this.SlotWorkingDirection, true, ref millingPoints);
                    // Adds the first path of the milling points worked out around the circle to
                    // the map's cutter compensation lines, in the colour of the hole's layer.
                    map.CutterCompensationLines.AddRange(ReturnCutterLines(millingPoints.First().First(), map.Layers[circleInfo.CCircle.LayerIndex].Color));

                    stringBuilder.AppendLine(string.Format("N{0} M213", LineNumber++));//同步换刀
                    //所有孔定位
                    this.GenDrillNcMoveTo(map, circleInfo, tmpTool.Id);

                    #region 油缸定位
                    stringBuilder.AppendLine(string.Format("N{0} M210", LineNumber++));
                    #endregion

                    #region 钻孔操作
                    if (this.IsG83)
                    {
                        this.GenDrillNcProcess(circleInfo);
                    }
                    else
                    {
                        // Passes the hole centre, minus DrillOvercutDepth as the depth, the
                        // retract height above the material, the peck depth, DrillSpeed times 60
                        // as the feed, and the D73 process parameter.
                        this.GenDrillNcProcessNotG83(circleInfo.CCircle.Center.X, circleInfo.CCircle.Center.Y, -this.DrillOvercutDepth,
                            MaterialThickness + this.DrillRHeight, this.DrillSingleMaxDepth, this.DrillSpeed * 60, map.ProcessParams["D73"]);
                    }

                    #endregion
                    #region 钻孔MoveTo下一个工具的钻孔位置
                    stringBuilder.AppendLine(string.Format("N{0} M211", LineNumber++));
                    // Marking the hole keeps it out of later groups, even if another tool also
                    // fits its diameter.
                    circleInfo.IsBuilded = true;
                    #endregion
                }
                if (this.IsG83)
                {
                    stringBuilder.AppendLine(string.Format("N{0} G98", LineNumber++));
                    // G80 cancels the G83 canned cycle once the group is finished.
                    stringBuilder.AppendLine(string.Format("N{0} G80", LineNumber++));
                }

                tmpTool.IsBuilded = true;
            }
        }

        protected virtual void GenDrillNcMoveTo(IxneNia map, DrillInfo circleInfo, int tool)
        {
            // Rapid XY move to the hole centre, formatted "0.####" so at most four decimals are
            // written with no trailing zeros.
            stringBuilder.AppendLine(string.Format("N{0} G00 X{1} Y{2}", LineNumber++, circleInfo.CCircle.Center.X.ToString("0.####"), circleInfo.CCircle.Center.Y.ToString("0.####")));
            // Then a rapid Z move to DrillHeight above the top of the material.
            stringBuilder.AppendLine(string.Format("N{0} G00 Z{1}", LineNumber++, (MaterialThickness + this.DrillHeight).ToString("0.####")));
        }

        protected virtual void GenDrillNcProcess(DrillInfo circleInfo)
        {
            // The Z depth is the top minus the working depth and overcut. For example, 18 − 10 − 1
            // gives Z7. R is the top plus DrillRHeight, Q is the depth of one peck, and F is
            // DrillSpeed × 60 rounded, so 20 gives F1200.
            stringBuilder.AppendLine(
                string.Format("N{0} G83 X{1} Y{2} Z{3} R{4} Q{5} F{6} K1",
                    LineNumber++,
                    circleInfo.CCircle.Center.X.ToString("0.####"),
                    circleInfo.CCircle.Center.Y.ToString("0.####"),
                    (MaterialThickness - this.DrillWorkingDepth - this.DrillOvercutDepth).ToString("0.####"),
                    (MaterialThickness + this.DrillRHeight).ToString("0.####"),
                    this.DrillSingleMaxDepth.ToString("0.####"),
                    Math.Round(DrillSpeed * 60)
                    )
                );
        }

        protected virtual void GenDrillNcProcessNotG83(double x, double y, double z, double r, double q, double f, double a)
        {

        }
    }
}
