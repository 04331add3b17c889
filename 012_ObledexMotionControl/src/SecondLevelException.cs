using System;

namespace Obledex.MotionControl
{
    /// <summary>
    /// 类 <see cref="SecondLevelException"/> 实现了设备内部异常类。
    /// <para>不需要捕获处理，由上层程序记录。</para>
    /// <para>程序中需要直接使用 internal , 允许直接使用HReult.</para>
    /// </summary>
    class SecondLevelException : Exception
    {
        /// <summary>
        /// 初始化类 <see cref="SecondLevelException"/> 的新实例。
        /// </summary>
        public SecondLevelException() { }

        /// <summary>
        /// 使用指定的错误消息初始化类 <see cref="SecondLevelException"/> 的新实例。
        /// </summary>
        /// <param name="message">描述错误的消息。</param>
        public SecondLevelException(string message)
            : base(message) { }

        /// <summary>
        /// 使用指定的错误代码和对导致此异常的内部异常的引用来初始化
        /// <see cref="SecondLevelException"/> 类的新实例。
        /// </summary>
        /// <param name="errCode">错误码</param>
        /// <param name="inner">
        /// 导致当前异常的异常，如果 inner 参数不为空引用，则在处理内部异常的 catch 块中引发当前异常。
        /// </param>
        public SecondLevelException(ERROR_CODE errCode, Exception inner)
            : base(string.Format("(HRESULT:0x{0:X})", errCode), inner) { HResult = (int)errCode; }

        /// <summary>
        /// A code becomes the exception's HResult and appears in hex in the message, so
        /// CREATE_CONTROLLER_ERROR gives "(HRESULT:0x1)". Values must fit in int.
        /// </summary>
        internal enum ERROR_CODE
        {
            CREATE_CONTROLLER_ERROR = 1,
        }
    }
}
