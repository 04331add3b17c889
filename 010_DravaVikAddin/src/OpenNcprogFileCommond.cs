/*
 * Command that opens the DravaVik.ncprog script in the Zua editor. It focuses an editor tab that
 * already has that title. Otherwise it asks for the password, restores the default DravaVik files
 * to the OEM folder if the script is missing, and opens the file with the Zua display binding.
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
    public class OpenNcprogFileCommond : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // The command is always enabled.
            return true;
        }

        public void Execute(object parameter)
        {
            // An open DravaVik.ncprog editor, matched by title, is reused without asking for the
            // password again.
            var viewContents = SD.Workbench.ViewContentCollection.ToArray();
            foreach (var item in viewContents)
            {
                // Matching uses the type and TitleName only, so the folder the open file came from
                // is not checked.
                if ((item is DravaVikZuaEditViewContent) && item.TitleName == "DravaVik.ncprog")
                {
                    item.WorkbenchWindow.SelectWindow();

                    return;
                }
            }

            // A rejected password ends the command with nothing opened.
            if (!PasswordHelper.JudgePassword())
            {
                return;
            }

            //获取DravaVik编辑器天窗位置
            string path = Path.Combine(Phoenix.Instance.OEMConfigDir, $"Tocs\\DravaVik\\" + "DravaVik.ncprog");
            try
            {
                // Only a missing DravaVik.ncprog triggers the copy. The copy then restores any
                // other missing DravaVik defaults and leaves existing files untouched.
                if (!File.Exists(path))
                {
                    ExeHelper.CopyDravaVikFileToOEMDir();
                }
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(ResourceService.GetString("DravaVik.Addin.Authority") + string.Format(" {0}", Phoenix.Instance.OEMConfigDir));
                // This point is reached only when a copy was needed; the command stops without
                // opening anything.
                return;
            }


            var service = LaserNc.GetService<IFileService>();
            // The explicit binding skips extension lookup; the final true asks the workbench to
            // switch to the opened view.
            service.OpenFileWith(FileName.Create(path),
                new DravaVikZuaEditDisplayBinding(), true);
        }
    }
}
