/*
 * Declares internal copies of the attributes that record nullable reference annotations in
 * metadata, so nullable code can build on frameworks that lack them.
 */
#pragma warning disable
namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage (AttributeTargets.Class |
                    AttributeTargets.Property | 
                    AttributeTargets.Field | 
                    AttributeTargets.Event | 
                    AttributeTargets.Parameter | 
                    AttributeTargets.ReturnValue | 
                    AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false
    )]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// Holds one byte per type position in the standard encoding (0 oblivious, 1 not annotated,
        /// 2 annotated); a single byte covers the whole type.
        /// </summary>
        public readonly byte[] NullableFlags;
        public NullableAttribute(byte a)
        {
            // Wraps the single flag in a one-element array, so readers handle only the array form.
            NullableFlags = new byte[] { a };
        }
        public NullableAttribute(byte[] a)
        {
            // Keeps the caller's array as given, without copying it.
            NullableFlags = a;
        }
    }

    /// <summary>
    /// Sets a default nullability flag for a whole type or method, so matching members need no
    /// NullableAttribute of their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        //
        // 摘要:
        //     表示编译器生成的代码中的可为空上下文。 这不能直接使用在用户代码中。
        public readonly byte Flag;
        //
        // 摘要:
        //     使用给定标志初始化 System.Runtime.CompilerServices.NullableContextAttribute 类的新实例。
        //
        // 参数:
        //   flag:
        //     指示可为空上下文的标志。
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }
}
#pragma warning restore
