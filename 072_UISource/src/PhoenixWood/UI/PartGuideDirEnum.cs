/*
 * Four corner directions, LeftDown to RightDown, numbered 0 to 3.
 */
using Obledex.Phoenix.LogService;

namespace PhoenixWood.UI
{
    public enum PartGuideDirEnum
    {
        LeftDown,
        LeftUp,
        RightUp,
        RightDown,
    }
}
