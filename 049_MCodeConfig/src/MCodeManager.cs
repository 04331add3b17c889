/*
 * Manages user-defined M codes and MOD variables for the NC configuration. The constructor derives
 * file paths under the boot, OEM and machine directories and loads the saved M code list and the
 * User.mod model. LoadMod and SaveMod convert between the ModViewModel tree and the editable
 * MCodeModViewModel list. SaveMCodeFile writes the added M codes out as a Lua table, a list file,
 * MCodeBinding entries on MCodeViewModel.Instance and Action lines in the function description
 * file. ParseDocument syntax-checks script text and sends its errors to the build output through
 * CodeErrorListener.
 */
namespace MCodeConfig
{
    using Antlr4.Runtime;
    using Machine;
    using NcConfig;
    using NcConfig.ConfigHelper;
    using NcConfig.ConfigHelper.Toc;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;

    public class MCodeManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Mirrors the members of the first MOD node for editing; LoadMod fills it and SaveMod
        /// writes it back into ModView.
        /// </summary>
        private ObservableCollection<MCodeModViewModel> mCodeMods = new ObservableCollection<MCodeModViewModel>();
        /// <summary>
        /// Holds one entry per user M code script, as loaded from MCode.list and written back by
        /// SaveMCodeFile.
        /// </summary>
        private ObservableCollection<MCodeAddViewModel> mCodeAdds = new ObservableCollection<MCodeAddViewModel>();
        /// <summary>
        /// Backing field for Instance; every constructor call overwrites it.
        /// </summary>
        private static MCodeManager mCodeManager;
        /// <summary>
        /// Source paths sit under TocService.BootDir\User and destination paths under
        /// TocService.OEMDir\User; the binding and description files come from the machine's active
        /// and default directories.
        /// </summary>
        public string UsersDefineSourcePath = string.Empty;
        public string UsersDefineDestPath = string.Empty;
        public string UsersDefineModFile = string.Empty;
        public string UsersDefineNcprogFile = string.Empty;
        public string UsersDefineTocFile = string.Empty;
        public string UsersDefineMCodeListFile = string.Empty;
        public string UsersDefineMCodeDefaultFile = string.Empty;
        public string MCodeBindingsFile = string.Empty;
        public string MFunctionDescriptionsFile = string.Empty;
        public ModViewModel ModView;
        private Machine.MachineComponentsViewModel machineViewModel;

        public MCodeManager()
        {
            // Because of this assignment, any directly constructed manager becomes the shared
            // instance, not only the one created through Instance.
            mCodeManager = this;

            machineViewModel = MachineComponentsViewModel.Instance;
            UsersDefineSourcePath = Path.Combine(TocService.BootDir, "User\\");
            UsersDefineDestPath = Path.Combine(TocService.OEMDir, "User\\");
            UsersDefineModFile = Path.Combine(UsersDefineDestPath, "User.mod");
            UsersDefineNcprogFile = Path.Combine(UsersDefineDestPath, "MCode.ncprog");
            UsersDefineTocFile = Path.Combine(UsersDefineDestPath, "User.toc");
            UsersDefineMCodeListFile = Path.Combine(UsersDefineDestPath, "MCode.list");
            UsersDefineMCodeDefaultFile = Path.Combine(UsersDefineSourcePath, "Default.lua");
            MCodeBindingsFile = Path.Combine(machineViewModel.ActivePath, "MCodeBindings.ncprog");
            MFunctionDescriptionsFile = Path.Combine(machineViewModel.DefaultPath, "MFunctionDescriptions.xml");
            // WriteFile truncates Default.lua so that it holds only a line terminator, creating
            // the BootDir User folder if needed; this happens on every construction.
            WriteFile(UsersDefineMCodeDefaultFile, "");

            mCodeAdds.Clear();
            // A missing MCode.list leaves the add list empty.
            if (File.Exists(UsersDefineMCodeListFile))
            {
                string[] strs = File.ReadAllLines(UsersDefineMCodeListFile);
                foreach (var item in strs)
                {
                    // This uses the same unquoted format that SaveMCodeFile writes:
                    // name,describe,value,path. Commas inside the description are kept, a comma
                    // inside another field shifts the fields, and lines with fewer than four fields
                    // are skipped.
                    var fields = item.Split(',');
                    if (fields.Length > 3)
                    {
                        MCodeAddViewModel model = new MCodeAddViewModel();
                        model.MCodeName = fields[0];
                        // For the line "101,Tool, clamp,M101,a.lua" there are five fields, so the
                        // description joins fields 1 and 2 into "Tool, clamp", the value is "M101"
                        // and the path is "a.lua".
                        model.MCodeDescribe = string.Join(",", fields, 1, fields.Length - 3);
                        model.MCodeValue = fields[fields.Length - 2];
                        model.MCodePath = fields[fields.Length - 1];
                        mCodeAdds.Add(model);
                    }
                }
            }

            // Prefers the OEM User.mod and falls back to the BootDir copy; when neither exists, it
            // uses the OEM path anyway.
            string fileName = UsersDefineModFile;
            if (!File.Exists(UsersDefineModFile))
            {
                fileName = Path.Combine(UsersDefineSourcePath, "User.mod");
            }
            if (!File.Exists(fileName))
            {
                fileName = UsersDefineModFile;
            }
            ModView = new ModViewModel(fileName);
        }

