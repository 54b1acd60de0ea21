using System;
using System.Collections.Generic;
using Models.Enums;
using RestSharp;

namespace ValneTia.Services.Interface
{
    /// <summary>
    /// Interface for Request that restsharp uses. 
    /// Added Path and Service fields to help in processing the IRestResponse. 
    /// </summary>
    public interface IServiceRequest : IRestRequest
    {
        void addParameters(Dictionary<String, String> parameters);
        void addHeaders(List<HttpHeader> list);
        /// <summary>
        /// Service, Path and ClientMessageId stay with the request so its response can be
        /// processed.
        /// </summary>
        ServiceType Service { get; set; }
        bool ignoreCleanup { get; set; }
        String Path { get; set; }
        String ClientMessageId { get; set; }
        /// <summary>
        /// Read-only; these flags are fixed when the request is built.
        /// </summary>
        bool IsSyncRequest { get; }
        bool IsLogoutRequest { get; }
    }
}
