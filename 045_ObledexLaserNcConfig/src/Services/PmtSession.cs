/*
 * Reads, edits and writes parameter values stored as child elements of .pmtx/.pmtz XML files,
 * searched across the machine, pmt, OEM and default folders in that order. Each read through
 * TryGet records a PmtParam in the session list; Set and Remove change or flag those records,
 * reading one first when none matches. Save groups the records by source file and merges in the
 * elements already on disk. It writes each file into the active config folder and also rewrites
 * the OEM copy without the flagged elements. Nothing reaches disk until Save is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ICSharpCode.Core;
using NcConfig.ConfigHelper;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    using Phoenix = global::NcConfig.Phoenix;

    public class PmtSession
    {
        /// <summary>
        /// For a given file name the first folder whose file holds a non-empty element wins on
        /// read, so the machine folder overrides the pmt, OEM and default folders.
        /// </summary>
        private readonly string[] defaultPmtDir;
        /// <summary>
        /// Records of values read, changed or removed in this session; Save writes out exactly
        /// these plus what it merges from disk.
        /// </summary>
        private readonly List<PmtParam> listPmtParm;
        /// <summary>
        /// Tried in this order when no extension is given, and compared against a lowercased
        /// extension.
        /// </summary>
        private static readonly string[] allowExtension = { ".pmtx", ".pmtz" };

        #region public static method
        public PmtSession()
        {
            this.defaultPmtDir = new string[]
            {
                Phoenix.Instance.MachineDir,
                Phoenix.Instance.PmtDir,
                Path.Combine(Phoenix.Instance.OEMConfigDir, "Pmts"),
                Path.Combine(Phoenix.Instance.DefaultConfigDir, "Pmts"),
            };
            this.listPmtParm = new List<PmtParam>();
        }
        #endregion

        #region private static method

        /// <summary>
        /// Unlike TryGet, this counts an element even when its text is empty, and it leaves the
        /// session list untouched.
        /// </summary>
        internal bool IsFileExist(string gPath, string pmtFileName = null)
        {
            if (!GPathHelper.IsGPath(gPath))
            {
                return false;
            }
            List<string> listPath;
            var param = this.GetFileInfo(gPath, pmtFileName, out listPath);
            foreach (var path in listPath)
            {
                if (System.IO.File.Exists(path))
                {
                    XElement element = XElement.Load(path);
                    var child = element.Element(param.ElementName);
                    if (child != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public T Get<T>(string gPath, T defaultValue = default(T), string pmtFileName = null)
        {
            // When the read misses, defaultValue goes through object and is cast back unchanged.
            return (T)this.Get(typeof(T), gPath, defaultValue, pmtFileName);
        }

        public bool TryGet(Type propertyType, string gPath, out object value, string pmtFileName = null)
        {
            // The static TryGet returns 1 for found and converted, 0 for found in no file, and -1
            // for failed. Both 1 and 0 record the read, so a later Set or Save knows the target
            // file; for 0 that is the default file under the pmt folder, with the type default as
            // value.
            value = propertyType.GetDefaultValue();
            if (!GPathHelper.IsGPath(gPath)) return false;
            try
            {
                List<string> listPath;
                var param = this.GetFileInfo(gPath, pmtFileName, out listPath);
                object outvalue;
                string fileFullPath;
                var status = TryGet(propertyType, param, listPath, out outvalue, out fileFullPath);
                if (status == 1)
                {
                    value = outvalue;
                }
                if (status != -1)
                {
                    param.GPath = gPath;
                    param.FileFullPath = fileFullPath;
                    param.ElementValue = value;
                    // An earlier record for the same path, compared after RemoveGPathPrefix, is
                    // replaced rather than duplicated, so a re-read resets any value or delete
                    // flag set on it.
                    int index = this.listPmtParm.FindIndex(x => (GPathHelper.RemoveGPathPrefix(x.GPath).Equals(GPathHelper.RemoveGPathPrefix(gPath))));
                    if (index != -1)
                    {
                        this.listPmtParm[index] = param;
                    }
                    else
                    {
                        this.listPmtParm.Add(param);
                    }
                }
                //查找status状态为1 时返回true
                return status == 1;
            }
            catch (Exception ex)
            {
                // Errors from GetFileInfo, such as a gPath without a dot, end here with a message
                // and a failed read.
                MessageBox.Show(LaserNc.ResourceService.GetString("LaserNcConfigPlus.Addin.GetPmtSessionFailed") + ex.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// 获取patameter属性值,仅保存支持的类型IList,int,double,bool,string,enum 默认值
        /// </summary>
        /// <param name="propertyType"></param>
        /// <param name="gPath"></param>
        /// <param name="defaultValue"></param>
        /// <param name="pmtFileName"></param>
        /// <returns></returns>
        public object Get(Type propertyType, string gPath, object defaultValue = null, string pmtFileName = null)
        {
            // Only status 1 returns the read value; a miss or a failed conversion both give
            // defaultValue, though a miss is still recorded in the session.
            object value;
            var ret = this.TryGet(propertyType, gPath, out value, pmtFileName);
            return ret ? value : defaultValue;
        }

        private List<string> GetPmtPaths(string fileName, string fileExtension = null)
        {
            // Lists existing candidates folder by folder: with no extension, "A" is tried as
            // A.pmtx then A.pmtz in the machine folder, then both in the pmt folder, and so on, so
            // a .pmtz in an earlier folder comes before a .pmtx in a later one.
            var listFileName = new List<string>();
            if (string.IsNullOrEmpty(fileExtension))
            {
                allowExtension.ForEach(s =>
                {
                    listFileName.Add(fileName + s);
                });
            }
            else
            {
                listFileName.Add(fileName + fileExtension);
            }
            var paths = new List<string>();
            foreach (var dir in this.defaultPmtDir)
            {
                foreach (var name in listFileName)
                {
                    var filePath = Path.Combine(dir, name);
                    if (File.Exists(filePath))
                    {
                        paths.Add(filePath);
                    }
                }
            }
            return paths;
        }


        // LaserRectOffsetParams_GroupParam.Scale_X 格式
        // LaserRectOffsetParams.Scale_X 格式
        // R1_gi1,[optimize].enhanced 格式转换成 .pmtx
        private PmtParam GetFileInfo(string gPath, string pmtFileName, out List<string> listPath)
        {
            // Splits at the last dot, so "LaserRectOffsetParams_GroupParam.Scale_X" gives element
            // "Scale_X" and file base "LaserRectOffsetParams_GroupParam". The path must contain a
            // dot, because Substring(0, -1) throws.
            listPath = null;
            var tempPath = GPathHelper.RemoveGPathPrefix(gPath);
            var index = tempPath.LastIndexOf(".", StringComparison.Ordinal);
            var elementName = tempPath.Substring(index + 1, tempPath.Length - index - 1);
            var tmpFileName = tempPath.Substring(0, index);
            // A pmtFileName ending in .pmtx or .pmtz in any case, such as "Cut.PMTZ", replaces the
            // file base with "Cut" and fixes the extension. With any other extension the gPath
            // base is kept but searched only with that extension.
            var fileExtension = pmtFileName != null ? Path.GetExtension(pmtFileName).ToLower() : string.Empty;
            var fileName = string.Empty;

            if (pmtFileName != null && allowExtension.Any(c => c.Equals(fileExtension)))
            {
                tmpFileName = Path.GetFileNameWithoutExtension(pmtFileName);
            }
            fileName = this.GetPmtFileName(tmpFileName, fileExtension, ref listPath);

            return new PmtParam() { FileName = fileName, ElementName = elementName };
        }

        private string GetPmtFileName(string gPathFileName, string fileExtension, ref List<string> listPath)
        {
            var fileName = gPathFileName;
            listPath = new List<string>();
            string[] tmpFileName = new string[] { gPathFileName };
            // A bracketed base gives two candidates: "R1_gi1,[optimize]" is searched as
            // "R1_gi1,optimize" and then as "R1_gi1,.optimize", with the first candidate's paths
            // ahead. The name returned is the last candidate, which becomes the default file when
            // nothing is found.
            if (gPathFileName.Contains("[") && gPathFileName.Contains("]"))
            {
                tmpFileName = new string[] { gPathFileName.Replace("[", "").Replace("]", ""), gPathFileName.Replace("[", ".").Replace("]", ""), };
            }
            foreach (var name in tmpFileName)
            {
                var paths = this.GetPmtPaths(name, fileExtension);
                foreach (var path in paths)
                {
                    listPath.Add(path);
                }
                fileName = name;
            }
            return fileName;
        }

        private static int TryGet(Type propertyType, PmtParam pmtParam, List<string> pathList, out object outvalue, out string fileFullPath)
        {
            // Stops at the first candidate file whose element has non-empty text; an empty element
            // is passed over, so a later folder can supply the value. A null type returns the raw
            // XElement, which Remove stores. Any exception, including bad number text or an
            // unparsable scalar enum, gives -1.
            outvalue = null;
            fileFullPath = null;
            try
            {
                foreach (var path in pathList)
                {
                    XElement root = XElement.Load(path);
                    var child = root.Element(pmtParam.ElementName);
                    if (child != null && !String.IsNullOrEmpty(child.Value))
                    {
                        fileFullPath = path;
                        if (propertyType == null)
                        {
                            outvalue = child;
                        }
                        else
                        {
                            StringReader stringReader = null;
                            if (typeof(IList).IsAssignableFrom(propertyType))
                            {
                                // The item type is taken from the first generic argument, so the
                                // list type must be generic; each child element becomes one item.
                                var elementType = propertyType.GetGenericArguments()[0];
                                var list = Activator.CreateInstance(propertyType) as IList;
                                foreach (var element in child.Elements())
                                {
                                    if (elementType.IsPrimitive || (elementType == typeof(String)))
                                    {
                                        list.Add(Convert.ChangeType(element.Value, elementType, CultureInfo.InvariantCulture));
                                    }
                                    else if (elementType.IsEnum)
                                    {
                                        // An unparsable list item is dropped and the rest are
                                        // kept, whereas a scalar enum that fails to parse fails
                                        // the whole read.
                                        try
                                        {
                                            list.Add(Enum.Parse(elementType, element.Value, true));
                                            continue;
                                        }
                                        catch { continue; }
                                    }
                                    else if (elementType.IsClass)
                                    {
                                        stringReader = new StringReader(element.ToString());
                                        XmlSerializer xmlSerial = new XmlSerializer(elementType);
                                        list.Add(xmlSerial.Deserialize(stringReader));
                                    }
                                }

                                // If no item is added, outvalue stays null but the status is still
                                // 1, so the caller gets null instead of its default.
                                if (list.Count > 0)
                                    outvalue = list;
                                if (stringReader != null)
                                    stringReader.Close();
                            }
                            else if (propertyType.IsPrimitive || (propertyType == typeof(String)))
                            {
                                // Convert.ChangeType uses the invariant culture, matching how
                                // values such as "1.5" are written.
                                outvalue = Convert.ChangeType(child.Value, propertyType, CultureInfo.InvariantCulture);
                            }
                            else if (propertyType.IsEnum)
                            {
                                try
                                {
                                    // An unparsable enum text counts as a conversion failure.
                                    outvalue = Enum.Parse(propertyType, child.Value, true);
                                }
                                catch { return -1; }
                            }
                            else if (propertyType.IsClass)
                            {
                                // Class values are stored wrapped: the parameter element holds one
                                // serialized child, and Save writes them the same way.
                                stringReader = new StringReader(child.Elements().First().ToString());
                                XmlSerializer xmlSerial = new XmlSerializer(propertyType);
                                outvalue = xmlSerial.Deserialize(stringReader);
                            }
                        }
                        return 1;
                    }
                }
                //默认优先写入PmtDir 文件夹中
                fileFullPath = Path.Combine(Phoenix.Instance.PmtDir, pmtParam.FileName + ".pmtx");
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        public void Set<T>(string gPath, T value, string pmtFileName = null)
        {
            //初始化session
            if (!GPathHelper.IsGPath(gPath)) return;
            try
            {
                // With no matching record, a Get is made first so that the record exists with its
                // source file. If that read returns -1, no record is added and the update below
                // changes nothing.
                if (!this.listPmtParm.Any(c => GPathHelper.Format(c.GPath, "#").Equals(GPathHelper.Format(gPath, "#"))))
                {
                    T defaultValue = default(T);
                    Get<T>(gPath, defaultValue, pmtFileName);
                }
                // Select runs only because ToList forces it. It updates every record whose
                // formatted path matches and clears the delete flag, so a Set after a Remove
                // restores the element.
                this.listPmtParm.Select(s =>
                {
                    if (GPathHelper.Format(s.GPath, "#").Equals(GPathHelper.Format(gPath, "#")))
                    {
                        if (typeof(T).IsValueType)
                        {
                            s.ElementValue = (T)Convert.ChangeType(value, typeof(T));
                        }
                        else
                        {
                            s.ElementValue = value;
                        }
                        s.IsDelete = false;
                    }
                    return s;
                }).ToList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourceService.GetString("LaserNcConfigPlus.Addin.SetPmtSessionFailed") + ex.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        public void Remove(string gPath, string pmtFileName = null)
        {
            if (!GPathHelper.IsGPath(gPath)) return;
            //仅将结点标记为删除，参数的删除由Save()方法执行
            try
            {
                // A known record is only flagged. Otherwise the raw element is read and recorded
                // already flagged, so Save knows which file to rewrite. When no file holds it
                // (status 0), the record points at the default pmt-folder file with a null value;
                // only -1 adds nothing.
                var index = this.listPmtParm.FindIndex(x => (GPathHelper.Format(x.GPath, "#").Equals(GPathHelper.Format(gPath, "#"))));
                if (index != -1)
                {
                    this.listPmtParm[index].IsDelete = true;
                }
                else
                {
                    List<string> listPath;
                    var param = this.GetFileInfo(gPath, pmtFileName, out listPath);
                    object value;
                    string fileFullPath;
                    var ret = TryGet(null, param, listPath, out value, out fileFullPath);
                    if (ret == -1)
                    {
                        return;
                    }
                    param.GPath = gPath;
                    param.FileFullPath = fileFullPath;
                    param.ElementValue = value;
                    param.IsDelete = true;
                    this.listPmtParm.Add(param);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourceService.GetString("LaserNcConfigPlus.Addin.RemovePmtSessionFailed") + ex.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        public bool Save()
        {
            //重新组织数据
            var listPmt = this.listPmtParm.GroupBy(x => x.FileFullPath)
                .Select(group =>
                {
                    // DirName is the last folder of the source file's directory. A record from
                    // ".../OEM/Pmts/Laser.pmtx" gets DirName "Pmts" and is saved as
                    // "Pmts/Laser.pmtx" under the active config folder, whichever folder it was
                    // read from.
                    var dirPath = Path.GetDirectoryName(group.Key);
                    var startIndex = dirPath.LastIndexOfAny(new[] { '\\', '/' });
                    return new PmtInfo()
                    {
                        FullPath = group.Key,
                        FileName = Path.GetFileName(group.Key),
                        DirName = dirPath.Substring(startIndex + 1, dirPath.Length - startIndex - 1),
                        ListPmtParam = group.ToList(),
                    };
                }).ToList();
            foreach (var pmtParam in listPmt)
            {
                // Adds elements from same-named files in every search folder that the session does
                // not already name, with the first folder winning. Session records sit first in
                // the list, so their values and delete flags take precedence over disk.
                this.LoadPmt(pmtParam);
                XElement rootElement = new XElement("Pmt");
                if (string.IsNullOrWhiteSpace(pmtParam.AttrName))
                {
                    // The Name attribute comes from the last search folder holding the file; when
                    // there is none, the file name without extension is used.
                    pmtParam.AttrName = System.IO.Path.GetFileNameWithoutExtension(pmtParam.FullPath);//添加name属性
                }

                XAttribute nameAttr = new XAttribute("Name", pmtParam.AttrName);
                rootElement = new XElement("Pmt", nameAttr);
                var hasDeleteElement = false;
                List<PmtParam> listDeleteElement = new List<PmtParam>();

                foreach (PmtParam param in pmtParam.ListPmtParam)
                {
                    if (!param.IsDelete)
                    {
                        //enum类型进行转换
                        if (param.ElementValue is Enum)
                        {
                            // Scalar enums are written as their integer value, so a member with
                            // value 2 writes "2", while list items, written by XElement, use the
                            // member name; Enum.Parse on read accepts both.
                            param.ElementValue = (int)param.ElementValue;
                            rootElement.Add(new XElement(param.ElementName, param.ElementValue));
                        }
                        else if (param.ElementValue is IList listElements)
                        {
                            var child = new XElement(param.ElementName);
                            foreach (var obj in listElements)
                            {
                                var type = obj.GetType();
                                if (type.IsPrimitive || type.IsEnum || type == typeof(String))
                                {
                                    child.Add(new XElement("Value", obj));
                                }
                                else if (type.IsClass)
                                {
                                    var element = GetClassSerializedXElement(type, obj);
                                    child.Add(element);
                                }
                            }
                            rootElement.Add(child);
                        }
                        else if (param.ElementValue is XElement storedElement)
                        {
                            // Elements kept whole from disk or from Remove are copied with their
                            // own name and children.
                            rootElement.Add(new XElement(storedElement));
                        }
                        else if (param.ElementValue != null && !(param.ElementValue is string) && param.ElementValue.GetType().IsClass)
                        {
                            var element = GetClassSerializedXElement(param.ElementValue.GetType(), param.ElementValue);
                            rootElement.Add(new XElement(param.ElementName, element));
                        }
                        else
                        {
                            // Strings and primitives become element text, and a null value gives
                            // an empty element, which TryGet later treats as not found.
                            rootElement.Add(new XElement(param.ElementName, param.ElementValue));
                        }
                    }
                    else
                    {
                        // Flagged records are left out of this file and gathered for the OEM
                        // rewrite below.
                        hasDeleteElement = true;
                        listDeleteElement.Add(param);
                    }
                }

                try
                {
                    using (var stream = new MemoryStream())
                    {
                        rootElement.Save(stream);
                        // Each file is built in memory and written on its own, so a failure
                        // returns false after earlier files in the loop are already saved.
                        var savePath = Path.Combine(Phoenix.Instance.ActiveConfigDir, pmtParam.DirName, pmtParam.FileName);
                        FileOperationHelper.Create(Path.GetDirectoryName(savePath));
                        AtomicFileService.AtomicWriteEx(savePath, stream);

                        if (hasDeleteElement)
                        {
                            //删除的文件在OEM机器参数\D1的路径版下逐一删除
                            var deletePmtInfo = new PmtInfo
                            {
                                FullPath = Path.Combine(Phoenix.Instance.OEMConfigDir, pmtParam.DirName, pmtParam.FileName),
                                FileName = pmtParam.FileName,
                                DirName = pmtParam.DirName,
                                ListPmtParam = listDeleteElement
                            };
                            // The flagged elements are also removed from the same-named file in
                            // the OEM folder under the same DirName.
                            Save(deletePmtInfo, Path.Combine(Phoenix.Instance.OEMConfigDir, deletePmtInfo.DirName));
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ResourceService.GetString("LaserNcConfigPlus.Addin.SavePmtSessionFailed") + ex.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            return true;
        }

        private static XElement GetClassSerializedXElement(Type type, object value)
        {
            // An empty namespace map keeps xmlns:xsi and xmlns:xsd off the root, and omitting the
            // declaration lets the text parse as a single element. Flush must come before reading
            // the StringWriter, or buffered output could be absent.
            var xmlSerial = new XmlSerializer(type);
            using (TextWriter textWriter = new StringWriter())
            {
                var xSettings = new XmlWriterSettings
                {
                    // This removes the tag: <?xml version="1.0" encoding="utf-8"?>
                    OmitXmlDeclaration = true,
                    Indent = true,
                };
                using (var xmlWriter = XmlWriter.Create(textWriter, xSettings))
                {
                    var namespaces = new XmlSerializerNamespaces();
                    namespaces.Add("", "");
                    xmlSerial.Serialize(xmlWriter, value, namespaces);
                    xmlWriter.Flush();
                    return XElement.Parse(textWriter.ToString());
                }
            }
        }

        private bool Save(PmtInfo pmtInfo, string dirPath)
        {
            // Rewrites one file in dirPath. LoadPmt adds the file's other elements as kept records
            // and points the matching flagged ones at it, then only unflagged records are written.
            // If the file does not exist, every record is flagged, so the result is a bare Pmt
            // root with just its Name.
            this.LoadPmt(pmtInfo, dirPath);
            var rootElement = new XElement("Pmt");
            if (string.IsNullOrWhiteSpace(pmtInfo.AttrName))
            {
                pmtInfo.AttrName = System.IO.Path.GetFileNameWithoutExtension(pmtInfo.FullPath);//添加name属性
            }

            XAttribute nameAttr = new XAttribute("Name", pmtInfo.AttrName);
            rootElement = new XElement("Pmt", nameAttr);

            foreach (PmtParam param in pmtInfo.ListPmtParam)
            {
                if (!param.IsDelete)
                {
                    // Values here are only strings or elements supplied by LoadPmt, so no enum,
                    // list or class handling is needed.
                    rootElement.Add(param.ElementValue is XElement storedElement ? new XElement(storedElement) : new XElement(param.ElementName, param.ElementValue));
                }
            }
            try
            {
                using (var stream = new MemoryStream())
                {
                    rootElement.Save(stream);
                    var savePath = Path.Combine(dirPath, pmtInfo.FileName);
                    FileOperationHelper.Create(Path.GetDirectoryName(savePath));
                    AtomicFileService.AtomicWriteEx(savePath, stream);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourceService.GetString("LaserNcConfigPlus.Addin.SavePmtSessionFailed") + ex.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;
        }

        private void LoadPmt(PmtInfo pmtInfo)
        {
            // An element is added only when no record has the same name, compared
            // case-sensitively. Nested elements are kept as XElement and leaf elements as their
            // text, so disk values are written back as they were.
            foreach (var dir in this.defaultPmtDir)
            {
                var pathTemp = Path.Combine(dir, pmtInfo.FileName);
                if (File.Exists(pathTemp))
                {
                    XElement rootElement = XElement.Load(pathTemp);
                    pmtInfo.AttrName = rootElement.Attribute("Name") != null ? rootElement.Attribute("Name").Value : null;
                    foreach (XElement child in rootElement.Elements())
                    {
                        var has = pmtInfo.ListPmtParam.Any(x => x.ElementName.Equals(child.Name.LocalName));
                        if (!has)
                        {
                            var param = new PmtParam()
                            {
                                FileFullPath = pathTemp,
                                FileName = new FileInfo(pathTemp).Name,
                                ElementName = child.Name.LocalName,
                                ElementValue = child.HasElements ? child : child.Value
                            };
                            pmtInfo.ListPmtParam.Add(param);
                        }
                    }
                }
            }
        }

        private void LoadPmt(PmtInfo pmtInfo, string pmtDir)
        {
            string filePath = Path.Combine(pmtDir, pmtInfo.FileName);
            if (!File.Exists(filePath))
            {
                return;
            }

            XElement rootElement = System.Xml.Linq.XElement.Load(filePath);
            pmtInfo.AttrName = rootElement.Attribute("Name") != null ? rootElement.Attribute("Name").Value : null;
            foreach (XElement child in rootElement.Elements())
            {
                // Matching records keep their value and delete flag but are re-pointed at this
                // file; unmatched elements are added as kept records.
                int index = pmtInfo.ListPmtParam.FindIndex(x => x.ElementName.Equals(child.Name.LocalName));
                if (index != -1)
                {
                    pmtInfo.ListPmtParam[index].FileFullPath = filePath;
                    pmtInfo.ListPmtParam[index].FileName = new System.IO.FileInfo(filePath).Name;
                }
                else
                {
                    var param = new PmtParam()
                    {
                        FileFullPath = filePath,
                        FileName = new System.IO.FileInfo(filePath).Name,
                        ElementName = child.Name.LocalName,
                        ElementValue = child.HasElements ? child : child.Value
                    };
                    pmtInfo.ListPmtParam.Add(param);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// One target file for Save: its source path, file name, the single folder name used to rebuild
    /// the save path, the root Name attribute and the records to write.
    /// </summary>
    internal class PmtInfo
    {
        public string FullPath { get; set; }

        public string FileName { get; set; }

        public string DirName { get; set; }

        public string AttrName { get; set; }

        public List<PmtParam> ListPmtParam { get; set; }
    }

    /// <summary>
    /// One parameter record. ElementValue holds a converted value, a raw XElement or element text,
    /// depending on where it came from, and FileFullPath names the file it was read from or the
    /// default file it will go to.
    /// </summary>
    internal class PmtParam
    {
        public string FileFullPath { get; set; }

        public string GPath { get; set; }

        public string FileName { get; set; }

        public string ElementName { get; set; }

        public object ElementValue { get; set; }

        public bool IsDelete { get; set; }
    }

}
