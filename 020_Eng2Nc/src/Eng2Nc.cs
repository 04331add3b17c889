/*
 * Exposes ENG-to-NC conversion to Lua scripts by forwarding calls to an Eng2NcEngine that each
 * instance owns. Initialization registers StartTranslate, StopTranslate and ResetProgress as
 * fields of the global Eng2Nc Lua table. StartTranslate checks the extension and the destination
 * path, then runs the engine on a long-running task. It hands the engine the Result Lua state and
 * an 8-byte unmanaged buffer that serves as the percent value. Progress reads that buffer as a
 * double, and a handler on the application's major timer reads it on every tick. Translated is
 * raised only after a run succeeds.
 */
using LuaNet;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.IO;
using Obledex.Phoenix.Localization;
using static Obledex.Phoenix.UI.Interactions.Scripts;

namespace Eng2Nc
{
    /// <summary>
    /// Eng转Nc
    /// </summary>
    public class Eng2Nc : IDisposable
    {
        /// <summary>
        /// Created and given the channel in the constructor, then given the same channel again by
        /// Initialization.
        /// </summary>
        private readonly Eng2NcEngine translateEngine;
        /// <summary>
        /// Lowercase extension without its dot, set by StartTranslate and read on the background
        /// thread when the run starts.
        /// </summary>
        private string fileType;
        /// <summary>
        /// The last started run: a second start is refused while it is Running, and StopTranslate
        /// waits on it.
        /// </summary>
        private Task translateTask;
        /// <summary>
        /// Unmanaged 8-byte buffer holding one double percentage; ResetProgress zeroes it and every
        /// run passes it to the engine.
        /// </summary>
        protected IntPtr ProgressPtr;
        /// <summary>
        /// 转换结果
        /// </summary>
        public CLua Result { get; private set; }
        /// <summary>
        /// 进度更新
        /// </summary>
        public event EventHandler<bool> Translated;

        public unsafe int Progress
        {
            get
            {
                // The double is rounded to the nearest int, so 37.6 reads as 38.
                var temp = (int)Math.Round(*(double*)ProgressPtr);
                if (temp < 0)
                {
                    temp = 0;
                }
                // Values above 100 are not stored, so the last accepted value is returned instead;
                // after 38, a raw 120 still reads 38, while -3 reads 0.
                if (temp <= 100)
                {
                    progress = temp;
                }
                return progress;
            }
        }

