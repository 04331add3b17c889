/*
 * Serves per-axis values to a display or editor through one integer indexer, with the kind of
 * value fixed by the DataType given at construction. Each display index is first translated
 * through AxisValueMap.MapIndex into an axis index. That axis index then selects the current work
 * coordinate, the axis position, the remaining distance to the end point, a G54–G59 offset or the
 * public offset. Only the offset kinds are stored on write, and any in-range write sets the work
 * coordinate's Save flag. Rotary and angle-spindle values pass through CycleAngle, which folds
 * them into the axis's one-turn window.
 */
using System;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Core.Spindle;
using Obledex.Phoenix.MotionControl.Axis;

namespace PhoenixWood.Project
{
    public class WorkCoorMap
    {
        /// <summary>
        /// Picks which quantity the indexer returns; of these, only G54 through PublicOffsetEx are
        /// written back by the setter.
        /// </summary>
        public enum DataType
        {
            CurrentWorkCoor = 0,/*当前工件坐标*/
            Position,/*位置反馈*/
            SurplusDis,/*剩余距离*/
            G54,
            G55,
            G56,
            G57,
            G58,
            G59,
            PublicOffsetEx /*公共偏置*/
        }


        /// <summary>
        /// Fixed for the object's lifetime, so each kind of value needs its own WorkCoorMap.
        /// </summary>
        private readonly DataType Type;
        private readonly WorkCoor woorCoor;
        private readonly Axes axes;
        private readonly Auto auto;
        private readonly Obledex.Phoenix.MotionControl.Channel.Motions.Statistics stats;
        private readonly Channel channel;
        private readonly CutCoor cutCoor;
        /// <summary>
        /// auto defaults to null, but the CurrentWorkCoor, Position and SurplusDis reads use it, so
        /// those kinds need an Auto passed in.
        /// </summary>
        public WorkCoorMap(WorkCoor workCoor, Axes axes, DataType type, Auto auto = null)
        {
            this.woorCoor = workCoor;
            this.axes = axes;
            this.Type = type;
            this.auto = auto;
            // Statistics, channel and cut coordinate are fetched once by path on channel 0; the as
            // cast leaves a field null if the returned object is not of the expected type.
            this.stats = Phoenix.GetObject("#Ch0.Auto.Statistics") as Obledex.Phoenix.MotionControl.Channel.Motions.Statistics;
            this.channel = Phoenix.GetObject("#Ch0") as Channel;
            this.cutCoor = Phoenix.GetObject("#Ch0.CutCoor") as CutCoor;
        }
        public double this[int index]
        {
            get
            {
                // Display indexes at or past the map's length read as 0 instead of throwing.
                if (index >= AxisValueMap.MapIndex.Length)
                {
                    return 0;
                }
                // Converts the display index to an axis index; with a map of {0,1,2,4}, index 3
                // reads axis 4.
                int mapIndex = AxisValueMap.MapIndex[index];

                double value = 0;
                switch (Type)
                {
                    case DataType.CurrentWorkCoor:
                        // In simulation the work position is the simulated machine position minus
                        // the simulation offset, e.g. SimuPosition 150 minus offset 100 shows 50.
                        if (auto.IsSimulation)
                        {
                            value = axes[mapIndex].SimuPosition - auto.Statistics.SimulationMachineCoorOffset[mapIndex];
                        }
                        else
                        {
                            //一排多孔电极选择RTCP功能后工作坐标系的显示
                            if (cutCoor.Enable && cutCoor.RtcpOn)
                            {
                                value = cutCoor.WorkCoor[mapIndex];
                            }
                            else
                            {
                                value = woorCoor.Current.WorkCoor[mapIndex];
                            }
                            // This override applies only outside simulation and also replaces an
                            // RTCP work coordinate.
                            if (axes[mapIndex] is GenericServoSpindle && (axes[mapIndex] as GenericServoSpindle).MotionMode != MotionMode.MotionTask)
                                //主轴非定向接口，实际工作位置显示为0
                            {
                                value = 0;
                            }
                        }
                        // Wrapping runs after both the simulated and the real branch, so rotary
                        // work coordinates always show inside the cycle window when it is on.
                        if (axes[mapIndex].Type == AxisType.Rotate || axes[mapIndex].Type == AxisType.AngleSpindle)
                        {
                            value = CycleAngle(mapIndex, value);
                        }
                        break;
                    case DataType.Position:
                        if (axes[mapIndex].Type == AxisType.Rotate)
                        {
                            value = axes[mapIndex].NominalPosition;
                            value = CycleAngle(mapIndex, value);
                        }
                        else if (axes[mapIndex].Type == AxisType.AngleSpindle)
                        {
                            // An angle spindle turning in speed mode has no meaningful angle, so
                            // it shows 0 instead of its nominal position.
                            if ((axes[mapIndex] as GenericServoSpindle).MotionMode == MotionMode.Speed)
                            {
                                value = 0;
                            }
                            else
                            {
                                value = axes[mapIndex].NominalPosition;
                                value = CycleAngle(mapIndex, value);
                            }
                        }
                        else
                        {
                            // Linear axes show the raw feedback position with no wrapping.
                            value = auto.IsSimulation ? axes[mapIndex].SimuPosition : axes[mapIndex].Position;
                        }

                        break;
                    case DataType.SurplusDis://终点-反馈值
                        // Remaining distance shows only in Auto mode while the channel is neither
                        // stopped nor in error; e.g. terminal point 200 and position 120 give 80.
                        if (channel.Mode == "Auto" &&
                            channel.State != ChannelState.STOPPED &&
                            channel.State != ChannelState.ERROR)
                        {
                            value = auto.IsSimulation ? (stats.TerminalPoint[mapIndex] - axes[mapIndex].SimuPosition) : (stats.TerminalPoint[mapIndex] - axes[mapIndex].Position);
                        }
                        else
                        {
                            value = 0;
                        }
                        break;
                    // Each G5x kind reads the OffsetEx entry of the named coordinate system for
                    // the mapped axis.
                    case DataType.G54:
                        value = woorCoor.Coors["G54"].OffsetEx[mapIndex];
                        break;
                    case DataType.G55:
                        value = woorCoor.Coors["G55"].OffsetEx[mapIndex];
                        break;
                    case DataType.G56:
                        value = woorCoor.Coors["G56"].OffsetEx[mapIndex];
                        break;
                    case DataType.G57:
                        value = woorCoor.Coors["G57"].OffsetEx[mapIndex];
                        break;
                    case DataType.G58:
                        value = woorCoor.Coors["G58"].OffsetEx[mapIndex];
                        break;
                    case DataType.G59:
                        value = woorCoor.Coors["G59"].OffsetEx[mapIndex];
                        break;
                    case DataType.PublicOffsetEx:
                        value = woorCoor.PublicOffsetEx[mapIndex];
                        break;
                    default:
                        value = 0;
                        break;
                }


                return value;
            }
            set
            {
                if (index >= AxisValueMap.MapIndex.Length)
                {
                    return;
                }
                int mapIndex = AxisValueMap.MapIndex[index];

                // Kinds with no case here, such as Position, store nothing.
                switch (Type)
                {
                    case DataType.G54:
                        woorCoor.Coors["G54"].OffsetEx[mapIndex] = value;
                        break;
                    case DataType.G55:
                        woorCoor.Coors["G55"].OffsetEx[mapIndex] = value;
                        break;
                    case DataType.G56:
                        woorCoor.Coors["G56"].OffsetEx[mapIndex] = value;
                        break;
                    case DataType.G57:
                        woorCoor.Coors["G57"].OffsetEx[mapIndex] = value;
                        break;
                    case DataType.G58:
                        woorCoor.Coors["G58"].OffsetEx[mapIndex] = value;
                        break;
                    case DataType.G59:
                        woorCoor.Coors["G59"].OffsetEx[mapIndex] = value;
                        break;
                    case DataType.PublicOffsetEx:
                        woorCoor.PublicOffsetEx[mapIndex] = value;
                        break;
                }
                // Marks the work coordinate for saving after every in-range write, including kinds
                // the switch did not store.
                woorCoor.Save = true;
            }
        }

        /// <summary>
        /// Adds or subtracts whole turns until v lies within [LowerAngle, UpperAngle], with both
        /// bounds inclusive. This happens only when the axis's cycle angle is on and spans exactly
        /// 360; otherwise v is returned unchanged. With a 0..360 window, 725 becomes 365 and then
        /// 5, while 360 stays 360. The settings are read from the global axis list at the mapped
        /// index.
        /// </summary>
        private double CycleAngle(int index, double v)
        {
            dynamic cycleAngle = Phoenix.G.Axes[index].CycleAngle;
            // A window of exactly one turn always holds some v plus or minus a whole number of
            // turns, so the loop below ends.
            if (cycleAngle.On && cycleAngle.UpperAngle - cycleAngle.LowerAngle == 360)
            {
                while (true)
                {
                    if (v > cycleAngle.UpperAngle)
                    {
                        v -= 360;
                    }
                    else if (v < cycleAngle.LowerAngle)
                    {
                        v += 360;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return v;
        }
    }
}
