using System.ComponentModel;

namespace MCodeConfig
{
    /// <summary>
    /// Classification of a User.mod member: Control members are parameters (saved under the "Param" attribute),
    /// the others are ports (saved under "Port"); LoadMod parses either attribute's value back by name.
    /// </summary>
    public enum ClassifyFlag
    {
        [Description("控制")]
        Control = 0,
        [Description("输入")]
        Input = 1,
        [Description("输出")]
        Output = 2,
    }
}
