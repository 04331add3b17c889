/*
 * Mirrors the native attribute codes and the entry record that GetSharpInfoIndex fills through a
 * pointer.
 */
namespace Obledex.Phoenix.SharpVariable
{
    public enum AttrType
    {
        READ = 1,
        WRITE = 2,
        /// <summary>
        /// READWRITE equals READ | WRITE, which the bit test in the Value setter relies on.
        /// </summary>
        READWRITE = 3,
    }

    public struct SharpInfo
    {
        public int nIndex;
        public int nSpan;
        public int nBase;
        public int nKeyBase;
        public int nType;
        public AttrType nAttribute;
        public bool bShare;
        public unsafe char* pszAddress;
        public unsafe char* pszSave;
        public unsafe char* pszKey;
        public int nNumber;
    }
}
