/*
 * Fetches a project's groups on a thread-pool thread and gives each group a breadcrumb built from
 * its ancestors' names. It then reorders the list so that each child comes right after its parent.
 * A null response from the service is returned as null, and neither step runs.
 */
using Models.Entities;
using Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace ValneTia.Services
{
    public class GroupHandler
    {
        Network.Groups groupService;

        public GroupHandler()
        {

        }

        public GroupHandler(Network.Groups groupService)
        {
            this.groupService = groupService;
        }

        public Task<GetGroupsResponse> fetchGroups(string projectId)
        {
            return Task.Run<GetGroupsResponse>(() =>
            {
                GetGroupsResponse toReturn = groupService.fetchGroups(projectId);

                if(toReturn == null)
                {
                    return null;
                }

                makeBreadcrumbs(toReturn);

                toReturn.Groups = buildOrderedList(toReturn.Groups);


                return toReturn;
            });
        }

        /// <summary>
        /// Root groups keep their order, and each child is inserted directly after its parent, so
        /// later siblings end up before earlier ones. With roots A and B and children C then D
        /// under A, the list becomes A,C,B and then A,D,C,B. If a child's parent is not in the list
        /// yet, IndexOf gives -1 and the child goes to index 0.
        /// </summary>
        private List<GetGroupsResponse.GroupItem> buildOrderedList(List<GetGroupsResponse.GroupItem> groups)
        {
            List<GetGroupsResponse.GroupItem> orderedList = groups.Where(g => g.parentId == null).ToList();

            foreach (GetGroupsResponse.GroupItem childGroup in groups.Where(g => g.parentId != null))
            {
                orderedList.Insert(orderedList.IndexOf(orderedList.FirstOrDefault(li => li._id == childGroup.parentId)) + 1, childGroup);
            }

            return orderedList;
        }

        /// <summary>
        /// Follows parentId links up to a root and puts each ancestor's name in front. For C under
        /// B under A, C gets "A &gt; B", and a root group gets an empty string.
        /// </summary>
        private void makeBreadcrumbs(GetGroupsResponse groupResponse)
        {
            foreach (var group in groupResponse.Groups)
            {
                string parentHierarchy = string.Empty;
                var currentGroup = group;

                while(currentGroup.parentId != null)
                {
                    var parent = groupResponse.Groups.FirstOrDefault(g => g._id == currentGroup.parentId);

                    if (string.IsNullOrEmpty(parentHierarchy))
                    {
                        parentHierarchy = parent.name;
                    }
                    else
                    {
                        // "{1} > {0}" puts the newly found ancestor before the names collected so
                        // far.
                        parentHierarchy = string.Format("{1} > {0}", parentHierarchy, parent.name);
                    }

                    currentGroup = parent;
                }

                group.Breadcrumb = parentHierarchy;
            }
        }

        public Task<bool> createNewGroup(Group groupIn)
        {
            return Task.Run(() =>
            {
                return this.groupService.createGroup(groupIn);
            });
        }
    }
}
