/*
 * Two paw kinds with fixed values; the default value is UPaw (0).
 */
using netModel;

namespace netModel.Enum
{
    public enum PawType
    {
        UPaw = 0,
        XPaw = 1
    }
}
