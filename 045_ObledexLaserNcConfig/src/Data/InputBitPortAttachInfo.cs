namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// 逻辑IO口对应的物理输入口附加信息: polarity, filter and sample interval of the input.
    /// </summary>
    public class InputBitPortAttachInfo : PortAttachInfo
    {
        private bool _polarity;
        private bool _isFilter;
        /// <summary>
        /// A new port starts with a sample interval of 1, not 0.
        /// </summary>
        private ushort _sampleInterval = 1;

        /// <summary>输入极性</summary>
        public bool Polarity
        {
            get => _polarity;
            // Each setter goes through SetProperty rather than writing the field directly.
            set => SetProperty(ref _polarity, value);
        }

        /// <summary>是否滤波</summary>
        public bool IsFilter
        {
            get => _isFilter;
            set => SetProperty(ref _isFilter, value);
        }

        /// <summary>采样间隔</summary>
        public ushort SampleInterval
        {
            get => _sampleInterval;
            set => SetProperty(ref _sampleInterval, value);
        }
    }
}
