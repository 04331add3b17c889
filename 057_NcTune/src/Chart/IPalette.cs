/*
 * Maps a numeric value to a color, exposing its Range and a normalization flag.
 */
using System;
using System.Windows.Media;

namespace NcTune.Chart
{
    public interface IPalette
    {
        Color GetColor(double value);
        bool IsNormalized { get; }
        Range Range { get; }
    }
}
