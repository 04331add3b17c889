/*
 * Moves a concealed door hinge by turning the globally configured X and Y move distances into
 * changes to its edge distances. The hinge's Direction decides which move component feeds
 * DistanceY and which feeds the along-edge distance. The arrow face decides that distance's sign,
 * and isDownPos decides whether DistanceXDown or DistanceXUp changes. The edited parameters are
 * passed through ObjectHelper.DeepCopy into ParamToDoorGemel. Entries with the hinge's GuIdCode
 * are then dropped from panel.DoorGemels and replaced by the results. Every other operation throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;

namespace netCore.Strategy.Impl
{
    /// <summary>
    /// 门暗铰策略
    /// </summary>
    internal class DoorGemelStrategy : AbstractStrategy
    {
        public override void Collect()
        {
            throw new NotSupportedException();
        }

        public override void DrawRealTime()
        {
            throw new NotSupportedException();
        }

        public override object GetParam()
        {
            throw new NotSupportedException();
        }

        public override void Mirror(CBasePanel panel, BaseCamObject oldBaseCamObject, MirrorPlane mirrorPlane, Vector3 delPtV)
        {
            throw new NotSupportedException();
        }

        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            // A direct cast, so a non-hinge object throws InvalidCastException before any change.
            var doorGemel = (CBaseDoorGemel)camObject;

            // For the BASEFACE_X and BASEFACE_Y directions, the X move drives the along-edge
            // distance and the Y move drives DistanceY. For the FORWARDFACE directions, the two
            // components swap roles.
            if (doorGemel.ParamObj.Direction == OperatePlaneFlags.BASEFACE_X)
            {
                if (doorGemel.ParamObj.ArrowFace == OperatePlaneFlags.FORWARDFACE_X)
                {
                    // DistanceXDown and DistanceXUp always take opposite signs for the same arrow
                    // face. Example: with XPlusMoveDistance 10 and arrow FORWARDFACE_X, a
                    // down-position DistanceXDown goes from 300 to 290, and an up-position
                    // DistanceXUp goes from 300 to 310.
                    if (doorGemel.ParamObj.isDownPos)
                    {
                        doorGemel.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else
                    {
                        doorGemel.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                else if (doorGemel.ParamObj.ArrowFace == OperatePlaneFlags.FORWARDFACE_Y)
                {
                    if (doorGemel.ParamObj.isDownPos)
                    {
                        doorGemel.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else
                    {
                        doorGemel.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                // DistanceY is shifted even when the arrow face matches neither checked face,
                // where the along-edge distance stays unchanged.
                doorGemel.ParamObj.DistanceY += CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (doorGemel.ParamObj.Direction == OperatePlaneFlags.BASEFACE_Y)
            {
                if (doorGemel.ParamObj.ArrowFace == OperatePlaneFlags.FORWARDFACE_X)
                {
                    if (doorGemel.ParamObj.isDownPos)
                    {
                        doorGemel.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else
                    {
                        doorGemel.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                else if (doorGemel.ParamObj.ArrowFace == OperatePlaneFlags.FORWARDFACE_Y)
                {
                    if (doorGemel.ParamObj.isDownPos)
                    {
                        doorGemel.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else
                    {
                        doorGemel.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                // BASEFACE_Y takes the same along-edge steps as BASEFACE_X, but subtracts the Y
                // move from DistanceY where BASEFACE_X adds it.
                doorGemel.ParamObj.DistanceY -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (doorGemel.ParamObj.Direction == OperatePlaneFlags.FORWARDFACE_X)
            {
                // In the FORWARDFACE directions, the arrow is tested against the BASEFACE values,
                // and the Y move feeds the along-edge distance.
                if (doorGemel.ParamObj.ArrowFace == OperatePlaneFlags.BASEFACE_X)
                {
                    if (doorGemel.ParamObj.isDownPos)
                    {
                        doorGemel.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else
                    {
                        doorGemel.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
                else if (doorGemel.ParamObj.ArrowFace == OperatePlaneFlags.BASEFACE_Y)
                {
                    if (doorGemel.ParamObj.isDownPos)
                    {
                        doorGemel.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else
                    {
                        doorGemel.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
                // The X move feeds DistanceY here, the opposite of the BASEFACE directions.
                // Example: XPlusMoveDistance 10 moves DistanceY from 50 to 60.
                doorGemel.ParamObj.DistanceY += CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (doorGemel.ParamObj.Direction == OperatePlaneFlags.FORWARDFACE_Y)
            {
                if (doorGemel.ParamObj.ArrowFace == OperatePlaneFlags.BASEFACE_X)
                {
                    if (doorGemel.ParamObj.isDownPos)
                    {
                        doorGemel.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else
                    {
                        doorGemel.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
                else if (doorGemel.ParamObj.ArrowFace == OperatePlaneFlags.BASEFACE_Y)
                {
                    if (doorGemel.ParamObj.isDownPos)
                    {
                        doorGemel.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else
                    {
                        doorGemel.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
                // FORWARDFACE_Y subtracts the X move from DistanceY, mirroring the addition made
                // for FORWARDFACE_X.
                doorGemel.ParamObj.DistanceY -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }

            // The rebuild receives the value returned by ObjectHelper.DeepCopy, not
            // doorGemel.ParamObj itself. The edits above were already written into ParamObj.
            var param = ObjectHelper.DeepCopy(doorGemel.ParamObj);

            //操作
            var results = netCore.ParamHelper.ParamToDoorGemel.GetEditDoorGemelFromParamSub(panel, param, doorGemel, doorGemel.ParentGuIdCode);

            // Hinges live in panel.DoorGemels, not ObjCollection. Every entry sharing this
            // GuIdCode is removed, so duplicate entries go as well.
            panel.DoorGemels.RemoveAll(it => it.GuIdCode == doorGemel.GuIdCode);

            //结果写回主集合
            panel.DoorGemels.AddRange(results);
        }
        public override void Rotate(CBasePanel panel, BaseCamObject oldBaseCamObject, Vector3 normal, double rAngle, Vector3 delPtV)
        {
            throw new NotSupportedException();
        }

        public override void SaveParam(object param)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Simulation is not offered for hinges, so calling it always throws NotSupportedException.
        /// </summary>
        public override void Simu()
        {
            throw new NotSupportedException();
        }
    }
}
