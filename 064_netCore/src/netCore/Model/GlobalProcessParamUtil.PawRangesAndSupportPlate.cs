/*
 * Exposes machining parameters from paramEntity as typed read-only properties of
 * GlobalProcessParamUtil. They cover paw placement ranges, pressing pallets, support-plate
 * topping, per-tool direction and clearance tables, and dust-cover settings. Scalar values pass
 * straight through, and integer switches become booleans by comparing with 1. Text settings are
 * split on '_', ';' or ',' and parsed with TryParse, so unparsable numbers become 0. Most list and
 * dictionary properties parse once, cache the result in a backing field and clear a per-property
 * flag, and they reparse only after that flag is set true again, so callers share the cached
 * instance between reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.Model;
using netModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using netToolLib;
using netModel.netG;
using DrillService;
using netModel.Param;
using System.Collections;

namespace netCore.Model
{
    public partial class GlobalProcessParamUtil
    {
        /// <summary>
        ///不利用大数进行斜槽断刀识别
        /// </summary>
        public int ObliqueSlotBrokenLen { get { return paramEntity.ObliqueSlotBrokenLen; } }

        /// <summary>
        /// 带皮率记数4
        /// </summary>
        public double ObliqueSlotBrokenSpeed { get { return paramEntity.ObliqueSlotBrokenSpeed; } }

        /// <summary>
        /// 是否限制爪子台面放置范围 
        ///（0不需要限制  1需要限制 ）
        /// </summary>
        public int NeedLimitPawLocationRange { get { return paramEntity.NeedLimitPawLocationRange; } }

        /// <summary>
        /// 爪子上平面放置范围 X值
        /// </summary>
        public double XUpPawLocationRangeMin
        {
            // Reads the lower bound from a 'min_max' string: "-200_350" yields -200 here, and the
            // Max twin returns 350 from the same text.
            get
            {
                // An unset range falls back to -10000, so the lower bound stays wide.
                if (string.IsNullOrEmpty(paramEntity.XUpPawLocationRange))
                {
                    return -10000;
                }
                var arr = paramEntity.XUpPawLocationRange.Split('_');
                // Only exactly two parts count, so "5" or "1_2_3" falls through to the -10000
                // default.
                if (arr != null && arr.Length == 2)
                {
                    double rtnValue;
                    // TryParse leaves 0 on failure, so "abc_350" gives a lower bound of 0 rather
                    // than the default.
                    Double.TryParse(arr[0], out rtnValue);
                    return rtnValue;
                }

                return -10000;
            }
        }


        /// <summary>
        /// 爪子上平面放置范围 X值
        /// </summary>
        public double XUpPawLocationRangeMax
        {
            // Upper-bound twin of XUpPawLocationRangeMin: it reads the second part of the same
            // string and falls back to 10000 when the text is unset or does not split into exactly
            // two parts.
            get
            {
                if (string.IsNullOrEmpty(paramEntity.XUpPawLocationRange))
                {
                    return 10000;
                }
                var arr = paramEntity.XUpPawLocationRange.Split('_');
                if (arr != null && arr.Length == 2)
                {
                    double rtnValue;
                    // A non-numeric second part yields 0, not 10000.
                    Double.TryParse(arr[1], out rtnValue);
                    return rtnValue;
                }

                return 10000;
            }
        }


        /// <summary>
        /// 爪子下平面放置范围 X值
        /// </summary>
        public double XDownPawLocationRangeMin
        {
            // Applies the same min_max parsing and the same -10000 fallback to
            // XDownPawLocationRange.
            get
            {
                if (string.IsNullOrEmpty(paramEntity.XDownPawLocationRange))
                {
                    return -10000;
                }
                var arr = paramEntity.XDownPawLocationRange.Split('_');
                if (arr != null && arr.Length == 2)
                {
                    double rtnValue;
                    Double.TryParse(arr[0], out rtnValue);
                    return rtnValue;
                }

                return -10000;
            }
        }


        /// <summary>
        /// 爪子下平面放置范围 X值
        /// </summary>
        public double XDownPawLocationRangeMax
        {
            // Second part of XDownPawLocationRange, or 10000 when the text is empty or lacks
            // exactly two parts; an unparsable part gives 0.
            get
            {
                if (string.IsNullOrEmpty(paramEntity.XDownPawLocationRange))
                {
                    return 10000;
                }
                var arr = paramEntity.XDownPawLocationRange.Split('_');
                if (arr != null && arr.Length == 2)
                {
                    double rtnValue;
                    Double.TryParse(arr[1], out rtnValue);
                    return rtnValue;
                }

                return 10000;
            }
        }


        /// <summary>
        /// [加工参数]爪子上平面放置范围 x值 by head
        /// </summary>
        public double XUpPawLocationRangeByHeadMin
        {
            // Per-head variant read from XUpPawLocationRangeByHead, with the same two-part format
            // and -10000 fallback.
            get
            {
                if (string.IsNullOrEmpty(paramEntity.XUpPawLocationRangeByHead))
                {
                    return -10000;
                }
                var arr = paramEntity.XUpPawLocationRangeByHead.Split('_');
                if (arr != null && arr.Length == 2)
                {
                    double rtnValue;
                    Double.TryParse(arr[0], out rtnValue);
                    return rtnValue;
                }

                return -10000;
            }
        }


        /// <summary>
        /// [加工参数]爪子上平面放置范围 x值  by head
        /// </summary>
        public double XUpPawLocationRangeByHeadMax
        {
            // Second part of XUpPawLocationRangeByHead, or 10000 when unset or malformed.
            get
            {
                if (string.IsNullOrEmpty(paramEntity.XUpPawLocationRangeByHead))
                {
                    return 10000;
                }
                var arr = paramEntity.XUpPawLocationRangeByHead.Split('_');
                if (arr != null && arr.Length == 2)
                {
                    double rtnValue;
                    Double.TryParse(arr[1], out rtnValue);
                    return rtnValue;
                }

                return 10000;
            }
        }


        /// <summary>
        /// [加工参数]爪子下平面放置范围 x值  by tail
        /// </summary>
        public double XDownPawLocationRangeByTailMin
        {
            // Per-tail variant read from XDownPawLocationRangeByTail, with the same two-part
            // format and -10000 fallback.
            get
            {
                if (string.IsNullOrEmpty(paramEntity.XDownPawLocationRangeByTail))
                {
                    return -10000;
                }
                var arr = paramEntity.XDownPawLocationRangeByTail.Split('_');
                if (arr != null && arr.Length == 2)
                {
                    double rtnValue;
                    Double.TryParse(arr[0], out rtnValue);
                    return rtnValue;
                }

                return -10000;
            }
        }


        /// <summary>
        /// [加工参数]爪子下平面放置范围 x值  by tail
        /// </summary>
        public double XDownPawLocationRangeByTailMax
        {
            // Second part of XDownPawLocationRangeByTail, or 10000 when unset or malformed.
            get
            {
                if (string.IsNullOrEmpty(paramEntity.XDownPawLocationRangeByTail))
                {
                    return 10000;
                }
                var arr = paramEntity.XDownPawLocationRangeByTail.Split('_');
                if (arr != null && arr.Length == 2)
                {
                    double rtnValue;
                    Double.TryParse(arr[1], out rtnValue);
                    return rtnValue;
                }

                return 10000;
            }
        }

        /// <summary>
        /// 优先下压爪子面值
        /// </summary>
        public int PriorityDownPressForPaw
        {
            get { return paramEntity.PriorityDownPressForPaw; }
        }


        /// <summary>
        /// 台令是否允许单爪合并/拼接,1允许，0不允许
        /// </summary>
        public int AllowSingleMergePaw
        {
            // Kept as an int. Per its summary, 1 allows merging and 0 forbids it, and other stored
            // values are returned unchanged.
            get { return paramEntity.AllowSingleMergePaw; }
        }
        /// <summary>
        /// 板切下压式台令距离料板边缘允许的最小的距离
        /// </summary>
        public double DownPlateMinDisToPawSide
        {
            get { return paramEntity.DownPlateMinDisToPawSide; }
        }


        /// <summary>
        ///下压台令是否需要避让XY孔
        /// </summary>
        public bool DownPlateNeedAvoidInXHole
        {
            // Only a stored 1 counts as true; 0, 2 or any other value reads as false.
            get { return paramEntity.DownPlateNeedAvoidInXHole == 1; }
        }


        /// <summary>
        ///下压式台令最短可走刀的长度
        /// </summary>
        public double DownPalletMinRunDistance
        {
            get { return paramEntity.DownPalletMinRunDistance; }
        }


        /// <summary>
        ///下压类型台令在Y轴负方向最大可走刀长度
        /// </summary>
        public double DownPalletMaxRunForYMinus
        {
            get { return paramEntity.DownPalletMaxRunForYMinus; }
        }


        /// <summary>
        ///料板零件处于台令面时斜槽铣刀加工延长长度
        /// </summary>
        public double ObliqueSlotSawExtendLen
        {
            get { return paramEntity.ObliqueSlotSawExtendLen; }
        }


        /// <summary>
        ///台令类型
        ///经典爪台（7）2005（10）（默认）
        /// </summary>
        public int PawStyle
        {
            // The stored integer is returned as is, with no mapping to the styles listed in the
            // summary.
            get { return paramEntity.PawStyle; }
        }


        /// <summary>
        ///台令爪子侧允许借用附近加工工具的X方向长度
        /// </summary>
        public double UseNearToolXLenInPawSide
        {
            get { return paramEntity.UseNearToolXLenInPawSide; }
        }


        /// <summary>
        ///锯槽方式
        ///ture 为单方向 false 为往复
        /// </summary>
        public bool IsSlotProcessSingleDir
        {
            // Only 1 selects single-direction sawing; every other value reads as false, meaning
            // reciprocating per the summary.
            get { return paramEntity.IsSlotProcessSingleDir == 1; }
        }


        /// <summary>
        ///多层料板需要抬高的层高
        /// </summary>
        public double UpHeightForLamination
        {
            get { return paramEntity.UpHeightForLamination; }
        }


        /// <summary>
        /// 各工具与台面的安全距离设定
        /// </summary>
        public Dictionary<string, Tuple<double, double>> ToolsSafeDistanceToPawDic
        {
            // Rebuilds the dictionary in place only while isSafeDisyanceToPawDic is set. After
            // that every read returns the same instance, so a caller's edits to it last until the
            // next rebuild.
            get
            {
                if (isSafeDisyanceToPawDic)
                {
                    // Clearing first drops tools that were removed from the setting, and because
                    // the instance is reused, a caller holding the old reference sees the new
                    // contents.
                    _toolSafeDisyanceToPawDic.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.ToolsSafeDistanceToPaw))
                    {
                        // Entries are ';'-separated 'tool_first_second' items; for example,
                        // "T1_5_8;T2_3" gives T1 → (5, 8) and T2 → (3, -1).
                        var itemList = paramEntity.ToolsSafeDistanceToPaw.Split(';').ToList();
                        for (int i = 0; i < itemList.Count; i++)
                        {
                            var item = itemList[i];
                            var itemArr = item.Split('_');
                            // Items with an empty tool name are skipped, such as the empty piece
                            // after a trailing ';'.
                            if (itemArr.Length == 0 || string.IsNullOrEmpty(itemArr[0]))
                            {
                                continue;
                            }
                            var key = itemArr[0];
                            // -1 marks a missing value. A part that is present but fails to parse
                            // becomes 0, because TryParse overwrites the out value, so "T1_x"
                            // gives (0, -1).
                            double value1 = -1;
                            double value2 = -1;
                            if (itemArr.Length > 1)
                            {
                                double.TryParse(itemArr[1], out value1);
                            }
                            if (itemArr.Length > 2)
                            {
                                double.TryParse(itemArr[2], out value2);
                            }
                            Tuple<double, double> tuple = new Tuple<double, double>(value1, value2);
                            // A repeated tool key replaces the earlier entry for that tool.
                            _toolSafeDisyanceToPawDic[key] = tuple;
                        }
                    }
                    // The flag is cleared even when the setting is empty, which leaves an empty
                    // dictionary cached.
                    isSafeDisyanceToPawDic = false;
                }
                return _toolSafeDisyanceToPawDic;
            }
        }


        /// <summary>
        ///机械手开闭门默认用T几
        /// </summary>
        public string HandleToolDefault
        {
            get { return paramEntity.HandleToolDefault; }
        }


        /// <summary>
        ///整边手把切断刀
        /// </summary>
        public string SlotStraightenerToolDefault
        {
            get { return paramEntity.SlotStraightenerToolDefault; }
        }


        /// <summary>
        ///料板零件加长排钻长度
        /// </summary>
        public double DownDepthForThroughLamelloHole
        {
            get { return paramEntity.DownDepthForThroughLamelloHole; }
        }


        /// <summary>
        ///分小段锯槽时，零件加工顺序要按小段优先，即小段长度。
        /// </summary>
        public double SectionLenForSortingStyle
        {
            get { return paramEntity.SectionLenForSortingStyle; }
        }


        /// <summary>
        ///APosition零件尾端
        ///零件面加工A度数范围
        /// </summary>
        public double APositionForPanelTail
        {
            get { return paramEntity.APositionForPanelTail; }
        }


        /// <summary>
        ///零件加工面A度数起始mcode
        /// </summary>
        public string AMCodeForPanelTail
        {
            get { return paramEntity.AMCodeForPanelTail; }
        }

        /// <summary>
        /// 需要先走X，再走Y的工具
        /// </summary>
        public List<string> MoveXThenMoveYToolNumList
        {
            get
            {
                // Same lazy pattern: the reused list is refilled only while
                // isMoveXThenMoveYToolNumList is set.
                if (isMoveXThenMoveYToolNumList)
                {
                    _MoveXThenMoveYToolNumList.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.MoveXThenMoveYToolNum))
                    {
                        // Split keeps empty pieces, so "T1;T2;" adds T1, T2 and an empty string.
                        // Names are not trimmed or uppercased, so lookups must match the stored
                        // spelling exactly.
                        var arr = paramEntity.MoveXThenMoveYToolNum.Split(';').ToList();
                        _MoveXThenMoveYToolNumList.AddRange(arr);
                    }
                    isMoveXThenMoveYToolNumList = false;
                }
                return _MoveXThenMoveYToolNumList;
            }
        }

        /// <summary>
        /// Z向定位优先的工具
        /// </summary>
        public List<string> ZPosLocationFirstToolsList
        {
            get
            {
                // Refilled from ZPosLocationFirstTools into the reused list only while the update
                // flag is set; otherwise the cached list is returned.
                if (isUpdateZPosLocationFirstToolsParam)
                {
                    _ZPosLocationFirstToolsList.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.ZPosLocationFirstTools))
                    {
                        // Uses the same ';' split as the move-X-then-Y list, keeping empty pieces
                        // and the original spelling.
                        var arr = paramEntity.ZPosLocationFirstTools.Split(';').ToList();
                        _ZPosLocationFirstToolsList.AddRange(arr);
                    }
                    isUpdateZPosLocationFirstToolsParam = false;
                }
                return _ZPosLocationFirstToolsList;
            }
        }


        /// <summary>
        ///是否需要铣刀打顶支撑板
        ///(0:不需要，1：需要)
        /// </summary>
        public bool DownSupportPlateNeed
        {
            // Only a stored 1 enables support-plate topping.
            get { return paramEntity.DownSupportPlateNeed == 1; }
        }

        /// <summary>
        ///打顶支撑板需要下刀工具集
        /// </summary>
        public List<string> DownSupportPlateToolsList
        {
            get
            {
                // Refilled from DownSupportPlateTools only while isDownSupportPlateToolsList is
                // set; the same list instance is handed to every caller.
                if (isDownSupportPlateToolsList)
                {
                    _DownSupportPlateToolsList.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.DownSupportPlateTools))
                    {
                        // Same ';' split as the other tool lists: no trimming, and empty pieces
                        // are kept.
                        var arr = paramEntity.DownSupportPlateTools.Split(';').ToList();
                        _DownSupportPlateToolsList.AddRange(arr);
                    }
                    isDownSupportPlateToolsList = false;
                }
                return _DownSupportPlateToolsList;
            }
        }


        /// <summary>
        ///打顶支撑板长度
        /// </summary>
        public double DownSupportPlateLen
        {
            get { return paramEntity.DownSupportPlateLen; }
        }


        /// <summary>
        ///打顶支撑板与料板A安全距离
        /// </summary>
        public double DownSupportPlateDistanceA
        {
            get { return paramEntity.DownSupportPlateDistanceA; }
        }


        /// <summary>
        ///打顶支撑板在 B 轴上面的安全距离
        /// </summary>
        public double DownSupportPlateSafeDistance
        {
            get { return paramEntity.DownSupportPlateSafeDistance; }
        }


        /// <summary>
        ///打顶时B轴转向后的开始m码
        /// </summary>
        public string DownSupportPlateStartCode
        {
            get { return paramEntity.DownSupportPlateStartCode; }
        }


        /// <summary>
        ///打顶时B轴转向后的结束m码
        /// </summary>
        public string DownSupportPlateStopCode
        {
            get { return paramEntity.DownSupportPlateStopCode; }
        }


        /// <summary>
        ///爪子X铣钻复合的下刀工具
        /// </summary>
        public string SDrillPlusPawDownXToolNo
        {
            get { return paramEntity.SDrillPlusPawDownXToolNo; }
        }

        /// <summary>
        /// 工具适用方向集
        /// </summary>
        public Dictionary<string, IList<OperatePlaneFlags>> ToolsMachineDirectionsDic
        {
            get
            {
                // Maps tool numbers to the planes they may machine. Unlike the list properties,
                // each refresh builds a new dictionary and swaps it into
                // toolsMachineDirectionsDic.
                if (isNeedUpdateToolsMachineDirectionsDic)
                {
                    var resultDic = new Dictionary<string, IList<OperatePlaneFlags>>();
                    // With an empty setting, a fresh empty dictionary is returned without clearing
                    // the flag or replacing the cache, so every read repeats this check until the
                    // setting is filled.
                    if (string.IsNullOrEmpty(paramEntity.ToolsMachineDirections))
                    {
                        return resultDic;
                    }
                    var toolItemList = paramEntity.ToolsMachineDirections.Split(';').ToList();
                    foreach (var item in toolItemList)
                    {
                        // Each item is 'tool_plane_plane...'. An item with no plane code, such as
                        // "T3", is skipped.
                        var itemArr = item.Split('_');
                        if (itemArr.Length <= 1)
                        {
                            continue;
                        }
                        // Tool numbers are uppercased and given a T prefix when it is missing, so
                        // "t5" and "5" both become "T5".
                        var no = itemArr[0].ToUpper();
                        if (!no.StartsWith("T"))
                        {
                            no = "T" + no;
                        }
                        IList<OperatePlaneFlags> items = new List<OperatePlaneFlags>();
                        // Codes 1 to 4 map to Face, Back, Left and Right, and other codes are
                        // ignored. So "T5_1_9_3" gives [FacePlane, LeftPlane], and "T5_9" gives an
                        // empty list.
                        for (int i = 1; i < itemArr.Length; i++)
                        {
                            if (itemArr[i] == "1")
                            {
                                items.Add(OperatePlaneFlags.FacePlane);
                            }
                            else if (itemArr[i] == "2")
                            {
                                items.Add(OperatePlaneFlags.BackPlane);
                            }
                            else if (itemArr[i] == "3")
                            {
                                items.Add(OperatePlaneFlags.LeftPlane);
                            }
                            else if (itemArr[i] == "4")
                            {
                                items.Add(OperatePlaneFlags.RightPlane);
                            }
                        }
                        // The first item for a tool number wins and later duplicates are dropped,
                        // unlike the safe-distance dictionary.
                        if (!resultDic.ContainsKey(no))
                        {
                            resultDic.Add(no, items);
                        }
                    }
                    toolsMachineDirectionsDic = resultDic;
                    isNeedUpdateToolsMachineDirectionsDic = false;
                    return resultDic;
                }
                return toolsMachineDirectionsDic;
            }
        }

        /// <summary>
        ///料板下压需向外侧做平衡处理
        /// </summary>
        public int UsePalletDownBySide
        {
            get { return paramEntity.UsePalletDownBySide; }
        }


        /// <summary>
        ///同一立面同孔坐标孔
        ///  深的排在前面
        /// </summary>
        public int DiaSortForSamePosHole
        {
            get { return paramEntity.DiaSortForSamePosHole; }
        }


        /// <summary>
        ///是否允许双主轴相互切换纠正零件姿态
        /// </summary>
        public int PanelRotateToolsAuto
        {
            get { return paramEntity.PanelRotateToolsAuto; }
        }


        /// <summary>
        ///是否吸附式设备
        /// true吸附式设备
        /// false台式
        /// </summary>
        public bool IsAdsorptionMachine
        {
            // Only a stored 1 marks an adsorption machine; every other value means the table type.
            get { return paramEntity.IsAdsorptionMachine == 1; }
        }


        /// <summary>
        ///吸附式下由哪面放料
        /// </summary>
        public OperatePlaneFlags AdsorptionMachineMainSide
        {
            get
            {
                // Uses the same 1 to 4 plane codes as ToolsMachineDirectionsDic. Any other stored
                // number, including 0, gives OperatePlaneFlags.Unknow.
                if (paramEntity.AdsorptionMachineMainSide == 1)
                {
                    return OperatePlaneFlags.FacePlane;
                }
                else if (paramEntity.AdsorptionMachineMainSide == 2)
                {
                    return OperatePlaneFlags.BackPlane;
                }
                else if (paramEntity.AdsorptionMachineMainSide == 3)
                {
                    return OperatePlaneFlags.LeftPlane;
                }
                else if (paramEntity.AdsorptionMachineMainSide == 4)
                {
                    return OperatePlaneFlags.RightPlane;
                }
                return OperatePlaneFlags.Unknow;
            }
        }


        /// <summary>
        /// 辅助面料板最小距离
        /// </summary>
        public double AuxiliarySideMinDistance
        {
            get { return paramEntity.AuxiliarySideMinDistance; }
        }


        /// <summary>
        ///机台有ABC轴的旋转工具时，A轴抬刀到指定高度
        /// </summary>
        public double AixsSafeHeightForABRotate
        {
            get { return paramEntity.AixsSafeHeightForABRotate; }
        }


        /// <summary>
        ///判断是否跨面
        ///A轴抬刀指定的距离
        /// </summary>
        public double AixsSafeHeightForDiffFace
        {
            get { return paramEntity.AixsSafeHeightForDiffFace; }
        }


        /// <summary>
        ///铰孔下刀工具优先选择面
        /// </summary>
        public int DoorHingeSelectToolFace
        {
            get
            {
                // Returns the constant 0 without reading paramEntity.
                return 0;
            }
        }


        /// <summary>
        ///垂直方向预留
        /// </summary>
        public Dictionary<OperatePlaneFlags, double> MinZInSideForVerticalDic
        {
            get
            {
                // While the flag is set, a new dictionary is built, stored in
                // _MinZInSideForVerticalDic and reused on later reads.
                if (isNeedMinZInSideForVerticalDic)
                {
                    Dictionary<OperatePlaneFlags, double> result = new Dictionary<OperatePlaneFlags, double>();
                    if (!string.IsNullOrEmpty(paramEntity.MinZInSideForVertical))
                    {
                        var arr = paramEntity.MinZInSideForVertical.Split('_');
                        // Needs exactly four '_' parts in Face, Back, Left, Right order, so
                        // "5_6_7_8" gives Face 5, Back 6, Left 7, Right 8. Any other count leaves
                        // the dictionary empty, and a lookup by plane then finds no key.
                        if (arr.Length == 4)
                        {
                            double.TryParse(arr[0], out double d1);
                            double.TryParse(arr[1], out double d2);
                            double.TryParse(arr[2], out double d3);
                            double.TryParse(arr[3], out double d4);
                            result.Add(OperatePlaneFlags.FacePlane, d1);
                            result.Add(OperatePlaneFlags.BackPlane, d2);
                            result.Add(OperatePlaneFlags.LeftPlane, d3);
                            result.Add(OperatePlaneFlags.RightPlane, d4);
                        }
                    }
                    // An empty result is cached too, and the flag is cleared either way.
                    _MinZInSideForVerticalDic = result;
                    isNeedMinZInSideForVerticalDic = false;
                    return result;
                }
                return _MinZInSideForVerticalDic;
            }
        }


        /// <summary>
        ///侧垂直方向预留
        /// </summary>
        public Dictionary<OperatePlaneFlags, double> MinZInSideForSideToolDic
        {
            get
            {
                // Parses MinZInSideForSideTool the same way, into a new dictionary that is then
                // kept in _MinZInSideForSideToolDic.
                if (isNeedMinZInSideForSideTool)
                {
                    Dictionary<OperatePlaneFlags, double> result = new Dictionary<OperatePlaneFlags, double>();
                    if (!string.IsNullOrEmpty(paramEntity.MinZInSideForSideTool))
                    {
                        var arr = paramEntity.MinZInSideForSideTool.Split('_');
                        // Same four-part Face, Back, Left, Right order as
                        // MinZInSideForVerticalDic; any other part count yields an empty
                        // dictionary.
                        if (arr.Length == 4)
                        {
                            double.TryParse(arr[0], out double d1);
                            double.TryParse(arr[1], out double d2);
                            double.TryParse(arr[2], out double d3);
                            double.TryParse(arr[3], out double d4);
                            result.Add(OperatePlaneFlags.FacePlane, d1);
                            result.Add(OperatePlaneFlags.BackPlane, d2);
                            result.Add(OperatePlaneFlags.LeftPlane, d3);
                            result.Add(OperatePlaneFlags.RightPlane, d4);
                        }
                    }
                    _MinZInSideForSideToolDic = result;
                    isNeedMinZInSideForSideTool = false;
                    return result;
                }
                return _MinZInSideForSideToolDic;
            }
        }


        /// <summary>
        ///零件位于台面中央时
        ///侧检测爪子块距离
        ///用作校正
        /// </summary>
        public double LocationCenterSidePanelDistance
        {
            get { return paramEntity.LocationCenterSidePanelDistance; }
        }


        /// <summary>
        ///此主轴水平钻料板下压安全距离
        /// </summary>
        public double XHorDrillSupportPlateYDis
        {
            get { return paramEntity.XHorDrillSupportPlateYDis; }
        }


        /// <summary>
        ///双主轴 在不同主轴换刀安全距离
        /// </summary>
        public double ChangeToolsDistanceInDiffSpindle
        {
            get { return paramEntity.ChangeToolsDistanceInDiffSpindle; }
        }


        /// <summary>
        ///机床切割排序时优先加工正面方式
        /// </summary>
        public bool MachineSortInFacePrior
        {
            // Only a stored 1 turns on face-first sorting.
            get { return paramEntity.MachineSortInFacePrior == 1; }
        }


        /// <summary>
        ///是否允许使用单爪
        /// </summary>
        public bool AllowPawSingle
        {
            // Only a stored 1 allows a single paw.
            get { return paramEntity.AllowPawSingle == 1; }
        }


        /// <summary>
        ///侧面铣刀加工时与台面距离的差值
        /// </summary>
        public double SideSlotZCompDiffFront
        {
            get
            {
                // The four SideSlotZCompDiff properties share one flag. Whichever is read first
                // parses all four values, and the others then return the cached fields.
                if (isNeedSideSlotZCompDiff)
                {
                    getSideSlotZCompDiff();
                    isNeedSideSlotZCompDiff = false;
                }
                return _SideSlotZCompDiffFront;
            }
        }

        /// <summary>
        /// Resets all four values to 0 first, so an empty or malformed setting yields zeros rather
        /// than stale values. The part order is Right, Left, Back, Front, unlike the Face, Back,
        /// Left, Right order of the MinZ settings: "1_2_3_4" gives Right 1, Left 2, Back 3, Front
        /// 4.
        /// </summary>
        private void getSideSlotZCompDiff()
        {
            this._SideSlotZCompDiffBack = 0;
            this._SideSlotZCompDiffFront = 0;
            this._SideSlotZCompDiffRight = 0;
            this._SideSlotZCompDiffLeft = 0;
            if (!string.IsNullOrEmpty(paramEntity.SideSlotZCompDiff))
            {
                var arr = paramEntity.SideSlotZCompDiff.Split('_');
                // Any count other than exactly four keeps all four at 0. A single unparsable part
                // becomes 0 while the others still parse.
                if (arr.Length == 4)
                {
                    double d;
                    double.TryParse(arr[0], out d);
                    _SideSlotZCompDiffRight = d;

                    double.TryParse(arr[1], out d);
                    _SideSlotZCompDiffLeft = d;

                    double.TryParse(arr[2], out d);
                    _SideSlotZCompDiffBack = d;

                    double.TryParse(arr[3], out d);
                    _SideSlotZCompDiffFront = d;
                }
            }
        }

        /// <summary>
        ///侧面铣刀加工时与台面距离的差值
        /// </summary> 
        public double SideSlotZCompDiffBack
        {
            get
            {
                // Shares the flag with the other three, so reading Back first also fills Front,
                // Left and Right.
                if (isNeedSideSlotZCompDiff)
                {
                    getSideSlotZCompDiff();
                    isNeedSideSlotZCompDiff = false;
                }
                return _SideSlotZCompDiffBack;
            }
        }
        /// <summary>
        ///侧面铣刀加工时与台面距离的差值
        /// </summary>
        public double SideSlotZCompDiffLeft
        {
            get
            {
                // Triggers the shared parse when needed and returns the second part of
                // SideSlotZCompDiff.
                if (isNeedSideSlotZCompDiff)
                {
                    getSideSlotZCompDiff();
                    isNeedSideSlotZCompDiff = false;
                }
                return _SideSlotZCompDiffLeft;
            }
        }

        /// <summary>
        ///侧面铣刀加工时与台面距离的差值
        /// </summary>
        public double SideSlotZCompDiffRight
        {
            get
            {
                // Triggers the shared parse when needed and returns the first part of
                // SideSlotZCompDiff.
                if (isNeedSideSlotZCompDiff)
                {
                    getSideSlotZCompDiff();
                    isNeedSideSlotZCompDiff = false;
                }
                return _SideSlotZCompDiffRight;
            }
        }

        /// <summary>
        ///铰链钻孔的板件下压需要转一次方向
        /// </summary>
        public bool HingeDownNeedTurnUp
        {
            get { return paramEntity.HingeDownNeedTurnUp == 1; }
        }


        /// <summary>
        ///为工具设置单独安全距离
        /// </summary>
        public Dictionary<string, Dictionary<OperatePlaneFlags, double>> MinZForToolsDic
        {
            get
            {
                // Builds a per-tool, per-plane clearance table from ';'-separated items, each
                // trimmed before it is split on '_'. A new dictionary replaces _MinZForToolsDic on
                // each refresh.
                if (isNeedMinZForToolsDic)
                {
                    Dictionary<string, Dictionary<OperatePlaneFlags, double>> result = new Dictionary<string, Dictionary<OperatePlaneFlags, double>>();
                    if (!string.IsNullOrEmpty(paramEntity.MinZForTools))
                    {
                        var dataSource = paramEntity.MinZForTools.Trim().Split(';');
                        if (dataSource.Length != 0)
                        {
                            foreach (var item in dataSource)
                            {
                                // Tool names keep their case, so "t1" and "T1" are separate keys.
                                var existS = item.Trim().Split('_');
                                // Two parts give one value for all four planes, so "T1_3" yields 3
                                // on Left, Right, Face and Back.
                                if (existS.Length == 2)
                                {
                                    double.TryParse(existS[1], out double d1);
                                    Dictionary<OperatePlaneFlags, double> dics = new Dictionary<OperatePlaneFlags, double>();
                                    dics.Add(OperatePlaneFlags.LeftPlane, d1);
                                    dics.Add(OperatePlaneFlags.RightPlane, d1);
                                    dics.Add(OperatePlaneFlags.FacePlane, d1);
                                    dics.Add(OperatePlaneFlags.BackPlane, d1);
                                    // A repeated tool name replaces the earlier entry for that tool.
                                    result[existS[0]] = dics;
                                }
                                else if (existS.Length == 5)
                                {
                                    // Five parts give per-plane values in Face, Back, Left, Right
                                    // order, so "T2_1_2_3_4" yields Face 1, Back 2, Left 3, Right
                                    // 4. Items with any other part count are skipped.
                                    Dictionary<OperatePlaneFlags, double> dics = new Dictionary<OperatePlaneFlags, double>();
                                    double.TryParse(existS[1], out double d1);
                                    double.TryParse(existS[2], out double d2);
                                    double.TryParse(existS[3], out double d3);
                                    double.TryParse(existS[4], out double d4);
                                    dics.Add(OperatePlaneFlags.FacePlane, d1);
                                    dics.Add(OperatePlaneFlags.BackPlane, d2);
                                    dics.Add(OperatePlaneFlags.LeftPlane, d3);
                                    dics.Add(OperatePlaneFlags.RightPlane, d4);
                                    result[existS[0]] = dics;
                                }
                            }
                        }
                    }
                    // The table is cached even when empty, and the flag stays cleared until it is
                    // set again.
                    _MinZForToolsDic = result;
                    isNeedMinZForToolsDic = false;
                    return result;
                }
                return _MinZForToolsDic;
            }
        }


        /// <summary>
        ///锯片偏心量设置方式
        ///0:统一设置
        ///1：每把锯自己独立设定
        /// </summary>
        public int XYSAWOffSetType
        {
            get { return paramEntity.XYSAWOffSetType; }
        }


        /// <summary>
        ///上铣下钻,修复zy_04b钻孔2mm限制报错
        /// </summary>
        public bool UpSpindleCutPanelDownPalletYOffExpire
        {
            get { return paramEntity.UpSpindleCutPanelDownPalletYOffExpire == 1; }
        }


        /// <summary>
        /// 下压板类型台令需要下刀切断
        /// </summary>
        public bool DownPallerNeedDownCutThrough
        {
            get { return paramEntity.DownPallerNeedDownCutThrough == 1; }
        }


        /// <summary>
        ///进行分段锯断时加工方式
        ///0是普通，1是断刀
        /// </summary>
        public int MachingMethodSawForSlotThrough
        {
            // Passed through unchanged; per its summary, 0 is normal sawing and 1 is broken-tool
            // mode.
            get { return paramEntity.MachingMethodSawForSlotThrough; }
        }


        /// <summary>
        ///进行分段锯断时断刀距离
        /// </summary>
        public double BrokenDistanceSawForSlotThrough
        {
            get {
                // A positive dedicated distance wins. 0 or a negative value falls back to
                // BrokenSkinDistance, so 0 with a skin distance of 2 returns 2.
                if (paramEntity.BrokenDistanceSawForSlotThrough > 0)
                {
                    return paramEntity.BrokenDistanceSawForSlotThrough;
                }
                return paramEntity.BrokenSkinDistance; 
            }
        }


        /// <summary>
        ///进行分段锯断时加工速度
        /// </summary>
        public double BrokenSpeedSawForSlotThrough
        {
            get { return paramEntity.BrokenSpeedSawForSlotThrough; }
        }


        /// <summary>
        ///压板类型
        /// 1集成2升降3压脚组合3*2
        /// </summary>
        public int PressModeType
        {
            get { return paramEntity.PressModeType; }
        }

        /// <summary>
        /// Private lazy parser of PanelWidthMaxForDoubleDrillPress into a pair: "300_600" gives
        /// (300, 600), "300" gives (300, -1), and a non-numeric part gives 0.
        /// </summary>
        private Tuple<double, double> PressPanelWidthStep
        {
            get
            {
                if (isNeedRefreshPressStep)
                {
                    // When the setting is empty, the previously stored tuple is kept, yet the flag
                    // is still cleared.
                    if (!string.IsNullOrEmpty(paramEntity.PanelWidthMaxForDoubleDrillPress))
                    {
                        var step2 = paramEntity.PanelWidthMaxForDoubleDrillPress.Trim().Split('_');
                        double step21 = -1;
                        double step22 = -1;
                        if (step2.Length != 0)
                        {
                            double.TryParse(step2[0], out step21);
                        }
                        if (step2.Length > 1)
                        {
                            double.TryParse(step2[1], out step22);
                        }
                        _PressPanelWidthStep = new Tuple<double, double>(step21, step22);
                    }
                    isNeedRefreshPressStep = false;
                }
                return _PressPanelWidthStep;
            }
        }

        /// <summary>
        ///先压钻子在压分子使用
        /// </summary>
        public double PressPanelWidthStep1
        {
            // Reads Item1 of the _PressPanelWidthStep backing field directly, so it reflects
            // whatever the private PressPanelWidthStep getter last stored there.
            get { return _PressPanelWidthStep.Item1; }
        }


        /// <summary>
        ///先压钻子在压分子使用
        /// </summary>
        public double PressPanelWidthStep2
        {
            // Item2 of the same backing field, which is -1 when the setting had only one part.
            get { return _PressPanelWidthStep.Item2; }
        }

        /// <summary>
        ///W轴换刀时是否需要实际测量工具长度
        /// </summary>
        public bool NeedMeasureForWAxis
        {
            get { return paramEntity.NeedMeasureForWAxis == 1; }
        }

        /// <summary>
        /// 换刀后是否需要移动关联轴
        /// </summary>
        public bool MoveLinkedAfterChangeT
        {
            get { return paramEntity.MoveLinkedAfterChangeT == 1; }
        }

        /// <summary>
        /// 梭子型贴孔方式
        /// 返回1:梭子型贴孔方式
        /// 返回0:完整型贴孔方式
        /// </summary>
        public int HolePastingMode
        {
            get { return paramEntity.HolePastingMode; }
        }


        /// <summary>
        ///xyz机上的ABC轴的旋转工具加工时A轴上浮安全距离设置
        /// </summary>
        public Dictionary<string, double> AixsSafeHeightForABRotateToolDic
        {
            get
            {
                // Refreshes while isNeedAixsSafeHeightForABRotateTool is set and stores the new
                // dictionary in _AixsSafeHeightForABRotateToolDic.
                if (isNeedAixsSafeHeightForABRotateTool)
                {
                    Dictionary<string, double> result = new Dictionary<string, double>();
                    // An empty setting returns a new empty dictionary and leaves the flag set, so
                    // the check repeats on every read.
                    if (string.IsNullOrEmpty(paramEntity.AixsSafeHeightForABRotateDis))
                    {
                        return result;
                    }
                    // Items are separated by ',' here, not by ';' as in the other tool tables.
                    var arr = paramEntity.AixsSafeHeightForABRotateDis.Split(',').ToList();
                    foreach (var item in arr)
                    {
                        var itemStr = item.Trim().ToUpper();
                        // Items are trimmed and uppercased. Those not starting with T are skipped
                        // rather than given a prefix, so "t3_12.5, 4_2" yields only T3 → 12.5.
                        if (itemStr.StartsWith("T"))
                        {
                            var arr1 = itemStr.Split('_').ToList();
                            // Only 'tool_value' pairs count, and the first entry for a tool wins.
                            if (arr1.Count == 2 && !result.ContainsKey(arr1[0]))
                            {
                                double.TryParse(arr1[1], out double value);
                                result.Add(arr1[0], value);
                            }
                        }
                    }
                    _AixsSafeHeightForABRotateToolDic = result;
                    isNeedAixsSafeHeightForABRotateTool = false;
                    return result;
                }
                return _AixsSafeHeightForABRotateToolDic;
            }
        }

        /// <summary>
        /// 同一个位置的槽使用一个刀
        /// </summary>
        public bool MachineForSamePositionSlot
        {
            get { return paramEntity.MachineForSamePositionSlot == 1; }
        }

        /// <summary>
        /// 课室禁用防尘罩的特征集合
        /// </summary>
        public Dictionary<CamObjectType, List<DustCoverDistableInfo>> DustCoverDistableDic
        {
            get
            {
                if (_DustCoverDistableDic == null)//如果内存中不存在，则从参数中重新加载
                {
                    if (!string.IsNullOrEmpty(DustCoverCloseMCode))//如果到位指令存在，表示要从参数中重新加载防尘罩配置
                    {
                        // Built only when the close M code is non-empty. Otherwise the getter
                        // returns null, so callers must handle a null dictionary.
                        _DustCoverDistableDic = new Dictionary<CamObjectType, List<DustCoverDistableInfo>>();
                        // The stored value is cast to List<DustCoverDistableInfo>, so it must be
                        // that list type.
                        if (ProcessParames["DustCoverInfoes"] != null)
                        {
                            foreach (DustCoverDistableInfo dcdInfo in (List<DustCoverDistableInfo>)ProcessParames["DustCoverInfoes"])
                            {
                                // Only entries that name a CamObjectType and have NeedDisable set
                                // are grouped. Each is appended to the list for its parsed type,
                                // so several entries can share one key.
                                if (!string.IsNullOrEmpty(dcdInfo.CamObjectType) && dcdInfo.NeedDisable)
                                {
                                    CamObjectType cot = (CamObjectType)(-1);
                                    Enum.TryParse(dcdInfo.CamObjectType, out cot);
                                    if (cot != (CamObjectType)(-1))
                                    {
                                        if (!_DustCoverDistableDic.ContainsKey(cot))
                                        {
                                            _DustCoverDistableDic.Add(cot, new List<DustCoverDistableInfo>());
                                        }
                                        this._DustCoverDistableDic[cot].Add(dcdInfo);
                                    }

                                }
                            }
                        }
                    }
                }

                return _DustCoverDistableDic;
            }
            // Lets callers replace the cached table directly, bypassing the parameter parsing.
            // Assigning null forces a reload on the next read.
            set
            {
                this._DustCoverDistableDic = value;
            }
        }

        /// <summary>
        /// 防尘罩打开指令
        /// </summary>
        public string DustCoverOpenMCode { get { return paramEntity.DustCoverOpenMCode; } }

        /// <summary>
        /// 防尘罩关闭指令
        /// </summary>
        public string DustCoverCloseMCode { get { return paramEntity.DustCoverCloseMCode; } }
    }
}
