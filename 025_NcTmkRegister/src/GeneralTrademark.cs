namespace NcTmkRegister
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Xml.Linq;
    using NcTmkRegister.Model;

    /// <summary>
    /// 商标定制: 读取配置, 检查数据, 生成商标注册信息和安装程序的图片资源
    /// </summary>
    /// <remarks>
    /// Config file read by <see cref="ParseConfigFromXml"/>:
    /// <code>
    /// &lt;Trademark Name="Brand"&gt;
    ///   &lt;BinDir&gt;..\bin&lt;/BinDir&gt;
    ///   &lt;PackUpFile&gt;..\PackUp\PackUp.exe&lt;/PackUpFile&gt;
    ///   &lt;Language Name="Chinese" Culture="zh-CN" NativeName="简体中文"&gt;
    ///     &lt;PackUpIcon&gt;..&lt;/PackUpIcon&gt; &lt;SetupBackgroundImage&gt;..&lt;/SetupBackgroundImage&gt;
    ///     &lt;SetupHeaderImage&gt;..&lt;/SetupHeaderImage&gt; &lt;SetupIcon&gt;..&lt;/SetupIcon&gt;
    ///   &lt;/Language&gt;
    /// &lt;/Trademark&gt;
    /// </code>
    /// Relative image paths resolve against the exe folder (ImageResourceInfo); BinDir and PackUpFile
    /// resolve against the config file's folder.
    /// </remarks>
    public class GeneralTrademark
    {
        /// <summary>
        /// 图片资源文件名 (与打包工具的资源文件同名)
        /// </summary>
        public const string RESOURCE_FILE = "Image.resources";

        /// <summary>
        /// 商标注册文件名, 写入 BinDir
        /// </summary>
        public const string TRADEMARK_FILE = "Trademark.dat";

        /// <summary>
        /// 程序图标, 写入 BinDir
        /// </summary>
        public const string ICON_FILE = "NcStudio.ico";

        private const uint SHCNE_ASSOCCHANGED = 0x08000000;
        private const uint SHCNF_IDLIST = 0x0000;

        /// <summary>
        /// 商标名称
        /// </summary>
        public string TrademarkName { get; set; } = string.Empty;

        /// <summary>
        /// NcStudio 程序目录
        /// </summary>
        public string BinDir { get; set; } = string.Empty;

        /// <summary>
        /// 打包工具文件路径, 图片资源写在它所在的目录
        /// </summary>
        public string PackUpFilePath { get; set; } = string.Empty;

        public List<LanguageInfo> Languages { get; } = new List<LanguageInfo>();

        public List<ImageResourceInfo> ImageResources { get; } = new List<ImageResourceInfo>();

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="path">配置文件路径</param>
        /// <returns>文件不存在或无法读取时返回 false</returns>
        public bool ParseConfigFromXml(string path)
        {
            // A missing file returns false without a message. A load error is shown before
            // returning false.
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return false;

            XElement root;
            try
            {
                root = XDocument.Load(path).Root;
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                return false;
            }

            // GetFullPath runs first so that a bare file name still yields its folder.
            string configDir = Path.GetDirectoryName(Path.GetFullPath(path));
            TrademarkName = (string)root.Attribute("Name") ?? string.Empty;
            BinDir = ResolvePath(configDir, (string)root.Element("BinDir"));
            PackUpFilePath = ResolvePath(configDir, (string)root.Element("PackUpFile"));

            // Both lists are cleared so a second parse does not keep old entries. Each Language
            // element adds one entry to each list, so the two lists stay index-aligned.
            Languages.Clear();
            ImageResources.Clear();
            foreach (XElement item in root.Elements("Language"))
            {
                LanguageInfo language = new LanguageInfo
                {
                    Name = (string)item.Attribute("Name") ?? string.Empty,
                    Culture = (string)item.Attribute("Culture") ?? string.Empty,
                    NativeName = (string)item.Attribute("NativeName") ?? string.Empty,
                };
                Languages.Add(language);
                ImageResources.Add(new ImageResourceInfo
                {
                    Language = language.Culture,
                    PackUpIcon = (string)item.Element("PackUpIcon") ?? string.Empty,
                    SetupBackgroundImage = (string)item.Element("SetupBackgroundImage") ?? string.Empty,
                    SetupHeaderImage = (string)item.Element("SetupHeaderImage") ?? string.Empty,
                    SetupIcon = (string)item.Element("SetupIcon") ?? string.Empty,
                });
            }

            return true;
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns>数据完整时返回 true</returns>
        public bool CheckData()
        {
            if (string.IsNullOrWhiteSpace(TrademarkName))
                return ShowMessage("商标名称为空。");
            if (string.IsNullOrWhiteSpace(BinDir) || !Directory.Exists(BinDir))
                return ShowMessage($"找不到程序目录 {BinDir}");
            if (string.IsNullOrWhiteSpace(PackUpFilePath) || !File.Exists(PackUpFilePath))
                return ShowMessage($"找不到文件 {PackUpFilePath}");
            if (ImageResources.Count == 0)
                return ShowMessage("没有配置语言。");

            foreach (ImageResourceInfo info in ImageResources)
            {
                // All four images are required. An empty path fails File.Exists and is reported
                // like a missing file.
                foreach (string image in GetImages(info).Values)
                {
                    if (!File.Exists(image))
                        return ShowMessage($"找不到文件 {image}");
                }
            }

            return true;
        }

        /// <summary>
        /// 执行商标定制 (BackgroundWorker.DoWork 的形式)
        /// </summary>
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            bool result = false;
            try
            {
                // 先生成商标注册信息; 不能注册时不改动任何文件
                WriteTrademark();
                WriteImageResources();
                WriteIcon();
                NotifyShell();
                result = true;
                ShowMessage("商标定制完成。", false);
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }

            // e may be null when DoWork is called directly. Otherwise Result is false after any
            // exception.
            if (e != null)
                e.Result = result;
        }

        /// <summary>
        /// 写入加密后的商标名称
        /// </summary>
        public void WriteTrademark()
        {
            string value = Helper.Encryption(TrademarkName);
            string file = Path.Combine(BinDir, TRADEMARK_FILE);
            Helper.DeleteFileByPath(file);
            File.WriteAllText(file, value);
        }

        /// <summary>
        /// 每种语言写一个图片资源文件: Image.resources (无语言) 或 Image.&lt;Culture&gt;.resources
        /// </summary>
        public void WriteImageResources()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(PackUpFilePath));
            foreach (ImageResourceInfo info in ImageResources)
            {
                string file = Path.Combine(dir, GetResourceFileName(info.Language));
                Helper.DeleteFileByPath(file);
                // The resource file is only complete once the writer is disposed at the end of the
                // using block.
                using (ResourceWriter writer = new ResourceWriter(file))
                {
                    foreach (KeyValuePair<string, string> image in GetImages(info))
                        writer.AddResource(image.Key, File.ReadAllBytes(image.Value));
                }
            }
        }

        /// <summary>
        /// 第一种语言的安装图标作为程序图标
        /// </summary>
        public void WriteIcon()
        {
            // First() throws on an empty list. CheckData rejects a config with no Language
            // entries, so it has to pass before DoWork runs.
            ImageResourceInfo info = ImageResources.First();
            string file = Path.Combine(BinDir, ICON_FILE);
            // File.Copy without an overwrite flag throws when the target exists, so any older icon
            // is removed first.
            Helper.DeleteFileByPath(file);
            File.Copy(info.SetupIcon, file);
        }

        /// <summary>
        /// A blank culture gives "Image.resources", and "zh-CN" gives "Image.zh-CN.resources". Two
        /// languages with the same culture, or both blank, map to one file, and the later one
        /// overwrites it.
        /// </summary>
        internal static string GetResourceFileName(string culture)
        {
            if (string.IsNullOrWhiteSpace(culture))
                return RESOURCE_FILE;
            return Path.GetFileNameWithoutExtension(RESOURCE_FILE) + "." + culture + Path.GetExtension(RESOURCE_FILE);
        }

        /// <summary>
        /// The keys are the property names and become the resource names in the written file, so
        /// renaming a property changes those names.
        /// </summary>
        private static Dictionary<string, string> GetImages(ImageResourceInfo info)
        {
            return new Dictionary<string, string>
            {
                { nameof(ImageResourceInfo.PackUpIcon), info.PackUpIcon },
                { nameof(ImageResourceInfo.SetupBackgroundImage), info.SetupBackgroundImage },
                { nameof(ImageResourceInfo.SetupHeaderImage), info.SetupHeaderImage },
                { nameof(ImageResourceInfo.SetupIcon), info.SetupIcon },
            };
        }

        private static string ResolvePath(string baseDir, string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return string.Empty;
            // A rooted path is returned as given. A relative one is joined to the base folder and
            // normalised, so "..\bin" under "C:\cfg\brand" becomes "C:\cfg\bin".
            return Path.IsPathRooted(path) ? path : Path.GetFullPath(Path.Combine(baseDir, path));
        }

        /// <summary>
        /// 刷新资源管理器的图标缓存
        /// </summary>
        private static void NotifyShell()
        {
            try
            {
                // SHCNE_ASSOCCHANGED tells the shell that file associations changed, so it reloads
                // cached icons. The item arguments are not used for this event, so both are zero.
                NativeMethods.SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                // shell32 只在 Windows 上有; 图标已写好, 只是缓存没有刷新
                ShowMessage(ex.Message, false);
            }
        }

        /// <summary>
        /// 控制台模式写到控制台, 界面模式弹出提示框
        /// </summary>
        private static bool ShowMessage(string content, bool error = true)
        {
            // This always returns false, so validation can end with "return ShowMessage(...)" and
            // report the failure in one step.
            if (Program.EnterMode == Program.Mode.Console)
            {
                if (error)
                    Console.Error.WriteLine(content);
                else
                    Console.WriteLine(content);
            }
            else
            {
                ShowMessageBox(content, error);
            }

            return false;
        }

        /// <summary>
        /// 提示框要用 WPF, 放在单独的方法里, 控制台模式不会加载它
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowMessageBox(string content, bool error)
        {
            Helper.MessageBoxShow(content, error ? System.Windows.MessageBoxImage.Error : System.Windows.MessageBoxImage.Information);
        }
    }
}
