// Replacement for the UnionAssets.FLE plugin: two scripts import its namespace and call nothing in it,
// so the namespace only has to exist.
namespace UnionAssets.FLE
{
    internal static class NamespaceMarker
    {
    }
}
