/*
 * Lists the six machine work coordinate systems, G54 through G59.
 */
namespace MultiFilesBasic
{
    /// <summary>
    /// 机台的坐标系
    /// </summary>
    public enum Coordinate
    {
        G54,
        G55,
        G56,
        G57,
        G58,
        G59,
    }
}
