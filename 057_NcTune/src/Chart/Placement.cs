/*
 * Four sides plus Center; the order differs from AxisOrientation, so their integer values don't
 * match.
 */
namespace NcTune.Chart
{
    public enum Placement
    {
        Left,
        Top,
        Right,
        Bottom,
        Center
    }
}
