using System;
using System.IO;
using ControllerApp;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;

namespace NcTune
{
    /// <summary>
    /// The quadrant error compensation (QEC V3) of one channel: the learning (Study) and the circle test
    /// (Adjust), their settings, the learnt data files and the compensation values per plane axis (index 0
    /// horizontal, 1 vertical) with N (negative) and P (positive) direction values. It is the channel's
    /// "QEC_V3" component.
    /// </summary>
    public class QEC_V3 : IDisposable
    {
        private readonly QECAxisParam[] axisParams = { new QECAxisParam(), new QECAxisParam() };

        public QEC_V3(Channel channel, Auto auto, Monitor monitor)
        {
            Channel = channel;
            QecDataPath = Path.Combine(Runtime.Instance.Setting.ConfigDir, string.Format("QECS_{0}.dat", channel.Name));
            ErrorDataPath = Path.Combine(Runtime.Instance.Setting.ConfigDir, string.Format("QECSError_{0}.dat", channel.Name));
            QecStudyMaxTimes = 10;
            QecStudyCompValueRatio = 0.1;
            QecTargetSharpError = 0.005;
            Study = new QECStudy_V3(this);
            Study.Initialization(auto, monitor);
            Adjust = new QECAdjust_V3(this);
            Adjust.Initialization(auto, monitor);
            channel["QEC_V3"] = this;
        }

        public Channel Channel { get; private set; }

        public QECStudy_V3 Study { get; private set; }

        public QECAdjust_V3 Adjust { get; private set; }

        /// <summary>Compensation on: the learnt values are sent with the programs.</summary>
        public bool Enabled { get; set; }

        /// <summary>The learnt parameter groups: QECS_&lt;channel&gt;.dat.</summary>
        public string QecDataPath { get; set; }

        /// <summary>The learnt quadrant errors: QECSError_&lt;channel&gt;.dat.</summary>
        public string ErrorDataPath { get; set; }

        public int QecStudyMaxTimes { get; set; }

        public double QecStudyCompValueRatio { get; set; }

        public double QecTargetSharpError { get; set; }

        /// <summary>1: the controller takes the compensation from the learnt file data, 0: from the values sent.</summary>
        public int UseStudyFileData { get; set; }

        public QECAxisParam this[int axis]
        {
            get { return axisParams[axis]; }
        }

        public void Dispose()
        {
            Study.Dispose();
            Adjust.Dispose();
        }
    }

    /// <summary>The compensation values of one plane axis, N for the negative and P for the positive direction.</summary>
    public class QECAxisParam
    {
        public int NDelay { get; set; }
        public int NRiseType { get; set; }
        public int NRiseTime { get; set; }
        public int NKeepTime { get; set; }
        public double NCompValue { get; set; }
        public double NAttenuationCoeff { get; set; }
        public double NAttenuationTConst { get; set; }
        public int PDelay { get; set; }
        public int PRiseType { get; set; }
        public int PRiseTime { get; set; }
        public int PKeepTime { get; set; }
        public double PCompValue { get; set; }
        public double PAttenuationCoeff { get; set; }
        public double PAttenuationTConst { get; set; }
    }
}
