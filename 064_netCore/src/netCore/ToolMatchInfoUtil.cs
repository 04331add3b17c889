/*
 * Rewrites a tool reference string using a list of CToolMatchInfo mappings and passes the result
 * back through the ref parameter. MatchXmlTool tries the "T"-prefixed origin tool number first and
 * only then the origin tool name. On a match it writes "T" plus the system tool number.
 * MatchXmlToolDiameter matches by name only and writes the system diameter string. Both return
 * whether a replacement was made; otherwise the input is left unchanged.
 */
using System.Collections.Generic;

namespace netCore
{
    public class ToolMatchInfoUtil
    {
        public static bool MatchXmlTool(List<CToolMatchInfo> toolMatchInfoes,ref string xmlToolNumber)
        {
            bool matchResult = false;
            // A null or empty reference returns false at once; a null list also ends in false.
            if (string.IsNullOrEmpty(xmlToolNumber))
            {
                return matchResult;
            }
            if (toolMatchInfoes != null)
            {
                foreach(CToolMatchInfo toolMatchInfo in toolMatchInfoes)
                {
                    // Entries missing either the origin number or the system number are skipped.
                    if(!string.IsNullOrEmpty(toolMatchInfo.OriginToolNum)
                        &&!string.IsNullOrEmpty(toolMatchInfo.MatchSysToolNum))
                    {
                        // For example, OriginToolNum "5" matches the reference "T5", which becomes
                        // "T12" when MatchSysToolNum is "12"; the first matching entry wins.
                        if (xmlToolNumber == ("T" + toolMatchInfo.OriginToolNum))
                        {
                            xmlToolNumber = "T" + toolMatchInfo.MatchSysToolNum;
                            matchResult = true;
                            break;
                        }
                    }
                    
                }

                // The fallback compares the raw reference with OriginToolName, with no "T" prefix
                // added.
                if (!matchResult)
                { 
                    //若按照刀路序号未找到，则按照刀名称（编码）寻找
                    foreach (CToolMatchInfo toolMatchInfo in toolMatchInfoes)
                    {
                        if (!string.IsNullOrEmpty(toolMatchInfo.OriginToolName)
                            && !string.IsNullOrEmpty(toolMatchInfo.MatchSysToolNum))
                        {
                            if (xmlToolNumber == toolMatchInfo.OriginToolName)
                            {
                                xmlToolNumber = "T" + toolMatchInfo.MatchSysToolNum;
                                matchResult = true;
                                break;
                            }
                        }

                    }
                }
            }
            return matchResult;
        }

        public static bool MatchXmlToolDiameter(List<CToolMatchInfo> toolMatchInfoes, ref string xmlToolNumber)
        {
            bool matchResult = false;
            if (string.IsNullOrEmpty(xmlToolNumber))
            {
                return matchResult;
            }
            if (toolMatchInfoes != null)
            {
                foreach (CToolMatchInfo toolMatchInfo in toolMatchInfoes)
                {
                    if (!string.IsNullOrEmpty(toolMatchInfo.OriginToolName)
                        && !string.IsNullOrEmpty(toolMatchInfo.MatchSysToolDiameter))
                    {
                        // For example, reference "D8" matching OriginToolName "D8" becomes the
                        // MatchSysToolDiameter string, so the value no longer carries a "T"
                        // prefix.
                        if (xmlToolNumber == toolMatchInfo.OriginToolName)
                        {
                            xmlToolNumber = toolMatchInfo.MatchSysToolDiameter;
                            matchResult = true;
                            break;
                        }
                    }

                }
            }
            return matchResult;
        }
    }
}
