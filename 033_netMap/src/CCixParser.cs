/*
 * Declares a CIX reader with two public entry points, one taking a directory and one a list of
 * paths, each with an IxneNia map. Both bodies contain no statements, so calls change nothing.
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
using netModel.netHole;
using System.Linq.Expressions;
using netModel.netHole.BasePanelHoleSlot;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// CIX读取器
    /// </summary>
    public class CCixParser
    {
        public  void OpenCixsID(string fileDir, IxneNia map)
        {
        }

        public void OpenCixsNoTranslation(List<string> filePaths, IxneNia map)
        {
        }
    }
}
