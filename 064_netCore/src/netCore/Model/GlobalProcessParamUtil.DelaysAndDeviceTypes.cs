/*
 * Turns the raw process-parameter record held in paramEntity into typed, read-only properties: M
 * code strings, delays, tool IDs, drill offsets and switches. Every getter reads paramEntity again
 * on each access and keeps no state of its own. Numeric switches become bools by comparing with 1.
 * A few values are clamped to zero or fall back to a sibling setting, and some answers depend on
 * StationType, DeviceTypeAll or flags on Phoenix.G. The dust-extraction diameters are parsed from
 * comma-separated text on every read.
 */
using System;
using System.Collections.Generic;
using netG;
using Obledex.Phoenix.Framework;

namespace netCore.Model
{
    public partial class GlobalProcessParamUtil
    {
        /// <summary>
        /// Chooses between the two stored thickness check codes. A station of type 左面板机 gets
        /// CheckBoardThickness, and every other StationType gets CheckBoardThickness2, the same
        /// string CheckBoardThickness2 below exposes directly.
        /// </summary>
        public string CheckBoardThicknessMCode => (StationType == netG.StationTypeEnum.左面板机) ? paramEntity.CheckBoardThickness : paramEntity.CheckBoardThickness2;

        /// <summary>
        /// Uses the same station switch as the thickness code, but the first-set field is named
        /// CheckBoardWidthM. For any station other than 左面板机 this returns exactly what
        /// CheckBoardWidthM2 returns.
        /// </summary>
        public string CheckBoardWidthMCode => (StationType == netG.StationTypeEnum.左面板机) ? paramEntity.CheckBoardWidthM : paramEntity.CheckBoardWidthM2;
        /// <summary>
        /// 等待后出板M代码
        /// </summary>
        public string WaitBackOutPanelMCode => paramEntity.WaitBackOutPanelMCode;

        /// <summary>
        /// 前出板M代码
        /// </summary>
        public string FrontOutPanelMCode => paramEntity.FrontOutPanelMCode;

        /// <summary>
        /// 后出板M代码
        /// </summary>
        public string BackOutPanelMCode => paramEntity.BackOutPanelMCode;


        /// <summary>
        /// The second-set check codes are also exposed raw, with no StationType test. Callers that
        /// read these get the second-set value even on a 左面板机 station.
        /// </summary>
        public string CheckBoardLenM2 => paramEntity.CheckBoardLenM2;

        /// <summary>
        /// This is the same string the thickness switch above returns for every station that is not
        /// 左面板机.
        /// </summary>
        public string CheckBoardThickness2 => paramEntity.CheckBoardThickness2;

        /// <summary>
        /// This is the same string the width switch above returns for every station that is not
        /// 左面板机.
        /// </summary>
        public string CheckBoardWidthM2 => paramEntity.CheckBoardWidthM2;




        #region 二代抛光履带机有关
        /// <summary>
        /// 右区域面板关闭M编码
        /// </summary>
        public string RightAreaPanelCloseMCode => paramEntity.RightAreaPanelCloseMCode;
        /// <summary>
        /// 右区域面板半开M编码
        /// </summary>
        public string RightAreaPanelHalfOpenMCode => paramEntity.RightAreaPanelHalfOpenMCode;
        /// <summary>
        /// 右区域面板打开M编码
        /// </summary>
        public string RightAreaPanelOpenMCode => paramEntity.RightAreaPanelOpenMCode;
        /// <summary>
        /// 右区域横向加工下降M编码
        /// </summary>
        public string RightAreaXHorPanelDownMCode => paramEntity.RightAreaXHorPanelDownMCode;
        /// <summary>
        /// 右区域横向加工上升M编码
        /// </summary>
        public string RightAreaXHorPanelUpMCode => paramEntity.RightAreaXHorPanelUpMCode;
        /// <summary>
        /// 右区域纵向加工下降M编码
        /// </summary>
        public string RightAreaYHorPanelDownMCode => paramEntity.RightAreaYHorPanelDownMCode;
        /// <summary>
        /// 右区域纵向加工上升M编码
        /// </summary>
        public string RightAreaYHorPanelUpMCode => paramEntity.RightAreaYHorPanelUpMCode;
        #endregion

