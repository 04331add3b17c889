/*
 * Access levels with fixed numbers; Description attributes hold display labels, two in Chinese.
 */
using System.ComponentModel;

namespace MCodeConfig
{
    public enum PermissionsFlag
    {
        [Description("操作员")]
        Operater = 0,
        [Description("制造商")]
        Manufacturer = 1,
        [Description("Operator,Manufacturer")]
        All = 2
    }
}
