/*
 * Command that opens DravaVik.plc in the PLC editor. It focuses a PLC tab that already has that
 * title. Otherwise it checks the password, restores the default DravaVik files to the OEM folder
 * if the PLC file is missing, and opens the file with the PLC display binding.
 */
using DravaVik.Addin;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using NcConfig;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using Obledex.Laser.NcConfig.Data;
using System.IO;
using ICSharpCode.Core;
using System.Windows.Input;

namespace DravaVik.Addin
{
    public class OpenPlcFileCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // The command is always enabled.
            return true;
        }

        public void Execute(object parameter)
        {
            // An open DravaVik.plc editor is brought to the front without a new password prompt.
            var viewContents = LaserNc.ViewContentCollection.ToArray();
            foreach (var item in viewContents)
            {
                // Tabs are matched by type and title only, not by the full path of the file.
                if ((item is DravaVikPlcEditViewContent) && item.TitleName == "DravaVik.plc")
                {
                    item.WorkbenchWindow.SelectWindow();
                    return;
                }
            }

            // The password is asked for only when no tab was reused; a failure ends the command
            // without a message.
            if (!PasswordHelper.JudgePassword())
            {
                return;
            }

            //获取DravaVik编辑器天窗位置
            string path = Path.Combine(Phoenix.Instance.OEMConfigDir, $"Tocs\\DravaVik\\" + "DravaVik.plc");
            try
            {
                if (!File.Exists(path))
                {
                    // Restores every missing default DravaVik file, not only DravaVik.plc, and
                    // keeps existing ones.
                    ExeHelper.CopyDravaVikFileToOEMDir();
                }
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(LaserNc.ResourceService.GetString("DravaVik.Addin.Authority") + string.Format(" {0}", Phoenix.Instance.OEMConfigDir));
                // This point is reached only when a copy was attempted; the command ends without
                // opening the file.
                return;
            }


            var service = LaserNc.GetService<IFileService>();
            // Forces the PLC editor binding so the file opens in DravaVikPlcEditViewContent.
            service.OpenFileWith(FileName.Create(path),
                new DravaVikPlcEditDisplayBinding(), true);
        }
    }
}