        /// <summary>
        /// 左进规格1
        /// </summary>
        public string SideInCode => paramEntity.SideInCode;
        /// <summary>
        /// 右进规格1
        /// </summary>
        public string RightSideInCode => paramEntity.SideInCode2;
        /// <summary>
        /// 左出规格1
        /// </summary>
        public string SideOutCode => paramEntity.SideOutCode;
        /// <summary>
        /// 右出规格1
        /// </summary>
        public string RightSideOutCode => paramEntity.SideOutCode2;
        /// <summary>
        /// 压爪关闭延时
        /// </summary>
        public double DelayPawClose => paramEntity.DelayPawClose.Value;
        /// <summary>
        /// 压爪打开延时
        /// </summary>
        public double DelayPawOpen => paramEntity.DelayPawOpen.Value;
        /// <summary>
        /// 主压下降的延时
        /// </summary>
        public double MoveDownDelay => paramEntity.MoveDownDelay.Value;
        /// <summary>
        /// Like the paw, press, table and roller delays around it, this reads .Value, so the stored
        /// setting must be present. Among the delays, only the two horizontal drill delays below
        /// substitute a fallback: they take the first drill delay when their own setting is null.
        /// </summary>
        public double MoveUpDelay => paramEntity.MoveUpDelay.Value;
        // 进给前延时1
        public double DelayDrillSel => paramEntity.DelayDrillSel;
        //后退前延时1
        public double DelayDrillBack => paramEntity.DelayDrillBack;
        // 进给前延时2
        public double DelayHorDrillSel =>
            paramEntity.DelayHorDrillSel != null ? paramEntity.DelayHorDrillSel.Value : paramEntity.DelayDrillSel;
        //后退前延时2
        public double DelayHorDrillBack =>
            paramEntity.DelayHorDrillBack != null ? paramEntity.DelayHorDrillBack.Value : paramEntity.DelayDrillBack;
        //主锯进给前延时1
        public double DelayMainSel => paramEntity.DelayMainSel;
        // 主锯进给后延时2
        public double DelayMainBack => paramEntity.DelayMainBack;
        //主锯启动延时
        public double DelayMainStart => paramEntity.DelayMainStart;
        // 纵锯启动延时
        public double DelayDrillStart => paramEntity.DelayDrillStart.Value;
        //工作台打开延时
        public double TableOpenDelay => paramEntity.TableOpenDelay.Value;
        //工作台关闭延时
        public double TableCloseDelay => paramEntity.TableCloseDelay.Value;
        //工作台下降延时
        public double TableDownDelay => paramEntity.TableDownDelay.Value;
        //工作台上升延时
        public double TableUpDelay => paramEntity.TableUpDelay.Value;
        //进退料滚轮打开
        public double SideInDelay => paramEntity.SideInDelay.Value;
        //进退料滚轮关闭
        public double SideOutDelay => paramEntity.SideOutDelay.Value;
        /// <summary>
        /// 辅助托架下降延时
        /// </summary>
        public double AssistPalletDownDelay => paramEntity.AssistPalletDownDelay;
        /// <summary>
        /// 辅助托架回归延时
        /// </summary>
        public double AssistPalletBackDelay => paramEntity.AssistPalletBackDelay;
        /// <summary>
        /// 定位回归延时
        /// </summary>
        public double LocationBackDelay => paramEntity.LocationBackDelay;

        /// <summary>
        /// D02下托架升降M编码
        /// </summary>
        public string DownPalletCylinderOpenMCode => paramEntity.DownPalletCylinderOpenMCode;

        /// <summary>
        /// D02下托架升降M编码
        /// </summary>
        public string DownPalletCylinderCloseMCode => paramEntity.DownPalletCylinderCloseMCode;

        /// <summary>
        /// 压爪最大厚度
        /// </summary>
        public double? PawMaxThickness => paramEntity.PawMaxThickness;

        /// <summary>
        /// 压爪厚度
        /// </summary>
        public double? PawThickness => paramEntity.PawThickness;


