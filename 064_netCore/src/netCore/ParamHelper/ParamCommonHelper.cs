/*
 * Reconciles per-tool advance settings for a panel. The helpers detect whether a list holds
 * processed entries missing from a stored list, fill entries from stored values or tool-library
 * defaults, look up one entry or a group of entries, and choose a feed or machining speed. Entries
 * are matched on the triple SettingGuIdCode, MachineStyle and ToolNo. All methods are static,
 * share no state and need no call order, and MergeSettingAndAddSpeed is the only one that changes
 * the objects it is given.
 */
using netModel.Attachment;
using System.Collections.Generic;
using System.Linq;
using netModel.Enum;

namespace netCore.ParamHelper
{
    /// <summary>
    /// 参数通用Handler
    /// </summary>
    public  class ParamCommonHelper
    {
        /// <summary>
        /// 判断当前板件是否有相同的进刀参数
        /// </summary>
        /// <returns></returns>
        public static bool JudgeAdvanceSettingSame(List<AdvanceSettingEntity> firstList, List<AdvanceSettingEntity> advanceSettings)
        {
            // A null or empty stored list is swapped for this empty list, so the Exists call below
            // never runs on null; firstList itself must not be null, since its Count is read
            // directly.
            List<AdvanceSettingEntity> advanceSettingList = new List<AdvanceSettingEntity>();
            if (advanceSettings != null && advanceSettings.Count > 0)
            {
                advanceSettingList = advanceSettings;
            }
            bool advanceSettingChanged = false;
            for (int i=0;i< firstList.Count;i++)
            {
                AdvanceSettingEntity advanceSetting = firstList[i];
                // Unprocessed entries are skipped, and the first processed entry with no stored
                // match on guid, machine style and tool number makes the result true. True
                // therefore means the lists differ: an empty stored list plus one processed entry
                // gives true, and an empty firstList gives false.
                if (!advanceSetting.UnProcessed && !advanceSettingList.Exists(o => o.SettingGuIdCode == advanceSetting.SettingGuIdCode && o.MachineStyle == advanceSetting.MachineStyle &&o.ToolNo== advanceSetting.ToolNo))
                {
                    advanceSettingChanged = true;
                    break;
                }
            }

            return advanceSettingChanged;
        }


        /// <summary>
        /// Returns the entries of firstList themselves, modified in place and kept in order. Each
        /// takes its depths and speeds from the first stored entry that matches on the same triple,
        /// otherwise from the first library tool with the same number, and otherwise stays
        /// unchanged.
        /// </summary>
        public static List<AdvanceSettingEntity> MergeSettingAndAddSpeed(List<AdvanceSettingEntity> firstList,List<AdvanceSettingEntity> oldList)
        {
            List<AdvanceSettingEntity> resultList = new List<AdvanceSettingEntity>();
            List<AdvanceSettingEntity> oldAdvanceSetting = new List<AdvanceSettingEntity>();
            if (oldList != null && oldList.Count > 0)
            {
                oldAdvanceSetting = oldList;
            }
            for (int i = 0; i < firstList.Count; i++)
            {
                AdvanceSettingEntity advanceSetting = firstList[i];
                // The stored list is checked before the tool library, so a stored match always
                // takes priority over tool defaults.
                if (oldAdvanceSetting.Exists(o => o.SettingGuIdCode == advanceSetting.SettingGuIdCode && o.MachineStyle == advanceSetting.MachineStyle && o.ToolNo == advanceSetting.ToolNo))
                {
                    var oldSetting = oldAdvanceSetting.Find(o => o.SettingGuIdCode == advanceSetting.SettingGuIdCode && o.MachineStyle == advanceSetting.MachineStyle && o.ToolNo == advanceSetting.ToolNo);
                    advanceSetting.SingleMaxMachingDepth = oldSetting.SingleMaxMachingDepth;
                    advanceSetting.FirstMachingDepth = oldSetting.FirstMachingDepth;
                    advanceSetting.FeedSpeed = oldSetting.FeedSpeed;
                    advanceSetting.MachingSpeed = oldSetting.MachingSpeed;
                    advanceSetting.SpindleSpeed = oldSetting.SpindleSpeed;
              
                }
                else if(netToolLib.CTool.Tools.Exists(o=>o.Number== advanceSetting.ToolNo))
                {
                    netToolLib.CTool oldTool = netToolLib.CTool.Tools.Find(o => o.Number == advanceSetting.ToolNo);
                    if (oldTool != null)
                    {
                        advanceSetting.SingleMaxMachingDepth = oldTool.SingleMaxMachingDepth;
                        advanceSetting.FirstMachingDepth = oldTool.SingleMaxMachingDepth;
                        advanceSetting.FeedSpeed = oldTool.FeedSpeed;
                        advanceSetting.MachingSpeed = oldTool.MachingSpeed;
                        advanceSetting.SpindleSpeed = oldTool.SpindleSpeed;
                    }
                }
                resultList.Add(advanceSetting);
            }
            return resultList;
        }


