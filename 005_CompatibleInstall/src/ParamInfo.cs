/*
 * Describes one parameter by its path, two category names and main number, plus optional XML
 * attributes, with value equality so instances can act as set or dictionary keys. Equals and
 * GetHashCode both look only at the four strings, so Attributes never affects identity.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

namespace CompatibleInstall
{
    class ParamInfo
    {
        // 参数路径
        public string Path = "";
        // 一级目录名
        public string CategoryOneName = "";
        // 二级目录名
        public string CategoryTwoName = "";
        // 参数主编号
        public string MainNo = "";
        // XML节点属性列表，键值对数据{key,value}
        // 如果Attribute为空则只初始化Path, CategoryOneName,CategoryTwoName,MainNo
        public IEnumerable<XAttribute> Attributes;
        public ParamInfo(string path, string categoryOneName, string categoryTwoName, string mainNo, IEnumerable<XAttribute> attr = null)
        {
            this.Path = path;
            this.CategoryOneName = categoryOneName;
            this.CategoryTwoName = categoryTwoName;
            this.MainNo = mainNo;
            this.Attributes = attr;
        }

        // 重写Equals方法(只判断参数路径,一级目录名,二级目录名,主编号)
        public override bool Equals(object obj)
        {
            ParamInfo o = obj as ParamInfo;
            if (o == null)
            {
                return false;
            }
            return o.Path == Path && o.CategoryOneName == CategoryOneName && o.CategoryTwoName == CategoryTwoName && o.MainNo == MainNo;
        }

        // 重写GetHasCode方法(String类型的哈希值为所有字符的Ascii码之和)
        public override int GetHashCode()
        {
            // Equal objects have equal strings and so equal sums, which keeps the hash in line
            // with Equals; e.g. Path "AB" with the other three empty hashes to 65 + 66 = 131.
            return GetAsciiCode(Path) + GetAsciiCode(CategoryOneName) + GetAsciiCode(CategoryTwoName) + GetAsciiCode(MainNo);
        }

        // 获取字符串的Ascii码之和
        private int GetAsciiCode(string str)
        {
            // Encoding.ASCII turns each non-ASCII character into '?', so every such character adds
            // 63.
            byte[] asciiBytes = Encoding.ASCII.GetBytes(str);
            int asciiVal = 0;
            for (int i = 0; i < asciiBytes.Length; i++)
            {
                asciiVal += asciiBytes[i];
            }
            return asciiVal;
        }
    }
}
