/*
 * Deletes selected build outputs from a DAC directory. ClearDacDir stores the directory in the
 * shared static DAC_Dir field. GetDacPattern turns DacTypeList into file-name patterns through the
 * DacPattern table. ClearDacFiles then deletes each matching file in that directory and all its
 * subdirectories, so it relies on DAC_Dir having been set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PLCDevelopment;
using ICSharpCode.SharpDevelop;

namespace NcConfig
{
    public static class DacManager
    {
        private static string DAC_Dir = String.Empty;

        /// <summary>
        /// These are the file-name patterns per type, passed to Directory.GetFiles as search
        /// patterns. IODesc and IOMap are listed here but are absent from DacTypeList, so their
        /// files are not cleared.
        /// </summary>
        private static Dictionary<DacFileType, string[]> DacPattern { get; } = new Dictionary<DacFileType, string[]>()
        {
            {DacFileType.Mod,new string[]{"Mods.dll","ModsV2.dll","ModsZ.dll","GAccessor.dll"} },
            {DacFileType.IODesc,new string[]{ "IODesc.cfg"} },
            {DacFileType.IOMap,new string[]{"IOMap.cfg.dll"} },
            {DacFileType.PLC,new string[]{"NcStudio.plc.dll"} },
            {DacFileType.NcProg,new string[]{"ncprog_files.lua"} },
            {DacFileType.Target,new string[]{"target_files.lua"} },
        };

        /// <summary>
        /// 清空DAC区域代码(根据匹配类型)
        /// </summary>
        private static bool ClearDacFiles(List<string> filePattern)
        {
            string[] files = new string[] { };

            // A null or empty pattern list means every file under the directory is removed.
            if (filePattern == null || filePattern.Count <= 0)
            {
                files = Directory.GetFiles(DAC_Dir, "*", SearchOption.AllDirectories);
            }
            else
            {
                files = filePattern
                    .SelectMany<string, string>(pattern => Directory.GetFiles(DAC_Dir, pattern, SearchOption.AllDirectories)).ToArray();
            }

            //不删除目录
            int deleteCount = 0;
            foreach (string file in files)
            {
                try
                {                    
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                    ++deleteCount;
                }
                catch (Exception ex)
                {
                    SD.Log.Error(ex);
                }
            }

            // Returns true only when every found file was deleted; each failure is logged and
            // turns the result false.
            if (deleteCount == files.Length)
            {
                return true;
            }
            return false;
        }
        
        private static List<DacFileType> DacTypeList = new List<DacFileType>()
        {
            DacFileType.Mod,
            DacFileType.PLC,
            DacFileType.NcProg,
            DacFileType.Target,
        };

        /// <summary>
        /// Flattens the patterns of each type in DacTypeList in order; with Mod, PLC, NcProg and
        /// Target this yields 4 + 1 + 1 + 1 = 7 patterns.
        /// </summary>
        private static List<string> GetDacPattern()
        {
            List<string> pattern = new List<string>();
            foreach (var type in DacTypeList)
            {
                if (DacPattern.ContainsKey(type))
                {
                    var value = DacPattern[type];
                    if (value != null && value.Length > 0)
                    {
                        pattern.AddRange(value);
                    }
                }
            }
            return pattern;
        }

        public static void ClearDacDir(string dacDir)
        {
            // A null, empty or missing directory leaves DAC_Dir unchanged and deletes nothing.
            if (!string.IsNullOrEmpty(dacDir) && Directory.Exists(dacDir))
            {
                DAC_Dir = dacDir;
                var pattern = GetDacPattern();
                ClearDacFiles(pattern);
            }
        }
    }
}
