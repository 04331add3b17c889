/*
 * Selects the current channel's work coordinate offset object for door machining. It starts from a
 * per-channel default, which the device type can override, and for door/wall devices a station
 * code chosen from quadrant, symmetry and per-station settings.
 */
using netCore.Model;
using netG;

namespace netCore
{
    public partial class PhoenixHelper
    {
		public static object GetCurrentWorkCoorForDoor(GlobalProcessParamUtil paramStation, bool isSymmetry = false)
		{
			dynamic currentChannel = PhoenixHelper.GetCurrentChannel(paramStation);
			object channelDefault;
			// A channel named Ch1 defaults to G55, and every other channel defaults to G54.
			if (currentChannel.Name == "Ch1")
			{
				channelDefault = currentChannel.WorkCoor.G55;
			}
			else
			{
				channelDefault = currentChannel.WorkCoor.G54;
			}
			object workCoor = channelDefault;
			if (paramStation.DeviceTypeAll == DeviceTypeEnum.SgBrushMachineTable)
			{
				// Brush machine tables always use G55, whatever the channel.
				workCoor = currentChannel.WorkCoor.G55;
			}
			else if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
			{
				// With the station change check off, the channel default is kept.
				if (paramStation.ShowStationChangeCheck)
				{
					string input = CommonHelper.GetCodesCoorForDoor(paramStation.DoorWallStationType, paramStation.CoorQuadrant, isSymmetry, paramStation.CoorCodesLeftStation, paramStation.CoorCodesRightStation, paramStation.CoorCodesLeftStationSym, paramStation.CoorCodesRightStationSym);
					switch (input)
					{
					case "G55":
						workCoor = currentChannel.WorkCoor.G55;
						break;
					case "G56":
						workCoor = currentChannel.WorkCoor.G56;
						break;
					case "G57":
						workCoor = currentChannel.WorkCoor.G57;
						break;
					case "G58":
						workCoor = currentChannel.WorkCoor.G58;
						break;
					case "G59":
						workCoor = currentChannel.WorkCoor.G59;
						break;
					// Any unrecognised code, null included, falls back to G54 rather than to the
					// channel default.
					default:
						workCoor = currentChannel.WorkCoor.G54;
						break;
					}
				}
			}
			return workCoor;
		}
	}
}