        public ObservableCollection<MCodeModViewModel> MCodeMods
        {
            get { return mCodeMods; }
            set
            {
                if (mCodeMods != value)
                {
                    mCodeMods = value;
                    this.OnPropertyChanged("MCodeMods");
                }
            }
        }

        public ObservableCollection<MCodeAddViewModel> MCodeAdds
        {
            get { return mCodeAdds; }
            set
            {
                if (mCodeAdds != value)
                {
                    mCodeAdds = value;
                    this.OnPropertyChanged("MCodeAdds");
                }
            }
        }

        public static MCodeManager Instance
        {
            get 
            {
                // Creates the shared manager only when no constructor has run yet.
                if (mCodeManager == null)
                {
                    mCodeManager = new MCodeManager();
                }
                return mCodeManager; }
        }

        /// <summary>
        /// Seeds the OEM user directory only on first use. If the directory already exists, nothing
        /// is copied or patched.
        /// Once seeded, the MOD variables are read from and saved to the OEM User.mod, the file the
        /// next load prefers.
        /// </summary>
        public void CopyUserDefineToc()
        {
            if (!Directory.Exists(UsersDefineDestPath))
            {
                // The copy runs before ModView is rebuilt, so the new model reads the freshly
                // copied OEM User.mod.
                CopyDir(UsersDefineSourcePath, UsersDefineDestPath);
                ModView = new ModViewModel(UsersDefineModFile);
                TocService.Instance.RefreshTocsLuaFile();
                if (File.Exists(UsersDefineTocFile))
                {
                    string content = File.ReadAllText(UsersDefineTocFile, Encoding.UTF8);
                    StringBuilder ss = new StringBuilder();
                    // AppendLine keeps the original content and adds a line break before any line
                    // appended below.
                    ss.AppendLine(content);

                    // Empties MCode.ncprog, creating it if the copy did not bring it, so the
                    // File.Exists test below holds whenever this write succeeded.
                    WriteFile(UsersDefineNcprogFile, "");

                    if (!content.Contains("MCode.ncprog") && File.Exists(UsersDefineNcprogFile))
                    {
                        // Registers MCode.ncprog in the User manifest; the Contains test keeps a
                        // second insert line from being added.
                        ss.AppendLine("table.insert(Tocs.User.Manifest, \"MCode.ncprog\")");
                        WriteFile(UsersDefineTocFile, ss.ToString());
                    }
                }
            }
        }

