/*
 * Exposes machine process parameters as read-only properties over the paramEntity record, mostly
 * passing stored values straight through. Where a value differs per station, it picks between the
 * left-station and right-station fields by StationType. A few properties derive their result: a
 * maximum of a station distance and a shared one, an absolute value, a fallback when a nullable
 * field is null, and integer flags turned into booleans by comparing with 1. Semicolon-separated
 * parameter strings are parsed into dictionaries, and each result is cached in a backing field
 * until its update flag is set again. Each parsing getter writes the cache and clears that flag,
 * so only the first read after a change pays the parsing cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using netCore.Model;
using netModel.Model;

namespace netCore.Model
{
    /// <summary>
    /// 补充接口给套缓存orm机制 重写一个加Util后缀的类 只有获取值的方法
    /// </summary>
    public partial class GlobalProcessParamUtil
    {
        #region 联机更新指令集参数

        /// <summary>
        /// 单钻机 主轴移动X方向安全距离(采用主轴时需取负数）
        /// </summary>
        public double SDrillPawUpXSafeDistance
        {
            // Any StationType other than LeftStation reads the right-station field with the 2
            // suffix. That field is a nullable double, so if it holds no value, .Value throws
            // InvalidOperationException; no fallback is applied here, unlike
            // AbsUpSpindleSafeHeight.
            get
            {
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.SDrillPawUpXSafeDistance.Value;
                }
                else
                {
                    return paramEntity.SDrillPawUpXSafeDistance2.Value;
                }
            }
        }

        /// <summary>
        /// 单台钻移动到与工件到安全间距下钻孔时，Paw1压板到X方向安全距离（采用主轴时需取负数）
        /// </summary>
        public double SDrillPawDownXSafeDistance
        {
            // Same station split as SDrillPawUpXSafeDistance. The right-station field
            // SDrillPawDownXSafeDistance2 is nullable, so a missing value makes .Value throw
            // rather than return a default.
            get
            {
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.SDrillPawDownXSafeDistance.Value;
                }
                else
                {
                    return paramEntity.SDrillPawDownXSafeDistance2.Value;
                }
            }
        }

        /// <summary>
        /// 逆时针放置的板件单钻钻孔时，Paw1压板到X方向安全距离（采用主轴时需取负数）
        /// </summary>
        public double SDrillMinusPawUpXSafeDistance
        {
            get
            {
                // The station distance is raised to at least the single shared
                // SDrillMinusPawUpXSafeDistance, which has no per-station copy. Example: a left
                // value of 30 with a shared value of 45 gives 45, and 50 with 45 gives 50. With
                // negative values, Math.Max keeps the one nearer zero, so -30 and -45 give -30.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return Math.Max(paramEntity.SDrillPawUpXSafeDistance.Value, this.paramEntity.SDrillMinusPawUpXSafeDistance);
                }
                else
                {
                    return Math.Max(paramEntity.SDrillPawUpXSafeDistance2.Value, this.paramEntity.SDrillMinusPawUpXSafeDistance);
                }
            }
        }

        /// <summary>
        /// 顺时针放置的板件单钻钻孔时，Paw1压板到X方向安全距离（采用主轴时需取负数）
        /// </summary>
        public double SDrillPlusPawDownXSafeDistance
        {
            get
            {
                // Same Math.Max rule as SDrillMinusPawUpXSafeDistance, but it uses the down
                // distances and the shared SDrillPlusPawDownXSafeDistance. Example: a
                // right-station value of 12 with a shared value of 20 gives 20.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return Math.Max(paramEntity.SDrillPawDownXSafeDistance.Value, this.paramEntity.SDrillPlusPawDownXSafeDistance);
                }
                else
                {
                    return Math.Max(paramEntity.SDrillPawDownXSafeDistance2.Value, this.paramEntity.SDrillPlusPawDownXSafeDistance);
                }
            }
        }

        /// <summary>
        /// X方向横铣启用避让压块安全距离
        /// </summary>
        public double XDirMillingToolPawSafeDistance
        {
            get
            {
                // Passed through as stored, with no station split and no null handling.
                return paramEntity.XDirMillingToolPawSafeDistance;
            }
        }

        /// <summary>
        /// Y方向横铣启用避让压块安全距离
        /// </summary>
        public double YDirMillingToolPawSafeDistance
        {
            get
            {
                // Passed through as stored, the Y counterpart of XDirMillingToolPawSafeDistance.
                return paramEntity.YDirMillingToolPawSafeDistance;
            }
        }

        /// <summary>
        /// 抬主轴安全高度
        /// </summary>
        public double AbsUpSpindleSafeHeight
        {
            get
            {
                // When the dedicated upper-spindle height is null, the AbsSafeHeight member is
                // returned instead. A missing value therefore never throws here, and a stored
                // value, zero included, always takes precedence.
                return paramEntity.AbsUpSpindleSafeHeight != null ? paramEntity.AbsUpSpindleSafeHeight.Value : AbsSafeHeight;
            }
        }

        /// <summary>
        /// 侧铣侧压Y向避让安全距离
        /// </summary>
        public double SidePressAvoidDistanceForSideTool
        {
            get
            {
                // A null SidePressAvoidDistanceForSideTool falls back to SideAvoidDistance. A
                // stored value wins even when it is zero.
                return paramEntity.SidePressAvoidDistanceForSideTool == null ? SideAvoidDistance :
                                                                               paramEntity.SidePressAvoidDistanceForSideTool.Value;
            }
        }

        /// <summary>
        /// 正面打横孔下压块Y向偏置，向后偏置为负，向前偏置为正
        /// </summary>
        public double XHorDrillDownPalletYOff
        {
            get
            {
                // Left station reads XHorDrillDownPalletYOff; every other station reads the 2
                // field. The sign is returned unchanged, so the front/back offset convention in
                // the doc comment passes through to callers.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.XHorDrillDownPalletYOff.Value;
                }
                else
                {
                    return paramEntity.XHorDrillDownPalletYOff2.Value;
                }
            }
        }

        /// <summary>
        /// 正面打横孔下压块可避让的板件的宽度（单位：mm）,大于等于这个宽度的板件下压块避让
        /// </summary>
        public double MaxPanelWidthForPalletAvoidSideHorHole
        {
            get
            {
                // The threshold comes from the field SideHorPanelY2FollowMinDistance, so changing
                // that field changes this property too.
                return paramEntity.SideHorPanelY2FollowMinDistance.Value;
            }
        }

        /// <summary>
        /// 正面打横孔下压块避让横孔偏移
        /// </summary>
        public double PalletAvoidSideHorHoleOffset
        {
            get
            {
                // Reads SideHorPanelY2AvoidDistance through .Value, so the offset is exactly what
                // was stored there.
                return paramEntity.SideHorPanelY2AvoidDistance.Value;
            }
        }

        /// <summary>
        /// 单次侧钻下压块允许运动最小板宽（可避让的板件的宽度（单位：mm））
        /// </summary>
        public double SideHorDrillDownPalletMinBoardLength
        {
            get
            {
                // Reads the same stored field as MaxPanelWidthForSideHorDrillInPallet, so the two
                // properties always return the same number.
                return paramEntity.SideHorDrillDownPalletMinBoardLength.Value;
            }
        }

        /// <summary>
        /// 侧钻横孔下压块可避让的板件的宽度（单位：mm）,大于等于这个宽度的板件下压块避让
        /// </summary>
        public double MaxPanelWidthForSideHorDrillInPallet
        {
            get
            {
                // Same field as SideHorDrillDownPalletMinBoardLength; there is no separate stored
                // width for this name.
                return paramEntity.SideHorDrillDownPalletMinBoardLength.Value;
            }
        }

        /// <summary>
        /// 侧钻横孔下压块下压板Y方向偏移安全距离【w2】；钻建侧的值为w2的实际修改值
        /// </summary>
        public double SideHorDrillDownPalletYOff
        {
            get
            {
                // Station split like the other paw offsets. The right-station field
                // SideHorDrillDownPalletYOff2 is nullable, so reading its .Value with no value
                // throws.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.SideHorDrillDownPalletYOff.Value;
                }
                else
                {
                    return paramEntity.SideHorDrillDownPalletYOff2.Value;
                }
            }
        }

        /// <summary>
        /// 下压板面上铣板间距
        /// </summary>
        public double DownSpindleCutPanelPressYOff
        {
            get
            {
                // Passed through via .Value, with no station split.
                return paramEntity.DownSpindleCutPanelPressYOff.Value;
            }
        }

        /// <summary>
        /// 上铣削中心铣板 下压板避让铣刀（铣刀直径+安全间距）
        /// </summary>
        public double UpSpindleCutPanelDownPalletYOff
        {
            get
            {
                // Passed through via .Value. Per the doc comment, the stored number already
                // includes cutter diameter plus clearance; nothing is added here.
                return paramEntity.UpSpindleCutPanelDownPalletYOff.Value;
            }
        }

        /// <summary>
        /// 上铣削中心铣刀，下压板避让到铣刀的间距
        /// </summary>
        public double UpSpindleCutPanelToolToDownPalletYOff
        {
            get
            {
                // Read without .Value, so this field is returned directly as a double.
                return paramEntity.UpSpindleCutPanelToolToDownPalletYOff;
            }
        }

        /// <summary>
        /// 正面铣削槽下行程压块运动时的偏置距离
        /// </summary>
        public double XFaceSideSlotDownPalletYOff
        {
            get
            {
                // Slot-milling offset, passed through unchanged.
                return paramEntity.XFaceSideSlotDownPalletYOff;
            }
        }

        /// <summary>
        /// 正面铣削槽下行程压块运动时,避让可避让板件的最大宽度
        /// </summary>
        public double MaxPanelWidthForSideFaceSideSlotDownPalletAvoid
        {
            get
            {
                // Width limit for slot avoidance, passed through unchanged.
                return paramEntity.MaxPanelWidthForSideFaceSideSlotDownPalletAvoid;
            }
        }

        /// <summary>
        /// 正面铣削槽下行程压块运动时,靠尾部边缘与靠头部边缘的偏移距离
        /// </summary>
        public double SideFaceSideSlotDownPalletAvoidYOff
        {
            get
            {
                // Edge offset for slot avoidance, passed through unchanged.
                return paramEntity.SideFaceSideSlotDownPalletAvoidYOff;
            }
        }

        /// <summary>
        /// 正面铣削拉米诺槽下行程压块运动时的偏置距离
        /// </summary>
        public double XFaceSideLamelloDownPalletYOff
        {
            get
            {
                // Lamello-slot counterpart of XFaceSideSlotDownPalletYOff, passed through
                // unchanged.
                return paramEntity.XFaceSideLamelloDownPalletYOff;
            }
        }

        /// <summary>
        /// 正面铣削拉米诺槽下行程压块运动时,避让可避让板件的最大宽度
        /// </summary>
        public double MaxPanelWidthForSideFaceSideLamelloDownPalletAvoid
        {
            get
            {
                // Lamello counterpart of MaxPanelWidthForSideFaceSideSlotDownPalletAvoid.
                return paramEntity.MaxPanelWidthForSideFaceSideLamelloDownPalletAvoid;
            }
        }

        /// <summary>
        /// 正面铣削拉米诺槽下行程压块运动时,靠尾部边缘与靠头部边缘的偏移距离
        /// </summary>
        public double SideFaceSideLamelloDownPalletAvoidYOff
        {
            get
            {
                // Lamello counterpart of SideFaceSideSlotDownPalletAvoidYOff.
                return paramEntity.SideFaceSideLamelloDownPalletAvoidYOff;
            }
        }


        /// <summary>
        /// 单台钻与工件到安全间距进行钻孔，主轴移动到Y方向安全距离(无需取负数）
        /// </summary>
        public double SDrillAvoidDistance
        {
            get
            {
                // Math.Abs drops any sign entered for either station, so the result is never
                // negative: -12 and 12 both give 12.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return Math.Abs(paramEntity.SDrillAvoidDistance.Value);
                }
                else
                {
                    return Math.Abs(paramEntity.SDrillAvoidDistance2.Value);
                }
            }
        }

        /// <summary>
        /// 下行程钻孔可避让主机结构件Y值坐标（钻头避开定位销Y方向位置,不管后期是否更换器件，根据现在的机器上钻尾顶报警位置来确定行程钻的碰撞线，如果碰撞线要调整的话在这里调整该参数）
        /// </summary>
        public double DownDrillYCoorAvoidClampMechanism
        {
            get
            {
                // Collision-line Y coordinate, passed through as stored.
                return paramEntity.DownDrillYCoorAvoidClampMechanism;
            }
        }

        /// <summary>
        /// 工具考虑避Y向过压块安全间距时 避让方式 0:内部压块边缘 1:外部压块边缘 2:压块中间
        /// </summary>
        public int ToolPressThroughPawAvoidStyle
        {
            get
            {
                // The integer is returned as stored; the codes 0, 1 and 2 listed in the doc
                // comment are not range-checked here.
                return paramEntity.ToolPressThroughPawAvoidStyle.Value;
            }
        }

        /// <summary>
        /// 是否启用侧穿铣/侧铣切换工具X方向不可切换空间避让 0： 禁用直接回零点进行换刀，1：启用X方向不可切换空间避让。过压块工具为后挡刀的切换工具，不会进行X方向移动，过压块切换工具为前挡刀的切换工具，X方向回零点换刀
        /// </summary>
        public bool IsThroughPawsBackTool
        {
            get
            {
                // Only the exact value 1 yields true; 0 and any other integer yield false. The
                // other boolean flags below use the same rule.
                return paramEntity.IsThroughPawsBackTool == 1;
            }
        }

        /// <summary>
        /// 侧打横孔工具是否启用过压块z向上移动 1：启用 0：不启用
        /// </summary>
        public bool IsSideHorHoleThroughPawsUpZ
        {
            get
            {
                // Flag rule: true only for 1.
                return paramEntity.IsSideHorHoleThroughPawsUpZ == 1;
            }
        }

        /// <summary>
        /// 侧打横孔工具是否启用过压块z向上移动 1：启用 0：不启用
        /// </summary>
        public bool IsVerHorHoleThroughPawsUpZ
        {
            get
            {
                // Reads IsVerHorHoleThroughPawsUpZ, a separate field from the side horizontal-hole
                // flag above, with the same true-only-for-1 rule.
                return paramEntity.IsVerHorHoleThroughPawsUpZ == 1;
            }
        }

        /// <summary>
        /// 工具过压块需要Z向上移动的距离
        /// </summary>
        public double ThroughPawsUpZPosition
        {
            get
            {
                // The property name is spelled Position, but it reads the field
                // ThroughPawsUpZPostion.
                return paramEntity.ThroughPawsUpZPostion.Value;
            }
        }

        /// <summary>
        /// 正面打横孔钻头到aim点时Z坐标
        /// </summary>
        public double HorDrillHeightSafe
        {
            get
            {
                // Z coordinate, passed through.
                return paramEntity.HorDrillHeightSafe;
            }
        }

        /// <summary>
        /// 上主轴钻行程钻头到aim点时Z坐标
        /// </summary>
        public double VerUpDrillHeightSafe
        {
            get
            {
                // Z coordinate for the upper spindle, passed through.
                return paramEntity.VerUpDrillHeightSafe;
            }
        }

        /// <summary>
        /// 回退类型的指令集启动前 是否需要抬刀避免抬刀时 碰到跃边缘
        /// </summary>
        public bool NeedUpForBackTools
        {
            get
            {
                // Flag rule: true only for 1.
                return paramEntity.NeedUpForBackTools == 1;
            }
        }

        /// <summary>
        /// 指令集启动前是否需要上钻优先抬刀
        /// </summary>
        public bool IsAvoidUpDrillBeforeChangePaws
        {
            get
            {
                // Flag rule: true only for 1.
                return paramEntity.IsAvoidUpDrillBeforeChangePaws == 1;
            }
        }

        /// <summary>
        /// 抬刀时上钻这Y坐标不可越过该坐标(避免上钻头到抬主轴安全位置 换压块的时候撞刀)
        /// </summary>
        public double UpDrillAvoidYCoor
        {
            get
            {
                // Y limit, passed through as stored.
                return paramEntity.UpDrillAvoidYCoor;
            }
        }

        /// <summary>
        /// 0：正常更新机台指令集和套料指令集 1:机台指令集更新后，套料指令集Paw1压板下压时增加固定位置
        /// </summary>
        public bool IsEnableFixedPressForChangePaws
        {
            get
            {
                // Flag rule: true only for 1; a stored 0 selects the normal update mode in the doc
                // comment.
                return paramEntity.IsEnableFixedPressForChangePaws == 1;
            }
        }

        /// <summary>
        /// 机台指令集#7100输出压板下压增加Paw1压板压紧到X坐标
        /// </summary>
        public double HeadFixedPressDownPanelHeadXCoor
        {
            get
            {
                // X coordinate, passed through.
                return paramEntity.HeadFixedPressDownPanelHeadXCoor;
            }
        }

        /// <summary>
        /// 机台指令集#7001输出压板下压增加Paw1压板压紧到X坐标
        /// </summary>
        public double TailFixedPressDownPanelTailXCoor
        {
            get
            {
                // X coordinate, passed through.
                return paramEntity.TailFixedPressDownPanelTailXCoor;
            }
        }

        /// <summary>
        /// 头部下压固定压的辅助M代码，多个代码以分号分隔
        /// </summary>
        public string HeadFixedPressDownMCode
        {
            get
            {
                // The whole string is returned; a semicolon-separated list of several codes is not
                // split here.
                return paramEntity.HeadFixedPressDownMCode;
            }
        }

        /// <summary>
        /// 头部抬起固定压的辅助M代码，多个代码以分号分隔
        /// </summary>
        public string HeadFixedPressUpMCode
        {
            get
            {
                // Returned unsplit, like HeadFixedPressDownMCode.
                return paramEntity.HeadFixedPressUpMCode;
            }
        }

        /// <summary>
        /// 尾部下压固定压的辅助M代码，多个代码以分号分隔
        /// </summary>
        public string TailFixedPressDownMCode
        {
            get
            {
                // Returned unsplit.
                return paramEntity.TailFixedPressDownMCode;
            }
        }

        /// <summary>
        /// 尾部抬起固定压的辅助M代码，多个代码以分号分隔
        /// </summary>
        public string TailFixedPressUpMCode
        {
            get
            {
                // Returned unsplit.
                return paramEntity.TailFixedPressUpMCode;
            }
        }

        /// <summary>
        /// 进木销辅助M代码
        /// </summary>
        public string ImportWoodenPinMCode
        {
            get
            {
                // Passed through.
                return paramEntity.ImportWoodenPinMCode;
            }
        }

        /// <summary>
        /// 拉钉辅助M代码（拉钉主机配方1的辅助代码，配方2的辅助M代码，比如15_M198#3098,code 为拉钉的类型，M表示拉出的辅助M代码，比如1_M198#3098不能自定义 2_M199#3099；M代码需满足 编号+1=使能M代码和复位M代码(编号为拉钉拉出的M代码编号)）
        /// </summary>
        public Dictionary<string, string> PullRivetMCodeDic
        {
            get
            {
                // While the update flag is false, the dictionary from the last parse is returned
                // without re-reading PullRivetMCode.
                if (!isNeedUpdatePullRivetMCodeParam)
                {
                    return _PullRivetMCodeDic;
                }

                // A fresh dictionary is built rather than clearing the cached one, so a dictionary
                // handed out earlier keeps its old contents after a reparse.
                Dictionary<string, string> newValue = new Dictionary<string, string>();
                // A null or empty parameter leaves the dictionary empty, and that empty result is
                // still cached and the flag cleared.
                if (!string.IsNullOrEmpty(paramEntity.PullRivetMCode))
                {
                    // Entries are separated by ';'. Example: "1_M198#3098;2_M199#3099" gives key
                    // "1" with "M198#3098" and key "2" with "M199#3099".
                    string[] strList = paramEntity.PullRivetMCode.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');
                        // Only the text before the first '_' and the text between the first and
                        // second '_' are used. An entry with no '_' is skipped, including an empty
                        // entry from a trailing ';', and anything after a second '_' is dropped.
                        if (strX.Length >= 2)
                        {
                            // A repeated key overwrites the earlier value, so the last entry for a
                            // type wins: "1_M10;1_M20" keeps M20.
                            if (newValue.ContainsKey(strX[0]))
                            {
                                newValue[strX[0]] = strX[1];
                            }
                            else
                            {
                                newValue.Add(strX[0], strX[1]);
                            }
                        }
                    }
                }
                // Malformed entries are skipped rather than raising, so the cache is always
                // replaced and the flag cleared once the loop ends.
                _PullRivetMCodeDic = newValue;
                isNeedUpdatePullRivetMCodeParam = false;
                return newValue;
            }
        }

        /// <summary>
        /// 压钉辅助M代码（拉钉主机配方1的辅助代码，配方2的辅助M代码，比如15_M198,code 为拉钉的类型，M表示拉出的辅助M代码，比如1_M198，现在的功能还有APP软件没有规定）
        /// </summary>
        public Dictionary<string, string> PullRivetBackMCodeDic
        {
            get
            {
                // Uses its own update flag and backing field, independent of PullRivetMCodeDic's
                // cache.
                if (!isNeedUpdatePullRivetBackMCodeParam)
                {
                    return _PullRivetBackMCodeDic;
                }

                // Parses PullRivetBackMCode with exactly the same rules as PullRivetMCodeDic: ';'
                // between entries, the first '_' splits key from code, and the last duplicate
                // wins.
                Dictionary<string, string> newValue = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(paramEntity.PullRivetBackMCode))
                {
                    string[] strList = paramEntity.PullRivetBackMCode.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');
                        if (strX.Length >= 2)
                        {
                            if (newValue.ContainsKey(strX[0]))
                            {
                                newValue[strX[0]] = strX[1];
                            }
                            else
                            {
                                newValue.Add(strX[0], strX[1]);
                            }
                        }
                    }
                }
                _PullRivetBackMCodeDic = newValue;
                isNeedUpdatePullRivetBackMCodeParam = false;
                return newValue;
            }

        }

        /// <summary>
        /// 拉钉类型 加工时需要下钻（凉台门拉钉用，配六个 6_7。。）
        /// </summary>
        public List<string> PullRivetNormallyDownList
        {
            get
            {
                // Not cached: each read splits PullRivetNormallyDown again and returns a new list.
                // Split is called directly, so a null value throws NullReferenceException. An
                // empty string gives a list with one empty entry, and "6;7" gives "6" and "7".
                return paramEntity.PullRivetNormallyDown.Split(';').ToList();
            }
        }

        /// <summary>
        /// 单台拉钉类型选择不同压块时的压块避让距离（避让距离（板宽/板长/板内侧）,性质（1单台/2双台）,拉钉类型，头压块/尾压板, ）
        /// </summary>
        public Dictionary<string, Tuple<double, double, double>> PullRivetPawAllSafeDistanceDic
        {
            get
            {
                // Cached like the other dictionaries, with its own update flag.
                if (!isNeedUpdatePullRivetPawAllSafeDistanceParam)
                {
                    return _PullRivetPawAllSafeDistanceDic;
                }

                Dictionary<string, Tuple<double, double, double>> newValue = new Dictionary<string, Tuple<double, double, double>>();
                if (!string.IsNullOrEmpty(paramEntity.PullRivetPawAllSafeDistance))
                {
                    // Each entry has the form key_a-b-c, with three numbers separated by '-'.
                    // Example: "1_10-20-30" gives key "1" with (10, 20, 30).
                    string[] strList = paramEntity.PullRivetPawAllSafeDistance.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');

                        if (strX.Length >= 2)
                        {
                            string[] strX2 = strX[1].Split('-');

                            // An entry whose value part splits into fewer than three '-' pieces is
                            // skipped; pieces beyond the third are ignored.
                            if (strX2.Length >= 3)
                            {
                                double x, y, z;
                                // double.TryParse writes 0 when a piece does not parse, so
                                // "1_a-20-30" gives (0, 20, 30) instead of skipping the entry.
                                // Parsing follows the current culture's number format.
                                double.TryParse(strX2[0], out x);
                                double.TryParse(strX2[1], out y);
                                double.TryParse(strX2[2], out z);
                                // A duplicate key replaces the earlier tuple, so the last entry
                                // wins.
                                if (newValue.ContainsKey(strX[0]))
                                {
                                    newValue[strX[0]] = new Tuple<double, double, double>(x, y, z);
                                }
                                else
                                {
                                    newValue.Add(strX[0], new Tuple<double, double, double>(x, y, z));
                                }
                            }
                        }
                    }
                }
                _PullRivetPawAllSafeDistanceDic = newValue;
                isNeedUpdatePullRivetPawAllSafeDistanceParam = false;
                return newValue;
            }
        }

        /// <summary>
        /// 等排拉钉XY方向的偏移值（x/y偏移 类型），钻建去钉，孔位减去偏移量值
        /// </summary>
        public Dictionary<string, Tuple<double, double>> PullRivetXYOffSetDic
        {
            get
            {
                // Cached with its own flag and backing field.
                if (!isNeedUpdatePullRivetXYOffSetParam)
                {
                    return _PullRivetXYOffSetDic;
                }

                Dictionary<string, Tuple<double, double>> newValue = new Dictionary<string, Tuple<double, double>>();
                if (!string.IsNullOrEmpty(paramEntity.PullRivetXYOffSet))
                {
                    // Entries have the form key_x/y. Example: "2_1.5/-3" gives key "2" with (1.5,
                    // -3). Fewer than two '/' pieces skips the entry, an unparseable piece becomes
                    // 0, and a later duplicate key wins.
                    string[] strList = paramEntity.PullRivetXYOffSet.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');

                        if (strX.Length >= 2)
                        {
                            string[] strX2 = strX[1].Split('/');

                            if (strX2.Length >= 2)
                            {
                                double x, y;
                                double.TryParse(strX2[0], out x);
                                double.TryParse(strX2[1], out y);

                                if (newValue.ContainsKey(strX[0]))
                                {
                                    newValue[strX[0]] = new Tuple<double, double>(x, y);
                                }
                                else
                                {
                                    newValue.Add(strX[0], new Tuple<double, double>(x, y));
                                }
                            }
                        }
                    }
                }
                _PullRivetXYOffSetDic = newValue;
                isNeedUpdatePullRivetXYOffSetParam = false;
                return newValue;
            }
        }

        /// <summary>
        /// 等排拉钉Y坐标的安全位置（大于该值，拉钉需等到拉钉动作完成后再下降到安全位置）（任意拉钉类型大于Y安全位置则需等钉，《=Y安全位置直到小于Y安全位置等待指令到达 ）
        /// </summary>
        public Dictionary<string, Tuple<double, double>> PullRivetYBackCoorRangeDic
        {
            get
            {
                // Cached with its own flag and backing field.
                if (!isNeedUpdatePullRivetYBackCoorRangeParam)
                {
                    return _PullRivetYBackCoorRangeDic;
                }

                Dictionary<string, Tuple<double, double>> newValue = new Dictionary<string, Tuple<double, double>>();
                if (!string.IsNullOrEmpty(paramEntity.PullRivetYBackCoorRange))
                {
                    // Same key_a/b format and rules as PullRivetXYOffSetDic. Example: "2_100/200"
                    // gives key "2" with (100, 200).
                    string[] strList = paramEntity.PullRivetYBackCoorRange.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');

                        if (strX.Length >= 2)
                        {
                            string[] strX2 = strX[1].Split('/');

                            if (strX2.Length >= 2)
                            {
                                double x, y;
                                double.TryParse(strX2[0], out x);
                                double.TryParse(strX2[1], out y);

                                if (newValue.ContainsKey(strX[0]))
                                {
                                    newValue[strX[0]] = new Tuple<double, double>(x, y);
                                }
                                else
                                {
                                    newValue.Add(strX[0], new Tuple<double, double>(x, y));
                                }
                            }
                        }
                    }
                }
                _PullRivetYBackCoorRangeDic = newValue;
                isNeedUpdatePullRivetYBackCoorRangeParam = false;
                return newValue;
            }
        }

        /// <summary>
        /// 等排拉钉下压块避让各种拉钉加工下钻时铣刀Y坐标（等排/中心等排铣刀压后定位时下压块Y向偏移量）
        /// </summary>
        public Dictionary<string, double> PullRivetDownYOffSetDic
        {
            get
            {
                // Cached with its own flag and backing field.
                if (!isNeedUpdatePullRivetDownYOffSetParam)
                {
                    return _PullRivetDownYOffSetDic;
                }

                Dictionary<string, double> newValue = new Dictionary<string, double>();
                if (!string.IsNullOrEmpty(paramEntity.PullRivetDownYOffSet))
                {
                    // Entries have the form key_value, with one number each. Example: "3_25;4_x"
                    // maps "3" to 25 and "4" to 0, because TryParse writes 0 on failure instead of
                    // skipping the entry.
                    string[] strList = paramEntity.PullRivetDownYOffSet.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');

                        if (strX.Length >= 2)
                        {
                            double x;
                            double.TryParse(strX[1], out x);

                            if (newValue.ContainsKey(strX[0]))
                            {
                                newValue[strX[0]] = x;
                            }
                            else
                            {
                                newValue.Add(strX[0], x);
                            }
                        }
                    }
                }
                _PullRivetDownYOffSetDic = newValue;
                isNeedUpdatePullRivetDownYOffSetParam = false;
                return newValue;
            }
        }

        /// <summary>
        /// 等排拉钉拉钉Y坐标不可超过Y安全位置（pending 优化）（ 字符串中表示间距紧密（人为跟实际生产排版的情况评估）,板件Y坐标为该值及以上会优先抬相应类型的主轴铣刀，没有取消钉的动作，最终需要取钉，任何情况都不影响取钉，送钉，只影响加工的效率，假设间距密）值越大 加工效率越高 排钉的紧密程度是人为决定的（pending优化）该值是对跟钉相关的钻铣主轴（铣刀 钻头）是否需要提铣刀 钻头 进行提刀抬刀的控制 当前字符串表达的意思之间紧密程度（越大更能容忍靠近的间距 抬刀加工越多）） 
        /// </summary>
        public Dictionary<string, double> PullRivetYSafeCoorStrDic
        {
            get
            {
                // Cached with its own flag and backing field.
                if (!isNeedUpdatePullRivetYSafeCoorStrParam)
                {
                    return _PullRivetYSafeCoorStrDic;
                }
                Dictionary<string, double> newValue = new Dictionary<string, double>();
                if (!string.IsNullOrEmpty(paramEntity.PullRivetYSafeCoorStr))
                {
                    // Same key_value format as PullRivetDownYOffSetDic. Example: "5_800" maps "5"
                    // to 800; a later duplicate key replaces an earlier one.
                    string[] strList = paramEntity.PullRivetYSafeCoorStr.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');

                        if (strX.Length >= 2)
                        {
                            double x;
                            double.TryParse(strX[1], out x);

                            if (newValue.ContainsKey(strX[0]))
                            {
                                newValue[strX[0]] = x;
                            }
                            else
                            {
                                newValue.Add(strX[0], x);
                            }
                        }
                    }
                }
                _PullRivetYSafeCoorStrDic = newValue;
                isNeedUpdatePullRivetYSafeCoorStrParam = false;
                return newValue;
            }
        }

        /// <summary>
        /// 拿标签同时打勾/关的m代码
        /// </summary>
        public string LabelGetMCode
        {
            get
            {
                // Returned as stored.
                return paramEntity.LabelGetMCode;
            }
        }

        /// <summary>
        ///  贴标签同时打勾/关的m代码
        /// </summary>
        public string LabelPushMCode
        {
            get
            {
                // Returned as stored.
                return paramEntity.LabelPushMCode;
            }
        }

        /// <summary>
        /// 单台贴标签时倾斜角度对应的安全距离（信捷：Paw1压板距主轴运动的安全距离（板宽/板长/板内侧　打工作台挡块网格数/m代码/M代码））
        /// </summary>
        private Dictionary<string, Tuple<double, double, double>> LabelPawSafeDistanceDic
        {
            get
            {
                // Private; it is reached through GetLabelPawSafeDistance, which looks entries up
                // by the rounded angle text.
                if (!isNeedUpdateLabelPawSafeDistanceParam)
                {
                    return _LabelPawSafeDistanceDic;
                }

                Dictionary<string, Tuple<double, double, double>> newValue = new Dictionary<string, Tuple<double, double, double>>();
                if (!string.IsNullOrEmpty(paramEntity.LabelPawSafeDistance))
                {
                    // Entries have the form angle_a-b-c. Example: "45_10-20-30" gives key "45"
                    // with (10, 20, 30).
                    string[] strList = paramEntity.LabelPawSafeDistance.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');
                        if (strX.Length >= 2)
                        {
                            string[] strX2 = strX[1].Split('-');
                            if (strX2.Length >= 3)
                            {
                                // The variables are filled from the back: x from the third piece,
                                // y from the second, z from the first. The tuple is then built as
                                // (z, y, x), so its order matches the piece order. TryParse
                                // overwrites the starting 100 with 0 when a piece fails to parse.
                                double x = 100, y = 100, z = 100;
                                if (strX2.Length > 2)
                                {
                                    double.TryParse(strX2[2], out x);
                                }
                                if (strX2.Length > 1)
                                {
                                    double.TryParse(strX2[1], out y);
                                }
                                if (strX2.Length > 0)
                                {
                                    double.TryParse(strX2[0], out z);
                                }

                                // The last entry for the same angle key wins.
                                if (newValue.ContainsKey(strX[0]))
                                {
                                    newValue[strX[0]] = new Tuple<double, double, double>(z, y, x);
                                }
                                else
                                {
                                    newValue.Add(strX[0], new Tuple<double, double, double>(z, y, x));
                                }
                            }
                        }
                    }
                }
                _LabelPawSafeDistanceDic = newValue;
                isNeedUpdateLabelPawSafeDistanceParam = false;

                // Returns the backing field just assigned, which is the same object as newValue.
                return _LabelPawSafeDistanceDic;
            }
        }

        /// <summary>
        /// 单台贴标签时倾斜角度对应的安全距离（信捷：Paw1压板距主轴运动的安全距离（板宽/板长/板内侧　打工作台挡块网格数/m代码/M代码））
        /// </summary>
        /// <param name="rotateAngle"></param>
        /// <returns></returns>
        public Tuple<double, double, double> GetLabelPawSafeDistance(double rotateAngle)
        {
            // The angle is rounded with Math.Round's default round-half-to-even rule and turned
            // into text. So 44.6 looks up "45", 44.5 looks up "44", 45.5 looks up "46", and -90.2
            // looks up "-90". Keys in LabelPawSafeDistance must be written as whole numbers in
            // that form to match.
            string key = Math.Round(rotateAngle) + "";
            // The first access may trigger the parse; the indexer read that follows then hits the
            // cached dictionary.
            if (LabelPawSafeDistanceDic.ContainsKey(key))
            {
                return LabelPawSafeDistanceDic[key];
            }
            else
            {
                // An angle with no entry, including when the parameter is empty, gets a new (100,
                // 100, 100) tuple.
                return new Tuple<double, double, double>(100, 100, 100);
            }
        }

        /// <summary>
        /// 单台贴标签拿取位置偏移量（ 板内侧/板外侧 工作台正反转的中心（相对贴标签的中心位置）,m代码/M代码）
        /// </summary>
        public Dictionary<string, Tuple<double, double>> LabelXYOffSetDic
        {
            get
            {
                // Cached with its own flag and backing field.
                if (!isNeedUpdateLabelXYOffSetParam)
                {
                    return _LabelXYOffSetDic;
                }

                Dictionary<string, Tuple<double, double>> newValue = new Dictionary<string, Tuple<double, double>>();
                if (!string.IsNullOrEmpty(paramEntity.LabelXYOffSet))
                {
                    // Entries have the form key_a/b. The second piece goes into x and the first
                    // into y, and the tuple is built as (y, x), so tuple order matches piece
                    // order: "0_5/-3" gives (5, -3). A piece that fails to parse becomes 0.
                    string[] strList = paramEntity.LabelXYOffSet.Split(';');
                    foreach (string str in strList)
                    {
                        string[] strX = str.Split('_');

                        if (strX.Length >= 2)
                        {
                            string[] strX2 = strX[1].Split('/');

                            if (strX2.Length >= 2)
                            {
                                double x = 100, y = 100;
                                if (strX2.Length > 1)
                                {
                                    double.TryParse(strX2[1], out x);
                                }
                                if (strX2.Length > 0)
                                {
                                    double.TryParse(strX2[0], out y);
                                }

                                // The last entry for a key wins, as in the other label and rivet
                                // dictionaries.
                                if (newValue.ContainsKey(strX[0]))
                                {
                                    newValue[strX[0]] = new Tuple<double, double>(y, x);
                                }
                                else
                                {
                                    newValue.Add(strX[0], new Tuple<double, double>(y, x));
                                }
                            }
                        }
                    }
                }
                _LabelXYOffSetDic = newValue;
                isNeedUpdateLabelXYOffSetParam = false;
                return _LabelXYOffSetDic;
            }
        }

        /// <summary>
        /// 单台侧钻过程中无板情况下的压块是否需要闭合(主要是预防电射会漏板)
        /// </summary>
        public bool IsPawNeedCloseForNoPanel
        {
            get
            {
                // Reads the field IsNoPanlePawNeedClose; true only when it is 1.
                return paramEntity.IsNoPanlePawNeedClose == 1;
            }
        }

        /// <summary>
        /// 第一个压块下压时为了避免压块到感应位时不会报感应的位置（如果该值为零则使用机床安全距离）
        /// </summary>
        public double LocationBackCoorForFirstDownSinglePaw
        {
            get
            {
                // Returned as stored, including zero.
                return paramEntity.LocationBackCoorForFirstDownSinglePaw;
            }
        }

        /// <summary>
        /// 正侧面穿是否需要启用压块Y向可过铣机压条空间避让
        /// </summary>
        public bool IsAvoidSidePressForVerMillingTool
        {
            get
            {
                // Reads the field IsThroughSideBackSide; true only for 1.
                // IsAvoidSidePressForVerTool inherits this value when its own field is -1.
                return paramEntity.IsThroughSideBackSide == 1;
            }
        }

        /// <summary>
        /// 立装正侧面穿是否需要启用压块Y向可过铣机压条空间避让
        /// </summary>
        public bool IsAvoidSidePressForVerTool
        {
            get
            {
                // A stored -1 in IsThroughSideBackSideVertical means inherit, and the result then
                // equals IsAvoidSidePressForVerMillingTool. Otherwise only 1 gives true, so 0 or 2
                // give false whatever the other flag holds.
                return paramEntity.IsThroughSideBackSideVertical == -1 ? IsAvoidSidePressForVerMillingTool : paramEntity.IsThroughSideBackSideVertical == 1;
            }
        }

        /// <summary>
        /// 侧打启用Y向安全间距穿锁，网格可忽略钻头方向X远近是否进行欧特克%100锁
        /// </summary>
        public bool IsSideAvoidIrregularOutLine
        {
            get
            {
                // Flag rule: true only for 1.
                return paramEntity.IsSideAvoidIrregularOutLine == 1;
            }
        }

        /// <summary>
        /// 正侧面源穿，是否需要移动压块避让E类
        /// </summary>
        public bool IsPressCanOutSide
        {
            get
            {
                // Flag rule: true only for 1.
                return paramEntity.IsPressCanOutSide == 1;
            }
        }

        /// <summary>
        /// 压后定位锁差值(压边缘)功能开启前提下，压块外选状态下源穿模式下生成的侧穿指令集是否启用尾部回退 0：不回退 1：回退
        /// </summary>
        public bool IsBackSidePressWhenPressOutSide
        {
            get
            {
                // When IsPressCanOutSide is 0, the result is false whatever
                // IsBackSidePressWhenPressOutSide holds. Any other IsPressCanOutSide value, even
                // one other than 1, lets the second flag decide, which is true only when it is 1.
                return paramEntity.IsPressCanOutSide == 0 ? false : paramEntity.IsBackSidePressWhenPressOutSide == 1;
            }
        }

        /// <summary>
        /// 底穿是否需要避让压块
        /// </summary>
        public bool IsDownPressCanParallelWithPaw
        {
            get
            {
                // Flag rule: true only for 1.
                return paramEntity.IsDownPressCanParallelWithPaw == 1;
            }
        }

        /// <summary>
        /// 是否允许打横孔穿进压块
        /// </summary>
        public bool IsHorHoleCanUnderPaw
        {
            get
            {
                // Flag rule: true only for 1.
                return paramEntity.IsHorHoleCanUnderPaw == 1;
            }
        }

        #endregion 联机更新指令集参数

        #region 机台配置参数

        /// <summary>
        /// 右站台 单钻机 移动到与工件零间距下钻孔时，Paw1压板到X方向安全距离（采用主轴时需取负数）
        /// </summary>
        public double? SDrillPawDownXSafeDistance2
        {
            get
            {
                // Returns the nullable right-station field as is, so null reaches the caller.
                // SDrillPawDownXSafeDistance reads this same field with .Value for non-left
                // stations.
                return paramEntity.SDrillPawDownXSafeDistance2;
            }
        }

        /// <summary>
        /// 右站台 单钻机 主轴移动X方向安全距离(采用主轴时需取负数）
        /// </summary>
        public double? SDrillPawUpXSafeDistance2
        {
            get
            {
                // Nullable right-station value, returned without unwrapping;
                // SDrillPawUpXSafeDistance unwraps the same field.
                return paramEntity.SDrillPawUpXSafeDistance2;
            }
        }

        /// <summary>
        /// 右站台 单台钻与工件零间距侧钻横孔时，Y方向下压块偏移量
        /// </summary>

        public double? SideHorDrillDownPalletYOff2
        {
            get
            {
                // Nullable right-station value, returned without unwrapping;
                // SideHorDrillDownPalletYOff unwraps the same field.
                return paramEntity.SideHorDrillDownPalletYOff2;
            }
        }

        /// <summary>
        /// 板侧面铣削压块面与与待加工板件的距离
        /// </summary>
        public double SideSafeDistance
        {
            get
            {
                // Read through .Value with no fallback.
                return paramEntity.SideSafeDistance.Value;
            }
        }

        /// <summary>
        /// 打开压块的XML或XMLx4x指令
        /// </summary>
        public string PawCloseMCode
        {
            get
            {
                // Left station reads PawClose; every other StationType reads RightAreaPawClose.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.PawClose;
                }
                else
                {
                    return paramEntity.RightAreaPawClose;
                }
            }
        }

        /// <summary>
        /// 松开压块的XML或XMLx4x指令
        /// </summary>
        public string PawLoosenMCode
        {
            get
            {
                // Left station reads PawLoosen; others read RightAreaPawLoosen.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.PawLoosen;
                }
                else
                {
                    return paramEntity.RightAreaPawLoosen;
                }
            }
        }

        /// <summary>
        /// 打开压块2的指令
        /// </summary>
        public string Paw2CloseMCode
        {
            get
            {
                // Left station reads Paw2Close; others read RightAreaPaw2Close.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.Paw2Close;
                }
                else
                {
                    return paramEntity.RightAreaPaw2Close;
                }
            }
        }

        /// <summary>
        /// 松开压块2的指令
        /// </summary>
        public string Paw2LoosenMCode
        {
            get
            {
                // Left station reads Paw2Loosen; others read RightAreaPaw2Loosen.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.Paw2Loosen;
                }
                else
                {
                    return paramEntity.RightAreaPaw2Loosen;
                }
            }
        }

        /// <summary>
        /// 打开正面压块的指令
        /// </summary>
        public string PawUpCloseMCode
        {
            get
            {
                // No station split: the same code is returned for both stations.
                return paramEntity.PawUpClose;
            }
        }

        /// <summary>
        /// 松开正面压块的指令
        /// </summary>
        public string PawUpLoosenMCode
        {
            get
            {
                // No station split.
                return paramEntity.PawUpLoosen;
            }
        }

        /// <summary>
        /// 打开正面压块2的指令
        /// </summary>
        public string Paw2DownCloseMCode
        {
            get
            {
                // No station split.
                return paramEntity.Paw2DownClose;
            }
        }

        /// <summary>
        /// 松开正面压块2的指令
        /// </summary>
        public string Paw2DownLoosenMCode
        {
            get
            {
                // No station split.
                return paramEntity.Paw2DownLoosen;
            }
        }


        /// <summary>
        /// 所有压块关闭的辅助功能代码
        /// </summary>
        public string AllPawsCloseMCode
        {
            get
            {
                // Left station reads AllPawsCloseM; others read RightAreaAllPawsCloseM.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.AllPawsCloseM;
                }
                else
                {
                    return paramEntity.RightAreaAllPawsCloseM;
                }
            }
        }

        /// <summary>
        /// 所有压块打开的辅助功能代码
        /// </summary>
        public string AllPawsOpenMCode
        {
            get
            {
                // Left station reads AllPawsOpenM; others read RightAreaAllPawsOpenM.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.AllPawsOpenM;
                }
                else
                {
                    return paramEntity.RightAreaAllPawsOpenM;
                }
            }
        }

        //Paw1压板运动到下压减速点指令，格式:MOVE_DOWN:Programs/xxx,如果指令集调用参考钻孔下行程指令集，例如：schome.1.xml
        public string Paw1MoveDownCode
        {
            get
            {
                // Returned unparsed; the MOVE_DOWN prefix format is neither checked nor stripped
                // here.
                return this.paramEntity.Paw1MoveDownCode;
            }
        }

        /// <summary>
        /// Paw1压板运动到上压减速点指令，格式:MOVE_UP:Programs/xxx,如果指令集调用参考钻孔下行程指令集，例如：schome.1.xml
        /// </summary>
        public string Paw1MoveUpCode
        {
            get
            {
                // Returned unparsed; the MOVE_UP prefix is not checked here.
                return this.paramEntity.Paw1MoveUpCode;
            }
        }


        /// <summary>
        /// Paw2压板运动到下压减速点指令，格式:MOVE_DOWN:Programs/xxx,如果指令集调用参考钻孔下行程指令集，例如：schome.1.xml
        /// </summary>
        public string Paw2MoveDownCode
        {
            get
            {
                // Paw2 counterpart of Paw1MoveDownCode, returned unparsed.
                return this.paramEntity.Paw2MoveDownCode;
            }
        }

        /// <summary>
        /// Paw2压板运动到上压减速点指令，格式:MOVE_UP:Programs/xxx,如果指令集调用参考钻孔下行程指令集，例如：schome.1.xml
        /// </summary>
        public string Paw2MoveUpCode
        {
            get
            {
                // Paw2 counterpart of Paw1MoveUpCode, returned unparsed.
                return this.paramEntity.Paw2MoveUpCode;
            }
        }

        /// <summary>
        /// 压块靠近安全间距开始后面需要继续运动和加工
        /// </summary>
        public string LocationDown
        {
            get
            {
                // Passed through.
                return this.paramEntity.LocationDown;
            }
        }

        /// <summary>
        /// 压块离开安全间距开始且后面不需要再调用krc
        /// </summary>
        public string LocationUp
        {
            get
            {
                // Passed through.
                return this.paramEntity.LocationUp;
            }
        }

        /// <summary>
        /// 输出控制上主轴铣刀冷却液的数字开关打开的指令
        /// </summary>
        public string UpSpindleCyOnM
        {
            get
            {
                // Coolant on-code, passed through.
                return paramEntity.UpSpindleCyOnM;
            }
        }

        /// <summary>
        /// 输出控制上主轴铣刀冷却液的数字开关关闭的指令
        /// </summary>
        public string UpSpindleCyOffM
        {
            get
            {
                // Coolant off-code, passed through.
                return paramEntity.UpSpindleCyOffM;
            }
        }

        /// <summary>
        /// 输出控制上主轴铣刀2冷却液的数字开关打开的指令
        /// </summary>
        public string UpSpindle2CyOnM
        {
            get
            {
                // Second upper spindle's coolant on-code, a separate field from UpSpindleCyOnM.
                return paramEntity.UpSpindle2CyOnM;
            }
        }

        /// <summary>
        /// 输出控制上主轴铣刀2冷却液的数字开关关闭的指令
        /// </summary>
        public string UpSpindle2CyOffM
        {
            get
            {
                // Second upper spindle's coolant off-code.
                return paramEntity.UpSpindle2CyOffM;
            }
        }

        /// <summary>
        /// 配置模式。1-常规模式；2-更换主轴刀库模式；3-更换下轴刀库模式
        /// </summary>
        public int MultiSpindleConfigMode
        {
            get
            {
                // The integer is returned as stored; modes 1 to 3 from the doc comment are not
                // validated here.
                return paramEntity.MultiSpindleConfigMode;
            }
        }

        /// <summary>
        /// 输出控制下主轴铣刀冷却液的数字开关打开的指令
        /// </summary>
        public string DownSpindleCyOnM
        {
            get
            {
                // Passed through.
                return paramEntity.DownSpindleCyOnM;
            }
        }

        /// <summary>
        /// 输出控制下主轴铣刀冷却液的数字开关关闭的指令
        /// </summary>
        public string DownSpindleCyOffM
        {
            get
            {
                // Passed through.
                return paramEntity.DownSpindleCyOffM;
            }
        }

        /// <summary>
        /// 上主轴退到下行程减速点指令
        /// </summary>
        public string UpSpindleDownReadyCode
        {
            get
            {
                // StationType is not consulted here; the right-station code is the separate
                // property UpRightSpindleDownReadyCode.
                return paramEntity.UpSpindleDownReadyCode;
            }
        }

        /// <summary>
        /// 右站台上主轴退到下行程减速点指令
        /// </summary>
        public string UpRightSpindleDownReadyCode
        {
            get
            {
                // Right-station counterpart of UpSpindleDownReadyCode, read regardless of
                // StationType.
                return paramEntity.UpRightSpindleDownReadyCode;
            }
        }

        /// <summary>
        /// 下主轴退到下行程减速点指令
        /// </summary>
        public string DownSpindleDownReadyCode
        {
            get
            {
                // Passed through.
                return paramEntity.DownSpindleDownReadyCode;
            }
        }

        /// <summary>
        /// 上主轴退到上行程减速点指令
        /// </summary>
        public string LocationUpReadyCode
        {
            get
            {
                // Passed through.
                return paramEntity.LocationUpReadyCode;
            }
        }

        /// <summary>
        /// 后面压块面向下压紧板（发G指令）
        /// </summary>
        public string XHorPanelDownMCode
        {
            get
            {
                // Passed through.
                return this.paramEntity.XHorPanelDownMCode;
            }
        }

        /// <summary>
        /// 后面压块面取消向下压紧板（发G指令）
        /// </summary>
        public string XHorPanelUpMCode
        {
            get
            {
                // Passed through.
                return paramEntity.XHorPanelUpMCode;
            }
        }

        /// <summary>
        /// 前面压块面向下压紧板（发G指令）
        /// </summary>
        public string YHorPanelDownMCode
        {
            get
            {
                // Passed through.
                return paramEntity.YHorPanelDownMCode;
            }
        }

        /// <summary>
        /// 前面压块面取消向下压紧板（发G指令）
        /// </summary>
        public string YHorPanelUpMCode
        {
            get
            {
                // Passed through.
                return paramEntity.YHorPanelUpMCode;
            }
        }

        /// <summary>
        /// X方向侧打横孔压紧压块下压检查代码
        /// </summary>
        public string XHorPanelDownMCodeCheck
        {
            get
            {
                // Check code paired with XHorPanelDownMCode, passed through.
                return paramEntity.XHorPanelDownMCodeCheck;
            }
        }

        /// <summary>
        /// X方向侧打横孔压紧压块上升检查代码
        /// </summary>
        public string XHorPanelUpMCodeCheck
        {
            get
            {
                // Check code paired with XHorPanelUpMCode.
                return paramEntity.XHorPanelUpMCodeCheck;
            }
        }

        /// <summary>
        ///  Y方向侧打横孔压紧压块下压检查代码
        /// </summary>
        public string YHorPanelDownMCodeCheck
        {
            get
            {
                // Check code paired with YHorPanelDownMCode.
                return paramEntity.YHorPanelDownMCodeCheck;
            }
        }

        /// <summary>
        /// Y方向侧打横孔压紧压块上升检查代码
        /// </summary>
        public string YHorPanelUpMCodeCheck
        {
            get
            {
                // Check code paired with YHorPanelUpMCode.
                return paramEntity.YHorPanelUpMCodeCheck;
            }
        }


        /// <summary>
        /// 告知PLC去触发Paw1压紧侧面固定气缸打开的半开检查代码（需要输出检查信号）
        /// </summary>
        public string PanelHalfOpenMCode
        {
            get
            {
                // Passed through.
                return paramEntity.PanelHalfOpenMCode;
            }
        }

        /// <summary>
        /// 伺服工作台半开位置工具位置(没有则设置为参数-1）
        /// </summary>
        public Dictionary<string, double> ServoTableToolPos
        {
            get
            {
                // Uses its own flag, isServoPosNeedUpdate, and the servoTableToolPos field.
                if (!isServoPosNeedUpdate)
                {
                    return this.servoTableToolPos;
                }

                // The same dictionary instance is cleared and refilled, unlike the other parsers
                // that swap in a new one. A reference obtained earlier therefore sees the new
                // contents.
                this.servoTableToolPos.Clear();
                // Split is called directly on ServoTableToolPos, so a null value throws
                // NullReferenceException here.
                string[] sphilter = paramEntity.ServoTableToolPos.Split(';');
                for (int i = 0; i < sphilter.Length; i++)
                {
                    string para = sphilter[i];
                    // Empty entries, such as the one after a trailing ';', are skipped.
                    if (para.Length >= 1)
                    {
                        // Each entry has the form names-position: the part before the first '-'
                        // holds tool names joined by '_', and the part after is one position
                        // shared by all of them. Example: "1_2-350;3-400" gives keys "1_" and "2_"
                        // at 350 and "3_" at 400.
                        string[] sphilter2 = para.Split('-');
                        if (sphilter2.Length >= 2)
                        {
                            double pos = 0;
                            // An unparseable position becomes 0, and pieces after a second '-' are
                            // ignored.
                            double.TryParse(sphilter2[1], out pos);
                            string[] sphilter3 = sphilter2[0].Split('_');
                            for (int j = 0; j < sphilter3.Length; j++)
                            {
                                string st = sphilter3[j];
                                // Each key gets a trailing '_' appended. The first position seen
                                // for a name is kept and later duplicates are ignored, the
                                // opposite of the last-wins rule in the dictionaries above.
                                if (!this.servoTableToolPos.ContainsKey(st + "_"))
                                {
                                    this.servoTableToolPos.Add(st + "_", pos);
                                }
                            }
                        }
                    }
                }
                // The flag is cleared only after the refill, so later reads return this dictionary
                // until the flag is set again.
                this.isServoPosNeedUpdate = false;
                return this.servoTableToolPos;
            }
        }

        /// <summary>
        /// 伺服工作台加工时，已无伺服压块运动干涉时，需要运动到最小半开位置(最小反走位置）
        /// </summary>
        public bool IsSmallerPosSafeForServoTable
        {
            get
            {
                // Flag rule: true only for 1.
                return paramEntity.IsSmallerPosSafeForServoTable == 1;
            }
        }

        /// <summary>
        /// 伺服工作台加工半开位置(和半开反走的伺服工作台机械定位位置）
        /// </summary>
        public double ServoTableHalfOpenPos { get; set; }

        /// <summary>
        /// 伺服轴 ID 例如 Y 1
        /// </summary>
        public string ServoAxisID
        {
            get
            {
                // Passed through as stored, for example "Y 1" per the doc comment.
                return paramEntity.ServoAxisID;
            }
        }

        /// <summary>
        /// Returns the W1AxisID string as stored, with no station split.
        /// </summary>
        public string W1AxisID
        {
            get
            {
                return paramEntity.W1AxisID;
            }
        }

        /// <summary>
        /// 打开伺服工作台的指令
        /// </summary>
        public string ServoTableOpenCode
        {
            get
            {
                // Passed through.
                return paramEntity.ServoTableOpenCode;
            }
        }

        /// <summary>
        /// 合拢伺服工作台的指令
        /// </summary>
        public string ServoTableCloseCode
        {
            get
            {
                // Passed through.
                return paramEntity.ServoTableCloseCode;
            }
        }

        /// <summary>
        /// 半开伺服工作台的指令
        /// </summary>
        public string ServoTableHalfOpenCode
        {
            get
            {
                // Passed through.
                return paramEntity.ServoTableHalfOpenCode;
            }
        }

        /// <summary>
        /// 伺服工作台靠头即靠尾部工具位置无效（距离最小反走位置的距离）
        /// </summary>
        public double ServoTablePawSideToolPosInvalidDis
        {
            get
            {
                // Distance, passed through.
                return paramEntity.ServoTablePawSideToolPosInvalidDis;
            }
        }

        /// <summary>
        /// 告知PLC去触发Paw1压紧固定气缸打开,打开只能看到有开启没有看到打开M代码和检查代码（告知PLC去触发而非机床配置压块开启吧）
        /// </summary>
        public string PanelOpenMCode
        {
            get
            {
                // Passed through.
                return paramEntity.PanelOpenMCode;
            }
        }

        /// <summary>
        /// 告知PLC去触发Paw1压紧固定气缸关闭,有看到打开的M代码 没看到打开的检查代码
        /// </summary>
        public string PanelCloseMCode
        {
            get
            {
                // Passed through.
                return paramEntity.PanelCloseMCode;
            }
        }
        //告知PLC去触发Paw1压紧固定气缸打开的半开检查代码（需要输出检查信号）

        public string PanelHalfOpenMCodeCheck
        {
            get
            {
                // Half-open check code, passed through; PanelHalfOpenMCode holds the matching
                // output code.
                return paramEntity.PanelHalfOpenMCodeCheck;
            }
        }

        /// <summary>
        /// 告知PLC去触发Paw1压紧固定气缸打开的全开检查代码
        /// </summary>
        public string PanelOpenMCodeCheck
        {
            get
            {
                // Passed through.
                return paramEntity.PanelOpenMCodeCheck;
            }
        }

        /// <summary>
        /// 告知PLC去触发Paw1压紧固定气缸关闭的检查代码（关闭上面无代码，只有检查信号代码)
        /// </summary>
        public string PanelCloseMCodeCheck
        {
            get
            {
                // Passed through.
                return paramEntity.PanelCloseMCodeCheck;
            }
        }

        /// <summary>
        /// 上铣削站内电主轴启动指令
        /// </summary>
        public string MainKnifeStart
        {
            get
            {
                // StationType is not consulted; MainKnifeStart2 holds the right-station code.
                return paramEntity.MainKnifeStart;
            }
        }

        /// <summary>
        /// 上铣削站内电主轴结束指令
        /// </summary>
        public string MainKnifeEnd
        {
            get
            {
                // Left counterpart of MainKnifeEnd2.
                return paramEntity.MainKnifeEnd;
            }
        }

        /// <summary>
        /// 上铣削站内右站台电主轴启动指令
        /// </summary>
        public string MainKnifeStart2
        {
            get
            {
                // Right-station start code, read regardless of StationType.
                return paramEntity.MainKnifeStart2;
            }
        }

        /// <summary>
        /// 上铣削站内右站台电主轴结束指令
        /// </summary>
        public string MainKnifeEnd2
        {
            get
            {
                // Right-station end code.
                return paramEntity.MainKnifeEnd2;
            }
        }

        /// <summary>
        /// 上主轴钻站内电主轴启动指令
        /// </summary>
        public string SMainStart
        {
            get
            {
                // StationType is not consulted; SMainStart2 holds the right-station code.
                return paramEntity.SMainStart;
            }
        }

        /// <summary>
        /// 上主轴钻站内电主轴结束指令
        /// </summary>
        public string SMainEnd
        {
            get
            {
                // Passed through.
                return paramEntity.SMainEnd;
            }
        }

        /// <summary>
        /// 右站台上主轴钻站内电主轴启动指令
        /// </summary>
        public string SMainStart2
        {
            get
            {
                // Right-station start code, read regardless of StationType.
                return paramEntity.SMainStart2;
            }
        }

        /// <summary>
        /// 右站台上主轴钻站内电主轴结束指令
        /// </summary>
        public string SMainEnd2
        {
            get
            {
                // Right-station end code.
                return paramEntity.SMainEnd2;
            }

        }

        /// <summary>
        /// 强制下压关气缸（屏蔽主轴断开频率启动超时 可用于无展开 拉钉 吸风支架）
        /// </summary>
        public string SkipSpindleStopMCode
        {
            get
            {
                // Passed through.
                return paramEntity.SkipSpindleStopMCode;
            }
        }

        /// <summary>
        /// Returns UpSpindlePreSatrtCode as stored; the right-station variant is
        /// UpRightSpindlePreSatrtCode.
        /// </summary>
        public string UpSpindlePreSatrtCode
        {
            get
            {
                return paramEntity.UpSpindlePreSatrtCode;
            }
        }

        /// <summary>
        /// Returns the right-station pre-start code as stored, regardless of StationType.
        /// </summary>
        public string UpRightSpindlePreSatrtCode
        {
            get
            {
                return paramEntity.UpRightSpindlePreSatrtCode;
            }
        }

        /// <summary>
        /// Returns the lower spindle's pre-start code as stored.
        /// </summary>
        public string DownSpindlePreSatrtCode
        {
            get
            {
                return paramEntity.DownSpindlePreSatrtCode;
            }
        }

        /// <summary>
        /// 启动打横孔头的钻头电机信号输出代码
        /// </summary>
        public string DrillStart
        {
            get
            {
                // Passed through.
                return paramEntity.DrillStart;
            }
        }

        /// <summary>
        /// 结束打横孔头的钻头电机信号输出代码
        /// </summary>
        public string DrillEnd
        {
            get
            {
                // Passed through.
                return paramEntity.DrillEnd;
            }
        }

        /// <summary>
        /// 启动打横孔尾的钻头电机信号输出代码
        /// </summary>
        public string Drill2Start
        {
            get
            {
                // Passed through.
                return paramEntity.Drill2Start;
            }
        }

        /// <summary>
        /// 结束打横孔尾的钻头电机信号输出代码
        /// </summary>
        public string Drill2Stop
        {
            get
            {
                // The stop code for the second drill, named Stop where the first drill uses End.
                return paramEntity.Drill2Stop;
            }
        }

        /// <summary>
        ///  单钻机的孔头钻头启动输出的M代码，非主轴启动
        /// </summary>
        public string SDrillStart
        {
            get
            {
                // Passed through.
                return paramEntity.SDrillStart;
            }
        }

        /// <summary>
        /// 单钻机的孔头钻头停止输出的M代码，非主轴停止
        /// </summary>
        public string SDrillEnd
        {
            get
            {
                // Passed through.
                return paramEntity.SDrillEnd;
            }
        }

        /// <summary>
        /// 启动行程钻的孔头钻头电机信号输出代码
        /// </summary>
        public string DownDrill2Start
        {
            get
            {
                // Passed through.
                return paramEntity.DownDrill2Start;
            }
        }

        /// <summary>
        /// 结束行程钻的孔头钻头电机信号输出代码
        /// </summary>
        public string DownDrill2Stop
        {
            get
            {
                // Passed through.
                return paramEntity.DownDrill2Stop;
            }
        }

        /// <summary>
        /// 长度数显表启动检测输出M代码
        /// </summary>
        public string CheckBoardLenMCode
        {
            get
            {
                // Left station reads CheckBoardLenM; every other station reads CheckBoardLenM2.
                if (StationType == netG.StationTypeEnum.LeftStation)
                {
                    return paramEntity.CheckBoardLenM;
                }
                else
                {
                    return paramEntity.CheckBoardLenM2;
                }
            }
        }


        #endregion
    }
}
