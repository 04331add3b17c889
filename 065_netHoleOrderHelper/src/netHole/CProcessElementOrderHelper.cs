/*
 * Loads and saves the two shared lists of ProcessingElementSelectionFeature entries held on
 * CHoleVar, the priority list and the later list, as XML under a WHCAM_XML root. ReadHoleParams
 * replaces both lists from a file's ProcessElementOrderesPriority and ProcessElementOrderesLater
 * sections. WriteHoleParams writes the current lists back in the same element and attribute
 * layout, so a file it writes can be read by ReadHoleParams. Both methods work directly on the
 * static lists, so other code sees a change as soon as it is made.
 */
using netCore;
using netModel.netHole;
using System;
using System.Xml;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace netHole
{
    public class CProcessElementOrderHelper
    {
        /// <summary>
        /// Replaces CHoleVar's two lists with the file's entries, in document order. A missing file
        /// returns at once and leaves both lists as they were.
        /// </summary>
        public static void ReadHoleParams(string filePath)
        {
            if (!FileHelper.IsExistFile(filePath))
            {
                return;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);
          
                // The priority list is cleared before its section is looked up, so a file without
                // that section leaves the list empty. A missing WHCAM_XML root makes
                // SelectSingleNode return null, and the chained call then throws into the catch
                // below.
                CHoleVar.ProcessElementOrderesPriority.Clear();
                XmlElement ProcessingElementSelectionFeature = (XmlElement)doc.SelectSingleNode("WHCAM_XML").SelectSingleNode("ProcessElementOrderesPriority");
                if (ProcessingElementSelectionFeature != null)
                {
                    foreach (XmlElement eleProcessingElementSelectionFeature in ProcessingElementSelectionFeature.SelectNodes("ProcessElementOrder"))
                    {
                        ProcessingElementSelectionFeature item = new ProcessingElementSelectionFeature();
                        item.CamObjTypeIndex = eleProcessingElementSelectionFeature.GetAttribute("CamObjTypeIndex");
                        // Parse throws on a missing or malformed attribute. That ends the whole
                        // read, so entries added up to that point stay, and the later list may not
                        // have been cleared yet.
                        item.FaceType = Int32.Parse(eleProcessingElementSelectionFeature.GetAttribute("FaceType"));
                        item.Width = Double.Parse(eleProcessingElementSelectionFeature.GetAttribute("Width"));
                        item.Depth = Double.Parse(eleProcessingElementSelectionFeature.GetAttribute("Depth"));
                        // IsEnable is optional. Without it, the item keeps the value a new
                        // ProcessingElementSelectionFeature starts with.
                        if (eleProcessingElementSelectionFeature.HasAttribute("IsEnable"))
                        {
                            item.IsEnable = Boolean.Parse(eleProcessingElementSelectionFeature.GetAttribute("IsEnable"));
                        }
                        CHoleVar.ProcessElementOrderesPriority.Add(item);
                    }
                }

                // The later section is parsed the same way as the priority section, into the
                // second list.
                CHoleVar.ProcessElementOrderesLater.Clear();
                XmlElement ProcessingElementSelectionFeatureLater = (XmlElement)doc.SelectSingleNode("WHCAM_XML").SelectSingleNode("ProcessElementOrderesLater");
                if (ProcessingElementSelectionFeatureLater != null)
                {
                    foreach (XmlElement eleProcessingElementSelectionFeature in ProcessingElementSelectionFeatureLater.SelectNodes("ProcessElementOrder"))
                    {
                        ProcessingElementSelectionFeature item = new ProcessingElementSelectionFeature();
                        item.CamObjTypeIndex = eleProcessingElementSelectionFeature.GetAttribute("CamObjTypeIndex");
                        item.FaceType = Int32.Parse(eleProcessingElementSelectionFeature.GetAttribute("FaceType"));
                        item.Width = Double.Parse(eleProcessingElementSelectionFeature.GetAttribute("Width"));
                        item.Depth = Double.Parse(eleProcessingElementSelectionFeature.GetAttribute("Depth"));
                        if (eleProcessingElementSelectionFeature.HasAttribute("IsEnable"))
                        {
                            item.IsEnable = Boolean.Parse(eleProcessingElementSelectionFeature.GetAttribute("IsEnable"));
                        }
                        CHoleVar.ProcessElementOrderesLater.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the path and stack trace and are not rethrown. The method
                // returns nothing either way.
                Log.Inner(filePath + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the whole document in memory from CHoleVar's two lists before any file access.
        /// Returns true only when the save succeeded.
        /// </summary>
        public static bool WriteHoleParams(string filePath)
        {
            bool retVal = false;
            XmlDocument doc = new XmlDocument();
            XmlElement eleRoot = doc.CreateElement("WHCAM_XML");
            eleRoot.SetAttribute("Version", "1.0");

            // Both section elements are always written, even when a list is empty.
            XmlElement eleProcessingElementSelectionFeature = doc.CreateElement("ProcessElementOrderesPriority");
            foreach (ProcessingElementSelectionFeature item in CHoleVar.ProcessElementOrderesPriority)
            {
                XmlElement eleItem = doc.CreateElement("ProcessElementOrder");
                // Values are written with ToString and read back with Parse, and both use the
                // current culture's number format. IsEnable is written as True or False, which
                // Boolean.Parse accepts.
                eleItem.SetAttribute("CamObjTypeIndex", item.CamObjTypeIndex.ToString());
                eleItem.SetAttribute("FaceType", item.FaceType.ToString());
                eleItem.SetAttribute("Width", item.Width.ToString());
                eleItem.SetAttribute("Depth", item.Depth.ToString());
                eleItem.SetAttribute("IsEnable", item.IsEnable.ToString());
                eleProcessingElementSelectionFeature.AppendChild(eleItem);
            }

            eleRoot.AppendChild(eleProcessingElementSelectionFeature);

            XmlElement eleProcessingElementSelectionFeatureLater = doc.CreateElement("ProcessElementOrderesLater");
            foreach (ProcessingElementSelectionFeature item in CHoleVar.ProcessElementOrderesLater)
            {
                XmlElement eleItem = doc.CreateElement("ProcessElementOrder");
                eleItem.SetAttribute("CamObjTypeIndex", item.CamObjTypeIndex.ToString());
                eleItem.SetAttribute("FaceType", item.FaceType.ToString());
                eleItem.SetAttribute("Width", item.Width.ToString());
                eleItem.SetAttribute("Depth", item.Depth.ToString());
                eleItem.SetAttribute("IsEnable", item.IsEnable.ToString());
                eleProcessingElementSelectionFeatureLater.AppendChild(eleItem);
            }

            eleRoot.AppendChild(eleProcessingElementSelectionFeatureLater);


            doc.AppendChild(eleRoot);
            try
            {
                // The target folder is created first so that saving to a new path can succeed.
                // doc.Save replaces any existing file.
                FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(filePath));
                doc.Save(filePath);
                retVal = true;
                Log.Write("Inner", Localizer.LS("netOrder.Log.SaveHoleParamC", "保存孔位参数：") + filePath + "\r\n");
            }
            catch (Exception ex)
            {
                // A failure is logged as a warning and leaves retVal false.
                Log.Warning(filePath + "\r\n" + ex.Message);
            }
            return retVal;
        }
    }
}
