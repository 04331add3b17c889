/*
 * Merges an OEM parameter configuration into a new default configuration. It parses the old
 * default, new default and OEM XML files into dictionaries keyed by each CategoryTwo's MainNo, and
 * caches each dictionary in a lazily filled field. UpgradeHandling compares the OEM dictionary
 * with the old default one to find the groups and Items the OEM added or removed. It then applies
 * those changes to a freshly loaded copy of the new default XML and saves that copy over the OEM
 * file. Each step is logged through the supplied StreamWriter.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace CompatibleInstall
{
    /// <summary>
    /// 参数编辑升级
    /// </summary>
    class PatamViewUpgrade:UpgradedFileInformation
    {
        private string oemConfigFilePath = "";

        /// <summary>
        /// OEM配置文件路径
        /// </summary>
        public string OEMConfigFilePath
        {
            get { return oemConfigFilePath; }
            set {
                if (value != oemConfigFilePath)
                {
                    // Dropping the cached dictionary makes the next read of OEMConfigDic parse the
                    // newly set file; assigning the same path keeps the cache.
                    oemConfigFilePath = value;
                    oemConfigDic = null;
                }
            }
        }

        private Dictionary<string, List<ParamInfo>> oldDefaultConfigDic;
        public Dictionary<string,List<ParamInfo>> OldDefaultConfigDic
        {
            get {
                // Parsed from OldDefaultFilePath on first read. A null result from GetDictionary
                // is stored as null, so every later read tries to parse the file again.
                if (oldDefaultConfigDic==null)
                {
                    oldDefaultConfigDic = GetDictionary(OldDefaultFilePath);
                }
                return oldDefaultConfigDic;
            }
        }

        private Dictionary<string, List<ParamInfo>> newDefaultConfigDic;

        public Dictionary<string, List<ParamInfo>> NewDefaultConfigDic
        {
            get
            {
                if (newDefaultConfigDic == null)
                {
                    // Built the same lazy way from NewDefaultFilePath, and likewise retried while
                    // parsing yields null.
                    newDefaultConfigDic = GetDictionary(NewDefaultFilePath);
                }
                return newDefaultConfigDic;
            }
        }

        private Dictionary<string, List<ParamInfo>> oemConfigDic;

        public Dictionary<string, List<ParamInfo>> OEMConfigDic
        {
            get
            {
                if (oemConfigDic == null)
                {
                    // Reflects the current OEMConfigFilePath because the setter clears this cache
                    // whenever the path changes.
                    oemConfigDic = GetDictionary(OEMConfigFilePath);
                }
                return oemConfigDic;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="oldPath">原出版包路径</param>
        /// <param name="newPath">新出版包</param>
        public PatamViewUpgrade(string oldPath, string newPath) : base(oldPath, newPath)
        { }

        /// <summary>
        /// 获取<Category>中的结构
        /// </summary>
        private Dictionary<string, List<ParamInfo>> GetDictionary(string filePath)
        {
            // Missing files, malformed XML and a root without a Category child all give null
            // instead of an exception.
            if (!File.Exists(filePath))
            {
                return null;
            }
            XElement xEle = null;
            try
            {
                xEle = XElement.Load(filePath);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
            XElement categoryXEle = xEle.Element("Category");
            if (categoryXEle == null)
            {
                return null;
            }

            Dictionary<string, List<ParamInfo>> dic = new Dictionary<string, List<ParamInfo>>();
            foreach (XElement catOneEle in categoryXEle.Elements("CategoryOne"))
            {
                // A CategoryOne without a Name is still read, under a placeholder name.
                string catOneName = catOneEle.Attribute("Name")?.Value ;
                if (catOneName==null)
                {
                    catOneName = "Category One";
                }
                foreach (XElement catTwoEle in catOneEle.Elements("CategoryTwo"))
                {
                    string catTwoName = catTwoEle.Attribute("Name")?.Value;
                    if (catTwoName == null)
                    {
                        catTwoName = "Category Two";
                    }
                    string mainNo = catTwoEle.Attribute("MainNo")?.Value;
                    // One CategoryTwo lacking MainNo makes the whole dictionary null, so
                    // UpgradeHandling then does nothing for this file.
                    if (mainNo == null)
                    {
                        return null;
                    }
                    List<ParamInfo> paramList = new List<ParamInfo>();
                    foreach (XElement pathItem in catTwoEle.Elements("Item"))
                    {
                        // Items without a Path attribute are ignored. Each kept Item also carries
                        // all of its attributes, so they can be copied back later.
                        string path = pathItem.Attribute("Path")?.Value;
                        if (path != null)
                        {
                            paramList.Add(new ParamInfo(path, catOneName, catTwoName, mainNo, pathItem.Attributes()));
                        }
                    }
                    // Keys are MainNo values across every CategoryOne. A MainNo repeated anywhere
                    // in the file makes Add throw ArgumentException.
                    dic.Add(mainNo, paramList);
                }
            }
            return dic;
        }

        /// <summary>
        /// Works in two phases. It first diffs the OEM dictionary against the old default into
        /// additions and deletions keyed by MainNo, then edits the new default XML with them and
        /// saves it to the OEM path.
        /// </summary>
        public override void UpgradeHandling(StreamWriter logWriter)
        {
            if (!File.Exists(OEMConfigFilePath))
            {
                return;
            }
            // Both sides of the diff must parse. The new default file is read straight from disk
            // further down, not through NewDefaultConfigDic.
            if (OEMConfigDic == null || OldDefaultConfigDic == null)
            {
                return;
            }
            logWriter.WriteLine(string.Format("{0}\t 开始处理{1}", DateTime.Now.ToString(), OEMConfigFilePath));
            Dictionary<string, List<ParamInfo>> addParamDic = new Dictionary<string, List<ParamInfo>>();
            Dictionary<string, List<ParamInfo>> delParamDic = new Dictionary<string, List<ParamInfo>>();
            // MainNo groups that exist only in the OEM file are taken over whole as additions.
            foreach (var item in OEMConfigDic.Where(p=>!OldDefaultConfigDic.ContainsKey(p.Key)))
            {
                addParamDic.Add(item.Key, item.Value);
                logWriter.WriteLine(string.Format("{0}\t 增加大类：{1}", DateTime.Now.ToString(), item.Key));               
            }
            foreach (var item in OEMConfigDic.Where(p => OldDefaultConfigDic.ContainsKey(p.Key)))
            {
                List<ParamInfo> paramAddList = new List<ParamInfo>();                
                // For a shared MainNo, OEM params that List.Contains (ParamInfo equality) cannot
                // find in the old group are additions. If old group 10 holds A and B and the OEM
                // group holds B and C, then C is added here and A is deleted below.
                foreach (ParamInfo param in item.Value.Where(p=>!OldDefaultConfigDic[item.Key].Contains(p)))
                {
                    paramAddList.Add(param);
                    logWriter.WriteLine(string.Format("{0}\t 在MainNo{1}中增加参数{2}", DateTime.Now.ToString(), param.MainNo, param.Path));
                }
                // Groups with nothing new get no entry, so the apply phase leaves them alone.
                if (paramAddList.Count!=0)
                {
                    addParamDic.Add(item.Key,paramAddList);
                }
            }
            // Groups the OEM removed entirely become deletions, with their full old Item lists.
            foreach (var item in OldDefaultConfigDic.Where(p => !OEMConfigDic.ContainsKey(p.Key)))
            {
                delParamDic.Add(item.Key, item.Value);
                logWriter.WriteLine(string.Format("{0}\t 删除大类：{1}", DateTime.Now.ToString(), item.Key));
            }
            foreach (var item in OldDefaultConfigDic.Where(p => OEMConfigDic.ContainsKey(p.Key)))
            {
                List<ParamInfo> paramDeleteList = new List<ParamInfo>();
                foreach (ParamInfo param in item.Value)
                {
                    if (!OEMConfigDic[item.Key].Contains(param))
                    {
                        paramDeleteList.Add(param);
                        logWriter.WriteLine(string.Format("{0}\t 在MainNo{1}中删除参数{2}", DateTime.Now.ToString(), param.MainNo, param.Path));
                    }
                }                
                if (paramDeleteList.Count != 0)
                {
                    delParamDic.Add(item.Key, paramDeleteList);
                }
            }
            XElement xEle = null;
            try
            {
                // Edits are made on this new default tree. A parse error is logged and ends the
                // run before the save, so the OEM file stays as it was.
                xEle = XElement.Load(NewDefaultFilePath);
            }
            catch (System.Xml.XmlException)
            {
                logWriter.WriteLine(string.Format("{0}\t {1}文件加载失败，处理未完成。", DateTime.Now.ToString(), NewDefaultFilePath));
                return;
            }
            XElement categoryXEle = xEle.Element("Category");
            foreach (XElement catOneEle in categoryXEle.Elements("CategoryOne"))
            {
                foreach (XElement catTwoEle in catOneEle.Elements("CategoryTwo"))
                {
                    // A CategoryTwo without MainNo in the new default cannot be matched, so it is
                    // left unchanged.
                    string mainNo = catTwoEle.Attribute("MainNo")?.Value;
                    if (mainNo==null)
                    {
                        continue;
                    }
                    // Deletions match on the Path string only. Every Item in this group whose Path
                    // equals a deleted param's Path is removed, whatever its other attributes are.
                    if (delParamDic.ContainsKey(mainNo))
                    {
                        foreach (ParamInfo param in delParamDic[mainNo])
                        {
                            foreach (XElement pathItem in catTwoEle.Elements("Item").Where(p=>p.Attribute("Path")?.Value!=null
                            && p.Attribute("Path")?.Value== param.Path))
                            {
                                pathItem.Remove();
                            }
                        }
                    }
                    if (addParamDic.ContainsKey(mainNo))
                    {
                        foreach (ParamInfo param in addParamDic[mainNo])
                        {
                            // An addition whose Path already exists in the group is skipped, so
                            // existing Items keep the new default's attributes.
                            if (!catTwoEle.Elements("Item").Any(p => p.Attribute("Path").Value == param.Path))
                            {
                                XElement itemEle = new XElement("Item");
                                // All stored attributes except Path are copied, and Path is set
                                // last.
                                foreach (XAttribute attr in param.Attributes.Where(p => p.Name != "Path"))
                                {
                                    itemEle.SetAttributeValue(attr.Name, attr.Value);
                                }
                                itemEle.SetAttributeValue("Path", param.Path);
                                catTwoEle.Add(itemEle);
                            }
                        }
                        // Removing the handled MainNo leaves only groups with no matching
                        // CategoryTwo in the new default. The loop below creates those.
                        addParamDic.Remove(mainNo);
                    }
                }
            }
            // Rebuilds missing structure for each leftover param. It finds or creates the
            // CategoryOne by Name, then the CategoryTwo by Name, then appends the Item if its Path
            // is absent.
            foreach (var list in addParamDic.Values)
            {
                foreach (ParamInfo param in list)
                {
                    if (!categoryXEle.Elements("CategoryOne").Any
                        (p =>p.Attribute("Name").Value== param.CategoryOneName))
                    {
                        // A new CategoryOne gets only a Name attribute, taken from the param.
                        categoryXEle.Add(new XElement("CategoryOne", new XAttribute("Name",param.CategoryOneName)));
                    }
                    XElement categoryOneXEle = categoryXEle.Elements("CategoryOne").
                        FirstOrDefault(p => p.Attribute("Name").Value == param.CategoryOneName);
                    if (categoryOneXEle!=null)
                    {
                        if (!categoryOneXEle.Elements("CategoryTwo").Any
                        (p => p.Attribute("Name").Value == param.CategoryTwoName))
                        {
                            // Only a newly created CategoryTwo gets the param's MainNo. The lookup
                            // below matches by Name alone, so an existing CategoryTwo with the
                            // same name receives the Item whatever its MainNo is.
                            categoryOneXEle.Add(new XElement("CategoryTwo", 
                                new XAttribute("Name",param.CategoryTwoName),
                                new XAttribute("MainNo", param.MainNo)));
                        }
                    }
                    XElement categoryTwoXEle = categoryOneXEle.Elements("CategoryTwo").
                        FirstOrDefault(p => p.Attribute("Name").Value == param.CategoryTwoName);
                    if (categoryTwoXEle!=null)
                    {
                        if (!categoryTwoXEle.Elements("Item").Any
                        (p => p.Attribute("Path").Value == param.Path))
                        {
                            // Items created on this path carry the attributes kept in ParamInfo,
                            // with Path set last.
                            XElement itemEle = new XElement("Item");
                            foreach (XAttribute attr in param.Attributes.Where(p => p.Name != "Path"))
                            {
                                itemEle.SetAttributeValue(attr.Name, attr.Value);
                            }
                            itemEle.SetAttributeValue("Path", param.Path);
                            categoryTwoXEle.Add(itemEle);
                        }
                    }               
                }
            }
            // Overwrites the OEM file with the new default content plus the OEM's added and
            // removed Items.
            xEle.Save(OEMConfigFilePath);
            logWriter.WriteLine(string.Format("{0}\t {1}处理完成！", DateTime.Now.ToString(), OEMConfigFilePath));
        }
    }
}
