namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// One line of the laser IO map (DravaVikIOMap.cfg): a logical port mapped to a physical port,
    /// the layer it came from and the physical port's attach info.
    /// </summary>
    public class LaserIOMapItem : NotifyModel, IIOMapItem
    {
        private PortTypes _portType;
        private string _logicalGPath;
        private string _physicalGPath;
        private ItemLevel _itemLevel;
        private PortAttachInfo _attachInfo;

        public PortTypes PortType
        {
            get => _portType;
            set => SetProperty(ref _portType, value);
        }

        public string LogicalGPath
        {
            get => _logicalGPath;
            set => SetProperty(ref _logicalGPath, value);
        }

        public string PhysicalGPath
        {
            get => _physicalGPath;
            set => SetProperty(ref _physicalGPath, value);
        }

        public ItemLevel ItemLevel
        {
            get => _itemLevel;
            set => SetProperty(ref _itemLevel, value);
        }

        /// <summary>Input or output settings of the physical port (null for analog ports).</summary>
        public PortAttachInfo AttachInfo
        {
            get => _attachInfo;
            set => SetProperty(ref _attachInfo, value);
        }
    }
}
