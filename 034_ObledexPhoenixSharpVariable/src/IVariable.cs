/*
 * Defines the contract for one numbered variable and declares the Cdecl entry points into the
 * native SharpInfoManager library, which holds the variable table. Strings cross as IntPtr, so
 * each caller allocates an ANSI copy, passes it in and frees it afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Obledex.Phoenix.SharpVariable
{
    /// <summary>
    /// Implemented by Variable, where AttrTypeNo and KeyName are read from and written to the
    /// native table instead of managed fields.
    /// </summary>
    public interface IVariable
    {
        double Value { get; set; }

        string Desc { get; set; }

        /// <summary>
        /// Write-only; in Variable any assignment clears the value, whatever is assigned.
        /// </summary>
        bool ResetValue { set; }

        string KeyName { get; set; }

        int AttrTypeNo { get; set; }
    }

    internal static class NativeMethods
    {
        public const string DLL = "SharpInfoManager.dll";

        [DllImport(DLL, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        public static extern int LoadInfoFileBase(int nNumOfChannel_, IntPtr pszFile_, IntPtr pszError_, int nBufferLen_);

        [DllImport(DLL, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        public static extern bool SetCollectionAddress(IntPtr pszAddress_);

        [DllImport(DLL, SetLastError = true, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetCommonAttr(int nPath_, int nIndex_, AttrType nAttr_);

        [DllImport(DLL, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetCommonKey(int nPath_, int nIndex_, IntPtr pszKey_);

        [DllImport(DLL, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool CheckCommonKey(IntPtr pszKey_);

        [DllImport(DLL, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool GetSharpInfoIndex(int nPath_, int nNumber_, IntPtr pInfo_);
    }

}
