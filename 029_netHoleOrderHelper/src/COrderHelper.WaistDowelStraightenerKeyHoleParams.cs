/*
 * Converts door and panel machining parameter objects to and from XML elements through static
 * helpers on COrderHelper. The writers create an element on a given XmlDocument, store each
 * property as a string attribute, and add child elements for nested data such as special craft
 * settings, hole machine ids, custom position lists and length boxes. The readers take such an
 * element and fill a new parameter instance. The straightener and key hole readers pair with the
 * writers here because they use the same element and attribute names. The waist dowel reader and
 * the gemel writer have no partner in this file. Every reader loads machine ids only when
 * needMachineId is true, and passes its parsed ArrowFace through CheckArrowFace together with the
 * parsed Direction before keeping it.
 */
using System;
using System.Collections.Generic;
using netCore;
using Obledex.Phoenix.Log;
using System.Xml;
using netModel;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System.Windows.Forms;
using netModel.CommonLib;
using netModel.netStock;
using Obledex.Phoenix.Framework.Service;
using netCutSize;
using netPosition;
using netStandard;
using netXmlOperator;
using netOrderOperator;
using netModel.netGanged;
using netModel.netDiSports;
using netpointfeature;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 【X Order新增函数】
    /// </summary>
    public partial class COrderHelper
    {
        /// <summary>
        /// 【X Order新增函数】已备份 根据得到饰条窄条腰部连接销参数实例
        /// </summary>
        /// <param name="nodeWindowBlind"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CWaistDowelParam GetWaistDowelParamFromXmlElement(XmlNode nodeWindowBlind, bool needMachineId)
        {
            // The 'as' cast turns null or a non-element node, such as text or a comment, into null
            // instead of throwing; the check two lines below relies on that.
            XmlElement node = nodeWindowBlind as XmlElement;
            // The instance is created before the null check so that both exits return an object;
            // any field not matched below keeps the value it had when constructed.
            CWaistDowelParam waistDowelParam = new CWaistDowelParam();
            // Returning a default instance rather than null lets callers use the result without
            // testing it first.
            if (node == null)
                return waistDowelParam;

            //读取其他参数
            if (needMachineId)
            {
                //MachineId
                if (node.HasAttribute("MachineId"))
                    waistDowelParam.MachineId = node.GetAttribute("MachineId");
                //ParentMachineId
                if (node.HasAttribute("ParentMachineId"))
                    waistDowelParam.ParentMachineId = node.GetAttribute("ParentMachineId");
            }

            //IsCreateSingleMale
            bool bSingleMale;
            // Optional flags use TryParse. A missing attribute makes GetAttribute return an empty
            // string, TryParse fails, and the field keeps its initial value. bool.TryParse ignores
            // case, so both "True" from bool.ToString and "true" are accepted.
            if (bool.TryParse(node.GetAttribute("IsCreateSingleMale"), out bSingleMale))
                waistDowelParam.IsCreateSingleMale = bSingleMale;
            //IsEnableForMale
            bool bEnableForMale;
            // A malformed value such as "yes" fails bool.TryParse and leaves IsEnableForMale
            // unchanged, just as a missing attribute does.
            if (bool.TryParse(node.GetAttribute("IsEnableForMale"), out bEnableForMale))
                waistDowelParam.IsEnableForMale = bEnableForMale;
            //IsEnableForFemale
            bool bEnableForFemale;
            if (bool.TryParse(node.GetAttribute("IsEnableForFemale"), out bEnableForFemale))
                waistDowelParam.IsEnableForFemale = bEnableForFemale;
            //IsProcess
            bool bIsProcess;
            // IsProcess follows the same rule: only "true" or "false" text, in any case, changes
            // the field.
            if (bool.TryParse(node.GetAttribute("IsProcess"), out bIsProcess))
                waistDowelParam.IsProcess = bIsProcess;
            //ZDirDatumFace
            OperatePlaneFlags zDirDatumFace;
            // Enum.TryParse accepts either a member name, as written by ToString, or a numeric
            // string. When it fails, the field is left unchanged.
            if (Enum.TryParse(node.GetAttribute("ZDirDatumFace"), out zDirDatumFace))
                waistDowelParam.ZDirDatumFace = zDirDatumFace;
            
            //CurFace
            OperatePlaneFlags face;
            // CurFace is read independently of the other faces and is not adjusted afterwards.
            if (Enum.TryParse(node.GetAttribute("CurFace"), out face))
                waistDowelParam.CurFace = face;

            //Direction
            OperatePlaneFlags direction;
            // Direction is needed below by CheckArrowFace. If parsing fails, the out variable
            // holds default(OperatePlaneFlags), and CheckArrowFace receives that default.
            if (Enum.TryParse(node.GetAttribute("Direction"), out direction))
                waistDowelParam.Direction = direction;

            //ObliquePlaneFace
            OperatePlaneFlags obliquePlaneFace;
            // ObliquePlaneFace is stored as parsed, without the CheckArrowFace adjustment that
            // ArrowFace receives.
            if (Enum.TryParse(node.GetAttribute("ObliquePlaneFace"), out obliquePlaneFace))
                waistDowelParam.ObliquePlaneFace = obliquePlaneFace;

            //ArrowFace
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse(node.GetAttribute("ArrowFace"), out arrowFace))
                waistDowelParam.ArrowFace = arrowFace;
            // This assignment overrides the conditional one just above, so ArrowFace always ends
            // as CheckArrowFace's result. If the attribute was missing or invalid, the default
            // enum value goes into the check together with direction.
            waistDowelParam.ArrowFace = CheckArrowFace(direction, arrowFace);


            //MaleTenonParam
            XmlElement nodemaleTenon = node.SelectSingleNode("MaleTenonParam") as XmlElement;
            // If there is no MaleTenonParam child, the whole block is skipped, and the male tenon
            // settings, including both custom position lists, keep their initial contents.
            if (nodemaleTenon != null)
            {
                //MaleTenonParam.DistanceXUp
                double xUp;
                // Doubles are parsed with the current culture. Text such as "12.5" parses as 12.5
                // only where '.' is the decimal separator; otherwise parsing fails and the field
                // is left unchanged.
                if (double.TryParse(nodemaleTenon.GetAttribute("DistanceXUp"), out xUp))
                    waistDowelParam.MaleTenonParam.DistanceXUp = xUp;
                //MaleTenonParam.DistanceXDown
                double xDown;
                if (double.TryParse(nodemaleTenon.GetAttribute("DistanceXDown"), out xDown))
                    waistDowelParam.MaleTenonParam.DistanceXDown = xDown;
                //MaleTenonParam.CreateType 
                int createType;
                // CreateType, Amount and MachiningDirection are integers. Text such as "2.0" fails
                // int.TryParse and leaves the field unchanged.
                if (int.TryParse(nodemaleTenon.GetAttribute("CreateType"), out createType))
                    waistDowelParam.MaleTenonParam.CreateType = createType;
                //MaleTenonParam.SpaceBetweenHole
                double spaceBetweenHole;
                if (double.TryParse(nodemaleTenon.GetAttribute("SpaceBetweenHole"), out spaceBetweenHole))
                    waistDowelParam.MaleTenonParam.SpaceBetweenHole = spaceBetweenHole;
                //MaleTenonParam.Amount
                int amount;
                if (int.TryParse(nodemaleTenon.GetAttribute("Amount"), out amount))
                    waistDowelParam.MaleTenonParam.Amount = amount;
                //MaleTenonParam.Depth
                double depth;
                // Depth, Length and Width are each optional in the same way. Any one of them can
                // be absent without affecting the others.
                if (double.TryParse(nodemaleTenon.GetAttribute("Depth"), out depth))
                    waistDowelParam.MaleTenonParam.Depth = depth;
                //MaleTenonParam.Length
                double length;
                if (double.TryParse(nodemaleTenon.GetAttribute("Length"), out length))
                    waistDowelParam.MaleTenonParam.Length = length;
                //MaleTenonParam.Width
                double width;
                if (double.TryParse(nodemaleTenon.GetAttribute("Width"), out width))
                    waistDowelParam.MaleTenonParam.Width = width;
                //MaleTenonParam.SideToDownPanel
                double sideToDownPanel;
                // SideToDownPanel and RotateAngle are plain doubles. No range check is made here,
                // so negative or very large values are stored as read.
                if (double.TryParse(nodemaleTenon.GetAttribute("SideToDownPanel"), out sideToDownPanel))
                    waistDowelParam.MaleTenonParam.SideToDownPanel = sideToDownPanel;
                //MaleTenonParam.RotateAngle
                double rotateAngle;
                if (double.TryParse(nodemaleTenon.GetAttribute("RotateAngle"), out rotateAngle))
                    waistDowelParam.MaleTenonParam.RotateAngle = rotateAngle;
                //MaleTenonParam.ToolNo
                waistDowelParam.MaleTenonParam.ToolNo = nodemaleTenon.GetAttribute("ToolNo");
                //MaleTenonParam.Radius
                double radius;
                // ToolNo, set just above, has no presence check. GetAttribute returns an empty
                // string for a missing attribute, so a node without ToolNo replaces any initial
                // tool number with "".
                if (double.TryParse(nodemaleTenon.GetAttribute("Radius"), out radius))
                    waistDowelParam.MaleTenonParam.Radius = radius;
                //MaleTenonParam.FeedSpeed
                double feedSpeed;
                if (double.TryParse(nodemaleTenon.GetAttribute("FeedSpeed"), out feedSpeed))
                    waistDowelParam.MaleTenonParam.FeedSpeed = feedSpeed;
                //MaleTenonParam.MachiningSpeed
                double machiningSpeed;
                // FeedSpeed and MachiningSpeed are taken as written. A value of 0 is stored like
                // any other number.
                if (double.TryParse(nodemaleTenon.GetAttribute("MachiningSpeed"), out machiningSpeed))
                    waistDowelParam.MaleTenonParam.MachiningSpeed = machiningSpeed;
                //MaleTenonParam.MachiningDirection
                int machiningDirection;
                if (int.TryParse(nodemaleTenon.GetAttribute("MachiningDirection"), out machiningDirection))
                    waistDowelParam.MaleTenonParam.MachiningDirection = machiningDirection;

                //MaleTenonParam.CustomerUpPosCoors
                waistDowelParam.MaleTenonParam.CustomerUpPosCoors.Clear();
                // The list is cleared before the container is looked for. If CustomerUpPosCoors is
                // absent, the list ends up empty instead of keeping its initial entries.
                XmlElement nodeCustomerUpPos = nodemaleTenon.SelectSingleNode("CustomerUpPosCoors") as XmlElement;
                if (nodeCustomerUpPos != null)
                {
                    // SelectNodes with a plain name matches only direct child elements called
                    // PositionCoor, so the XmlElement cast in the loop holds for every item. An
                    // empty container gives zero iterations.
                    var lstPosCoors = nodeCustomerUpPos.SelectNodes("PositionCoor");
                    foreach (XmlElement posCoor in lstPosCoors)
                    {
                        // Index and Position use int.Parse and double.Parse rather than TryParse.
                        // A missing or malformed value throws FormatException and aborts the whole
                        // read instead of skipping the entry.
                        BaseCustomerPositionInfo positionInfo = new BaseCustomerPositionInfo()
                        {
                            Index = int.Parse(posCoor.GetAttribute("Index")),
                            Position = double.Parse(posCoor.GetAttribute("Position")),
                        };
                        // Entries are appended in document order. Index comes from the attribute,
                        // not from the entry's place in the list, so duplicate or missing Index
                        // values are kept as written.
                        waistDowelParam.MaleTenonParam.CustomerUpPosCoors.Add(positionInfo);
                    }
                }

                //MaleTenonParam.CustomerDownPosCoors
                waistDowelParam.MaleTenonParam.CustomerDownPosCoors.Clear();
                // The down list is read from CustomerPosDownCoors with PositionCoorDown children.
                // Each entry fills PositionDown instead of Position.
                XmlElement nodeCustomerDownPos = nodemaleTenon.SelectSingleNode("CustomerPosDownCoors") as XmlElement;
                if (nodeCustomerDownPos != null)
                {
                    var lstPosCoors = nodeCustomerDownPos.SelectNodes("PositionCoorDown");
                    foreach (XmlElement posCoor in lstPosCoors)
                    {
                        BaseCustomerPositionInfo positionInfo = new BaseCustomerPositionInfo()
                        {
                            Index = int.Parse(posCoor.GetAttribute("Index")),
                            PositionDown = double.Parse(posCoor.GetAttribute("PositionDown")),
                        };
                        // After this loop, the list holds exactly the PositionCoorDown entries
                        // found, in document order.
                        waistDowelParam.MaleTenonParam.CustomerDownPosCoors.Add(positionInfo);
                    }
                }
            }

            //FemaleTenonParam
            XmlElement nodefemaleTenon = node.SelectSingleNode("FemaleTenonParam") as XmlElement;
            // The female tenon block parses the same attributes, with the same rules, as the male
            // block. It also reads ToolNoObliqueSlot.
            if (nodefemaleTenon != null)
            {
                //FemaleTenonParam.DistanceXUp
                double xUp;
                if (double.TryParse(nodefemaleTenon.GetAttribute("DistanceXUp"), out xUp))
                    waistDowelParam.FemaleTenonParam.DistanceXUp = xUp;
                //FemaleTenonParam.DistanceXDown
                double xDown;
                if (double.TryParse(nodefemaleTenon.GetAttribute("DistanceXDown"), out xDown))
                    waistDowelParam.FemaleTenonParam.DistanceXDown = xDown;
                //FemaleTenonParam.CreateType 
                int createType;
                // An integer CreateType that parses is stored as is; no check against known values
                // is made here.
                if (int.TryParse(nodefemaleTenon.GetAttribute("CreateType"), out createType))
                    waistDowelParam.FemaleTenonParam.CreateType = createType;
                //FemaleTenonParam.SpaceBetweenHole
                double spaceBetweenHole;
                if (double.TryParse(nodefemaleTenon.GetAttribute("SpaceBetweenHole"), out spaceBetweenHole))
                    waistDowelParam.FemaleTenonParam.SpaceBetweenHole = spaceBetweenHole;
                //FemaleTenonParam.Amount
                int amount;
                if (int.TryParse(nodefemaleTenon.GetAttribute("Amount"), out amount))
                    waistDowelParam.FemaleTenonParam.Amount = amount;
                //FemaleTenonParam.Depth
                double depth;
                if (double.TryParse(nodefemaleTenon.GetAttribute("Depth"), out depth))
                    waistDowelParam.FemaleTenonParam.Depth = depth;
                //FemaleTenonParam.Length
                double length;
                if (double.TryParse(nodefemaleTenon.GetAttribute("Length"), out length))
                    waistDowelParam.FemaleTenonParam.Length = length;
                //FemaleTenonParam.Width
                double width;
                if (double.TryParse(nodefemaleTenon.GetAttribute("Width"), out width))
                    waistDowelParam.FemaleTenonParam.Width = width;
                //FemaleTenonParam.SideToDownPanel
                double sideToDownPanel;
                if (double.TryParse(nodefemaleTenon.GetAttribute("SideToDownPanel"), out sideToDownPanel))
                    waistDowelParam.FemaleTenonParam.SideToDownPanel = sideToDownPanel;
                //FemaleTenonParam.RotateAngle
                double rotateAngle;
                if (double.TryParse(nodefemaleTenon.GetAttribute("RotateAngle"), out rotateAngle))
                    waistDowelParam.FemaleTenonParam.RotateAngle = rotateAngle;
                //FemaleTenonParam.ToolNo
                waistDowelParam.FemaleTenonParam.ToolNo = nodefemaleTenon.GetAttribute("ToolNo");
                //斜穿键刀具
                if (nodefemaleTenon.HasAttribute("ToolNoObliqueSlot"))
                    waistDowelParam.FemaleTenonParam.ToolNoObliqueSlot = nodefemaleTenon.GetAttribute("ToolNoObliqueSlot");
                //FemaleTenonParam.Radius
                double radius;
                // ToolNoObliqueSlot, above, is guarded by HasAttribute, so an absent attribute
                // keeps its initial value. ToolNo, in contrast, is always overwritten, with an
                // empty string if missing.
                if (double.TryParse(nodefemaleTenon.GetAttribute("Radius"), out radius))
                    waistDowelParam.FemaleTenonParam.Radius = radius;
                //FemaleTenonParam.FeedSpeed
                double feedSpeed;
                if (double.TryParse(nodefemaleTenon.GetAttribute("FeedSpeed"), out feedSpeed))
                    waistDowelParam.FemaleTenonParam.FeedSpeed = feedSpeed;
                //FemaleTenonParam.MachiningSpeed
                double machiningSpeed;
                if (double.TryParse(nodefemaleTenon.GetAttribute("MachiningSpeed"), out machiningSpeed))
                    waistDowelParam.FemaleTenonParam.MachiningSpeed = machiningSpeed;
                //FemaleTenonParam.MachiningDirection
                int machiningDirection;
                if (int.TryParse(nodefemaleTenon.GetAttribute("MachiningDirection"), out machiningDirection))
                    waistDowelParam.FemaleTenonParam.MachiningDirection = machiningDirection;

                //FemaleTenonParam.CustomerUpPosCoors
                waistDowelParam.FemaleTenonParam.CustomerUpPosCoors.Clear();
                // As in the male block, the list is cleared first so that initial entries never
                // mix with entries read from the file.
                XmlElement nodeCustomerUpPos = nodefemaleTenon.SelectSingleNode("CustomerUpPosCoors") as XmlElement;
                if (nodeCustomerUpPos != null)
                {
                    var lstPosCoors = nodeCustomerUpPos.SelectNodes("PositionCoor");
                    // Each PositionCoor becomes one new BaseCustomerPositionInfo with Index and
                    // Position set.
                    foreach (XmlElement posCoor in lstPosCoors)
                    {
                        // This parse throws in the same way as the male list: a PositionCoor
                        // without a numeric Index or Position ends the conversion with an
                        // exception.
                        BaseCustomerPositionInfo positionInfo = new BaseCustomerPositionInfo()
                        {
                            Index = int.Parse(posCoor.GetAttribute("Index")),
                            Position = double.Parse(posCoor.GetAttribute("Position")),
                        };
                        waistDowelParam.FemaleTenonParam.CustomerUpPosCoors.Add(positionInfo);
                    }
                }

                //FemaleTenonParam.CustomerDownPosCoors
                waistDowelParam.FemaleTenonParam.CustomerDownPosCoors.Clear();
                // This uses the same element names as the male down list, CustomerPosDownCoors
                // holding PositionCoorDown children.
                XmlElement nodeCustomerDownPos = nodefemaleTenon.SelectSingleNode("CustomerPosDownCoors") as XmlElement;
                if (nodeCustomerDownPos != null)
                {
                    var lstPosCoors = nodeCustomerDownPos.SelectNodes("PositionCoorDown");
                    foreach (XmlElement posCoor in lstPosCoors)
                    {
                        // A PositionCoorDown without a numeric Index or PositionDown throws
                        // FormatException and aborts the entire read.
                        BaseCustomerPositionInfo positionInfo = new BaseCustomerPositionInfo()
                        {
                            Index = int.Parse(posCoor.GetAttribute("Index")),
                            PositionDown = double.Parse(posCoor.GetAttribute("PositionDown")),
                        };
                        waistDowelParam.FemaleTenonParam.CustomerDownPosCoors.Add(positionInfo);
                    }
                }
            }

            // The instance is returned even when neither tenon element exists; in that case only
            // the top-level attributes were applied.
            return waistDowelParam;
        }

        /// <summary>
        /// 【X Order新增函数】备份 根据门锁边板飞机铰链槽参数得到XmlElement
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="doorStraightenerParam"></param>
        /// <returns></returns>
        public static XmlElement GetDoorStraightenerParamXmlElementFromParam(XmlDocument xmlDoc,
            CDoorStraightenerParam doorStraightenerParam)
        {
            // The element is created by xmlDoc but not inserted into it. The caller must append
            // the returned element where it belongs. Numbers are written with the current culture,
            // which matches how the reader below parses them.
            XmlElement doorStraigtheneNode = xmlDoc.CreateElement("DoorStraightenerParam");
            //当前面
            doorStraigtheneNode.SetAttribute("CurFace", doorStraightenerParam.CurFace.ToString());
            //槽方向
            doorStraigtheneNode.SetAttribute("ArrowFace", doorStraightenerParam.ArrowFace.ToString());
            //拉手方向
            doorStraigtheneNode.SetAttribute("Direction", doorStraightenerParam.Direction.ToString());
            //是否通天拉手凹槽
            doorStraigtheneNode.SetAttribute("IsThroughStraitenerActive",
                doorStraightenerParam.IsThroughStraitenerActive.ToString());
            //通天拉手方向
            doorStraigtheneNode.SetAttribute("ThroughStraitenerHeadFace",
                doorStraightenerParam.ThroughStraiteneHeadFace.ToString());
            //通天拉手头凹槽半径
            doorStraigtheneNode.SetAttribute("HeadFaceMillingRadius",
                doorStraightenerParam.HeadFaceMillingRadius.ToString());
            //通天拉手头凹槽深度
            doorStraigtheneNode.SetAttribute("HeadFaceMillingDepth", doorStraightenerParam.HeadFaceMillingDepth.ToString());
            //通天拉手工序速度
            doorStraigtheneNode.SetAttribute("HeadFaceMillingSpeed", doorStraightenerParam.HeadFaceMillingSpeed.ToString());
            //加工后是否处理掉钻头造成的残渣
            doorStraigtheneNode.SetAttribute("IsRemoveDustAfterProcessed",
                doorStraightenerParam.IsRemoveDustAfterProcessed.ToString());

            //拉手小孔类型
            doorStraigtheneNode.SetAttribute("StraightenerType", doorStraightenerParam.StraightenerType.ToString());
            //向上长度距离
            doorStraigtheneNode.SetAttribute("UpDistance", doorStraightenerParam.UpDistance.ToString());
            //向下长度距离
            doorStraigtheneNode.SetAttribute("DownDistance", doorStraightenerParam.DownDistance.ToString());
            //孔间距
            doorStraigtheneNode.SetAttribute("SpaceBetweenHole", doorStraightenerParam.SpaceBetweenHole.ToString());
            //小孔直径
            doorStraigtheneNode.SetAttribute("StraitenerHoleDiameter",
                doorStraightenerParam.StraitenerHoleDiameter.ToString());
            //小孔起始距离底部距离
            doorStraigtheneNode.SetAttribute("StraitenerHoleDistance",
                doorStraightenerParam.StraitenerHoleDistance.ToString());
            //开孔数量
            doorStraigtheneNode.SetAttribute("StraitenerHolesAmount",
                doorStraightenerParam.StraitenerHolesAmount.ToString());
            //孔深
            doorStraigtheneNode.SetAttribute("StraitenerHolesDepth", doorStraightenerParam.StraitenerHolesDepth.ToString());
            //是否双面对称开孔
            doorStraigtheneNode.SetAttribute("SymmetrayHole", doorStraightenerParam.SymmetrayHole.ToString());

            //槽宽
            doorStraigtheneNode.SetAttribute("Width", doorStraightenerParam.Width.ToString());
            //槽深
            doorStraigtheneNode.SetAttribute("Depth", doorStraightenerParam.Depth.ToString());
            //距离下边缘距离
            doorStraigtheneNode.SetAttribute("DistanceY", doorStraightenerParam.DistanceY.ToString());

            //是否内槽预开
            doorStraigtheneNode.SetAttribute("IsPreInnerSlotActive", doorStraightenerParam.IsPreInnerSlotActive.ToString());
            //内槽预开深度
            doorStraigtheneNode.SetAttribute("PreInnerSlotDepth", doorStraightenerParam.PreInnerSlotDepth.ToString());
            //开槽刀具
            doorStraigtheneNode.SetAttribute("ToolNo", doorStraightenerParam.ToolNo.ToString());
            //开小孔刀具
            doorStraigtheneNode.SetAttribute("HoleToolNo", doorStraightenerParam.HoleToolNo.ToString());
            //内槽预开刀具
            doorStraigtheneNode.SetAttribute("PreInnerSlotToolNo", doorStraightenerParam.PreInnerSlotToolNo.ToString());

            //机床Id
            doorStraigtheneNode.SetAttribute("MachineId", doorStraightenerParam.MachineId);
            //SlotMachineId
            doorStraigtheneNode.SetAttribute("SlotMachineId", doorStraightenerParam.SlotMachineId);

            //新增 - 特殊工艺参数
            XmlElement nodeSpecialCraft = xmlDoc.CreateElement("SpecialCraftParam");
            // The craft settings go into a SpecialCraftParam child rather than onto the main
            // element, and the reader looks for them there.
            nodeSpecialCraft.SetAttribute("ProcessingMethod", doorStraightenerParam.ProcessingMethod.ToString());
            nodeSpecialCraft.SetAttribute("BrokenSkinThickness", doorStraightenerParam.BrokenSkinThickness.ToString());
            nodeSpecialCraft.SetAttribute("BrokenSkinSpeed", doorStraightenerParam.BrokenSkinSpeed.ToString());
            // MachiningSpeed is written only inside the child, and
            // GetDoorStraightenerParamFromXmlElement reads it back from the same place.
            nodeSpecialCraft.SetAttribute("MachiningSpeed", doorStraightenerParam.MachiningSpeed.ToString());
            // The feed and exit methods are integers written with ToString, so the reader's
            // int.Parse accepts them.
            nodeSpecialCraft.SetAttribute("SingleSideStraighterSlotFeedMethod", doorStraightenerParam.SingleSideStraighterSlotFeedMethod.ToString());
            nodeSpecialCraft.SetAttribute("SingleSideStraighterSlotExitMethod", doorStraightenerParam.SingleSideStraighterSlotExitMethod.ToString());
            // The child is always appended, even when every craft value is at its initial setting,
            // so output from this method always contains SpecialCraftParam.
            doorStraigtheneNode.AppendChild(nodeSpecialCraft);

            //新增 小孔的机床ID
            if (doorStraightenerParam.HoleMachineIds != null && doorStraightenerParam.HoleMachineIds.Count > 0)
            {
                // One HoleMachine child is written per id, in list order. When the list is null or
                // empty, no HoleMachine element is written, and the reader then produces an empty
                // list.
                foreach (string machineId in doorStraightenerParam.HoleMachineIds)
                {
                    XmlElement nodeToAdd = xmlDoc.CreateElement("HoleMachine");
                    // MachingId is the attribute name the reader looks up, so the writer and
                    // reader must change together.
                    nodeToAdd.SetAttribute("MachingId", machineId);
                    doorStraigtheneNode.AppendChild(nodeToAdd);
                }
            }
            // The returned element holds all attributes first, then the SpecialCraftParam child,
            // then any HoleMachine children.
            return doorStraigtheneNode;
        }
        /// <summary>
        /// 【X Order新增函数】备份 根据门锁边板飞机铰链槽Xml得到参数实例
        /// </summary>
        /// <param name="nodeDoorStraightener"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CDoorStraightenerParam GetDoorStraightenerParamFromXmlElement(XmlNode nodeDoorStraightener,
            bool needMachineId)
        {
            // This reader has no null check after the cast, so the input must be an XmlElement. A
            // null or non-element node causes a NullReferenceException at the first GetAttribute.
            XmlElement nodeStraightenerParam = nodeDoorStraightener as XmlElement;
            CDoorStraightenerParam doorStraightenerParam = new CDoorStraightenerParam();
            //拉手方向
            OperatePlaneFlags direction;
            // Direction is parsed first because both ArrowFace and ThroughStraiteneHeadFace are
            // later passed through CheckArrowFace with it.
            if (Enum.TryParse(nodeStraightenerParam.GetAttribute("Direction"), out direction))
                doorStraightenerParam.Direction = direction;
            //槽方向
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse(nodeStraightenerParam.GetAttribute("ArrowFace"), out arrowFace))
                doorStraightenerParam.ArrowFace = arrowFace;
            // ArrowFace always ends as CheckArrowFace's result, which overrides the conditional
            // set above. A missing attribute sends default(OperatePlaneFlags) into the check.
            doorStraightenerParam.ArrowFace = CheckArrowFace(direction, arrowFace);
            //当前面
            OperatePlaneFlags curFace;
            // CurFace is optional. The DistanceY, Width and Depth values that follow use
            // double.Parse with no presence check, so an element lacking any of them throws
            // FormatException.
            if (Enum.TryParse(nodeStraightenerParam.GetAttribute("CurFace"), out curFace))
                doorStraightenerParam.CurFace = curFace;

            //距离下边缘距离
            doorStraightenerParam.DistanceY = double.Parse(nodeStraightenerParam.GetAttribute("DistanceY"));
            //槽宽
            doorStraightenerParam.Width = double.Parse(nodeStraightenerParam.GetAttribute("Width"));
            //槽深
            doorStraightenerParam.Depth = double.Parse(nodeStraightenerParam.GetAttribute("Depth"));

            //特殊工艺参数
            XmlNode nodeSpecial = nodeStraightenerParam.SelectSingleNode("SpecialCraftParam");
            // The NodeType test guards the cast below. The child is optional; without it, all six
            // craft values keep their initial settings.
            if (nodeSpecial != null && nodeSpecial.NodeType == XmlNodeType.Element)
            {
                // Each craft attribute is optional through HasAttribute. When one is present it
                // must parse, because int.Parse and double.Parse throw on bad text.
                XmlElement xml_node = (XmlElement)nodeSpecial;

                //特殊工艺
                if (xml_node.HasAttribute("ProcessingMethod"))
                    doorStraightenerParam.ProcessingMethod =
                        int.Parse(xml_node.GetAttribute("ProcessingMethod"));

                //破皮厚度
                if (xml_node.HasAttribute("BrokenSkinThickness"))
                    doorStraightenerParam.BrokenSkinThickness =
                        double.Parse(xml_node.GetAttribute("BrokenSkinThickness"));

                //破皮速度
                if (xml_node.HasAttribute("BrokenSkinSpeed"))
                    doorStraightenerParam.BrokenSkinSpeed =
                        double.Parse(xml_node.GetAttribute("BrokenSkinSpeed"));

                //加工速度
                if (xml_node.HasAttribute("MachiningSpeed"))
                    doorStraightenerParam.MachiningSpeed =
                        double.Parse(xml_node.GetAttribute("MachiningSpeed"));

                //残破面进刀方向
                if (xml_node.HasAttribute("SingleSideStraighterSlotFeedMethod"))
                    doorStraightenerParam.SingleSideStraighterSlotFeedMethod =
                        int.Parse(xml_node.GetAttribute("SingleSideStraighterSlotFeedMethod"));

                //残破面退刀方向
                if (xml_node.HasAttribute("SingleSideStraighterSlotExitMethod"))
                    doorStraightenerParam.SingleSideStraighterSlotExitMethod =
                        int.Parse(xml_node.GetAttribute("SingleSideStraighterSlotExitMethod"));
            }

            //通天拉手方向
            OperatePlaneFlags straiteneHeadFace;
            // The attribute is named ThroughStraitenerHeadFace, while the property is
            // ThroughStraiteneHeadFace. The writer above uses the same attribute name.
            if (Enum.TryParse(nodeStraightenerParam.GetAttribute("ThroughStraitenerHeadFace"), out straiteneHeadFace))
                doorStraightenerParam.ThroughStraiteneHeadFace = straiteneHeadFace;
            // Like ArrowFace, the head face ends as CheckArrowFace(direction, …), using the same
            // direction. An unparsable attribute sends the default enum value into the check.
            doorStraightenerParam.ThroughStraiteneHeadFace = CheckArrowFace(direction, straiteneHeadFace);
            //是否通天拉手凹槽
            bool bIsThroughStrainerActive;
            // This flag is optional. Text other than "true" or "false" in any case leaves
            // IsThroughStraitenerActive unchanged.
            if (bool.TryParse(nodeStraightenerParam.GetAttribute("IsThroughStraitenerActive"),
                out bIsThroughStrainerActive))
                doorStraightenerParam.IsThroughStraitenerActive = bIsThroughStrainerActive;
            //通天拉手头凹槽半径
            double headFaceMillingRadius;
            // The three head-face milling values are optional doubles. Each is kept only if it
            // parses under the current culture.
            if (double.TryParse(nodeStraightenerParam.GetAttribute("HeadFaceMillingRadius"), out headFaceMillingRadius))
                doorStraightenerParam.HeadFaceMillingRadius = headFaceMillingRadius;
            //通天拉手头凹槽深度
            double headFaceMillingDepth;
            if (double.TryParse(nodeStraightenerParam.GetAttribute("HeadFaceMillingDepth"), out headFaceMillingDepth))
                doorStraightenerParam.HeadFaceMillingDepth = headFaceMillingDepth;
            //通天拉手工序速度
            double headFaceMillingSpeed;
            // After this, the three tool numbers are read with no check, so a missing one becomes
            // an empty string. StraightenerType through SymmetrayHole are required, since each
            // uses Parse with no HasAttribute test. Only IsRemoveDustAfterProcessed,
            // IsPreInnerSlotActive and PreInnerSlotDepth are optional, and when present they must
            // parse.
            if (double.TryParse(nodeStraightenerParam.GetAttribute("HeadFaceMillingSpeed"), out headFaceMillingSpeed))
                doorStraightenerParam.HeadFaceMillingSpeed = headFaceMillingSpeed;

            //拉手开槽刀具
            doorStraightenerParam.ToolNo = nodeStraightenerParam.GetAttribute("ToolNo");
            //拉手小孔刀具
            doorStraightenerParam.HoleToolNo = nodeStraightenerParam.GetAttribute("HoleToolNo");
            //内槽预开刀具
            doorStraightenerParam.PreInnerSlotToolNo = nodeStraightenerParam.GetAttribute("PreInnerSlotToolNo");

            //拉手小孔类型
            doorStraightenerParam.StraightenerType = int.Parse(nodeStraightenerParam.GetAttribute("StraightenerType"));
            //向上长度距离
            doorStraightenerParam.UpDistance = double.Parse(nodeStraightenerParam.GetAttribute("UpDistance"));
            //向下长度距离
            doorStraightenerParam.DownDistance = double.Parse(nodeStraightenerParam.GetAttribute("DownDistance"));
            //孔间距
            doorStraightenerParam.SpaceBetweenHole =
                double.Parse(nodeStraightenerParam.GetAttribute("SpaceBetweenHole"));
            //小孔直径
            doorStraightenerParam.StraitenerHoleDiameter =
                double.Parse(nodeStraightenerParam.GetAttribute("StraitenerHoleDiameter"));
            //小孔起始距离底部距离
            doorStraightenerParam.StraitenerHoleDistance =
                double.Parse(nodeStraightenerParam.GetAttribute("StraitenerHoleDistance"));
            //开孔数量
            doorStraightenerParam.StraitenerHolesAmount =
                int.Parse(nodeStraightenerParam.GetAttribute("StraitenerHolesAmount"));
            //孔深
            doorStraightenerParam.StraitenerHolesDepth =
                double.Parse(nodeStraightenerParam.GetAttribute("StraitenerHolesDepth"));
            //是否双面对称开孔
            doorStraightenerParam.SymmetrayHole = bool.Parse(nodeStraightenerParam.GetAttribute("SymmetrayHole"));
            //是否残渣处理
            if (nodeStraightenerParam.HasAttribute("IsRemoveDustAfterProcessed"))
                doorStraightenerParam.IsRemoveDustAfterProcessed =
                    bool.Parse(nodeStraightenerParam.GetAttribute("IsRemoveDustAfterProcessed"));

            //是否内槽预开
            if (nodeStraightenerParam.HasAttribute("IsPreInnerSlotActive"))
                doorStraightenerParam.IsPreInnerSlotActive =
                    bool.Parse(nodeStraightenerParam.GetAttribute("IsPreInnerSlotActive"));
            //内槽预开深度
            if (nodeStraightenerParam.HasAttribute("PreInnerSlotDepth"))
                doorStraightenerParam.PreInnerSlotDepth =
                    double.Parse(nodeStraightenerParam.GetAttribute("PreInnerSlotDepth"));

            //读取其他参数
            if (needMachineId)
            {
                //MachineId
                if (nodeStraightenerParam.HasAttribute("MachineId"))
                    doorStraightenerParam.MachineId = nodeStraightenerParam.GetAttribute("MachineId");
                //SlotMachineId
                if (nodeStraightenerParam.HasAttribute("SlotMachineId"))
                    doorStraightenerParam.SlotMachineId = nodeStraightenerParam.GetAttribute("SlotMachineId");

                //小孔的机床ID
                List<string> lstMachineIds = new List<string>();
                // SelectNodes("HoleMachine") matches only direct child elements, so the cast on
                // the next line yields an element for every item.
                foreach (XmlNode nodeLock in nodeStraightenerParam.SelectNodes("HoleMachine"))
                {
                    XmlElement nodeElement = nodeLock as XmlElement;
                    // An element without MachingId adds an empty string to the list rather than
                    // being skipped.
                    lstMachineIds.Add(nodeElement.GetAttribute("MachingId"));
                }
                // The new list replaces HoleMachineIds entirely. With no HoleMachine children it
                // becomes empty, not null. When needMachineId is false, the property keeps its
                // initial value.
                doorStraightenerParam.HoleMachineIds = lstMachineIds;
            }
            return doorStraightenerParam;
        }

        /// <summary>
        /// 【X Order新增函数】备份 根据门斜穿键设置参数得到XmlElement
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="obliqueSlotParam"></param>
        /// <returns></returns>
        public static XmlElement GetDoorKeyHoleParamXmlElementFromParam(XmlDocument xmlDoc,
            CDoorKeyHoleParam obliqueSlotParam)
        {
            // As with the straightener writer, the element is created on xmlDoc but left detached
            // for the caller to place. Every attribute is written unconditionally.
            XmlElement objDoorKeyHole = xmlDoc.CreateElement("DoorKeyHoleParam");
            //当前面
            objDoorKeyHole.SetAttribute("CurFace", obliqueSlotParam.CurFace.ToString());
            //当前的插入方向 
            objDoorKeyHole.SetAttribute("Direction", obliqueSlotParam.Direction.ToString());
            //键槽的箭头方向
            objDoorKeyHole.SetAttribute("ArrowFace", obliqueSlotParam.ArrowFace.ToString());
            //斜穿键距离当前面左端的X方向距离
            objDoorKeyHole.SetAttribute("DistanceX", obliqueSlotParam.DistanceX.ToString());
            //斜穿键孔距离当前加工面的Y轴方向距离
            objDoorKeyHole.SetAttribute("DistanceY", obliqueSlotParam.DistanceY.ToString());
            //深度
            objDoorKeyHole.SetAttribute("Depth", obliqueSlotParam.Depth.ToString());
            //大孔直径
            objDoorKeyHole.SetAttribute("CircleGreatDiameter", obliqueSlotParam.CircleGreatDiameter.ToString());
            //小孔直径
            objDoorKeyHole.SetAttribute("CircleSmallDiameter", obliqueSlotParam.CircleSmallDiameter.ToString());
            //圆孔放置方向，在拉手方向下侧/上侧
            objDoorKeyHole.SetAttribute("PlacementDirection", obliqueSlotParam.PlacementDirection.ToString());
            //销孔间距
            objDoorKeyHole.SetAttribute("DistanceBetweenCircles", obliqueSlotParam.DistanceBetweenCircles.ToString());
            //刀具
            objDoorKeyHole.SetAttribute("ToolNo", obliqueSlotParam.ToolNo.ToString());


            // Machine ids are always written here. The reader loads them only when asked to
            // through needMachineId.
            objDoorKeyHole.SetAttribute("MachineId", obliqueSlotParam.MachineId);
            objDoorKeyHole.SetAttribute("MillingMachineId", obliqueSlotParam.MillingMachineId);

            return objDoorKeyHole;
        }
        /// <summary>
        /// 【X Order新增函数】备份 根据门斜穿键设置参数得到参数实例
        /// </summary>
        /// <param name="nodeObliqueSlot"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CDoorKeyHoleParam GetDoorKeyHoleParamFromXmlElement(XmlNode nodeObliqueSlot,
            bool needMachineId)
        {
            // The 'as' cast maps null or a non-element node to null, which the check below turns
            // into an early return.
            XmlElement nodeDoorKeyHoleParam = nodeObliqueSlot as XmlElement;
            CDoorKeyHoleParam obliqueSlotParam = new CDoorKeyHoleParam();
            // doubleTemp is shared by the two diameter reads. double.TryParse sets it to 0 on
            // failure, so a missing diameter is stored as 0 rather than left at its initial value.
            double doubleTemp = 0;
            // A default instance is returned instead of null, as in the waist dowel reader.
            if (nodeDoorKeyHoleParam == null)
                return obliqueSlotParam;

            //CurFace
            OperatePlaneFlags face;
            if (Enum.TryParse(nodeDoorKeyHoleParam.GetAttribute("CurFace"), out face))
                obliqueSlotParam.CurFace = face;

            //Direction
            OperatePlaneFlags direction;
            // Direction is read before ArrowFace because CheckArrowFace needs it.
            if (Enum.TryParse(nodeDoorKeyHoleParam.GetAttribute("Direction"), out direction))
                obliqueSlotParam.Direction = direction;

            //ArrowFace
            OperatePlaneFlags arrowFace;
            if (Enum.TryParse(nodeDoorKeyHoleParam.GetAttribute("ArrowFace"), out arrowFace))
                obliqueSlotParam.ArrowFace = arrowFace;
            // ArrowFace always ends as CheckArrowFace's result. DistanceX, DistanceY and Depth,
            // which follow, are required: double.Parse throws when any of them is missing or
            // malformed.
            obliqueSlotParam.ArrowFace = CheckArrowFace(direction, arrowFace);

            //DistanceX
            obliqueSlotParam.DistanceX = double.Parse(nodeDoorKeyHoleParam.GetAttribute("DistanceX"));

            //DistanceY
            obliqueSlotParam.DistanceY = double.Parse(nodeDoorKeyHoleParam.GetAttribute("DistanceY"));

            //Depth
            obliqueSlotParam.Depth = double.Parse(nodeDoorKeyHoleParam.GetAttribute("Depth"));

            //CircleGreatDiameter
            double.TryParse(nodeDoorKeyHoleParam.GetAttribute("CircleGreatDiameter"), out doubleTemp);
            // If CircleGreatDiameter is absent or unparsable, the failed TryParse has set
            // doubleTemp to 0, so 0 is stored here.
            obliqueSlotParam.CircleGreatDiameter = doubleTemp; /*孔径*/

            //CircleSmallDiameter
            double.TryParse(nodeDoorKeyHoleParam.GetAttribute("CircleSmallDiameter"), out doubleTemp);
            // The great diameter cannot carry over into this field, because TryParse always
            // overwrites its out argument. PlacementDirection and DistanceBetweenCircles, which
            // follow, are required and throw on bad text.
            obliqueSlotParam.CircleSmallDiameter = doubleTemp; /*孔径*/

            //PlacementDirection
            obliqueSlotParam.PlacementDirection = int.Parse(nodeDoorKeyHoleParam.GetAttribute("PlacementDirection"));

            //DistanceBetweenCircles
            obliqueSlotParam.DistanceBetweenCircles =
                double.Parse(nodeDoorKeyHoleParam.GetAttribute("DistanceBetweenCircles"));


            //ToolNo
            obliqueSlotParam.ToolNo = nodeDoorKeyHoleParam.GetAttribute("ToolNo");


            //读取其他参数
            if (needMachineId)
            {
                //MachineId
                if (nodeDoorKeyHoleParam.HasAttribute("MachineId"))
                    obliqueSlotParam.MachineId = nodeDoorKeyHoleParam.GetAttribute("MachineId");
                //MillingMachineId
                if (nodeDoorKeyHoleParam.HasAttribute("MillingMachineId"))
                    obliqueSlotParam.MillingMachineId = nodeDoorKeyHoleParam.GetAttribute("MillingMachineId");
            }
            // MachineId and MillingMachineId keep their initial values when needMachineId is false
            // or the attribute is absent.
            return obliqueSlotParam;
        }
        /// <summary>
        /// 【X Order新增函数】备份 根据门绞龙参数得到XmlElement
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="objParam"></param>
        /// <param name="parentGuIdCode"></param>
        /// <returns></returns>
        public static XmlElement GetCDoorGemelParamXmlElementFromParam(XmlDocument xmlDoc, CDoorGemelParam objParam,
            string parentGuIdCode = "")
        {
            // The element is named DoorGemelParam and, like the output of the other writers, is
            // returned detached from xmlDoc.
            XmlElement objGem = xmlDoc.CreateElement("DoorGemelParam");
            // XCoor and YCoor are written as absolute values, so the sign is lost: an XCoor of -35
            // is stored as "35".
            objGem.SetAttribute("XCoor", Math.Abs(objParam.XCoor).ToString());
            objGem.SetAttribute("YCoor", Math.Abs(objParam.YCoor).ToString());
            // CreateType and the numeric sizes that follow are formatted with the current
            // culture's ToString.
            objGem.SetAttribute("CreateType", objParam.CreateType.ToString());
            objGem.SetAttribute("Depth", objParam.Depth.ToString());
            objGem.SetAttribute("DepthScrew", objParam.DepthScrew.ToString());
            objGem.SetAttribute("Diameter", objParam.Diameter.ToString());
            objGem.SetAttribute("CurFace", objParam.CurFace.ToString());
            objGem.SetAttribute("ArrowFace", objParam.ArrowFace.ToString());
            objGem.SetAttribute("Direction", objParam.Direction.ToString());
            objGem.SetAttribute("DistanceY", objParam.DistanceY.ToString());
            objGem.SetAttribute("SpaceBetweenHole", objParam.SpaceBetweenHole.ToString());
            objGem.SetAttribute("DistanceScrewX1", objParam.DistanceScrewX1.ToString());
            objGem.SetAttribute("DistanceScrewX2", objParam.DistanceScrewX2.ToString());
            objGem.SetAttribute("DistanceScrewY", objParam.DistanceScrewY.ToString());
            objGem.SetAttribute("DistanceXDown", objParam.DistanceXDown.ToString());
            objGem.SetAttribute("DistanceXUp", objParam.DistanceXUp.ToString());
            objGem.SetAttribute("HolesAmount", objParam.HolesAmount.ToString());
            objGem.SetAttribute("ScrewDiameter", objParam.ScrewDiameter.ToString());
            objGem.SetAttribute("ToolNo", objParam.ToolNo.ToString());
            objGem.SetAttribute("GuidedHoleToolNo", objParam.GuidedHoleToolNo.ToString());
            // CreateScrewHoles is written with bool.ToString, which gives "True" or "False".
            objGem.SetAttribute("CreateScrewHoles", objParam.CreateScrewHoles.ToString());

            // MachineId is always written. The three hole machine ids below appear only when they
            // are not null or empty, so a missing attribute means that id was not set.
            objGem.SetAttribute("MachineId", objParam.MachineId);
            // isDownPos is stored as "True" or "False" under the attribute name isDownPos, with a
            // lowercase first letter.
            objGem.SetAttribute("isDownPos", objParam.isDownPos.ToString());
            if (!string.IsNullOrEmpty(objParam.BigHoleMachineId))
            {
                objGem.SetAttribute("BigHoleMachineId", objParam.BigHoleMachineId);
            }
            if (!string.IsNullOrEmpty(objParam.SmallHole1MachineId))
            {
                objGem.SetAttribute("SmallHole1MachineId", objParam.SmallHole1MachineId);
            }
            if (!string.IsNullOrEmpty(objParam.SmallHole2MachineId))
            {
                objGem.SetAttribute("SmallHole2MachineId", objParam.SmallHole2MachineId);
            }


            //其他相关参数
            objGem.SetAttribute("ParentGuIdCode", parentGuIdCode.ToString());

            //CustomerPosCoors
            var customerPosCoors = xmlDoc.CreateElement("CustomerPosCoors");
            // ParentGuIdCode, written just above, is always present; with the default argument it
            // is an empty attribute. The loop writes one PositionCoor per entry, in list order,
            // and an empty list leaves the container with no children.
            foreach (var customerPosCoor in objParam.CustomerPosCoors)
            {
                var posCoorElement = xmlDoc.CreateElement("PositionCoor");
                posCoorElement.SetAttribute("Index", customerPosCoor.Index.ToString());
                // Only Index and Position are written for each up entry; PositionDown values go to
                // the separate down list.
                posCoorElement.SetAttribute("Position", customerPosCoor.Position.ToString());
                customerPosCoors.AppendChild(posCoorElement);
            }

            //CustomerPosDownCoors
            var customerDownPosCoors = xmlDoc.CreateElement("CustomerPosDownCoors");
            // The down list uses CustomerPosDownCoors holding PositionCoorDown, the same names
            // GetWaistDowelParamFromXmlElement reads for its down lists. The up list here is named
            // CustomerPosCoors, not the CustomerUpPosCoors name that reader expects.
            foreach (var customerDownPosCoor in objParam.CustomerDownPosCoors)
            {
                var posDownCoorElement = xmlDoc.CreateElement("PositionCoorDown");
                posDownCoorElement.SetAttribute("Index", customerDownPosCoor.Index.ToString());
                // PositionDown is formatted with the current culture, in the same way as Position
                // in the up list.
                posDownCoorElement.SetAttribute("PositionDown", customerDownPosCoor.PositionDown.ToString());
                customerDownPosCoors.AppendChild(posDownCoorElement);
            }

            //LengthSetBoxs
            var lengthSetBoxs = xmlDoc.CreateElement("LengthSetBoxs");
            // Each box records its bounds and count. For example, LengthMin 0, LengthMax 600 and
            // Num 2 become a LengthSetBox element with LengthMax "600", LengthMin "0" and Num "2".
            foreach (var lengthSetBox in objParam.LengthSetBox)
            {
                var boxElement = xmlDoc.CreateElement("LengthSetBox");
                boxElement.SetAttribute("LengthMax", lengthSetBox.LengthMax.ToString());
                boxElement.SetAttribute("LengthMin", lengthSetBox.LengthMin.ToString());
                boxElement.SetAttribute("Num", lengthSetBox.Num.ToString());
                lengthSetBoxs.AppendChild(boxElement);
            }

            // The three containers are appended after all attributes, in the order up positions,
            // down positions, length boxes. They are appended even when empty.
            objGem.AppendChild(customerPosCoors);
            objGem.AppendChild(customerDownPosCoors);
            objGem.AppendChild(lengthSetBoxs);
            return objGem;
        }
    }
}
