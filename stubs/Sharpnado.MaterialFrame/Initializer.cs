// Stand-in for Sharpnado.MaterialFrame' Initializer: there is no renderer to set up and no logger to switch.
namespace Sharpnado.MaterialFrame
{
    public static class Initializer
    {
        public static void Initialize(bool loggerEnable, bool useDebugLogger)
        {
        }
    }
}
