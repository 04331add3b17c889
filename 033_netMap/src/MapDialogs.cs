using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using netModel.netNfx;

namespace netMap
{
    /// <summary>
    /// IxneNia.DisplayAndDialogs 读的图层名
    /// </summary>
    public static class CLayerNameExtensions
    {
        /// <summary>
        /// Exposes the layer's Name under the property name that IxneNia.DisplayAndDialogs reads.
        /// </summary>
        extension(CLayer layer)
        {
            public string LayerName => layer.Name;
        }
    }

    /// <summary>
    /// 要素的属性 (名 -> 值)
    /// </summary>
    public interface IAttribute
    {
        IDictionary<string, string> Values { get; }
    }

    /// <summary>
    /// 基本要素的属性: 几何类型, 图层, 加工顺序, 加工方式, 材料, 填充
    /// </summary>
    public class CFeatureAttribute : IAttribute
    {
        public CFeatureAttribute(CFeature feature)
        {
            // Feature.Shape must not be null. Convert.ToString turns a null Material or FillType
            // into an empty string instead of throwing.
            Values = new Dictionary<string, string>
            {
                { "GeoType", feature.Shape.GeoType.ToString() },
                { "LayerIndex", feature.Shape.LayerIndex.ToString() },
                { "SortedId", feature.SortedId.ToString() },
                { "ProcessType", feature.ProcessType.ToString() },
                { "Material", Convert.ToString(feature.Material) },
                { "FillType", Convert.ToString(feature.FillType) },
            };
        }

        public IDictionary<string, string> Values { get; }

        public override string ToString()
        {
            // Produces one "Key: Value" line per entry, which is the text the attribute dialogs
            // show.
            return string.Join(Environment.NewLine, Values.Select(kv => kv.Key + ": " + kv.Value));
        }
    }

    public static class CFeatureBasicExtensions
    {
        /// <summary>
        /// 有几何对象的要素是基本要素; 其它为 null
        /// </summary>
        public static CBasicFeature CastToBasicFeature(this CFeature feature)
        {
            // Returning null when there is no Shape means BkNfxVar_UUID on the result can always
            // reach Shape.GuIdCode.
            return feature == null || feature.Shape == null ? null : new CBasicFeature(feature);
        }
    }

    /// <summary>
    /// 图层对话框: 列出图层 (名, 可见, 锁定), 选中一行为当前图层
    /// </summary>
    public class LayerDialog : Form
    {
        /// <summary>
        /// With no new-row placeholder, the grid's row indexes match the indexes of the bound layer
        /// list.
        /// </summary>
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false };

