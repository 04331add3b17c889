namespace Obledex.MotionControl.Controller_App_FOE_Libs
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Pack = 1 keeps fields byte-adjacent so the struct matches the wire reply; default packing
	/// would insert padding.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DataLinkReplyHead
	{
		// + uint8 foeOpCode; 协议头
		public byte LEN;     // uint8  LEN; 数据长度
		/// <summary>
		/// The opcode byte noted above is not a field, so parsing must start after it.
		/// </summary>
		public Obledex.MotionControl.CMD_APPINFO Pnn;      // + uint16 appInfoType; 命令
	}

	/// <summary>
	/// Explicit ushort base fixes the value at two bytes.
	/// </summary>
	public enum DataLinkProtocol : ushort
	{
		Foe  = 0xFF01,
	}

	/// <summary>
	/// Byte-sized so it occupies exactly one byte inside the packed replies; any value other than
	/// Ok is a failure.
	/// </summary>
	public enum DataLinkErrCode : byte
	{
		Ok                         = 0x00,  // 成功
		STATUS_MISMATCH_ERR        = 0x01,  // ❌ 状态不匹配
		DATA_PARA_ERR              = 0x02,  // ❌ 数据包错误                   
		INDEX_DISCONTINUOUS_ERR    = 0x03,  // ❌ 数据包索引断连
		REC_DATA_SIZE_EXCEEDS_ERR  = 0x04,  // ❌ 上次接收数据后剩余大小超过Count
		HangUp                     = 0x05,  // ❌ 挂起
		STATUS_CHANGE_ERR          = 0x06,  // ❌ 状态切换错误
		EXECUTE_SESSION_ERR        = 0x07,  // ❌ 执行会话错误
		EXECUTE_SESSION_ING_ERR    = 0x08,  // ❌ 正在执行会话中...
		SLAVE_NOT_EXIST_ERR        = 0x09,  // ❌ 没有对应的从站
		SLAVE_BOOT_MAILBOX_ERR     = 0x0A,  // ❌ 从站Sm2邮筒大小为0
		FILE_TOO_LARGE_ERR         = 0x0B,  // ❌ 文件太大一次下载不完
		FOE_FILE_NAME_ERR          = 0x0C,  // ❌ 文件名太大一个数据包装不下
		SLAVE_DISK_FULL_ERR        = 0x0D,  // ❌ 从机磁盘满
		FOE_PASSWORD_ERR           = 0x0E,  //  ❌ Foe密码错误
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DataLinkStartReply
	{
		// + uint8 foeOpCode; FOE协议头
		public byte LEN;       // uint8  LEN; 数据长度
		public Obledex.MotionControl.CMD_APPINFO Pnn;        // + uint16 appInfoType; 命令
		public byte Size;      // uint8  size; 读文件: 表示读文件大小下载值有效，写文件：设置的缓冲区大小；      
		public DataLinkErrCode Errcode; // uint8  err; 错误码
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DataLinkTransferReplyHead
	{
		//uint8  foeOpCode; FOE转换头七个字节
		public byte LEN;       // uint8  LEN; 数据长度
		public Obledex.MotionControl.CMD_APPINFO Pnn;        // + uint16 appInfoType; 命令
		/// <summary>
		/// Compare against the expected sequence number to detect out-of-order packets.
		/// </summary>
		public ushort Index;   // uint16 index; 序列号-用来判断数据包是否错序
		public DataLinkErrCode Errcode; // uint8  err; 用来判读数据下载是有有误！根据错误码处理异常
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DataLinkEndReply
	{
		// + uint8 foeOpCode; FOE协议头
		public byte LEN;       // uint8  LEN; 数据长度
		public Obledex.MotionControl.CMD_APPINFO Pnn;        // + uint16 appInfoType; 命令
		public DataLinkErrCode Errcode; // uint8 err; 数据下载是否有误
		/// <summary>
		/// With packing 1 this field sits directly after Errcode, with no alignment gap.
		/// </summary>
		public ulong AddInformation;	  // uint64 AddInformation 用来读取文件写入文件的时候返回的为数据的总长度
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DataLinkResetReply
	{
		// + uint8 foeOpCode; FOE协议头
		public byte LEN;       // uint8  LEN; 数据长度
		public Obledex.MotionControl.CMD_APPINFO Pnn;        // + uint16 appInfoType; 命令
		public DataLinkErrCode Errcode;        // uint8 err; 数据下载是否有误
	}

}
