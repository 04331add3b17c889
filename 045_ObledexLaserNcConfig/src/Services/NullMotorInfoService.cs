/*
 * A do-nothing motor info service: every motor is named with the localized "not used" text, and no
 * motor has slaves. One shared instance is created lazily, with double-checked locking.
 */
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public class NullMotorInfoService : IMotorInfoService
    {
        private static readonly object _ctorLocker = new object();

        private static NullMotorInfoService _instance;

        private NullMotorInfoService()
        {
        }

        public static NullMotorInfoService Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_ctorLocker)
                    {
                        if (_instance == null)
                        {
                            _instance = new NullMotorInfoService();
                        }
                    }
                }

                return _instance;
            }
        }

        public string GetMotorName(int motorIndex)
        {
            return Localizer.LS("Text.LaserNcConfigPlus.Service.NoUse", "未使用");
        }

        /// <summary>
        /// Returns a new empty array on each call, never null.
        /// </summary>
        public int[] GetSlaveMotors(int masterMotorIndex) => new int[0];
    }
}
