// Stand-in for Sharpnado.Shades' Initializer: keeps the logging switches; there is no renderer to set up.
namespace Sharpnado.Shades
{
    public static class Initializer
    {
        public static bool IsInitialized { get; private set; }

        public static bool LoggerEnable { get; private set; }

        public static bool UseDebugLogger { get; private set; }

        public static void Initialize(bool loggerEnable, bool useDebugLogger)
        {
            LoggerEnable = loggerEnable;
            UseDebugLogger = useDebugLogger;
            IsInitialized = true;
        }
    }
}