        #region 上下两钻铝排机参数
        /// <summary>
        /// 上钻头z轴偏移
        /// </summary>
        public double? UpDrillOffsetZ => paramEntity.UpDrillOffsetZ;

        /// <summary>
        ///上钻头x轴长度
        /// </summary>
        public double? UpDrillXLength => paramEntity.UpDrillXLength;

        /// <summary>
        ///上钻头x轴偏移
        /// </summary>
        public double? UpDrillXOffset => paramEntity.UpDrillXOffset;

        /// <summary>
        ///上钻头y轴偏移
        /// </summary>
        public double? UpDrillYOffset => paramEntity.UpDrillYOffset;

        /// <summary>
        /// 下钻头z轴偏移
        /// </summary>
        public double? DownDrillOffsetZ => paramEntity.DownDrillOffsetZ;

        /// <summary>
        /// 下钻头x轴长度
        /// </summary>
        public double? DownDrillXLength => paramEntity.DownDrillXLength;

        /// <summary>
        /// 下钻头x轴偏移
        /// </summary>
        public double? DownDrillXOffset => paramEntity.DownDrillXOffset;

        /// <summary>
        /// 下钻头y轴偏移
        /// </summary>
        public double? DownDrillYOffset => paramEntity.DownDrillYOffset;

        /// <summary>
        /// 上纵钻2钻头z轴偏移
        /// </summary>
        public double? UpDrill2OffsetZ => paramEntity.UpDrill2OffsetZ;

        /// <summary>
        /// 上纵钻2钻头x轴长度
        /// </summary>
        public double? UpDrill2XLength => paramEntity.UpDrill2XLength;

        /// <summary>
        /// 上纵钻2钻头x轴偏移
        /// </summary>
        public double? UpDrill2XOffset => paramEntity.UpDrill2XOffset;

        /// <summary>
        /// 上纵钻2钻头y轴偏移
        /// </summary>
        public double? UpDrill2YOffset => paramEntity.UpDrill2YOffset;

        #endregion



        /// <summary>
        /// 下压铝块检测位置
        /// </summary>
        public double DownPalletPawCheckCoor => paramEntity.DownPalletPawCheckCoor.Value;

        /// <summary>
        /// 横排铣刀是否机械避让 开料机选项
        /// </summary>
        public bool IsAvoidMilling => paramEntity.IsAvoidMilling == 1;

        /// <summary>
        /// 3号板长
        /// </summary>
        public double Paw3PanelLength => paramEntity.Paw3PanelLength.Value;

        /// <summary>
        /// 4号板长
        /// </summary>
        public double Paw4PanelLength => paramEntity.Paw4PanelLength.Value;

        /// <summary>
        /// 压爪铝块机械手的停靠位置与实际定位位置的距离
        /// </summary>        
        public string PawLocationPosDistance => paramEntity.PawLocationPosDistance;

        /// <summary>
        /// 板上凹位基准线到板体上沿距离
        /// </summary>        
        public double UPawsConcaveUpXDis => paramEntity.UPawsConcaveUpXDis.Value;

        /// <summary>
        /// 板上凹位基准线到板体下沿距离
        /// </summary>        
        public double UPawsConcaveDownXDis => paramEntity.UPawsConcaveDownXDis.Value;

        /// <summary>
        /// 板上凹位基准线到复合机械爪长度
        /// </summary>        
        public double UPawsConcaveYLength => paramEntity.UPawsConcaveYLength.Value;

        /// <summary>
        /// U型复合机械爪匹配方式
        /// 0:不启用  1:低床工作台面U型机械爪  2:升降间体U型机械爪
        /// </summary>
        public int UClamppersMachingType => paramEntity.UClamppersMachingType < 0 || paramEntity.UClamppersMachingType > 2 ? 0 : paramEntity.UClamppersMachingType.Value;
        /// <summary>
        /// 是否是U型爪位
        /// </summary>
        public bool IsUPaws => UClamppersMachingType != 0;



        #region 翻转线参数

