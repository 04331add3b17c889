/*
 * Lets a host application take over custom diagram creation, DXF milling output and mark setting
 * through events, and holds the map control's view state, display colours and visibility switches,
 * most of them plain wrappers over backing fields. Each On... helper raises its event only when a
 * handler is attached, so with no subscriber nothing happens. A few setters do more than store:
 * assigning CurOperationMode refreshes the guide tip, and SetPictureFunc moves the picture box,
 * collapses or restores the rulers and redraws. The layer, sort and attribute dialogs read the
 * current layer and the selected features, and the attribute dialog opens an editor or a read-only
 * view depending on IsEditMode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using Obledex.Phoenix.Log;
using netDxf;
using netDxf.Entities;
using netDxf.Collections;
using Obledex.Phoenix.Framework;
using netDxf.Tables;
using Layer = netDxf.Tables.Layer;
using System.Runtime.Serialization.Formatters.Binary;
using netMapModel;
using System.Collections.Concurrent;
using Obledex.Phoenix.Localization;
using netHoleModel;
using netCore.Model;
using netModel.netHole.BasePanelHoleSlot;
using Clipper2Lib;
using netHole;
using Point = System.Drawing.Point;
using CBaseFeature = netMap.CFeature;

namespace netMap
{
    public partial class IxneNia : UserControl
    {
        #region 自定义诊断图形事件--For外部保存恢复

        /// <summary>
        /// 开启诊断自定义事件
        /// </summary>
        internal void OnCreateCustomDiagram(bool isEdit, BaseCustomDiagram customDiagram, CBasePanel panel)
        {
            // Handlers get the panel's own ParamUtil as the fourth argument. The panel must
            // therefore be non-null whenever a handler is attached, since ParamUtil is read from
            // it before the call.
            if (CreateCustomDiagram != null)
            {
                CreateCustomDiagram(isEdit, customDiagram, panel, panel.ParamUtil);
            }
        }

        #endregion

        #region 生成Dxf铣边文件--For外部保存恢复

        /// <summary>
        /// 生成铣边文件
        /// </summary>
        internal void OnCreateDxfMilling(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            // Unlike the custom diagram event, the caller supplies the parameter object here, and
            // it is passed through unchanged to every handler.
            if (CreateDxfMilling != null)
            {
                CreateDxfMilling(panel, paramStation);
            }
        }

        /// <summary>
        /// Raised by OnCreateDxfMilling; the handler, not this control, decides how the milling
        /// file is produced.
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> CreateDxfMilling;

        #endregion

        #region 标记设置事件--For外部保存恢复

        /// <summary>
        /// Same pattern as OnCreateDxfMilling: with no subscriber the call does nothing, so callers
        /// need no check of their own.
        /// </summary>
        internal void OnMarkSetting(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            if (MarkSetting != null)
            {
                MarkSetting(panel, paramStation);
            }
        }

        public event Action<CBasePanel, GlobalProcessParamUtil> MarkSetting;

        #endregion


        public double G_OriginMaterialWidth { get; set; }

        public double G_OriginMaterialHeight { get; set; }

        public bool G_FirstPointAsZero { get; set; }


        public bool G_IsPillarTwistCarve { get; set; }

        #region  private变量

        /// <summary>
        /// 缩放比例
        /// </summary>
        public float Zoom { get; set; }

        /// <summary>
        /// 中心点X
        /// </summary>
        public float CenterX { get; set; }

        /// <summary>
        /// 中心点Y
        /// </summary>
        public float CenterY { get; set; }

        /// <summary>
        /// 中心点Z
        /// </summary>
        public float CenterZ { get; set; }

        /// <summary>
        /// 地图宽度
        /// </summary>
        public float MapWidth { get; set; }

        /// <summary>
        /// 地图高度
        /// </summary>
        public float MapHeight { get; set; }

        /// <summary>
        /// Read-only alias of Zoom; setting Zoom changes this value as well.
        /// </summary>
        public float MapScale => Zoom;

        /// <summary>
        /// Reads and writes go through CurLayer, not through _CurLayerIndex. CurLayerName and the
        /// layer dialogs use _CurLayerIndex instead.
        /// </summary>
        public int CurLayerIndex
        {
            get { return CurLayer; }
            set { CurLayer = value; }
        }

        /// <summary>
        /// Indexes _Layers with _CurLayerIndex, so reading this while the index is outside the
        /// layer collection fails.
        /// </summary>
        public string CurLayerName => _Layers[_CurLayerIndex].LayerName;

        public ViewModeFlags CurViewMode
        {
            get { return _CurViewMode; }
            set { _CurViewMode = value; }
        }

        /// <summary>
        /// The setter calls DoSetGuideTip on every assignment, even when the new mode equals the
        /// old one, so the guide tip always follows the mode.
        /// </summary>
        public OperationModeFlags CurOperationMode
        {
            get
            {
                return _CurOperationMode;
            }
            set
            {
                _CurOperationMode = value;
                DoSetGuideTip();
            }
        }


        public FeaturePresentationTyleFlags CurPresentationMode { get { return curPresentationMode; } set { curPresentationMode = value; } }

        /// <summary>
        /// 需要和厂家的截屏功能兼容
        /// </summary>
        public bool SetPictureFunc
        {
            // Write-only switch. True hides the rulers and puts the view in Normal mode, false
            // brings the rulers back, and both redraw at once.
            set
            {
                if (value)
                {
                    // With the rulers at zero size, the picture box moves to the control's origin
                    // so it is not left offset. The cursor and operation mode are also reset to
                    // their defaults.
                    pictureBox.Location = new Point(0, 0);
                    pictureBox.Cursor = DefaultCursor;
                    rulerHControl.Height = 0;
                    rulerVControl.Width = 0;
                    CurOperationMode = OperationModeFlags.Normal;
                    pictureBox.Refresh();
                }
                else
                {
                    // Going back moves the picture box to (17,17) and sizes both rulers from
                    // _BackRulerHeight. The operation mode forced to Normal by the true branch is
                    // not restored here.
                    pictureBox.Location = new Point(17, 17);
                    rulerHControl.Height = _BackRulerHeight;
                    rulerVControl.Width = _BackRulerHeight;
                    pictureBox.Refresh();
                }
            }
        }

        public int CenterSizeX { get; set; }

        public int CenterSizeY { get; set; }

        public int ViewNavSizeX { get; set; }

        public int ViewNavSizeY { get; set; }

        public CRectangle Extent { get; }

         /// <summary>
         /// Starts as true, so deleting assist features is allowed until a caller turns it off.
         /// </summary>
         public bool EnableDelAssistFeatures { get; set; } = true;

        #endregion

        #region PointF private变量

        /// <summary>
        /// 画多边形时的起始点
        /// </summary>
        public PointF StartPoint { get; set; }

        /// <summary>
        /// 画多边形时的起始点
        /// </summary>
        public Vector3 StartPointV { get; set; } = Vector3.Zero;

        /// <summary>
        /// 最后点击点
        /// </summary>
        public PointF LastPoint { get; set; }

        /// <summary>
        /// 亦点点击点
        /// </summary>
        public PointF MovePointF { get; set; }

        public Vector3 MovePointV { get; set; } = Vector3.Zero;

        public double MoveAngle { get; set; }

        public double CurX { get; internal set; }

        public double CurY { get; internal set; }

        public double CurZ { get; internal set; }

        public int CurMaxFeatureID { get; set; }

        /// <summary>
        /// The default is worked out once, when the control is created, by passing 10 to
        /// DisplayUtil.ZoomToUnitX. Later zoom changes do not update it.
        /// </summary>
        public double OpenDxfTolerance { get; set; } =DisplayUtil.ZoomToUnitX(10);

        public Quadrant CurQuadrant { get; set; }

        public string SubPanelWorkCoorForDoorShow { get; set; }

        public int SubPanelQuadrantForDoorShow { get; set; }

        #endregion

        #region 1.3.4 double private 变量

        public double CoorAngle { get; set; } = 0;
        /// <summary>
        /// Typed as object and starts as a boxed int 0, so readers must cast it to the type they
        /// expect.
        /// </summary>
        public object CurrentChanel { get; set; } = 0;

        #endregion

        #region 显示样式

        /// <summary>
        /// 是否显示工具栏
        /// </summary>
        public bool ShowToolBar { get { return showToolBar; } set { showToolBar = value; } }

        /// <summary>
        /// 标尺高度
        /// </summary>
        public int RulerHeight { get; set; }

        /// <summary>
        /// 标尺刻度高度
        /// </summary>
        public int RulerScaleHeight { get; set; }

        /// <summary>
        /// 背景颜色
        /// </summary>
        public Color MapBackColor { get { return mapBackColor; } set { mapBackColor = value; } }

        /// <summary>
        /// 网格颜色
        /// </summary>
        public Color NetGridColor { get { return netGridColor; } set { netGridColor = value; } }

        /// <summary>
        /// 原始坐标轴颜色
        /// </summary>
        public Color OriginAxiesColor { get { return originAxiesColor; } set { originAxiesColor = value; } }

        /// <summary>
        /// View坐标轴颜色
        /// </summary>
        public Color ViewAxiesColor { get { return viewAxiesColor; } set { viewAxiesColor = value; } }

        public Color SimuG00Color { get { return simuG00Color; } set { simuG00Color = value; } }

        public Color SimuG01Color { get { return simuG01Color; } set { simuG01Color = value; } }

        public Color SimuG02Color { get { return simuG02Color; } set { simuG02Color = value; } }

        public Color SimuG03Color { get { return simuG03Color; } set { simuG03Color = value; } }

        /// <summary>
        /// 加工顺序颜色
        /// </summary>
        public Color ProcessOrderColor { get { return processOrderColor; } set { processOrderColor = value; } }

        /// <summary>
        /// 加工方向颜色
        /// </summary>
        public Color ProcessDirColor { get { return processDirColor; } set { processDirColor = value; } }

        public Color GeoAnnotationColor { get { return geoAnnotationColor; } set { geoAnnotationColor = value; } }

        /// <summary>
        /// 标尺背景颜色
        /// </summary>
        public Color RulerBackColor { get { return rulerBackColor; } set { rulerBackColor = value; } }

        /// <summary>
        /// 标尺刻度颜色
        /// </summary>
        public Color RulerScaleColor { get { return rulerScaleColor; } set { rulerScaleColor = value; } }

        public Color ScalpelLineColor { get { return scalpelLineColor; } set { scalpelLineColor = value; } }

        #endregion

        #region 1.3.5 bool private 变量

        /// <summary>
        /// True in the designer or when the Phoenix licence is valid. ShowAttributeDialog uses it
        /// to pick between the editing dialog and the read-only view.
        /// </summary>
        private bool IsEditMode { get { return DesignMode || PhoenixApplication.IsLicenseValid; } }

        /// <summary>
        /// 是否显示View坐标轴
        /// </summary>
        public bool ShowViewAxies { get { return showViewAxies; } set { showViewAxies = value; } }

        /// <summary>
        /// 是否显示原始坐标轴
        /// </summary>
        public bool ShowOriginAxies { get { return showOriginAxies; } set { showOriginAxies = value; } }

        /// <summary>
        /// 是否显示标尺
        /// </summary>
        public bool ShowRuler { get { return showRuler; } set { showRuler = value; } }

        /// <summary>
        /// 是否显示视图导航
        /// </summary>
        public bool ShowViewNav { get { return showViewNav; } set { showViewNav = value; } }

        /// <summary>
        /// 是否显示压板
        /// </summary>
        public bool ShowDoorPress { get { return showDoorPress; } set { showDoorPress = value; } }

        /// <summary>
        /// 是否在线显示小人
        /// </summary>
        public bool ShowPawInMap { get { return showPawInMap; } set { showPawInMap = value; } }

        /// <summary>
        /// 是否显示旋转方式
        /// </summary>
        public bool ShowRotateType { get { return showRotateType; } set { showRotateType = value; } }

        /// <summary>
        /// 是否显示网格
        /// </summary>
        public bool ShowNetGrid { get { return showNetGrid; } set { showNetGrid = value; } }

        /// <summary>
        /// 是否可以删除
        /// </summary>
        public bool CanDelete { get { return canDelete; } set { canDelete = value; } }

        /// <summary>
        /// 是否显示文字符号
        /// </summary>
        public bool ShowText { get { return showText; } set { showText = value; } }

        #endregion

        #region 1.3.6 color private 变量

        /// <summary>
        /// 标尺透明颜色值
        /// </summary>
        public short RulerTransparency
        {
            get { return _RulerColor; }
            set { _RulerColor = value; }
        }

        public short GeoTransparency
        {
            get { return _GeoColor; }
            set { _GeoColor = value; }
        }

        public bool IsShowOldLayerDialog { get { return isShowOldLayerDialog; } set { isShowOldLayerDialog = value; } }

        public bool IsShowOldAttributeDialog { get { return isShowOldAttributeDialog; } set { isShowOldAttributeDialog = value; } }

        #endregion

        #region 1.4 return menu change

        #region Menu II

        #region layer

        /// <summary>
        /// IsShowOldLayerDialog picks which dialog to use. Both start on _CurLayerIndex and write
        /// the chosen index back only when the user confirms with OK.
        /// </summary>
        public void ShowLayerDialog()
        {
            if (!IsShowOldLayerDialog)
            {
                // The constructor flag turns the add/delete layer functions on or off, and
                // CanDelete is copied from CanDeleteLayer.
                LayerDialog dialog = new LayerDialog(IsShowLayerAddDeleteFunc);
                dialog.setDatasource(_Layers);
                dialog.setSelectRows(this._CurLayerIndex);
                dialog.CanDelete = CanDeleteLayer;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this._CurLayerIndex = dialog.SelectRows;
                    // After the newer dialog, layers are refilled and the view redrawn, because
                    // the user may have added or removed layers.
                    FillLayers();
                    pictureBox.Refresh();
                }
            }
            else
            {
                // The older dialog path only updates the index; it neither refills the layers nor
                // redraws.
                LayerDlg dlgLayer = new LayerDlg(_Layers);
                dlgLayer.SelectedIndex = this._CurLayerIndex;
                if (dlgLayer.ShowDialog() == DialogResult.OK)
                {
                    this._CurLayerIndex = dlgLayer.SelectedIndex;
                }
            }

        }

        /// <summary>
        /// Opens the sort dialog for the features of the engineering layer and hands it this map.
        /// </summary>
        public void ShowSortDialog()
        {

            SortDialog sortDlg = new SortDialog(this.EngineeringLayerGet().Features, this.EngineeringLayerGet().LayerName);
            sortDlg.Map = this;
            // FeatureArray is cleared before the dialog opens. Show is modeless, so this method
            // returns while the dialog is still open.
            this.FeatureArray = null;
            sortDlg.Show();
        }

        public bool IsShowLayerAddDeleteFunc { get { return isShowLayerAddDeleteFunc; } set { isShowLayerAddDeleteFunc = value; } }

        #endregion

        #region attribute

        /// <summary>
        /// Edit mode gathers the kernel UUIDs of every selected feature and opens the attribute
        /// editor. Otherwise the stored attribute of one selected feature is shown read-only.
        /// </summary>
        public void ShowAttributeDialog()
        {
            if (IsEditMode)
            {
                if (this._SelectedFeatures.Count > 0)
                {
                    //获取内核uuid列表
                    List<string> uuidList = new List<string>();
                    // Every selected feature must cast to a basic feature. The first one that
                    // fails shows a message and stops the whole operation, so the dialog is never
                    // opened for a mixed selection.
                    foreach (var pair in this._SelectedFeatures)
                    {
                        CBaseFeature feature = pair.Value;

                        netModel.netNfx.CBasicFeature basicFeature = feature.CastToBasicFeature();
                        if (null != basicFeature)
                        {
                            uuidList.Add(basicFeature.BkNfxVar_UUID);
                        }
                        else
                        {
                            MessageService.ShowCore("Only Basic features is enable to set");
                            return;
                        }
                    }




                    // Built only after every feature passes the check, with the saved dialog
                    // settings and a callback for saving them.
                    WHAttributeDialog attDlg = new WHAttributeDialog(this, AttributeDialogSavedSettings, this.SaveAttributeDialogSettings);

                    IAttribute curAttributeInfo = null;

                    CBaseLayer curlayer = this.EngineeringLayerGet();
                    // Initial attribute values come from the feature whose name matches the first
                    // UUID in the list. If the layer is empty, or no feature matches,
                    // curAttributeInfo stays null.
                    if (curlayer != null && curlayer.Features.Count > 0)
                    {
                        var tempfeature = curlayer.GetFeatureByName(uuidList[0]);
                        if (tempfeature != null)
                        {
                            if (tempfeature.CastToBasicFeature() != null)
                            {
                                curAttributeInfo = tempfeature.CastToBasicFeature().GetAttributeInfo();
                            }
                        }
                    }

                    //添加属性编辑的回调函数

                    attDlg.TextCodeSetting = this.TextAnnotationCodeSetting;
                    // The text and public-attribute code callbacks are attached before SetSource,
                    // so the dialog has them from the start.
                    attDlg.AttributesCodeSetting = this.PublicAttributesCodeSetting;
                    attDlg.SetSource(curlayer.Features, curAttributeInfo, uuidList);
                    // An exception thrown while the modal dialog runs is shown as a message
                    // instead of being passed to the caller.
                    try
                    {
                        attDlg.ShowDialog();
                    }
                    catch (Exception e)
                    {
                        MessageService.ShowCore("Error: " + e.Message);
                    }
                }
                else
                {
                    MessageService.ShowCore("Please select certain feature first.");
                }
            }
            else
            {
                //显示属性
                string content = "N/A";
                // Only the first entry of _SelectedFeatures is looked at, because the loop breaks
                // after one pass. If that entry is not a basic feature, the text stays "N/A" even
                // when other selected features could be shown.
                if (this._SelectedFeatures.Count > 0)
                {
                    foreach (var item in this._SelectedFeatures)
                    {
                        if (item.Value.CastToBasicFeature() != null)
                        {
                            content = item.Value.CastToBasicFeature().BkNfxVar_Attribute.ToString();
                        }
                        break;
                    }
                    // The read-only form opens modally at the current mouse position rather than
                    // centred.
                    AttributeForm form = new AttributeForm(content);
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = Control.MousePosition;
                    form.ShowDialog();
                }
                else
                {
                    // With nothing selected, neither branch opens a form; only this prompt
                    // appears.
                    MessageService.ShowCore("Please select certain feature first.");

                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
