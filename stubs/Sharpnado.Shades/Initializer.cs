// Stand-in for Sharpnado.Shades' Initializer: there is no renderer to set up and no logger to switch.
namespace Sharpnado.Shades
{
    public static class Initializer
    {
        public static void Initialize(bool loggerEnable, bool useDebugLogger)
        {
        }
    }
}
