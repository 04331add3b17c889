using System;
using System.Windows.Forms;

namespace Simulator
{
    static class Program
    {
        /// <summary>
        /// The simulated controller the board window shows and drives.
        /// </summary>
        public static Lambda21E lambda;

        /// <summary>
        /// args[0]: the controller name (LD21E). Starts the controller with an ETH board at 0xF1
        /// and an Ec4P20dExio at 0xF2 on the pipes "Simulator.{name}.Down"/".Up", then shows
        /// one tab per board.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var cinfo = new ControllerInfo { ControllerName = args.Length > 0 ? args[0] : "LD21E" };
            cinfo.ExioCtrl.Add(new ExioInfo { ExioName = "ETH", SlaveAddr = 0xF1 });
            cinfo.ExioCtrl.Add(new ExioInfo { ExioName = "Ec4P20dExio", SlaveAddr = 0xF2 });
            lambda = new Lambda21E(cinfo);
            lambda.Start(cinfo.ControllerName);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormETH(lambda.EXIOs.Count));
            lambda.Stop();
        }
    }
}
