/*
 * Lists controller names and controller nodes, optionally for a given directory, and gets one
 * controller by file name.
 */
using System;
using System.Collections.Generic;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IDeviceInfoService
    {
        /// <summary>
        /// dir defaults to null, which leaves the directory choice to the implementation.
        /// </summary>
        IEnumerable<String> GetControllersNames(String dir = null);
        IEnumerable<ControllerNode> GetAllControllers(String dir = null);
        ControllerNode GetController(String fileName);
    }
}
