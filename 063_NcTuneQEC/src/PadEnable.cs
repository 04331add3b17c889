/*
 * Enables an item only when the condition's path property is not blank and PhoenixDelegate reads a
 * non-zero integer for that path. A blank path or a zero reading gives false.
 */
using ICSharpCode.Core;

namespace NcTune.QEC
{
    public class PadEnable : IConditionEvaluator
    {
        public bool IsValid(object parameter, Condition condition)
        {
            var path = condition.Properties.Get("path", string.Empty);

            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            var mcc = PhoenixDelegate.Get<int>(path, 0);
            if (mcc == 0)
            {
                return false;
            }

            return true;
        }
    }
}
