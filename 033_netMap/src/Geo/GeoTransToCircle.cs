using System.Collections.Generic;
using netDxf;
 

namespace netMap.Geo
{
	/// <summary>
	/// 图形化成圆
	/// </summary>
	public class GeoTransToCircle
	{
		/// <summary>
		/// 判断x,y是否同阶相等。
		/// </summary>
		/// <param name="x">源比较值</param>
		/// <param name="y">目标比较值</param>
		/// <returns>是否同阶相等</returns>
		bool DOUBLE_EQU( double x, double y)
		{
			return true;
		}
		/// <summary>
		/// 设定一个专门用来判断0的函数
		/// </summary>
		/// <param name="x">源比较值</param>
		/// <returns></returns>
		bool DOUBLE_EQU_ZERO( double x)
		{
			return true;
		}
		/// <summary>
		/// 限制数字在上下限之间
		/// </summary>
		/// <param name="x">源数字</param>
		/// <param name="_low">下限</param>
		/// <param name="_up">上限</param>
		void __CUT(ref double x,double _low,double _up)
		{
		}
		/// <summary>
		/// 高效判断数字是否在范围内
		/// </summary>
		/// <param name="x">源数字</param>
		/// <param name="low">下界</param>
		/// <param name="high">上界</param>
		/// <returns>true or false</returns>
		bool IsInRange(double x,double low,double high)
		{
			return true;
		}
		/// <summary>
		/// 判断是否在角度范围内
		/// </summary>
		/// <param name="angle">角度</param>
		/// <param name="startAngle">开始角度</param>
		/// <param name="centralAngle">弧度</param>
		/// <returns></returns>
		bool IsAngleInRange(double angle,double startAngle,double centralAngle)
		{
			return true;
		}

		/// <summary>
		/// 能否容差允许
		/// </summary>
		/// <param name="length1">参考长度1</param>
		/// <param name="length2">参考长度2</param>
		/// <param name="toleranceRatio">容差系数</param>
		/// <param name="transError">转换误差</param>
		/// <returns>true or false</returns>
		bool IsRectFitTolerance(double length1,double length2,double toleranceRatio,double transError)
		{
			return true;
		}
		bool IsFitTolerance(double length1,double length2,double toleranceRatio,double transError)
		{
			return true;
		}
		bool IsCadPolyLine(CFeature feature)
		{
			return true;
		}
		bool IsSameDot(Vector3 pt1,Vector3 pt2,double tolerance)
		{
			return true;
		}
		bool DisOfPntToLine(Vector3 start,Vector3 end,Vector3 point,ref double minLength,ref double maxLength)
		{
			return true;
		}
		bool DisOfPntToArc(Vector3 start,Vector3 end,double nBulge,Vector3 ptPoint_,ref double nMinLength_,ref double nMaxLength_)
		{
			return true;
		}
		int LineIntersectCircle(Vector3 linePos_,Vector3 LineDir_,Vector3 ptCenter_,double nRadius_,ref Vector3 ptInterA_,ref Vector3 ptInterB_)
		{
			return 0;
		}
		double GetPrjLength(Vector3 linePos_,Vector3 lineDir_,Vector3 ptRef)
		{
			return 0;
		}
		bool IsParallel(Vector3 DirPre_,Vector3 DirNext_)
		{
			return true;
		}
		Vector3 CalcProjectPos(Vector3 linePos_,Vector3 lineDir_,Vector3 ptRef)
		{
			return default(Vector3);
		}
		bool IsPointInArc(Vector3 point_,Vector3 ptCenter_,double nRadius_,double nStartAngle_,double nCentralAngle_)
		{
			return true;
		}
		bool SolveArc(Vector3 ptStart_,Vector3 ptEnd_,double nBulge_,ref double pnCenterX_,ref double pnCenterY_,ref double pnRadius_,ref double pnStartAngle_,ref double pnSweptAngle_)
		{
			return true;
		}
		double GetNormalAngle(Vector3 ptX_)
		{
			return 0;
		}
		void NormalAngle(ref double nAngle_)
		{
		}

		// 多段线的面积求法
		double GetPolylineArea(CFeature feature)
		{
			return 0;
		}
		double GetLineArea(Vector3 ptStart_,Vector3 ptEnd_)
		{
			return 0;
		}
		double GetArcArea(Vector3 ptStart_,Vector3 ptEnd_,double nBulge_)
		{
			return 0;
		}
		/// <summary>
		/// 从弦长和矢高得到弧线和弦线围成的面积
		/// </summary>
		/// <param name="nChordLength_">chord 弦长</param>
		/// <param name="nBulge_">bulge 矢高，弦的中心到弧的间距</param>
		/// <returns>计算的弧段与弦段围成的弓形面积</returns>
		double GetArchArea(double nChordLength_,double nBulge_)
		{
			return 0;
		}

		/// <summary>
		/// Both out parameters must be assigned on every return path, so any early exit added here
		/// must set the centre and radius first.
		/// </summary>
		bool TranslateToCircle(CFeature feature,double nToleranceRatio_,double nTransError_,out Vector3 ptCenter_,out double nRadius_)
		{
			ptCenter_ = default(Vector3);
			nRadius_ = 0;
			return true;
		}
		double D2GetNormalAngle(Vector3 ptX_)
		{
			return 0;
		}
		double D2GetPointToLineDistance(Vector3 ptPoint_,Vector3 ptLineStart_,Vector3 ptLineEnd_)
		{
			return 0;
		}

		/**
	 * pCollectCad_ 一次度量的曲线集合
	 * pnToleranceRatio_ 转换为圆的容差系数
	 * pnTransError_ !!! 经线段化后的转换数据误差系数
	 **/
		public void Translate(List<CFeature> plistCollectCad_,double ToleranceRatio_,double TransError_,ref List<CFeature> plistCircles_)
		{
		}

	}


}
