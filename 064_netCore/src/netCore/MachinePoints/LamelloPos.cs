/*
 * Builds ordered lists of MachiningSpeedPoint for two kinds of cut made around a centre point: a
 * saw path that plunges and swings, and an arc-shaped milling path. Each of the three static
 * methods first lays its points out in a local frame around the origin. It then rotates them to
 * suit the face flags: a quarter or half turn about Z, a 45° tilt for oblique faces, or a turn
 * into a vertical plane for Top/Bottom. Only after that does it add vectorCenter. The methods
 * share no state, so they can be called in any order. Their points feed the MachiningSpeedPoint
 * constructors, whose speed type and flag decide how each move is run.
 */
using netDxf;
using netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Holds no fields; every method is static and works only from its arguments.
    /// </summary>
    public class LamelloPos
    {
        /// <summary>
        /// Returns six points for a saw cut on a 45° face, all SpeedType.ZIndex with the flag set
        /// to true: a safe point, then the plunge at depth, a swing to Z −jumpingDistance, a swing
        /// to Z +jumpingDistance, a return to Z 0, and the safe point again. For example, with
        /// ObliqueFrontX, depth 8 and jumpingDistance 3, the local points before the tilt are
        /// (0,8,0), (0,8,−3), (0,8,3) and (0,8,0), and the safe point is (0,−SafeDist,0).
        /// </summary>
        public static List<MachiningSpeedPoint> GetObliqueLamelloSawPathPoints(OperatePlaneFlags MainFace, OperatePlaneFlags ObliqueFace, double depth, double jumpingDistance, Vector3 vectorCenter, CTool tool)
        {
            // The depth offset goes along Y for the X faces and along X for the Y faces, with Back
            // faces using the opposite sign. Any other MainFace leaves the point at the origin and
            // skips the tilt below.
            Vector3 intoPoint = Vector3.Zero;

            switch (MainFace)
            {
                case OperatePlaneFlags.ObliqueFrontX:
                    {
                        intoPoint.Y += depth;
                    }
                    break;
                case OperatePlaneFlags.ObliqueBackX:
                    {
                        intoPoint.Y -= depth;
                    }
                    break;
                case OperatePlaneFlags.ObliqueFrontY:
                    {
                        intoPoint.X += depth;
                    }
                    break;
                case OperatePlaneFlags.ObliqueBackY:
                    {
                        intoPoint.X -= depth;
                    }
                    break;
            }

            //出点
            List<Vector3> tmpPoints = new List<Vector3>();
            // The first point is the plunge position at Z 0, before any swing.
            tmpPoints.Add(intoPoint);

            // The swing runs through −jumpingDistance, then +jumpingDistance, then back to 0. The
            // blade therefore sweeps both ways and ends over the plunge point before it retracts.
            intoPoint.Z =-jumpingDistance;
            tmpPoints.Add(intoPoint);

            intoPoint.Z = jumpingDistance;
            tmpPoints.Add(intoPoint);

            intoPoint.Z = 0;
            tmpPoints.Add(intoPoint);

            //旋转主面法线
            for (int i = 0; i < tmpPoints.Count; i++)
            {
                switch (MainFace)
                {
                    case OperatePlaneFlags.ObliqueFrontX:
                        {
                            //核板后
                            if (ObliqueFace == OperatePlaneFlags.Top)
                            {
                                tmpPoints[i] = MathHelper.RotateAboutAxis(tmpPoints[i], -Vector3.UnitX, Math.PI / 4);//45度斜面
                            }
                            else
                            {
                                tmpPoints[i] = MathHelper.RotateAboutAxis(tmpPoints[i], Vector3.UnitX, Math.PI / 4);//45度斜面
                            }
                        }
                        break;
                    case OperatePlaneFlags.ObliqueBackX:
                        {
                            //核板后
                            if (ObliqueFace == OperatePlaneFlags.Top)
                            {
                                tmpPoints[i] = MathHelper.RotateAboutAxis(tmpPoints[i], Vector3.UnitX, Math.PI / 4);//45度斜面
                            }
                            else
                            {
                                tmpPoints[i] = MathHelper.RotateAboutAxis(tmpPoints[i], -Vector3.UnitX, Math.PI / 4);//45度斜面
                            }

                        }
                        break;
                    case OperatePlaneFlags.ObliqueFrontY:
                        {
                            //核板后
                            if (ObliqueFace == OperatePlaneFlags.Top)
                            {
                                tmpPoints[i] = MathHelper.RotateAboutAxis(tmpPoints[i], Vector3.UnitY, Math.PI / 4);//45度斜面
                            }
                            else
                            {
                                tmpPoints[i] = MathHelper.RotateAboutAxis(tmpPoints[i], -Vector3.UnitY, Math.PI / 4);//45度斜面
                            }
                        }
                        break;
                    case OperatePlaneFlags.ObliqueBackY:
                        {
                            
                            //核板后
                            if (ObliqueFace == OperatePlaneFlags.Top)
                            {
                                tmpPoints[i] = MathHelper.RotateAboutAxis(tmpPoints[i], -Vector3.UnitY, Math.PI / 4);//45度斜面
                            }
                            else
                            {
                                tmpPoints[i] = MathHelper.RotateAboutAxis(tmpPoints[i], Vector3.UnitY, Math.PI / 4);//45度斜面
                            }
                        }
                        break;
                }
            }

            // The offset is added only after the tilt, so the tilt happens around vectorCenter and
            // not around the world origin.
            List<MachiningSpeedPoint> finalPoints = new List<MachiningSpeedPoint>();
            for (int i = 0; i < tmpPoints.Count; i++)
            {
                tmpPoints[i] += vectorCenter;
                finalPoints.Add(new MachiningSpeedPoint(tmpPoints[i], SpeedType.ZIndex, true));
            }

            // The safe point sits SafeDist away on the side opposite to the depth offset. For
            // ObliqueFrontX the depth goes toward +Y and the safe point toward −Y.
            Vector3 safeHome = Vector3.Zero;
            switch (MainFace)
            {
                case OperatePlaneFlags.ObliqueFrontX:
                    safeHome.Y -= tool.SafeDist;
                    break;
                case OperatePlaneFlags.ObliqueBackX:
                    safeHome.Y += tool.SafeDist;
                    break;
                case OperatePlaneFlags.ObliqueFrontY:
                    safeHome.X -= tool.SafeDist;
                    break;
                case OperatePlaneFlags.ObliqueBackY:
                    safeHome.X += tool.SafeDist;
                    break;
            }

            //旋转主面法线
            switch (MainFace)
            {
                case OperatePlaneFlags.ObliqueFrontX:
                    {
                        //核板后
                        if (ObliqueFace == OperatePlaneFlags.Top)
                        {
                            safeHome = MathHelper.RotateAboutAxis(safeHome, -Vector3.UnitX, Math.PI / 4);//45度斜面
                        }
                        else
                        {
                            safeHome = MathHelper.RotateAboutAxis(safeHome, Vector3.UnitX, Math.PI / 4);//45度斜面
                        }
                    }
                    break;
                case OperatePlaneFlags.ObliqueBackX:
                    {
                        //核板后
                        if (ObliqueFace == OperatePlaneFlags.Top)
                        {
                            safeHome = MathHelper.RotateAboutAxis(safeHome, Vector3.UnitX, Math.PI / 4);//45度斜面
                        }
                        else
                        {
                            safeHome = MathHelper.RotateAboutAxis(safeHome, -Vector3.UnitX, Math.PI / 4);//45度斜面
                        }

                    }
                    break;
                case OperatePlaneFlags.ObliqueFrontY:
                    {
                        //核板后
                        if (ObliqueFace == OperatePlaneFlags.Top)
                        {
                            safeHome = MathHelper.RotateAboutAxis(safeHome, Vector3.UnitY, Math.PI / 4);//45度斜面
                        }
                        else
                        {
                            safeHome = MathHelper.RotateAboutAxis(safeHome, -Vector3.UnitY, Math.PI / 4);//45度斜面
                        }
                    }
                    break;
                case OperatePlaneFlags.ObliqueBackY:
                    {

                        //核板后
                        if (ObliqueFace == OperatePlaneFlags.Top)
                        {
                            safeHome = MathHelper.RotateAboutAxis(safeHome, -Vector3.UnitY, Math.PI / 4);//45度斜面
                        }
                        else
                        {
                            safeHome = MathHelper.RotateAboutAxis(safeHome, Vector3.UnitY, Math.PI / 4);//45度斜面
                        }
                    }
                    break;
            }

            safeHome += vectorCenter;
            // The safe point is put at both ends, so the path starts and ends at the same retract
            // position.
            finalPoints.Insert(0, new MachiningSpeedPoint(safeHome, SpeedType.ZIndex, true));
            finalPoints.Add(new MachiningSpeedPoint(safeHome, SpeedType.ZIndex, true));
            return finalPoints;
        }

        /// <summary>
        /// Returns four points for an axis-aligned saw cut: the plunge, a swing to
        /// −jumpingDistance, a swing to +jumpingDistance, and a return to centre. distFace is half
        /// the tool diameter minus the depth; it is the offset of the blade centre from
        /// vectorCenter. For example, diameter 100 and depth 8 give 42. Depth 60 gives −10, which
        /// moves the point the other way. These points use the one-argument MachiningSpeedPoint
        /// constructor, unlike the other two methods.
        /// </summary>
        public static List<MachiningSpeedPoint> GetLamelloSawPathPoints(OperatePlaneFlags MainFace, double depth, double jumpingDistance, Vector3 vectorCenter, CTool tool, bool isHorX)
        {
            List<MachiningSpeedPoint> finalPoints = new List<MachiningSpeedPoint>();

            //为了方便，产所有面都按物料上面来算 可能是负数 所以可以*2 但是为了保险
            var distFace = tool.Diameter / 2 - depth;
            //出点

            Vector3 intoPoint = vectorCenter;

            //进刀
            switch (MainFace)
            {
                // The X faces shift along Y and the Y faces along X by distFace, with Back faces
                // shifting in the positive direction and Front faces in the negative.
                case OperatePlaneFlags.ObliqueFrontX:
                    {
                        intoPoint.Y -= distFace;
                    }
                    break;
                case OperatePlaneFlags.ObliqueBackX:
                    {
                        intoPoint.Y += distFace;
                    }
                    break;
                case OperatePlaneFlags.ObliqueFrontY:
                    {
                        intoPoint.X -= distFace;
                    }
                    break;
                case OperatePlaneFlags.ObliqueBackY:
                    {
                        intoPoint.X += distFace;
                    }
                    break;
                // Top subtracts depth itself from Z, while Bottom subtracts distFace. Both move
                // downward in Z.
                case OperatePlaneFlags.Top:
                    {
                        intoPoint.Z -= depth;
                    }
                    break;
                case OperatePlaneFlags.Bottom:
                    {
                        intoPoint.Z -= distFace;
                    }
                    break;
                // NoObliqueFace, like any value not listed, keeps the plunge at vectorCenter.
                case OperatePlaneFlags.NoObliqueFace:
                    {

                    }
                    break;
            }

            // The plunge point comes first; every later point copies its offset on the axes that
            // are not swung.
            finalPoints.Add(new MachiningSpeedPoint(intoPoint));
            //左右摆


            if (MainFace == OperatePlaneFlags.Top || MainFace == OperatePlaneFlags.Bottom)
            {
                // On Top and Bottom the swing stays within the face plane: along Y when isHorX is
                // set, otherwise along X. The Z offset from the plunge is kept.
                if (isHorX)
                {

                    // The swing is measured from vectorCenter, not from the plunge point. With
                    // centre Y 200 and jumpingDistance 5, the points go to Y 195, then 205, then
                    // 200.
                    intoPoint.Y = vectorCenter.Y - jumpingDistance;
                    finalPoints.Add(new MachiningSpeedPoint(intoPoint));

                    intoPoint.Y = vectorCenter.Y + jumpingDistance;
                    finalPoints.Add(new MachiningSpeedPoint(intoPoint));
                    intoPoint.Y = vectorCenter.Y;

                    finalPoints.Add(new MachiningSpeedPoint(intoPoint));

                }
                else
                {
                    intoPoint.X = vectorCenter.X - jumpingDistance;
                    finalPoints.Add(new MachiningSpeedPoint(intoPoint));

                    intoPoint.X = vectorCenter.X + jumpingDistance;
                    finalPoints.Add(new MachiningSpeedPoint(intoPoint));
                    intoPoint.X = vectorCenter.X;

                    finalPoints.Add(new MachiningSpeedPoint(intoPoint));
                }
            }
            else
            {
                // On every other face the swing runs along Z around vectorCenter.Z, and the X/Y
                // face offset from the plunge is kept.
                intoPoint.Z = vectorCenter.Z - jumpingDistance;
                finalPoints.Add(new MachiningSpeedPoint(intoPoint));

                intoPoint.Z = vectorCenter.Z + jumpingDistance;
                finalPoints.Add(new MachiningSpeedPoint(intoPoint));
                intoPoint.Z = vectorCenter.Z;

                finalPoints.Add(new MachiningSpeedPoint(intoPoint));
            }



            return finalPoints;
        }
        /// <summary>
        /// 燕尾槽
        /// </summary>
        /// <param name="MainFace"></param>
        /// <param name="ObliqueFace"></param>
        /// <param name="depth"></param>
        /// <param name="length"></param>
        /// <param name="jumpingDistance"></param>
        /// <param name="vectorCenter"></param>
        /// <param name="tool"></param>
        /// <param name="isHorX"></param>
        /// <param name="IsNeedReverse"></param>
        /// <param name="IsSideObject"></param>
        /// <param name="toolCraftType"></param>
        /// <param name="preStart"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GenLamelloMillingPathPoints(OperatePlaneFlags MainFace, OperatePlaneFlags ObliqueFace, double depth, double length, double jumpingDistance, Vector3 vectorCenter, CTool tool, bool isHorX,
            Model.GlobalProcessParamUtil paramStation,
            bool IsNeedReverse, bool IsSideObject, CamObjectToolCraftType toolCraftType, Vector3 preStart)
        {
            // Gives the offset r of the arc centre behind the chord. With length 100 and depth 10,
            // r = (2500 − 100) / 20 = 120. r is positive only while length/2 is greater than
            // depth.
            var r = (Math.Pow(length / 2, 2) - Math.Pow(depth, 2)) / (2 * depth);

            // circumference is the arc radius R = r + depth, for example 130, with the circle
            // centred at (−r, 0). Because R² = r² + (length/2)², the arc passes through (0,
            // ±length/2) and bulges out to (depth, 0).
            var circumference = r + depth;

            // This is the half-angle of the arc. atan(50/120) ≈ 22.62°, and 130·cos(22.62°) − 120
            // = 0, which puts the end of the arc on the chord line x = 0.
            double startAngle = Math.Atan(length / 2 / r);



            // Angles are kept in degrees from here on, starting at the endpoint (0, −length/2).
            double gx = -startAngle * (180 / Math.PI);

            double endAngle = startAngle * (180 / Math.PI);

            var startToolIndex = 0;


            // Only OutToIn sweeps the full arc to +startAngle. Every other mode stops at the apex
            // (angle 0), giving the half arc from (0, −length/2) to (depth, 0); the branches below
            // mirror this half arc to reach the other half.
            if(paramStation.MillingToolPath != (int)ToolPath.OutToIn)
            {
                endAngle = 0;
            }
            double sumAngle = 0;
            double deviation = 0;
            int count = 0;

            // The step angle sumAngle is used as radians, count is the number of whole steps, and
            // deviation is the fraction of one more step. If the call returns false, the list
            // stays empty and the method returns an empty list after the rotations.
            bool isSuccess = CMathHelper.GetCurvePointsCount(gx, endAngle, circumference * 2, circumference * 2, ref sumAngle, ref count, ref deviation);

            List<Vector3> circumferences = new List<Vector3>();
            if (isSuccess)
            {
                // The points are the start point, then count whole steps, then a final step of
                // deviation times sumAngle.
                circumferences.Add(new Vector3(circumference * Math.Cos(gx * (Math.PI / 180)) - r, circumference * Math.Sin(gx * (Math.PI / 180)), 0));
                for (int i = 0; i < count; i++)
                {
                    gx += sumAngle * (180 / Math.PI);
                    circumferences.Add(new Vector3(circumference * Math.Cos(gx * (Math.PI / 180)) - r, circumference * Math.Sin(gx * (Math.PI / 180)), 0));
                }
                gx += deviation * sumAngle * (180 / Math.PI);

                circumferences.Add(new Vector3(circumference * Math.Cos(gx * (Math.PI / 180)) - r, circumference * Math.Sin(gx * (Math.PI / 180)), 0));

                // When the fractional last step lands within 0.1 of the point before it, that
                // earlier point is removed. The endpoint is kept, so the arc still finishes
                // exactly at endAngle.
                if(circumferences.Count>2)
				{
                    if (Vector3.Distance(circumferences[circumferences.Count - 1], circumferences[circumferences.Count - 2]) < 0.1)
                        circumferences.RemoveAt(circumferences.Count - 2);
                }
                

                // By default the switch to ToolIndex speed falls at the middle point; for example,
                // 11 points give index 5.
                startToolIndex = circumferences.Count / 2;

                if (paramStation.MillingToolPath == (int)ToolPath.OutToIn)
                {
                    //从外到内走
                    for (int i = 0; i < circumferences.Count; i++)
                    {
                        if(i > startToolIndex)
                        {
                            // Past the middle, X shrinks from depth back toward 0. The first point
                            // there whose X is below the tool diameter becomes the start of the
                            // ToolIndex segment. If no point qualifies, the middle index stays.
                            if (circumferences[i].X - tool.Diameter < 0)
                            {
                                startToolIndex = i;
                                break;
                            }
                        }
                    }
                }
                else if (paramStation.MillingToolPath == (int)ToolPath.PositiveNegative)
                {
                    //直接做同向跑俩次
                    //正常跑同向2次
                    List<Vector3> positive = new List<Vector3>();
                    // Runs the half arc out and back, then moves along x = −SafeDist from y =
                    // −length/2 to y = +length/2, then runs the mirrored half arc in and back out.
                    positive.AddRange(circumferences);

                    positive.Reverse();

                    circumferences.AddRange(positive);

                    // These two points are in the local frame, on the far side of the chord line
                    // from the bulge, so the move between the two halves stays clear of the cut.
                    circumferences.Add(new Vector3(-tool.SafeDist, (-(length / 2)), 0));
                    circumferences.Add(new Vector3(-tool.SafeDist, (length / 2), 0));

                    List<Vector3> negative = new List<Vector3>();
                    for (int i = 0; i < positive.Count; i++)
                    {
                        // Negating Y mirrors the half arc onto the +Y side. positive runs from the
                        // apex to (0, −length/2), so its mirror runs from the apex to (0,
                        // length/2).
                        negative.Add(new Vector3(positive[i].X, -positive[i].Y, positive[i].Z));
                    }
                    // After this reversal the mirrored half starts at (0, length/2), next to the
                    // second safe point. The later reversal sends it back from the apex to that
                    // end.
                    negative.Reverse();
                    circumferences.AddRange(negative);


                    negative.Reverse();


                    circumferences.AddRange(negative);

                }
                else if (paramStation.MillingToolPath == (int)ToolPath.NegativePositive)
                {
                    //直接做同向跑俩次
                    //反向跑同向2次
                    List<Vector3> negative = new List<Vector3>();
                    // Builds its sequence with the same steps as the branch above: the half arc
                    // out and back, the two safe points, then the mirrored half reversed and
                    // re-reversed.
                    negative.AddRange(circumferences);

                    negative.Reverse();

                    circumferences.AddRange(negative);

                    circumferences.Add(new Vector3(-tool.SafeDist, (-(length / 2)), 0));
                    circumferences.Add(new Vector3(-tool.SafeDist, (length / 2), 0));

                    List<Vector3> positive = new List<Vector3>();
                    for (int i = 0; i < negative.Count; i++)
                    {
                        positive.Add(new Vector3(negative[i].X, -negative[i].Y, negative[i].Z));
                    }
                    positive.Reverse();
                    circumferences.AddRange(positive);

                    // The mirrored list is reversed again, so the list ends by running the
                    // mirrored half back the other way.
                    positive.Reverse();
                    circumferences.AddRange(positive);
                }
            }
            #region 旋转画图 正面
            // The local arc bulges along +X with its chord on Y. Each face turns it about Z:
            // FrontX by π/2, BackX by 3π/2 and BackY by π. ObliqueFrontY is not listed and keeps
            // the local orientation. Top and Bottom turn by π/2 only when isHorX is set.
            switch (MainFace)
            {
                case OperatePlaneFlags.ObliqueFrontX:
                    {
                        for (int i = 0; i < circumferences.Count; i++)
                        {
                            circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitZ, Math.PI / 2);
                        }
                    }
                    break;
                case OperatePlaneFlags.ObliqueBackX:
                    {
                        for (int i = 0; i < circumferences.Count; i++)
                        {
                            circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitZ, Math.PI / 2 + Math.PI);
                        }
                    }
                    break;
                case OperatePlaneFlags.ObliqueBackY:
                    {
                        for (int i = 0; i < circumferences.Count; i++)
                        {
                            circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitZ, Math.PI);
                        }
                    }
                    break;
                case OperatePlaneFlags.Top:
                case OperatePlaneFlags.Bottom:
                    {
                        if (isHorX)
                        {
                            for (int i = 0; i < circumferences.Count; i++)
                            {
                                circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitZ, Math.PI / 2);
                            }
                        }
                    }
                    break;
                case OperatePlaneFlags.NoObliqueFace:
                    {

                    }
                    break;
            }

            #endregion
            #region 非正面旋转
            // This is the same 45° tilt table as the saw method, applied after the Z turn.
            if (ObliqueFace != OperatePlaneFlags.NoObliqueFace)
            {
                for (int i = 0; i < circumferences.Count; i++)
                {
                    switch (MainFace)
                    {
                        case OperatePlaneFlags.ObliqueFrontX:
                            {
                                //核板后
                                if (ObliqueFace == OperatePlaneFlags.Top)
                                {
                                    circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], -Vector3.UnitX, Math.PI / 4);//45度斜面
                                }
                                else
                                {
                                    circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitX, Math.PI / 4);//45度斜面
                                }
                            }
                            break;
                        case OperatePlaneFlags.ObliqueBackX:
                            {
                                //核板后
                                if (ObliqueFace == OperatePlaneFlags.Top)
                                {
                                    circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitX, Math.PI / 4);//45度斜面
                                }
                                else
                                {
                                    circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], -Vector3.UnitX, Math.PI / 4);//45度斜面
                                }

                            }
                            break;
                        case OperatePlaneFlags.ObliqueFrontY:
                            {
                                //核板后
                                if (ObliqueFace == OperatePlaneFlags.Top)
                                {
                                    circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitY, Math.PI / 4);//45度斜面
                                }
                                else
                                {
                                    circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], -Vector3.UnitY, Math.PI / 4);//45度斜面
                                }
                            }
                            break;
                        case OperatePlaneFlags.ObliqueBackY:
                            {

                                //核板后
                                if (ObliqueFace == OperatePlaneFlags.Top)
                                {
                                    circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], -Vector3.UnitY, Math.PI / 4);//45度斜面
                                }
                                else
                                {
                                    circumferences[i] = MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitY, Math.PI / 4);//45度斜面
                                }
                            }
                            break;
                    }
                }
            }

            #endregion

            #region 侧面旋转
            // Turns the arc out of the XY plane into a vertical plane for Top and Bottom. The two
            // faces use opposite angles, and isHorX chooses the X or the Y axis.
            if (MainFace == OperatePlaneFlags.Top)
            {
                for (int i = 0; i < circumferences.Count; i++)
                {
                    circumferences[i] = isHorX ?
                        MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitX, -Math.PI / 2) :
                         MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitY, Math.PI / 2);
                }
            }
            else if (MainFace == OperatePlaneFlags.Bottom)
            {
                for (int i = 0; i < circumferences.Count; i++)
                {
                    circumferences[i] = isHorX ?
                        MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitX, Math.PI / 2) :
                         MathHelper.RotateAboutAxis(circumferences[i], Vector3.UnitY, -Math.PI / 2);
                }
            }
            #endregion


            // The offset is added last, so every rotation above happens around vectorCenter.
            for (int i = 0; i < circumferences.Count; i++)
            {
                circumferences[i] += vectorCenter;

            }


            // The list is empty only when GetCurvePointsCount has failed.
            if (circumferences.Count == 0)
            {
                return new List<MachiningSpeedPoint>();
            }

            // Checks whether the previous start point lies within half the slot length of this
            // path's first point; with length 100 the threshold is 50.
            bool from_from = Vector3.Distance(preStart, circumferences[0]) < (length / 2);



            //如果距离开始小 并且 反转 或者 距离开始大 并且 不反转
            if ((from_from && IsNeedReverse) || (!from_from && !IsNeedReverse))
            {
                //当前起始点距离上一个起始点小于半径
                Vector3 xyz = OperatePlaneUtil.GetInclinedSlotNormal(MainFace, ObliqueFace);
                // The half-turn runs when this nearness check equals IsNeedReverse. It rotates the
                // path by π about the slot normal through vectorCenter. The points keep their
                // order, so the first point moves to a different place in space.
                for (int i = 0; i < circumferences.Count; i++)
                {
                    circumferences[i] = (MathHelper.RotateAboutAxis(circumferences[i] - vectorCenter, xyz, Math.PI) + vectorCenter);
                }
            }



            List<MachiningSpeedPoint> finalPoints = new List<MachiningSpeedPoint>();
            // The flag passed to every point is true for a non-side object with Connect craft, and
            // also for any side object on an oblique face.
            var isCam = (!IsSideObject && toolCraftType == CamObjectToolCraftType.Connect);

            //倾斜面且不为正面的 侧面宽工艺应该是摆锯的 那么可以算斜面 为了方便开启CAM优化
            if (IsSideObject && ObliqueFace != OperatePlaneFlags.NoObliqueFace)
            {
                isCam = true;
            }

            for (int i = 0; i < circumferences.Count; i++)
            {

                // Only OutToIn marks points from startToolIndex onward as ToolIndex. The index
                // still matches because the rotations and the offset keep both the order and the
                // count of points. Every other mode uses ZIndex throughout.
                if (i >= startToolIndex && paramStation.MillingToolPath == (int)ToolPath.OutToIn)
                {
                    finalPoints.Add(new MachiningSpeedPoint(circumferences[i], SpeedType.ToolIndex, isCam));
                }
                else
                {
                    finalPoints.Add(new MachiningSpeedPoint(circumferences[i], SpeedType.ZIndex, isCam));
                }
            }


            return finalPoints;
        }
    }
}
