/*
 * Direction of a bit port: input or output.
 */
namespace NcTune
{
    public enum PortType
    {
        InPort = 0,
        OutPort = 1
    }
}
