using System;
using System.Reflection;
using DrillShowBoard;
using Obledex.Phoenix.LogService;
using Xunit;

namespace DrillShowBoard.Tests
{
    /// <summary>The board editor's property value (headless; the board's views are WPF): text from the editor is
    /// converted to the property's type before it is set.</summary>
    public class PropertyValueTests
    {
        /// <summary>An element with the editable properties of a vertical drill (VerticalDrill itself is a WPF control).</summary>
        public class Drill
        {
            /// <summary>
            /// Name is this first argument exactly as written, as the assertion on Name shows.
            /// </summary>
            [EditableProperty("${LS:UI.DrillShowBoard.ToolNo, 刀号}")]
            public int Index { get; set; }

            [EditableProperty("${LS:UI.DrillShowBoard.Color, 颜色}", "${LS:UI.DrillShowBoard.Red, 红色}")]
            public bool IsRed { get; set; }

            [EditableProperty("Place")]
            public Version Place { get; set; }
        }

        /// <summary>
        /// PropertyValue is found by name in the assembly of EditablePropertyAttribute and is built
        /// from (PropertyInfo, owner). Passing true to GetType makes a missing type throw here.
        /// </summary>
        static object Value(Drill owner, string property)
        {
            var type = typeof(EditablePropertyAttribute).Assembly.GetType("DrillShowBoard.PropertyValue", true);
            return Activator.CreateInstance(type, typeof(Drill).GetProperty(property), owner);
        }

        static void Set(object value, object text)
        {
            try
            {
                value.GetType().GetProperty("Value").SetValue(value, text, null);
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps the setter's exception in TargetInvocationException. Rethrowing
                // the inner one lets Assert.Throws see the FormatException or InvalidCastException
                // itself.
                throw ex.InnerException;
            }
        }

        [Fact]
        public void TextIsConvertedToThePropertyTypeAndBadCastsAreLogged()
        {
            var drill = new Drill();
            var index = Value(drill, "Index");
            Set(index, "12");
            Assert.Equal(12, drill.Index);
            Assert.Equal("${LS:UI.DrillShowBoard.ToolNo, 刀号}", index.GetType().GetProperty("Name").GetValue(index, null));

            var red = Value(drill, "IsRed");
            Set(red, "True");
            Assert.True(drill.IsRed);
            // Prompt is the attribute's second argument, left unexpanded like Name.
            Assert.Equal("${LS:UI.DrillShowBoard.Red, 红色}", red.GetType().GetProperty("Prompt").GetValue(red, null));

            Assert.Throws<FormatException>(() => Set(index, "twelve"));
            // Version text has no conversion, so the cast fails and the failure is logged with the
            // property's name.
            Assert.Throws<InvalidCastException>(() => Set(Value(drill, "Place"), "1.2"));
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("Place"));
        }
    }
}
