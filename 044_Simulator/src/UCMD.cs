/*
 * Defines byte-sized command codes with gaps between groups, so any value must fit 0 to 255.
 */
namespace Simulator
{
    public enum UCMD : byte
    {
        UCMD_BASE_INFO = 0,
        UCMD_DYN_INFO = 1,
        UCMD_INMAP_INFO = 2,
        UCMD_OUTMAP_INFO = 3,
        UCMD_SYNOUTMAP_INFO = 4,
        UCMD_SYSINFO = 5,
        UCMD_APPINFO = 6,

        UCMD_FEEDBACK = 0x20,
        UCMD_INMAP = 0x21,

        UCMD_BUSSERVO_STATUS = 205,

        /// <summary>
        /// 0x70 is 112, so the three tunnel codes run consecutively from 112 to 114.
        /// </summary>
        UCMD_TUNNEL_NONRT = 0x70,
        UCMD_TUNNEL_DISRT = 113,
        UCMD_TUNNEL_UNDRT = 114,
        UCMD_EXIO_INMAP = 192
    }
}
