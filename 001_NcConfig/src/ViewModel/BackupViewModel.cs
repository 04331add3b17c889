/*
 * Builds a user backup package by copying the active, OEM and default configuration directories
 * into a temporary folder, writing an XML summary beside them, and zipping that folder into a
 * ".userpkg" file named by FileName under SavePath. The constructor prepares shared state: the
 * default file name, a MAC address, summary values read from Config.cfg and App.cfg, and ignore
 * lists from the add-in tree. Backup and WriteConfig later read that state. Run is the entry point
 * for a BackgroundWorker. It runs the add-in "before" commands, then Backup, then the "after"
 * commands, reporting progress from 5 to 95 and returning false when it sees a cancellation
 * request.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ICSharpCode.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.SharpDevelop;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using NcConfig.Controls;
using MessageBox = System.Windows.MessageBox;

namespace NcConfig.ViewModel
{
	public class BackupViewModel : ObservableObject
	{
		#region Fields
		/// <summary>
		/// Progress percentages reported by Backup after each stage. Run reports 5, 15 and 95
		/// around them, so they must stay in rising order between 15 and 95.
		/// </summary>
		private const int PROGRESS_COPYFILE = 20;

		private const int PROGRESS_CONFIG = 25;

		private const int PROGRESS_ZIP = 65;

		private const int PROGRESS_EXE = 80;

		private string setupName = "";

		private string setupVerson = "";

		private string configName = "";

		private string macAddress = "";

		private readonly string backupFileName = "Config.cfg";

		/// <summary>
		/// Read from the default config directory, not the active one; Initialize takes Name and
		/// UserDatas from it.
		/// </summary>
		private readonly string configFilePath = Path.Combine(Phoenix.Instance.DefaultConfigDir, "Config.cfg");

		private readonly string appFilePath = Path.Combine(ConfigManager.BaseDirectory, "App.cfg");

		/// <summary>
		/// Fixed once when the instance is created, e.g. "App-yyyy-MM-dd-HH-mm-ss.userpkg". Without
		/// its extension it also names the temporary folder in Backup.
		/// </summary>
		private readonly string defaultFileName = Phoenix.Instance.AppName + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".userpkg";

		/// <summary>
		/// Lower-cased entries filled by ParseIgnoreItem. Backup matches them against each file
		/// name and each path segment.
		/// </summary>
		private readonly List<string> ignoreFiles = new List<string>();

		private readonly List<string> ignoreDirs = new List<string>();

		private ICommand browserCommand;

		private XElement userDatas;

		private string fileName = string.Empty;

		private string savePath = Phoenix.Instance.ActiveConfigDir;
		#endregion

		#region Properties

		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				if (!fileName.Equals(value))
				{
					// An empty name, a bare ".userpkg" or a name rejected by
					// FileHelper.PathIsInvalid shows a warning and keeps the old value without
					// raising a change notification.
					if (string.IsNullOrEmpty(value) || value.Equals(".userpkg", StringComparison.OrdinalIgnoreCase) || FileHelper.PathIsInvalid(value))
					{
						MessageBox.Show(ResourceService.GetString("NcConfig.DataBR.PackageFileNameInvalid"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					}
					else
					{
						fileName = value;
						RaisePropertyChanged(() => FileName);
					}
				}
			}
		}

		public string SavePath
		{
			get
			{
				return this.savePath;
			}
			set
			{
				if (!savePath.Equals(value))
				{
					savePath = value;
					RaisePropertyChanged(() => SavePath);
				}
			}
		}

		public ICommand BrowserCommand
		{
			get
			{
				// Created on first access and reused afterwards.
				return browserCommand ?? (browserCommand = new RelayCommand(BrowserExecute));
			}
		}
		#endregion

		#region Constructor
		public BackupViewModel()
		{
			// The ignore lists are loaded only when Initialize succeeds. After a load error both
			// lists stay empty and Backup filters nothing.
			if(Initialize())
			{
				ParseIgnoreItem();
			}
		}

		#endregion

		#region Methods

		#region Public
		/// <summary>
		/// 备份配置文件
		/// </summary>
		public bool Run(BackgroundWorker worker)
		{
			if(!Directory.Exists(Phoenix.Instance.ActiveConfigDir))
			{
				// Throws instead of returning false, so the worker's completion handler receives
				// the exception.
				throw new DirectoryNotFoundException(ResourceService.GetString("NcConfig.DataBR.NoDataToBackup"));
			}
			worker.ReportProgress(5);
			BeforeBackup();
			if(worker.CancellationPending)
			{
				return false;
			}
			worker.ReportProgress(15);
			var result = Backup(worker);
			// Runs even when Backup returned false, but is skipped if BeforeBackup or Backup
			// throws.
			AfterBackup();
			if(worker.CancellationPending)
			{
				return false;
			}
			worker.ReportProgress(95);
			return result;
		}
		#endregion

		#region Private

		/// <summary>
		/// 执行备份前的操作
		/// </summary>
		private void BeforeBackup()
		{
			// Commands run in tree order, each only when CanExecute(null) is true. An exception
			// from any of them ends Run.
			var commands = AddInTree.BuildItems<ICommand>("/NcConfig/Workbench/Backup/BeforeAction", "", false);
			
			foreach(var command in commands)
			{
				if(command.CanExecute(null))
				{
					command.Execute(null);
				}
			}
		}

		/// <summary>
		/// 执行备份后的操作
		/// </summary>
		private void AfterBackup()
		{
			var commands = AddInTree.BuildItems<ICommand>("/NcConfig/Workbench/Backup/AfterAction", "", false);
			
			foreach(var command in commands)
			{
				if(command.CanExecute(null))
				{
					command.Execute(null);
				}
			}
		}
		private void BrowserExecute()
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog
			{
				SelectedPath = SavePath,
			};
			if(FolderBrowserLauncher.ShowFolderBrowser(fbd) == DialogResult.OK)
			{
				SavePath = fbd.SelectedPath;
			}
		}

		/// <summary>
		/// 备份配置文件
		/// </summary>
		private bool Backup(BackgroundWorker worker)
		{
            //备份路径
            string backupFilePath = Path.Combine(SavePath, FileName);

			string extension = Path.GetExtension(backupFilePath);
			// The comparison ignores case. "a.zip" becomes "a.zip.userpkg", while "a.USERPKG" is
			// kept as it is.
			if(string.IsNullOrWhiteSpace(extension) || extension.ToLower() != ".userpkg")
			{
                backupFilePath += ".userpkg";
			}

            if (!Directory.Exists(SavePath))
            {
                Directory.CreateDirectory(SavePath);
            }
            if(File.Exists(backupFilePath))
			{
                // Answering No makes Backup return false before anything is copied. Setting Normal
                // attributes clears read-only so Delete can remove the file.
                if(MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.DataBR.AlreadyExistFileWithSameFile"), savePath), ConfigManager.ProcessName, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
				{
                    File.SetAttributes(backupFilePath, FileAttributes.Normal);
                    File.Delete(backupFilePath);
				}
				else
				{
					return false;
				}
			}

            //临时路径
			string tempDir = Path.Combine(Path.GetTempPath(), "Obledex", "DataBackup", Path.GetFileNameWithoutExtension(defaultFileName));
			// Files left from an earlier run with the same folder name are removed, so they cannot
			// enter the zip.
			if(Directory.Exists(tempDir))
			{
				Directory.Delete(tempDir, true);
			}
			Directory.CreateDirectory(tempDir);

			//自定义config目录
			string[] srcPath = Directory.GetFiles(Phoenix.Instance.ActiveConfigDir, "*", SearchOption.AllDirectories);
			// A file is kept only when IsMatchWholeWord matches neither its name against
			// ignoreFiles nor any segment of its path below ActiveConfigDir against ignoreDirs.
			// The file name itself is also one of those segments. For example, with "log" in
			// ignoreDirs, ActiveConfigDir\Log\a.txt gives the segments "", "Log" and "a.txt", and
			// the file is dropped if "Log" matches.
			List<string> files = srcPath.Where(file =>
			{
				bool res = !Path.GetFileName(file).IsMatchWholeWord(ignoreFiles.ToArray());
				var path = file.Replace(Phoenix.Instance.ActiveConfigDir, "").Split('\\').ToList();
				foreach(var name in path)
				{
					res &= !name.IsMatchWholeWord(ignoreDirs.ToArray());
				}
				return res;
			}).ToList();
			// Only the filtered active files count here; OEM and default files alone still lead to
			// this exception.
			if(srcPath.Length == 0 || files.Count() == 0)
			{
				throw new IOException(ResourceService.GetString("NcConfig.DataBR.NoDataToBackup"));
			}

			//OEMconfig目录
			if(Directory.Exists(Phoenix.Instance.OEMConfigDir))
			{
				files.AddRange(Directory.GetFiles(Phoenix.Instance.OEMConfigDir, "*", SearchOption.AllDirectories).Where(file =>
				{
					bool res = !Path.GetFileName(file).IsMatchWholeWord(ignoreFiles.ToArray());
					var path = file.Replace(Phoenix.Instance.ActiveConfigDir, "").Split('\\').ToList();
					foreach(var name in path)
					{
						res &= !name.IsMatchWholeWord(ignoreDirs.ToArray());
					}
					return res;
				}));

			}

			//DefaultConfig目录
			if(Directory.Exists(Phoenix.Instance.DefaultConfigDir))
			{
				// Default config files are added without any ignore filtering.
				files.AddRange(Directory.GetFiles(Phoenix.Instance.DefaultConfigDir, "*", SearchOption.AllDirectories));
			}

            //复制文件
			string tempConfigDir = Path.Combine(tempDir, "Config");
			DirectoryInfo srcDir = new DirectoryInfo(Phoenix.Instance.ActiveConfigDir);
			DirectoryInfo srcDir2 = new DirectoryInfo(Phoenix.Instance.OEMConfigDir);
			DirectoryInfo srcDir3 = new DirectoryInfo(Phoenix.Instance.DefaultConfigDir);
			foreach(string srcFile in files)
			{
				
				// The parent of each config directory is replaced by tempDir\Config, so
				// ActiveConfigDir\a.xml becomes tempDir\Config\<active dir name>\a.xml. Where two
				// sources map to the same target, the later copy overwrites the earlier one, so
				// OEM files override active ones and default files override both.
				string dstFilePath = srcFile.Replace(srcDir.Parent.FullName, tempConfigDir);
				dstFilePath = dstFilePath.Replace(srcDir2.Parent.FullName, tempConfigDir);
				dstFilePath = dstFilePath.Replace(srcDir3.Parent.FullName, tempConfigDir);

				string dstDir = Directory.GetParent(dstFilePath).FullName;
				if(!Directory.Exists(dstDir))
				{
					Directory.CreateDirectory(dstDir);
				}
				File.Copy(srcFile, dstFilePath, true);
				if(worker.CancellationPending)
				{
					return false;
				}
			}
			worker.ReportProgress(PROGRESS_COPYFILE);

            //复制配置摘要文件
			WriteConfig(Path.Combine(tempDir, backupFileName));
			worker.ReportProgress(PROGRESS_CONFIG);

			if(worker.CancellationPending)
			{
				return false;
			}

            //压缩文件
			try
			{
                var fz = new FastZip();

                if (worker.CancellationPending)
                {
                    return false;
                }

                // Zips the temp root recursively with an empty filter, so the package holds
                // Config\... plus Config.cfg at its top level.
                fz.CreateZip(backupFilePath, Directory.GetParent(tempConfigDir).FullName, true, "");
                worker.ReportProgress(PROGRESS_ZIP);

                worker.ReportProgress(PROGRESS_EXE);
            }
            catch (Exception ex)
			{
				// Zip errors are logged, and the method returns false.
				SD.Log.Error("Backup", ex);
				return false;
			}
			return true;
		}

		private bool Initialize()
		{
			bool result = true;
			try
			{
				// Assigning through the property runs its validation. If the generated name were
				// rejected, a warning would show and fileName would stay empty.
				FileName = defaultFileName;
                macAddress = GetMacAddress();

				//从配置文件读取
				if(File.Exists(configFilePath))
				{
					// Only direct children named Name and UserDatas are read; a later duplicate
					// overwrites an earlier one. The XmlException message names configFilePath
					// even when App.cfg failed to parse.
					var root = XElement.Load(configFilePath);
					foreach(var ele in root.Elements())
					{
						if(ele.Name == "Name")
						{
							configName = ele.Value;
						}
						else if(ele.Name == "UserDatas")
						{
							userDatas = ele;
						}
					}
				}

				//从应用文件读取
				if(File.Exists(appFilePath))
				{
					// Missing SetupName or Version children leave those fields as empty strings in
					// the summary.
					var root = XElement.Load(appFilePath);
					foreach(var ele in root.Elements())
					{
						if(ele.Name == "SetupName")
						{
							setupName = ele.Value;
						}
						if(ele.Name == "Version")
						{
							setupVerson = ele.Value;
						}
					}
				}
			}
			catch(XmlException ex)
			{
				result = false;
				MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.DataBR.LoadConfigFileError"), configFilePath, ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK);
			}
			catch(Exception ex)
			{
				result = false;
				MessageBox.Show(ex.Message, ConfigManager.ProcessName, MessageBoxButton.OK);
			}
			return result;
		}

		private void ParseIgnoreItem()
		{
			// Each item is split on ';', lower-cased and stripped of blank parts, so "Log;TEMP;;"
			// yields "log" and "temp".
			var files = AddInTree.BuildItems<string>("/NcConfig/Workbench/Path/Ignore", "file", true);
			foreach(string file in files)
			{
				ignoreFiles.AddRange(file.Split(';')
				             .Select(o => o.ToLower()).Where(o => !string.IsNullOrWhiteSpace(o)));
			}
			var directory = AddInTree.BuildItems<string>("/NcConfig/Workbench/Path/Ignore", "directory", true);
			foreach(string dir in directory)
			{
				ignoreDirs.AddRange(dir.Split(';')
				             .Select(o => o.ToLower()).Where(o => !string.IsNullOrWhiteSpace(o)));
			}
		}

		private string GetMacAddress()
		{
			string macAddress = "";
			try
			{
				var network = NetworkInterface.GetAllNetworkInterfaces();

				// Takes the first interface with a non-empty physical address; interfaces that
				// report an empty address are skipped.
				foreach (var item in network)
				{
                    string sTempAddress = item.GetPhysicalAddress().ToString();
                    if (!String.IsNullOrEmpty(sTempAddress))
                    {
                        macAddress = sTempAddress;
                        // Inserting ':' at 2, 5, 8, 11 and 14 turns "001A2B3C4D5E" into
                        // "00:1A:2B:3C:4D:5E". The five insertions assume a 12-digit address.
                        for(int i = 1; i < 6; i++)
                        {
                           macAddress = macAddress.Insert(3 * i - 1, ":");
                        }
                        break;
                    }
				}
			}
			catch
			{
			}
			// Any failure leaves an empty string, which WriteConfig then stores as the Mac value.
			return macAddress;
		}

		private void WriteConfig(string path)
		{
			try
			{
				XElement root = new XElement("Config");
				root.Add(new XElement("SetupName", setupName));
				root.Add(new XElement("SetupVersion", setupVerson));
				// Uses the current culture's default date format.
				root.Add(new XElement("CreateDate", DateTime.Now.ToString()));
				root.Add(new XElement("ConfigName", configName));
				root.Add(new XElement("ConfigDir", Phoenix.Instance.ActiveConfigDir));
				root.Add(new XElement("Mac", macAddress));
				root.Add(new XElement("DefaultLanguage", SD.ResourceService.Language));
				// UserDatas is appended after these elements, so the summary ends with it when
				// present.
				root.Add(new XElement("BaseDirectory", Path.GetFullPath(Phoenix.Instance.BootDir)));
				//添加UserData节点
				if(userDatas != null)
				{
					// The UserDatas element from the default Config.cfg is copied into the summary
					// as it stands.
					root.Add(userDatas);
				}
				// Overwrites any existing file at this path.
				root.Save(path);
			}
			catch(Exception ex)
			{
				// The error is shown but not rethrown, so Backup still zips the folder, possibly
				// without a summary.
				MessageBox.Show(ex.Message, ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}
		#endregion

		#endregion
	}
}
