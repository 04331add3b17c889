/*
 * Manages the registration state of a board. Configure gets the board info, from the driver for a
 * physical device or built from a version query for a simulated one. From it, Configure derives
 * DeviceNo, SelfTest and the limit and expiry flags, starts a one-minute timer while a limited
 * board has not expired, and builds an RSA-encrypted Authenticator. Register passes a code to the
 * native layer under a lock, records IsSucceed and RegResult, and reruns Configure on success. The
 * timer calls UpdateRemainTime, which raises ExpiredEvent once the remaining time reaches zero;
 * Dispose stops the timer.
 */
using System;
using System.Threading;
using System.Diagnostics.Contracts;
using System.Security.Cryptography;
using System.Net.NetworkInformation;

using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;

namespace Obledex.MotionControl
{
    /// <summary>
    /// 类 <see cref="RegisterInfo"/> 实现了注册信息管理的相关功能。
    /// </summary>
    public class RegisterInfo : IDisposable
    {
        /// <summary>
        /// The doubled braces make string.Format emit literal JSON braces around the {0} to {2}
        /// placeholders.
        /// </summary>
        private const string AUTHENTICATOR_STRING = "{{\"registertime\":\"{0}\",\"uuid\":\"{1}\",\"checksums\":\"{2}\"}}";
        private const string CHECKSUMS_STRING = "{{\"no\":\"{0}\",\"dc\":\"{1}\"}}";
        readonly string FnapName;
        readonly Device Owner;
        DA_BordInfo m_nBoardInfo;
        private object locked = new object();

        /// <summary>
        /// Starts true and is only reassigned for physical devices, so a simulated device always
        /// reports compatible.
        /// </summary>
        public bool IsCompatibile { get; private set; } = true;

        public RegisterInfo(Device d, string fnapName, string boardModel)
        {
            FnapName = fnapName;
            Owner = d;
            RemainTime = new TimeSeparation();
            BoardModel = boardModel;
            Configure();
        }

        private uint RegTestCode
        {
            get
            {
                return m_nBoardInfo.TestCode;
            }
        }

        readonly byte[] PUBLIC_KEY = System.Text.Encoding.UTF8.GetBytes(
            /* xml的rsa公钥 */
            "YOUR_RSA_PUBLIC_KEY_XML");

        public bool IsBoardMatched { get; private set; }
        public string Authenticator { get; internal set; }
        public event Action ServoRegisterEventHandler;
        /// <summary>
        /// If a physical device's board info cannot be read, every property keeps its previous
        /// value. An incompatible physical adapter stops right after IsBoardMatched is set, so the
        /// identity, limit flags and Authenticator are not refreshed. DeviceNo and SelfTest are
        /// only replaced by non-empty strings.
        /// </summary>
        public void Configure()
        {
            if (!Owner.IsPhysicalDevice)
                ModifySimuBoardInfo(ref m_nBoardInfo);
            else
                if (!NativeMethods.GetBoardInfo(ref m_nBoardInfo))
                return;

            IsBoardMatched = m_nBoardInfo.BoardClassMatched && m_nBoardInfo.CustomerAbbrMatched;

            // 如果只在实验室环境下，打开下行命令会存在一定的风险
            if (Owner.IsPhysicalDevice)
            {
                IsCompatibile = NativeMethods.CheckAdapterCompatibility();
                if (!IsCompatibile)
                    return;
            }

            string deviceNo = string.Empty;
            if (Helper.AsciizToString(m_nBoardInfo.DeviceNo, ref deviceNo) != 0)
                DeviceNo = deviceNo;

            string selfTest = string.Empty;
            if (Helper.AsciizToString(m_nBoardInfo.SelfInfo, ref selfTest) != 0)
                SelfTest = selfTest;

            IsLimited = m_nBoardInfo.IsLimited;

            IsExpired = m_nBoardInfo.IsExpired;

            if (IsLimited && !IsExpired)
            {
                EnabledTimeUpdater();
            }
            SetAuthenticator(DeviceNo, SelfTest);
        }

