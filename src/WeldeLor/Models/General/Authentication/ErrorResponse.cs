/*
 * JSON error body with a status of value type T; Error is omitted from serialized output when
 * null.
 */
using Newtonsoft.Json;

namespace WeldeLor.Models.General.Authentication
{
    public class ErrorResponse<T> where T : struct
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Error { get; set; }
        public T Status { get; set; }
    }
}
