// Stand-in for ICSharpCode.Core.Presentation (SharpDevelop's WPF helpers, not served): {core:Localize key} markup extension.
using System;
using System.Windows.Markup;

namespace ICSharpCode.Core.Presentation
{
    /// <summary>Gives the resource string of the key (the key itself when the resources lack it).</summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LocalizeExtension : MarkupExtension
    {
        public LocalizeExtension() { }

        public LocalizeExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public bool UsesAccessors { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                var text = ResourceService.GetString(Key);
                return UsesAccessors ? text.Replace('&', '_') : text;
            }
            catch (ResourceNotFoundException)
            {
                return Key;
            }
        }
    }
}
