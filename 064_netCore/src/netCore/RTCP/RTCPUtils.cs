/*
 * Sets up and uses one shared two-axis RTCP object (swivelRtcp), which turns a cutting point plus
 * rotation angles into a control-point position. CreateABRtcp fills the cutter-head structure from
 * the rotation type and the limit data, then initializes the RTCP. The tool-number reset and the
 * point conversion do nothing until that setup has succeeded. Until then, the conversion returns
 * its input point unchanged.
 */
using System;
using Obledex.Phoenix.LogService;
using RtcpNetWrapper;
using netDxf;

namespace netCore.RTCP
{
    //RTCP相关的计算类。
    public partial class RTCPUtils
    {
        //创建抛光/氩气切割的RTCP。
        public static void CreateABRtcp(int abRotateType)
        {
            // Returns early once a RTCP exists, so repeated calls keep the first setup and ignore
            // a different abRotateType.
            if (null != swivelRtcp)
                return;

            swivelCutterHeadStrc.MajorOrigin3 = new double[] { 0, 0, 200 };

            string RTCP_Type = "";
            int MajorAxis = 0;
            // Type 1 gives A, the X vector {1,0,0}, with major axis 0. Type 2 gives B, the Y
            // vector {0,1,0}, with major axis 1. Any other value leaves the type empty, which
            // falls to the Z vector {0,0,1} with major axis 0.
            switch(abRotateType)
            {
                case 1:
                    RTCP_Type = "A";
                    break;
                case 2:
                    RTCP_Type = "B";
                    MajorAxis = 1;
                    break;
            }
            swivelCutterHeadStrc.MajorRotVec3 = GetDoorWallRTCPABMajorRotVec3(RTCP_Type);
            swivelCutterHeadStrc.MajorAxis = MajorAxis;

            //获得*动坐标X、Y轴的编号，C轴有0、1两个选择，当主轴为X轴时应该选择C1(编号1)，当主轴为Y轴时候应该选择C0(编号0)
            Tuple<int, int> rotIndex = GetRotIndex();
            // A negative first index means the axis lookup failed, so setup stops with swivelRtcp
            // still null.
            if (rotIndex.Item1 < 0)
            {
                Log.Warning("Initialize Swivel Rtcp Error:majorNum=" + rotIndex, null);
                return;
            }

            //获得限位信息。
            var limitInfos = GetRTCPLimitInfos(rotIndex.Item1, rotIndex.Item2);
            Double[] BoxLimtUp = limitInfos.Item1;
            Double[] BoxLimtDown = limitInfos.Item2;
            Boolean[] NotSoftLimt = limitInfos.Item3;
            bool AdjustScopeXY = true;
            // swivelRtcp is assigned before Initialize; if Initialize fails it is dropped again,
            // so a later call can set it up anew.
            swivelRtcp = new RtcpNet(RtcpStructureType.TwoAxis);
            if (null == swivelRtcp)
            {
                Log.Warning("Create Swivel Rtcp Error", null);
                return;
            }

            if (!swivelRtcp.Initialize(swivelCutterHeadStrc, BoxLimtDown, BoxLimtUp, NotSoftLimt, AdjustScopeXY))
            {
                Log.Warning("Initialize Swivel Rtcp Error", null);
                swivelRtcp = null;
            }
        }

        //根枪号更改RTCP的位置。
        public static void ResetCutterHeadStrcMajorOrigin3ByToolNo(int toolNo)
        {
            if (null == swivelRtcp)
                return;

            //根据枪号设置RtcpTool信息。
            swivelCutterHeadStrc.MajorOrigin3 = PostureRtcpToolMajorOrigin3(toolNo);
            // Pushes the updated structure into the live RTCP; changing the field alone would not
            // reach it.
            swivelRtcp.ResetCutterHeadStrc(swivelCutterHeadStrc);
        }

        //计算控制点坐标。
        public static Vector3 CutPoint2CtrlPoint(Vector3 xyz, double a, double b, double c)
        {
            if (null == swivelRtcp)
                return xyz;

            // Input order is X, Y, Z followed by angles a, b, c. Only the first three outputs are
            // returned, so the output angles are dropped.
            double[] inPointOrig = { xyz.X, xyz.Y, xyz.Z, a, b, c };
            var outPoint = new double[6];
            swivelRtcp.CutPoint2CtrlPoint(inPointOrig, ref outPoint);

            return new Vector3(outPoint[0], outPoint[1], outPoint[2]);

        }

        //获取RTCP的A、B轴向量
        private static double[] GetDoorWallRTCPABMajorRotVec3(string aorb)
        {
            switch (aorb)
            {
                case "A":
                    return new double[] { 1, 0, 0 }; //A
                case "B":
                    return new double[] { 0, 1, 0 }; //B
                default:
                    return new double[] { 0, 0, 1 };
            }
        }
    }
}
