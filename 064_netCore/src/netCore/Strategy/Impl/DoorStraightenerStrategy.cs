/*
 * Shifts a door straightener by the global move offsets and rebuilds it. Move always changes
 * DistanceY in ParamObj. Unless IsThroughStraitenerActive is set, it also moves UpDistance and
 * DownDistance in opposite directions. ParamToDoorStreighterner then builds the replacement, which
 * goes at the end of the panel's object list in place of the old straightener.
 */
using netCore.ParamHelper;
using netDxf;
using netHole;

namespace netCore.Strategy.Impl
{
    internal class DoorStraightenerStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            var st = (CBaseDoorStraightener)camObject;
            // DistanceY moves by the Y offset for Top and Down and by the X offset for Left and
            // Right. It is added for Top and Left and subtracted for Down and Right; any other
            // Direction changes nothing.
            if (st.ParamObj.Direction == netToolLib.OperatePlaneFlags.Top)
            {
                st.ParamObj.DistanceY += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                // A through straightener changes only DistanceY. Otherwise UpDistance and
                // DownDistance keep their sum. Example: X offset 5, LeftSide, UpDistance 100,
                // DownDistance 300 gives 105 and 295.
                if (!st.ParamObj.IsThroughStraitenerActive)
                {
                    if (st.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                    {
                        st.ParamObj.UpDistance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        st.ParamObj.DownDistance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else
                    {
                        // Every ArrowFace other than LeftSide lands in this else branch, not only
                        // RightSide.
                        st.ParamObj.UpDistance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        st.ParamObj.DownDistance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
            }
            else if (st.ParamObj.Direction == netToolLib.OperatePlaneFlags.Down)
            {
                st.ParamObj.DistanceY -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                if (!st.ParamObj.IsThroughStraitenerActive)
                {
                    if (st.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                    {
                        st.ParamObj.UpDistance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        st.ParamObj.DownDistance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else
                    {
                        st.ParamObj.UpDistance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        st.ParamObj.DownDistance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
            }

            else if (st.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left)
            {
                st.ParamObj.DistanceY += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                if (!st.ParamObj.IsThroughStraitenerActive)
                {
                    // Left and Right edges use YPlusMoveDistance for the pair. Top takes the signs
                    // LeftSide has above, and every other ArrowFace falls to the else.
                    if (st.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                    {
                        st.ParamObj.UpDistance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        st.ParamObj.DownDistance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else
                    {
                        st.ParamObj.UpDistance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        st.ParamObj.DownDistance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
            }
            else if (st.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)
            {
                st.ParamObj.DistanceY -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                if (!st.ParamObj.IsThroughStraitenerActive)
                {
                    if (st.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                    {
                        st.ParamObj.UpDistance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        st.ParamObj.DownDistance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else
                    {
                        st.ParamObj.UpDistance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        st.ParamObj.DownDistance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
            }
            // The new straightener is built from the edited ParamObj and appended after the old
            // one is removed, so its position in ObjCollection changes.
            var newkrt = ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(panel, st.ParamObj, st);
            panel.ObjCollection.Remove(st);
            panel.ObjCollection.Add(newkrt);

        }
    }
}
