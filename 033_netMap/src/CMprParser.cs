/*
 * Loads MPR files as panels and places them on the map. ReadPanel uses a new parser for each file;
 * CDrillMath then converts each panel's machinings; AddPanelToMap adds the panel outline and its
 * top-view hole shapes as features with fresh GenIDs. Batch loading lays the panels side by side
 * along X and skips files that have no panel block. OpenMprForScan instead merges a second,
 * flipped file into the first panel. map.CurFileName ends up as the last file that was placed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using netCore;
using netCore.Model;
using netHole;
using netMapModel;
using netModel.netBmp;
using netToolLib;
using System.Linq;

namespace netMap
{
    /// <summary>
    /// mpr文件解析
    /// </summary>
    public class CMprParser
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CBasePanel OpenMprForScan(string fileNameFront, string fileNameBack, IxneNia map)
        {
            var paramUtil = new GlobalProcessParamUtil(1, map.ProcessParams);
            CPanel panel = ReadPanel(fileNameFront, paramUtil);
            // A front file with no 103 block yields null, and nothing is added to the map.
            if (panel == null)
                return null;
            if (!string.IsNullOrEmpty(fileNameBack))
            {
                // 反面文件是翻过来的同一块板 (绕Y轴翻面): 其上面的机加是本板的下面, X 镜像, 侧面左右互换
                CPanel back = ReadPanel(fileNameBack, paramUtil);
                if (back != null)
                {
                    foreach (var m in back.Machines)
                    {
                        // X is mirrored using the front panel's length, so X=100 on an 800-long
                        // panel becomes 700. Z is flipped, so a top hole at Z=18 on an 18-thick
                        // panel becomes 0, and a side hole at ZA 5 becomes 13. Y is kept, so the
                        // Front and Back faces stay as they are. The back panel's own size is not
                        // used.
                        m.X = panel.Length - m.X;
                        m.Z = panel.Thickness - m.Z;
                        switch ((OperatePlaneFlags)m.Face)
                        {
                            case OperatePlaneFlags.Up: m.Face = (ushort)OperatePlaneFlags.Down; break;
                            case OperatePlaneFlags.Down: m.Face = (ushort)OperatePlaneFlags.Up; break;
                            case OperatePlaneFlags.Left: m.Face = (ushort)OperatePlaneFlags.Right; break;
                            case OperatePlaneFlags.Right: m.Face = (ushort)OperatePlaneFlags.Left; break;
                        }
                        panel.Machines.Add(m);
                    }
                }
            }
            // Conversion runs after the merge, so the back file's machinings are converted
            // together with the front ones.
            CDrillMath.TranslateMachingToCamObjects(paramUtil, panel);
            // A scanned panel is always placed at X offset 0.
            AddPanelToMap(panel, map, 0);
            map.CurFileName = fileNameFront;
            return panel;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenMprs(List<string> filePaths, IxneNia map)
        {
            LoadMprs(filePaths, map);
        }

        /// <summary>
        /// 读入各文件的板件与孔, 并把板件外形与孔加入地图 (板件沿X方向依次排开); 读不出板件的文件跳过
        /// </summary>
        private List<CBasePanel> LoadMprs(IEnumerable<string> filePaths, IxneNia map)
        {
            var paramUtil = new GlobalProcessParamUtil(1, map.ProcessParams);
            var panels = new List<CBasePanel>();
            double baseX = 0;
            foreach (var filePath in filePaths)
            {
                CPanel panel = ReadPanel(filePath, paramUtil);
                if (panel == null)
                {
                    // A skipped file does not move baseX, so the next panel takes its place.
                    Obledex.Phoenix.Log.Logger.Log("MPR: no panel block in " + filePath, Obledex.Phoenix.Log.Logger.Warning);
                    continue;
                }
                CDrillMath.TranslateMachingToCamObjects(paramUtil, panel);
                AddPanelToMap(panel, map, baseX);
                // Each panel starts where the previous one ended. For example, lengths of 800 and
                // then 600 give offsets 0 and 800, and the next panel starts at 1400.
                baseX += panel.Length;
                map.CurFileName = filePath;
                panels.Add(panel);
            }
            return panels;
        }

        /// <summary>
        /// A new parser for each file keeps any parser state from carrying over between files. The
        /// result is null when ReadMpr finds no 103 block.
        /// </summary>
        private static CPanel ReadPanel(string filePath, GlobalProcessParamUtil paramUtil)
        {
            var parser = new CMprFileParser();
            parser.Initialize(paramUtil);
            CPanel panel = new CPanel();
            parser.ReadMpr(filePath, ref panel);
            return panel;
        }

        private static void AddPanelToMap(CPanel panel, IxneNia map, double baseX)
        {
            // The outline feature comes first in the list, so it gets the lowest GenID of this
            // panel.
            var features = new List<CFeature> { CDrillMath.AddLwPolylineFromPlane(panel, map, baseX, 0) };
            // Hole shapes are shifted by baseX. A circle moves its center; any other shape is
            // treated as a polyline and moves each vertex.
            foreach (var f in CDrillMath.AddCircleFromHole(panel.Holes, ViewModeFlags.vmTOP, panel))
            {
                if (f.Shape is CCircle)
                    ((CCircle)f.Shape).Center += new netDxf.Vector3(baseX, 0, 0);
                else
                    foreach (var v in ((CLwPolyLine)f.Shape).LwVertex)
                        v.Position += new netDxf.Vector2(baseX, 0);
                features.Add(f);
            }
            // Numbering starts one above the highest existing feature ID, or at 0 on an empty map.
            // It then rises by one for each new feature in list order.
            int genId = map.Features.Count == 0 ? 0 : map.Features.Max(f => f.ID) + 1;
            foreach (var f in features)
                f.Shape.GenID = genId++;
            map.AddFeatures(features);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<CBasePanel> OpenMprs(string fileDir, IxneNia map)
        {
            // Only the top directory is searched. Sorting by ordinal, ignoring case, fixes the
            // load order and therefore the X placement, whatever order the file system returns.
            var files = System.IO.Directory.GetFiles(fileDir, "*.mpr");
            System.Array.Sort(files, System.StringComparer.OrdinalIgnoreCase);
            return LoadMprs(files, map);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenMprsID(string fileDir, IxneNia map)
        {
        }

        /// <summary>
        /// 导入时，不考虑torino的方向，调试用
        /// </summary>
        /// <param name="filePaths"></param>
        /// <param name="map"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenMprsNoTranslation(List<string> filePaths, IxneNia map)
        {
        }
    }
}
