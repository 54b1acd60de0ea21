/*
 * Sends requests through one RestClient per ServiceType and reacts to failure statuses after each
 * call. API and PUBLIC_API clients share the base URL from VALNETIA_API_URL, and AUTH uses
 * VALNETIA_AUTH_URL, each with a built-in default. handleResponse then decides by status: a 401
 * (unless the request opts out) or a 400 whose first error code is NOT_AUTHORIZED invokes the
 * cleanup callback with false and the logout flag; other statuses outside 2xx except 404 and 0
 * raise a user alert. The response is returned to the caller unchanged either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ValneTia.Services.Interface;
using Logging;
using Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using Services.Interface;
using IRequest = RestSharp.IRestRequest;

namespace Services.Network {
    public class RequestExector : IRequestExecutor {
        private const string DEV_API = "https://reload-api-dev.tasks.example";
        private const string DEV_AUTH = "https://reload-auth-dev.tasks.example";

        private const string NOT_REGISTERED = "CLIENT_NOT_REGISTERED";
        private const string NOT_REGISTERED_OR_SYNCING = "CLIENT_NOT_REGISTERED_OR_CLIENT_CONCURRENTLY_SYNCING";
        private const string NOT_AUTHORIZED = "NOT_AUTHORIZED";

        private Alerter alert;

        /// <summary>
        /// Set by the owner; the second argument tells it whether the failed request was a logout.
        /// </summary>
        public Action<bool, bool> cleanup { get; set; }

        public Action registerClientId { get; set; }

        /// <summary>
        /// Filled once in the constructor; the key set decides which services executeRequest
        /// accepts.
        /// </summary>
        private Dictionary<ServiceType, RestClient> services = new Dictionary<ServiceType, RestClient>();

        public RequestExector(Alerter alert) {
            this.alert = alert;
            String apiURL = Environment.GetEnvironmentVariable("VALNETIA_API_URL") ?? "https://api.tasks.example/";
            String authURL = Environment.GetEnvironmentVariable("VALNETIA_AUTH_URL") ?? "https://auth.tasks.example/";

            services.Add(ServiceType.API, new RestClient(apiURL));
            services.Add(ServiceType.PUBLIC_API, new RestClient(apiURL));
            services.Add(ServiceType.AUTH, new RestClient(authURL));
        }

        public IRestResponse executeRequest(ValneTia.Services.Interface.IServiceRequest request) {
            // Any ServiceType other than API, PUBLIC_API and AUTH is rejected here before any
            // network use.
            if (!services.ContainsKey(request.Service)) {
                throw new NotSupportedException();
            }

            return execute(request);
        }

        public bool IsProcessingShelvedRequests { get; private set; }

        private IRestResponse execute(ValneTia.Services.Interface.IServiceRequest request) {
            var client = services[request.Service];
            // RestSharp reports transport failures through ErrorException and a zero status rather
            // than throwing, so handleResponse still runs.
            var result = client.Execute(request);
               
           handleResponse(result, request);

           return result;
        }

        private void handleResponse(IRestResponse response, ValneTia.Services.Interface.IServiceRequest request)
        {

            if (response.StatusCode == HttpStatusCode.Unauthorized && !request.ignoreCleanup)
            {
                // With no callback assigned, a 401 is simply passed back to the caller.
                if (cleanup != null)
                {
                    cleanup(false, request.IsLogoutRequest);
                }

            }
            else if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                // For example {"errors":["NOT_AUTHORIZED"]} parses to ["NOT_AUTHORIZED"] and
                // triggers cleanup; unparseable or empty content gives null and nothing happens.
                var errors = parseErrorObject(response.Content);
                if (errors != null && errors.Length > 0) {
                    checkAndHandleBadAuth(request, errors);
                }

            }
            else if (response.StatusCode != HttpStatusCode.NotFound
                && (int)response.StatusCode != 0
                && ((int)response.StatusCode < 200
                || (int)response.StatusCode >= 300))
            {
                // Reached for statuses outside 200–299 other than 404 and 0; because status 0 is
                // what a transport failure yields, those raise no alert here.
                if (alert != null)
                {
                    alert.Error("There was a problem connecting to the ValneTia servers. Please retry your last action.");
                }
            }
        }

        private void checkAndHandleBadAuth(ValneTia.Services.Interface.IServiceRequest request, string[] errors)
        {
            // Only the first code is checked: ["OTHER","NOT_AUTHORIZED"] does nothing, and
            // ignoreCleanup is not consulted on this path.
            if (errors[0].Equals(NOT_AUTHORIZED))
            {
                if (cleanup != null)
                {
                    cleanup(false, request.IsLogoutRequest);
                }

            }

        }

        /// <summary>
        /// Accepts {"errors":["CODE",...]} or {"error":{"code":"CODE"}}. Returns null for empty
        /// content, content that is not a JSON object, or neither shape.
        /// </summary>
        protected string[] parseErrorObject(string errorContent) {
            string[] output = null;
            if (errorContent != null && errorContent != string.Empty) {
                dynamic jObj;
                try {
                    jObj = JObject.Parse(errorContent);
                } catch (JsonReaderException) {
                    return null;
                }

                // Dynamic access to a property the JObject lacks yields null, which is how each
                // shape is detected.
                if (jObj.errors != null) {
                    JArray jArray = jObj.errors;
                    // Each element is cast to string, so {"errors":["A","B"]} gives ["A","B"].
                    output = jArray.Select(err => (string)err).ToArray();
                } else if (jObj.error != null) {
                    // Content is parsed a second time into this shape;
                    // {"error":{"code":"NOT_AUTHORIZED"}} gives ["NOT_AUTHORIZED"].
                    var error = new {error = new {code = string.Empty}};
                    var errorObj = JsonConvert.DeserializeAnonymousType(errorContent, error);
                    if (errorObj != null) {
                        output = new[] {errorObj.error.code};
                    }
                }
            }

            return output;
        }
    }
}
