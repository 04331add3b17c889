/*
 * Direction for adjusting the tick count; Increase is -1 and Decrease is +1.
 */
namespace NcTune.Chart
{
    internal enum TickChange : int
    {
        Increase = -1,
        OK = 0,
        Decrease = 1
    }

}
