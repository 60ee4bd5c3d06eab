/*
 * Base paging request whose From and Count are always serialized and stay zero when the
 * parameterless constructor is used.
 */
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class LazyLoadingRequest
    {
        [JsonProperty]
        public int From { get; set; }

        [JsonProperty]
        public int Count { get; set; }

        public LazyLoadingRequest() { }

        public LazyLoadingRequest(int from, int count)
        {
            From = from;
            Count = count;
        }
    }
}
