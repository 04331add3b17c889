/*
 * Declares two enums for this namespace: one numbering operation steps explicitly from 0 to 6, and
 * one listing customer types.
 */
using netDxf;
using netDxf.Collections;
using netDxf.Entities;
using netDxf.Tables;
using System.Windows;
using Obledex.Phoenix.MotionControl;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;
using Obledex.Phoenix.Framework;

namespace MatrixControl
{
    public enum SWOperateStepFlags
    {
        UnKnown = 0,
        SetOrigin = 1,
        GetRightPoint = 2,
        SelectPath = 3,
        AdjustInPoint = 4,
        AdjustOutPoint = 5,
        Exit = 6,
    }

    /// <summary>
    /// Members have no explicit values, so each takes its position from 0, and inserting one
    /// mid-list renumbers all that follow.
    /// </summary>
    public enum SolidWoodCustomerTypeFlags
    {
        RenteRel,
        RalriRex,
        ValriTia,
        WelleTia,
        MelraNex,
        GenTwoAxes,
        X1X2YZ,
        MelraNexDrillSlot,
        ObleDex,
        MelraNex14Axis,
        MelraNex13Axis
    }
}
