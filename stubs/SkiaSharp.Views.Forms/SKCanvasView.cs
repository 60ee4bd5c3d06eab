// Stand-in for SkiaSharp.Views.Forms' namespace, which the app names in usings.
namespace SkiaSharp.Views.Forms
{
    internal static class FormsNamespace
    {
    }
}
