/*
 * Migrates the OEM ParamView.xml to the current format. If the file is missing, or already has a
 * /ParameterView/Category node, the user is told no update is needed. Otherwise it is backed up
 * into an _ObsoleteFile folder, deleted, and regenerated by
 * MachineComponentsViewModel.UpdateParamView.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml;
using ICSharpCode.Core;

namespace Machine
{
	public class UpdateParameterCommand : AbstractCommand
	{
		public override void Run()
		{
			string oldParam = Path.Combine(MachineComponentsViewModel.Instance.OEMPath, "ParamView.xml");
			if(!File.Exists(oldParam))
			{
				//不需要更新参数面板文件
				MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.NoNeedToUpdate"), oldParam), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
			if (IsCompatibleParam(oldParam))
			{
				MessageBox.Show(ResourceService.GetString("NcConfigAddins.Machine.IsNewParamFile"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
			
			string targetPath = Path.Combine(MachineComponentsViewModel.Instance.OEMPath, "_ObsoleteFile");
			if (!Directory.Exists(targetPath))
			{
				Directory.CreateDirectory(targetPath);
			}
				
			//存在需要更新的参数面板文件
			File.Copy(oldParam,Path.Combine(targetPath, "ParamView.xml"),
			         true);
			// The original is deleted only after the backup copy, which overwrites any earlier
			// backup, has gone through; File.Copy throws on failure, so the delete is skipped in
			// that case.
			File.Delete(oldParam);
			
			//更新参数面板
			MachineComponentsViewModel.Instance.UpdateParamView();
			MessageBox.Show(ResourceService.GetString("NcConfigAddins.Machine.UpdateSuccessed"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
		}
		
		bool IsCompatibleParam(string param)
		{
			try{
				XmlDocument xdoc = new XmlDocument();
				xdoc.Load(param);
				
				if (xdoc.SelectSingleNode("/ParameterView/Category") == null)
				{
					return false;
				}
				
				return true;
			}
			catch (Exception )
			{
				// A file that cannot be loaded or parsed counts as the old format, so it is also
				// backed up and replaced.
				return false;
			}
		}
	}
}
