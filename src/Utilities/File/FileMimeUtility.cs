using HeyRed.Mime;

namespace Utilities.File
{
    public static class FileMimeUtility
    {
        /// <summary>
        /// The MIME type for the file's extension, such as "image/png".
        /// </summary>
        public static string getMimeFromFile(string path)
        {
            return MimeTypesMap.GetMimeType(path);
        }
    }
}
