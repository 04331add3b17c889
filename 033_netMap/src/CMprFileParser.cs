/*
 * Reads one MPR text file into a CPanel. A code/value reader walks the file line by line, and
 * ReadMpr sorts the lines into two places: the [001 variable table, and one MPRElement for each
 * <ID block. The 103 block then sets the panel's length, width, thickness and rectangular outline,
 * and every other block is turned into machinings that are added to panel.Machines. Before any
 * number is read, a block value that names a [001 variable is replaced by that variable's value,
 * and a missing or unparsable number becomes 0. Only 102 blocks currently produce machinings: a
 * 102 point on the panel boundary becomes a side hole on that edge's face, and any other point
 * becomes a top hole.
 */
using netCore;
using netCore.Model;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel;
using netToolLib;
using System.Collections.Generic;
using netModel.netBmp;

namespace netMap
{
    /// <summary>
    /// Mpr文件读取
    /// 暂时支持的ID有：103板件块，133边槽块（只有一个槽的那种），102钻孔块，126刀槽块，139开孔（相当于102的机加定义），151倒角块，112燕尾槽块
    /// 
    /// 注：从XNest输出的Mpr文件中坐标均“基于板件左下角”
    /// </summary>
    internal class CMprFileParser
    {
        /// <summary>
        /// mpr文件原点：0.基于左下角
        /// </summary>
        private int mprEdgeSource = 0;

        private bool IsUseToolNumberInMprID105;

        private string MprIDsForToolMatch;

        private double UpSpindleDiameter;

        private double DownSpindleDiameter;

        private Dictionary<string, double> mprToolNoMatches = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Initialize(GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // Copies the edge-origin setting and the tool-matching settings from the shared
            // process parameters into this parser's fields.
            mprEdgeSource = sixSideDrillParamUtil.MPREdgeSource;
            IsUseToolNumberInMprID105 = sixSideDrillParamUtil.IsUseToolNumberInMprID105;
            MprIDsForToolMatch = sixSideDrillParamUtil.MprIDsForToolMatch;
        }

        #region 读取MPR

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ReadMpr(string fileName, ref CPanel panel)
        {
            // 文件结构: [H 文件头, [001 变量段 (名字="值"), ]n 轮廓段, <ID \名字\ 块及其 项="值", ! 结束
            var mprElements = new List<MPRElement>();
            // Holds the [001 variables by name. GetVariables later uses it to swap a block value
            // that equals a variable name for that variable's value.
            var valuePairs = new Dictionary<string, string>();
            using (var reader = new CMprCodeValueReader(fileName))
            {
                // The block that is receiving items. It is null outside a block, so header lines
                // and ]n contour lines are dropped instead of being attached to the previous
                // block.
                MPRElement element = null;
                bool inVariables = false;
                // Reading stops at end of file, where Code is null, or at the "!" end marker.
                // Anything after "!" is ignored.
                for (reader.Next(); reader.Code != null && reader.Code != "!"; reader.Next())
                {
                    string code = reader.Code;
                    if (code.StartsWith("<"))
                    {
                        int id;
                        // For a header line such as "<102 \BohrVert\", the reader gives the Code
                        // "<102", so id becomes 102. If TryParse fails, id stays 0 and the element
                        // still keeps the raw text as its Number.
                        int.TryParse(code.Substring(1), out id);
                        element = new MPRElement((BlockFlag)id, code.Substring(1));
                        mprElements.Add(element);
                        // A block header ends any variable section that was open.
                        inVariables = false;
                    }
                    else if (code.StartsWith("[") || code.StartsWith("]"))
                    {
                        // Only a section that is exactly "[001" collects variables; "[H", "]1" and
                        // the like switch collection off. Clearing element stops section lines
                        // from being attached to the block before them.
                        inVariables = code == "[001";
                        element = null;
                    }
                    else if (inVariables)
                        valuePairs[code] = reader.Value;
                    else if (element != null)
                        element.AddItemAndValue(code, reader.Value);
                }
            }

            // 没有板件块(103)的文件读不出板件
            var panelElement = mprElements.Find(e => e.BlockID == BlockFlag.ID103);
            // Without a 103 block the ref panel is set to null, even if the caller passed one in,
            // and callers take null to mean no panel.
            if (panelElement == null)
            {
                panel = null;
                return;
            }
            // A panel passed in by the caller is reused and filled in place.
            if (panel == null)
                panel = new CPanel();
            panel.FilePath = fileName;
            panel.Name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            // Size must be set before the machinings are built, because side-hole detection
            // compares coordinates with Length and Width, and top holes take their Z from
            // Thickness.
            SetPanelLenWidthHeight(panelElement, valuePairs, panel);
            foreach (var mprElement in mprElements)
            {
                // Reference comparison skips only the block that was used for the panel size. A
                // second 103 block would still go through GetMachining.
                if (mprElement == panelElement)
                    continue;
                // The contour, coordinate and vertex maps are passed as null, so this path works
                // only from the block's own items.
                var machinings = GetMachining(mprElement, valuePairs, null, panel, null, null);
                if (machinings != null)
                    panel.Machines.AddRange(machinings);
            }
        }

