/*
 * Holds one finished test record. The constructor copies the test radius and speed from a
 * QECAdjustParam, scales its four quadrant errors, and keeps the two PlaneDataEntity parameter
 * sets with their axis names. The creation time is stored as text.
 */
namespace NcTune.QEC
{
    public class AdvancedDataEntity
    {
        public AdvancedDataEntity(QECAdjustParam param, PlaneDataEntity mParam, PlaneDataEntity nParam, string hName, string vName)
        {
            // The text uses the current culture's default date format, so records made under
            // different regional settings look different.
            Date = System.DateTime.Now.ToString();
            Radius = param.TestRadius;
            Speed = param.TestSpeed;

            // QuadrantError must hold at least four entries, read in this order: horizontal
            // positive, horizontal negative, vertical positive, vertical negative. Each entry is
            // multiplied by 100, so 0.0123 is stored as 1.23.
            HPosiErr = param.QuadrantError[0] * 100;
            HNegaErr = param.QuadrantError[1] * 100;
            VPosiErr = param.QuadrantError[2] * 100;
            VNegaErr = param.QuadrantError[3] * 100;

            MParam = mParam;
            NParam = nParam;
            HName = hName;
            VName = vName;
        }

        public string Date { get; set; }

        public double Radius { get; set; }

        public double Speed
        {
            get;
            set;
        }

        public string HName { get; set; }

        public string VName { get; set; }

        public PlaneDataEntity MParam { get; set; }
        public PlaneDataEntity NParam { get; set; }


        public double HPosiErr { get; set; }
        public double HNegaErr { get; set; }
        public double VPosiErr { get; set; }
        public double VNegaErr { get; set; }
    }
}
