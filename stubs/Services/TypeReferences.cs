// Stands in for the TypeReferences plug-in: src only names the namespace (a using in FloatTextItem.cs),
// so this holder only makes the namespace exist.
namespace TypeReferences
{
    internal static class NamespaceHolder
    {
    }
}
