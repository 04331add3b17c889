using System;
using System.Collections.Generic;
using System.IO;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Core;

namespace ControllerApp
{
    /// <summary>
    /// 数据记录器: writes the monitor frames of a collection to one file in the collect folder. The file
    /// starts with the column count (int32) and one [axis index][monitor option] byte pair per column; each
    /// recorded frame then adds 4 bytes (int32) per column: every set option of every axis allowed to collect.
    /// </summary>
    public class DataRecorder
    {
        static readonly DataRecorder instance = new DataRecorder();

        readonly object locker = new object();
        BinaryWriter writer;
        List<int[]> columns;

        public static DataRecorder Instance
        {
            get { return instance; }
        }

        /// <summary>Raised when a frame can't be written (the file is then closed).</summary>
        public event Action SaveFailed;

        /// <summary>The file of the current (or last) collection.</summary>
        public string FilePath { get; private set; }

        public bool Open(AxisInfo[] axesInfo, string dir)
        {
            lock (locker)
            {
                if (writer != null)
                    return false;
                try
                {
                    columns = new List<int[]>();
                    for (int i = 0; i < axesInfo.Length; i++)
                    {
                        if (!axesInfo[i].AllowCollect)
                            continue;
                        for (int slot = 0; slot < axesInfo[i].MonitorOptions.Length; slot++)
                        {
                            if (axesInfo[i].MonitorOptions[slot] != MonitorOption.MON_INVALID)
                                columns.Add(new[] { i, slot, (int)axesInfo[i].MonitorOptions[slot] });
                        }
                    }

                    Directory.CreateDirectory(dir);
                    FilePath = Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".dat");
                    writer = new BinaryWriter(new FileStream(FilePath, FileMode.CreateNew, FileAccess.Write));
                    writer.Write(columns.Count);
                    foreach (var c in columns)
                    {
                        writer.Write((byte)c[0]);
                        writer.Write((byte)c[2]);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Inner(ex.Message, ex.StackTrace);
                    writer?.Dispose();
                    writer = null;
                    return false;
                }
            }
        }

        /// <summary>Writes one frame (int[axis index, slot]).</summary>
        public void Record(int[,] frame)
        {
            bool failed = false;
            lock (locker)
            {
                if (writer == null)
                    return;
                try
                {
                    foreach (var c in columns)
                        writer.Write(frame[c[0], c[1]]);
                }
                catch (Exception ex)
                {
                    Log.Inner(ex.Message, ex.StackTrace);
                    failed = true;
                }
            }
            if (failed)
                SaveFailed?.Invoke();
        }

        public bool Close()
        {
            lock (locker)
            {
                if (writer == null)
                    return true;
                try
                {
                    writer.Dispose();
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Inner(ex.Message, ex.StackTrace);
                    return false;
                }
                finally
                {
                    writer = null;
                }
            }
        }
    }
}
