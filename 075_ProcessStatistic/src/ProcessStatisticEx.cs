/*
 * Records one statistics entry per real run of the channel-0 automatic task. Start and resume
 * events open a record holding the current time and the program's file name. The end event sets
 * the status and end time and stores the record through the data service. Simulated starts and
 * ends are ignored, and the shared record field is null between runs.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using ProcessStatistic.DataService;
using System;
using System.IO;

namespace ProcessStatistic
{
    public class ProcessStatisticEx
    {
        Auto auto;
        ProcessPara processPara;
        IDataService service;

        public ProcessStatisticEx()
        {
            // If the object is missing or is not an Auto, no handlers are attached and the class
            // stays inactive.
            auto = Phoenix.GetObject("#Ch0.Auto") as Auto;

            if (auto == null)
            {
                return;
            }

            auto.TaskStarting += new Action<bool>(Auto_TaskStarting);
            auto.TaskResuming += new Action(Auto_TaskResuming);
            auto.TaskEnded += new Action<bool>(Auto_TaskEnded);
        }

        void Auto_TaskStarting(bool isSimu)
        {
            if (isSimu)
            {
                return;
            }

            service = new ProcessDataService();
            processPara = new ProcessPara { StartTime = DateTime.Now, Name = Path.GetFileName(auto.FilePath) };
        }

        void Auto_TaskResuming()
        {
            // Unlike the start handler, this has no simulation check and replaces any open record,
            // so the stored start time becomes the resume time.
            service = new ProcessDataService();
            processPara = new ProcessPara { StartTime = DateTime.Now, Name = Path.GetFileName(auto.FilePath) };
        }

        void Auto_TaskEnded(bool isSimu)
        {
            if (isSimu)
            {
                return;
            }

            if (processPara != null)
            {
                processPara.Status = auto.IsStoppedNormal ? Localizer.LS("ProcessStatistic.Completed", "完成加工") : Localizer.LS("ProcessStatistic.AbnormalProcess", "异常终止");
                processPara.EndTime = System.DateTime.Now;

                service.Insert(processPara);
                // Clearing the record means a later end event with no new start or resume inserts
                // nothing.
                processPara = null;
            }
        }
    }
}
