/*
 * Accepts a service request and returns the RestSharp response it yields.
 */
using RestSharp;

namespace ValneTia.Services.Interface
{
    public interface IRequestQueue
    {
        IRestResponse addRequest(IServiceRequest request);        
    }
}
