/*
 * Holds one settable handler each for projects, groups, tasks, authentication and uploads; the
 * constructor assigns none, so callers set them before use.
 */
namespace Service_Connectors
{
    public class HandlerService
    {
        public ValneTia.Services.ProjectHandler Projects { get; set; }
        public ValneTia.Services.GroupHandler Groups { get; set; }
        public TaskHandler Tasks { get; set; }
        public ValneTia.Services.AuthenticationHandler Authentication{get; set;}
        public UploadHandler Uploads {get;set;}

        public HandlerService()
        {

        }
    }
}
