namespace netMapModel.MapEnum
{
    /// <summary>
    /// Where a map geometry came from; stored as an int in the geometries' SourceType.
    /// </summary>
    public enum MassageSource
    {
        /// <summary>Read by the default reader (the value every geometry starts with).</summary>
        DefaultReader = 0,
    }
}
