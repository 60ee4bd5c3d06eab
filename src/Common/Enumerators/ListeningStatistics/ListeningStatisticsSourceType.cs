/*
 * Where a listen came from: External is 0, Web is 1 and App is 2.
 */
namespace Common.Enumerators.ListeningStatistics
{
    public enum ListeningStatisticsSourceType
    {
        External,

        Web,

        App
    }
}
