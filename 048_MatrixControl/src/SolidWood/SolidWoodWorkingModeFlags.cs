namespace MatrixControl
{
    /// <summary>
    /// Working modes of Phoenix.G.SolidW.WorkingMode that the control tells apart. Mode 4 is the one the save
    /// and restart code also test as the number 4: closed outlines ordered automatically, one numbered piece
    /// after another, so a run can restart from a given piece (PieceNo) instead of from an M201 line.
    /// </summary>
    public enum SolidWoodWorkingModeFlags
    {
        CuttingStartFromSpecifiedPiece = 4
    }
}
