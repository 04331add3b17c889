/*
 * A WPF window for editing paired Z1/Z2 positions of a double-Z solid-wood setup. Its grid starts
 * from the two comma-separated strings given to the constructor. The generate button replaces the
 * rows with positions computed from PlaneThickness and an odd ProcessLayer. OK checks the spacing
 * of every row except the last, then writes the rows back into Z1CoordinatesString and
 * Z2CoordinatesString. After that it raises SolidWoodDoubleZParamChanged and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace MatrixControl
{
    public partial class SWDoubleZSetting : Window
    {
        /// <summary>
        /// 工件厚度
        /// </summary>
        private double planeThickness;
        /// <summary>
        /// 加工层数
        /// </summary>
        private int processLayer = 1;
        /// <summary>
        /// Z轴上抬位置
        /// </summary>
        private double z2SaftHeight = -1;
        /// <summary>
        /// 穿透量
        /// </summary>
        private double penetrationDistance = 5;
        /// <summary>
        /// Z1和Z2之间允许的最小距离
        /// </summary>
        private double minDistanceBetweenZ1andZ2 = 2;
        /// <summary>
        /// Z1和Z2主轴坐标值
        /// </summary>
        private ObservableCollection<ZCoordinateData> zCoordinateDatas = new ObservableCollection<ZCoordinateData>();

        /// <summary>
        /// The grid is filled from the saved strings rather than from a fresh calculation, so
        /// stored positions appear unchanged until the generate button is pressed.
        /// </summary>
        public SWDoubleZSetting(double planeThickness, int processLayer, string z1CoordinatesString, string z2CoordinatesString)
        {
            InitializeComponent();
            this.PlaneThickness = planeThickness;
            this.ProcessLayer = processLayer;
            // With this DataContext, the panel's bindings read the window's public properties.
            // These properties raise no change notifications, so they are set before binding.
            this.stackPanelParam.DataContext = this;
            ZCoordinateDatas = GetDoubleZPositionData(z1CoordinatesString, z2CoordinatesString);
            // The grid is bound to one collection instance, so every later replacement of
            // ZCoordinateDatas must set this DataContext again, as SetDataGridData does.
            this.dataGridDoubleZPosition.DataContext = this.ZCoordinateDatas;
        }

        // 定义 SolidWoodDoubleZParamChangedHandler 的委托
        public delegate void SolidWoodDoubleZParamChangedHandler();
        // 定义 SolidWoodDoubleZParamChanged 事件
        public event SolidWoodDoubleZParamChangedHandler SolidWoodDoubleZParamChanged;
        // 触发 SolidWoodDoubleZParamChanged 事件
        internal void OnSolidWoodDoubleZParamChanged()
        {
            // Handlers run synchronously while the window is still open; BtnOK_Click closes it
            // only after they return.
            if (SolidWoodDoubleZParamChanged != null)
                SolidWoodDoubleZParamChanged();
        }
        public double PlaneThickness {
            get => planeThickness; set => planeThickness = value; }
        public int ProcessLayer {
            get => processLayer;  set => processLayer = value;}
        public double Z2SaftHeight {
            get => z2SaftHeight; set => z2SaftHeight = value; }
        public double PenetrationDistance {
            get => penetrationDistance; set => penetrationDistance = value; }
        public double MinDistanceBetweenZ1andZ2 {
            get => minDistanceBetweenZ1andZ2; set => minDistanceBetweenZ1andZ2 = value; }
        public ObservableCollection<ZCoordinateData> ZCoordinateDatas {
            get => zCoordinateDatas; set => zCoordinateDatas = value; }

        /// <summary>
        /// 生成Z1和Z2主轴坐标值
        /// </summary>
        /// <param name="z1CoordinatesString"></param>
        /// <param name="z2CoordinatesString"></param>
        /// <returns></returns>
        public ObservableCollection<ZCoordinateData> GetDoubleZPositionData(string z1CoordinatesString, string z2CoordinatesString)
        {
            ObservableCollection<ZCoordinateData> zCoordinateDatas = new ObservableCollection<ZCoordinateData>();

            // Either string being empty yields an empty grid; Equals is called on both arguments,
            // so neither may be null.
            if (z1CoordinatesString.Equals(string.Empty) || z2CoordinatesString.Equals(string.Empty))
            {
                return zCoordinateDatas;
            }
            else
            {
                char[] oldStr = { ',' };
                string[] z1Positions = z1CoordinatesString.Split(oldStr);
                string[] z2Positions = z2CoordinatesString.Split(oldStr);
                if (z1Positions.Length != z2Positions.Length)
                {
                    return zCoordinateDatas;
                }
                else
                {
                    for (int i = 0; i < z1Positions.Length; i++)
                    {
                        var zCoordinateData = new ZCoordinateData(i + 1, Convert.ToDouble(z1Positions[i]), Convert.ToDouble(z2Positions[i]));
                        zCoordinateDatas.Add(zCoordinateData);
                    }

                    return zCoordinateDatas;
                }
            }
        }

        /// <summary>
        /// 获取加工参数
        /// </summary>
        private void GetProcessParameter()
        {
            this.PlaneThickness = Convert.ToDouble(this.textBoxPlaneThickness.Text);
            this.ProcessLayer = Convert.ToInt32(this.textBoxProcessLayerNumber.Text);
        }

        /// <summary>
        /// 设置dataGrid数据
        /// </summary>
        private void SetDataGridData()
        {
            this.ZCoordinateDatas = CalculatePositionData();
            this.dataGridDoubleZPosition.DataContext = this.ZCoordinateDatas;
        }

        /// <summary>
        /// 计算Z1和Z2坐标
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<ZCoordinateData> CalculatePositionData()
        {
            ObservableCollection<ZCoordinateData> zCoordinateDatas = new ObservableCollection<ZCoordinateData>();
            // An even count, including 0, logs a warning and returns no rows; a negative odd count
            // matches neither branch below and also returns no rows.
            if (ProcessLayer % 2 == 0)
            {
                Log.Warning(Localizer.LS("Matrix.UI.MachiningLayerSingleCheck", "加工层数必须为奇数，请检查。"));
                return zCoordinateDatas;
            }
            if (ProcessLayer == 1)
            {
                // One layer needs a single row: Z1 at -PenetrationDistance (-5 by default) and Z2
                // at Z2SaftHeight (-1 by default).
                ZCoordinateData zCoordinateData = new ZCoordinateData(1, -this.PenetrationDistance, this.Z2SaftHeight);
                zCoordinateDatas.Add(zCoordinateData);
            }
            else if (ProcessLayer > 1)
            {
                // The ProcessLayer - 1 planes between layers split the thickness into equal slices
                // and are stored as negative depths; thickness 30 with 3 layers gives -10 and -20.
                double[] positions = new double[ProcessLayer - 1];
                for (int i = 0; i < positions.Length; i++)
                {
                    positions[i] = -(PlaneThickness / (1.0 * ProcessLayer)) * (i + 1);
                }

                // Row i takes the i-th plane from the top as Z2 and the mirrored plane from the
                // bottom, negated, as Z1, covering half the planes. With thickness 50 and 5 layers
                // the planes are -10 to -40, giving rows (40, -10) and (30, -20).
                for (int i = 0; i < positions.Length / 2; i++)
                {
                    ZCoordinateData zCoordinateData = new ZCoordinateData(i + 1, -positions[positions.Length - 1 - i], positions[i]);
                    zCoordinateDatas.Add(zCoordinateData);
                }

                // The last row sets Z1 to the negated middle plane minus PenetrationDistance and
                // Z2 to Z2SaftHeight. With thickness 50 and 5 layers the middle plane is -20,
                // giving Z1 20 - 5 = 15 and Z2 -1.
                zCoordinateDatas.Add(new ZCoordinateData(zCoordinateDatas.Count + 1, -positions[positions.Length / 2 - 1] - this.PenetrationDistance, this.Z2SaftHeight));
            }
            return zCoordinateDatas;
        }

        /// <summary>
        /// 转换为字符串数据
        /// </summary>
        /// <param name="zCoordinateData"></param>
        private void ConvertPositionData(ObservableCollection<ZCoordinateData> zCoordinateData)
        {
            // Rows are written in collection order and the index column is not stored, so
            // GetDoubleZPositionData renumbers them from 1 when reading them back.
            string[] z1 = new string[zCoordinateData.Count];
            string[] z2 = new string[zCoordinateData.Count];
            for (int i = 0; i < zCoordinateData.Count; i++)
            {
                // Values are rounded to four decimals and formatted with the current culture; for
                // example, 33.333333 becomes 33.3333.
                z1[i] = Math.Round(zCoordinateData[i].Z1Position, 4).ToString();
                z2[i] = Math.Round(zCoordinateData[i].Z2Position, 4).ToString();
            }

            Z1CoordinatesString = string.Join(",", z1);
            Z2CoordinatesString = string.Join(",", z2);
        }

        /// <summary>
        /// These stay empty until OK passes its check.
        /// </summary>
        public string Z1CoordinatesString = string.Empty;
        public string Z2CoordinatesString = string.Empty;

        private void BtnGenerateParam_Click(object sender, RoutedEventArgs e)
        {
            // Replaces every grid row with freshly calculated positions, discarding any edits made
            // in the grid.
            SetDataGridData();
        }

        /// <summary>
        /// 单击确定按钮时检查坐标数据，数据正常则保存为字符串并关闭双Z设置窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            bool hasWarning = false;

            // The last row is not checked: its Z2 is the lift position, which the NC moves to in
            // machine coordinates (G53) before Z1, so it is no depth paired with Z1.
            for (int i = 0; i < ZCoordinateDatas.Count - 1; i++)
            {
                // Each checked row needs Z1 + Z2 to be at least MinDistanceBetweenZ1andZ2 (2 by
                // default). Z1 20 with Z2 -10 sums to 10 and passes; Z1 5 with Z2 -4 sums to 1 and
                // fails. A warning is logged for each failing row.
                if (ZCoordinateDatas[i].Z1Position + ZCoordinateDatas[i].Z2Position < MinDistanceBetweenZ1andZ2)
                {
                    hasWarning = true;
                    Log.Warning(Localizer.LS("Matrix.UI.CheckPositionData", "请检查数据，确保能正常加工。"));
                }
            }

            // On any failure the window stays open with nothing stored. Otherwise the strings are
            // stored before the event is raised, so handlers read the new values.
            if (!hasWarning)
            {
                ConvertPositionData(this.ZCoordinateDatas);
                OnSolidWoodDoubleZParamChanged();
                Close();
            }
        }
    }
}
