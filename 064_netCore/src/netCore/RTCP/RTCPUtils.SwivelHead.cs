/*
 * Holds class-wide static RTCP state: an RtcpNet that starts null and a passive-tool-head
 * structure.
 */
using netCore.RTCP;
using RtcpNetWrapper;
namespace netCore.RTCP
{
    public unsafe partial class RTCPUtils
    { 
        static RtcpNet swivelRtcp = null;

        static RtcpStructure swivelCutterHeadStrc = new RtcpStructure(RtcpStructureType.ModelPassiveToolHead);
    }
}
