/*
 * Internal enum with two values, Create and Delete, naming the kind of change made to a drive; it
 * is visible only inside its own assembly.
 */
using Obledex.Phoenix.UI.Interactions;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Wood.UI;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.ParseEngine;
using Obledex.Phoenix.UI.Controls.BusServo;

namespace PhoenixWood.Project
{
    internal enum DriveChangeType
    {
        Create, 
        Delete
    }
}
