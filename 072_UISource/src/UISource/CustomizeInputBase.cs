/*
 * Provides a base for the parameter-editing dialogs. A static constructor merges one theme
 * resource dictionary into the application resources, and the instance constructors tie the dialog
 * to the main window and store an input context. GetCurrentPanel picks the editor panel from that
 * context. A Wood-type context is first copied into a new ParameterContext by
 * InputDataContextConvert, so GetCurrentPanel reads the same context type from either constructor.
 * Derived windows call GetCurrentPanel after construction and host the panel it returns.
 */
using PhoenixWood.Project;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Controls;
using Colors = System.Windows.Media.Colors;
using InputContext = Obledex.Phoenix.UI.Controls.InputDataContext;
using UISource;
using System.IO;


namespace UISource
{
    /// <summary>
    /// 客户层参数编辑对话框基类
    /// </summary>
    public abstract class CustomizeInputBase : InputWindowBase
    {
        /// <summary>
        /// Shared by all instances; filled by the static constructor and read by GetCurrentPanel to
        /// look up styles such as the touch-screen radio button style.
        /// </summary>
        protected static ResourceDictionary ResourceDictionary = null;

        /// <summary>
        /// 构造一个参数对话框类
        /// </summary>
        public CustomizeInputBase()
            : base()
        {
            // Sets only the icon, with no owner or context, so GetCurrentPanel returns null until
            // InputDataContext is assigned; it assumes a main window already exists.
            this.Icon = System.Windows.Application.Current.MainWindow.Icon;
        }

        /// <summary>
        /// Runs once before the first instance is made or the static field is used; merging the
        /// dictionary into Application.Current.Resources makes its styles available to the whole
        /// application, not only through the field.
        /// </summary>
        static CustomizeInputBase()
        {
            Uri uri = new Uri("pack://application:,,,/PhoenixWood.UI;component/Themes/Generic.xaml", UriKind.RelativeOrAbsolute);
            ResourceDictionary = new ResourceDictionary() { Source = uri };
            Application.Current.Resources.MergedDictionaries.Add(ResourceDictionary);
        }

        /// <summary>
        /// 构造一个参数对话框类
        /// </summary>
        public CustomizeInputBase(InputDataContext inputDataContext)
            : base()
        {
            this.Icon = System.Windows.Application.Current.MainWindow.Icon;
            this.InputDataContext = inputDataContext;
            // Making the main window the owner is what lets CenterOwner center the dialog over it.
            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

        }

        /// <summary>
        /// 构造一个参数对话框类
        /// </summary>
        public CustomizeInputBase(Obledex.Phoenix.Wood.UI.Controls.InputDataContext inputDataContext)
            : base()
        {
            this.Icon = System.Windows.Application.Current.MainWindow.Icon;          
            // The Wood context is not stored itself; a new ParameterContext built from it becomes
            // InputDataContext.
            this.InputDataContext = InputDataContextConvert(inputDataContext);
            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }


        /// <summary>
        /// Cases are tried in order: no context gives null; an editor of "ColorEditor" gives the
        /// color panel whatever the value type; a null ValueType gives a disabled, empty text
        /// panel; bool and string get their own panels; any other type, such as double, falls
        /// through to the text panel.
        /// </summary>
        protected override IInputPanel GetCurrentPanel()
        {
            if (this.InputDataContext == null)
            {
                return null;
            }
            string editor = string.Empty;
            if (this.InputDataContext as ParameterContext != null)
            {
                editor = (this.InputDataContext as ParameterContext).Editor;
            }

            if (!string.IsNullOrEmpty(editor) && editor == "ColorEditor")
            {
                return new LuaInputColorPanel2
                {
                    Value = this.InputDataContext.Value
                };
            }

            Type valueType = this.InputDataContext.ValueType;
            if (valueType == null)
            {
                // Passing null disables the text box, so a context without a value type shows an
                // empty, read-only field.
                return new CustomizeInputString
                {
                    Value = null
                };
            }

            if (valueType == typeof(bool))
            {
                LuaInputBoolPanel panel = new LuaInputBoolPanel
                {
                    Value = this.InputDataContext.Value
                };

                if (Project.Instance.IsTouchScreen)
                {
                    // Keyed by the RadioButton type, this style becomes the implicit style for
                    // every radio button inside this one panel, and only on touch screens.
                    panel.Resources.Add(typeof(System.Windows.Controls.RadioButton), ResourceDictionary["LuaInputBoolPanel_YesNoRadioButtonStyle"]);
                }
                return panel;
            }
            else if (valueType == typeof(string))
            {
                // Unlike the bool case, the soft-keyboard text box style is applied whether or not
                // the screen is a touch screen.
                return new LuaInputStringPanel
                {
                    Value = this.InputDataContext.Value,
                    Resources = { { typeof(System.Windows.Controls.TextBox), ResourceDictionary["TextBox_SoftKeyBorad_ABC"] } }
                };
            }

            // The fallback panel is seeded with InputDisplayValue, not the raw Value used by the
            // other panels.
            return new CustomizeInputString
            {
                Value = this.InputDataContext.InputDisplayValue
            };
        }

        /// <summary>
        ///  Wood参数转换为园区参数
        /// </summary>
        /// <param name="inputDataContext"></param>
        /// <returns></returns>
        public static InputContext InputDataContextConvert(Obledex.Phoenix.Wood.UI.Controls.InputDataContext inputDataContext)
        {
            // Copies just these six members into a new ParameterContext; a null argument throws
            // when the first member is read.
            return new ParameterContext()
            {
                Desc = inputDataContext.Desc,
                EffectTime = inputDataContext.EffectTime,
                Name = inputDataContext.Name,
                Path = inputDataContext.Path,
                Unit = inputDataContext.Unit,
                Value = inputDataContext.Value
            };
        }
    }
}
