using netCore;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netToolLib;
using System.Collections.Generic;

namespace netMap
{
    /// <summary>
    /// 用于读取孔位加工Dxf文件，注意方法流程
    /// </summary>
    public class DxfReaderForHoleDrill
    {
        /// <summary>
        /// 图纸元素类型枚举，每一个元素对应一个图层
        /// </summary>
        public enum ElementTypeFlag
        {
            /// <summary>
            /// None is 0 and so is the enum default. An unset ElementType therefore reads as None.
            /// </summary>
            None = 0,//不使用
            Panel = 1,//面板，底图
            Vertical = 2,//竖孔
            Side = 3,//侧孔
            RouterSlot = 4,//文字槽
            RouterLine = 5,//文字线
            HYSlotUp = 6,//上面宏洋槽
            HYSlotDown = 7,//下面宏洋槽
            HYSlotSide = 8,//侧面宏洋槽
            HYObliqueSlotUp = 9,//上分面宏洋槽
            HYObliqueSlotDown = 10,//下分面宏洋槽
            HYHoleUp = 11,//上面暗洋孔
            HYHoleDown = 12,//下面暗洋孔
            HYRectangleUp = 13,//上面矩槽
            HYRectangleDown = 14,//下面矩槽
            HYRectangleSide = 15,//侧面矩槽
            HYLamelloUp = 16,//上面榫槽
            HYLamelloDown = 17,//下面榫槽
            HYLamelloSide = 18,//侧面榫槽
            HYObliqueLamelloUp = 19,//上分面榫槽
            HYObliqueLamelloDown = 20,//下分面榫槽
            HYUniverseSlotUp = 21,//上面万能槽
            HYUniverseSlotDown = 22,//下面万能槽
        }

        /// <summary>
        /// Each element type has exactly one layer key. Some keys end with a shorter key (OFL and
        /// WFL end with FL, OFN ends with FN). Any suffix or contains match must test the longer
        /// key first, or an oblique or universal layer is taken as a plain one.
        /// </summary>
        static Dictionary<ElementTypeFlag, string> LayerNameCraftKeys = new Dictionary<ElementTypeFlag, string>()
        {
            {ElementTypeFlag.None,""},//不使用
            {ElementTypeFlag.Panel,"PANEL"},//面板，底图
            {ElementTypeFlag.Vertical,"VERTICAL"},//竖孔
            {ElementTypeFlag.Side,"SIDE"},//侧孔
            {ElementTypeFlag.RouterSlot,"ROUTER"},//文字槽
            {ElementTypeFlag.RouterLine,"ST"},//文字线
            {ElementTypeFlag.HYSlotUp,"FL"},//上面宏洋槽
            {ElementTypeFlag.HYSlotDown,"BL"},//下面宏洋槽
            {ElementTypeFlag.HYSlotSide,"HL"},//侧面宏洋槽
            {ElementTypeFlag.HYObliqueSlotUp,"OFL"},//上分面宏洋槽
            {ElementTypeFlag.HYObliqueSlotDown,"OBL"},//下分面宏洋槽
            {ElementTypeFlag.HYHoleUp,"FVH"},//上面暗洋孔
            {ElementTypeFlag.HYHoleDown,"BVH"},//下面暗洋孔
            {ElementTypeFlag.HYRectangleUp,"FR"},//上面矩槽
            {ElementTypeFlag.HYRectangleDown,"BR"},//下面矩槽
            {ElementTypeFlag.HYRectangleSide,"HR"},//侧面矩槽
            {ElementTypeFlag.HYLamelloUp,"FN"},//上面榫槽
            {ElementTypeFlag.HYLamelloDown,"BN"},//下面榫槽
            {ElementTypeFlag.HYLamelloSide,"HN"},//侧面榫槽
            {ElementTypeFlag.HYObliqueLamelloUp,"OFN"},//上分面榫槽
            {ElementTypeFlag.HYObliqueLamelloDown,"OBN"},//下分面榫槽
            {ElementTypeFlag.HYUniverseSlotUp,"WFL"},//上面万能槽
            {ElementTypeFlag.HYUniverseSlotDown,"WBL"},//下面万能槽
        };