        /// <summary>
        /// The lookup narrows with the arguments given. With no guid and no tool it takes the first
        /// entry of the machine style, with no guid it also matches the tool number, and otherwise
        /// guid, style and tool must all match. Example: an empty guid with toono T3 skips the
        /// first test and returns the first entry of that style using tool T3, or null when there
        /// is none.
        /// </summary>
        public static AdvanceSettingEntity BindAdvanceSettingToObj(List<AdvanceSettingEntity> advanceSettingList ,MachineStyleEnum machineStyle, string toono="",string guidSetting="")
        {
            if(string.IsNullOrEmpty(guidSetting) && string.IsNullOrEmpty(toono) && advanceSettingList != null && advanceSettingList.Count > 0 && advanceSettingList.Exists(o => o.MachineStyle == machineStyle))
            {
                return advanceSettingList.FirstOrDefault(o=>o.MachineStyle == machineStyle);
            }
            if (string.IsNullOrEmpty(guidSetting) && advanceSettingList != null && advanceSettingList.Count > 0 && advanceSettingList.Exists(o => o.MachineStyle == machineStyle && o.ToolNo==toono))
            {
                return advanceSettingList.FirstOrDefault(o => o.MachineStyle == machineStyle && o.ToolNo == toono);
            }
            if (advanceSettingList != null && advanceSettingList.Count > 0 && advanceSettingList.Exists(o => o.SettingGuIdCode == guidSetting && o.MachineStyle == machineStyle && o.ToolNo == toono))
            {
                return advanceSettingList.FirstOrDefault(o => o.SettingGuIdCode == guidSetting && o.MachineStyle == machineStyle && o.ToolNo == toono);
            }
            return null;
        }


        /// <summary>
        /// Returns null, not an empty list, for null or empty input, but returns an empty list when
        /// entries exist and none has the guid, so callers must handle both.
        /// </summary>
        public static List<AdvanceSettingEntity> GetListAdvanceSettingToObj(List<AdvanceSettingEntity> advanceSettingList,string guidSetting)
        {
            if (advanceSettingList != null && advanceSettingList.Count > 0 )
            {
                return advanceSettingList.FindAll(o => o.SettingGuIdCode == guidSetting);
            }
            return null;
        }

        /// <summary>
        /// 获取进给
        /// </summary>
        /// <param name="oldToolSpeed"></param>
        /// <returns></returns>
        public static double GetFeedSpeed(double oldToolSpeed,bool enable,AdvanceSettingEntity advanceSetting)
        {
            // The stored feed is used only when enabled and positive; old speed 3000 with an
            // enabled setting whose FeedSpeed is 0 still returns 3000.
            if(enable && advanceSetting!= null && advanceSetting.FeedSpeed > 0)
            {
                return advanceSetting.FeedSpeed;
            }
            return oldToolSpeed;
        }

        public static double GetMachineSpeed(double oldToolSpeed, bool enable, AdvanceSettingEntity advanceSetting)
        {
            // Follows the same rule as GetFeedSpeed, applied to MachingSpeed.
            if (enable && advanceSetting != null && advanceSetting.MachingSpeed > 0)
            {
                return advanceSetting.MachingSpeed;
            }
            return oldToolSpeed;
        }
    }
}
