using System.Collections.Generic;
using System.Windows.Forms;
using netCore;
using netCore.Model;
using netHole;

namespace netMap
{
    /// <summary>
    /// mpr文件解析
    /// </summary>
    public class CMprParser
    {
        /// <summary>
        /// The front and back files give one panel together, not one panel each.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CBasePanel OpenMprForScan(string fileNameFront, string fileNameBack, IxneNia map)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenMprs(List<string> filePaths, IxneNia map)
        {
        }

        /// <summary>
        /// Unlike the list overload, this directory overload also returns the panels it read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<CBasePanel> OpenMprs(string fileDir, IxneNia map)
        {
            return null;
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
