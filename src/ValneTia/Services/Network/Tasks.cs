/*
 * Posts a new task to the /tasks path of the public API, flattening the task and its attachments
 * into an anonymous JSON object with enum values written as their names. The body also sets source
 * to "OUTLOOK" and notify to true. Because the service is PUBLIC_API, RequestBuilder produces a
 * PublicApiRequest and the path becomes "public/tasks".
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ValneTia.Services.Interface;
using Models.Entities;
using Models.Enums;
using Newtonsoft.Json;
using RestSharp;

namespace ValneTia.Services.Network {
    public class Tasks : API	{
        private const string TASKS = "/tasks";

        public Tasks(IRequestQueue queue, IRequestBuilder builder) : base(queue, builder) { }

        public bool createTask(Models.Entities.Task task)
        {
            // Notes and Attachments must be non-null, since they are read while building this
            // object, before the try block.
            dynamic data = new {
                task = new {
                     id=task.Id,
                     name = task.Name,
                     notes= task.Notes.Trim(),
                     importance= task.Importance.ToString(),
                     startAt = task.StartAt,
                     dueAt = task.DueAt,
                     attachments=task.Attachments.Select(a=>new { id = a.Id, addedAt = a.AddedAt, filename = a.Filename, filesize = a.FileSize, type = a.Type.ToString(), url = a.Url  }).ToList(),
                     projectId=task.ProjectId,
                     projectGroupId=task.GroupId,
                     size=task.Size.ToString()
                 },
                source = "OUTLOOK",
                notify = true
             };


            try {
                var body = JsonConvert.SerializeObject(data);
                IRestResponse response = post(TASKS, ServiceType.PUBLIC_API, body);
                // Only 204 No Content counts as created; any other status gives false, and any
                // exception during serialising or sending also gives false.
                return response.StatusCode == System.Net.HttpStatusCode.NoContent;
            } catch (Exception) {
                return false;
            }
        }
    }
}
