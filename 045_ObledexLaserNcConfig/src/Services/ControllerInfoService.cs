/*
 * Looks up controller descriptions by product name, reading them through the XML config service
 * from the controller-info file. LookupControllerInfo keeps found records in a per-instance
 * concurrent dictionary, so later lookups for that product skip the file. GetControllerInfos and
 * GetControllerNames reload the file on every call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Obledex.Laser.NcConfig.Data;


namespace Obledex.Laser.NcConfig.Services
{
	public class ControllerInfoService:IControllerInfoService
	{
		#region Private Property

		/// <summary>
		/// Only hits are cached, so a product absent from the file is searched for in the file
		/// again on each lookup.
		/// </summary>
		private readonly ConcurrentDictionary<string,ControllerInfo> _lookupDictionary = new ConcurrentDictionary<string, ControllerInfo>();

		private IXmlConfigService ConfigService => LaserNc.GetService<IXmlConfigService>();

		#endregion

		#region ImportController API

		public IEnumerable<string> GetControllerNames()
		{
			var controllerInfos = GetControllerInfos();
			// An empty or unloadable list gives null here, not an empty sequence.
			if (controllerInfos == null || !controllerInfos.Any()) return null;
			return controllerInfos.Select(i => i.ProductName);
		}

		public IEnumerable<ControllerInfo> GetControllerInfos()
		{
			return ConfigService.Load<ControllerInfo>(FileNames.ControllerInfosFilePath, false);
		}

		public ControllerInfo LookupControllerInfo(string productName)
		{
			if (_lookupDictionary.ContainsKey(productName))
			{
				return _lookupDictionary[productName];
			}

			var controllerInfos = ConfigService.Load<ControllerInfo>(FileNames.ControllerInfosFilePath, false);
			if (controllerInfos == null || !controllerInfos.Any()) return null;
			var controllerInfo = controllerInfos.FirstOrDefault(i => i.ProductName == productName);
			if (controllerInfo != null) {
				_lookupDictionary[productName] = controllerInfo;
			}

			return controllerInfo;
		}

		public ControllerTypes LookupControllerType(string productName)
		{
			var controllerInfo = LookupControllerInfo(productName);
			// A product that is not found, or a Type text that is not a ControllerTypes member,
			// gives Unknown; Enum.TryParse also accepts numeric text.
			return !Enum.TryParse(controllerInfo?.Type, out ControllerTypes type) ? ControllerTypes.Unknown : type;
		}
		#endregion
	}
}
