/*
 * Static helpers that convert between direction codes or OperatePlaneFlags faces and axis labels
 * such as "X+" or "Z-". Codes 0 to 3 map to Y+, X+, Y- and X-, and the faces Right, Left, Back,
 * Front, Up and Down map to X+, X-, Y+, Y-, Z+ and Z-. The lock-hole pair and the hinge-hole pair
 * use the same table, and each name-to-value method reverses its value-to-name partner for every
 * mapped input.
 */
using System;
using netToolLib;

namespace netModel.Enum
{
    public class PlacementDirectionEnum
    {
        public static string GetPlacementDirectionName(int val)
        {
            // Because the result starts as "Y+", any code outside 0 to 3, such as 7 or -1, returns
            // "Y+", the same label as 0.
            string result = "Y+";

            // With X to the right and Y up, each step from 0 to 3 turns the label a quarter turn
            // clockwise: Y+, then X+, then Y-, then X-.
            switch(val)
            {
                case 0:
                    result = "Y+";
                    break;
                case 1:
                    result = "X+";
                    break;
                case 2:
                    result = "Y-";
                    break;
                case 3:
                    result = "X-";
                    break;
            }

            return result;

        }

        public static int GetPlacementDirectionValue(string name)
        {
            // Labels match only exactly and with case: "y-", " X+" with a leading space, an
            // unknown label or null all leave the result at 0. A round trip through both methods
            // therefore turns any bad label into "Y+".
            int result = 0;

            switch (name)
            {
                case "Y+":
                    result = 0;
                    break;
                case "X+":
                    result = 1;
                    break;
                case "Y-":
                    result = 2;
                    break;
                case "X-":
                    result = 3;
                    break;
            }

            return result;

        }

        /// <summary>
        /// 获取锁头方向 : 当前面
        /// </summary>
        /// <param name="curFace"></param>
        /// <returns></returns>
        public static string GetDoorLockHoleCurFaceName(netToolLib.OperatePlaneFlags curFace)
        {
            // None and any face not listed below return an empty string, not a label.
            string result = string.Empty;
            switch (curFace)
            {
                case OperatePlaneFlags.Right:
                    result = "X+";
                    break;
                case OperatePlaneFlags.Left:
                    result = "X-";
                    break;
                case OperatePlaneFlags.Back:
                    result = "Y+";
                    break;
                case OperatePlaneFlags.Front:
                    result = "Y-";
                    break;
                case OperatePlaneFlags.Up:
                    result = "Z+";
                    break;
                case OperatePlaneFlags.Down:
                    result = "Z-";
                    break;
            }
            return result;
        }
        /// <summary>
        /// 获取锁头方向 : 当前面
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static netToolLib.OperatePlaneFlags GetDoorLockHoleCurFaceEnum(string name)
        {
            // An unknown or null label gives OperatePlaneFlags.None, and
            // GetDoorLockHoleCurFaceName turns None into an empty string.
            netToolLib.OperatePlaneFlags result = netToolLib.OperatePlaneFlags.None;
            switch (name)
            {
                case "X+":
                    result = OperatePlaneFlags.Right ;
                    break;
                case "X-":
                    result = OperatePlaneFlags.Left;
                    break;
                case "Y+":
                    result = OperatePlaneFlags.Back;
                    break;
                case "Y-":
                    result = OperatePlaneFlags.Front;
                    break;
                case "Z+":
                    result = OperatePlaneFlags.Up;
                    break;
                case "Z-":
                    result = OperatePlaneFlags.Down;
                    break;
            }
            return result;
        }
        /// <summary>
        /// 获取门铰链孔安装面  相对于当前面
        /// </summary>
        /// <param name="curFace"></param>
        /// <returns></returns>
        public static string GetDoorHingeHoleCurFaceName(netToolLib.OperatePlaneFlags curFace)
        {
            string result = string.Empty;
            switch (curFace)
            {
                case OperatePlaneFlags.Right:
                    result = "X+";
                    break;
                case OperatePlaneFlags.Left:
                    result = "X-";
                    break;
                case OperatePlaneFlags.Back:
                    result = "Y+";
                    break;
                case OperatePlaneFlags.Front:
                    result = "Y-";
                    break;
                case OperatePlaneFlags.Up:
                    result = "Z+";
                    break;
                case OperatePlaneFlags.Down:
                    result = "Z-";
                    break;
            }
            return result;
        }
        /// <summary>
        /// 获取门铰链孔安装面  相对于当前面
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static netToolLib.OperatePlaneFlags GetDoorHingeHoleCurFaceName(string name)
        {
            // This overload has the same name as the one above and is selected by its string
            // argument; like the lock-hole lookup, it returns None for any label outside the six.
            netToolLib.OperatePlaneFlags result = netToolLib.OperatePlaneFlags.None;
            switch (name)
            {
                case "X+":
                    result = OperatePlaneFlags.Right;
                    break;
                case "X-":
                    result = OperatePlaneFlags.Left;
                    break;
                case "Y+":
                    result = OperatePlaneFlags.Back;
                    break;
                case "Y-":
                    result = OperatePlaneFlags.Front;
                    break;
                case "Z+":
                    result = OperatePlaneFlags.Up;
                    break;
                case "Z-":
                    result = OperatePlaneFlags.Down;
                    break;
            }
            return result;
        }
    }
}
