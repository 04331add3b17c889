using netToolLib;

namespace netMapModel.MapEnum
{
    /// <summary>
    /// 板件处理工艺
    /// </summary>
    public enum ProcessTypeEnum
    {
        /// <summary>
        /// Unknow is 0, the default for an unset value.
        /// </summary>
        Unknow,
        AreaClear,  //面清
        Left,  //左边
        Center, //中间
        Right  //右边
    }
}
