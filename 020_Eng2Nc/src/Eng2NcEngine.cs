/*
 * Drives a Lua-scripted pipeline that converts an ENG file to NC. The constructor takes the first
 * PE* folder beside the entry assembly that contains Eng2NcEngine.lua, loads that script, and gets
 * from it a pipeline handle and a native IsIdle function. Initialization names the pipeline and
 * channel and initializes it. Translate resets the pipeline, loads the file, syncs settings and
 * sets the NC save target and progress buffer, then starts the run and polls IsIdle every 15 ms.
 * It reads the save outcome from the caller's Lua state and unloads the file. Abort sets a flag
 * and asks the script to stop, and Dispose aborts, waits briefly for a run to end, then deletes
 * the pipeline.
 */
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.ParseEngine;
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Eng2Nc
{
    /// <summary>
    /// Eng转Nc引擎2
    /// </summary>
    public class Eng2NcEngine : IDisposable
    {
        /// <summary>
        /// The script name looked for in each PE* subfolder.
        /// </summary>
        private const string CONFIGPATH = @"Eng2NcEngine.lua";
        private readonly string name;
        /// <summary>
        /// Null when no PE* folder contains the script.
        /// </summary>
        private EngineLua lua;
        /// <summary>
        /// Empty Lua state passed to PipelineInitialize.
        /// </summary>
        private readonly CLuaProxy peLua;
        /// <summary>
        /// Lua state passed to SynSetting on every run.
        /// </summary>
        private readonly EngineLua synDataLua;
        /// <summary>
        /// Native pipeline handle returned by CreateAnalyzerPE; every IsIdle call receives it.
        /// </summary>
        private IntPtr pipelineAddress;
        /// <summary>
        /// Set by Abort and cleared when each run begins; read once the pipeline is idle to report
        /// the run as aborted.
        /// </summary>
        private bool isAbort;
        /// <summary>
        /// Serializes Translate and LoadFile. Translate calls LoadFile while holding it, which
        /// works because C# locks are re-entrant on the same thread.
        /// </summary>
        private readonly object startLoadLocker = new object();
        /// <summary>
        /// Lets only one Abort call run at a time.
        /// </summary>
        private readonly object abortLocker = new object();
        /// <summary>
        /// The caller's Lua state for the current run, from which the NcSave results are read once
        /// the pipeline finishes.
        /// </summary>
        private LuaNet.CLua infoLua;
        private bool disposed = false;
        /// <summary>
        /// Native delegate bound in GetFunction and called by IsPipelineIdle.
        /// </summary>
        private PipeLineIsIdleDele pipelineIsIdle;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        public Eng2NcEngine(string name)
        {
            this.name = name;
            // The entry assembly's folder with forward slashes and a trailing slash, for example
            // C:/App/.
            var parent = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location).Replace('\\', '/') + "/";
            // Only direct subfolders whose names start with PE are searched.
            var directories = Directory.GetDirectories(parent, "PE*", SearchOption.TopDirectoryOnly);
            foreach (var file in directories)
            {
                var path = file + "/" + CONFIGPATH;
                if (File.Exists(path))
                {
                    // The first folder that has the script is used, and break stops the search.
                    lua = new EngineLua(path ,false);
                    GetFunction(file + "/");
                    break;
                }
            }
            peLua = new CLuaProxy();
            synDataLua = new EngineLua(true);
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~Eng2NcEngine()
        {
            Dispose(false);
        }

        private void GetFunction(string dir)
        {
            // Receives the folder path with its trailing slash and returns one value, the pipeline
            // handle.
            var result = lua.CallLuaFunction("CreateAnalyzerPE", new object[] { dir }, 1);
            pipelineAddress = (IntPtr)result[0];
            if (pipelineAddress == IntPtr.Zero)
            {
                // A zero handle makes construction fail with an exception.
                throw new Exception("创建Eng2Nc引擎失败！");
            }

            var pipelineIsIdleFun = "return Engine.GetProcAddress('IsIdle')";
            // The Lua chunk returns the address of IsIdle, which is wrapped as a
            // PipeLineIsIdleDele.
            pipelineIsIdle = (PipeLineIsIdleDele)lua.GetDelegate(pipelineIsIdleFun, typeof(PipeLineIsIdleDele));
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="chName"></param>
        /// <returns></returns>
        public bool Initialization(string chName)
        {
            // The pipeline and channel names are set before PipelineInitialize runs.
            lua.CallLuaFunction("SetPipeLineName", new object[] { name }, 0);
            lua.CallLuaFunction("SetChannelName", new object[] { chName }, 0);
            InitializePipeLine();
            // Returns true whatever InitializePipeLine reports.
            return true;
        }

        /// <summary>
        /// True while the public Translate runs; Dispose polls it.
        /// </summary>
        private bool IsRunning { get; set; }

        /// <summary>
        /// 转换函数
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dstPath"></param>
        /// <param name="fileType"></param>
        /// <param name="info"></param>
        /// <param name="percent"></param>
        /// <returns></returns>
        public bool Translate(string fileName, string dstPath, string fileType, LuaNet.CLua info, IntPtr percent)
        {
            lock (startLoadLocker)
            {
                try
                {
                    // Set before the checks so Dispose waits even for a run that fails early;
                    // finally clears it.
                    IsRunning = true;
                    isAbort = false;
                    // Each step below must succeed; any false result logs, returns false and skips
                    // the remaining steps, including Unload.
                    if (!IsPipelineIdle)
                    {
                        Log.Error(Localizer.LS("Eng2Nc.Eng2NcNotIdle", "ENG转NC还未停止"));
                        return false;
                    }

                    if (!ResetPipeLine())
                    {
                        Log.Warning("复位Eng转Nc引擎失败！");
                        return false;
                    }

                    if (!LoadFile(fileName, fileType))
                    {
                        Log.Warning("Eng转Nc装载文件失败！");
                        return false;
                    }

                    if (!SynSetting())
                    {
                        Log.Warning("Eng转Nc参数更新失败！");
                        return false;
                    }

                    if (string.IsNullOrEmpty(dstPath))
                    {
                        // For example, "D:/jobs/part.eng" becomes "D:/jobs/part.nc".
                        dstPath = Path.ChangeExtension(fileName, ".nc");
                    }

                    // The script receives the caller's Lua state, the destination and the address
                    // of the progress buffer.
                    if (!SetNcSaveInfo(info.LuaState, dstPath, percent))
                    {
                        Log.Warning("设置Eng转Nc信息失败！");
                        return false;
                    }
                    infoLua = info;
                    var result = Translate(percent);
                    // Runs after every started run, whether it succeeded, failed or was aborted;
                    // its result is ignored.
                    Unload();
                    return result;
                }
                catch (Exception ex)
                {
                    // Any exception is logged by its message only and turned into false.
                    Log.Warning(ex.Message);
                    return false;
                }
                finally
                {
                    IsRunning = false;
                }
            }
        }

        /// <summary>
        /// 初始化PE(流水线)
        /// </summary>
        /// <returns></returns>
        public bool InitializePipeLine()
        {
            var result = lua.CallLuaFunction("PipelineInitialize", new object[] { peLua.LuaState }, 1);
            return (bool)result[0];
        }

        /// <summary>
        /// 重置PE流水线
        /// </summary>
        /// <returns></returns>
        public bool ResetPipeLine()
        {
            var result = lua.CallLuaFunction("PipelineReset", null, 1);
            return (bool)result[0];
        }

        /// <summary>
        /// Blocks the calling thread with no time limit until the pipeline reports idle.
        /// </summary>
        private bool Translate(IntPtr percent)
        {
            if (!IsPipelineIdle)
            {
                Log.Error("Eng转Nc流水线忙！");
                return false;
            }

            if (!PipeLineRun())
            {
                Log.Error("Eng转Nc流水线启动失败！");
                return false;
            }

            // Polls every 15 ms and ends only when the pipeline reports idle.
            while (!IsPipelineIdle)
            {
                Thread.Sleep(TimeSpan.FromMilliseconds(15));
            }

            // After an abort the progress buffer is set back to 0, so Progress reads 0 rather than
            // a partial value.
            if (isAbort)
            {
                unsafe
                {
                    *((double*)percent) = 0;
                }
                return false;
            }

            // A failed save is logged and the run returns false.
            if (!(bool)infoLua["NcSave.IsOk", 'B'])
            {
                // A null or empty message gives the generic failure text without details.
                var error = (string)infoLua["NcSave.ErrorMsg", 'S'];
                if (!string.IsNullOrEmpty(error))
                {
                    Log.Error(Localizer.LS("Eng2Nc.Eng2NcFailed", "Eng转Nc失败") + ": " + error);
                }
                else
                {
                    Log.Error(Localizer.LS("Eng2Nc.Eng2NcFailed", "Eng转Nc失败") + "！");
                }
                return false;
            }
            
            return true;

        }

        /// <summary>
        /// 装载文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public bool LoadFile(string fileName, string fileType)
        {
            // Takes the same lock as Translate, so a call from another thread waits until a
            // running translation ends.
            lock (startLoadLocker)
            {
                // Refuses to load while the pipeline is busy.
                if (!IsPipelineIdle)
                {
                    return false;
                }
                var result = lua.CallLuaFunction("LoadFile", new object[] { fileName, fileType }, 1);
                return (bool)result[0];
            }
        }

        /// <summary>
        /// 卸载文件
        /// </summary>
        /// <returns></returns>
        public bool Unload()
        {
            // Translate ignores this result.
            var result = lua.CallLuaFunction("UnLoad", null, 1);
            return (bool)result[0];
        }

        private bool PipeLineRun()
        {
            var result = lua.CallLuaFunction("Start", new object[] { 3 }, 1);
            return (bool)result[0];
        }
        /// <summary>
        /// 流水线中止
        /// </summary>
        /// <returns></returns>
        public bool Abort()
        {
            lock (abortLocker)
            {
                // An idle pipeline returns true without setting the abort flag.
                if (IsPipelineIdle)
                {
                    return true;
                }
                // The flag is set before the script's Abort call, so Translate sees it once the
                // pipeline becomes idle.
                isAbort = true;
                var result = lua.CallLuaFunction("Abort", null, 1);
                return (bool)result[0];
            }
        }

        /// <summary>
        /// 流水线参数同步
        /// </summary>
        /// <returns></returns>
        public bool SynSetting()
        {
            var result = lua.CallLuaFunction("SynSetting", new object[] { synDataLua.LuaState }, 1);
            return (bool)result[0];
        }

        private bool SetNcSaveInfo(IntPtr luastate, string dstPath, IntPtr percent)
        {
            var result = lua.CallLuaFunction("SetNcSaveInfo", new object[] { luastate, dstPath, percent }, 1);
            return (bool)result[0];
        }

        /// <summary>
        /// Calls the native function on every read.
        /// </summary>
        private bool IsPipelineIdle => pipelineIsIdle(pipelineAddress);

        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 资源释放
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Logged before the disposed check, so every call writes this line.
            Log.Inner("Enter AnalyzeEngine Dispose");
            if (disposed)
            {
                return;
            }

            if (disposing) // 清理托管资源
            {
                try
                {
                    // Aborting first lets a running poll loop reach idle and return.
                    Abort();
                    var tour = 0;
                    // Up to 100 waits of 10 ms, about one second, before a TimeoutException that
                    // the catch below logs.
                    while (IsRunning)
                    {
                        if (tour >= 100)
                        {
                            throw new TimeoutException(string.Format($"Eng转Nc引擎停止等待超时！,Pipeline State is {IsPipelineIdle}"));
                        }
                        Thread.Sleep(10);
                        tour++;
                    }
                    // A timeout skips this deletion, because the exception jumps to the catch.
                    lua?.CallLuaFunction("DeleteAnalyzerPE", null, 0);
                }
                catch (Exception ex)
                {
                    Log.Inner(ex.Message, ex.StackTrace);
                }

                // The Lua states are released even when aborting or waiting failed.
                peLua?.Dispose();
                lua?.Dispose();
                synDataLua?.Dispose();
            }
            disposed = true; // 设置已释放标志
        }
    }
}