        /// <summary>
        /// 双通道上料测量位置
        /// </summary>
        public double? DoubleChannelMeasurePosition => paramEntity.DoubleChannelMeasurePosition;

        /// <summary>
        /// 双通道是否需要检测上料报数
        /// </summary>
        public bool IsNeedToEnterCountInDoubleChannel => paramEntity.IsNeedToEnterCountInDoubleChannel == 1;

        /// <summary>
        /// 下一块板上料检测安全区域类型
        /// </summary>
        public int NextPanelLoadSafeType => paramEntity.NextPanelLoadSafeType;

        /// <summary>
        /// 双通道上料动作触发M编码
        /// </summary>
        public string DoubleChannelLoadMCode => paramEntity.DoubleChannelLoadMCode;

        /// <summary>
        /// 双联空板流水到排板机下料M编码
        /// </summary>
        public string ConnectedNullPanelUnloadMCode => paramEntity.ConnectedNullPanelUnloadMCode;

        /// <summary>
        /// 双通道上料测量机通过测量轴测量料拱高
        /// </summary>
        public bool IsDoubleChannelMeasure
        {
            // The result is true only for the two device types tested below. For them, the answer
            // comes from the measurement settings when that object exposes IsMeasurementAxisMeas,
            // and is true otherwise.
            get
            {

                // Any other device type skips the measurement settings entirely and ends at the
                // final false.
                if (DeviceTypeAll == netG.DeviceTypeEnum.双通道测量机 ||
                    DeviceTypeAll == netG.DeviceTypeEnum.双联排板机)
                {
                    // The presence test guards the read, so a measurement object without
                    // IsMeasurementAxisMeas never reaches the property access on the next line.
                    if (PhoenixHelper.IsPropertyExist(Phoenix.G.Measurement, "IsMeasurementAxisMeas"))
                    {
                        // Returns the stored flag as it is, so a device of either type can turn
                        // axis measurement off.
                        return Phoenix.G.Measurement.IsMeasurementAxisMeas;
                    }
                    // When the flag is absent, these two device types default to measuring by
                    // axis.
                    return true;
                }
                return false;
            }
        }
        #endregion
        /// <summary>
        ///是否有四个压爪的匹配
        /// </summary>
        public bool HasFourPawsMaching
        {
            // Depends only on the device type, with no parameter or app flag involved. For
            // 数控电磁感应加热机 it is always true, and for every other type it is false.
            get
            {
                //数控电磁感应加热机
                return DeviceTypeAll == netG.DeviceTypeEnum.数控电磁感应加热机;
            }
        }


        /// <summary>
        ///是否有三个压爪的匹配
        /// </summary>
        public bool HasThreePawsMaching
        {
            // Unlike the four-paw check, the device type alone is not enough here: the app setting
            // must also enable the third clamp.
            get
            {
                //角码机
                if (DeviceTypeAll == netG.DeviceTypeEnum.数控角码机)
                {
                    // Because && short-circuits, EnableClamp3 is read only after IsPropertyExist
                    // has confirmed it on Phoenix.G.App. A missing property yields false.
                    return PhoenixHelper.IsPropertyExist(Phoenix.G.App, "EnableClamp3") && Phoenix.G.App.EnableClamp3;
                }

                // Every other device type reports no three-paw matching, whatever EnableClamp3
                // holds.
                return false;
            }
        }

        /// <summary>
        /// 高度待加工点距离机床行程安全距离 针对于垂直钻垂直锯进行准入保护  mm
        /// </summary>
        public double G00DistanceWithinSafeRegionForVerHole
        {
            // Clamps the stored distance so it is never negative. A stored -5 or 0 yields 0 and a
            // stored 15 yields 15, so callers can treat 0 as the single disabled value.
            get
            {
                //添加对于垂直孔x,y向机头坐标的合法性判断 入加工路径 G00路径点不能小于0
                if (paramEntity.G00DistanceWithinSafeRegionForVerHole <= 0)
                {
                    // Negative inputs are folded into 0 here, so no G00 safe distance below zero
                    // reaches the path code.
                    return 0;
                }
                // Positive values pass through unchanged, with no upper limit applied.
                return paramEntity.G00DistanceWithinSafeRegionForVerHole;
            }
        }

