using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace netMap
{
    /// <summary>
    /// 仿真绘图设置: the viewer's colours and flags, kept as attributes of the SimulativePlot element of
    /// settings/ConfigValue.xml (the ruler ones on its RulerConfig element).
    /// </summary>
    public class SimulativePlotSettings
    {
        /// <summary>
        /// This is a relative path, so it resolves against the process's current directory, not the
        /// assembly's folder.
        /// </summary>
        public const string ConfigPath = "settings/ConfigValue.xml";

        public string _00Color = "#FFFFFF";
        public string _01Color = "#FF0000";
        public string _02Color = "#FF0000";
        public string _scanXColor = "#00FF00";
        public string _Backgroud = "#000000";
        public string _GridlineColor = "#404040";
        public string _00Size = "1";
        public int _00Axies;
        public string _IsDrawXY = "0";
        public int _delta_xy;
        public SettingNumber _HideFOVArea;
        public string _LaserSpeed = "0";
        public string _MachineSpeed = "0";
        public int _RulerTransparency;
        public string _RulerBackColor = "#F0F0F0";
        public string _RulerScaleColor = "#000000";
        public Dictionary<string, Color> layersColorCollection = new Dictionary<string, Color>();

        /// <summary>
        /// Every name must match a public field exactly. Save and Load look fields up by name, and
        /// a misspelt name makes GetField return null and the call throw. The ruler values are not
        /// in this list; they go on RulerConfig.
        /// </summary>
        private static readonly string[] plotKeys = { "_00Color", "_01Color", "_02Color", "_scanXColor", "_Backgroud", "_GridlineColor", "_00Size", "_00Axies", "_IsDrawXY", "_delta_xy", "_HideFOVArea", "_LaserSpeed", "_MachineSpeed" };

        /// <summary>
        /// The settings dialog's swatch names (the keys of layersColorCollection) and the element/attribute
        /// of the settings file that holds each colour.
        /// </summary>
        private static readonly Dictionary<string, string[]> layerColorPlaces = new Dictionary<string, string[]>
        {
            { "pictureBox_SimuG01", new[] { "ProcessOrder", "ColorKey" } },
            { "pictureBox_SimuG02", new[] { "DirectionalItem", "MarkArrowowColor" } },
            { "pictureBox_ScalpelLineColor", new[] { "ParentLayers", "ColorKey" } },
        };

        /// <summary>
        /// 保存到配置文件 (the other elements of the file are kept). Every element made here carries a Key,
        /// as the dialog reads a Key off each element; the map attribute entry "00ColorKey" is written last.
        /// </summary>
        public void SaveXMLValue()
        {
            // The file is reloaded, not rebuilt, so elements this class does not own survive the
            // save.
            var root = ReadSettings.LoadConfig();
            var plot = Element(root, "SimulativePlot");
            foreach (var key in plotKeys)
                plot.SetAttributeValue(key, Convert.ToString(GetType().GetField(key).GetValue(this)));
            foreach (var kv in layersColorCollection)
            {
                string[] place;
                // Swatches with a mapped place are written to that element. All others go to
                // SimulativePlot as "Layer_" + name, which is the only form Load reads back.
                if (layerColorPlaces.TryGetValue(kv.Key, out place))
                    Element(root, place[0]).SetAttributeValue(place[1], ColorTranslator.ToHtml(kv.Value));
                else
                    plot.SetAttributeValue("Layer_" + kv.Key, ColorTranslator.ToHtml(kv.Value));
            }
            var ruler = Element(root, "RulerConfig");
            ruler.SetAttributeValue("RulerTransparency", _RulerTransparency);
            ruler.SetAttributeValue("RulerBackColor", _RulerBackColor);
            ruler.SetAttributeValue("RulerScaleColor", _RulerScaleColor);
            // Without this, the first save throws when the settings folder does not exist.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(ConfigPath)));
            root.Save(ConfigPath);

            // This runs after root.Save because the helper writes to the same file; done earlier,
            // root.Save would overwrite it. int.Parse(_IsDrawXY) throws unless the text is an
            // integer.
            var attribute = new CMapAttribute("00ColorKey", null)
            {
                AttributeID = _LaserSpeed,
                AttributeNumber = _HideFOVArea.ToString(),
                AttributeEnable = _MachineSpeed,
                BackGround = _Backgroud,
                SimulationPath = _GridlineColor,
                SimulationSpeed = _00Size,
                Transparency = _00Axies,
                DrawNetGrid = int.Parse(_IsDrawXY),
                ViewXY = _delta_xy
            };
            new CMapAttributeXmlHelper().WriteMapAttributeXML(ConfigPath, new List<CMapAttribute> { attribute });
        }

        /// <summary>
        /// This finds the first element of that name anywhere in the tree, not only a direct child.
        /// A missing one is appended to the root, with Key set to its own name.
        /// </summary>
        private static XElement Element(XElement root, string name)
        {
            var e = root.Descendants(name).FirstOrDefault();
            if (e == null)
                root.Add(e = new XElement(name, new XAttribute("Key", name)));
            return e;
        }

        /// <summary>
        /// Attributes and elements that are missing leave the field defaults in place.
        /// </summary>
        internal void Load(XElement root)
        {
            var plot = root.Element("SimulativePlot");
            if (plot != null)
            {
                foreach (var key in plotKeys)
                {
                    var a = plot.Attribute(key);
                    if (a == null)
                        continue;
                    var field = GetType().GetField(key);
                    // Converted by field type: int through int.Parse, SettingNumber through its
                    // string conversion, and anything else kept as text. Text that is not a number
                    // throws here.
                    field.SetValue(this, field.FieldType == typeof(int) ? int.Parse(a.Value) : field.FieldType == typeof(SettingNumber) ? (SettingNumber)a.Value : (object)a.Value);
                }
                foreach (var a in plot.Attributes().Where(x => x.Name.LocalName.StartsWith("Layer_")))
                    layersColorCollection[a.Name.LocalName.Substring(6)] = ColorTranslator.FromHtml(a.Value);
            }
            var ruler = root.Element("RulerConfig");
            if (ruler != null)
            {
                // Casting a missing attribute gives null, so ?? keeps the default. The (int?) cast
                // throws on text that is not an integer.
                _RulerTransparency = (int?)ruler.Attribute("RulerTransparency") ?? _RulerTransparency;
                _RulerBackColor = (string)ruler.Attribute("RulerBackColor") ?? _RulerBackColor;
                _RulerScaleColor = (string)ruler.Attribute("RulerScaleColor") ?? _RulerScaleColor;
            }
        }
    }

    /// <summary>
    /// A setting kept as a whole number that is set both from a number and from its text in the XML.
    /// </summary>
    [Serializable]
    public struct SettingNumber
    {
        /// <summary>
        /// default(SettingNumber) holds 0, so _HideFOVArea saves as "0" until it is loaded or set.
        /// </summary>
        private readonly int value;

        private SettingNumber(int value)
        {
            this.value = value;
        }

        public static implicit operator SettingNumber(int value)
        {
            return new SettingNumber(value);
        }

        public static implicit operator SettingNumber(string text)
        {
            // This uses int.Parse with the current culture; null, empty or non-integer text
            // throws.
            return new SettingNumber(int.Parse(text));
        }

        public static implicit operator int(SettingNumber number)
        {
            return number.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// 读取配置: settings/ConfigValue.xml as an element tree and as plot settings.
    /// </summary>
    public class ReadSettings
    {
        public XElement _configValueElement;

        public ReadSettings()
        {
            _configValueElement = LoadConfig();
        }

        internal static XElement LoadConfig()
        {
            // A missing file gives an empty ConfigValue root, so readers get defaults and the
            // first save creates the file.
            return File.Exists(SimulativePlotSettings.ConfigPath) ? XElement.Load(SimulativePlotSettings.ConfigPath) : new XElement("ConfigValue");
        }

        public Task<SimulativePlotSettings> GetSimulativePlotSettings()
        {
            return Task.Run(() =>
            {
                var s = new SimulativePlotSettings();
                // This re-reads the file on a thread-pool thread and replaces _configValueElement
                // from that thread.
                _configValueElement = LoadConfig();
                s.Load(_configValueElement);
                return s;
            });
        }
    }

    /// <summary>
    /// 复选框配置表: a settings XML of &lt;Layer ID=".." Name=".." Value="1|0"/&gt; rows as a table (ID, Name, Value).
    /// </summary>
    public class CheckBoxHelper
    {
        public DataTable getXMLData(string path)
        {
            var table = new DataTable("Layer");
            table.Columns.Add("ID");
            table.Columns.Add("Name");
            table.Columns.Add("Value");
            if (File.Exists(path))
            {
                foreach (var e in XElement.Load(path).Elements("Layer"))
                    table.Rows.Add((string)e.Attribute("ID"), (string)e.Attribute("Name"), (string)e.Attribute("Value"));
            }
            return table;
        }

        public void InsertXmlData(string path, DataTable table)
        {
            // Columns are read by position, so the table must keep the order ID, Name, Value. The
            // file is rewritten whole, and any other content is lost.
            var root = new XElement("Layers", table.Rows.Cast<DataRow>().Select(r =>
                new XElement("Layer", new XAttribute("ID", r[0]), new XAttribute("Name", r[1]), new XAttribute("Value", r[2]))));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            root.Save(path);
        }
    }

    /// <summary>
    /// 预览刷新: redraws every open window after a colour change.
    /// </summary>
    public static class frmPrecaution
    {
        public static void reDraw()
        {
            foreach (Form f in Application.OpenForms)
                f.Invalidate(true);
        }
    }
}
