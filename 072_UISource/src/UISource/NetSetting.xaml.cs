/*
 * A user control for viewing and changing the computer's IP and DNS settings through
 * ComputerInfo.Instance. Each time it loads, it refreshes that object and copies the address,
 * subnet, gateway and DNS values into the text boxes and the two auto checkboxes. When SetNet is
 * set to true, SetNetInfo checks the manual fields, shows prompt elements for bad input, and hands
 * the values to SetNetInfoFunc only if every check passes and no earlier setting is still running.
 * While the control is visible it listens to its host window's PreviewKeyDown for the G and Z
 * shortcuts, and any text change hides all prompts again.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace UISource
{
    /// <summary>
    /// NetSetting.xaml 的交互逻辑
    /// </summary>
    public partial class NetSetting : UserControl
    {
        /// <summary>
        /// Runs once per type, before the first instance is built, and merges the PhoenixWood.UI
        /// Generic.xaml theme into the application-wide resources, so it needs Application.Current
        /// to exist.
        /// </summary>
        static NetSetting()
        {
            Uri resRo = new Uri("pack://application:,,,/PhoenixWood.UI;component/Themes/Generic.xaml",
                UriKind.RelativeOrAbsolute);
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = resRo });
        }

        public NetSetting()
        {
            InitializeComponent();
            // Removing before adding keeps GetIpInfos subscribed at most once, so each Loaded,
            // including a reload after unloading, re-reads the system settings a single time.
            this.Loaded -= GetIpInfos;
            this.Loaded += GetIpInfos;
            this.IsVisibleChanged += NetSetting_IsVisibleChanged;
        }

        /// <summary>
        /// The window whose PreviewKeyDown is currently subscribed; kept so hiding unsubscribes
        /// from that same window.
        /// </summary>
        private Window hookedWindow;

        private void NetSetting_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On show, the current host window is looked up; on hide, the stored window is used so
            // the handler is removed from the window it was added to.
            var window = (bool)e.NewValue ? Window.GetWindow(this) : hookedWindow;
            if (window == null) return;
            if ((bool)e.NewValue) { window.PreviewKeyDown += NetSetting_PreviewKeyDown; hookedWindow = window; }
            else { window.PreviewKeyDown -= NetSetting_PreviewKeyDown; hookedWindow = null; }
        }

        /// <summary>
        /// G toggles automatic IP. Z toggles automatic DNS only while automatic IP is on, yet Z is
        /// marked handled either way so it never reaches the focused text box.
        /// </summary>
        private void NetSetting_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.G)
            {
                ipcheck.IsChecked = !ipcheck.IsChecked;
                e.Handled = true;
            }
            else if (e.Key == Key.Z)
            {
                if (ipcheck.IsChecked == true)
                    dnscheck.IsChecked = !dnscheck.IsChecked;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Write-only trigger: assigning true applies the settings, false does nothing.
        /// </summary>
        public bool SetNet
        {
            set
            {
                if (!value)
                    return;

                SetNetInfo();
            }
        }

        private void GetIpInfos(object sender, RoutedEventArgs e)
        {
            var info = ComputerInfo.Instance;
            info.RefreshIpInfo();

            ipcheck.IsChecked = info.AutoIp;
            ipAddress.Text = info.IPAddress;
            subnet.Text = info.IPSubnet;
            gateWay.Text = info.GateWay;

            // With a static IP but automatic DNS reported, the DNS checkbox is forced to manual
            // and the DNS boxes keep their current text; for example AutoIp false and AutoGetDNS
            // true gives dnscheck false and no DNS values copied.
            if (!info.AutoIp && info.AutoGetDNS)
            {
                dnscheck.IsChecked = false;
            }
            else
            {
                dnscheck.IsChecked = info.AutoGetDNS;
                dns.Text = info.Dns;
                dnsSpare.Text = info.DnsSpare;
            }
        }

        private void SetNetInfo()
        {
            bool ipAddressIsTrue = true;
            bool subnetIsTrue = true;
            bool gateWayIsTrue = true;
            bool dnsIsTrue = true;
            bool dnsSpareIsTrue = true;
            bool isSetNet = true;

            // IsChecked.Value throws InvalidOperationException if a checkbox is left in the
            // indeterminate (null) state.
            bool ipAuto = ipcheck.IsChecked.Value;
            bool dnsAuto = dnscheck.IsChecked.Value;
            var info = ComputerInfo.Instance;
            // 非自动分配的需要检查输入是否合法
            if (!ipAuto)
            {
                ipAddressIsTrue = info.CheckIpInput(ipAddress.Text);
                subnetIsTrue = info.CheckIpInput(subnet.Text);
                gateWayIsTrue = info.CheckIpInput(gateWay.Text);
                // An empty gateway is allowed: no format prompt is shown for it, and the check
                // below accepts it.
                var gatewayEmpty = string.IsNullOrEmpty(gateWay.Text.ToString());
                if (!ipAddressIsTrue && ipPrompt != null) ipPrompt.Visibility = Visibility.Visible;
                if (!subnetIsTrue && subnetPrompt != null) subnetPrompt.Visibility = Visibility.Visible;
                if (gatewayPrompt != null && !gatewayEmpty)
                {
                    if (!gateWayIsTrue)
                    {
                        gatewayPrompt.Text = Localizer.LS("ComputerInfo.NetSettingIllegalInput", "输入格式错误。");
                        gatewayPrompt.Visibility = Visibility.Visible;
                    }
                    else if(ipAddressIsTrue && subnetIsTrue && !info.CheckGateway(ipAddress.Text, subnet.Text, gateWay.Text))
                    {
                        gatewayPrompt.Text = Localizer.LS("ComputerInfo.NetSettingGatewayNotSuit", "默认网关和IP地址不在同一网段。");
                        gatewayPrompt.Visibility = Visibility.Visible;
                        gateWayIsTrue = false;
                    }
                }

                // Example: valid IP and subnet with gateway "" gives gateWayIsTrue false but
                // gatewayEmpty true, so isSetNet stays true.
                isSetNet = isSetNet && ipAddressIsTrue && subnetIsTrue && (gateWayIsTrue || gatewayEmpty);
            }

            //DNS检查
            if (!dnsAuto)
            {
                dnsIsTrue = info.CheckIpInput(dns.Text);
                dnsSpareIsTrue = info.CheckIpInput(dnsSpare.Text);

                var dnsEmpty = string.IsNullOrEmpty(dns.Text.ToString());
                var dnsSpareEmpty = string.IsNullOrEmpty(dnsSpare.Text.ToString());

                // Both DNS boxes empty is not an error: DNS is switched to automatic for this
                // apply.
                if (dnsSpareEmpty && dnsEmpty)
                {
                    dnsAuto = true;
                }
                else if(dnsSpareEmpty)
                {
                    if (!dnsIsTrue && dnsPrompt!=null)
                    {
                        dnsPrompt.Visibility = Visibility.Visible;
                        isSetNet = false;
                    }
                }
                else if(dnsEmpty)
                {
                    if (!dnsSpareIsTrue && dnsSparePrompt != null)
                    {
                        dnsSparePrompt.Visibility = Visibility.Visible;
                        isSetNet = false;
                    }
                }
                else
                {
                    if (!dnsIsTrue && dnsPrompt != null) dnsPrompt.Visibility = Visibility.Visible;
                    if (!dnsSpareIsTrue && dnsSparePrompt != null) dnsSparePrompt.Visibility = Visibility.Visible;
                    // With both filled, both must be valid.
                    isSetNet = isSetNet && dnsIsTrue && dnsSpareIsTrue;
                }


            }


            // This check follows validation, so prompts still appear when a previous apply is in
            // progress; the new apply is then dropped with a warning.
            if (info.IsSettingNet)
            {
                Log.Warning(Localizer.LS("UIView300.SettingNet.IsSetting", "上次设置尚未完成，请稍后再试。"));
                return;
            }
            if (isSetNet)
            {
                // The text fields are passed even when ipAuto or dnsAuto is true; the flags go
                // along with them.
                info.SetNetInfoFunc(
                    ipAddress.Text,
                    subnet.Text,
                    gateWay.Text,
                    dns.Text,
                    dnsSpare.Text,
                    ipAuto, dnsAuto);
            }


        }
        /// <summary>
        /// Any edit hides all five prompts; they reappear only on the next SetNetInfo.
        /// </summary>
        private void Input_Changed(object sender, TextChangedEventArgs e)
        {
            ipPrompt.Visibility = Visibility.Collapsed;
            subnetPrompt.Visibility = Visibility.Collapsed;
            gatewayPrompt.Visibility = Visibility.Collapsed;
            dnsPrompt.Visibility = Visibility.Collapsed;
            dnsSparePrompt.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A static IP always forces manual DNS, which matches the Z shortcut ignoring DNS while IP
        /// is manual.
        /// </summary>
        private void ipcheck__Unchecked(object sender, RoutedEventArgs e)
        {
            dnscheck.IsChecked = false;
        }

        private void ipcheck_Checked(object sender, RoutedEventArgs e)
        {

            if (!dnscheck.IsChecked.GetValueOrDefault())
            {
                dns.SelectAll();
            }
        }

        /// <summary>
        /// Selects a box's whole text whenever its IsEnabled changes, in either direction.
        /// </summary>
        private void tb_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var tb = sender as TextBox;
            if(tb != null)
                tb.SelectAll();
        }
    }
}
