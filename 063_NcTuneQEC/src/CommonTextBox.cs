using System.Windows.Controls;

namespace NcTune.QEC
{
    /// <summary>
    /// The input box of the QEC pads: a TextBox whose binding validation errors the pads collect through
    /// Validation.Error (NotifyOnValidationError is set on its Text bindings).
    /// </summary>
    public class CommonTextBox : TextBox
    {
    }
}
