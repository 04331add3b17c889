/*
 * Shifts a custom-shaped machining object by the globally configured move vector, then rebuilds
 * the object from its edited parameters and swaps it into the panel. Move edits the coordinates,
 * rectangles and holes held in the object's ParamObj in place. It passes those parameters to
 * ParamToCustomDiagram.GetCustomDiagramFromParam and then replaces the old object in
 * panel.ObjCollection with the result. Every other operation throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netHole;
using netHoleModel;

namespace netCore.Strategy.Impl
{
    /// <summary>
    /// 异形类
    /// </summary>
    public class CustomDiagramStrategy : AbstractStrategy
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
            // A direct cast, so passing any object that is not a BaseCustomDiagram throws
            // InvalidCastException before anything changes.
            var castObj = (netModel.netHole.BasePanelHoleSlot.BaseCustomDiagram)camObject;

            #region 平移坐标

            // The Count check protects the else branch, which indexes element 0 directly and would
            // throw on an empty list.
            if (castObj.ParamObj.CustomerPosCoors.Count > 0)
            {
                // When CoordinateMethod is 0, every coordinate is shifted. For any other value
                // only the first coordinate moves, and the rest are left unchanged. Example: with
                // MoveVector2 (5, -3), the point (100, 50) becomes (105, 47).
                if (castObj.ParamObj.CoordinateMethod == 0)
                {
                    for (int i = 0; i < castObj.ParamObj.CustomerPosCoors.Count; i++)
                    {
                        castObj.ParamObj.CustomerPosCoors[i].X = castObj.ParamObj.CustomerPosCoors[i].X + CHoleVar.MoveCraftParam.MoveVector2.X;
                        castObj.ParamObj.CustomerPosCoors[i].Y = castObj.ParamObj.CustomerPosCoors[i].Y + CHoleVar.MoveCraftParam.MoveVector2.Y;
                    }
                }
                else
                {
                    castObj.ParamObj.CustomerPosCoors[0].X = castObj.ParamObj.CustomerPosCoors[0].X + CHoleVar.MoveCraftParam.MoveVector2.X;
                    castObj.ParamObj.CustomerPosCoors[0].Y = castObj.ParamObj.CustomerPosCoors[0].Y + CHoleVar.MoveCraftParam.MoveVector2.Y;
                }
            }
            if (castObj.ParamObj.CustomerRectangles.Count > 0)
            {
                for (int i = 0; i < castObj.ParamObj.CustomerRectangles.Count; i++)
                {
                    // The rectangle's center and each of its corner points get the same offset, so
                    // the rectangle keeps its shape and size.
                    castObj.ParamObj.CustomerRectangles[i].CenterPointX = castObj.ParamObj.CustomerRectangles[i].CenterPointX + CHoleVar.MoveCraftParam.MoveVector2.X;
                    castObj.ParamObj.CustomerRectangles[i].CenterPointY = castObj.ParamObj.CustomerRectangles[i].CenterPointY + CHoleVar.MoveCraftParam.MoveVector2.Y;
                    for (int j = 0; j < castObj.ParamObj.CustomerRectangles[i].Points.Count; j++)
                    {
                        // Adds the whole MoveVector2 to each point at once, where the other lines
                        // add the X and Y components to separate fields.
                        castObj.ParamObj.CustomerRectangles[i].Points[j] = castObj.ParamObj.CustomerRectangles[i].Points[j] + CHoleVar.MoveCraftParam.MoveVector2;
                    }
                }
            }
            // This loop needs no Count guard, because an empty hole list simply skips it.
            for (int i = 0; i < castObj.ParamObj.CustomerHoles.Count; i++)
            { 
                castObj.ParamObj.CustomerHoles[i].CenterPointX = castObj.ParamObj.CustomerHoles[i].CenterPointX + CHoleVar.MoveCraftParam.MoveVector2.X;
                castObj.ParamObj.CustomerHoles[i].CenterPointY = castObj.ParamObj.CustomerHoles[i].CenterPointY + CHoleVar.MoveCraftParam.MoveVector2.Y;
            }
            #endregion

            // Builds the replacement object from the parameters that were just shifted. Because
            // ParamObj was changed in place, the old object also carries the moved values.
            var result = netCore.ParamHelper.ParamToCustomDiagram.GetCustomDiagramFromParam(panel, castObj.ParamObj, castObj);

            // The old object is removed before the rebuilt one is added, so the panel holds one
            // copy of the diagram, not two.
            panel.ObjCollection.Remove(camObject);
            panel.ObjCollection.Add(result);
        }

        public override void Rotate(CBasePanel panel, BaseCamObject oldBaseCamObject, Vector3 normal, double rAngle, Vector3 delPtV)
        {
            throw new NotSupportedException();
        }

        public override void SaveParam(object param)
        {
            throw new NotSupportedException();
        }

        public override void Simu()
        {
            throw new NotSupportedException();
        }
    }
}
