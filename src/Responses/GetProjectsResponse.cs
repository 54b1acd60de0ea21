/*
 * Holds a list of project items plus a project-creation flag, where each item turns its attachment
 * permission text into a boolean.
 */
using System.Collections.Generic;

namespace Responses
{
    public class GetProjectsResponse
    {
        public class ProjectItem
        {
            public string _id { get; set; }
            public string name { get; set; }
            public string attachmentsCreatePermissionValue { get; set; }

            public bool CanCreateAttachment
            {
                get
                {
                    // Case-sensitive exact match, so "yes", null or any other text gives false;
                    // calling Equals on the literal keeps null from throwing.
                    return "YES".Equals(attachmentsCreatePermissionValue);
                }
            }

            public override string ToString()
            {
                return name;
            }
        }

        public List<ProjectItem> Projects { get; set; }

        public bool CanCreateProject { get; set; }
    }
}
