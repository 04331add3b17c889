/*
 * Converts machining parameter objects and per-panel machining records to and from XML elements,
 * and reads a panel's DXF outline. Each writer builds an element on the supplied XmlDocument and
 * returns it without attaching it, so the caller decides where it goes. Each matching reader fills
 * a new object from that element, so the attribute and child names are the contract between the
 * two sides. The HeavenEarthUp, skeletal and door T board readers all pass the parsed Direction
 * and ArrowFace through CheckArrowFace. Numbers are written with ToString and read with Parse or
 * TryParse, both in the current culture.
 */
using netDxf.Entities;
using netModel.Attachment;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Xml;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {   /// <summary>
        /// 【天地交互铣参数】为参数对象创建XmlElement节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="objParam"></param>
        /// <returns></returns>
        public static XmlElement GetHeavenEarthUpParamXmlElementFromParam(XmlDocument xmlDoc, CHeavenEarthUpParam objParam)
        {
            // CreateElement only makes the node on xmlDoc; it stays detached until the caller
            // appends it, and readers find it again by this element name.
            XmlElement nodeObj = xmlDoc.CreateElement("HeavenEarthUpParam");

            // Enum values are written as their names, and the reader turns them back with
            // Enum.TryParse. If a name is not a member of OperatePlaneFlags, the reader leaves
            // that property at its constructed value.
            nodeObj.SetAttribute("CurFace", objParam.CurFace.ToString());
            nodeObj.SetAttribute("ArrowFace", objParam.ArrowFace.ToString());
            nodeObj.SetAttribute("Direction", objParam.Direction.ToString());

            // Written as True or False, which is the form bool.TryParse reads back.
            nodeObj.SetAttribute("IsProcess", objParam.IsProcess.ToString());

            // Doubles use the current culture's number format, and the reader parses them with
            // double.Parse in the current culture. The values round-trip only when writing and
            // reading run under cultures with the same decimal separator.
            nodeObj.SetAttribute("XDistance", objParam.XDistance.ToString());
            nodeObj.SetAttribute("YDistance", objParam.YDistance.ToString());

            nodeObj.SetAttribute("XShallowLength", objParam.XShallowLength.ToString());
            nodeObj.SetAttribute("XShallowWidth", objParam.XShallowWidth.ToString());
            nodeObj.SetAttribute("YShallowLength", objParam.YShallowLength.ToString());
            nodeObj.SetAttribute("YShallowWidth", objParam.YShallowWidth.ToString());
            nodeObj.SetAttribute("ShallowDepth", objParam.ShallowDepth.ToString());
            nodeObj.SetAttribute("IsXShallowXDir", objParam.IsXShallowXDir.ToString());

            nodeObj.SetAttribute("XDeepLength", objParam.XDeepLength.ToString());
            nodeObj.SetAttribute("XDeepWidth", objParam.XDeepWidth.ToString());
            nodeObj.SetAttribute("YDeepLength", objParam.YDeepLength.ToString());
            nodeObj.SetAttribute("YDeepWidth", objParam.YDeepWidth.ToString());
            nodeObj.SetAttribute("DeepDepth", objParam.DeepDepth.ToString());
            nodeObj.SetAttribute("Radius", objParam.Radius.ToString());

            // The three machine ids are always written, but the reader restores them only when it
            // is asked for machine ids.
            nodeObj.SetAttribute("MachineId", objParam.MachineId);
            nodeObj.SetAttribute("ShallowMachineId", objParam.ShallowMachineId);
            nodeObj.SetAttribute("DeepMachineId", objParam.DeepMachineId);

            // The ToolNum property is stored under the attribute name ToolNo, and the reader must
            // use that same name.
            nodeObj.SetAttribute("ToolNo", objParam.ToolNum.ToString());
            nodeObj.SetAttribute("ToolNumClearEdge", objParam.ToolNumClearEdge.ToString());
            return nodeObj;
        }

        /// <summary>
        /// 【天地交互铣参数】从XmlElement节点创建参数对象
        /// </summary>
        /// <param name="nodeObj"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CHeavenEarthUpParam GetHeavenEarthUpParamFromXmlElement(XmlNode nodeObj, bool needMachineId)
        {
            // The explicit cast throws InvalidCastException if the node is not an element, for
            // example a text or comment node.
            XmlElement nodeSkeletalLine = (XmlElement)nodeObj;
            CHeavenEarthUpParam Param = new CHeavenEarthUpParam();
            OperatePlaneFlags Direction;
            // When the attribute is missing or cannot be parsed, Enum.TryParse sets Direction to
            // the enum's default value. That default is still passed to CheckArrowFace below.
            if (Enum.TryParse<OperatePlaneFlags>(nodeSkeletalLine.GetAttribute("Direction"), out Direction))
            {
                Param.Direction = Direction;
            }

            OperatePlaneFlags ArrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(nodeSkeletalLine.GetAttribute("ArrowFace"), out ArrowFace))
            {
                Param.ArrowFace = ArrowFace;
            }
            // The value that CheckArrowFace returns for the parsed Direction and ArrowFace is the
            // one kept. If either parse failed, the enum default takes that argument's place in
            // the call.
            Param.ArrowFace = CheckArrowFace(Direction, ArrowFace);
            OperatePlaneFlags CurFace;
            if (Enum.TryParse<OperatePlaneFlags>(nodeSkeletalLine.GetAttribute("CurFace"), out CurFace))
            {
                Param.CurFace = CurFace;
            }

            // Checking HasAttribute first means an element without IsProcess keeps the value the
            // new object was constructed with. If the attribute is present but unreadable,
            // TryParse yields false.
            if (nodeSkeletalLine.HasAttribute("IsProcess"))
            {
                bool isProcess;
                bool.TryParse(nodeSkeletalLine.GetAttribute("IsProcess"), out isProcess);
                Param.IsProcess = isProcess;
            }

            // These attributes are required. GetAttribute returns an empty string for a missing
            // attribute, and double.Parse then throws FormatException, so one absent dimension
            // aborts the whole read.
            Param.XDistance = double.Parse(nodeSkeletalLine.GetAttribute("XDistance"));
            Param.YDistance = double.Parse(nodeSkeletalLine.GetAttribute("YDistance"));
            Param.XShallowLength = double.Parse(nodeSkeletalLine.GetAttribute("XShallowLength"));
            Param.XShallowWidth = double.Parse(nodeSkeletalLine.GetAttribute("XShallowWidth"));
            Param.YShallowLength = double.Parse(nodeSkeletalLine.GetAttribute("YShallowLength"));
            Param.YShallowWidth = double.Parse(nodeSkeletalLine.GetAttribute("YShallowWidth"));
            Param.ShallowDepth = double.Parse(nodeSkeletalLine.GetAttribute("ShallowDepth"));

            // Unlike IsProcess, this is not guarded by HasAttribute, so a missing or unreadable
            // value sets IsXShallowXDir to false.
            bool isXShallowXDir;
            bool.TryParse(nodeSkeletalLine.GetAttribute("IsXShallowXDir"), out isXShallowXDir);
            Param.IsXShallowXDir = isXShallowXDir;

            Param.XDeepLength = double.Parse(nodeSkeletalLine.GetAttribute("XDeepLength"));
            Param.XDeepWidth = double.Parse(nodeSkeletalLine.GetAttribute("XDeepWidth"));
            Param.YDeepLength = double.Parse(nodeSkeletalLine.GetAttribute("YDeepLength"));
            Param.YDeepWidth = double.Parse(nodeSkeletalLine.GetAttribute("YDeepWidth"));
            Param.DeepDepth = double.Parse(nodeSkeletalLine.GetAttribute("DeepDepth"));
            Param.Radius = double.Parse(nodeSkeletalLine.GetAttribute("Radius"));

            // When needMachineId is false, all three ids keep their constructed values. When it is
            // true, each id is still left alone if its own attribute is absent.
            if (needMachineId)
            {
                if (nodeSkeletalLine.HasAttribute("MachineId"))
                {
                    Param.MachineId = nodeSkeletalLine.GetAttribute("MachineId");
                }
                if (nodeSkeletalLine.HasAttribute("ShallowMachineId"))
                {
                    Param.ShallowMachineId = nodeSkeletalLine.GetAttribute("ShallowMachineId");
                }
                if (nodeSkeletalLine.HasAttribute("DeepMachineId"))
                {
                    Param.DeepMachineId = nodeSkeletalLine.GetAttribute("DeepMachineId");
                }

            }

            // ToolNo is read as a raw string without a HasAttribute check, so a missing attribute
            // gives an empty string. ToolNumClearEdge keeps its constructed value when absent.
            Param.ToolNum = nodeSkeletalLine.GetAttribute("ToolNo");
            if (nodeSkeletalLine.HasAttribute("ToolNumClearEdge"))
            {
                Param.ToolNumClearEdge = nodeSkeletalLine.GetAttribute("ToolNumClearEdge");
            }
            return Param;
        }




        /// <summary>
        /// 【骨架】为参数对象创建XmlElement节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="SkeletalLineParam"></param>
        /// <returns></returns>
        public static XmlElement GetSkeletalProcessingParamXmlElementFromParam(XmlDocument xmlDoc, CSkeletalLineParam SkeletalLineParam)
        {
            // This follows the same attribute pattern as the HeavenEarthUp writer, and adds the
            // CustomerLengths child and, when there are entries, the MachineIdList child after the
            // attributes.
            XmlElement nodeObj = xmlDoc.CreateElement("SkeletalLineParam");
            // The style is written as its integer value rather than its name, and Enum.Parse in
            // the reader accepts that numeric string. For example, a style whose underlying value
            // is 3 is written as "3".
            nodeObj.SetAttribute("SkeletalLineStyle", ((int)SkeletalLineParam.SkeletalLineStyle).ToString());
            nodeObj.SetAttribute("MachineId", SkeletalLineParam.MachineId);
            nodeObj.SetAttribute("CurFace", SkeletalLineParam.CurFace.ToString());
            nodeObj.SetAttribute("ArrowFace", SkeletalLineParam.ArrowFace.ToString());
            nodeObj.SetAttribute("Direction", SkeletalLineParam.Direction.ToString());
            nodeObj.SetAttribute("IsProcess", SkeletalLineParam.IsProcess.ToString());
            nodeObj.SetAttribute("Width", SkeletalLineParam.Width.ToString());
            nodeObj.SetAttribute("Depth", SkeletalLineParam.Depth.ToString());
            nodeObj.SetAttribute("EdgeDis", SkeletalLineParam.EdgeDis.ToString());
            nodeObj.SetAttribute("ClearEdgeSpeed", SkeletalLineParam.ClearEdgeSpeed.ToString());
            nodeObj.SetAttribute("ClearEdgeThickness", SkeletalLineParam.ClearEdgeThickness.ToString());
            nodeObj.SetAttribute("CutAddLen", SkeletalLineParam.CutAddLen.ToString());

            nodeObj.SetAttribute("CutPerDepth", SkeletalLineParam.CutPerDepth.ToString());
            nodeObj.SetAttribute("CutLeftLength", SkeletalLineParam.CutLeftLength.ToString());
            nodeObj.SetAttribute("CutLeftHeight", SkeletalLineParam.CutLeftHeight.ToString());
            nodeObj.SetAttribute("FirstBias", SkeletalLineParam.FirstBias.ToString());
            //槽信息
            nodeObj.SetAttribute("LineSlotDepth", SkeletalLineParam.LineSlotDepth.ToString());
            nodeObj.SetAttribute("LineSlotWidth", SkeletalLineParam.LineSlotWidth.ToString());
            nodeObj.SetAttribute("InnerEdgeDis", SkeletalLineParam.InnerEdgeDis.ToString());
            nodeObj.SetAttribute("InnerSlotDepth", SkeletalLineParam.InnerSlotDepth.ToString());
            nodeObj.SetAttribute("InnerSlotWidth", SkeletalLineParam.InnerSlotWidth.ToString());
            nodeObj.SetAttribute("LongSlotWidth", SkeletalLineParam.LongSlotWidth.ToString());
            nodeObj.SetAttribute("LineStyleSource", SkeletalLineParam.LineStyleSource.ToString());
            nodeObj.SetAttribute("LineGap", SkeletalLineParam.LineGap.ToString());
            nodeObj.SetAttribute("LineLength", SkeletalLineParam.LineLength.ToString());
            nodeObj.SetAttribute("LineWidth", SkeletalLineParam.LineWidth.ToString());

            nodeObj.SetAttribute("SlowLen", SkeletalLineParam.SlowLen.ToString());
            nodeObj.SetAttribute("SlowSpeed", SkeletalLineParam.SlowSpeed.ToString());
            nodeObj.SetAttribute("CutMethod", SkeletalLineParam.CutMethod.ToString());
            nodeObj.SetAttribute("ToolNo", SkeletalLineParam.ToolNo.ToString());
            nodeObj.SetAttribute("NeedCutLeft", SkeletalLineParam.NeedCutLeft.ToString());
            //自定义长度
            nodeObj.SetAttribute("IsEnableCustomerLengths", SkeletalLineParam.IsEnableCustomerLengths.ToString());
            // CustomerLengths is written even when it is empty or IsEnableCustomerLengths is
            // false, so the reader finds an empty child element. The foreach needs the collection
            // to be non-null.
            XmlElement nodeCustomerLen = xmlDoc.CreateElement("CustomerLengths");
            // Entries go out in collection order with their Index and Position, and the reader
            // adds them back in document order.
            foreach (var item in SkeletalLineParam.CustomerLengths)
            {
                XmlElement nodeItem = xmlDoc.CreateElement("CustomerLen");
                nodeItem.SetAttribute("Index", item.Index.ToString());
                nodeItem.SetAttribute("Position", item.Position.ToString());
                nodeCustomerLen.AppendChild(nodeItem);
            }
            nodeObj.AppendChild(nodeCustomerLen);
            //骨架对应的各机床的风格Id
            if (SkeletalLineParam.MachineIdDic != null && SkeletalLineParam.MachineIdDic.Count > 0)
            {
                // The MachineIdList child is written only when the dictionary holds entries. The
                // reader creates an empty dictionary in every case, so a null or empty dictionary
                // both come back as empty.
                XmlElement nodeMachineIdList = xmlDoc.CreateElement("MachineIdList");
                foreach (var item in SkeletalLineParam.MachineIdDic)
                {
                    XmlElement nodeItem = xmlDoc.CreateElement("MachineId");
                    // The key goes out as its MachineStyleEnum name and the value as a string. The
                    // reader parses the name with Enum.Parse, which throws if the name is not a
                    // member.
                    nodeItem.SetAttribute("MachineStyle", item.Key.ToString());
                    nodeItem.SetAttribute("Id", item.Value.ToString());
                    nodeMachineIdList.AppendChild(nodeItem);
                }
                nodeObj.AppendChild(nodeMachineIdList);
            }


            return nodeObj;
        }


        /// <summary>
        /// 【骨架】从XmlElement节点创建参数对象
        /// </summary>
        /// <param name="nodeSkeletalLine"></param>
        /// <returns></returns>
        public static KeyValuePair<SkeletalLineStyleEnum, CSkeletalLineParam> GetSkeletalParamFromXmlElement(XmlNode nodeSkeletalLine, bool needMachineId)
        {
            // Enum.Parse throws when SkeletalLineStyle is missing or is neither a member name nor
            // a number, so this attribute is mandatory. The parsed style becomes both the returned
            // key and the object's own style.
            XmlElement xnode = (XmlElement)nodeSkeletalLine;
            SkeletalLineStyleEnum SkeletalLineStyle = (SkeletalLineStyleEnum)Enum.Parse(typeof(SkeletalLineStyleEnum), xnode.GetAttribute("SkeletalLineStyle"));

            CSkeletalLineParam skeletalLineParam = new CSkeletalLineParam();
            skeletalLineParam.SkeletalLineStyle = SkeletalLineStyle;

            // The double.Parse calls without a HasAttribute check, here and below, are attributes
            // every element must carry. The guarded ones may be absent and then keep their
            // constructed values.
            skeletalLineParam.ClearEdgeSpeed = double.Parse(xnode.GetAttribute("ClearEdgeSpeed"));
            skeletalLineParam.ClearEdgeThickness = double.Parse(xnode.GetAttribute("ClearEdgeThickness"));
            skeletalLineParam.CutAddLen = double.Parse(xnode.GetAttribute("CutAddLen"));
            skeletalLineParam.Depth = double.Parse(xnode.GetAttribute("Depth"));
            skeletalLineParam.FirstBias = double.Parse(xnode.GetAttribute("FirstBias"));
            //如果使用的是最新的骨架软件且订单是2017.10之后的订单，拉刀量才能被正确读取
            if (xnode.HasAttribute("CutPerDepth"))
            {
                // Optional attributes like this one keep the constructed value when absent, but a
                // value that is present and malformed still makes double.Parse or int.Parse throw.
                skeletalLineParam.CutPerDepth = double.Parse(xnode.GetAttribute("CutPerDepth"));
            }
            if (xnode.HasAttribute("CutLeftHeight"))
            {
                skeletalLineParam.CutLeftHeight = double.Parse(xnode.GetAttribute("CutLeftHeight"));
            }
            if (xnode.HasAttribute("CutLeftLength"))
            {
                skeletalLineParam.CutLeftLength = double.Parse(xnode.GetAttribute("CutLeftLength"));
            }
            if (xnode.HasAttribute("CutMethod"))
            {
                // CutMethod is read with int.Parse, so anything other than an integer string
                // throws FormatException.
                skeletalLineParam.CutMethod = int.Parse(xnode.GetAttribute("CutMethod"));
            }
            skeletalLineParam.LineSlotDepth = double.Parse(xnode.GetAttribute("LineSlotDepth"));
            skeletalLineParam.LineSlotWidth = double.Parse(xnode.GetAttribute("LineSlotWidth"));
            if (xnode.HasAttribute("LongSlotWidth"))
            {
                skeletalLineParam.LongSlotWidth = double.Parse(xnode.GetAttribute("LongSlotWidth"));
            }
            if (xnode.HasAttribute("LineStyleSource"))
            {
                skeletalLineParam.LineStyleSource = int.Parse(xnode.GetAttribute("LineStyleSource"));
            }
            if (xnode.HasAttribute("InnerEdgeDis"))
            {
                skeletalLineParam.InnerEdgeDis = double.Parse(xnode.GetAttribute("InnerEdgeDis"));
            }
            if (xnode.HasAttribute("InnerSlotWidth"))
            {
                skeletalLineParam.InnerSlotWidth = double.Parse(xnode.GetAttribute("InnerSlotWidth"));
            }
            if (xnode.HasAttribute("InnerSlotDepth"))
            {
                skeletalLineParam.InnerSlotDepth = double.Parse(xnode.GetAttribute("InnerSlotDepth"));
            }
            skeletalLineParam.LineGap = double.Parse(xnode.GetAttribute("LineGap"));
            skeletalLineParam.LineLength = double.Parse(xnode.GetAttribute("LineLength"));
            skeletalLineParam.LineWidth = double.Parse(xnode.GetAttribute("LineWidth"));
            skeletalLineParam.SlowLen = double.Parse(xnode.GetAttribute("SlowLen"));
            skeletalLineParam.SlowSpeed = double.Parse(xnode.GetAttribute("SlowSpeed"));
            skeletalLineParam.Width = double.Parse(xnode.GetAttribute("Width"));
            if (xnode.HasAttribute("EdgeDis"))
            {
                skeletalLineParam.EdgeDis = double.Parse(xnode.GetAttribute("EdgeDis"));
            }
            // ToolNo is taken as a raw string, and a missing attribute yields an empty string.
            skeletalLineParam.ToolNo = xnode.GetAttribute("ToolNo");
            if (xnode.HasAttribute("NeedCutLeft"))
            {
                skeletalLineParam.NeedCutLeft = int.Parse(xnode.GetAttribute("NeedCutLeft"));
            }

            OperatePlaneFlags Direction;
            if (Enum.TryParse<OperatePlaneFlags>(xnode.GetAttribute("Direction"), out Direction))
            {
                skeletalLineParam.Direction = Direction;
            }

            OperatePlaneFlags ArrowFace;
            if (Enum.TryParse<OperatePlaneFlags>(xnode.GetAttribute("ArrowFace"), out ArrowFace))
            {
                skeletalLineParam.ArrowFace = ArrowFace;
            }
            skeletalLineParam.ArrowFace = CheckArrowFace(Direction, ArrowFace);
            OperatePlaneFlags CurFace;
            if (Enum.TryParse<OperatePlaneFlags>(xnode.GetAttribute("CurFace"), out CurFace))
            {
                skeletalLineParam.CurFace = CurFace;
            }

            if (xnode.HasAttribute("IsProcess"))
            {
                // The field is passed directly as the out argument, so a present but unreadable
                // value sets IsProcess to false.
                bool.TryParse(xnode.GetAttribute("IsProcess"), out skeletalLineParam.IsProcess);
            }
            //如果启用自定义长度
            if (xnode.HasAttribute("IsEnableCustomerLengths"))
            {
                // IsEnableCustomerLengths keeps its constructed value when absent. The
                // CustomerLengths list below is read whatever this flag holds.
                bool isEnableCustomerLength;
                bool.TryParse(xnode.GetAttribute("IsEnableCustomerLengths"), out isEnableCustomerLength);
                skeletalLineParam.IsEnableCustomerLengths = isEnableCustomerLength;
            }
            // The new object's list is cleared first so that only entries from this element
            // remain, whatever the constructor put there.
            skeletalLineParam.CustomerLengths.Clear();
            // SelectSingleNode looks for a direct child named CustomerLengths, and when there is
            // none the list stays empty.
            var nodeCustomerLen = (XmlElement)xnode.SelectSingleNode("CustomerLengths");
            if (nodeCustomerLen != null)
            {
                // Each CustomerLen needs a parseable Index and Position; otherwise int.Parse or
                // double.Parse throws and the whole read fails.
                foreach (XmlElement item in nodeCustomerLen.SelectNodes("CustomerLen"))
                {
                    BaseCustomerPositionInfo customerInfo = new BaseCustomerPositionInfo();
                    customerInfo.Index = int.Parse(item.GetAttribute("Index"));
                    customerInfo.Position = double.Parse(item.GetAttribute("Position"));
                    skeletalLineParam.CustomerLengths.Add(customerInfo);
                }

            }

            // Only the single MachineId attribute depends on needMachineId. The MachineIdList
            // below is read regardless of it.
            if (needMachineId && xnode.HasAttribute("MachineId"))
            {
                skeletalLineParam.MachineId = xnode.GetAttribute("MachineId");
            }

            //骨架对应的各机床的风格Id
            skeletalLineParam.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
            // MachineIdDic has just been replaced with a new dictionary, so the result is never
            // null even when this child is absent.
            var nodeMachineIdList = (XmlElement)xnode.SelectSingleNode("MachineIdList");
            if (nodeMachineIdList != null)
            {
                foreach (XmlElement item in nodeMachineIdList.SelectNodes("MachineId"))
                {
                    var key = (MachineStyleEnum)Enum.Parse(typeof(MachineStyleEnum), item.GetAttribute("MachineStyle"));
                    var value = item.GetAttribute("Id");
                    // Dictionary.Add throws ArgumentException if two MachineId children name the
                    // same MachineStyle.
                    skeletalLineParam.MachineIdDic.Add(key, value);
                }
            }

            // The key and the value's SkeletalLineStyle hold the same parsed style.
            return new KeyValuePair<SkeletalLineStyleEnum, CSkeletalLineParam>(SkeletalLineStyle, skeletalLineParam);
        }


        /// <summary>
        /// 【门T字板】为参数对象创建XmlElement节点
        /// </summary>
        public static XmlElement GetSkeletonDoorBoardTParamXmlElementFromParam(XmlDocument xmlDoc, CSkeletonDoorBoardTParam SkeletonDoorBoardTParam)
        {
            // The matching reader parses everything written here with TryParse, so no attribute is
            // mandatory when it is read back.
            XmlElement nodeObj = xmlDoc.CreateElement("SkeletonDoorBoardTParam");
            nodeObj.SetAttribute("MachineId", SkeletonDoorBoardTParam.MachineId);
            nodeObj.SetAttribute("CurFace", SkeletonDoorBoardTParam.CurFace.ToString());
            nodeObj.SetAttribute("ArrowFace", SkeletonDoorBoardTParam.ArrowFace.ToString());
            nodeObj.SetAttribute("Direction", SkeletonDoorBoardTParam.Direction.ToString());
            nodeObj.SetAttribute("IsProcess", SkeletonDoorBoardTParam.IsProcess.ToString());

            // BindPanelLengthAndWidth is written as True or False, and the reader restores it only
            // when the attribute is present.
            nodeObj.SetAttribute("TBoardLen", SkeletonDoorBoardTParam.TBoardLen.ToString());
            nodeObj.SetAttribute("TBoardWidth", SkeletonDoorBoardTParam.TBoardWidth.ToString());
            nodeObj.SetAttribute("BindPanelLengthAndWidth", SkeletonDoorBoardTParam.BindPanelLengthAndWidth.ToString());

            nodeObj.SetAttribute("TBoardSlotHeight", SkeletonDoorBoardTParam.TBoardSlotHeight.ToString());
            nodeObj.SetAttribute("TLineSlotHeight", SkeletonDoorBoardTParam.TLineSlotHeight.ToString());
            nodeObj.SetAttribute("TLineSlotInnerHeight", SkeletonDoorBoardTParam.TLineSlotInnerHeight.ToString());
            nodeObj.SetAttribute("TLineSlotFaceHeight", SkeletonDoorBoardTParam.TLineSlotFaceHeight.ToString());

            nodeObj.SetAttribute("TBoardSlotWidth", SkeletonDoorBoardTParam.TBoardSlotWidth.ToString());
            nodeObj.SetAttribute("TBoardEdgeWidth", SkeletonDoorBoardTParam.TBoardEdgeWidth.ToString());
            nodeObj.SetAttribute("TLineInnerWidth", SkeletonDoorBoardTParam.TLineInnerWidth.ToString());
            nodeObj.SetAttribute("TLineOuterWidth", SkeletonDoorBoardTParam.TLineOuterWidth.ToString());
            nodeObj.SetAttribute("TLineFaceWidth", SkeletonDoorBoardTParam.TLineFaceWidth.ToString());

            nodeObj.SetAttribute("TLeftHeight", SkeletonDoorBoardTParam.TLeftHeight.ToString());
            nodeObj.SetAttribute("TTrimming", SkeletonDoorBoardTParam.TTrimming.ToString());
            nodeObj.SetAttribute("TChamferBias", SkeletonDoorBoardTParam.TChamferBias.ToString());
            nodeObj.SetAttribute("ClearEdgeSpeed", SkeletonDoorBoardTParam.ClearEdgeSpeed.ToString());
            nodeObj.SetAttribute("ClearEdgeThickness", SkeletonDoorBoardTParam.ClearEdgeThickness.ToString());
            nodeObj.SetAttribute("CutSpeed", SkeletonDoorBoardTParam.CutSpeed.ToString());
            nodeObj.SetAttribute("SlowSpeed", SkeletonDoorBoardTParam.SlowSpeed.ToString());
            nodeObj.SetAttribute("SlowLen", SkeletonDoorBoardTParam.SlowLen.ToString());

            nodeObj.SetAttribute("CutDirection", SkeletonDoorBoardTParam.CutDirection.ToString());
            nodeObj.SetAttribute("SlowType", SkeletonDoorBoardTParam.SlowType.ToString());
            nodeObj.SetAttribute("IsCornerFirst", SkeletonDoorBoardTParam.IsCornerFirst.ToString());

            nodeObj.SetAttribute("ToolNo", SkeletonDoorBoardTParam.ToolNo.ToString());
            nodeObj.SetAttribute("CutToolNo", SkeletonDoorBoardTParam.CutToolNo.ToString());
            nodeObj.SetAttribute("CutToolDiameter", SkeletonDoorBoardTParam.CutToolDiameter.ToString());

            return nodeObj;
        }


        /// <summary>
        /// 【门T字板】从XmlElement节点创建参数对象
        /// </summary>
        public static CSkeletonDoorBoardTParam GetSkeletonDoorBoardTParamFromXmlElement(XmlNode nodeSkeletonDoorBoardT, bool needMachineId)
        {
            // Every numeric value here goes through TryParse, so unlike the other readers a
            // missing or malformed attribute never throws. Values without a HasAttribute check
            // become 0, overwriting the constructed values. Only the guarded ones keep their
            // constructed value when absent.
            XmlElement nodeSkeletalLine = (XmlElement)nodeSkeletonDoorBoardT;
            CSkeletonDoorBoardTParam Param = new CSkeletonDoorBoardTParam();

            double.TryParse(nodeSkeletalLine.GetAttribute("TBoardLen"), out double TBoardLen);
            Param.TBoardLen = TBoardLen;
            double.TryParse(nodeSkeletalLine.GetAttribute("TBoardWidth"), out double TBoardWidth);
            Param.TBoardWidth = TBoardWidth;

            double.TryParse(nodeSkeletalLine.GetAttribute("TBoardSlotHeight"), out double TBoardSlotHeight);
            Param.TBoardSlotHeight = TBoardSlotHeight;
            double.TryParse(nodeSkeletalLine.GetAttribute("TLineSlotHeight"), out double TLineSlotHeight);
            Param.TLineSlotHeight = TLineSlotHeight;
            double.TryParse(nodeSkeletalLine.GetAttribute("TLineSlotInnerHeight"), out double TLineSlotInnerHeight);
            Param.TLineSlotInnerHeight = TLineSlotInnerHeight;
            double.TryParse(nodeSkeletalLine.GetAttribute("TLineSlotFaceHeight"), out double TLineSlotFaceHeight);
            Param.TLineSlotFaceHeight = TLineSlotFaceHeight;

            double.TryParse(nodeSkeletalLine.GetAttribute("TBoardSlotWidth"), out double TBoardSlotWidth);
            Param.TBoardSlotWidth = TBoardSlotWidth;
            double.TryParse(nodeSkeletalLine.GetAttribute("TBoardEdgeWidth"), out double TBoardEdgeWidth);
            Param.TBoardEdgeWidth = TBoardEdgeWidth;
            double.TryParse(nodeSkeletalLine.GetAttribute("TLineInnerWidth"), out double TLineInnerWidth);
            Param.TLineInnerWidth = TLineInnerWidth;
            double.TryParse(nodeSkeletalLine.GetAttribute("TLineOuterWidth"), out double TLineOuterWidth);
            Param.TLineOuterWidth = TLineOuterWidth;
            double.TryParse(nodeSkeletalLine.GetAttribute("TLineFaceWidth"), out double TLineFaceWidth);
            Param.TLineFaceWidth = TLineFaceWidth;

            double.TryParse(nodeSkeletalLine.GetAttribute("TLeftHeight"), out double TLeftHeight);
            Param.TLeftHeight = TLeftHeight;
            double.TryParse(nodeSkeletalLine.GetAttribute("TTrimming"), out double TTrimming);
            Param.TTrimming = TTrimming;
            double.TryParse(nodeSkeletalLine.GetAttribute("TChamferBias"), out double TChamferBias);
            Param.TChamferBias = TChamferBias;

            double.TryParse(nodeSkeletalLine.GetAttribute("ClearEdgeThickness"), out double ClearEdgeThickness);
            Param.ClearEdgeThickness = ClearEdgeThickness;
            double.TryParse(nodeSkeletalLine.GetAttribute("ClearEdgeSpeed"), out double ClearEdgeSpeed);
            Param.ClearEdgeSpeed = ClearEdgeSpeed;

            double.TryParse(nodeSkeletalLine.GetAttribute("SlowLen"), out double SlowLen);
            Param.SlowLen = SlowLen;
            double.TryParse(nodeSkeletalLine.GetAttribute("SlowSpeed"), out double SlowSpeed);
            Param.SlowSpeed = SlowSpeed;
            // CutSpeed keeps its constructed value when the attribute is absent, but a present and
            // unreadable value sets it to 0.
            if (nodeSkeletalLine.HasAttribute("CutSpeed"))
            {
                double.TryParse(nodeSkeletalLine.GetAttribute("CutSpeed"), out double d);
                Param.CutSpeed = d;
            }
            if (nodeSkeletalLine.HasAttribute("BindPanelLengthAndWidth"))
            {
                Boolean.TryParse(nodeSkeletalLine.GetAttribute("BindPanelLengthAndWidth"), out bool BindPanelLengthAndWidth);
                Param.BindPanelLengthAndWidth = BindPanelLengthAndWidth;
            }
            // CutDirection is not guarded, so absent or non-integer text gives 0.
            int.TryParse(nodeSkeletalLine.GetAttribute("CutDirection"), out int CutDirection);
            Param.CutDirection = CutDirection;
            if (nodeSkeletalLine.HasAttribute("IsCornerFirst"))
            {
                Boolean.TryParse(nodeSkeletalLine.GetAttribute("IsCornerFirst"), out bool IsCornerFirst);
                Param.IsCornerFirst = IsCornerFirst;
            }
            if (nodeSkeletalLine.HasAttribute("SlowType"))
            {
                int.TryParse(nodeSkeletalLine.GetAttribute("SlowType"), out int SlowType);
                Param.SlowType = SlowType;
            }

            // Both tool numbers are raw strings and are empty when the attribute is absent.
            Param.ToolNo = nodeSkeletalLine.GetAttribute("ToolNo");
            Param.CutToolNo = nodeSkeletalLine.GetAttribute("CutToolNo");
            if (nodeSkeletalLine.HasAttribute("CutToolDiameter"))
            {
                double.TryParse(nodeSkeletalLine.GetAttribute("CutToolDiameter"), out double d);
                Param.CutToolDiameter = d;
            }
            // The out variables declared in these if conditions stay in scope after the if, which
            // is what lets them reach the CheckArrowFace call. A failed parse leaves the enum
            // default in them.
            if (Enum.TryParse(nodeSkeletalLine.GetAttribute("Direction"), out OperatePlaneFlags Direction))
            {
                Param.Direction = Direction;
            }
            if (Enum.TryParse(nodeSkeletalLine.GetAttribute("ArrowFace"), out OperatePlaneFlags ArrowFace))
            {
                Param.ArrowFace = ArrowFace;
            }
            Param.ArrowFace = CheckArrowFace(Direction, ArrowFace);
            if (Enum.TryParse(nodeSkeletalLine.GetAttribute("CurFace"), out OperatePlaneFlags CurFace))
            {
                Param.CurFace = CurFace;
            }


            if (needMachineId && nodeSkeletalLine.HasAttribute("MachineId"))
            {
                Param.MachineId = nodeSkeletalLine.GetAttribute("MachineId");
            }
            if (nodeSkeletalLine.HasAttribute("IsProcess"))
            {
                bool.TryParse(nodeSkeletalLine.GetAttribute("IsProcess"), out bool IsProcess);
                Param.IsProcess = IsProcess;
            }
            return Param;
        }


        /// <summary>
        /// 生成指定板件的已经铣过的加工对象及路径信息（用于劣质优化）
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static XmlElement GetHasMachinedIdsXml(XmlDocument xmlDoc, CBasePanel panel)
        {
            // Adds one ObjectInfo child per id, in list order, and an empty list gives an element
            // with no children. GetMachinedObjIdList reads the same child name back.
            XmlElement HasMachinedObjects = xmlDoc.CreateElement("HasMachinedObjects");
            for (int i = 0; i < panel.HasMachinedObjectGuIds.Count; i++)
            {
                XmlElement ObjectInfo = xmlDoc.CreateElement("ObjectInfo");
                ObjectInfo.SetAttribute("ObjectId", panel.HasMachinedObjectGuIds[i]);
                HasMachinedObjects.AppendChild(ObjectInfo);
            }
            return HasMachinedObjects;
        }

        /// <summary>
        /// 获取(用于劣质优化)
        /// </summary>
        /// <param name="nodeObj"></param>
        /// <returns></returns>
        public static List<string> GetMachinedObjIdList(XmlNode nodeObj)
        {
            // nodeObj is expected to be the HasMachinedObjects element. Ids come back in document
            // order, and a child without ObjectId adds an empty string rather than being skipped.
            List<string> ObjIdList = new List<string>();
            // SelectNodes with a plain name matches only element children, so the cast to
            // XmlElement holds.
            foreach (XmlNode item in nodeObj.SelectNodes("ObjectInfo"))
            {
                string ObjId = ((XmlElement)item).GetAttribute("ObjectId");
                ObjIdList.Add(ObjId);
            }
            return ObjIdList;
        }

        /// <summary>
        /// 生成指定板件的排序(用于劣质优化)
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static XmlElement GetMachineSortXMLFParam(XmlDocument xmlDoc, CBasePanel panel)
        {
            // Each run of consecutive entries with the same SubPanelName becomes one SubPanel
            // element, and a name that reappears later starts a new element instead of joining the
            // earlier one. For example, names A, A, B, A produce SubPanel A with two Sort
            // children, then B with one, then A with one.
            XmlElement MachineSorts = xmlDoc.CreateElement("MachineSorts");
            if (panel.CamMachingSort.Count > 0)
            {
                // A group is appended only when an entry with a different name arrives. The i != 0
                // check keeps anything from being appended before the first entry is handled.
                XmlElement subPanelNode = xmlDoc.CreateElement("SubPanel");
                string tempDaoXian = "";
                for (int i = 0; i < panel.CamMachingSort.Count; i++)
                {
                    MachingSortEntity Machining = panel.CamMachingSort[i];
                    // On a change of name, the finished group is appended and a new SubPanel
                    // element is started for this entry's name.
                    if (tempDaoXian != Machining.SubPanelName)
                    {
                        if (i != 0)
                        {
                            MachineSorts.AppendChild(subPanelNode);
                        }
                        subPanelNode = xmlDoc.CreateElement("SubPanel");
                        subPanelNode.SetAttribute("Name", Machining.SubPanelName.ToString());
                        tempDaoXian = Machining.SubPanelName;

                    }
                    // Each entry becomes a Sort child holding its ids, styles and SortIndex as
                    // strings. Enums are written by name, which GetMachineSortList parses back.
                    XmlElement Sort = xmlDoc.CreateElement("Sort");
                    Sort.SetAttribute("BaseMachingId", Machining.BaseMachingId.ToString());
                    Sort.SetAttribute("ParentMachingId", Machining.ParentMachingId.ToString());
                    Sort.SetAttribute("BaseStyle", Machining.BaseStyle.ToString());
                    Sort.SetAttribute("MachineStyle", Machining.MachineStyle.ToString());
                    Sort.SetAttribute("SubMachingId", Machining.SubMachingId.ToString());
                    Sort.SetAttribute("SortIndex", Machining.SortIndex.ToString());
                    subPanelNode.AppendChild(Sort);


                }
                // The loop never appends the last group, because appending happens only on a
                // change of name, so it is added here.
                if (panel.CamMachingSort.Count > 0)
                {
                    MachineSorts.AppendChild(subPanelNode);
                }
            }
            return MachineSorts;
        }

        /// <summary>
        /// 获取外形孔槽顺序(用于劣质优化)
        /// </summary>
        /// <param name="nodeObj"></param>
        /// <returns></returns>
        public static List<MachingSortEntity> GetMachineSortList(XmlNode nodeObj)
        {
            // This reverses GetMachineSortXMLFParam. It flattens the SubPanel groups back into one
            // list in document order and copies each group's Name onto every entry in it. For
            // example, SubPanel A with two Sorts followed by B with one yields three entities
            // named A, A and B.
            List<MachingSortEntity> sortList = new List<MachingSortEntity>();
            foreach (XmlElement subPanelNode in nodeObj.SelectNodes("SubPanel"))
            {
                string subPanelName = subPanelNode.GetAttribute("Name");
                foreach (XmlNode sortNode in subPanelNode.SelectNodes("Sort"))
                {
                    MachingSortEntity sortEntity = new MachingSortEntity();
                    sortEntity.SubPanelName = subPanelName;

                    var xmlSortNode = (XmlElement)sortNode;
                    sortEntity.BaseMachingId = xmlSortNode.GetAttribute("BaseMachingId");
                    // An unknown BaseStyle or MachineStyle name leaves the entity's constructed
                    // value, and an unreadable SortIndex becomes 0.
                    if (Enum.TryParse(xmlSortNode.GetAttribute("BaseStyle"), out CamObjectType BaseStyle))
                    {
                        sortEntity.BaseStyle = BaseStyle;
                    }

                    int.TryParse(xmlSortNode.GetAttribute("SortIndex"), out int SortIndex);
                    sortEntity.SortIndex = SortIndex;

                    if (Enum.TryParse(xmlSortNode.GetAttribute("MachineStyle"), out MachineStyleEnum MachineStyle))
                    {
                        sortEntity.MachineStyle = MachineStyle;
                    }

                    // The ids come back as the strings that were written, and are empty when the
                    // attribute is absent.
                    sortEntity.SubMachingId = xmlSortNode.GetAttribute("SubMachingId");
                    sortEntity.ParentMachingId = xmlSortNode.GetAttribute("ParentMachingId");

                    sortList.Add(sortEntity);
                }
            }
            return sortList;
        }

        /// <summary>
        /// 新增了外形的加工【Dxf解析方向、Dxf外形点】
        /// </summary>
        /// <param name="nodeObj"></param>
        /// <returns></returns>
        public static PanelDxfSideEntity GetDxfInfoForPanel(XmlNode nodeObj)
        {
            // The element carries a CloseDirection attribute and an ordered list of DxfLineVertex
            // children, which become the panel's outline.
            PanelDxfSideEntity panelDxfSideEntity = new PanelDxfSideEntity();
            int closeDir = 2;
            //判断当前的Dxf文件是否闭合
            closeDir = int.Parse(((XmlElement)nodeObj).GetAttribute("CloseDirection"));
            List<LwPolylineVertex> lwPolylineVertexList = new List<LwPolylineVertex>();
            // Vertices keep their document order, which is the order the polyline is drawn in.
            // Each vertex needs X, Y and B, or double.Parse throws.
            foreach (XmlElement vertex in nodeObj.SelectNodes("DxfLineVertex"))
            {
                double vertex_x = double.Parse(vertex.GetAttribute("X"));
                double vertex_y = double.Parse(vertex.GetAttribute("Y"));
                double vertex_bul = double.Parse(vertex.GetAttribute("B"));

                // netDxf's LwPolylineVertex takes the bulge as its third argument. A bulge of 0
                // gives a straight segment to the next vertex and 1 gives a semicircle, and the
                // sign sets which way the arc turns.
                LwPolylineVertex lwPolyline = new LwPolylineVertex(vertex_x, vertex_y, vertex_bul);
                lwPolylineVertexList.Add(lwPolyline);
            }
            // An element with no DxfLineVertex children gives an empty vertex list rather than
            // null.
            panelDxfSideEntity.DxfLwPolyline = lwPolylineVertexList;
            panelDxfSideEntity.DxfPanelPointCloseDirection = closeDir;
            return panelDxfSideEntity;
        }
    }
}
