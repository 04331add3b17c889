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
        }

        /// <summary>
        /// 地图中的全部要素
        /// </summary>
        public List<CFeature> Features
        {
            get { return features; }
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
    }
}
