namespace DravaVik.Addin.Model
{
    /// <summary>
    /// The value type of a DravaVik.mod member: the node's Type attribute holds the member name
    /// (Enum.Parse), and CreateModNode writes it back with ToString().
    /// </summary>
    public enum DataType
    {
        Int,
        Double,
        String,
        Boolean,

        /// <summary>
        /// Editor names of another version (DefaultValueTempSelector gives them the text template).
        /// They have values of their own: an alias of Int/Double/String would make ToString() write
        /// the alias into DravaVik.mod.
        /// </summary>
        TextBox,
        NumericUpDown,
        HexMask,
    }
}