        /// <summary>
        /// 主要为三边封的UpSpindleFlag赋值为false
        /// </summary>
        /// <param name="outlineEdges">外形轮廓边集合</param>
        /// <param name="index">当前边的索引</param>
        /// <param name="allCount">轮廓边的总数目</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private CEdge FindPreEdge(List<CEdge> outlineEdges, int index, int allCount)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetPanelGrain(MPRElement mprElement, Dictionary<string, string> valuePairs, CPanel panel)
        {
        }

        /// <summary>
        /// 此方法如果修改，必须先weblinkeserver5.1中 明确 299块中的项
        /// </summary>
        /// <param name="mprElement">mpr块</param>
        /// <param name="valuePairs">此块的键值对</param>
        /// <param name="panel"></param>
        /// <param name="vertexesList">所有299块的集合</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetPanelEdges(MPRElement mprElement, Dictionary<string, string> valuePairs, CPanel panel, Dictionary<string, List<LwPolylineVertex>> vertexesList)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetPanelLenWidthHeight(MPRElement mprElement, Dictionary<string, string> valuePairs, CPanel panel)
        {
            // LA 长, BR 宽, DI 厚; 坐标基于板件左下角
            var vars = GetVariables(mprElement, valuePairs);
            // The value is either a literal or a variable name. For example, LA="800" gives 800,
            // and LA="L" with [001 L="800" also gives 800. A missing key gives 0.
            panel.Length = GetMprVal(vars, "LA");
            panel.Width = GetMprVal(vars, "BR");
            panel.Thickness = GetMprVal(vars, "DI");
            // Clearing first keeps a reused panel from collecting duplicate corners. The outline
            // is a rectangle from the lower-left origin: (0,0), (L,0), (L,W), (0,W).
            panel.Vertexes.Clear();
            panel.Vertexes.Add(new LwPolylineVertex(0, 0));
            panel.Vertexes.Add(new LwPolylineVertex(panel.Length, 0));
            panel.Vertexes.Add(new LwPolylineVertex(panel.Length, panel.Width));
            panel.Vertexes.Add(new LwPolylineVertex(0, panel.Width));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetPanelNameAndMaterial(MPRElement mprElement, CPanel panel)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetPanelName(string codeValue)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetPanelMaterial(string codeValue)
        {
            return null;
        }

        /// <summary>
        /// 获取某个块的机加
        /// </summary>
        /// <param name="mprElement">此块所代表的mpr块</param>
        /// <param name="valuePairs">某条mpr块解析后的键值对</param>
        /// <param name="panel"></param>
        /// <param name="vertexesList">299块的集合</param>
        /// <param name="coordinations">当前块的副坐标</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CMachining> GetMachining(MPRElement mprElement, Dictionary<string, string> valuePairs, Dictionary<string, List<LwPolylineVertex>> vertexesList, CPanel panel, Dictionary<string, Coordination> coordinations, Dictionary<string, string> vertexCoordinations)
        {
            // ID keeps the block's raw number text. GuIdCode is a new GUID in "N" format, which is
            // 32 hex digits with no dashes.
            var machining = new CMachining { ID = mprElement.Number, GuIdCode = System.Guid.NewGuid().ToString("N") };
            var vars = GetVariables(mprElement, valuePairs);
            // Every block kind other than 102 gets an empty list, not null, so ReadMpr simply adds
            // nothing for it.
            switch (mprElement.BlockID)
            {
                case BlockFlag.ID102:
                    return UpdateMachiningFor102And103(machining, mprElement, vars, panel);
                default:
                    return new List<CMachining>();
            }
        }

        /// <summary>
        /// 获取某个mpr块的变量集合
        /// </summary>
        /// <param name="mprElement"></param>
        /// <param name="valuePairs"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, string> GetVariables(MPRElement mprElement, Dictionary<string, string> valuePairs)
        {
            // 块中的值可以是[001段的变量名, 换成变量的值
            var vars = new Dictionary<string, string>();
            // Substitution is one level only: a value is replaced when it exactly matches a
            // variable name, and is otherwise kept as literal text. For example, DU="D" with D="8"
            // gives "8". If an item repeats a key, the later item wins.
            foreach (var item in mprElement.ItemAndValues)
            {
                string value;
                vars[item.Key] = valuePairs.TryGetValue(item.Value, out value) ? value : item.Value;
            }
            return vars;
        }

        /// <summary>
        /// 获取副坐标
        /// </summary>
        /// <param name="mprElements"></param>
        /// <param name="CoordinationList">副坐标表</param>
        /// <param name="valuePairs"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetCoordination(List<MPRElement> mprElements, Dictionary<string, Coordination> CoordinationList, Dictionary<string, string> valuePairs)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetContoures(List<MPRElement> mprElements, Dictionary<string, string> valuePairs, Dictionary<string, List<LwPolylineVertex>> vertexesList, Dictionary<string, Coordination> coordinations, Dictionary<string, string> vertexCoordinations)
        {
        }

        /// <summary>
        /// 解析102块或103块
        /// </summary>
        /// <param name="machining">以及增加一个机加对象</param>
        /// <param name="mprElement"></param>
        /// <param name="valuePairs"></param>
        /// <param name="panel"></param>
        /// <returns>有可能102块或103块，要新增其他机加（例如增加构造块，置空块）</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CMachining> UpdateMachiningFor102And103(CMachining machining, MPRElement mprElement, Dictionary<string, string> valuePairs, CPanel panel)
        {
            // XA/YA/ZA 位置, TI 深, DU 直径; 孔位在板边上的为侧孔 (按所在的边定面, 高 ZA), 其余为上面的孔
            machining.X = GetMprVal(valuePairs, "XA");
            machining.Y = GetMprVal(valuePairs, "YA");
            // Depth and diameter come straight from TI and DU. Either one is 0 when it is missing
            // or not numeric.
            machining.Depth = GetMprVal(valuePairs, "TI");
            machining.Diameter = GetMprVal(valuePairs, "DU");
            string tool;
            // ToolNumber is changed only when the block has TNO. Otherwise it keeps whatever value
            // the new CMachining started with.
            if (valuePairs.TryGetValue("TNO", out tool))
                machining.ToolNumber = tool;
            // A point inside the panel, or outside it, is a top hole: Type 2, face Up, with Z at
            // the full panel thickness. ZA is ignored in this case.
            if (!IsInPanelEdgeForSide(panel, new Vector2(machining.X, machining.Y)))
            {
                machining.Type = 2;
                machining.Face = (ushort)OperatePlaneFlags.Up;
                machining.Z = panel.Thickness;
            }
            else
            {
                // A point on the boundary is a side hole, with Z taken from ZA. The face is chosen
                // by the first test that matches, in this order: X≈0 is Left, X≈Length is Right,
                // Y≈0 is Front, and anything else is Back. For example, on an 800×400 panel,
                // (300,400) is Back and the corner (0,0) is Left.
                machining.Type = 1;
                machining.Z = GetMprVal(valuePairs, "ZA");
                if (System.Math.Abs(machining.X) < 0.001)
                    machining.Face = (ushort)OperatePlaneFlags.Left;
                else if (System.Math.Abs(machining.X - panel.Length) < 0.001)
                    machining.Face = (ushort)OperatePlaneFlags.Right;
                else if (System.Math.Abs(machining.Y) < 0.001)
                    machining.Face = (ushort)OperatePlaneFlags.Front;
                else
                    machining.Face = (ushort)OperatePlaneFlags.Back;
            }
            // One block gives exactly one machining here.
            return new List<CMachining> { machining };
        }

        /// <summary>
        /// 特别尺寸的孔径特殊处理为开里面机加
        /// 10.8 13.4 14.6
        /// </summary>
        /// <param name="machining"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SpecailDiameterHoleToLamello(CMachining machining)
        {
        }

        /// <summary>
        /// 里面机加 133
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CMachining> UpdateMachiningFor133(CMachining machining, MPRElement mprElement, CPanel panel, Dictionary<string, string> valuePairs, Dictionary<string, List<LwPolylineVertex>> vertexesList, Dictionary<string, Coordination> coordinations, Dictionary<string, string> vertexCoordinations)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CMachining> UpdateMachiningFor140(CMachining machining, MPRElement mprElement, CPanel panel, Dictionary<string, string> valuePairs, Dictionary<string, List<LwPolylineVertex>> vertexesList, Dictionary<string, Coordination> coordinations, Dictionary<string, string> vertexCoordinations)
        {
            return null;
        }

        /// <summary>
        /// 解析TNO 字长的T编号值
        /// </summary>
        /// <param name="mprID"></param>
        /// <param name="machining"></param>
        /// <param name="chunkValue"></param>
        /// <param name="valuePairs"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ProcessTNOWidth(BlockFlag mprID, CMachining machining, string chunkValue, Dictionary<string, string> valuePairs, CPanel panel)
        {
            return true;
        }

        /// <summary>
        /// 解析Mpr文件中的T个数值，获取对应的刀具直径
        /// </summary>
        /// <param name="machining"></param>
        /// <param name="mprElement"></param>
        /// <param name="toolNo"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ProcessT_(CMachining machining, MPRElement mprElement, string toolNo, CPanel panel)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CMachining> UpdateMachiningFor112And151And141(CMachining machining, MPRElement mprElement, Dictionary<string, string> valuePairs, CPanel panel)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsInPanelEdgeForSide(CPanel panel, Vector2 point)
        {
            // The tolerance is 0.001 in panel units, and the same tolerance is used for the face
            // tests in UpdateMachiningFor102And103.
            const double tolerance = 0.001;
            // The extent checks allow a point to lie on an edge line only within the panel's span
            // along that edge, tolerance included.
            bool inX = point.X > -tolerance && point.X < panel.Length + tolerance;
            bool inY = point.Y > -tolerance && point.Y < panel.Width + tolerance;
            // On an 800×400 panel, (800,200) is on the right edge and returns true, and (300,0) is
            // on the front edge and returns true. (300,200) is interior and returns false. (900,0)
            // is outside the X span and returns false.
            return (inY && (System.Math.Abs(point.X) < tolerance || System.Math.Abs(point.X - panel.Length) < tolerance))
                || (inX && (System.Math.Abs(point.Y) < tolerance || System.Math.Abs(point.Y - panel.Width) < tolerance));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CMachining> UpdateMachiningFor123(CMachining machining, MPRElement mprElement, Dictionary<string, string> valuePairs, CPanel panel)
        {
            return null;
        }

        /// <summary>
        /// φ3大孔块
        /// </summary>
        /// <param name="machining"></param>
        /// <param name="mprElement"></param>
        /// <param name="valuePairs"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CMachining> UpdateMachiningFor139(CMachining machining, MPRElement mprElement, Dictionary<string, string> valuePairs, CPanel panel)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CMachining> UpdateLockMachiningFor139(CMachining machining, MPRElement mprElement, Dictionary<string, string> valuePairs, CPanel panel)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double GetMprVal(Dictionary<string, string> valuePairs, string chunk)
        {
            string value;
            double result;
            // The value is parsed with the invariant culture and Float style, so "12.5", "-3" and
            // "1e2" read the same on any system locale. "12,5", an empty value or a missing key
            // all return 0.
            if (valuePairs.TryGetValue(chunk, out value) && double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
                return result;
            return 0;
        }

        #endregion
    }
}
