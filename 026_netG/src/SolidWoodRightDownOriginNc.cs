/*
 * Builds a cutting-machine NC program from polylines held in a parameter dictionary and writes it
 * to a file. It checks the input and the output directory, then appends the start codes and tool
 * selection. It passes the polylines to a path generator chosen by working mode, then appends the
 * end codes. The shared StringBuilder and block counter go by ref, so each step continues the same
 * numbering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using netDxf;
using System.IO;
using Obledex.Phoenix.Localization;
using netCore;

namespace netG
{
    /// <summary>
    /// 旨在右下角为原点的开料机适应。
    /// 实心木板开料机橙子系统第2种尺寸定义方式
    /// </summary>
    public partial class SolidWoodRightDownOriginNc
    {
        /// <summary>
        /// Returns false with msg set on any failure; text appended before a failure stays in the
        /// caller's builder.
        /// </summary>
        public bool GenNc(Dictionary<string, dynamic> processParams, string ncPath, ref string msg, ref StringBuilder stringBuilder, ref int iNo)
        {
            var blRet = false;

            List<List<Vector3>> polylinesA = processParams["LeftToRigth"];
            List<List<Vector3>> polylinesB = processParams["RightToLeft"];

            // Only the left-to-right list is checked; an empty list returns before anything is
            // appended.
            if (polylinesA.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return blRet;
            }

            if (!netCore.FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return blRet;
            }

            stringBuilder.AppendLine("N" + iNo++ + " M199");
            stringBuilder.AppendLine("N" + iNo++ + " M200");
            // M05 is written only when the key exists and is false; a missing key skips it.
            if (processParams.ContainsKey("IsMelraNex") && !processParams["IsMelraNex"])
                stringBuilder.AppendLine("N" + iNo++ + " M05");

            stringBuilder.AppendLine(string.Format("N{0} T{1}", iNo++, processParams["CutToolNo"]));

            var polylines = new List<List<Vector3>>();

            // Mode 2 rebuilds the right-to-left list from the left-to-right one: for 5 lines,
            // indexes 0, 2 and 4 go to polylines and 1 and 3 go to polylinesB. Clear empties the
            // list object stored in the dictionary.
            if (processParams["WorkingMode"] == 2)
            {
                polylinesB.Clear();
                for (var i = 0; i < polylinesA.Count; i++)
                {
                    if (Convert.ToBoolean(i % 2))
                    {
                        polylinesB.Add(polylinesA[i]);
                    }
                    else
                    {
                        polylines.Add(polylinesA[i]);
                    }
                }
            }

            // Modes 0 and 1 differ only in the flag passed; any unknown mode is handled as mode 0.
            switch (processParams["WorkingMode"])
            {
                case 1:
                    GenPolylinePointsNcU90(processParams, polylinesA, polylinesB, true, ref stringBuilder, ref iNo);
                    break;
                case 0:
                    GenPolylinePointsNcU90(processParams, polylinesA, polylinesB, false, ref stringBuilder, ref iNo);
                    break;
                case 2:
                    GenPolylinePointsNcSingleLineBack(processParams, polylines, polylinesB, ref stringBuilder, ref iNo);
                    break;
                case 3://U90单上下连接
                    GenPolylinePointsNcSingleLineU90OneDir(processParams, polylinesA, ref stringBuilder, ref iNo);
                    break;
                default:
                    GenPolylinePointsNcU90(processParams, polylinesA, polylinesB, false, ref stringBuilder, ref iNo);
                    break;
            }

            stringBuilder.AppendLine(string.Format("N{0} M207", iNo++));
            stringBuilder.AppendLine("N" + iNo++ + " M30");

            //写入文件
            blRet = NcFileHelper.WriteNcFile(ncPath, stringBuilder, ref msg);

            return blRet;
        }
    }
}