        /// <summary>
        /// 图层Layer属性工艺
        /// </summary>
        class LayerCraft
        {
            /// <summary>
            /// The raw layer name the craft values are parsed from.
            /// </summary>
            public string LayerName;//图层名称
            /// <summary>
            /// 元素类型
            /// </summary>
            public ElementTypeFlag ElementType;//元素类型
            public int FaceId;
            public int ObliqueFaceId;
            public double DoubleValue1;
            public double DoubleValue2;
            public double DoubleValue3;
            public double D_DepthValue;
            public double W_WidthValue;
            public double L_WidthValue;
            public double I_LamelloWidthValue;
            public int C_ToolOffset;
            public int E_IsPocket;
            public double R_Radius;
            public string T_ToolNumber;
            public string P_OrderNumber;
            /// <summary>
            /// 构造函数解析
            /// </summary>
            /// <param name="layerName"></param>
            public LayerCraft(string layerName)
            {
                // The constructor sets fields only through this parser. Any field it does not set
                // keeps its default of 0 or null.
                SetCraftPropertyByHYLayerName(layerName);
            }

            /// <summary>
            /// 根据Dxf图层名计算出洋文件的属性信息
            /// 开始时洋文件图层名称较复杂，后来简略了
            /// </summary>
            /// <param name="layerName"></param>
            private void SetCraftPropertyByHYLayerName(string layerName)
            {

            }
        }

        /// <summary>
        /// Keyed by layer name with the default comparer, which is ordinal and case-sensitive. "fl"
        /// and "FL" are two different layers here.
        /// </summary>
        Dictionary<string, LayerCraft> layerCrafts;//Dxf图层工艺，每个图层的加工信息

        /// <summary>
        /// The entities read from the DXF file. Each one must be visited and turned into a matching
        /// element such as a hole circle, a slot or a milling path.
        /// </summary>
        List<EntityObject> entities;//dxf控件的对象，不是图纸！是对象，必须逐件读取或遍历，
        //需要建立对应的图形，比如孔位圆，槽、铣型线等。

        /// <summary>
        /// 左下角点，用于定位
        /// </summary>
        Vector2 basePointDatum = new Vector2();
        /// <summary>
        /// 加工数据所使用的文件是什么样的格式：
        /// 比如是二维平铺板式家具的数据？
        /// 还是异形体Dxf图形格式数据？或者有其他格式？
        /// 再或者离线编程格式数据？
        /// </summary>
        /// <param name="fileDir"></param>
        public void OpenHoleDrillDxfs(string fileDir, IxneNia map)
        {
        }
        /// <summary>
        /// 将Dxf文件有关孔加工的绘图元素解析成图纸加工信息。
        /// 多个文件读取，从一个图纸上用不同的图层表示不同加工方向上的孔加工信息
        /// 采用交互操作，每个cbasepanel在此方法内还需要进行配置
        /// </summary>
        public bool OpenHoleDrillDxfs(List<string> filePaths, IxneNia map)
        {
            // Returns true for every list of paths, including an empty one.
            return true;
        }

        /// <summary>
        /// 读取木工机的Dxf图纸作为孔加工资料导入
        /// 需要将电脑设计将异形家具或电脑设计的二维平铺件时输出的Dxf图纸转化成相对于木工机的坐标
        /// 并且将不规则的异形图标转化为封闭绘图，即中间空掉的面部分
        /// 相当于将展开图变成等高造型的独立轮椐图，（不包含异形体的绘图功能）
        /// 运行时上下左右前后方向，面数，元素类型，加工位置，加工尺寸，图层名称均由工业计算机软件前期按需输入
        /// 多个图层用于表达一张图纸板件的几个面。不同的图层，加工孔必然不同。
        /// </summary>
        /// <param name="fileName"></param>
        private bool ReadSinglePanel(string fileName, out CBasePanel panel)
        {
            // An out parameter must be assigned before returning, so a new empty panel is always
            // given back.
            panel = new CBasePanel();
            // Reports success for any file name.
            return true;
        }

        /// <summary>
        /// 人机交互添加Dxf文件的解析
        /// </summary>
        private void AddLayers(CBasePanel panel)
        {
        }


