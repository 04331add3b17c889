// Stand-in for RtcpNetWrapper.RtcpNet (native RTCP transform library, not available): a swivel head that
// turns about MajorRotVec3 through MajorOrigin3. The control point is the cutting point moved by the
// rotation of the pivot-to-tip offset: ctrl = cut - (R(angle) * o - o), o = -MajorOrigin3.
using System;

namespace RtcpNetWrapper
{
    public enum RtcpStructureType
    {
        TwoAxis,
        ModelPassiveToolHead,
    }

    public class RtcpStructure
    {
        public RtcpStructure(RtcpStructureType type)
        {
            Type = type;
        }

        public RtcpStructureType Type { get; private set; }

        /// <summary>Pivot position relative to the tool tip (x, y, z).</summary>
        public double[] MajorOrigin3 { get; set; } = new double[3];

        /// <summary>Direction of the swivel axis (x, y, z).</summary>
        public double[] MajorRotVec3 { get; set; } = new double[] { 1, 0, 0 };

        /// <summary>0: the swivel angle is A (input index 3), 1: it is B (input index 4).</summary>
        public int MajorAxis { get; set; }
    }

    public class RtcpNet
    {
        readonly RtcpStructureType type;
        RtcpStructure head;
        double[] limitDown, limitUp;
        bool[] notSoftLimit;

        public RtcpNet(RtcpStructureType type)
        {
            this.type = type;
        }

        public bool Initialize(RtcpStructure cutterHead, double[] boxLimitDown, double[] boxLimitUp, bool[] notSoftLimit, bool adjustScopeXY)
        {
            if (cutterHead == null || cutterHead.MajorRotVec3 == null || cutterHead.MajorRotVec3.Length < 3)
                return false;
            head = cutterHead;
            limitDown = boxLimitDown;
            limitUp = boxLimitUp;
            this.notSoftLimit = notSoftLimit;
            return true;
        }

        public void ResetCutterHeadStrc(RtcpStructure cutterHead)
        {
            head = cutterHead;
        }

        /// <summary>in: x, y, z, a, b, c (degrees); out: the control point x, y, z and the angles.</summary>
        public bool CutPoint2CtrlPoint(double[] cut, ref double[] ctrl)
        {
            if (head == null || cut == null || cut.Length < 6)
                return false;
            if (ctrl == null || ctrl.Length < 6)
                ctrl = new double[6];
            double angle = (head.MajorAxis == 1 ? cut[4] : cut[3]) * Math.PI / 180.0;
            double[] k = Normalize(head.MajorRotVec3);
            double[] o = head.MajorOrigin3 ?? new double[3];
            double[] v = { -o[0], -o[1], -o[2] };
            double[] r = Rotate(v, k, angle);
            for (int i = 0; i < 3; i++)
                ctrl[i] = cut[i] - (r[i] - v[i]);
            for (int i = 3; i < 6; i++)
                ctrl[i] = cut[i];
            return true;
        }

        static double[] Normalize(double[] a)
        {
            double n = Math.Sqrt(a[0] * a[0] + a[1] * a[1] + a[2] * a[2]);
            return n == 0 ? new double[] { 1, 0, 0 } : new[] { a[0] / n, a[1] / n, a[2] / n };
        }

        // Rodrigues' rotation of v about unit axis k.
        static double[] Rotate(double[] v, double[] k, double t)
        {
            double c = Math.Cos(t), s = Math.Sin(t);
            double dot = k[0] * v[0] + k[1] * v[1] + k[2] * v[2];
            double[] cross = { k[1] * v[2] - k[2] * v[1], k[2] * v[0] - k[0] * v[2], k[0] * v[1] - k[1] * v[0] };
            var r = new double[3];
            for (int i = 0; i < 3; i++)
                r[i] = v[i] * c + cross[i] * s + k[i] * dot * (1 - c);
            return r;
        }
    }
}
