/*
 * Provides static helpers for a WPF tool: recursive folder and file deletion, RSA encryption of
 * short strings to Base64, Base64 round-tripping of objects through BinaryFormatter, and a message
 * box wrapper. Folder deletion reports errors through MessageBoxShow instead of throwing.
 * Encryption loads its RSA key from the Base64 constant through GetPrivateKey on each call.
 * SerializeObject and DeserializeObject are an inverse pair, with an empty string and null
 * standing for each other.
 */
namespace NcTmkRegister
{
    using System;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// 帮助类
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// 公钥
        /// </summary>
        private const string privateKey = "";

        /// <summary>
        /// 信息提示框要显示的字符串
        /// 要和在对话框最上方显示的字符串一致
        /// </summary>
        private const string MSGBOXTITLE = "NcStudio 商标定制工具";

        /// <summary>
        /// 读取私钥
        /// </summary>
        /// <returns>私钥</returns>
        private static string GetPrivateKey()
        {
            // Decodes the Base64 constant and reads its bytes with the system default code page to
            // get the XML key text that Encryption passes to FromXmlString.
            return Encoding.Default.GetString(Convert.FromBase64String(privateKey));
        }

        #region 删除文件夹
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="file">文件路径</param>
        public static void DeleteDir(string file)
        {
            try
            {
                // 判断文件夹是否存在, 如果不存在则直接返回
                if (!Directory.Exists(file))
                    return;

                DirectoryInfo dir = new DirectoryInfo(file);
                dir.Attributes = FileAttributes.Normal & FileAttributes.Directory;
                File.SetAttributes(file, FileAttributes.Normal);

                // Each entry is either deleted as a file or handled by a recursive call as a
                // folder, so the tree is emptied bottom-up before the folder itself is removed.
                foreach (string d in Directory.GetFileSystemEntries(file))
                {
                    if (File.Exists(d))
                    {
                        File.Delete(d); // 直接删除其中的文件
                    }
                    else
                    {
                        DeleteDir(d); // 递归删除子文件夹
                    }
                }

                Directory.Delete(file, true); // 删除已空文件夹
            }
            catch (Exception ex)
            {
                // Errors are shown, not rethrown, so callers never see an exception. When a nested
                // call fails, it shows its own box and the parent loop keeps going.
                MessageBoxShow(ex.Message, MessageBoxImage.Error);
            }
        }
        #endregion

        #region 删除文件
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="file">文件路径</param>
        public static void DeleteFileByPath(string file)
        {
            if (File.Exists(file))
            {
                // Clearing the attributes first lets read-only files be deleted, because
                // File.Delete refuses them. A path that does not exist does nothing.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
        }
        #endregion

        #region 加密
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="obj">要加密的字符串</param>
        /// <returns>加密结果</returns>
        internal static string Encryption(string obj)
        {
            byte[] content = Encoding.Default.GetBytes(obj);
            // The limit counts bytes in the default code page, not characters. With PKCS#1 v1.5
            // padding (the false argument below), a 1024-bit key can take at most 128 − 11 = 117
            // bytes.
            if (content.Length > 117)
                throw new ArgumentException(obj + "\n" + "长度过长。");

            string value = string.Empty;
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(GetPrivateKey());
                // The ciphertext is Base64-encoded so that it can be stored or shown as text.
                value = Convert.ToBase64String(rsa.Encrypt(content, false));
            }

            return value;
        }
        #endregion

        #region 序列化对象
        /// <summary>
        /// 序列化对象返回Base64编码后的字符串
        /// </summary>
        /// <param name="obj">序列对象</param>
        /// <returns>所求字符串</returns>
        internal static string SerializeObject(object obj)
        {
            // Null maps to an empty string, which DeserializeObject maps back to null.
            if (obj == null)
                return string.Empty;
            string str = string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter sr = new BinaryFormatter();
                sr.Serialize(ms, obj);
                str = Convert.ToBase64String(ms.ToArray());
                ms.Flush();
            }

            return str;
        }
        #endregion

        #region 从序列化字符串创建对象
        /// <summary>
        /// 把序列化字符串转换为对象
        /// </summary>
        /// <param name="str">序列化字符串</param>
        /// <returns>对象</returns>
        internal static object DeserializeObject(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return null;

            // Text that is not valid Base64 throws FormatException here, and it is not caught.
            byte[] bt = Convert.FromBase64String(str);
            object obj = null;
            using (MemoryStream ms = new MemoryStream(bt, 0, bt.Length))
            {
                BinaryFormatter sr = new BinaryFormatter();
                obj = sr.Deserialize(ms);
            }

            return obj;
        }
        #endregion

        #region 提示信息框
        /// <summary>
        /// 把反馈信息在界面上输出
        /// </summary>
        /// <param name="content">反馈内容</param>
        /// <param name="Imagetype">警示类型</param>
        internal static void MessageBoxShow(string content, MessageBoxImage Imagetype = MessageBoxImage.Error)
        {
            // All boxes share the title constant and have a single OK button.
            MessageBox.Show(content, MSGBOXTITLE, MessageBoxButton.OK, Imagetype);
        }
        #endregion
    }
}
