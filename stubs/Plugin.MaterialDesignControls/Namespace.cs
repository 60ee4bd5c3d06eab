// Stand-in for Plugin.MaterialDesignControls: src only names the namespace in a using directive, and
// a namespace exists once it holds a type.
namespace Plugin.MaterialDesignControls
{
    internal static class NamespaceHolder
    {
    }
}
