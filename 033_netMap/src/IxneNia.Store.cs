using System;
using System.Collections.Generic;
using System.Linq;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 地图的要素/图层存储与参数表: the members that CSolidWood, CSWSingleJoinLinePath and the hosts
    /// (matrix control, netG) read and write.
    /// </summary>
    public partial class IxneNia
    {
        private List<CFeature> features;
        private List<CLayer> layers;
        private LinkedList<CFeature> selectedFeatures;

        private void InitStore()
        {
            features = new List<CFeature>();
            layers = new List<CLayer>();
            selectedFeatures = new LinkedList<CFeature>();
            ProcessParams = new Dictionary<string, dynamic>();
            SolidWoodParam = new Dictionary<string, object>();
            SolidWoodList = new List<CSolidWoodPanel>();
            SolidWoodBoundingBox = new List<CRectangle>();
        }

        /// <summary>
        /// 地图中的全部要素
        /// </summary>
        public List<CFeature> Features
        {
            get { return features; }
            set { features = value ?? new List<CFeature>(); }
        }

        /// <summary>
        /// 地图的图层, 以图层编号为下标
        /// </summary>
        public List<CLayer> Layers
        {
            get { return layers; }
        }

        /// <summary>
        /// 选中的要素, 按选中的先后
        /// </summary>
        public LinkedList<CFeature> SelectedFeatures
        {
            get { return selectedFeatures; }
            set { selectedFeatures = value ?? new LinkedList<CFeature>(); }
        }

        /// <summary>
        /// 当前打开的文件名
        /// </summary>
        public string CurFileName
        {
            get { return curFileName; }
            set { curFileName = value; }
        }

        /// <summary>
        /// 默认编辑图层 (转换出的轨迹写在这一层)
        /// </summary>
        public int DefaultEditLayerIndex { get; set; }

        /// <summary>
        /// 区域图层 (实木区域要素所在的层)
        /// </summary>
        public int RegionLayerIndex { get; set; }

        /// <summary>
        /// 实木参数 (file_path, FeedLength, Retreat, RetreatLength ...)
        /// </summary>
        public Dictionary<string, object> SolidWoodParam { get; private set; }

        /// <summary>
        /// 把要素加入地图; 其图层编号不在图层表内时补上图层
        /// </summary>
        public void AddFeature(CFeature feature)
        {
            if (feature == null)
                return;
            EnsureLayer(feature.Shape == null ? 0 : feature.Shape.LayerIndex);
            features.Add(feature);
            isModified = true;
        }

        public void AddFeatures(IEnumerable<CFeature> newFeatures)
        {
            if (newFeatures == null)
                return;
            foreach (var f in newFeatures.ToList())
                AddFeature(f);
        }

        /// <summary>
        /// 删除该图层中满足条件的要素 (无条件时删除该图层全部要素), 返回删除的个数
        /// </summary>
        public int RemoveFeatures(CLayer layer, Func<CFeature, bool> match = null)
        {
            int layerIndex = layers.IndexOf(layer);
            if (layerIndex < 0)
                return 0;
            var removed = features.Where(f => f.Shape != null && f.Shape.LayerIndex == layerIndex && (match == null || match(f))).ToList();
            foreach (var f in removed)
            {
                features.Remove(f);
                selectedFeatures.Remove(f);
            }
            if (removed.Count > 0)
                isModified = true;
            return removed.Count;
        }

        /// <summary>
        /// 给定图层编号上的要素
        /// </summary>
        public IEnumerable<CFeature> GetLayerValueFeatures(params int[] layerIndexs)
        {
            return features.Where(f => f.Shape != null && layerIndexs.Contains(f.Shape.LayerIndex));
        }

        public IEnumerable<CFeature> GetLayerValueFeatures(IEnumerable<int> layerIndexs)
        {
            return GetLayerValueFeatures(layerIndexs.ToArray());
        }

        /// <summary>
        /// 图层编号; 没有这个名字的图层时为 -1
        /// </summary>
        public int GetLayerIndex(string name)
        {
            return layers.FindIndex(l => l.Name == name);
        }

        /// <summary>
        /// 保证图层表里有编号为 layerIndex 的图层 (新图层可见, 名字为其编号)
        /// </summary>
        public CLayer EnsureLayer(int layerIndex)
        {
            while (layers.Count <= layerIndex)
                layers.Add(new CLayer { Name = layers.Count.ToString(), IsVisible = true, Color = System.Drawing.Color.White });
            return layerIndex < 0 ? null : layers[layerIndex];
        }

        /// <summary>
        /// 读参数表中的字符串 (没有该键时为空串)
        /// </summary>
        public string GetDString(string key)
        {
            object value;
            if (key != null && ProcessParams.TryGetValue(key, out value) && value != null)
                return Convert.ToString(value);
            return string.Empty;
        }

        /// <summary>
        /// 把参数并入参数表 (同名键覆盖)
        /// </summary>
        public void SetParam(IDictionary<string, object> newParams)
        {
            if (newParams == null)
                return;
            foreach (var kv in newParams)
                ProcessParams[kv.Key] = kv.Value;
        }
    
        /// <summary>
        /// 实木板 (insertion point and far corner of each panel)
        /// </summary>
        public List<CSolidWoodPanel> SolidWoodList { get; private set; }

        /// <summary>
        /// 实木板外框, in step with SolidWoodList (CalculateBoundingBox fills it)
        /// </summary>
        public List<CRectangle> SolidWoodBoundingBox { get; private set; }

        /// <summary>
        /// 地图范围 (CalculateBoundingBox fills it; null while the map is empty)
        /// </summary>
        public CRectangle MapBoundingBox { get; private set; }

        /// <summary>
        /// 按编号取要素, in the order of the numbers given
        /// </summary>
        public LinkedList<CFeature> getFeatureByID(params int[] ids)
        {
            var list = new LinkedList<CFeature>();
            foreach (var id in ids)
            {
                var f = features.FirstOrDefault(p => p.ID == id);
                if (f != null)
                    list.AddLast(f);
            }
            return list;
        }

        /// <summary>
        /// 图层上的要素; FeatureLayer.PERSON (-1) gives every feature
        /// </summary>
        public IEnumerable<CFeature> getFeatureByLayer(int layerIndex)
        {
            return layerIndex < 0 ? features.Where(f => f.Shape != null) : GetLayerValueFeatures(layerIndex);
        }

        /// <summary>
        /// 读入实木路径文件: records of feature type (the layer), in/out flag, point count, then that many "X Y Z"
        /// lines; each record becomes a polyline feature on that layer.
        /// </summary>
        public void LoadSolidWoodFile(string path)
        {
            var lines = System.IO.File.ReadAllLines(path).Where(l => !string.IsNullOrWhiteSpace(l)).ToList();
            int i = 0;
            int genId = features.Count == 0 ? 0 : features.Max(f => f.ID) + 1;
            while (i + 2 < lines.Count)
            {
                int layer = int.Parse(lines[i].Trim());
                int count = int.Parse(lines[i + 2].Trim());
                var pl = new CPolyline { LayerIndex = layer, GenID = genId++ };
                for (int k = 0; k < count; k++)
                {
                    var xyz = lines[i + 3 + k].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                    pl.Points.Add(new netDxf.Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0));
                }
                AddFeature(new CFeature { Shape = pl });
                i += 3 + count;
            }
        }

        /// <summary>
        /// 计算地图范围与各实木板外框
        /// </summary>
        public void CalculateBoundingBox()
        {
            var pts = features.Where(f => f.Shape != null).SelectMany(f => GeoPoints.Of(f.Shape)).Where(p => !double.IsNaN(p.X)).ToList();
            MapBoundingBox = pts.Count == 0 ? null : new CRectangle(pts.Max(p => p.X), pts.Min(p => p.X), pts.Max(p => p.Y), pts.Min(p => p.Y));
            SolidWoodBoundingBox.Clear();
            foreach (var panel in SolidWoodList)
            {
                var far = panel.InsPt + panel.EndPt;
                SolidWoodBoundingBox.Add(new CRectangle(Math.Max(panel.InsPt.X, far.X), Math.Min(panel.InsPt.X, far.X), Math.Max(panel.InsPt.Y, far.Y), Math.Min(panel.InsPt.Y, far.Y)));
            }
        }

        /// <summary>
        /// 全图显示
        /// </summary>
        public void ViewAll()
        {
            Zoom2Fullext();
        }
}
}
