using RestSharp;
using ValneTia.Services.Interface;

namespace ValneTia.Tests
{
    /// <summary>
    /// A queue that answers every request with the response it is given, for answers the stand-in
    /// never sends.
    /// </summary>
    public class CannedQueue : IRequestQueue
    {
        public IRestResponse Response { get; set; }

        public IRestResponse addRequest(IServiceRequest request)
        {
            return Response;
        }
    }
}
