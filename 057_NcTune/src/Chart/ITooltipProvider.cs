/*
 * Supplies a function that builds tooltip content for a given point.
 */
using System;
using System.Windows;

namespace NcTune.Chart
{
    public interface ITooltipProvider
    {
        Func<Point, object> TooltipContentFunc { get; }
    }
}
