/*
 * Begin returns a PmtSession through which PMT work is carried out.
 */
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IPmtManager
    {
        PmtSession Begin();
    }
}
