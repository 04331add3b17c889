using netHoleModel;


namespace netG
{
    /// <summary>
    /// 开关信息 开孔关孔延时等
    /// 20091122 加入 自刀启动指令
    /// </summary>
    public class SwitchInfo
    {
        /// <summary>
        /// 是否开孔
        /// </summary>
        public bool IsOpened = false;
        /// <summary>
        /// 开孔代码
        /// </summary>
        public string OpenCode = "";
        /// <summary>
        /// 开孔检查代码
        /// </summary>
        public string OpenCodeCheck = "";

        /// <summary>
        /// 关孔代码
        /// </summary>
        public string CloseCode = "";
        /// <summary>
        /// 关孔检查代码
        /// </summary>
        public string CloseCodeCheck = "";

        /// <summary>
        /// 下钻气缸代码
        /// </summary>
        public string CyOnCode = "";
        /// <summary>
        /// 下钻气缸检查代码
        /// </summary>
        public string CyOnCheckCode = "";
        /// <summary>
        /// 回退气缸代码
        /// </summary>
        public string CyOffCode = "";
        /// <summary>
        /// 回退气缸检查代码
        /// </summary>
        public string CyOffCheckCode = "";

        /// <summary>
        /// 自刀启动代码
        /// </summary>
        public string PreStartCode = "";

        /// <summary>
        /// Drill type that these switch codes apply to.
        /// </summary>
        public DrillTypeEnum DrillType;
        /// <summary>
        /// 开孔延时
        /// </summary>
        public double OpenDelay = 0.0;
        /// <summary>
        /// 关孔延时
        /// </summary>
        public double CloseDelay = 0.0;
    }
}
