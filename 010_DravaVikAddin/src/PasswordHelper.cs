/*
 * Checks the Stub flow program files in the OEM and active configuration directories. First, each
 * existing file's body is checked against the MD5 stored in its first line. Then the password hash
 * stored in its body is checked. JudgePassword() builds the four candidate paths, runs JudgeMD5
 * and then the per-file password check. It prompts the user once and requires every later file to
 * carry the same password hash. The static fields _passwordMD5 and _isFirstJudge carry the first
 * file's hash through the loop, so calls that overlap would share them.
 */
using ICSharpCode.Core;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin
{
    class PasswordHelper
    {
        /// <summary>
        /// Captures the text between "-- $" and the last "@" on the same line as the stored
        /// password hash.
        /// </summary>
        static Regex passwordRegex = new Regex("-- \\$(?<Password>.*)@");//匹配密码
        static string _passwordMD5 = string.Empty;
        static bool _isFirstJudge = true;
        /// <summary>
        /// Marker of the line whose remainder GetVersion reads as the file version.
        /// </summary>
        static string _versionPrefix = "-- version: ";
        /// <summary>
        /// 分自动运行和手动运行判断密码是否正确（若文件为旧版本则返回true）
        /// </summary>
        /// <returns></returns>
        internal static bool JudgePassword()
        {
            var path1 = Path.Combine(NcConfig.Phoenix.Instance.OEMConfigDir, "Stub.ncprog"); //OEM
            var path3 = Path.Combine(NcConfig.Phoenix.Instance.ActiveConfigDir, "Stub.ncprog");//工程目录
            // Replaces the extension after the last dot, so ...\Stub.ncprog becomes
            // ...\Stub.pncprog; the order puts the OEM files before the active-config files, and
            // the first existing file in that order sets the reference password.
            var paths = new string[] { path1, path1.Substring(0, path1.LastIndexOf('.')) + ".pncprog", path3, path3.Substring(0, path3.LastIndexOf('.')) + ".pncprog" };
            // JudgeMD5 has already shown its own message on failure, so this line only returns
            // false.
            if (!JudgeMD5(paths))
                return false;//校验MD5
            var result = JudgePassword(paths);
            if (!result.IsSuccess)
            {
                // A failure without a message, which comes from the dialog being cancelled,
                // returns false without showing anything.
                if (!string.IsNullOrEmpty(result.Result))
                {
                    MessageBox.Show(result.Result, ResourceService.GetString("FlowEdit.Addin.ParmVerificationFailed2"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// MD5校验
        /// </summary>
        /// <param name="paths"></param>
        /// <returns></returns>
        static bool JudgeMD5(string[] paths)
        {
            foreach (var item in paths)
            {
                // Missing files are skipped, so the check passes when none of the files exist.
                if (File.Exists(item))
                {
                    try
                    {
                        using (var stringReader = new StringReader(File.ReadAllText(item, Encoding.Default)))
                        {
                            //--[(MD5校验码)] $(未加密的编辑区文本的哈希值)@
                            //将文件分为两个部分 MD5校验码 和 源码。只对源码计算哈希值，用第一行的MD5校验码来校验源码的完整性。
                            var header = stringReader.ReadLine(); //第一行为加密文本
                            var content = stringReader.ReadToEnd(); //剩余的内容为编辑区的流程函数
                            var version = GetVersion(content);
                            //判断是否经过篡改
                            MD5Judge(header, content, IsLowerThenOneDotFiveVersion(version));
                        }
                    }
                    catch (System.Exception e)
                    {
                        System.Windows.MessageBox.Show(Localizer.LS("FlowEdit.Addin.FileLoadError", "加载流程实现文件出错:") + e.Message + Localizer.LS("FlowEdit.Addin.WarnningTip", "\r\n继续使用可能导致之前的编辑结果丢失.\r\n如果是手动编辑了流程实现文件, 请恢复后再使用."),
                                Localizer.LS("FlowEdit.Addin.Error", "错误"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand, System.Windows.MessageBoxResult.None, System.Windows.MessageBoxOptions.ServiceNotification);
                        // The first failing file ends the whole check.
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 获取密码
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        static Match GetPasswordMatch(string content)
        {
            return passwordRegex.Match(content);
        }
        //分自动运行和手动运行判断密码是否正确
        static FuncResult<string> JudgePassword(string[] paths)
        {
            // Reset on every run so that the first existing file again supplies the reference
            // hash.
            _isFirstJudge = true;
            foreach (var item in paths)
            {
                var result = JudgeSinglePassword(item);
                if (!result.IsSuccess) return result;
            }
            return new FuncResult<string>(true);
        }
        /// <summary>
        /// 判断单文件的密码
        /// </summary>
        /// <paranm name="path"></param>
        /// <returns></returns>
        static FuncResult<string> JudgeSinglePassword(string path)
        {
            if (!File.Exists(path))
            {
                // A missing file passes and does not use up the first-file slot.
                return new FuncResult<string>(true);
            }
            try
            {
                using (var stringReader = new StringReader(File.ReadAllText(path, Encoding.Default)))
                {
                    //--[(MD5校验码)] $(密码)@
                    var header = stringReader.ReadLine(); //第一行为加密文本
                    // Searches only the text after the header line.
                    var passwordMath = GetPasswordMatch(stringReader.ReadToEnd());
                    string oldPasswordMD5 = string.Empty;
                    if (passwordMath.Success)
                    {
                        // With no match, oldPasswordMD5 stays empty, which stands for a file
                        // without a password.
                        oldPasswordMD5 = passwordMath.Groups["Password"].Value;
                    }
                    if (_isFirstJudge)
                    {
                        _passwordMD5 = oldPasswordMD5;
                        _isFirstJudge = !_isFirstJudge;
                        // Only a non-empty stored hash opens the dialog; a first file without a
                        // password passes and sets the reference to empty, so every later file
                        // must also have no password.
                        if (!string.IsNullOrEmpty(_passwordMD5))
                        {
                            var resut = FlowEditPasswordDialog.ShowFlowEditPasswordDialog();
                            if (resut.IsSuccess)
                            {
                                //若用户输入取消则返回false，用户正确输入则返回true，输入错误则返回false
                                if (string.IsNullOrEmpty(resut.Result) || resut.Result.GetMD5() != _passwordMD5)
                                    return new FuncResult<string>(false, ResourceService.GetString("FlowEdit.Addin.PasswordError"));
                            }
                            else return new FuncResult<string>(false);
                        } //无密码时返回true，避免提示输入密码
                    }
                    else
                    {
                        //若不相同则返回false
                        if (_passwordMD5 != oldPasswordMD5)
                            return new FuncResult<string>(false, ResourceService.GetString("FlowEdit.Addin.PasswordNoSame"));

                    }
                }
            }
            catch (System.Exception e)
            {
                // After the error is shown, execution falls through and the file is treated as
                // passing.
                System.Windows.MessageBox.Show(Localizer.LS("FlowEdit.Addin.FileLoadError", "加载流程实现文件出错:") + e.Message + Localizer.LS("FlowEdit.Addin.WarnningTip", "\r\n继续使用可能导致之前的编辑结果丢失.\r\n如果是手动编辑了流程实现文件, 请恢复后再使用."),
                        Localizer.LS("FlowEdit.Addin.Error", "错误"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand, System.Windows.MessageBoxResult.None, System.Windows.MessageBoxOptions.ServiceNotification);
            }
            return new FuncResult<string>(true);
        }
        //MD5校验
        static void MD5Judge(string header, string content, bool isLowerVersion = false)
        {
            // ds is the index just after the first "$" and de is the index of the first "@"; for
            // "-- $abc@", ds is 4 and de is 7, giving "abc", and a header missing either sign, or
            // with nothing between them, throws.
            int ds = header.IndexOf("$") + 1;
            int de = header.IndexOf("@");
            if (ds <= 0 || de <= ds)
            {
                throw new FileFormatException(Localizer.LS("FlowEdit.Addin.VerificationFailed", "文件校验失败, 无法加载"));
            }
            var md5 = header.Substring(ds, de - ds);
            // A stored hash made only of zeros marks a file without protection, and its body is
            // then not compared.
            if (isLowerVersion ? !Regex.IsMatch(md5, "^[0]*$") : !Regex.IsMatch(md5, "^0+$"))
            {
                //若没有加密则为空。不存在无MD5码和有密码的情况，所以先判断md5码是否是空的，再判断密码MD5码是否是空的
                if (md5 != content.GetMD5())
                {
                    throw new FileFormatException(Localizer.LS("FlowEdit.Addin.VerificationFailed", "文件校验失败, 无法加载"));
                }
            }
        }


        static string GetVersion(string content)
        {
            // Files without a version line count as 1.2, which is below 1.5.
            const string defaultVersion = "1.2";
            var prefixIdx = content.IndexOf(_versionPrefix, StringComparison.Ordinal);
            if (prefixIdx >= 0)
            {
                var idx = prefixIdx + _versionPrefix.Length;
                // Takes the text up to the next newline after the prefix and trims it, so "--
                // version: 1.6\r\n" gives "1.6".
                return content.Substring(idx, content.IndexOf('\n', prefixIdx) - idx).Trim();
            }
            return defaultVersion;
        }
        static bool IsLowerThenOneDotFiveVersion(string fileVersion)
        {
            // A version that does not parse counts as 1.5 or higher.
            if (double.TryParse(fileVersion, out var version) && version < 1.5)
                return true;
            return false;
        }
    }
}
