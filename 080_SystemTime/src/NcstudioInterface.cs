/*
 * Loads a program file into channel 0 and runs it when a path is assigned, checking each step by
 * reading the value back; any failed check logs a localized warning and skips the remaining steps.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace SystemTime
{
    public class NcstudioInterface
    {
        // 装载并启动
        public string LoadAndStart_Ch0
        {
            // Write-only: assigning a path runs the whole sequence.
            set
            {
                // 如果当前状态为非空闲状态，则取消操作。
                if ((int)Phoenix.G.Ch0.State != 1)
                {
                    Log.Warning(Localizer.LS("NcstudioInterface.StateNotIdle", "当前为非空闲状态，无法执行该操作！"));
                    return;
                }

                // 如果当前系统内装载有程序文件，则需要卸载程序文件
                Phoenix.G.Ch0.Auto.Unload = true;

                // 装载程序文件
                Phoenix.G.Ch0.Auto.LoadFile = value;
                // A FilePath differing from the given path means the load was not accepted, so the
                // mode is never changed.
                if (Phoenix.G.Ch0.Auto.FilePath != value)
                {
                    Log.Warning(Localizer.LS("NcstudioInterface.LoadFileFail", "装载失败！"));
                    return;
                }


                // 切换到自动模式，切换失败则取消操作。
                Phoenix.G.Ch0.Mode = "Auto";
                // Read back because the mode assignment may not take effect.
                if (Phoenix.G.Ch0.Mode != "Auto")
                {
                    Log.Warning(Localizer.LS("NcstudioInterface.ModeSwitchFail", "模式切换失败！"));
                    return;
                }

                // 运行程序
                Phoenix.G.Ch0.Auto.StartOrContinue = true;
            }
        }




    }

}
