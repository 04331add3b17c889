/*
 * Converts oblique-slot, oblique through-hole, universal-slot and door-hinge parameter objects
 * into XmlElement nodes and, for the first three, back again, as static members of COrderHelper.
 * Each writer creates its element in the XmlDocument it is given, stores every property as an
 * attribute string, adds child elements where the object holds lists, and returns the element
 * without attaching it. The readers cast the node to XmlElement and look up the same attribute
 * names, so each writer and reader pair must keep those names in step, including those that differ
 * from the property names. The readers differ in how they treat missing or bad values: some
 * attributes go through Parse and throw, others go through TryParse and fall back to zero, false
 * or the object's existing value. No state is kept between calls apart from the document passed
 * in.
 */
using System;
using System.Xml;
using netToolLib;
using netModel.System;
using netDxf;
using netCore.DeviceInterface;
using netModel.Enum;
using netModel.Language;
using netModel.Language.LanguageHelper;
using Obledex.Phoenix.Log;
using netCore.RemoteCommand;
using netModel.BaseUI;
using netModel.Pen;
using netModel.System.CommandEntity;
using netModel.Drill;
using netModel.HoleOrder;
using NceCrcHelper;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 静态工具类，工具
    /// </summary>
    public partial class COrderHelper
    {
        /// <summary>
        /// 创建单个斜槽加工元素不带子节点ObliqueSlotParam
        /// </summary>
        /// <param name="xmlDoc">xml文档对象</param>
        /// <param name="obliqueSlotParam">斜槽参数对象</param>
        /// <returns></returns>
        public static XmlElement GetObliqueSlotParamXmlElementFromParam(XmlDocument xmlDoc, CObliqueSlotParam obliqueSlotParam)
        {
            // CreateElement only gives the element this document as its owner and leaves it
            // unattached, so the caller must append the returned element to a node of this same
            // document.
            XmlElement xmlObliqueSlotParam = xmlDoc.CreateElement("ObliqueSlotParam");
            xmlObliqueSlotParam.SetAttribute("CurFace", obliqueSlotParam.CurFace.ToString());
            xmlObliqueSlotParam.SetAttribute("ArrowFace", obliqueSlotParam.ArrowFace.ToString());
            xmlObliqueSlotParam.SetAttribute("Direction", obliqueSlotParam.Direction.ToString());
            // The attribute is named Depth but carries DepthLeave, and the reader writes it back
            // into DepthLeave, so the name mismatch is part of the format.
            xmlObliqueSlotParam.SetAttribute("Depth", obliqueSlotParam.DepthLeave.ToString());
            xmlObliqueSlotParam.SetAttribute("FeedDirection", obliqueSlotParam.FeedDirection.ToString());
            xmlObliqueSlotParam.SetAttribute("BuckleLenUp", obliqueSlotParam.BuckleLenUp.ToString());
            xmlObliqueSlotParam.SetAttribute("BuckleLenDown", obliqueSlotParam.BuckleLenDown.ToString());
            xmlObliqueSlotParam.SetAttribute("Angle", obliqueSlotParam.Angle.ToString());
            // MachineId is always written as the raw string, but the reader only restores it when
            // asked through needMachineId.
            xmlObliqueSlotParam.SetAttribute("MachineId", obliqueSlotParam.MachineId);
            xmlObliqueSlotParam.SetAttribute("BrokenSkinThickness", obliqueSlotParam.BrokenSkinThickness.ToString());
            xmlObliqueSlotParam.SetAttribute("BrokenSkinSpeed", obliqueSlotParam.BrokenSkinSpeed.ToString());
            xmlObliqueSlotParam.SetAttribute("MachiningSpeed", obliqueSlotParam.MachiningSpeed.ToString());
            xmlObliqueSlotParam.SetAttribute("RebackSafeDistance", obliqueSlotParam.RebackSafeDistance.ToString());
            xmlObliqueSlotParam.SetAttribute("MaxCutDepthSingleTime", obliqueSlotParam.MaxCutDepthSingleTime.ToString());
            // The enum is written by name, which Enum.TryParse in the reader accepts; the two
            // processing-method values that follow are integers and are read back with
            // int.TryParse.
            xmlObliqueSlotParam.SetAttribute("CurrentCreateObliqueSlotToolType", obliqueSlotParam.CurrentCreateObliqueSlotToolType.ToString());
            xmlObliqueSlotParam.SetAttribute("CurrentCreateObliqueSlotProcessingMethod", obliqueSlotParam.CurrentCreateObliqueSlotProcessingMethod.ToString());
            xmlObliqueSlotParam.SetAttribute("CurrentCreateObliqueSlotProMethodForSaw", obliqueSlotParam.CurrentCreateObliqueSlotProMethodForSaw.ToString());
            // The customization flag and its points are written only when the flag is true, so the
            // reader's HasAttribute check finds the flag only for customized slots; if the point
            // tuple is null, the flag is written alone and the reader builds NaN points.
            if (obliqueSlotParam.IsHypotenuseCustomize)
            {
                xmlObliqueSlotParam.SetAttribute("IsHypotenuseCustomize", obliqueSlotParam.IsHypotenuseCustomize.ToString());
                if (obliqueSlotParam.HypotenuseStartEndPoint != null)
                {
                    // Coordinates are rounded to two decimals, e.g. 12.3456 is written as "12.35"
                    // and read back as 12.35, so finer precision is lost on a round trip, unlike
                    // the other values, which use the default ToString.
                    xmlObliqueSlotParam.SetAttribute("HypotenuseStartEndPoint1X", obliqueSlotParam.HypotenuseStartEndPoint.Item1.X.ToString("0.00"));
                    xmlObliqueSlotParam.SetAttribute("HypotenuseStartEndPoint1Y", obliqueSlotParam.HypotenuseStartEndPoint.Item1.Y.ToString("0.00"));
                    xmlObliqueSlotParam.SetAttribute("HypotenuseStartEndPoint2X", obliqueSlotParam.HypotenuseStartEndPoint.Item2.X.ToString("0.00"));
                    xmlObliqueSlotParam.SetAttribute("HypotenuseStartEndPoint2Y", obliqueSlotParam.HypotenuseStartEndPoint.Item2.Y.ToString("0.00"));
                }
            }
            xmlObliqueSlotParam.SetAttribute("ToolNo", obliqueSlotParam.ToolNo.ToString());
            return xmlObliqueSlotParam;
        }

        /// <summary>
        /// 从xml节点解析出斜槽参数实体
        /// </summary>
        /// <param name="nodeObliqueSlot">需解析节点</param>
        /// <param name="needMachineId">是否需要解析工步ID</param>
        /// <returns></returns>
        public static CObliqueSlotParam GetObliqueSlotParamFromXmlElement(XmlNode nodeObliqueSlot, bool needMachineId)
        {
            // The cast throws InvalidCastException if the node is not an element, e.g. a text or
            // comment node.
            XmlElement xmlElementObliqueSlot = (XmlElement)nodeObliqueSlot;
            CObliqueSlotParam obliqueSlotParam = new CObliqueSlotParam();
            // These four values use double.Parse, so a missing or non-numeric attribute throws
            // FormatException and stops the whole parse; double.Parse and the writer's ToString
            // both use the current culture, so a value written under a comma-decimal culture reads
            // back correctly only under a matching culture.
            obliqueSlotParam.DepthLeave = double.Parse(xmlElementObliqueSlot.GetAttribute("Depth"));
            obliqueSlotParam.BuckleLenUp = double.Parse(xmlElementObliqueSlot.GetAttribute("BuckleLenUp"));
            obliqueSlotParam.BuckleLenDown = double.Parse(xmlElementObliqueSlot.GetAttribute("BuckleLenDown"));
            obliqueSlotParam.Angle = double.Parse(xmlElementObliqueSlot.GetAttribute("Angle"));
            // ToolNo is copied as text with no check, which matches the writer's ToolNo.ToString.
            obliqueSlotParam.ToolNo = xmlElementObliqueSlot.GetAttribute("ToolNo");

            // The optional numeric attributes are guarded by HasAttribute, so when they are absent
            // the object keeps its constructor values; when present but malformed, double.Parse
            // still throws.
            if (xmlElementObliqueSlot.HasAttribute("BrokenSkinThickness"))
            {
                obliqueSlotParam.BrokenSkinThickness = double.Parse(xmlElementObliqueSlot.GetAttribute("BrokenSkinThickness"));
            }
            if (xmlElementObliqueSlot.HasAttribute("MaxCutDepthSingleTime"))
            {
                obliqueSlotParam.MaxCutDepthSingleTime = double.Parse(xmlElementObliqueSlot.GetAttribute("MaxCutDepthSingleTime"));
            }
            if (xmlElementObliqueSlot.HasAttribute("BrokenSkinSpeed"))
            {
                obliqueSlotParam.BrokenSkinSpeed = double.Parse(xmlElementObliqueSlot.GetAttribute("BrokenSkinSpeed"));
            }
            CreateObliqueSlotToolType tempToolType;
            // If TryParse fails, the tool type keeps its default; the out variable is only copied
            // across on success.
            if (Enum.TryParse<CreateObliqueSlotToolType>(xmlElementObliqueSlot.GetAttribute("CurrentCreateObliqueSlotToolType"), out tempToolType))
            {
                obliqueSlotParam.CurrentCreateObliqueSlotToolType = tempToolType;
            }

            int tempMethodId;
            // The processing method is stored as a plain int, so any integer is accepted here
            // without range checking against the available methods.
            if (int.TryParse(xmlElementObliqueSlot.GetAttribute("CurrentCreateObliqueSlotProcessingMethod"), out tempMethodId))
            {
                obliqueSlotParam.CurrentCreateObliqueSlotProcessingMethod = tempMethodId;
            }

            int proMethodForSaw;
            if (int.TryParse(xmlElementObliqueSlot.GetAttribute("CurrentCreateObliqueSlotProMethodForSaw"), out proMethodForSaw))
            {
                obliqueSlotParam.CurrentCreateObliqueSlotProMethodForSaw = proMethodForSaw;
            }
            // Same optional pattern as above: absent keeps the default, present but malformed
            // throws.
            if (xmlElementObliqueSlot.HasAttribute("MachiningSpeed"))
            {
                obliqueSlotParam.MachiningSpeed = double.Parse(xmlElementObliqueSlot.GetAttribute("MachiningSpeed"));
            }
            if (xmlElementObliqueSlot.HasAttribute("RebackSafeDistance"))
            {
                obliqueSlotParam.RebackSafeDistance = double.Parse(xmlElementObliqueSlot.GetAttribute("RebackSafeDistance"));
            }
            // This variable is filled later by the Direction parse and is then also passed to
            // CheckArrowFace, so it must be declared before both uses.
            OperatePlaneFlags tempFaceDirection;

            #region 斜边定制

            // Only the presence of the flag attribute triggers point parsing; the writer emits it
            // only for customized slots.
            if (xmlElementObliqueSlot.HasAttribute("IsHypotenuseCustomize"))
            {
                // bool.Parse accepts True or False in any letter case and throws on anything else,
                // so a damaged flag aborts the parse.
                obliqueSlotParam.IsHypotenuseCustomize = bool.Parse(xmlElementObliqueSlot.GetAttribute("IsHypotenuseCustomize"));
                // The points start as NaN so that a missing coordinate stays NaN rather than
                // becoming 0; for example, if only 1X and 1Y are present, the second point comes
                // out as (NaN, NaN).
                Vector2 end1Point = Vector2.NaN;
                Vector2 end2Point = Vector2.NaN;
                // Each coordinate is read on its own, so a point can end up half filled, e.g. X =
                // 5.00 with Y still NaN.
                if (xmlElementObliqueSlot.HasAttribute("HypotenuseStartEndPoint1X"))
                {
                    end1Point.X = double.Parse(xmlElementObliqueSlot.GetAttribute("HypotenuseStartEndPoint1X"));
                }
                if (xmlElementObliqueSlot.HasAttribute("HypotenuseStartEndPoint1Y"))
                {
                    end1Point.Y = double.Parse(xmlElementObliqueSlot.GetAttribute("HypotenuseStartEndPoint1Y"));
                }
                if (xmlElementObliqueSlot.HasAttribute("HypotenuseStartEndPoint2X"))
                {
                    end2Point.X = double.Parse(xmlElementObliqueSlot.GetAttribute("HypotenuseStartEndPoint2X"));
                }
                if (xmlElementObliqueSlot.HasAttribute("HypotenuseStartEndPoint2Y"))
                {
                    end2Point.Y = double.Parse(xmlElementObliqueSlot.GetAttribute("HypotenuseStartEndPoint2Y"));
                }
                // The tuple is assigned whenever the flag attribute exists, even if it parsed as
                // False or no coordinate was present; without the attribute,
                // HypotenuseStartEndPoint keeps its constructor value.
                obliqueSlotParam.HypotenuseStartEndPoint = new Tuple<Vector2, Vector2>(end1Point, end2Point);
            }

            #endregion 斜边定制

            // The presence check protects only the missing case, because the TryParse result is
            // ignored.
            if (xmlElementObliqueSlot.HasAttribute("FeedDirection"))
            {
                int tempFeedDirection;
                // On failure TryParse sets the out value to 0, so a present but non-integer
                // FeedDirection such as "abc" is stored as 0, while a missing attribute keeps the
                // prior value.
                int.TryParse(xmlElementObliqueSlot.GetAttribute("FeedDirection"), out tempFeedDirection);
                obliqueSlotParam.FeedDirection = tempFeedDirection;
            }

            // Direction must be parsed before the CheckArrowFace call below, because that call
            // reads tempFaceDirection; on a failed parse the variable holds the enum default.
            if (Enum.TryParse<OperatePlaneFlags>(xmlElementObliqueSlot.GetAttribute("Direction"), out tempFaceDirection))
            {
                obliqueSlotParam.Direction = tempFaceDirection;
            }

            OperatePlaneFlags tempFaceArrow;
            // Failure here also leaves tempFaceArrow at the enum default, and that default goes
            // into CheckArrowFace.
            if (Enum.TryParse<OperatePlaneFlags>(xmlElementObliqueSlot.GetAttribute("ArrowFace"), out tempFaceArrow))
            {
                obliqueSlotParam.ArrowFace = tempFaceArrow;
            }
            // This line always replaces the ArrowFace set just above with the result computed from
            // the parsed direction and arrow, so the stored ArrowFace depends on both attributes,
            // not on ArrowFace alone.
            obliqueSlotParam.ArrowFace = COrderHelper.CheckArrowFace(tempFaceDirection, tempFaceArrow);

            OperatePlaneFlags tempCurFlag;
            // CurFace is independent of the other faces; a bad value leaves the constructor
            // default.
            if (Enum.TryParse<OperatePlaneFlags>(xmlElementObliqueSlot.GetAttribute("CurFace"), out tempCurFlag))
            {
                obliqueSlotParam.CurFace = tempCurFlag;
            }

            // Both conditions are required; with needMachineId false, the written MachineId is
            // ignored and the object keeps its constructed value.
            if (needMachineId && xmlElementObliqueSlot.HasAttribute("MachineId"))
            {
                obliqueSlotParam.MachineId = xmlElementObliqueSlot.GetAttribute("MachineId");
            }

            // The returned object is new on every call and shares nothing with the node it was
            // read from.
            return obliqueSlotParam;
        }

        /// <summary>
        /// 创建单个斜通孔加工元素不带子节点ObliqueHoleParam
        /// </summary>
        /// <param name="xmlDoc">xml文档对象</param>
        /// <param name="obliqueHoleParam">斜通孔参数对象</param>
        /// <returns></returns>
        public static System.Xml.XmlElement GetObliqueHoleParamXmlElementFromParam(System.Xml.XmlDocument xmlDoc, CObliqueHoleParam obliqueHoleParam)
        {
            // Like the slot writer, this returns an unattached element owned by xmlDoc; the fully
            // qualified System.Xml types are the same types as the imported ones.
            System.Xml.XmlElement xmlObliqueHoleParam = xmlDoc.CreateElement("ObliqueHoleParam");
            xmlObliqueHoleParam.SetAttribute("CurFace", obliqueHoleParam.CurFace.ToString());   //工作面
            xmlObliqueHoleParam.SetAttribute("ReferencePoint", obliqueHoleParam.ReferencePoint.ToString());//参考点位置0-长边中心点；1-短边中心点
            // The property ObliqueBottomFace is stored under the name ObliqueFace, and the reader
            // uses that same name, so renaming one side breaks the round trip.
            xmlObliqueHoleParam.SetAttribute("ObliqueFace", obliqueHoleParam.ObliqueBottomFace.ToString());   //斜底面方位
            xmlObliqueHoleParam.SetAttribute("XOffset", obliqueHoleParam.XOffset.ToString());   //X偏移
            xmlObliqueHoleParam.SetAttribute("YOffset", obliqueHoleParam.YOffset.ToString());   //Y偏移
            xmlObliqueHoleParam.SetAttribute("DistanceRefPoint", obliqueHoleParam.DistanceRefPoint.ToString());   //距离参考点
            xmlObliqueHoleParam.SetAttribute("ZCoor", obliqueHoleParam.ZCoor.ToString());   //Z
            xmlObliqueHoleParam.SetAttribute("Diameter", obliqueHoleParam.Diameter.ToString());   //直径
            xmlObliqueHoleParam.SetAttribute("Depth", obliqueHoleParam.Depth.ToString());   //深度
            xmlObliqueHoleParam.SetAttribute("Count", obliqueHoleParam.Count.ToString());   //数量
            xmlObliqueHoleParam.SetAttribute("IntervalSpace", obliqueHoleParam.IntervalSpace.ToString());   //间距
            xmlObliqueHoleParam.SetAttribute("IsCreateHorizontal", obliqueHoleParam.IsCreateHorizontal.ToString());//是否横向
            xmlObliqueHoleParam.SetAttribute("IsYMirror", obliqueHoleParam.IsYMirror.ToString());//Y镜像
            xmlObliqueHoleParam.SetAttribute("IsXMirror", obliqueHoleParam.IsXMirror.ToString());//X镜像
            xmlObliqueHoleParam.SetAttribute("IsFromObliquePlane", obliqueHoleParam.IsFromObliquePlane.ToString());//是否由斜面方向产生斜通孔
            // Only DepthLeave and IsFromObliquePlane are read back under HasAttribute guards; the
            // writer always emits them.
            xmlObliqueHoleParam.SetAttribute("DepthLeave", obliqueHoleParam.DepthLeave.ToString());   //深度余量
            return xmlObliqueHoleParam;
        }

        /// <summary>
        /// 从XML节点创建斜通孔参数对象
        /// </summary>
        /// <param name="nodeObliqueHole">xml节点</param>
        /// <returns></returns>
        public static CObliqueHoleParam GetObliqueHoleParamFromXmlElement(XmlNode nodeObliqueHole)
        {
            // A non-element node makes this cast throw; every attribute after it is read with
            // TryParse, so no value in this method throws on bad text.
            XmlElement xmlElementObliqueHole = (XmlElement)nodeObliqueHole;
            CObliqueHoleParam obliqueHoleParam = new CObliqueHoleParam();

            OperatePlaneFlags tempActiveFace;
            // A failed face parse leaves the constructor default in place, because the assignment
            // happens only on success.
            if (Enum.TryParse<OperatePlaneFlags>(xmlElementObliqueHole.GetAttribute("CurFace"), out tempActiveFace))
            {
                obliqueHoleParam.CurFace = tempActiveFace;
            }
            OperatePlaneFlags tempObliqueFace;
            if (Enum.TryParse<OperatePlaneFlags>(xmlElementObliqueHole.GetAttribute("ObliqueFace"), out tempObliqueFace))
            {
                obliqueHoleParam.ObliqueBottomFace = tempObliqueFace;
            }

            // One temporary is reused for several fields; since TryParse overwrites it on every
            // call, no value carries over from one field to the next.
            int tempParseInt;
            // The result is assigned even when parsing fails, so a missing or malformed
            // ReferencePoint becomes 0, which the writer's comment lists as the long-edge center
            // point.
            int.TryParse(xmlElementObliqueHole.GetAttribute("ReferencePoint"), out tempParseInt);
            obliqueHoleParam.ReferencePoint = tempParseInt;
            // Count follows the same rule, e.g. Count="three" yields 0 rather than an exception or
            // the constructor value.
            int.TryParse(xmlElementObliqueHole.GetAttribute("Count"), out tempParseInt);
            obliqueHoleParam.Count = tempParseInt;

            double tempParseDouble;
            // Each double falls back to 0 on failure instead of keeping the object default, e.g. a
            // missing Diameter is stored as 0.
            double.TryParse(xmlElementObliqueHole.GetAttribute("XOffset"), out tempParseDouble);
            obliqueHoleParam.XOffset = tempParseDouble;
            double.TryParse(xmlElementObliqueHole.GetAttribute("YOffset"), out tempParseDouble);
            obliqueHoleParam.YOffset = tempParseDouble;
            double.TryParse(xmlElementObliqueHole.GetAttribute("DistanceRefPoint"), out tempParseDouble);
            obliqueHoleParam.DistanceRefPoint = tempParseDouble;
            double.TryParse(xmlElementObliqueHole.GetAttribute("ZCoor"), out tempParseDouble);
            obliqueHoleParam.ZCoor = tempParseDouble;
            double.TryParse(xmlElementObliqueHole.GetAttribute("Diameter"), out tempParseDouble);
            obliqueHoleParam.Diameter = tempParseDouble;
            double.TryParse(xmlElementObliqueHole.GetAttribute("Depth"), out tempParseDouble);
            obliqueHoleParam.Depth = tempParseDouble;
            double.TryParse(xmlElementObliqueHole.GetAttribute("IntervalSpace"), out tempParseDouble);
            obliqueHoleParam.IntervalSpace = tempParseDouble;

            bool tempParseBool;
            // bool.TryParse accepts the True or False text that bool.ToString writes, in any case;
            // anything else becomes false, so a damaged mirror flag switches mirroring off.
            bool.TryParse(xmlElementObliqueHole.GetAttribute("IsCreateHorizontal"), out tempParseBool);
            obliqueHoleParam.IsCreateHorizontal = tempParseBool;
            bool.TryParse(xmlElementObliqueHole.GetAttribute("IsYMirror"), out tempParseBool);
            obliqueHoleParam.IsYMirror = tempParseBool;
            bool.TryParse(xmlElementObliqueHole.GetAttribute("IsXMirror"), out tempParseBool);
            obliqueHoleParam.IsXMirror = tempParseBool;

            double tempDepthLeave;
            // Only these last two fields keep the constructor default when the attribute is absent
            // or malformed, which lets older nodes without them still load.
            if (xmlElementObliqueHole.HasAttribute("DepthLeave") &&
                double.TryParse(xmlElementObliqueHole.GetAttribute("DepthLeave"), out tempDepthLeave))
            {
                obliqueHoleParam.DepthLeave = tempDepthLeave;
            }

            bool tempIsFromObliquePlane;
            // HasAttribute short-circuits the TryParse, so the out variable is read only after a
            // successful parse.
            if (xmlElementObliqueHole.HasAttribute("IsFromObliquePlane") &&
                bool.TryParse(xmlElementObliqueHole.GetAttribute("IsFromObliquePlane"), out tempIsFromObliquePlane))
            {
                obliqueHoleParam.IsFromObliquePlane = tempIsFromObliquePlane;
            }

            return obliqueHoleParam;
        }

        /// <summary>
        /// 创建通用槽XmlElement元素
        /// </summary>
        /// <param name="xmlDoc">xml文档对象</param>
        /// <param name="universalSlotParam">通用槽拆分出来的Xml结构对象</param>
        /// <returns></returns>
        public static XmlElement GetUniversalSlotParamXmlElementFromParam(XmlDocument xmlDoc, CUniversalSlotParam universalSlotParam)
        {
            // The universal-slot writer has no optional attributes; it emits twelve attributes on
            // every call.
            XmlElement xmlUniversalSlotParam = xmlDoc.CreateElement("UniversalSlotParam");
            xmlUniversalSlotParam.SetAttribute("CurFace", universalSlotParam.CurFace.ToString());
            xmlUniversalSlotParam.SetAttribute("ArrowFace", universalSlotParam.ArrowFace.ToString());
            xmlUniversalSlotParam.SetAttribute("Direction", universalSlotParam.Direction.ToString());
            xmlUniversalSlotParam.SetAttribute("Depth", universalSlotParam.Depth.ToString());
            xmlUniversalSlotParam.SetAttribute("Width", universalSlotParam.Width.ToString());
            xmlUniversalSlotParam.SetAttribute("Radius", universalSlotParam.Radius.ToString());
            // The D distances are stored under X names and the A distances under Y names; the
            // reader maps them back the same way, so both sides must change together.
            xmlUniversalSlotParam.SetAttribute("EndDistanceX", universalSlotParam.EndDistanceD.ToString());
            xmlUniversalSlotParam.SetAttribute("EndDistanceY", universalSlotParam.EndDistanceA.ToString());
            xmlUniversalSlotParam.SetAttribute("StartDistanceX", universalSlotParam.StartDistanceD.ToString());
            xmlUniversalSlotParam.SetAttribute("StartDistanceY", universalSlotParam.StartDistanceA.ToString());
            // MachineId is always written; the reader restores it only when needMachineId is set.
            xmlUniversalSlotParam.SetAttribute("MachineId", universalSlotParam.MachineId);
            xmlUniversalSlotParam.SetAttribute("ToolNo", universalSlotParam.ToolNo.ToString());
            return xmlUniversalSlotParam;
        }

        /// <summary>
        /// 从XML节点创建万能槽参数对象
        /// </summary>
        /// <param name="nodeObliqueSlot">xml节点</param>
        /// <param name="needMachineId">是否需要解析工步ID</param>
        /// <returns></returns>
        public static CUniversalSlotParam GetUniversalSlotParamFromXmlElement(XmlNode nodeObliqueSlot, bool needMachineId)
        {
            // All seven numeric attributes below are required: double.Parse throws FormatException
            // on a missing or bad value, and the throw stops the parse before the faces are read.
            XmlElement xmlElementObliqueSlot = (XmlElement)nodeObliqueSlot;
            CUniversalSlotParam UniversalSlotParam = new CUniversalSlotParam();
            UniversalSlotParam.Depth = double.Parse(xmlElementObliqueSlot.GetAttribute("Depth"));
            UniversalSlotParam.Radius = double.Parse(xmlElementObliqueSlot.GetAttribute("Radius"));
            UniversalSlotParam.Width = double.Parse(xmlElementObliqueSlot.GetAttribute("Width"));
            // The reads here reverse the writer's mapping: EndDistanceX goes to EndDistanceD and
            // EndDistanceY goes to EndDistanceA, and the start distances follow the same pattern.
            UniversalSlotParam.EndDistanceD = double.Parse(xmlElementObliqueSlot.GetAttribute("EndDistanceX"));
            UniversalSlotParam.EndDistanceA = double.Parse(xmlElementObliqueSlot.GetAttribute("EndDistanceY"));
            UniversalSlotParam.StartDistanceD = double.Parse(xmlElementObliqueSlot.GetAttribute("StartDistanceX"));
            UniversalSlotParam.StartDistanceA = double.Parse(xmlElementObliqueSlot.GetAttribute("StartDistanceY"));
            // ToolNo is copied as text without validation, as in the oblique-slot reader.
            UniversalSlotParam.ToolNo = xmlElementObliqueSlot.GetAttribute("ToolNo");

            OperatePlaneFlags tempFaceDirection;
            // Unlike the oblique-slot reader, ArrowFace here is kept exactly as parsed, with no
            // CheckArrowFace adjustment, so a failed parse leaves each face at the constructor
            // default.
            if (Enum.TryParse<OperatePlaneFlags>(xmlElementObliqueSlot.GetAttribute("Direction"), out tempFaceDirection))
            {
                UniversalSlotParam.Direction = tempFaceDirection;
            }
            OperatePlaneFlags tempFaceArrow;
            if (Enum.TryParse<OperatePlaneFlags>(xmlElementObliqueSlot.GetAttribute("ArrowFace"), out tempFaceArrow))
            {
                UniversalSlotParam.ArrowFace = tempFaceArrow;
            }
            OperatePlaneFlags tempCurFlag;
            if (Enum.TryParse<OperatePlaneFlags>(xmlElementObliqueSlot.GetAttribute("CurFace"), out tempCurFlag))
            {
                UniversalSlotParam.CurFace = tempCurFlag;
            }
            // MachineId follows the same rule as for oblique slots: it is read only on request and
            // only when present.
            if (needMachineId && xmlElementObliqueSlot.HasAttribute("MachineId"))
            {
                UniversalSlotParam.MachineId = xmlElementObliqueSlot.GetAttribute("MachineId");
            }

            return UniversalSlotParam;
        }

        /// <summary>
        /// 从单个铰链免开安装槽参数对象拆分XML节点
        /// </summary>
        /// <param name="xmlDoc">xml文档</param>
        /// <param name="obliqueSlotParam">单个铰链免开安装槽参数对象</param>
        /// <returns></returns>
        public static XmlElement GetDoorHingesParamXmlElementFromParam(XmlDocument xmlDoc, CDoorHingeParam obliqueSlotParam)
        {
            // The hinge element stores most properties as plain attributes and also carries child
            // elements for holes, step-id lists and position lists.
            XmlElement xmlObliqueSlotParam = xmlDoc.CreateElement("DoorHingeParam");

            xmlObliqueSlotParam.SetAttribute("CurFace", obliqueSlotParam.CurFace.ToString());
            // CurMachiningFace is written alongside CurFace, so both faces are kept separately in
            // the output.
            xmlObliqueSlotParam.SetAttribute("CurMachiningFace", obliqueSlotParam.CurMachiningFace.ToString());
            xmlObliqueSlotParam.SetAttribute("ArrowFace", obliqueSlotParam.ArrowFace.ToString());
            xmlObliqueSlotParam.SetAttribute("Direction", obliqueSlotParam.Direction.ToString());
            xmlObliqueSlotParam.SetAttribute("HingeType", obliqueSlotParam.HingeType.ToString());
            xmlObliqueSlotParam.SetAttribute("CreateType", obliqueSlotParam.CreateType.ToString());

            xmlObliqueSlotParam.SetAttribute("ProcessingMethod", obliqueSlotParam.ProcessingMethod.ToString());
            xmlObliqueSlotParam.SetAttribute("CleanEdgeDirection", obliqueSlotParam.CleanEdgeDirection.ToString());
            xmlObliqueSlotParam.SetAttribute("ClearEdgeSpeed", obliqueSlotParam.ClearEdgeSpeed.ToString());
            xmlObliqueSlotParam.SetAttribute("ClearEdgeThickness", obliqueSlotParam.ClearEdgeThickness.ToString());
            xmlObliqueSlotParam.SetAttribute("BrokenSkinSpeed", obliqueSlotParam.BrokenSkinSpeed.ToString());
            xmlObliqueSlotParam.SetAttribute("BrokenSkinThickness", obliqueSlotParam.BrokenSkinThickness.ToString());

            // The numeric and boolean values from here on use the default culture-dependent
            // ToString, with no fixed format.
            xmlObliqueSlotParam.SetAttribute("Amount", obliqueSlotParam.Amount.ToString());
            xmlObliqueSlotParam.SetAttribute("DistanceXDown", obliqueSlotParam.DistanceXDown.ToString());
            xmlObliqueSlotParam.SetAttribute("DistanceXUp", obliqueSlotParam.DistanceXUp.ToString());
            xmlObliqueSlotParam.SetAttribute("Depth", obliqueSlotParam.Depth.ToString());
            xmlObliqueSlotParam.SetAttribute("Width", obliqueSlotParam.Width.ToString());
            xmlObliqueSlotParam.SetAttribute("Radius", obliqueSlotParam.Radius.ToString());
            xmlObliqueSlotParam.SetAttribute("Length", obliqueSlotParam.Length.ToString());
            xmlObliqueSlotParam.SetAttribute("DepthInner", obliqueSlotParam.DepthInner.ToString());
            xmlObliqueSlotParam.SetAttribute("WidthInner", obliqueSlotParam.WidthInner.ToString());
            xmlObliqueSlotParam.SetAttribute("LengthInner", obliqueSlotParam.LengthInner.ToString());
            xmlObliqueSlotParam.SetAttribute("SideToDownPanel", obliqueSlotParam.SideToDownPanel.ToString());
            xmlObliqueSlotParam.SetAttribute("IsInMiddleZ", obliqueSlotParam.IsInMiddleZ.ToString());
            xmlObliqueSlotParam.SetAttribute("OutRadius", obliqueSlotParam.OutRadius.ToString());
            xmlObliqueSlotParam.SetAttribute("InnerRadius", obliqueSlotParam.InnerRadius.ToString());
            xmlObliqueSlotParam.SetAttribute("SpaceBetweenHole", obliqueSlotParam.SpaceBetweenHole.ToString());

            // The second inner group is written on every call, whatever IsInner2Enable holds, so
            // the flag travels alongside its values instead of hiding them.
            xmlObliqueSlotParam.SetAttribute("ToolNoInner2", obliqueSlotParam.ToolNoInner2.ToString());
            xmlObliqueSlotParam.SetAttribute("InnerRadius2", obliqueSlotParam.InnerRadius2.ToString());
            xmlObliqueSlotParam.SetAttribute("DepthInner2", obliqueSlotParam.DepthInner2.ToString());
            xmlObliqueSlotParam.SetAttribute("LengthInner2", obliqueSlotParam.LengthInner2.ToString());
            xmlObliqueSlotParam.SetAttribute("WidthInner2", obliqueSlotParam.WidthInner2.ToString());
            xmlObliqueSlotParam.SetAttribute("IsInner2Enable", obliqueSlotParam.IsInner2Enable.ToString());

            xmlObliqueSlotParam.SetAttribute("LengthShort", obliqueSlotParam.LengthShort.ToString());
            xmlObliqueSlotParam.SetAttribute("WidthShort", obliqueSlotParam.WidthShort.ToString());
            xmlObliqueSlotParam.SetAttribute("ShortBias", obliqueSlotParam.ShortBias.ToString());

            xmlObliqueSlotParam.SetAttribute("RadiusStep", obliqueSlotParam.RadiusStep.ToString());
            xmlObliqueSlotParam.SetAttribute("RadiusStep1", obliqueSlotParam.RadiusStep1.ToString());
            xmlObliqueSlotParam.SetAttribute("RadiusStep2", obliqueSlotParam.RadiusStep2.ToString());
            xmlObliqueSlotParam.SetAttribute("RadiusStep3", obliqueSlotParam.RadiusStep3.ToString());
            xmlObliqueSlotParam.SetAttribute("RadiusStep4", obliqueSlotParam.RadiusStep4.ToString());
            xmlObliqueSlotParam.SetAttribute("RadiusStep5", obliqueSlotParam.RadiusStep5.ToString());
            xmlObliqueSlotParam.SetAttribute("NeedRadiusSingle", obliqueSlotParam.NeedRadiusSingle.ToString());
            xmlObliqueSlotParam.SetAttribute("IsClearAnglePrior", obliqueSlotParam.IsClearAnglePrior.ToString());
            xmlObliqueSlotParam.SetAttribute("OffsetDistance", obliqueSlotParam.OffsetDistance.ToString());

            // MachineId is written raw, like the other writers; the isDownPos attribute that
            // follows keeps the property's lower-case spelling, and since XML names are
            // case-sensitive a reader must use the same spelling.
            xmlObliqueSlotParam.SetAttribute("MachineId", obliqueSlotParam.MachineId);
            xmlObliqueSlotParam.SetAttribute("isDownPos", obliqueSlotParam.isDownPos.ToString());

            // Holes is read directly, so it must not be null here; the Count check only skips the
            // loop, and an empty list produces no hole children.
            if (obliqueSlotParam.Holes.Count > 0)
            {
                foreach (CDoorHingeHoleParam item in obliqueSlotParam.Holes)
                {
                    // Each hole becomes a DoorLockHoleParam child, in list order, and these are
                    // the first children appended to the hinge element.
                    XmlElement xmlHole = xmlDoc.CreateElement("DoorLockHoleParam");
                    xmlHole.SetAttribute("DistanceD1", item.DistanceD1.ToString());
                    xmlHole.SetAttribute("DistanceD2", item.DistanceD2.ToString());
                    xmlHole.SetAttribute("Diameter", item.Diameter.ToString());
                    xmlHole.SetAttribute("ToolNo", item.ToolNo.ToString());
                    xmlHole.SetAttribute("CurFace", item.CurFace.ToString());
                    xmlHole.SetAttribute("Depth", item.Depth.ToString());
                    // Each hole carries its own step id, separate from the hinge's MachineId.
                    xmlHole.SetAttribute("MachineId", item.MachineId);
                    xmlObliqueSlotParam.AppendChild(xmlHole);
                }
            }

            // The ten step-id attributes below are written only when non-empty, so a missing
            // attribute means the property was null or empty.
            if (!string.IsNullOrEmpty(obliqueSlotParam.NormalMachineId))
                xmlObliqueSlotParam.SetAttribute("NormalMachineId", obliqueSlotParam.NormalMachineId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.NormalPreSlotMachineId))
                xmlObliqueSlotParam.SetAttribute("NormalPreSlotMachineId", obliqueSlotParam.NormalPreSlotMachineId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.NormalInnerMachineId))
                xmlObliqueSlotParam.SetAttribute("NormalInnerMachineId", obliqueSlotParam.NormalInnerMachineId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.NormalFormingMachineId))
                xmlObliqueSlotParam.SetAttribute("NormalFormingMachineId", obliqueSlotParam.NormalFormingMachineId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.SpecialSlotId))
                xmlObliqueSlotParam.SetAttribute("SpecialSlotId", obliqueSlotParam.SpecialSlotId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.SpecialSlotClearEdgeId))
                xmlObliqueSlotParam.SetAttribute("SpecialSlotClearEdgeId", obliqueSlotParam.SpecialSlotClearEdgeId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.HideOutMachineId))
                xmlObliqueSlotParam.SetAttribute("HideOutMachineId", obliqueSlotParam.HideOutMachineId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.HideInnerMachineId))
                xmlObliqueSlotParam.SetAttribute("HideInnerMachineId", obliqueSlotParam.HideInnerMachineId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.HideInner2MachineId))
                xmlObliqueSlotParam.SetAttribute("HideInner2MachineId", obliqueSlotParam.HideInner2MachineId);
            if (!string.IsNullOrEmpty(obliqueSlotParam.ParentMachineId))
                xmlObliqueSlotParam.SetAttribute("ParentMachineId", obliqueSlotParam.ParentMachineId);

            // The tool numbers and pre-slot settings are written unconditionally after the
            // optional ids; attribute order has no effect on the child elements.
            xmlObliqueSlotParam.SetAttribute("ToolNo", obliqueSlotParam.ToolNo.ToString());
            xmlObliqueSlotParam.SetAttribute("ToolNoInner", obliqueSlotParam.ToolNoInner.ToString());
            xmlObliqueSlotParam.SetAttribute("ToolNoClearEdge", obliqueSlotParam.ToolNoClearEdge.ToString());
            xmlObliqueSlotParam.SetAttribute("PreSlotToolNo", obliqueSlotParam.PreSlotToolNo.ToString());
            xmlObliqueSlotParam.SetAttribute("ForwardOrBackwardMilling", obliqueSlotParam.ForwardOrBackwardMilling.ToString());
            xmlObliqueSlotParam.SetAttribute("NeedPreSlot", obliqueSlotParam.NeedPreSlot.ToString());
            xmlObliqueSlotParam.SetAttribute("PreSlotDepth", obliqueSlotParam.PreSlotDepth.ToString());

            // This list element is created and appended on every call, so the output always has a
            // MachineListForCreate child, empty when the list is null or empty.
            XmlElement xmlMachineList = xmlDoc.CreateElement("MachineListForCreate");

            // Here, unlike Holes, the null check lets a null list produce just the empty wrapper
            // element.
            if (obliqueSlotParam.MachineListForCreate != null
                && obliqueSlotParam.MachineListForCreate.Count > 0)
            {
                foreach (var item in obliqueSlotParam.MachineListForCreate)
                {
                    // All twelve ids of each machine entry are set as attributes on every pass,
                    // even empty ones, unlike the hinge-level ids, which are skipped when empty.
                    XmlElement xmlMachine = xmlDoc.CreateElement("MachineForCreate");
                    xmlMachine.SetAttribute("MachineId", item.MachineId);
                    xmlMachine.SetAttribute("NormalFormingMachineId", item.NormalFormingMachineId);
                    xmlMachine.SetAttribute("NormalMachineId", item.NormalMachineId);
                    xmlMachine.SetAttribute("HideOutMachineId", item.HideOutMachineId);
                    xmlMachine.SetAttribute("HideInner2MachineId", item.HideInner2MachineId);
                    xmlMachine.SetAttribute("HideInnerMachineId", item.HideInnerMachineId);
                    xmlMachine.SetAttribute("NormalInnerMachineId", item.NormalInnerMachineId);
                    xmlMachine.SetAttribute("NormalPreSlotMachineId", item.NormalPreSlotMachineId);
                    xmlMachine.SetAttribute("ParentMachineId", item.ParentMachineId);
                    xmlMachine.SetAttribute("BaseMachineId", item.BaseMachineId);
                    xmlMachine.SetAttribute("SpecialSlotClearEdgeId", item.SpecialSlotClearEdgeId);
                    xmlMachine.SetAttribute("SpecialSlotId", item.SpecialSlotId);

                    // A machine entry gets a nested HoleListMachineId wrapper only when it has
                    // sub-ids, with one HoleSubMachineId child per id, in list order.
                    if (item.HoleSubMachineId != null
                        && item.HoleSubMachineId.Count > 0)
                    {
                        XmlElement xmlHoleListMachine = xmlDoc.CreateElement("HoleListMachineId");
                        foreach (var itemHoleSubMachineId in item.HoleSubMachineId)
                        {
                            XmlElement xmlHoleSubMachineId = xmlDoc.CreateElement("HoleSubMachineId");
                            xmlHoleSubMachineId.SetAttribute("MachineId", itemHoleSubMachineId);
                            xmlHoleListMachine.AppendChild(xmlHoleSubMachineId);
                        }
                        xmlMachine.AppendChild(xmlHoleListMachine);
                    }
                    xmlMachineList.AppendChild(xmlMachine);
                }
            }

            // The hinge-level sub-id list uses the wrapper name HoleSubMachineIds, which differs
            // from the per-machine HoleListMachineId, though both hold HoleSubMachineId children
            // with a MachineId attribute.
            if (obliqueSlotParam.HoleSubMachineId != null
                && obliqueSlotParam.HoleSubMachineId.Count > 0)
            {
                XmlElement xmlHoleList = xmlDoc.CreateElement("HoleSubMachineIds");
                foreach (var itemHoleSubMachineId in obliqueSlotParam.HoleSubMachineId)
                {
                    XmlElement xmlHoleSubMachineId = xmlDoc.CreateElement("HoleSubMachineId");
                    xmlHoleSubMachineId.SetAttribute("MachineId", itemHoleSubMachineId);
                    xmlHoleList.AppendChild(xmlHoleSubMachineId);
                }
                // This is appended right after the holes, so when present it comes before the
                // position lists.
                xmlObliqueSlotParam.AppendChild(xmlHoleList);
            }

            // CustomerPosCoors is enumerated with no null check, so it must not be null; an empty
            // collection still produces an empty CustomerPosCoors element.
            XmlElement xmlCustomerPosCoors = xmlDoc.CreateElement("CustomerPosCoors");
            foreach (var item in obliqueSlotParam.CustomerPosCoors)
            {
                XmlElement xmlPosCoor = xmlDoc.CreateElement("PositionCoor");
                // Each position records its Index next to its value, so the entries carry their
                // own indexes and do not rely on their order within the element.
                xmlPosCoor.SetAttribute("Index", item.Index.ToString());
                xmlPosCoor.SetAttribute("Position", item.Position.ToString());
                xmlCustomerPosCoors.AppendChild(xmlPosCoor);
            }

            // The down list uses its own element names and a PositionDown attribute, and
            // CustomerDownPosCoors must also be non-null.
            XmlElement xmlCustomerPosCoorDown = xmlDoc.CreateElement("CustomerPosDownCoors");
            foreach (var item in obliqueSlotParam.CustomerDownPosCoors)
            {
                XmlElement xmlPosCoorDown = xmlDoc.CreateElement("PositionCoorDown");
                xmlPosCoorDown.SetAttribute("Index", item.Index.ToString());
                xmlPosCoorDown.SetAttribute("PositionDown", item.PositionDown.ToString());
                xmlCustomerPosCoorDown.AppendChild(xmlPosCoorDown);
            }

            // Child order in the output is holes first, then the hole sub-step ids when present,
            // the up positions, the down positions, and finally the machine list.
            xmlObliqueSlotParam.AppendChild(xmlCustomerPosCoors);
            xmlObliqueSlotParam.AppendChild(xmlCustomerPosCoorDown);
            xmlObliqueSlotParam.AppendChild(xmlMachineList);
            // The returned element is still unattached; the caller decides where in the document
            // it goes.
            return xmlObliqueSlotParam;
        }
    }
}
