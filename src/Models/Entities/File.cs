using System;
using Models.Enums;

namespace Models.Entities
{
    /// <summary>
    /// An attachment of a task: an uploaded file reached at Url.
    /// </summary>
    public class File
    {
        public File(string filename, long fileSize, string url)
        {
            Id = Guid.NewGuid().ToString();
            Filename = filename;
            FileSize = fileSize;
            Url = url;
        }

        public string Id { get; set; }
        public DateTime AddedAt { get; set; }
        public string Filename { get; set; }
        public long FileSize { get; set; }
        public AttachmentType Type { get; set; }
        public string Url { get; set; }
    }
}
