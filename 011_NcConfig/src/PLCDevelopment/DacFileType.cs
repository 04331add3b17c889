namespace PLCDevelopment
{
    /// <summary>
    /// Kinds of the compiled files in the configuration's _DAC folder (DacManager.DacPattern).
    /// </summary>
    public enum DacFileType
    {
        Mod,
        IODesc,
        IOMap,
        PLC,
        NcProg,
        Target
    }
}
