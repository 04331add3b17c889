/*
 * Reads and changes the IPv4 settings of the local machine's network adapters. A lazily created
 * singleton offers three operations: checking in the registry whether an adapter's DNS is
 * automatic, filling an IPInformation struct from the first Ethernet interface, and applying DHCP
 * or static address, gateway and DNS settings through WMI's Win32_NetworkAdapterConfiguration.
 * SetIPAddress calls GetIPInformation first, so a static address goes to the adapter that was
 * read, matched by its Id against the WMI SettingID. Failures are reported as localized log
 * messages, not as return values.
 */
using System;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace UISource
{
    /// <summary>
    /// 本地网络状况类
    /// </summary>
    public class NetInfo
    {

        /********************************************************************/
        /************************************* 核心部分，类的唯一性 **********/
        /********************************************************************/
        private static NetInfo instance = null; // 唯一实例对象
        /// <summary>
        /// Guards only the creation of the single instance; reads after creation take no lock.
        /// </summary>
        private static readonly object NetInfoLocker = new object();      
        
        //单例实现
        public static NetInfo Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each building an
                // instance.
                if (instance == null)
                {
                    lock(NetInfoLocker)
                    { 
                        //防止其他线程在判断完再次创建实例
                        if (instance == null)
                        {
                            instance = new NetInfo();
                        }
                    }
                   
                }
                return instance;
            }
        }

        /// <summary>
        /// Private so that Instance is the only way to get an object.
        /// </summary>
        private NetInfo() { }
        /********************************************************************/

        [DllImport("sensapi.dll")]
        public static extern bool IsNetworkAlive(out int connectionDescription);

        /// <summary>
        /// Returns true only when the adapter's NameServer registry value is empty, meaning no
        /// fixed DNS server is stored for it.
        /// </summary>
        public bool IsAutoGetDNS(string adapterId)
        {
            bool d = false;
            try
            {

                // A missing NameServer value yields the default "Null" text and so false; a
                // missing interface key makes OpenSubKey return null, which throws here and ends
                // in the catch with false.
                System.Object result = Registry.LocalMachine.OpenSubKey("System\\CurrentControlSet\\Services\\Tcpip\\Parameters\\Interfaces\\" + adapterId, false).GetValue("NameServer", "Null", RegistryValueOptions.None);
                if (string.IsNullOrEmpty(result.ToString()))
                {
                    d = true;
                }
            }
            catch (Exception)
            {
                
                Log.Warning(Localizer.LS("ComputerInfo.Log_AutoDnsGetFail", "无法读取注册表中的DNS信息!"));
            }
            return d;
        }



        /// <summary>
        /// 本地IP信息结构
        /// </summary>
        public struct IPInformation
        {
            /// <summary>
            /// Filled by GetIPInformation; fields it does not reach keep whatever the caller passed
            /// in.
            /// </summary>
            public bool    AutoIp;
            public string  IPAddress;
            public string  IPSubnet;
            public string  GateWay;
            public string  Dns;
            public string  DnsSpare;
            /// <summary>
            /// Holds NetworkInterface.Id, which SetIPAddress compares with the WMI SettingID.
            /// </summary>
            public string  AdapterId;
        }
        /// <summary>
        /// 获取IP信息
        /// </summary>
        /// <param name="iPInfomation"></param>
        public void GetIPInformation(ref IPInformation iPInfomation)
        {
            // Interfaces are taken in the order the system returns them; the loop stops at the
            // first Ethernet one even if it has no IPv4 address, and other interface types are
            // skipped.
            foreach (NetworkInterface networkInterface in
                        NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    IPInterfaceProperties adapterProperties = networkInterface.GetIPProperties();
                    if (adapterProperties.UnicastAddresses.Count > 0)
                    {
                        foreach (UnicastIPAddressInformation ip in
                                    adapterProperties.UnicastAddresses)
                        {
                            // Only IPv4 entries are kept; with several IPv4 addresses each
                            // overwrites the last, so the final one wins.
                            if (System.Net.Sockets.AddressFamily.InterNetwork == ip.Address.AddressFamily)
                            {
                                iPInfomation.IPAddress = ip.Address.ToString();
                                iPInfomation.IPSubnet = ip.IPv4Mask.ToString();
                            }
                        }
                    }

                    iPInfomation.AutoIp = adapterProperties.GetIPv4Properties().IsDhcpEnabled;
                    iPInfomation.AdapterId = networkInterface.Id;

                    // Only the first gateway is reported; none gives an empty string rather than
                    // null.
                    if ((adapterProperties.GatewayAddresses.Count) > 0)
                        iPInfomation.GateWay = adapterProperties.GatewayAddresses[0].Address.ToString();
                    else
                        iPInfomation.GateWay = string.Empty;

                    int dnscount = adapterProperties.DnsAddresses.Count;
                    // With no DNS servers, Dns and DnsSpare are left untouched, so they keep the
                    // caller's values.
                    if (dnscount > 0)
                    {
                        iPInfomation.Dns = adapterProperties.DnsAddresses[0].ToString();
                        iPInfomation.DnsSpare = (dnscount > 1) ? adapterProperties.DnsAddresses[1].ToString() : "";//备用dns
                    }
                    break;

                }
            }
        }


        

        /// <summary>
        /// Arrays are passed straight to the WMI methods as parallel lists; when autoIP is false,
        /// gateway must have at least one element because gateway[0] is read.
        /// </summary>
        public void SetIPAddress(string[] ip, string[] submask, string[] gateway, string[] dns, bool autoIP, bool autoDNS)
        {
            bool success = false;
            string msg = string.Empty;
            // A fixed address goes to the adapter that GetIPInformation reports (the one the page
            // shows); its Id is the adapter's SettingID.
            IPInformation shown = new IPInformation();
            GetIPInformation(ref shown);
            try
            {
                ManagementClass NetConfigMC = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection ManagementCollection = NetConfigMC.GetInstances();

                foreach (ManagementObject mo in ManagementCollection)
                {
                    if ((bool)mo["IPEnabled"]) //仅设置已启用IP的网络连接
                    {
                        // With autoIP every IP-enabled adapter is switched; for a fixed address
                        // all others are skipped. If no Ethernet adapter was found, AdapterId is
                        // null and the first IP-enabled adapter is used.
                        if (!autoIP && shown.AdapterId != null && !string.Equals(mo["SettingID"] as string, shown.AdapterId, StringComparison.OrdinalIgnoreCase))
                            continue;
                        UInt32 code = 0;
                        if (autoDNS)
                        {
                            // Calling with no argument asks for automatic DNS instead of a fixed
                            // list.
                            code = (UInt32)mo.InvokeMethod("SetDNSServerSearchOrder", null);
                        }
                        else if (dns != null)
                        {
                            code = (UInt32)mo.InvokeMethod("SetDNSServerSearchOrder", new object[] { dns });
                        }
                        // These WMI methods return 0 for success and 1 for success needing a
                        // reboot, so only values above 1 count as failures.
                        if (code > 1)
                        {
                            msg += Localizer.LS("ComputerInfo.Log_SetDnsFail", "设置DNS失败!");
                            Log.Inner("SetDNSServerSearchOrder:Error " + code.ToString());
                        }
                        else
                        {
                            // Also reached when neither autoDNS nor dns is given, since code stays
                            // 0; later steps may reset it to false.
                            success = true;
                        }

                        if (autoIP)
                        {
                            uint errorcode=(uint)mo.InvokeMethod("EnableDHCP", null);

                            if (errorcode > 1)
                            {
                                msg += Localizer.LS("ComputerInfo.Log_EnableDHCPFail", "设置自动获取IP失败!");
                                Log.Inner("EnableDHCP:Error " + errorcode.ToString());
                                success = false;
                            }
                                
                        }
                        else
                        {
                            // With an empty first gateway, DHCP is enabled first; the EnableStatic
                            // step below still runs if ip and submask are given. A failure here is
                            // only logged and adds no text to msg.
                            if (string.IsNullOrEmpty(gateway[0]))
                            {
                                uint errorcode = (uint)mo.InvokeMethod("EnableDHCP", null);
                                if (errorcode > 1)
                                {
                                    Log.Inner("EnableDHCP:Error " + errorcode.ToString());
                                    success = false;
                                }
                            }
                            if (ip != null && submask != null)
                            {
                                uint errorcode = (uint)mo.InvokeMethod("EnableStatic", new object[] { ip, submask });
                                if (errorcode > 1)
                                {
                                    msg += Localizer.LS("ComputerInfo.Log_EnableStaticFail", "设置IP地址和子网掩码失败!");
                                    Log.Inner("EnableStatic:Error " + errorcode.ToString());
                                    success = false;
                                }
                            }

                            if (!string.IsNullOrEmpty(gateway[0]))
                            {
                                // The single metric "1" is paired with the gateway list.
                                uint errorcode = (uint)mo.InvokeMethod("SetGateways", new object[] { gateway, new string[] { "1" } });
                                if (errorcode > 1)
                                {
                                    msg += Localizer.LS("ComputerInfo.Log_SetGatewaysFail", "设置默认网关失败!");
                                    Log.Inner("SetGateways:Error " + errorcode.ToString());
                                    success = false;
                                }
                            }
                            // A fixed address is applied to one adapter only.
                            break;
                        }
                    }
                }

                
            }
            catch (Exception ee)
            {
                throw ee;
            }
            
            // With several adapters, a later adapter's DNS success can set success back to true
            // after an earlier failure.
            if (success)
            {
                Log.Information(Localizer.LS("ComputerInfo.Log_SetNetInfoSucceed", "设置网络信息成功!"));
            }
            else
            {
                // Empty msg with no success means either no adapter was processed or only the DHCP
                // step in the empty-gateway path failed; both give the "adapter not found"
                // message.
                if (string.IsNullOrEmpty(msg))
                {
                    msg = Localizer.LS("ComputerInfo.Log_SetNetInfoFailed", "未找到适配器信息，请查看网线是否连接！");
                }
                Log.Warning(msg);
            }
        }

    }

    
}
