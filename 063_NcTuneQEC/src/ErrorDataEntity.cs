/*
 * Plain record of one stored error result: an id, a date string, the test radius and speed, and
 * four quadrant errors. The constructor sets all of them, and they stay writable afterwards.
 */
using Obledex.Phoenix.LogService;

namespace NcTune.QEC
{
    public class ErrorDataEntity
    {
        public ErrorDataEntity(int id, string data, double radius, double speed, double hPosiErr, double hNegaErr, double vPosiErr, double vNegaErr)
        {
            Id = id;
            // The parameter named data becomes Date. The constructor stores every argument as
            // given, with no parsing or scaling.
            Date = data;
            Radius = radius;
            Speed = speed;

            HPosiErr = hPosiErr;
            HNegaErr = hNegaErr;
            VPosiErr = vPosiErr;
            VNegaErr = vNegaErr;
        }

        public int Id{ get; set; }

        public string Date { get; set; }

        public double Radius { get; set; }

        public double Speed { get; set; }


        public double HPosiErr { get; set; }
        public double HNegaErr { get; set; }
        public double VPosiErr { get; set; }
        public double VNegaErr { get; set; }
    }
}