        /// <summary>
        /// 添加Dxf的实体到地图
        /// </summary>
        private bool AddGeometry(CBasePanel panel)
        {
            // Reports success for every panel.
            return true;
        }

        /// <summary>
        /// 解析实体元素类型并放入板件对象
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="panel"></param>
        private void AddEntityToElement(EntityObject entity, CBasePanel panel)
        {

        }

        /// <summary>
        /// 将数字转化为木工机所需工作目标及哪个面
        /// </summary>
        /// <param name="i"></param>
        private OperatePlaneFlags ConvertToOperatePlane(int i)
        {
            // default(OperatePlaneFlags) is the enum's zero value, whatever the number passed in.
            return default(OperatePlaneFlags);
        }
        /// <summary>
        /// The craft of the line's layer decides what the line becomes on the panel.
        /// </summary>
        private void AddLine(LayerCraft layerCraft, Line line, CBasePanel panel)
        {
        }

        /// <summary>
        /// 将万能型槽添加到面板的绘图元素集合列表，来源于一个Dxf的直线体
        /// </summary>
        /// <param name="layerCraft"></param>
        /// <param name="startPointX"></param>
        /// <param name="startPointY"></param>
        /// <param name="endPointX"></param>
        /// <param name="endPointY"></param>
        /// <param name="panelThickness"></param>
        private CBaseUniversalSlot GetUniverseSlotByHYLayerCraft(LayerCraft layerCraft, double startPointX, double startPointY, double endPointX, double endPointY, double panelThickness)
        {
            // Returns null, so callers must check before adding the slot to the panel.
            CBaseUniversalSlot slot = null;
            return slot;
        }

        /// <summary>
        /// 将直线线槽形式的Dxf文件中的直线元素转化为筒孔加工的槽
        /// </summary>
        /// <param name="layerCraft"></param>
        /// <param name="line"></param>
        /// <param name="panel"></param>
        /// <param name="width"></param>
        /// <param name="depth"></param>
        private CBaseSlot GetSlotByLineLayerCraft(LayerCraft layerCraft, Line line, CBasePanel panel, double width, double depth)
        {
            // Returns null. Width and depth come in as arguments and are not read from the craft.
            CBaseSlot slot = null;
            return slot;
        }

        /// <summary>
        /// The craft of the polyline's layer decides how its vertices are used.
        /// </summary>
        private void AddLwPolyline(LayerCraft layerCraft, LwPolyline lwPolyline, CBasePanel panel)
        {
        }

        /// 用于槽口或通孔的老洋文件，目前木工机器没用
        /// 现在通过多条直线槽孔加工方式实现
        private void AddSideHoleFromLwPolyline(LwPolyline lwPolyline, CBasePanel panel)
        {

        }

        /// <summary>
        /// Depth, radius and center come in as separate arguments, so they can differ from the
        /// values in the craft.
        /// </summary>
        private void AddCircle(DxfReaderForHoleDrill.LayerCraft layerCraft, double depth, double cRadius, Vector3 cCenter, CBasePanel panel)
        {
        }

        /// <summary>
        /// 将矩形面的Dxf图形解析为铣槽对象并添加到面板对象
        /// </summary>
        /// <param name="layerCraft"></param>
        /// <param name="vertexes"></param>
        /// <param name="panel"></param>
        private CBaseMilling GetMillingFromHYLayerCraft(LayerCraft layerCraft, List<LwPolylineVertex> vertexes, CBasePanel panel)
        {
            // Returns null, so callers must check before adding the milling to the panel.
            CBaseMilling milling = null;
            return milling;
        }



        /// <summary>
        /// The arc is handled according to the craft of its layer.
        /// </summary>
        private void AddArc(LayerCraft layerCraft, Arc a, CBasePanel panel)
        {
        }

        /// <summary>
        /// 判定是否属于指定加工图层
        /// </summary>
        /// <param name="layerName"></param>
        private bool IsInLayers(string layerName)
        {
            // Returns true for every name, so every layer is treated as a machining layer.
            return true;
        }

        /// <summary>
        /// 将Dxf图形解析为铣槽对象并添加到面板对象
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="panel"></param>
        private void AddPolyline(LayerCraft layerCraft, Polyline polyline, CBasePanel panel)
        {

        }
    }
}
