/*
 * Loads and saves two ordered lists of processing-element selection features, the priority list
 * and the later list held in CHoleVar, as an XML file under a WHCAM_XML root. ReadHoleParams
 * replaces both lists with the file's entries. WriteHoleParams writes them back in list order.
 * Both methods use the same element and attribute layout, and CHoleVar is the shared state they
 * exchange data through.
 */
using netCore;
using netModel.netHole;
using NceCrcHelper;
using System;
using System.Xml;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using System.IO;
namespace netHole
{
    public class CProcessElementOrderHelper
    {
        //读取孔位参数
        public static void ReadHoleParams(string filePath)
        {
            // A missing file returns at once and leaves both CHoleVar lists untouched; only an
            // existing file clears and reloads them.
            if (!FileHelper.IsExistFile(filePath))
            {
                return;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);

                // The list is cleared before parsing. An exception in any entry therefore leaves
                // it empty or holding only the entries parsed before the failure, because the
                // catch below only logs.
                CHoleVar.ProcessElementOrderesPriority.Clear();
                // A document without a WHCAM_XML root makes SelectSingleNode return null and the
                // chained call throws into the catch; a missing section element just leaves that
                // list cleared.
                var processElementOrderesPriorityNode = doc.SelectSingleNode("WHCAM_XML").SelectSingleNode("ProcessElementOrderesPriority") as XmlElement;
                if (processElementOrderesPriorityNode != null)
                {
                    foreach (XmlElement item in processElementOrderesPriorityNode.SelectNodes("ProcessElementOrder"))
                    {
                        ProcessingElementSelectionFeature holeModel = new ProcessingElementSelectionFeature();
                        holeModel.CamObjTypeIndex = item.GetAttribute("CamObjTypeIndex");
                        // FaceType, Width and Depth are required: an absent attribute gives an
                        // empty string and Parse throws. Parsing uses the current culture,
                        // matching the ToString calls in WriteHoleParams.
                        holeModel.FaceType = int.Parse(item.GetAttribute("FaceType"));
                        holeModel.Width = double.Parse(item.GetAttribute("Width"));
                        holeModel.Depth = double.Parse(item.GetAttribute("Depth"));
                        // IsEnable is optional; without it the property keeps the value a new
                        // ProcessingElementSelectionFeature starts with.
                        if (item.HasAttribute("IsEnable"))
                        {
                            holeModel.IsEnable = bool.Parse(item.GetAttribute("IsEnable"));
                        }
                        CHoleVar.ProcessElementOrderesPriority.Add(holeModel);
                    }
                }
                CHoleVar.ProcessElementOrderesLater.Clear();
                var processElementOrderesLaterNode = doc.SelectSingleNode("WHCAM_XML").SelectSingleNode("ProcessElementOrderesLater") as XmlElement;
                if (processElementOrderesLaterNode != null)
                {
                    foreach (XmlElement item in processElementOrderesLaterNode.SelectNodes("ProcessElementOrder"))
                    {
                        ProcessingElementSelectionFeature holeModel = new ProcessingElementSelectionFeature();
                        holeModel.CamObjTypeIndex = item.GetAttribute("CamObjTypeIndex");
                        holeModel.FaceType = int.Parse(item.GetAttribute("FaceType"));
                        holeModel.Width = double.Parse(item.GetAttribute("Width"));
                        holeModel.Depth = double.Parse(item.GetAttribute("Depth"));
                        if (item.HasAttribute("IsEnable"))
                        {
                            holeModel.IsEnable = bool.Parse(item.GetAttribute("IsEnable"));
                        }
                        CHoleVar.ProcessElementOrderesLater.Add(holeModel);
                    }
                }
            }
            catch (Exception ex)
            {


                Log.Inner(filePath + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        //写入孔位参数
        public static bool WriteHoleParams(string filePath)
        {
            // The whole document is built in memory before anything touches the disk, and true is
            // returned only after the save succeeds.
            bool ret = false;
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement("WHCAM_XML");
            root.SetAttribute("Version", "1.0");

            // Both sections are written even when a list is empty, keeping the layout
            // ReadHoleParams expects. Entries go out in list order, which is the order they are
            // read back in.
            XmlElement processElementOrderesPriorityElement = doc.CreateElement("ProcessElementOrderesPriority");
            foreach (var item in CHoleVar.ProcessElementOrderesPriority)
            {
                XmlElement node = doc.CreateElement("ProcessElementOrder");
                node.SetAttribute("CamObjTypeIndex", item.CamObjTypeIndex.ToString());
                node.SetAttribute("FaceType", item.FaceType.ToString());
                node.SetAttribute("Width", item.Width.ToString());
                node.SetAttribute("Depth", item.Depth.ToString());
                node.SetAttribute("IsEnable", item.IsEnable.ToString());
                processElementOrderesPriorityElement.AppendChild(node);
            }
            root.AppendChild(processElementOrderesPriorityElement);

            XmlElement processElementOrderesLaterElement = doc.CreateElement("ProcessElementOrderesLater");
            foreach (var item in CHoleVar.ProcessElementOrderesLater)
            {
                XmlElement node = doc.CreateElement("ProcessElementOrder");
                node.SetAttribute("CamObjTypeIndex", item.CamObjTypeIndex.ToString());
                node.SetAttribute("FaceType", item.FaceType.ToString());
                node.SetAttribute("Width", item.Width.ToString());
                node.SetAttribute("Depth", item.Depth.ToString());
                node.SetAttribute("IsEnable", item.IsEnable.ToString());
                processElementOrderesLaterElement.AppendChild(node);
            }
            root.AppendChild(processElementOrderesLaterElement);

            doc.AppendChild(root);

            try
            {
                // The target directory is created first so a save into a new folder can succeed; a
                // failure here or in Save is logged as a warning and the method returns false.
                FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(filePath));
                doc.Save(filePath);
                ret = true;
                Log.Write("Inner", Localizer.LS("netOrder.Log.SaveHoleParamC", "保存孔位参数：") + filePath + "\r\n");
            }
            catch (Exception ex)
            {
                Log.Warning(filePath + "\r\n" + ex.Message);
            }
            return ret;
        }
    }
}
