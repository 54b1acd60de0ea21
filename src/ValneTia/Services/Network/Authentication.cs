/*
 * Signs in and out against the Portal service: password login, login by posting an access token to
 * a path the caller gives, single-use token creation, and logout. On success the "authToken"
 * member of the JSON body becomes Result.Data. A failure becomes a Failure holding error strings
 * from the base class parser, or "OFFLINE" when the server cannot be reached. thirdPartyLogin has
 * its own narrower handling, and logout reports only the status code.
 */
using Exceptions;
using Exceptions.Interfaces;
using Exceptions.Result;
using Models.Enums;
using Newtonsoft.Json;
using Services.Network;
using System.Collections.Generic;
using System.Net;

namespace ValneTia.Services.Network
{
    public class Authentication : API
    {
        /// <summary>
        /// Key whose value is read from success bodies as the token.
        /// </summary>
        private const string AUTH_TOKEN = "authToken";
        /// <summary>
        /// Key under which thirdPartyLogin posts the access token.
        /// </summary>
        private const string ACCESS_TOKEN = "access_token";
        private const string AUTH_TOKENS = "/auth-tokens";
        private const string EXCHANGE = "/exchange";
        private const string LOGOUT = "/logout";
        private const string LOGIN = "/login";

        public Authentication(Interface.IRequestQueue queue, Interface.IRequestBuilder builder) : base(queue, builder)
        {
        }

        /// <summary>
        /// Posts with no body. On success, Data holds the returned authToken, or null if the body
        /// has none.
        /// </summary>
        public IResult<string> getSingleUseAuthentication()
        {
            RestSharp.IRestResponse response = post(AUTH_TOKENS, ServiceType.Portal);
            return getResultForResponse(response);
        }

        public IResult<string> logout()
        {
            RestSharp.IRestResponse response = post(LOGOUT, ServiceType.Portal);
            // Only the status code is carried; Data and Failure stay unset whatever the outcome.
            return new Result<string> { Code = response.StatusCode };
        }

        public IResult<string> login(string email, string password)
        {
            // The anonymous object serializes as {"email":"...","password":"..."}, with member
            // names taken from the parameters.
            var jsonObj = new { email, password };
            string jsonStr = JsonConvert.SerializeObject(jsonObj);
            RestSharp.IRestResponse response = post(LOGIN, ServiceType.Portal, jsonStr);
            return getResultForResponse(response);
        }

        /// <summary>
        /// Shared by login and getSingleUseAuthentication, with the checks taken in order. A
        /// transport error while the server is reachable skips the offline branch. It then reaches
        /// the last branch, unless its status is 200 or 204.
        /// </summary>
        private IResult<string> getResultForResponse(RestSharp.IRestResponse response)
        {
            // Reports OFFLINE when the queue sent nothing because the server was unreachable (no
            // response), or when the request itself failed and the network check also finds the
            // server unreachable; any other transport failure falls through to the status checks.
            if (response == null || response.ErrorException != null && NetworkCheck.isServerUnreachable())
            {
                return new Result<string> { Failure = new Failure(new[] { "OFFLINE" }) };
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.OK ||
                response.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                return new Result<string> { Data = getAuthTokenFromResponse(response) };
            }
            else
            {
                // errors may be null when the body holds no recognised error, so the Failure can
                // carry null.
                string[] errors = parseErrorObject(response.Content);
                Failure failure = new Failure(errors);
                return new Result<string> { Failure = failure };
            }
        }

        private string getAuthTokenFromResponse(RestSharp.IRestResponse response)
        {
            RestSharp.Serialization.Json.JsonDeserializer deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
            // An empty body (such as a 204) or one with no "authToken" member gives no token.
            if (string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            // RestSharp reads the whole body as a flat string map, and the token is taken from it
            // by key.
            Dictionary<string, string> dict = deserializer.Deserialize<Dictionary<string, string>>(response);
            string token;
            return dict != null && dict.TryGetValue(AUTH_TOKEN, out token) ? token : null;
        }

        public IResult<string> thirdPartyLogin(string path, string accessToken)
        {
            // The body is {"access_token":"..."}.
            var jsonObj = new Dictionary<string, string> { { ACCESS_TOKEN, accessToken } };
            string jsonStr = JsonConvert.SerializeObject(jsonObj);
            RestSharp.IRestResponse response = post(path, ServiceType.Portal, jsonStr);
            // Unlike getResultForResponse, only 200 counts as success and there is no null or
            // offline check. A 204 here becomes a Failure.
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return new Result<string> { Data = getAuthTokenFromResponse(response) };
            }
            else
            {
                string[] errors = parseErrorObject(response.Content);
                Failure failure = new Failure(errors);
                return new Result<string> { Failure = failure };
            }
        }
    }
}
