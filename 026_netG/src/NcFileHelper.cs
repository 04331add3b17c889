/*
 * Writes the given text to a ".nc" file in the same folder as ncPath, briefly clearing the file's
 * hidden attribute so it can be overwritten and hiding it again afterwards.
 */
using netCore;
using System;
using System.IO;
using System.Text;
using Obledex.Phoenix.Localization;

namespace netG
{
    /// <summary>
    /// 输出Nc文件
    /// </summary>
    public class NcFileHelper
    {
        public static bool WriteNcFile(String ncPath, StringBuilder stringBuilder, ref string msg)
        {
            bool result = false;

            try
            {
                string ncFileName = Path.GetDirectoryName(ncPath) + "\\" + FileHelper.GetFileNameNoExtension(ncPath) + ".nc";
                FileHelper.CreateFile(ncFileName);

                FileInfo fi = new FileInfo(ncFileName);
                // Overwriting an existing hidden file throws, so the hidden flag is removed before
                // the writer opens it.
                fi.Attributes = fi.Attributes & ~FileAttributes.Hidden;

                StreamWriter wr = new StreamWriter(ncFileName);
                wr.Write(stringBuilder.ToString());
                wr.Close();
                result = true;
                msg = Localizer.LS("netMap.Log.GenGCode", "生成G代码: ") + ncFileName;

                // This runs only after a successful write, so a failure leaves the file visible.
                fi.Attributes = fi.Attributes | FileAttributes.Hidden;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return result;
        }
    }
}
