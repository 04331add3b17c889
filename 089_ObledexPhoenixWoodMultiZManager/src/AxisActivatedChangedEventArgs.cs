/*
 * Carries the axis entry plus its previous and new activation flags for AxisActivatedChanged
 * handlers.
 */
using System;

namespace Obledex.PhoenixWood.MultiZManager
{
    public class AxisActivatedChangedEventArgs : EventArgs
    {
        public MultiAxes Axes { get; internal set; }

        public bool OldValue { get; internal set; }

        public bool NewValue { get; internal set; }
    }
}
