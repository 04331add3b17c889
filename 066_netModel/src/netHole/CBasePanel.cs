using System;
using System.Collections.Generic;
using System.Linq;
using netDxf.Entities;
using netHoleModel;
using netDxf;
using netModel.Enum;
using netModel.Attachment;

using Obledex.Phoenix.Localization;
using netToolLib;
using netModel.netHole;
using netModel.netBmp;

namespace netHole
{
    /// <summary>
    /// 板件
    /// </summary>
    [Serializable]
    public class CBasePanel
    {
        /// <summary>
        /// 上次验证Geometry最后的索引
        /// </summary>
        public int LastGeoIndex;
        /// <summary>
        /// 板件的全局唯一标识
        /// </summary>
        public string PID { get; set; }
        /// <summary>
        /// 板件的全局唯一标识
        /// </summary>
        public string OppositeBarcode { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// dxf文件路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 长
        /// </summary>
        public double Length;

        /// <summary>
        /// 宽
        /// </summary>
        public double Width;

        /// <summary>
        /// 厚
        /// </summary>
        public double Thickness;

        /// <summary>
        /// 读取数据：：材质
        /// </summary>
        public string Material { get; set; }

        /// <summary>
        /// 板件纹理
        /// </summary>
        public GrainTypeFlags Grain { get; set; }

        /// <summary>
        /// 数据来源类型：Abit文件、DOP导入文件
        /// </summary>
        public string SourceType { get; set; }

        /// <summary>
        /// DOP导入拆分象限
        /// </summary>
        [Obsolete]
        public Quadrant ImpQuadrant;

        /// <summary>
        /// 板件工序标志
        /// </summary>
        public ProcessFlags ProcessFlag;

        /// <summary>
        /// 目前板件位置类型
        /// </summary>
        public PanelPosTypeFlags PanelPosState;

        /// <summary>
        /// 板件是否已经平移到0，0端点
        /// </summary>
        public bool IsTranslated;

        /// <summary>
        /// 是否需要X轴镜像
        /// </summary>
        public bool NeedMirrorY;

        /// <summary>
        /// 板件是否存在
        /// </summary>
        public bool IsExist { get { return this.Length * this.Width > 0; } }

        /// <summary>
        /// 是否存在完美格式的板件线（Board或HSBichange）
        /// </summary>
        public bool HasPerfectFilePanel;

        /// <summary>
        /// 是否存在已经转换过可加工对象
        /// </summary>
        public bool HasTranslateMachingToCamObject;

        /// <summary>
        /// 是否双联板数据被翻译过（变成两块板件）
        /// </summary>
        public bool IsTranslatedDoublePanelData;

        /// <summary>
        /// 象限对称的其他象限：象限0-3，其它都是-1
        /// </summary>
        public bool IsSymmetrySubQuadrant;

        public int SubQuadrant;

        /// <summary>
        /// 排版序号
        /// </summary>
        public int GenId { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int SortedId { get; set; }

        /// <summary>
        /// 是否有打孔铣型数据
        /// </summary>
        public bool PanelError { get; set; }

        /// <summary>
        /// 已经生成上下部分的板件
        /// </summary>
        public bool HasCreateUpAndDown;

        /// <summary>
        /// 是否需要刷新产能
        /// </summary>
        public bool NeedRefreshSort;

        /// <summary>
        /// 是否存在上板面部分的板件
        /// </summary>
        public bool HasUpPartPanel;
        /// <summary>
        /// 是否存在下板面部分的板件
        /// </summary>
        public bool HasDownPartPanel;
        /// <summary>
        /// 上板面部分的板件
        /// </summary>
        public CBasePanel UpPartPanel;
        /// <summary>
        /// 下板面部分的板件
        /// </summary>
        public CBasePanel DownPartPanel;
        /// <summary>
        /// 处理下板部分时候
        /// </summary>
        public CBasePanel DownPanel;

        /// <summary>
        /// 为下板面要选择的旋转方式
        /// </summary>
        public int RotateModeForDown = 0;

        public bool HasSetSort;

        /// <summary>
        /// 生成板件错误的原因
        /// </summary>
        public string PanelErrorMsg { get; set; }

        /// <summary>
        /// 在内存中的加工对象（NcBarcode需要赋值）
        /// </summary>
        public List<BaseCamObject> CamObjects
        {
            get
            {
                // Each read builds a new list from this board's collections, so a list held from
                // an earlier read, or from another board, is not changed by later reads.

                // The concatenation order fixes the order of the combined list. The obsolete
                // DoorLocks list is not included, and the setter's value is not used by reads.
                return new List<BaseCamObject>()
                     .Concat(Holes)
                     .Concat(ObliqueHoles)
                     .Concat(Slots)
                     .Concat(ObliqueSlots)
                     .Concat(Millings)
                     .Concat(DoorHandles)
                     .Concat(DoorGemels)
                     .Concat(DoorKeyHoles)
                     .Concat(DoorHinges)
                     .Concat(DoorClosers)
                     .Concat(ObjCollection)
                     .Concat(Lamellos)
                     .Concat(Locks).ToList();
            }
            // The assigned list is kept for this board only, and reads do not use it.
            set { camObjects = value; }
        }

        /// <summary>
        /// 尝试获取长宽和形位边）
        /// 边的顺序是：上下左右，正反左右
        /// </summary>
        public List<double> RectEdges
        {
            get
            {
                var edges = new List<double>();
                
                // Takes up to four comma-separated values from EdgeFBLR; text that does not parse
                // becomes 0, and a short or empty string is padded with zeros.
                var parts = this.EdgeFBLR.Split(',').ToList();
                foreach (var part in parts)
                {
                    double val;
                    double.TryParse(part, out val);
                    edges.Add(val);
                    if (edges.Count == 4)
                        break;
                }
                
                for (int i = 0; i < 4; i++)
                {
                    if (i == edges.Count)
                        edges.Add(0);
                }

                // The two swaps and the reverse turn input order a,b,c,d into d,a,c,b; for example
                // "1,2,3,4" yields 4,1,3,2.
                double da = edges[2];
                edges[2] = edges[3];
                edges[3] = da;

                da = edges[1];
                edges[1] = edges[2];
                edges[2] = da;

                edges.Reverse();

                return edges;
            }
        }

        /// <summary>
        /// 表面缩排字符串
        /// </summary>
        public string EdgeFBLR { get; set; } = "";

        /// <summary>
        /// 板件是否为3D板件
        /// </summary>
        public bool DxfPanel3D { get; set; }
        /// <summary>
        /// 打CAM码所需要的信息，赋值时间，从Dxf文件中获取，扫描Dxf文件之后
        /// </summary>
        public PanelDxfSideEntity DxfInfoForPanel3D { get; set; }

        /// <summary>
        /// 板件中心坐标，该坐标是指板件相对于板件的定位点而言的
        /// </summary>
        public Vector3 PanelCenter
        {
            get
            {
                // Half the nominal size on each axis. The sign flips when the outline lies mostly
                // on the negative side of an axis, so the centre follows a board placed in a
                // negative quadrant. It throws if Vertexes is empty.
                var center = new Vector3(Length / 2, Width / 2, Thickness / 2);

                double panMinX = Vertexes.Min(v => v.Position.X);
                double panMaxX = Vertexes.Max(v => v.Position.X);
                double panMinY = Vertexes.Min(v => v.Position.Y);
                double panMaxY = Vertexes.Max(v => v.Position.Y);

                if (panMinX + panMaxX < 0)
                    center.X *= -1;
                if (panMinY + panMaxY < 0)
                    center.Y *= -1;

                return center;
            }
        }

        /// <summary>
        /// X的最小值
        /// </summary>
        public double MinX
        {
            // These four limits come from the outline vertices rather than Length and Width, and
            // they throw while Vertexes is empty.
            get { return Vertexes.Min(v => v.Position.X); }
        }

        /// <summary>
        /// Y的最小值
        /// </summary>
        public double MinY
        {
            get { return Vertexes.Min(v => v.Position.Y); }
        }

        /// <summary>
        /// X的最大值
        /// </summary>
        public double MaxX
        {
            get { return Vertexes.Max(v => v.Position.X); }
        }

        /// <summary>
        /// Y的最大值
        /// </summary>
        public double MaxY
        {
            get { return Vertexes.Max(v => v.Position.Y); }
        }

        // -- members the netMap readers use --
        /// <summary>
        /// 板件文件解析版本 (readers pass it to the file parser)
        /// </summary>
        public static int PanelParseVersion = 1;

        /// <summary>
        /// 按轮廓顶点刷新板件尺寸: Length 为 X 方向跨度, Width 为 Y 方向跨度 (无轮廓时不变)
        /// </summary>
        public void RefreshPanelSize()
        {
            if (Vertexes == null || Vertexes.Count == 0)
                return;
            Length = MaxX - MinX;
            Width = MaxY - MinY;
        }

        /// <summary>
        /// 加工对象集合
        /// </summary>
        public List<CBaseHole> Holes = new List<CBaseHole>();

        /// <summary>
        /// 斜角舰洞
        /// </summary>
        public List<CBaseObliqueHole> ObliqueHoles = new List<CBaseObliqueHole>();

        /// <summary>
        /// 槽
        /// </summary>
        public List<CBaseSlot> Slots = new List<CBaseSlot>();

        public List<CBaseObliqueSlot> ObliqueSlots = new List<CBaseObliqueSlot>();

        /// <summary>
        /// 铣
        /// </summary>
        public List<CBaseMilling> Millings = new List<CBaseMilling>();

        /// <summary>
        /// 拉手孔
        /// </summary>
        public List<CBaseDoorHandle> DoorHandles = new List<CBaseDoorHandle>();

        /// <summary>
        /// 滑轨孔
        /// </summary>
        public List<CBaseDoorGemel> DoorGemels = new List<CBaseDoorGemel>();

        /// <summary>
        /// 钥匙孔
        /// </summary>
        public List<CBaseDoorKeyHole> DoorKeyHoles { get; set; } = new List<CBaseDoorKeyHole>();


        /// <summary>
        /// 铰链孔
        /// </summary>
        public List<CBaseDoorHinge> DoorHinges = new List<CBaseDoorHinge>();

        /// <summary>
        /// 门关闭器
        /// </summary>
        public List<CBaseDoorCloser> DoorClosers = new List<CBaseDoorCloser>();

        /// <summary>
        /// 锁孔
        /// </summary>
        [Obsolete]
        public List<CBaseDoorLock> DoorLocks = new List<CBaseDoorLock>();

        /// <summary>
        /// 打孔铣数据集合
        /// </summary>
        public List<BaseCamObject> ObjCollection = new List<BaseCamObject>();

        /// <summary>
        /// 用户修改参数集合
        /// </summary>
        public List<BaseGuideParam> ObjParamList = new List<BaseGuideParam>();

        /// <summary>
        /// 边集合
        /// </summary>
        public List<CEdge> Edges = new List<CEdge>();

        /// <summary>
        /// 几何模型顶点集合
        /// </summary>
        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

        /// <summary>
        /// 拉米诺
        /// </summary>
        public List<CBaseLamello> Lamellos = new List<CBaseLamello>();

        /// <summary>
        /// 乐扣
        /// </summary>
        public List<CBaseLock> Locks = new List<CBaseLock>();

        /// <summary>
        /// 当前板件的Guid标识
        /// </summary>
        public string GuIdCode = Guid.NewGuid().ToString("N");

        public bool IsAllowRotatePanel = true;

        /// <summary>
        /// 是否使用双联板加工模式：0表示整块板加工，1表示分开加工
        /// </summary>
        public int DoublePanelModeType = -1;



        public RotatePanelEnum SubPanelRotateType = RotatePanelEnum.None;

        public bool NeedRefreshSub = true;

        
        public Dictionary<RotatePanelEnum, CBasePanel> SubPartRotatePanelDic = new Dictionary<RotatePanelEnum, CBasePanel>();
        public DoubleInClassEntity AxisWPosition = new DoubleInClassEntity();
        public List<BaseCamObject> NeedMachineList = new List<BaseCamObject>();
        public List<BaseCamObject> CanMachineList = new List<BaseCamObject>();
        public List<BaseCamObject> CanNotMachineList = new List<BaseCamObject>();
        public List<RotatePanelEnum> SubPanelMachineSort = new List<RotatePanelEnum>();
        public List<BaseCamObject> PanelObjSubAll = new List<BaseCamObject>();
        public List<LwPolylineVertex> CutVertexes = new List<LwPolylineVertex>();
        public List<MachingSortEntity> CamMachingSort = new List<MachingSortEntity>();
        public List<string> HasMachinedObjectGuIds = new List<string>();

        /// <summary>
        /// This board's list as last assigned; only the CamObjects setter writes it.
        /// </summary>
        private List<BaseCamObject> camObjects { get; set; } = new List<BaseCamObject>();

        public object cuttingProfile { get; set; }

        public double CutLength { get; set; }

        public double CutWidth { get; set; }
    }
}
