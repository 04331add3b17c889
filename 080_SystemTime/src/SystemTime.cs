/*
 * Provides the current local date and time in several formats. It also runs a stopwatch that can
 * be paused, with run time adding up across pauses, and gives the hours since a stored date-time
 * string. Setting Start or ReStart drives the stopwatch: starting records t0, and pausing folds
 * the current run into originalelpasedtime. ResumeElpasedTime adds that stored total to the live
 * run. Both constructors set Name before setting Load, so saved state is read at construction.
 * Setting Save writes the state back through the persistence service.
 */
using System;

using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;

namespace SystemTime
{
    public class SystemTime:ISerializableObject
    {
        public SystemTime()
        {
            Name = "SystemTime";
            Load = true;
        }

        public SystemTime(string name)
        {
            Name = name;
            Load = true;
        }


        public string Date
        {
            get
            {
                return System.DateTime.Now.ToShortDateString();
            }
        }


        public string Time
        {
            get
            {
                return System.DateTime.Now.ToLongTimeString();
            }
        }


        public string DateTime
        {
            get
            {
                return System.DateTime.Now.ToString();
            }
        }


        public int Day
        {
            get
            {
                return System.DateTime.Now.Day;
            }
        }


        public int Hour
        {
            get
            {
                return System.DateTime.Now.Hour;
            }
        }


        public int Minute
        {
            get
            {
                return System.DateTime.Now.Minute;
            }
        }


        public int Second
        {
            get
            {
                return System.DateTime.Now.Second;
            }
        }


        public long TotalMilliseconds
        {
            get
            {
                // DateTime ticks are 100 ns each, so dividing by 10,000 gives milliseconds counted
                // from DateTime.MinValue.
                return System.DateTime.Now.Ticks / 10000;
            }
        }

        public long Ticks
        {
            get
            {
                return System.DateTime.Now.Ticks;
            }
        }

        private bool start = false;
        public bool Start
        {
            set
            {
                if (value)
                {
                    // Each start or resume resets t0, so ElpasedTime measures only the current
                    // run. Earlier runs are held in originalelpasedtime.
                    t0 = System.DateTime.Now;
                }
                else
                {
                    // Pausing folds the run so far into originalelpasedtime. It is read while
                    // start still holds the running state, so the sum is computed up to now.
                    originalelpasedtime = ResumeElpasedTime;
                }
                start = value;
            }

            get
            {
                return start;
            }
        }

        public bool ReStart
        {
            set
            {
                // Clearing the stored total makes the next TryParse in ResumeElpasedTime fail and
                // yield zero, so the sum begins again from the new run alone.
                originalelpasedtime = string.Empty;
                Start = true;
            }
        }

        private System.DateTime t0 = System.DateTime.MinValue;
        private string elpasedtime = string.Empty;
        public string ElpasedTime
        {
            get
            {
                // t0 stays at MinValue until Start is first set to true, so a stopwatch that was
                // never started reads zero.
                if (t0 == System.DateTime.MinValue)
                {
                    return "00:00:00";
                }

                TimeSpan ts = System.DateTime.Now - t0;

                // While paused, the cached string is returned unchanged, so the reading stays at
                // the last value taken while running. Only the Hours, Minutes and Seconds parts of
                // the span are formatted.
                if (start)
                {
                    elpasedtime = string.Format("{0}:{1}:{2}",
                        ts.Hours.ToString("00"),
                        ts.Minutes.ToString("00"),
                        ts.Seconds.ToString("00"));

                }

                return elpasedtime;

            }
        }

        private string originalelpasedtime = string.Empty;
        private string resumeelpasedtime = string.Empty;
        public string ResumeElpasedTime
        {
            get
            {
                TimeSpan originalts = new TimeSpan();
                // Empty or unparsable text leaves the span at zero. For example, a stored 00:01:30
                // plus a live run of 00:00:20 gives 00:01:50.
                TimeSpan.TryParse(originalelpasedtime, out originalts);
                TimeSpan elpasedts = new TimeSpan();
                TimeSpan.TryParse(ElpasedTime, out elpasedts);
                TimeSpan sumts = originalts + elpasedts;
                if (Start)
                {
                    resumeelpasedtime = string.Format("{0}:{1}:{2}",
                        sumts.Hours.ToString("00"),
                        sumts.Minutes.ToString("00"),
                        sumts.Seconds.ToString("00"));

                }

                // This covers the case where the getter has never run while Start was true, which
                // leaves the cache empty.
                if (string.IsNullOrWhiteSpace(resumeelpasedtime))
                {
                    return "00:00:00";
                }
                return resumeelpasedtime;

            }
        }

        public double ResumeElpasedMinutes
        {
            get
            {
                // Parses the hh:mm:ss text, so 00:01:30 gives 1.5 here and 90 in
                // ResumeElpasedSeconds. Anything below a second is lost.
                return TimeSpan.Parse(ResumeElpasedTime).TotalMinutes;
            }
        }

        public double ResumeElpasedSeconds
        {
            get
            {
                return TimeSpan.Parse(ResumeElpasedTime).TotalSeconds;
            }
        }

        public string SystemTimeMillisecond
        {
            get
            {
                System.DateTime currentTime = System.DateTime.Now;
                // The millisecond is appended without padding, so 7 ms shows as :7.
                return currentTime.ToString() + ":" + currentTime.Millisecond;
            }
        }

        private double DiffHours(System.DateTime startTime, System.DateTime endTime)
        {
            // The result is negative if startTime is later than endTime.
            TimeSpan ts = new TimeSpan(endTime.Ticks - startTime.Ticks);
            return ts.TotalHours;
        }

        public double IntervalHours
        {
            get
            {
                try
                {
                    // An empty record and a record that Convert.ToDateTime cannot parse both
                    // return Double.MaxValue. Callers therefore see a missing or invalid record as
                    // an endlessly long interval. Parse failures are also logged.
                    if (recordDateTime != "")
                    {
                        return DiffHours(Convert.ToDateTime(recordDateTime), System.DateTime.Now);
                    }
                    else
                    {
                        return Double.MaxValue;
                    }
                }
                catch (Exception ee)
                {
                    Log.Inner("SystemTime_IntervalHours_Exception:" + ee.Message, null);
                    return Double.MaxValue;
                }
            }
        }

        private string recordDateTime = string.Empty;

        [ParamAttribute("Control")]
        public string RecordDateTime
        {
            get
            {
                return recordDateTime;
            }
            set
            {
                recordDateTime = value;
            }
        }

        /// <summary>
        /// name of the instance
        /// </summary>
        public string Name { get; set; }

        public bool Load
        {
            set
            {
                // Setting false does nothing. Setting true deserializes the persisted state into
                // this instance through its serialization context.
                if (value == false)
                {
                    return;
                }

                SerializationContext context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }

        public bool Save
        {
            set
            {
                // As with Load, false does nothing. True serializes the current state and passes
                // it to the persistence service.
                if (value == false)
                {
                    return;
                }

                SerializationContext context = SerializationContext.GetContext(this);

                Obledex.Phoenix.Framework.PresistenceService.Save(this, context.Serialize());
            }
        }

    }
}
