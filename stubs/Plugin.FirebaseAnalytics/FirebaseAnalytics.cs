// Stand-in for Plugin.FirebaseAnalytics: screens and events are taken and dropped.
namespace Plugin.FirebaseAnalytics
{
    /// <summary>
    /// One object serves as both plugin and Analytics; unlike the real plugin, which reports to
    /// Firebase, it records and sends nothing.
    /// </summary>
    public static class CrossFirebaseAnalytics
    {
        public static IFirebaseAnalytics Current { get; } = new FirebaseAnalyticsImplementation();
    }

    public interface IFirebaseAnalytics
    {
        IAnalytics Analytics { get; }

        void SetCurrentScreen(string screenName, string screenClass);
    }

    public interface IAnalytics
    {
        void LogEvent(string name, params Parameter[] parameters);
    }

    public sealed class Parameter
    {
        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }

    public static class FirebaseAnalytics
    {
        public static class Param
        {
            public const string ContentType = "content_type";
        }
    }

    sealed class FirebaseAnalyticsImplementation : IFirebaseAnalytics, IAnalytics
    {
        public IAnalytics Analytics => this;

        public void SetCurrentScreen(string screenName, string screenClass)
        {
        }

        public void LogEvent(string name, params Parameter[] parameters)
        {
        }
    }
}
