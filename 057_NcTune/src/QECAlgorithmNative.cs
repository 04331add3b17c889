/*
 * Wraps one native QEC algorithm handle and forwards each call to the matching QECNativeMethods
 * function with that handle as first argument. The handle is fixed at construction, which rejects
 * IntPtr.Zero, and every method relies on it staying valid. Arrays, counts and IntPtr buffers are
 * passed through unchanged, so callers own and size any unmanaged memory, such as the eigenvalue
 * and code buffers. Dispose only clears the stored field and makes no native call.
 */
using System;

namespace NcTune
{
    public class QECAlgorithmNative: IDisposable
    {
        public QECAlgorithmNative(IntPtr intPtr)
        {
            if (intPtr == IntPtr.Zero)
            {
                throw new ArgumentNullException("intPtr");
            }

            handle = intPtr;
        }

        public void SetControlCycle(double cycle)
        {
            QECNativeMethods.C_SetT(handle, cycle);
        }
        public void SetStudyAlgorithmType(int type)
        {
            QECNativeMethods.C_SetStudyAlgorichmType(handle, type);
        }
        public void SetSelfLearningTime(int times)
        {
            QECNativeMethods.C_SetQECSelfLearningTime(handle, times);
        }
        public void SetSelfLearningRatio(double ratio)
        {
            QECNativeMethods.C_SetQECSelfLearningRatio(handle, ratio);
        }
        /// <summary>
        /// Unsafe because startPos is a raw pointer; the caller must keep the Point3D pinned or on
        /// the stack for the call.
        /// </summary>
        public unsafe bool GenerateFrameGCode(double maxRadius,	double speed,	Point3D* startPos,	bool isSingleAxis,	IntPtr codePtr,	USERNAME userName)
        {
            return QECNativeMethods.C_GenerateFrameGCode(handle, maxRadius, speed, startPos, isSingleAxis, codePtr, userName);
        }

        /// <summary>
        /// The two sizes are passed separately from the arrays, so callers must keep each size
        /// equal to its array length.
        /// </summary>
        public void InitStudyParam(ref TargetError targetError, ref Point3D startPos, double[] backLash, int backLashSize, double[] bcakLashTime, int backLashTimeSize, StudyDataType type)
        {
            QECNativeMethods.C_InitStudyParam(handle, ref targetError, ref startPos, backLash, backLashSize, bcakLashTime, backLashTimeSize, type);
        }

        public double CalcuArcLimitSpeed(double radius, double refArcSpeed)
        {
            return QECNativeMethods.C_CaluArcLimitSpeed(handle, radius, refArcSpeed);
        }

        public bool SetCurRadiusAndSpeed(double radius, double speed)
        {
            return QECNativeMethods.C_SetCurStudyRadiusAndSpeed(handle, radius, speed);
        }

        public void ResetQECAdjustFlag()
        {
            QECNativeMethods.C_ResetQECAdjustFlag(handle);
        }

        public bool GenerateStudyGCode(IntPtr strCode, USERNAME userName)
        {
            return QECNativeMethods.C_GenerateStudyGCode(handle, strCode, userName);
        }

        public void InitMainAndCurStep()
        {
            QECNativeMethods.C_InitMainAndCurStep(handle);
        }

        public int GetCurEigenValue(IntPtr eigenValue)
        {
            return QECNativeMethods.C_GetCurEigenValue(handle, eigenValue);
        }

        public CollectDataType GetCollectDataType()
        {
            return QECNativeMethods.C_GetCollectDataType(handle);
        }

        public void SetCollectDataType(CollectDataType collectDataType)
        {
            QECNativeMethods.C_SetCollectDataType(handle,collectDataType);
        }
        public bool GetFindCompensateArea()
        {
            return QECNativeMethods.C_GetFindCompensateArea(handle);
        }

        public bool AdjustSpdFeedParam(IntPtr qecParamGroup, ref bool isAllAdjustOk, double[] cSpdData, uint cSpdCount, double[] fSpdData, uint fSpdCount)
        {
            return QECNativeMethods.C_AdjustSpdFeedParam(handle, qecParamGroup, ref isAllAdjustOk, cSpdData, cSpdCount, fSpdData, fSpdCount);
        }

        /// <summary>
        /// feedPos holds x,y pairs, so feedPosCount is the number of points and the array length is
        /// twice that.
        /// </summary>
        public bool SetQECFeedPos(double[] feedPos, uint feedPosCount)
        {
            return QECNativeMethods.C_SetQECFeedPos(handle, feedPos, feedPosCount);
        }

        public bool SetQECSendPos(double[] sendPos, uint sendPosCount)
        {
            return QECNativeMethods.C_SetQECSendPos(handle, sendPos, sendPosCount);
        }

        /// <summary>
        /// eigenValue must point to memory large enough for the groups the native side writes; the
        /// adjuster allocates four.
        /// </summary>
        public bool GetEigenValue(IntPtr eigenValue)
        {
            return QECNativeMethods.C_GetEigenValue(handle, eigenValue);
        }

        /// <summary>
        /// areaPoint is written by the native side; the adjuster passes four entries.
        /// </summary>
        public bool FindQuardrantsErrorArea(int[] areaPoint)
        {
            return QECNativeMethods.C_FindQuardrantsErrorArea(handle, areaPoint);
        }

        public int GetCurStepTimes()
        {
            return QECNativeMethods.C_GetCurStepTimes(handle);
        }

        #region IDisposable Support
        /// <summary>
        /// After this, handle is IntPtr.Zero, and any later call passes that zero handle to the
        /// native function.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (handle != IntPtr.Zero)
                {
                    handle = IntPtr.Zero;
                }

                disposedValue = true;
            }
        }

        ~QECAlgorithmNative()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        private bool disposedValue = false;
        private IntPtr handle = IntPtr.Zero;
    }
}
