/*
 * Public properties of the solid-wood matrix control that link the loaded NC program lines to the
 * control's motion and drawing state. A restart relocation rebuilds the U-axis position history by
 * replaying the U moves that come before a given line. LastUPos and UPushDis are then read from
 * that history and from the stored push distance. Another setter scans one workpiece block,
 * starting at a given line, for the extreme values of a chosen axis. The remaining properties
 * write the raw stock rectangle into the feature list, or read and write named ProcessParams
 * entries with defaults for absent keys.
 */
using netDxf;
using netDxf.Collections;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Objects;
using netDxf.Tables;
using netDxf.Units;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

using WinForms = System.Windows.Forms;

using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Framework;
using System.Windows.Forms;
using netG;
using netMap;
using netMapModel;
using netModel;
using System.Drawing.Imaging;
using Obledex.Phoenix.MotionControl.Channel;
using System.Windows.Controls.Primitives;
using System.Drawing.Drawing2D;
using Obledex.Phoenix.Log;


namespace MatrixControl
{
    /// <summary>
    /// MatrixBoxSolidWood.xaml 的交互逻辑
    /// </summary>
    public partial class MatrixBoxSolidWood : System.Windows.Controls.UserControl
    {
        #region pubilc
        /// <summary>
        /// Write-only: the assigned value is an NC line index, and only lines before it are
        /// replayed. The first absolute U move records the plate-sign position, not its parsed
        /// value. Later absolute moves record their own U value and reset the offset to that value
        /// minus PlateSignUPos, while relative moves add to the offset. Example with PlateSignUPos
        /// 100: the first absolute move gives 100, a relative U20 gives 120, and an absolute U150
        /// gives 150 with offset 50.
        /// </summary>
        public int RelocationUPosForRestart
        {
            set
            {
                int index = value;
                HistoryUPos.Clear();
                double tempUPos = 0;
                bool isinit = false;
                double histroyUPos = 0;
                for(int i = 0; i < ncLines.Length; ++i)
                {
                    if (i >= index)break;
                    string str = ncLines[i];
                    double uPos = 0;
                    if (str.Contains("G90 G00 U"))
                    {
                        // The U value is read from the fourth space-separated token, with the U
                        // letter removed; if parsing fails, TryParse leaves uPos at 0.
                        double.TryParse(str.Split(' ')[3].Replace("U", ""), out uPos);
                        if(isinit == false)
                        {
                            histroyUPos = Math.Round(PlateSignUPos, 3);
                            isinit = true;
                        }
                        else
                        {
                            histroyUPos = uPos;
                            tempUPos = uPos - PlateSignUPos;                            
                        }
                        HistoryUPos.Add(histroyUPos);
                    }
                    else if(str.Contains("G91 G00 U"))
                    {
                        string[] strArray = str.Split(' ');
                        double relativeValue = 0;
                        double.TryParse(strArray[3].Replace("U", ""), out relativeValue);
                        tempUPos += relativeValue;
                        // Positions after a relative move are rebuilt from the plate-sign base
                        // plus the running offset, rounded to three decimals.
                        histroyUPos = Math.Round(PlateSignUPos + tempUPos, 3);
                        HistoryUPos.Add(histroyUPos);
                    }
                }
                // Clearing first matters because the UPushDis setter adds to the stored distance;
                // together these two lines leave the push distance equal to the final offset.
                ClearPushDis = true; //重置U向顶推物料位置后重新计算顶推距离
                UPushDis = tempUPos;
                // The auto task range runs from the restart line number to the end of the program.
                Obledex.Phoenix.Framework.Phoenix.G.Ch0.Auto.TaskInfo.From = (uint)ReStartNcNo;
                Obledex.Phoenix.Framework.Phoenix.G.Ch0.Auto.TaskInfo.To = (uint)ncLines.Length;
            }
        }

        /// <summary>
        /// 上一次U向的停止坐标位置
        /// </summary>
        public double LastUPos
        {
            // Returns the second-to-last recorded U position, which is the stop position before
            // the latest move. With fewer than two entries it falls back to the AnchorPointU
            // process parameter, or 0 if that key is absent.
            get
            {
                // 加中有定位坐标
                var result = HistoryUPos.Count > 1 ? HistoryUPos[HistoryUPos.Count - 2] :
                    (double)(pelviToCtrl.ProcessParams.ContainsKey("AnchorPointU") ? pelviToCtrl.ProcessParams["AnchorPointU"] : 0);
                // With exactly one entry, a plate-sign position that CompareDouble does not match
                // to zero overrides the anchor-point fallback.
                if(HistoryUPos.Count == 1 && !CGeoMath.CompareDouble(PlateSignUPos, 0))
                {
                    result = PlateSignUPos;
                }
                return result;
            }
        }

