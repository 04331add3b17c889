/*
 * Attach info for an output port: the protection follow port and the protection type, both
 * assigned through NotifyModel's SetProperty helper.
 */
namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// 逻辑IO口对应的物理输出口附加信息
    /// </summary>
    public class OutputBitPortAttachInfo : PortAttachInfo
    {
        /// <summary>
        /// 光保护联动端口
        /// </summary>
        public string ProtectionFollowPort
        {
            get => _protectionFollowPort;
            set => SetProperty(ref _protectionFollowPort, value);
        }

        /// <summary>
        /// 光保护方式
        /// </summary>
        public ProtectionType ProtectionType
        {
            get => _protectionType;
            set => SetProperty(ref _protectionType, value);
        }

        /// <summary>
        /// These defaults keep both values set before any assignment: an empty port and
        /// ProtectionType.None.
        /// </summary>
        private string _protectionFollowPort = string.Empty;
        private ProtectionType _protectionType = ProtectionType.None;
    }
}
