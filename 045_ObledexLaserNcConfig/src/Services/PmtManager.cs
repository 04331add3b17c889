/*
 * Hands out a new PmtSession on every Begin call and keeps no state.
 */
namespace Obledex.Laser.NcConfig.Services
{
    public class PmtManager : IPmtManager
    {
        public PmtSession Begin()
        {
            return new PmtSession();
        }
    }
}
