/*
 * Chooses the data template for a DravaVikModManagerModel item from its DataType: TextBox, HexMask
 * and NumericUpDown get TextTemplate, and Boolean gets BoolTemplate. WPF does not run a template
 * selector again when a property changes. So the selector hooks the model's PropertyChanged, and
 * when DataType changes it resets the presenter's selector to force a new choice.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DravaVik.Addin.Selector
{
    /// <summary>
    /// 定义选择模板
    /// </summary>
    public class DefaultValueTempSelector : DataTemplateSelector
    {
        public DataTemplate TextTemplate { get; set; }      //声明数值类型模板。
        public DataTemplate BoolTemplate { get; set; }      //声明布尔类型模板。

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is DravaVik.Addin.Model.DravaVikModManagerModel model))
            {
                // Items of any other type get no template from this selector.
                return null;
            }
            PropertyChangedEventHandler pceh = null;//解决死循环
            pceh = (o, args) =>
            {
                if (args.PropertyName == "DataType") //确保更改的人的模板策略是正确的
                {
                    // Unhooked first, because resetting the selector calls SelectTemplate again,
                    // and that call attaches a fresh handler.
                    model.PropertyChanged -= pceh;
                    var cp = (ContentPresenter)container;
                    // Setting null and then this selector makes the presenter see a changed value
                    // and choose a template again.
                    cp.ContentTemplateSelector = null;
                    cp.ContentTemplateSelector = this;
                }
            };
            model.PropertyChanged += pceh;
            switch (model.DataType)
            {
                case Model.DataType.TextBox:
                case Model.DataType.HexMask:
                case Model.DataType.NumericUpDown:
                    return TextTemplate;
                case Model.DataType.Boolean:
                    return BoolTemplate;
                default:
                    return base.SelectTemplate(item, container);

            }
        }
    }
}