        public LayerDialog(bool showAddDelete)
        {
            Text = "Layers";
            Size = new Size(420, 320);
            grid.AllowUserToDeleteRows = showAddDelete;
            // Deleting needs both showAddDelete at construction and CanDelete at the moment of the
            // delete, so CanDelete can change while the dialog is open.
            grid.UserDeletingRow += (s, e) => e.Cancel = !CanDelete;
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "Name" });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsVisible", HeaderText = "Visible" });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsLocked", HeaderText = "Locked" });
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // The Fill control is added before the bottom button so the button is docked first and
            // the grid takes the space that is left.
            Controls.Add(grid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public bool CanDelete { get; set; }

        public void setDatasource(List<CLayer> source)
        {
            // The grid binds directly to the caller's CLayer objects. Visible and Locked edits
            // write into them at once, and CLayer must have Name, IsVisible and IsLocked
            // properties.
            grid.DataSource = new BindingSource { DataSource = source };
        }

        public void setSelectRows(int index)
        {
            if (index >= 0 && index < grid.Rows.Count)
                grid.Rows[index].Selected = true;
        }

        /// <summary>
        /// With no current row this returns 0, so an empty or unpicked grid still reports the first
        /// layer.
        /// </summary>
        public int SelectRows => grid.CurrentRow == null ? 0 : grid.CurrentRow.Index;
    }

    /// <summary>
    /// 旧的图层对话框: 图层名列表
    /// </summary>
    public class LayerDlg : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

        public LayerDlg(List<CLayer> layers)
        {
            Text = "Layers";
            // List positions follow the order of layers, so SelectedIndex indexes that list
            // directly.
            list.Items.AddRange(layers.Select(l => (object)l.Name).ToArray());
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(list);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public int SelectedIndex
        {
            get { return list.SelectedIndex; }
            // Values at or past Count are ignored. -1 clears the selection, and values below -1
            // make the ListBox throw.
            set { if (value < list.Items.Count) list.SelectedIndex = value; }
        }
    }

    /// <summary>
    /// 排序对话框: 图层上的要素按加工顺序列出, 上移/下移后写回加工顺序与地图的 FeatureArray
    /// </summary>
    public class SortDialog : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };
        private readonly List<CFeature> features;

        public SortDialog(List<CFeature> layerFeatures, string layerName)
        {
            Text = layerName;
            // The list is a sorted copy, so swaps never reorder the caller's list. The CFeature
            // objects are shared, so SortedId changes do reach the caller.
            features = layerFeatures.OrderBy(f => f.SortedId).ToList();
            FillList();
            var up = new Button { Text = "↑", Dock = DockStyle.Bottom };
            var down = new Button { Text = "↓", Dock = DockStyle.Bottom };
            up.Click += (s, e) => MoveSelected(-1);
            down.Click += (s, e) => MoveSelected(1);
            Controls.Add(list);
            Controls.Add(up);
            Controls.Add(down);
        }

        public IxneNia Map { get; set; }

        private void FillList()
        {
            list.Items.Clear();
            list.Items.AddRange(features.Select(f => (object)(f.SortedId + " " + f.Shape?.GeoType)).ToArray());
        }

        private void MoveSelected(int step)
        {
            int i = list.SelectedIndex, j = i + step;
            // Nothing happens when no row is selected or the move would pass either end.
            if (i < 0 || j < 0 || j >= features.Count)
                return;
            var f = features[i];
            features[i] = features[j];
            features[j] = f;
            // Ids are renumbered from 1 with no gaps after every move. For example, ids 3 and 7
            // become 1 and 2, and any earlier gaps are lost.
            for (int k = 0; k < features.Count; k++)
                features[k].SortedId = k + 1;
            if (Map != null)
            {
                // The map gets its own copy, so later swaps in the dialog do not reorder the map's
                // list in place.
                Map.FeatureArray = new List<CFeature>(features);
                Map.RefreshMap();
            }
            FillList();
            // FillList clears the selection, so the moved item is reselected and repeated clicks
            // keep moving the same feature.
            list.SelectedIndex = j;
        }
    }

    /// <summary>
    /// 属性对话框: 第一个选中要素的属性, 可改文字标注代码与公共属性代码
    /// </summary>
    public class WHAttributeDialog : Form
    {
        private readonly Dictionary<string, string> settings;
        private readonly Action<Dictionary<string, string>> saveSettings;
        private readonly TextBox textCode = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox attrCode = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox info = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true };
        private List<string> uuids = new List<string>();

        public WHAttributeDialog(IxneNia map, Dictionary<string, string> savedSettings, Action<Dictionary<string, string>> save)
        {
            // A null savedSettings still works, but saveSettings then receives a new dictionary
            // rather than one the caller holds.
            settings = savedSettings ?? new Dictionary<string, string>();
            saveSettings = save;
            Text = "Attribute";
            string v;
            if (settings.TryGetValue("TextCode", out v)) textCode.Text = v;
            if (settings.TryGetValue("AttributesCode", out v)) attrCode.Text = v;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            ok.Click += (s, e) => Apply();
            Controls.Add(info);
            Controls.Add(attrCode);
            Controls.Add(textCode);
            Controls.Add(ok);
        }

        public Action<string, string> TextCodeSetting { get; set; }

        public Action<string, string> AttributesCodeSetting { get; set; }

        public void SetSource(List<CFeature> features, IAttribute attribute, List<string> uuidList)
        {
            // A null list becomes empty, so Apply then only stores the settings.
            uuids = uuidList ?? new List<string>();
            info.Text = attribute == null ? string.Empty : attribute.ToString();
        }

        private void Apply()
        {
            // Every uuid receives both codes, even when a box is empty. A callback that is not set
            // is skipped.
            foreach (var uuid in uuids)
            {
                TextCodeSetting?.Invoke(uuid, textCode.Text);
                AttributesCodeSetting?.Invoke(uuid, attrCode.Text);
            }
            // These keys must match the ones the constructor reads, so the next dialog opens with
            // the last values.
            settings["TextCode"] = textCode.Text;
            settings["AttributesCode"] = attrCode.Text;
            saveSettings?.Invoke(settings);
        }
    }

    /// <summary>
    /// 只读的属性窗
    /// </summary>
    public class AttributeForm : Form
    {
        public AttributeForm(string content)
        {
            Text = "Attribute";
            Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, Text = content });
        }
    }
}

namespace netModel.netNfx
{
    /// <summary>
    /// 基本要素 (有几何对象的地图要素): UUID 为其几何对象的 GuIdCode
    /// </summary>
    public class CBasicFeature
    {
        private readonly netMap.CFeature feature;

        public CBasicFeature(netMap.CFeature feature)
        {
            this.feature = feature;
        }

        /// <summary>
        /// This throws if the feature has no Shape. CastToBasicFeature never builds one in that
        /// case.
        /// </summary>
        public string BkNfxVar_UUID => feature.Shape.GuIdCode;

        /// <summary>
        /// A new attribute snapshot is built on every read.
        /// </summary>
        public netMap.IAttribute BkNfxVar_Attribute => GetAttributeInfo();

        public netMap.IAttribute GetAttributeInfo()
        {
            return new netMap.CFeatureAttribute(feature);
        }
    }
}
