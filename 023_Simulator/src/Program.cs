using System;
using System.Windows.Forms;

namespace Simulator
{
    static class Program
    {
        /// <summary>
        /// The simulated EX52A the window shows and drives.
        /// </summary>
        public static EX52A EX52A;

        /// <summary>
        /// Starts the EX52A on the pipes "Simulator.EX52A.Down"/".Up" and shows its window.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            EX52A = new EX52A();
            EX52A.Start("EX52A");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormEX52A());
            EX52A.Stop();
        }
    }
}
