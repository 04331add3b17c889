/*
 * Converts machining parameters for waist dowels, door straighteners, door key holes and door
 * gemel strips between parameter objects and XmlElements. The readers take a node and fill a newly
 * constructed parameter object. Optional attributes go through TryParse or a HasAttribute guard,
 * and required ones go through Parse, which throws. Each writer builds an element in the caller's
 * XmlDocument using each value's ToString, so the reader can parse it back. Face fields are
 * normalised against the parsed Direction through CheckArrowFace. Machine identifiers are restored
 * only when needMachineId is true.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 根据XmlElement对象获取腰眼销参数
        /// </summary>
        /// <param name="nodeWindowBlind"></param>
        /// <returns></returns>
        public static netModel.netHole.CreatingEditingParam.CWaistDowelParam GetWaistDowelParamFromXmlElement(XmlNode nodeWindowBlind, bool needMachineId)
        {
            // The as-cast gives null both for a null argument and for a node that is not an
            // element, such as a text or comment node; the early return below covers both cases.
            XmlElement xmlElement = nodeWindowBlind as XmlElement;
            netModel.netHole.CreatingEditingParam.CWaistDowelParam waistDowelParam = new netModel.netHole.CreatingEditingParam.CWaistDowelParam();
            // With no element the caller gets a parameter object carrying only its constructor
            // defaults, and no exception is thrown.
            if (xmlElement == null)
            {
                return waistDowelParam;
            }
            // When needMachineId is false, both ids keep their constructor values even if the XML
            // carries them.
            if (needMachineId)
            {
                // The HasAttribute guard keeps the constructor value when the attribute is absent;
                // GetAttribute alone would return an empty string and overwrite it.
                if (xmlElement.HasAttribute("MachineId"))
                {
                    waistDowelParam.MachineId = xmlElement.GetAttribute("MachineId");
                }
                if (xmlElement.HasAttribute("ParentMachineId"))
                {
                    waistDowelParam.ParentMachineId = xmlElement.GetAttribute("ParentMachineId");
                }
            }

            //是否生成单个母榫
            bool isCreateSingleMale;
            // GetAttribute returns an empty string for a missing attribute, and bool.TryParse
            // fails on it, so a missing or malformed flag leaves the property at its default.
            // bool.TryParse accepts "True" or "False" in any letter case, which matches what
            // bool.ToString writes.
            if (bool.TryParse(xmlElement.GetAttribute("IsCreateSingleMale"), out isCreateSingleMale))
            {
                waistDowelParam.IsCreateSingleMale = isCreateSingleMale;
            }

            //是否生成母榫
            bool isEnableForMale;
            if (bool.TryParse(xmlElement.GetAttribute("IsEnableForMale"), out isEnableForMale))
            {
                waistDowelParam.IsEnableForMale = isEnableForMale;
            }

            //是否生成公榫
            bool isEnableForFemale;
            if (bool.TryParse(xmlElement.GetAttribute("IsEnableForFemale"), out isEnableForFemale))
            {
                waistDowelParam.IsEnableForFemale = isEnableForFemale;
            }

            //是否加工
            bool isProcess;
            if (bool.TryParse(xmlElement.GetAttribute("IsProcess"), out isProcess))
            {
                waistDowelParam.IsProcess = isProcess;
            }

            //Z方向基准面
            netToolLib.OperatePlaneFlags zDirDatumFace;
            // Enum.TryParse accepts a member name, a comma-separated list of names, or a numeric
            // string. On failure the out variable is set to the enum's zero value, and because the
            // assignment sits inside the if, the property stays untouched.
            if (System.Enum.TryParse(xmlElement.GetAttribute("ZDirDatumFace"), out zDirDatumFace))
            {
                waistDowelParam.ZDirDatumFace = zDirDatumFace;
            }

            //生成面
            netToolLib.OperatePlaneFlags curFace;
            if (System.Enum.TryParse(xmlElement.GetAttribute("CurFace"), out curFace))
            {
                waistDowelParam.CurFace = curFace;
            }

            //推进方向
            netToolLib.OperatePlaneFlags direction;
            // Direction is also kept in a local, because it is passed to CheckArrowFace below
            // whether or not this parse succeeded.
            if (System.Enum.TryParse(xmlElement.GetAttribute("Direction"), out direction))
            {
                waistDowelParam.Direction = direction;
            }

            //斜面基准面
            netToolLib.OperatePlaneFlags obliquePlaneFace;
            if (System.Enum.TryParse(xmlElement.GetAttribute("ObliquePlaneFace"), out obliquePlaneFace))
            {
                waistDowelParam.ObliquePlaneFace = obliquePlaneFace;
            }

            //指向方向
            netToolLib.OperatePlaneFlags arrowFace;
            if (System.Enum.TryParse(xmlElement.GetAttribute("ArrowFace"), out arrowFace))
            {
                waistDowelParam.ArrowFace = arrowFace;
            }
            // ArrowFace is reassigned here no matter what the parse above did, so the parsed value
            // survives only if CheckArrowFace returns it. If either ArrowFace or Direction failed
            // to parse, the local passed in is the enum's zero value, not the property's earlier
            // value.
            waistDowelParam.ArrowFace = CheckArrowFace(direction, arrowFace);

            // SelectSingleNode with a bare name finds the first direct child element of that name.
            // Without a MaleTenonParam child, the whole male block keeps its constructed values.
            XmlElement tempNode = xmlElement.SelectSingleNode("MaleTenonParam") as XmlElement;
            if (tempNode != null)
            {
                //母方X坐标距上偏移量
                double distanceXUp;
                // All numeric male fields follow one rule: if the attribute is missing or does not
                // parse, the nested value stays unchanged. double.TryParse uses the current
                // culture, so the decimal separator in the XML must match the reading culture,
                // just as ToString does when writing.
                if (double.TryParse(tempNode.GetAttribute("DistanceXUp"), out distanceXUp))
                {
                    waistDowelParam.MaleTenonParam.DistanceXUp = distanceXUp;
                }

                //母方X坐标距下偏移量
                double distanceXDown;
                if (double.TryParse(tempNode.GetAttribute("DistanceXDown"), out distanceXDown))
                {
                    waistDowelParam.MaleTenonParam.DistanceXDown = distanceXDown;
                }

                //母子公母榫生成方式
                int createType;
                // CreateType, Amount and MachiningDirection are integers, so a decimal string such
                // as "2.0" fails int.TryParse and leaves the value unchanged.
                if (int.TryParse(tempNode.GetAttribute("CreateType"), out createType))
                {
                    waistDowelParam.MaleTenonParam.CreateType = createType;
                }

                //两孔间距
                double spaceBetweenHole;
                if (double.TryParse(tempNode.GetAttribute("SpaceBetweenHole"), out spaceBetweenHole))
                {
                    waistDowelParam.MaleTenonParam.SpaceBetweenHole = spaceBetweenHole;
                }

                //孔数
                int amount;
                if (int.TryParse(tempNode.GetAttribute("Amount"), out amount))
                {
                    waistDowelParam.MaleTenonParam.Amount = amount;
                }

                //榫槽深
                double depth;
                if (double.TryParse(tempNode.GetAttribute("Depth"), out depth))
                {
                    waistDowelParam.MaleTenonParam.Depth = depth;
                }

                //榫槽长
                double length;
                if (double.TryParse(tempNode.GetAttribute("Length"), out length))
                {
                    waistDowelParam.MaleTenonParam.Length = length;
                }

                //榫槽宽
                double width;
                if (double.TryParse(tempNode.GetAttribute("Width"), out width))
                {
                    waistDowelParam.MaleTenonParam.Width = width;
                }

                //边到下料板中心线的距离
                double sideToDownPanel;
                if (double.TryParse(tempNode.GetAttribute("SideToDownPanel"), out sideToDownPanel))
                {
                    waistDowelParam.MaleTenonParam.SideToDownPanel = sideToDownPanel;
                }

                //旋转角度
                double rotateAngle;
                if (double.TryParse(tempNode.GetAttribute("RotateAngle"), out rotateAngle))
                {
                    waistDowelParam.MaleTenonParam.RotateAngle = rotateAngle;
                }

                //铣刀编号
                waistDowelParam.MaleTenonParam.ToolNo = tempNode.GetAttribute("ToolNo");

                //半径
                double radius;
                // ToolNo, set just above, has no guard, so a missing ToolNo attribute makes it an
                // empty string rather than keeping its default.
                if (double.TryParse(tempNode.GetAttribute("Radius"), out radius))
                {
                    waistDowelParam.MaleTenonParam.Radius = radius;
                }

                //进给速度
                double feedSpeed;
                if (double.TryParse(tempNode.GetAttribute("FeedSpeed"), out feedSpeed))
                {
                    waistDowelParam.MaleTenonParam.FeedSpeed = feedSpeed;
                }

                //加工速度
                double machiningSpeed;
                if (double.TryParse(tempNode.GetAttribute("MachiningSpeed"), out machiningSpeed))
                {
                    waistDowelParam.MaleTenonParam.MachiningSpeed = machiningSpeed;
                }

                //加工方向
                int machiningDirection;
                if (int.TryParse(tempNode.GetAttribute("MachiningDirection"), out machiningDirection))
                {
                    waistDowelParam.MaleTenonParam.MachiningDirection = machiningDirection;
                }

                //自定义坐标
                waistDowelParam.MaleTenonParam.CustomerUpPosCoors.Clear();
                // The up list was cleared before this lookup, so afterwards it holds exactly the
                // XML's entries. Without a CustomerUpPosCoors child it ends up empty and keeps no
                // constructor entries.
                XmlElement posCoorsNode = tempNode.SelectSingleNode("CustomerUpPosCoors") as XmlElement;
                if (posCoorsNode != null)
                {
                    var posList = posCoorsNode.SelectNodes("PositionCoor");
                    // The foreach casts each node to XmlElement; SelectNodes with a plain element
                    // name yields only elements, so the cast holds.
                    foreach (XmlElement xe in posList)
                    {
                        // Unlike the scalar fields, Index and Position use int.Parse and
                        // double.Parse, so a missing or malformed value throws FormatException and
                        // ends the whole read. Example: <PositionCoor Index="1" Position="350.5"/>
                        // adds an entry with Index 1 and Position 350.5.
                        var posInfo = new BaseCustomerPositionInfo { Index = int.Parse(xe.GetAttribute("Index")), Position = double.Parse(xe.GetAttribute("Position")) };
                        waistDowelParam.MaleTenonParam.CustomerUpPosCoors.Add(posInfo);
                    }
                }

                // The down list is cleared unconditionally too, so an absent container also leaves
                // it empty.
                waistDowelParam.MaleTenonParam.CustomerDownPosCoors.Clear();
                // Down coordinates sit under CustomerPosDownCoors, with PositionCoorDown children,
                // instead of the up container's naming. These names must stay identical to the
                // ones the writers emit, or the list silently reads as empty.
                posCoorsNode = tempNode.SelectSingleNode("CustomerPosDownCoors") as XmlElement;
                if (posCoorsNode != null)
                {
                    var posList = posCoorsNode.SelectNodes("PositionCoorDown");
                    foreach (XmlElement xe in posList)
                    {
                        // Only Index and PositionDown are filled here; Position on a down entry
                        // keeps its default. A missing PositionDown throws, as in the up list.
                        var posInfo = new BaseCustomerPositionInfo { Index = int.Parse(xe.GetAttribute("Index")), PositionDown = double.Parse(xe.GetAttribute("PositionDown")) };
                        waistDowelParam.MaleTenonParam.CustomerDownPosCoors.Add(posInfo);
                    }
                }
            }
            // The female block repeats the male rules field for field against FemaleTenonParam.
            // Its only extra is the optional oblique-slot tool number.
            tempNode = xmlElement.SelectSingleNode("FemaleTenonParam") as XmlElement;
            if (tempNode != null)
            {
                //母方X坐标距上偏移量
                double distanceXUp;
                // Like the male block, a missing or unparsable attribute here leaves the female
                // value unchanged.
                if (double.TryParse(tempNode.GetAttribute("DistanceXUp"), out distanceXUp))
                {
                    waistDowelParam.FemaleTenonParam.DistanceXUp = distanceXUp;
                }

                //母方X坐标距下偏移量
                double distanceXDown;
                if (double.TryParse(tempNode.GetAttribute("DistanceXDown"), out distanceXDown))
                {
                    waistDowelParam.FemaleTenonParam.DistanceXDown = distanceXDown;
                }

                //母子公母榫生成方式
                int createType;
                if (int.TryParse(tempNode.GetAttribute("CreateType"), out createType))
                {
                    waistDowelParam.FemaleTenonParam.CreateType = createType;
                }

                //两孔间距
                double spaceBetweenHole;
                if (double.TryParse(tempNode.GetAttribute("SpaceBetweenHole"), out spaceBetweenHole))
                {
                    waistDowelParam.FemaleTenonParam.SpaceBetweenHole = spaceBetweenHole;
                }

                //孔数
                int amount;
                // As with the male block, a fractional hole count such as "3.5" fails
                // int.TryParse, so Amount keeps its default.
                if (int.TryParse(tempNode.GetAttribute("Amount"), out amount))
                {
                    waistDowelParam.FemaleTenonParam.Amount = amount;
                }

                //榫槽深
                double depth;
                if (double.TryParse(tempNode.GetAttribute("Depth"), out depth))
                {
                    waistDowelParam.FemaleTenonParam.Depth = depth;
                }

                //榫槽长
                double length;
                if (double.TryParse(tempNode.GetAttribute("Length"), out length))
                {
                    waistDowelParam.FemaleTenonParam.Length = length;
                }

                //榫槽宽
                double width;
                if (double.TryParse(tempNode.GetAttribute("Width"), out width))
                {
                    waistDowelParam.FemaleTenonParam.Width = width;
                }

                //边到下料板中心线的距离
                double sideToDownPanel;
                if (double.TryParse(tempNode.GetAttribute("SideToDownPanel"), out sideToDownPanel))
                {
                    waistDowelParam.FemaleTenonParam.SideToDownPanel = sideToDownPanel;
                }

                //旋转角度
                double rotateAngle;
                if (double.TryParse(tempNode.GetAttribute("RotateAngle"), out rotateAngle))
                {
                    waistDowelParam.FemaleTenonParam.RotateAngle = rotateAngle;
                }

                //铣刀编号
                waistDowelParam.FemaleTenonParam.ToolNo = tempNode.GetAttribute("ToolNo");

                //斜槽铣刀编号
                if (tempNode.HasAttribute("ToolNoObliqueSlot"))
                    waistDowelParam.FemaleTenonParam.ToolNoObliqueSlot = tempNode.GetAttribute("ToolNoObliqueSlot");

                //半径
                double radius;
                // ToolNoObliqueSlot, just above, is guarded by HasAttribute, unlike ToolNo, so
                // when it is absent it keeps its default instead of becoming an empty string.
                if (double.TryParse(tempNode.GetAttribute("Radius"), out radius))
                {
                    waistDowelParam.FemaleTenonParam.Radius = radius;
                }

                //进给速度
                double feedSpeed;
                if (double.TryParse(tempNode.GetAttribute("FeedSpeed"), out feedSpeed))
                {
                    waistDowelParam.FemaleTenonParam.FeedSpeed = feedSpeed;
                }

                //加工速度
                double machiningSpeed;
                if (double.TryParse(tempNode.GetAttribute("MachiningSpeed"), out machiningSpeed))
                {
                    waistDowelParam.FemaleTenonParam.MachiningSpeed = machiningSpeed;
                }

                //加工方向
                int machiningDirection;
                if (int.TryParse(tempNode.GetAttribute("MachiningDirection"), out machiningDirection))
                {
                    waistDowelParam.FemaleTenonParam.MachiningDirection = machiningDirection;
                }

                //自定义坐标
                waistDowelParam.FemaleTenonParam.CustomerUpPosCoors.Clear();
                // The female up list was cleared first as well, so the element's PositionCoor
                // children fully replace any existing entries.
                XmlElement posCoorsNode = tempNode.SelectSingleNode("CustomerUpPosCoors") as XmlElement;
                if (posCoorsNode != null)
                {
                    var posList = posCoorsNode.SelectNodes("PositionCoor");
                    foreach (XmlElement xe in posList)
                    {
                        // The strict Parse calls mean that one malformed female coordinate throws
                        // and ends the whole method, discarding everything read so far.
                        var posInfo = new BaseCustomerPositionInfo { Index = int.Parse(xe.GetAttribute("Index")), Position = double.Parse(xe.GetAttribute("Position")) };
                        waistDowelParam.FemaleTenonParam.CustomerUpPosCoors.Add(posInfo);
                    }
                }

                waistDowelParam.FemaleTenonParam.CustomerDownPosCoors.Clear();
                // Female down coordinates use the same CustomerPosDownCoors and PositionCoorDown
                // names as the male block.
                posCoorsNode = tempNode.SelectSingleNode("CustomerPosDownCoors") as XmlElement;
                if (posCoorsNode != null)
                {
                    var posList = posCoorsNode.SelectNodes("PositionCoorDown");
                    foreach (XmlElement xe in posList)
                    {
                        var posInfo = new BaseCustomerPositionInfo { Index = int.Parse(xe.GetAttribute("Index")), PositionDown = double.Parse(xe.GetAttribute("PositionDown")) };
                        waistDowelParam.FemaleTenonParam.CustomerDownPosCoors.Add(posInfo);
                    }
                }
            }

            // The result mixes XML values with constructor defaults for anything missing, and
            // machine ids appear only when needMachineId was true.
            return waistDowelParam;
        }

        /// <summary>
        ///     生成门扇板拉直器参数的XmlElement
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="doorStraightenerParam"></param>
        /// <returns></returns>
        public static XmlElement GetDoorStraightenerParamXmlElementFromParam(XmlDocument xmlDoc, CDoorStraightenerParam doorStraightenerParam)
        {
            // Every value is written with ToString: bools as "True" or "False", enums as member
            // names, and numbers in the current culture. GetDoorStraightenerParamFromXmlElement
            // reads these same attribute names back.
            XmlElement doorStraightenerElement = xmlDoc.CreateElement("DoorStraightenerParam");
            doorStraightenerElement.SetAttribute("CurFace", doorStraightenerParam.CurFace.ToString());
            doorStraightenerElement.SetAttribute("ArrowFace", doorStraightenerParam.ArrowFace.ToString());
            doorStraightenerElement.SetAttribute("Direction", doorStraightenerParam.Direction.ToString());
            doorStraightenerElement.SetAttribute("IsProcess", doorStraightenerParam.IsProcess.ToString());
            doorStraightenerElement.SetAttribute("IsThroughStraitenerActive", doorStraightenerParam.IsThroughStraitenerActive.ToString());
            // The attribute name ThroughStraitenerHeadFace differs from the property name
            // ThroughStraiteneHeadFace; the reader uses the attribute spelling shown here.
            doorStraightenerElement.SetAttribute("ThroughStraitenerHeadFace", doorStraightenerParam.ThroughStraiteneHeadFace.ToString());
            doorStraightenerElement.SetAttribute("HeadFaceMillingRadius", doorStraightenerParam.HeadFaceMillingRadius.ToString());
            doorStraightenerElement.SetAttribute("HeadFaceMillingDepth", doorStraightenerParam.HeadFaceMillingDepth.ToString());
            doorStraightenerElement.SetAttribute("HeadFaceMillingSpeed", doorStraightenerParam.HeadFaceMillingSpeed.ToString());
            doorStraightenerElement.SetAttribute("IsRemoveDustAfterProcessed", doorStraightenerParam.IsRemoveDustAfterProcessed.ToString()); //加工后去除废料

            // StraightenerType and the hole geometry attributes written here are required by the
            // reader, which uses Parse on them, so dropping any of them makes reading throw.
            doorStraightenerElement.SetAttribute("StraightenerType", doorStraightenerParam.StraightenerType.ToString()); //拉直器类型
            doorStraightenerElement.SetAttribute("UpDistance", doorStraightenerParam.UpDistance.ToString());
            doorStraightenerElement.SetAttribute("DownDistance", doorStraightenerParam.DownDistance.ToString());
            doorStraightenerElement.SetAttribute("SpaceBetweenHole", doorStraightenerParam.SpaceBetweenHole.ToString());
            doorStraightenerElement.SetAttribute("StraitenerHoleDiameter", doorStraightenerParam.StraitenerHoleDiameter.ToString());
            doorStraightenerElement.SetAttribute("StraitenerHoleDistance", doorStraightenerParam.StraitenerHoleDistance.ToString());
            doorStraightenerElement.SetAttribute("StraitenerHolesAmount", doorStraightenerParam.StraitenerHolesAmount.ToString());
            doorStraightenerElement.SetAttribute("StraitenerHolesDepth", doorStraightenerParam.StraitenerHolesDepth.ToString());
            doorStraightenerElement.SetAttribute("SymmetrayHole", doorStraightenerParam.SymmetrayHole.ToString());
            doorStraightenerElement.SetAttribute("Width", doorStraightenerParam.Width.ToString());
            doorStraightenerElement.SetAttribute("Depth", doorStraightenerParam.Depth.ToString());
            doorStraightenerElement.SetAttribute("DistanceY", doorStraightenerParam.DistanceY.ToString());
            doorStraightenerElement.SetAttribute("IsPreInnerSlotActive", doorStraightenerParam.IsPreInnerSlotActive.ToString());
            doorStraightenerElement.SetAttribute("PreInnerSlotDepth", doorStraightenerParam.PreInnerSlotDepth.ToString());
            doorStraightenerElement.SetAttribute("ToolNo", doorStraightenerParam.ToolNo.ToString());
            doorStraightenerElement.SetAttribute("HoleToolNo", doorStraightenerParam.HoleToolNo.ToString());
            doorStraightenerElement.SetAttribute("PreInnerSlotToolNo", doorStraightenerParam.PreInnerSlotToolNo.ToString());
            // The three machine ids are always written, but the reader restores them only when
            // needMachineId is true.
            doorStraightenerElement.SetAttribute("MachineId", doorStraightenerParam.MachineId);
            doorStraightenerElement.SetAttribute("SlotMachineId", doorStraightenerParam.SlotMachineId);
            doorStraightenerElement.SetAttribute("SlotInnerMachineId", doorStraightenerParam.SlotInnerMachineId);

            // The craft settings go into a SpecialCraftParam child element rather than onto the
            // main element. The reader looks for that child by name and reads each of its
            // attributes only when present.
            XmlElement specialCraftParam = xmlDoc.CreateElement("SpecialCraftParam");
            specialCraftParam.SetAttribute("ProcessingMethod", doorStraightenerParam.ProcessingMethod.ToString()); //工艺加工方式，0：无工艺；1：去皮机去皮
            specialCraftParam.SetAttribute("BrokenSkinThickness", doorStraightenerParam.BrokenSkinThickness.ToString()); //去皮厚度
            specialCraftParam.SetAttribute("BrokenSkinSpeed", doorStraightenerParam.BrokenSkinSpeed.ToString()); //去皮速度
            specialCraftParam.SetAttribute("MachiningSpeed", doorStraightenerParam.MachiningSpeed.ToString()); //加工速度
            //槽加工
            specialCraftParam.SetAttribute("SingleSideStraighterSlotFeedMethod", doorStraightenerParam.SingleSideStraighterSlotFeedMethod.ToString());
            specialCraftParam.SetAttribute("SingleSideStraighterSlotExitMethod", doorStraightenerParam.SingleSideStraighterSlotExitMethod.ToString());
            doorStraightenerElement.AppendChild(specialCraftParam);

            //xml里面加入所有钻孔机ID
            if (doorStraightenerParam.HoleMachineIds != null && doorStraightenerParam.HoleMachineIds.Count > 0)
            {
                // Each hole machine id becomes its own HoleMachine child. A null or empty list
                // writes no children.
                foreach (var item in doorStraightenerParam.HoleMachineIds)
                {
                    var holeMachine = xmlDoc.CreateElement("HoleMachine");
                    // The attribute is spelled MachingId, and the reader looks up the same
                    // spelling, so both sides must change together.
                    holeMachine.SetAttribute("MachingId", item);
                    doorStraightenerElement.AppendChild(holeMachine);
                }
            }
            // The element is created by xmlDoc but not appended anywhere; the caller must insert
            // it into the tree.
            return doorStraightenerElement;
        }

        /// <summary>
        /// 根据XmlElement对象获取拉直器参数
        /// </summary>
        /// <param name="nodeDoorStraightener"></param>
        /// <returns></returns>
        public static CDoorStraightenerParam GetDoorStraightenerParamFromXmlElement(XmlNode nodeDoorStraightener, bool needMachineId)
        {
            // There is no null check here: the node must be an XmlElement, or the first
            // GetAttribute call throws NullReferenceException.
            XmlElement xmlElement = nodeDoorStraightener as XmlElement;
            var doorStraightenerParam = new CDoorStraightenerParam();
            netToolLib.OperatePlaneFlags direction;
            // Direction is parsed first because both CheckArrowFace calls below depend on it.
            if (System.Enum.TryParse(xmlElement.GetAttribute("Direction"), out direction))
                doorStraightenerParam.Direction = direction;

            netToolLib.OperatePlaneFlags arrowFace;
            if (System.Enum.TryParse(xmlElement.GetAttribute("ArrowFace"), out arrowFace))
                doorStraightenerParam.ArrowFace = arrowFace;
            // As in the waist dowel reader, ArrowFace is always replaced by CheckArrowFace's
            // result. The parsed value only matters through that call.
            doorStraightenerParam.ArrowFace = CheckArrowFace(direction, arrowFace);

            netToolLib.OperatePlaneFlags curFace;
            if (System.Enum.TryParse(xmlElement.GetAttribute("CurFace"), out curFace))
                doorStraightenerParam.CurFace = curFace;
            // A missing IsProcess attribute keeps the default. A present but malformed value makes
            // TryParse write false straight into the field; for example, IsProcess="yes" yields
            // false.
            if (xmlElement.HasAttribute("IsProcess"))
                bool.TryParse(xmlElement.GetAttribute("IsProcess"), out doorStraightenerParam.IsProcess);
            // DistanceY, Width and Depth are required. A missing attribute gives an empty string,
            // which double.Parse rejects with FormatException.
            doorStraightenerParam.DistanceY = double.Parse(xmlElement.GetAttribute("DistanceY"));
            doorStraightenerParam.Width = double.Parse(xmlElement.GetAttribute("Width"));
            doorStraightenerParam.Depth = double.Parse(xmlElement.GetAttribute("Depth"));

            // SelectSingleNode returns an XmlNode, so NodeType is checked before the cast to
            // XmlElement.
            var specialCraftParamNode = xmlElement.SelectSingleNode("SpecialCraftParam");
            if (specialCraftParamNode != null && specialCraftParamNode.NodeType == XmlNodeType.Element)
            {
                XmlElement specialCraftElement = (XmlElement)specialCraftParamNode;
                // Each craft attribute is optional, but a present value that fails Parse throws.
                // For example, ProcessingMethod="1.0" fails int.Parse.
                if (specialCraftElement.HasAttribute("ProcessingMethod"))
                    doorStraightenerParam.ProcessingMethod = int.Parse(specialCraftElement.GetAttribute("ProcessingMethod"));
                if (specialCraftElement.HasAttribute("BrokenSkinThickness"))
                    doorStraightenerParam.BrokenSkinThickness = double.Parse(specialCraftElement.GetAttribute("BrokenSkinThickness"));
                if (specialCraftElement.HasAttribute("BrokenSkinSpeed"))
                    doorStraightenerParam.BrokenSkinSpeed = double.Parse(specialCraftElement.GetAttribute("BrokenSkinSpeed"));
                if (specialCraftElement.HasAttribute("MachiningSpeed"))
                    doorStraightenerParam.MachiningSpeed = double.Parse(specialCraftElement.GetAttribute("MachiningSpeed"));
                if (specialCraftElement.HasAttribute("SingleSideStraighterSlotFeedMethod"))
                    doorStraightenerParam.SingleSideStraighterSlotFeedMethod = int.Parse(specialCraftElement.GetAttribute("SingleSideStraighterSlotFeedMethod"));
                if (specialCraftElement.HasAttribute("SingleSideStraighterSlotExitMethod"))
                    doorStraightenerParam.SingleSideStraighterSlotExitMethod = int.Parse(specialCraftElement.GetAttribute("SingleSideStraighterSlotExitMethod"));
            }

            netToolLib.OperatePlaneFlags throughStraitenerHeadFace;
            if (System.Enum.TryParse(xmlElement.GetAttribute("ThroughStraitenerHeadFace"), out throughStraitenerHeadFace))
                doorStraightenerParam.ThroughStraiteneHeadFace = throughStraitenerHeadFace;
            // The through-straightener head face is normalised against Direction the same way as
            // ArrowFace, overwriting what the parse above stored.
            doorStraightenerParam.ThroughStraiteneHeadFace = CheckArrowFace(direction, throughStraitenerHeadFace);

            bool isThroughStraitenerActive;
            if (bool.TryParse(xmlElement.GetAttribute("IsThroughStraitenerActive"), out isThroughStraitenerActive))
                doorStraightenerParam.IsThroughStraitenerActive = isThroughStraitenerActive;
            // One reading variable serves all three head-face values. Each assignment runs only on
            // a successful parse, so a failed parse leaves that property unchanged, not set to 0.
            double reading;
            if (double.TryParse(xmlElement.GetAttribute("HeadFaceMillingRadius"), out reading))
                doorStraightenerParam.HeadFaceMillingRadius = reading;
            if (double.TryParse(xmlElement.GetAttribute("HeadFaceMillingDepth"), out reading))
                doorStraightenerParam.HeadFaceMillingDepth = reading;
            if (double.TryParse(xmlElement.GetAttribute("HeadFaceMillingSpeed"), out reading))
                doorStraightenerParam.HeadFaceMillingSpeed = reading;

            // These tool numbers are copied directly, so a missing attribute becomes an empty
            // string.
            doorStraightenerParam.ToolNo = xmlElement.GetAttribute("ToolNo");
            doorStraightenerParam.HoleToolNo = xmlElement.GetAttribute("HoleToolNo");
            doorStraightenerParam.PreInnerSlotToolNo = xmlElement.GetAttribute("PreInnerSlotToolNo");
            // StraightenerType through SymmetrayHole are required and strictly parsed; any missing
            // or malformed value throws. For example, StraitenerHolesAmount="2.5" fails int.Parse.
            doorStraightenerParam.StraightenerType = int.Parse(xmlElement.GetAttribute("StraightenerType"));
            doorStraightenerParam.UpDistance = double.Parse(xmlElement.GetAttribute("UpDistance"));
            doorStraightenerParam.DownDistance = double.Parse(xmlElement.GetAttribute("DownDistance"));
            doorStraightenerParam.SpaceBetweenHole = double.Parse(xmlElement.GetAttribute("SpaceBetweenHole"));
            doorStraightenerParam.StraitenerHoleDiameter = double.Parse(xmlElement.GetAttribute("StraitenerHoleDiameter"));
            doorStraightenerParam.StraitenerHoleDistance = double.Parse(xmlElement.GetAttribute("StraitenerHoleDistance"));
            doorStraightenerParam.StraitenerHolesAmount = int.Parse(xmlElement.GetAttribute("StraitenerHolesAmount"));
            doorStraightenerParam.StraitenerHolesDepth = double.Parse(xmlElement.GetAttribute("StraitenerHolesDepth"));
            doorStraightenerParam.SymmetrayHole = bool.Parse(xmlElement.GetAttribute("SymmetrayHole"));
            // These three are optional, but when present they are parsed strictly;
            // IsRemoveDustAfterProcessed="yes" throws rather than defaulting.
            if (xmlElement.HasAttribute("IsRemoveDustAfterProcessed"))
                doorStraightenerParam.IsRemoveDustAfterProcessed = bool.Parse(xmlElement.GetAttribute("IsRemoveDustAfterProcessed"));
            if (xmlElement.HasAttribute("IsPreInnerSlotActive"))
                doorStraightenerParam.IsPreInnerSlotActive = bool.Parse(xmlElement.GetAttribute("IsPreInnerSlotActive"));
            if (xmlElement.HasAttribute("PreInnerSlotDepth"))
                doorStraightenerParam.PreInnerSlotDepth = double.Parse(xmlElement.GetAttribute("PreInnerSlotDepth"));
            // Without needMachineId, all machine ids and HoleMachineIds keep their constructor
            // values.
            if (needMachineId)
            {
                if (xmlElement.HasAttribute("MachineId"))
                    doorStraightenerParam.MachineId = xmlElement.GetAttribute("MachineId");
                if (xmlElement.HasAttribute("SlotMachineId"))
                    doorStraightenerParam.SlotMachineId = xmlElement.GetAttribute("SlotMachineId");
                if (xmlElement.HasAttribute("SlotInnerMachineId"))
                    doorStraightenerParam.SlotInnerMachineId = xmlElement.GetAttribute("SlotInnerMachineId");

                //记录明细表钻孔机，只记录钻孔机ID，无实体
                List<string> holeMachineIds = new List<string>();
                // HoleMachineIds is replaced by a new list built from the HoleMachine children.
                // With no such children it becomes an empty list, not null.
                XmlNodeList holeMachineList = xmlElement.SelectNodes("HoleMachine");
                foreach (XmlNode xn in holeMachineList)
                {
                    // SelectNodes by element name returns only elements, so xe is non-null for
                    // each entry.
                    XmlElement xe = xn as XmlElement;
                    holeMachineIds.Add(xe.GetAttribute("MachingId"));
                }
                doorStraightenerParam.HoleMachineIds = holeMachineIds;
            }

            return doorStraightenerParam;
        }

        /// <summary>
        ///     生成门扇门锁孔参数的XmlElement
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="obliqueSlotParam"></param>
        /// <returns></returns>
        public static XmlElement GetDoorKeyHoleParamXmlElementFromParam(
            XmlDocument xmlDoc, CDoorKeyHoleParam obliqueSlotParam)
        {
            // Writes the door key hole element named DoorKeyHoleParam. Each value is written
            // through ToString, so GetDoorKeyHoleParamFromXmlElement can parse it back with the
            // same names.
            XmlElement obliqueSlotElement = xmlDoc.CreateElement("DoorKeyHoleParam");
            obliqueSlotElement.SetAttribute("CurFace", obliqueSlotParam.CurFace.ToString());
            obliqueSlotElement.SetAttribute("Direction", obliqueSlotParam.Direction.ToString());
            obliqueSlotElement.SetAttribute("ArrowFace", obliqueSlotParam.ArrowFace.ToString());
            obliqueSlotElement.SetAttribute("IsProcess", obliqueSlotParam.IsProcess.ToString());
            obliqueSlotElement.SetAttribute("DistanceX", obliqueSlotParam.DistanceX.ToString());
            obliqueSlotElement.SetAttribute("DistanceY", obliqueSlotParam.DistanceY.ToString());
            obliqueSlotElement.SetAttribute("Depth", obliqueSlotParam.Depth.ToString());
            obliqueSlotElement.SetAttribute("CircleGreatDiameter", obliqueSlotParam.CircleGreatDiameter.ToString());
            obliqueSlotElement.SetAttribute("CircleSmallDiameter", obliqueSlotParam.CircleSmallDiameter.ToString());
            obliqueSlotElement.SetAttribute("PlacementDirection", obliqueSlotParam.PlacementDirection.ToString());
            obliqueSlotElement.SetAttribute("DistanceBetweenCircles", obliqueSlotParam.DistanceBetweenCircles.ToString());
            obliqueSlotElement.SetAttribute("ToolNo", obliqueSlotParam.ToolNo.ToString());
            // Both machine ids are always written; the reader restores them only on request.
            obliqueSlotElement.SetAttribute("MachineId", obliqueSlotParam.MachineId);
            obliqueSlotElement.SetAttribute("MillingMachineId", obliqueSlotParam.MillingMachineId);

            // As with the other writers, the element is returned unattached.
            return obliqueSlotElement;
        }

        /// <summary>
        ///     根据XmlElement对象获取门扇门锁孔参数
        /// </summary>
        /// <param name="nodeObliqueSlot"></param>
        /// <returns></returns>
        public static CDoorKeyHoleParam GetDoorKeyHoleParamFromXmlElement(XmlNode nodeObliqueSlot, bool needMachineId)
        {
            // Here a null or non-element node returns a default object, unlike the straightener
            // reader.
            var element = nodeObliqueSlot as XmlElement;
            var obliqueSlotParam = new CDoorKeyHoleParam();
            // reading is reused for both circle diameters below.
            double reading = 0;

            if (element == null)
                return obliqueSlotParam;
            netToolLib.OperatePlaneFlags curface;
            if (System.Enum.TryParse(element.GetAttribute("CurFace"), out curface))
            {
                obliqueSlotParam.CurFace = curface;
            }

            netToolLib.OperatePlaneFlags direction;
            if (System.Enum.TryParse(element.GetAttribute("Direction"), out direction))
                obliqueSlotParam.Direction = direction;

            netToolLib.OperatePlaneFlags arrowFace;
            if (System.Enum.TryParse(element.GetAttribute("ArrowFace"), out arrowFace))
                obliqueSlotParam.ArrowFace = arrowFace;
            // Same IsProcess rule as the straightener: absent keeps the default, malformed writes
            // false.
            if (element.HasAttribute("IsProcess"))
                bool.TryParse(element.GetAttribute("IsProcess"), out obliqueSlotParam.IsProcess);
            // CheckArrowFace runs after both Direction and ArrowFace are parsed, so a failed parse
            // of either passes the enum's zero value in.
            obliqueSlotParam.ArrowFace = CheckArrowFace(direction, arrowFace);

            // DistanceX, DistanceY and Depth are required; a missing one throws FormatException.
            obliqueSlotParam.DistanceX = double.Parse(element.GetAttribute("DistanceX"));
            obliqueSlotParam.DistanceY = double.Parse(element.GetAttribute("DistanceY"));
            obliqueSlotParam.Depth = double.Parse(element.GetAttribute("Depth"));

            // The TryParse result is ignored, and on failure reading is set to 0. So a missing
            // CircleGreatDiameter sets the diameter to 0 rather than keeping the default; with
            // CircleGreatDiameter="35" it becomes 35.
            double.TryParse(element.GetAttribute("CircleGreatDiameter"), out reading);
            obliqueSlotParam.CircleGreatDiameter = reading;

            // The same rule applies to CircleSmallDiameter: an absent or malformed value becomes
            // 0, because reading is overwritten by the failed parse.
            double.TryParse(element.GetAttribute("CircleSmallDiameter"), out reading);
            obliqueSlotParam.CircleSmallDiameter = reading;

            // PlacementDirection and DistanceBetweenCircles are required and strictly parsed.
            obliqueSlotParam.PlacementDirection = int.Parse(element.GetAttribute("PlacementDirection"));
            obliqueSlotParam.DistanceBetweenCircles = double.Parse(element.GetAttribute("DistanceBetweenCircles"));
            // ToolNo is copied directly and becomes an empty string when absent.
            obliqueSlotParam.ToolNo = element.GetAttribute("ToolNo");
            // MachineId and MillingMachineId are set only when requested and present; otherwise
            // they keep their defaults.
            if (needMachineId)
            {
                if (element.HasAttribute("MachineId"))
                    obliqueSlotParam.MachineId = element.GetAttribute("MachineId");
                if (element.HasAttribute("MillingMachineId"))
                    obliqueSlotParam.MillingMachineId = element.GetAttribute("MillingMachineId");
            }
            return obliqueSlotParam;
        }

        /// <summary>
        ///     生成门扇板挂条参数的XmlElement
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="objParam"></param>
        /// <param name="parentGuIdCode">所属父GU</param>
        /// <returns></returns>
        public static XmlElement GetCDoorGemelParamXmlElementFromParam(XmlDocument xmlDoc, CDoorGemelParam objParam, string parentGuIdCode = "")
        {
            // Writes a DoorGemelParam element with its scalar attributes followed by three child
            // collections.
            XmlElement doorGemelParam = xmlDoc.CreateElement("DoorGemelParam");

            // Coordinates are written as absolute values, so an XCoor of -120 is stored as "120"
            // and the sign is not kept.
            doorGemelParam.SetAttribute("XCoor", Math.Abs(objParam.XCoor).ToString());
            doorGemelParam.SetAttribute("YCoor", Math.Abs(objParam.YCoor).ToString());
            doorGemelParam.SetAttribute("CreateType", objParam.CreateType.ToString());
            doorGemelParam.SetAttribute("Depth", objParam.Depth.ToString());
            doorGemelParam.SetAttribute("DepthScrew", objParam.DepthScrew.ToString());
            doorGemelParam.SetAttribute("Diameter", objParam.Diameter.ToString());
            doorGemelParam.SetAttribute("CurFace", objParam.CurFace.ToString());
            doorGemelParam.SetAttribute("ArrowFace", objParam.ArrowFace.ToString());
            doorGemelParam.SetAttribute("Direction", objParam.Direction.ToString());
            doorGemelParam.SetAttribute("IsProcess", objParam.IsProcess.ToString());
            doorGemelParam.SetAttribute("DistanceY", objParam.DistanceY.ToString());
            doorGemelParam.SetAttribute("SpaceBetweenHole", objParam.SpaceBetweenHole.ToString());
            doorGemelParam.SetAttribute("DistanceScrewX1", objParam.DistanceScrewX1.ToString());
            doorGemelParam.SetAttribute("DistanceScrewX2", objParam.DistanceScrewX2.ToString());
            doorGemelParam.SetAttribute("DistanceScrewY", objParam.DistanceScrewY.ToString());
            doorGemelParam.SetAttribute("DistanceXDown", objParam.DistanceXDown.ToString());
            doorGemelParam.SetAttribute("DistanceXUp", objParam.DistanceXUp.ToString());
            doorGemelParam.SetAttribute("HolesAmount", objParam.HolesAmount.ToString());
            doorGemelParam.SetAttribute("ScrewDiameter", objParam.ScrewDiameter.ToString());
            doorGemelParam.SetAttribute("ToolNo", objParam.ToolNo.ToString());
            doorGemelParam.SetAttribute("GuidedHoleToolNo", objParam.GuidedHoleToolNo.ToString());
            doorGemelParam.SetAttribute("CreateScrewHoles", objParam.CreateScrewHoles.ToString());
            doorGemelParam.SetAttribute("MachineId", objParam.MachineId);
            // The attribute name isDownPos starts with a lowercase letter, matching the property;
            // any reader must use that exact spelling.
            doorGemelParam.SetAttribute("isDownPos", objParam.isDownPos.ToString());

            // The three hole machine ids are written only when non-empty. A reader therefore finds
            // the attribute absent, not empty, when none was set.
            if (!string.IsNullOrEmpty(objParam.BigHoleMachineId))
            {
                doorGemelParam.SetAttribute("BigHoleMachineId", objParam.BigHoleMachineId);
            }
            if (!string.IsNullOrEmpty(objParam.SmallHole1MachineId))
            {
                doorGemelParam.SetAttribute("SmallHole1MachineId", objParam.SmallHole1MachineId);
            }
            if (!string.IsNullOrEmpty(objParam.SmallHole2MachineId))
            {
                doorGemelParam.SetAttribute("SmallHole2MachineId", objParam.SmallHole2MachineId);
            }

            // ParentGuIdCode is always written. With the default argument it is an empty
            // attribute.
            doorGemelParam.SetAttribute("ParentGuIdCode", parentGuIdCode.ToString());

            // Each container element is created even when its list is empty, so a reader always
            // finds the child and simply sees no entries.
            var posCoorsNode = xmlDoc.CreateElement("CustomerPosCoors");
            foreach (var posInfo in objParam.CustomerPosCoors)
            {
                var xmlChildNode = xmlDoc.CreateElement("PositionCoor");
                // Each up entry stores only Index and Position. For example, Index 2 and Position
                // 480 become <PositionCoor Index="2" Position="480"/>.
                xmlChildNode.SetAttribute("Index", posInfo.Index.ToString());
                xmlChildNode.SetAttribute("Position", posInfo.Position.ToString());
                posCoorsNode.AppendChild(xmlChildNode);
            }
            // The down container and entry names, CustomerPosDownCoors and PositionCoorDown with
            // PositionDown, match what the waist dowel reader looks up.
            var downPosCoorsNode = xmlDoc.CreateElement("CustomerPosDownCoors");
            foreach (var posInfo in objParam.CustomerDownPosCoors)
            {
                var xmlChildNode = xmlDoc.CreateElement("PositionCoorDown");
                xmlChildNode.SetAttribute("Index", posInfo.Index.ToString());
                xmlChildNode.SetAttribute("PositionDown", posInfo.PositionDown.ToString());
                downPosCoorsNode.AppendChild(xmlChildNode);
            }
            //背框长度锯集合
            var lengthSetBoxesNode = xmlDoc.CreateElement("LengthSetBoxs");
            // Each length set box writes LengthMax, LengthMin and Num as a LengthSetBox child of
            // LengthSetBoxs.
            foreach (var posInfo in objParam.LengthSetBox)
            {
                var xmlChildNode = xmlDoc.CreateElement("LengthSetBox");
                xmlChildNode.SetAttribute("LengthMax", posInfo.LengthMax.ToString());
                xmlChildNode.SetAttribute("LengthMin", posInfo.LengthMin.ToString());
                xmlChildNode.SetAttribute("Num", posInfo.Num.ToString());
                lengthSetBoxesNode.AppendChild(xmlChildNode);
            }
            // Children are appended in a fixed order: up coordinates, down coordinates, then
            // length set boxes. All three come after the attributes.
            doorGemelParam.AppendChild(posCoorsNode);
            doorGemelParam.AppendChild(downPosCoorsNode);
            doorGemelParam.AppendChild(lengthSetBoxesNode);
            // The element belongs to xmlDoc but is not attached; the caller must append it where
            // it belongs.
            return doorGemelParam;
        }
    }
}
