/*
 * Creates IServiceRequest objects for GET, POST and DELETE calls, choosing the request class from
 * the ServiceType and attaching a common header set. getServiceRequest maps API to a "v2"-prefixed
 * request, PUBLIC_API to a "public"-prefixed one, and any other service to a plain ServiceRequest
 * with the path unchanged. Headers are rebuilt on every build call from the application data
 * service, so a token stored after login is picked up by the next request. PUT is not supported.
 */
namespace Services.Network
{
    using ValneTia.Services.Interface;
    using Newtonsoft.Json;
    using Offline_Data.Interfaces;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using Models.Enums;

    public class RequestBuilder : IRequestBuilder
    {
        private const string OUTLOOK = "outlook";
        private IApplicationDataService applicationService;


        public RequestBuilder(IApplicationDataService applicationData)
        {
            applicationService = applicationData;
        }

        public IServiceRequest buildPost(string path, ServiceType service, string requestBody)
        {

            var request = getServiceRequest(service, path, Method.POST);
            // The body goes out as the given string with content type application/json, so callers
            // must pass JSON they have already serialised.
            request.AddParameter("application/json", requestBody, ParameterType.RequestBody);
            request.addHeaders(generateRequestHeaders());

            return request;
        }

        private IServiceRequest getServiceRequest(ServiceType service, string path, Method method)
        {
            switch (service)
            {
                case ServiceType.API:
                    return new ServiceApiRequest(path, method);
                case ServiceType.PUBLIC_API:
                    return new PublicApiRequest(path, method);

                default:
                    return new ServiceRequest(path, method, service);
            }


        }

        public IServiceRequest buildPut(string path, ServiceType service)
        {
            // PUT requests cannot be built; callers get NotSupportedException.
            throw new NotSupportedException();
        }

        public IServiceRequest buildDelete(string path, ServiceType service, bool ignoreCleanup = false) {
            var request = getServiceRequest(service, path, Method.DELETE);
            request.addHeaders(generateRequestHeaders());
            // When true, RequestExector skips its cleanup callback on a 401 for this request.
            request.ignoreCleanup = ignoreCleanup;
            return request;
        }

        public IServiceRequest buildGet(string path, ServiceType service)
        {
            var request = getServiceRequest(service, path, Method.GET);
            request.addHeaders(generateRequestHeaders());

            return request;
        }

        private List<HttpHeader> generateRequestHeaders()
        {
            var headers = new List<HttpHeader>();
            headers.Add(generateHeader(ServiceRequest.X_SOURCE, OUTLOOK));

            // Read on each call, so the header follows whatever token the application data
            // currently holds.
            var authToken = applicationService.Application.LastAuthenticationToken;
            // With no stored token the X-Auth-Token header is left out entirely rather than sent
            // empty.
            if (authToken != null)
            {
                headers.Add(generateHeader(ServiceRequest.X_AUTH_TOKEN, authToken));
            }

            // A fresh GUID per request, so two requests built back to back carry different
            // X-Client-Id values.
            headers.Add(generateHeader(ServiceRequest.X_CLIENT_ID, Guid.NewGuid().ToString()));

            // X-Agent carries the operating system version string, not an application version.
            var agent = Environment.OSVersion.Version.ToString();
            headers.Add(generateHeader(ServiceRequest.X_AGENT, agent));

            return headers;
        }

        private HttpHeader generateHeader(string name, string value)
        {

            HttpHeader httpHeader = new HttpHeader();
            httpHeader.Name = name;
            httpHeader.Value = value;
            return httpHeader;

        }

    }
}
