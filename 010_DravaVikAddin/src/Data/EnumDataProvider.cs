/*
 * Supplies enum values to WPF bindings through ObjectDataProvider, which calls a static method
 * named GetValues with the enum type set through Type. When UseAttributes is true, the call
 * resolves to this class's GetValues. That method returns only values that carry a Description
 * attribute and are not hidden by Browsable(false), each wrapped with its description in an
 * EnumItem. Otherwise the call resolves to Enum.GetValues and yields the raw values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Reflection;

namespace DravaVik.Addin.Data
{
    public class EnumItem //用于存储枚举项的描述和枚举值信息
    {
        public string Description { get; set; }

        public Enum Value { get; set; }
    }

    public class EnumDataProvider : ObjectDataProvider
    {
        private Type _type;
        private bool _useAttributes;

        public EnumDataProvider()
        {
            MethodName = "GetValues";
        }

        public Type Type
        {
            get { return _type; }
            set
            {
                _type = value;
                // Each assignment appends another parameter, so Type is expected to be set once; a
                // second set would pass two arguments to GetValues.
                MethodParameters.Add(value); // 设置枚举类型为传递给GetValues()方法的唯一参数               
                // ObjectType is recomputed in both setters, so the order in which Type and
                // UseAttributes are assigned does not change the outcome.
                ObjectType = _useAttributes ? typeof(EnumDataProvider) : typeof(Enum); // 确定返回对象的类型
            }
        }

        public bool UseAttributes
        {
            get { return _useAttributes; }
            set
            {
                _useAttributes = value;
                ObjectType = value ? typeof(EnumDataProvider) : typeof(Enum);
            }
        }

        public static IEnumerable<EnumItem> GetValues(Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }

            List<EnumItem> retVal = new List<EnumItem>();

            foreach (Enum val in Enum.GetValues(enumType))
            {
                // 利用反射获得当前枚举值
                FieldInfo fi = enumType.GetField(val.ToString());
                // Skips any value whose name does not resolve to a field of the enum type.
                if (fi == null) continue;

                // 获得该枚举值的Browsable属性
                BrowsableAttribute[] ba = fi.GetCustomAttributes(typeof(BrowsableAttribute), true) as BrowsableAttribute[];

                // 获得该枚举值的Description属性
                DescriptionAttribute[] da = fi.GetCustomAttributes(typeof(DescriptionAttribute), true) as DescriptionAttribute[];

                // A value without a Browsable attribute counts as visible, and only the first
                // attribute found is read.
                if (ba == null || ba.Length == 0 || ba[0].Browsable)
                {
                    // Visible values without a Description are left out entirely.
                    if (da != null && da.Length > 0)
                    {
                        retVal.Add(new EnumItem
                        {
                            Description = da[0].Description,
                            Value = val
                        });
                    }
                }
            }

            return retVal;
        }
    }
}
