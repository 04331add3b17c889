/*
 * Loads and saves the XML parameter files for six-sided drilling NC output. The main file, rooted
 * at WHCAM_XML, holds global parameters, start and end G-code sections, press and fixed-roller
 * definitions, tool-spindle M codes, tool matching and dust-cover rules. A separate system file,
 * rooted at SysFixdSetting, holds parameter categories and per-parameter setting info.
 * ReadSixDrillNcParamCustomer parses a file into a dictionary and press lists of the types
 * ReadSixDrillNcParam accepts as overrides, and ReadSixDrillNcParam then fills the caller's ref
 * lists, letting those overrides replace values, descriptions and presses. Both readers locate
 * sections through ReadGCodePressNcParam and turn press elements into CPressInfo through
 * TranslatePressFromXml, WriteSixDrillNcParam rebuilds the same layout through
 * AppendPressInfoToXml, and text of the form ${LS:key,default} is resolved by
 * ParseXmlLocalizerStr.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using netModel.Param;
using netToolLib;
using netCore.Model;
using netG;

namespace netCore
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state; each reader builds its own
    /// XmlDocument from the path it is given.
    /// </summary>
    public class CParamsFactory
    {

        /// <summary>
        /// Finds the named sections under the root and returns them through the ref parameters. It
        /// does no parsing itself, so the caller decides which sections are required and which are
        /// optional.
        /// </summary>
        private static void ReadGCodePressNcParam(ref XmlNode startGCodeNode,ref XmlNode endGCodeNode,ref XmlNode startGCodeNodeRightArea, ref XmlNode endGCodeNodeRightArea, ref XmlNode pressNode,
           ref XmlNode tempFixedRollerPressNode, ref XmlNode doubleAreaPressNode, ref XmlNode toolspindleNode, ref XmlNode toolMatch, ref XmlNode dustCover, XmlNode rootNode)
        {
            // The four G-code sections live one level down under NcProg. When NcProg is absent
            // these refs keep their incoming values, which both callers set to null beforehand.
            XmlNode ncProgs = rootNode.SelectSingleNode("NcProg");
            if (ncProgs != null)
            {
                startGCodeNode = ncProgs.SelectSingleNode("StartSection");
                endGCodeNode = ncProgs.SelectSingleNode("EndSection");
                startGCodeNodeRightArea = ncProgs.SelectSingleNode("RightAreaStartSection");
                endGCodeNodeRightArea = ncProgs.SelectSingleNode("RightAreaEndSection");
            }

            // These sections are direct children of the root; SelectSingleNode yields null for any
            // that is missing, so every one of them can come back null.
            pressNode = rootNode.SelectSingleNode("PressUpDown");
            tempFixedRollerPressNode = rootNode.SelectSingleNode("FixedRoller");
            doubleAreaPressNode = rootNode.SelectSingleNode("DoubleAreaPressUpDown");
            toolspindleNode = rootNode.SelectSingleNode("ToolsSpindlesList");
            toolMatch = rootNode.SelectSingleNode("ToolMatch");
            dustCover = rootNode.SelectSingleNode("DustCoverDisabled");
        }

        /// <summary>
        /// Succeeds only if the file exists and parses as XML; no element or attribute is checked,
        /// so a well-formed file with the wrong layout still returns true. A missing file is logged
        /// as a warning, a parse error as an error, and both return false.
        /// </summary>
        public static bool AttemptLoadSixDrillNcParamFile(string filePath)
        {
            if (!FileHelper.IsExistFile(filePath))
            {
                Log.Warning(Localizer.LS("netCore.Log.ParamsSettingFileNotExist", "参数配置文件不存在:") + filePath);
                return false;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                if (FileHelper.IsExistFile(filePath))
                {
                    xmlDoc.Load(filePath);
                }
            }
            catch (Exception ex)
            {
                Log.Error(filePath + " " + ex.Message);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Main reader: fills the ref lists from the file, applies device-type rules and optional
        /// customer overrides, and returns false on a missing file or on any exception.
        /// customerDicParams replaces the value and description of matching IDs, customerPressInfos
        /// can replace the presses read from the file, and preNcCodeList can replace the start and
        /// end code. On false the lists may be partly filled, because items are added as parsing
        /// proceeds.
        /// </summary>
        public static bool ReadSixDrillNcParam(GlobalProcessParamUtil paramStation, string filePath, ref List<CSixDrillNcParam> ncParams,
            ref List<string> startEndCode, ref List<CPressInfo> pressInfos, ref List<CPressInfo> comListFixedRollerPresses, ref List<CToolSpindleInfo> toolSpindleInfos,
            ref List<CToolMatchInfo> toolMatchInfoes, ref List<DustCoverDistableInfo> dustCoverInfoes,out string formatVersion, Dictionary<string, CSixDrillNcParam> customerDicParams = null, List<CPressInfo> customerPressInfos = null, List<string> preNcCodeList = null)
        {
            // These four lists are cleared before the existence check, so even a false return
            // leaves them empty. toolSpindleInfos, toolMatchInfoes and dustCoverInfoes are not
            // cleared here, so new entries are appended after whatever the caller's lists already
            // hold.
            formatVersion = string.Empty;
            ncParams.Clear();
            pressInfos.Clear();
            comListFixedRollerPresses.Clear();
            startEndCode.Clear();

            // Tracks IDs already added so that for a repeated ID only the first element is kept in
            // ncParams.
            HashSet<string> idList = new HashSet<string>();
            if (!FileHelper.IsExistFile(filePath))
            {
                Log.Warning(Localizer.LS("netCore.Log.ParamsSettingFileNotExist", "参数配置文件不存在:") + filePath);
                return false;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                if (FileHelper.IsExistFile(filePath))
                {
                    xmlDoc.Load(filePath);
                }
                XmlNode rootNode = xmlDoc.SelectSingleNode("WHCAM_XML");
                // If GlobalParams or the root is missing, this dereference throws, the catch logs
                // it and the method returns false with formatVersion still empty.
                formatVersion = (rootNode.SelectSingleNode("GlobalParams") as XmlElement).GetAttribute("FormatVersion");
                XmlNodeList paramNodes = rootNode.SelectSingleNode("GlobalParams").ChildNodes;
                // One flag is reused for every boolean attribute; bool.TryParse sets it to false
                // whenever parsing fails, so no earlier value carries over.
                bool tBool = false;
                // 按照performType对参数分组
                var dicDrillTypeSelectDevices = new Dictionary<int, List<int>>();
                int deviceType = 0;
                foreach (XmlNode node in paramNodes)
                {
                    if (node is XmlElement)
                    {
                        CSixDrillNcParam drillNcParam = new CSixDrillNcParam();
                        XmlElement paramNode = (XmlElement)node;
                        drillNcParam.ID = paramNode.GetAttribute("ID");
                        drillNcParam.DataType = paramNode.GetAttribute("DataType");
                        drillNcParam.ParamType = paramNode.GetAttribute("ParamType");
                        drillNcParam.ParamSecondTypeStr = paramNode.GetAttribute("ParamSecondType");
                        // IsCommonParam is set only when the attribute exists; otherwise the
                        // property keeps whatever default CSixDrillNcParam gives it.
                        if (paramNode.HasAttribute("IsCommonParam"))
                        {
                            bool.TryParse(paramNode.GetAttribute("IsCommonParam").ToString(), out tBool);
                            drillNcParam.IsCommonParam = tBool;
                        }
                        // A customer entry with the same ID supplies Value, Desc and
                        // DescSourceStr; every other attribute, such as type, sorting and flags,
                        // still comes from this file.
                        if (customerDicParams != null && customerDicParams.Count > 0 && customerDicParams.ContainsKey(drillNcParam.ID))
                        {
                            CSixDrillNcParam tmpNcParam = customerDicParams[drillNcParam.ID];
                            drillNcParam.Desc = tmpNcParam.Desc;
                            drillNcParam.DescSourceStr = tmpNcParam.DescSourceStr;
                            drillNcParam.Value = tmpNcParam.Value;
                        }
                        else
                        {
                            // Desc holds the localized text for display, while DescSourceStr keeps
                            // the raw ${LS:...} form so the writer can save it unchanged.
                            drillNcParam.Value = paramNode.GetAttribute("Value");
                            drillNcParam.Desc = ParseXmlLocalizerStr(paramNode.GetAttribute("Description"));
                            drillNcParam.DescSourceStr = paramNode.GetAttribute("Description");
                        }
                        drillNcParam.SortingStr = paramNode.GetAttribute("SortingStr");
                        // GetAttribute returns an empty string for a missing attribute, which
                        // bool.TryParse rejects, so an absent ReadOnly, IsPhxValue or Visible
                        // reads as false.
                        bool.TryParse(paramNode.GetAttribute("ReadOnly").ToString(), out tBool);
                        drillNcParam.ReadOnly = tBool;
                        bool.TryParse(paramNode.GetAttribute("IsPhxValue").ToString(), out tBool);
                        drillNcParam.IsPhxValue = tBool;
                        bool.TryParse(paramNode.GetAttribute("Visible").ToString(), out tBool);
                        drillNcParam.Visible = tBool;
                        // Defaults to 1 when the attribute is absent; the writer omits the
                        // attribute for values of 1 or less, so a saved 1 reads back as 1.
                        drillNcParam.ParamDrillType = 1;
                        if (paramNode.HasAttribute("ParamDrillType"))
                        {
                            int tInt = 0;
                            int.TryParse(paramNode.GetAttribute("ParamDrillType"), out tInt);
                            drillNcParam.ParamDrillType = tInt;
                        }
                        // The DeviceType parameter is remembered so the station's device type can
                        // be filled in after the loop. A non-numeric value leaves deviceType at 0.
                        if (drillNcParam.ID == "DeviceType")
                        {
                            int.TryParse(drillNcParam.Value, out deviceType);
                        }
                        // This check runs after the customer merge, so a duplicate ID is dropped
                        // even if a customer value exists for it.
                        if (!idList.Contains(drillNcParam.ID))
                        {
                            idList.Add(drillNcParam.ID);
                            ncParams.Add(drillNcParam);
                        }
                    }
                }

                // The file's device type is used only when the station has none yet. Values below
                // 1, including a missing or unparsable DeviceType, become 1: DeviceType 0 gives 1
                // and DeviceType 4 gives 4.
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.None)
                {
                    paramStation.DeviceTypeAll = (DeviceTypeEnum)(deviceType < 1 ? 1 : deviceType);
                }
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.DownDrillNoBoardExit || paramStation.DeviceTypeAll == DeviceTypeEnum.DownDrillNoBoardExitSetUp)
                {
                    //如果为下钻设备设置BoardExitStyle参数值为1（无出板）
                    if (ncParams.Exists(o =>o.ID == "BoardExitStyle"))
                    {
                        // Runs after the customer merge, so it replaces any customer value of
                        // BoardExitStyle as well as the file's own.
                        ncParams.Find(o => o.ID == "BoardExitStyle").Value = "1";
                    }
                }
                

                // Recomputes Visible for every parameter, discarding the Visible attribute read
                // above. Each ParamDrillType is looked up in the ParamDeviceTypeShow enum
                // description, a comma-separated list of device-type numbers, and the parsed list
                // is cached per ParamDrillType so each description is split only once.
                foreach (var drillNcParam in ncParams)
                {
                    var selectDevices = new List<int>();
                    if (!dicDrillTypeSelectDevices.ContainsKey(drillNcParam.ParamDrillType))
                    {
                        // Example: a description of "2,5" yields the list [2, 5], and a parameter
                        // of that drill type is visible only when the station's device type has
                        // the integer value 2 or 5. An empty description gives an empty list,
                        // which hides the parameter on every device.
                        string descriptionParamsStr = ObjectHelper.GetDescription((ParamDeviceTypeShow)drillNcParam.ParamDrillType);
                        if (!string.IsNullOrEmpty(descriptionParamsStr))
                        {
                            foreach (string showPerformType in descriptionParamsStr.Split(','))
                            {
                                // A non-numeric entry fails int.TryParse and adds 0 to the list.
                                int performValue; int.TryParse(showPerformType, out performValue);
                                selectDevices.Add(performValue);
                            }

                        }
                        dicDrillTypeSelectDevices.Add(drillNcParam.ParamDrillType, selectDevices);
                    }
                    else
                    {
                        selectDevices = dicDrillTypeSelectDevices[drillNcParam.ParamDrillType];
                    }
                    //按当前设备类型决定参数是否显示
                    if (selectDevices.Contains((int)paramStation.DeviceTypeAll))
                    {
                        drillNcParam.Visible = true;
                    }
                    else
                    {
                        drillNcParam.Visible = false;
                    }
                }

                XmlNode startGCodeNode = null, endGCodeNode = null, pressNode = null, tempFixedRollerPressNode = null,
                    toolspindleNode = null, startGCodeNodeRightArea = null, endGCodeNodeRightArea = null,
                    doubleAreaPressNode = null, toolMatchInfoNode = null, dustCoverInfoNode = null;
                // All ten refs start as null, so any section the helper does not find stays null
                // for the checks that follow.
                ReadGCodePressNcParam(ref startGCodeNode, ref endGCodeNode, ref startGCodeNodeRightArea, ref endGCodeNodeRightArea, ref pressNode,
                    ref tempFixedRollerPressNode, ref doubleAreaPressNode, ref toolspindleNode, ref toolMatchInfoNode, ref dustCoverInfoNode, rootNode);


                // A supplied code list is used only when it has at least two entries; with zero or
                // one entry the sections from the file are read instead.
                if (preNcCodeList != null && preNcCodeList.Count > 1)
                {
                    // This is a reference assignment: the caller's variable now points at
                    // preNcCodeList itself, and the list cleared at the start is no longer
                    // referenced from it.
                    startEndCode = preNcCodeList;
                }
                else
                {
                    // The double-area press section replaces the normal press section for
                    // DownDrill and DownDrillSetUp devices, but only in this branch, so when
                    // preNcCodeList is used the normal PressUpDown section stays in effect.
                    if (paramStation.DeviceTypeAll == DeviceTypeEnum.DownDrill || paramStation.DeviceTypeAll == DeviceTypeEnum.DownDrillSetUp)
                    {
                        if (doubleAreaPressNode != null)
                        {
                            pressNode = doubleAreaPressNode;
                        }
                    }
                    // StartSection and EndSection are dereferenced without a null check, so a file
                    // lacking either throws, the catch logs it and the method returns false with
                    // the parameters already filled.
                    startEndCode.Add(startGCodeNode.InnerText);
                    startEndCode.Add(endGCodeNode.InnerText);
                    // The right-area sections are optional, so the list ends up with two, three or
                    // four entries depending on which of them exist.
                    if (startGCodeNodeRightArea != null)
                    {
                        startEndCode.Add(startGCodeNodeRightArea.InnerText);
                    }
                    if (endGCodeNodeRightArea != null)
                    {
                        startEndCode.Add(endGCodeNodeRightArea.InnerText);
                    }
                }


                // A non-null customer press list replaces the file's presses when it has entries
                // or the device is a PTP or door-wall type; for those devices even an empty
                // customer list wins, leaving pressInfos empty.
                if (customerPressInfos != null)
                {
                    if (customerPressInfos.Count > 0 || DeviceTypeHelper.IsPTPAndDoorWallDevice(paramStation.DeviceTypeAll))
                    {
                        pressInfos.AddRange(customerPressInfos);
                    }
                    else
                    {
                        // A non-null but empty customer list on other device types falls back to
                        // the presses in the file.
                        if (pressNode != null)
                        {
                            foreach (XmlNode node in pressNode.ChildNodes)
                            {
                                if (node is XmlElement)
                                {
                                    var pressInfo = TranslatePressFromXml(node);
                                    pressInfos.Add(pressInfo);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no customer list the presses always come from the selected press
                    // section, if there is one.
                    if (pressNode != null)
                    {
                        foreach (XmlNode node in pressNode.ChildNodes)
                        {
                            if (node is XmlElement)
                            {
                                var pressInfo = TranslatePressFromXml(node);
                                pressInfos.Add(pressInfo);
                            }
                        }
                    }
                }


                // Fixed rollers always come from this file; customer data never replaces them
                // here.
                if (tempFixedRollerPressNode != null)
                {
                    foreach (XmlNode node in tempFixedRollerPressNode.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            CPressInfo pinfo = TranslatePressFromXml(node);
                            // PackageID is overwritten after parsing, so whatever PackageID the
                            // fixed-roller element carries is discarded.
                            pinfo.PackageID = "UpDrill";
                            comListFixedRollerPresses.Add(pinfo);
                        }
                    }
                }

                // Spindle entries keep every attribute as a raw string; a missing attribute
                // becomes an empty string.
                if (toolspindleNode != null)
                {
                    foreach (XmlNode node in toolspindleNode.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            CToolSpindleInfo spindleInfo = new CToolSpindleInfo();
                            XmlElement paramNode = (XmlElement)node;
                            spindleInfo.ToolNo = paramNode.GetAttribute("ToolNo");
                            spindleInfo.SpindleRunMCode = paramNode.GetAttribute("SpindleRunMCode");
                            spindleInfo.SpindleRunCheckMCode = paramNode.GetAttribute("SpindleRunCheckMCode");
                            spindleInfo.SpindlePreRunMCode = paramNode.GetAttribute("SpindlePreRunMCode");
                            spindleInfo.SpindleStopMCode = paramNode.GetAttribute("SpindleStopMCode");
                            spindleInfo.CylindleOpenMCode = paramNode.GetAttribute("CylindleOpenMCode");
                            spindleInfo.CylindleOpenCheckMCode = paramNode.GetAttribute("CylindleOpenCheckMCode");
                            spindleInfo.CylindleCloseMCode = paramNode.GetAttribute("CylindleCloseMCode");
                            spindleInfo.CylindleCloseCheckMCode = paramNode.GetAttribute("CylindleCloseCheckMCode");
                            toolSpindleInfos.Add(spindleInfo);
                        }
                    }
                }

                if (toolMatchInfoNode != null)
                {
                    foreach (XmlNode node in toolMatchInfoNode.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            CToolMatchInfo drillInfo = new CToolMatchInfo();
                            XmlElement paramNode = (XmlElement)node;
                            drillInfo.OriginToolNum = paramNode.GetAttribute("OriginToolNum");
                            drillInfo.MatchSysToolNum = paramNode.GetAttribute("MatchSysToolNum");
                            // OriginToolName and MatchSysToolDiameter are assigned only when
                            // present, so otherwise they keep the CToolMatchInfo defaults.
                            if (paramNode.HasAttribute("OriginToolName"))
                            {
                                drillInfo.OriginToolName = paramNode.GetAttribute("OriginToolName");
                            }
                            if (paramNode.HasAttribute("MatchSysToolDiameter"))
                            {
                                drillInfo.MatchSysToolDiameter = paramNode.GetAttribute("MatchSysToolDiameter");
                            }
                            toolMatchInfoes.Add(drillInfo);
                        }
                    }
                }
                if (dustCoverInfoNode != null)
                {
                    foreach (XmlNode node in dustCoverInfoNode.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            DustCoverDistableInfo drillInfo = new DustCoverDistableInfo();
                            XmlElement paramNode = (XmlElement)node;
                            drillInfo.CamObjectType = paramNode.GetAttribute("CamObjectType");
                            // FaceType, ObliqueContain and NeedDisable are set only when present;
                            // a present but unparsable number becomes 0 and an unparsable flag
                            // becomes false.
                            if (paramNode.HasAttribute("FaceType"))
                            {
                                int tInt = 0;
                                int.TryParse(paramNode.GetAttribute("FaceType"), out tInt);
                                drillInfo.FaceType = tInt;

                            }
                            if (paramNode.HasAttribute("ObliqueContain"))
                            {
                                int tInt = 0;
                                int.TryParse(paramNode.GetAttribute("ObliqueContain"), out tInt);
                                drillInfo.ObliqueContain = tInt;
                            }
                            if (paramNode.HasAttribute("NeedDisable"))
                            {
                                bool needDisable = false;
                                bool.TryParse(paramNode.GetAttribute("NeedDisable"), out needDisable);
                                drillInfo.NeedDisable = needDisable;
                            }
                            dustCoverInfoes.Add(drillInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, without the file path; this covers both XML load
                // errors and missing required sections.
                Log.Error(ex.Message);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Converts one press element into a CPressInfo. Every numeric and boolean attribute is
        /// optional in effect: a missing or unparsable value becomes 0 or false instead of failing,
        /// so one bad element never aborts the whole read.
        /// </summary>
        private static CPressInfo TranslatePressFromXml(XmlNode node)
        {
            // The shared buffer is safe to reuse because double.TryParse sets it to 0 on failure,
            // so a missing Width reads as 0 rather than the previous Length.
            double tmp_value = 0.0;
            CPressInfo pinfo = new CPressInfo();
            XmlElement elem = (XmlElement)node;
            // double.TryParse here uses the current culture, as does the ToString used by
            // AppendPressInfoToXml, so decimals are read in the same format they were written on
            // the same machine.
            double.TryParse(elem.GetAttribute("Length").ToString(), out tmp_value);
            pinfo.Length = tmp_value;
            double.TryParse(elem.GetAttribute("Width").ToString(), out tmp_value);
            pinfo.Width = tmp_value;
            double.TryParse(elem.GetAttribute("CenterX").ToString(), out tmp_value);
            pinfo.CenterX = tmp_value;
            double.TryParse(elem.GetAttribute("CenterY").ToString(), out tmp_value);
            pinfo.CenterY = tmp_value;
            double.TryParse(elem.GetAttribute("SafeDistanceXMinus").ToString(), out tmp_value);
            pinfo.SafeDistanceXMinus = tmp_value;
            double.TryParse(elem.GetAttribute("SafeDistanceXPlus").ToString(), out tmp_value);
            pinfo.SafeDistanceXPlus = tmp_value;
            double.TryParse(elem.GetAttribute("SafeDistanceYMinus").ToString(), out tmp_value);
            pinfo.SafeDistanceYMinus = tmp_value;
            double.TryParse(elem.GetAttribute("SafeDistanceYPlus").ToString(), out tmp_value);
            pinfo.SafeDistanceYPlus = tmp_value;
            double.TryParse(elem.GetAttribute("PressedZ").ToString(), out tmp_value);
            pinfo.PressedZ = tmp_value;

            double.TryParse(elem.GetAttribute("DownDelay").ToString(), out tmp_value);
            pinfo.DownDelay = tmp_value;

            double.TryParse(elem.GetAttribute("UpDelay").ToString(), out tmp_value);
            pinfo.UpDelay = tmp_value;

            // A present DescriptionCustom is kept verbatim; only an empty or absent one falls back
            // to the localized Description.
            if (elem.HasAttribute("DescriptionCustom"))
            {
                pinfo.DescriptionCustom = elem.GetAttribute("DescriptionCustom");
            }
            if (string.IsNullOrEmpty(pinfo.DescriptionCustom))
            {
                //本地化字符解析
                pinfo.DescriptionCustom = ParseXmlLocalizerStr(elem.GetAttribute("Description"));
            }
            // Description always keeps the raw text so that it can be written back unchanged,
            // while DescriptionCustom holds the display form.
            pinfo.Description = elem.GetAttribute("Description");

            pinfo.DownMCode = elem.GetAttribute("DownMCode");
            pinfo.HighPressMCode = elem.GetAttribute("HighPressMCode");
            pinfo.UpMCode = elem.GetAttribute("UpMCode");
            pinfo.UpCheckMCode = elem.GetAttribute("UpCheckMCode");
            pinfo.PackageID = elem.GetAttribute("PackageID");
            pinfo.PressID = elem.GetAttribute("PressID"); ;
            if (elem.HasAttribute("CanOutSide"))
            {
                pinfo.CanOutSide = elem.GetAttribute("CanOutSide");
            }
            // If Type is missing or does not name a PressTypeEnum member, Enum.TryParse leaves
            // tmpEnum at the enum's default value.
            PressTypeEnum tmpEnum;
            Enum.TryParse(elem.GetAttribute("Type"), out tmpEnum);
            pinfo.Type = tmpEnum;
            pinfo.Port = elem.GetAttribute("Port");
            if (elem.HasAttribute("LimitCamObjs"))
            {
                pinfo.LimitCamObjs = elem.GetAttribute("LimitCamObjs");
            }
            if (elem.HasAttribute("LimitTools"))
            {
                pinfo.LimitTools = elem.GetAttribute("LimitTools");
            }

            if (elem.HasAttribute("MoveDirection"))
            {
                pinfo.MoveDirection = elem.GetAttribute("MoveDirection");
            }
            bool tBool = false;
            // A missing or unparsable flag parses as false, so CanPressWhenDownHole and Disable
            // default to false.
            bool.TryParse(elem.GetAttribute("CanPressWhenDownHole"), out tBool);
            pinfo.CanPressWhenDownHole = tBool;
            bool.TryParse(elem.GetAttribute("Disable"), out tBool);
            pinfo.Disable = tBool;
            // The point string is validated after assignment; if CheckHeterotypicPointsStr reports
            // an error, the press and the error are logged and the string is cleared, so later
            // code never receives a point string that failed that check.
            if (elem.HasAttribute("HeterotypicPointsStr"))
            {
                pinfo.HeterotypicPointsStr = elem.GetAttribute("HeterotypicPointsStr");
                string error = pinfo.CheckHeterotypicPointsStr();
                if (!string.IsNullOrEmpty(error))
                {
                    Log.Warning(pinfo + "\r\n" + error);
                    pinfo.HeterotypicPointsStr = string.Empty;
                }
            }
            return pinfo;
        }

        /// <summary>
        /// Reads a file in the same layout into a dictionary keyed by parameter ID plus press and
        /// fixed-roller lists, the types ReadSixDrillNcParam accepts as customer overrides. It
        /// reads no format version, device type, tool-spindle, tool-match or dust-cover data.
        /// </summary>
        public static bool ReadSixDrillNcParamCustomer(GlobalProcessParamUtil paramStation, string filePath, ref List<string> startEndCode,
           Dictionary<string, CSixDrillNcParam> ncDicParams, List<CPressInfo> pressInfos,
           List<CPressInfo> fixedRollers)
        {
            // startEndCode is not cleared, so the sections found here are appended after any
            // entries the caller's list already holds.
            ncDicParams.Clear();
            pressInfos.Clear();
            fixedRollers.Clear();

            if (!FileHelper.IsExistFile(filePath))
            {
                // Unlike the other readers, a missing file returns false without logging anything.
                return false;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                if (FileHelper.IsExistFile(filePath))
                {
                    xmlDoc.Load(filePath);
                }
                XmlNode rootNode = xmlDoc.SelectSingleNode("WHCAM_XML");
                XmlNodeList paramNodes = rootNode.SelectSingleNode("GlobalParams").ChildNodes;
                bool tBool = false;
                foreach (XmlNode node in paramNodes)
                {
                    if (node is XmlElement)
                    {
                        CSixDrillNcParam drillNcParam = new CSixDrillNcParam();
                        XmlElement paramNode = (XmlElement)node;
                        drillNcParam.ID = paramNode.GetAttribute("ID");
                        drillNcParam.DataType = paramNode.GetAttribute("DataType");
                        drillNcParam.ParamType = paramNode.GetAttribute("ParamType");
                        // Values and descriptions always come from this file here; there is no
                        // override layer in this reader.
                        drillNcParam.Value = paramNode.GetAttribute("Value");
                        drillNcParam.Desc = ParseXmlLocalizerStr(paramNode.GetAttribute("Description"));
                        drillNcParam.DescSourceStr = paramNode.GetAttribute("Description");
                        drillNcParam.ParamSecondTypeStr = paramNode.GetAttribute("ParamSecondType");
                        if (paramNode.HasAttribute("IsCommonParam"))
                        {
                            bool.TryParse(paramNode.GetAttribute("IsCommonParam").ToString(), out tBool);
                            drillNcParam.IsCommonParam = tBool;
                        }
                        drillNcParam.SortingStr = paramNode.GetAttribute("SortingStr");
                        bool.TryParse(paramNode.GetAttribute("ReadOnly").ToString(), out tBool);
                        drillNcParam.ReadOnly = tBool;
                        bool.TryParse(paramNode.GetAttribute("IsPhxValue").ToString(), out tBool);
                        drillNcParam.IsPhxValue = tBool;
                        bool.TryParse(paramNode.GetAttribute("Visible").ToString(), out tBool);
                        // The Visible flag read here is stored as is; no device-type visibility
                        // pass follows in this method.
                        drillNcParam.Visible = tBool;
                        drillNcParam.ParamDrillType = 1;
                        if (paramNode.HasAttribute("ParamDrillType"))
                        {
                            int tInt = 0;
                            int.TryParse(paramNode.GetAttribute("ParamDrillType"), out tInt);
                            drillNcParam.ParamDrillType = tInt;
                        }
                        // For a repeated ID the first element wins and later ones are ignored.
                        if (!ncDicParams.ContainsKey(drillNcParam.ID))
                        {
                            ncDicParams.Add(drillNcParam.ID, drillNcParam);
                        }
                    }
                }

                XmlNode startGCodeNode = null, endGCodeNode = null, pressNode = null, tempFixedRollerPressNode = null,
                   doubleAreaPressNode = null, startGCodeNodeRightArea = null, endGCodeNodeRightArea = null,
                    toolspindleNode = null, toolMatchInfoNode = null, dustCoverInfoNode = null;
                ReadGCodePressNcParam(ref startGCodeNode, ref endGCodeNode, ref startGCodeNodeRightArea, ref endGCodeNodeRightArea, ref pressNode,
                    ref tempFixedRollerPressNode, ref doubleAreaPressNode, ref toolspindleNode, ref toolMatchInfoNode, ref dustCoverInfoNode, rootNode);

                // Unlike ReadSixDrillNcParam, this swap is not tied to the presence of a supplied
                // code list, so DownDrill devices always use the double-area presses when the
                // section exists.
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.DownDrill || paramStation.DeviceTypeAll == DeviceTypeEnum.DownDrillSetUp)
                {
                    if (doubleAreaPressNode != null)
                    {
                        pressNode = doubleAreaPressNode;
                    }
                }

                // Every section is null-checked here, so a file without NcProg still loads and
                // simply adds nothing to startEndCode.
                if (startGCodeNode != null)
                {
                    startEndCode.Add(startGCodeNode.InnerText);
                }
                if (endGCodeNode != null)
                {
                    startEndCode.Add(endGCodeNode.InnerText);

                }
                if (startGCodeNodeRightArea != null)
                {
                    startEndCode.Add(startGCodeNodeRightArea.InnerText);
                }
                if (endGCodeNodeRightArea != null)
                {
                    startEndCode.Add(endGCodeNodeRightArea.InnerText);
                }
                // Presses are always taken from the file here; PTP and door-wall devices get no
                // special handling in this reader.
                if (pressNode != null)
                {
                    foreach (XmlNode node in pressNode.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            var pressInfo = TranslatePressFromXml(node);
                            pressInfos.Add(pressInfo);
                        }
                    }
                }
                if (tempFixedRollerPressNode != null)
                {
                    foreach (XmlNode node in tempFixedRollerPressNode.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            CPressInfo pinfo = TranslatePressFromXml(node);
                            // As in the main reader, fixed rollers are tagged UpDrill regardless
                            // of the PackageID in the file.
                            pinfo.PackageID = "UpDrill";
                            fixedRollers.Add(pinfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the whole main file from the given lists and saves it, then backs up and
        /// removes the matching customer file. Building the document happens outside the try block,
        /// so a null list or a short startEndCode throws to the caller; only directory creation,
        /// saving and the backup step are guarded, and those failures are logged with a false
        /// return.
        /// </summary>
        public static bool WriteSixDrillNcParam(string filePath, List<CSixDrillNcParam> sixDrillNcParams, List<string> startEndCode,
            List<CPressInfo> pressInfos, List<CPressInfo> fixedRollerPresses, List<CToolSpindleInfo> toolspindleInfos,
             List<CToolMatchInfo> toolMatchInfoes, List<DustCoverDistableInfo> dustCoverInfos, string version)
        {
            bool isSucceed = false;
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement rootElement = xmlDoc.CreateElement("WHCAM_XML");

            XmlElement globalParamsElement = xmlDoc.CreateElement("GlobalParams");

            globalParamsElement.SetAttribute("FormatVersion", version);
            // Each parameter is written as a SixDrillNcParam element; the readers accept any
            // element child of GlobalParams, so the element name is not checked when reading back.
            foreach (var item in sixDrillNcParams)
            {
                XmlElement paramInfo = xmlDoc.CreateElement("SixDrillNcParam");
                paramInfo.SetAttribute("ID", item.ID);
                paramInfo.SetAttribute("Value", item.Value);
                // Name is taken from NameSourceStr, and Description from DescSourceStr, so the raw
                // source text is saved rather than the localized display text.
                paramInfo.SetAttribute("Name", item.NameSourceStr);
                paramInfo.SetAttribute("ParamType", item.ParamType.ToString());
                paramInfo.SetAttribute("ParamSecondType", item.ParamSecondTypeStr);
                paramInfo.SetAttribute("IsCommonParam", item.IsCommonParam.ToString());
                paramInfo.SetAttribute("SortingStr", item.SortingStr.ToString());
                paramInfo.SetAttribute("DataType", item.DataType);
                paramInfo.SetAttribute("Description", item.DescSourceStr);
                paramInfo.SetAttribute("ReadOnly", item.ReadOnly.ToString());
                paramInfo.SetAttribute("IsPhxValue", item.IsPhxValue.ToString());
                paramInfo.SetAttribute("Visible", item.Visible.ToString());
                // ParamDrillType is written only above 1; readers treat an absent attribute as 1,
                // so values of 1 or less all read back as 1.
                if (item.ParamDrillType > 1)
                {
                    paramInfo.SetAttribute("ParamDrillType", item.ParamDrillType.ToString());
                }
                globalParamsElement.AppendChild(paramInfo);
            }
            rootElement.AppendChild(globalParamsElement);


            //NC代码
            XmlElement ncProgElement = xmlDoc.CreateElement("NcProg");
            // startEndCode must hold at least two entries, start then end; indexes 0 and 1 are
            // read unconditionally.
            XmlElement startElement = xmlDoc.CreateElement("StartSection");
            // The start sections are assigned through InnerText, so their text is stored as plain
            // text, matching how the reader loads it.
            startElement.InnerText = startEndCode[0];
            ncProgElement.AppendChild(startElement);
            XmlElement endElement = xmlDoc.CreateElement("EndSection");
            endElement.InnerText = startEndCode[1];
            ncProgElement.AppendChild(endElement);
            // More than two entries means indexes 2 and 3 are both read, so the list must then
            // hold exactly four: left start, left end, right start, right end, the order the
            // readers produce.
            if (startEndCode.Count > 2)
            {
                XmlElement startElementRightArea = xmlDoc.CreateElement("RightAreaStartSection");
                startElementRightArea.InnerText = startEndCode[2];
                ncProgElement.AppendChild(startElementRightArea);
                XmlElement endElementRightArea = xmlDoc.CreateElement("RightAreaEndSection");
                endElementRightArea.InnerText = startEndCode[3];
                ncProgElement.AppendChild(endElementRightArea);
            }
            rootElement.AppendChild(ncProgElement);


            //左右移动下压
            XmlElement pressUpDownElement = xmlDoc.CreateElement("PressUpDown");
            foreach (var item in pressInfos)
            {
                // Presses and fixed rollers share one element shape; readers tag fixed rollers by
                // section, not by any attribute written here.
                XmlElement pressInfo = AppendPressInfoToXml(xmlDoc, item);
                pressUpDownElement.AppendChild(pressInfo);
            }

            rootElement.AppendChild(pressUpDownElement);

            //固定压脚
            XmlElement fixedRollerElement = xmlDoc.CreateElement("FixedRoller");
            foreach (var item in fixedRollerPresses)
            {
                XmlElement pressInfo = AppendPressInfoToXml(xmlDoc, item);
                fixedRollerElement.AppendChild(pressInfo);
            }

            rootElement.AppendChild(fixedRollerElement);
            //启动主轴M代码
            XmlElement toolspindleElement = xmlDoc.CreateElement("ToolsSpindlesList");
            // Spindle codes are written as the same raw strings the reader stores, so a round trip
            // leaves them unchanged.
            foreach (var item in toolspindleInfos)
            {
                XmlElement spindleInfo = xmlDoc.CreateElement("ToolsSpindle");
                spindleInfo.SetAttribute("ToolNo", item.ToolNo);
                spindleInfo.SetAttribute("SpindleRunMCode", item.SpindleRunMCode);
                spindleInfo.SetAttribute("SpindleRunCheckMCode", item.SpindleRunCheckMCode);
                spindleInfo.SetAttribute("SpindlePreRunMCode", item.SpindlePreRunMCode);
                spindleInfo.SetAttribute("SpindleStopMCode", item.SpindleStopMCode);
                spindleInfo.SetAttribute("CylindleOpenMCode", item.CylindleOpenMCode);
                spindleInfo.SetAttribute("CylindleOpenCheckMCode", item.CylindleOpenCheckMCode);
                spindleInfo.SetAttribute("CylindleCloseMCode", item.CylindleCloseMCode);
                spindleInfo.SetAttribute("CylindleCloseCheckMCode", item.CylindleCloseCheckMCode);
                toolspindleElement.AppendChild(spindleInfo);
            }
            rootElement.AppendChild(toolspindleElement);
            //刀具匹配
            XmlElement toolMatchElement = xmlDoc.CreateElement("ToolMatch");
            foreach (var item in toolMatchInfoes)
            {
                XmlElement toolMatchInfo = xmlDoc.CreateElement("ToolMatchItem");
                toolMatchInfo.SetAttribute("OriginToolNum", item.OriginToolNum);
                // Optional tool-match fields are always written, possibly empty; the reader then
                // finds the attributes present and restores them as empty strings.
                toolMatchInfo.SetAttribute("OriginToolName", item.OriginToolName);
                toolMatchInfo.SetAttribute("MatchSysToolNum", item.MatchSysToolNum);
                toolMatchInfo.SetAttribute("MatchSysToolDiameter", item.MatchSysToolDiameter);
                toolMatchElement.AppendChild(toolMatchInfo);
            }
            rootElement.AppendChild(toolMatchElement);
            //孔类型选择吸尘器是否关闭
            XmlElement dustCoverElement = xmlDoc.CreateElement("DustCoverDisabled");
            foreach (var item in dustCoverInfos)
            {
                XmlElement dustCoverInfo = xmlDoc.CreateElement("DustCoverDisabledItem");
                dustCoverInfo.SetAttribute("CamObjectType", item.CamObjectType);
                // Numbers and flags are written with ToString, which the reader parses back with
                // int.TryParse and bool.TryParse.
                dustCoverInfo.SetAttribute("FaceType", item.FaceType.ToString());
                dustCoverInfo.SetAttribute("ObliqueContain", item.ObliqueContain.ToString());
                dustCoverInfo.SetAttribute("NeedDisable", item.NeedDisable.ToString());
                dustCoverElement.AppendChild(dustCoverInfo);
            }
            rootElement.AppendChild(dustCoverElement);
            // The root is attached last, after all sections are assembled, so the document has its
            // single root only once it is complete.
            xmlDoc.AppendChild(rootElement);
            try
            {
                // The target directory is created first so that saving to a new folder does not
                // fail.
                FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(filePath));
                xmlDoc.Save(filePath);
                // Success is recorded right after the save, so a failure in the backup step below
                // is logged but the method still returns true.
                isSucceed = true;
                Log.Write("Inner", Localizer.LS("netCore.Log.SaveSixDrillNcParamsConfigC", "保存六面钻刀路参数配置:") + filePath);

                // The customer file path is derived by swapping the file name: for a path ending
                // in ParamsSettingGen.xml, it points at ParamsSettingGen_Customer.xml in the same
                // folder.
                string newPath = filePath.Replace("ParamsSettingGen.xml", "ParamsSettingGen_Customer.xml");
                if (FileHelper.IsExistFile(newPath))
                {
                    //备份
                    FileHelper.CopyFile(newPath, newPath.Replace("ParamsSettingGen_Customer.xml", "ParamsSettingGen_Customer_BackUp_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml"));
                    // The customer file is copied to a timestamped backup, then deleted, so the
                    // next read finds no customer overrides in that file and uses the file just
                    // saved.
                    FileHelper.DeleteFile(newPath);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            return isSucceed;
        }
        /// <summary>
        /// Creates but does not attach the element; callers append it to the press or fixed-roller
        /// section. It writes every attribute TranslatePressFromXml reads, with numbers via
        /// ToString and flags as True or False.
        /// </summary>
        private static XmlElement AppendPressInfoToXml(XmlDocument xmlDoc, CPressInfo pressInfo)
        {
            XmlElement pressInfoElement = xmlDoc.CreateElement("PressInfo");
            pressInfoElement.SetAttribute("PackageID", pressInfo.PackageID);
            pressInfoElement.SetAttribute("Type", pressInfo.Type.ToString());
            // Optional attributes are always written, possibly empty, so on reading, HasAttribute
            // is true and the property becomes an empty string; an empty DescriptionCustom then
            // falls back to the localized Description.
            pressInfoElement.SetAttribute("CanOutSide", pressInfo.CanOutSide);
            pressInfoElement.SetAttribute("DescriptionCustom", pressInfo.DescriptionCustom);
            pressInfoElement.SetAttribute("Description", pressInfo.Description);
            pressInfoElement.SetAttribute("Length", pressInfo.Length.ToString());
            pressInfoElement.SetAttribute("Width", pressInfo.Width.ToString());
            pressInfoElement.SetAttribute("CenterX", pressInfo.CenterX.ToString());
            pressInfoElement.SetAttribute("CenterY", pressInfo.CenterY.ToString());
            pressInfoElement.SetAttribute("SafeDistanceXMinus", pressInfo.SafeDistanceXMinus.ToString());
            pressInfoElement.SetAttribute("SafeDistanceXPlus", pressInfo.SafeDistanceXPlus.ToString());
            pressInfoElement.SetAttribute("SafeDistanceYMinus", pressInfo.SafeDistanceYMinus.ToString());
            pressInfoElement.SetAttribute("SafeDistanceYPlus", pressInfo.SafeDistanceYPlus.ToString());
            pressInfoElement.SetAttribute("PressedZ", pressInfo.PressedZ.ToString());
            pressInfoElement.SetAttribute("DownMCode", pressInfo.DownMCode);
            pressInfoElement.SetAttribute("HighPressMCode", pressInfo.HighPressMCode);
            pressInfoElement.SetAttribute("UpMCode", pressInfo.UpMCode);
            pressInfoElement.SetAttribute("UpCheckMCode", pressInfo.UpCheckMCode);
            pressInfoElement.SetAttribute("DownDelay", pressInfo.DownDelay.ToString());
            pressInfoElement.SetAttribute("UpDelay", pressInfo.UpDelay.ToString());
            pressInfoElement.SetAttribute("PressID", pressInfo.PressID);
            pressInfoElement.SetAttribute("Port", pressInfo.Port);
            pressInfoElement.SetAttribute("LimitCamObjs", pressInfo.LimitCamObjs);
            pressInfoElement.SetAttribute("LimitTools", pressInfo.LimitTools);
            pressInfoElement.SetAttribute("MoveDirection", pressInfo.MoveDirection);
            pressInfoElement.SetAttribute("HeterotypicPointsStr", pressInfo.HeterotypicPointsStr);
            pressInfoElement.SetAttribute("CanPressWhenDownHole", pressInfo.CanPressWhenDownHole.ToString());
            pressInfoElement.SetAttribute("Disable", pressInfo.Disable.ToString());
            return pressInfoElement;
        }

        /// <summary>
        /// Resolves a string of the form ${LS:key,default} through the localizer and returns any
        /// other string unchanged. Example: for "${LS:Some.Key,Default}", splitting on the comma
        /// gives "${LS:Some.Key" and "Default}", the colon split yields the key Some.Key, the brace
        /// split yields Default, and the result is Localizer.LS("Some.Key", "Default"). A null or
        /// empty input is returned as it is.
        /// </summary>
        public static string ParseXmlLocalizerStr(string msg)
        {
            string reValue = msg;
            string key = string.Empty;
            string value = string.Empty;
            if (!string.IsNullOrEmpty(msg))
            {
                // A space after the brace is also accepted; for "${ LS:Some.Key,Default}" the
                // colon split still gives Some.Key as the key.
                if (msg.IndexOf("${LS:") >= 0 || msg.IndexOf("${ LS:") >= 0)
                {
                    // The string must contain exactly one comma; a default text with its own comma
                    // gives more than two parts, and the input is returned unchanged.
                    string[] keyValues = msg.Split(',');
                    if (keyValues.Length == 2)
                    {
                        if (!string.IsNullOrEmpty(keyValues[0]))
                        {
                            // The key part must contain exactly one colon, so a key containing a
                            // colon leaves the key empty and the input is returned unchanged.
                            string[] kvKey = keyValues[0].Split(':');
                            if (kvKey.Length == 2)
                            {
                                key = kvKey[1];
                            }
                        }
                        if (!string.IsNullOrEmpty(keyValues[1]))
                        {
                            // Exactly one closing brace is expected; text after it is dropped, so
                            // "${LS:K,V} tail" still resolves with V as the default.
                            string[] kvValue = keyValues[1].Split('}');
                            if (kvValue.Length == 2)
                            {
                                value = kvValue[0];
                            }
                        }

                    }
                }
            }
            // Both key and default must be found before the localizer is called; otherwise the
            // original string is returned untouched.
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                reValue = Localizer.LS(key, value);
            }

            return reValue;
        }
        /// <summary>
        /// Reads the system settings file into parameter category entries and per-parameter setting
        /// info. Only the station's device type is used, to drop categories that do not apply to
        /// PTP and door-wall devices.
        /// </summary>
        public static bool ReadSysFixdSetting(GlobalProcessParamUtil paramStation, string filePath,
           List<SixDrillNcParamSecondType> paramSecondTypes, List<SixDrillNcParamInfo> sixDrillNcParamInfos)
        {
            //数据初始化
            paramSecondTypes.Clear();
            //常用参数分类
            paramSecondTypes.Add(new SixDrillNcParamSecondType()
            {
                ID = "CommonParam",
                NameSourceStr = Localizer.LS("MatrixControl.UI.CommonParam", "常用参数"),
                ParentType = "",
                SortingStr = -1
            });
            //如果配置文件不存在返回false
            if (!FileHelper.IsExistFile(filePath))
            {
                Log.Warning(Localizer.LS("netCore.Log.ParamsSettingFileNotExist", "参数配置文件不存在:") + filePath);
                return false;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                if (FileHelper.IsExistFile(filePath))
                {
                    xmlDoc.Load(filePath);
                }
                // The root here is SysFixdSetting, not WHCAM_XML, so this method cannot read the
                // main parameter file; a missing root or section throws and is caught below.
                XmlNode rootNode = xmlDoc.SelectSingleNode("SysFixdSetting");
                //读取参数二级类型
                XmlNodeList paramNodes = rootNode.SelectSingleNode("ParamSecondType").ChildNodes;
                // int.TryParse resets tInt to 0 on failure, so a missing SortingStr sorts as 0
                // rather than taking the previous category's value.
                int tInt = 0;

                foreach (XmlNode node in paramNodes)
                {
                    if (node is XmlElement)
                    {
                        SixDrillNcParamSecondType paramSecondType = new SixDrillNcParamSecondType();
                        XmlElement paramNode = (XmlElement)node;
                        paramSecondType.ID = paramNode.GetAttribute("ID");
                        // Category names are localized as they are read; the raw ${LS:...} form is
                        // not kept.
                        paramSecondType.NameSourceStr = ParseXmlLocalizerStr(paramNode.GetAttribute("Name"));
                        paramSecondType.ParentType = paramNode.GetAttribute("ParentType");
                        int.TryParse(paramNode.GetAttribute("SortingStr"), out tInt);
                        paramSecondType.SortingStr = tInt;
                        // For PTP and door-wall devices these eleven categories are skipped
                        // entirely, so no category entry for them reaches the caller.
                        if (DeviceTypeHelper.IsPTPAndDoorWallDevice(paramStation.DeviceTypeAll) &&
                        (
                        paramSecondType.ID == "Press" ||
                        paramSecondType.ID == "FixedRoller" ||
                        paramSecondType.ID == "ClampRelated" ||
                        paramSecondType.ID == "PreventCollision" ||
                        paramSecondType.ID == "SpecialInstitutions" ||
                        paramSecondType.ID == "TableRalated" ||
                        paramSecondType.ID == "FixedDownPalletSafeParams" ||
                        paramSecondType.ID == "SideSafeParams" ||
                        paramSecondType.ID == "SidePressRelated" ||
                        paramSecondType.ID == "ChangePawsParams" ||
                        paramSecondType.ID == "UnloadParams"
                        ))
                        {
                            continue;
                        }
                        // Door-wall devices also skip DelayParams, on top of the categories above.
                        if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll) &&
                        (
                        paramSecondType.ID == "DelayParams"
                        ))
                        {
                            continue;
                        }
                        paramSecondTypes.Add(paramSecondType);

                    }
                }

                //读取系统默认参数设置
                XmlNodeList paramsInfoNodes = rootNode.SelectSingleNode("GlobalParamsSetting/SixDrillNcParamInfo").ChildNodes;
                // Collects one entry per ID; the same ID may appear several times, and the entries
                // are merged as described below.
                Dictionary<string, SixDrillNcParamInfo> dicParamInfos = new Dictionary<string, SixDrillNcParamInfo>();
                //存在2个以上配置类型不同的同参数，取需要的那个配置内容
                foreach (XmlNode node in paramsInfoNodes)
                {
                    if (node is XmlElement)
                    {
                        SixDrillNcParamInfo paramInfo = new SixDrillNcParamInfo();
                        XmlElement paramNode = (XmlElement)node;
                        paramInfo.ID = paramNode.GetAttribute("ID");
                        paramInfo.SettingMode = ParseXmlLocalizerStr(paramNode.GetAttribute("SettingMode"));
                        paramInfo.EffectiveMoment = ParseXmlLocalizerStr(paramNode.GetAttribute("EffectiveMoment"));
                        // For a repeated ID, each field keeps the first non-empty value seen: if
                        // the first entry has an empty SettingMode and the second has one, the
                        // second's SettingMode fills it, while a non-empty first value is never
                        // replaced.
                        if (dicParamInfos.ContainsKey(paramInfo.ID))
                        {
                            dicParamInfos[paramInfo.ID].SettingMode = string.IsNullOrEmpty(dicParamInfos[paramInfo.ID].SettingMode) ?
                                paramInfo.SettingMode : dicParamInfos[paramInfo.ID].SettingMode;
                            dicParamInfos[paramInfo.ID].EffectiveMoment = string.IsNullOrEmpty(dicParamInfos[paramInfo.ID].EffectiveMoment) ?
                               paramInfo.EffectiveMoment : dicParamInfos[paramInfo.ID].EffectiveMoment;

                        }
                        else
                        {
                            dicParamInfos.Add(paramInfo.ID, paramInfo);
                        }
                    }
                }
                // sixDrillNcParamInfos is never cleared, so the merged entries are appended after
                // whatever the caller's list already holds.
                foreach (var item in dicParamInfos)
                {
                    sixDrillNcParamInfos.Add(item.Value);
                }
            }
            catch (Exception ex)
            {
                // On an exception the category list may already hold the entries read so far,
                // including CommonParam, while sixDrillNcParamInfos receives nothing from this
                // call.
                Log.Error(ex.Message);
                return false;
            }
            return true;
        }
    }
}
