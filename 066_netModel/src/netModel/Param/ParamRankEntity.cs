namespace netModel.Param
{
    /// <summary>
    /// Groups the table-rise, paw and tool settings; none of the three fields is initialised here,
    /// so each stays null until assigned.
    /// </summary>
    public class ParamRankEntity
    {
        /// <summary>
        /// 台面升起信息
        /// </summary>
        public TableRiseEntity TableRise;

        /// <summary>
        /// Paw信息
        /// </summary>
        public ParamPawInfo PawInfo;

        /// <summary>
        /// 工具信息
        /// </summary>
        public ParamToolsInfoEntity ToosInfo;
    }
}
