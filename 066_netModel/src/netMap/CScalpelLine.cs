/*
 * Data holders with no logic. CScalpelLine is a CFeature carrying a position (NaN until set), a
 * line-or-arc type, side and in-line flags, angle, length, closed state and a sealing length.
 * CScalpelLineUI keeps paired in and out settings (type, angle, length) with their mode switches
 * and a sealing length as plain values.
 */
using System;
using netDxf;
using netMapModel;

namespace netMap
{
    [Serializable]
    public class CScalpelLine : CFeature
    {
        public Vector3 Position = Vector3.NaN;

        public ScalpelLineTypeFlags LineOrArc { get; set; }
        public bool IsLeft { get; set; }
        public bool IsInLine { get; set; }
        public float Angle { get; set; }
        public float Length { get; set; }
        public int FeatureID { get; set; }
        public string GuIdCode { get; set; }
        public bool IsClosed { get; set; }
        public bool IsMaxLenFirst { get; set; }
        /// <summary>
        /// 密封条长度
        /// </summary>
        public float SealingLength { get; set; }
    }
    public class CScalpelLineUI
    {
        public ScalpelLineTypeFlags InLineType { get; set; }
        public float InLineAngle { get; set; }
        public float InLineLen { get; set; }

        public ScalpelLineTypeFlags OutLineType { get; set; }
        public float OutLineAngle { get; set; }
        public float OutLineLen { get; set; }

        public string MaxLenOrVertexFirst { get; set; }
        public float SealingLen { get; set; }
        public bool OpenInLineMode { get; set; }
        public bool OpenOutLineMode { get; set; }
    }
}
