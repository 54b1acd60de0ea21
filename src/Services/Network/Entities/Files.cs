/*
 * Asks the uploads endpoint for upload details for a local file, sends a file's bytes to a given
 * URL, and fetches the URL record for one task attachment. requestUploadUrl and downloadFile go
 * through the base class helpers, so they share the queue and builder passed to the constructor.
 * uploadObject works apart from them: it writes to any URL it is given with HttpWebRequest and
 * does not use the queue. requestUploadUrl returns null on any failure, and uploadObject returns
 * null when anything throws.
 */
using ValneTia.Services.Interface;
using Exceptions.Result;
using Models.Enums;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.IO;
using System.Net;
using Utilities.File;
using Exceptions.Interfaces;

namespace Services.Network.Entities
{
    public class Files : ValneTia.Services.Network.API
    {
        private const string UPLOADS = "/uploads";

        public Files(IRequestQueue queue, IRequestBuilder builder) : base(queue, builder)
        {
        }

        /// <summary>
        /// Sends the file's name, length, MIME type and public flag as JSON, and returns the parsed
        /// body only on 200. Any other status, or any exception, gives null; this includes a
        /// missing file, because reading Length on it throws.
        /// </summary>
        public dynamic requestUploadUrl(FileInfo fileIn, bool publicUrl = false)
        {
            try
            {
                var requestObject = new RequestUrl
                {
                    Filename = fileIn.Name,
                    Filesize = fileIn.Length,
                    ContentType = FileMimeUtility.getMimeFromFile(fileIn.FullName),
                    Public = publicUrl
                };

                // The names come from the JsonProperty attributes on RequestUrl, in declaration
                // order, for example
                // {"contentType":"...","filename":"a.txt","filesize":12,"public":false}.
                string json = JsonConvert.SerializeObject(requestObject);
                RestSharp.IRestResponse response = post(UPLOADS, ServiceType.ValneTia, json);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<dynamic>(response.Content);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns a Result whose Data is true only on 200, or null if opening, streaming or the
        /// response throws.
        /// </summary>
        public IResult<bool> uploadObject(string url, string filePath, Action<int> progress)
        {
            try
            {
                HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;
                webRequest.Method = "PUT";
                webRequest.ContentType = FileMimeUtility.getMimeFromFile(filePath);

                long fileSize = new FileInfo(filePath).Length;
                // The full length is declared before the request stream is opened, so the bytes
                // written below must add up to exactly the file's size.
                webRequest.ContentLength = fileSize;
                int totalSent = 0;
                using (Stream stream = webRequest.GetRequestStream())
                {
                    // The file is read in chunks of at most 8000 bytes, and progress is called
                    // once per chunk. A 16000-byte file gives two calls, 50 and 100. An empty file
                    // skips the loop, so progress is never called and the division below never
                    // runs.
                    byte[] buffer = new byte[8000];
                    using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        //stream through file wrting buffer to stream
                        int bytesRead = 0;
                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            totalSent += bytesRead;
                            stream.Write(buffer, 0, bytesRead);
                            
                            //call the progress action with the percent complete
                            // For example, 4000 of 16000 bytes sent is reported as 25; the cast
                            // truncates, so 100 is reached only at the last chunk.
                            double percent = (double)totalSent / fileSize * 100;
                            progress((int)percent);
                        }
                    }
                }

                // Error statuses such as 4xx or 5xx make GetResponse throw, and the catch turns
                // that into null. A success status other than 200, such as 201, gives Data false
                // with that status in Code.
                HttpWebResponse webResponse = webRequest.GetResponse() as HttpWebResponse;
                var result = new Result<bool>()
                {
                    Data = webResponse.StatusCode == System.Net.HttpStatusCode.OK
                };
                if (webResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    result.Code = webResponse.StatusCode;
                }
                // The response is closed here so its connection is released before the result is
                // returned.
                webResponse.Close();
                return result;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// This call has no try, so exceptions from get or from deserialization reach the caller; a
        /// non-200 status gives null.
        /// </summary>
        public dynamic downloadFile(string taskId,string attachmentId)
        {
            // Uses ServiceType.Default, unlike the uploads call, which uses ServiceType.ValneTia.
            RestSharp.IRestResponse response = get($"/tasks/{taskId}/attachments/{attachmentId}/url", ServiceType.Default);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<dynamic>(response.Content);
            }
            return null;
        }

        /// <summary>
        /// Request body for requestUploadUrl. The first three setters are internal, so only this
        /// assembly can fill them.
        /// </summary>
        public class RequestUrl
        {
            [JsonProperty(PropertyName = "contentType")]
            public string ContentType { get; internal set; }
            [JsonProperty(PropertyName = "filename")]
            public string Filename { get; internal set; }
            [JsonProperty(PropertyName = "filesize")]
            public long Filesize { get; internal set; }
            [JsonProperty(PropertyName = "public")]
            public bool Public { get; set; }
        }
    }
}
