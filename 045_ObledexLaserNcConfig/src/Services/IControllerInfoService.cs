/*
 * Lists controller names and infos, and looks up one controller's info or only its type by product
 * name.
 */
using System;
using System.Collections.Generic;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IControllerInfoService
    {
        IEnumerable<String> GetControllerNames();
        IEnumerable<ControllerInfo> GetControllerInfos();
        ControllerInfo LookupControllerInfo(String productName);
        ControllerTypes LookupControllerType(String productName);
    }
}
