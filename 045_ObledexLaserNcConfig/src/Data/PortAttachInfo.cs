/*
 * Abstract base for per-port attach info, with a copy method that knows the input and output
 * subclasses.
 */
namespace Obledex.Laser.NcConfig.Data
{
    public abstract class PortAttachInfo : NotifyModel
    {
        public PortAttachInfo DeepClone(PortAttachInfo portAttachInfo)
        {
            PortAttachInfo newPortAttachInfo;
            // Copies the listed properties into a new object of the same subclass. A null argument
            // or any other subclass returns null. The argument is copied, not this, whatever
            // instance the method is called on.
            switch (portAttachInfo)
            {
                case InputBitPortAttachInfo info:
                    newPortAttachInfo = new InputBitPortAttachInfo()
                    {
                        Polarity = info.Polarity,
                        IsFilter = info.IsFilter,
                        SampleInterval = info.SampleInterval
                    };
                    break;
                case OutputBitPortAttachInfo attachInfo:
                    newPortAttachInfo = new OutputBitPortAttachInfo()
                    {
                        ProtectionFollowPort = attachInfo.ProtectionFollowPort,
                        ProtectionType = attachInfo.ProtectionType
                    };
                    break;
                default:
                    newPortAttachInfo = null;
                    break;
            }

            return newPortAttachInfo;
        }

        /// <summary>
        /// A copy of this attach info.
        /// </summary>
        public PortAttachInfo DeepClone() => DeepClone(this);
    }
}