        /// <summary>
        /// 高度待加工点距离机床行程安全距离 针对于水平钻水平锯进行准入保护  mm
        /// </summary>
        public double G00DistanceWithinSafeRegionForHorHole
        {
            // Applies the same clamp as the vertical-hole distance to the separate horizontal-hole
            // setting. The two are independent, so one can be in use while the other is 0.
            get
            {
                //添加对于水平孔x,y向机头坐标的合法性判断 入加工路径 G00路径点不能小于0
                if (paramEntity.G00DistanceWithinSafeRegionForHorHole <= 0)
                {
                    //未启用 =0
                    return 0;
                }
                // Positive values pass through unchanged; a stored 8 yields 8.
                return paramEntity.G00DistanceWithinSafeRegionForHorHole;
            }
        }

        /// <summary>
        /// 上纵钻吸尘进给距离
        /// </summary>
        public double SawDustFeedDistanceForUpVerHole => paramEntity.SawDustFeedDistanceForUpVerHole;

        /// <summary>
        /// 上纵钻吸尘后退距离
        /// </summary>
        public double SawDustBackDistanceForUpVerHole => paramEntity.SawDustBackDistanceForUpVerHole<0 ? 0 :paramEntity.SawDustBackDistanceForUpVerHole;

        /// <summary>
        /// 上纵钻吸尘吸附的最小孔径的值
        /// </summary>
        public double SawDustBackDiameterMin
        {
            // Splits SawDustBackDiameter on commas and keeps the smallest parsed value, so
            // "6,8,10" gives 6. The string itself must not be null.
            get
            {
                // A new array is built on every read, so callers that read this in a loop repeat
                // the parse each time.
                var arr = paramEntity.SawDustBackDiameter.Split(',');
                // The seed is larger than any real diameter. Split always yields at least one
                // token, so the seed never survives to the return.
                double min = double.MaxValue;

                // Empty tokens are not removed, so "6,,10" or a trailing comma adds an empty entry
                // to the loop.
                foreach (string a in arr)
                {
                    // The TryParse result is ignored, so a token that fails to parse, such as ""
                    // or "abc", leaves value at 0. Parsing follows the current culture's number
                    // format.
                    double.TryParse(a, out var value);
                    // A failed token therefore pulls the minimum down to 0, so "6,,10" yields 0.
                    // Negative entries are kept, so "-2,6" returns -2.
                    min = Math.Min(value, min);
                }
                // An empty setting splits into one empty token that parses as 0, so the minimum is
                // 0 rather than double.MaxValue.
                return min;
            }
        }

        /// <summary>
        /// 上纵钻吸尘吸附的最大孔径的值
        /// </summary>
        public double SawDustBackDiameterMax
        {
            // Mirrors the minimum over the same SawDustBackDiameter text, so both bounds come from
            // one list; "6,8,10" gives 10.
            get
            {
                var arr = paramEntity.SawDustBackDiameter.Split(',');
                // The seed is smaller than any real value, so the first token always replaces it.
                double max = double.MinValue;
                foreach (string a in arr)
                {
                    // A failed token also counts as 0 here. That matters only when every valid
                    // entry is negative: "-3,x" returns 0.
                    double.TryParse(a, out var value);
                    max = Math.Max(value, max);
                }
                // An empty setting yields 0, not double.MinValue.
                return max;
            }
        }

