/*
 * Runs project creation and project fetching through the network project service on thread-pool
 * threads. The returned tasks complete with the service's bool result or response, unchanged.
 */
using Models.Entities;
using Responses;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace ValneTia.Services
{
    public class ProjectHandler
    {
        Network.Projects projectService;

        public ProjectHandler(Network.Projects projectService)
        {
            this.projectService = projectService;
        }

        public Task<bool> createNewProject(Project projectIn)
        {
            return Task.Run(() =>
            {
                return this.projectService.createProject(projectIn);
            });
        }

        public Task<GetProjectsResponse> fetchProjects()
        {
            return Task.Run<GetProjectsResponse>(() =>
            {
                return projectService.fetch();
            });
        }
    }
}
