/*
 * Reads a project's groups and creates groups through the base class get and post helpers on the
 * ValneTia service. Both methods catch every exception: fetchGroups then returns null, and
 * createGroup returns false. Each also treats any status other than 200 as failure.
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
    public class Groups : API
    {
        private const string GROUPS = "/groups";

        public Groups(IRequestQueue queue, IRequestBuilder builder) : base(queue, builder) { }

        public Responses.GetGroupsResponse fetchGroups(string projectId)
        {
            try
            {
                // The project id is placed into the path, so "p1" gives /projects/p1/groups.
                IRestResponse response = get(String.Format("/projects/{0}/groups", projectId));
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<Responses.GetGroupsResponse>(response.Content);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public bool createGroup(Group groupIn)
        {
            // The body sends id, name, projectId and parentId as given; null values are written as
            // JSON null.
            var requestObject = new
            {
                id = groupIn.Id,
                name = groupIn.Name,
                projectId = groupIn.ProjectId,
                parentId = groupIn.ParentId
            };

            try
            {
                string json = JsonConvert.SerializeObject(requestObject);
                IRestResponse response = post(GROUPS, ServiceType.ValneTia, json);
                // Only 200 counts as created; another success status such as 201 returns false.
                return response.StatusCode == HttpStatusCode.OK;
            }
            catch (Exception)
            {

            }
            return false;
        }

    }
}
