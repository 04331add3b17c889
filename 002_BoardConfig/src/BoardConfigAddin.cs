/*
 * Provides the board configuration page: a workbench view hosts a WPF control bound to one shared
 * view model, and a menu command either focuses the open view or opens a new one. The view model
 * reads its settings from an nccfg file, preferring the OEM Tocs copy over the shipped one.
 * Showing the panel, loading and saving all require an "EX52A" entry in the port-mapping
 * controller list. Saving validates the private port mappings, then writes their physical
 * addresses into the OEM nccfg file and the active IO map before the base save runs. The view's
 * dirty flag follows the view model's IsModified.
 */
using System;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Workbench;
using System.Xml.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using System.Windows;
using ICSharpCode.SharpDevelop;

using Machine;
using NcConfig.Controls;
using NcConfig;
using ICSharpCode.SharpDevelop.Gui;
using GalaSoft.MvvmLight;
using NcConfig.ConfigHelper.Toc;

namespace BoardConfig
{
	public class BoardConfigView : AbstractViewContentWithoutFile
	{
		private BoardConfigViewModel viewModel;
		private object control;
		public override object Control {
			get {
				// The control is created on first read and cached, so every later read returns the
				// same instance.
				if (control != null) {
					return control;
				}
				control = new BoardConfig();
				return control;
			}
		}
		
		public BoardConfigView()
		{
			base.SetLocalizedTitle("${res:NcConfigAddins.BoardConfig.Set}");
			viewModel = BoardConfigViewModel.Instance;
			// Forwards view-model modification changes so the workbench re-reads IsDirty and
			// updates the window's dirty marker.
			viewModel.IsModifiedChanged += delegate { base.RaiseIsDirtyChanged(); };
		}
		
		public override void Load() 
		{
		}

		public override void Save() 
		{
			// The bool returned by the view model is discarded, so a failed validation is reported
			// only through its message boxes.
			viewModel.Save();
		}
		
		public override bool IsDirty 
		{ 
			get { return viewModel.IsModified; }
		}
	}

	public class BoardConfigCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			// The collection is copied with ToArray before it is scanned; if a BoardConfigView is
			// already open it is brought to the front instead of opening a second one.
			foreach (IViewContent vc in SD.Workbench.ViewContentCollection.ToArray()) {
				if (vc is BoardConfigView) {
					vc.WorkbenchWindow.SelectWindow();
					return;
				}
			}
			
