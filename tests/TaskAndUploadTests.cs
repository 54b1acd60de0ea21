using System;
using System.IO;
using System.Net.Http;
using Models.Entities;
using Xunit;

namespace ValneTia.Tests
{
    public class TaskAndUploadTests : IClassFixture<StandIn>
    {
        private readonly Wiring wiring;
        private readonly Project project = new Project { Id = Guid.NewGuid().ToString(), Name = "Office" };
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        /// <summary>
        /// Filled in the constructor with seeded random bytes, which makes the file large enough to
        /// be reported in several progress steps.
        /// </summary>
        private readonly byte[] content = new byte[20000];

        public TaskAndUploadTests(StandIn standIn)
        {
            wiring = new Wiring(standIn);
            wiring.signIn();
            // .Result blocks because a constructor cannot await.
            Assert.True(wiring.Handlers.Projects.createNewProject(project).Result);
            // Seed 1 gives the same content each run.
            new Random(1).NextBytes(content);
            System.IO.File.WriteAllBytes(path, content);
        }

        [Fact]
        public async System.Threading.Tasks.Task uploadReportsProgressAndGivesTheFile()
        {
            int lastPercent = 0;

            // The callback keeps only the latest percentage, so 100 means the reported progress
            // reached the end.
            var file = await wiring.Handlers.Uploads.uploadFile(path, percent => lastPercent = percent);

            Assert.Equal(100, lastPercent);
            Assert.Equal(Path.GetFileName(path), file.Filename);
            // The returned Url is fetched with a plain HttpClient, which sends no sign-in, and
            // must serve exactly the uploaded bytes.
            Assert.Equal(content, await new HttpClient().GetByteArrayAsync(file.Url));
        }

        private async System.Threading.Tasks.Task<Models.Entities.Task> createTaskWithAttachment()
        {
            var task = new Models.Entities.Task { Id = Guid.NewGuid().ToString(), Name = "Call back", ProjectId = project.Id };
            // The file is uploaded first, and the file it returns is attached before the task is
            // sent.
            task.Attachments.Add(await wiring.Handlers.Uploads.uploadFile(path, _ => { }));
            Assert.True(await wiring.Handlers.Tasks.createTask(task));
            return task;
        }

        [Fact]
        public async System.Threading.Tasks.Task aTaskIsCreatedWithItsAttachmentsAndNeedsAName()
        {
            await createTaskWithAttachment();

            // A task with no Name and no Id is refused.
            Assert.False(await wiring.Handlers.Tasks.createTask(new Models.Entities.Task { ProjectId = project.Id }));
        }

        [Fact]
        public async System.Threading.Tasks.Task theDownloadUrlServesTheAttachment()
        {
            var task = await createTaskWithAttachment();
            var file = task.Attachments[0];

            var url = await wiring.Handlers.Uploads.downloadFile(task.Id, file.Id);

            // The download URL is the same one the upload returned.
            Assert.Equal(file.Url, url);
            Assert.Equal(content, await new HttpClient().GetByteArrayAsync(url));
            // An unknown file id gives null.
            Assert.Null(await wiring.Handlers.Uploads.downloadFile(task.Id, "unknown"));
        }
    }
}
