/*
 * Keeps one process-wide copy of the editor settings, which are read lazily from a JSON file
 * beside the executing assembly. Load reads the file only on its first call. Every getter, setter
 * and Save takes the same lock, so callers on different threads can mix them. Changes stay in
 * memory until Save writes the whole settings object back as indented UTF-8 JSON.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace DravaVik.Addin
{

    internal class DravaVikPlcEditorSettings : ICloneable
    {
        /// <summary>
        /// 灰度比例（20～100）
        /// 默认为不灰度
        /// </summary>
        public int ViewScale { get; set; } = 100;

        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns>克隆生成的新对象，该新对象的引用占用一个新的内存地址</returns>
        public object Clone()
        {
            // Makes a deep copy by round-tripping through JSON, so only JSON-serialisable
            // properties such as ViewScale are carried over.
            return JsonConvert.DeserializeObject<DravaVikPlcEditorSettings>(JsonConvert.SerializeObject(this));
        }
    }

    internal class DravaVikSettingsManager
    {

        /// <summary>
        /// 创建一个设置管理的实例
        /// </summary>
        private DravaVikSettingsManager()
        {
            // The file sits in the same folder as this add-in's assembly, under a fixed name.
            settingsFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PlcEditor.Addin.settings");
        }
        private readonly String settingsFilePath;

        /// <summary>
        /// 是否已经读取了配置文件
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// One lock guards loading, saving and every read or write of settings.
        /// </summary>
        private readonly object locker = new object();

        private DravaVikPlcEditorSettings settings = new DravaVikPlcEditorSettings();


        public static DravaVikSettingsManager Instance { get; } = new DravaVikSettingsManager();

        /// <summary>
        /// 加载配置文件
        /// </summary>
        public void Load()
        {
            lock (locker)
            {
                // Later calls return at once, so edits made to the file after the first load are
                // not picked up.
                if (isLoaded)
                    return;
                if (File.Exists(settingsFilePath))
                {
                    // Replaces the defaults with a new object. A property missing from the JSON
                    // keeps its initializer value; for example, ViewScale stays 100.
                    settings = JsonConvert.DeserializeObject<DravaVikPlcEditorSettings>(File.ReadAllText(settingsFilePath, Encoding.UTF8));
                }
                // A missing file still counts as loaded, so the defaults are used until Save
                // creates the file.
                isLoaded = true;
            }
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        public void Save()
        {
            lock (locker)
            {
                File.WriteAllText(settingsFilePath, JsonConvert.SerializeObject(settings, Formatting.Indented), Encoding.UTF8);
            }
        }

        /// <summary>
        /// 设置灰度比例（20～100）
        /// </summary>
        /// <param name="viewScale">灰度比例</param>
        public void SetViewScale(int viewScale)
        {
            lock (locker)
            {
                // The value is not clamped to 20–100; any int is stored and later saved.
                settings.ViewScale = viewScale;
            }
        }

        /// <summary>
        /// 获取灰度比例
        /// </summary>
        /// <returns>灰度比例</returns>
        public int GetViewScale()
        {
            lock (locker)
            {
                return settings.ViewScale;
            }
        }

        public void SetSettingsItems(Action<DravaVikPlcEditorSettings> action)
        {
            lock (locker)
            {
                // The delegate runs on the live settings object while the lock is held, so several
                // properties can change as one step.
                action.Invoke(settings);
            }
        }
    }
}
