using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using netDxf;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 宿主 (the solid-wood matrix control) 设置的显示开关、快捷键、辅助要素与加工轨迹
    /// </summary>
    public partial class IxneNia
    {
        #region 功能显示开关
        /// <summary>
        /// 是否显示点绘制功能
        /// </summary>
        public bool IsShowPointFunc { get; set; } = true;

        /// <summary>
        /// 是否显示直线绘制功能
        /// </summary>
        public bool IsShowLineFunc { get; set; } = true;

        /// <summary>
        /// 是否显示圆弧绘制功能
        /// </summary>
        public bool IsShowArcFunc { get; set; } = true;

        /// <summary>
        /// 是否显示椭圆弧绘制功能
        /// </summary>
        public bool IsShowEllipseArcFunc { get; set; } = true;

        /// <summary>
        /// 后退前进按钮是否显示
        /// </summary>
        public bool IsShowGeoEditUndoRedoFunc
        {
            get { return isShowGeoEditUndoRedoFunc; }
            set { isShowGeoEditUndoRedoFunc = value; }
        }

        /// <summary>
        /// 是否显示测距功能
        /// </summary>
        public bool IsShowDistanceFunc { get; set; } = true;

        /// <summary>
        /// 是否显示加工顺序功能
        /// </summary>
        public bool IsShowProcessOrderFunc { get; set; } = true;

        /// <summary>
        /// 是否显示加工方向功能
        /// </summary>
        public bool IsShowProcessDirFunc { get; set; } = true;

        /// <summary>
        /// 是否显示倒圆角功能
        /// </summary>
        public bool IsShowFilletFunc { get; set; } = true;

        /// <summary>
        /// 是否显示全部视图功能
        /// </summary>
        public bool IsShowAllViewFunc { get; set; } = true;

        /// <summary>
        /// 是否显示多段线圆弧功能
        /// </summary>
        public bool IsShowLwPolylineArcFunc { get; set; } = true;

        /// <summary>
        /// 是否显示轨迹功能
        /// </summary>
        public bool IsShowTraceFunc { get; set; } = true;

        /// <summary>
        /// 是否显示复制功能
        /// </summary>
        public bool IsShowFeatureCopyFunc { get; set; } = true;

        /// <summary>
        /// 是否显示原始的工具栏
        /// </summary>
        public bool IsShowOriginalToolBarFunc { get; set; } = true;

        /// <summary>
        /// 是否显示原始的状态栏
        /// </summary>
        public bool IsShowOriginalStatusBarFunc
        {
            get { return isShowOriginalStatusBarFunc; }
            set
            {
                isShowOriginalStatusBarFunc = value;
                if (panel_Staus != null)
                    panel_Staus.Visible = value;
            }
        }

        /// <summary>
        /// 是否显示一键优化
        /// </summary>
        public bool IsShowOneClickOptimization { get; set; }

        /// <summary>
        /// 是否显示裁切或自动添加引线
        /// </summary>
        public bool IsShowAutoAddLeadLine { get; set; }

        /// <summary>
        /// 是否显示钻孔识别
        /// </summary>
        public bool IsShowDrillIdentify { get; set; }

        /// <summary>
        /// 显示加工顺序
        /// </summary>
        public bool ShowProcessOrder
        {
            get { return showProcessOrder; }
            set
            {
                showProcessOrder = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 是否显示仿单丝 (实木加工轨迹)
        /// </summary>
        public bool ShowSWTraceFunc
        {
            get { return showSWTraceFunc; }
            set { showSWTraceFunc = value; }
        }
        #endregion

        #region 快捷键
        /// <summary>
        /// 对象捕捉快捷键
        /// </summary>
        public Keys SnapShortKey
        {
            get { return snapShortKey; }
            set { snapShortKey = value; }
        }

        /// <summary>
        /// 正交模式快捷键
        /// </summary>
        public Keys OrthoShortKey
        {
            get { return orthoShortKey; }
            set { orthoShortKey = value; }
        }

        /// <summary>
        /// 目标追踪快捷键
        /// </summary>
        public Keys AutoTrackKey
        {
            get { return autoTrackKey; }
            set { autoTrackKey = value; }
        }

        /// <summary>
        /// 动态辅助快捷键
        /// </summary>
        public Keys DynamicAssistKey
        {
            get { return dynamicAssistKey; }
            set { dynamicAssistKey = value; }
        }
        #endregion

        /// <summary>
        /// 辅助要素 (实木图形转换时画出的原点、路径、进退刀点; EnableDelAssistFeatures 时可删)
        /// </summary>
        public List<CFeature> AssistFeatures { get; } = new List<CFeature>();

        /// <summary>
        ///  实木开料类型 (图形转换的当前步骤: 选路径、进刀点、退刀点 ...)
        /// </summary>
        public SolidWoodCuttingTypeFlags SWCuttingMode
        {
            get { return solidWoodCuttingType; }
            set { solidWoodCuttingType = value; }
        }

        /// <summary>
        /// 当前文件所在的文件夹
        /// </summary>
        public string CurFileDir
        {
            get { return string.IsNullOrEmpty(CurFileName) ? string.Empty : Path.GetDirectoryName(CurFileName); }
        }

        #region 加工轨迹
        /// <summary>
        /// 清除加工轨迹
        /// </summary>
        public void ClearTrackPt()
        {
            SWTrackPts.Clear();
            TrackCurPtV = Vector3.Zero;
            TrackCurU = 0;
            PushUDis = 0;
            Invalidate();
        }

        /// <summary>
        /// 加入一个加工轨迹点: 刀具当前位置 (工件坐标), U 向顶推距离与 U 轴坐标。只记自动加工的轨迹时, 通道不在
        /// "Auto" 方式下只更新当前位置, 不记入轨迹; 与上一点相同的点不重复记。
        /// </summary>
        public void AddTrackPt(Vector3 pt, double pushDis, bool onlyAutoTrace, string mode, double u, MachiningType machiningType)
        {
            TrackCurPtV = pt;
            TrackCurU = u;
            PushUDis = pushDis;
            if (onlyAutoTrace && mode != "Auto")
                return;
            if (SWTrackPts.Count > 0 && SWTrackPts[SWTrackPts.Count - 1].Equals(pt))
                return;
            SWTrackPts.Add(pt);
            if (showSWTraceFunc)
                Invalidate();
        }
        #endregion
    }
}
