using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace SystemFunction
{
    /// <summary>
    /// The straightness (flatness) compensation tables, one per moving axis, with a coefficient per axis. They are
    /// kept in an XML file (the machine's straightnesserr.xml, or an exported copy):
    /// <code>
    /// &lt;StraightnessErr&gt;
    ///   &lt;Axis Name="X" Coefficient="1"&gt;
    ///     &lt;Point ID="1" Pos="0"&gt;&lt;Com Axis="Y" Positive="0.01" Negative="-0.01" /&gt;...&lt;/Point&gt;
    ///   &lt;/Axis&gt;
    /// &lt;/StraightnessErr&gt;
    /// </code>
    /// </summary>
    public class FlatnessCompensationViewModel : INotifyPropertyChanged
    {
        private static FlatnessCompensationViewModel instance;
        private string selectedAxis;
        private double coefficient = 1;

        public static FlatnessCompensationViewModel Instance
        {
            get { return instance ?? (instance = new FlatnessCompensationViewModel()); }
        }

        private FlatnessCompensationViewModel()
        {
            var axes = ((dynamic)Phoenix.G).Axes;
            for (int i = 0; i < (int)axes.Length; i++)
            {
                string name = axes[i].Name;
                AxesList.Add(name);
                FlatnessDatas[name] = new ObservableCollection<FlatnessData>();
                Coefficients[name] = 1;
            }
            selectedAxis = AxesList.FirstOrDefault();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The axis names (each can be the moving axis of a table).</summary>
        public List<string> AxesList { get; } = new List<string>();

        /// <summary>The moving axis whose table is shown.</summary>
        public string SelectedAxis
        {
            get { return selectedAxis; }
            set
            {
                if (selectedAxis == value) return;
                selectedAxis = value;
                OnPropertyChanged("SelectedAxis");
            }
        }

        /// <summary>The table of each moving axis.</summary>
        public Dictionary<string, ObservableCollection<FlatnessData>> FlatnessDatas { get; } = new Dictionary<string, ObservableCollection<FlatnessData>>();

        /// <summary>The coefficient of each moving axis's table.</summary>
        public Dictionary<string, double> Coefficients { get; } = new Dictionary<string, double>();

        /// <summary>The shown coefficient, that of the selected axis (setting it changes that axis's).</summary>
        public double Coefficient
        {
            get { return coefficient; }
            set
            {
                coefficient = value;
                if (selectedAxis != null) Coefficients[selectedAxis] = value;
                OnPropertyChanged("Coefficient");
            }
        }

        /// <summary>
        /// A table can be written only when no two rows of one axis have the same position (each position has
        /// one compensation); the first conflict is logged.
        /// </summary>
        public bool CheckData(Dictionary<string, ObservableCollection<FlatnessData>> datas)
        {
            foreach (var table in datas)
            {
                var twice = table.Value.GroupBy(d => d.MoveAxisPos).FirstOrDefault(g => g.Count() > 1);
                if (twice != null)
                {
                    Log.Warning(string.Format(Localizer.LS("Flatness.SamePosition", "{0}轴补偿表中移动坐标{1}重复。"), table.Key, twice.Key));
                    return false;
                }
            }
            return true;
        }

        /// <summary>Sorts a table by position and numbers its rows 1..n.</summary>
        public void UpSort(ObservableCollection<FlatnessData> datas)
        {
            var sorted = datas.OrderBy(d => d.MoveAxisPos).ThenBy(d => d.ID).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                datas.Move(datas.IndexOf(sorted[i]), i);
                sorted[i].ID = i + 1;
            }
        }

        /// <summary>
        /// Adds a row to the selected axis's table one step on: the position continues the spacing of the last two
        /// rows (0 for the first row, the last position again after a single row), the errors start at 0.
        /// </summary>
        public void IncAddData()
        {
            if (selectedAxis == null) return;
            var datas = FlatnessDatas[selectedAxis];
            var row = new FlatnessData();
            row.ID = datas.Count == 0 ? 1 : datas.Max(d => d.ID) + 1;
            if (datas.Count >= 2)
            {
                var last = datas[datas.Count - 1].MoveAxisPos;
                row.MoveAxisPos = last + (last - datas[datas.Count - 2].MoveAxisPos);
            }
            else if (datas.Count == 1)
            {
                row.MoveAxisPos = datas[0].MoveAxisPos;
            }
            foreach (var axis in AxesList.Where(a => a != selectedAxis))
            {
                row.PositiveComs[axis] = 0;
                row.NegativeComs[axis] = 0;
            }
            datas.Add(row);
        }

        /// <summary>Replaces the tables and coefficients of the axes the file holds; false when it can't be read.</summary>
        public bool ImportFile(string path)
        {
            try
            {
                var root = XElement.Load(path);
                if (root.Name != "StraightnessErr") return false;
                foreach (var axisElement in root.Elements("Axis"))
                {
                    var axis = (string)axisElement.Attribute("Name");
                    if (axis == null || !FlatnessDatas.ContainsKey(axis)) continue;
                    Coefficients[axis] = (double?)axisElement.Attribute("Coefficient") ?? 1;
                    var datas = FlatnessDatas[axis];
                    datas.Clear();
                    foreach (var point in axisElement.Elements("Point"))
                    {
                        var row = new FlatnessData();
                        row.ID = (int)point.Attribute("ID");
                        row.MoveAxisPos = (double)point.Attribute("Pos");
                        foreach (var com in point.Elements("Com"))
                        {
                            var other = (string)com.Attribute("Axis");
                            row.PositiveComs[other] = (double?)com.Attribute("Positive") ?? 0;
                            row.NegativeComs[other] = (double?)com.Attribute("Negative") ?? 0;
                        }
                        datas.Add(row);
                    }
                }
                if (selectedAxis != null) coefficient = Coefficients[selectedAxis];
                OnPropertyChanged("Coefficient");
                return true;
            }
            catch (Exception ex)
            {
                Log.Warning(ex.Message);
                return false;
            }
        }

        /// <summary>Writes every axis's table and coefficient; false when the file can't be written.</summary>
        public bool ExportXML(string path)
        {
            try
            {
                var root = new XElement("StraightnessErr");
                foreach (var axis in AxesList)
                {
                    var axisElement = new XElement("Axis",
                        new XAttribute("Name", axis),
                        new XAttribute("Coefficient", Coefficients[axis].ToString(CultureInfo.InvariantCulture)));
                    foreach (var row in FlatnessDatas[axis])
                    {
                        var point = new XElement("Point",
                            new XAttribute("ID", row.ID),
                            new XAttribute("Pos", row.MoveAxisPos.ToString(CultureInfo.InvariantCulture)));
                        foreach (var other in row.PositiveComs.Keys.Union(row.NegativeComs.Keys))
                        {
                            double p, n;
                            row.PositiveComs.TryGetValue(other, out p);
                            row.NegativeComs.TryGetValue(other, out n);
                            point.Add(new XElement("Com",
                                new XAttribute("Axis", other),
                                new XAttribute("Positive", p.ToString(CultureInfo.InvariantCulture)),
                                new XAttribute("Negative", n.ToString(CultureInfo.InvariantCulture))));
                        }
                        axisElement.Add(point);
                    }
                    root.Add(axisElement);
                }
                var dir = System.IO.Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir)) System.IO.Directory.CreateDirectory(dir);
                root.Save(path);
                return true;
            }
            catch (Exception ex)
            {
                Log.Warning(ex.Message);
                return false;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
