/*
 * Base class for the network entity classes. Each verb helper asks the builder for a request of
 * that verb for a path and service type, passes it to the queue, and returns the queue's response
 * unchanged. The same queue and builder, set once in the constructor, serve every call.
 * parseErrorObject turns an error body into the string array that derived classes put into Failure
 * objects.
 */
using ValneTia.Services.Interface;
using Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System.Linq;

namespace ValneTia.Services.Network
{
    public class API
    {
        private IRequestQueue queue;
        private IRequestBuilder builder;

        public API(IRequestQueue queueIn, IRequestBuilder builderIn)
        {
            queue = queueIn;
            builder = builderIn;
        }

        /// <summary>
        /// When omitted, the service type defaults to ValneTia. requestBody goes to the builder as
        /// given and is null by default.
        /// </summary>
        protected IRestResponse post(string path, ServiceType serviceTypeIn = ServiceType.ValneTia, string requestBody = null)
        {
            return queue.addRequest(builder.buildPost(path, serviceTypeIn, requestBody));
        }

        protected IRestResponse put(string path, ServiceType serviceTypeIn = ServiceType.ValneTia)
        {
            return queue.addRequest(builder.buildPut(path, serviceTypeIn));
        }

        /// <summary>
        /// ignoreCleanup is only forwarded to buildDelete.
        /// </summary>
        protected IRestResponse delete(string path, ServiceType serviceTypeIn = ServiceType.ValneTia, bool ignoreCleanup = false)
        {
            return queue.addRequest(builder.buildDelete(path, serviceTypeIn, ignoreCleanup));
        }

        protected IRestResponse get(string path, ServiceType serviceTypeIn = ServiceType.ValneTia)
        {
            return queue.addRequest(builder.buildGet(path, serviceTypeIn));
        }

        /// <summary>
        /// Null or empty content gives null. An "errors" array gives its items as strings, so
        /// {"errors":["a","b"]} gives ["a","b"]. Otherwise an "error" object gives a one-element
        /// array holding its code.
        /// </summary>
        protected string[] parseErrorObject(string errorContent)
        {
            string[] errors = null;
            if (errorContent != null && errorContent != string.Empty)
            {
                // Content that is not a JSON object, such as an HTML error page, gives null.
                dynamic error;
                try
                {
                    error = JObject.Parse(errorContent);
                }
                catch (JsonReaderException)
                {
                    return null;
                }
                // Reading a missing member through dynamic on a JObject yields null, so this tests
                // whether "errors" is present.
                if (error.errors != null)
                {
                    JArray errorArray = error.errors;
                    errors = errorArray.Select(err => (string)err).ToArray();
                }
                else if (error.error != null)
                {
                    // This anonymous template fixes the shape {"error":{"code":"..."}}. Only code
                    // is filled, so {"error":{"code":"E1","msg":"x"}} gives ["E1"].
                    var errorToElements = new
                    {
                        error = new
                        {
                            code = ""
                        },
                    };
                    var errorElements = JsonConvert.DeserializeAnonymousType(errorContent, errorToElements);
                    if (errorElements != null)
                        errors = new[] { errorElements.error.code };
                }
            }
            // When neither "errors" nor "error" is present, errors stays null.
            return errors;
        }
    }
}
