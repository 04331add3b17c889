/*
 * Holds one controller's bus number, controller number, name and its list of ExioInfo entries,
 * with a separate count.
 */
using System.Collections.Generic;

namespace Simulator
{
    public class ControllerInfo
    {
        public byte BusNo;
        public byte ControllerNo;
        public string ControllerName;
        /// <summary>
        /// Nothing here keeps this equal to ExioCtrl.Count; the constructor only starts both at
        /// zero.
        /// </summary>
        public int NumOfExio;
        public List<ExioInfo> ExioCtrl;
        public ControllerInfo()
        {
            NumOfExio = 0;
            ExioCtrl = new List<ExioInfo>();
        }
    }
}
