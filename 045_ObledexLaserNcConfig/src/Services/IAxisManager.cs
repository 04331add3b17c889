/*
 * Lists every configured axis through a single enumeration method.
 */
using System.Collections.Generic;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IAxisManager
    {
        IEnumerable<Axis> GetAll();
    }
}
