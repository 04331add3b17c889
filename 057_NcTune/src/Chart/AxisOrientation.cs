/*
 * Names the four chart sides an axis can be attached to.
 */
namespace NcTune.Chart
{
    public enum AxisOrientation
    {
        Left,
        Right,
        Top,
        Bottom,
    }
}
