using System.Collections.Generic;

namespace Packup.Library.Condition {
    /// <summary>
    /// 备忘器: the key/value bag an IMementoCapable object saves its state into and restores it from.
    /// </summary>
    public class Properties : Dictionary<string, object> {
    }
}
