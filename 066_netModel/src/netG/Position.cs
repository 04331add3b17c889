/*
 * Holds one machine position as 18 nullable axis coordinates, where null means the position leaves
 * that axis unspecified. Merge and its axis-group variants fold a second position into this one,
 * filling gaps and rejecting conflicts larger than GlobalConst.MachiningTolerance.
 * GetXSplitPosition and GetY2SplitPosition build an intermediate point on the straight move from a
 * current to a destination position, scaling the other present axes by the same fraction. HasValue
 * treats NaN, double.MinValue and double.MaxValue like null, but Merge, ToString and Equals test
 * only Nullable.HasValue. Equals and GetHashCode compare every axis exactly, with no tolerance.
 */
using System;
using System.Linq;
using System.Text;
using netDxf;
using netCore.Model;

namespace netG
{
    /// <summary>
    /// Marked Serializable; all state is the 18 auto-properties, so a serialized copy carries
    /// exactly these values.
    /// </summary>
    [Serializable]
    public class Position
    {
        /// <summary>
        /// Each axis is nullable: null means unspecified, which Merge fills from the other position
        /// and the split methods skip.
        /// </summary>
        public double? X1Up { get; set; }
        public double? X1 { get; set; }
        public double? X2 { get; set; }
        public double? X2Down { get; set; }
        public double? V1 { get; set; }
        public double? Y1 { get; set; }
        public double? Z1 { get; set; }
        public double? Y2 { get; set; }
        public double? Z2 { get; set; }
        public double? Y3 { get; set; }
        public double? Z3 { get; set; }
        public double? Y4 { get; set; }
        public double? Z4 { get; set; }
        public double? V2 { get; set; }
        /// <summary>
        /// W1, A, B and C take part in Merge, Equals, ToString and the value constructor, but
        /// neither split method interpolates them, so split results leave them null.
        /// </summary>
        public double? W1 { get; set; }
        public double? A { get; set; }
        public double? B { get; set; }
        public double? C { get; set; }

        /// <summary>
        /// Leaves every axis null; such a position adds nothing in a Merge until axes are set.
        /// </summary>
        public Position()
        {
        }

        /// <summary>
        /// Sets all 18 axes to one value; for example, Position(0) gives a fully specified origin.
        /// Passing double.NaN or double.MaxValue gives axes that HasValue reports as empty, while
        /// Nullable.HasValue reports them as set.
        /// </summary>
        public Position(double defaultValue)
        {
            V1 = defaultValue;
            V2 = defaultValue;
            X1 = defaultValue;
            X2 = defaultValue;
            X1Up = defaultValue;
            X2Down = defaultValue;
            Y1 = defaultValue;
            Y2 = defaultValue;
            Y3 = defaultValue;
            Y4 = defaultValue;
            Z1 = defaultValue;
            Z2 = defaultValue;
            Z3 = defaultValue;
            Z4 = defaultValue;
            A = defaultValue;
            B = defaultValue;
            C = defaultValue;
            W1 = defaultValue;
        }

        /// <summary>
        /// Clears only the four X axes and keeps Y, Z, V and the rotary axes. A later MergeX then
        /// takes X entirely from the other position.
        /// </summary>
        public void ClearX()
        {
            X1 = null;
            X2 = null;
            X1Up = null;
            X2Down = null;
        }

        /// <summary>
        /// Combines one axis: a lone value wins, two values must agree within MachiningTolerance
        /// and the first is kept, and two nulls give null. AxisID only labels the exception.
        /// </summary>
        private double? Merge(double? position1, double? position2,string AxisID)
        {
            if (position1.HasValue==false && position2.HasValue)
            {
                return position2;
            }
            else if (position1.HasValue && position2.HasValue == false)
            {
                return position1;
            }
            else if (position1.HasValue && position2.HasValue)
            {
                // The difference is taken before any rounding. For example, 100.00 and 100.05
                // differ by 0.05, which is within the 0.1 tolerance, so 100.00 is kept.
                var valueDif = Math.Abs(position1.Value - position2.Value);


                if (valueDif > GlobalConst.MachiningTolerance)
                {
                    // Rounding to 5 decimals absorbs floating-point noise at the boundary: a
                    // computed 0.10000000001 rounds to 0.1 and passes, while 0.3 still fails.
                    valueDif = Math.Round(valueDif, 5);

                    if (valueDif > GlobalConst.MachiningTolerance)
                    {
                        // The detail text is the axis name plus the unrounded difference; for
                        // example, X1 at 100 against 100.3 gives X1 followed by about 0.3.
                        throw new CamException(Obledex.Phoenix.Localization.Localizer.LS("netG.PositionMergeFailed1", "位置合并失败！"), AxisID+":"+Math.Abs(position1.Value - position2.Value).ToString());
                    }
                }
                // On agreement the receiving position keeps its own value, so it is never nudged
                // toward the other position.
                return position1;
            }
            else
            {
                // Both sides are null, so the result stays null.
                return position1;
            }
        }

