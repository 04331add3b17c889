/*
 * Holds the marker strings for parsing cutting files: most are complete "flag=" key-value lines,
 * while the prefixes ending in "=" expect a value after them.
 */
namespace netCore.Model
{
    /// <summary>
    /// 切割文件解析标记
    /// </summary>
    public class ProcessingParserFlag
    {
        /// <summary>
        /// 开始标记
        /// </summary>
        public const string START = "flag=start";
        /// <summary>
        /// 结束标记
        /// </summary>
        public const string END = "flag=stop";

        /// <summary>
        /// Pairs with SubPanelRotateTipEND as start and end markers.
        /// </summary>
        public const string SubPanelRotateTipStart = "flag=Simu_DownPanelShoudBeUp";

        public const string SubPanelRotateTipEND = "flag=Simu_DownPanelHasRotated";

        public const string PlaneSimuSubPanelIndex = "flag=Simu_SubPanelIndex";

        public const string PlaneSimuMoveAxisForChangeCoor = "flag=Simu_MoveAxisForChangeCoor";

        /// <summary>
        /// This is only a prefix, so the text after "=" carries the value.
        /// </summary>
        public const string UpdateGuidsPID = "UpdateGuidsPID=";

        public const string UpdateFeatureGuid = "FeatureGuid=";
        public const string PreMachineFeatureGuid = "FeatureGuidPreMachine=";
        /// <summary>
        /// Unlike the prefixes above, this is a complete key-value line.
        /// </summary>
        public const string ClearGuids = "ClearGuids=true";
    }
}