			SD.Workbench.ShowView(new BoardConfigView());
		}
	}

	public partial class BoardConfigViewModel : BasicAddin
	{

		#region Static Instance

		/// <summary>
		/// Created lazily on first access without locking, and shared by every view and control.
		/// </summary>
		private static BoardConfigViewModel instance;

		public static BoardConfigViewModel Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new BoardConfigViewModel("Panel");
				}
				return instance;
			}
		}
		#endregion

		private bool _isPanelShow;
		private readonly string _activeIOMapPath;
		private readonly string _oemConnectMapPath;
		private readonly string _oemTocPath;
		private readonly string _oemNccfgPath;


		public bool IsPanelShow
		{
			get
			{
				return _isPanelShow;
			}

			// When the panel is enabled, the setter first requires an EX52A controller; otherwise
			// it shows a message, disables, and returns without changing _isPanelShow or raising
			// notifications. On enabling, missing toc files are copied, mappings are reloaded and
			// saved; the result of Save is ignored, so the panel stays shown even if validation
			// fails.
			set
			{
				if (value)
				{
					if (!PortMappingViewModel.Instance.ControllerConfigs.Any(item => item.ControllerName == "EX52A"))
					{
						MessageBox.Show(ResourceService.GetString("BoardConfig.BoardInvalid"),
							"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
						IsEnabled = false;

						return;
					}
					
					if (!File.Exists(_oemTocPath))
					{
						CopyTocFileToOEMDir(Name);
					}

					IsEnabled = true;
					UpdatePrivatePortMappings();
					Save();
				}
				else
				{
					IsEnabled = false;
					// With isSave false, UpdateIOMap removes entries whose logic addresses match
					// these ports from the active IO map and adds none back, before the list is
					// emptied.
					UpdateIOMap(PrivatePortMappings, _activeIOMapPath, false);
					PrivatePortMappings.Clear();
				}

				// Both branches end by saving the toc, refreshing the Lua file and clearing
				// IsModified.
				MachineComponentsViewModel.Instance.SaveToc(this);
				TocService.Instance.RefreshTocsLuaFile();
				IsModified = false;
				_isPanelShow = value;
				RaisePropertyChanged("IsPanelShow");
				RaisePropertyChanged("PrivatePortMappings");
			}
		}

		public override void OnLoadData()
		{
			if (IsPanelShow)
			{
				if (!PortMappingViewModel.Instance.ControllerConfigs.Any(item => item.ControllerName == "EX52A")
						&& IsPanelShow)
				{
					MessageBox.Show(ResourceService.GetString("BoardConfig.BoardInvalid"),
						"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					// Assigning false runs the setter's disable path, which strips this board's
					// entries from the active IO map.
					IsPanelShow = false;
					return;
				}

				UpdatePrivatePortMappings();
				UpdateToCompletePortMappings(false);
				IsModified = false;
			}
		}

		public override void UpdatePrivatePortMappings()
		{
			// Handlers are removed before the list is replaced, so old port objects stop reporting
			// changes. If loading fails, the list is unchanged and the same ports get their
			// handlers back.
			foreach (var port in PrivatePortMappings)
			{
				port.PropertyChanged -= MappingPortChagngedHandler;
			}

			Loadnccfg(Name);

			foreach (var port in PrivatePortMappings)
			{
				port.PropertyChanged += MappingPortChagngedHandler;
			}

			RaisePropertyChanged("PrivatePortMappings");
		}

		/// <summary>
		/// Reads the merged nccfg into the view-model properties. A missing Category or Name
		/// attribute throws NullReferenceException, which the general handler logs to the build
		/// message category. Properties assigned before a failure keep their new values.
		/// </summary>
		protected override void Loadnccfg(string conName)
		{
			string filepath = GetFilePath(conName);


			try
			{
				XElement mergedNcConfig = XElement.Load(filepath);
				Category = mergedNcConfig.Attribute("Category").Value;
				Name = mergedNcConfig.Attribute("Name").Value;
				// Group is optional and becomes null when absent.
				GroupName = mergedNcConfig.Attribute("Group") == null ?
					null : mergedNcConfig.Attribute("Group").Value;

				OwnerAxes = GetOwnerAxes(mergedNcConfig.Element("OwnerAxes"));
				ParamView = GetParams(mergedNcConfig.Element("ParamView"), null);
				Functions = GetMFunctions(mergedNcConfig.Element("Functions"));
				PrivatePortMappings = GetPortMappings(mergedNcConfig.Element("IO"));
			}
			catch (XmlException)
			{
				MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"),
					filepath),
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			catch (Exception e)
			{
				TaskService.BuildMessageViewCategory.AppendLine("Failed to load nccfg file " +
					filepath + ": " + e.Message);
			}
		}

		/// <summary>
		/// Runs the checks in order; the first one that fails shows a message and returns false.
		/// </summary>
		private bool CanSave()
		{
			if (!PortMappingViewModel.Instance.ControllerConfigs.Any(item => item.ControllerName == "EX52A")
						&& IsPanelShow)
			{
				MessageBox.Show(ResourceService.GetString("BoardConfig.BoardInvalid"),
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				IsPanelShow = false;
				return false;
			}
			else if (PrivatePortMappings.Any(x => x.IsInvalid))
			{
				MessageBox.Show(ResourceService.GetString("BoardConfig.Addin.PortInvalid"),
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return false;
			}
			else if (PrivatePortMappings.Where(x => !x.IsInvalid).GroupBy(x => x.PhysicalAddress).Any(gx => gx.Count() > 1))
			{
				MessageBox.Show(ResourceService.GetString("BoardConfig.Addin.ExistsSamePort"),
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return false;
			}
			else
			{
				// Finds the first valid port whose controller and physical port name are already
				// taken by a global mapping with a different ID.
				var usedPort = PrivatePortMappings.Where(x => x.IsInvalid == false)
					.FirstOrDefault(item => PortMappingViewModel.Instance.PortMappings.ToList()
					.Any(gx => gx.OwnnerController == item.OwnnerController &&
					gx.PhysicalPortName == item.PhysicalPortName &&
					gx.ID != item.ID));

				if (usedPort != null)
				{
					MessageBox.Show(string.Format(ResourceService.GetString("BoardConfig.Addin.PortUsed"),
						usedPort.PhysicalAddress
						), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					// The conflicting address is cleared so the user has to pick a new one.
					usedPort.PhysicalAddress = "";
					return false;
				}
			}

			//To copy the toc files if they do not exist in the Oem path
			if (!File.Exists(_oemTocPath))
			{
				CopyTocFileToOEMDir(Name);
			}

			return true;
		}
		public override bool Save()
		{
			if (!CanSave())
			{
				return false;
			}

			//To save the toc param
			UpdateNccfg(PrivatePortMappings, _oemNccfgPath);
			//To save to the active IO map file
			UpdateIOMap(PrivatePortMappings, _activeIOMapPath);
			base.Save();
			new ClearDacFilesWithTipsCommand().Run();
			IsModified = false;
			return true;
		}

		/// <summary>
		/// Returns true only when a new Controller element is appended. An empty name, a controller
		/// type already on the bus, or any error returns false. A missing file is first created by
		/// copying Connection.cfg from the boot directory. A missing Connection or Bus element
		/// throws and ends in the error message box.
		/// </summary>
		private bool UpdateConnection(string controlerName, string filepath)
		{
			try
			{
				if (string.IsNullOrEmpty(controlerName))
				{
					return false;
				}

				XmlDocument connectionXmlDoc = new XmlDocument();
				if (File.Exists(filepath))
				{
					connectionXmlDoc.Load(filepath);
				}
				else
				{
					string boardConnectionCfg = Path.Combine(Phoenix.Instance.BootDir, "Connection.cfg");
					var fileName = Path.GetFileName(boardConnectionCfg);

					if (!Directory.Exists(Phoenix.Instance.OEMConfigDir))
					{
						Directory.CreateDirectory(Phoenix.Instance.OEMConfigDir);
					}
					File.Copy(boardConnectionCfg, filepath);
					connectionXmlDoc.Load(filepath);
				}

				XmlNode busNode = connectionXmlDoc["Connection"]["Bus"];
				XmlNodeList xmlNodeList = busNode.ChildNodes;

				if (xmlNodeList.Count > 0)
				{
					foreach (var item in xmlNodeList)
					{
						if (((XmlNode)item).Attributes["Type"].Value == controlerName)
						{
							return false;
						}
					}
				}

				var chileNode = connectionXmlDoc.CreateElement("Controller");
				chileNode.SetAttribute("Type", controlerName);
				busNode.AppendChild(chileNode);
				connectionXmlDoc.Save(filepath);

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ResourceService.GetString("BoardConfig.IOMapFileSaveFailed") + ex.Message,
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return false;
			}
		}

		public void UpdateIOMap(IEnumerable<MappingPort> items, string filepath, bool isSave = true)
		{
			try
			{
				if (items == null)
				{
					return;
				}

				XmlDocument ioXmlDoc = new XmlDocument();
				if (File.Exists(filepath))
				{
					ioXmlDoc.Load(filepath);

				}
				else
				{
					// If the file does not exist, it starts from an empty IO root.
					var ioNode = ioXmlDoc.CreateElement("IO");
					ioXmlDoc.AppendChild(ioNode);
				}

				XmlNode xmlNode = ioXmlDoc["IO"];

				var prioritItem = items.Where(x => x.IsLogicAddressInValid == false)
					.OrderBy(item => (item.PortType & PortType.Input) == PortType.Input ? 0 : 1)
					.ToList();

				foreach (var item in prioritItem)
				{
					string portType = item.PortType.HasFlag(PortType.Input) ? "I" : "O";
					XmlElement newNode = ioXmlDoc.CreateElement(portType);
					newNode.SetAttribute("L", item.LogicAddress);
					newNode.SetAttribute("P", item.PhysicalAddress == null ? string.Empty :
						item.PhysicalAddress);

					XmlNodeList xmlNodeList = xmlNode.ChildNodes;
					if (xmlNodeList.Count > 0)
					{
						foreach (XmlNode existingNode in xmlNodeList)
						{
							if (existingNode.Attributes["L"].Value == newNode.Attributes["L"].Value)
							{
								ioXmlDoc["IO"].RemoveChild(existingNode);
							}
						}
					}

					if (isSave)
						xmlNode.InsertAfter(newNode, xmlNode.LastChild);
				}

				ioXmlDoc.Save(filepath);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ResourceService.GetString("BoardConfig.IOMapFileSaveFailed") + ex.Message,
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}

		/// <summary>
		/// Only updates the P attribute of existing elements under Config/IO whose L matches. Ports
		/// with no matching element are dropped, and nothing happens if the file is missing.
		/// </summary>
		public void UpdateNccfg(IEnumerable<MappingPort> items, string filepath)
		{
			try
			{
				if (items == null)
				{
					return;
				}

				XmlDocument ioXmlDoc = new XmlDocument();
				if (File.Exists(filepath))
				{
					ioXmlDoc.Load(filepath);

					XmlNode xmlNode = ioXmlDoc["Config"]["IO"];

					var prioritItem = items.Where(x => x.IsLogicAddressInValid == false)
						.OrderBy(item => (item.PortType & PortType.Input) == PortType.Input ? 0 : 1)
						.ToList();

					foreach (var item in prioritItem)
					{
						string portType = item.PortType.HasFlag(PortType.Input) ? "I" : "O";
						XmlElement newNode = ioXmlDoc.CreateElement(portType);
						newNode.SetAttribute("L", item.LogicAddress);
						newNode.SetAttribute("P", item.PhysicalAddress == null ? string.Empty :
							item.PhysicalAddress);

						XmlNodeList xmlNodeList = xmlNode.ChildNodes;
						if (xmlNodeList.Count > 0)
						{
							foreach (XmlNode existingNode in xmlNodeList)
							{
								if (existingNode.Attributes["L"].Value == newNode.Attributes["L"].Value)
								{
									existingNode.Attributes["P"].Value = newNode.Attributes["P"].Value;
								}
							}
						}
					}

					ioXmlDoc.Save(filepath);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ResourceService.GetString("BoardConfig.IOMapFileSaveFailed") + ex.Message,
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}

		/// <summary>
		/// Copies only the top-level files of the shipped toc directory into OEM Tocs/&lt;name&gt;.
		/// Existing OEM files are kept and not overwritten. A missing source directory throws here.
		/// </summary>
		public static void CopyTocFileToOEMDir(string tocName)
		{
			var oemTocDirectory = Path.Combine(Phoenix.Instance.OEMConfigDir, @"Tocs\" + tocName + "\\");
			var tocDirectory = Path.Combine(Phoenix.Instance.TocsDir, tocName + "\\");

			if (!Directory.Exists(oemTocDirectory))
				Directory.CreateDirectory(oemTocDirectory);
			foreach (var entry in Directory.GetFiles(tocDirectory))
			{
				string destFileName = Path.GetFileName(entry);
				string newDestFileName = Path.Combine(oemTocDirectory, destFileName);
				if (!File.Exists(newDestFileName))
					File.Copy(entry, newDestFileName);
			}

			TocService.Instance.RefreshTocsLuaFile();
		}


		/// <summary>
		/// The OEM copy wins when it exists. Otherwise the shipped path is returned even if that
		/// file is missing, and Loadnccfg then reports the failure.
		/// </summary>
		private string GetFilePath(string fileName)
		{
			var srcnccfgFile = Path.Combine(Phoenix.Instance.OEMConfigDir, "Tocs\\" + fileName + "\\" + fileName + ".nccfg");
			if (!File.Exists(srcnccfgFile))
			{
				srcnccfgFile = Path.Combine(Phoenix.Instance.TocsDir, fileName + "\\" + fileName + ".nccfg");
			}

			return srcnccfgFile;
		}

		protected override string AssemblyLocation
		{
			get
			{
				return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			}
		}

		/// <summary>
		/// Machine property changes are ignored by this view model.
		/// </summary>
		protected override void MachinePropertyChangedHandler(object sender,
			System.ComponentModel.PropertyChangedEventArgs e)
		{
		}
	}
}
