/*
 * String extensions that hash text with MD5 and format the bytes as lowercase hex. GetMD5 encodes
 * the text with the system's default code page before hashing, so the hash depends on that code
 * page.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace DravaVik.Addin
{
    static class MD5Helper
    {
        public static string GetMD5(this string text)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            var ms = new MemoryStream(System.Text.Encoding.Default.GetBytes(text));
            return ToHexString(md5.ComputeHash(ms));
        }

        public static string ToHexString(this byte[] data)
        {
            if (data == null) return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in data)
            {
                // Two lowercase hex digits per byte, for example 10 becomes "0a", giving 32
                // characters for an MD5 hash.
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