        /// <summary>
        /// U向顶推已经重置到装修定位坐标时的距离
        /// </summary>
        public double UPushDis
        {
            get { return uPushDis; }
            // Assignment accumulates instead of replacing, so set ClearPushDis first to start from
            // zero.
            set { uPushDis += value; }
        }

        /// <summary>
        /// Write-only reset: assigning any value zeroes the stored push distance.
        /// </summary>
        public bool ClearPushDis
        {
            set
            {
                uPushDis = 0;
            }
        }

        /// <summary>
        /// 存放挡料信号板对应的U向坐标
        /// </summary>
        public double PlateSignUPos { get; set; }

        /// <summary>
        /// 工件坐标系轴索引，0~xyz,1~XYZ
        /// </summary>
        public int CurWorkpieceCoorAxisIndex { get; set; }

        /// <summary>
        /// This axis name is prefixed to curWorkpieceCoorPattern when NC lines are scanned; an
        /// empty or whitespace name skips the scan.
        /// </summary>
        public string CurWorkpieceCoorAxisName { get; set; }

        /// <summary>
        /// 加工文件加工单元点位坐标值变化时，调用此属性，重新计算当前加工工件，某一轴坐标的最大最小值
        /// </summary>
        public int UpdateCurWorkpieceCoor
        {
            // The assigned value is the line index where scanning starts. Max and min are reset to
            // NaN, which also marks that no coordinate has been seen yet, so both stay NaN when no
            // line matches.
            set
            {
                CurWorkpieceMax = double.NaN;
                CurWorkpieceMin = double.NaN;
                IsCurWorkpiece = false;
                if (ncLines==null||ncLines.Length==0)
                    return;

                if (string.IsNullOrWhiteSpace(CurWorkpieceCoorAxisName))
                    return;
                string reg = CurWorkpieceCoorAxisName + curWorkpieceCoorPattern;

                for(int i=value;i<ncLines.Length;i++)
                {
                    // A line containing LineNo opens the workpiece block, and lines before it are
                    // ignored. The first M202 after it ends the scan.
                    if (ncLines[i].Contains(@"LineNo")) //判断加工单个工件开始
                        IsCurWorkpiece = true;
                    else if(IsCurWorkpiece)
                    {
                        if (ncLines[i].Contains(@"M202")) //判断加工单个工件结束
                            break;
                        var match = Regex.Match(ncLines[i], reg);
                        double val;
                        // Group 1 of the match holds the coordinate. For matches of 10, -5 and 30,
                        // the result is max 30 and min -5.
                        if (match.Success&&double.TryParse(match.Groups[1].Value,out val))
                        {
                            CurWorkpieceMax = double.IsNaN(CurWorkpieceMax) ? val : Math.Max(CurWorkpieceMax , val);
                            CurWorkpieceMin = double.IsNaN(CurWorkpieceMin) ? val : Math.Min(CurWorkpieceMin , val);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stays true after the scan whenever a block start was found, even if no coordinate
        /// matched.
        /// </summary>
        public bool IsCurWorkpiece { get; private set; } = false;

        /// <summary>
        /// 设置原材长宽
        /// </summary>
        public string SetLenWidth
        {
            // Expects a "length,width" string, and non-positive sizes leave the features
            // untouched. Width runs along X and length along Y from the origin, so "2400,600"
            // gives corners (0,0), (0,2400), (600,2400) and (600,0).
            set
            {
                string[] strLenWidth = value.Split(',');
                var oriLen = double.Parse(strLenWidth[0]);
                var oriWidth = double.Parse(strLenWidth[1]);

                if (oriLen <= 0 || oriWidth <= 0)
                    return;

                var features = CSolidWood.FeatureToPolyline(pelviToCtrl.Features, 0, 0.02);
                // The plane search runs on a deep copy of the converted polylines. A positive
                // result is the GenID of an existing outline, which is then replaced.
                var maxGenID = CSolidWood.FindMaxPlane(CGeoUtil.DeepCopy(features));

                CRectangle oriRec = new CRectangle();
                oriRec.LowLeft = new Vector3(0);
                oriRec.UpLeft = new Vector3(0, oriLen, 0);
                oriRec.UpRight = new Vector3(oriWidth, oriLen, 0);
                oriRec.LowRight = new Vector3(oriWidth, 0, 0);

                if (maxGenID > 0)
                {
                    // The rectangle keeps the found polyline's GenID, layer, normal, sort order
                    // and thickness. It takes the place of the shape of the first feature carrying
                    // that GenID.
                    var polyLine = (features.Where(f => f.Shape.GenID == maxGenID).ToList()[0].Shape as CPolyline);
                    oriRec.GenID = maxGenID;
                    oriRec.LayerIndex = polyLine.LayerIndex;
                    oriRec.Normal = polyLine.Normal;
                    oriRec.SortedId = polyLine.SortedId;
                    oriRec.Thickness = polyLine.Thickness;
                    pelviToCtrl.Features.Where(f => f.Shape.GenID == maxGenID).ToList()[0].Shape = oriRec;
                }
                else
                {
                    CFeature newFeature = new CFeature();
                    oriRec.LayerIndex = pelviToCtrl.CurLayerIndex;
                    oriRec.Normal = Vector3.UnitZ;
                    // With no existing outline, a new feature gets the next feature ID and is
                    // sorted after all current features. It lies flat, with normal UnitZ and zero
                    // thickness, on the current layer.
                    oriRec.GenID = ++pelviToCtrl.CurMaxFeatureID;
                    oriRec.SortedId = pelviToCtrl.Features.Count + 1;
                    oriRec.Thickness = 0.0;
                    newFeature.Shape = oriRec;
                    pelviToCtrl.Features.Add(newFeature);
                }
                pelviToCtrl.Refresh();
            }
        }

        /// <summary>
        /// 饰面B1轴右限位X方向坐标值
        /// </summary>
        public double SolidWoodRightX
        {
            get
            {
                // Each parameter property reads its ProcessParams key when present and otherwise
                // returns a fixed default, 1000 here; setters write the same key.
                return pelviToCtrl.ProcessParams.ContainsKey("SolidWoodRightX") ?
                    (double)pelviToCtrl.ProcessParams["SolidWoodRightX"] : 1000;
            }
            set
            {
                pelviToCtrl.ProcessParams["SolidWoodRightX"] = value;
            }
        }

        /// <summary>
        /// 饰面B1轴左限位X方向坐标值
        /// </summary>
        public double SolidWoodLeftX
        {
            get
            {
                return pelviToCtrl.ProcessParams.ContainsKey("SolidWoodLeftX") ?
                    (double)pelviToCtrl.ProcessParams["SolidWoodLeftX"] : 0;
            }
            set
            {
                pelviToCtrl.ProcessParams["SolidWoodLeftX"] = value;
            }
        }

        /// <summary>
        /// 饰面宽度
        /// </summary>
        public double SolidWoodWidth
        {
            get
            {
                return pelviToCtrl.ProcessParams.ContainsKey("SolidWoodWidth") ?
                    (double)pelviToCtrl.ProcessParams["SolidWoodWidth"] : 1000;
            }
            set
            {
                pelviToCtrl.ProcessParams["SolidWoodWidth"] = value;
            }
        }

        /// <summary>
        /// 送料，退料安全距离
        /// </summary>
        public float FeedLen
        {
            get
            {
                // The setter stores a float under FeedingLen, the same type the getter casts to;
                // the default is 4.
                return pelviToCtrl.ProcessParams.ContainsKey("FeedingLen") ?
                    (float)pelviToCtrl.ProcessParams["FeedingLen"] : 4;
            }
            set
            {
                pelviToCtrl.ProcessParams["FeedingLen"] = value;
            }
        }
        /// <summary>
        /// 送料，退料安全距离
        /// </summary>
        public float RetreatLen
        {
            get
            {
                // This uses its own key, RetreatingLen, with the same default of 4 as FeedLen.
                return pelviToCtrl.ProcessParams.ContainsKey("RetreatingLen") ?
                    (float)pelviToCtrl.ProcessParams["RetreatingLen"] : 4;
            }
            set
            {
                pelviToCtrl.ProcessParams["RetreatingLen"] = value;
            }
        }

        /// <summary>
        /// 最大刀具半径
        /// </summary>
        public float MaxToolRadius
        {
            get
            {
                // Defaults to 4.5 when MaxToolRadius has not been stored.
                return pelviToCtrl.ProcessParams.ContainsKey("MaxToolRadius") ?
                    (float)pelviToCtrl.ProcessParams["MaxToolRadius"] : 4.5f;
            }
            set
            {
                pelviToCtrl.ProcessParams["MaxToolRadius"] = value;
            }
        }

        #endregion
    }
}
