/*
 * Exposes the machining parameters stored in paramEntity as typed properties of
 * GlobalProcessParamUtil. Most getters pass a field through unchanged or turn a stored integer
 * into a bool that is true only for 1. Others split delimited text (';' between entries, with '_',
 * '-' or ',' inside an entry) into numbers, lists, dictionaries or tool groups. Several parsed
 * collections are cached: a getter rebuilds its backing field only while its own flag is true,
 * then clears the flag and returns the stored result until that flag is true again. Parsing is
 * lenient, so malformed entries are skipped and failed number parses count as 0. The AB-angle
 * dictionary also merges in enabled angle-modify tools from ToolManagement.
 */
using netModel;
using netModel.Attachment;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using ToolParaManagement;
using Obledex.Phoenix.LogService;

namespace netCore.Model
{
    public partial class GlobalProcessParamUtil
    {
        /// <summary>
        /// Maps a face key from the AxisABAngelRange parameter, and "T" plus the tool number for
        /// qualifying tools, to an allowed AB angle range. The text is ';'-separated entries of
        /// "key_min" or "key_min_max". For example, "A_10_30;B_5" gives A → [10,30] and B → [5,5].
        /// </summary>
        public Dictionary<string, DoubleRange> AxisABAngelRangeDic
        {
            get
            {
                // While the flag is false, neither the parameter string nor the tool list is read
                // again, so later changes to either go unseen until the flag is true again.
                if (isAxisABAngelRangeUpdate)
                {
                    Dictionary<string, DoubleRange> tempDic = new Dictionary<string, DoubleRange>();
                    // A null or empty parameter skips string parsing entirely, leaving only the
                    // tool-derived entries, if any.
                    if (!string.IsNullOrEmpty(paramEntity.AxisABAngelRange))
                    {
                        string itemStringAxisCFace, itemStringMinAngel, itemStringMaxAngel;
                        string[] datacombins = paramEntity.AxisABAngelRange.Split(';');
                        foreach (string datacomstr in datacombins)
                        {
                            // Entries without a '_' are skipped, including the empty piece a
                            // trailing ';' leaves behind. Parts after the third are ignored.
                            string[] tdat = datacomstr.Split('_');
                            if (tdat.Length >= 2)
                            {
                                itemStringAxisCFace = tdat[0];
                                itemStringMinAngel = tdat[1];
                                double itemDoubleMinAngel, itemDoubleMaxAngel;
                                // A value that does not parse becomes 0 because TryParse writes 0
                                // on failure, so "A_x" yields A → [0,0].
                                double.TryParse(itemStringMinAngel, out itemDoubleMinAngel);
                                // When only a minimum is given, the range collapses to that single
                                // angle.
                                itemDoubleMaxAngel = itemDoubleMinAngel;
                                if (tdat.Length > 2)
                                {
                                    itemStringMaxAngel = tdat[2];
                                    double.TryParse(itemStringMaxAngel, out itemDoubleMaxAngel);
                                }
                                // A reversed pair such as "A_30_10" is only logged. The entry
                                // still goes on to be added below with its bounds as written.
                                if (itemDoubleMinAngel > itemDoubleMaxAngel)
                                {
                                    Log.Error("AxisABAngelRange Error: " + datacomstr);
                                }
                                // A key absent from AxisCFaceInZeroDic is likewise only logged and
                                // still added.
                                if (!AxisCFaceInZeroDic.ContainsKey(itemStringAxisCFace))
                                {
                                    Log.Error("AxisABAngelRange Error: AxisCFaceInZero not exsit " + itemStringAxisCFace);
                                }
                                DoubleRange itemToAdd = new DoubleRange(itemDoubleMinAngel, itemDoubleMaxAngel);
                                // When a key repeats in the string, the first entry wins and later
                                // ones are dropped without a log.
                                if (!tempDic.ContainsKey(itemStringAxisCFace))
                                {
                                    tempDic.Add(itemStringAxisCFace, itemToAdd);
                                }
                            }
                        }
                    }
                    // Tools are merged only when IsReadToolDataFromToolParaManagement returns
                    // true. Otherwise the dictionary holds just the parsed string entries.
                    if (ToolParaManagementData.IsReadToolDataFromToolParaManagement())
                    {
                        foreach (var tool in ToolManagement.Instance.AllTools)
                        {
                            if (tool.IsEnable)
                            {
                                // Only enabled tools of the two angle-modify types are considered.
                                // Of those, only tools not on the down side and with IsCRotate set
                                // are added.
                                if (tool.Type == ToolType.ToolAngleModify_Big|| tool.Type == ToolType.ToolAngleModify_Small)
                                {
                                    if (tool.ProcessingSide != ProcessingSide.DownSide && tool.IsCRotate == true)
                                    {
                                        // Each such tool contributes a zero-width range at its
                                        // HeadSwingingAngle; a swing angle of 45 gives [45,45].
                                        DoubleRange itemToAdd = new DoubleRange(tool.HeadSwingingAngle, tool.HeadSwingingAngle);
                                        // Tool entries use the key "T" plus ToolNo and overwrite a
                                        // string entry with the same key. So for "T3" the tool's
                                        // swing angle replaces whatever AxisABAngelRange gave.
                                        if (!tempDic.ContainsKey(@"T" + tool.ToolNo))
                                        {
                                            tempDic.Add(@"T" + tool.ToolNo, itemToAdd);
                                        }
                                        else
                                        {
                                            tempDic[@"T" + tool.ToolNo] = itemToAdd;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The new dictionary replaces the field instead of refilling the old one.
                    // Callers holding an earlier instance keep seeing its old contents.
                    _AxisABAngelRangeDic = tempDic;
                    isAxisABAngelRangeUpdate = false;
                }
                return _AxisABAngelRangeDic;
            }
            set
            {
                // Assigning does not clear isAxisABAngelRangeUpdate. If that flag is still true,
                // the next get discards the assigned dictionary and rebuilds from the parameter
                // string and tools.
                this._AxisABAngelRangeDic = value;
            }
        }
        /// <summary>
        /// AB轴只考虑转刀 0-默认，1-下侧支持斜槽，2-下侧不支持斜槽，其他类型则由AB轴是否铣刀
        /// </summary>
        public int AxisABOnlyRotateTool
        {
            get
            {
                return paramEntity.AxisABOnlyRotateTool;
            }
        }
        /// <summary>
        /// 下侧是否支持斜槽
        /// </summary>
        public bool CanSupportDownObliqueSlot
        {
            get
            {
                // Mode 1 reports support and mode 2 does not, as described above.
                if (AxisABOnlyRotateTool == 1)
                {
                    return true;
                }
                else
                {
                    // Mode 2 never reports support. Any mode other than 1 and 2 reports support
                    // only on a PT360B device, so mode 0 on another device type gives false.
                    if (AxisABOnlyRotateTool != 2 && DeviceTypeAll == netG.DeviceTypeEnum.PT360B)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// True输出AB等控制点代码
        /// </summary>
        public bool IsOutPutCtrlPoints
        {
            get
            {
                // Only the stored value 1 gives true; 0 and every other integer give false.
                return paramEntity.IsOutPutCtrlPoints == 1;
            }
        }
        /// <summary>
        /// 定位到X方向运动的长，给RTCP用
        /// </summary>
        public double LocationXDirectionLength
        {
            get
            {
                // The parameter is "length,width" and must split into exactly two comma parts.
                // "1200,600" gives 1200, while "1200" or "1200,600,5" gives 0. An unparsable first
                // part also gives 0.
                if (!string.IsNullOrEmpty(paramEntity.LocationXDirectionLenWidth))
                {
                    var lengthWidthParts = paramEntity.LocationXDirectionLenWidth.Split(new char[1] { ',' });
                    if (lengthWidthParts != null && lengthWidthParts.Length == 2)
                    {
                        double length = 0;
                        double.TryParse(lengthWidthParts[0], out length);
                        return length;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// 定位到X方向运动的宽，给RTCP用
        /// </summary>
        public double LocationXDirectionWidth
        {
            get
            {
                // Takes the second part of the same "length,width" text under the same rule.
                // "1200,600" gives 600; any other part count, or an unparsable width, gives 0.
                if (!string.IsNullOrEmpty(paramEntity.LocationXDirectionLenWidth))
                {
                    var lengthWidthParts = paramEntity.LocationXDirectionLenWidth.Split(new char[1] { ',' });
                    if (lengthWidthParts != null && lengthWidthParts.Length == 2)
                    {
                        double width = 0;
                        double.TryParse(lengthWidthParts[1], out width);
                        return width;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// 定位到Y方向运动的长，给RTCP用
        /// </summary>
        public double LocationYDirectionLength
        {
            get
            {
                // Same parsing as the X-direction length, but reading LocationYDirectionLenWidth.
                // It returns the first of exactly two comma parts, or 0 otherwise.
                if (!string.IsNullOrEmpty(paramEntity.LocationYDirectionLenWidth))
                {
                    var lengthWidthParts = paramEntity.LocationYDirectionLenWidth.Split(new char[1] { ',' });
                    if (lengthWidthParts != null && lengthWidthParts.Length == 2)
                    {
                        double length = 0;
                        double.TryParse(lengthWidthParts[0], out length);
                        return length;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// 定位到Y方向运动的宽，给RTCP用
        /// </summary>
        public double LocationYDirectionWidth
        {
            get
            {
                // Second of exactly two comma parts of LocationYDirectionLenWidth, or 0 for any
                // other part count or an unparsable value.
                if (!string.IsNullOrEmpty(paramEntity.LocationYDirectionLenWidth))
                {
                    var lengthWidthParts = paramEntity.LocationYDirectionLenWidth.Split(new char[1] { ',' });
                    if (lengthWidthParts != null && lengthWidthParts.Length == 2)
                    {
                        double width = 0;
                        double.TryParse(lengthWidthParts[1], out width);
                        return width;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// RTCP开启代码
        /// </summary>
        public string RTCPStartCode
        {
            get
            {
                return paramEntity.RTCPStartCode;
            }
        }
        /// <summary>
        /// RTCP关闭代码
        /// </summary>
        public string RTCPEndCode
        {
            get
            {
                return paramEntity.RTCPEndCode;
            }
        }
        /// <summary>
        /// 是否使用通孔
        /// </summary>
        public bool IsThroughHolePart
        {
            get
            {
                return paramEntity.IsThroughHolePart == 1;
            }
        }
        /// <summary>
        /// 通孔附加深度
        /// </summary>
        public double VerHoleThroughAdditionalDepth
        {
            get
            {
                return paramEntity.VerHoleThroughAdditionalDepth;
            }
        }
       
        /// <summary>
        /// 穿轨打孔优先使用辅助工作台
        /// </summary>
        public bool IsPawHoleUseAssistPalletFirst
        {
            get
            {
                return paramEntity.IsPawHoleUseAssistPalletFirst == 1;
            }
        }
        /// <summary>
        /// 铣槽刀具组
        /// </summary>
        public List<string> FormingToolsForSlot
        {
            get
            {
                // Each call builds a new list from the ';'-separated names, so edits a caller
                // makes to it are not kept. Empty pieces stay: "T1;;T2" gives three items with an
                // empty middle one, and a trailing ';' adds an empty last item.
                if (!string.IsNullOrEmpty(paramEntity.FormingToolsForSlot))
                {
                    return paramEntity.FormingToolsForSlot.Split(new char[] { ';' }).ToList();
                }
                else
                {
                    return new List<string>();
                }
            }
        }
        /// <summary>
        /// 铣门拉手刀具组
        /// </summary>
        public List<string> FormingToolsForDoorHandle
        {
            get
            {
                // Same splitting as FormingToolsForSlot: a new list per call, empty pieces kept,
                // and an empty list for a null or empty parameter.
                if (!string.IsNullOrEmpty(paramEntity.FormingToolsForDoorHandle))
                {
                    return paramEntity.FormingToolsForDoorHandle.Split(new char[] { ';' }).ToList();
                }
                else
                {
                    return new List<string>();
                }
            }
        }
        /// <summary>
        /// 铣拉直刀具
        /// </summary>
        public List<string> FormingToolsForStreighterner
        {
            get
            {
                // Same splitting rule as the other forming tool groups, applied to
                // FormingToolsForStreighterner.
                if (!string.IsNullOrEmpty(paramEntity.FormingToolsForStreighterner))
                {
                    return paramEntity.FormingToolsForStreighterner.Split(new char[] { ';' }).ToList();
                }
                else
                {
                    return new List<string>();
                }
            }
        }
        /// <summary>
        /// 铣销钉刀具
        /// </summary>
        public List<string> FormingToolsForMilling
        {
            get
            {
                // Same splitting rule, applied to FormingToolsForMilling; a fresh list each call.
                if (!string.IsNullOrEmpty(paramEntity.FormingToolsForMilling))
                {
                    return paramEntity.FormingToolsForMilling.Split(new char[] { ';' }).ToList();
                }
                else
                {
                    return new List<string>();
                }
            }
        }
        /// <summary>
        /// 铣销孔刀具
        /// </summary>
        public List<string> FormingToolsForHole
        {
            get
            {
                // Same splitting rule, applied to FormingToolsForHole; a fresh list each call.
                if (!string.IsNullOrEmpty(paramEntity.FormingToolsForHole))
                {
                    return paramEntity.FormingToolsForHole.Split(new char[] { ';' }).ToList();
                }
                else
                {
                    return new List<string>();
                }
            }
        }
        /// <summary>
        /// 铣刀铣角 mcode
        /// </summary>
        public string MillingToolMCodeForAngle
        {
            get
            {
                return paramEntity.MillingToolMCodeForAngle;
            }
        }
        /// <summary>
        /// 锯刀铣角 mcode
        /// </summary>
        public string SawToolMCodeForAngle
        {
            get
            {
                return paramEntity.SawToolMCodeForAngle;
            }
        }

        /// <summary>
        /// 坐标转化为casss相机后，物体排序顺序类型（DownSideObject =1,UpSideObject =2,LeftSideObject = 3,RightSideObject = 4）
        /// </summary>
        public List<OperatePlaneFlags> SideCamObjSortList
        {
            get
            {
                // Rebuilt only while isSideCamObjSortUpdate is true, from '_'-separated codes 1 to
                // 4. For example, "3_1_9_1" gives LeftSideObject, DownSideObject, DownSideObject:
                // the unknown code 9 is dropped and repeats are kept in order.
                if (isSideCamObjSortUpdate)
                {
                    List<OperatePlaneFlags> tempList = new List<OperatePlaneFlags>();
                    if (!string.IsNullOrEmpty(paramEntity.SideCamObjSort))
                    {
                        var ids = paramEntity.SideCamObjSort.Split(new char[] { '_' }).ToList();
                        for (int i = 0; i < ids.Count; i++)
                        {
                            switch (ids[i])
                            {
                                case "1":
                                    tempList.Add(OperatePlaneFlags.DownSideObject);
                                    break;
                                case "2":
                                    tempList.Add(OperatePlaneFlags.UpSideObject);
                                    break;
                                case "3":
                                    tempList.Add(OperatePlaneFlags.LeftSideObject);
                                    break;
                                case "4":
                                    tempList.Add(OperatePlaneFlags.RightSideObject);
                                    break;
                            }
                        }
                    }
                    // A new list replaces the field, so lists handed out before a rebuild are not
                    // changed by it.
                    _SideCamObjSort = tempList;
                    isSideCamObjSortUpdate = false;
                }
                return _SideCamObjSort;
            }
        }
        /// <summary>
        /// 压条的移动方向 0 X 1 Y 2 Z
        /// </summary>
        public int PressBeamMoveDirection
        {
            get
            {
                return paramEntity.PressBeamMoveDirection;
            }
        }
        /// <summary>
        /// 换刀机是垂直还是平行于走刀方向 0 X 1 Y 2 Z
        /// </summary>
        public int ToolMachineDirection
        {
            get
            {
                // Always 2, the Z option in the summary's numbering; no parameter is read.
                return 2;
            }
        }
        /// <summary>
        /// 工作台最大行程长度
        /// </summary>
        public double ToolMachineMaxDistance
        {
            get
            {
                return paramEntity.ToolMachineMaxDistance;
            }
        }
        /// <summary>
        /// 门板多压偏移
        /// </summary>
        public double DoorWalletPressMoveBias
        {
            get
            {
                return paramEntity.DoorWalletPressMoveBias;
            }
        }
        /// <summary>
        /// 下侧物体可使用上侧刀具
        /// </summary>
        public bool DownObjCanUseUpTool
        {
            get
            {
                return paramEntity.DownObjCanUseUpTool == 1;
            }
        }
        /// <summary>
        /// 侧孔是否需要选择侧刀
        /// </summary>
        public bool IsSideObjChooseSideTool
        {
            get
            {
                return paramEntity.IsSideObjChooseSideTool == 1;
            }
        }
        /// <summary>
        /// 格式：顶面_正面_反面_左侧面_右侧面_下侧面-高度1_高度2_高度3
        /// 格式：物体类型1_物体类型2_物体类型3
        /// </summary>
        public Dictionary<string, double> BeamPressSafeDistance
        {
            get
            {
                // Built only while isBeamPressSafeDisNeedUpdate is true. Entries are "keys-value"
                // with keys joined by '_' and entries joined by ';'. Each key maps to a distance,
                // and the empty key "" holds a single default value.
                if (isBeamPressSafeDisNeedUpdate)
                {
                    // The same dictionary instance is cleared and refilled, so a reference
                    // obtained earlier sees the new contents.
                    beamPressSafeDistance.Clear();
                    var tempSafeStr = paramEntity.BeamPressSafeDistance;
                    // The multi-entry form is used only when the text contains ';'. A single entry
                    // such as "Top-300" without ';' falls to the plain-number branch, fails to
                    // parse and yields "" → 500.
                    if (tempSafeStr.Contains(';'))
                    {
                        string[] keysAndvalues = tempSafeStr.Split(new char[] { ';' });
                        foreach (var item in keysAndvalues)
                        {
                            var kvs = item.Split(new char[] { '-' });
                            double dic_double_value;
                            // Entries that do not split into exactly two parts on '-', or whose
                            // value is not a number, are skipped. For example,
                            // "Top_Front-300;Front-450" gives Top → 300 and Front → 450, since a
                            // repeated key keeps the larger value.
                            if (kvs.Length == 2 && double.TryParse(kvs[1], out dic_double_value))
                            {
                                var dic_key = kvs[0];
                                foreach (var keyItem in dic_key.Split(new char[] { '_' }))
                                {
                                    if (!beamPressSafeDistance.ContainsKey(keyItem))
                                    {
                                        beamPressSafeDistance.Add(keyItem, dic_double_value);
                                    }
                                    else
                                    {
                                        //有重复的，采用最大值
                                        beamPressSafeDistance[keyItem] = Math.Max(beamPressSafeDistance[keyItem], dic_double_value);
                                    }
                                }

                            }
                        }
                        // If no entry was usable, as with ";" alone, the default "" → 500 is
                        // stored, so the dictionary is not left empty by this branch.
                        if (beamPressSafeDistance.Count == 0) beamPressSafeDistance.Add("", 500);

                    }
                    else
                    {
                        double tempLengh;
                        // Without ';' the whole text is read as one distance for the "" key; "350"
                        // gives "" → 350.
                        if (double.TryParse(tempSafeStr, out tempLengh))
                            beamPressSafeDistance.Add("", tempLengh);
                        else
                        {
                            // Text that is not a number falls back to "" → 500.
                            beamPressSafeDistance.Add("", 500);
                        }
                    }
                    isBeamPressSafeDisNeedUpdate = false;
                }
                return beamPressSafeDistance;
            }
        }
        /// <summary>
        /// 压梁压下mcode
        /// </summary>
        public string PressDownMCode
        {
            get
            {
                return paramEntity.PressDownMCode;
            }
        }
        /// <summary>
        /// 压梁抬起的mcode
        /// </summary>
        public string PressUpMCode
        {
            get
            {
                return paramEntity.PressUpMCode;
            }
        }
        /// <summary>
        /// 加工面的旋转类型 0不处理原来的旋转
        /// </summary>
        public int PanelRotateSoltUp
        {
            get
            {
                return paramEntity.PanelRotateSoltUp;
            }
        }
        /// <summary>
        /// 斜槽使用的机器类型
        /// </summary>
        public int ObliqueSlotMachingType
        {
            get
            {
                return paramEntity.ObliqueSlotMachingType;
            }
        }
        /// <summary>
        /// 物件的最小宽小于MinPanelWidth时采用压梁加工，单位mm
        /// </summary>
        public double PressForMinPanelWidthSideHole
        {
            get
            {
                return paramEntity.PressForMinPanelWidthSideHole;
            }
        }
        /// <summary>
        /// 侧孔物体前后模式
        /// </summary>
        public int SideObjectForwardBackwardType
        {
            get
            {
                return paramEntity.SideObjectForwardBackwardType;
            }
        }
        /// <summary>
        /// 拉手开槽前有无避刀动作：0-无 1-有 
        /// </summary>
        public int HandleHasAvoidChip
        {
            get
            {
                return paramEntity.HandleHasAvoidChip;
            }
        }
        /// <summary>
        /// 拉手开槽前有无顺逆时针避刀：0-无 1-顺时针 -1-逆时针
        /// </summary>
        public int HandleHasAvoidChipClock
        {
            get
            {
                return paramEntity.HandleHasAvoidChipClock;
            }
        }
        /// <summary>
        /// 角度刀横向走刀至工件宽度剩余某距离左右后才进刀避刀(30)
        /// </summary>
        public double HandleSideLenLeft
        {
            get
            {
                return paramEntity.HandleSideLenLeft;
            }
        }
        /// <summary>
        /// 拉手刀具单次走刀距离
        /// </summary>
        public double HandleToolMaxFeedLength
        {
            get
            {
                return paramEntity.HandleToolMaxFeedLength;
            }
        }
        /// <summary>
        /// 切换物体时需要提起压梁
        /// </summary>
        public bool ChangeObjPressNeedUp
        {
            get
            {
                return paramEntity.ChangeObjPressNeedUp == 1;
            }
        }
        /// <summary>
        ///  是否有避桌缝功能0-无 1-有
        /// </summary>
        public bool AvoidTableGap
        {
            get
            {
                return paramEntity.AvoidTableGap == 1;
            }
        }
        /// <summary>
        /// 一侧至少留下的长度
        /// </summary>
        public double AvoidTableGapMinLength
        {
            get
            {
                return paramEntity.AvoidTableGapMinLength;
            }
        }
        /// <summary>
        /// 避桌缝最终物件至少需要的最小长度  大于这个值时和单爪在最小物件长度上互斥
        /// </summary>
        public double AvoidTableGapNeedMinLength
        {
            get
            {
                return paramEntity.AvoidTableGapNeedMinLength;
            }
        }
        /// <summary>
        /// 达到最小物件长度时是否可进入结算单爪区域：0-不进入 1-可进入
        /// </summary>
        public bool SinglePawCanUseMinLength
        {
            get
            {
                return paramEntity.SinglePawCanUseMinLength == 1;
            }
        }
        /// <summary>
        /// 线段LINE_08孔-I格式增加Y坐标值
        /// </summary>
        public bool ShowYPosInCodeInit
        {
            get
            {
                return paramEntity.ShowYPosInCodeInit == 1;
            }
        }
        /// <summary>
        /// 切换象限时镜像处理G12 X1，此设置为解决采用G0 G00时无需镜像处理
        /// </summary>
        public bool NeedMirrorInChangeQuadrant
        {
            get
            {
                return paramEntity.NeedMirrorInChangeQuadrant == 1;
            }
        }

        /// <summary>
        /// 进站的坐标系代码 如：G0 G54
        /// </summary>
        public string CoorCodesLeftStation
        {
            get
            {
                // The parameter holds two codes separated by ';', such as "G0 G54;G0 G55", and the
                // left station takes the first. Any other number of parts gives an empty string.
                string[] codes = this.paramEntity.CoorCodesInDoubleStation.Split(new char[] { ';' });
                if (codes.Length == 2)
                {
                    return codes[0];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 回站的坐标系代码 如：G0 G55
        /// </summary>
        public string CoorCodesRightStation
        {
            get
            {
                // Returns the second of exactly two ';'-separated codes, so "G0 G54;G0 G55" gives
                // "G0 G55". Other part counts give an empty string.
                string[] codes = this.paramEntity.CoorCodesInDoubleStation.Split(new char[] { ';' });
                if (codes.Length == 2)
                {
                    return codes[1];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 01站模式下的镜像坐标系代码
        /// 8；8
        /// </summary>
        public string CoorCodesLeftStationSym
        {
            get
            {
                // The double-station text is split first, then replaced by the single-station text
                // when TaskProcessType is 0. Either way, exactly two parts are needed and the
                // first is returned.
                string[] codes = this.paramEntity.CoorCodesInDoubleStationSym.Split(new char[] { ';' });
                if (this.TaskProcessType == 0)
                {
                    codes = this.paramEntity.CoorCodesInSingleStationSym.Split(new char[] { ';' });
                }
                if (codes.Length == 2)
                {
                    return codes[0];
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// 01站模式下的镜像坐标系代码
        /// </summary>
        public string CoorCodesRightStationSym
        {
            get
            {
                // Same source choice as CoorCodesLeftStationSym, returning the second of exactly
                // two parts or an empty string.
                string[] codes = this.paramEntity.CoorCodesInDoubleStationSym.Split(new char[] { ';' });
                if (this.TaskProcessType == 0)
                {
                    codes = this.paramEntity.CoorCodesInSingleStationSym.Split(new char[] { ';' });
                }
                if (codes.Length == 2)
                {
                    return codes[1];
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// 是否有镜像模式下的坐标系代码
        /// </summary>
        public bool IsHasCoorCodesStationSym
        {
            get
            {
                // Checks the same string the two Sym getters read for the current TaskProcessType.
                // True only means that string is non-empty; if it does not split into exactly two
                // parts, those getters still return empty strings.
                if (TaskProcessType == 0)
                {
                    return !string.IsNullOrEmpty(paramEntity.CoorCodesInSingleStationSym);
                }
                else
                {
                    return !string.IsNullOrEmpty(paramEntity.CoorCodesInDoubleStationSym);
                }
            }
        }
        /// <summary>
        /// 左站物体对应的象限 4
        /// </summary>
        public int LeftStationCoorQuadrant
        {
            get
            {
                // With exactly two ';'-separated parts the first is parsed, and an unparsable
                // first part gives 0, not 4. Any other part count gives the default 4: "2;1" → 2
                // and "2" → 4.
                string[] quadrants = this.paramEntity.CoorQuadrantInDoubleStation.Split(new char[] { ';' });
                if (quadrants.Length == 2)
                {
                    int quadrant;
                    int.TryParse(quadrants[0], out quadrant);
                    return quadrant;
                }
                return 4;
            }
        }

        /// <summary>
        /// 右站物体对应的象限 3
        /// </summary>
        public int RightStationCoorQuadrant
        {
            get
            {
                // Same rule for the second part, with default 3: "2;1" → 1, "2" → 3 and "2;x" → 0.
                string[] quadrants = this.paramEntity.CoorQuadrantInDoubleStation.Split(new char[] { ';' });
                if (quadrants.Length == 2)
                {
                    int quadrant;
                    int.TryParse(quadrants[1], out quadrant);
                    return quadrant;
                }
                return 3;
            }
        }
        /// <summary>
        /// 门站加工模式 1-01站 2-1站
        /// </summary>
        public int DoorWallStationType
        {
            get
            {
                return paramEntity.DoorWallStationType;
            }
        }
        /// <summary>
        /// 站间切换是否需要冲突检查 1-需要 2-不需要
        /// </summary>
        public bool ShowStationChangeCheck
        {
            get
            {
                // True only for 1; the value 2, 0 or any other integer gives false.
                return paramEntity.ShowStationChangeCheck == 1;
            }
        }

        /// <summary>
        /// 拉手断刀电机速度
        /// </summary>
        public double HandleBrokenSpeed
        {
            get
            {
                return paramEntity.HandleBrokenSpeed;
            }
        }
        /// <summary>
        /// 拉手电机速度
        /// </summary>
        public double HandleMachineSpeed
        {
            get
            {
                return paramEntity.HandleMachineSpeed;
            }
        }

        /// <summary>
        /// 铣边铣槽轴速度（线速度），单位mm/s
        /// </summary>
        public double HandleMchineEdgeSpeed
        {
            get
            {
                return paramEntity.HandleMchineEdgeSpeed;
            }
        }
        /// <summary>
        /// 铣边铣槽厚度，厚度的4/5数值宽，mm为单位
        /// </summary>
        public double HandleMillEdgeThickness
        {
            get
            {
                return paramEntity.HandleMillEdgeThickness;
            }
        }
        /// <summary>
        ///铣边槽厚度，厚度的4/5数值宽，mm为单位
        /// </summary>
        public double DXFMillEdgeThickness
        {
            get
            {
                return paramEntity.DXFMillEdgeThickness;
            }
        }
        /// <summary>
        /// 横向铣边铣槽的厚度线速度，单位mm/s
        /// </summary>
        public double DXFMchineEdgeSpeed
        {
            get
            {
                return paramEntity.DXFMchineEdgeSpeed;
            }
        }

        /// <summary>
        /// 直槽铣边铣槽厚度，厚度的4/5数值宽，mm为单位
        /// </summary>
        public double StraightenerEdgeThickness
        {
            get
            {
                return paramEntity.StraightenerEdgeThickness;
            }
        }
        /// <summary>
        /// 直槽铣边铣槽的厚度线速度，单位mm/s
        /// </summary>
        public double StraightenerEdgeSpeed
        {
            get
            {
                return paramEntity.StraightenerEdgeSpeed;
            }
        }
        /// <summary>
        /// 门锁分拣机械类型 0-无（默认门锁列入下偏） 1-门锁包含在正面（包含拉手） 2-门锁包含在底面（包含拉手）
        /// </summary>
        public int DoorLockSortMachineType
        {
            get
            {
                return paramEntity.DoorLockSortMachineType;
            }
        }

        /// <summary>
        /// 刀具单次下刀最大深度
        /// </summary>
        public Dictionary<string, double> ToolsMaxDepthSingleTimeDic
        {
            get
            {
                // Rebuilt only while isToolMaxDepthSingleTimeUpdate is true, refilling the same
                // dictionary instance. Entries are "tool_depth" joined by ';'. For example,
                // "T1_5;T2_8;T1_3" gives T1 → 5 and T2 → 8 because the first entry for a key wins.
                // Entries without exactly one '_' are skipped, and an unparsable depth is stored
                // as 0.
                if (isToolMaxDepthSingleTimeUpdate)
                {
                    _ToolsMaxDepthSingleTimeDic.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.ToolsMaxDepthSingleTime))
                    {
                        var entries = paramEntity.ToolsMaxDepthSingleTime.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            var entryParts = entries[i].Split(new char[] { '_' });
                            if (entryParts.Length == 2)
                            {
                                string itemKey = entryParts[0];
                                double itemValue;
                                double.TryParse(entryParts[1], out itemValue);
                                if (!_ToolsMaxDepthSingleTimeDic.ContainsKey(itemKey))
                                {
                                    _ToolsMaxDepthSingleTimeDic.Add(itemKey, itemValue);
                                }
                            }
                        }
                    }
                    isToolMaxDepthSingleTimeUpdate = false;
                }
                return _ToolsMaxDepthSingleTimeDic;
            }
        }
        /// <summary>
        /// 是否显示子板块图
        /// </summary>
        public bool ShowSubPanelMapInMachine
        {
            get
            {
                return paramEntity.ShowSubPanelMapInMachine == 1;
            }
        }
        /// <summary>
        /// 是否显示物体厚度
        /// </summary>
        public bool ShowObjectHasMachined
        {
            get
            {
                return paramEntity.ShowObjectHasMachined == 1;
            }
        }
        /// <summary>
        /// 子板块加工前执行的代码
        /// </summary>
        public string SubPanelRunCodeBeforeMachine
        {
            get
            {
                return paramEntity.SubPanelRunCodeBeforeMachine;
            }
        }
        /// <summary>
        /// 子板块加工后执行的代码
        /// </summary>
        public string SubPanelRunCodeAfterMachine
        {
            get
            {
                return paramEntity.SubPanelRunCodeAfterMachine;
            }
        }
        /// <summary>
        /// 是否输出子板块加工后最后一个代码 true输出 false不输出
        /// </summary>
        public bool IsOutSubPanelRunCodeAfterLastMachine
        {
            get
            {
                return paramEntity.IsOutSubPanelRunCodeAfterLastMachine == 1;
            }
        }
        /// <summary>
        /// 子版调整坐标类型 0-走刀时等待 1-回调点等待
        /// </summary>
        public int AxisStopTypeForSubPanel
        {
            get
            {
                return paramEntity.AxisStopTypeForSubPanel;
            }
        }
        /// <summary>
        ///  直槽拉槽方式 0-隔1进行铣槽 1-连续铣槽
        /// </summary>
        public int StraighterSlotCuttingMode
        {
            get
            {
                return paramEntity.StraighterSlotCuttingMode;
            }
        }
        /// <summary>
        /// Returned as stored in paramEntity, with no range check or conversion.
        /// </summary>
        public int SingleSideStraighterSlotFeedMethod
        {
            get
            {
                return paramEntity.SingleSideStraighterSlotFeedMethod;
            }
        }
        /// <summary>
        /// Returned as stored in paramEntity, with no range check or conversion.
        /// </summary>
        public int SingleSideStraighterSlotExitMethod
        {
            get
            {
                return paramEntity.SingleSideStraighterSlotExitMethod;
            }
        }
        /// <summary>
        /// 物件挡到账面的距离，单位mm
        /// </summary>
        public double PanelHeadCheckCoor
        {
            get
            {
                return paramEntity.PanelHeadCheckCoor;
            }
        }
        /// <summary>
        /// 物件挡板检测的mcode
        /// </summary>
        public string PanelHeadCheckMCode
        {
            get
            {
                return paramEntity.PanelHeadCheckMCode;
            }
        }
        /// <summary>
        /// Returned as stored in paramEntity, with no range check or conversion.
        /// </summary>
        public int AppointToolNoMode
        {
            get
            {
                return paramEntity.AppointToolNoMode;
            }
        }
        /// <summary>
        /// 钻孔指定刀号方式
        /// </summary>
        public int AppointToolNoModeHole
        {
            get
            {
                return paramEntity.AppointToolNoModeHole;
            }
        }
        /// <summary>
        /// 字典显示所有可用的指定刀具
        /// </summary>
        public List<string> AppointToolNoList
        {
            get
            {
                // Collects every tool number named by the three slot-assignment parameters,
                // without repeats, in order of first appearance: depth entries first, then width,
                // then width-depth. For "5_T1;8_T2", "6_T1;4-6_T3" and "6_5_T4" the result is T1,
                // T2, T3, T4. This list has its own flag, separate from the slot dictionaries'
                // flags.
                if (isAppointToolNoList)
                {
                    // The same list instance is cleared and refilled on each rebuild.
                    _AppointToolNoList.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.AppointToolNoBySlotDepth))
                    {
                        // Depth entries need exactly two '_' parts and contribute only their
                        // second part, the tool.
                        var entries = paramEntity.AppointToolNoBySlotDepth.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            var entryParts = entries[i].Split(new char[] { '_' });
                            if (entryParts.Length == 2)
                            {
                                string itemValue = entryParts[1];
                                if (!_AppointToolNoList.Contains(itemValue))
                                {
                                    _AppointToolNoList.Add(itemValue);
                                }

                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(paramEntity.AppointToolNoBySlotWidth))
                    {
                        // Width entries contribute their tool even when the width part is a range
                        // such as "4-6"; the width itself is not examined here.
                        var entries = paramEntity.AppointToolNoBySlotWidth.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            var entryParts = entries[i].Split(new char[] { '_' });
                            if (entryParts.Length == 2)
                            {
                                string itemValue = entryParts[1];
                                if (!_AppointToolNoList.Contains(itemValue))
                                {
                                    _AppointToolNoList.Add(itemValue);
                                }

                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(paramEntity.AppointToolNoBySlotWidthDepth))
                    {
                        var entries = paramEntity.AppointToolNoBySlotWidthDepth.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            var entryParts = entries[i].Split(new char[] { '_' });
                            // Width-depth entries need exactly three '_' parts and contribute the
                            // third, so a two-part entry in this text is ignored.
                            if (entryParts.Length == 3)
                            {
                                string itemValue = entryParts[2];
                                if (!_AppointToolNoList.Contains(itemValue))
                                {
                                    _AppointToolNoList.Add(itemValue);
                                }
                            }
                        }
                    }
                    isAppointToolNoList = false;
                }
                return _AppointToolNoList;
            }
        }

        /// <summary>
        /// 字典格式 Key：宽 Value：刀号列表
        /// </summary>
        public Dictionary<double, List<string>> AppointToolNoBySlotWidthDic
        {
            get
            {
                // Fills two collections at once from AppointToolNoBySlotWidth. A single width such
                // as "6_T1" goes into this dictionary under key 6. A range such as "8-12_T3" goes
                // into AppointToolNoBySlotMinAndMaxWidthList under key T3 as (8,12). The range
                // collection is rebuilt only here, so it is current only after this property has
                // been read while its flag is true.
                if (isAppointToolNoBySlotWidthDic)
                {
                    _AppointToolNoBySlotWidthDic.Clear();
                    // Both outputs are cleared together so they always come from the same
                    // parameter text.
                    AppointToolNoBySlotMinAndMaxWidthList.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.AppointToolNoBySlotWidth))
                    {
                        var entries = paramEntity.AppointToolNoBySlotWidth.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            var entryParts = entries[i].Split(new char[] { '_' });
                            if (entryParts.Length == 2)
                            {

                                string itemValue = entryParts[1];
                                if (entryParts[0].Contains('-'))
                                {
                                    var rangeBounds = entryParts[0].Split(new char[] { '-' });
                                    double itemkeyMin = 0, itemkeyMax = 0;
                                    // Missing or unparsable bounds count as 0. "8-" splits into
                                    // "8" and an empty piece, giving bounds 8 and 0, which are
                                    // stored as (0,8) after the ordering below.
                                    if(rangeBounds.Length > 1)
                                    {
                                        double.TryParse(rangeBounds[1], out itemkeyMax);
                                    }
                                    if(rangeBounds.Length > 0)
                                    {
                                        double.TryParse(rangeBounds[0], out itemkeyMin);
                                    }        
                                    // Reversed bounds are put in order, so "12-8_T3" also gives
                                    // (8,12). A tool that appears in several range entries keeps
                                    // only its first range.
                                    if (!AppointToolNoBySlotMinAndMaxWidthList.ContainsKey(itemValue))
                                    {
                                        AppointToolNoBySlotMinAndMaxWidthList.Add(itemValue, new Tuple<double, double>(Math.Min(itemkeyMin, itemkeyMax), Math.Max(itemkeyMin, itemkeyMax)));
                                    }
                                }
                                else
                                {
                                    double itemKey;
                                    // Each width keeps every tool listed for it, repeats included:
                                    // "6_T1;6_T2;6_T1" gives 6 → [T1, T2, T1]. An unparsable width
                                    // becomes key 0.
                                    double.TryParse(entryParts[0], out itemKey);
                                    if (!_AppointToolNoBySlotWidthDic.ContainsKey(itemKey))
                                    {
                                        _AppointToolNoBySlotWidthDic.Add(itemKey, new List<string>());
                                    }
                                    _AppointToolNoBySlotWidthDic[itemKey].Add(itemValue);
                                }

                            }
                        }
                    }
                    isAppointToolNoBySlotWidthDic = false;
                }
                return _AppointToolNoBySlotWidthDic;
            }
        }

        /// <summary>
        /// 字典格式 Key：直径 Value：刀号列表
        /// </summary>
        public Dictionary<double, List<string>> AppointToolNoByHoleDiaDic
        {
            get
            {
                // Same scheme as AppointToolNoBySlotWidthDic, applied to hole diameters. "5_T1"
                // adds T1 under diameter 5 here, while "5-10_T2" stores (5,10) for T2 in
                // AppointToolNoByHoleDiaMinAndMaxList, which is rebuilt only through this getter.
                if (isAppointToolNoByHoleDiaDic)
                {
                    _AppointToolNoByHoleDiaDic.Clear();
                    AppointToolNoByHoleDiaMinAndMaxList.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.AppointToolNoByHoleDia))
                    {
                        var entries = paramEntity.AppointToolNoByHoleDia.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            var entryParts = entries[i].Split(new char[] { '_' });
                            if (entryParts.Length == 2)
                            {

                                string itemValue = entryParts[1];
                                if (entryParts[0].Contains('-'))
                                {
                                    var rangeBounds = entryParts[0].Split(new char[] { '-' });
                                    double itemkeyMin = 0, itemkeyMax = 0;
                                    if (rangeBounds.Length > 1)
                                    {
                                        double.TryParse(rangeBounds[1], out itemkeyMax);
                                    }
                                    if (rangeBounds.Length > 0)
                                    {
                                        double.TryParse(rangeBounds[0], out itemkeyMin);
                                    }
                                    // As with widths, bounds are ordered by min and max, and a
                                    // tool's first range entry wins.
                                    if (!AppointToolNoByHoleDiaMinAndMaxList.ContainsKey(itemValue))
                                    {
                                        AppointToolNoByHoleDiaMinAndMaxList.Add(itemValue, new Tuple<double, double>(Math.Min(itemkeyMin, itemkeyMax), Math.Max(itemkeyMin, itemkeyMax)));
                                    }
                                }
                                else
                                {
                                    double itemKey;
                                    // An unparsable diameter becomes key 0, and repeated tools
                                    // under one diameter are kept.
                                    double.TryParse(entryParts[0], out itemKey);
                                    if (!_AppointToolNoByHoleDiaDic.ContainsKey(itemKey))
                                    {
                                        _AppointToolNoByHoleDiaDic.Add(itemKey, new List<string>());
                                    }
                                    _AppointToolNoByHoleDiaDic[itemKey].Add(itemValue);
                                }

                            }
                        }
                    }
                    isAppointToolNoByHoleDiaDic = false;
                }
                return _AppointToolNoByHoleDiaDic;
            }
        }

        /// <summary>
        /// 字典格式 Key：宽-深 Value：刀号列表
        /// </summary>
        public List<AppointToolForSlotEntity> AppointToolNoBySlotWidthDepthDic
        {
            get
            {
                // Rebuilt only while isAppointToolNoBySlotWidthDepth is true, refilling the same
                // list. Each "width_depth_tool" entry becomes one entity, so "6_5_T1;6_5_T2" gives
                // two entities for the same width and depth with different tools.
                if (isAppointToolNoBySlotWidthDepth)
                {
                    _AppointToolNoBySlotWidthDepthDic.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.AppointToolNoBySlotWidthDepth))
                    {
                        var entries = paramEntity.AppointToolNoBySlotWidthDepth.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            var entryParts = entries[i].Split(new char[] { '_' });
                            double tempdoubleWidth, tempdoubleDepth;
                            if (entryParts.Length == 3)
                            {
                                AppointToolForSlotEntity tempEntity = new AppointToolForSlotEntity();

                                // An unparsable width or depth is stored as 0.
                                double.TryParse(entryParts[0], out tempdoubleWidth);
                                double.TryParse(entryParts[1], out tempdoubleDepth);
                                string tempToolNo = entryParts[2];
                                // An entry is skipped only when width, depth and tool all match
                                // one already stored. The numbers are compared after parsing, so
                                // "6_5_T1" and "6.0_5_T1" count as the same entry.
                                if(!_AppointToolNoBySlotWidthDepthDic.Exists(o =>
                                {
                                    return o.Width == tempdoubleWidth
                                    && o.Depth == tempdoubleDepth
                                    && o.ToolNo == tempToolNo;
                                }))
                                {
                                    tempEntity.Width = tempdoubleWidth;
                                    tempEntity.Depth = tempdoubleDepth;
                                    tempEntity.ToolNo = tempToolNo;
                                    _AppointToolNoBySlotWidthDepthDic.Add(tempEntity);
                                }
                                

                            }
                        }
                    }
                    isAppointToolNoBySlotWidthDepth = false;
                }
                return _AppointToolNoBySlotWidthDepthDic;
            }
        }
        /// <summary>
        /// 指定铣槽使用刀库中的刀
        /// </summary>
        public bool IsAppointToolNoCanAuto
        {
            get
            {
                return paramEntity.IsAppointToolNoCanAuto == 1;
            }
        }


        /// <summary>
        /// 字典格式 Key：深 Value：刀号列表
        /// </summary>
        public Dictionary<double, List<string>> AppointToolNoBySlotDepth
        {
            get
            {
                // Entries are "depth_tool", and each depth lists its tools in order with repeats
                // kept. A range like "5-8_T1" is not recognised here: its depth fails to parse and
                // the tool lands under key 0.
                if (isAppointToolNoBySlotDepth)
                {
                    _AppointToolNoBySlotDepthDic.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.AppointToolNoBySlotDepth))
                    {
                        var entries = paramEntity.AppointToolNoBySlotDepth.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            var entryParts = entries[i].Split(new char[] { '_' });
                            if (entryParts.Length == 2)
                            {

                                double itemKey;
                                double.TryParse(entryParts[0], out itemKey);
                                string itemValue = entryParts[1];
                                if (!_AppointToolNoBySlotDepthDic.ContainsKey(itemKey))
                                {
                                    _AppointToolNoBySlotDepthDic.Add(itemKey, new List<string>());
                                }
                                _AppointToolNoBySlotDepthDic[itemKey].Add(itemValue);
                            }
                        }
                    }
                    isAppointToolNoBySlotDepth = false;
                }
                return _AppointToolNoBySlotDepthDic;
            }
        }
        /// <summary>
        /// 字典格式 Key：直径
        /// </summary>
        public List<double> HoleNeedUpDoneInDiametersDic
        {
            get
            {
                // Builds distinct diameters from a ';'-separated list, in order of first
                // appearance. Unparsable pieces, including the empty piece after a trailing ';',
                // become 0, so "5;8;5;" gives [5, 8, 0].
                if (isHoleNeedUpDoneInDiametersDic)
                {
                    _HoleNeedUpDoneInDiametersDic.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.HoleNeedUpDoneInDiameters))
                    {
                        var entries = paramEntity.HoleNeedUpDoneInDiameters.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < entries.Count; i++)
                        {
                            double itemKey;
                            double.TryParse(entries[i], out itemKey);
                            if (!_HoleNeedUpDoneInDiametersDic.Contains(itemKey))
                            {
                                _HoleNeedUpDoneInDiametersDic.Add(itemKey);
                            }
                        }
                    }
                    isHoleNeedUpDoneInDiametersDic = false;
                }
                return _HoleNeedUpDoneInDiametersDic;
            }
        }


        /// <summary>
        /// 优先压下完成的孔 0-内侧优先  1-外侧优先
        /// </summary>
        public int HoleNeedUpDonePriority
        {
            get
            {
                return paramEntity.HoleNeedUpDonePriority;
            }
        }
        //机械Gemal孔组优化的刀组：0-矩阵刀组 1-开料刀组
        public List<List<CTool>> GemelHoleToolGroupDic
        {
            get
            {
                // Rebuilt only while isNeedGemelHoleToolGroupDicUpdate is true. Groups are
                // separated by ';' and tool numbers within a group by '_', and each number is
                // looked up in CTool.Tools by Number.
                if (isNeedGemelHoleToolGroupDicUpdate)
                {
                    // The same outer list is cleared and refilled, and tools are looked up afresh
                    // on each rebuild.
                    _GemelHoleToolGroupDic.Clear();
                    if (!string.IsNullOrEmpty(paramEntity.GemelHoleToolGroup))
                    {
                        var groups = paramEntity.GemelHoleToolGroup.Split(new char[] { ';' }).ToList();
                        for (int i = 0; i < groups.Count; i++)
                        {
                            List<CTool> groupTools = new List<CTool>();
                            var groupToolNumbers = groups[i].Split(new char[] { '_' }).ToList();
                            foreach (var item in groupToolNumbers)
                            {
                                CTool ctool = CTool.Tools.FirstOrDefault(t => t.Number == item);
                                // Unknown numbers are dropped, but a group is still added when
                                // none of its tools are found. The outer list therefore keeps one
                                // entry per ';'-separated group in the same positions; if "9"
                                // matches no tool, "1_2;9" gives two groups, the second empty.
                                if (ctool != null)
                                    groupTools.Add(ctool);
                            }
                            _GemelHoleToolGroupDic.Add(groupTools);
                        }
                    }
                    isNeedGemelHoleToolGroupDicUpdate = false;
                }
                return _GemelHoleToolGroupDic;
            }
        }

        /// <summary>
        /// 超过尺寸才自动升级刀具 9
        /// </summary>
        public double HandleHasAvoidChipLen
        {
            get
            {
                return paramEntity.HandleHasAvoidChipLen;
            }
        }
        /// <summary>
        ///侧面压梁是否需要压到放电单位 1-需要 0-不需要
        /// </summary>
        public bool NeedPressDownInSideHole
        {
            get
            {
                // True only for 1; 0 and any other integer give false.
                return paramEntity.NeedPressDownInSideHole==1;
            }
        }
    }
}
