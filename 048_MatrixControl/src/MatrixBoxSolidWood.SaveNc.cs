/*
 * Setting SaveNc to true turns the drawing held by pelviToCtrl into an NC program; setting it to
 * false does nothing. The setter checks the machine setup, clears selection and resets the per-run
 * ProcessParams entries. For drawings with a raw-feature layer, it then groups sorted layer-0
 * polylines into lead-in, cut and lead-out entries stored under MachingSortFeature. A first switch
 * on customType turns the geometry into toolpaths and writes plate size to the shared solidW
 * object. FirstPointY is then derived from the left-to-right and right-to-left paths, and a second
 * switch on customType writes the NC code. ProcessParams is the shared state through which each
 * step hands data to the next.
 */
using netMapModel;
using Microsoft.Win32;
using netDxf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Linq;

using Obledex.Phoenix.Framework;
using System.Text;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using netMap;
using System.Windows.Shapes;
using netG;
using netDxf.Entities;
using netCore;
using System.Windows.Automation.Peers;

namespace MatrixControl
{
    public partial class MatrixBoxSolidWood : UserControl
    {
        /// <summary>
        /// Write-only trigger. Assigning true runs the whole generation in the setter and leaves
        /// the outcome in saveNcSuccess, saveNcMsg and SaveNcFileName.
        /// </summary>
        public bool SaveNc
        {
            set
            {
                if (value)
                {
                    // A failed check returns before anything below runs, so selection,
                    // ProcessParams and SaveNcFileName keep their previous values.
                    if(!UpdateMachiningType()) {return;}// 机床配置与切割方式适配校验
                    // Clears selection, tracked points and compensation lines from any earlier run
                    // so they are not carried into the new toolpaths.
                    pelviToCtrl.UnselectAll();
                    pelviToCtrl.ClearTrackPt();
                    pelviToCtrl.CutterCompensationLines.Clear();
                    // Per-run outputs are replaced with empty containers, so later readers such as
                    // the ValriTia branch reading LineNoes see only what this run produced.
                    pelviToCtrl.ProcessParams["LeftLineNoPos"] = new Dictionary<string, Vector3>();
                    pelviToCtrl.ProcessParams["RightLineNoPos"] = new Dictionary<string, Vector3>();
                    pelviToCtrl.ProcessParams["LineNoes"] = new List<string>();
                    pelviToCtrl.ProcessParams["DebugPos"] = new Dictionary<string, Vector3>();
                    pelviToCtrl.ProcessParams["WrongPolyPoints"] = new List<Vector3>();
                    //初始化算法引擎参数
                    pelviToCtrl.ProcessParams["PointHint"] = Vector3.NaN;
                    // Both branches leave PointHints, and ErrorPolylines below, holding a fresh
                    // empty list.
                    if (!pelviToCtrl.ProcessParams.ContainsKey("PointHints"))
                    {
                        pelviToCtrl.ProcessParams.Add("PointHints", new List<Vector3>());
                    }
                    else
                    {
                        pelviToCtrl.ProcessParams["PointHints"] = new List<Vector3>();
                    }
                    if (!pelviToCtrl.ProcessParams.ContainsKey("ErrorPolylines"))
                    {
                        pelviToCtrl.ProcessParams.Add("ErrorPolylines", new List<CPolyline>());
                    }
                    else
                    {
                        pelviToCtrl.ProcessParams["ErrorPolylines"] = new List<CPolyline>();
                    }
                    // These start as lists of point lists. A transfer may replace them with
                    // List<CFeature>, and the FirstPointY step below handles that form.
                    pelviToCtrl.ProcessParams["LeftToRigth"] = new List<List<Vector3>>();
                    pelviToCtrl.ProcessParams["RightToLeft"] = new List<List<Vector3>>();
                    GetInitialSolidWoodParam();
                    // SolidW is read as dynamic, so WorkingMode, PlateLength, PlateWidth and
                    // FirstPointY are resolved at run time and a missing member fails only when
                    // reached.
                    dynamic solidW = Phoenix.G.SolidW;
                    #region 异形  
                    bool hasRawFeatures = false;
                    // The layer scan runs only while MachingSortFeature is absent, so once a run
                    // stores groups, later runs reuse them. A run that finds no sorted layer-0
                    // polylines stores nothing, so the scan repeats next time.
                    if (!pelviToCtrl.ProcessParams.ContainsKey("MachingSortFeature"))
                    {
                        foreach (var item in pelviToCtrl.Features)
                        {
                            if (item.Shape.LayerIndex == CSolidWood.RawFeaturesLayerIndex)//  如果有异形图层 默认该图走异形
                            {
                                hasRawFeatures = true;
                                break;
                            }
                        }
                    }
                    if (hasRawFeatures)//  Lay0图层异形
                    {
               
                        List<List<AutoLineFeatrue>> sortGroups = new List<List<AutoLineFeatrue>>();
                        List<CFeature> tempFeatures = new List<CFeature>();
                        foreach (var item in pelviToCtrl.Features)
                        {
                        
                            // Only layer-0 CLwPolyLine shapes with a LineSortNo take part in
                            // grouping. The raw-feature layer only switches this path on.
                            if (item.Shape.LayerIndex == 0)
                            {
                                if (item.Shape is CLwPolyLine cLwLine)
                                {
                                    if (cLwLine.LineSortNo != null)
                                    {
                                        tempFeatures.Add(item);
                                    }
                                }
                            }
                        }
                       
                        if (tempFeatures.Count() != 0)
                        {
                            // A group is built for every number from 0 to the largest LineSortNo,
                            // and empty groups are still added, so sortGroups[n] belongs to sort
                            // number n. For example, numbers {0,2} give three groups, the middle
                            // one empty.
                            int MaxLineSortNo = tempFeatures.Max(feature => Convert.ToInt32(feature.LineSortNo));
                            CRectangle rect;
                            for (int i = 0; i <= MaxLineSortNo; i++)
                            {
                          
                                var curFeatures = new List<CFeature>();
                                var curPolylineList = new List<CFeature>();
                                // Matching compares strings with i.ToString(), and the sort by
                                // ShapeIndex puts each group in drawing order.
                                curFeatures = tempFeatures.FindAll(feature => feature.LineSortNo == i.ToString());
                                curFeatures.Sort((a, b) =>
                                {
                                    if (a.ShapeIndex > b.ShapeIndex)
                                        return 1;
                                    else if (a.ShapeIndex < b.ShapeIndex)
                                        return -1;
                                    else
                                        return 0;
                                });
                                var sortNoGroup = new List<AutoLineFeatrue>();
                                // Each converted polyline is matched back to its source by
                                // ShapeIndex. It then takes the source's LineSortNo and its own
                                // copy of the source points, replacing the converted vertices.
                                curPolylineList = CSolidWood.FeatureToPolyline(curFeatures, 0.02);
                                for (int j = 0; j < curPolylineList.Count(); j++)
                                {
                                    var curFeature = curFeatures.Find(feature => feature.ShapeIndex == curPolylineList[j].ShapeIndex);
                                    (curPolylineList[j].Shape as CPolyline).LineSortNo = (curFeature.Shape as CLwPolyLine).LineSortNo;
                                    (curPolylineList[j].Shape as CPolyline).Points = (curFeature.Shape as CLwPolyLine).Points.ToList();
                                }
                                // Re-sorted by ShapeIndex because the loop below reads meaning
                                // from position: index 0 is the lead-in, 1 the cut line and 2 the
                                // lead-out.
                                curPolylineList.Sort((a, b) =>
                                {
                                    if (a.ShapeIndex > b.ShapeIndex)
                                        return 1;
                                    else if (a.ShapeIndex < b.ShapeIndex)
                                        return -1;
                                    else
                                        return 0;
                                });
                                // One entry is built per feature with cutter compensation Off. The
                                // loop also stops once fewer than two polylines remain, so a short
                                // list cannot loop forever.
                                int refeatureCount = curFeatures.FindAll(feature => feature.CutComp == CutCompLeftRight.Off).Count();
                                while (sortNoGroup.Count() != refeatureCount)
                                {
                                    if (curPolylineList.Count() < 2)
                                    {
                                        break;
                                    }
                                    // Trace with polylines A,B,C,D,E and a target of 2. The first
                                    // entry is in A, cut B, out C; removing A and B leaves C,D,E.
                                    // The second entry is in C, cut D, out E, so each lead-out
                                    // doubles as the next lead-in.
                                    var item = new AutoLineFeatrue();
                                    item.Polyline = curPolylineList[1];
                                    // Split points of the cut polyline are written straight into
                                    // the entry's SplitPoints field.
                                    CSolidWood.GetSpilitPoint((curPolylineList[1].Shape as CPolyline).Points, 10, out item.SplitPoints);
                                    item.InLines = (curPolylineList[0].Shape as CPolyline).Points.ToList();
                                    item.OutLines = null;
                                    if (curPolylineList.Count() > 2)
                                    {
                                        item.OutLines = (curPolylineList[2].Shape as CPolyline).Points.ToList();
                                        curPolylineList.RemoveRange(0, 2);
                                    }
                                    else
                                    {
                                        // With exactly two polylines left there is no lead-out, so
                                        // only the lead-in is removed and the cut polyline remains
                                        // at index 0.
                                        curPolylineList.RemoveRange(0, 1);
                                    }
                                    sortNoGroup.Add(item);
                                }
                                // A single leftover polyline becomes the lead-out of the last
                                // entry, if there is one and it has none yet.
                                if (curPolylineList.Count() == 1 && sortNoGroup.Count() != 0 && sortNoGroup.Last().OutLines == null)
                                {
                                    // Trace: with A,B,C,D and a target of 2, the second entry
                                    // leaves D alone at index 0, and D becomes that entry's
                                    // lead-out here.
                                    sortNoGroup.Last().OutLines = (curPolylineList[0].Shape as CPolyline).Points.ToList();
                                }
                               
                                sortGroups.Add(sortNoGroup);
                            }
                            // When UseMatrixLayer is set, the matrix cut layers supply the
                            // features for the overall region; otherwise layer 0 does.
                            if (pelviToCtrl.ProcessParams.ContainsKey("UseMatrixLayer") && pelviToCtrl.ProcessParams["UseMatrixLayer"])
                            {
                                tempFeatures = ((List<CFeature>)CSolidWood.FindFeatures(pelviToCtrl, Phoenix.G.MatrixLayer.CutTechnicLayerNames)).ToList();
                            }
                            else
                            {
                                tempFeatures = pelviToCtrl.Features.FindAll(feature => feature.Shape.LayerIndex == 0).ToList();
                            }
                            // The null-conditional cast drops non-CLwPolyLine shapes as well as
                            // those without a sort number, so the region covers only sorted
                            // CLwPolyLine features.
                            tempFeatures.RemoveAll(feature => (feature.Shape as CLwPolyLine)?.LineSortNo == null);
                            rect = CSolidWood.FindFeatureRegion(CSolidWood.FeatureToPolyline(tempFeatures, 0.02), 1);
                            // The rect and the groups are stored together, and only when at least
                            // one sorted polyline exists.
                            pelviToCtrl.ProcessParams["MachingSortRect"] = rect;
                            pelviToCtrl.ProcessParams["MachingSortFeature"] = sortGroups;
                        }
                    }
                    #endregion
                    // Runs after the raw groups are stored and before the manual-sort check reads
                    // CloseFeatures.
                    SaveUnCloseLines();
                    UpdateLineFeature();

                    // Manual sort data is dropped when its total feature count equals the
                    // CloseFeatures count from IxneNia.gPelviToCtrl. For example, groups of 3 and
                    // 2 against 5 closed features remove all three keys, while any other count
                    // keeps them.
                    if (pelviToCtrl.ProcessParams.ContainsKey("ManuSortFeaturs"))
                    {
                        List<List<CFeature>> ManuSortFeaturs = pelviToCtrl.ProcessParams["ManuSortFeaturs"];
                        var ManuSortFeaturesCount = 0;
                        //计算总数量
                        for (int i = 0; i < ManuSortFeaturs.Count(); i++)
                        {
                            ManuSortFeaturesCount = ManuSortFeaturesCount + ManuSortFeaturs[i].Count();
                        }

                        List<CFeature> curSortFeatures = IxneNia.gPelviToCtrl.ProcessParams["CloseFeatures"];
                        if (ManuSortFeaturesCount == curSortFeatures.Count())
                        {
                            pelviToCtrl.ProcessParams.Remove("CurSortFeatures");
                            pelviToCtrl.ProcessParams.Remove("ManuSortFeaturs");
                            pelviToCtrl.ProcessParams.Remove("ManualHasCrc");
                        }
                    }

                    bool result = false;
                    // First switch: geometry transfer. Each branch returns success and fills
                    // saveNcMsg. Types not listed, such as RalriRex and ValriTia, fall to the
                    // default CSolidWood.TransferGeo.
                    switch (customType)
                    {
                        case SolidWoodCustomerTypeFlags.GenTwoAxes:
                            // GenNcAlgoType 1 selects the automatic transfer, with SolidWoodRightX
                            // set to the plate width before it runs. Other values use the plain
                            // transfer.
                            if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 1)
                            {
                                pelviToCtrl.ProcessParams["SolidWoodRightX"] = pelviToCtrl.ProcessParams["SolidWoodWidth"];//定义退刀X坐标值
                                result = CSolidWood.TransferGeoAuto(pelviToCtrl, out saveNcMsg);
                            }
                            else
                            {
                                result = CSolidWood.TransferGeo(pelviToCtrl, out saveNcMsg);
                            }
                            break;
                        case SolidWoodCustomerTypeFlags.WelleTia:
                        case SolidWoodCustomerTypeFlags.MelraNex:                                         
                            // WorkingMode 4 chooses the ordered automatic closed-geometry
                            // transfer, and any other mode the joined-line transfer. Plate size is
                            // copied to solidW, rounded to 4 decimals, only when the transfer
                            // succeeds.
                            if (solidW.WorkingMode == 4)                                               
                            {
 
                                    result = CSWClosedGeoOrderAuto.TransferGeoAuto(pelviToCtrl, out saveNcMsg);
                                
                            }
                            else
                            {
                                result = CSWJoinLineClosedGeo.TransferGeo(pelviToCtrl, out saveNcMsg);
                            }
                            if (result)
                            {
                                solidW.PlateLength = Math.Round((double)pelviToCtrl.ProcessParams["PlateLength"], 4);
                                solidW.PlateWidth = Math.Round((double)pelviToCtrl.ProcessParams["PlateWidth"], 4);

                            }                           
                            break;
                        case SolidWoodCustomerTypeFlags.X1X2YZ:
                            {
                                var cutLayerNames = Phoenix.G.MatrixLayer.CutTechnicLayerNames;
                                var drillLayerNames = Phoenix.G.MatrixLayer.DrillTechnicLayerNames;
                                var sinkSlotLayerNames = Phoenix.G.MatrixLayer.SinkSlotTechnicLayerNames;
                                var slotLayerNames = Phoenix.G.MatrixLayer.SlotTechnicLayerNames;
                                if (solidW.WorkingMode == 4)
                                {
                                    // Only polylines from the matrix cut layers go into the
                                    // transfer here, unlike the WelleTia branch, which passes only
                                    // pelviToCtrl.
                                    result = CSWClosedGeoOrderAuto.TransferGeoAuto(pelviToCtrl, CSolidWood.FeatureToPolyline(pelviToCtrl, cutLayerNames), out saveNcMsg);
                                }
                                else
                                {
                                    result = CSWJoinLineClosedGeo.TransferGeo(pelviToCtrl, CSolidWood.FeatureToPolyline(pelviToCtrl, cutLayerNames), out saveNcMsg);
                                }

                                // After a successful cut transfer, drill holes and closed
                                // sink-slot and slot contours are collected from their own layer
                                // lists into ProcessParams for the NC writer.
                                if (result)
                                {
                                    //钻孔
                                    pelviToCtrl.ProcessParams["Drill"] = CSolidWood.FindDrillGeos(pelviToCtrl, drillLayerNames);
                                    //铣型
                                    pelviToCtrl.ProcessParams["SinkSlot"] = CSolidWood.FindClosedGeo(CSolidWood.FeatureToPolyline(pelviToCtrl, sinkSlotLayerNames));
                                    //切割
                                    pelviToCtrl.ProcessParams["Slot"] = CSolidWood.FindClosedGeo(CSolidWood.FeatureToPolyline(pelviToCtrl, slotLayerNames));
                                    solidW.PlateLength = Math.Round((double)pelviToCtrl.ProcessParams["PlateLength"], 4);
                                    solidW.PlateWidth = Math.Round((double)pelviToCtrl.ProcessParams["PlateWidth"], 4);

                                }
                                break;
                            }                            
                        case SolidWoodCustomerTypeFlags.MelraNexDrillSlot:
                        case SolidWoodCustomerTypeFlags.ObleDex:
                        case SolidWoodCustomerTypeFlags.MelraNex14Axis:
                        case SolidWoodCustomerTypeFlags.MelraNex13Axis:                              
                            if (solidW.WorkingMode == 4)                      
                            { 
                                // The same two-way choice as above, but layers are looked up by
                                // localized names, so the drawing's layer names must match the
                                // current language's strings.
                                result = CSWClosedGeoOrderAuto.TransferGeoAuto(pelviToCtrl, CSolidWood.FeatureToPolyline(pelviToCtrl, Localizer.LS("SolidWood.CutLayer", "开料")), out saveNcMsg);
                                
                            }
                            else
                            {
                                result = CSWJoinLineClosedGeo.TransferGeo(pelviToCtrl, CSolidWood.FeatureToPolyline(pelviToCtrl, Localizer.LS("SolidWood.CutLayer", "开料")), out saveNcMsg);
                            }                          
                           
                            if (result)
                            {
                                pelviToCtrl.ProcessParams["Drill"] = CSolidWood.FindDrillGeos(pelviToCtrl, Localizer.LS("SolidWood.DrillLayer", "钻孔"));
                                pelviToCtrl.ProcessParams["SinkSlot"] = CSolidWood.FindClosedGeo(CSolidWood.FeatureToPolyline(pelviToCtrl, Localizer.LS("SolidWood.SinkSlotLayer", "铣型")));
                                pelviToCtrl.ProcessParams["Slot"] = CSolidWood.FindClosedGeo(CSolidWood.FeatureToPolyline(pelviToCtrl, Localizer.LS("SolidWood.SlotLayer", "切割")));
                                // Slot contours with left, right or no compensation are stored as
                                // converted polylines, without the closed-contour search used for
                                // Slot.
                                pelviToCtrl.ProcessParams["SlotCrcLeft"] = CSolidWood.FeatureToPolyline(pelviToCtrl, Localizer.LS("SolidWood.SlotCrcLeftLayer", "左刀补切割"));
                                pelviToCtrl.ProcessParams["SlotCrcRight"] = CSolidWood.FeatureToPolyline(pelviToCtrl, Localizer.LS("SolidWood.SlotCrcRightLayer", "右刀补切割"));
                                pelviToCtrl.ProcessParams["SlotCrcInvalid"] = CSolidWood.FeatureToPolyline(pelviToCtrl, Localizer.LS("SolidWood.SlotCrcInvalidLayer", "无刀补切割"));

                                solidW.PlateLength = Math.Round((double)pelviToCtrl.ProcessParams["PlateLength"], 4);
                                solidW.PlateWidth = Math.Round((double)pelviToCtrl.ProcessParams["PlateWidth"], 4);

                            }                           
                            break;
                        case SolidWoodCustomerTypeFlags.RenteRel:
                        default:
                            result = CSolidWood.TransferGeo(pelviToCtrl, out saveNcMsg);
                            break;
                    }
                    // Reset before the result check, so a failed transfer or a failed generation
                    // below leaves saveNcSuccess false.
                    saveNcSuccess = false;
                    if (!result)
                    {
                        // A failed transfer clears SaveNcFileName and refreshes the view; its
                        // message stays in saveNcMsg.
                        SaveNcFileName = "";
                        pelviToCtrl.Refresh();
                        return;
                    }
                    if (customType == SolidWoodCustomerTypeFlags.MelraNex)
                    {
                        // After a successful transfer and before NC generation, MelraNex deletes
                        // every file directly in CurFileDir; subfolders are untouched.
                        Directory.GetFiles(pelviToCtrl.CurFileDir).ToList().ForEach(item=> File.Delete(item));//清理缓存文件
                    }

                    // 确定打码信息方向(当前图纸左右)，计算出钳子机构第一个刀路点的Y坐标
                    // 通过普通刀路中最高点判断，实测不是第一刀就是最后一刀，可能性最大
                    double firstPointY = 0;
                    //所有左到右左起开始
                    List<List<Vector3>> LToRfeature;
                    // LeftToRigth holds either the List<CFeature> a transfer stored or the point
                    // lists set at the start, and both forms are reduced to point lists.
                    if (pelviToCtrl.ProcessParams["LeftToRigth"] is List<CFeature>)
                    {
                         LToRfeature = ((List<CFeature>)pelviToCtrl.ProcessParams["LeftToRigth"]).Select(p => p.Points.ToList()).ToList();
                    }
                    else
                    {
                        LToRfeature = pelviToCtrl.ProcessParams["LeftToRigth"];
                    }
                    //右到左右起开始
                    List<List<Vector3>> RToLfeature;
                    if (pelviToCtrl.ProcessParams["RightToLeft"] is List<CFeature> )
                    {
                        RToLfeature = ((List<CFeature>)pelviToCtrl.ProcessParams["RightToLeft"]).Select(p => p.Points.ToList()).ToList();
                    }
                    else
                    {
                        RToLfeature = pelviToCtrl.ProcessParams["RightToLeft"];
                    }
                      
                    // Trace: a right-to-left first path spanning Y 10..50 and a left-to-right one
                    // spanning Y 20..40 give YMax 50 and YMin max(10,20)=20. The result is
                    // max(50,30)=50; whenever YMin is not negative the result equals YMax. With
                    // both lists empty it stays 0.
                    if (RToLfeature.Count > 0)
                    {
                        // 右到左左起开始最小Y值
                        double RFirstMinY = RToLfeature[0].Min(point => point.Y);
                        // 右到左左起开始最大Y值
                        double RFirstMaxY = RToLfeature[0].Max(point => point.Y);
                        // 左到右起开始最小Y值
                        double LFirstMinY = LToRfeature[0].Min(point => point.Y);
                        // 左到右起开始最大Y值
                        double LFirstMaxY = LToRfeature[0].Max(point => point.Y);

                        double YMax = Math.Max(LFirstMaxY, RFirstMaxY);
                        double YMin = Math.Max(RFirstMinY, LFirstMinY);
                        firstPointY = Math.Max(YMax, YMax - YMin);
                    }
                    else if (LToRfeature.Count > 0)
                    {
                        // With only left-to-right paths, the highest Y of the first one is used.
                        firstPointY = LToRfeature[0].Max(point => point.Y);
                    }
                    // Stored in both places so ProcessParams readers and the shared solidW object
                    // see the same value.
                    pelviToCtrl.ProcessParams["FirstPointY"] = firstPointY;
                    solidW.FirstPointY = firstPointY;
                 
                    // Second switch: NC generation from the ProcessParams filled above, with each
                    // writer reporting through saveNcMsg.
                    switch (customType)
                    {
                        case SolidWoodCustomerTypeFlags.RalriRex:
                            
                            saveNcSuccess = SolidWoodGeoToNcDoubleZ(ref saveNcMsg);
                            break;
                        case SolidWoodCustomerTypeFlags.WelleTia:
                        case SolidWoodCustomerTypeFlags.MelraNex:
                            saveNcSuccess = GenerateNcPath(ref saveNcMsg);
                            break;
                        case SolidWoodCustomerTypeFlags.ValriTia:
                            // The line-number buffer and start number are fresh for each run.
                            // Afterwards the drop-down receives the LineNoes list, which began
                            // this run empty.
                            int startLineNum = 0;
                            StringBuilder lineNoStr = new StringBuilder();
                            var rightDownOriginNc = new SolidWoodRightDownOriginNc();
                            saveNcSuccess = rightDownOriginNc.GenNc(pelviToCtrl.ProcessParams, pelviToCtrl.CurFileName,
                                ref saveNcMsg, ref lineNoStr, ref startLineNum);
                            Phoenix.G.LineNoDropDown.LineNoStres = pelviToCtrl.ProcessParams["LineNoes"];
                            break;
                        case SolidWoodCustomerTypeFlags.GenTwoAxes:
                            saveNcSuccess = SolidWoodGeoToNcXY(ref saveNcMsg);
                            break;
                        case SolidWoodCustomerTypeFlags.X1X2YZ:
                            saveNcSuccess = SolidWoodGeoToNcX1X2YZ(ref saveNcMsg);
                            break;
                        case SolidWoodCustomerTypeFlags.MelraNexDrillSlot:
                            saveNcSuccess = SolidWoodGeoToMelraNexDrillSlot(ref saveNcMsg);
                            break;
                        case SolidWoodCustomerTypeFlags.MelraNex14Axis:
                              saveNcSuccess = SolidWoodGeoToMelraNex14Axis(ref saveNcMsg);
                      
                            break;
                        case SolidWoodCustomerTypeFlags.MelraNex13Axis:
					            saveNcSuccess = SolidWoodGeoToMelraNex13Axis(ref saveNcMsg);
                			
                        	    break;
                         case SolidWoodCustomerTypeFlags.ObleDex:
                            saveNcSuccess = SolidWoodGeoToObleDex(ref saveNcMsg);

                            break;
                        case SolidWoodCustomerTypeFlags.RenteRel:
                        default:
                            saveNcSuccess = SolidWoodGeoToNc(ref saveNcMsg);
                            break;
                    }
                    // On failure it returns without a refresh or mode change, and SaveNcFileName
                    // is not updated.
                    if (!saveNcSuccess)
                    {
                        return;
                    }
                    // The NC name is the drawing path with its extension changed to .nc; for
                    // example, part.dxf becomes part.nc.
                    SaveNcFileName = System.IO.Path.ChangeExtension(pelviToCtrl.CurFileName, ".nc");
                    // With GenNcAutoLoad on, the new file is handed to channel 0's automatic mode.
                    if (GenNcAutoLoad)
                    {
                        Phoenix.G.Ch0.Auto.LoadFile = SaveNcFileName;
                    }
                    // Ends in edit mode with a refresh so the view shows the result.
                    pelviToCtrl.SetOperationMode(OperationModeFlags.EditMode);
                    pelviToCtrl.Refresh();
                }
            }
        }
    }
}