        /// <summary>
        /// 合并位置，现有位置与目标位置X1相同
        /// </summary>
        public void Merge(Position position)
        {
            // Axes are merged one at a time in this order. A conflict on a later axis throws after
            // earlier axes have already been overwritten, which leaves the object partly merged.
            X1 = Merge(X1, position.X1, "X1");
            X2 = Merge(X2, position.X2, "X2");
            X1Up = Merge(X1Up, position.X1Up, "X1Up");
            X2Down = Merge(X2Down, position.X2Down, "X2Down");
            Y1 = Merge(Y1, position.Y1, "Y1");
            Y2 = Merge(Y2, position.Y2, "Y2");
            Y3 = Merge(Y3, position.Y3, "Y3");
            Y4 = Merge(Y4, position.Y4, "Y4");
            Z1 = Merge(Z1, position.Z1, "Z1");
            Z2 = Merge(Z2, position.Z2, "Z2");
            Z3 = Merge(Z3, position.Z3, "Z3");
            Z4 = Merge(Z4, position.Z4, "Z4");
            V1 = Merge(V1, position.V1, "V1");
            V2 = Merge(V2, position.V2, "V2");
            A = Merge(A, position.A, "A");
            B = Merge(B, position.B, "B");
            C = Merge(C, position.C, "C");
            W1 = Merge(W1, position.W1, "W1");
        }

        /// <summary>
        /// The group variants apply the same per-axis rule to their subset only. Axes outside the
        /// group are left untouched, even where they would conflict.
        /// </summary>
        public void MergeX(Position position)
        {
            X1 = Merge(X1, position.X1, "X1");
            X2 = Merge(X2, position.X2, "X2");
            X1Up = Merge(X1Up, position.X1Up, "X1Up");
            X2Down = Merge(X2Down, position.X2Down, "X2Down");
        }

        public void MergeY(Position position)
        {
            Y1 = Merge(Y1, position.Y1, "Y1");
            Y2 = Merge(Y2, position.Y2, "Y2");
            Y3 = Merge(Y3, position.Y3, "Y3");
            Y4 = Merge(Y4, position.Y4, "Y4");
        }

        /// <summary>
        /// Covers only Y1 and Y3 and leaves Y2 and Y4 unchanged.
        /// </summary>
        public void MergeUpY(Position position)
        {
            Y1 = Merge(Y1, position.Y1, "Y1");
            Y3 = Merge(Y3, position.Y3, "Y3");
        }

        public void MergeZ(Position position)
        {
            Z1 = Merge(Z1, position.Z1, "Z1");
            Z2 = Merge(Z2, position.Z2, "Z2");
            Z3 = Merge(Z3, position.Z3, "Z3");
            Z4 = Merge(Z4, position.Z4, "Z4");
        }

        public void MergeV(Position position)
        {
            V1 = Merge(V1, position.V1, "V1");
            V2 = Merge(V2, position.V2, "V2");
        }

        public void MergeC(Position position)
        {
            C = Merge(C, position.C, "C");
        }

        public void MergeAB(Position position)
        {
            A = Merge(A, position.A, "A");
            B = Merge(B, position.B, "B");
        }

