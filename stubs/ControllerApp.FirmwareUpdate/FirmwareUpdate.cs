// Stand-in for the controller runtime's manual firmware update (ControllerApp, not available): per board, DoUpdate decodes
// HexexPath (a WH hex image) and writes it in frames [length][0x10 u16][offset u32][data] to the board's down system buffer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Obledex.IMotion.Firmware;
using Obledex.MotionControl;

namespace ControllerApp
{
    /// <summary>How a frame transfer ended; None while running and after a clean run.</summary>
    public enum SendFrameError
    {
        None,
        Ok,
        /// <summary>The file holds no image (or more than one) for the board.</summary>
        ImagesNoError,
        OverTime,
        WriteError,
        UnknownError
    }

    /// <summary>Skiped: no update running (idle); Updating: frames are being sent.</summary>
    public enum StepState
    {
        Skiped,
        Updating
    }

    /// <summary>The firmware update of one controller board.</summary>
    public class InnerFirmwareUpdate
    {
        public const ushort CMD_FIRMWARE = 0x10;
        const int FRAME_DATA = 240;
        Thread thread;

        public InnerFirmwareUpdate(Controller owner)
        {
            OwnerCtrl = owner;
            State = StepState.Skiped;
        }

        public Controller OwnerCtrl { get; private set; }

        public string HexexPath { get; set; }

        volatile StepState state;
        public StepState State { get { return state; } private set { state = value; } }

        volatile SendFrameError errorCode;
        public SendFrameError ErrorCode { get { return errorCode; } private set { errorCode = value; } }

        /// <summary>Percent sent; null before the first frame.</summary>
        public int? Sechdule { get; private set; }

        /// <summary>Time allowed for the board to take one frame.</summary>
        public int FrameTimeoutMs { get; set; } = 2000;

        /// <summary>Starts sending the image; State is Updating until it ends (then Skiped, or ErrorCode is set).</summary>
        public void DoUpdate()
        {
            if (State != StepState.Skiped)
                return;
            ErrorCode = SendFrameError.None;
            Sechdule = null;
            State = StepState.Updating;
            thread = new Thread(Send) { IsBackground = true, Name = "FirmwareUpdate " + OwnerCtrl.TypeName };
            thread.Start();
        }

        void Send()
        {
            try
            {
                byte[] image;
                using (var input = File.OpenRead(HexexPath))
                using (var output = new MemoryStream())
                {
                    if (Hex2Bin.Transfer(input, output) != Hex2Bin.ErrorCode.Ok || output.Length == 0)
                    {
                        ErrorCode = SendFrameError.ImagesNoError;
                        return;
                    }
                    image = output.ToArray();
                }
                for (int offset = 0; offset < image.Length; offset += FRAME_DATA)
                {
                    var count = Math.Min(FRAME_DATA, image.Length - offset);
                    var frame = new List<byte> { 0 };
                    frame.AddRange(BitConverter.GetBytes(CMD_FIRMWARE));
                    frame.AddRange(BitConverter.GetBytes((uint)offset));
                    for (int i = 0; i < count; i++)
                        frame.Add(image[offset + i]);
                    var package = frame.ToArray();
                    package[0] = (byte)package.Length;
                    if (!Write(package))
                        return;
                    Sechdule = (offset + count) * 100 / image.Length;
                }
            }
            catch (Exception)
            {
                ErrorCode = SendFrameError.UnknownError;
            }
            finally
            {
                State = StepState.Skiped;
            }
        }

        unsafe bool Write(byte[] package)
        {
            var buffer = (BLOCKRINGBUFFER*)OwnerCtrl.pDcmdSysInfoBuffer;
            if (buffer == null)
            {
                ErrorCode = SendFrameError.WriteError;
                return false;
            }
            var start = Environment.TickCount;
            fixed (byte* p = package)
            {
                while (!buffer->Write(p, package.Length))
                {
                    if (Environment.TickCount - start > FrameTimeoutMs)
                    {
                        ErrorCode = SendFrameError.OverTime;
                        return false;
                    }
                    Thread.Sleep(1);
                }
            }
            return true;
        }
    }

    /// <summary>The update objects of every controller board the runtime has (filled by the runtime with Attach).</summary>
    public class ManualFirmwareUpdate
    {
        static readonly ManualFirmwareUpdate instance = new ManualFirmwareUpdate();
        readonly List<InnerFirmwareUpdate> updates = new List<InnerFirmwareUpdate>();

        public static ManualFirmwareUpdate Instance { get { return instance; } }

        public int Length { get { return updates.Count; } }

        public InnerFirmwareUpdate this[int index] { get { return updates[index]; } }

        /// <summary>Replaces the boards with these controllers.</summary>
        public void Attach(IEnumerable<Controller> controllers)
        {
            updates.Clear();
            foreach (var c in controllers)
                updates.Add(new InnerFirmwareUpdate(c));
        }
    }
}
