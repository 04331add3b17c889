namespace Packup.Library
{
    /// <summary>
    /// 环境变量名称
    /// </summary>
    public static class EnvName
    {
        /// <summary>
        /// PackUp.exe 配置名
        /// </summary>
        public const string PACKUP_CONFIG_NAME = "PackUp.cfg";

        /// <summary>
        /// Bootstrapper.exe 配置
        /// </summary>
        public const string BOOTSTRAPPER_CONFIG_NAME = "Bootstrapper.cfg";

        /// <summary>
        /// PackUp 工具名
        /// </summary>
        public const string PACKUP_TOOL_NAME = "PackUp.exe";

        /// <summary>
        /// PackUp 目录
        /// </summary>
        public const string PACKUP_TOOLS_DIR = "PackUp";

        /// <summary>
        /// 自定义页面配置名
        /// </summary>
        public const string PACKUP_CUSTPAGE_CONFIG_NAME = "CustomizePages.cfg";

        /// <summary>
        /// 驱动 配置文件名
        /// </summary>
        public const string DRIVER_INI = "DriverPath.ini";

        /// <summary>
        /// NcStudio 目录
        /// </summary>
        public const string NCSTUDIO = "NcStudio";

        /// <summary>
        /// 厂商 目录
        /// </summary>
        public const string OBLEDEX = "Obledex";
        
        /// <summary>
        /// 安装标志文件
        /// </summary>
        public const string FLAG_FILE_NAME = "Install.flag";

        /// <summary>
        /// Config.cfg
        /// </summary>
        public const string CONFIG_CFG = "Config.cfg";

        /// <summary>
        /// firstrun.exe
        /// </summary>
        public const string FIRSTRUN = "firstrun.exe";

        /// <summary>
        /// 安装程序原始路径
        /// </summary>
        public const string ORIGINAL_PATH = "OriginalPath";

        /// <summary>
        /// 界面程序附加配置文件原始路径
        /// </summary>
        public const string ORIGINAL_ACTIVE_CONFIG_PATH = "OriginalActiveConfigPath";

        /// <summary>
        /// 机床附加配置文件原始路径
        /// </summary>
        public const string ORIGINAL_OEM_CONFIG_PATH = "OriginalOEMConfigPath";

        /// <summary>
        /// 资源文件
        /// </summary>
        public const string RESOURCE_FILE = "Image.resources";

        /// <summary>
        /// 安装程序配置文件
        /// </summary>
        public const string FILENAME_SETUP_CONFIG = "Setup.config";

        /// <summary>
        /// 安装程序
        /// </summary>
        public const string FILENAME_SETUP = "Setup.exe";
    } // end of class EnvName
}
