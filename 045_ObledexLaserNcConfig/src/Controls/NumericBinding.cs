using System.Windows.Data;

namespace Obledex.Laser.NcConfig.Controls
{
    /// <summary>
    /// The binding of a numeric text box (with a RangeValidationRule); Clone gives an unused copy, so
    /// RangeValidationRule can bind again a box whose binding is already in use.
    /// </summary>
    public class NumericBinding : Binding
    {
        public NumericBinding()
        {
        }

        public NumericBinding(string path) : base(path)
        {
        }

        public NumericBinding Clone()
        {
            // A Binding in use is sealed and cannot be changed, so a fresh one is built from the
            // same settings.
            var clone = new NumericBinding
            {
                Path = Path,
                Mode = Mode,
                UpdateSourceTrigger = UpdateSourceTrigger,
                Converter = Converter,
                ConverterParameter = ConverterParameter,
                ConverterCulture = ConverterCulture,
                StringFormat = StringFormat,
                TargetNullValue = TargetNullValue,
                FallbackValue = FallbackValue,
                ValidatesOnDataErrors = ValidatesOnDataErrors,
                ValidatesOnExceptions = ValidatesOnExceptions,
                ValidatesOnNotifyDataErrors = ValidatesOnNotifyDataErrors,
                NotifyOnValidationError = NotifyOnValidationError,
                NotifyOnSourceUpdated = NotifyOnSourceUpdated,
                NotifyOnTargetUpdated = NotifyOnTargetUpdated,
                Delay = Delay,
                BindingGroupName = BindingGroupName,
                XPath = XPath,
            };
            // Source, RelativeSource and ElementName exclude one another, and setting two of them
            // throws. Only the first one that is set is copied.
            if (Source != null)
            {
                clone.Source = Source;
            }
            else if (RelativeSource != null)
            {
                clone.RelativeSource = RelativeSource;
            }
            else if (ElementName != null)
            {
                clone.ElementName = ElementName;
            }
            // The rules are shared, not copied: the clone holds the same rule instances.
            foreach (var rule in ValidationRules)
            {
                clone.ValidationRules.Add(rule);
            }
            return clone;
        }
    }
}
