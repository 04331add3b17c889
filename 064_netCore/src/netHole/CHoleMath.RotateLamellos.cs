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
            List<CBaseLamello> newLamellos = new List<CBaseLamello>();

            // The axis is derived once from the normal, and every face mapping below is relative
            // to it.
            OperatePlaneFlags oldSourceOperatePlane
                = GetRotateAxis(normal);
            foreach (CBaseLamello bas in oldLamellos)
            {
                // Each feature is deep-copied first so the caller's list and its features keep
                // their old placement.
                CBaseLamello b = (CBaseLamello)ObjectHelper.DeepCopy(bas);
                LamelloParam paramObj = b.ParamObj;

                // With no parameter object there is nothing to rebuild from, so the point, faces
                // and direction are changed directly on the copy.
                if (paramObj is null) //分离板孔，直接操作BaseLamello
                {
                    b.CenterPoint = MathHelper.RotateAboutAxis(bas.CenterPoint, normal, rAngle);
                    // Angles above π take the 270° face mapping and angles below π the 90°
                    // mapping; only an angle exactly equal to π reaches the half-turn branch.
                    if (rAngle > Math.PI)
                    {
                        b.OperatePlane = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, bas.OperatePlane);
                        b.ObliqueFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, bas.ObliqueFace);
                        // A quarter turn in either direction swaps the feature's X and Y
                        // orientation, while a half turn keeps it.
                        if (b.Direction == LamelloDirType.Y)
                            b.Direction = LamelloDirType.X;
                        else
                            b.Direction = LamelloDirType.Y;
                    }
                    else if (rAngle < Math.PI)
                    {
                        b.OperatePlane = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, bas.OperatePlane);
                        b.ObliqueFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, bas.ObliqueFace);
                        if (b.Direction == LamelloDirType.Y)
                            b.Direction = LamelloDirType.X;
                        else
                            b.Direction = LamelloDirType.Y;
                    }
                    else
                    {
                        b.OperatePlane = ChangeOtherOperateType(oldSourceOperatePlane, bas.OperatePlane);
                        b.ObliqueFace = ChangeOtherOperateType(oldSourceOperatePlane, bas.ObliqueFace);
                    }
                    // The shift is added after the rotation about the axis, so deltaPtV is
                    // measured in the rotated frame.
                    b.CenterPoint += deltaPtV;
                }
                else //分离板，暗孔，插座
                {
                    if (rAngle > Math.PI)
                    {
                        b.OperatePlane = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, bas.OperatePlane);
                        b.ObliqueFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, bas.ObliqueFace);
                        b.ParamObj.CurFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, bas.ParamObj.CurFace);
                        b.ParamObj.Direction = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, bas.ParamObj.Direction);
                        b.ParamObj.ArrowFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, bas.ParamObj.ArrowFace);
                        b.ParamObj.ZDirDatumFace = ChangeOtherOperateTypeBy270D(oldSourceOperatePlane, bas.ParamObj.ZDirDatumFace);

                        // ParamSourceObj is kept in step with ParamObj so both hand the same faces
                        // to the rebuild below.
                        if (b.ParamSourceObj != null && b.ParamSourceObj is LamelloParam)
                        {
                            b.ParamSourceObj.CurFace = b.ParamObj.CurFace;
                            b.ParamSourceObj.Direction = b.ParamObj.Direction;
                            b.ParamSourceObj.ArrowFace = b.ParamObj.ArrowFace;
                            b.ParamSourceObj.ZDirDatumFace = b.ParamObj.ZDirDatumFace;
                        }
                        // A quarter turn swaps the panel's X and Y axes, so the two offsets trade
                        // places. The half-turn branch leaves them as they are.
                        double t = paramObj.YOffset;
                        paramObj.YOffset = paramObj.XOffset;
                        paramObj.XOffset = t;
                        // IsDirX is set to match the new Direction: X gives false and Y gives
                        // true, the same pairing the assignments here keep.
                        if (b.Direction == LamelloDirType.Y)
                        {
                            b.Direction = LamelloDirType.X;
                            paramObj.IsDirX = false;
                        }
                        else
                        {
                            b.Direction = LamelloDirType.Y;
                            paramObj.IsDirX = true;
                        }
                    }
                    else if (rAngle < Math.PI)
                    {
                        b.OperatePlane = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, bas.OperatePlane);
                        b.ObliqueFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, bas.ObliqueFace);
                        b.ParamObj.CurFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, bas.ParamObj.CurFace);
                        b.ParamObj.Direction = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, bas.ParamObj.Direction);
                        b.ParamObj.ArrowFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, bas.ParamObj.ArrowFace);
                        b.ParamObj.ZDirDatumFace = ChangeOtherOperateTypeBy90D(oldSourceOperatePlane, bas.ParamObj.ZDirDatumFace);

                        if (b.ParamSourceObj != null && b.ParamSourceObj is LamelloParam)
                        {
                            b.ParamSourceObj.CurFace = b.ParamObj.CurFace;
                            b.ParamSourceObj.Direction = b.ParamObj.Direction;
                            b.ParamSourceObj.ArrowFace = b.ParamObj.ArrowFace;
                            b.ParamSourceObj.ZDirDatumFace = b.ParamObj.ZDirDatumFace;
                        }
                        double t = paramObj.YOffset;
                        paramObj.YOffset = paramObj.XOffset;
                        paramObj.XOffset = t;
                        if (b.Direction == LamelloDirType.Y)
                        {
                            b.Direction = LamelloDirType.X;
                            paramObj.IsDirX = false;
                        }
                        else
                        {
                            b.Direction = LamelloDirType.Y;
                            paramObj.IsDirX = true;
                        }
                    }
                    else
                    {
                        b.OperatePlane = ChangeOtherOperateType(oldSourceOperatePlane, bas.OperatePlane);
                        b.ObliqueFace = ChangeOtherOperateType(oldSourceOperatePlane, bas.ObliqueFace);
                        b.ParamObj.CurFace = ChangeOtherOperateType(oldSourceOperatePlane, bas.ParamObj.CurFace);
                        b.ParamObj.Direction = ChangeOtherOperateType(oldSourceOperatePlane, bas.ParamObj.Direction);
                        b.ParamObj.ArrowFace = ChangeOtherOperateType(oldSourceOperatePlane, bas.ParamObj.ArrowFace);
                        b.ParamObj.ZDirDatumFace = ChangeOtherOperateType(oldSourceOperatePlane, bas.ParamObj.ZDirDatumFace);

                        if (b.ParamSourceObj != null && b.ParamSourceObj is LamelloParam)
                        {
                            b.ParamSourceObj.CurFace = b.ParamObj.CurFace;
                            b.ParamSourceObj.Direction = b.ParamObj.Direction;
                            b.ParamSourceObj.ArrowFace = b.ParamObj.ArrowFace;
                            b.ParamSourceObj.ZDirDatumFace = b.ParamObj.ZDirDatumFace;
                        }
                    }
                    // Custom slanted start and end points are stored as explicit coordinates, so
                    // they are rotated and shifted on their own here.
                    if (bas.ParamObj.IsHypotenuseCustomize)
                    {
                        b.ParamObj.HypotenuseStartEndPoint = ChangeRotateHypotenusePoints(normal, rAngle, deltaPtV, bas.ParamObj.HypotenuseStartEndPoint);

                        if (b.ParamSourceObj != null && b.ParamSourceObj is LamelloParam)
                            b.ParamSourceObj.HypotenuseStartEndPoint = b.ParamObj.HypotenuseStartEndPoint;
                    }
                    // The feature is rebuilt from its updated parameters, so b is replaced here;
                    // edits made to b before this point survive only if they live in ParamObj or
                    // ParamSourceObj.
                    b = netCore.ParamHelper.ParamToLamello.ConvertParamToCLamello(
                        b.ParamObj,
                        panel,
                        b.ParentMainGuIdCode,
                        b.ParamSourceObj);
                }
                //根据boardType和正反面等进行参数过滤
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(b, false);
                newLamellos.Add(b);
            }
            // The result holds one feature for each input, in input order; an empty input gives an
            // empty list.
            return newLamellos;
        }
    }
}
