/*
 * Holds the user's bug report and contact details in one shared instance and writes them as XML to
 * User.info in the package's diagnosis folder. Callers set the properties and then call Save,
 * which returns false instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace Package
{
	public class UserInfo
	{
		public string BugPhenomenon { get; set; } = string.Empty;
		public string Steps { get; set; } = string.Empty;
		public string ClientName { get; set; } = string.Empty;
		public string Emil { get; set; } = string.Empty;
		public string PhoneNumber { get; set; } = string.Empty;
		public string MachineModel { get; set; } = string.Empty;
		private const string USERINFO = "User.info";
		private static UserInfo instance = null;
		private UserInfo()
		{ }
		/// <summary>
		/// Created on first read; every later read returns the same object, so values set anywhere
		/// are the ones Save writes.
		/// </summary>
		public static UserInfo Instance
		{ 
 			get
			{
				if (instance == null)
				{
					instance = new UserInfo();
				}
				return instance;
			}
		}

		internal bool Save()
        {
			try
			{
				// After a cancel nothing is written, and the caller sees the same false as on
				// failure.
				if(DiagnosisPackViewModel.IsCancel)
				{
					return false;
				}
				XElement xmlData = new XElement("UserInfo");
				FileHelper.AddXml(xmlData, "BugPhenomenon", BugPhenomenon);
				FileHelper.AddXml(xmlData, "Steps", Steps);
				FileHelper.AddXml(xmlData, "ClientName", ClientName);
				FileHelper.AddXml(xmlData, "Emil", Emil);
				FileHelper.AddXml(xmlData, "PhoneNumber", PhoneNumber);
				FileHelper.AddXml(xmlData, "MachineModel", MachineModel);
				// Saving replaces any existing User.info at this path.
				string filePath = System.IO.Path.Combine(PackageInfo.Instance.DiagnosisInfoDir, USERINFO);
				xmlData.Save(filePath);
				return true;
			}
			catch (Exception ex)
			{
				// Any exception, such as a missing folder, is logged here and becomes false.
				ProgressInfo.Instance.WriteError(ResourceService.GetString("NcConfig.Package.FailedToSaveUserInformation"), ex);
				return false;
			}

		}
	}
}
