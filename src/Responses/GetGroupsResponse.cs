/*
 * The groups of a project as deserialized; each GroupItem holds an id, name, style and parent id,
 * and ToString gives its name.
 */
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
            public string parentId;
            public string Breadcrumb { get; set; }

            public override string ToString()
            {
                return name;
            }
        }

        public List<GroupItem> Groups { get; set; }
    }
}
