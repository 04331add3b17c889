/*
 * Converts oblique slot, oblique hole and universal slot parameter objects to and from XML
 * elements. Each kind has a writer and a reader. The writer creates an element on the given
 * XmlDocument and stores each property as a string attribute. The reader casts an XmlNode to
 * XmlElement and fills a new parameter object. Core dimensions are read strictly with
 * double.Parse, which throws if they are missing or malformed, while other attributes are checked
 * with HasAttribute or TryParse so older elements without them still load. Writer and reader
 * attribute names must stay paired, and several differ from the property names they hold.
 */
using netDxf;
using netHole;
using netToolLib;
using System;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 开槽，开孔帮助类
    /// </summary>
    public partial class COrderHelper
    {
        #region 开斜槽

        /// <summary>
        /// 通过开槽参数订制新建xml文件
        /// </summary>
        /// <param name="xmlDoc">xml文件实例</param>
        /// <param name="obliqueSlotParam">开槽类实例</param>
        /// <returns>斜槽参数的Xml节点</returns>
        public static System.Xml.XmlElement GetObliqueSlotParamXmlElementFromParam(System.Xml.XmlDocument xmlDoc, CObliqueSlotParam obliqueSlotParam)
        {
            // CreateElement only makes an element owned by xmlDoc; it is not inserted anywhere
            // here, so the caller must append the returned node itself.
            System.Xml.XmlElement nodeObliqueSlot = xmlDoc.CreateElement("ObliqueSlotParam");
            #region 开斜槽参数
            // Enum values are written by ToString as member names, which the reader turns back
            // into values with Enum.TryParse.
            nodeObliqueSlot.SetAttribute("CurFace", obliqueSlotParam.CurFace.ToString());
            nodeObliqueSlot.SetAttribute("ArrowFace", obliqueSlotParam.ArrowFace.ToString());
            nodeObliqueSlot.SetAttribute("Direction", obliqueSlotParam.Direction.ToString());
            nodeObliqueSlot.SetAttribute("IsProcess", obliqueSlotParam.IsProcess.ToString());
            // The attribute named Depth carries DepthLeave, and the reader writes it back into
            // DepthLeave, so renaming either side breaks the round trip.
            nodeObliqueSlot.SetAttribute("Depth", obliqueSlotParam.DepthLeave.ToString());
            //进给方向
            nodeObliqueSlot.SetAttribute("FeedDirection", obliqueSlotParam.FeedDirection.ToString());
            //钩长
            nodeObliqueSlot.SetAttribute("BuckleLenUp", obliqueSlotParam.BuckleLenUp.ToString());
            // Numbers are written with the culture-sensitive ToString and read back with
            // culture-sensitive double.Parse, so writer and reader must use the same number format
            // for the values to round-trip.
            nodeObliqueSlot.SetAttribute("BuckleLenDown", obliqueSlotParam.BuckleLenDown.ToString());
            // Angle is one of the four attributes the reader parses strictly, so it must always be
            // written.
            nodeObliqueSlot.SetAttribute("Angle", obliqueSlotParam.Angle.ToString());

            //记录加工机器ID
            nodeObliqueSlot.SetAttribute("MachineId", obliqueSlotParam.MachineId);

            //破边厚
            nodeObliqueSlot.SetAttribute("BrokenSkinThickness", obliqueSlotParam.BrokenSkinThickness.ToString());
            //破边速度
            nodeObliqueSlot.SetAttribute("BrokenSkinSpeed", obliqueSlotParam.BrokenSkinSpeed.ToString());

            //加工速度
            nodeObliqueSlot.SetAttribute("MachiningSpeed", obliqueSlotParam.MachiningSpeed.ToString());

            //回退安全距离
            nodeObliqueSlot.SetAttribute("RebackSafeDistance", obliqueSlotParam.RebackSafeDistance.ToString());

            //单次加工最大深度
            nodeObliqueSlot.SetAttribute("MaxCutDepthSingleTime", obliqueSlotParam.MaxCutDepthSingleTime.ToString());

            //创建开斜槽刀具类型
            nodeObliqueSlot.SetAttribute("CurrentCreateObliqueSlotToolType", obliqueSlotParam.CurrentCreateObliqueSlotToolType.ToString());

            //开槽加工方式
            nodeObliqueSlot.SetAttribute("CurrentCreateObliqueSlotProcessingMethod", obliqueSlotParam.CurrentCreateObliqueSlotProcessingMethod.ToString());

            //创建锯刀开槽方式
            nodeObliqueSlot.SetAttribute("CurrentCreateObliqueSlotProMethodForSaw",
                obliqueSlotParam.CurrentCreateObliqueSlotProMethodForSaw.ToString());

            // When customization is off, neither the flag nor the points are written; the reader
            // then leaves IsHypotenuseCustomize and HypotenuseStartEndPoint at their defaults.
            if(obliqueSlotParam.IsHypotenuseCustomize)
            {
                nodeObliqueSlot.SetAttribute("IsHypotenuseCustomize", obliqueSlotParam.IsHypotenuseCustomize.ToString());
                // If customization is on but no points are set, only the flag is stored; the
                // reader then builds a tuple of two NaN vectors rather than null.
                if(obliqueSlotParam.HypotenuseStartEndPoint != null)
                {
                    // The "0.00" format keeps two decimals, so 3 becomes "3.00" and any finer
                    // precision is lost on save.
                    nodeObliqueSlot.SetAttribute("HypotenuseStartEndPoint1X", obliqueSlotParam.HypotenuseStartEndPoint.Item1.X.ToString("0.00"));
                    nodeObliqueSlot.SetAttribute("HypotenuseStartEndPoint1Y", obliqueSlotParam.HypotenuseStartEndPoint.Item1.Y.ToString("0.00"));
                    nodeObliqueSlot.SetAttribute("HypotenuseStartEndPoint2X", obliqueSlotParam.HypotenuseStartEndPoint.Item2.X.ToString("0.00"));
                    nodeObliqueSlot.SetAttribute("HypotenuseStartEndPoint2Y", obliqueSlotParam.HypotenuseStartEndPoint.Item2.Y.ToString("0.00"));
                }
            }
            // ToolNo is always written, and the reader copies it back as a raw string.
            nodeObliqueSlot.SetAttribute("ToolNo", obliqueSlotParam.ToolNo.ToString());

            #endregion 开斜槽参数
            return nodeObliqueSlot;
        }

        /// <summary>
        /// 根据xml中开槽相关参数的节点来生成“CObliqueSlotParam”类实例
        /// </summary>
        /// <param name="nodeObliqueSlot">斜槽Xml节点</param>
        /// <param name="needMachineId">是否需要赋值加工机床Id</param>
        /// <returns>开斜槽参数类实例</returns>
        public static CObliqueSlotParam GetObliqueSlotParamFromXmlElement(System.Xml.XmlNode nodeObliqueSlot, bool needMachineId)
        {
            // This cast throws InvalidCastException if the node is not an element, for example a
            // text or comment node.
            System.Xml.XmlElement p = (System.Xml.XmlElement)(System.Object)nodeObliqueSlot;

            // Properties whose attributes are absent or fail TryParse keep the values set by this
            // constructor. The exceptions are Depth, BuckleLenUp, BuckleLenDown and Angle, which
            // go through double.Parse: GetAttribute returns an empty string for a missing
            // attribute, and parsing that throws FormatException.
            CObliqueSlotParam item = new CObliqueSlotParam();

            #region 斜槽参数
            // 深度
            item.DepthLeave = double.Parse(p.GetAttribute("Depth"));
            // 槽腿上长度
            item.BuckleLenUp = double.Parse(p.GetAttribute("BuckleLenUp"));
            // 槽腿下长度
            item.BuckleLenDown = double.Parse(p.GetAttribute("BuckleLenDown"));
            // 斜槽角度
            item.Angle = double.Parse(p.GetAttribute("Angle"));
            // 刀库刀号
            item.ToolNo = p.GetAttribute("ToolNo");

            //如果相关参数不为空则赋值

            // 板材的破边厚
            if (p.HasAttribute("BrokenSkinThickness"))
                item.BrokenSkinThickness = double.Parse(p.GetAttribute("BrokenSkinThickness"));

            // 最大切割深度
            if (p.HasAttribute("MaxCutDepthSingleTime"))
                item.MaxCutDepthSingleTime = double.Parse(p.GetAttribute("MaxCutDepthSingleTime"));

            // 板材的破边速度
            if (p.HasAttribute("BrokenSkinSpeed"))
                item.BrokenSkinSpeed = double.Parse(p.GetAttribute("BrokenSkinSpeed"));

            //创建开槽刀具类型
            CreateObliqueSlotToolType enumcCreateObliqueSlotToolType;
            // Enum.TryParse accepts the member name written by the writer, and also numeric text.
            // On failure the constructor's tool type is kept.
            if (Enum.TryParse(p.GetAttribute("CurrentCreateObliqueSlotToolType"), out enumcCreateObliqueSlotToolType))
            {
                item.CurrentCreateObliqueSlotToolType = enumcCreateObliqueSlotToolType;
            }
            //开槽加工方式
            int intCurrentCreateObliqueSlotProcessingMethod;
            // The processing method is stored as a plain int, so the writer emits digits and
            // int.TryParse reads them; if parsing fails, the default is kept.
            if (int.TryParse(p.GetAttribute("CurrentCreateObliqueSlotProcessingMethod"), out intCurrentCreateObliqueSlotProcessingMethod))
            {
                item.CurrentCreateObliqueSlotProcessingMethod = intCurrentCreateObliqueSlotProcessingMethod;
            }
            //创建锯刀开槽方式
            int intCurrentCreateObliqueSlotProMethodForSaw;
            // Same pattern as the processing method: the value is only assigned when the attribute
            // parses as an integer.
            if (int.TryParse(p.GetAttribute("CurrentCreateObliqueSlotProMethodForSaw"), out intCurrentCreateObliqueSlotProMethodForSaw))
            {
                item.CurrentCreateObliqueSlotProMethodForSaw = intCurrentCreateObliqueSlotProMethodForSaw;
            }

            // 加工速度
            if (p.HasAttribute("MachiningSpeed"))
                item.MachiningSpeed = double.Parse(p.GetAttribute("MachiningSpeed"));

            // 回刀距离
            if (p.HasAttribute("RebackSafeDistance"))
                item.RebackSafeDistance = double.Parse(p.GetAttribute("RebackSafeDistance"));

            // These are declared up front because enumDirection and eum_arrowFace are still used
            // after their TryParse calls. A failed TryParse sets them to the enum's default value,
            // which is what CheckArrowFace then receives.
            OperatePlaneFlags enumDirection, eum_arrowFace, enum_curFace;

            //自定义斜边起点终点
            if (p.HasAttribute("IsHypotenuseCustomize"))
            {
                // bool.Parse is strict here. If the flag attribute exists but is not "True" or
                // "False" (case ignored), it throws.
                item.IsHypotenuseCustomize = bool.Parse(p.GetAttribute("IsHypotenuseCustomize"));
                // Both points start as NaN, so any coordinate attribute that is absent stays NaN.
                // When the writer had null points, all four are absent and both vectors remain
                // fully NaN.
                Vector2 Hypotenusepoint1 = Vector2.NaN;
                Vector2 Hypotenusepoint2 = Vector2.NaN;
                if (p.HasAttribute("HypotenuseStartEndPoint1X"))
                {
                    // Each coordinate is filled independently, so a partly written element yields
                    // a point with one real and one NaN component.
                    Hypotenusepoint1.X = double.Parse(p.GetAttribute("HypotenuseStartEndPoint1X"));
                }
                if (p.HasAttribute("HypotenuseStartEndPoint1Y"))
                {
                    Hypotenusepoint1.Y = double.Parse(p.GetAttribute("HypotenuseStartEndPoint1Y"));
                }
                if (p.HasAttribute("HypotenuseStartEndPoint2X"))
                {
                    Hypotenusepoint2.X = double.Parse(p.GetAttribute("HypotenuseStartEndPoint2X"));
                }
                if (p.HasAttribute("HypotenuseStartEndPoint2Y"))
                {
                    Hypotenusepoint2.Y = double.Parse(p.GetAttribute("HypotenuseStartEndPoint2Y"));
                }
                item.HypotenuseStartEndPoint = new Tuple<Vector2, Vector2>(Hypotenusepoint1, Hypotenusepoint2);
            }

            // 方向
            if (p.HasAttribute("FeedDirection"))
            {
                // iFeed starts at 0, and int.TryParse writes 0 on failure. A present but
                // unparsable FeedDirection therefore becomes 0, while an absent one leaves the
                // default untouched.
                int iFeed = 0;
                int.TryParse(p.GetAttribute("FeedDirection"), out iFeed);
                item.FeedDirection = iFeed;
            }
            // Direction is only assigned on success, but enumDirection is used again below whether
            // or not parsing worked.
            if (Enum.TryParse(p.GetAttribute("Direction"), out enumDirection))
            {
                item.Direction = enumDirection;
            }
            // 箭头面
            if (Enum.TryParse(p.GetAttribute("ArrowFace"), out eum_arrowFace))
            {
                // This assignment is replaced on the next statement by CheckArrowFace, which
                // derives the stored arrow face from the parsed direction and arrow face. An enum
                // that failed to parse enters that call as its default value.
                item.ArrowFace = eum_arrowFace;
            }

            // 计算合理的箭头面
            item.ArrowFace = CheckArrowFace(enumDirection, eum_arrowFace);

            // 当前面
            if (Enum.TryParse(p.GetAttribute("CurFace"), out enum_curFace))
            {
                // CurFace is parsed after the arrow face check and does not affect it.
                item.CurFace = enum_curFace;
            }
            // 是否开槽
            if (p.HasAttribute("IsProcess"))
                bool.TryParse(p.GetAttribute("IsProcess"), out item.IsProcess);

            // 加工机器ID
            if (needMachineId && p.HasAttribute("MachineId"))
                item.MachineId = p.GetAttribute("MachineId");

            #endregion 斜槽参数

            // MachineId is only restored when needMachineId is true, so callers can load the slot
            // geometry without binding it to a particular machine.
            return item;
        }

        #endregion 开斜槽

        #region 开斜孔

        /// <summary>
        /// 通过开孔参数订制新建xml文件
        /// </summary>
        /// <param name="xmlDoc">xml实例类</param>
        /// <param name="obliqueHoleParam">斜孔参数类实例</param>
        /// <returns>斜孔参数的Xml节点</returns>
        public static System.Xml.XmlElement GetObliqueHoleParamXmlElementFromParam(System.Xml.XmlDocument xmlDoc, CObliqueHoleParam obliqueHoleParam)
        {
            // 开斜孔
            System.Xml.XmlElement nodeObliqueHole = xmlDoc.CreateElement("ObliqueHoleParam");
            // Unlike the slot writer, every attribute here is written unconditionally, though the
            // reader still treats the last two as optional.
            nodeObliqueHole.SetAttribute("CurFace", obliqueHoleParam.CurFace.ToString());
            // ReferencePoint is an integer code written as digits, and the reader parses it with
            // int.TryParse.
            nodeObliqueHole.SetAttribute("ReferencePoint", obliqueHoleParam.ReferencePoint.ToString());
            // The property ObliqueBottomFace is stored under the attribute name ObliqueFace, and
            // the reader maps it back.
            nodeObliqueHole.SetAttribute("ObliqueFace", obliqueHoleParam.ObliqueBottomFace.ToString());
            nodeObliqueHole.SetAttribute("XOffset", obliqueHoleParam.XOffset.ToString());
            nodeObliqueHole.SetAttribute("YOffset", obliqueHoleParam.YOffset.ToString());
            nodeObliqueHole.SetAttribute("DistanceRefPoint", obliqueHoleParam.DistanceRefPoint.ToString());

            // ZCoor, Diameter, Depth and IntervalSpace are read back with double.TryParse, so a
            // bad value silently becomes 0 instead of throwing.
            nodeObliqueHole.SetAttribute("ZCoor", obliqueHoleParam.ZCoor.ToString());
            nodeObliqueHole.SetAttribute("Diameter", obliqueHoleParam.Diameter.ToString());
            nodeObliqueHole.SetAttribute("Depth", obliqueHoleParam.Depth.ToString());
            nodeObliqueHole.SetAttribute("Count", obliqueHoleParam.Count.ToString());
            nodeObliqueHole.SetAttribute("IntervalSpace", obliqueHoleParam.IntervalSpace.ToString());
            nodeObliqueHole.SetAttribute("IsCreateHorizontal", obliqueHoleParam.IsCreateHorizontal.ToString());
            nodeObliqueHole.SetAttribute("IsYMirror", obliqueHoleParam.IsYMirror.ToString());
            nodeObliqueHole.SetAttribute("IsXMirror", obliqueHoleParam.IsXMirror.ToString());
            // IsFromObliquePlane and DepthLeave are read only when present, so elements written
            // without them still load with the constructor defaults.
            nodeObliqueHole.SetAttribute("IsFromObliquePlane", obliqueHoleParam.IsFromObliquePlane.ToString());


            // 斜孔预留量高度
            nodeObliqueHole.SetAttribute("DepthLeave", obliqueHoleParam.DepthLeave.ToString());
            // IsProcess is checked with HasAttribute before reading, so an element without it
            // keeps the default.
            nodeObliqueHole.SetAttribute("IsProcess", obliqueHoleParam.IsProcess.ToString());

            // The element is returned detached, as in the slot writer.
            return nodeObliqueHole;
        }

        /// <summary>
        /// 根据xml节点获取参数类实例
        /// </summary>
        /// <param name="nodeObliqueHole">通过xml数据构建的XmlNode</param>
        /// <returns>开斜孔参数类实例</returns>
        public static CObliqueHoleParam GetObliqueHoleParamFromXmlElement(System.Xml.XmlNode nodeObliqueHole)
        {
            // Throws InvalidCastException if the node is not an element.
            System.Xml.XmlElement p = (System.Xml.XmlElement)(System.Object)nodeObliqueHole;
            CObliqueHoleParam item = new CObliqueHoleParam();

            OperatePlaneFlags enum_curFace;
            // A CurFace that fails to parse keeps the constructor's value rather than the enum
            // default.
            if (Enum.TryParse(p.GetAttribute("CurFace"), out enum_curFace))
            {
                item.CurFace = enum_curFace;
            }

            OperatePlaneFlags enum_obliqueFace;
            // ObliqueFace fills ObliqueBottomFace, matching the name mapping used by the writer.
            if (Enum.TryParse(p.GetAttribute("ObliqueFace"), out enum_obliqueFace))
            {
                item.ObliqueBottomFace = enum_obliqueFace;
            }

            // 是否开孔
            if (p.HasAttribute("IsProcess"))
                bool.TryParse(p.GetAttribute("IsProcess"), out item.IsProcess);

            // twoInValue is reused for both integers. int.TryParse sets it to 0 on failure, so a
            // missing ReferencePoint or Count becomes 0 instead of keeping the default.
            int twoInValue;
            int.TryParse(p.GetAttribute("ReferencePoint"), out twoInValue);
            item.ReferencePoint = twoInValue;
            int.TryParse(p.GetAttribute("Count"), out twoInValue);
            item.Count = twoInValue;

            // The same reuse applies to parsedValue. Each failed double.TryParse stores 0, so for
            // example a missing Diameter yields a 0 diameter.
            double parsedValue;
            double.TryParse(p.GetAttribute("XOffset"), out parsedValue);
            item.XOffset = parsedValue;
            double.TryParse(p.GetAttribute("YOffset"), out parsedValue);
            item.YOffset = parsedValue;
            double.TryParse(p.GetAttribute("DistanceRefPoint"), out parsedValue);
            item.DistanceRefPoint = parsedValue;

            double.TryParse(p.GetAttribute("ZCoor"), out parsedValue);
            item.ZCoor = parsedValue;
            double.TryParse(p.GetAttribute("Diameter"), out parsedValue);
            item.Diameter = parsedValue;
            double.TryParse(p.GetAttribute("Depth"), out parsedValue);
            item.Depth = parsedValue;
            double.TryParse(p.GetAttribute("IntervalSpace"), out parsedValue);
            item.IntervalSpace = parsedValue;
            // Likewise, bool.TryParse leaves boValue false on failure, so missing mirror or
            // horizontal flags read as false.
            bool boValue;
            bool.TryParse(p.GetAttribute("IsCreateHorizontal"), out boValue);
            item.IsCreateHorizontal = boValue;
            bool.TryParse(p.GetAttribute("IsYMirror"), out boValue);
            item.IsYMirror = boValue;
            bool.TryParse(p.GetAttribute("IsXMirror"), out boValue);
            item.IsXMirror = boValue;

            //新增属性
            double depthleave;
            // Both of these newer fields combine a HasAttribute check with TryParse, so they are
            // overwritten only when a valid value exists.
            if (p.HasAttribute("DepthLeave") && double.TryParse(p.GetAttribute("DepthLeave"), out depthleave))
            {
                item.DepthLeave = depthleave;
            }
            // boValue is reused here as well; its earlier contents do not matter because it is
            // only assigned when TryParse succeeds.
            if (p.HasAttribute("IsFromObliquePlane") && bool.TryParse(p.GetAttribute("IsFromObliquePlane"), out boValue))
            {
                item.IsFromObliquePlane = boValue;
            }
            return item;
        }

            #endregion 开斜孔

            #region 开方槽

            /// <summary>
            /// 根据开槽参数生成对应的XML文件
            /// </summary>
            /// <param name="xmlDoc">xml文件实例</param>
            /// <param name="universalSlotParam">开槽类实例</param>
            /// <returns>方槽参数的Xml节点</returns>
        public static System.Xml.XmlElement GetUniversalSlotParamXmlElementFromParam(System.Xml.XmlDocument xmlDoc, CUniversalSlotParam universalSlotParam)
        {

            // The element is named UniversalSlotParam even though the local variable reuses the
            // oblique slot name; the reader depends only on the attributes.
            System.Xml.XmlElement nodeObliqueSlot = xmlDoc.CreateElement("UniversalSlotParam");
            nodeObliqueSlot.SetAttribute("CurFace", universalSlotParam.CurFace.ToString());
            nodeObliqueSlot.SetAttribute("ArrowFace", universalSlotParam.ArrowFace.ToString());
            nodeObliqueSlot.SetAttribute("Direction", universalSlotParam.Direction.ToString());
            nodeObliqueSlot.SetAttribute("IsProcess", universalSlotParam.IsProcess.ToString());

            // xml参数添加
            nodeObliqueSlot.SetAttribute("Depth", universalSlotParam.Depth.ToString());
            nodeObliqueSlot.SetAttribute("Width", universalSlotParam.Width.ToString());
            nodeObliqueSlot.SetAttribute("Radius", universalSlotParam.Radius.ToString());
            // The D and A properties are stored under X and Y attribute names: EndDistanceD maps
            // to EndDistanceX, and EndDistanceA maps to EndDistanceY. The reader reverses this
            // mapping.
            nodeObliqueSlot.SetAttribute("EndDistanceX", universalSlotParam.EndDistanceD.ToString());
            nodeObliqueSlot.SetAttribute("EndDistanceY", universalSlotParam.EndDistanceA.ToString());
            nodeObliqueSlot.SetAttribute("StartDistanceX", universalSlotParam.StartDistanceD.ToString());
            nodeObliqueSlot.SetAttribute("StartDistanceY", universalSlotParam.StartDistanceA.ToString());

            //记录加工机器ID
            nodeObliqueSlot.SetAttribute("MachineId", universalSlotParam.MachineId);

            //加工刀号
            nodeObliqueSlot.SetAttribute("ToolNo", universalSlotParam.ToolNo.ToString());



            // As with the other writers, the element is returned unattached.
            return nodeObliqueSlot;
        }

        /// <summary>
        /// 根据xml中开槽相关参数的节点来生成“CUniversalSlotParam”类实例
        /// </summary>
        /// <param name="nodeObliqueSlot">Xml中的方槽节点</param>
        /// <param name="needMachineId">是否需要赋值加工机床Id</param>
        /// <returns>开方槽参数类实例</returns>
        public static CUniversalSlotParam GetUniversalSlotParamFromXmlElement(System.Xml.XmlNode nodeObliqueSlot, bool needMachineId)
        {
            // Throws InvalidCastException if the node is not an element.
            System.Xml.XmlElement p = (System.Xml.XmlElement)(System.Object)nodeObliqueSlot;

            CUniversalSlotParam item = new CUniversalSlotParam();

            #region 方槽参数
            // All seven dimension attributes use double.Parse, so any one that is missing or
            // malformed throws FormatException and nothing is returned.
            item.Depth = double.Parse(p.GetAttribute("Depth"));
            item.Radius = double.Parse(p.GetAttribute("Radius"));
            item.Width = double.Parse(p.GetAttribute("Width"));
            item.EndDistanceD = double.Parse(p.GetAttribute("EndDistanceX"));
            item.EndDistanceA = double.Parse(p.GetAttribute("EndDistanceY"));
            item.StartDistanceD = double.Parse(p.GetAttribute("StartDistanceX"));
            item.StartDistanceA = double.Parse(p.GetAttribute("StartDistanceY"));

            // 刀库刀号
            item.ToolNo = p.GetAttribute("ToolNo");

            // Unlike the oblique slot reader, the parsed arrow face is stored as is, without a
            // CheckArrowFace pass.
            OperatePlaneFlags enumDirection, eum_arrowFace, enum_curFace;

            // 方向
            if (Enum.TryParse(p.GetAttribute("Direction"), out enumDirection))
            {
                item.Direction = enumDirection;
            }

            // 箭头面
            if (Enum.TryParse(p.GetAttribute("ArrowFace"), out eum_arrowFace))
            {
                item.ArrowFace = eum_arrowFace;
            }

            // 当前面
            if (Enum.TryParse(p.GetAttribute("CurFace"), out enum_curFace))
            {
                item.CurFace = enum_curFace;
            }
            // 是否开槽
            if (p.HasAttribute("IsProcess"))
                bool.TryParse(p.GetAttribute("IsProcess"), out item.IsProcess);

            // 加工机器ID
            if (needMachineId && p.HasAttribute("MachineId"))
                item.MachineId = p.GetAttribute("MachineId");

            #endregion 方槽参数

            // MachineId is set only when needMachineId is true and the attribute exists.
            return item;
        }

        #endregion 开方槽
    }
}
