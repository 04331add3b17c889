namespace DravaVik.Addin.Common
{
    /// <summary>
    /// Names of the Tocs (function packages) this add-in edits: the Toc folder (Tocs\DravaVik), its
    /// module in DravaVik.mod, its G-path prefix (#DravaVik.) and its pmtx file.
    /// </summary>
    public static class TocsName
    {
        public const string DravaVik = "DravaVik";
    }
}
