/*
 * Carries EtherCAT SDO reads and writes for one servo slot through that slot's ServoServices
 * object. Opening writes a zero-filled 240-byte block to two objects, and the link stays open only
 * if both writes succeed; until then ReadSdo and WriteSdo refuse to run. Byte order is reversed
 * both ways: outgoing data before sending, incoming data before it is handed back. Failures are
 * logged and reported as false rather than thrown.
 */
using System;
using System.Linq;
using Obledex.IMotion.Data;
using Obledex.IMotion.Lib;
using Obledex.Phoenix.MotionControl.BusServo;

namespace NcTune.IMotion
{
    internal class PhoenixTransmitter : EtherCATTransmitter
    {
        /// <summary>
        /// Length in bytes (240) of the blocks that Open writes.
        /// </summary>
        const ushort DATAPACKETLENGTH = 0xF0;
        ushort currentWriteId;
        /// <summary>
        /// Slot position in the servo list, set by the constructor.
        /// </summary>
        public int ServoIndex;
        bool isOpen;
        public override DeviceType DeviceType
        {
            get { return DeviceType.NetServo; }
        }

        public uint Index { get; }

        public override bool IsOpen
        {
            get { return isOpen; }
        }

        public override bool Open()
        {
            // Open first: WriteSdo sends only while the link is open.
            isOpen = true;
            // If the first write fails, the second is not attempted and isOpen ends false, which
            // blocks all later reads and writes.
            isOpen = WriteSdo(0x3300, 0x01, true, DATAPACKETLENGTH, new byte[DATAPACKETLENGTH])
                && WriteSdo(0x3302, 0x01, true, DATAPACKETLENGTH, new byte[DATAPACKETLENGTH]);
            return isOpen;
        }
        public override bool Close()
        {
            // Close reports success after the base close and marks the link closed.
            base.Close();
            isOpen = false;
            return true;
        }

        public ServoServices services { get; private set; }
        public PhoenixTransmitter(ServoServices servoServices, int index)
        {
            this.ServoIndex = index;
            // A null services object is rejected at construction, so every call below can use
            // services directly.
            this.services = servoServices ?? throw new ArgumentNullException("servoServices");
        }
        protected override bool ReadSdo(ushort index, byte subIndex, bool completeAccess, int length, out byte[] data)
        {
            try
            {
                if (!IsOpen)
                {
                    data = null;
                    return false;
                }
                var errorCode = services.ReadSdo(index, subIndex, completeAccess, out data);
                // Checks run in order: JUST_CAN_READ and any other code except NONE fail, as does
                // empty data, and a successful read must hold at least length bytes.
                if (errorCode == SDO_ERRCODE.JUST_CAN_READ)
                {
                    LogHelper.Info(string.Format("Error|ReadSdo|0x{0:X4}|{1}|Sdo读取失败{2}|{3}", index, subIndex.ToString(), length, errorCode.ToString()), LogLevel.Important);
                    data = null;
                    return false;
                }
                else if (errorCode != SDO_ERRCODE.NONE)
                {
                    LogHelper.Info(string.Format("Error|ReadSdo|0x{0:X4}|Sdo读取失败{1}", index, errorCode.ToString()), LogLevel.Important);
                    data = null;
                    return false;
                }
                else if (data == null || data.Length == 0)
                {
                    LogHelper.Info("Error|ReadSdo|0x{0:X4}|Sdo读取到的数据为空", LogLevel.Important);
                    data = null;
                    return false;
                }
                else
                {
                    if (data.Length >= length)
                    {
                        // The whole array is reversed, not trimmed to length: bytes 01 02 03 04
                        // read with length 2 come back as 04 03 02 01.
                        data = data.Reverse().ToArray();
                        return true;
                    }
                    else
                    {
                        data = null;
                        LogHelper.Info(string.Format("Error|ReadSdo|0x{0:X4}", index), LogLevel.Important);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                data = null;
                LogHelper.Info(string.Format("Error|ReadSdo|0x{0:X4}|{1}|Exception", index, ex.ToString()), LogLevel.Important);
                return false;
            }
        }


        protected override bool WriteSdo(ushort index, byte subIndex, bool completeAccess, int length, byte[] data)
        {
            try
            {
                if (!IsOpen)
                {
                    data = null;
                    return false;
                }
                // Reverse().ToArray() makes a new array, so the caller's buffer keeps its order.
                data = data.Reverse().ToArray();
                var errorCode = services.WriteSdo(index, subIndex, completeAccess, data, true);
                if (errorCode == SDO_ERRCODE.NONE)//表示正确
                    return true;
                else if (errorCode == SDO_ERRCODE.JUST_CAN_READ)
                {
                    LogHelper.Info(string.Format("Error|WriteSdo|0x{0:X4}|{1}|{2}|{3}|{4}", index, subIndex, errorCode, length, data.Length), LogLevel.Important);
                    return false;
                }
                else
                {
                    LogHelper.Info(string.Format("Error|WriteSdo|0x{0:X4}|{1}", index, errorCode), LogLevel.Important);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with their base message only and turned into false.
                LogHelper.Info(string.Format("Error|WriteSdo|0x{0:X4}|{1}", index, ex.GetBaseMessage()), LogLevel.Important);
                return false;
            }
        }

        public override bool FlushBuffer()
        {
            // This class keeps no buffer of its own, so flushing has nothing to do and reports
            // success.
            return true;
        }
    }
}
