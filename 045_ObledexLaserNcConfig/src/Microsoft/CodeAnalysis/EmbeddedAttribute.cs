#pragma warning disable
namespace Microsoft.CodeAnalysis
{
    //
    // 摘要:
    //     表示编译器生成的代码中的类型。 此声明仅在编译器生成的可识别的代码制品中使用，并且可嵌入到程序集生成中。 不允许在用户代码中使用。
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
#pragma warning restore
