/*
 * Queues object paths for saving, flushes them in batches, and forwards attribute and key-name
 * edits of channel variables to the native table. CollectionSave adds a path to a shared set under
 * lockobject. A 5-second timer, or assigning SaveSharp, swaps that set out under the same lock and
 * calls Framework.Phoenix.SetObject on each path outside it, so producers are blocked only for the
 * swap. The saving flag stops a second pass from starting while one is still running. Channel
 * edits first update the managed SharpVariable found by its object path, then the native entry at
 * path chIndex + 1.
 */
using System;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using System.Timers;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Monitor = System.Threading.Monitor;

namespace Obledex.Phoenix.SharpVariable
{
    public class SharpInfoManager : SerializableObjectBase, IDisposable
    {
        private object lockobject = new object();
        private HashSet<string> sharpInfoFilePaths = new HashSet<string>();
        /// <summary>
        /// Write-only. Null or empty clears the collected paths, any other value is added, and a
        /// repeated path is kept once.
        /// </summary>
        public string SharpInfoFilePaths
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    sharpInfoFilePaths.Clear();
                }
                else
                {
                    sharpInfoFilePaths.Add(value);
                }
            }
        }

        public int NumOfChannels
        {
            get;
            set;
        }

        /// <summary>
        /// Threshold in milliseconds; a save pass that lasts at least this long is logged. The
        /// measured time includes the wait of up to 100 ms for the lock.
        /// </summary>
        public int MaxSaveInterval
        {
            get;
            set;
        } = 1000;

        private volatile HashSet<string> saveSharpSet =new HashSet<string>();
        private volatile bool saving;
        /// <summary>
        /// Any assignment runs one save pass synchronously on the caller's thread, and the assigned
        /// value is ignored.
        /// </summary>
        public bool SaveSharp
        {
            set
            {
                OnSaveParameterTimer(null, null);
            }
        }

        [Param]
        [Attr("Tag", "Manufacturer,SharpVariable")]
        [Attr("Name", "${LS:SharpInfoManager.CrossChannelSharpBase,使用通道间公共变量的起始编号}")]
        [Attr("Desc", "${LS:SharpInfoManager.CrossChannelSharpBase,使用通道间公共变量的起始编号。}")]
        public int CrossChannelSharpBase
        {
            get;
            set;
        }

        [Param]
        [Attr("Tag", "Manufacturer,SharpVariable")]
        [Attr("Name", "${LS:SharpInfoManager.CrossChannelSharpSpan,使用通道间公共变量的数量}")]
        [Attr("Desc", "${LS:SharpInfoManager.CrossChannelSharpSpan,使用通道间公共变量的数量。}")]
        public int CrossChannelSharpSpan { get; set; }

        /// <summary>
        /// Fires every 5000 ms on a pool thread, so passes can overlap with each other and with
        /// SaveSharp; the saving flag guards against that.
        /// </summary>
        private Timer SaveParameterTimer = new Timer(5000);

        /// <summary>
        /// If the lock is not acquired within 100 ms, the path is dropped rather than retried. A
        /// path already queued is kept once until the next pass.
        /// </summary>
        public string CollectionSave
        {
            set
            {
                if (!Monitor.TryEnter(lockobject, 100))
                {
                    return;
                }
                try
                {
                    saveSharpSet.Add(value);
                }
                catch
                {
                }
                finally
                {
                    Monitor.Exit(lockobject);
                }
            }
        }

        public SharpInfoManager(string name) : base(name)
        {
            Load = true;
            // The timer starts here, so the first save pass runs about 5 s after construction.
            ConfigureTimer();
        }

        public void Dispose()
        {
            ReleaseTimer();
        }

        /// <summary>
        /// Returns false when the channel has no SharpVariable; an index outside 100..999 throws
        /// KeyNotFoundException. The managed AttrTypeNo setter already calls SetCommonAttr and
        /// throws outside 1..3. Only this second native call's result is returned.
        /// </summary>
        public bool ChangeAttr(int chIndex, int index, int attr)
        {
            SharpVariable csv = GetChSharpVariable(chIndex);
            if (csv == null)
            {
                return false;
            }
            csv.Vars[index].AttrTypeNo = attr;
            return NativeMethods.SetCommonAttr(chIndex + 1, index, (AttrType)attr);
        }

        /// <summary>
        /// Names that the native check refuses are logged as a warning and rejected before the
        /// variable is touched. The KeyName setter then writes the key natively too, and the result
        /// of the second SetCommonKey is returned.
        /// </summary>
        public bool ChangeName(int chIndex, int index, string name)
        {
            if (!CheckCommonKey(name))
            {
                var tips = string.Format("该{0}不合法，公共变量名称必须以字母开头，可包含下划线和数字", name);
                Log.Warning(tips);
                return false;
            }
            SharpVariable csv = GetChSharpVariable(chIndex);
            if (csv == null)
            {
                return false;
            }
            csv.Vars[index].KeyName = name;

            // strPtr is a field shared with CheckCommonKey, so it is freed before reuse and again
            // right after the call, which keeps the ANSI copy from leaking.
            FreeStrPtr();
            strPtr = Marshal.StringToHGlobalAnsi(name);
            var ret = NativeMethods.SetCommonKey(chIndex + 1, index, strPtr);
            FreeStrPtr();

            return ret;
        }
         IntPtr strPtr = IntPtr.Zero;
        bool CheckCommonKey(string keyName)
        {
            FreeStrPtr();
            strPtr = Marshal.StringToHGlobalAnsi(keyName);
            var ret = NativeMethods.CheckCommonKey(strPtr);
            FreeStrPtr();
           
            return ret;
        }

        /// <summary>
        /// Resolves channel chIndex's SharpVariable through its framework object path; returns null
        /// if the object is absent or of another type.
        /// </summary>
        SharpVariable GetChSharpVariable(int chIndex)
        {
            return Framework.Phoenix.GetObject(string.Format("Phoenix.G.Channels[{0}].SharpVar", chIndex)) as SharpVariable;
        }


        SharpVariableManager GetSharpVariableManager()
        {
            return Framework.Phoenix.GetObject(string.Format("Phoenix.G.SharpVar")) as SharpVariableManager;
        }


        /// <summary>
        /// One save pass takes a snapshot of the queue under the lock, then saves each path without
        /// holding the lock.
        /// </summary>
        private void OnSaveParameterTimer(object sender, ElapsedEventArgs e)
        {

            Stopwatch t = new Stopwatch();
            t.Start();
            if (!Monitor.TryEnter(lockobject, 100))
            {
                return;
            }
            HashSet<string> saveSharpSeta;
            try
            {
                // Another pass is still saving. Returning here leaves the queue untouched for the
                // next tick.
                if (saving)
                {
                    return;
                }
                saving = true;
                // Copy, then clear, so that paths queued while the slow saving below runs go to
                // the next pass.
                saveSharpSeta = new HashSet<string>(saveSharpSet);
                saveSharpSet.Clear();
            }
            catch
            {
                saving = false;
                Log.Inner("保存变量失败1");
                return;
            }
            finally
            {
                Monitor.Exit(lockobject);
            }

            foreach (var saveSharp in saveSharpSeta)
            {
                // A failing path is logged and skipped, so the rest of the batch is still saved.
                try
                {
                    Framework.Phoenix.SetObject(saveSharp, true);
                }
                catch
                {
                    Log.Inner("保存变量失败2");
                }
            }
            // Reset only after every path has been tried, so an overlapping tick returns early
            // instead of saving at the same time.
            saving = false;
            t.Stop();
            if (t.ElapsedMilliseconds >= MaxSaveInterval)
            {
                Log.Inner(string.Format("保存超时：{0}ms", t.ElapsedMilliseconds));
            }
        }

        private void ConfigureTimer()
        {
            SaveParameterTimer.Elapsed += OnSaveParameterTimer;
            SaveParameterTimer.Enabled = true;
            SaveParameterTimer.Start();
        }

        /// <summary>
        /// Stops and drops the timer only if it is enabled; a disabled timer is left as it is.
        /// </summary>
        private void ReleaseTimer()
        {

            if (SaveParameterTimer != null)
            {
                if (SaveParameterTimer.Enabled)
                {
                    SaveParameterTimer.Start();
                    SaveParameterTimer.Stop();
                    SaveParameterTimer = null;
                }
            }

        }

        /// <summary>
        /// Reads a native ANSI error string and logs it only when it is non-empty.
        /// </summary>
        private void ShowError(IntPtr errMsgPtr)
        {
            var errMsg = Marshal.PtrToStringAnsi(errMsgPtr);
            if (!string.IsNullOrEmpty(errMsg))
            {
                Log.Error(errMsg);
            }
        }
        /// <summary>
        /// Resetting to IntPtr.Zero makes a second call a no-op, so callers can free both before
        /// and after each use.
        /// </summary>
        private void FreeStrPtr()
        {
            if (strPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(strPtr);
                strPtr = IntPtr.Zero;
            }
        }
    }
}
