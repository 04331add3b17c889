/*
 * Builds the tool path for an oblique (angled) round hole as a list of rapid and feed points. The
 * path is cut in depth layers along the line from the entry center to the bottom center. Each
 * layer is a set of concentric rings of a circle polyline, each ring offset by another tool
 * radius. Unless a custom hypotenuse is requested, two fixed rotation matrices lay each ring onto
 * the face. The first comes from the main face and the second from the oblique face. The custom
 * branch instead rotates the ring's Z axis onto the actual hole direction.
 */
using netCore.Model;
using netCore.netMap;
using netDxf;
using netG;
using netToolLib;
using NceCrcHelper;
using System.Collections.Generic;
using static NceCrcHelper.NceCrcApi;

namespace netCore.MachinePoints
{
    public class ObliqueHolePos
    {
        /// <summary>
        /// The result starts with a rapid move to centerPoint, then each layer's points, and ends
        /// with a rapid move back to centerPoint.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachingPosints(GlobalProcessParamUtil paramStation, double diameter, CTool tool, double depth, Vector3 bottomCenterPoint, OperatePlaneFlags mainFace, OperatePlaneFlags obliqueFace, Vector3 centerPoint, bool isHypotenuseCustomize)
        {
            // In the custom case mainFace and obliqueFace are ignored, because the orientation
            // comes from the two points alone.
            if (isHypotenuseCustomize)
            {
                return GetMachingPosintsCustomize(paramStation, diameter, tool, depth, bottomCenterPoint, centerPoint);
            }

            // Both matrices start as identity, so any face pair not listed below leaves the ring
            // unrotated.
            Matrix3 m = Matrix3.Scale(1);
            Matrix3 n = Matrix3.Scale(1);

            // oblique is the unit step direction from centerPoint toward bottomCenterPoint, so
            // centerPoint + oblique * h lies h along the hole axis.
            Vector3 oblique = bottomCenterPoint - centerPoint;
            oblique.Normalize();

            // m first turns the flat ring onto the main face (90° about X for Op1/Op2, about Y for
            // Op3/Op4, none for Op5/Op6). n then tilts it by 45°, about Z for a side face or about
            // X/Y for other pairings. Points are transformed as n·(m·p), so m acts first.
            switch (mainFace)
            {
                case OperatePlaneFlags.Op1:
                m = Matrix3.RotationX(System.Math.PI / 2.0);
                switch (obliqueFace)
                {
                    case OperatePlaneFlags.Op3:
                    n = Matrix3.RotationZ(-System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op4:
                    n = Matrix3.RotationZ(System.Math.PI / 4);
                    break;
                    // When the oblique face pairs with Op1 this way, m is reset to identity so
                    // only the 45° tilt about X applies. The same pattern repeats for Op2/Op1,
                    // Op3/Op4 and Op4/Op3 below.
                    case OperatePlaneFlags.Op2:
                    m = Matrix3.Scale(1);
                    n = Matrix3.RotationX(System.Math.PI / 4);
                    break;
                }

                break;
                case OperatePlaneFlags.Op2:
                m = Matrix3.RotationX(System.Math.PI / 2.0);
                switch (obliqueFace)
                {
                    case OperatePlaneFlags.Op3:
                    n = Matrix3.RotationZ(System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op4:
                    n = Matrix3.RotationZ(-System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op1:
                    m = Matrix3.Scale(1);
                    n = Matrix3.RotationX(-System.Math.PI / 4);
                    break;
                }
                break;
                case OperatePlaneFlags.Op3:
                m = Matrix3.RotationY(System.Math.PI / 2.0);
                switch (obliqueFace)
                {
                    case OperatePlaneFlags.Op1:
                    n = Matrix3.RotationZ(System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op2:
                    n = Matrix3.RotationZ(-System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op4:
                    m = Matrix3.Scale(1);
                    n = Matrix3.RotationY(-System.Math.PI / 4);
                    break;
                }
                break;
                case OperatePlaneFlags.Op4:
                m = Matrix3.RotationY(System.Math.PI / 2.0);
                switch (obliqueFace)
                {
                    case OperatePlaneFlags.Op1:
                    n = Matrix3.RotationZ(-System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op2:
                    n = Matrix3.RotationZ(System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op3:
                    m = Matrix3.Scale(1);
                    n = Matrix3.RotationY(System.Math.PI / 4);
                    break;
                }
                break;
                // Op5 needs no base turn, so m stays identity and only the 45° tilt is chosen.
                case OperatePlaneFlags.Op5:
                switch (obliqueFace)
                {
                    case OperatePlaneFlags.Op1:
                    n = Matrix3.RotationX(System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op2:
                    n = Matrix3.RotationX(-System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op3:
                    n = Matrix3.RotationY(-System.Math.PI / 4);
                    break;
                    case OperatePlaneFlags.Op4:
                    n = Matrix3.RotationY(System.Math.PI / 4);
                    break;
                }
                break;
                // Op6 sets neither matrix, so the ring stays in its own XY plane.
                case OperatePlaneFlags.Op6:
                break;
            }

            double depthPerCut = CommonPosUtil.GetCutDepthForTool(tool, paramStation, false, false, false);
            // Layers are rounded up. For depth 10 and depthPerCut 4, count is 3, h runs 4, 8, 12,
            // and the last h is clamped to 10. A depth of 0 gives no layers, only the two rapid
            // moves at centerPoint.
            int count = (int)System.Math.Ceiling(depth / depthPerCut);

            List<MachiningSpeedPoint> li = new List<MachiningSpeedPoint>();

            li.Add(new netG.MachiningSpeedPoint(centerPoint, SpeedType.SpeedMove));

            for (int i = 1; i <= count; i++)
            {
                double h = depthPerCut * i;
                if (h > depth)
                {
                    h = depth;
                }

                // Each layer's ring is centered on the hole axis at depth h, not straight below
                // centerPoint.
                Vector3 localCenter = centerPoint + oblique * h;
                List<MachiningSpeedPoint> li2 = new List<MachiningSpeedPoint>();
                double diaMaxWithAdd = diameter - tool.Diameter;
                double addPerRound = tool.Diameter / 2;

                List<Vector3> baseRound = CMathHelper.Circle2Polyline(diameter, Vector3.Zero);
                // The first ring is offset before any point is added, so the plain circle is never
                // cut. For diameter 20 and tool 6, diaMaxWithAdd goes 14, 8, 2, then -4. That
                // gives three rings offset 3, 6 and 9 from the circle.
                while (diaMaxWithAdd > 0.1)
                {
                    baseRound = GeoMathUtil.PoylinePtVsDoCrc(baseRound, crc_t.left, addPerRound);

                    foreach (var item in baseRound)
                    {
                        // Ring points are built around the origin, rotated, then moved to the
                        // layer center. The rotation must come before the translation.
                        li2.Add(new netG.MachiningSpeedPoint(localCenter + Matrix3.Multiply(n, Matrix3.Multiply(m, item)), SpeedType.Speed));
                    }
                    diaMaxWithAdd -= tool.Diameter;
                }

                li2.Add(new netG.MachiningSpeedPoint(localCenter, SpeedType.SpeedMove));
                // After the reverse, the layer begins with the rapid move to its center. Then it
                // runs the last-built ring first, with every ring's points in reverse order.
                li2.Reverse();
                li.AddRange(li2);
            }

            // Ends at the entry center so the tool leaves the hole along its axis.
            li.Add(new netG.MachiningSpeedPoint(centerPoint, SpeedType.SpeedMove));

            return li;
        }

        /// <summary>
        /// 自定义内斜边算法
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="diameter"></param>
        /// <param name="tool"></param>
        /// <param name="depth"></param>
        /// <param name="bottomCenterPoint"></param>
        /// <param name="centerPoint"></param>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> GetMachingPosintsCustomize(GlobalProcessParamUtil paramStation, double diameter, CTool tool, double depth, Vector3 bottomCenterPoint, Vector3 centerPoint)
        {
            Vector3 oblique = bottomCenterPoint - centerPoint;
            oblique.Normalize();

            double depthPerCut = CommonPosUtil.GetCutDepthForTool(tool, paramStation, false, false, false);
            int count = (int)System.Math.Ceiling(depth / depthPerCut);
            List<MachiningSpeedPoint> li = new List<MachiningSpeedPoint>();
            {
                li.Add(new netG.MachiningSpeedPoint(centerPoint, SpeedType.SpeedMove));
                Vector3 oldPT = centerPoint;
                Vector3 newPT = bottomCenterPoint;
                // angel is a vector taken from the entry and bottom points. The rotation below
                // maps the ring's Z axis onto it, so no face switch is needed.
                var angel = VectorRotateHelper.GetVector3FromPoints(oldPT, newPT);
                for (int i = 1; i <= count; i++)
                {
                    double h = depthPerCut * i;
                    if (h > depth)
                    {
                        h = depth;
                    }

                    Vector3 localCenter = centerPoint + oblique * h;
                    //计算旋转矩阵
                    double[,] matrix = VectorRotateHelper.CalculateRotationMatrix(new netDxf.Vector3(0, 0, 1), angel);//角度转换
                    List<MachiningSpeedPoint> li2 = new List<MachiningSpeedPoint>();
                    double diaMaxWithAdd = diameter - tool.Diameter;
                    double addPerRound = tool.Diameter / 2;

                    List<Vector3> baseRound = CMathHelper.Circle2Polyline(diameter, Vector3.Zero);
                    while (diaMaxWithAdd > 0.1)
                    {
                        baseRound = GeoMathUtil.PoylinePtVsDoCrc(baseRound, crc_t.left, addPerRound);

                        foreach (var item in baseRound)
                        {
                            // Same order as the standard path: rotate the origin-centered ring
                            // point first, then add the layer center.
                            li2.Add(new netG.MachiningSpeedPoint(localCenter + VectorRotateHelper.ApplyRotationMatrix(item, matrix), SpeedType.Speed));
                        }
                        diaMaxWithAdd -= tool.Diameter;
                    }
                    li2.Add(new netG.MachiningSpeedPoint(localCenter, SpeedType.SpeedMove));
                    li2.Reverse();
                    li.AddRange(li2);
                }

                // As in the standard path, the result starts and ends with a rapid move at
                // centerPoint.
                li.Add(new netG.MachiningSpeedPoint(centerPoint, SpeedType.SpeedMove));
            }

            return li;
        }
    }
}
