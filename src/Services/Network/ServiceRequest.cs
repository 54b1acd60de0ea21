/*
 * RestSharp request that also carries its target ServiceType, the raw path and a cleanup opt-out
 * used by the queue and executor. The header name constants are shared with RequestBuilder, and
 * IsSyncRequest and IsLogoutRequest classify a request from its path.
 */
using System;
using System.Collections.Generic;
using ValneTia.Services.Interface;
using Models.Enums;
using RestSharp;

namespace Services.Network {
    public class ServiceRequest : RestRequest, IServiceRequest	{
        public const string X_AUTH_TOKEN = "X-Auth-Token";
        public const string X_CLIENT_ID = "X-Client-Id";
        public const string X_SOURCE = "X-Source";
        public const string X_SOURCE_VERSION = "X-Source-Version";
        public const string X_AGENT = "X-Agent";

        public ServiceRequest(string path, Method method, ServiceType service) : base(path, method)
        {
            Service = service;
            // Path keeps the "{api_version}" placeholder as passed by subclasses, which is why the
            // two checks below strip it.
            Path = path;
        }

        public void addParameters(Dictionary<string, string> parameters) {
            foreach (KeyValuePair<string, string> pair in parameters) {
                // Added with RestSharp's default parameter type, not as headers or body.
                AddParameter(pair.Key, pair.Value);
            }
        }

        public void addHeaders(List<HttpHeader> headers) {
            foreach (HttpHeader header in headers) {
                AddHeader(header.Name, header.Value);
            }
        }

        public ServiceType Service { get; set; }

        public bool ignoreCleanup { get; set; }

        public string Path { get; set; }

        public string ClientMessageId { get; set; }

        /// <summary>
        /// Compares the Path without its "{api_version}" prefix, ignoring case, so "/sync" and
        /// "{api_version}/sync" both match.
        /// </summary>
        public bool IsSyncRequest { get { return Path.Replace("{api_version}", string.Empty).Equals("/sync", StringComparison.InvariantCultureIgnoreCase); } }

        /// <summary>
        /// Same rule as IsSyncRequest for "/logout"; RequestExector passes it to the cleanup
        /// callback.
        /// </summary>
        public bool IsLogoutRequest { get { return Path.Replace("{api_version}", string.Empty).Equals("/logout", StringComparison.InvariantCultureIgnoreCase); } }
    }
}
