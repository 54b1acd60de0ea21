/*
 * Wraps the network task service so that creating a task runs on a thread-pool thread and
 * completes with the service's bool result.
 */
using System.Threading.Tasks;

namespace Service_Connectors
{
    public class TaskHandler
    {
        ValneTia.Services.Network.Tasks taskService;

        public TaskHandler(ValneTia.Services.Network.Tasks taskService)
        {
            this.taskService = taskService;
        }

        /// <summary>
        /// Models.Entities.Task is written in full because Task here means
        /// System.Threading.Tasks.Task.
        /// </summary>
        public Task<bool> createTask(Models.Entities.Task task)
        {
            return Task.Run(() =>
            {
                return this.taskService.createTask(task);
            });
        }
    }
}
