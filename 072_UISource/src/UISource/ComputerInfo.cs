/*
 * Holds one shared snapshot of this machine's IP configuration, host name and joined domain, and
 * raises PropertyChanged so bound views pick up changes. RefreshIpInfo reads every value from
 * NetInfo and SystemInfo into private fields, then notifies each property. The constructor runs it
 * once, so the lazily created Instance starts populated. Network changes go through
 * SetNetInfoFunc, which runs SetNetInfomation on a pool thread with IsSettingNet raised; its
 * completion callback clears the flag and starts another asynchronous refresh. CheckIpInput,
 * CheckGateway and IpToInt validate dotted-quad text before it is applied.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Microsoft.Win32;
using Obledex.Phoenix.Localization;

namespace UISource
{
    public class ComputerInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// These delegates exist so RefreshIpInfo and SetNetInfomation can be started
        /// asynchronously through BeginInvoke.
        /// </summary>
        private delegate void RefreshIpInfoDele();
        private delegate void SetIPAddressDele(string ip, string submask, string gateway, string dns,
            string dnsSpare, bool autoGetIp, bool autoGetDNS);

        /// <summary>
        /// Created on the first read of Instance, and its constructor immediately queries the
        /// current network settings.
        /// </summary>
        private static ComputerInfo instance;
        public static ComputerInfo Instance
        {
            get
            {
                if (instance == null)
                    instance = new ComputerInfo();
                return instance;
            }
        }

        public ComputerInfo()
        {
            RefreshIpInfo();
        }

        private string ipAddress = string.Empty;
        private string ipSubnet = string.Empty;
        private string gateWay = string.Empty;
        private string dns = string.Empty;
        private string dnsSpare = string.Empty;
        private bool autoIp = true;
        public bool AutoGetDNS { get; private set; } = true;
        /// <summary>
        /// Cable state from the last refresh; when false, NetConfigType appends the not-connected
        /// suffix.
        /// </summary>
        private bool isNetWorkAlive;
        /// <summary>
        /// An empty value means the registry value has not been read yet or the read failed, so
        /// SystemType tries again on the next get.
        /// </summary>
        private string systemType = string.Empty;

        private string computerName = string.Empty;
        private string computerDomain = string.Empty;

        public string IPAddress
        {
            get { return ipAddress; }
            private set { ipAddress = value; }
        }

        public string IPSubnet
        {
            get { return ipSubnet; }
            private set { ipSubnet = value; }
        }

        public string GateWay
        {
            get { return gateWay; }
            private set { gateWay = value; }
        }

        public string Dns
        {
            get { return dns; }
            private set { dns = value; }
        }

        public string DnsSpare
        {
            get { return dnsSpare; }
            private set { dnsSpare = value; }
        }

        public bool AutoIp
        {
            get { return autoIp; }
            private set { autoIp = value; }
        }

        /// <summary>
        /// 网络配置方式及网线连接状态的描述
        /// </summary>
        public string NetConfigType
        {
            get
            {
                // While a set is in progress, the in-progress text replaces the DHCP or manual
                // description, so NetConfigType must be notified whenever IsSettingNet changes.
                // Example: AutoIp true with the cable unplugged gives the DHCP text followed by
                // the not-connected suffix.
                if (IsSettingNet)
                {
                    return Localizer.LS("ComputerInfo.NetConfigType.IsSettingNet", "正在设置，请稍后");
                }
                string config = string.Empty;
                if (AutoIp)
                {
                    config = Localizer.LS("ComputerInfo.NetConfigType.DHCP", "通过DHCP获得");
                }
                else
                {
                    config = Localizer.LS("ComputerInfo.NetConfigType.Manual", "手动设置");
                }
                if (!isNetWorkAlive)
                {
                    config += Localizer.LS("ComputerInfo.NetConfigType.NotConnected", "-网线未连接");
                }
                return config;
            }
        }

        /// <summary>
        /// True from the start of SetNetInfomation until RefreshIpInfoCallBack runs, or until
        /// SetIPAddress throws.
        /// </summary>
        public bool IsSettingNet { get; private set; }

        #region Pc

        /// <summary>
        /// 操作系统安装单位
        /// </summary>
        public string SystemType
        {
            get
            {
                try
                {
                    // Read once from the RegisteredOrganization value under HKLM; if the key or
                    // value is absent, the exception is caught and the field stays empty.
                    if (systemType == string.Empty)
                    {
                        RegistryKey info = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", false);
                        systemType = info.GetValue("RegisteredOrganization").ToString();

                    }
                }
                catch (Exception)
                {
                    systemType = string.Empty;
                }
                return systemType;
            }
        }

        /// <summary>
        /// pc名称
        /// </summary>

        [Attr("Name", "${LS:ComputerInfo.ComputerName,计算机名称}")]
        [Attr("Desc", "${LS:ComputerInfo.ComputerName_Dec,当前计算机的设备名称。}")]
        public string ComputerName
        {
            get { return computerName; }
            set
            {
                // The stored name is read back from the system after the set rather than taken
                // from value, so the property shows what the system reports.
                SystemInfo.SetDnsHostname(value);
                computerName = SystemInfo.GetDnsHostname();
                OnPropertyChanged("ComputerName");
            }
        }

        /// <summary>
        /// pc用户组
        /// </summary>
        [Attr("Name", "${LS:ComputerInfo.ComputerDomain,用户组}")]
        [Attr("Desc", "${LS:ComputerInfo.ComputerDomain_Dec,当前计算机的用户组。}")]
        public string ComputerDomain
        {
            get { return computerDomain; }
            set
            {
                // As with ComputerName, the domain is read back after setting it rather than
                // copied from value.
                SystemInfo.SetJoinedDomain(value);
                computerDomain = SystemInfo.GetJoinedDomain();
                OnPropertyChanged("ComputerDomain");
            }
        }

        #endregion

        /// <summary>
        /// Runs synchronously, either from the constructor or on a pool thread through
        /// RefreshIpInfoFunc, so handlers may be called off the UI thread. Fields are written
        /// directly, and every notification fires only after all values are updated; this includes
        /// NetConfigType, which derives from AutoIp and the cable state.
        /// </summary>
        public void RefreshIpInfo()
        {
            NetInfo.IPInformation ipInfo = new NetInfo.IPInformation();
            NetInfo.Instance.GetIPInformation(ref ipInfo);
            ipAddress = ipInfo.IPAddress;
            ipSubnet = ipInfo.IPSubnet;
            gateWay = ipInfo.GateWay;
            dns = ipInfo.Dns;
            dnsSpare = ipInfo.DnsSpare;
            autoIp = ipInfo.AutoIp;
            // DNS mode is queried separately, keyed by the adapter id returned in the same IP
            // information.
            AutoGetDNS = NetInfo.Instance.IsAutoGetDNS(ipInfo.AdapterId);

            computerDomain = SystemInfo.GetJoinedDomain();
            computerName = SystemInfo.GetDnsHostname();

            int cableCount;
            // Only the boolean result is used; the cable count is discarded.
            isNetWorkAlive = NetInfo.IsNetworkAlive(out cableCount);

            OnPropertyChanged("IPAddress");
            OnPropertyChanged("IPSubnet");
            OnPropertyChanged("GateWay");
            OnPropertyChanged("Dns");
            OnPropertyChanged("DnsSpare");
            OnPropertyChanged("AutoIp");
            OnPropertyChanged("AutoGetDNS");
            OnPropertyChanged("NetConfigType");
            OnPropertyChanged("ComputerName");
            OnPropertyChanged("ComputerDomain");
        }

        public void RefreshIpInfoFunc()
        {
            RefreshIpInfoDele func = new RefreshIpInfoDele(RefreshIpInfo);
            // No callback is passed, so nothing waits for this refresh to finish.
            func.BeginInvoke(null, null);
        }

        /// <summary>
        /// Completion callback for SetNetInfoFunc. It clears IsSettingNet before refreshing, so the
        /// refresh's NetConfigType notification shows the final configuration.
        /// </summary>
        public void RefreshIpInfoCallBack(IAsyncResult iar)
        {
            IsSettingNet = false;
            RefreshIpInfoFunc();
        }

        public void SetNetInfoFunc(string ip, string submask, string gateway, string dns, string dnsSpare, bool autoGetIp, bool autoGetDNS)
        {
            SetIPAddressDele func = new SetIPAddressDele(SetNetInfomation);
            // RefreshIpInfoCallBack follows every attempt, whether SetIPAddress succeeded or
            // threw.
            func.BeginInvoke(ip, submask, gateway, dns, dnsSpare, autoGetIp, autoGetDNS, RefreshIpInfoCallBack, null);
        }

        private void SetNetInfomation(string ip, string submask, string gateway, string dns, string dnsSpare, bool autoGetIp, bool autoGetDNS)
        {
            // Builds the DNS list from whichever servers are non-empty, primary first. For
            // example, an empty dns with dnsSpare set gives a one-element array holding the spare;
            // with both empty, dnses stays null.
            string[] dnses = null;
            bool isDNS = !string.IsNullOrEmpty(dns);
            bool isDNSSpare = !string.IsNullOrEmpty(dnsSpare);
            if (isDNS)
            {
                if (isDNSSpare)
                {
                    dnses = new string[] { dns, dnsSpare };
                }
                else
                {
                    dnses = new string[] { dns };
                }
            }
            else if (isDNSSpare)
            {
                dnses = new string[] { dnsSpare };
            }

            try
            {
                // The flag is set and announced before the blocking call, so the in-progress text
                // shows for its whole duration.
                IsSettingNet = true;
                OnPropertyChanged("NetConfigType");
                NetInfo.Instance.SetIPAddress(new string[] { ip }, new string[] { submask }, new string[] { gateway }, dnses, autoGetIp, autoGetDNS);
            }
            catch (Exception)
            {
                // On failure the flag is also cleared here; the completion callback clears it
                // again and refreshes.
                IsSettingNet = false;
                OnPropertyChanged("NetConfigType");
                Log.Warning(Localizer.LS("ComputerInfo.Log_ComputerInfo_SetFail", "设置网络信息失败!"), null);
            }
        }


        public bool CheckIpInput(string ip)
        {
            string[] ips = ip.Split('.');
            if (ips.Length != 4)
            {
                return false;
            }
            string patten = @"^\d{1,3}$";
            for (int i = 0; i < ips.Length; i++)
            {
                string ipSegment = ips[i];
                //第一段不可以为0
                if (i == 0 && ipSegment == "0")
                {
                    return false;
                }
                if (!Regex.IsMatch(ipSegment, patten))
                {
                    return false;
                }
                // A lone "0" is allowed after the first segment. Other all-zero segments such as
                // "00" trim to empty and are rejected, and leading zeros before other digits are
                // dropped, so "010" becomes 10.
                if (ipSegment != "0")
                {
                    ipSegment = ipSegment.TrimStart('0');
                    if (ipSegment == "")
                    {
                        return false;
                    }
                    // The regex has already limited the segment to three digits, so this parse
                    // cannot overflow.
                    if (int.Parse(ipSegment) > 255)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public bool CheckGateway(string ip, string subnet, string gateway)
        {
            long ipInt = IpToInt(ip);
            long subnetInt = IpToInt(subnet);
            long gatewayInt = IpToInt(gateway);
            if (ipInt == 0 || subnetInt == 0 || gatewayInt == 0)
            {
                return false;
            }
            if ((ipInt & subnetInt) == (subnetInt & gatewayInt))
            {
                return true;
            }
            return false;
        }

        private long IpToInt(string ip)
        {
            long result = 0;
            try
            {
                string[] ips = ip.Split('.');
                result = (long.Parse(ips[0]) << 24) | (long.Parse(ips[1]) << 16) | (long.Parse(ips[2]) << 8) | long.Parse(ips[3]);
            }
            catch (Exception)
            {
                Log.Warning(Localizer.LS("ComputerInfo.Log_ComputerInfo_InvalidIp", "无效的IP地址!"), null);
                return 0;
            }
            return result;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event on the calling thread, which is a pool thread when reached through the
        /// asynchronous refresh or set paths.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
