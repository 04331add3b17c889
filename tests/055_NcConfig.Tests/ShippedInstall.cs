using System;
using System.IO;
using System.Reflection;
using System.Threading;
using WpfTestSupport;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>
    /// NcConfig's install as the build lays it out (055_NcConfig: <c>bin/</c>, NcConfig.exe in <c>bin/&lt;Configuration&gt;</c>,
    /// and <c>Tocs/</c>), copied to a folder of its own with an empty <c>ActiveConfig/Pmts</c>, and NcConfig.exe started there:
    /// its Main runs in an AppDomain whose base is the copy's program folder, as the program runs (the WPF stand-in and the
    /// test are found in the test's folder), while the test stands for the user of the workbench window.
    /// </summary>
    public sealed class ShippedInstall : MarshalByRefObject
    {
        static string TestDirectory
        {
            // CodeBase: the test runner may run a shadow copy of this assembly.
            get { return Path.GetDirectoryName(new Uri(typeof(ShippedInstall).Assembly.CodeBase).LocalPath); }
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        /// <summary>Copies the laid-out install; returns the copy's program folder (NcConfig.exe's).</summary>
        public static string Copy()
        {
            var part = Path.GetFullPath(Path.Combine(TestDirectory, "..", "..", "..", "..", "055_NcConfig"));
            var root = Path.Combine(Path.GetTempPath(), "ncconfig_" + Guid.NewGuid().ToString("N"));
            EventHandler remove = (s, e) => { try { Directory.Delete(root, true); } catch (IOException) { } };
            AppDomain.CurrentDomain.DomainUnload += remove;
            AppDomain.CurrentDomain.ProcessExit += remove;
            CopyFolder(Path.Combine(part, "bin"), Path.Combine(root, "bin"));
            CopyFolder(Path.Combine(part, "Tocs"), Path.Combine(root, "Tocs"));
            var program = Path.Combine(root, "bin", Path.GetFileName(TestDirectory));
            Directory.CreateDirectory(Path.Combine(program, "..", "ActiveConfig", "Pmts"));
            return program;
        }

        /// <summary>Starts NcConfig.exe of the program folder; the user acts (static, in NcConfig's domain) while its window is open.</summary>
        public static void Run(string program, Action user)
        {
            var domain = AppDomain.CreateDomain("NcConfig", null, new AppDomainSetup { ApplicationBase = program });
            try
            {
                var inside = (ShippedInstall)domain.CreateInstanceFromAndUnwrap(new Uri(typeof(ShippedInstall).Assembly.CodeBase).LocalPath, typeof(ShippedInstall).FullName);
                inside.Join(user);
                // on a thread of its own, as a process of its own: the mutexes that Main takes are given up when it ends
                Exception error = null;
                var main = new Thread(() =>
                {
                    try
                    {
                        domain.ExecuteAssembly(Path.Combine(program, "NcConfig.exe"));
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                });
                main.Start();
                main.Join();
                inside.Exit();
                if (error != null)
                    throw error;
                var failure = (string)domain.GetData("failure");
                Assert.True(failure == null, failure);
                Assert.True((bool?)domain.GetData("used") == true, "NcConfig's window was not opened");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>In NcConfig's domain: what the program folder lacks comes from the test's folder.</summary>
        public ShippedInstall()
        {
            var test = TestDirectory;
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                var file = Path.Combine(test, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }

        /// <summary>As the end of NcConfig's process does: its single-instance mutex is closed (the next start may open).</summary>
        public void Exit()
        {
            var mutex = Assembly.GetEntryAssembly().GetType("NcConfig.Program").GetField("ncConfigMutex", BindingFlags.NonPublic | BindingFlags.Static);
            var held = (Mutex)mutex.GetValue(null);
            held.Dispose();
        }

        public void Join(Action user)
        {
            WpfStandIn.RunApplicationsWith(() =>
            {
                AppDomain.CurrentDomain.SetData("used", true);
                try
                {
                    user();
                }
                catch (Exception ex)
                {
                    AppDomain.CurrentDomain.SetData("failure", ex.ToString());
                }
            });
        }
    }
}
