// Stand-in for Sharpnado.Tabs' Initializer: there is no renderer to set up and no logger to switch.
namespace Sharpnado.Tabs
{
    public static class Initializer
    {
        public static void Initialize(bool loggerEnable, bool useDebugLogger)
        {
        }
    }
}
