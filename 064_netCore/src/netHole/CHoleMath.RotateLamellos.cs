/*
 * Rotates a panel's lamello features about the given normal by rAngle and returns new features
 * with their faces and directions remapped, built from copies made by ObjectHelper.DeepCopy. The
 * angle is sorted only against π: above, below or exactly equal picks the 270-degree, 90-degree or
 * plain face-mapping helper, and each helper is given the axis flags derived once from the normal.
 * Features without a parameter object are moved directly by rotating and then shifting their
 * center. The rest have their parameters remapped, copied into the source parameters, and are
 * rebuilt against the panel. Each result then goes through the suffix pass before it is collected.
 */
using netDxf;
using netHoleModel;
using System;
using System.Collections.Generic;
using System.Windows;
using NceCrcHelper;
using netCore;
using Obledex.Phoenix.Framework;
using DoorToolManagement;
using DrillService;
using Clipper2Lib;
using netToolLib;
using netDxf.Collections;
using netModel.netUiData;

namespace netHole
{
    /// <summary>
    ///  用于计算点相关的数据
    /// </summary>
    public partial class CHoleMath
    {
        //板件向量旋转（在原先板件向量旋转需求上）应用到测孔板的表面孔位
        private static List<CBaseLamello> RotateLamellos(List<CBaseLamello> oldLamellos, Vector3 normal, double rAngle, Vector3 deltaPtV,
            CBasePanel panel)
        {
            // Results are collected in input order; an empty input gives an empty list, and a null
            // input throws when the foreach starts.
            List<CBaseLamello> newLamellos = new List<CBaseLamello>();

            // The axis flags depend only on normal, so they are computed once and used as the
            // source plane for every face remap below.
            OperatePlaneFlags oldSourceOperatePlane
                = GetRotateAxis(normal);
            foreach (CBaseLamello oldLamello in oldLamellos)
            {
                // All writes go to the copy; oldLamello is only read from, so each mapped field
                // comes from the original value.
                CBaseLamello newLamello = ObjectHelper.DeepCopy(oldLamello);
                // paramObj is the same object as newLamello.ParamObj, so the offset and IsDirX
                // changes made through it below are carried into the rebuild.
                LamelloParam paramObj = newLamello.ParamObj;

                if (paramObj is null) //分离板孔，直接操作BaseLamello
                {
                    // The center is rotated from the original point and shifted only afterwards,
                    // so deltaPtV itself is never rotated.
                    newLamello.CenterPoint = MathHelper.RotateAboutAxis(oldLamello.CenterPoint, normal, rAngle);
                    // Example: rAngle = 3π/2 ≈ 4.712 is above π and takes the 270-degree mapping;
                    // π/2 ≈ 1.571 takes the 90-degree mapping; only an exact Math.PI reaches the
                    // plain mapping, which leaves Direction unchanged.
                    if (rAngle > Math.PI)
                    {
                        newLamello.OperatePlane = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, oldLamello.OperatePlane);
                        newLamello.ObliqueFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, oldLamello.ObliqueFace);
                        // Both the 90- and 270-degree branches toggle Direction; any value other
                        // than Y becomes Y.
                        if (newLamello.Direction == LamelloDirType.Y)
                            newLamello.Direction = LamelloDirType.X;
                        else
                            newLamello.Direction = LamelloDirType.Y;
                    }
                    else if (rAngle < Math.PI)
                    {
                        newLamello.OperatePlane = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, oldLamello.OperatePlane);
                        newLamello.ObliqueFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, oldLamello.ObliqueFace);
                        if (newLamello.Direction == LamelloDirType.Y)
                            newLamello.Direction = LamelloDirType.X;
                        else
                            newLamello.Direction = LamelloDirType.Y;
                    }
                    else
                    {
                        newLamello.OperatePlane = ChangeOtherOperateType(oldSourceOperatePlane, oldLamello.OperatePlane);
                        newLamello.ObliqueFace = ChangeOtherOperateType(oldSourceOperatePlane, oldLamello.ObliqueFace);
                    }
                    // The translation is added after the rotation, so the shift is applied as
                    // given in the rotated frame.
                    newLamello.CenterPoint += deltaPtV;
                }
                else //分离板，暗孔，插座
                {
                    if (rAngle > Math.PI)
                    {
                        newLamello.OperatePlane = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, oldLamello.OperatePlane);
                        newLamello.ObliqueFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, oldLamello.ObliqueFace);
                        // CurFace, Direction, ArrowFace and ZDirDatumFace go through the same face
                        // mapping as OperatePlane, so the rebuild receives one consistent set of
                        // faces.
                        newLamello.ParamObj.CurFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, oldLamello.ParamObj.CurFace);
                        newLamello.ParamObj.Direction = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, oldLamello.ParamObj.Direction);
                        newLamello.ParamObj.ArrowFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, oldLamello.ParamObj.ArrowFace);
                        newLamello.ParamObj.ZDirDatumFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, oldLamello.ParamObj.ZDirDatumFace);

                        // The source parameters get the same mapped faces so they stay in step
                        // with ParamObj; the is-test alone already excludes null.
                        if (newLamello.ParamSourceObj != null && newLamello.ParamSourceObj is LamelloParam)
                        {
                            newLamello.ParamSourceObj.CurFace = newLamello.ParamObj.CurFace;
                            newLamello.ParamSourceObj.Direction = newLamello.ParamObj.Direction;
                            newLamello.ParamSourceObj.ArrowFace = newLamello.ParamObj.ArrowFace;
                            newLamello.ParamSourceObj.ZDirDatumFace = newLamello.ParamObj.ZDirDatumFace;
                        }
                        // The offsets trade places, e.g. XOffset 10 and YOffset 25 become XOffset
                        // 25 and YOffset 10.
                        double t = paramObj.YOffset;
                        paramObj.YOffset = paramObj.XOffset;
                        paramObj.XOffset = t;
                        // Direction is toggled as in the parameterless branch, and IsDirX is set
                        // alongside it: false when the result is X, true when it is Y.
                        if (newLamello.Direction == LamelloDirType.Y)
                        {
                            newLamello.Direction = LamelloDirType.X;
                            paramObj.IsDirX = false;
                        }
                        else
                        {
                            newLamello.Direction = LamelloDirType.Y;
                            paramObj.IsDirX = true;
                        }
                    }
                    else if (rAngle < Math.PI)
                    {
                        // Same steps as the 270-degree branch; only the mapping helper differs.
                        newLamello.OperatePlane = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, oldLamello.OperatePlane);
                        newLamello.ObliqueFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, oldLamello.ObliqueFace);
                        newLamello.ParamObj.CurFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, oldLamello.ParamObj.CurFace);
                        newLamello.ParamObj.Direction = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, oldLamello.ParamObj.Direction);
                        newLamello.ParamObj.ArrowFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, oldLamello.ParamObj.ArrowFace);
                        newLamello.ParamObj.ZDirDatumFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, oldLamello.ParamObj.ZDirDatumFace);

                        if (newLamello.ParamSourceObj != null && newLamello.ParamSourceObj is LamelloParam)
                        {
                            newLamello.ParamSourceObj.CurFace = newLamello.ParamObj.CurFace;
                            newLamello.ParamSourceObj.Direction = newLamello.ParamObj.Direction;
                            newLamello.ParamSourceObj.ArrowFace = newLamello.ParamObj.ArrowFace;
                            newLamello.ParamSourceObj.ZDirDatumFace = newLamello.ParamObj.ZDirDatumFace;
                        }
                        double t = paramObj.YOffset;
                        paramObj.YOffset = paramObj.XOffset;
                        paramObj.XOffset = t;
                        if (newLamello.Direction == LamelloDirType.Y)
                        {
                            newLamello.Direction = LamelloDirType.X;
                            paramObj.IsDirX = false;
                        }
                        else
                        {
                            newLamello.Direction = LamelloDirType.Y;
                            paramObj.IsDirX = true;
                        }
                    }
                    else
                    {
                        // At exactly π the faces are remapped, but the offsets, Direction and
                        // IsDirX are left as they were.
                        newLamello.OperatePlane = ChangeOtherOperateType(oldSourceOperatePlane, oldLamello.OperatePlane);
                        newLamello.ObliqueFace = ChangeOtherOperateType(oldSourceOperatePlane, oldLamello.ObliqueFace);
                        newLamello.ParamObj.CurFace = ChangeOtherOperateType(oldSourceOperatePlane, oldLamello.ParamObj.CurFace);
                        newLamello.ParamObj.Direction = ChangeOtherOperateType(oldSourceOperatePlane, oldLamello.ParamObj.Direction);
                        newLamello.ParamObj.ArrowFace = ChangeOtherOperateType(oldSourceOperatePlane, oldLamello.ParamObj.ArrowFace);
                        newLamello.ParamObj.ZDirDatumFace = ChangeOtherOperateType(oldSourceOperatePlane, oldLamello.ParamObj.ZDirDatumFace);

                        if (newLamello.ParamSourceObj != null && newLamello.ParamSourceObj is LamelloParam)
                        {
                            newLamello.ParamSourceObj.CurFace = newLamello.ParamObj.CurFace;
                            newLamello.ParamSourceObj.Direction = newLamello.ParamObj.Direction;
                            newLamello.ParamSourceObj.ArrowFace = newLamello.ParamObj.ArrowFace;
                            newLamello.ParamSourceObj.ZDirDatumFace = newLamello.ParamObj.ZDirDatumFace;
                        }
                    }
                    // Custom hypotenuse end points are stored in the parameters rather than
                    // derived from the center, so they are rotated and shifted separately with the
                    // same normal, angle and offset.
                    if (oldLamello.ParamObj.IsHypotenuseCustomize)
                    {
                        newLamello.ParamObj.HypotenuseStartEndPoint = ChangeRotateHypotenusePoints(normal, rAngle, deltaPtV, oldLamello.ParamObj.HypotenuseStartEndPoint);

                        if (newLamello.ParamSourceObj != null && newLamello.ParamSourceObj is LamelloParam)
                            newLamello.ParamSourceObj.HypotenuseStartEndPoint = newLamello.ParamObj.HypotenuseStartEndPoint;
                    }
                    // The feature is rebuilt from its updated parameters, so newLamello is replaced here;
                    // edits made to newLamello before this point survive only if they live in ParamObj or
                    // ParamSourceObj.
                    newLamello = netCore.ParamHelper.ParamToLamello.ConvertParamToCLamello(
                        newLamello.ParamObj,
                        panel,
                        newLamello.ParentMainGuIdCode,
                        newLamello.ParamSourceObj);
                }
                //根据boardType和正反面等进行参数过滤
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(newLamello, false);
                // For parameter-based features the object added here is the one returned by the
                // rebuild, not the deep copy.
                newLamellos.Add(newLamello);
            }
            return newLamellos;
        }
    }
}
