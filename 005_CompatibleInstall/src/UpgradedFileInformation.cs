/*
 * Base for one upgradable file, tracking three paths, the old default, the new default and the
 * current target, with a string dictionary read from each. Each dictionary is built on first read
 * by the overridable GetDictionary and cached until its path property gets a different value. The
 * base GetDictionary returns null and the base UpgradeHandling does nothing, so subclasses supply
 * both.
 */
using System.IO;
using System.Collections.Generic;

namespace CompatibleInstall
{
    class UpgradedFileInformation
    {
        public UpgradedFileInformation(string oldDefaultConfigFilePath, string newDefaultConfigFilePath)
        {
            OldDefaultFilePath = oldDefaultConfigFilePath;
            NewDefaultFilePath = newDefaultConfigFilePath;
        }
        protected virtual Dictionary<string, string> GetDictionary(string path)
        {
            // 虚函数：从具体的加载函数重写
            return null;
        }
        public virtual void UpgradeHandling(StreamWriter logWriter)
        {
            // 虚函数：具体在子类实现
        }

        // 标准安装机床默认配置文件字典
        private Dictionary<string, string> oldDefaultConfigDic = null;
        /// <summary>
        /// A null result is not cached, so each read for a file that yields no dictionary calls
        /// GetDictionary again.
        /// </summary>
        public Dictionary<string, string> OldDefaultConfigDic { get { if (oldDefaultConfigDic == null) { oldDefaultConfigDic = GetDictionary(OldDefaultFilePath); } return oldDefaultConfigDic; } }
        // 标准安装机床默认配置文件字典
        private Dictionary<string, string> newDefaultConfigDic = null;
        public Dictionary<string, string> NewDefaultConfigDic { get { if (newDefaultConfigDic == null) { newDefaultConfigDic = GetDictionary(NewDefaultFilePath); } return newDefaultConfigDic; } }
        // 安装模式机床默认配置文件字典
        private Dictionary<string, string> oemConfigDic = null;
        public Dictionary<string, string> OEMConfigDic { get { if (oemConfigDic == null) { oemConfigDic = GetDictionary(OEMConfigFilePath); } return oemConfigDic; } }

        // 路径变更时会自动更新上述的字典
        private string oldDefaultFilePath = "";
        public string OldDefaultFilePath { get { return oldDefaultFilePath; } set { if (value != oldDefaultFilePath) { oldDefaultFilePath = value; oldDefaultConfigDic = null; } } }
        private string newDefaultFilePath = "";
        public string NewDefaultFilePath { get { return newDefaultFilePath; } set { if (value != newDefaultFilePath) { newDefaultFilePath = value; newDefaultConfigDic = null; } } }
        private string oemConfigFilePath = "";
        /// <summary>
        /// Setting the same path again keeps the cached dictionary; a new path makes the next
        /// OEMConfigDic read load from that file.
        /// </summary>
        public string OEMConfigFilePath { get { return oemConfigFilePath; } set { if (value != oemConfigFilePath) { oemConfigFilePath = value; oemConfigDic = null; } } }
        
    }
}
