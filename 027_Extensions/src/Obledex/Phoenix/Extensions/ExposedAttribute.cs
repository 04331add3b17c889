/*
 * Declares two attributes that tag a class, method, property or field with the contract type it
 * exposes; the second is the singleton form described in its own summary. Each may appear more
 * than once on one target, and neither is inherited by derived classes.
 */
using System;

namespace Obledex.Phoenix.Extensions
{
    /// <summary>
    /// 标记一个公开的服务提供器
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class ExposedAttribute : Attribute
    {
        /// <summary>
        /// Stores the type as given, with no null check.
        /// </summary>
        public ExposedAttribute(Type contractType)
        {
            ContractType = contractType;
        }
        /// <summary>
        /// 公开的服务类型
        /// </summary>
        public Type ContractType { get; private set; }
    }

    /// <summary>
    /// 标记一个单例公开的服务提供器，服务提供器一直为一个实例
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class ExposedSingletonAttribute : Attribute
    {
        /// <summary>
        /// Same shape as the plain form; only the attribute type tells the two apart.
        /// </summary>
        public ExposedSingletonAttribute(Type contractType)
        {
            ContractType = contractType;
        }
        /// <summary>
        /// 公开的服务类型
        /// </summary>
        public Type ContractType { get; private set; }
    }
}
