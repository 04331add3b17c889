using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Machine
{
    /// <summary>
    /// A text box for numbers (e.g. the cylinder count of the tool magazine page): typed or pasted text that would not
    /// leave a number (digits, one decimal point, a leading minus) is refused.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !IsNumber(Proposed(e.Text));
            base.OnPreviewTextInput(e);
        }

        void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            var text = e.DataObject.GetData(typeof(string)) as string;
            if (text == null || !IsNumber(Proposed(text)))
                e.CancelCommand();
        }

        string Proposed(string input)
        {
            var text = Text ?? string.Empty;
            return text.Substring(0, SelectionStart) + input + text.Substring(SelectionStart + SelectionLength);
        }

        static bool IsNumber(string text)
        {
            double value;
            return text == "-" || text == "." || text == "-." ||
                double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value);
        }
    }
}
