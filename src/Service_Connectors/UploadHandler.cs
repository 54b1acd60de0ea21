/*
 * Runs file uploads and download-link lookups through the file service on thread-pool threads. An
 * upload takes two steps: request an upload URL for the local file, then send the file to the
 * authorized URL while reporting progress through the callback. Only when the upload succeeds is a
 * file entity built from the file's name, its length and the returned url. A missing URL or a
 * failed upload gives null rather than an exception.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Exceptions.Interfaces;

namespace Service_Connectors
{
    public class UploadHandler
    {
        public UploadHandler(Services.Network.Entities.Files fileService)
        {
            this.FileService = fileService;
        }

        public Services.Network.Entities.Files FileService { get; set; }

        public Task<Models.Entities.File> uploadFile(string file, Action<int> progress)
        {
            return Task.Run<Models.Entities.File>(() =>
            {
                // Taken before the upload starts, so AddedAt records when the upload began and not
                // when it finished.
                DateTime addedAt = DateTime.Now;
                FileInfo info = new FileInfo(file);

                var url = this.FileService.requestUploadUrl(info, true);

                if(url == null)
                {
                    return null;
                }

                // authorizedUrl is where the bytes are sent; url, read below, is the address
                // stored on the new entity.
                var result = this.FileService.uploadObject((string)url.authorizedUrl, file, progress);

                if(result != null && result.Success)
                {
                    Models.Entities.File newFile = new Models.Entities.File(info.Name, info.Length, (string)url.url);
                    newFile.AddedAt = addedAt;

                    return newFile;
                }
                else
                {
                    return null;
                }
            });
        }

        public Task<string> downloadFile(string taskId, string attachmentId)
        {
            return Task.Run<string>(() =>
            {
                var url = this.FileService.downloadFile(taskId, attachmentId);

                if(url == null)
                {
                    return null;
                }

                // The url value is a JValue, so it is cast to its text; a missing url gives null.
                return (string)url.url;
            });
        }
    }
}
