/*
 * Fills a set of drill maps, the Canvas elements found under ShowMap, from XML panel files,
 * creating one DrillElement per child node and wiring its ToggleButton to script functions.
 * PrivateInitialized runs once and builds the parallel lists DrillMaps, Settings and
 * LastWriteTimes, indexed by map position. Load walks these lists, picks the first existing file
 * among the active, OEM and default config directories, and reloads a map only when that file is
 * newer than its last load. For each element, the script returns a click function and a check
 * function, both stored under the element's Key. A click calls the first, and every idle tick of
 * the application timer calls the second to set the button's checked state.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using static Obledex.Phoenix.UI.Interactions.Scripts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Windows.Threading;
using System.IO;

namespace DrillShowBoard
{
    /// <summary>
    /// Pairs a map's relative panel file path with the name attached to its Canvas.
    /// </summary>
    internal struct DrillMapSetting
    {
        public DrillMapSetting(string path, string name)
            : this()
        {
            this.Path = path;
            this.Name = name;
        }

        public string Path { get; set; }
        public string Name { get; set; }
    }
    partial class ShowControl : UserControl
    {
        public static readonly DependencyProperty ShowMapProperty =
            DependencyProperty.Register("ShowMap", typeof(FrameworkElement), typeof(ShowControl));
        /// <summary>
        /// 使用的图纸的属性
        /// </summary>
        public FrameworkElement ShowMap
        {
            get { return (FrameworkElement)GetValue(ShowMapProperty); }
            set { SetValue(ShowMapProperty, value); }
        }

        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register("Settings", typeof(List<DrillMapSetting>), typeof(ShowControl));
        /// <summary>
        /// 各图纸配置
        /// </summary>
        public List<DrillMapSetting> Settings
        {
            get { return (List<DrillMapSetting>)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        /// <summary>
        /// Clicks, Checks and Key2Controls share the same keys, the DrillElement Key. AddChild
        /// fills all three and ClearAll removes from all three, which keeps them in step.
        /// </summary>
        private Dictionary<string, object> Clicks = new Dictionary<string, object>();
        private Dictionary<string, object> Checks = new Dictionary<string, object>();
        private Dictionary<string, ToggleButton> Key2Controls = new Dictionary<string, ToggleButton>();
        private bool isInitialized;
        /// <summary>
        /// DrillMaps, Settings and LastWriteTimes are parallel lists, so entry i of each describes
        /// the same canvas.
        /// </summary>
        private List<Canvas> DrillMaps;
        private List<DateTime> LastWriteTimes;
        /// <summary>
        /// Script lookups are cached here on first use by GetClickFunction and GetIsCheckFunction.
        /// </summary>
        private Object dirllClickFunction;
        private Object dirllCheckFunction;
        public ShowControl()
        {
            InitializeComponent();
            // When no application instance exists, no idle handler is attached and the checked
            // states are never refreshed from script.
            if (Runtime.Instance != null && Runtime.Instance.Application != null)
            {
                Runtime.Instance.Application.MajorTimer.IdleTick += new EventHandler(Idle_Tick);
            }
        }

        /// <summary>
        /// 初始化配置
        /// </summary>
        private void PrivateInitialized()
        {
            if (isInitialized)
            {
                return;
            }
            // The flag is set before the work is done, so the second call, from Loaded followed by
            // IsVisibleChanged, returns at once.
            isInitialized = true;
            DrillMaps = FindChild<Canvas>(ShowMap);
            // File names are numbered from 1 in tree order, so the first Canvas found reads
            // Drill\Panel1.xml and the third reads Drill\Panel3.xml.
            Settings = DrillMaps.Select(p =>
                 new DrillMapSetting(string.Format("Drill\\Panel{0}.xml", DrillMaps.IndexOf(p) + 1), AttachedPropety.GetName(p))).ToList();
            // MinValue makes the first Load treat any existing file as newer, so every map that
            // has a file is loaded once.
            LastWriteTimes = DrillMaps.Select(p => DateTime.MinValue).ToList();
        }

        /// <summary>
        /// 遍历对象树，获取容器内所有T类型元素
        /// </summary>  
        private static List<T> FindChild<T>(FrameworkElement parent) where T : FrameworkElement
        {
            var result = new List<T>();
            // The search stops at a match, so a T nested inside another T is not returned. Logical
            // children that are not FrameworkElements, such as strings, are skipped.
            foreach (var child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is T)
                {
                    result.Add(child as T);
                }
                else if (child is FrameworkElement)
                {
                    result.AddRange(FindChild<T>(child as FrameworkElement));
                }
            }
            return result;
        }
        private void Idle_Tick(object sender, EventArgs e)
        {
            // Each tick calls every registered check function and casts its first return value to
            // bool. An element whose check function is null is shown unchecked.
            foreach (var key in Checks.Keys)
            {
                if (Checks[key] != null)
                {
                    var result = Lua.CallFunction(Checks[key], null);
                    Key2Controls[key].IsChecked = (bool)result[0];
                }
                else
                {
                    Key2Controls[key].IsChecked = false;
                }
            }
        }
        private void ClearAll(Canvas map)
        {
            foreach (var child in map.Children)
            {
                // The cast holds for children added through AddChild, which rejects anything that
                // is not a DrillElement.
                var drill = (DrillElement)child;
                Key2Controls.Remove(drill.Key);
                Clicks.Remove(drill.Key);
                Checks.Remove(drill.Key);
            }
            map.Children.Clear();
        }
        private void AddChild(Canvas map, FrameworkElement child)
        {
            var drill = child as DrillElement;
            // NotImplementedException is the signal that LoadMap catches, logs and answers by
            // emptying the whole map.
            if (drill == null) throw new NotImplementedException("排钻元素" + child.GetType().Name + "不是DrillElement的子类型");
            var controls = FindChild<ToggleButton>(child);
            if (controls.Count < 1) throw new NotImplementedException("排钻元素未包含ToggleButton类型子元素");
            map.Children.Add(child);
            // Only the first ToggleButton found inside the element gets the click handler and is
            // tracked under its key.
            var button = controls[0];
            button.Click += Child_Click;
            // Because these are indexer assignments, a later element with the same Key replaces
            // the earlier element's entries, while both elements stay on the canvas.
            Key2Controls[drill.Key] = button;
            Clicks[drill.Key] = GetClickFunction(drill.TypeName, drill.Index);
            Checks[drill.Key] = GetIsCheckFunction(drill.TypeName, drill.Index);
        }
        private void Child_Click(object sender, RoutedEventArgs e)
        {
            // When no button matches the sender, the default pair has a null Key and nothing is
            // called.
            string key = Key2Controls.Where(p => p.Value == sender).SingleOrDefault().Key;
            if (!string.IsNullOrEmpty(key) && Clicks[key] != null)
            {
                Lua.CallFunction(Clicks[key], null);
            }
        }
        private Object GetClickFunction(string typeName, int index)
        {
            try
            {
                if (dirllClickFunction == null) dirllClickFunction = Lua["GetDrillClickFunction"];
                var args = new object[] { typeName, index };
                // The lookup script is called with the type name and index, and its first return
                // value is used as the click function. Child_Click checks that function for null
                // before calling it.
                Object result = Lua.CallFunction(dirllClickFunction, args)[0];
                return result;
            }
            catch
            {
                // The failure is logged with the element's type name and index and then rethrown,
                // and LoadMap logs it again and rethrows.
                Log.Warning(string.Format("获取{0}{1}的Click功能函数失败，请检查GetDrillClickFunction", typeName, index));
                throw;
            }
        }
        private Object GetIsCheckFunction(string typeName, int index)
        {
            try
            {
                if (dirllCheckFunction == null)
                {
                    dirllCheckFunction = Lua["GetDrillCheckFunction"];
                }
                var args = new object[] { typeName, index };
                // This works the same way as GetClickFunction, but the first return value becomes
                // the function that Idle_Tick polls.
                Object result = Lua.CallFunction(dirllCheckFunction, args)[0];
                return result;
            }
            catch
            {
                Log.Warning(string.Format("获取{0}{1}的Check功能函数失败，请检查GetDrillCheckFunction", typeName, index));
                throw;
            }
        }
        private void LoadMap(Canvas map, string path)
        {
            ClearAll(map);
            try
            {
                var doc = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(path);
                // Each child of the root Canvas names a class in the DrillShowBoard namespace, so
                // an element named Foo creates DrillShowBoard.Foo. Each child must carry
                // Canvas.Left and Canvas.Top attributes.
                foreach (XmlElement child in doc.SelectSingleNode("Canvas").ChildNodes)
                {
                    var type = Type.GetType("DrillShowBoard." + child.Name);
                    Object obj = Activator.CreateInstance(type);
                    if (!(obj is DrillElement))
                        throw new NotImplementedException("创建排钻元素" + type.Name + "失败，不是DrillElement的子类型");
                    var element = obj as FrameworkElement;
                    element.SetValue(Canvas.LeftProperty, double.Parse(child.Attributes["Canvas.Left"].Value));
                    element.SetValue(Canvas.TopProperty, double.Parse(child.Attributes["Canvas.Top"].Value));
                    // Only properties marked EditablePropertyAttribute can be set from attributes.
                    // Other attributes, including Canvas.Left and Canvas.Top, match no property
                    // and are ignored.
                    var peroperties = type.GetProperties()
                        .Where(p => p.IsDefined(typeof(EditablePropertyAttribute), true));
                    foreach (XmlAttribute attr in child.Attributes)
                    {
                        var per = peroperties.SingleOrDefault(p => p.Name == attr.Name);
                        // Attribute text is converted to the property's type, so the value "3" on
                        // an int property sets 3.
                        if(per != null) per.SetValue(element, Convert.ChangeType(attr.Value, per == null ? null : per.PropertyType), null);
                    }
                    AddChild(map, element);
                }
            }
            catch (NotImplementedException nex)
            {
                // An invalid element type leaves the map empty rather than partly filled. With any
                // other failure, the elements already added stay on the map and LastWriteTimes is
                // not updated.
                Log.Warning(nex.Message);
                ClearAll(map);
            }
            catch
            {
                Log.Warning(Localizer.LS("DrillShowBoard.BoardLoadFailed", "看板加载文件" + path + "失败"));
                throw;
            }
        }
        private void ShowControl_Loaded(object sender, RoutedEventArgs e)
        {
            Load();
        }
        private void Load()
        {
            PrivateInitialized();
            for (int i = 0; i < DrillMaps.Count; i++)
            {
                // The lookup order is the active config directory, then the OEM directory, then
                // the default directory. A map with no file in any of them keeps whatever it
                // already shows.
                string path = Path.Combine((string)Phoenix.G.Setting.ActiveConfigDir, Settings[i].Path);
                if (!File.Exists(path))
                {
                    path = Path.Combine((string)Phoenix.G.Setting.OEMConfigDir, Settings[i].Path);
                    if (!File.Exists(path))
                    {
                        path = Path.Combine((string)Phoenix.G.Setting.DefaultConfigDir, Settings[i].Path);
                        if (!File.Exists(path)) continue;
                    }
                }
                var fileInfo = new FileInfo(path);
                DateTime time = fileInfo.LastWriteTime;
                // A map is reloaded only when its file's write time is later than the last load.
                // Showing the control again without editing the file therefore keeps the current
                // elements and script bindings.
                if (LastWriteTimes[i] < time)
                {
                    LoadMap(DrillMaps[i], path);
                    LastWriteTimes[i] = time;
                }
            }
        }
        private void ShowControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Becoming visible reloads any panel file that changed while the control was hidden.
            if ((bool)e.NewValue)
            {
                Load();
            }
        }
    }
}