        /// <summary>
        /// Parses a different setting, SawDustBackPerDiameter, into its positive entries in the
        /// order written. "6,x,0,-2,8,6" gives [6, 8, 6]: duplicates are kept, and unparsable, zero
        /// and negative entries are dropped.
        /// </summary>
        public List<double> SawDustBackDiameters
        {
            get
            {
                // The string must be non-null. An empty string yields a single empty token, which
                // is dropped, giving an empty list.
                var arr = paramEntity.SawDustBackPerDiameter.Split(',');
                // A new list is returned on every read, so changing it affects neither the stored
                // setting nor later reads.
                var list = new List<double>();
                foreach (string a in arr)
                {
                    // As in the min and max, a failed parse leaves value at 0, which the positive
                    // test below then discards.
                    double.TryParse(a, out var value);
                    // Only values strictly above 0 are kept, so a literal "0" is treated the same
                    // as a bad token.
                    if (value > 0)
                    {
                        list.Add(value);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// 下纵钻吸尘
        /// </summary>
        public bool IsSawDustBackForDownVerHole => paramEntity.IsSawDustBackForDownVerHole == 1;


        /// <summary>
        /// 下横钻吸尘
        /// </summary>
        public bool IsSawDustBackForDownHorHole => paramEntity.IsSawDustBackForDownHorHole == 1;

        /// <summary>
        /// 使用上主锯进行宽板加工要求的板宽 mm
        /// </summary>
        public double MinPanelWidthForUpMainPress => paramEntity.MinPanelWidthForUpMainPress;

        /// <summary>
        /// 是否开料机设备使用上锯驱动宽板进行加工穿大孔
        /// </summary>
        public bool IsBigHoleUseUpMainPress => paramEntity.IsBigHoleUseUpMainPress == 1;

        /// <summary>
        /// 当下锯（压锯或者主锯）进行大孔加工时最小的压下距离， mm
        /// 在此距离下才能进行大孔加工的下锯压下
        /// </summary>
        public double MinMainPressDownDistance => paramEntity.MinMainPressDownDistance;

        /// <summary>
        /// 下锯（压锯或者主锯）压下距离（开始钻孔起始位置距离板面）小于此值时，所有孔都钻孔(顶部有凹陷的孔也钻孔)， mm
        /// </summary>
        public double MinDistanceForMainPressDown => paramEntity.MinDistanceForMainPressDown;

        /// <summary>
        /// 设备在启动分厘调孔时，横向距板顶凹陷下或板后凹陷下安全距离，即60KA
        /// 设定横向钻孔的起钻偏移凹陷距离，合法上限值，mm
        /// </summary>
        public double MaxWidthForIgnoreSunken => paramEntity.MaxWidthForIgnoreSunken;

        /// <summary>
        /// 第一刀铣削速度
        /// </summary>
        public double LamelloOnePathEndSpeed => paramEntity.LamelloOnePathEndSpeed;
        /// <summary>
        /// 横探横直线孔实际机床加工时对板上凹位顶部处进行安全避让距离 d 单位 mm
        /// </summary>
        public double HorSlotToPanelConcaveAngelAvoidDistance => paramEntity.HorSlotToPanelConcaveAngelAvoidDistance;
        /// <summary>
        /// 横探横接近端面的直线孔实际机床加工时对板体下沿处进行安全避让距离 D 单位 mm
        /// </summary>
        public double HorSlotToPanelEdgeAvoidDistance => paramEntity.HorSlotToPanelEdgeAvoidDistance;

        /// <summary>
        /// 是否一键生成加工程序
        /// </summary>
        public bool IsAutoRun => paramEntity.IsAutoRun == 1;

        /// <summary>
        /// 是否一键生成加工程序:并生成NC空文件
        /// </summary>
        public bool IsAutoRunAndExceptionEmptyNc => paramEntity.IsAutoRun == 1 && paramEntity.IsGenEmptyNcFileForAutoRun == 1;

        /// <summary>
        /// 是否生成代加工空nc
        /// </summary>
        public bool AllowNcForEmptyPanel => paramEntity.NcForEmptyPanel == 1;

        /// <summary>
        /// 是否一键生成加工程序:并忽略所有客户工艺
        /// </summary>
        public bool IsIgnoreAllObjectsAutoRun => paramEntity.IsAutoRun == 1 && paramEntity.IsIgnoreAllObjectsAutoRun == 1;

        /// <summary>
        /// 是否一键生成加工程序:并自动删除错误的任务
        /// </summary>
        public bool IsAutoDeleteErrorTask => paramEntity.IsAutoDeleteErrorTask == 1;

        /// <summary>
        /// 斜探平面加工的刀具ID
        /// </summary>
        public string ObliqueFaceToolNumber => paramEntity.ObliqueFaceToolNumber;
        /// <summary>
        /// 斜探横销上下角加工的刀具ID
        /// </summary>
        public string ObliqueSawToolNumberForLamello => paramEntity.ObliqueSawToolNumberForLamello;

        /// <summary>
        /// 斜下纵钻/斜上纵钻钻孔加工的刀具ID
        /// </summary>
        public string ObliqueHoleToolNumber => paramEntity.ObliqueHoleToolNumber;

        /// <summary>
        /// 侧孔位钻孔加工的刀具ID
        /// </summary>
        public string SideObliqueHoleToolNumber => paramEntity.SideObliqueHoleToolNumber;

        /// <summary>
        /// 横销钻孔加工的刀具ID
        /// </summary>
        public string LamelloHoleToolNumber => paramEntity.LamelloHoleToolNumber;

        /// <summary>
        /// 上横锯可转动
        /// </summary>
        public bool IsRotatingSpindle => DeviceTypeAll == netG.DeviceTypeEnum.数控沙尘回收机 ? true : (paramEntity.IsRotatingSpindle == 1);

        /// <summary>
        /// 是否启用原始程序识别子程序程序 默认为不启用-国产锯切需要
        /// </summary>
        public bool IsSearchSubFile => paramEntity.IsSearchSubFile == 1;

        /// <summary>
        /// 是否启用id105刀e_no属性计算 主要针对国产锯切项目提的需求
        /// </summary>
        public bool IsUseToolNumberInMprID105 => paramEntity.IsUseToolNumberInMprID105 == 1;

        /// <summary>
        /// 是否启用XML 三面机类型 在代码片1中应用Workpiece属性
        /// </summary>
        public bool IsWLXMLType3SideGenCode1Process => paramEntity.IsWLXMLType3SideGenCode1Process == 1;

        /// <summary>
        /// 是否启用双键割槽机XML 启用刀具标注 当Y为0时 取非0值最小的值作为YT 节省换刀次数
        /// </summary>
        public bool IsSVJXMLEnableToolMark => paramEntity.IsSVJXMLEnableToolMark == 1;

        /// <summary>
        /// 是否勾选板件打孔检测属性为需要检测？此环节会自动输出孔不在板内的孔的信息
        /// </summary>
        public bool IsCheckHoleInPanel => paramEntity.IsCheckHoleInPanel == 1;

        /// <summary>
        /// 用于刀具匹配的Mpr工艺 例如需要将500(铣削工艺) id='123' 中的123 id按数值升序进行排序标序号
        /// </summary>
        public string MprIDsForToolMatch => paramEntity.MprIDsForToolMatch + ";";

        /// <summary>
        /// 是否选择了ID101/103/113异型功能
        /// </summary>
        public bool IsMprID105ID113Routing => paramEntity.IsMprID105ID113Routing == 1;

        /// <summary>
        /// 是否ID101/103/113工艺启用深度属性
        /// </summary>
        public bool IsMprID105ID113ReadZ => paramEntity.IsMprID105ID113ReadZ == 1;

        /// <summary>
        /// 是否ID101/103/113工艺启用进给速度属性
        /// </summary>
        public bool IsMprID105ID113EnableFSpeed => paramEntity.IsMprID105ID113EnableFSpeed == 1;

        /// <summary>
        /// 上横铣是否启用刀径路层加工模式 启用后需要勾选了ID103和113工艺
        /// </summary>
        public bool IsUpMillingToolCutterRouteLayerMachining => paramEntity.IsUpMillingToolCutterRouteLayerMachining == 1;


        /// <summary>
        /// 左端边线到侧压距离
        /// </summary>
        public double MinDistanceBetweenLeftHoleAndSidePressPanelEdge => paramEntity.MinDistanceBetweenLeftHoleAndSidePressPanelEdge;

        /// <summary>
        /// 右端边线到侧压距离
        /// </summary>
        public double MinDistanceBetweenRightHoleAndSidePressPanelEdge => paramEntity.MinDistanceBetweenRightHoleAndSidePressPanelEdge;

    }
}
