/*
 * Declares a contract that runs a service request, returns its RestSharp response, and exposes two
 * settable callbacks.
 */
using ValneTia.Services.Interface;
using RestSharp;
using System;

namespace Services.Interface {
    public interface IRequestExecutor {
        IRestResponse executeRequest(IServiceRequest request);
        Action<bool, bool> cleanup { get; set; }
        Action registerClientId { get; set; }

    }
}
