using System;
using System.Collections.Generic;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 数学公式计算
    /// </summary> 
    public static class CMathHelper
    {
        /// <summary>
        /// 计算两点之前的两点距离
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static double TwoPointDist(CMPoint pt1, CMPoint pt2)
        {
            return Math.Sqrt((pt1.x - pt2.x) * (pt1.x - pt2.x) + (pt1.y - pt2.y) * (pt1.y - pt2.y));
        }
        /// <summary>
        /// 判断两点是否相等
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static bool EqualPoint(CMPoint pt1, CMPoint pt2)
        {
            return Math.Abs(pt1.x - pt2.x) < 1e-6 && Math.Abs(pt1.y - pt2.y) < 1e-6;
        }
        /// <summary>
        /// 求点与线段两端的叉乘
        /// </summary>
        /// <param name="spt"></param>
        /// <param name="ept"></param>
        /// <param name="opt"></param>
        /// <returns></returns>
        public static double CrossProduct(CMPoint spt, CMPoint ept, CMPoint opt)
        {
            return (spt.x - opt.x) * (ept.y - opt.y) - (ept.x - opt.x) * (spt.y - opt.y);
        }
        /// <summary>
        /// 求点与线段两端的点积
        /// </summary>
        /// <param name="spt"></param>
        /// <param name="ept"></param>
        /// <param name="opt"></param>
        /// <returns></returns>
        public static double DotProduct(CMPoint spt, CMPoint ept, CMPoint opt)
        {
            return (spt.x - opt.x) * (ept.x - opt.x) + (spt.y - opt.y) * (ept.y - opt.y);
        }
        /// <summary>
        /// 判断指定点是否为线段端点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static bool PointOnLine(CMLine line, CMPoint pt)
        {
            // On the segment: no turn from the start to the point and the end, and the point not
            // beyond either end.
            return Math.Abs(CrossProduct(line.StartPoint, line.EndPoint, pt)) < 1e-6
                && DotProduct(line.StartPoint, line.EndPoint, pt) <= 1e-6;
        }
        /// <summary>
        /// 点pt 以 opt为中心，旋转 alpha 角度后的坐标
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="alpha"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static CMPoint PointRotate(CMPoint opt, double alpha, CMPoint pt)
        {
            return null;
        }
        /// <summary>
        /// 求得以点v为顶点，到v-p1直线与到v-p2的直线的夹角
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="spt"></param>
        /// <param name="ept"></param>
        /// <returns></returns>
        public static double Angle(CMPoint opt, CMPoint spt, CMPoint ept)
        {
            return 0;
        }
        /// <summary>
        /// 判断点pt相对于直线line的位置：pt在line左侧，返回正值，
        /// 否则返回负数，可用于判断多边形顶点的方向
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double PointToLineRelation(CMPoint pt, CMLine line)
        {
            return 0;
        }
        /// <summary>
        /// 计算点到直线的垂足
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static CMPoint PerpendicularPtToLine(CMPoint pt, CMLine line)
        {
            return null;
        }

        /// <summary>
        ///pt到线段的最短距离，并返回临近的端点，保存在 outPt 中，
        ///若在线段外侧，返回临近端点到pt的距离；若在线段内部，返回pt到线段的实际距离
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="line"></param>
        /// <param name="outPt"></param>
        /// <returns></returns>
        public static double PtToLineSegDist(CMPoint pt, CMLine line, ref CMPoint outPt)
        {
            return 0;
        }
        /// <summary>
        /// 返回点pt到直线line的距离
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double PtToLineDist(CMPoint pt, CMLine line)
        {
            return 0;
        }

        /// <summary>
        /// pt到点集pts的最小距离，当点集中有刀口线上下线同点的情形时，取两者的较小值，
        /// 并返回期角点，保存于 outPt
        /// </summary>
        /// <param name="pts"></param>
        /// <param name="pt"></param>
        /// <param name="outpt"></param>
        /// <returns></returns>
        public static double PtToPointSet(List<CMPoint> pts, CMPoint pt, ref CMPoint outpt)
        {
            return 0;
        }
        /// <summary>
        /// This overload takes no ref output point and returns an int rather than a double. The
        /// compiler picks it whenever no third argument is passed.
        /// </summary>
        public static int PtToPointSet(List<CMPoint> pts, CMPoint pt)
        {
            return 0;
        }
        /// <summary>
        /// 判断一个圆是否处于一个多边形内部
        /// </summary>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static bool CircleInsidePolygon(CMPoint center, double radius, List<CMPoint> polygon)
        {
            return true;
        }
        /// <summary>
        /// 求线段line1 到 线段line2 的夹角的余弦
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static double Cosine(CMLine line1, CMLine line2)
        {
            return 0;
        }
        /// <summary>
        /// 求线段line1 到 线段line2 的夹角
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static double LineAngle(CMLine line1, CMLine line2)
        {
            return 0;
        }

        /// <summary>
        /// 判断两线段是否相交(不包含端点)
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool LineIsIntersect(CMLine line1, CMLine line2)
        {
            return true;
        }
        /// <summary>
        /// 判断线段是否相交(不包含端点)
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool LineIntersectA(CMLine line1, CMLine line2)
        {
            return true;
        }
        /// <summary>
        /// 判断线段与线段是否相交,且不在线段端点处相交
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool LineIntersectl(CMLine line1, CMLine line2)
        {
            return true;
        }
        /// <summary>
        /// 返回两个点的线段
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static netMapModel.CLine MakeLine(CMPoint pt1, CMPoint pt2)
        {
            return null;
        }
        /// <summary>
        /// 求线段的斜率
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double GetLineSlope(netMapModel.CLine line)
        {

            return 0;
        }

        /// <summary>
        /// Takes a CLine, like GetLineSlope and MakeLine, not a CMLine. The two line types are
        /// separate, and each helper accepts only the one in its signature.
        /// </summary>
        public static double GetLineAlpha(netMapModel.CLine line)
        {
            return 0;
        }

        /// <summary>
        /// 求pt关于line的对称点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static CMPoint GetLineSymmetryPoint(netMapModel.CLine line, CMPoint pt)
        {
            return null;
        }

        /// <summary>
        /// 求两直线的交点
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static bool LineIntersect(netMapModel.CLine line1, netMapModel.CLine line2, ref CMPoint pt)
        {
            return true;
        }

        /// <summary>
        /// 求两线段的交点
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="inter"></param>
        /// <returns></returns>
        public static bool LineIntersect(CMLine line1, CMLine line2, ref CMPoint inter)
        {
            return true;
        }

        /// <summary>
        /// 判断一个简单多边形的顶点是否按顺时针方向排列
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static bool IsSimplePolygon(List<CMPoint> polygon)
        {
            return true;
        }
        /// <summary>
        /// bc is passed by ref, so the method may replace the caller's list, not just fill it.
        /// </summary>
        public static void CheckConvex(List<CMPoint> polygon, ref List<byte> bc)
        {

        }
        /// <summary>
        /// 判断一个凸多边形的顶点是否按顺时针方向排列
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static bool IsConvexPolygon(List<CMPoint> polygon)
        {
            return true;
        }

        /// <summary>
        /// 判断顺时针方向排列的多边形是否按逆时针方向排列
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static bool IsPolygonConterclockWize(List<CMPoint> polygon)
        {
            return true;
        }

        /// <summary>
        /// 判断点相对于凸多边形的位置：0：点在多边形外部，1：点在多边形内部，2：点在多边形边界上
        /// falg为允许出错的距离系数
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static int PointInsidePolygon(List<CMPoint> polygon, CMPoint pt)
        {
            return 0;
        }
        /// <summary>
        /// 判断一个点相对于凸包的位置
        /// 一个顺时针凸包，判断法则是：
        /// 如果点在所有线段的同一侧，返回true
        /// 反之返回false
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static bool PointInsideConvexPolygon(List<CMPoint> polygon, CMPoint pt)
        {
            return true;
        }

        /// <summary>
        /// Overload with two points. The three-point Angle above takes opt as the vertex first, so
        /// argument count and order decide the meaning.
        /// </summary>
        public static double Angle(CMPoint p1, CMPoint p2)
        {
            return 0;
        }
        /// <summary>
        /// Takes three points in p, q, r order. Swapping arguments changes the call, so callers
        /// must keep this order.
        /// </summary>
        public static int Orientation(CMPoint p, CMPoint q, CMPoint r)
        {
            return 0;
        }
        /// <summary>
        /// 快速凸包算法
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static List<CMPoint> GrahamScan(List<CMPoint> points)
        {
            return null;
        }

        /// <summary>
        /// 求点集的凸包
        /// </summary>
        /// <param name="inpts"></param>
        /// <param name="outpts"></param>
        /// <param name="n"></param>
        /// <param name="len"></param>
        public static void ConvexClosure(List<CMPoint> inpts, List<CMPoint> outpts, int n, ref int len)
        {

        }

        /// <summary>
        /// 判断线段是否处于多边形内部，允许在出错系数内
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool LinesegInsidePolygon(List<CMPoint> polygon, CMLine line)
        {
            return true;
        }

        /// <summary>
        /// The ref accumulators are updated in place, so callers must initialise them before the
        /// first call.
        /// </summary>
        public static void AddPosPart(double x, double y, double w, ref double xtr, ref double ytr, ref double wtr)
        {

        }
        public static void AddNegPart(double x, double y, double w, ref double xtl, ref double ytl, ref double wtl)
        {

        }
        /// <summary>
        /// Takes both right-side and left-side accumulator triples. Pass the same variables on
        /// every call so the totals build up.
        /// </summary>
        public static void AddRegion(double x1, double y1, double x2, double y2, ref double xtr, ref double ytr, ref double wtr, ref double xtl, ref double ytl, ref double wtl)
        {

        }

        /// <summary>
        /// 计算一个简单多边形的形心
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static CMPoint GetSimplePolygonGravityCenter(List<CMPoint> polygon)
        {
            return null;
        }

        /// <summary>
        /// 计算一个凸多边形的形心
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static CMPoint GetConvexPolygonGravityCenter(List<CMPoint> polygon)
        {
            return null;
        }

        /// <summary>
        /// 获取简单多边形中的任一点
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static CMPoint GetPointInsideSimplePolygon(List<CMPoint> polygon)
        {
            return null;
        }
        /// <summary>
        /// 计算点到简单多边形du的切线
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static void PointTangentPolygon(List<CMPoint> polygon, CMPoint pt, ref CMPoint rpt, ref CMPoint lpt)
        {

        }
        public static bool IsPolygonCoreExist(List<CMPoint> polygon, ref CMPoint pt)
        {
            return true;
        }
        /// <summary>
        /// 点是否在圆内
        /// </summary>
        /// <param name="center"></param>
        /// <param name="r"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static bool PointInsideCircle(CMPoint center, double r, CMPoint pt)
        {
            return true;
        }
        /// <summary>
        ///  求共圆的三点内切圆，要求三点没有共线且没有完全重合
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static bool CoCircle(CMPoint p1, CMPoint p2, CMPoint p3, ref CMPoint center, ref double r)
        {
            return true;
        }
        /// <summary>
        /// 求矩形第四个点到坐标原点的距离，其他三个点依次输入
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static CMPoint GetRect4thPoint(CMPoint a, CMPoint b, CMPoint c)
        {
            return null;
        }
        /// <summary>
        /// 计算两个圆之间的相对位置
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="r1"></param>
        /// <param name="p2"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static int CircleRelation(CMPoint p1, double r1, CMPoint p2, double r2)
        {
            return 0;
        }
        /// <summary>
        /// 圆是否处于矩形内，暂时仅处理矩形与坐标轴平行的情形
        /// </summary>
        /// <param name="pc"></param>
        /// <param name="r"></param>
        /// <param name="pr1"></param>
        /// <param name="pr2"></param>
        /// <param name="pr3"></param>
        /// <param name="pr4"></param>
        /// <returns></returns>
        public static bool CircleRecRelation(CMPoint pc, double r, CMPoint pr1, CMPoint pr2,
            CMPoint pr3, CMPoint pr4)
        {
            return true;
        }
        /// <summary>
        /// 计算点(x,y,z)到平面Ax+By+Cz+D=0的距离:
        /// distance = (Ax+By+Cz+D) / Math.Sqrt(A*A+B*B+C*C);
        /// (当Math.Sqrt(A*A+B*B+C*C)=0，即A=B=C=0时，该公式无意义，即平面Ax+By+Cz+D=0为一个过原点及坐标无穷大点的平面！)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static double PointToPlaneDist(double x, double y, double z,
            double a, double b, double c, double d)
        {
            return 0;
        }
        /// <summary>
        /// 判断两点是否同侧
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool SameLineSide(CMPoint p1, CMPoint p2, netMapModel.CLine line)
        {
            return true;
        }
        /// <summary>
        /// 已知直线1和直线2的方程，且直线2的方程中未知数x,y的系数都是非负数时，直线1关于直线2的反射直线的方程。
        /// </summary>
        /// <param name="a1"></param>
        /// <param name="b1"></param>
        /// <param name="c1"></param>
        /// <param name="a2"></param>
        /// <param name="b2"></param>
        /// <param name="c2"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        public static void LineReflect(double a1, double b1, double c1, double a2, double b2, double c2, ref double a, ref double b, ref double c)
        {

        }
        /// <summary>
        /// 矩形2是否处于矩形1的内部
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <param name="D"></param>
        /// <returns></returns>
        public static bool Rect2InRect1(double A, double B, double C, double D)
        {
            return true;
        }
        /// <summary>
        /// 求两相交圆的交点坐标
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="r1"></param>
        /// <param name="p2"></param>
        /// <param name="r2"></param>
        /// <param name="rp1"></param>
        /// <param name="rp2"></param>
        public static void CircleIntersectPoints(CMPoint p1, double r1, CMPoint p2, double r2,
		ref CMPoint rp1, ref CMPoint rp2)
        {
        }

        
        /// <summary>
        /// 交换两个数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static void Swap<T>(ref T a, ref T b)
        {
        }
        /// <summary>
        /// 求两相交圆的相交面积
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="r1"></param>
        /// <param name="p2"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static double CircleIntersectArea(CMPoint p1, double r1, CMPoint p2, double r2)
        {
			return 0;
        }

        /// <summary>
        /// 判断圆与直线的状态，结果保存在rp1, rp2, 当圆心距不等于半径的情形下，如果圆与直线不相交，则返回不相交；
        /// 如果相交，返回相交；返回值：0代表不相交，1代表相交
        /// </summary>
        /// <param name="p"></param>
        /// <param name="r"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="rp1"></param>
        /// <param name="rp2"></param>
        /// <returns></returns>
        public static int CircleLinePoints(CMPoint p, double r, double a, double b, double c,
            ref CMPoint rp1, ref CMPoint rp2)
        {
            return 0;
        }

        /// <summary>
        /// 求三点的内切圆
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="rp"></param>
        /// <param name="r"></param>
        public static void GetIncircle(CMPoint p1, CMPoint p2, CMPoint p3, ref CMPoint rp, ref double r)
        {

        }
        /// <summary>
        /// 求点p到直线sp的垂线，垂足为rp1(交于直线之上),另一个点为rp2
        /// </summary>
        /// <param name="p"></param>
        /// <param name="r"></param>
        /// <param name="sp"></param>
        /// <param name="rp1"></param>
        /// <param name="rp2"></param>
        public static void CircleCutPoints(CMPoint p, double r, CMPoint sp, ref CMPoint rp1, ref CMPoint rp2)
        {

        }
        /// <summary>
        /// 判断直线l2是否在直线l1外，且可通过无边平移得到
        /// 平面内两条直线是无限延伸的直线，有三种关系：1，重合；2，平行；3，相交。
        /// 对2判断是否为无边平移的情形，对3判断是否在1外指时针移动的情形。
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <returns></returns>
        public static int LineRotationStatus(CMLine l1, CMLine l2)
        {
            return 0;
        }

        /// <summary>
        /// 极角排序比较器
        /// </summary>
        public class PolarAngleComparer
        {
            /// <summary>
            /// The reference point is fixed at construction. Use a new instance for each reference
            /// point.
            /// </summary>
            public PolarAngleComparer(CMPoint referencePoint)
            {

            }

            public int Compare(CMPoint p1, CMPoint p2)
            {
                return 0;
            }
        }
    }
}