        public void LoadMod()
        {
            // Returns without clearing mCodeMods when there is no mod node, so the previous list
            // stays as it was.
            if (ModView.Mods == null ||ModView.Mods.Count < 1)
            {
                return;
            }

            mCodeMods.Clear();
            // Reload runs after the count check, so that check sees the model as it was before
            // reloading.
            ModView.Reload();
            // Only the children of the first mod node are mapped; any other nodes are ignored.
            foreach (ModMemberModel mem in ModView.Mods[0].Children)
            {
                MCodeModViewModel mcode = new MCodeModViewModel();
                // Converts by enum name, so every DataType name in use must also exist in
                // DataTypeFlag, or Enum.Parse throws.
                mcode.DataType = (DataTypeFlag)Enum.Parse(typeof(DataTypeFlag), mem.DataType.ToString());
                mcode.FieldName = mem.Name;
                // FieldName and Addressing both take the member name; SaveMod reads back only
                // Addressing.
                mcode.Addressing = mem.Name;
                mcode.DefaultV = mem.Value;
                foreach (var attr in mem.Attrs)
                {
                    switch (attr.Key)
                    {
                        case "Name":
                            mcode.ParamName = attr.Value;
                            break;
                        case "Param":
                            // Both the Param and the Port key carry the classification name, and
                            // SaveMod writes Param for Control and Port for every other value.
                            // Enum.Parse is case-sensitive here and throws on an unknown name.
                            mcode.Classify = (ClassifyFlag)Enum.Parse(typeof(ClassifyFlag), attr.Value);
                            break;
                        case "Port":
                            mcode.Classify = (ClassifyFlag)Enum.Parse(typeof(ClassifyFlag), attr.Value);
                            break;
                        case "Desc":
                            mcode.Describe = attr.Value;
                            break;
                        case "Tag":
                            PermissionsFlag permissions;
                            // When parsing fails, permissions stays at its default value. Text holding
                            // both role names becomes All, matching what SaveMod writes.
                            Enum.TryParse<PermissionsFlag>(attr.Value, true, out permissions);
                            mcode.Permissions = (attr.Value.Contains("Operator") && attr.Value.Contains("Manufacturer")) ? PermissionsFlag.All : permissions;
                            break;
                        case "Unit":
                            mcode.Unit = attr.Value;
                            break;
                        case "Check":
                            mcode.Check = attr.Value;
                            break;
                        case "Format":
                            mcode.Format = attr.Value;
                            break;
                    }
                }

                mCodeMods.Add(mcode);
            }
        }

