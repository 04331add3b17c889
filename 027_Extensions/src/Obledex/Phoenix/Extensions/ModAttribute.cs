/*
 * Declares two mod attributes: one carries a contract name, the other is a marker with no data for
 * factory methods. Both may repeat on a target and are not inherited.
 */
using System;

namespace Obledex.Phoenix.Extensions
{
    /// <summary>
    /// 注册一个Mod
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class ModAttribute : Attribute
    {
        public ModAttribute(string contractName)
        {
            ContractName = contractName;
        }
        /// <summary>
        /// Set only by the constructor, so it never changes after construction; null or empty names
        /// are accepted as given.
        /// </summary>
        public string ContractName { get; private set; }
    }

    /// <summary>
    /// 将静态方法标记为一个Mod的工厂方法
    /// 方法的约定如下：
    /// 1. 静态
    /// 2. 返回一个Mod实例或者Null
    ///    返回值将会放入容器中
    /// 3. 没有参数
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class ModFactoryAttribute : Attribute
    {
        /// <summary>
        /// Carries no data; only its presence on a method matters.
        /// </summary>
        public ModFactoryAttribute()
        {
        }
    }
}
