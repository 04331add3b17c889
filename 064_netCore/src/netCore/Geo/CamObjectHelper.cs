/*
 * Builds the four corner points of a slot's rectangular outline by offsetting its start and end
 * centerline points by half the slot width, with the offset axis chosen by machining face and slot
 * type.
 */
using netDxf;
using System.Collections.Generic;
using netToolLib;
using netHoleModel;

namespace netCore.Geo
{
    /// <summary>
    /// CamObject的工具函数
    /// </summary>
    public class CamObjectHelper
    {
        public static List<Vector3> GetSlotPoints(OperatePlaneFlags slotface, SlotTypeFlags slottype, Vector3 startPoint, Vector3 endPoint, double slotwidth)
        {
            List<Vector3> vector3Lst = new List<Vector3>();
            // A face not listed below matches no case, so the returned list stays empty.
            switch (slotface)
            {
                case OperatePlaneFlags.LeftFace:
                case OperatePlaneFlags.RightFace:
                case OperatePlaneFlags.StdLeftFace:
                case OperatePlaneFlags.StdRightFace:
                    // On side faces the width is spread along Z. The points are start-minus,
                    // start-plus, end-plus, end-minus, which traces the rectangle in order. For
                    // example, start Z 10 with width 4 gives Z 8 and 12.
                    vector3Lst.Add(new Vector3(startPoint.X, startPoint.Y, startPoint.Z - slotwidth / 2));
                    vector3Lst.Add(new Vector3(startPoint.X, startPoint.Y, startPoint.Z + slotwidth / 2));
                    vector3Lst.Add(new Vector3(endPoint.X, endPoint.Y, endPoint.Z + slotwidth / 2));
                    vector3Lst.Add(new Vector3(endPoint.X, endPoint.Y, endPoint.Z - slotwidth / 2));
                    break;
                case OperatePlaneFlags.UpFace:
                case OperatePlaneFlags.DownFace:
                    // On top and bottom faces an XSlot offsets along X, and every other slot type
                    // offsets along Y.
                    if (slottype == SlotTypeFlags.XSlot)
                    {
                        vector3Lst.Add(new Vector3(startPoint.X - slotwidth / 2, startPoint.Y, startPoint.Z));
                        vector3Lst.Add(new Vector3(startPoint.X + slotwidth / 2, startPoint.Y, startPoint.Z));
                        vector3Lst.Add(new Vector3(endPoint.X + slotwidth / 2, endPoint.Y, endPoint.Z));
                        vector3Lst.Add(new Vector3(endPoint.X - slotwidth / 2, endPoint.Y, endPoint.Z));
                    }
                    else
                    {
                        vector3Lst.Add(new Vector3(startPoint.X, startPoint.Y - slotwidth / 2, startPoint.Z));
                        vector3Lst.Add(new Vector3(startPoint.X, startPoint.Y + slotwidth / 2, startPoint.Z));
                        vector3Lst.Add(new Vector3(endPoint.X, endPoint.Y + slotwidth / 2, endPoint.Z));
                        vector3Lst.Add(new Vector3(endPoint.X, endPoint.Y - slotwidth / 2, endPoint.Z));
                    }
                    break;
            }
            return vector3Lst;
        }
    }
}
