/*
 * Static wrappers over kernel32 and Netapi32 calls that read the computer's DNS host name, DNS
 * domain and workgroup name and change the host name and workgroup. The getters return plain
 * strings; the setters report success or failure only through localized Log messages and catch any
 * exception instead of passing it on.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;


namespace UISource
{
    public class SystemInfo
    {
        /// <summary>
        /// Returns nonzero on success and 0 on failure, as SetDnsHostname tests. With no CharSet
        /// given, the name is marshalled as ANSI.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetComputerNameEx")]
        private static extern int ApiSetComputerNameEx(COMPUTER_NAME_FORMAT type, string lpComputerName);

        /// <summary>
        /// lpnSize carries the buffer capacity in characters in and the written length out.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetComputerNameEx", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool ApiGetComputerNameEx(COMPUTER_NAME_FORMAT NameType,
            [Out] StringBuilder lpBuffer,
            ref uint lpnSize);

        [DllImport("Netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr Buffer);

        /// <summary>
        /// On success the domain pointer holds an API-allocated buffer that must be released with
        /// NetApiBufferFree.
        /// </summary>
        [DllImport("Netapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int NetGetJoinInformation(
            string server,
            out IntPtr domain,
            out NetJoinStatus status);

        /// <summary>
        /// Returns 0 on success, as SetJoinedDomain tests.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern uint NetJoinDomain(
            string lpServer,
            string lpDomain,
            string lpAccountOU,
            string lpAccount,
            string lpPassword,
            NetJoinStatus NameType);

        /// <summary>
        /// Passed by value, so the member order fixes the numbers 0 to 8 sent to the API.
        /// </summary>
        public enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified,
            ComputerNameMax
        }

        /// <summary>
        /// Values 0 to 3 are what NetGetJoinInformation writes into status.
        /// </summary>
        public enum NetJoinStatus
        {
            NetSetupUnknownStatus = 0,
            NetSetupUnjoined,
            NetSetupWorkgroupName,
            NetSetupDomainName
        }

        public static string GetDnsDomain()
        {
            // bufferSize must equal the builder's capacity so the API never writes past it.
            uint bufferSize = 260;
            StringBuilder name = new StringBuilder(260);

            // The Boolean result is not checked; whatever the builder holds is returned.
            ApiGetComputerNameEx(
                COMPUTER_NAME_FORMAT.ComputerNameDnsDomain,
                name,
                ref bufferSize);

            return name.ToString();
        }

        public static string GetDnsHostname()
        {
            uint bufferSize = 260;
            StringBuilder name = new StringBuilder(260);

            ApiGetComputerNameEx(
                COMPUTER_NAME_FORMAT.ComputerNameDnsHostname,
                name,
                ref bufferSize);

            return name.ToString();
        }

        public static string GetJoinedDomain()
        {
            string name = string.Empty;
            IntPtr domain = IntPtr.Zero;
            NetJoinStatus status = NetJoinStatus.NetSetupUnknownStatus;
            try
            {
                // 0 means success. A name is returned only when the machine is in a workgroup;
                // otherwise the result is the empty string.
                if (NetGetJoinInformation(null, out domain, out status) == 0)
                {
                    if (status == NetJoinStatus.NetSetupWorkgroupName)
                        name = Marshal.PtrToStringAuto(domain);
                }
            }
            finally
            {
                // Freed in finally so the API buffer is released even if reading the string
                // throws.
                if (domain != IntPtr.Zero)
                    NetApiBufferFree(domain);
            }
            return name;
        }

        public static void SetDnsHostname(string name)
        {
            try
            {
                // Sets the physical DNS host name; the success message states it applies after a
                // restart.
                if (ApiSetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNamePhysicalDnsHostname, name) == 0)
                {
                    Log.Warning(Localizer.LS("ComputerInfo.SetDnsHostname.Faild", "计算机名修改失败！"));
                }
                else
                {
                    Log.Information(Localizer.LS("ComputerInfo.SetDnsHostname.Success", "计算机名修改成功，重启生效！"));
                }
            }
            catch (Exception ex)
            {
                Log.Warning(Localizer.LS("ComputerInfo.SetDnsHostname.Faild", "计算机名修改失败！"));
                Log.Inner(ex.Message);
            }
        }

        public static void SetJoinedDomain(string name)
        {
            try
            {
                // A null server means the local machine; no account, password or OU is passed.
                if (NetJoinDomain(null, name, null, null, null, NetJoinStatus.NetSetupWorkgroupName) != 0)
                {
                    Log.Warning(Localizer.LS("ComputerInfo.SetJoinedDomain.Faild", "工作组名修改失败！"));
                }
                else
                {
                    Log.Information(Localizer.LS("ComputerInfo.SetJoinedDomain.Success", "工作组名修改成功"));
                }
            }
            catch (Exception ex)
            {
                Log.Warning(Localizer.LS("ComputerInfo.SetJoinedDomain.Faild", "工作组名修改失败！"));
                Log.Inner(ex.Message);
            }
        }
    }
}