        /// <summary>
        /// Runs under locked, so concurrent calls do not interleave their updates to IsSucceed and
        /// RegResult. A simulated device or a blank code fails at once with a fixed RegResult.
        /// Otherwise the timer is paused, the upper-cased code goes to the native layer, and a
        /// failure takes the device's last error as RegResult. Success sets RegResult to 0 and
        /// reruns Configure, which restarts the timer if the board is still limited.
        /// </summary>
        public bool Register(string regCode)
        {
            lock (locked)
            {
                if (!Owner.IsPhysicalDevice)
                {
                    IsSucceed = false;
                    RegResult = 0x1300;
                    return false;
                }

                if (string.IsNullOrWhiteSpace(regCode))
                {
                    IsSucceed = false;
                    RegResult = 0x1201;
                    return false;
                }

                IsSucceed = false;

                // Change(-1, -1) stops the timer without disposing it. After a failed attempt the
                // timer stays paused until Configure runs again.
                if (TimeUpdater != null)
                    TimeUpdater.Change(-1, -1);

                string regCodeString = regCode.ToUpper();
                IsSucceed = NativeMethods.Register(regCodeString);

                if (IsSucceed)
                {
                    RegResult = 0;
                }
                else
                {
                    RegResult = NativeMethods.GetLastDeviceError();
                    return false;
                }

                this.Configure();
                // The event fires only for codes whose sixth character is '-'. Reading that index
                // needs a code of at least six characters whenever a handler is attached.
                if (IsSucceed && ServoRegisterEventHandler != null && regCodeString[5]=='-')
                    this.ServoRegisterEventHandler();
                return true;
            }
        }

        internal string BoardModel { get; private set; }
        /// <summary>
        /// Returns the text between the first "DC-" and the first '.'. Example: "DC-7F3.1" gives
        /// start 3, '.' at 6, length 3, and so "7F3". A '.' at or before the start, or no '.' at
        /// all (IndexOf returns -1), makes len zero or less and the result empty.
        /// </summary>
        private string GetDynamicCode(string selfTest)
        {
            string dynamic_code = string.Empty;

            if (string.IsNullOrWhiteSpace(selfTest))
                return dynamic_code;

            string str = "DC-";
            int index_begin = selfTest.IndexOf(str);
            int index_end = selfTest.IndexOf(".");
            int index = index_begin + str.Length;
            int len = index_end - index;
            if (len <= 0)
                return dynamic_code;

            dynamic_code = selfTest.Substring(index, len);

            return dynamic_code;
        }

        /// <summary>
        /// Needs a device number of exactly five dash-separated fields and a non-blank self-test
        /// text; otherwise Authenticator keeps its old value. The fifth field fills the
        /// registertime slot, and the first four, rejoined with dashes, fill uuid. Example: fields
        /// A-B-C-D-002 give registertime "002" and uuid "A-B-C-D". The checksums JSON, holding the
        /// full device number and the dynamic code, is encrypted with the public key.
        /// </summary>
        private void SetAuthenticator(string deviceNo, string selfTest)
        {
            string[] strs = deviceNo.Split('-');
            if (strs.Length != 5 || string.IsNullOrWhiteSpace(selfTest))
                return;

            string uudi_str = strs[4];
            string uudi = strs[0] + "-" + strs[1] + "-" + strs[2] + "-" + strs[3];
            string dynamic_code = GetDynamicCode(selfTest);

            string checksums = string.Format(CHECKSUMS_STRING, deviceNo, dynamic_code);
            string checksums_str = Encrypt(System.Text.Encoding.UTF8.GetString(PUBLIC_KEY), checksums);
            Authenticator = string.Format(AUTHENTICATOR_STRING, uudi_str, uudi, checksums_str);
        }

