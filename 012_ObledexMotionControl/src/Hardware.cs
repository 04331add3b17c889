/*
 * Declares P/Invoke bindings to kernel32 and setupapi for locating device interfaces and talking
 * to a driver. SetupDiGetClassDevs, SetupDiEnumDeviceInterfaces and
 * SetupDiGetDeviceInterfaceDetail enumerate the interfaces of a class and yield a device path.
 * CreateFile opens that path and DeviceIoControl sends control codes to the handle. CloseHandle
 * and SetupDiDestroyDeviceInfoList release what was opened. The flag, share and access constants
 * hold the Win32 values these calls expect.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Obledex.MotionControl
{
    class Hardware
    {
        const string libraryName = "kernel32.dll";
        const string libInstallName = "setupapi.dll";

        static uint DIGGF_PRESENT = 0x00000002;
        static uint DIGGF_DEVICEINTERFACE = 0x00000010;
        static uint FileShareRead = 0x00000001;
        static uint FileShareWrite = 0x00000002;
        static uint GenericRead = 0x80000000;
        static uint GenericWrite = 0x40000000;
        static uint OpenExisting = 3;
        static uint FileAttributeNormal = 0x00000080;

        /// <summary>
        /// Size must be set to this struct's size before SetupDiEnumDeviceInterfaces fills it, or
        /// the Win32 call fails.
        /// </summary>
        public struct SP_DEVICE_INTERFACE_DATA
        {
            public int Size;
            public Guid InterfaceClassGuid;
            public int Flags;
            public UIntPtr RESERVED;
        }

        /// <summary>
        /// Pack = 1 and the one-byte fixed array make this the header of a variable-length record,
        /// with the device path continuing past the struct. The buffer must be as large as
        /// SetupDiGetDeviceInterfaceDetail reports in RequiredSize. Size must hold the fixed header
        /// size, not the buffer size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public unsafe struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            public int Size;
            public fixed byte DevicePath[1];
        }

        [DllImport(libraryName, EntryPoint = "DeviceIoControl", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern unsafe bool DeviceIoControl(
            IntPtr deviceHandle,
            uint ioControlCode,
            void* inputBuffer,
            uint inputBufferSize,
            void* outputBuffer,
            uint outputBufferSize,
            uint* bytesReturned,
            void* overlapped);

        /// <summary>
        /// With CharSet.Ansi and a byte* name, the path is passed as a zero-terminated single-byte
        /// string, such as the device path from SetupDiGetDeviceInterfaceDetail.
        /// </summary>
        [DllImport(libraryName, EntryPoint = "CreateFile", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern unsafe IntPtr CreateFile(
            byte* lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport(libraryName, EntryPoint = "CloseHandle", SetLastError = true)]
        public static extern void CloseHandle(IntPtr handle);

        [DllImport(libInstallName, EntryPoint = "SetupDiGetClassDevs", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern unsafe IntPtr SetupDiGetClassDevs(
            Guid* classGuid,
            byte* enumerator,
            IntPtr hwndParent,
            uint flags);

        [DllImport(libInstallName, EntryPoint = "SetupDiEnumDeviceInterfaces", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern unsafe bool SetupDiEnumDeviceInterfaces(
            IntPtr DevInfo,
            void* deviceInfoData,
            Guid* interfaceClassGuid,
            int memberIndex,
            SP_DEVICE_INTERFACE_DATA* deviceInterfaceData);

        [DllImport(libInstallName, EntryPoint = "SetupDiDestroyDeviceInfoList", SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr lpInfoSet);

        [DllImport(libInstallName, EntryPoint = "SetupDiGetDeviceInterfaceDetail", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern unsafe bool SetupDiGetDeviceInterfaceDetail(
            IntPtr DeviceInfoSet,
            SP_DEVICE_INTERFACE_DATA* DeviceInterfaceData,
            SP_DEVICE_INTERFACE_DETAIL_DATA* DeviceInterfaceDetailData,
            int DeviceInterfaceDetailDataSize,
            int* RequiredSize,
            int* DeviceInfoData);
    }
}
