/*
 * Discovers EtherCAT servo drives through Phoenix.GetObject and returns their device information.
 * GetDeviceInfos walks the servo list up to five times, 100 ms apart, and stops after the first
 * pass that yields any drive. Each usable slot gets a PhoenixTransmitter opened on that slot and
 * an EtherCATChannel that reads the information. Drives are deduplicated by servo ID, and their
 * model must be one that GetDriverModel maps. The adapter is reached through the single Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.IMotion.Data;
using Obledex.Phoenix.Framework;
using Obledex.IMotion.Lib;
using Obledex.Phoenix.MotionControl.BusServo;

namespace NcTune.IMotion
{
    class PhoenixAdapter:Adapter
    {
        /// <summary>
        /// The private constructor makes Instance the only instance.
        /// </summary>
        public static readonly PhoenixAdapter Instance = new PhoenixAdapter();
        private PhoenixAdapter()
        {

        }
        public override void CleanCache()
        {
            
        }

        public override DeviceInfo[] GetDeviceInfos()
        {
            List<DeviceInfo> deviceInfos = new List<DeviceInfo>();
            HashSet<int> baseIds = new HashSet<int>();
            try
            {
                // Up to five passes: for example, if the first two passes find nothing, 200 ms
                // have been slept before the third starts.
                for (int j = 0; j < 5; j++)
                {
                    var servoIDs = (int[])Phoenix.GetObject("#Servos.ServoIDs");
                    for (int i = 0; i < servoIDs.Length; i++)
                    {
                        // A drive whose query throws is skipped; the drives already found are kept.
                        try
                        {
                            ServoServices servoServices = Phoenix.GetObject(string.Format("#Servos[{0}]", i)) as ServoServices;

                            // A slot is tried only if it holds a valid servo that is not lost,
                            // whose ID has not been counted yet, and whose model string is one of
                            // the mapped drive models.
                            if (servoServices != null && servoServices.ServoType != ServoTypeCode.INVALID && !baseIds.Contains(servoIDs[i]) && !servoServices.IsServoLost && !string.IsNullOrEmpty(GetDriverModel(servoServices.ServoModel)))
                            {
                                // The transmitter is opened here before its reads, which go through the
                                // IsOpen check.
                                EtherCATTransmitter transmitter = new PhoenixTransmitter(servoServices, i);
                                transmitter.Open();
                                EtherCATChannel etherCATChannel = new EtherCATChannel(transmitter);
                                DeviceInfo deviceInfo = etherCATChannel.GetDeviceInfo(null);
                                // Only drives whose information includes a model are kept, and
                                // only then is their ID marked as seen, so a failed read lets a
                                // later slot with the same ID be tried.
                                if (!String.IsNullOrEmpty(deviceInfo.OriginalModel))
                                {
                                    baseIds.Add(servoIDs[i]);
                                    deviceInfos.Add(deviceInfo);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (deviceInfos.Count > 0)
                        break;
                    else
                        System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                // Only the servo list itself failing gets here, before any drive was found.
                deviceInfos.Clear();
            }
            return deviceInfos.ToArray();
        }

        /// <summary>
        /// Opens the given transmitter itself and rejects information flagged with an unknown baud
        /// rate. It returns null when the transmitter is null, fails to open, or gives no usable
        /// information.
        /// </summary>
        DeviceInfo GetDeviceInfo(EtherCATTransmitter transmitter)
        {
            if (transmitter != null && transmitter.Open())
            {
                EtherCATChannel etherCATChannel = new EtherCATChannel(transmitter);
                DeviceInfo deviceInfo = etherCATChannel.GetDeviceInfo(null);
                if (deviceInfo != null && !deviceInfo.UnknownBaudRate)
                    return deviceInfo;
            }
            return null;
        }

        private static string GetDriverModel(string slaveName)
        {
            // Maps a servo model name to its drive model: WSD_M3_EC gives WSDM30808BE, while an
            // empty or unknown name gives null and that drive is skipped.
            var maps = new Dictionary<string, string>
            {
                {"WSD_M2_EC","WSDM20808BE"},
                {"WSD_M3_EC","WSDM30808BE"},
                {"WSD_M4_EC","WSDM40808BE"},
            };
            string model;
            if (string.IsNullOrEmpty(slaveName) || !maps.TryGetValue(slaveName, out model))
            {
                return null;
            }
            return model;
        }
    }
}
