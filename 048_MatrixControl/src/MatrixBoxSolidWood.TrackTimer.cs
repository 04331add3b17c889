/*
 * Samples channel 0's current work coordinates on each timer tick, maps machine axes onto the
 * plotting point according to the customer machine type and the current solid-wood mode, and hands
 * the point to the tracking control. The curPtV field is reused across ticks, so Z keeps its
 * previous value when the coordinate array has only two entries. The fourth-axis reading u, the
 * push distance, the channel mode and the machining type travel alongside the point.
 */
using netDxf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Obledex.Phoenix.Framework;



namespace MatrixControl
{
    public partial class MatrixBoxSolidWood : UserControl
    {
        #region 绘图加工
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Read once per tick and forwarded unchanged to AddTrackPt.
            bool onlyAutoTrace = Phoenix.G.SolidW.OnlyAutoTrace;

            var ch0 = Phoenix.G.Ch0;

            // X and Y default to axes 0 and 1; the type-specific branches below overwrite them, so
            // this is the mapping used by any type not listed.
            this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[0];
            this.curPtV.Y = ch0.WorkCoor.Current.WorkCoor[1];
            if (ch0.WorkCoor.Current.WorkCoor.Length > 2)
            {
                this.curPtV.Z = ch0.WorkCoor.Current.WorkCoor[2];
            }

            double u = 0;
            // u stays 0 when the coordinate array has fewer than four entries.
            if (ch0.WorkCoor.Current.WorkCoor.Length > 3)
            {
                u = ch0.WorkCoor.Current.WorkCoor[3];
            }

            // The branches are exclusive; a type matched by none keeps the default X and Y set
            // above.
            if (customType == SolidWoodCustomerTypeFlags.X1X2YZ)
            {
                object mode = Phoenix.G.SolidW.CurrentMode;
                // mode is boxed, so a constant case matches only an int of that value; any other
                // value leaves X as already set.
                switch (mode)
                {
                    case 0:
                    case 1://分离模式

                        // This needs at least four axes; the guard above only protects u.
                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[3];

                        break;
                    // In gantry mode this type keeps X from axis 0.
                    case 2://龙门模式

                        break;

                }

            }
            else if (customType == SolidWoodCustomerTypeFlags.MelraNexDrillSlot)
            {
                // The MelraNex drill-slot and 14-axis types read index 8, so they need at least
                // nine coordinates.
                this.curPtV.Y = ch0.WorkCoor.Current.WorkCoor[8];

                object mode = Phoenix.G.SolidW.CurrentMode;
                switch (mode)
                {
                    // Mode 0 restates the default X from axis 0.
                    case 0:

                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[0];

                        break;
                    case 1://分离模式

                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[4];

                        break;
                    case 2://龙门模式

                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[3];

                        break;

                }


            }
            else if (customType == SolidWoodCustomerTypeFlags.MelraNex14Axis)
            {
                this.curPtV.Y = ch0.WorkCoor.Current.WorkCoor[8];

                object mode = Phoenix.G.SolidW.CurrentMode;
                switch (mode)
                {
                    case 0:
                    case 1://分离模式

                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[0];

                        break;
                    case 2://龙门模式

                        // For example, in gantry mode with coordinates [10, 20, 0, 0, 0, 35, 0, 0,
                        // 50], the point becomes X 35, Y 50.
                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[5];

                        break;

                }
             
            }
            else if (customType == SolidWoodCustomerTypeFlags.MelraNex13Axis)
            {
                this.curPtV.Y = ch0.WorkCoor.Current.WorkCoor[1];

                object mode = Phoenix.G.SolidW.CurrentMode;
                switch (mode)
                {
                    case 0:
                    case 1://分离模式

                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[0];

                        break;
                    case 2://龙门模式

                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[5];

                        break;

                }

            }
            else if (customType == SolidWoodCustomerTypeFlags.ObleDex)
            {
                // ObleDex takes Y from axis 4, so it needs at least five coordinates; mode 1 has
                // no case, so X stays at axis 0.
                this.curPtV.Y = ch0.WorkCoor.Current.WorkCoor[4];

                object mode = Phoenix.G.SolidW.CurrentMode;
                switch (mode)
                {
                    case 0:

                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[0];

                        break;
                    case 2:// 龙门模式

                        this.curPtV.X = ch0.WorkCoor.Current.WorkCoor[3];

                        break;

                }

            }


            string channelMode = ch0.Mode;
            // Runs on every tick whatever the type, passing u even when it stayed 0.
            pelviToCtrl.AddTrackPt(curPtV, UPushDis, onlyAutoTrace, channelMode, u, MachiningType);

        }
        #endregion

    }
}
