/*
 * Orders cycle count, length and width four ways; 0 matches no member.
 */
using System;

namespace MultiFilesBasic
{
    [Serializable]
    enum NamingMethodEnum 
    {
        XXX_Image_CycleTimes_Length_Width = 1,
        XXX_Image_CycleTimes_Width_Length = 2,
        XXX_Image_Length_Width_CycleTimes = 3,
        XXX_Image_Width_Length_CycleTimes = 4,
    }
}