        /// <summary>
        /// 获取X方向按进退刀距离split后的点位
        /// </summary>
        public static Position GetXSplitPosition(Position curPos, Position destPos, double moveX)
        {
            // Requires X1 on both positions and X2 on curPos; a null there makes .Value throw
            // InvalidOperationException.
            var xDif = destPos.X1.Value - curPos.X1.Value;

            // When the step or the whole X travel is below MachiningTolerance there is nothing to
            // split. curPos itself is returned, not a copy, so a caller that mutates the result
            // also changes curPos.
            if (Math.Abs(moveX) < GlobalConst.MachiningTolerance
                || Math.Abs(xDif) < GlobalConst.MachiningTolerance
               )
            {
                return curPos;
            }

            // Axes not assigned below stay null in the result.
            var ret = new Position();

            #region Xs
            // X axes shift rigidly by moveX rather than by interpolation, and X2 is shifted even
            // when destPos has no X2.
            ret.X1 = curPos.X1.Value + moveX;
            ret.X2 = curPos.X2.Value + moveX;

            // X1Up and X2Down are gated on destPos alone but read curPos, so curPos must carry
            // them whenever destPos does.
            if (HasValue(destPos.X1Up))
            {
                ret.X1Up = curPos.X1Up.Value + moveX;
            }
            if (HasValue(destPos.X2Down))
            {
                ret.X2Down = curPos.X2Down.Value + moveX;
            }
            #endregion

            #region Ys
            // Each other axis is interpolated by the fraction moveX / xDif when both ends hold a
            // usable value. For example, X1 going 0 to 100 with moveX 20 and Y1 going 10 to 60
            // gives Y1 = 10 + 50/100·20 = 20.
            if (HasValue(destPos.Y1) && HasValue(curPos.Y1))
            {
                ret.Y1 = curPos.Y1.Value + (destPos.Y1.Value - curPos.Y1.Value) / xDif * moveX;
            }

            if (HasValue(destPos.Y2) && HasValue(curPos.Y2))
            {
                ret.Y2 = curPos.Y2.Value + (destPos.Y2.Value - curPos.Y2.Value) / xDif * moveX;
            }
            if (HasValue(destPos.Y3) && HasValue(curPos.Y3))
            {
                ret.Y3 = curPos.Y3.Value + (destPos.Y3.Value - curPos.Y3.Value) / xDif * moveX;
            }
            if (HasValue(destPos.Y4) && HasValue(curPos.Y4))
            {
                ret.Y4 = curPos.Y4.Value + (destPos.Y4.Value - curPos.Y4.Value) / xDif * moveX;
            }
            #endregion

            #region Zs
            if (HasValue(destPos.Z1) && HasValue(curPos.Z1))
            {
                ret.Z1 = curPos.Z1.Value + (destPos.Z1.Value - curPos.Z1.Value) / xDif * moveX;
            }

            if (HasValue(destPos.Z2) && HasValue(curPos.Z2))
            {
                ret.Z2 = curPos.Z2.Value + (destPos.Z2.Value - curPos.Z2.Value) / xDif * moveX;
            }
            if (HasValue(destPos.Z3) && HasValue(curPos.Z3))
            {
                ret.Z3 = curPos.Z3.Value + (destPos.Z3.Value - curPos.Z3.Value) / xDif * moveX;
            }
            if (HasValue(destPos.Z4) && HasValue(curPos.Z4))
            {
                ret.Z4 = curPos.Z4.Value + (destPos.Z4.Value - curPos.Z4.Value) / xDif * moveX;
            }
            #endregion

            #region Vs
            // The fraction uses signed values, so a moveX opposite in sign to xDif extrapolates
            // behind curPos instead of moving toward destPos.
            if (HasValue(destPos.V1) && HasValue(curPos.V1))
            {
                ret.V1 = curPos.V1.Value + (destPos.V1.Value - curPos.V1.Value) / xDif * moveX;
            }

            if (HasValue(destPos.V2) && HasValue(curPos.V2))
            {
                ret.V2 = curPos.V2.Value + (destPos.V2.Value - curPos.V2.Value) / xDif * moveX;
            }
            #endregion
            return ret;
        }

