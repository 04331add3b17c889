/*
 * Loads panel models from files. GetBans opens each path with FreeCadHelper.Open using
 * CBasePanel.PanelParseVersion, then refreshes the size of every loaded panel in a second pass.
 * OpenBanForScan wraps it for a front/back pair of paths and returns the first panel, or null when
 * nothing was loaded.
 */
using netDxf.Entities;
using netDxf;
using netDxf.Header;
using netDxf.Tables;
using netDxf.Units;
using System.Collections.Generic;
using netCore.Model;
using netCore;
using netToolLib;
using netModel;
using Obledex.Phoenix.Log;
using netHole;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;

namespace netMap
{
    /// <summary>
    /// 板件挖槽读取器
    /// </summary>
    public class CBanParser
    {
        public CBasePanel OpenBanForScan(string fileNameFront, string fileNameBack, IxneNia map)
        {
            List<string> fileNames=new List<string>();
            fileNames.Add(fileNameFront);
            fileNames.Add(fileNameBack);
            // Both files are opened and refreshed. Only index 0, the panel from the front path, is
            // handed back.
            var openFileResult = GetBans(fileNames, map);
            // The null check guards the result; GetBans as shown always returns a list, which is
            // empty only if no paths are given.
            if (openFileResult != null && openFileResult.Count > 0)
            {
               var cBasePanel= openFileResult[0];
                return cBasePanel;
            }
        

            return null;
        }


        private void OpenBans(List<string> filePaths, IxneNia map)
        {
        }
      
        /// <summary>
        /// 加载板件
        /// </summary>
        public List<CBasePanel> GetBans(List<string> filePaths, IxneNia map)
        {
            var result = new List<CBasePanel>();
            foreach (var filePath in filePaths)
            {
                // Panels are added in the same order as the paths, so index 0 always comes from
                // the first path.
                result.Add(FreeCadHelper.Open(filePath, CBasePanel.PanelParseVersion));
            }

            // Sizes are refreshed only after every path has been opened. The loop would throw if
            // Open returned null for a path.
            foreach (CBasePanel panelFront in result)
                panelFront.RefreshPanelSize();
            return result;
        }

        public void OpenBans(string fileDir, IxneNia map)
        {
        }
    }
}
