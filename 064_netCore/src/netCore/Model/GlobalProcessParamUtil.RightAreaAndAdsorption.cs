/*
 * Exposes the stored process parameters in paramEntity as read-only properties covering right-area
 * paws, spindles, slots, side milling, panel rotation, in-process measuring and the adsorption
 * layout. Most members hand a field back unchanged or turn an integer flag into a bool by
 * comparing it with 1. A few clamp a value to a floor (2 or 0.1), and several split
 * comma-separated text into numbers, falling back to 0 or null when the text does not have the
 * expected shape. SideChangePaw combines the side-lean range with IsEnableSide and PawLength.
 * AxisCFaceInZeroDic builds a key-to-face lookup from a manual setting and the tool table, and
 * caches it until isAxisCFaceInZeroUpdate is set again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrillService;
using Obledex.Phoenix.Localization;
using netToolLib;
using ToolParaManagement;

namespace netCore.Model
{
    public partial class GlobalProcessParamUtil
    {
        /// <summary>
        /// These code strings are passed through exactly as stored. Each getter reads paramEntity
        /// on every access and caches nothing, so a change to the entity shows up on the next read.
        /// </summary>
        public string Paw3FloatingDownCode { get { return paramEntity.Paw3FloatingDownCode; } }
        public string Paw3FloatingUpCode { get { return paramEntity.Paw3FloatingUpCode; } }
        public string Paw4FloatingDownCode { get { return paramEntity.Paw4FloatingDownCode; } }
        public string Paw4FloatingUpCode { get { return paramEntity.Paw4FloatingUpCode; } }
        public string RightAreaUpSpindleDownReadyCode { get { return paramEntity.RightAreaUpSpindleDownReadyCode; } }
        public string RightAreaDownSpindleDownReadyCode { get { return paramEntity.RightAreaDownSpindleDownReadyCode; } }

        /// <summary>
        /// The gap limits are returned as stored, with no ordering enforced between them. Callers
        /// should check IsTableGapEnabled before using them.
        /// </summary>
        public double TableGapMaxXCoor { get { return paramEntity.TableGapMaxXCoor; } }
        public double TableGapMinXCoor { get { return paramEntity.TableGapMinXCoor; } }
        /// <summary>
        /// The gap counts as enabled only when the maximum is strictly above the minimum. Equal
        /// limits, such as both left at 0, or reversed limits, such as 500 and 300, both read as
        /// disabled.
        /// </summary>
        public bool IsTableGapEnabled { get { return paramEntity.TableGapMaxXCoor > paramEntity.TableGapMinXCoor; } }

        public double PawUpLimitXCoor { get { return paramEntity.PawUpLimitXCoor; } }
        public double PawLowerLimitXCoor { get { return paramEntity.PawLowerLimitXCoor; } }
        /// <summary>
        /// Slot width compensation is split by spindle side (up/down) and by axis (X/Y), giving
        /// four independent values with no cross-checking.
        /// </summary>
        public double UpXDirSlotWidthComp { get { return paramEntity.UpXDirSlotWidthComp; } }
        public double UpYDirSlotWidthComp { get { return paramEntity.UpYDirSlotWidthComp; } }
        public double DownXDirSlotWidthComp { get { return paramEntity.DownXDirSlotWidthComp; } }
        public double DownYDirSlotWidthComp { get { return paramEntity.DownYDirSlotWidthComp; } }

        /// <summary>
        /// Returns the raw integer rather than a bool, so callers can tell apart every value
        /// stored, not just 0 and 1.
        /// </summary>
        public int UsingFixLocation { get { return paramEntity.UsingFixLocation; } }
        /// <summary>
        /// Turns the comma-separated FixedLocationRange text into an ordered (min, max) pair,
        /// whatever order the numbers are written in.
        /// </summary>
        public Tuple<double, double> FixedLocationRange
        {
            get
            {
                // Split always returns at least one element, so the list below is never empty and
                // Min/Max cannot fail for an empty sequence.
                string[] strRangeArray = paramEntity.FixedLocationRange.Split(',');
                List<double> rangeList = new List<double>();
                foreach (var item in strRangeArray)
                {
                    double temp;
                    // When a part fails to parse, TryParse leaves temp at 0, and that 0 takes part
                    // in the Min/Max. For example, "abc,200" gives (0, 200).
                    double.TryParse(item, out temp);
                    rangeList.Add(temp);
                }
                // Any number of parts is accepted and only the extremes are kept. For example,
                // "120,30,80" gives (30, 120), and a single "50" gives (50, 50).
                return new Tuple<double, double>(rangeList.Min(), rangeList.Max());
            }
        }

        /// <summary>
        /// Flags stored as integers become true only for exactly 1. Values such as 0, 2 or -1 all
        /// read as false.
        /// </summary>
        public bool IsFixedLocationAvoidSidePress { get { return paramEntity.IsFixedLocationAvoidSidePress == 1; } }
        public bool IsMovableLocationSinglePoint { get { return paramEntity.IsMovableLocationSinglePoint == 1; } }
        
        #region 使用侧铣功能相关参数(20230308)
        public double UseSideDrillNearPawMaxDistance { get { return paramEntity.UseSideDrillNearPawMaxDistance; } }
        public double UseSideDrillNearSidePressMaxDistance { get { return paramEntity.UseSideDrillNearSidePressMaxDistance; } }
        /// <summary>
        /// Returns a fixed value instead of reading paramEntity, so changing the stored parameters
        /// has no effect on it.
        /// </summary>
        public double UseSideDrillSafeDistanceExpend { get { return 35.0; } }
        public double UseSideDrillNearPanelHeadMaxDistance { get { return paramEntity.UseSideDrillNearPanelHeadMaxDistance; } }
        public double UseSideDrillNearPanelTailMaxDistance { get { return paramEntity.UseSideDrillNearPanelTailMaxDistance; } }
        #endregion

        /// <summary>
        /// Like the other "== 1" flags, any stored value other than 1 means false.
        /// </summary>
        public bool PawLocationFirst { get { return paramEntity.PawLocationFirst == 1; } }
        public double VacuumXMinusCoor { get { return paramEntity.VacuumXMinusCoor; } }
        public double VacuumYCoorWithPaw { get { return paramEntity.VacuumYCoorWithPaw; } }
        public bool IsMeasurePosForDoubleMeasure { get { return paramEntity.IsMeasurePosForDoubleMeasure == 1; } }
        public bool IsPawNeedAvoidVacuumForMovableLocation { get { return paramEntity.IsPawNeedAvoidVacuumForMovableLocation == 1; } }


        /// <summary>
        /// The tool split and signal share settings are raw strings. Their format is interpreted by
        /// whatever consumes them, not here.
        /// </summary>
        public string UpSpindleToolsSplit { get { return paramEntity.UpSpindleToolsSplit; } }
        public string UpRightSpindleToolsSplit { get { return paramEntity.UpRightSpindleToolsSplit; } }
        public string SpindleMultiSignalShare { get { return paramEntity.SpindleMultiSignalShare; } }

        /// <summary>
        /// Takes the first comma-separated part of SidePressXRange as the lower X bound. It is null
        /// only when the setting is null or empty.
        /// </summary>
        public double? SidePressXRangeMin
        {
            get
            {
                if (!string.IsNullOrEmpty(paramEntity.SidePressXRange))
                {
                    string[] xRangeArr = paramEntity.SidePressXRange.Split(',');
                    // A non-empty string always passes this check, because Split returns at least
                    // one element. A string with no comma therefore still yields a minimum.
                    if (xRangeArr.Length > 0)
                    {
                        double temp;
                        double.TryParse(xRangeArr[0], out temp);
                        // If the part does not parse, the result is 0 rather than null. For
                        // example, "x,900" gives a minimum of 0.
                        return temp;
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Takes the second comma-separated part as the upper X bound. The two bounds are read
        /// separately and are not sorted, so "900,100" gives a minimum of 900 and a maximum of 100.
        /// </summary>
        public double? SidePressXRangeMax
        {
            get
            {
                if (!string.IsNullOrEmpty(paramEntity.SidePressXRange))
                {
                    string[] xRangeArr = paramEntity.SidePressXRange.Split(',');
                    // A second part must exist. For example, "300" alone gives a minimum of 300
                    // and a null maximum. Any parts after the second are ignored.
                    if (xRangeArr.Length > 1)
                    {
                        double temp;
                        double.TryParse(xRangeArr[1], out temp);
                        return temp;
                    }
                }

                return null;
            }
        }

        public double CylinderToBeforeDistance { get { return paramEntity.CylinderToBeforeDistance; } }
        /// <summary>
        /// Returns the raw integer mode. No range check is made here.
        /// </summary>
        public int SlotBlindMachingType { get { return paramEntity.SlotBlindMachingType; } }
        public bool SelectToolForUpDownMilling { get { return paramEntity.SelectToolForUpDownMilling == 1; } }
        public bool SelectToolForSideMilling { get { return paramEntity.SelectToolForSideMilling == 1; } }
        public bool SelectToolForOutMilling { get { return paramEntity.SelectToolForOutMilling == 1; } }//外型挑刀计算
        public bool IsOutMillingSelectDownTools { get { return paramEntity.IsOutMillingSelectDownTools == 1; } }

        public bool StartRunningIn { get { return paramEntity.StartRunningIn == 1; } }
        public string RightAreaAllPawsOpenM { get { return paramEntity.RightAreaAllPawsOpenM; } }
        public string RightAreaAllPawsCloseM { get { return paramEntity.RightAreaAllPawsCloseM; } }
        public string RightAreaPawClose { get { return paramEntity.RightAreaPawClose; } }
        public string RightAreaPawLoosen { get { return paramEntity.RightAreaPawLoosen; } }
        public string RightAreaPaw2Close { get { return paramEntity.RightAreaPaw2Close; } }
        public string RightAreaPaw2Loosen { get { return paramEntity.RightAreaPaw2Loosen; } }
        public string RightAreaLocationDown { get { return paramEntity.RightAreaLocationDown; } }
        public string RightAreaLocationUp { get { return paramEntity.RightAreaLocationUp; } }

        public string DownSpindle2CyOnM { get { return paramEntity.DownSpindle2CyOnM; } }
        public string DownSpindle2CyOffM { get { return paramEntity.DownSpindle2CyOffM; } }

        public string RightAreaLocationUpReadyCode { get { return paramEntity.RightAreaLocationUpReadyCode; } }
        public string RightAreaUpSpindlePreSatrtCode { get { return paramEntity.RightAreaUpSpindlePreSatrtCode; } }
        public string RightAreaDownSpindlePreSatrtCode { get { return paramEntity.RightAreaDownSpindlePreSatrtCode; } }
        public string RightAreaFrontOutPanelMCode { get { return paramEntity.RightAreaFrontOutPanelMCode; } }
        public string RightAreaBackOutPanelMCode { get { return paramEntity.RightAreaBackOutPanelMCode; } }


        /// <summary>
        /// Same 1-means-true rule as the other flags.
        /// </summary>
        public bool MainPressLowerTool { get { return paramEntity.MainPressLowerTool == 1; } } 
        public int DownPalletType { get { return paramEntity.DownPalletType; } }

        /// <summary>
        /// 是否非固定托板支持侧面刀（侧铣、侧孔）
        /// (20200826) 修改为是否启用非固定托板功能
        /// </summary>
        public bool IsNoneFixedPalletSupportSideTool { get { return paramEntity.IsNoneFixedPalletSupportSideTool == 1; } }

        public int NoneFixedPalletSupportPosSource { get { return paramEntity.NoneFixedPalletSupportPosSource; } }
        /// <summary>
        /// The public name differs from the entity field it reads
        /// (RotateAntiClock90WhenSmallLength), so a rename must keep both sides in step.
        /// </summary>
        public bool IsRotateAntiClock90WhenSmallLength { get { return paramEntity.RotateAntiClock90WhenSmallLength == 1; } }

        /// <summary>
        /// The rotation, flip and angle settings are raw integers passed through without
        /// validation. Their meaning is decided by the callers.
        /// </summary>
        public int PanelRotateType { get { return paramEntity.PanelRotateType; } }
        public int PanelRotateAngle { get { return paramEntity.PanelRotateAngle; } }
        public int PanelFlipType { get { return paramEntity.PanelFlipType; } } 
        public int SpecialPanelFlipType { get { return paramEntity.SpecialPanelFlipType; } } 
        public int PanelRotateTypeForDoor { get { return paramEntity.PanelRotateTypeForDoor; } }
        public int PanelRotateAngleForDoor { get { return paramEntity.PanelRotateAngleForDoor; } }
        public int LimitLongSideXOrY { get { return paramEntity.LimitLongSideXOrY; } }
        public double DownPalletYSafeDistance { get { return paramEntity.DownPalletYSafeDistance; } }
        /// <summary>
        /// The forbidden-tool list is raw text. This getter does not split it.
        /// </summary>
        public string AssistDownPalletForbiddonTools { get { return paramEntity.AssistDownPalletForbiddonTools; } }
        public bool SortMillingFromFileDefault { get { return paramEntity.SortMillingFromFileDefault == 1; } }

        /// <summary>
        /// The rule is an integer mode, and the matching ratio/speed setting comes back as unparsed
        /// text.
        /// </summary>
        public int RoutlineStartEndSlowRule { get { return paramEntity.RoutlineStartEndSlowRule; } } 
        public string RoutlineStartEndSlowRatioSpeed { get { return paramEntity.RoutlineStartEndSlowRatioSpeed; } }


        /// <summary>
        /// The up and down spindles each have their own depth threshold and paw avoid distance.
        /// Changing one pair does not affect the other.
        /// </summary>
        public double MaxSlotDepthForMinAvoidSpindle { get { return paramEntity.MaxSlotDepthForMinAvoidSpindle; } }
        public double MinAvoidDistanceSpindleToPaw { get { return paramEntity.MinAvoidDistanceSpindleToPaw; } }
        public double MaxSlotDepthForMinAvoidSpindleDown { get { return paramEntity.MaxSlotDepthForMinAvoidSpindleDown; } }
        public double MinAvoidDistanceSpindleToPawDown { get { return paramEntity.MinAvoidDistanceSpindleToPawDown; } }



        /// <summary>
        /// Same 1-means-true rule as the other flags.
        /// </summary>
        public bool CanHoleBySpindle { get { return paramEntity.CanHoleBySpindle == 1; } }
        public double MaxHorMaxDistanceToTop { get { return paramEntity.MaxHorMaxDistanceToTop; } }

        public int Hole35RotateRule { get { return paramEntity.Hole35RotateRule; } }    
        public int Hole35DoorRotateRule { get { return paramEntity.Hole35DoorRotateRule; } }
        public int DoorRotateRuleInFace { get { return paramEntity.DoorRotateRuleInFace; } }

        public bool IsAllowRotatePanelDuringProcessing { get { return paramEntity.IsAllowRotatePanelDuringProcessing == 1; } }

        /// <summary>
        /// Returns the raw integer, not a bool, even though it is named like a permission.
        /// </summary>
        public int PawAllowMerging { get { return paramEntity.PawAllowMerging; } } 
        public double MaxDisSpindleToPawSideForSlot { get { return paramEntity.MaxDisSpindleToPawSideForSlot; } }
        public double MaxDisSpindleToPawMidForSlot { get { return paramEntity.MaxDisSpindleToPawMidForSlot; } }

        public double FilterSplitedSlotSideDistance { get { return paramEntity.FilterSplitedSlotSideDistance; } }

        /// <summary>
        /// Like UseSideDrillSafeDistanceExpend, this returns a fixed value, not a stored parameter.
        /// </summary>
        public double MaxXSlotFirstAndTailLength { get { return 400.0; } }
        public bool IsDelayAfterBackSpindle { get { return paramEntity.IsDelayAfterBackSpindle == 1; } }//孔侧刀延迟回刀选项状态：1-勾选 0-不勾选

        public double MaxSlotLength { get { return paramEntity.MaxSlotLength; } }//槽最大长度
        public double HorToTopDistanceWithPaw { get { return paramEntity.HorToTopDistanceWithPaw; } }//带压脚时槽孔距离
        public double ToTopSafeDToPawSideForFB { get { return paramEntity.ToTopSafeDToPawSideForFB; } }
        public double ToTopSafeDToPawSideForLR { get { return paramEntity.ToTopSafeDToPawSideForLR; } }

        public double PawAvoidDistanceForLeftHor { get { return paramEntity.PawAvoidDistanceForLeftHor; } }//压脚避让距离设置-后
        public double PawAvoidDistanceForRightHor { get { return paramEntity.PawAvoidDistanceForRightHor; } }//压脚避让距离设置-前
        public double PawAvoidDistanceXUpForFR { get { return paramEntity.PawAvoidDistanceXUpForFR; } }//压脚前后避让定制X-上
        public double PawAvoidDistanceXDownForFR { get { return paramEntity.PawAvoidDistanceXDownForFR; } }//压脚前后避让定制X-下

        public bool PawAvoidDistanceIsBaseTool { get { return paramEntity.PawAvoidDistanceIsBaseTool == 1; } }//压脚避让距离设置选中依据刀-前后

        /// <summary>
        /// Raw integer slot spindle mode.
        /// </summary>
        public int SpindleForSlotType { get { return paramEntity.SpindleForSlotType; } }


        /// <summary>换压脚 (客户无需压脚)
        /// 换压脚-需要X方向调用所有压脚
        /// </summary>
        public bool SideChangePaw
        {
            // Returns true only when all of these hold: the stored SideChangePaw mode is 1 or 2,
            // IsEnableSide is true, both ends of the side-lean range are present, and the span
            // between them is longer than PawLength.
            get
            {
                // Only modes 1 and 2 can enable paw changing. Any other stored value, such as 0,
                // gives false at once. SideChangePawStyle exposes which mode was chosen.
                if (this.paramEntity.SideChangePaw == 1 || this.paramEntity.SideChangePaw == 2)
                {
                    if (IsEnableSide)
                    {
                        // A missing or empty SideLeanXRange, or one with no second part, leaves an
                        // end null, and the result is false.
                        if (this.SideLeanXRangeMax != null && this.SideLeanXRangeMin != null)
                        {
                            // Worked example: SideLeanXRange "100,900" and PawLength 300 give a
                            // span of 800, which is more than 300, so the result is true. A span
                            // of exactly 300 gives false, because the test is strict.
                            if (this.SideLeanXRangeMax - this.SideLeanXRangeMin > PawLength)
                                return true;
                        }
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Exposes the raw SideChangePaw mode so callers can tell 1 from 2. The SideChangePaw
        /// property above only reports whether the conditions hold.
        /// </summary>
        public int SideChangePawStyle { get { return paramEntity.SideChangePaw; } }
        public string SideLeanXRange { get { return paramEntity.SideLeanXRange; } }
        /// <summary>
        /// Parses the first part of SideLeanXRange, following the same rules as SidePressXRangeMin.
        /// A non-empty string always yields a value, and an unparsable part gives 0.
        /// </summary>
        public double? SideLeanXRangeMin
        {
            get
            {

                if (!string.IsNullOrEmpty(paramEntity.SideLeanXRange))
                {
                    string[] xRangeArr = paramEntity.SideLeanXRange.Split(',');
                    if (xRangeArr.Length > 0)
                    {
                        double temp;
                        double.TryParse(xRangeArr[0], out temp);
                        return temp;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Parses the second part of SideLeanXRange. It is null when there is no comma. The values
        /// are not sorted, so a reversed range makes the span in SideChangePaw negative, which
        /// gives false.
        /// </summary>
        public double? SideLeanXRangeMax
        {
            get
            {
                if (!string.IsNullOrEmpty(paramEntity.SideLeanXRange))
                {
                    string[] xRangeArr = paramEntity.SideLeanXRange.Split(',');
                    if (xRangeArr.Length > 1)
                    {
                        double temp;
                        double.TryParse(xRangeArr[1], out temp);
                        return temp;
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Raw integer choice of where the length and width come from.
        /// </summary>
        public int LengthWidthSourceType { get { return paramEntity.LengthWidthSourceType; } }

        public double TrySafeDistanceSpindleSlot { get { return paramEntity.TrySafeDistanceSpindleSlot; } }
        public double MaxToolDiameterForUpMainPress { get { return paramEntity.MaxToolDiameterForUpMainPress; } }
        public double PanelDepthSlotTailExtendDis { get { return paramEntity.PanelDepthSlotTailExtendDis; } }
        public double PanelWidthEnableSide { get { return paramEntity.PanelWidthEnableSide; } }

        public bool SideMoveWithOther { get { return paramEntity.SideMoveWithOther == 1; } }

        /// <summary>
        /// Raw integer limit, with no clamping applied here.
        /// </summary>
        public int MaxAmountForAddToList { get { return paramEntity.MaxAmountForAddToList; } }

        /// <summary>
        /// Each added trim slot (head, side, tail) has its own enable flag and width. A width is
        /// meaningful only when its flag is 1.
        /// </summary>
        public bool IsAddPanelHeadSlot { get { return paramEntity.IsAddPanelHeadSlot == 1; }}
        public double AddedPanelHeadSlotWidth { get { return paramEntity.AddedPanelHeadSlotWidth; } }
        public bool IsAddPanelSideSlot { get { return paramEntity.IsAddPanelSideSlot == 1; } }
        public double AddedPanelSideSlotWidth { get { return paramEntity.AddedPanelSideSlotWidth; } }
        public bool IsAddPanelTailSlot { get { return paramEntity.IsAddPanelTailSlot == 1; } }
        public double AddedPanelTailSlotWidth { get { return paramEntity.AddedPanelTailSlotWidth; } }
        public int PanelTrimSlotProcessMoment { get { return paramEntity.PanelTrimSlotProcessMoment; } }
        /// <summary>进行板内槽加工后板铣槽@Only(nRAMCAM-4797)</summary>
        public bool IsAllowUpDownSlotPanelDepth { get { return paramEntity.IsAllowUpDownSlotPanelDepth == 1; } }

        /// <summary>是否同时有钻头和铣头,并且允许Gemel孔一次用两把刀钻孔（具体情况见以下说明） 
        /// 20220902不能简单的根据机床类型为二代机床、开启侧铣参数，就判断为gemel孔一次钻完 
        /// 因为有极少数情况，可能机床上有侧钻刀头但是没有侧铣刀头
        /// </summary>  
        public bool GemelHolesInOneTool { get { return paramEntity.GemelToolMachineType == 1; } }

        /// <summary>是否在加工中测量</summary>
        public bool EnableMeasureInMaching { get { return paramEntity.EnableMeasureInMaching == 1; } }
        /// <summary>加工中测量坐标X</summary>
        public double MeasureCoorXInMaching { get { return paramEntity.MeasureCoorXInMaching; } }
        /// <summary>加工中测量坐标Y</summary>
        public double MeasureCoorYInMaching { get { return paramEntity.MeasureCoorYInMaching; } }
        /// <summary>加工中测量坐标容差</summary>
        public double MeasureCoorTolerance { get { return paramEntity.MeasureCoorTolerance; } }
        /// <summary>加工中测量开始的M代码</summary>
        public string MeasureInMachingStartMCode { get { return paramEntity.MeasureInMarchingStartMCode; } }
        /// <summary>加工中测量结束的M代码</summary>
        public string MeasureInMachingEndMCode { get { return paramEntity.MeasureInMarchingEndMCode; } }


        /// <summary>
        /// Same 1-means-true rule as the other flags.
        /// </summary>
        public bool IsRunAvoidDistanceForToolSide { get { return paramEntity.IsRunAvoidDistanceForToolSide == 1; } }
        /// <summary>安全高度避让,手动上下钻孔开启后的安全距离</summary>
        public double AvoidDistanceForToolSide { get { return paramEntity.AvoidDistanceForToolSide; } }

        /// <summary>
        /// Reads the entity field IsDoneThroughHoleUpDown, which has a different name from this
        /// property.
        /// </summary>
        public bool IsDoneHoleUpDownDrill { get { return paramEntity.IsDoneThroughHoleUpDown == 1; } }
        /// <summary>侧钻孔上下钻孔下钻深度</summary>
        public double ThroughHoleDownDepth { get { return paramEntity.ThroughHoleDownDepth; } }
        /// <summary>侧钻孔上下钻孔上钻延伸长度</summary>
        public double ThroughHoleUpProlong { get { return paramEntity.ThroughHoleUpProlong; } }
        /// <summary>侧钻孔上下钻孔上钻避让距离</summary>
        public double ThroughHoleUpAvoidDistance { get { return (paramEntity.ThroughHoleUpAvoidDistance < 2) ? 2 : paramEntity.ThroughHoleUpAvoidDistance; } }
        /// <summary>侧钻孔上下钻孔容错值</summary>
        public double HoleUpDownDrillTolerance { get { return (paramEntity.ThroughHoleUpDownTolerance < 0.1) ? 0.1 : paramEntity.ThroughHoleUpDownTolerance; } }

        /// <summary>侧钻孔上下钻孔深孔钻孔深度容差</summary>
        public double MultiHoleDrillDepthTolerance { get { return (paramEntity.MultiHoleDrillDepthTolerance<0.1)?0.1:paramEntity.MultiHoleDrillDepthTolerance; } }

        /// <summary>上入口出口钱包位置</summary>
        public string DoorWalletPressCoor { get { return paramEntity.DoorWalletPressCoor; } }
        /// <summary>钱包扣压定制X长度</summary>
        public double DoorWalletPressLengthX { get { return paramEntity.DoorWalletPressLengthX; } }
        /// <summary>
        /// Pass-through, with no minimum applied, unlike the clamped through-hole tolerances above.
        /// </summary>
        public double DoorWalletPressLengthY { get { return paramEntity.DoorWalletPressLengthY; } }
        /// <summary>钱包扣压范围X长度</summary>
        public double DoorWalletPressMinRange { get { return paramEntity.DoorWalletPressMinLen; } }
        /// <summary>钱包扣压小板定制X长度</summary>
        public double DoorWalletPressMinLenForSmall { get { return paramEntity.DoorWalletPressMinLenForSmall; } }
        /// <summary>可挑刀设置深度刀库表中刀具深度 当前方式下刀设置的字体</summary>
        public string ToolsCanMachingDepth { get { return paramEntity.ToolsCanMachingDepth; } }
        /// <summary>优先置顶加工类型显示刀库表中加工类型列 孔 槽/通槽 铣型 字体</summary>
        public int HandleToolsTypeFirst { get { return paramEntity.HandleToolsTypeFirst; } }

        /// <summary>MPR合并方式 1:内缩到第一个坐标 2:中心点方式</summary>
        public int MPRMergeMethod { get { return paramEntity.MPRMergeMethod; } }
        /// <summary>MPR封边数据来源 1：面板料件属性 2：圆角异形数据来源</summary>
        public int MPREdgeSource { get { return paramEntity.MPREdgeSource; } }
        /// <summary>用来区分小孔图形是否要PTP转NC的特殊符号 0 默认值 5 默认值($)</summary>
        public int DistinguishIndexForScanPTPStation { get { return paramEntity.DistinguishIndexForScanPTPStation; } }
        /// <summary>用来区分小孔图形是否要PTP转NC的特殊符号 0 默认值 5 默认值($)</summary>
        public string DistinguishScanPTPStationCharacter { get { return paramEntity.DistinguishScanPTPStationCharacter; } }


        /// <summary>
        /// Display flags use the same 1-means-true rule.
        /// </summary>
        public bool ShowSideView { get { return paramEntity.ShowSideView == 1; } }
        public bool IsShowAdsorptionDisk { get { return paramEntity.IsShowAdsorptionDisk == 1; } }
        /// <summary>
        /// Adsorption block and strip sizes and spacings are raw doubles. No check is made that
        /// they are positive.
        /// </summary>
        public double AdsorptionBlockWidth { get { return paramEntity.AdsorptionBlockWidth; } }
        public double AdsorptionBlockLength { get { return paramEntity.AdsorptionBlockLength; } }
        public double AdsorptionBlockSpaceY { get { return paramEntity.AdsorptionBlockSpaceY; } }
        public double AdsorptionStripSpaceX { get { return paramEntity.AdsorptionStripSpaceX; } }
        /// <summary>NC机床上点阵上孔位置Y坐标</summary>
        public double LocationNPosY
        {
            // Reads the first of exactly two comma-separated parts of LocationNPos as the Y
            // coordinate. Note that Y comes first here.
            get
            {
                string[] location = paramEntity.LocationNPos.Split(',');
                // Exactly two parts are required. For example, "250.5,80" gives Y = 250.5, while
                // "250.5" or "1,2,3" falls through and returns 0.
                if (location != null && location.Length == 2)
                {
                    double temp;
                    double.TryParse(location[0], out temp);
                    return temp;
                }
                // Returns 0 as the fallback when the shape is wrong, so a missing setting cannot
                // be told apart from a real coordinate of 0.
                return 0;
            }
        }
        /// <summary>NC机床上点阵上孔位置X坐标</summary>
        public double LocationNPosX
        {
            // Reads the second part of LocationNPos as the X coordinate. For example, "250.5,80"
            // gives 80. The fallback is again 0.
            get
            {
                string[] location = paramEntity.LocationNPos.Split(',');
                if (location != null && location.Length == 2)
                {
                    double temp;
                    double.TryParse(location[1], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>NC机床下点阵上孔位置Y坐标</summary>
        public double LocationMPosY
        {
            // Same two-part rule applied to LocationMPos: the first part is Y, and any other shape
            // gives 0.
            get
            {
                string[] location = paramEntity.LocationMPos.Split(',');
                if (location != null && location.Length == 2)
                {
                    double temp;
                    double.TryParse(location[0], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>NC机床下点阵上孔位置X坐标</summary>
        public double LocationMPosX
        {
            // Second part of LocationMPos, returned as X. The fallback is 0.
            get
            {
                string[] location = paramEntity.LocationMPos.Split(',');
                if (location != null && location.Length == 2)
                {
                    double temp;
                    double.TryParse(location[1], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>NC1机床上点阵上孔位置Y坐标</summary>
        public double LocationN1PosY
        {
            // Same two-part rule applied to LocationN1Pos: the first part is Y.
            get
            {
                string[] location = paramEntity.LocationN1Pos.Split(',');
                if (location != null && location.Length == 2)
                {
                    double temp;
                    double.TryParse(location[0], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>NC1机床上点阵上孔位置X坐标</summary>
        public double LocationN1PosX
        {
            // Second part of LocationN1Pos, returned as X.
            get
            {
                string[] location = paramEntity.LocationN1Pos.Split(',');
                if (location != null && location.Length == 2)
                {
                    double temp;
                    double.TryParse(location[1], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>NC1机床下点阵上孔位置Y坐标</summary>
        public double LocationM1PosY
        {
            // Same two-part rule applied to LocationM1Pos: the first part is Y.
            get
            {
                string[] location = paramEntity.LocationM1Pos.Split(',');
                if (location != null && location.Length == 2)
                {
                    double temp;
                    double.TryParse(location[0], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>NC1机床下点阵上孔位置X坐标</summary>
        public double LocationM1PosX
        {
            // Second part of LocationM1Pos, returned as X.
            get
            {
                string[] location = paramEntity.LocationM1Pos.Split(',');
                if (location != null && location.Length == 2)
                {
                    double temp;
                    double.TryParse(location[1], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>吸附页面吸盘标尺X轴正方向(true/正方向)</summary>
        public bool AdsorptionBlockRulerDirection { get { return paramEntity.AdsorptionBlockRulerDirection == 0; } }
        /// <summary>吸附页面吸块标尺X轴正方向(true/正方向)</summary>
        public bool AdsorptionStripRulerDirection { get { return paramEntity.AdsorptionStripRulerDirection == 0; } }
        /// <summary>吸盘标尺尺寸X轴Min</summary>
        public double AdsorptionBlockRulerSizeMin
        {
            // Takes the first of exactly two parts of AdsorptionBlockRulerSize as the ruler
            // minimum. Any other part count returns 0.
            get
            {
                string[] ruler = paramEntity.AdsorptionBlockRulerSize.Split(',');
                // The Max getter uses the same two-part test, so both either parse together or
                // fall back to 0 together.
                if (ruler != null && ruler.Length == 2)
                {
                    double temp;
                    double.TryParse(ruler[0], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>吸盘标尺尺寸X轴Max</summary>
        public double AdsorptionBlockRulerSizeMax
        {
            // Second part, returned as the maximum. Unlike FixedLocationRange, the pair is not
            // sorted, so "800,100" gives Min 800 and Max 100.
            get
            {
                string[] ruler = paramEntity.AdsorptionBlockRulerSize.Split(',');
                if (ruler != null && ruler.Length == 2)
                {
                    double temp;
                    double.TryParse(ruler[1], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>吸块标尺尺寸X轴Min</summary>
        public double AdsorptionStripRulerSizeMin
        {
            // Strip ruler minimum, read with the same two-part rule from AdsorptionStripRulerSize.
            get
            {
                string[] ruler = paramEntity.AdsorptionStripRulerSize.Split(',');
                if (ruler != null && ruler.Length == 2)
                {
                    double temp;
                    double.TryParse(ruler[0], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>吸块标尺尺寸X轴Max</summary>
        public double AdsorptionStripRulerSizeMax
        {
            // Strip ruler maximum, taken from the second part and not sorted against the minimum.
            get
            {
                string[] ruler = paramEntity.AdsorptionStripRulerSize.Split(',');
                if (ruler != null && ruler.Length == 2)
                {
                    double temp;
                    double.TryParse(ruler[1], out temp);
                    return temp;
                }
                return 0;
            }
        }
        /// <summary>吸块 x/y轴 原点距离</summary>
        public double AvoidDistanceForAdsorption { get { return paramEntity.AvoidDistanceForAdsorption; } }

        /// <summary>吸块 侧面加工延伸长度</summary>
        public double SideSlotMachineProLen { get { return paramEntity.SideSlotMachineProLen; } }
        /// <summary>
        /// Raw strip dimensions and block-to-side distance, passed through as stored.
        /// </summary>
        public double AdsorptionStripWidth { get { return paramEntity.AdsorptionStripWidth; } }
        public double AdsorptionStripLength { get { return paramEntity.AdsorptionStripLength; } }
        public double AdsorptionBlockToPanelSide { get { return paramEntity.AdsorptionBlockToPanelSide; } }

        #region AxisCFaceInZero

        /// <summary>
        /// 手动导入轴C非零坐标对应的面
        /// </summary>
        public Dictionary<string, netToolLib.OperatePlaneFlags> AxisCFaceInZeroDic
        {
            // Rebuilds the dictionary only while isAxisCFaceInZeroUpdate is true. Otherwise it
            // returns the cached instance, so later changes to AxisCFaceInZero or the tool table
            // are not seen until the flag is set again.
            get
            {
                if (isAxisCFaceInZeroUpdate)
                {
                    // A fresh dictionary is built on each rebuild, so entries removed from the
                    // settings do not linger from an earlier build.
                    var dic = new Dictionary<string, netToolLib.OperatePlaneFlags>();
                    //手动导入输入框的值：例如[C270_1;F145.5_2;270_1]
                    if (!string.IsNullOrEmpty(paramEntity.AxisCFaceInZero))
                    {
                        // Entries are separated by ';'. The example above yields three items:
                        // "C270_1", "F145.5_2" and "270_1".
                        var tempArry = paramEntity.AxisCFaceInZero.Split(';');
                        foreach (var item in tempArry)
                        {
                            var key = string.Empty;
                            // Each item must be exactly "key_face". Items with no '_' or with
                            // extra underscores, such as "A_1_2", are skipped without any error.
                            var arry = item.Split('_');
                            if (arry.Length == 2)
                            {
                                key = arry[0];
                                int value = 0;
                                // A face code that fails to parse leaves value at 0, which maps to
                                // OTHER, so that entry is dropped.
                                int.TryParse(arry[1], out value);

                                OperatePlaneFlags side = OperatePlaneFlags.OTHER;
                                // Face codes map as follows: 1 to TOP, 2 to BOTTOM, 3 to FRONT, 4
                                // to BACK. Any other number leaves OTHER and is not added.
                                switch (value)
                                {
                                    case 1: side = OperatePlaneFlags.TOP; break;
                                    case 2: side = OperatePlaneFlags.BOTTOM; break;
                                    case 3: side = OperatePlaneFlags.FRONT; break;
                                    case 4: side = OperatePlaneFlags.BACK; break;
                                }
                                // For repeated manual keys, the first occurrence wins. For
                                // example, "C270_1;C270_2" keeps C270 as TOP.
                                if (!dic.ContainsKey(key) && side != OperatePlaneFlags.OTHER)
                                {
                                    dic.Add(key, side);
                                }
                            }
                        }
                    }
                    //刀库表输入的值
                    if (ToolParaManagementData.IsReadToolDataFromToolParaManagement())
                    {
                        // Only enabled Mill or Slot tools that are marked IsCRotate and whose
                        // ProcessingSide is not 加工侧面 contribute entries.
                        foreach (ToolData tool in ToolManagement.Instance.AllTools)
                        {
                            if (!tool.IsEnable) continue;
                            if (tool.Type != ToolType.Mill && tool.Type != ToolType.Slot) continue;
                            if (tool.ProcessingSide == ProcessingSide.加工侧面 || !tool.IsCRotate) continue;

                            OperatePlaneFlags side = OperatePlaneFlags.OTHER;
                            // Maps the tool's side to a face: 背面 to TOP, 正面 to BOTTOM, 左侧 to FRONT
                            // and 右侧 to BACK. Any other side gives OTHER and is skipped.
                            switch (tool.ProcessingSide)
                            {
                                case ProcessingSide.背面: side = OperatePlaneFlags.TOP; break;
                                case ProcessingSide.正面: side = OperatePlaneFlags.BOTTOM; break;
                                case ProcessingSide.左侧: side = OperatePlaneFlags.FRONT; break;
                                case ProcessingSide.右侧: side = OperatePlaneFlags.BACK; break;
                                case ProcessingSide.加工侧面: side = OperatePlaneFlags.OTHER; break;
                                default: side = OperatePlaneFlags.OTHER; break;
                            }

                            if (side != OperatePlaneFlags.OTHER)
                            {
                                // Tool entries are keyed "T" plus ToolNo. For example, tool 5 on
                                // 背面 gives "T5" mapped to TOP.
                                if (!dic.ContainsKey("T" + tool.ToolNo))
                                {
                                    dic.Add("T" + tool.ToolNo, side);
                                }
                                else
                                {
                                    // Unlike the manual entries, a tool entry overwrites an
                                    // existing key. A manual "T5_2" is therefore replaced by the
                                    // tool table's face for tool 5.
                                    dic["T" + tool.ToolNo] = side;
                                }
                            }
                        }
                    }

                    // Stores the result as the cache, then clears the flag so later reads reuse it
                    // without re-parsing.
                    _AxisCFaceInZeroDic = dic;
                    isAxisCFaceInZeroUpdate = false;
                }
                // When no rebuild was needed, this returns whatever was last built or assigned.
                return _AxisCFaceInZeroDic;
            }
            // Assigning replaces the cache directly but leaves isAxisCFaceInZeroUpdate alone. If
            // that flag is still true, the next read rebuilds the dictionary and discards the
            // assigned value.
            set { _AxisCFaceInZeroDic = value; }
        }
        #endregion
    }
}
