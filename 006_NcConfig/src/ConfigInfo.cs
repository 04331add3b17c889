using GalaSoft.MvvmLight;
using ICSharpCode.SharpDevelop;

namespace NcConfig
{
    /// <summary>
    /// One configuration set of &lt;app&gt;\Assets\OEMConfigs\ as the configuration management page lists it: its number
    /// in the list, its Chinese and English names (Config.cfg &lt;Name&gt;), its folder, whether it is the active set,
    /// and the summaries of its components, other functions and tool magazine.
    /// </summary>
    public class ConfigInfo : ObservableObject
    {
        int serialNumber;
        string chineseName;
        string englishName;
        string configPath;
        bool isActive;
        string componentContent = "";
        string otherContent = "";
        string toolMagezineContent = "";

        public ConfigInfo(int serialNumber, string chineseName, string englishName, string configPath)
        {
            this.serialNumber = serialNumber;
            this.chineseName = chineseName ?? "";
            this.englishName = englishName ?? "";
            this.configPath = configPath;
            SD.ResourceService.LanguageChanged += (s, e) => RaisePropertyChanged("ConfigName");
        }

        public int SerialNumber
        {
            get { return serialNumber; }
            set { Set("SerialNumber", ref serialNumber, value); }
        }

        public string ChineseName
        {
            get { return chineseName; }
            set
            {
                if (Set("ChineseName", ref chineseName, value))
                    RaisePropertyChanged("ConfigName");
            }
        }

        public string EnglishName
        {
            get { return englishName; }
            set
            {
                if (Set("EnglishName", ref englishName, value))
                    RaisePropertyChanged("ConfigName");
            }
        }

        /// <summary>The name in the current UI language: the English name under "en", else the Chinese one.</summary>
        public string ConfigName
        {
            get { return SD.ResourceService.Language == "en" ? EnglishName : ChineseName; }
        }

        public string ConfigPath
        {
            get { return configPath; }
            set { Set("ConfigPath", ref configPath, value); }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { Set("IsActive", ref isActive, value); }
        }

        public string ComponentContent
        {
            get { return componentContent; }
            set { Set("ComponentContent", ref componentContent, value); }
        }

        public string OtherContent
        {
            get { return otherContent; }
            set { Set("OtherContent", ref otherContent, value); }
        }

        public string ToolMagezineContent
        {
            get { return toolMagezineContent; }
            set { Set("ToolMagezineContent", ref toolMagezineContent, value); }
        }
    }
}
