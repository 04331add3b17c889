/*
 * Performs file writes to a slave by delegating to a FoeLayer. The constructor creates the
 * FoeStatus and the layer, then gives the layer SendMethod, so outgoing packets go through the
 * controller's WriteAppInfo on the application thread's synchronization context. Incoming packages
 * reach the layer through Dispatch. Write holds a static lock for the whole transfer and returns
 * the layer's result, while Cancel asks the layer to stop. Counters and the last errors are kept
 * in the shared FoeStatus that GetStatus returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using System.IO;

namespace Obledex.MotionControl
{
    public class Foe : IControllerApp
    {
        Controller _owner;
        Foe _singleton = null;

        public enum FoeErrCode
        {
            Ok = 0, //正确
            TimeoutControllerSend = 1, //下位机SENDED后，指令回复x3超时
            TimeoutControllerReply = 2, //下位机REPLY后，回复指令x3超时
            Timeout0x6400Reply = 3, //PACK中0x6400数据回复超时
            TimeoutTransfer = 4, // 数据传输超时
            TimeoutEnd = 5, // datalink读写完毕的超时检测
            ErrWhenDataLinkStart = 6, // 启动datalink时底层报错
            ErrWhenDataLinkTransfer = 7, // 执行datalink时底层报错
            ErrWhenDataLinkEnd = 8,  // datalink完成时底层报错
            ErrWhenDataLinkReset = 9, // datalink Reset时报错
            DenyByTheadLocker = 10, // 同时运行读写时
            DenyCancelByLambda = 11,
            CancelExcuting = 12,
            FileTooLarge = 13, 
            

            WrongFileName = 14, //文件名错
            SlaveDiskFull = 15,
            WrongPassword = 16,
        }

        public class FoeStatus
        {
            public uint CntOfPhonixDown { get; internal set; }
            public uint CntOfPhonixFeedback { get; internal set; }
            public uint CntOfEthercatCompleted { get; internal set; }

            public FoeErrCode LastFoeError { get; internal set; }
            public Controller_App_FOE_Libs.DataLinkErrCode LastDataLinkError { get; internal set; }

            public uint TotalSize { get; internal set; } = uint.MaxValue;
            /// <summary>
            /// Restores every field to its starting value, including uint.MaxValue for TotalSize
            /// and Ok for both error codes.
            /// </summary>
            internal void Reset()
            {
                TotalSize = uint.MaxValue;
                CntOfPhonixDown = 0;
                CntOfPhonixFeedback = 0;
                CntOfEthercatCompleted = 0;
                LastFoeError = FoeErrCode.Ok;
                LastDataLinkError = Controller_App_FOE_Libs.DataLinkErrCode.Ok;
            }
        }

        string IControllerApp.AppName
        {
            get { return "Foe"; }
        }

        public Foe(Controller owner)
        {
            if (_singleton != null)
            {
                throw new InvalidOperationException("错误的编程逻辑,此FOE对象仅允许被实例化一次");
            }
            _status = new FoeStatus();
            _singleton = this;
            _owner = owner;
            FoeCtor(owner);
        }

        void IControllerApp.Update()
        {
        }
        
        public bool Dispatch(byte[] package)
        {
            return FoeDispatch(package);
        }


        // ===================Private==================
        Controller_App_FOE_Libs.FoeLayer _foeL;
        internal FoeStatus _status;
        void FoeCtor(Controller owner)
        {
            _foeL = new Controller_App_FOE_Libs.FoeLayer(this);
            _foeL.SetSendMethod(SendMethod);
        }

        bool FoeDispatch(byte[] package)
        {
            return _foeL.Dispatch(package);
        }

        public FoeErrCode Cancel()
        {
            Log.Warning("Foe.Cancel()");
            return _foeL.Cancel();
        }

        static readonly object _lock = new object();
        /// <summary>
        /// Only one write runs at a time across all instances, because _lock is static. TryEnter
        /// does not wait, so an overlapping call returns DenyByTheadLocker at once. If the layer is
        /// cancelling when the transfer returns, the result is CancelExcuting in place of the
        /// layer's own code.
        /// </summary>
        public FoeErrCode Write(int slaveAddr, int password, Stream fileStream, string foeFileName)
        {
            // 序列化阻止转码FOEL,并得到独占上锁返回最后的写入结果

            // 只允许单次写入
            if (!System.Threading.Monitor.TryEnter(_lock))
            {
                return FoeErrCode.DenyByTheadLocker;
            }

            try
            {
                byte[] bfileData = ReadAllByte(fileStream);
                var ret = _foeL.Write(slaveAddr, password, bfileData, foeFileName);
                if (_foeL.IsCancelling)
                {
                    return FoeErrCode.CancelExcuting;
                }
                else
                {
                    return ret;
                }
            }
            finally
            {
                // Exit sits in finally, so the lock is released even when reading the stream or
                // the layer throws.
                System.Threading.Monitor.Exit(_lock);
            }

        }


        /// <summary>
        /// Runs WriteAppInfo with 6 as its second argument through the application thread's
        /// synchronization context and stores the outcome in IsOk. It then polls IsOk until a 1000
        /// ms delay task completes. If the flag is still unset by then, it records
        /// TimeoutControllerSend in the status and returns false.
        /// </summary>
        bool SendMethod(byte[] data)
        {
            // Nullable, so that null ("no answer yet") can be told apart from false ("write
            // failed").
            bool? IsOk = null; // 用于synchronizationContext.Send()判断指令成功与否
            _owner.Owner.Owner.appThread.appSynchronizationContext.Send((objArg =>
            {
                var data_ = ((byte[])objArg);
                if (!_owner.WriteAppInfo(data_, 6))
                {
                    IsOk = false; return;
                }
                IsOk = true; return;
            }), data);

            var t = Task.Delay(1000);
            while (!t.IsCompleted)
            {
                if (IsOk != null)
                {
                    return (bool)IsOk;
                }
                Task.Delay(100);
            }
            Log.Warning("FOE中SendMethod()中超时");
            //Send 阶段
            _status.LastFoeError = FoeErrCode.TimeoutControllerSend;
            return false;
        }

        public FoeStatus GetStatus()
        {
            return _status;
        }

        /// <summary>
        /// Copies from the stream's current position to its end into a new array. The stream itself
        /// is not disposed here.
        /// </summary>
        byte[] ReadAllByte(Stream s)
        {
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
