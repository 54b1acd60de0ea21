using System.Collections.Generic;

namespace Responses
{
    public class GetGroupsResponse
    {
        public class GroupItem
        {
            public string _id { get; set; }
            public string name { get; set; }
            public string style { get; set; }
            /// <summary>
            /// A public field, not a property, unlike the other members.
            /// </summary>
            public string parentId;
            public string Breadcrumb { get; set; }

            /// <summary>
            /// Returns the name so list and combo box controls display the folder name; null when
            /// no name was set.
            /// </summary>
            public override string ToString()
            {
                return name;
            }
        }

        public List<GroupItem> Groups { get; set; }
    }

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
                    // Case-sensitive ordinal match: only the exact value "YES" grants permission,
                    // so "yes", "Yes" or a null value all yield false.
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
