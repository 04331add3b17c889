namespace UISource
{
    /// <summary>How a typed number is applied: as the new value, or added to the current one.</summary>
    public enum InputMethod : byte
    {
        Absolute = 0,
        Increment = 1,
    }
}
