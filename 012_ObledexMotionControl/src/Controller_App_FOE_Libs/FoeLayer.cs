namespace Obledex.MotionControl.Controller_App_FOE_Libs
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// The datalink under FoE: a file goes to a slave as START (protocol, slave, password, size, name), numbered
    /// TRANSFER packages of at most the size the controller grants, and END, each answered by the controller;
    /// RESET abandons a transfer. Packages are application packages ([length][command u16][...]) sent through
    /// the send method; replies arrive through Dispatch.
    /// </summary>
    public class FoeLayer
    {
        /// <summary>
        /// Each reply is awaited at most 3 s; a slower controller fails the step with a timeout
        /// code.
        /// </summary>
        const int REPLY_TIMEOUT_MS = 3000;
        /// <summary>
        /// Upper size of one application package; the START name limit and the TRANSFER data size
        /// are derived from it.
        /// </summary>
        const int MAX_PACKAGE = 253;

        readonly Foe owner;
        Func<byte[], bool> send;
        readonly Dictionary<CMD_APPINFO, BlockingCollection<byte[]>> replies = new Dictionary<CMD_APPINFO, BlockingCollection<byte[]>>();

        public FoeLayer(Foe foe)
        {
            owner = foe;
            foreach (var cmd in new[] { CMD_APPINFO.DATALINK_START, CMD_APPINFO.DATALINK_TRANSFER, CMD_APPINFO.DATALINK_END, CMD_APPINFO.DATALINK_RESET })
                replies[cmd] = new BlockingCollection<byte[]>();
        }

        public bool IsCancelling { get; private set; }

        public void SetSendMethod(Func<byte[], bool> method)
        {
            send = method;
        }

        /// <summary>
        /// Only replies to the four datalink commands are taken; false tells the caller the package
        /// is none of them.
        /// </summary>
        public bool Dispatch(byte[] package)
        {
            foreach (var pair in replies)
                if (AppPackage.Is(package, pair.Key))
                {
                    pair.Value.Add(AppPackage.Copy(package));
                    return true;
                }
            return false;
        }

        static unsafe T Parse<T>(byte[] package) where T : unmanaged
        {
            // the reply structs start after the opcode (PNN id) byte
            var buffer = new byte[Math.Max(package.Length, 1 + sizeof(T))];
            // Padded to the struct size, so a short reply reads its missing fields as zero instead
            // of reading past the array.
            Array.Copy(package, buffer, package.Length);
            fixed (byte* p = buffer)
                return *(T*)(p + 1);
        }

        byte[] WaitReply(CMD_APPINFO cmd)
        {
            byte[] reply;
            // Returns null on timeout. A reply arriving later stays queued until the next Drain.
            return replies[cmd].TryTake(out reply, REPLY_TIMEOUT_MS) ? reply : null;
        }

        void Drain()
        {
            byte[] stale;
            foreach (var queue in replies.Values)
                while (queue.TryTake(out stale)) { }
        }

        static Foe.FoeErrCode StartError(DataLinkErrCode code)
        {
            switch (code)
            {
                case DataLinkErrCode.FILE_TOO_LARGE_ERR: return Foe.FoeErrCode.FileTooLarge;
                case DataLinkErrCode.FOE_FILE_NAME_ERR: return Foe.FoeErrCode.WrongFileName;
                case DataLinkErrCode.SLAVE_DISK_FULL_ERR: return Foe.FoeErrCode.SlaveDiskFull;
                case DataLinkErrCode.FOE_PASSWORD_ERR: return Foe.FoeErrCode.WrongPassword;
                default: return Foe.FoeErrCode.ErrWhenDataLinkStart;
            }
        }

        Foe.FoeErrCode Fail(Foe.FoeErrCode code, DataLinkErrCode dataLinkError = DataLinkErrCode.Ok)
        {
            // Every exit records its code in the shared status, Ok included.
            owner._status.LastFoeError = code;
            owner._status.LastDataLinkError = dataLinkError;
            return code;
        }

        public Foe.FoeErrCode Write(int slave, int password, byte[] data, string name)
        {
            var status = owner._status;
            status.Reset();
            status.TotalSize = (uint)data.Length;
            IsCancelling = false;
            // Replies left over from an earlier, timed-out transfer would otherwise be taken as
            // answers to this one.
            Drain();

            // ASCII: characters outside it become '?'.
            var nameBytes = Encoding.ASCII.GetBytes(name ?? "");
            // The fixed START fields take 16 bytes, so a name may be at most 237 ASCII bytes.
            if (16 + nameBytes.Length > MAX_PACKAGE)
                return Fail(Foe.FoeErrCode.WrongFileName, DataLinkErrCode.FOE_FILE_NAME_ERR);
            var start = AppPackage.Make((ushort)CMD_APPINFO.DATALINK_START,
                BitConverter.GetBytes((ushort)DataLinkProtocol.Foe), BitConverter.GetBytes((ushort)slave),
                BitConverter.GetBytes(password), BitConverter.GetBytes((uint)data.Length),
                new[] { (byte)nameBytes.Length }, nameBytes);
            if (!send(start))
                return Fail(Foe.FoeErrCode.TimeoutControllerSend);
            var reply = WaitReply(CMD_APPINFO.DATALINK_START);
            if (reply == null)
                return Fail(Foe.FoeErrCode.TimeoutControllerReply);
            var started = Parse<DataLinkStartReply>(reply);
            if (started.Errcode != DataLinkErrCode.Ok)
                return Fail(StartError(started.Errcode), started.Errcode);

            // The controller grants a package size, and the TRANSFER header takes 5 bytes, so at
            // most 248 data bytes go per package. A 1000-byte file goes as packages 0-3 of 248
            // bytes and package 4 of 8 bytes.
            var chunk = Math.Min((int)started.Size, MAX_PACKAGE - 5);
            // A grant of zero would keep the loop at offset 0 forever.
            if (chunk <= 0)
                return Fail(Foe.FoeErrCode.ErrWhenDataLinkStart);
            ushort index = 0;
            for (var offset = 0; offset < data.Length; offset += chunk, ++index)
            {
                // Checked once per package, so Cancel takes effect before the next package, not in
                // the middle of one.
                if (IsCancelling)
                    return Fail(Foe.FoeErrCode.CancelExcuting);
                var part = new byte[Math.Min(chunk, data.Length - offset)];
                Array.Copy(data, offset, part, 0, part.Length);
                if (!send(AppPackage.Make((ushort)CMD_APPINFO.DATALINK_TRANSFER, BitConverter.GetBytes(index), part)))
                    return Fail(Foe.FoeErrCode.TimeoutControllerSend);
                status.CntOfPhonixDown++;
                reply = WaitReply(CMD_APPINFO.DATALINK_TRANSFER);
                if (reply == null)
                    return Fail(Foe.FoeErrCode.TimeoutTransfer);
                status.CntOfPhonixFeedback++;
                var transferred = Parse<DataLinkTransferReplyHead>(reply);
                if (transferred.Errcode != DataLinkErrCode.Ok)
                    return Fail(Foe.FoeErrCode.ErrWhenDataLinkTransfer, transferred.Errcode);
                // An echoed index other than the one sent is reported as discontinuous.
                if (transferred.Index != index)
                    return Fail(Foe.FoeErrCode.ErrWhenDataLinkTransfer, DataLinkErrCode.INDEX_DISCONTINUOUS_ERR);
                status.CntOfEthercatCompleted++;
            }

            // Empty data sends no TRANSFER at all: START, then END.
            if (!send(AppPackage.Make((ushort)CMD_APPINFO.DATALINK_END)))
                return Fail(Foe.FoeErrCode.TimeoutControllerSend);
            reply = WaitReply(CMD_APPINFO.DATALINK_END);
            if (reply == null)
                return Fail(Foe.FoeErrCode.TimeoutEnd);
            var ended = Parse<DataLinkEndReply>(reply);
            // The controller must report the full byte count in AddInformation, or the write fails
            // even with Ok.
            if (ended.Errcode != DataLinkErrCode.Ok || ended.AddInformation != (ulong)data.Length)
                return Fail(Foe.FoeErrCode.ErrWhenDataLinkEnd, ended.Errcode);
            return Fail(Foe.FoeErrCode.Ok);
        }

        /// <summary>Abandons the running transfer: the next Write step stops, and the controller is reset.</summary>
        public Foe.FoeErrCode Cancel()
        {
            // Set before RESET is sent, so Write stops at its next package even if the reset
            // fails. Cancel does not record its result in the status.
            IsCancelling = true;
            if (!send(AppPackage.Make((ushort)CMD_APPINFO.DATALINK_RESET)))
                return Foe.FoeErrCode.TimeoutControllerSend;
            var reply = WaitReply(CMD_APPINFO.DATALINK_RESET);
            if (reply == null)
                return Foe.FoeErrCode.ErrWhenDataLinkReset;
            var reset = Parse<DataLinkResetReply>(reply);
            return reset.Errcode == DataLinkErrCode.Ok ? Foe.FoeErrCode.Ok : Foe.FoeErrCode.ErrWhenDataLinkReset;
        }
    }
}
