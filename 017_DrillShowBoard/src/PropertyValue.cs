/*
 * Wraps one property of an owner object that carries EditablePropertyAttribute. The display name
 * and prompt come from that attribute, the type comes from reflection, and Value reads or writes
 * the live property on the owner instance.
 */
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DrillShowBoard
{
    class PropertyValue
    {
        private System.Reflection.PropertyInfo propertyInfo;
        private Object ower;
        private EditablePropertyAttribute attribute;
        public PropertyValue(System.Reflection.PropertyInfo info, Object owner)
        {
            propertyInfo = info;
            attribute = (EditablePropertyAttribute)Attribute.GetCustomAttribute(info, typeof(EditablePropertyAttribute));
            ower = owner;
        }
        public string Name { get { return attribute.PropertyName; } }
        public string Prompt { get { return attribute.BoolValuePropmt; } }
        public Type PropertyType { get { return propertyInfo.PropertyType; } }
        public Object Value
        {
            get { return propertyInfo.GetValue(ower, null); }
            set
            {
                try
                {
                    // The incoming value is converted to the property's exact type before it is
                    // set, so the string "12" becomes 12 for an int property. Only an
                    // InvalidCastException is logged here, and it is then rethrown to the caller.
                    var v = Convert.ChangeType(value, propertyInfo.PropertyType);
                    propertyInfo.SetValue(ower, v, null);
                }
                catch (InvalidCastException)
                {
                    Log.Warning(Localizer.LS("DrillShowBoard.ChangeTypeFailed", "设置属性" + propertyInfo.Name + "时类型转换失败"));
                    throw;
                }
            }
        }
    }
}
