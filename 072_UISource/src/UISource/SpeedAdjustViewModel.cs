/*
 * Keeps one shared view model for two speed adjustment curves, FP and FF. On construction it loads
 * both models from a JSON file, keeps the defaults if nothing is read, and wraps each model's
 * points and smoothing type in a SampleData for editing. The editor command opens FpMappingDialog
 * on those SampleData objects and connects its repaint events to the page's previews while it is
 * open. It copies edits back into the models only when the dialog returns true. The save command
 * writes both models to the same file, FP first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using GalaSoft.MvvmLight.Command;
using PhoenixWood.UI;

namespace UISource
{
    public class SpeedAdjustViewModel : NotifyPropertyChangedIMPL
    {
        /// <summary>
        /// The file holds a list in which index 0 is the FP model and index 1 is the FF model, the
        /// same order SaveDatas writes.
        /// </summary>
        private const string path = "SpeedFreAdjust\\SpeedFreAdjust.json";
        private SampleData _fpSampleData;
        private SampleData _ffSampleData;

        private SpeedAdjustModel _fpMap = new SpeedAdjustModel();
        private SpeedAdjustModel _ffMap = new SpeedAdjustModel();
        private double _maxSpeed = 3000;

        private SpeedAdjustViewModel()
        {
            List<SpeedAdjustModel> _mapCollection = new List<SpeedAdjustModel>();
            _mapCollection = ConfigPath.ReadData<List<SpeedAdjustModel>>(path);
            // When ReadData returns null, the default models and their default points remain in
            // use.
            if (_mapCollection != null)
            {
                FPMap = _mapCollection[0];
                FFMap = _mapCollection[1];
            }
            // The shared maximum speed is read from the FF model alone, and SaveDatas writes the
            // same value into both models.
            MaxSpeed = FFMap.MaxSpeed;
            // SampleData copies the list, so dialog edits reach FPMap.AdjustDatas only through the
            // copy back after a true result.
            FpSampleData = new SampleData(FPMap.AdjustDatas, (FitMethod)FPMap.SmoothType);
            FfSampleData = new SampleData(FFMap.AdjustDatas, (FitMethod)FFMap.SmoothType);
        }

        /// <summary>
        /// The instance is created when the type is initialized, so Instance returns this same
        /// object each time.
        /// </summary>
        private static SpeedAdjustViewModel instance = new SpeedAdjustViewModel();
        public static SpeedAdjustViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SpeedAdjustViewModel();
                }
                return instance;
            }
        }


        public SpeedAdjustModel FPMap
        {
            get { return _fpMap; }
            set { _fpMap = value; NotifyChanged(() => FPMap); }
        }

        public SpeedAdjustModel FFMap
        {
            get { return _ffMap; }
            set { _ffMap = value; NotifyChanged(() => FFMap); }
        }

        public double MaxSpeed
        {
            get { return _maxSpeed; }
            set { 
                _maxSpeed = value; 
                NotifyChanged(() => MaxSpeed);
            }
        }

        public SampleData FpSampleData
        {
            get { return _fpSampleData; }
            set
            {
                _fpSampleData = value;
                NotifyChanged(() => FpSampleData);
            }
        }

        public SampleData FfSampleData
        {
            get { return _ffSampleData; }
            set
            {
                _ffSampleData = value;
                NotifyChanged(() => FfSampleData);
            }
        }

        /// <summary>
        /// 拟合绑定下面的定制按钮
        /// </summary>
        public ICommand FPFFEditorCommand
        {
            get
            {
                // A new command is built on each read, and its parameter must be the
                // SpeedAdjustPage whose preview curves get subscribed.
                return new RelayCommand<SpeedAdjustPage>(ShowCutFPFFEditorDialog);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveDatasCommand
        {
            get { return new RelayCommand(SaveDatas); }
        }

        private void ShowCutFPFFEditorDialog(SpeedAdjustPage page)
        {
            FpMappingDialog fpMappingDialog = new FpMappingDialog(FpSampleData, FfSampleData);
            fpMappingDialog.Owner = WindowHelper.GetOwnerWindow();
            RegisterEvents(fpMappingDialog, page);
            fpMappingDialog.ShowDialog();
            // ShowDialog blocks until the dialog closes, and because DialogResult is nullable,
            // only an explicit true writes the edits into the models.
            if (fpMappingDialog.DialogResult == true)
            {
                FPMap.AdjustDatas = FpSampleData.PointList.ToList();
                // The format-and-parse round trip leaves the enum's integer value as it is, and
                // that value is what is stored.
                FPMap.SmoothType = int.Parse(((int)FpSampleData.FitMethod).ToString("D"));
                FFMap.AdjustDatas = FfSampleData.PointList.ToList();
                FFMap.SmoothType = int.Parse(((int)FfSampleData.FitMethod).ToString("D"));
            }

            // Runs after the dialog closes whatever its result, so the page previews stop
            // receiving events from this dialog.
            UnRegisterEvents(fpMappingDialog, page);
        }

        /// <summary>
        /// 事件实现
        /// </summary>
        /// <param name="fpMappingDialog"></param>
        /// <param name="page"></param>
        private void RegisterEvents(FpMappingDialog fpMappingDialog, SpeedAdjustPage page)
        {
            // Subscribes the FP preview to the FP grid's SampleData, the FP grid and the FP
            // operator, and does the same for the FF side, so any of them triggers a redraw.
            // UnRegisterEvents must detach exactly these handlers.
            fpMappingDialog.fitGridFp.SampleData.RepaintCurveHandler += page.FitCurveFpPreview.StrikeRender;
            fpMappingDialog.fitGridFf.SampleData.RepaintCurveHandler += page.FitCurveFfPreview.StrikeRender;

            fpMappingDialog.fitGridFp.RepaintCurveHandler += page.FitCurveFpPreview.StrikeRender;
            fpMappingDialog.FpOperator.RepaintCurveHandler += page.FitCurveFpPreview.StrikeRender;
            fpMappingDialog.fitGridFf.RepaintCurveHandler += page.FitCurveFfPreview.StrikeRender;
            fpMappingDialog.FfOperator.RepaintCurveHandler += page.FitCurveFfPreview.StrikeRender;
        }
        /// <summary>
        ///编辑器关闭时，注销订阅事件
        /// </summary>
        /// <param name="fpMappingDialog">编辑器窗口</param>
        /// <param name="page">预览页面</param>
        private void UnRegisterEvents(FpMappingDialog fpMappingDialog, SpeedAdjustPage page)
        {
            fpMappingDialog.fitGridFp.SampleData.RepaintCurveHandler -= page.FitCurveFpPreview.StrikeRender;
            fpMappingDialog.fitGridFf.SampleData.RepaintCurveHandler -= page.FitCurveFfPreview.StrikeRender;

            fpMappingDialog.fitGridFp.RepaintCurveHandler -= page.FitCurveFpPreview.StrikeRender;
            fpMappingDialog.FpOperator.RepaintCurveHandler -= page.FitCurveFpPreview.StrikeRender;
            fpMappingDialog.fitGridFf.RepaintCurveHandler -= page.FitCurveFfPreview.StrikeRender;
            fpMappingDialog.FfOperator.RepaintCurveHandler -= page.FitCurveFfPreview.StrikeRender;
        }

        //保存缓存
        private void SaveDatas()
        {
            List<SpeedAdjustModel> maps = new List<SpeedAdjustModel>();
            // The single maximum speed is copied into both models just before they are serialized.
            FFMap.MaxSpeed = MaxSpeed;
            FPMap.MaxSpeed = MaxSpeed;
            maps.Add(FPMap);
            maps.Add(FFMap);
            // Only success is logged, and a false result leaves no log entry.
            bool isSuccess = ConfigPath.SaveData(path, maps);
            if (isSuccess)
            {
                Log.Information(Localizer.LS("SpeedAdjust.SaveSuccess", "速度调节数据保存成功！"), null);
            }
        }
    }
}
