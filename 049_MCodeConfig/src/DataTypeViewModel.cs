/*
 * Provides the attribute data type names registered under the add-in tree path
 * "/ModEditor/AttrTypes". The list is built on first access and cached in a static field, so
 * add-in changes made after that first read are not picked up.
 */
using System.Collections.Generic;
using ICSharpCode.Core;

namespace MCodeConfig
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public class DataTypeViewModel
    {
        private static List<string> attrTypeList;
        public static List<string> AttrTypeList
        {
            get
            {
                if (attrTypeList == null)
                {
                    attrTypeList = new List<string>();
                    foreach (string item in AddInTree.BuildItems<string>("/ModEditor/AttrTypes", "AttrType", true))
                    {
                        attrTypeList.Add(item);
                    }
                }
                return attrTypeList;
            }
        }

    }
}
