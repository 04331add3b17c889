using System;
using System.Threading;
using Obledex.MotionControl;

namespace Device.Applications
{
    /// <summary>
    /// CoE SDO access to the slaves behind a controller: a read request [length][SDO_READ][slave u16][index u16]
    /// [subIndex][length] is answered by [6][length][SDO_READ][slave][index][subIndex][ok][length][data].
    /// </summary>
    public class SDO : IControllerApp
    {
        const int TIMEOUT_MS = 1000;

        public struct SDOReadCmd
        {
            public ushort SlaveAddr;
            public ushort Index;
            public byte SubIndex;
            public AccessMode Mode;
            public byte ReadLen;
            public byte[] ReadStream;
        }

        public enum AccessMode
        {
            Common,
        }

        readonly object readLock = new object();
        readonly AutoResetEvent replied = new AutoResetEvent(false);
        byte[] pending;
        byte[] reply;

        public SDO(Controller owner)
        {
            Owner = owner;
        }

        public Controller Owner { get; private set; }

        public string AppName { get { return "SDO"; } }

        public void Update() { }

        public bool Dispatch(byte[] package)
        {
            var request = pending;
            // Not ours when no read is waiting, when it is another command, or when it is too
            // short to hold one data byte.
            if (request == null || !AppPackage.Is(package, CMD_APPINFO.SDO_READ) || package.Length < 12)
                return false;
            // same slave, index and subindex as the request
            for (var i = 0; i < 5; ++i)
                if (package[4 + i] != request[3 + i])
                    return false;
            // The reply is stored before the event is set, so Read finds it when woken.
            reply = AppPackage.Copy(package);
            replied.Set();
            return true;
        }

        /// <summary>Reads cmd.ReadLen bytes of an object into cmd.ReadStream; false when the slave refuses or does not answer.</summary>
        public bool Read(ref SDOReadCmd cmd)
        {
            // One read at a time: pending and reply hold a single request.
            lock (readLock)
            {
                var request = AppPackage.Make((ushort)CMD_APPINFO.SDO_READ, BitConverter.GetBytes(cmd.SlaveAddr),
                    BitConverter.GetBytes(cmd.Index), new[] { cmd.SubIndex, cmd.ReadLen });
                reply = null;
                // Reset before the request goes out, so an earlier Set cannot end this wait.
                replied.Reset();
                pending = request;
                try
                {
                    var sent = false;
                    // WriteAppInfo runs on the app thread. Send blocks until it has run, so sent
                    // is set when it returns.
                    Owner.Owner.Owner.appThread.appSynchronizationContext.Send(state => sent = Owner.WriteAppInfo(request), null);
                    if (!sent || !replied.WaitOne(TIMEOUT_MS))
                        return false;
                }
                finally
                {
                    // Cleared on every path, so a late reply is not taken for a later read.
                    pending = null;
                }
                // Byte 9 is the slave's status byte, and 0 means the read was refused.
                if (reply[9] == 0)
                    return false;
                if (cmd.ReadStream == null)
                    cmd.ReadStream = new byte[cmd.ReadLen];
                // Copies the smallest of the reported length, the bytes received and the buffer
                // size. A buffer given by the caller keeps its size.
                Array.Copy(reply, 11, cmd.ReadStream, 0, Math.Min(Math.Min(reply[10], reply.Length - 11), cmd.ReadStream.Length));
                return true;
            }
        }
    }
}
