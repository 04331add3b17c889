/*
 * Chooses the WPF data template for each property row from the TemplateType value of a
 * ModNodeProperty item. Each template is a settable property assigned from outside the class.
 * SelectTemplate maps each listed type to its matching property, so a template left unassigned
 * makes rows of that type get null.
 */
using System.Windows;
using System.Windows.Controls;
using DravaVik.Addin.Model;

namespace DravaVik.Addin.Selector
{
    class TempSelector : DataTemplateSelector
    {
        public DataTemplate TextTemplate { get; set; }
        public DataTemplate MultiLineTextTemplate { get; set; }
        public DataTemplate NumberTemplate { get; set; }
        public DataTemplate BoolTemplate { get; set; }
        public DataTemplate ComBoxTemplate { get; set; }
        public DataTemplate PrimaryGroupComBoxTemplate { get; set; }
        public DataTemplate SecondGroupComBoxTemplate { get; set; }
        public DataTemplate IDTemplate { get; set; }

        public DataTemplate CheckModeTemplate { get; set; }
        /// <summary>
        /// Items that are not ModNodeProperty, and TemplateType values with no case below, both
        /// return null. WPF then applies no template chosen by this selector for that item.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ModNodeProperty prop = item as ModNodeProperty;
            if (prop is null)
            {
                return null;
            }
            switch (prop.Type)
            {
                case TemplateType.Text:
                    return this.TextTemplate;
                case TemplateType.MultiLineText:
                    return this.MultiLineTextTemplate;
                case TemplateType.Number:
                    return this.NumberTemplate;
                case TemplateType.Bool:
                    return this.BoolTemplate;
                case TemplateType.ComBox:
                    return this.ComBoxTemplate;
                case TemplateType.PrimaryGroupComBox:
                    return PrimaryGroupComBoxTemplate;
                case TemplateType.SecondGroupComBox:
                    return this.SecondGroupComBoxTemplate;
                case TemplateType.ID:
                    return this.IDTemplate;
                case TemplateType.CheckMode:
                    return this.CheckModeTemplate;
                default:
                    return null;
            }
        }
    }
}
