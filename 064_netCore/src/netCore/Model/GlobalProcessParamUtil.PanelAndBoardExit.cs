/*
 * Exposes the global machining parameters held in paramEntity as typed properties of the partial
 * GlobalProcessParamUtil. Most getters pass a stored field through, turn 0/1 integer flags into
 * bools, or unwrap nullable values with .Value. Several getters choose between left-station and
 * right-station fields by StationType, and several of those force a fixed result while
 * IsDoubleChannelMeasure is true. Delimited text settings (through-hole tools, head lengths,
 * Z-minus face tools, disabled axis IDs) are parsed into collections and cached until flag fields
 * such as isAxisDisableListNeedUpdate are set true again elsewhere in the class. A few properties
 * have setters that write straight back into paramEntity, so the change is seen by every later
 * read of that entity.
 */
using netG;
using netHoleModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.Model
{
    /// <summary>
    /// 全局工艺参数工具类
    /// 
    /// </summary>
    public partial class GlobalProcessParamUtil
    {
        #region 封装参数

        /// <summary>
        /// 打包槽值基于孔的位置（中 侧 不足）
        /// </summary>
        public int PackageSlotValueBasePosition => paramEntity.PackageSlotValueBasePosition;

        /// <summary>
        /// X方向宽槽先Y轴轴进给次序，第一次值为100-XDirectionWideSlotYAxisFeedOrder的结果（1轴 0X横梁 2Y轴）
        /// </summary>
        public int XDirectionWideSlotYAxisFeedOrder => paramEntity.XDirectionWideSlotYAxisFeedOrder;


        /// <summary>
        /// Y方向宽槽先X横梁轴进给次序，第一次值为100-YDirectionWideSlotXAxisFeedOrder的结果（1轴 0X横梁 2Y轴）
        /// </summary>
        public int YDirectionWideSlotXAxisFeedOrder => paramEntity.YDirectionWideSlotXAxisFeedOrder;

        /// <summary>
        /// 是否贯通槽铣
        /// </summary>
        public bool IsThroughSlotMilling => paramEntity.IsThroughSlotMilling == 1;

        /// <summary>
        /// 贯通槽铣追加量
        /// </summary>
        public double ThroughHoleAddDepth => paramEntity.ThroughHoleAddDepth;

        /// <summary>
        /// 上下主轴宽槽最小间距
        /// </summary>
        public double MinDistanceForUpDownSpindleSlots => paramEntity.MinDistanceForUpDownSpindleSlots;

        /// <summary>
        /// 板件轮廓切割点距离
        /// </summary>
        public double PlateContourCutPointDistance => paramEntity.PlateContourCutPointDistance;

        /// <summary>
        /// 通槽长度切割阈值
        /// </summary>
        public double? ThroughObjUseCutMinLength => paramEntity.ThroughObjUseCutMinLength;

        /// <summary>
        /// 是否开启铣型加工铣刀螺旋切
        /// </summary>
        public bool IsMillingSpiralCut => paramEntity.IsMillingSpiralCut == 1;

        /// <summary>
        /// 铣型加工铣刀螺旋切距离
        /// </summary>
        public double MillingSpiralCutDistance => paramEntity.MillingSpiralCutDistance < 1 ? 1 : paramEntity.MillingSpiralCutDistance;

        /// <summary>
        /// 铣型加工铣刀矩形最小长度（用于矩形工艺）
        /// </summary>
        public double MillingCutMinRectLength => paramEntity.MillingCutMinRectLength.Value;

        /// <summary>
        /// 通用追加量
        /// </summary>
        public double AdditionalDepth => paramEntity.AdditionalDepth;

        /// <summary>
        /// 遥控锁块追加量
        /// </summary>
        public double AdditionalDepthKeyHole => paramEntity.AdditionalDepthKeyHole;

        /// <summary>
        /// 门锁块（通孔）追加量（用于门加工）
        /// </summary>
        public double AdditionalDepthDoorHandle => paramEntity.AdditionalDepthDoorHandle;

        /// <summary>
        /// 板前提早指令行数
        /// </summary>
        public int PreSatrtCodeAdvanceLineCount => paramEntity.PreSatrtCodeAdvanceLineCount;

        /// <summary>
        /// 钻孔启动指令提前
        /// </summary>
        public int DrillStartCodeAdvanceLineCount => paramEntity.DrillStartCodeAdvanceLineCount;

        /// <summary>
        /// 浮动孔有效生成方式
        /// 
        /// 新增权限：新增加全局参数，正直订单正直工艺的情况下 ，浮动孔1的生成方式需要设置：
        //     0：既能生成 正直订单正线工艺中对应的浮动孔1 又能生成 订单线与工艺线交叉处理后 对应的浮动孔1
        //     1：只能生成 订单线与工艺线交叉处理后 对应的浮动孔1
        //     2：只能生成 正直订单正线工艺中 对应的浮动孔1
        //     总结：也就是，如果为1，那么默认情况下画线工艺里的浮动孔1无效，如果为0，默认情况画线工艺的浮动孔1有效
        /// </summary>
        public int FloatingValidTypeForHole => paramEntity.FloatingValidTypeForHole;

        /// <summary>
        /// 通孔刀号 和刀具头长度（用于通孔类）
        /// </summary>
        public Dictionary<string, double> ThroughHoleToolNumberAndHeadLength
        {
            // Pairs two comma-separated settings, tool numbers and head lengths, into a map from
            // normalized tool number to head length, and caches the map until
            // isNeedUpdateThroghHoleToolNumAndLength is set true again. Example: tools "1, t2,T1"
            // with lengths "10,abc" give T1=10 and T2=0.
            get
            {
                // While the flag is false, the dictionary built last time is returned as is, so
                // edits to the two entity strings are not seen until the flag is raised.
                if (!isNeedUpdateThroghHoleToolNumAndLength)
                {
                    return throughHoleToolNumberAndHeadLength;
                }
                // A fresh dictionary is built on each rebuild, so a dictionary handed out by an
                // earlier read is not modified by this one.
                var result = new Dictionary<string, double>();
                // With no tool numbers, the empty result is returned without being stored and
                // without lowering the flag, so every read repeats this check until tool numbers
                // are configured.
                if (string.IsNullOrEmpty(paramEntity.ThroughHoleToolNumber))
                {
                    return result;
                }
                // Tool numbers and lengths are split independently, and they are paired purely by
                // position in the second loop below.
                var throughHoleToolList = paramEntity.ThroughHoleToolNumber.Split(',').ToList();
                var throughHoleToolLengthList = paramEntity.ThroughHoleToolHeadLength.Split(',').ToList();
                var headLengthList = new List<double>();
                // Every length entry yields exactly one number, so the length list keeps the same
                // positions as the text it came from.
                foreach (var length in throughHoleToolLengthList)
                {
                    double tmpLength;
                    // A failed parse leaves tmpLength at 0, so a blank or non-numeric entry such
                    // as "abc" becomes a head length of 0 rather than being skipped.
                    double.TryParse(length, out tmpLength);
                    headLengthList.Add(tmpLength);
                }
                // First pass: builds the set of distinct normalized keys, each with a placeholder
                // length that the second pass overwrites.
                for (var i = 0; i < throughHoleToolList.Count(); i++)
                {
                    var toolNumber = throughHoleToolList[i];
                    // Normalizes the key so that spellings match: " t5 " becomes "T5" here, and a
                    // bare "5" gets the T prefix just below, so both end up as "T5".
                    var tmpToolNumber = toolNumber.Trim().ToUpper();
                    if (!tmpToolNumber.StartsWith("T"))
                    {
                        tmpToolNumber = $"T{ tmpToolNumber}";
                    }
                    // Only the first occurrence of a normalized tool is kept. Lengths are then
                    // matched against the distinct tools, not against the original positions:
                    // tools "T1,T2,T1,T3" with lengths "1,2,3,4" end as T1=1, T2=2 and T3=3.
                    if (!result.ContainsKey(tmpToolNumber))
                    {
                        result.Add(tmpToolNumber, 0);
                    }
                }
                // Second pass: gives the i-th key, in the dictionary's enumeration order, the i-th
                // parsed length.
                for (var i = 0; i < result.Count; i++)
                {
                    var toolNumberObj = result.ElementAt(i);
                    // While i is inside the length list, each tool gets its own positional length.
                    if (i < headLengthList.Count)
                    {
                        result[toolNumberObj.Key] = headLengthList[i];
                    }
                    else
                    {
                        // When there are fewer lengths than tools, every tool past the end reuses
                        // the last length: tools "T1,T2,T3" with lengths "5" give 5 for all three.
                        result[toolNumberObj.Key] = headLengthList[headLengthList.Count - 1];
                    }
                }
                // Storing the map and lowering the flag makes later reads return this same
                // instance without parsing again.
                throughHoleToolNumberAndHeadLength = result;
                isNeedUpdateThroghHoleToolNumAndLength = false;
                return result;
            }
        }

        /// <summary>
        /// 主轴使用一台变频器
        /// </summary>
        public bool IsSpindleUsingOneFrequencyChanger => paramEntity.IsSpindleUsingOneFrequencyChanger == 1;
        /// <summary>
        /// 锁类型加工时z坐标大于该深度，走z多段方式加工
        /// </summary>
        public double? MaxDepthForLock => paramEntity.MaxDepthForLock;

        /// <summary>
        /// V槽铣刀铣斜槽时的类型
        /// </summary>
        public string CreateObliqueSlotWithVMillingCutter => paramEntity.CreateObliqueSlotWithVMillingCutter;

        /// <summary>
        /// 锯片压过此深度加局部压力
        /// </summary>
        public double? MaxDepthForSaw => paramEntity.MaxDepthForSaw;

        /// <summary>
        /// 铣型加工的铣刀路径
        /// </summary>
        public int MillingToolPath => paramEntity.MillingToolPath;

        /// <summary>
        /// 上槽优先刀具类型
        /// </summary>
        public int TopSlotPriorToolType => paramEntity.TopSlotPriorToolType;

        /// <summary>
        /// 侧槽优先刀具类型
        /// </summary>
        public int SideSlotPriorToolType => paramEntity.SideSlotPriorToolType;
        /// <summary>
        /// 侧面铣槽的横槽的最大宽度阈值
        /// </summary>
        public double SideFaceSlotForMaxWidth => paramEntity.SideFaceSlotForMaxWidth;
        /// <summary>
        /// 侧面铣左右刀遥控器的XY距离上限值
        /// </summary>
        public double SideFaceLRMaxDistance => paramEntity.SideFaceLRMaxDistance;

        /// <summary>
        ///  左侧铣刀是否逆向加工（用于遥控器，铣刀加工方向）
        /// </summary>
        public bool IsSideSawAntiClockWiseMachining => paramEntity.IsSideSawAntiClockWiseMachining == 1;

        #endregion 封装参数

        #region 双卡板同流参数

        /// <summary>
        /// 卡板模式
        /// </summary>
        public int DoublePanelModeType => paramEntity.DoublePanelModeType;

        /// <summary>
        /// 是否使用操作台子卡板模式
        /// </summary>
        public int DoublePanelControlShow => paramEntity.DoublePanelControlShow;


        /// <summary>
        /// 导入当前卡板（或仅示教卡板写此文件模式）
        /// </summary>
        public int DoublePanelImportToSelf => paramEntity.DoublePanelImportToSelf;
        /// <summary>
        /// 导出文件类型（更具模式而定）
        /// </summary>
        public int DoublePanelExportType => paramEntity.DoublePanelExportType;
        /// <summary>
        /// 实际卡板模式
        /// </summary>
        public int DoublePanelModeTypeActual => paramEntity.DoublePanelModeTypeActual;

        #endregion 双卡板同流参数

        #region Z轴下压补偿参数

        /// <summary>
        /// 是否使用Z补偿
        /// </summary>
        public int IsUseCompZ => paramEntity.IsUseCompZ;
        /// <summary>
        /// 补偿方式 0:按主轴头补偿 1:按水平钻补偿 2:按位置补偿
        /// </summary>
        public int CompZMethod => paramEntity.CompZMethod;
        /// <summary>
        /// 为了避免过压，压脚轴水平位于X的下游0.80的位置做水平钻孔
        /// </summary>
        public double PawHorCompZDistance => paramEntity.PawHorCompZDistance;
        /// <summary>
        /// 压脚轴水平钻与X1之间的间距9.00
        /// </summary>
        public double FrontHorCompZDistance => paramEntity.FrontHorCompZDistance;
        /// <summary>
        /// 压脚轴水平钻与X2之间的间距9.00
        /// </summary>
        public double BackHorCompZDistance => paramEntity.BackHorCompZDistance;
        /// <summary>
        /// X之间向下下压补偿值-0.10
        /// </summary>
        public double XDownHorCompZ => paramEntity.FrontHorCompZ;
        /// <summary>
        /// X之间向上下压补偿值0.00
        /// </summary>
        public double XUpHorCompZ => paramEntity.BackHorCompZ;
        /// <summary>
        /// 压脚水平下压补偿值-0.40
        /// </summary>
        public double PawHorCompZ => paramEntity.PawHorCompZ;
        /// <summary>
        /// 侧铣水平下压补偿值-0.70
        /// </summary>
        public double SideHorCompZ => paramEntity.SideHorCompZ;

        #endregion Z轴下压补偿参数

        #region 压脚铣槽专用

        /// <summary>
        /// 压脚铣槽沟槽上部高度补偿-0.50
        /// </summary>
        public double NoPressPawSlotUpZOff => paramEntity.NoPressPawSlotUpZOff.Value;
        /// <summary>
        /// 压脚铣槽孔下部高度补偿-0.70
        /// </summary>
        public double NoPressPawSlotDownZOff => paramEntity.NoPressPawSlotDownZOff.Value;

        #endregion 压脚铣槽专用

        #region 板件高度补偿参数

        /// <summary>
        /// 生成订单工艺时板件高度补偿
        /// </summary>
        public double PanelHeightComp => paramEntity.PanelHeightComp + PanelItemZComp;

        /// <summary>
        /// 板厚补偿（如果知道同型号每块板件的板件厚度不同，使用这个参数进行补偿）
        /// </summary>
        public double PanelItemZComp { get; set; }

        #endregion 板件高度补偿参数

        #region 卡板出板参数


        /// <summary>
        /// 卡板出板方式（0：X轴传输带 1：TOP轴卡板出板）
        /// </summary>
        public int BoardExitStyle
        {
            // Returns the exit style for the current station, and double-channel measuring
            // overrides both station settings.
            get
            {
                // Under double-channel measuring, style 1 is returned whatever values are stored
                // for either station.
                if (IsDoubleChannelMeasure)
                {
                    return 1;
                }
                // The left station reads BoardExitStyle. .Value throws InvalidOperationException
                // when the chosen nullable setting holds no value.
                if (StationType == StationTypeEnum.LeftStation)
                {
                    return paramEntity.BoardExitStyle.Value;
                }
                else
                {
                    // Every station type other than LeftStation, not only the right one, reads
                    // BoardExitStyle2.
                    return paramEntity.BoardExitStyle2.Value;
                }
            }
        }

        /// <summary>
        /// 腿靠挡子进出板件最小宽度
        /// </summary>
        public double MinWidthFroFront => paramEntity.MinWidthFroFront.Value;

        /// <summary>
        /// 普通去料速（腿靠挡子去料速度）
        /// </summary>
        public double MaxWidthForNormalVel => paramEntity.MaxWidthForNormalVel.Value;

        /// <summary>
        /// 前出板速（低速出板速度）
        /// </summary>
        public double FrontBoardOutVel => paramEntity.FrontBoardOutVel.Value;

        /// <summary>
        /// 正向出板速度（X轴）
        /// </summary>
        public double BoardOutLowVel => paramEntity.BoardOutLowVel.Value;

        /// <summary>
        /// 正向出板定位方式，0:指定位置( ForwardExitPanelTailPos ) 1:感应器判断位置+10mm
        /// </summary>
        public int ForwardExitPosStyle => paramEntity.ForwardExitPosStyle;

        /// <summary>
        /// 正向出板件作为尾件的指定位置
        /// </summary>
        public double ForwardExitPanelTailPos => paramEntity.ForwardExitPanelTailPos;

        /// <summary>
        /// 正向出板定位件头在前的位置X坐标（转料时设置）
        /// </summary>
        public double BoardHeadExitForwardPos => paramEntity.BoardExitPos;

        /// <summary>
        /// 后出板件作为后出板件尾的位置（入口转料后定位坐标）
        /// </summary>
        public double BackwardExitBoardTailPos => paramEntity.BoardExitPos2;

        /// <summary>
        /// 反向出板定位方式 0:指定位置（BackwardExitBoardHeadPos） 1:感应器判断位置-传感器位置
        /// </summary>
        public int BackwardExitPosStyle => paramEntity.BackwardExitPosStyle;

        /// <summary>
        /// 反向出板件作为后出板件头的位置
        /// </summary>
        public double BackwardExitBoardHeadPos => paramEntity.BackwardExitBoardHeadPos;

        /// <summary>
        /// 后出板一出板速（反向出板速度1）
        /// </summary>
        public double BackBoardOutVel => paramEntity.BackBoardOutVel.Value;

        /// <summary>
        /// 后出板速度设置 0：按出板速1  1：按快动速度设置
        /// </summary>
        public int BackBoardOutVelSet => paramEntity.BackBoardOutVelSet;

        /// <summary>
        /// 后出板件下压压脚伸出贯穿锁块等孔加工的最大X极限
        /// </summary>
        public double BackOutPanelMaxX => paramEntity.BackOutPanelMaxX.Value;

        /// <summary>
        /// 后出板是否启用预定位（输入口转料出板后是否预定位）
        /// </summary>
        public bool IsBackwardExitPrePos => paramEntity.IsBackwardExitPrePos == 1;

        /// <summary>
        /// 后出板件头预定位位置
        /// </summary>
        public double BackwardExitBoardHeadPrePos => paramEntity.BackwardExitBoardHeadPrePos;

        /// <summary>
        /// 卸料等待指令为自动还是半自动
        /// 0:自动模式下出板件出板后直接进行下一订单的工步 1:出板模式下出板后需要手动操作确认继续执行
        /// </summary>
        public int AfterDischargeWaitInstructionType => paramEntity.AfterDischargeWaitInstructionType;

        /// <summary>
        /// 开料机后出板架满足小板换压脚模式运行 会另外判断小板长度
        /// </summary>
        public bool IsPawMoveToHeadForBackExit => paramEntity.IsPawMoveToHeadForBackExit == 1;

        /// <summary>
        /// 后出板小板换压脚的小板的最小宽度
        /// </summary>
        public double MinDistanceForPawHeadBackExit => paramEntity.MinDistanceForPawHeadBackExit;

        /// <summary>
        /// 后出板小板换压脚的小板的最小长度
        /// </summary>
        public double MinLengthForPawHeadBackExit => paramEntity.MinLengthForPawHeadBackExit;

        /// <summary>
        /// 后出板小板换压脚优先于换压脚，换压脚完后再判断小板
        /// </summary>
        public bool IsPriorityChangePawsBeforeBackExit => paramEntity.IsPriorityChangePawsBeforeBackExit == 1;

        /// <summary>
        /// 右侧卡板出板方式（0：X轴传输带 1：TOP轴卡板出板）
        /// </summary>
        public int? BoardExitStyle2
        {
            // Unlike BoardExitStyle, this ignores the current station and keeps the value nullable
            // instead of unwrapping it.
            get
            {
                // Applies the same override as BoardExitStyle: double-channel measuring reports 1.
                if (IsDoubleChannelMeasure)
                {
                    return 1;
                }
                // Outside double-channel measuring, a missing right-station setting comes back as
                // null rather than throwing.
                return paramEntity.BoardExitStyle2;
            }
        }

        #endregion 卡板出板参数

        /// <summary>
        /// 坐标1234象限参数
        /// </summary>
        public Quadrant CoorQuadrantValue
        {
            // The quadrant is not cached: it is recomputed from CoorQuadrant on every read, and
            // _CoorQuadrantValue only keeps the latest result.
            get
            {
                // Because this runs each time, a change to the stored quadrant, the device type or
                // the station shows up on the next read.
                _CoorQuadrantValue = CommonHelper.GetQuadrantByParams(CoorQuadrant);
                return _CoorQuadrantValue.Value;
            }
        }

        /// <summary>
        /// 如果是“真空加压机”，则该参数默认为：
        /// StationType == StationTypeEnum.LeftStation ? 3 : 2
        /// </summary>
        public int CoorQuadrant
        {
            // A vacuum pressing machine ignores the stored quadrant and derives it from the
            // station alone.
            get
            {
                if (DeviceTypeAll == DeviceTypeEnum.VacuumPressingMachine)
                {
                    // The left station gets quadrant 3, and any other station gets 2.
                    return StationType == StationTypeEnum.LeftStation ? 3 : 2;
                }
                // All other device types return the configured quadrant number unchanged.
                return paramEntity.CoorQuadrant;
            }
        }

        /// <summary>
        /// 侧压左右向是否在坐标象限里面面朝Y轴正向
        /// </summary>
        public bool IsSidePressYLargerThanPawY
        {
            // Returns true for quadrants 1 and 2 on any station, and for every quadrant on the
            // right station. For example, a vacuum pressing machine on the left station has
            // quadrant 3 and gives false, while on the right station it has quadrant 2 and gives
            // true.
            get
            {
                if (CoorQuadrant == 1 || CoorQuadrant == 2 || StationType == StationTypeEnum.RightStation)
                {
                    return true;
                }
                // Reached only for a station other than RightStation whose quadrant is neither 1
                // nor 2, for example 3 or 4.
                return false;
            }
        }

        /// <summary>
        /// 机器坐标系角度
        /// </summary>
        public double CoorAngle => paramEntity.CoorAngle;

        /// <summary>
        /// 机器坐标系角度pi形式
        /// </summary>
        public double CoorAnglePIVal
        {
            // Converts degrees to radians once and caches the result. For example, CoorAngle 90
            // gives π/180 × 90 ≈ 1.5708.
            get
            {
                // While _CoorAnglePIVal holds a value, later changes to CoorAngle are not
                // reflected, until that field is set back to null.
                if (!_CoorAnglePIVal.HasValue)
                {
                    _CoorAnglePIVal = Math.PI / 180 * CoorAngle;
                }
                return _CoorAnglePIVal.Value;
            }
        }

        /// <summary>
        /// 检查长度
        /// </summary>
        public bool IsCheckLength
        {
            // Returns the length-check flag for the current station, read from the IsCheckHeight
            // fields.
            get
            {
                // Double-channel measuring turns the check off, whatever either station's setting
                // is.
                if (IsDoubleChannelMeasure)
                {
                    return false;
                }
                // The left station uses IsCheckHeight. Only the stored value 1 counts as enabled,
                // so any other number reads as false.
                if (StationType == StationTypeEnum.LeftStation)
                {
                    return paramEntity.IsCheckHeight == 1;
                }
                else
                {
                    // Every non-left station uses IsCheckHeight2.
                    return paramEntity.IsCheckHeight2 == 1;
                }
            }
        }

        /// <summary>
        /// 检查宽度 板厚
        /// </summary>
        public bool IsChenckWidth
        {
            // The width check follows the same pattern as IsCheckLength: false under
            // double-channel measuring, otherwise the station's own flag compared with 1.
            get
            {
                if (IsDoubleChannelMeasure)
                {
                    return false;
                }
                if (StationType == StationTypeEnum.LeftStation)
                {
                    // The left station reads IsChenckWidth, and any other station reads
                    // IsChenckWidth2.
                    return paramEntity.IsChenckWidth == 1;
                }
                else
                {
                    return paramEntity.IsChenckWidth2 == 1;
                }
            }
        }

        /// <summary>
        /// 是否检测板厚
        /// </summary>
        public bool IsCheckThickness
        {
            // The thickness check uses the same station choice and double-channel override as the
            // length and width checks.
            get
            {
                if (IsDoubleChannelMeasure)
                {
                    return false;
                }
                if (StationType == StationTypeEnum.LeftStation)
                {
                    // The left station reads IsCheckThickness, and any other station reads
                    // IsCheckThickness2. Only a stored 1 enables the check.
                    return paramEntity.IsCheckThickness == 1;
                }
                else
                {
                    return paramEntity.IsCheckThickness2 == 1;
                }
            }
        }

        /// <summary>
        /// Passed through raw, without the station choice or the double-channel override that
        /// IsCheckThickness applies.
        /// </summary>
        public int DoorCheckThicknessMode => paramEntity.DoorCheckThicknessMode;

        #region 门类产品

        /// <summary>
        /// 单块门任务处理方式
        /// </summary>
        public int PTPTaskProcessType => paramEntity.PTPTaskProcessType;

        /// <summary>
        /// 点数门任务处理方式
        /// </summary>
        public int TaskProcessType => paramEntity.TaskProcessType;
        #endregion 门类

        #region 图标显示相关

        /// <summary>
        /// 是否绘制标注
        /// 
        /// </summary>
        public int DrawDimensionMode
        {
            // Reads the integer IsDrawDimension field directly, so any stored mode number is
            // returned, not only 0 or 1.
            get { return paramEntity.IsDrawDimension; }
            // The setter writes into paramEntity itself, so the new mode is seen by every later
            // reader of this entity.
            set { paramEntity.IsDrawDimension = value; }
        }

        /// <summary>
        /// 封装槽铣刀铣制 不绘制标注
        /// 
        /// 0：是 1:否
        /// </summary>
        public bool IsDrawMillingsDimension
        {
            // Returns true only when the stored field is exactly 1, and any other stored value
            // reads as false.
            get { return paramEntity.IsDrawMillingsDimension == 1; }
            // Writes 1 for true and 0 for false, so a value set here reads back unchanged.
            set { paramEntity.IsDrawMillingsDimension = value? 1:0; }
        }

        /// <summary>
        /// 异形轮廓绘制标注
        /// </summary>
        public bool IsDrawIrregularContourDimension
        {
            // Uses the same 1-means-true rule as IsDrawMillingsDimension.
            get { return paramEntity.IsDrawIrregularContourDimension == 1; }
            // Stores 1 or 0 in paramEntity, so the choice is shared with every reader of the
            // entity.
            set { paramEntity.IsDrawIrregularContourDimension = value ? 1 : 0; }
        }


        /// <summary>
        /// 标注字体大小
        /// </summary>
        public double MarkFontSize
        {
            // Passes the stored font size through, with no range check on read.
            get => paramEntity.MarkFontSize;
            // Writes straight into paramEntity without clamping, so whatever is assigned is what
            // the next read returns.
            set => paramEntity.MarkFontSize = value;
        }

        #endregion 图标显示相关

        #region 数据管理参数

        /// <summary>
        /// 自动显示下一块板件
        /// </summary>
        public bool IsAutoShowNextPanel => paramEntity.IsAutoShowNextPanel == 1;

        /// <summary>
        /// 自动显示下一块板件(门类产品)
        /// </summary>
        public bool IsAutoShowNextPanelForDoor => paramEntity.IsAutoShowNextPanelForDoor == 1;

        /// <summary>
        /// 封装侧孔
        /// </summary>
        public bool IsEnableSide => paramEntity.IsEnableSide == 1;

        /// <summary>
        /// 封装侧孔宽度来判断做自动还是示教
        /// </summary>
        public bool IsScanAutoRun => paramEntity.IsScanAutoRun == 1;

        /// <summary>
        /// 以数控注释方式生成数控代码
        /// </summary>
        public bool IsAnnotateNc => paramEntity.IsAnnotateNc == 1;

        /// <summary>
        /// 系统第一次启动时清除任务工艺数据  全局参数 新增权限
        /// </summary>
        public bool IsClearTaskListFirstTime => paramEntity.IsClearTaskListFirstTime == 1;

        /// <summary>
        /// 已加工板提示 全局参数 新增权限
        /// </summary>
        public bool IsProcessedPanelNeedTip => paramEntity.IsProcessedPanelNeedTip == 1;

        /// <summary>
        /// 换刀追加量
        /// </summary>
        public int? EdgePlus => paramEntity.EdgePlus;

        /// <summary>
        /// 管理换刀追加量(垂直钻头换刀)
        /// </summary>
        public double ChangeToolAddDistance => paramEntity.ChangeToolAddDistance.Value;

        /// <summary>
        /// 管理换刀追加量  全局参数 新增权限
        /// </summary>
        public double ChangePressAddDistance => paramEntity.ChangePressAddDistance.Value;

        #endregion 数据管理参数

        #region 扫描策略

        /// <summary>
        /// >忽略带有指定符号的板件
        /// </summary>
        public string IgnoreOrRemainScanPIDFrontOrBackCharacter => paramEntity.IgnoreOrRemainScanPIDFrontOrBackCharacter;

        /// <summary>
        /// 扫描板件的文件夹路径
        /// </summary>
        public string FolderPathForScanPanel => paramEntity.FolderPathForScanPanel;

        /// <summary>
        /// 扫描文件的后缀名（xml:0 dmis:1）
        /// </summary>
        public int? FileSuffixForScanPanel => paramEntity.FileSuffixForScanPanel;

        /// <summary>
        /// 如果扫描文件是xml体系文件xml文件的格式
        /// </summary>
        public int? XMLFileTypeForScanPanel => paramEntity.XMLFileTypeForScanPanel;

        /// <summary>
        /// 区分板件图纸的方式
        /// </summary>
        public int? DistinguishIndexForScanFrontPanel => paramEntity.DistinguishIndexForScanFrontPanel;

        /// <summary>
        /// 区分板件图纸的符号（前）
        /// </summary>
        public string DistinguishScanFrontPanelCharacter => paramEntity.DistinguishScanFrontPanelCharacter;

        /// <summary>
        /// 区分板件图纸的符号（后）
        /// </summary>
        public string DistinguishScanBackPanelCharacter => paramEntity.DistinguishScanBackPanelCharacter;

        /// <summary>
        /// 是否M108指令中台面为上台面（是-上台面-已经修改了脚本）
        /// </summary>
        public bool IsUpTableInM108 => paramEntity.IsUpTableInM108 == 1;

        /// <summary>
        /// Z下刀面A时刀号数组
        /// </summary>
        public List<string> ZMinusFaceToolNumberDic
        {
            // Splits the semicolon-separated Z-minus face tool numbers into a list and caches it
            // until isZMinusFaceToolNumberDic is raised again. For example, "T1;T9" becomes ["T1",
            // "T9"].
            get
            {
                // While the flag is false, the same cached list instance is returned on every
                // read.
                if (!isZMinusFaceToolNumberDic)
                {
                    return _ZMinusFaceToolNumberDic;
                }
                // Clear empties the list object held before this rebuild, which is the object
                // earlier callers received. With an empty setting, that same emptied list is
                // returned.
                _ZMinusFaceToolNumberDic.Clear();
                if (!string.IsNullOrEmpty(paramEntity.ZMinusFaceToolNumber))
                {
                    // Split keeps empty pieces, so "T1;;T9" yields three entries with an empty
                    // middle one, and a trailing ';' adds an empty last entry.
                    var valueArr = paramEntity.ZMinusFaceToolNumber.Split(';').ToList();
                    // The field now refers to a new list, so the object cleared above is no longer
                    // the cached one.
                    _ZMinusFaceToolNumberDic = valueArr;
                }

                // Unlike the through-hole tool map, an empty setting is cached too, because the
                // flag is lowered on both paths.
                isZMinusFaceToolNumberDic = false;
                return _ZMinusFaceToolNumberDic;
            }
        }

        /// <summary>
        /// Z下刀面A的钻头1和钻头9的Z下刀补偿刀补
        /// </summary>
        public List<string> ZMinusFaceToolNumber109Dic
        {
            // Uses the same parse-and-cache scheme as ZMinusFaceToolNumberDic, applied to
            // ZMinusFaceToolNumber109 with its own flag, isZMinusFaceToolNumber109Dic.
            get
            {
                if (!isZMinusFaceToolNumber109Dic)
                {
                    return _ZMinusFaceToolNumber109Dic;
                }
                // The list handed out before this rebuild is emptied in place before the setting
                // is read.
                _ZMinusFaceToolNumber109Dic.Clear();
                if (!string.IsNullOrEmpty(paramEntity.ZMinusFaceToolNumber109))
                {
                    // Semicolons separate entries here as well, and empty pieces between
                    // separators are kept.
                    var valueArr = paramEntity.ZMinusFaceToolNumber109.Split(';').ToList();
                    _ZMinusFaceToolNumber109Dic = valueArr;
                }

                // The flag is lowered even when the setting is empty, so an empty list stays
                // cached until the flag is raised.
                isZMinusFaceToolNumber109Dic = false;
                return _ZMinusFaceToolNumber109Dic;
            }
        }

        /// <summary>
        /// Z向刀库坐标基础是否以0坐标为原点（针对BC面钻头）
        /// </summary>
        public bool IsZCoorFromZeroForFaceBDepth => paramEntity.IsZCoorFromZeroForFaceBDepth == 1;

        #endregion 扫描策略

        #region 左右机台单独参数

        /// <summary>
        /// 扫描高度
        /// </summary>
        public bool IsCheckHeight2 => paramEntity.IsCheckHeight2 == 1;

        /// <summary>
        /// 扫描厚度
        /// </summary>
        public bool IsCheckThickness2 => paramEntity.IsCheckThickness2 == 1;

        /// <summary>
        /// 扫描宽度
        /// </summary>
        public bool IsChenckWidth2 => paramEntity.IsChenckWidth2 == 1;

        /// <summary>
        /// 是否在右工位中封装侧孔
        /// </summary>
        public bool IsEnableSide2 => paramEntity.IsEnableSide2 == 1;

        /// <summary>
        /// 右边是否封装侧孔
        /// </summary>
        public bool IsRightEnableSide => paramEntity.IsEnableSide2 == 1;

        /// <summary>
        /// 是否定位板件在上钻轴 IsInY OR YLocationChang
        /// </summary>
        public bool IsLocationInUpDrill => paramEntity.IsLocationInY == 1;

        /// <summary>
        /// 宽度
        /// </summary>
        public double LocationWidth => paramEntity.LocationWidth.Value;

        /// <summary>
        /// 定位方式是否整体定位（整条定位时）
        /// </summary>
        public bool IsLocationRect => paramEntity.IsLocationRect == 1;

        /// <summary>
        /// 压脚之间的定位距离
        /// </summary>
        public double PawLocationInternelDistance => paramEntity.PawLocationInternelDistance.Value;
        #endregion 左右机台单独参数

        #region 板件参数

        /// <summary>
        /// 板件头部偏移量
        /// 
        /// 全局参数改名称-板件头部偏移量（误差控制(板头偏移量)）
        /// </summary>
        public double BoardHeadOffset
        {
            // Returns the head offset for the current station, and right-side stations fall back
            // to the shared value when their own override is unset.
            get
            {
                // The left station always uses BoardHeadOffset. Unlike the measuring flags, no
                // double-channel override applies here.
                if (StationType == StationTypeEnum.LeftStation)
                {
                    return paramEntity.BoardHeadOffset.Value;
                }
                else
                {
                    // Any non-left station uses RightAreaBoardHeadOffset only when it has a value.
                    // For example, an unset right value with BoardHeadOffset 2.5 gives 2.5.
                    if (!paramEntity.RightAreaBoardHeadOffset.HasValue)
                    {
                        return paramEntity.BoardHeadOffset.Value;
                    }
                    // A stored right-area offset wins even when it equals 0, because only a
                    // missing value triggers the fallback.
                    return paramEntity.RightAreaBoardHeadOffset.Value;
                }
            }
        }

        /// <summary>
        /// 定位侧高度
        /// </summary>
        public double ZLocationPosition => paramEntity.ZLocationPostion;

        /// <summary>
        /// 压脚长度
        /// </summary>
        public double PawLength => paramEntity.PawLength;

        /// <summary>
        /// 压脚宽度
        /// </summary>
        public double PawWidth => paramEntity.PawWidth;

        /// <summary>
        /// 单压脚距板件距离（小于此长度用单压脚控制）
        /// </summary>
        public double OnePawToPanelDis => paramEntity.OnePawToPanelDis.Value;

        /// <summary>
        /// 单压脚时离板件最远距离
        /// </summary>
        public double OnePawFarPanelDistance => paramEntity.OnePawToPanelDis.Value;

        /// <summary>
        /// 压脚压脚条件2（压脚最小压板长度）
        /// </summary>
        public double PawMinLengthAtBoard => paramEntity.PawMinLengthAtBoard;

        /// <summary>
        /// 单压脚一定压到板上的距离（选择单压脚的最小值）
        /// </summary>
        public double MinSinglePawLength => paramEntity.MinSinglePawLength.Value;

        /// <summary>
        /// 门类最大板件长度
        /// </summary>
        public double MaxBoardLengthForDoor => paramEntity.MaxBoardLengthForDoor;

        /// <summary>
        /// 门的最大板件宽度（做门用板件侧邦最大宽度）
        /// </summary>
        public double MaxBoardWidthForDoor => paramEntity.MaxBoardWidthForDoor;

        /// <summary>
        /// 最大出板距离
        /// </summary>
        public double MaxDisOutPanel => paramEntity.MaxDisOutPanel;

        /// <summary>
        /// 是否使用双加工臂最大宽度
        /// </summary>
        public bool IsDoorDoubleHeadMaxWidthActive
        {
            // Applies only on a FullyAutomaticMillingBore device, where it is true when no door
            // width limit is set (≤ 0) but a general MaxBoardWidth is.
            get
            {
                // For example, MaxBoardWidthForDoor 0 with MaxBoardWidth 600 gives true, while
                // MaxBoardWidthForDoor 450 gives false. Every other device type gives false.
                return (DeviceTypeAll == DeviceTypeEnum.FullyAutomaticMillingBore)
                  ? MaxBoardWidthForDoor <= 0.0 && MaxBoardWidth > 0.0
                  : false;
            }
        }

        /// <summary>
        /// 最长板件长度（非门类做检致使用 门板长度）（最大板件长度）
        /// </summary>
        public double MaxBoardLength => paramEntity.MaxBoardLength;

        /// <summary>
        /// 长度最小值
        /// </summary>
        public double MinBoardLength => paramEntity.MinBoardLength;

        /// <summary>
        /// （门类不使用做检致使用 门板宽度）
        /// </summary>
        public double MaxBoardWidth => paramEntity.MaxBoardWidth;

        /// <summary>
        /// 宽度最小值
        /// </summary>
        public double MinBoardWidth => paramEntity.MinBoardWidth;

        /// <summary>
        /// 最长板件高度
        /// </summary>
        public double MaxBoardHeight => paramEntity.MaxBoardHeight;

        /// <summary>
        /// 厚度最小值
        /// </summary>
        public double MinBoardHeight => paramEntity.MinBoardHeight;

        /// <summary>
        /// 使用侧邦做工艺层时，做检查长度
        /// </summary>
        public double MinLengthUsingSide => paramEntity.MinLengthUsingSide.Value;

        /// <summary>
        /// 使用侧邦铣槽，加工区域的最大宽度
        /// </summary>
        public double MaxWidthUsingSide => paramEntity.MaxWidthUsingSide.Value;

        /// <summary>
        /// 使用侧邦铣槽，做扫描的最小宽度
        /// </summary>
        public double MinWidthUsingSide => paramEntity.MinWidthUsingSide.Value;

        /// <summary>
        /// 侧铣的安全高度
        /// </summary>
        public double SideHeight => paramEntity.SideHeight;

        /// <summary>
        /// 侧邦靠近压脚时候的方向
        /// </summary>
        public bool IsSidePositiveDirection => paramEntity.SideFarwardDir == 1;

        /// <summary>
        /// 压轮最小压板长度
        /// </summary>
        public double PressMinLength => paramEntity.PressMinLength;

        /// <summary>
        /// 压力架及压脚压板最小长度
        /// </summary>
        public double RollerPressMinLength
        {
            // Returns the roller-press minimum, falling back to PressMinLength when no value of
            // its own is stored.
            get
            {
                // For example, an unset value with PressMinLength 200 gives 200, while a stored
                // 150 gives 150 even though it is below PressMinLength.
                if (!paramEntity.RollerPressMinLength.HasValue)
                {
                    return PressMinLength;
                }
                return paramEntity.RollerPressMinLength.Value;
            }
        }

        /// <summary>
        /// 主轴压板最小长度
        /// </summary>
        public double SpindlePressMinLength
        {
            // Applies the same fallback to PressMinLength as RollerPressMinLength, here for the
            // spindle press minimum.
            get
            {
                // Only a missing value falls back, so a stored 0 is returned as 0.
                if (!paramEntity.SpindlePressMinLength.HasValue)
                {
                    return PressMinLength;
                }
                return paramEntity.SpindlePressMinLength.Value;
            }
        }

        /// <summary>
        /// 固定轴压压板最小长度
        /// </summary>
        public double FixedRollerPressMinLength => paramEntity.FixedRollerPressMinLength;

        /// <summary>
        /// 主轴压版布局类型，用于判断主轴压版可用范围
        /// </summary>
        public int SpindlePressLayoutType => paramEntity.SpindlePressLayoutType;

        /// <summary>
        /// 侧槽左右压板是否开启单压轮定位
        /// </summary>
        public bool IsUsePressForSideSlot => paramEntity.IsUsePressForSideSlot == 1;

        /// <summary>
        /// 侧合页左右压板是否开启单压轮定位
        /// </summary>
        public bool IsUsePressForSideLamello => paramEntity.IsUsePressForSideLamello == 1;

        /// <summary>
        /// 斜合页压板是否开启单压轮定位
        /// </summary>
        public bool IsUsePressForObliqueLamello => paramEntity.IsUsePressForObliqueLamello == 1;

        /// <summary>
        /// 屏蔽轴ID
        /// 
        /// 屏蔽轴在此已经转换集合的形式
        /// </summary>
        public List<string> DisableAxisID
        {
            // Builds the list of disabled axis IDs from the space-separated DisableAxisID setting
            // plus the internally flagged axes. The list is cached until
            // isAxisDisableListNeedUpdate is raised again.
            get
            {
                if (!isAxisDisableListNeedUpdate)
                {
                    // While the flag is false, the same list instance is returned, so callers
                    // share it.
                    return _disableAxisID;
                }
                // The cached list is refilled in place, so callers already holding it see the new
                // contents.
                _disableAxisID.Clear();
                // RepeatAxisIDs is emptied on each rebuild of this list, so its reset is tied to
                // the same flag.
                RepeatAxisIDs.Clear();
                // Splits on single spaces: "X2 Y3" adds X2 and Y3, while a double space or a
                // leading space adds an empty entry.
                _disableAxisID.AddRange(paramEntity.DisableAxisID.Split(' '));

                // Internally disabled axes are appended after the configured ones without removing
                // duplicates, so an ID listed in both places appears twice.
                _disableAxisID.AddRange(this.InnerDisabledAxisIDs);
                // Lowering the flag makes the next reads return this list without re-reading
                // paramEntity or recomputing InnerDisabledAxisIDs.
                isAxisDisableListNeedUpdate = false;
                return _disableAxisID;
            }

        }

        /// <summary>
        /// 内部屏蔽的轴，不需要在全局参数进行设置
        /// </summary>
        public List< string > InnerDisabledAxisIDs
        {
            // Rebuilt on every read, this collects the full ID of each axis field whose value
            // contains the text "_Disabled". Sixteen fields are checked in a fixed order: X to X4,
            // Y to Y4, Z to Z4, V, V2, Servo and W1.
            get 
            {
                List<string> result = new List<string>();
                // Contains is a case-sensitive ordinal match, so "_disabled" in lower case does
                // not count. The matching ID is added whole with its suffix, for example
                // "X2_Disabled".
                if (paramEntity.XAxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.XAxisID);
                }
                if (paramEntity.X2AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.X2AxisID);
                }
                if (paramEntity.X3AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.X3AxisID);
                }
                if (paramEntity.X4AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.X4AxisID);
                }
                if (paramEntity.YAxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.YAxisID);
                }
                if (paramEntity.Y2AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.Y2AxisID);
                }
                if (paramEntity.Y3AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.Y3AxisID);
                }
                if (paramEntity.Y4AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.Y4AxisID);
                }
                if (paramEntity.ZAxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.ZAxisID);
                }
                if (paramEntity.Z2AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.Z2AxisID);
                }
                if (paramEntity.Z3AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.Z3AxisID);
                }
                if (paramEntity.Z4AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.Z4AxisID);
                }
                if (paramEntity.VAxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.VAxisID);
                }
                if (paramEntity.V2AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.V2AxisID);
                }
                // ServoAxisID gets the same marker check. IsServoFloatingTableFunc only tests this
                // field for being non-empty.
                if (paramEntity.ServoAxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.ServoAxisID);
                }
                if (paramEntity.W1AxisID.Contains("_Disabled"))
                {
                    result.Add(paramEntity.W1AxisID);
                }

                // An empty list results when no field carries the marker, and DisableAxisID then
                // holds only the configured IDs.
                return result;


            }
        }

        #endregion 板件参数

        #region 自定义工艺 浮动固定夹具管理

        /// <summary>
        /// 开放压脚固定夹具刀具号集合
        /// </summary>
        public string OpenTableTools => paramEntity.OpenTableTools;
        /// <summary>
        /// 半开放压脚固定夹具刀具号集合
        /// </summary>
        public string HalfOpenTableTools => paramEntity.HalfOpenTableTools;

        /// <summary>
        /// 闭合压脚固定夹具刀具号集合
        /// </summary>
        public string CloseTableTools => paramEntity.CloseTableTools;

        /// <summary>
        /// 是否伺服浮动功能
        /// </summary>
        public bool IsServoFloatingTableFunc => !string.IsNullOrEmpty(paramEntity.ServoAxisID);

        /// <summary>
        /// 下压压脚
        /// </summary>
        public string DownPressTools => paramEntity.DownPressTools;

        #endregion

        #region 换刀管理

        /// <summary>
        /// 相同刀具统一换刀
        /// </summary>
        public string SameToolHandle => paramEntity.SameToolHandle;

        /// <summary>
        /// 刀库换刀出刀库位置X,Y,Z坐标(XYZ走至刀库换刀点, 换完后回到换刀前坐标点) 0 不出刀库 出刀库 1 出刀库
        /// </summary>
        public bool IsMagazineToolXYZMove => paramEntity.IsMagazineToolXYZMove == 1;
        #endregion 换刀管理

        #region 侧邦跑合信息
        /// <summary>
        /// 右边是否正方向
        /// </summary>
        public bool IsRightSidePositiveDirection => paramEntity.SideFarwardDir2 == 1;

        #endregion

        #region 钻孔手册参数（侧部定位孔算法参数）
        /// <summary>
        /// 钻轴时的最高安全高度
        /// </summary>
        public double AbsSafeHeight => paramEntity.AbsSafeHeight.Value;
        /// <summary>
        /// 钻轴时距离板子表面的安全距离
        /// </summary>
        public double AbsSDrillHeight => paramEntity.AbsSDrillHeight.Value;


        /// <summary>
        /// 水平钻时头部遇到板件前X方向安全距离
        /// </summary>
        public double HorDrillPanelUpDistance => paramEntity.HorDrillPanelUpDistance;


        /// <summary>
        /// 钻轴的最低安全高度
        /// </summary>
        public double UpDrillSafeDistance => Math.Abs(paramEntity.UpDrillSafeDistance);

        /// <summary>
        /// UpDownDrill 逻辑中 天花板提醒机架底部的位置    向下钻机架安全距离
        /// </summary>
        public double DownDrillSafeDistance => Math.Abs(paramEntity.DownDrillSafeDistance);

        /// <summary>
        /// 压脚快动 Z方向最高安全值 压脚定位安全距离
        /// 
        /// 压脚定位孔时避免碰撞与板件安全距离   压脚定位孔后快动时Z的最高安全距离
        /// </summary>
        public double PawVerSafeDistance => paramEntity.PawVerSafeDistance.Value;

        /// <summary>
        /// 压脚定位孔时避免碰撞与板件安全距离   
        /// 取PawVerSafeDistance
        /// </summary>
        public double PawLRHoleSafeDistanceForPawStrategy => PawVerSafeDistance;

        /// <summary>
        /// the x顺反 and 钻轴水平方向 避免压脚碰撞板件的安全距离
        /// </summary>
        public double PawHorSafeDistance => paramEntity.PawHorSafeDistance.Value;

        /// <summary>
        /// 压脚回到起始位置的XY最低安全高度
        /// </summary>
        public double MainSafeDistance => paramEntity.MainSafeDistance;

        /// <summary>
        /// 水平钻孔时距离Y孔中的安全距离
        /// </summary>
        public double SMainXSafeDistance => Math.Max(paramEntity.SMainSafeDistance, paramEntity.SMainXSafeDistance);

        /// <summary>
        /// 水平钻孔时距离X孔中的安全距离
        /// </summary>
        public double SMainYSafeDistance => Math.Max(paramEntity.SMainSafeDistance, paramEntity.SMainYSafeDistance);

        /// <summary>
        /// 压脚前方啊锯片到孔中的安全距离
        /// 
        /// 铣刀扫略侧孔时距离板子的安全距离(使用侧邦加工侧部定位孔的安全距离)
        /// </summary>
        public double SawSafeDistance => paramEntity.SawSafeDistance;

        /// <summary>
        /// 压脚压下的安全距离;板子X方向的位置: StartX-PressSafeDistance
        /// </summary>
        public double PressSafeDistance => paramEntity.PressSafeDistance1;

        /// <summary>
        /// 使用侧邦定位的压脚安全距离
        /// </summary>
        public double PressSafeDistanceWithSide => paramEntity.PressSafeDistanceWithSide;
        /// <summary>
        /// 使用侧邦定位的压脚安全距离
        /// 
        /// 压脚锯片圆心与板子X方向的距离:sawX+PawSafeDistance
        /// </summary>
        public double PawSafeDistance => paramEntity.PawSafeDistance;


        /// <summary>
        /// 侧压一次的初始化距离,大于该距离侧邦要退回
        /// 
        /// 锯片水平方向阻挡解决的安全距离
        /// </summary>
        public double SideBackerInit => paramEntity.SideBackerInit.Value;

        /// <summary>
        /// 侧压左右压板向内压的避让侧压左右压轮的距离，避免水平孔干涉
        /// 
        /// SideBackerInit  侧压一次的初始化距离,大于该距离侧邦要退回
        /// SideAvoidDistance 侧压左右压板向内压的避让侧压左右压轮的距离，避免水平孔干涉
        /// </summary>
        public double SideAvoidDistance => Math.Max(paramEntity.SideBackerInit.Value, paramEntity.SideAvoidDistance);

        /// <summary>
        /// 水平钻头中心位置与板件凹角反向的安全距离
        /// </summary>
        public double HorHoleCenterToPanelConcaveAngelSafeDistance => paramEntity.HorHoleCenterToPanelConcaveAngelSafeDistance.Value;

        /// <summary>
        /// 主轴水平进工件的上压方式(孔的工艺+板件)
        /// </summary>
        public int HorHolePressMode => paramEntity.HorHolePressMode;

        /// <summary>
        /// 侧铣左右两个刀推工件使用的压宽
        /// </summary>
        public double HorHolePressHeight => paramEntity.HorHolePressHeight >= 0 ? paramEntity.HorHolePressHeight : 0;

        /// <summary>
        /// 侧铣左右两个刀推工件使用A面钻头锁住工件（优先级高于普通参数）
        /// </summary>
        public bool IsFirstSideHoleTool => paramEntity.IsFirstSideHoleTool == 1;

        /// <summary>
        ///  下钻之后是否走下压打孔
        /// </summary>
        public bool IsDownBackHoleDrillSameTime => paramEntity.IsDownBackHoleDrillSameTime == 1;

        #endregion
    }
}
