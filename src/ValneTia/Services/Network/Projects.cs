/*
 * Lists projects and creates a project through the base class get and post helpers on the ValneTia
 * service. fetch returns the parsed list on 200 and null otherwise. createProject reports whether
 * the post returned 200, and returns false on any exception.
 */
using ValneTia.Services.Interface;
using Models.Entities;
using Models.Enums;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Net;

namespace ValneTia.Services.Network
{
    public class Projects : API
    {
        private const string PROJECT = "/projects";

        public Projects(IRequestQueue queue, IRequestBuilder builder) : base(queue, builder)
        {

        }

        public Responses.GetProjectsResponse fetch()
        {
            // get runs outside the try, so exceptions from the queue reach the caller. Only the
            // status check and deserialization are guarded.
            IRestResponse response = get(PROJECT);
            try
            {
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<Responses.GetProjectsResponse>(response.Content);
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        public bool createProject(Project projectIn)
        {
            // Only id and name are taken from the Project for the request body.
            var requestObject = new
            {
                id = projectIn.Id,
                name = projectIn.Name
            };

            try
            {
                string json = JsonConvert.SerializeObject(requestObject);
                IRestResponse response = post(PROJECT, ServiceType.ValneTia, json);
                // As in Groups, a success status other than 200 returns false.
                return response.StatusCode == HttpStatusCode.OK;
            }
            catch (Exception)
            {

            }
            return false;
        }

        private void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs errorArgs)
        {
            var currentError = errorArgs.ErrorContext.Error.Message;
            errorArgs.ErrorContext.Handled = true;
        }
    }
}
