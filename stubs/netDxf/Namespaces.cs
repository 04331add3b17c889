// Stand-in for netDxf (not served): the namespaces netDxf.Blocks and netDxf.Objects, which the parts import
// (`using netDxf.Blocks;`, `using netDxf.Objects;`) without using any type of them. An internal type is enough
// for the namespace to exist; nothing else is stood in for.

namespace netDxf.Blocks
{
    internal static class NamespaceMarker
    {
    }
}

namespace netDxf.Objects
{
    internal static class NamespaceMarker
    {
    }
}
