/*
 * Runs an automated test: a main Lua script on a background worker and an optional tick script on
 * a thread-pool timer, then closes the WPF application with exit code 0 for a pass and 1
 * otherwise. The static constructor builds a separate Lua engine for each script, both loaded with
 * the runtime library. The outcome lands in the shared ApplicationResult, which Shutdown reads
 * before stopping the timer and marshalling Application.Shutdown onto the UI thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;
using LuaNet;
using Obledex.Phoenix.Log;
using System.ComponentModel;

namespace Startup
{
    public static class TestManager
    {
        private static NLua Lua = null;
        private static NLua TimerLua = null;

        static BackgroundWorker work = null;

        static string LuaPath = null;
        static string CirclePath = null;
        /// <summary>
        /// Exit code shared by the worker, the timer callback and Shutdown: 0 means the test
        /// passed, 1 any failure.
        /// </summary>
        static int ApplicationResult = 0;

        static Timer Timer = null;

        /// <summary>
        /// Serializes OnTimer calls, since the thread-pool timer can start a callback before the
        /// previous one ends.
        /// </summary>
        static private object lockObject = new object();

        static TestManager()
        {
            work = new BackgroundWorker();
            work.WorkerSupportsCancellation = true;
            work.DoWork += work_DoWork;
            work.RunWorkerCompleted += work_RunWorkerCompleted;

            TimerLua = new NLua();
            Lua = new NLua();

            LuaRuntime.SetLuaLibrary(Lua);

            LuaRuntime.SetLuaLibrary(TimerLua);
        }

        static void work_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            Shutdown();
        }

        static void work_DoWork( object sender, DoWorkEventArgs e )
        {
            try
            {
                // The script passes only when its first return value prints as a boolean true:
                // returning true gives "True", which parses and yields code 0, while returning 1
                // gives "1", which fails TryParse and yields 1. No return value also yields 1.
                object[] objs = Lua.DoFile( LuaPath );
                if (objs == null)
                {
                    ApplicationResult = 1;
                    return;
                }
                if (objs[0] == null)
                {
                    ApplicationResult = 1;
                    return;
                }

                bool result = false;
                if (!bool.TryParse( objs[0].ToString(), out result ))
                {
                    ApplicationResult = 1;
                    return;
                }

                if (result == false)
                {
                    ApplicationResult = 1;
                    return;
                }
                ApplicationResult = 0;
            }
            catch (Exception ex)
            {
                ApplicationResult = 1;
                Console.WriteLine("Test Work Exception :{0}",ex.GetTraceMessage());
                Shutdown();
            }
        }

        static private Object TickFunction
        {
            get;
            set;
        }

        public static void Run(string luaPath,string circlePath)
        {
            if (string.IsNullOrEmpty(luaPath))
            {
                throw new Exception("unfind luaPath : null");
            }
            // Relative paths are resolved against the application base directory, not the current
            // working directory.
            LuaPath = Path.IsPathRooted(luaPath) ? luaPath : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, luaPath);
            if (!string.IsNullOrEmpty(circlePath))
            {
                CirclePath = Path.IsPathRooted(circlePath) ? circlePath : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, circlePath);
            }
            

            if (CirclePath != null)
            {
                if (!File.Exists(CirclePath))
                {
                    throw new Exception("unfind circlePath:" + CirclePath);
                }
                Console.WriteLine("开始启动定时器。。。");
                TimerLua.DoFile(CirclePath);
                // The tick script must define a global function named OnTimer; if it does not, no
                // timer starts and only the main script runs.
                TickFunction = TimerLua["OnTimer"];

                if (TickFunction != null && NLua.IsLuaFunction(TickFunction))
                {
                    Thread.Sleep(100);
                    // First tick after 10 ms, then every 100 ms; the 100 passed to OnTimer matches
                    // that period.
                    Timer = new Timer((o) =>
                    {
                        try
                        {
                            lock (lockObject)
                            {
                                if (TickFunction != null)
                                {
                                    TimerLua.CallFunction(TickFunction, 100);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ApplicationResult = 1;
                            Console.WriteLine("Test Timer Exception :{0}  \r\n {1}", ex.Message, ex.StackTrace);
                            Shutdown();
                        }
                    }, null, 10, 100);
                }
            }

            Console.WriteLine("开始启动后台执行。。。");
            // Worker completion calls Shutdown, so the application ends once the main script
            // returns.
            work.RunWorkerAsync();
        }

        public static void Shutdown()
        {
            if (ApplicationResult == 0)
            {
                Console.WriteLine("程序退出，退出码0：。。。。。。");
            }
            else
            {
                Console.WriteLine("程序退出，退出码x：。。。。。。");
            }
            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }
            // The method group binds to the private Shutdown(object) overload, the one matching
            // SendOrPostCallback; it runs synchronously on the UI dispatcher with the boxed exit
            // code.
            Runtime.Instance.Application.SendMajor(Shutdown, ApplicationResult);
        }

        private static void Shutdown(object ret)
        {
            try
            {
                // ret is the boxed int ApplicationResult passed through SendMajor, so the cast
                // unboxes it directly.
                int exitCode = (int)ret;
                if (Application.Current != null)
                {
                    Application.Current.Shutdown(exitCode);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
