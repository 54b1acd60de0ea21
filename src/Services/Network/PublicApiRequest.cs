/*
 * Request for the API client whose {api_version} path segment is filled with "public"; its Service
 * is API.
 */
namespace Services.Network
{
    using Models.Enums;
    using RestSharp;

    public class PublicApiRequest : ServiceRequest
    {
        private const string VERSION = "public";

        /// <summary>
        /// The path "/tasks" becomes "{api_version}/tasks" and then "public/tasks" once
        /// AddUrlSegment runs.
        /// </summary>
        public PublicApiRequest(string path, Method method) : base("{api_version}"+path, method, ServiceType.API)
        {
            AddUrlSegment("api_version", VERSION);
        }
    }
}