        /// <summary>
        /// 下钻防撞退刀位置拆分
        /// </summary>
        public static bool GetY2SplitPosition(Position curPos, Position destPos, double y2SdrillAvoidCoor, out Position ret)
        {
            // ret is always assigned, and it stays an empty position whenever the method returns
            // false.
            ret = new Position();

            // A split happens only when the Y2 move strictly crosses the avoid coordinate. Both
            // ends at it or on the same side return false; for example, with the avoid coordinate
            // at 50, a move from 0 to 200 proceeds and a move from 60 to 200 does not.
            if (destPos.Y2.HasValue == false
                || curPos.Y2.HasValue == false
                || (destPos.Y2.Value <= y2SdrillAvoidCoor && curPos.Y2.Value <= y2SdrillAvoidCoor)
                || (destPos.Y2.Value >= y2SdrillAvoidCoor && curPos.Y2.Value >= y2SdrillAvoidCoor))
            {
                return false;
            }

            var y2Dif = destPos.Y2.Value - curPos.Y2.Value;
            // The interpolation fraction is avoidDif / y2Dif; with Y2 going 0 to 200 and the avoid
            // coordinate at 50, it is 0.25.
            var avoidDif = y2SdrillAvoidCoor - curPos.Y2.Value;

            // A crossing point within MachiningTolerance of curPos would add a near-zero move, so
            // that case also returns false.
            if (Math.Abs(avoidDif) < GlobalConst.MachiningTolerance
                || Math.Abs(y2Dif) < GlobalConst.MachiningTolerance
               )
            {
                return false;
            }

            #region Xs
            // The other axes scale by the same fraction; with 0.25, X1 going 100 to 300 gives 150.
            if (HasValue(destPos.X1) && HasValue(curPos.X1))
            {
                ret.X1 = curPos.X1.Value + (destPos.X1.Value - curPos.X1.Value) / y2Dif * avoidDif;
            }

            if (HasValue(destPos.X2) && HasValue(curPos.X2))
            {
                ret.X2 = curPos.X2.Value + (destPos.X2.Value - curPos.X2.Value) / y2Dif * avoidDif;
            }

            if (HasValue(destPos.X1Up) && HasValue(curPos.X1Up))
            {
                ret.X1Up = curPos.X1Up.Value + (destPos.X1Up.Value - curPos.X1Up.Value) / y2Dif * avoidDif;
            }
            if (HasValue(destPos.X2Down) && HasValue(curPos.X2Down))
            {
                ret.X2Down = curPos.X2Down.Value + (destPos.X2Down.Value - curPos.X2Down.Value) / y2Dif * avoidDif;
            }
            #endregion

            #region Ys
            if (HasValue(destPos.Y1) && HasValue(curPos.Y1))
            {
                ret.Y1 = curPos.Y1.Value + (destPos.Y1.Value - curPos.Y1.Value) / y2Dif * avoidDif;
            }

            if (HasValue(destPos.Y2) && HasValue(curPos.Y2))
            {
                // Y2 is set to the avoid coordinate rather than interpolated, so the result lies
                // exactly on it.
                ret.Y2 = y2SdrillAvoidCoor;
            }
            if (HasValue(destPos.Y3) && HasValue(curPos.Y3))
            {
                ret.Y3 = curPos.Y3.Value + (destPos.Y3.Value - curPos.Y3.Value) / y2Dif * avoidDif;
            }
            if (HasValue(destPos.Y4) && HasValue(curPos.Y4))
            {
                ret.Y4 = curPos.Y4.Value + (destPos.Y4.Value - curPos.Y4.Value) / y2Dif * avoidDif;
            }
            #endregion

            #region Zs
            if (HasValue(destPos.Z1) && HasValue(curPos.Z1))
            {
                ret.Z1 = curPos.Z1.Value + (destPos.Z1.Value - curPos.Z1.Value) / y2Dif * avoidDif;
            }

            if (HasValue(destPos.Z2) && HasValue(curPos.Z2))
            {
                ret.Z2 = curPos.Z2.Value + (destPos.Z2.Value - curPos.Z2.Value) / y2Dif * avoidDif;
            }
            if (HasValue(destPos.Z3) && HasValue(curPos.Z3))
            {
                ret.Z3 = curPos.Z3.Value + (destPos.Z3.Value - curPos.Z3.Value) / y2Dif * avoidDif;
            }
            if (HasValue(destPos.Z4) && HasValue(curPos.Z4))
            {
                ret.Z4 = curPos.Z4.Value + (destPos.Z4.Value - curPos.Z4.Value) / y2Dif * avoidDif;
            }
            #endregion

            #region Vs
            if (HasValue(destPos.V1) && HasValue(curPos.V1))
            {
                ret.V1 = curPos.V1.Value + (destPos.V1.Value - curPos.V1.Value) / y2Dif * avoidDif;
            }

            if (HasValue(destPos.V2) && HasValue(curPos.V2))
            {
                ret.V2 = curPos.V2.Value + (destPos.V2.Value - curPos.V2.Value) / y2Dif * avoidDif;
            }
            #endregion

            // True means ret holds the point where the straight move reaches the avoid coordinate.
            return true;
        }

        /// <summary>
        /// Treats null, NaN, double.MinValue and double.MaxValue as no value, so those can act as
        /// unset markers inside a non-null double?.
        /// </summary>
        public static bool HasValue(double? pos)
        {
            return pos.HasValue && double.IsNaN(pos.Value)==false && pos.Value != double.MinValue && pos.Value != double.MaxValue;
        }

        /// <summary>
        /// Lists only the axes that are set, each rounded to 3 decimals and followed by a space.
        /// For example, X1 = 12.34567 gives "X1=12.346 ", and an all-null position gives an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();

