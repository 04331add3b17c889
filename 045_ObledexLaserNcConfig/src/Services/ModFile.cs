/*
 * Loads a module configuration XML file into an in-memory cache keyed by module element name,
 * where each module holds a list of ModNode entries. Each entry is read from a child element's
 * Type, Name and Value attributes plus an optional Attrs child. Callers read and edit the cache
 * through the path indexer, AddMod and RemoveMod. They then write it back with SaveChangesInCache,
 * which rebuilds the whole file from the cache (or deletes the file when the cache is empty), or
 * with SaveChanges, which merges the cache into the existing file. After a successful write, both
 * save methods raise the manager's ModFileChanged event with a ModFile freshly re-read from the
 * saved path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using NcConfig.ConfigHelper;
using NcConfig.Controls;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    /// <summary>
    /// Edits through the indexer, AddMod and RemoveMod only touch the dictionary; the file on disk
    /// changes only when a save method runs.
    /// </summary>
    public class ModFile
    {
        /// <summary>
        /// Module name to its nodes in file order; the lists are shared with callers of Mods and
        /// AddMod, so their edits change the cache directly.
        /// </summary>
        private readonly Dictionary<string, List<ModNode>> _dicModNode;
        /// <summary>
        /// Receives the change notification after each save or delete; the two shorter constructors
        /// look it up from the service locator and cast it to the concrete type.
        /// </summary>
        private readonly ModFileManager _modFileManager;
        private readonly IDacManager _dacManager;

        /// <summary>
        /// Starts with an empty cache and reads no file; ModFileManager.Open uses this for paths
        /// that don't exist.
        /// </summary>
        public ModFile()
        {
            _dicModNode = new Dictionary<string, List<ModNode>>();
            _modFileManager = LaserNc.GetService<IModFileManager>() as ModFileManager;
            _dacManager = LaserNc.GetService<IDacManager>();
        }

        /// <summary>
        /// Loads the cache from filepath; a missing file leaves it empty, and an exception from
        /// XElement.Load on malformed XML escapes the constructor.
        /// </summary>
        public ModFile(string filepath)
        {
            _dicModNode = new Dictionary<string, List<ModNode>>();
            _modFileManager = LaserNc.GetService<IModFileManager>() as ModFileManager;
            _dacManager = LaserNc.GetService<IDacManager>();
            GetModFileInfo(filepath);
        }

        /// <summary>
        /// Same as above but keeps the given manager, so this instance's saves notify that manager.
        /// </summary>
        public ModFile(string filepath, ModFileManager modFileManager)
        {
            _dicModNode = new Dictionary<string, List<ModNode>>();
            _modFileManager = modFileManager;
            _dacManager = LaserNc.GetService<IDacManager>();
            GetModFileInfo(filepath);
        }

        /// <summary>
        /// Treats every child element of the root as a module and every child of a module as a
        /// node, whatever their element names. A missing Type, Name or Value attribute gives null.
        /// Dictionary.Add throws on a module name seen twice, or on an attribute element name
        /// repeated within one Attrs block.
        /// </summary>
        private void GetModFileInfo(string filepath)
        {
            if (!File.Exists(filepath))
            {
                return;
            }

            XElement mods = XElement.Load(filepath);
            List<XElement> xelMods = mods.Elements().Select(p => p).ToList();
            foreach (var xelMod in xelMods)
            {
                // XName.ToString puts a namespace in braces before the local name, so the key is
                // the plain element name only for elements without a namespace.
                string modName = xelMod.Name.ToString();
                List<ModNode> dosNodes = new List<ModNode>();
                foreach (var node in xelMod.Elements())
                {
                    ModNode modNode = new ModNode();
                    modNode.Type = node.Attribute("Type")?.Value;
                    modNode.Name = node.Attribute("Name")?.Value;
                    modNode.Value = node.Attribute("Value")?.Value;
                    var attrs = node.Element("Attrs");
                    if (attrs != null)
                    {
                        foreach (var attr in attrs.Elements())
                        {
                            // XElement.Value joins all descendant text, so a Check value saved
                            // inside CDATA comes back as plain text.
                            modNode.Attrs.Add(attr.Name.ToString(), attr.Value);
                        }
                    }

                    dosNodes.Add(modNode);
                }

                _dicModNode.Add(modName, dosNodes);
            }
        }

        private void GetModFileInfoNew(string filepath)
        {
            if (!File.Exists(filepath))
            {
                return;
            }

            XmlDocument xmlSample = new XmlDocument();
            xmlSample.Load(filepath);

            if (xmlSample.DocumentElement == null)
            {
                return;
            }

            if (!xmlSample.DocumentElement.HasChildNodes)
            {
                return;
            }

            foreach (XmlNode xmlMod in xmlSample.DocumentElement.ChildNodes)
            {
                string modName = xmlMod.Name;
                if (xmlMod.NodeType == XmlNodeType.Element)
                {
                    List<ModNode> dosNodes = new List<ModNode>();
                    XmlNodeList xnlModNodes = xmlMod.SelectNodes("Member");
                    if (xnlModNodes != null)
                    {
                        foreach (XmlElement modNode in xnlModNodes)
                        {
                            ModNode modNote = new ModNode();
                            modNote.Type = modNode.Attributes.GetNamedItem("Type")?.Value;
                            modNote.Name = modNode.Attributes.GetNamedItem("Name")?.Value;
                            modNote.Value = modNode.Attributes.GetNamedItem("Value")?.Value;
                            var attrsMod = modNode.SelectSingleNode("Attrs")?.ChildNodes;
                            if (attrsMod != null)
                            {
                                foreach (XmlElement attr in attrsMod)
                                {
                                    if (attr.NodeType == XmlNodeType.Element)
                                    {
                                        modNote.Attrs.Add(attr.Name, attr.InnerText);
                                    }
                                }
                            }

                            dosNodes.Add(modNote);
                        }

                        _dicModNode.Add(modName, dosNodes);
                    }
                }
            }
        }

        #region 对外接口方法

        /// <summary>
        /// ModNode操作
        /// </summary>
        /// <param name="nodePath">mod模块与ModNode的相对路径</param>
        public ModNode this[string nodePath]
        {
            // Splits on '/' and drops empty parts, so "Laser/Power" and "/Laser//Power/" both give
            // module "Laser" and node "Power", and segments past the second are ignored. Once the
            // cache holds anything, a path with fewer than two segments throws
            // IndexOutOfRangeException. Returns the first node with that Name, or null when the
            // cache is empty, the module is unknown or no node matches.
            get
            {
                string[] nodeList = nodePath.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (_dicModNode.Count == 0)
                {
                    return null;
                }

                _dicModNode.TryGetValue(nodeList[0], out List<ModNode> modNode);
                return modNode == null ? null : modNode.FirstOrDefault(x => x.Name == nodeList[1]);
            }
            // Hands the first segment to SetDicModNode as the module and the second as the node
            // name; the value's own Name is overwritten whenever it gets added.
            set
            {
                string[] nodeList = nodePath.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                SetDicModNode(nodeList[0], value, nodeList[1]);
            }
        }

        /// <summary>
        /// 添加缓存设置
        /// </summary>
        private void SetDicModNode(string mod, ModNode value, string node = null)
        {
            // An empty or null Desc attribute marks a hidden node: a hidden value is never added,
            // and a hidden update removes the existing node. A value with no Desc key at all
            // counts as shown.
            if (_dicModNode.TryGetValue(mod, out List<ModNode> modNodeCache))
            {
                // Matches by Name, so only the first node with that name is touched.
                var indexNode = modNodeCache.FindIndex(p => p.Name == node);
                if (indexNode == -1)
                {
                    if (value.Attrs.TryGetValue("Desc", out string descNode))
                    {
                        if (string.IsNullOrEmpty(descNode))
                        {
                            //不显示的不需要设置
                            return;
                        }
                    }

                    // The caller's instance itself is stored, with its Name changed to the path
                    // segment.
                    value.Name = node;
                    modNodeCache.Add(value);
                }
                else
                {
                    if (value.Attrs.TryGetValue("Desc", out string descNode))
                    {
                        if (string.IsNullOrEmpty(descNode))
                        {
                            //不显示的如果存在，则从集合中去除
                            modNodeCache.RemoveAt(indexNode);
                            return;
                        }
                    }

                    // The existing instance keeps its identity and Name while taking Type, Value
                    // and the Attrs dictionary reference from value, so both objects then share
                    // one Attrs dictionary.
                    modNodeCache[indexNode].Value = value.Value;
                    modNodeCache[indexNode].Type = value.Type;
                    modNodeCache[indexNode].Attrs = value.Attrs;
                }
            }
            else
            {
                if (value.Attrs.TryGetValue("Desc", out string descNode))
                {
                    if (string.IsNullOrEmpty(descNode))
                    {
                        //不显示的不需要设置
                        return;
                    }
                }

                // A new module also renames the value to the path segment, like the branch above.
                value.Name = node;
                List<ModNode> addValue = new List<ModNode>() { value };
                _dicModNode.Add(mod, addValue);
            }
        }

        public IEnumerable<KeyValuePair<string, ModNode>> Nodes(string modName)
        {
            Dictionary<string, ModNode> nodes = new Dictionary<string, ModNode>(new DictionaryComparer());
            if (_dicModNode.TryGetValue(modName, out List<ModNode> modNodes))
            {
                foreach (var node in modNodes)
                {
                    nodes.Add(modName, node);
                }
            }

            return nodes;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; changing the returned lists alters the cache.
        /// </summary>
        public IEnumerable<KeyValuePair<string, List<ModNode>>> Mods()
        {
            return _dicModNode;
        }

        /// <summary>
        /// 添加mod模块
        /// </summary>
        public void AddMod(string modName, List<ModNode> mod)
        {
            // Merges into an existing module by Name: a matching node takes the incoming Type,
            // Value and Attrs, and an unmatched one is appended. Unlike SetDicModNode, Desc is not
            // checked here. For a new module, the caller's list itself becomes the cache entry.
            if (_dicModNode.TryGetValue(modName, out List<ModNode> modValue))
            {
                foreach (var node in mod)
                {
                    var indexNode = modValue.FindIndex(p => p.Name == node.Name);
                    if (indexNode != -1)
                    {
                        modValue[indexNode].Value = node.Value;
                        modValue[indexNode].Type = node.Type;
                        modValue[indexNode].Attrs = node.Attrs;
                    }
                    else
                    {
                        modValue.Add(node);
                    }
                }
                return;
            }
            _dicModNode.Add(modName, mod);
        }

        /// <summary>
        /// 移除mod模块
        /// </summary>
        public void RemoveMod(string modName, List<ModNode> mod)
        {
            // List.Remove compares by reference because ModNode doesn't override Equals, so only
            // node instances already in the module are removed; a new ModNode with the same Name
            // is left alone. An unknown module is ignored, and a module whose list ends up empty
            // keeps its key.
            if (_dicModNode.TryGetValue(modName, out List<ModNode> removeMod))
            {
                foreach (var node in mod)
                {
                    removeMod.Remove(node);
                }
            }
        }
        #endregion

        /// <summary>
        /// 保存数据到文件
        /// </summary>
        /// <param name="filepath">目标文件</param>
        public void SaveChangesInCache(string filepath)
        {
            // With no modules left, the file is deleted rather than written as an empty Mods root.
            if (_dicModNode.Count == 0)
            {
                DeleteModFile(filepath);
                return;
            }

            // The file is rebuilt from the cache alone, so anything the old file held that isn't
            // in the cache is dropped, whereas SaveChanges merges.
            XElement mods = new XElement("Mods");
            foreach (var vDic in _dicModNode)
            {
                XElement modE = new XElement(vDic.Key);
                foreach (var modNode in vDic.Value)
                {
                    // The XElement constructor skips null content, so a null Type, Name or Value
                    // simply leaves that attribute out.
                    List<XAttribute> attrsList = new List<XAttribute>
                    {
                        modNode.Type == null ? null : new XAttribute("Type", modNode.Type),
                        modNode.Name == null ? null : new XAttribute("Name", modNode.Name),
                        modNode.Value == null ? null : new XAttribute("Value", modNode.Value)
                    };

                    // Attrs is written even when empty, and values go in as escaped text, so a
                    // Check function is not written as CDATA here.
                    XElement attrsXElement = new XElement("Attrs");
                    modNode.Attrs.ForEach(p =>
                        attrsXElement.Add(new XElement(p.Key, p.Value)));

                    XElement modChild = new XElement("Member", attrsList);
                    modChild.Add(attrsXElement);
                    modE.Add(modChild);
                }
                mods.Add(modE);
            }

            if (mods != null)
            {
                try
                {
                    // 在内存中生成Xml流，再写入文件
                    using (MemoryStream mS = new MemoryStream())
                    {
                        mods.Save(mS);
                        FileOperationHelper.Create(Path.GetDirectoryName(filepath));
                        AtomicFileService.AtomicWriteEx(filepath, mS);

                        // 清除设置界面修改配置文件引起的文件错误
                        ClearDacFilesWithTipsCommand clearCmd = new ClearDacFilesWithTipsCommand();
                        clearCmd.Run();
                        // Listeners get a ModFile re-read from disk through the service-located
                        // manager, so they see what was actually written.
                        var modFileChangedEventArgs = new ModFileChangedEventArgs
                        {
                            FilePath = filepath,
                            NewModFile = new ModFile(filepath)
                        };
                        _modFileManager.OnModFileChanged(modFileChangedEventArgs);
                    }
                }
                catch (Exception e)
                {
                    // Any failure while writing or notifying is shown in a message box and
                    // swallowed; the cache keeps its contents either way.
                    MessageBox.Show(LaserNc.ResourceService.GetString("LaserNcConfigPlus.Addin.ModFileSaveFailed") + e.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// 保存数据到文件
        /// </summary>
        /// <param name="filepath">目标文件</param>
        public void SaveChanges(string filepath)
        {
            // Unlike SaveChangesInCache, an empty cache leaves the file untouched.
            if (_dicModNode.Count == 0)
            {
                return;
            }

            // A true result means the document has no root element, and nothing is written.
            if (TryGetXmlDocumentForSave(filepath, out XmlDocument xmlSampleWrite))
            {
                return;
            }

            try
            {
                using (MemoryStream mS = new MemoryStream())
                {
                    xmlSampleWrite.Save(mS);
                    FileOperationHelper.Create(Path.GetDirectoryName(filepath));
                    AtomicFileService.AtomicWriteEx(filepath, mS);
                    var modFileChangedEventArgs = new ModFileChangedEventArgs
                    {
                        FilePath = filepath,
                        NewModFile = new ModFile(filepath)
                    };
                    _modFileManager.OnModFileChanged(modFileChangedEventArgs);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(LaserNc.ResourceService.GetString("LaserNcConfigPlus.Addin.ModFileSaveFailed") + e.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        #region 保存Mod私有方法
        /// <summary>
        /// Loads the existing file, or starts a new document with a declaration and an empty Mods
        /// root, then merges each cached module into it. A module absent from the file is created
        /// whole. A module present in the file is emptied if its cached list is empty; otherwise
        /// its Member elements are updated by Name, new ones are appended and those missing from
        /// the cache are removed. Modules that aren't in the cache are kept as they are.
        /// </summary>
        private bool TryGetXmlDocumentForSave(string filepath, out XmlDocument xml)
        {
            xml = new XmlDocument();
            List<string> delXmlNode;
            if (File.Exists(filepath))
            {
                //修改节点
                xml.Load(filepath);
            }
            else
            {
                //创建文件，并生成节点
                XmlDeclaration xmlInfo = xml.CreateXmlDeclaration("1.0", "utf-8", null);
                xml.AppendChild(xmlInfo);
                XmlElement xeMods = xml.CreateElement("Mods");
                xml.AppendChild(xeMods);
            }

            if (xml.DocumentElement == null)
            {
                return true;
            }

            delXmlNode = new List<string>();
            foreach (var itemModNode in _dicModNode)
            {
                List<XmlElement> xmlElements = new List<XmlElement>();
                // The lookup path is /Mods/ followed by the module name, so only modules under a
                // root named Mods are found.
                XmlNode xnModNode = xml.SelectSingleNode("/Mods/" + itemModNode.Key);
                if (xnModNode == null)
                {
                    //创建Mod节点
                    CreateXmlMod(xml, itemModNode);
                }
                else
                {
                    if (itemModNode.Value.Count == 0)
                    {
                        // RemoveAll also removes the attributes of the module element. The loop
                        // then goes on with the modules still to be merged.
                        xnModNode.RemoveAll();
                        // Moves the emptied module to the end of the root, just as updated modules
                        // are moved below.
                        xml.DocumentElement?.AppendChild(xnModNode);
                        continue;
                    }

                    foreach (var node in itemModNode.Value)
                    {
                        // Besides reporting a match, the call refreshes xmlElements with the
                        // module's Member elements as they stood before this node was handled.
                        if (!UpdateExistModNode(xml, xnModNode, node, ref xmlElements))
                        {
                            //保存没有更新的节点
                            XmlNode xmlNode = xml.CreateElement("Member");
                            // A cached node with no same-named Member in the file becomes a new
                            // Member at the end of the module.
                            CreateXmlModNode(xml, node, ref xmlNode);
                            delXmlNode.Add(node.Name);
                            xnModNode.AppendChild(xmlNode);
                        }
                    }

                    //移除缓存中不存在的节点
                    foreach (var xmlNode in xmlElements.Where(xmlNode => itemModNode.Value.All(x =>
                                 !x.Name.Equals(xmlNode.Attributes["Name"].Value))))
                    {
                        // Candidates are the Member elements captured by the last
                        // UpdateExistModNode call, so a Member appended after that call is never
                        // removed here; each candidate whose Name matches no cached node is
                        // removed.
                        xnModNode.RemoveChild(xmlNode);
                    }

                    // AppendChild on a node already in the document moves it, so every merged
                    // module ends up after the untouched ones; for example, file order A, B, C
                    // with only A cached becomes B, C, A.
                    xml.DocumentElement?.AppendChild(xnModNode);

                }
            }

            return false;
        }

        /// <summary>
        /// 更新原有的Mod节点
        /// </summary>
        private bool UpdateExistModNode(XmlDocument xmlDocument, XmlNode xmlMod, ModNode node, ref List<XmlElement> xmlElements)
        {

            //是否存在同名字节点
            XmlNodeList modNodes = xmlMod.SelectNodes("Member");
            if (modNodes == null)
            {
                return false;
            }

            // Every Member whose Name equals the node's is updated, so duplicate names in the file
            // all take the same values; the result is true if at least one matched.
            bool isUpdated = false;
            xmlElements = new List<XmlElement>(modNodes.Cast<XmlElement>());
            foreach (var xmlNode in xmlElements.Where(xmlNode => xmlNode.Attributes["Name"].Value == node.Name))
            {
                isUpdated = true;
                // Only Type and Value attributes already on the element change; a missing one is
                // not added, and Name and any other attributes are kept.
                foreach (XmlAttribute attribute in xmlNode.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case "Type":
                            attribute.Value = node.Type;
                            break;
                        case "Value":
                            attribute.Value = node.Value;
                            break;
                    }
                }
                //处理Attrs信息
                XmlNode xnAttrs = xmlNode.SelectSingleNode("Attrs");

                // A node without Attrs drops the element's whole Attrs child.
                if (node.Attrs == null
                    || node.Attrs.Count == 0)
                {
                    //移除原来多余的Attrs字节点
                    if (xnAttrs != null)
                    {
                        xmlNode.RemoveChild(xnAttrs);
                    }
                }
                else
                {
                    // A missing or childless Attrs is replaced by a fresh element, which is later
                    // swapped in for the old one or appended.
                    if (xnAttrs == null
                        || !xnAttrs.HasChildNodes)
                    {
                        xnAttrs = xmlDocument.CreateElement("Attrs");
                    }

                    List<string> listSavedXmlAttr = new List<string>();
                    // Existing attribute elements named in node.Attrs get the new text, those not
                    // in node.Attrs stay unchanged, and non-element children such as comments are
                    // skipped.
                    foreach (var attrs in xnAttrs.ChildNodes)
                    {
                        if (!(attrs is XmlElement attrsXmlElement)
                            || !node.Attrs.ContainsKey(attrsXmlElement.Name))
                        {
                            continue;
                        }

                        // InnerText stores the value escaped; for Check, a value shaped as
                        // function ... end is then replaced by a CDATA section so it is stored
                        // unescaped.
                        attrsXmlElement.InnerText = node.Attrs[attrsXmlElement.Name];
                        if (attrsXmlElement.Name.Equals("Check"))
                        {
                            string cdataStr = GetCDataXml(node.Attrs[attrsXmlElement.Name]);
                            if (!string.IsNullOrWhiteSpace(cdataStr))
                            {
                                attrsXmlElement.InnerXml = cdataStr;
                            }

                        }
                        listSavedXmlAttr.Add(attrsXmlElement.Name);
                    }

                    // Keys already written above are skipped, so each key appears once under
                    // Attrs.
                    foreach (var nodeAttr in node.Attrs.Where(nodeAttr => !listSavedXmlAttr.Contains(nodeAttr.Key)))
                    {
                        // 如果缓存中有原Xml里没有的字段，就添加进来。
                        XmlElement attrs = xmlDocument.CreateElement(nodeAttr.Key);
                        attrs.InnerText = nodeAttr.Value;
                        if (nodeAttr.Key.Equals("Check"))
                        {
                            string cdataStr = GetCDataXml(node.Attrs[nodeAttr.Key]);
                            if (!string.IsNullOrWhiteSpace(cdataStr))
                            {
                                attrs.InnerXml = cdataStr;
                            }

                        }
                        xnAttrs.AppendChild(attrs);
                    }
                    if (xmlNode.SelectSingleNode("Attrs") != null)
                    {
                        xmlNode.ReplaceChild(xnAttrs, xmlNode.SelectSingleNode("Attrs"));
                    }
                    else
                    {
                        xmlNode.AppendChild(xnAttrs);
                    }
                }

            }

            return isUpdated;
        }

        /// <summary>
        /// 创建Xml内容 
        /// </summary>
        private void CreateXmlMod(XmlDocument xmlSampleWrite, KeyValuePair<string, List<ModNode>> itemModNode)
        {
            // Builds a module element holding one Member per cached node in list order, and
            // appends it as the last child of the root.
            XmlNode xmlMod = xmlSampleWrite.CreateElement(itemModNode.Key);
            foreach (ModNode node in itemModNode.Value)
            {
                XmlNode xmlNode = xmlSampleWrite.CreateElement("Member");
                CreateXmlModNode(xmlSampleWrite, node, ref xmlNode);
                xmlMod.AppendChild(xmlNode);
            }

            xmlSampleWrite.DocumentElement?.AppendChild(xmlMod);
        }

        /// <summary>
        /// 创建Xml节点内容
        /// Type：节点类型
        /// Name：节点名称
        /// Value：节点数值
        /// Attrs：节点属性设置
        /// </summary>
        private void CreateXmlModNode(XmlDocument xmlSampleWrite, ModNode node, ref XmlNode xmlElementMod)
        {
            if (xmlElementMod.Attributes == null)
            {
                return;
            }

            // Type, Name and Value are always written, in that order, and an Attrs child follows
            // even when node.Attrs is empty; Check values get CDATA by the same rule as in
            // UpdateExistModNode.
            XmlAttribute xmlType = xmlSampleWrite.CreateAttribute("Type");
            xmlType.Value = node.Type;
            xmlElementMod.Attributes.Append(xmlType);

            XmlAttribute xmlName = xmlSampleWrite.CreateAttribute("Name");
            xmlName.Value = node.Name;
            xmlElementMod.Attributes.Append(xmlName);

            XmlAttribute xmlValue = xmlSampleWrite.CreateAttribute("Value");
            xmlValue.Value = node.Value;
            xmlElementMod.Attributes.Append(xmlValue);

            XmlElement xmlAttribute = xmlSampleWrite.CreateElement("Attrs");
            foreach (var attrs in node.Attrs)
            {
                XmlElement attr = xmlSampleWrite.CreateElement(attrs.Key);
                attr.InnerText = attrs.Value;
                if (attrs.Key.Equals("Check"))
                {
                    string cdataStr = GetCDataXml(node.Attrs[attrs.Key]);
                    if (!string.IsNullOrWhiteSpace(cdataStr))
                    {
                        attr.InnerXml = cdataStr;
                    }

                }

                xmlAttribute.AppendChild(attr);
            }
            xmlElementMod.AppendChild(xmlAttribute);
        }

        private string GetCDataXml(string str)
        {
            string cdataStr = string.Empty;
            // Matches text that starts, after optional whitespace, with "function" and ends with
            // "end" plus optional trailing whitespace, with anything in between. For "function f()
            // return 1 end" the result is that text wrapped in a CDATA section with CRLF on each
            // side. Non-matching text gives an empty string, which callers take as keeping the
            // plain text.
            Regex regex = new Regex(@"(?<Func>^\s*?function[\w.\s\S]+end\s*$)");
            if (regex.Match(str).Success)
            {
                cdataStr = $"<![CDATA[\r\n{str}\r\n]]>";
            }

            return cdataStr;
        }
        #endregion

        /// <summary>
        /// File.Delete does nothing when only the file is missing, so listeners are notified even
        /// then. The ModFile built from the deleted path is empty, which tells them the file holds
        /// no modules.
        /// </summary>
        private void DeleteModFile(string filepath)
        {
            try
            {
                File.Delete(filepath);
                var modFileChangedEventArgs = new ModFileChangedEventArgs
                {
                    FilePath = filepath,
                    NewModFile = new ModFile(filepath)
                };
                _modFileManager.OnModFileChanged(modFileChangedEventArgs);
            }
            catch (Exception e)
            {
                MessageBox.Show(LaserNc.ResourceService.GetString("LaserNcConfigPlus.Addin.ModFileDeleteFailed") + e.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

    }

    class DictionaryComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return x != y;
        }

        public int GetHashCode(string obj)
        {
            return obj.GetHashCode();
        }
    }
}