        /// <summary>
        /// 执行非对称加密。
        /// </summary>
        /// <param name="publicKey">公钥。</param>
        /// <param name="rawInput">原文。</param>
        /// <returns>密文。</returns>
        private string Encrypt(string publicKey, string rawInput)
        {
            if (string.IsNullOrEmpty(rawInput))
            {
                return string.Empty;
            }

            if (string.IsNullOrWhiteSpace(publicKey))
            {
                throw new ArgumentNullException("Invalid public key");
            }

            using (var provider = new RSACryptoServiceProvider(2048))
            {
                var inputBytes = System.Text.Encoding.UTF8.GetBytes(rawInput);
                provider.FromXmlString(publicKey);
                // Encrypt with false uses PKCS#1 v1.5 padding, which needs 11 bytes per block. A
                // 2048-bit key therefore takes at most 256 - 11 = 245 input bytes per block.
                int bufferSize = (provider.KeySize / 8) - 11;
                var buffer = new byte[bufferSize];
                using (var inputStream = new System.IO.MemoryStream(inputBytes))
                using (var outputStream = new System.IO.MemoryStream())
                {
                    // Splits the input into blocks and joins their ciphertexts. Example: 300 bytes
                    // under a 2048-bit key become blocks of 245 and 55 bytes, each encrypting to
                    // 256 bytes, which gives 512 bytes before Base64.
                    while (true)
                    {
                        int readSize = inputStream.Read(buffer, 0, bufferSize);
                        if (readSize <= 0)
                        {
                            break;
                        }

                        var temp = new byte[readSize];
                        Array.Copy(buffer, 0, temp, 0, readSize);
                        var encryptedBytes = provider.Encrypt(temp, false);
                        outputStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                    }

                    return Convert.ToBase64String(outputStream.ToArray());
                }
            }
        }

        /// <summary>
        /// Any code not listed falls back to the unknown-error message.
        /// </summary>
        public static string GetErrorInfo(RegError code)
        {
            switch (code)
            {
                case RegError.ISO_REGERR_REGCODE: return "无效注册码";
                case RegError.ISO_REGERR_READHARDWARE: return "读硬件失败";
                case RegError.ISO_REGERR_WRITEHARDWARE: return "写硬件失败";
                case RegError.ISO_REGERR_BOARDNO: return "板卡号错误";
                case RegError.ISO_REGERR_TIME: return "注册时间错误";
                case RegError.ISO_REGERR_TIMES: return "注册次数错误";
                case RegError.ISO_REGERR_TYPE: return "注册类型错误";
                case RegError.ISO_REGERR_RTC: return "RTC错误";
                case RegError.REGERR_CODEEMPTY: return "注册码为空";
                case RegError.REGERR_CODEFORMAT: return "注册码格式错误";
                default:
                    return "未知错误";
            }
        }

        /// <summary>
        /// 获取当前板卡的序列号。
        /// </summary>
        public string DeviceNo { get; protected set; }

        public string SelfTest { get; protected set; }
        /// <summary>
        /// 获取当前板卡是否有使用限制。
        /// </summary>
        public bool IsLimited { get; private set; }

        /// <summary>
        /// 获取当前板卡的试用期是否过期。
        /// </summary>
        public bool IsExpired { get; private set; }

        /// <summary>
        /// 注册驱动卡。
        /// </summary>
        public string RegCode
        {
            // Write-only: the outcome of the Register call can only be seen through IsSucceed and
            // RegResult.
            set
            {
                var regCode = value;
                Register(regCode);
            }
        }

        public bool IsSucceed { get; protected set; }
        public uint RegResult { get; protected set; }

        /// <summary>
        /// Disposes any previous timer first, so at most one timer from this method is running. The
        /// new timer fires at once and then every 60000 ms on a thread-pool thread.
        /// </summary>
        private void EnabledTimeUpdater()
        {
            if (this.TimeUpdater != null)
            {
                this.TimeUpdater.Dispose();
                this.TimeUpdater = null;
            }

            TimeUpdater = new Timer(
                o =>
                {
                    UpdateRemainTime();
                },
                null,
                0,
               60000);
        }

        public TimeSeparation RemainTime { get; private set; }

        Timer TimeUpdater;

        public EventHandler ExpiredEvent;

