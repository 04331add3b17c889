namespace ModBus
{
    /// <summary>
    /// 描述设备配置文件中的信息。
    /// </summary>
    public class DeviceConfigViewModel
    {
        /// <summary>
        /// 获取或设置设备名称。
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 获取或设置设备的参数配置文件名称。
        /// </summary>
        public string ParamFile { get; set; }
        /// <summary>
        /// 获取或设置设备的参数配置文件名称。（英文）
        /// </summary>
        public string ParamFile_Eng { get; set; }
        /// <summary>
        /// 获取或设置设备的报警配置文件名称。
        /// </summary>
        public string AlarmFile { get; set; }
        /// <summary>
        /// 获取或设置设备的报警配置文件名称。（英文）
        /// </summary>
        public string AlarmFile_Eng { get; set; }
        /// <summary>
        /// 获取或设置设备的控制区参数配置文件名称。
        /// </summary>
        public string ControlFile { get; set; }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public DeviceConfigViewModel()
        {
        }
    }
}
