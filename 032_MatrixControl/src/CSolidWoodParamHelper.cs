/*
 * Reads and writes three solid-wood base parameters as attributes of a SolidWoodParam element
 * under a WHCAM_XML root: FeedingLen, RetreatingLen and MaxToolRadius. The writer builds that
 * layout from a dictionary, rounding each value to three decimals. The reader expects the same
 * layout back and parses each attribute as a float. Exceptions raised inside either method's try
 * block are logged by message and reported as a false return.
 */
using netCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace MatrixControl
{
    /// <summary>
    /// 实木实木基本参数文件Helper类
    /// </summary>
    public class CSolidWoodParamHelper
    {
        /// <summary>
        /// 读取实木基本参数文件
        /// </summary>
        /// <param name="filePath">实木基本参数文件路径</param>
        /// <returns></returns>
        public bool ReadSolidWoodParamXML(string filePath, ref float feedingLen, ref float retreatingLen, ref float maxToolRadius)
        {
            // A missing file or a failed read is reported as false, and then the ref values are left
            // untouched.
            if (!FileHelper.IsExistFile(filePath))
                return false;
            try
            {
                XmlDocument doc = new XmlDocument();
                // Load throws on an unreadable or malformed file, and a missing WHCAM_XML or
                // SolidWoodParam node makes the next call throw on null; the catch turns any of
                // these into false.
                doc.Load(filePath);
                XmlElement root = (XmlElement)doc.SelectSingleNode("WHCAM_XML").SelectSingleNode("SolidWoodParam");

                // float.Parse uses the current culture, as does the writer's ToString(), so a file
                // round-trips when written and read under the same culture; a missing attribute
                // comes back as an empty string and fails to parse.
                float feeding = float.Parse(root.GetAttribute("FeedingLen"));
                float retreating = float.Parse(root.GetAttribute("RetreatingLen"));
                float maxRadius = float.Parse(root.GetAttribute("MaxToolRadius"));
                // Parsing into locals first means the ref outputs are assigned together, and only
                // after all three parses have succeeded.
                feedingLen = feeding;
                retreatingLen = retreating;
                maxToolRadius = maxRadius;
            }
            catch (Exception em)
            {
                Log.Error(em.Message);
                return false;
            }
            // Reached only when all three values were read.
            return true;
        }

        /// <summary>
        /// 保存实木基本参数文件
        /// </summary>
        /// <param name="filePath">实木基本参数文件路径</param>
        /// <param name="sWParam">基本参数</param>
        /// <returns></returns>
        public bool WriteSolidWoodParamXML(string filePath, Dictionary<string, dynamic> sWParam)
        {
            bool isSucceed = false;
            XmlDocument doc = new XmlDocument();
            XmlElement systemRoot = doc.CreateElement("WHCAM_XML");
            systemRoot.SetAttribute("Version", "1.0");
            XmlElement root = doc.CreateElement("SolidWoodParam");

            // sWParam must hold all three keys with numeric values, because these lookups and the
            // dynamic Math.Round calls run before the try block and any failure throws to the
            // caller; for example, 12.34567 is stored as 12.346.
            root.SetAttribute("FeedingLen", Math.Round((sWParam["FeedingLen"]), 3).ToString());
            root.SetAttribute("RetreatingLen", Math.Round((sWParam["RetreatingLen"]), 3).ToString());
            root.SetAttribute("MaxToolRadius", Math.Round((sWParam["MaxToolRadius"]), 3).ToString());

            systemRoot.AppendChild(root);
            doc.AppendChild(systemRoot);

            try
            {
                // The target folder is created first so that saving to a new path does not fail
                // for a missing directory.
                FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(filePath));
                doc.Save(filePath);
                isSucceed = true;
            }
            catch (Exception em)
            {
                Log.Error(em.Message);
            }
            return isSucceed;
        }
    }
}
