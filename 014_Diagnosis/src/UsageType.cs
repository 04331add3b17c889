namespace Diagnosis
{
    /// <summary>How a scanned line uses a path: read (assigned from), written (assigned to), or neither.</summary>
    internal enum UsageType
    {
        None,
        Read,
        Write,
    }
}
