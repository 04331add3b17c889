/*
 * Runs a circular test on two axes of a motion channel to measure quadrant error, then evaluates
 * the recorded path. StartTest builds G-code from the test parameters: plane selection, optional
 * QEC settings read from the owner, then the circle. It then turns on feed collection for both
 * axes, starts the monitor writing to a fixed file under the config directory and launches the
 * program; StopTest halts motion and collection. GetCircleData later reads that same file,
 * rebuilds positions, hands them to the native algorithm, cuts one lap out of the trace and
 * reports roundness and per-quadrant error. Initialization must run before a test, because motion
 * and monitor are used without null checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ControllerApp;
using ICSharpCode.Core;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Framework;
using WorkCoor = Obledex.Phoenix.MotionControl.Core.WorkCoor;
using Runtime = Obledex.Phoenix.Framework.Runtime;

namespace NcTune
{
    public class QECAdjust_V3 : IDisposable
    {
        /// <summary>
        /// The native recorder and algorithm objects are created here, so a failure shows only as a
        /// logged warning and null fields, not as an exception from the constructor.
        /// </summary>
        public QECAdjust_V3(QEC_V3 owner)
        {
            this.owner = owner;
            codeGenerator = new QECCodeGenerator();
            feedPos = new List<double>();

            logData = new List<double[]>();
            CreateStudy();
        }

        private void CreateStudy()
        {
            try
            {
                dataNative = new DataRecorderNative();
                // The wrapper throws ArgumentNullException on a zero handle, which lands in the
                // catch below and leaves algorithmNative null while dataNative may already be set.
                algorithmNative = new QECAlgorithmNative(QECNativeMethods.C_GetQECAlgorithm());
            }
            catch
            {
                Log.Warning(ResourceService.GetString("NcTune.Base.QEC.CreateObjectFailed"));
            }
        }

        /// <summary>
        /// Must be called before StartTest, StopTest or GetCircleData, which all dereference motion
        /// and monitor directly.
        /// </summary>
        public void Initialization(Auto motion, Monitor monitor)
        {
            this.motion = motion;
            this.monitor = monitor;
        }

        #region 启动和停止测试
        public void StartTest(QECAdjustParam param, bool isSetSynParam)
        {
            // A second StartTest during a running test is ignored rather than restarting
            // collection.
            if (IsTesting)
            {
                return;
            }

            string code = string.Empty;
            // The bool result is not consulted; only an empty or whitespace code string stops the
            // test here.
            GenerateTestCode(param, isSetSynParam, ref code, ref logData);
            if (string.IsNullOrWhiteSpace(code))
            {
                Log.Warning(ResourceService.GetString("NcTune.Base.QEC.GenTestCodeFailed"));
                return;
            }

            // The same path is read back by GetQECFeedPosData, so GetCircleData sees the data of
            // the most recent collection.
            var tempFile = Path.Combine(Runtime.Instance.Setting.ConfigDir, "qecs.whadr");
            var axes = motion.Channel.Axes;
            monitor[axes[param.HorizontalIndex].Index].IsCollect = true;
            monitor[axes[param.VerticalIndex].Index].IsCollect = true;

            // GetWorkCoor is passed as a callback, so the monitor can query current work
            // coordinates keyed by axis index while collecting.
            var ret = monitor.StartCollect(GetWorkCoor, tempFile);
            if (!ret)
            {
                Log.Warning(ResourceService.GetString("NcTune.Base.QEC.BeginTestFailed"));
                return;
            }

            // Collection is already running before the program starts, so the trace covers the
            // whole motion; IsTesting is set only after both succeed.
            motion.TaskInfo.Code = code;
            motion.StartCode = true;
            IsTesting = true;
        }

        private Dictionary<int, double> GetWorkCoor()
        {
            // Assumes the work coordinate array is ordered like motion.Channel.Axes, pairing
            // position i with axes[i].Index.
            var currentPos = (motion.Channel["WorkCoor"] as WorkCoor).Current.WorkCoor;
            var axes = motion.Channel.Axes;
            Dictionary<int, double> result = new Dictionary<int, double>();
            for (int i = 0; i < axes.Length; ++i)
            {
                result.Add(axes[i].Index, currentPos[i]);
            }
            return result;
        }

        public void StopTest()
        {
            if (!IsTesting)
            {
                return;
            }

            // Both stop requests are issued without waiting, and IsTesting is cleared regardless
            // of their outcome.
            motion.Stop = true;
            monitor.StopCollect();
            IsTesting = false;
        }

        public bool IsTesting { get; private set; } 
        #endregion

        #region 获取测试的位置数据及分析后的误差

        /// <summary>
        /// Call after a test has stopped; returns null if the collected file cannot be parsed.
        /// roundNess and adjustParam.QuadrantError are written through ref.
        /// </summary>
        public Pos2D[] GetCircleData(ref QECAdjustParam adjustParam, ref double roundNess, bool isQecAdjustOn)
        {
            List<Pos2D> tempFeedPos = new List<Pos2D>();
            uint feedDataCount = 0;
            if (!GetQECFeedPosData(adjustParam, ref feedDataCount, ref tempFeedPos))
            {
                Log.Information(ResourceService.GetString("NcTune.Base.QEC.ParseFeedPosFailed"));
                return null;
            }
            // The native algorithm receives the flat feedPos list of x,y pairs filled by
            // GetQECFeedPosData; feedDataCount is the number of points, not of doubles.
            algorithmNative.SetQECFeedPos(feedPos.ToArray(),feedDataCount);

            int startIndex = 0;

            // The reference point is the bottom of the circle; with center (0,0) and radius 10 it
            // is (0,-10), and points within 5 of it count as near.
            Pos2D target = new Pos2D();
            target.LeftPos = adjustParam.Abscissa;
            target.RightPos = adjustParam.Ordinate - adjustParam.TestRadius;

            // Among near-bottom points, ones right of the bottom keep moving startIndex forward;
            // the first one at or left of it fixes startIndex and stops. If none are near,
            // startIndex stays 0.
            for (int i = startIndex; i < tempFeedPos.Count; i++)
            {
                if (GetDistance(tempFeedPos[i], target) < adjustParam.TestRadius / 2)
                {
                    if (tempFeedPos[i].LeftPos > target.LeftPos)
                    {
                        startIndex = i;
                    }
                    else
                    {
                        startIndex = i;
                        break;
                    }
                }
            }

            int endIndex = startIndex;

            // From startIndex, endIndex becomes the last near-bottom point lying right of the
            // bottom, marking where the lap returns; if none qualifies it equals startIndex.
            for (int i = endIndex; i < tempFeedPos.Count; i++)
            {
                if (tempFeedPos[i].LeftPos <= target.LeftPos || GetDistance(tempFeedPos[i], target) >= adjustParam.TestRadius / 2)
                {
                    continue;
                }

                if (tempFeedPos[i].LeftPos > target.LeftPos)
                {
                    endIndex = i;
                }
                else
                {
                    endIndex = i;
                    break;
                }
            }

            roundNess = 0.0;
            // With adjustment off, roundNess stays 0 and so falls into the radial estimate below,
            // as does a native failure in CalcuRoundness.
            if (isQecAdjustOn)
            {
                roundNess = CalcuRoundness(ref adjustParam.QuadrantError);
            }

           
            // The radial estimate uses distances to the center over indices startIndex to
            // endIndex-1; it is skipped when startIndex is 0.
            if (roundNess == 0 && startIndex>0)
            {
                Pos2D center = new Pos2D();
                center.LeftPos = adjustParam.Abscissa;
                center.RightPos = adjustParam.Ordinate ;
                
                double maxDistance = GetDistance(tempFeedPos[startIndex], center);
                double minDistance = GetDistance(tempFeedPos[startIndex], center);
                double ave = GetDistance(tempFeedPos[startIndex], center);
                for (int i = startIndex + 1; i < endIndex; i++)
                {
                    double dis = GetDistance(tempFeedPos[i], center);

                    ave += dis;                   

                    if (maxDistance < dis)
                    {
                        maxDistance = dis;
                    }
                    if (minDistance > dis)
                    {
                        minDistance = dis;
                    }
                }
                if (endIndex == startIndex)
                {
                    roundNess = 0.0;
                }
                else
                {
                    // Example: distances 10.001, 9.999, 10.000 give average 10.000, errors 0.001
                    // each, so roundNess = 0.002 * 1000 = 2.
                    ave /=(endIndex -startIndex );
                    var maxError = Math.Abs(maxDistance - ave);
                    var minError = Math.Abs(minDistance - ave); 
                    roundNess = (maxError + minError) * 1000;
                }
                
            }
            // Size is inclusive of endIndex; a short lap is only logged and is still returned.
            int size = endIndex - startIndex + 1;
            if (size <= 100)
            {
                Log.Information(ResourceService.GetString("NcTune.Base.QEC.FailToPlotErrorGraph"));
            }
            Pos2D[] data_s = new Pos2D[size];
            tempFeedPos.CopyTo(startIndex, data_s, 0, size);
            return data_s;
        }

        /// <summary>
        /// error must hold at least four entries; on either native failure all four are set to -1
        /// and 0 is returned.
        /// </summary>
        private double CalcuRoundness(ref double[] error)
        {
            QECEigenValueGroup[] eigenValues = new QECEigenValueGroup[4];

            int[] point = new int[4];
            // Unmanaged buffer sized for four QECEigenValueGroup structs, filled by GetEigenValue
            // and freed on every path below.
            IntPtr eigenValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(QECEigenValueGroup)) * 4);

            // The located area points are written into point but not read afterwards; only the
            // success flag matters here.
            if (!algorithmNative.FindQuardrantsErrorArea(point))
            {
                for (int i = 0; i < 4; i++)
                {
                    error[i] = -1;
                }
                Marshal.FreeHGlobal(eigenValue);
                Log.Error(ResourceService.GetString("NcTune.Base.QEC.NoErrorAreaFound"));
                return 0.0;
            }

            if (!algorithmNative.GetEigenValue(eigenValue))
            {
                for (int i = 0; i < 4; i++)
                {
                    error[i] = -1;
                }
                Marshal.FreeHGlobal(eigenValue);
                Log.Error(ResourceService.GetString("NcTune.Base.QEC.CalcEigenValueError"));
                return 0.0;
            }

            // Element i starts at byte offset i times the struct size; the pointer width picks
            // ToInt32 or ToInt64 to form that address.
            for (int i = 0; i < 4; i++)
            {
                if (IntPtr.Size == 4)//32bit
                {
                    IntPtr ptr = new IntPtr(eigenValue.ToInt32() + i * Marshal.SizeOf(typeof(QECEigenValueGroup)));
                    eigenValues[i] = (QECEigenValueGroup)Marshal.PtrToStructure(ptr, typeof(QECEigenValueGroup));
                }
                else//64bit
                {
                    IntPtr ptr = new IntPtr(eigenValue.ToInt64() + i * Marshal.SizeOf(typeof(QECEigenValueGroup)));
                    eigenValues[i] = (QECEigenValueGroup)Marshal.PtrToStructure(ptr, typeof(QECEigenValueGroup));
                }
            }
            Marshal.FreeHGlobal(eigenValue);
            // Each quadrant's error is its MaxErr minus MinErr; the largest of the four, scaled by
            // 1000, is the roundness.
            double max = eigenValues[0].MaxErr - eigenValues[0].MinErr;
            for (int i = 0; i < 4; i++)
            {
                var err = eigenValues[i].MaxErr - eigenValues[i].MinErr;
                error[i] = err;

                if (max < err)
                {
                    max = err;
                }
            }
            return max * 1000;
        }

        private static double GetDistance(Pos2D target, Pos2D center)
        {
            return Math.Sqrt(Math.Pow(target.LeftPos - center.LeftPos, 2) + Math.Pow(target.RightPos - center.RightPos, 2));
        }

        /// <summary>
        /// Both axes must report the same sample count, otherwise an exception is thrown instead of
        /// returning false.
        /// </summary>
        private unsafe bool GetQECFeedPosData(QECAdjustParam param, ref uint feedDataCount, ref List<Pos2D> tempFeedPos)
        {
            var tempFile = Path.Combine(Runtime.Instance.Setting.ConfigDir, "qecs.whadr");
            if (!dataNative.LoadCollectFile(tempFile))
                return false;

            int* horizonFeedData = null;
            int horizonFeedCount = 0;
            double horizonFeedRatio = 0.0;
            int* verticalFeedData = null;
            int verticalFeedCount = 0;
            double verticalFeedRatio = 0.0;

            var axes = motion.Channel.Axes;
            if (!dataNative.GetCollectData(axes[param.HorizontalIndex].Index, MON_OPTION.MON_FEED,
                ref horizonFeedData, ref horizonFeedCount, ref horizonFeedRatio))
                return false;
            if (!dataNative.GetCollectData(axes[param.VerticalIndex].Index, MON_OPTION.MON_FEED,
                ref verticalFeedData, ref verticalFeedCount, ref verticalFeedRatio))
                return false;

            if (horizonFeedCount != verticalFeedCount)
            {
                // Message text: circle data acquisition error.
                throw new Exception("循圆数据获取异常");
            }

            feedPos.Clear();
            tempFeedPos.Clear();

            var tempInitHorizonValue = *horizonFeedData;
            var tempInitVerticalValue = *verticalFeedData;

            var tempHorizonPoint = horizonFeedData;
            var tempVerticalPoint = verticalFeedData;

            // Raw feed samples are 32-bit counters that can wrap. Each step adds the int
            // difference between the new sample and the low 32 bits of the running value, so a
            // jump from int.MaxValue to int.MinValue wraps to +1 in the default unchecked context
            // and the 64-bit sum keeps counting.
            long tempHorizonValue = 1L << 40;
            long tempVerticalValue = 1L << 40;

            tempHorizonValue = tempHorizonValue | tempInitHorizonValue;
            tempVerticalValue = tempVerticalValue | tempInitVerticalValue;

            long newHorizonValue = tempHorizonValue;
            long newVerticalValue = tempVerticalValue;
            for (int i = 0; i < horizonFeedCount; i++)
            {
                int tempHorizonVlue = (int)(newHorizonValue & UInt32.MaxValue);
                newHorizonValue += *horizonFeedData - tempHorizonVlue;
                // Position is the accumulated change since the first sample times the axis ratio,
                // plus the circle center, so the first point always lands on (Abscissa, Ordinate).
                double horizonPosValue = (newHorizonValue - tempHorizonValue) * horizonFeedRatio + param.Abscissa;

                int tempvVerticalVlue = (int)(newVerticalValue & UInt32.MaxValue);
                newVerticalValue += *verticalFeedData - tempvVerticalVlue;
                double verticalPosValue = (newVerticalValue - tempVerticalValue) * verticalFeedRatio + param.Ordinate;


                feedPos.Add(horizonPosValue);
                feedPos.Add(verticalPosValue);
                tempFeedPos.Add(new Pos2D() { LeftPos = horizonPosValue, RightPos = verticalPosValue });

                horizonFeedData++;
                verticalFeedData++;
            }
            feedDataCount = (uint)horizonFeedCount;

            // The start pointers saved before the loop are freed, because horizonFeedData and
            // verticalFeedData have been advanced past the data.
            dataNative.FreeCollectData(tempHorizonPoint);
            dataNative.FreeCollectData(tempVerticalPoint);
            dataNative.UnLoadCollectFile();
            return true;
        }
        #endregion

        #region Private Methods
        private string GetCode(string code)
        {
            // Generated fragments use bare \n; converting them gives the program platform line
            // endings throughout.
            code = code.Replace("\n", Environment.NewLine);

            return code;
        }

        /// <summary>
        /// Fills code with the plane selection, optional QEC settings and circle program, and fills
        /// logData through the generator. The native study setup afterwards decides the return
        /// value but does not change code.
        /// </summary>
        private bool GenerateTestCode(QECAdjustParam param, bool isSetSynParam, ref string code, ref List<double[]> logData)
        {
            Point2D circleCenter = new Point2D()
            {
                Abscissa = param.Abscissa,
                Ordinate = param.Ordinate
            };

            codeGenerator.HorizontalAxisIndex = param.HorizontalIndex;
            codeGenerator.VerticalAxisIndex = param.VerticalIndex;

            if (!codeGenerator.GenrateCircleCode3(param.TestRadius, param.TestSpeed, circleCenter, ref code, logData, param.HorizontalIndex, param.VerticalIndex))
            {
                return false;
            }

            string planeString = GeneratePlaneAxisString(param.HorizontalIndex, param.VerticalIndex);
            if (isSetSynParam)
            {
                string synString = GenerateSynString(param);
                code = GetCode(planeString + synString + code);
            }
            else
            {
                code = GetCode(planeString + code);
            }
            //为研究代码设置一些基本值
            Point3D startPos = new Point3D()
            {
                LeftCoor = param.Abscissa,
                RightCoor = param.Ordinate,
                ThirdCoor = 0.0
            };
            StudyCondition studyCondition = new StudyCondition();
            studyCondition.TargetError.DeltaError = 1.0;
            studyCondition.TargetError.SharpError = owner.QecTargetSharpError;
            // Backlash and backlash time are passed as two zeroed entries each.
            double[] backLash = new double[2];
            double[] backLashTime = new double[2];
            // Buffer of 1000 bytes for the native study G-code; it is released on both paths and
            // its text is not copied out.
            IntPtr strCode = Marshal.AllocHGlobal(1000);
            algorithmNative.InitStudyParam(ref studyCondition.TargetError, ref startPos, backLash, backLash.Length, backLashTime, backLashTime.Length, StudyDataType.TrueCycle);
            algorithmNative.SetCurRadiusAndSpeed(param.TestRadius, param.TestSpeed);
            //生成研究代码
            if (!algorithmNative.GenerateStudyGCode(strCode, USERNAME.PHOENIX))
            {
                Marshal.FreeHGlobal(strCode);
                return false;
            }

            Marshal.FreeHGlobal(strCode);

            return true;
        }

        private string GeneratePlaneAxisString(int horizontalAxisIndex, int verticalAxisIndex)
        {
            var thirdAxis = new[] { 0, 1, 2, 3, 4, 5 };
            // The third plane axis is the lowest index 0 to 5 used by neither axis: horizontal 0
            // and vertical 1 give 2; horizontal 1 and vertical 2 give 0.
            int index = thirdAxis.FirstOrDefault(i => i != horizontalAxisIndex && i != verticalAxisIndex);
            return string.Format("%%Parser.PlaneSelect{{[0]= {0}, [1]={1}, [2] = {2}}};", horizontalAxisIndex, verticalAxisIndex, index);
        }

        private string GenerateSynString(QECAdjustParam param)
        {
            StringBuilder synString = new StringBuilder();
            // The two physical axis numbers come from the channel's axis Index, not from the
            // parameter indices.
            synString.Append(string.Format("QecCompPhyAxisNum{0}={1},", 0, motion.Channel.Axes[param.HorizontalIndex].Index)
                + string.Format("QecCompPhyAxisNum{0}={1},", 1, motion.Channel.Axes[param.VerticalIndex].Index));
            // For owner entry i, the N parameters go to slot 2i and the P parameters to slot 2i+1,
            // giving slots 0 to 3.
            for (int i = 0; i < 2; i++)
            {
                int nIndex = i * 2;
                int pIndex = i * 2 + 1;

                synString.Append(string.Format("Delay{0}={1},", nIndex, owner[i].NDelay)
                    + string.Format("RiseType{0}={1},", nIndex, owner[i].NRiseType)
                    + string.Format("RiseTime{0}={1},", nIndex, owner[i].NRiseTime)
                    + string.Format("KeepTime{0}={1},", nIndex, owner[i].NKeepTime)
                    + string.Format("CompValue{0}={1},", nIndex, owner[i].NCompValue)
                    + string.Format("AttenuationCoeff{0}={1},", nIndex, owner[i].NAttenuationCoeff)
                    + string.Format("AttenuationTConst{0}={1},", nIndex, owner[i].NAttenuationTConst));

                synString.Append(string.Format("Delay{0}={1},", pIndex, owner[i].PDelay)
                    + string.Format("RiseType{0}={1},", pIndex, owner[i].PRiseType)
                    + string.Format("RiseTime{0}={1},", pIndex, owner[i].PRiseTime)
                    + string.Format("KeepTime{0}={1},", pIndex, owner[i].PKeepTime)
                    + string.Format("CompValue{0}={1},", pIndex, owner[i].PCompValue)
                    + string.Format("AttenuationCoeff{0}={1},", pIndex, owner[i].PAttenuationCoeff)
                    + string.Format("AttenuationTConst{0}={1},", pIndex, owner[i].PAttenuationTConst));
            }
            // Produces a leading newline and a single UpdateSetting statement; the settings list
            // keeps its trailing comma inside the braces.
            return string.Format("\n%%Parser.UpdateSetting{{QEC={{UseStudyFileData={0},{1}}}}};",
                owner.UseStudyFileData, synString);
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Only an explicit Dispose releases the algorithm wrapper; the finalizer path just marks
        /// the object disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    this.dataNative = null;
                    this.algorithmNative?.Dispose();
                    this.algorithmNative = null;
                }
                _isDisposed = true;
            }
        }

        ~QECAdjust_V3()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Private Fields
        private int horizontalAxisIndex;
        private int verticalAxisIndex = 1;
        private const int QUARDRANTS = 4;

        private QECCodeGenerator codeGenerator;
        private DataRecorderNative dataNative;
        private QECAlgorithmNative algorithmNative;
        private QEC_V3 owner;

        private Auto motion;
        private Monitor monitor;

        private List<double[]> logData;

        private bool _isDisposed;
        /// <summary>
        /// Flat list alternating horizontal and vertical positions, rebuilt on each
        /// GetQECFeedPosData call and passed to the native algorithm.
        /// </summary>
        List<double> feedPos;
        #endregion
    }
}