        /// <summary>
        /// Rebuilds the in-memory ModView tree from mCodeMods; nothing in this method writes a
        /// file.
        /// </summary>
        public void SaveMod()
        {
            if (ModView.Mods != null)
            {
                // Clearing Children first makes the tree hold exactly the list being saved. With
                // no model at all, a "User" node is created to receive the members.
                ModView.Mods[0].Children.Clear();
            }
            else
            {
                ModView.Mods = new ObservableCollection<IModBranchNode>();
                ObservableCollection<IModModel> children = new ObservableCollection<IModModel>();
                IModBranchNode subNode = new ModModel { MainViewModel = this, Name = "User", Children = children };
                ModView.Mods.Add(subNode);
            }
            foreach (var item in mCodeMods)
            {
                ModMemberModel model = new ModMemberModel();
                model.Name = item.Addressing;
                // A validation failure shows a warning and stops the save: members converted
                // before the failing item stay in Children, and later ones are not added.
                if (!model.NameIsValid)
                {
                    MessageBox.Show(model.NameInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                    return;
                }
                // Inverse of the DataTypeFlag conversion in LoadMod, again by enum name.
                model.DataType = (DataType)(Enum.Parse(typeof(DataType), item.DataType.ToString()));
                model.Value = item.DefaultV;
                if (!model.ValueIsValid)
                {
                    MessageBox.Show(model.ValueInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                    return;
                }

                if (!string.IsNullOrEmpty(item.Classify.ToString()))
                {
                    AttrObj attr = new AttrObj();
                    // Control is stored under the Param key and every other classification under
                    // Port, matching the two cases LoadMod accepts.
                    if (item.Classify.ToString() == "Control")
                    {
                        attr.Key = "Param";
                    }
                    else
                    {
                        attr.Key = "Port";
                    }
                    attr.Value = item.Classify.ToString();
                    if (!attr.KeyIsValid)
                    {
                        MessageBox.Show(attr.KeyIsInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                        return;
                    }
                    model.Attrs.Add(attr);
                }
                // Desc and Format are written for every classification, while Name, Tag, Unit and
                // Check are written only for Control items.
                if (!string.IsNullOrEmpty(item.Describe))
                {
                    AttrObj attr = new AttrObj();
                    attr.Key = "Desc";
                    attr.Value = item.Describe;
                    if (!attr.KeyIsValid)
                    {
                        MessageBox.Show(attr.KeyIsInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                        return;
                    }
                    model.Attrs.Add(attr);
                }
                if (item.Classify.ToString() == "Control" && !string.IsNullOrEmpty(item.ParamName))
                {
                    AttrObj attr = new AttrObj();
                    attr.Key = "Name";
                    attr.Value = item.ParamName;
                    if (!attr.KeyIsValid)
                    {
                        MessageBox.Show(attr.KeyIsInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                        return;
                    }
                    model.Attrs.Add(attr);
                }
                if (item.Classify.ToString() == "Control")
                {
                    AttrObj attr = new AttrObj();
                    attr.Key = "Tag";
                    // All is written as both role names, which LoadMod maps back to All because
                    // the text contains both words; any other value is written as its enum name.
                    attr.Value = item.Permissions == PermissionsFlag.All? "Operator, Manufacturer" :item.Permissions.ToString();
                    if (!attr.KeyIsValid)
                    {
                        MessageBox.Show(attr.KeyIsInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                        return;
                    }
                    model.Attrs.Add(attr);
                }
                if (item.Classify.ToString() == "Control" && !string.IsNullOrEmpty(item.Unit))
                {
                    AttrObj attr = new AttrObj();
                    attr.Key = "Unit";
                    attr.Value = item.Unit;
                    if (!attr.KeyIsValid)
                    {
                        MessageBox.Show(attr.KeyIsInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                        return;
                    }
                    model.Attrs.Add(attr);
                }
                if (item.Classify.ToString() == "Control" && !string.IsNullOrEmpty(item.Check))
                {
                    AttrObj attr = new AttrObj();
                    attr.Key = "Check";
                    attr.Value = item.Check;
                    if (!attr.KeyIsValid)
                    {
                        MessageBox.Show(attr.KeyIsInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                        return;
                    }
                    model.Attrs.Add(attr);
                }
                if (!string.IsNullOrEmpty(item.Format))
                {
                    AttrObj attr = new AttrObj();
                    attr.Key = "Format";
                    attr.Value = item.Format;
                    if (!attr.KeyIsValid)
                    {
                        MessageBox.Show(attr.KeyIsInvalidMessage, "NcConfig",MessageBoxButton.OK,MessageBoxImage.Warning);
                        return;
                    }
                    model.Attrs.Add(attr);
                }

                // The member is added only after all of its attributes passed validation.
                ModView.Mods[0].Children.Add(model);
            }
        }

        public void SaveMCodeFile()
        {
            // Writes three files from mCodeAdds and rebuilds MCodeViewModel.Instance.UserDefines.
            // Entries whose script path does not exist are skipped in every output, so they also
            // drop out of MCode.list.
            StringBuilder ss = new StringBuilder();
            StringBuilder mCodeList = new StringBuilder();

            List<string> list = new List<string>();
            // The description file is handled as raw lines; if it is missing, the list starts
            // empty.
            if (File.Exists(MFunctionDescriptionsFile))
            {
                string[] strs = File.ReadAllLines(MFunctionDescriptionsFile);
                for (int i = 0; i < strs.Length; i++)
                {
                    list.Add(strs[i]);
                }
            }

            // Output shape: "UsersMCode = {", then for each script a "--" description line
            // followed by the script text ending in ";", then "};".
            ss.AppendLine("UsersMCode = {");
            // Cleared and refilled so it holds one binding for each numbered script saved below.
            MCodeViewModel.Instance.UserDefines.Clear();
            foreach (var item in mCodeAdds)
            {
                if (File.Exists(item.MCodePath))
                {                    
                    ss.AppendLine("--" + item.MCodeDescribe);
                    // Trailing line breaks are trimmed so the ";" check below sees the last real
                    // character of the script.
                    string content = File.ReadAllText(item.MCodePath, Encoding.UTF8).TrimEnd('\r','\n');
                    // Table entries must be separated. Every whole-word "end" followed by a character
                    // other than ",", ";" or ")" gets a ";", so "end\n" becomes "end;\n" and "end," stays as
                    // it is. A final "end" has no following character and is handled by the check
                    // below.
                    content = Regex.Replace(content, "\\bend\\b(?=[^,;)])", "end;");
                    // A script ending in "return 1 end" gets no ";" from the regex, since nothing
                    // follows the final "end"; it becomes "return 1 end;" here.
                    if (!content.Trim().EndsWith(";"))
                    {
                        content += ";";
                    }
                    ss.AppendLine(content);
                    int mcode = 0;
                    // A non-numeric name such as "M5" parses to 0 and gets no binding, while "105"
                    // gives binding 105. Each new binding marks MCodeViewModel.Instance modified
                    // because its code is non-null.
                    int.TryParse(item.MCodeName, out mcode);
                    if (mcode != 0)
                    {
                        MCodeBinding binding = new MCodeBinding(mcode, MFunction.New(MFunction.FType.Mcode, item.MCodeValue), MCodeViewModel.Instance);
                        MCodeViewModel.Instance.UserDefines.Add(binding);
                    }
                    // Same four-field order that the constructor parses back.
                    mCodeList.AppendLine(item.MCodeName + "," + item.MCodeDescribe + "," + item.MCodeValue + "," + item.MCodePath);

                    bool hasFunc = false;
                    // For value M101 and description "Clamp & Open" this gives <Action Path="M101"
                    // Desc="${LS:M101,Clamp &amp; Open}"/>. The doubled braces produce literal
                    // braces, and Escape is applied to the description only, not to the value.
                    string funcDes = string.Format("    <Action Path=\"{0}\" Desc=\"${{LS:{0},{1}}}\"/>", item.MCodeValue, System.Security.SecurityElement.Escape(item.MCodeDescribe));
                    for (int i = 0; i < list.Count; i++)
                    {
                        // The first line whose Path attribute equals the value is replaced.
                        if (list[i].Contains("Path=\"" + item.MCodeValue + "\""))
                        {
                            list[i] = funcDes;
                            hasFunc = true;
                            break;
                        }
                    }

                    if (!hasFunc)
                    {
                        // New lines go before the last line: with 5 lines the insert index is 4,
                        // and an empty list inserts at 0.
                        list.Insert(Math.Max(list.Count - 1, 0), funcDes);
                    }
                }
            }
            ss.AppendLine("};");
            WriteFile(UsersDefineNcprogFile, ss.ToString());
            WriteFile(UsersDefineMCodeListFile, mCodeList.ToString());
            // Lines are rejoined with "\r" only, and WriteFile adds a final line terminator.
            WriteFile(MFunctionDescriptionsFile, string.Join("\r", list.ToArray()));
        }
        
        /// <summary>
        /// Removes only the first line whose Path attribute equals the value.
        /// </summary>
        public void DeleteMFunctionDescriptions(string mCodeValue)
        {
            List<string> list = new List<string>();
            // If the file is missing, the list stays empty and the file is rewritten holding only
            // a line terminator.
            if (File.Exists(MFunctionDescriptionsFile))
            {
                string[] strs = File.ReadAllLines(MFunctionDescriptionsFile);
                for (int i = 0; i < strs.Length; i++)
                {
                    list.Add(strs[i]);
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                // The quotes around the value keep "M1" from matching a line for "M10".
                if (list[i].Contains("Path=\"" + mCodeValue + "\""))
                {
                    list.RemoveAt(i);
                    break;
                }
            }

            WriteFile(MFunctionDescriptionsFile, string.Join("\r", list.ToArray()));
        }

        public bool WriteFile(string fileName, string content)
        {
            try
            {
                string dirName = Path.GetDirectoryName(fileName);
                if(!Directory.Exists(dirName))
                {
                    // Missing parent directories are created before the file is opened.
                    Directory.CreateDirectory(dirName);
                }
                if (!File.Exists(fileName))
                {
                    StreamWriter sr = File.CreateText(fileName);
                    sr.Close();
                }
                // FileMode.Create truncates an existing file, so the content replaces it entirely,
                // and WriteLine adds a line terminator after it.
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(content);
                        sw.Close();
                    }
                    fs.Close();
                }
                return true;
            }            
            catch
            {
                // Any exception is reported only through the false result; none of the calls in
                // this class check it.
                return false;
            }
        }

        public void CopyDir(string srcPath, string desPath)
        {
            // Any exception silently ends copying of the current directory. That includes
            // File.Copy meeting an existing target, since overwrite is false. Each recursive call
            // has its own try, so a failure inside a subfolder stops only that subfolder.
            try
            {
                // 检查目标目录是否以目录分割字符结束.如果不是则添加之
                if (desPath[desPath.Length - 1] != Path.DirectorySeparatorChar)
                {
                    desPath += Path.DirectorySeparatorChar;
                }
                // 判断目标目录是否存在如果不存在则新建之
                if (!Directory.Exists(desPath))
                {
                    Directory.CreateDirectory(desPath);
                }

                // 得到源目录的文件列表，该里面是包含文件以及目录路径的一个数组
                string[] fileList = Directory.GetFileSystemEntries(srcPath);
                //遍历文件列表
                foreach (string file in fileList)
                {
                    //先当作目录处理如果存在这个目录就递归Copy该目录下面的文件

                    if (Directory.Exists(file))
                    {
                        CopyDir(file, desPath + Path.GetFileName(file));
                    }
                    // 否则直接Copy文件
                    else
                    {
                        File.Copy(file, desPath + Path.GetFileName(file), false);
                    }
                }
            }
            catch
            {
            }
        }

        public List<string> GetFileListByPath(string dirPath, string extension)
        {
            List<string> fileList = new List<string>();
            // A missing directory yields an empty list.
            if (Directory.Exists(dirPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
                var files = dirInfo.GetFiles();
                foreach (var item in files)
                {
                    // The comparison ignores case and includes the dot, so ".lua" matches
                    // "Init.LUA", while "lua" matches nothing.
                    if (Path.GetExtension(item.Name).ToLower().Equals(extension.ToLower()))
                    {
                        fileList.Add(Path.Combine(dirPath, item.Name));
                    }
                }
            }
            fileList.Sort();
            return fileList;
        }

        public void ParseDocument(string content)
        {
            // Clears earlier messages so the output shows only the errors from this parse.
            ICSharpCode.SharpDevelop.TaskService.BuildMessageViewCategory.ClearText();

            ICharStream axm = CharStreams.fromstring(content);
            ZuaLexer lexer = new ZuaLexer(axm);
            CommonTokenStream token = new CommonTokenStream(lexer);
            ZuaParser par = new ZuaParser(token);
            // Parser errors go only to CodeErrorListener; the lexer keeps its own listeners, so
            // its errors do not reach it.
            par.RemoveErrorListeners();
            par.AddErrorListener(new CodeErrorListener());
            // Parsing starts at the chunk rule and the returned tree is discarded, so the call
            // serves only to report errors.
            par.chunk();
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            // Used by the MCodeMods and MCodeAdds setters.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    /// <summary>
    /// Routes ANTLR syntax errors to the SharpDevelop build message output.
    /// </summary>
    public class CodeErrorListener : BaseErrorListener
    {
        public override void SyntaxError(TextWriter output, IRecognizer recognizer, IToken offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
        {
            foreach (var padDescriptor in ICSharpCode.SharpDevelop.SD.Workbench.PadContentCollection)
            {
                // Brings each CompilerMessageView pad to the front before the message is appended.
                if (padDescriptor.Class == typeof(ICSharpCode.SharpDevelop.Gui.CompilerMessageView).FullName)
                {
                    padDescriptor.BringPadToFront();
                }
            }
            // A null e is formatted as empty text, leaving only the position and the message.
            ICSharpCode.SharpDevelop.TaskService.BuildMessageViewCategory.AppendLine(
                string.Format("Error:\r\n   {0}: line {1}/ column {2} {3}", e, line, charPositionInLine, msg));
        }
    }
}
