/*
 * Serializable auto-line settings: a distance property, a NeedAutoLine switch and angle and length
 * pairs for the in and out lines.
 */
using System;

namespace netModel.Param
{
    [Serializable]
    public class ParamAutoLineForMilling
    {
        public double AutoLineDistance { get;  set; }
        public bool   NeedAutoLine;
        public double InLineAngle;
        public double InLineLen;
        public double OutLineAngle;
        public double OutLineLen;
    }
}
