/*
 * Turns axes on or off by rewriting XML parameter files in the active configuration directory, and
 * renames per-axis parameter files when axis names change. SetAxisEnable first calls GetBusType.
 * GetBusType reads the controller type from the first Connection.cfg found across the
 * configuration directories and maps that type to a bus type through ControllerType.cfg in the
 * application data directory. Only on a bus controller is ServoManager.pmtx updated; each known
 * axis then gets its own .pmtx updated. ChangeAxisPmtxFileName merges the Default, OEM and Active
 * copies of an axis file, writes the result under the new name as .bak, deletes the old Active
 * file and moves the .bak into place, finishing each phase for every rename before starting the
 * next. Most failures are caught and appended to the build message view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core;
using NcConfig;


namespace Machine
{
    /// <summary>
    /// 伺服修改文件及非总线设备自定义轴修改文件
    /// </summary>
    public class AxesManagerEx
    {
        /// <summary>
        /// Created on the first read of Instance and returned by every later read.
        /// </summary>
        private static AxesManagerEx instance;                      //单例模式
        /// <summary>
        /// The array order is the search order: Active, OEM, Default, then Boot. GetBusType and
        /// UpdateServoFile take the first directory that holds the file. The values are captured
        /// once, when the singleton is constructed.
        /// </summary>
        public readonly string[] ConfigDirs = new string[] { Phoenix.Instance.ActiveConfigDir, Phoenix.Instance.OEMConfigDir, Phoenix.Instance.DefaultConfigDir,Phoenix.Instance.BootDir };   // 配置文件路径集合 {Active,OEM,Default,Boot}
        public const string CONTROLLER_BUSTYPE_CONFIG = "ControllerType.cfg";       //控制器 总线类型配置    
        public const string CONNECTION_CFG = "Connection.cfg";                           //通讯配置文件名
        public const string SERVOMANAGER_PMTX = "ServoManager.pmtx";    //ServoManager 文件名

        /// <summary>
        /// Pmts 文件夹名称
        /// </summary>
        public const string PMTS = "Pmts";


        public static AxesManagerEx Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AxesManagerEx();
                }
                return instance;
            }
        }

        #region 获取配置文件路径
        /// <summary>
        /// Active  Path
        /// </summary>
        public static string ActivePath
        {
            get
            {
                return Phoenix.Instance.ActiveConfigDir;
            }
        }

        /// <summary>
        /// OEM  Path
        /// </summary>
        public static string OEMPath
        {
            get
            {
                return Phoenix.Instance.OEMConfigDir;
            }
        }

        /// <summary>
        /// Default Path
        /// </summary>
        public static string DefaultPath
        {
            get
            {
                return Phoenix.Instance.DefaultConfigDir;
            }
        }
        #endregion

        // 获取总线类型信息Bus or NonBus 
        public BusType GetBusType()
        {
            // Starts as NonBus. It stays NonBus when no Connection.cfg exists, when the Controller
            // node is missing, when the controller is not listed, or when its listed Type is not a
            // BusType name.
            BusType busType = BusType.NonBus;
            string controllerName = "";
            string filePath = "";

            // When no directory holds the file, filePath is left at the Boot candidate, and the
            // File.Exists check below then skips all parsing.
            foreach (string configDir in ConfigDirs)
            {
                filePath = Path.Combine(configDir, CONNECTION_CFG);
                if (File.Exists(filePath))
                    break;
            }


            try
            {
                if (File.Exists(filePath))
                {
                    #region 根据通讯配置确定控制器
                    XmlDocument doc = new XmlDocument();
                    doc.Load(filePath);
                    XmlNode controllerNode = doc.SelectSingleNode("Connection/Bus/Controller");
                    if (controllerNode != null)
                    {
                        controllerName = controllerNode.Attributes["Type"].Value;
                        // The controller-to-bus mapping comes from the NcConfig folder under the
                        // data directory, not from the configuration directories. Loading it into
                        // the same XmlDocument replaces the connection content.
                        string configFilePath = Path.Combine((string)SD.PropertyService.DataDirectory, "NcConfig", CONTROLLER_BUSTYPE_CONFIG);
                        doc.Load(configFilePath);
                        // For example, a Controller Type of "K1" selects Controllers/Controller
                        // with Name "K1", and that node's own Type attribute is parsed as the bus
                        // type.
                        XmlNode xNode = doc.SelectSingleNode("Controllers/Controller[@Name='" + controllerName + "']");
                        if (xNode != null)
                        {
                            string BusTypeStr = xNode.Attributes["Type"].Value;
                            try
                            {
                                // Enum.Parse is case-sensitive here and throws on a name that is
                                // not a BusType member, so such a value falls back to NonBus.
                                busType = (BusType)Enum.Parse(typeof(BusType), BusTypeStr);
                            }
                            catch
                            {
                                busType = BusType.NonBus;
                            }
                        }

                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Errors such as a missing ControllerType.cfg or a Controller node without a Type
                // attribute end up here, and the method still returns NonBus.
                TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
            }
            return busType;
        }

        /// <summary>
        /// 修改Pmts/ServoManager.pmtx配置文件
        /// </summary>
        public void UpdateServoFile(List<int> axesID, bool enable)
        {
            // Every save in this method goes to this Active path. A copy found in another
            // configuration directory is only read as the starting content.
            string activeDir = Path.Combine(Phoenix.Instance.ActiveConfigDir, PMTS, SERVOMANAGER_PMTX);//Active 文件路径
            string pmtsPathFile = activeDir;
            if (!File.Exists(pmtsPathFile))
            {
                // The search falls through to the Boot candidate when no directory has the file,
                // and the existence check below treats that as "none found".
                foreach (string configDir in ConfigDirs)
                {
                    pmtsPathFile = Path.Combine(configDir, PMTS, SERVOMANAGER_PMTX);
                    if (File.Exists(pmtsPathFile))
                        break;
                }
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // Creates Active/Pmts, so saving to the Active path works even when the content
                // came from OEM, Default or Boot.
                Directory.CreateDirectory(Path.GetDirectoryName(activeDir));
                // With no copy anywhere, a skeleton is saved first: Pmt Name="ServoManager" with
                // AddrType 0, plus ServoIDBases and ServoIDs each holding AxesCount zero Values.
                // For example, an AxesCount of 5 gives five Values in each list.
                if (!File.Exists(pmtsPathFile))
                {
                    XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", null, null);
                    doc.AppendChild(declaration);

                    XmlElement el = doc.CreateElement("Pmt");
                    el.SetAttribute("Name", "ServoManager");
                    doc.AppendChild(el);

                    XmlElement elAddrType = doc.CreateElement("AddrType");
                    elAddrType.InnerText = "0";
                    el.AppendChild(elAddrType);
                    int CNCAxesCount = CNC.Instance.AxesCount;
                    foreach (string nodeName in new string[] { "ServoIDBases", "ServoIDs" })
                    {
                        XmlElement el2 = doc.CreateElement(nodeName);
                        el.AppendChild(el2);
                        for (int i = 0; i < CNCAxesCount; i++)
                        {
                            XmlElement el3 = doc.CreateElement("Value");
                            el3.InnerText = "0";
                            el2.AppendChild(el3);
                        }
                    }

                    doc.Save(activeDir);

                    pmtsPathFile = activeDir;
                }

                // Loading into the same document replaces the skeleton built in memory with the
                // file content, whichever file was chosen.
                doc.Load(pmtsPathFile);

                // Axis IDs are used as zero-based positions in this Value list, so Value n belongs
                // to the axis with ID n.
                XmlNodeList xListBases = doc.SelectNodes("Pmt/ServoIDBases/Value");
                {
                    string srt;
                    foreach (int id in axesID)
                    {
                        // Enabling writes 4 for an ordinary axis and 15 for an ID in
                        // ServoSpindleIndexList. Disabling writes 0 for both.
                        srt = (enable == true) ? "4" : "0";
                        //主轴排除
                        if(CNC.Instance.ServoSpindleIndexList.Contains(id))
                        {
                            srt = (enable == true) ? "15" : "0";
                        }
                        // The indexer yields null past the end of the list. Zero Values are then
                        // appended up to the axis's position, which needs at least one existing
                        // Value to find the parent.
                        if (xListBases[id] == null)
                        {
                            // An empty ServoIDBases list makes this line throw. The catch below
                            // logs the error, and this call saves none of its edits.
                            XmlNode parentBases = xListBases[0].ParentNode;
                            // The count is re-queried on each pass. For example, with 3 Values and
                            // id 5, three zeros are appended to reach 6 Values, and position 5
                            // then receives srt.
                            while (parentBases.SelectNodes("Value").Count <= id)
                            {
                                XmlElement el = doc.CreateElement("Value");
                                el.InnerText = "0";
                                parentBases.AppendChild(el);
                            }
                            parentBases.SelectNodes("Value")[id].InnerText = srt;
                        }
                        else {
                            xListBases[id].InnerText = srt;
                        }
                        
                    }

                    // Selected after the base edits. Each listed axis's ServoIDs entry is set to 0
                    // whether enabling or disabling.
                    XmlNodeList xListIDs = doc.SelectNodes("Pmt/ServoIDs/Value");
                    {
                        string srt2 = "0";
                        foreach (int id in axesID)
                        {
                            // A missing position gets a single Value appended at the end of the
                            // list, with no padding. For example, with 3 Values and id 5, the new
                            // zero becomes the fourth Value.
                            if (xListIDs[id] == null)
                            {
                                XmlElement el = doc.CreateElement("Value");
                                xListIDs[0].ParentNode.AppendChild(el);
                                el.InnerText = srt2;
                            }
                            else
                            {
                                xListIDs[id].InnerText = srt2;
                            }
                        }
                        // One save covers both lists. An exception in either loop skips it,
                        // leaving the file as it was apart from any skeleton saved above.
                        doc.Save(activeDir);
                    }
                }
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
            }

        }
        /// <summary>
        /// 产生新的pmt配置文件:
        /// 1. Active/Pmts/ 下的axisName.pmtx文件没有，就从Default/Pmts或Boot/Pmts下拷贝一份过来
        /// 2. 都没有时，新建一个axisName的Pmt文件
        /// 3. 修改对应的节点信息
        /// </summary>
        public void UpdateAxisPmtFile(string axisName, bool enable)
        {
            // The Active Pmts/<axisName>.pmtx is the only file this method writes.
            string path = Path.Combine(Phoenix.Instance.ActiveConfigDir, PMTS, axisName + ".pmtx");
            XmlDocument doc = new XmlDocument();


            try
            {
                if (!File.Exists(path))
                {
                    if (!Directory.Exists(path))
                    {
                        //如果对应目录不存在时，则先生成对应的目录，然后再进行文件的保存
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                    }

                    // The copy source is looked up in Default and then Boot; OEM is not consulted
                    // here. File.Copy cannot collide because the target was just found missing.
                    string srcPath = Path.Combine(Phoenix.Instance.DefaultConfigDir, PMTS, axisName + ".pmtx");
                    if (!File.Exists(srcPath))
                    {
                        srcPath = Path.Combine(Phoenix.Instance.BootDir, PMTS, axisName + ".pmtx");
                    }

                    if (File.Exists(srcPath))
                    {
                        File.Copy(srcPath, path);
                    }
                }

                XmlElement pmt;
                // If nothing could be copied, a fresh Pmt with Name=axisName is built in memory
                // and saved at the end.
                if (File.Exists(path))
                {
                    doc.Load(path);
                    // A loaded file whose root Pmt has a different Name leaves pmt null. The next
                    // SelectSingleNode then throws, the error is logged, and nothing is saved.
                    pmt = doc.SelectSingleNode("Pmt[@Name='" + axisName + "']") as XmlElement;
                }
                else
                {
                    XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", null, null);
                    doc.AppendChild(declaration);
                    pmt = doc.CreateElement("Pmt");
                    pmt.SetAttribute("Name", axisName);
                    doc.AppendChild(pmt);
                }

                XmlNode active = pmt.SelectSingleNode("Activated");
                if (active == null)
                {
                    active = doc.CreateElement("Activated");
                    pmt.AppendChild(active);
                }
                // bool.ToString writes "True" or "False". Activated and IsCheckLimit both follow
                // enable, and a missing element is appended at the end of Pmt.
                active.InnerText = enable.ToString();

                XmlNode checkLimit = pmt.SelectSingleNode("IsCheckLimit");
                if (checkLimit == null)
                {
                    checkLimit = doc.CreateElement("IsCheckLimit");
                    pmt.AppendChild(checkLimit);
                }
                checkLimit.InnerText = enable.ToString();

                doc.Save(path);
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
            }
        }


        #region 设置轴是否是能使用

        public void SetAxisEnable(int[] axesID, bool enable)
        {
            // The bus type is read from disk again on every call.
            BusType busType = GetBusType();
            List<int> lstAxesID = axesID.ToList();
            // A sorted copy is used, so the caller's array keeps its order and files are updated
            // in ascending ID order.
            lstAxesID.Sort();


            // Non-bus controllers skip ServoManager.pmtx, but their per-axis files are still
            // updated below.
            if (busType == BusType.Bus)
            {
                UpdateServoFile(lstAxesID, enable);
            }

            foreach (int axis in lstAxesID)
            {
                if (CNC.Instance.PreAxisList.Any(p => p.ID == axis))
                {
                    // Axes with an empty recorded name are skipped, so no file called just ".pmtx"
                    // is created.
                    string axisName = (CNC.Instance.PreAxisList)[axis]?.Name;
                    if (string.IsNullOrEmpty(axisName))
                    {
                        continue;
                    }

                    UpdateAxisPmtFile(axisName, enable);
                }
            }
        }

        #endregion

        #region 兼容系统配置


        /// <summary>
        /// Overlays each direct child of extXml's Pmt onto targetXml's Pmt by element name: an
        /// existing element takes the extension text, and a missing one is appended. Only InnerText
        /// is copied. For example, a target Speed 10 merged with an extension of Speed 20 and Acc 5
        /// gives Speed 20 and a new Acc 5.
        /// </summary>
        private void CombinePmtxFile(XmlDocument targetXml, XmlDocument extXml)
        {
            // If extXml has no Pmt root, this throws and the exception reaches the caller's catch.
            foreach (var child in extXml["Pmt"].ChildNodes)
            {
                var node = child as XmlNode;
                XmlNode pmtNode = targetXml.SelectSingleNode("Pmt");
                // The element indexer returns the first child with that name, so with duplicate
                // names only the first is overwritten.
                if (pmtNode[node.Name] != null)
                {
                    pmtNode[node.Name].InnerText = node.InnerText;
                }
                else
                {
                    pmtNode.AppendChild(targetXml.CreateElement(node.Name));
                    pmtNode[node.Name].InnerText = node.InnerText;
                }
            }
        }

        /// <summary>
        /// 合并Default、OEM、Active目录下的轴pmtx配置文件
        /// </summary>
        private XmlDocument LoadAxisPmtxFile(string pathPmtsOrMachine, string AxisName)
        {
            // Starts empty and is returned empty when no copy exists. Later layers win on
            // conflict: Active over OEM over Default. For example, Default Speed 10, OEM Speed 20
            // and no Active copy give 20.
            XmlDocument xmlPmtxAll = new XmlDocument();
            try
            {
                //加载默认目录下pmtx配置文件
                XmlDocument xmlPmtxDefault = new XmlDocument();
                bool isconfigDefault = false;
                // Plain concatenation means the base directory string must end with a separator.
                // For example, a Default path ending in "\" plus "Pmts", "\" and "X.pmtx" gives
                // the file inside Default\Pmts.
                string path = DefaultPath + pathPmtsOrMachine + "\\" + AxisName + ".pmtx";
                if (File.Exists(path))
                {
                    xmlPmtxDefault.Load(path);
                    isconfigDefault = true;
                }

                //加载OEM目录下pmtx配置文件
                XmlDocument xmlPmtxOEM = new XmlDocument();
                bool isconfigOEM = false;
                path = OEMPath + pathPmtsOrMachine + "\\" + AxisName + ".pmtx";
                if (File.Exists(path))
                {
                    xmlPmtxOEM.Load(path);
                    isconfigOEM = true;
                }

                //加载Active目录下pmtx配置文件
                XmlDocument xmlPmtxActive = new XmlDocument();
                bool isconfigActive = false;
                path = ActivePath + pathPmtsOrMachine + "\\" + AxisName + ".pmtx";
                if (File.Exists(path))
                {
                    xmlPmtxActive.Load(path);
                    isconfigActive = true;
                }


                //合并pmtx配置信息
                if (isconfigDefault)
                {
                    // The Default document itself becomes the result and is changed in place by
                    // the merges.
                    xmlPmtxAll = xmlPmtxDefault;
                    if (isconfigOEM)
                    {
                        CombinePmtxFile(xmlPmtxAll, xmlPmtxOEM);
                    }

                    if (isconfigActive)
                    {
                        CombinePmtxFile(xmlPmtxAll, xmlPmtxActive);
                    }
                }
                else if (isconfigOEM)
                {
                    xmlPmtxAll = xmlPmtxOEM;
                    if (isconfigActive)
                    {
                        CombinePmtxFile(xmlPmtxAll, xmlPmtxActive);
                    }
                }
                else if (isconfigActive)
                {
                    xmlPmtxAll = xmlPmtxActive;
                }

            }
            catch (Exception ex)
            {
                // If a merge throws partway, xmlPmtxAll already refers to the partly merged
                // document, and that document is returned.
                TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
            }

            return xmlPmtxAll;
        }


        public void ChangeAxisPmtxFileName(Dictionary<string, string> changeAxisPmtxFileName)
        {
            #region
            // A null or empty map does nothing.
            if (changeAxisPmtxFileName == null || !changeAxisPmtxFileName.Any())
            {
                return;
            }

            // Three separate passes, each over all pairs, make every .bak exist before any old
            // file is deleted. A swap A→B, B→A works: B.bak is built from A and A.bak from the
            // still-present B, then both originals are deleted and both .bak files are moved into
            // place.
            foreach (var pair in changeAxisPmtxFileName)
            {
                //AAAA-->YYYY
                if (pair.Key != pair.Value)
                {
                    // Both the Pmts and Machine folders are processed, and pairs whose old and new
                    // names match are skipped.
                    _createPmtxBak(PMTS, pair.Key, pair.Value);
                    _createPmtxBak("Machine", pair.Key, pair.Value);
                }

            }

            foreach (var pair in changeAxisPmtxFileName)
            {
                //AAAA-->YYYY
                if (pair.Key != pair.Value)
                {
                    // Deletion happens only if the new name's .bak exists, so a failed merge
                    // leaves the old file in place.
                    _deletePmtxBak(PMTS, pair.Key, pair.Value);
                    _deletePmtxBak("Machine", pair.Key, pair.Value);
                }

            }

            foreach (var pair in changeAxisPmtxFileName)
            {
                //AAAA-->YYYY
                if (pair.Key != pair.Value)
                {
                    // File.Move throws when the target already exists; that error is logged and
                    // the .bak is left behind.
                    _renamePmtxBak(PMTS, pair.Key, pair.Value);
                    _renamePmtxBak("Machine", pair.Key, pair.Value);
                }

            }



            void _createPmtxBak(string pathPmtsOrMachine, string oldAxisName, string newAxisName)
            {
                try
                {
                    //读取ActiveConfigPath\AAAA.pmtx配置信息，修改name属性值为YYYY，ActiveConfigPath\YYYY.pmtx.bak
                    XmlDocument xmlPmtxAll = LoadAxisPmtxFile(pathPmtsOrMachine, oldAxisName);
                    // An empty merge result has no Pmt root, so nothing is written and the delete
                    // pass keeps the old file.
                    XmlElement pmt = xmlPmtxAll["Pmt"];
                    if (pmt != null)
                    {
                        //Name属性值改为新轴名称
                        pmt.SetAttribute("Name", newAxisName);

                        // The .bak always lands in Active, even when the merged content came only
                        // from Default or OEM.
                        string newAxisPmtxBak = ActivePath + pathPmtsOrMachine + "\\" + newAxisName + ".pmtx.bak";
                        xmlPmtxAll.Save(newAxisPmtxBak);
                    }
                }
                catch (Exception ex)
                {
                    TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
                }
            }

            void _deletePmtxBak(string pathPmtsOrMachine, string oldAxisName, string newAxisName)
            {
                // Only the Active copy under the old name is removed; Default and OEM copies stay
                // where they are.
                string oldAxisPmtx = ActivePath + pathPmtsOrMachine + "\\" + oldAxisName + ".pmtx";

                try
                {
                    //删除存在ActiveConfigPath下的AAAA.pmtx
                    if (File.Exists(oldAxisPmtx) && File.Exists(ActivePath + pathPmtsOrMachine + "\\" + newAxisName + ".pmtx.bak"))
                    {
                        File.Delete(oldAxisPmtx);
                    }
                }
                catch (Exception ex)
                {
                    TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
                }
            }

            void _renamePmtxBak(string pathPmtsOrMachine, string oldAxisName, string newAxisName)
            {
                string pmtxFolder = ActivePath + pathPmtsOrMachine + "\\";
                string newAxisPmtxBak = pmtxFolder + newAxisName + ".pmtx.bak";
                string newAxisPmtx = pmtxFolder + newAxisName + ".pmtx";

                try
                {
                    //将ActiveConfigPath\YYYY.pmtx.bak-->ActiveConfigPath\YYYY.pmtx
                    if (File.Exists(newAxisPmtxBak))
                    {
                        File.Move(newAxisPmtxBak, newAxisPmtx);
                    }
                }
                catch (Exception ex)
                {
                    TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
                }
            }
            #endregion
        }
        #endregion
    }
}
