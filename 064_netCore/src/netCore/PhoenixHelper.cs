/*
 * Chooses the Phoenix G channel from the global process parameters, sending only quadrant 1 or 2
 * work on the two high equipment types to channel 1.
 */
using netG;
using Obledex.Phoenix.Framework;

namespace netCore
{
    public partial class PhoenixHelper
	{
		#region 判断是否含有360左(右)侧拉铆 、初始化
		//是否含有360拉铆
		static bool isHasPhxGPullRivet = false;
		//是否初始化拉铆
		static bool isInitailPhxGPullRivet = false;
        #endregion


        #region 获取当前通道
        public static dynamic GetCurrentChannel( Model.GlobalProcessParamUtil sixSideDrillGlobalParams)
		{
			
			// Both tests must pass: quadrant 2 on HighEquipment gives Ch1, while quadrant 3, or
			// quadrant 1 on another device type, gives Ch0.
			if ((sixSideDrillGlobalParams.CoorQuadrant== 1 || sixSideDrillGlobalParams.CoorQuadrant == 2) && ( sixSideDrillGlobalParams.DeviceTypeAll == netG.DeviceTypeEnum.HighEndEquipment|| sixSideDrillGlobalParams.DeviceTypeAll == netG.DeviceTypeEnum.HighEquipment) )
				return Phoenix.G.Ch1;
			else
				return Phoenix.G.Ch0;

		}
		#endregion
	}
}