        /// <summary>
        /// Last accepted progress, always within 0..100, cached by the Progress getter.
        /// </summary>
        private int progress;
        private string channelName;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="channelName"></param>
        public Eng2Nc(string name, string channelName = "Ch0")
        {
            // Kept so Initialization can pass the same channel to the engine again.
            this.channelName = channelName;
            translateEngine = new Eng2NcEngine(name);
            translateEngine.Initialization(channelName);
            // Starts as an empty Lua state; Translate swaps it for a new one before a run if it
            // already holds a state.
            Result = new CLuaProxy();
            // Eight bytes hold exactly the one double read by Progress and written by
            // ResetProgress.
            ProgressPtr = Marshal.AllocHGlobal(8);
            // AllocHGlobal leaves the memory as it finds it: Progress starts from 0.
            ResetProgress();
            Runtime.Instance.Application.MajorTimer.Tick += CheckLD3E;
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~Eng2Nc()
        {
            // The finalizer only disposes the current Result.
            Result.Dispose();
        }

        private void CheckLD3E(object sender, EventArgs e)
        {
            // The value is discarded; reading it only refreshes the cached progress field.
            var p = Progress;
        }
       
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public bool Initialization()
        {
            translateEngine.Initialization(channelName);
            // Creates the global table only if it is missing, so repeated calls keep the functions
            // already stored in it.
            Lua.DoString(@"if Eng2Nc==nil then Eng2Nc = {} end");
            // Each registration binds the named public method to this instance through reflection.
            Lua.RegisterFunction("Eng2Nc.StartTranslate", this, typeof(Eng2Nc).GetMethod("StartTranslate"));
            Lua.RegisterFunction("Eng2Nc.StopTranslate", this, typeof(Eng2Nc).GetMethod("StopTranslate"));
            Lua.RegisterFunction("Eng2Nc.ResetProgress", this, typeof(Eng2Nc).GetMethod("ResetProgress"));
            return true;
        }

        /// <summary>
        /// 开始翻译
        /// destPath为空时，默认生成路径取源文件路径
        /// </summary>
        /// <param name="srcName">源文件路径（必须参数）</param>
        /// <param name="destPath">目标文件路径（可选，默认为空）</param>
        /// <remarks>
        /// 异步方法，翻译过程在后台线程执行
        /// 翻译完成后会触发Translated事件
        /// 如果已有翻译任务在运行，则立即返回false
        /// </remarks>
        /// <returns>true：翻译任务成功启动，false：启动失败（如文件类型错误、任务已在运行等）</returns>
        public bool StartTranslate(string srcName, string destPath)
        {
            // GetExtension gives null only for a null path; a name without an extension gives an
            // empty string, which fails the check below.
            var suffix = Path.GetExtension(srcName);
            if (suffix == null)
            {
                Log.Warning(Localizer.LS("Eng2Nc.NotEngFile", "文件不是eng类型！"));
                return false;
            }

            // For example, "Part.ENG" gives "eng" and is accepted, while "Part.engx" gives "engx"
            // and is rejected.
            fileType = suffix.Replace(".", "").ToLower();
            if (fileType != "eng")
            {
                Log.Warning(Localizer.LS("Eng2Nc.NotEngFile", "文件不是eng类型！"));
                return false;
            }

            // An empty or whitespace destination is allowed; the engine then writes beside the
            // source with a .nc extension.
            if (!string.IsNullOrWhiteSpace(destPath) && !IsValidPath(destPath, out var errorMsg))
            {
                Log.Warning(Localizer.LS("Eng2Nc.DestPath", "目标路径")+errorMsg);
                return false;
            }
            // Only a task in the Running state blocks a new start, and the refusal is not logged.
            if (translateTask != null && translateTask.Status == TaskStatus.Running)
            {
                return false;
            }
            // LongRunning is used because the engine blocks this thread while it polls the
            // pipeline until it is idle.
            translateTask = Task.Factory.StartNew(() =>
            {
                var result = Translate(srcName, destPath);
                if (result)
                {
                    // Raised on the background thread and only with true; a failed run raises
                    // nothing.
                    Translated?.Invoke(this, result);
                }
            }, TaskCreationOptions.LongRunning);
            // True means only that the run was started, not that the translation succeeded.
            return true;
        }

        private bool Translate(string srcName, string destPath)
        {
            // A Result that already holds a Lua state is disposed and replaced, so each run fills
            // a fresh state.
            if (Result.LuaState != IntPtr.Zero)
            {
                Result.Dispose();
                Result = new CLuaProxy();
            }
            // The engine catches its own exceptions and returns false on any failed step.
            return translateEngine.Translate(srcName, destPath, fileType, Result, ProgressPtr);
        }

        /// <summary>
        /// 停止翻译
        /// </summary>
        public void StopTranslate()
        {
            // Abort asks the pipeline to stop; Wait then blocks the caller until the background
            // run has returned.
            translateEngine.Abort();
            translateTask?.Wait();
        }

        /// <summary>
        /// 进度复位
        /// </summary>
        public unsafe void ResetProgress()
        {
            *(double*)ProgressPtr = 0;
        }

        /// <summary>
        /// 判断文件路径是否合法
        /// 判断路径是否合法之前需要将脚本输入的文件名与后缀分离
        /// </summary>
        /// <param name="path">需要判断的路径</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>路径是否合法，合法：true ; 不合法：false</returns>
        public static bool IsValidPath(string path, out string errorMsg)
        {
            // Stays null when the path is valid.
            errorMsg = null;

            if (string.IsNullOrWhiteSpace(path))
            {
                errorMsg = Localizer.LS("Eng2Nc.IsNullPath", "路径不能为空！");
                return false;
            }

            try
            {
                // 尝试获取完整路径，验证路径格式是否正确
                Path.GetFullPath(path);
                // Only the format is checked; the path does not need to exist.
                return true;
            }
            catch (ArgumentException ex)
            {
                errorMsg = Localizer.LS("Eng2Nc.ArgumentExceptionPath", "路径包含非法字符:")+ ex.Message;
                return false;
            }
            catch (PathTooLongException)
            {
                errorMsg = Localizer.LS("Eng2Nc.TooLongPath", "路径太长！");
                return false;
            }
            catch (NotSupportedException)
            {
                errorMsg = Localizer.LS("Eng2Nc.NotSupportedPath", "路径格式不支持！");
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception also counts as invalid, and its message is appended.
                errorMsg = Localizer.LS("Eng2Nc.ExceptionPath", "路径验证失败:")+ ex.Message;
                return false;
            }
        }

        #region IDisposable
        /// <summary>
        /// 资源释放
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// 资源释放
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (disposed)
            {
                return;
            }
            if (disposing) // 清理托管资源
            {
                translateEngine?.Dispose();
                // Result is released and cleared only when it holds a Lua state.
                if (Result?.LuaState != IntPtr.Zero)
                {
                    Result.Dispose();
                    Result = null;
                }
            }
            disposed = true; // 设置已释放标志
        }

        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {
            Dispose(true); // 调用核心Dispose方法
            GC.SuppressFinalize(this); // 通知GC不需要再调用终结器
        }
        #endregion
    }
}