            if (X1.HasValue)
            {
                result.Append("X1=" + Math.Round(X1.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (X2.HasValue)
            {
                result.Append("X2=" + Math.Round(X2.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (X1Up.HasValue)
            {
                result.Append("X1Up=" + Math.Round(X1Up.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (X2Down.HasValue)
            {
                result.Append("X2Down=" + Math.Round(X2Down.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            // Y and Z axes are labelled by drill row (Y1 UpDrillY, Y2 DownDrillY, Y3 UpDrill2Y, Y4
            // DownDrill2Y, and the same for Z), so the text does not match the property names.
            if (Y1.HasValue)
            {
                result.Append("UpDrillY=" + Math.Round(Y1.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (Y2.HasValue)
            {
                result.Append("DownDrillY=" + Math.Round(Y2.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (Y3.HasValue)
            {
                result.Append("UpDrill2Y=" + Math.Round(Y3.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (Y4.HasValue)
            {
                result.Append("DownDrill2Y=" + Math.Round(Y4.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (Z1.HasValue)
            {
                result.Append("UpDrillZ=" + Math.Round(Z1.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (Z2.HasValue)
            {
                result.Append("DownDrillZ=" + Math.Round(Z2.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (Z3.HasValue)
            {
                result.Append("UpDrill2Z=" + Math.Round(Z3.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (Z4.HasValue)
            {
                result.Append("DownDrill2Z=" + Math.Round(Z4.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (V1.HasValue)
            {
                result.Append("V1=" + Math.Round(V1.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (V2.HasValue)
            {
                result.Append("V2=" + Math.Round(V2.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            // C is printed before A and B, which differs from the property order.
            if (C.HasValue)
            {
                result.Append("C=" + Math.Round(C.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (A.HasValue)
            {
                result.Append("A=" + Math.Round(A.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (B.HasValue)
            {
                result.Append("B=" + Math.Round(B.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }
            if (W1.HasValue)
            {
                result.Append("W1=" + Math.Round(W1.Value, GlobalConst.DOUBLE_PRESISION_Num) + " ");
            }

            return result.ToString();
        }

        /// <summary>
        /// Exact comparison with no tolerance: two nulls are equal, null against a value is not,
        /// and NaN never equals itself, so a NaN axis makes Equals false.
        /// </summary>
        private bool IsValueEquals(double? pos1, double? pos2)
        {
            if (pos1.HasValue == false && pos2.HasValue == false)
            {
                return true;
            }

            if (pos1.HasValue && pos2.HasValue == false)
            {
                return false;
            }
            if (pos1.HasValue == false && pos2.HasValue)
            {
                return false;
            }
            if (pos1.Value != pos2.Value)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            // Requires an exact type match, so an instance of a subclass never equals a Position.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = obj as Position;

            // Any difference on any axis, however small, ends the check; unlike Merge, no
            // MachiningTolerance applies here.
            if (IsValueEquals(this.X1, other.X1) == false)
            {
                return false;
            }
            if (IsValueEquals(this.X2, other.X2) == false)
            {
                return false;
            }
            if (IsValueEquals(this.X1Up, other.X1Up) == false)
            {
                return false;
            }
            if (IsValueEquals(this.X2Down, other.X2Down) == false)
            {
                return false;
            }
            if (IsValueEquals(this.Y1, other.Y1) == false)
            {
                return false;
            }
            if (IsValueEquals(this.Y2, other.Y2) == false)
            {
                return false;
            }
            if (IsValueEquals(this.Y3, other.Y3) == false)
            {
                return false;
            }
            if (IsValueEquals(this.Y4, other.Y4) == false)
            {
                return false;
            }
            if (IsValueEquals(this.Z1, other.Z1) == false)
            {
                return false;
            }
            if (IsValueEquals(this.Z2, other.Z2) == false)
            {
                return false;
            }
            if (IsValueEquals(this.Z3, other.Z3) == false)
            {
                return false;
            }
            if (IsValueEquals(this.Z4, other.Z4) == false)
            {
                return false;
            }
            if (IsValueEquals(this.V1, other.V1) == false)
            {
                return false;
            }
            if (IsValueEquals(this.V2, other.V2) == false)
            {
                return false;
            }
            if (IsValueEquals(this.W1, other.W1) == false)
            {
                return false;
            }
            if (IsValueEquals(this.C, other.C) == false)
            {
                return false;
            }
            if (IsValueEquals(this.B, other.B) == false)
            {
                return false;
            }
            if (IsValueEquals(this.A, other.A) == false)
            {
                return false;
            }
            
            return true;
        }

        public override int GetHashCode()
        {
            // Hashes all 18 axes through an anonymous type, covering the same fields Equals
            // compares, so equal positions hash alike.
            return new { X1, X2, X1Up, X2Down, Y1, Y2, Y3, Y4, Z1, Z2, Z3, Z4, V1, V2, A, B, C, W1 }.GetHashCode();
        }
    }
}
