// Stand-in for Sharpnado.Tabs' Initializer: keeps the logging switches; there is no renderer to set up.
namespace Sharpnado.Tabs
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
