// Stand-in for netDxf (not served): DrawingUnits, the $INSUNITS codes of a drawing.
namespace netDxf.Units
{
    /// <summary>Drawing units; the values are the DXF $INSUNITS codes.</summary>
    public enum DrawingUnits
    {
        Unitless = 0,
        Inches = 1,
        Feet = 2,
        Millimeters = 4,
        Centimeters = 5,
        Meters = 6
    }
}
