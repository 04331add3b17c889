/*
 * Classifies DeviceTypeEnum values. Four door-wall variants count as door-wall devices, and the
 * PTP check adds PTP to that set.
 */
namespace netG
{
    public class DeviceTypeHelper
    {
        public static bool IsDoorWallDevice(DeviceTypeEnum deviceType)
        {
            return deviceType == DeviceTypeEnum.DoorWallCabinet ||
                deviceType == DeviceTypeEnum.DoorWallCabinetDoubleHead ||
                deviceType == DeviceTypeEnum.DoorWallCabinetST ||
                deviceType == DeviceTypeEnum.DoorWallCabinetW;
        }

        /// <summary>
        /// Builds on IsDoorWallDevice, so adding a variant there widens this check too.
        /// </summary>
        public static bool IsPTPAndDoorWallDevice(DeviceTypeEnum deviceType)
        {
            return IsDoorWallDevice(deviceType) || deviceType == DeviceTypeEnum.PTP;
        }
    }
}
