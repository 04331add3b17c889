/*
 * Moves a door handle or lock fitting by applying the globally configured X and Y move distances
 * to its position parameters. The parameters change only for some handle types. A fixed set of
 * types returns at once, with no edit and no rebuild. A second set shifts DistanceX unless the
 * handle is centered, and only ROUND and SQUARE also shift DistanceY. The edited parameters go to
 * ParamToDoorHandle, and the rebuilt object replaces the old one in panel.ObjCollection. Every
 * other operation throws NotSupportedException.
 */
using System;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using DoorHandlesType = netModel.netHole.EnumFlags.DoorHandlesType;

namespace netCore.Strategy.Impl
{
    /// <summary>
    /// 门把手
    /// </summary>
    internal class DoorHandleStrategy : AbstractStrategy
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
            // A direct cast, so other object types throw InvalidCastException. For PULL,
            // COLLISION, PRESENTWEAPON, SIDEPUSH and GRAVITYPANELTOP, the method returns right
            // away, and the panel keeps the original object unchanged.
            var handle = (CBaseDoorHandle)camObject;

            //拉手，防撞轨，丝杆手柄，侧推式重力锁体，重力式执手锁插门板 不可以修改，不可平移
            if (handle.ParamObj.DoorHandleType == DoorHandlesType.PULL ||
                handle.ParamObj.DoorHandleType == DoorHandlesType.COLLISION ||
                handle.ParamObj.DoorHandleType == DoorHandlesType.PRESENTWEAPON ||
                handle.ParamObj.DoorHandleType == DoorHandlesType.SIDEPUSH ||
                handle.ParamObj.DoorHandleType == DoorHandlesType.GRAVITYPANELTOP)
                return;

            #region 距离

            //不是距离中心，且双编辑有效参数才做change
            if (!handle.ParamObj.IsDistanceMiddle)
            {
                // DistanceX is only adjusted when IsDistanceMiddle is false and the type is in
                // this list. A handle type outside the list keeps its DistanceX, but still reaches
                // the DistanceY step and the rebuild.
                if (//高品质执手锁，卧式T型把手（含平开门T型把手），立式T型把手（含平开门T型把手），镜座（圆），镜座（方），压铸把手，重力式执手锁任意侧边，穿心拉手
                    handle.ParamObj.DoorHandleType == DoorHandlesType.PERFORMANCEQUALITY ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.HORIZONTALT ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.UPRIGHTT ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.ROUND ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.SQUARE ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.DIECASTING ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.GRAVITYLOCKSIDE ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.MAGICPULL ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.UPRIGHTM ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.HORIZONTALM ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.LOCKINANGLE ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.ROUND2 ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.SQUARE2 ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.GRAVITYDOORMACHINING ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.OPENANDPUSH ||
                    handle.ParamObj.DoorHandleType == DoorHandlesType.CLIMBINGROPE)
                {
                    // For BASEFACE directions, the X move is used: it is subtracted when the arrow
                    // points to FORWARDFACE_X and added otherwise. Example: with XPlusMoveDistance
                    // 10, DistanceX 120 becomes 110 for FORWARDFACE_X, or 130 for any other arrow
                    // face.
                    if (handle.ParamObj.Direction == OperatePlaneFlags.BASEFACE_X ||
                        handle.ParamObj.Direction == OperatePlaneFlags.BASEFACE_Y)
                    {
                        if (handle.ParamObj.ArrowFace == OperatePlaneFlags.FORWARDFACE_X)
                        {
                            handle.ParamObj.DistanceX -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        else
                        {
                            handle.ParamObj.DistanceX += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                    }
                    else if (handle.ParamObj.ArrowFace == OperatePlaneFlags.BASEFACE_X)
                    {
                        // For FORWARDFACE directions, the Y move is used instead: it is subtracted
                        // when the arrow points to BASEFACE_X and added otherwise.
                        handle.ParamObj.DistanceX -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else
                    {
                        handle.ParamObj.DistanceX += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
            }
            #endregion

            #region 距侧面

            // Only ROUND and SQUARE shift DistanceY. ROUND2 and SQUARE2 do not take this step. The
            // sign and axis follow Direction: BASEFACE_X adds Y, BASEFACE_Y subtracts Y,
            // FORWARDFACE_X adds X, and FORWARDFACE_Y subtracts X.
            if (handle.ParamObj.DoorHandleType == DoorHandlesType.ROUND || handle.ParamObj.DoorHandleType == DoorHandlesType.SQUARE)
            {
                if (handle.ParamObj.Direction == OperatePlaneFlags.BASEFACE_X)
                {
                    handle.ParamObj.DistanceY += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (handle.ParamObj.Direction == OperatePlaneFlags.BASEFACE_Y)
                {
                    handle.ParamObj.DistanceY -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (handle.ParamObj.Direction == OperatePlaneFlags.FORWARDFACE_X)
                {
                    handle.ParamObj.DistanceY += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (handle.ParamObj.Direction == OperatePlaneFlags.FORWARDFACE_Y)
                {
                    handle.ParamObj.DistanceY -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
            }
            #endregion

            // Rebuilds from handle.ParamObj, which was edited in place, so the old handle also
            // holds the shifted values.
            var chacheObject = netCore.ParamHelper.ParamToDoorHandle.GetDoorHandleFromParam(panel, handle.ParamObj, handle);

            // The old handle is removed before the rebuilt one is added, so only one copy stays in
            // the panel.
            panel.ObjCollection.Remove(handle);
            panel.ObjCollection.Add(chacheObject);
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
        /// Handles support Move only, so simulation always throws NotSupportedException.
        /// </summary>
        public override void Simu()
        {
            throw new NotSupportedException();
        }
    }
}
