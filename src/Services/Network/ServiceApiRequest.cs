/*
 * Request for the API client whose {api_version} path segment is filled with "v2"; its Service is
 * API.
 */
namespace Services.Network
{
    using Models.Enums;
    using RestSharp;

    public class ServiceApiRequest : ServiceRequest
    {
        private const string VERSION = "v2";

        public ServiceApiRequest(string path, Method method) : base("{api_version}" + path, method, ServiceType.API)
        {
            AddUrlSegment("api_version", VERSION);
        }
    }
}
