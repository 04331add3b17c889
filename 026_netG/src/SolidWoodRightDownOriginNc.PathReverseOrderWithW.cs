/*
 * Emits the moves of a closed path in reverse point order, appending them to the shared G-code
 * builder while passing the line counter and current X/Y through each call. A feed value is chosen
 * per point. Slow-layer boundaries from GetSlowLayerIndexes take precedence. After them, the first
 * emitted point gets the plate-approaching speed and the second gets the G01 speed. Every other
 * point goes through LineToXYWithW, which takes no speed argument.
 */
using System.Collections.Generic;
using System.Text;
using netDxf.Entities;
using netDxf;
using netModel.Model;
using netDxf.Tables;
namespace netG
{
    /// <summary>
    /// 实木机：原点在右下角
    /// </summary>
    public partial class SolidWoodRightDownOriginNc
    {
        /// <summary>
        /// 逆序生成路径（作用于闭合图形）
        /// </summary>
        /// <param name="processParams"></param>
        /// <param name="pathPoints"></param>
        /// <param name="stringBuilder"></param>
        /// <param name="iNo"></param>
        /// <param name="curX"></param>
        /// <param name="curY"></param>
        private void GenPathReverseOrderWithW(Dictionary<string, dynamic> processParams, List<Vector3> pathPoints
            , ref StringBuilder stringBuilder, ref int iNo, ref double curX, ref double curY)
        {
            // Keys and values are read as one-based point positions, since the loop compares each
            // of them minus one with the zero-based index.
            Dictionary<int, int> slowLayerIndexDic = GetSlowLayerIndexes(processParams, pathPoints);

            // The loop starts at the last point, so that point is the first move written.
            for (int i = pathPoints.Count - 1; i >= 0; i--)
            {
                // A value of 0 means no boundary. Every dictionary entry is checked and a later
                // match overwrites an earlier one; for example, i=4 matching Value 5 of one entry
                // and Key 5 of a later entry ends as 2.
                int speedType = 0;
                foreach (var item in slowLayerIndexDic)
                {
                    if (i == item.Value - 1)
                    {
                        speedType = 1;
                    }
                    else if (i == item.Key - 1)
                    {
                        speedType = 2;
                    }
                }
                // The boundary checks come before the position checks, so a boundary on the last
                // point takes the slow-layer or G01 speed instead of the approaching speed.
                if (speedType == 1)
                {
                    LineToXYFWithW(processParams, pathPoints[i].X, pathPoints[i].Y
                       , processParams["SlowLayerSpeed"], ref stringBuilder
                       , ref iNo, ref curX, ref curY);
                }
                else if (speedType == 2)
                {
                    LineToXYFWithW(processParams, pathPoints[i].X, pathPoints[i].Y
                        , processParams["G01Speed"], ref stringBuilder
                        , ref iNo, ref curX, ref curY);
                }
                else if (i == pathPoints.Count - 1)//到最后一个点
                {
                    LineToXYFWithW(processParams, pathPoints[i].X, pathPoints[i].Y
                         , processParams["PlateApproachingSpeed"], ref stringBuilder
                         , ref iNo, ref curX, ref curY);
                }
                else if (i == pathPoints.Count - 2)//到最后第2个点
                {
                    LineToXYFWithW(processParams, pathPoints[i].X, pathPoints[i].Y
                        , processParams["G01Speed"], ref stringBuilder
                        , ref iNo, ref curX, ref curY);
                }
                else
                {
                    LineToXYWithW(processParams, pathPoints[i].X, pathPoints[i].Y
                        , ref stringBuilder, ref iNo, ref curX, ref curY);
                }

            }
        }

        /// <summary>
        /// Public field with default "X", so callers can assign another axis letter.
        /// </summary>
        public string AxisNameX = "X";

        public string AxisNameV = "V";

    }
}