        /// <summary>
        /// 更新当前板卡的剩余时间。
        /// </summary>
        public void UpdateRemainTime()
        {
            // Errors from the native query are swallowed, and the check in finally runs either
            // way, using whatever RemainTime last held. At zero days or below, it marks the board
            // expired, disposes and drops the timer, and raises ExpiredEvent.
            try
            {
                var time = TimeSpan.FromSeconds(NativeMethods.GetRemainTime());

                RemainTime.SetTime(time);
            }
            catch { }
            finally
            {
                if (RemainTime.TotalDays <= 0)
                {
                    IsExpired = true;
                    TimeUpdater.Dispose();
                    TimeUpdater = null;
                    RemainTime -= RemainTime; // zero

                    if (ExpiredEvent != null)
                        ExpiredEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Fills board info for a simulated device. Both match flags are set, and the version and
        /// registration data come from a driver query. DeviceNo and SelfInfo are built from that
        /// data. A failed query rethrows, so Configure stops for a simulated device in that case.
        /// </summary>
        unsafe void ModifySimuBoardInfo(ref DA_BordInfo m_nBoardInfo)
        {
            m_nBoardInfo.BoardClassMatched = true;
            m_nBoardInfo.CustomerAbbrMatched = true;
            m_nBoardInfo.TestCode = 0;

            FNAP_GET_VERSION_CONFIGURE FnapGetVersionConfigure = new FNAP_GET_VERSION_CONFIGURE();
            VERSION v = new VERSION();
            try
            {
                FNAP_HEADER.Initialize(
                    out FnapGetVersionConfigure.Header,
                    (uint)sizeof(FNAP_HEADER),
                    (uint)sizeof(FNAP_GET_VERSION_CONFIGURE),
                    FnapName,
                    "FnapGetBoardInfo");
                Owner.DeviceIoControl(&FnapGetVersionConfigure.Header);
                v = FnapGetVersionConfigure.GetVersionSW;
            }
            catch
            {
                FnapGetVersionConfigure = new FNAP_GET_VERSION_CONFIGURE();
                v = FnapGetVersionConfigure.GetVersionSW;
                throw;
            }

            var yyyy = v;
            string charBuffer = new string(yyyy.szSelfTest);
            m_nBoardInfo.SelfInfo = Helper.StringToAsciiz(charBuffer);
            // DeviceNo is five dash-joined fields: a fixed prefix, BoardModel or "PHNX", the first
            // six characters of the MAC, the rest of the MAC, and the registration count padded to
            // three digits. Without a MAC, the third field is empty and the fourth is "FFFF", so a
            // count of 2 ends in "--FFFF-002".
            string[] idBuffers = new string[] { "", "", "", "", "" };
            idBuffers[0] = "CYVETIA";
            // 开发
            if (!string.IsNullOrWhiteSpace(BoardModel))
                idBuffers[1] = BoardModel;
            else
                idBuffers[1] = "PHNX";

            string macStr = GetMac();
            if (!string.IsNullOrWhiteSpace(macStr))
            {
                // PhysicalAddress.ToString gives the hex digits with no separators, so an Ethernet
                // address splits into two six-character halves.
                idBuffers[2] = macStr.Remove(6);
                idBuffers[3] = macStr.Remove(0, 6);
            }
            else
            {
                idBuffers[3] = "FFFF";
            }
            idBuffers[4] = v.BoardInfo.nRegTimes.ToString("D03");
            string idStr = string.Join("-", idBuffers);
            m_nBoardInfo.DeviceNo = Helper.StringToAsciiz(idStr);

            // -1 marks an unlimited board: not limited, not expired, and no remaining time.
            // RemainTime itself is left untouched.
            if (v.BoardInfo.nRegRemainInfo == -1)
            {
                m_nBoardInfo.IsExpired = false;
                m_nBoardInfo.IsLimited = false;
                m_nBoardInfo.RemainTime = 0;
                return;
            }
            m_nBoardInfo.IsLimited = true;
            switch ((RegisterType)v.BoardInfo.nRegType)
            {
                case RegisterType.REGTYPE_TIME:
                    {
                        TimeSpan hours = new TimeSpan((int)v.BoardInfo.nRegRemainInfo, 0, 0);
                        RemainTime.SetTime(hours);
                    }
                    break;
                case RegisterType.REGTYPE_DATE:
                    {
                        // The value is formatted as hex and parsed back into a ushort for the low
                        // 16 bits. The low 15 bits of nMask supply the part above them. The total
                        // counts minutes after the base DateTime, and the remaining time runs from
                        // now to that moment. Example: nMask 1 and 0x0010 give 65536 + 16 = 65552
                        // minutes, which is 45 days 12 h 32 min after the base.
                        string str4 = v.BoardInfo.nRegRemainInfo.ToString("X04");
                        ushort uu = System.Convert.ToUInt16("0x" + str4, 16);
                        int val = (int)(v.BoardInfo.nMask & 0X7FFF);
                        val = val * 65536;
                        val = val + uu;
                        DateTime dt = new DateTime(2000, 1, 1);
                        DateTime d2 = dt.AddMinutes(val);
                        DateTime d3 = System.DateTime.Now;
                        TimeSpan dt2 = d2 - d3;
                        RemainTime.SetTime(dt2);
                    }
                    break;
            }

            // A remaining time of zero or less marks the board expired. Otherwise the stored value
            // is whole hours times 60, so 10.7 hours gives 600.
            if (RemainTime.TotalHours <= 0)
            {
                m_nBoardInfo.RemainTime = 0;
                m_nBoardInfo.IsExpired = true;
                return;
            }
            m_nBoardInfo.RemainTime = ((uint)RemainTime.TotalHours) * 60;
            m_nBoardInfo.IsExpired = false;
        }

        /// <summary>
        /// Computed once and cached, with 0 meaning not yet computed. ToUshort("ZZ") gives 90 * 256
        /// + 90 = 23130 (0x5A5A).
        /// </summary>
        public ushort Abbr2Max
        {
            get
            {
                if (abbr2Max == 0)
                {
                    abbr2Max = ToUshort("ZZ");
                }
                return abbr2Max;
            }
        }
        private ushort abbr2Max = 0;
        /// <summary>
        /// Splits the value into its high byte and low byte as two characters. Example: 0x5A41
        /// gives "ZA".
        /// </summary>
        private string ToChar(ushort cc)
        {
            byte b2 = (byte)(cc / (256));
            byte b1 = (byte)(cc % (256));
            return Convert.ToChar(b2).ToString() + Convert.ToChar(b1).ToString();
        }
        /// <summary>
        /// Values below Abbr2Max give an empty string. Larger values are counted from Abbr2Max + 1
        /// and written as three base-34 digits over the alphabet, with the most significant digit
        /// first. Example: 23131 gives xx 0 and "111"; 23165 gives xx 34, digits 0, 1, 0, and
        /// "121".
        /// </summary>
        private string ToChar3(ushort uu)
        {
            if (uu < Abbr2Max) { return ""; }
            string valid = "123456789ABCDEFGHIJKLMNPQRSTUVWXYZ";
            int len = valid.Length;
            char[] bb = new char[3] { '0', '0', '0' };
            ushort xx = (ushort)(uu - Abbr2Max - 1);
            int s = xx % len;
            bb[2] = valid[s];

            ushort yy = (ushort)(xx / len);
            s = yy % len;
            bb[1] = valid[s];

            s = (ushort)(yy / len) % len;
            bb[0] = valid[s];
            string ss = string.Empty;
            foreach (char chr in bb) ss += chr.ToString();
            return ss;
        }
        /// <summary>
        /// Packs two characters as the high byte and the low byte. Any other length returns 0xFFFF.
        /// Convert.ToByte throws OverflowException for a character above 255.
        /// </summary>
        private static ushort ToUshort(string ca)
        {
            if (ca.Length != 2) return 0xFFFF;
            byte b1 = System.Convert.ToByte(ca[0]);
            byte b2 = System.Convert.ToByte(ca[1]);
            return ((ushort)(b1 * 256 + b2));
        }


        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the timer needs releasing, and only when called from Dispose. This class has no
        /// finalizer, so disposing false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (TimeUpdater != null)
                {
                    TimeUpdater.Dispose();
                    TimeUpdater = null;
                }
            }
        }

        /// <summary>
        /// Prefers the first Ethernet adapter with a non-empty address. If there is none, it falls
        /// back to the first adapter of any type, whose address may itself be empty. Any exception
        /// gives an empty string.
        /// </summary>
        internal static string GetMac()
        {
            try
            {
                System.Collections.Generic.List<string> strMac =
                    new System.Collections.Generic.List<string>();
                NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface adapter in adapters)
                {
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
                                    adapter.GetPhysicalAddress().ToString() != "")
                        strMac.Add(adapter.GetPhysicalAddress().ToString());
                }
                string firstMac;
                if (strMac.Count == 0 && adapters.Length > 0)
                    firstMac = adapters[0].GetPhysicalAddress().ToString();
                else
                    firstMac = string.Empty;

                return strMac.Count > 0 ? strMac[0] : firstMac;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }
    }
}
