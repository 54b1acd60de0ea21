using System;
using System.Linq;
using Models.Entities;
using Xunit;

namespace ValneTia.Tests
{
    public class ProjectAndGroupTests : IClassFixture<StandIn>
    {
        private readonly Wiring wiring;

        public ProjectAndGroupTests(StandIn standIn)
        {
            wiring = new Wiring(standIn);
            wiring.signIn();
        }

        private async System.Threading.Tasks.Task<Project> createProject()
        {
            var project = new Project { Id = Guid.NewGuid().ToString(), Name = "Garden" };
            // Creation is asserted here, so a failure in setup shows up apart from what the test
            // itself checks.
            Assert.True(await wiring.Handlers.Projects.createNewProject(project));
            return project;
        }

        [Fact]
        public async System.Threading.Tasks.Task createdProjectsAreListed()
        {
            var project = await createProject();

            var response = await wiring.Handlers.Projects.fetchProjects();

            // Single both finds the new project and checks that it is listed exactly once.
            var listed = response.Projects.Single(p => p._id == project.Id);
            Assert.Equal("Garden", listed.name);
            Assert.True(listed.CanCreateAttachment);
            Assert.True(response.CanCreateProject);
            // Sending the same project again, with the same Id, returns false.
            Assert.False(await wiring.Handlers.Projects.createNewProject(project));
        }

        [Fact]
        public async System.Threading.Tasks.Task groupsComeWithBreadcrumbsAndChildrenAfterParents()
        {
            var project = await createProject();
            var root = new Group { Id = "root-" + project.Id, Name = "Root", ProjectId = project.Id };
            var mid = new Group { Id = "mid-" + project.Id, Name = "Mid", ProjectId = project.Id, ParentId = root.Id };
            var leaf = new Group { Id = "leaf-" + project.Id, Name = "Leaf", ProjectId = project.Id, ParentId = mid.Id };
            var other = new Group { Id = "other-" + project.Id, Name = "Other", ProjectId = project.Id };
            // Groups are created in the order root, other, mid, leaf, so the listing order checked
            // below is not simply insertion order.
            foreach (var group in new[] { root, other, mid, leaf })
                Assert.True(await wiring.Handlers.Groups.createNewGroup(group));

            var groups = (await wiring.Handlers.Groups.fetchGroups(project.Id)).Groups;

            // Each child follows its parent directly, and the unrelated top-level group Other
            // comes last.
            Assert.Equal(new[] { "Root", "Mid", "Leaf", "Other" }, groups.Select(g => g.name));
            // A breadcrumb lists ancestor names joined by " > " and leaves out the group's own
            // name, so Leaf gets "Root > Mid" and top-level groups get an empty string.
            Assert.Equal(new[] { "", "Root", "Root > Mid", "" }, groups.Select(g => g.Breadcrumb));
        }

        [Fact]
        public async System.Threading.Tasks.Task aGroupNeedsAKnownParent()
        {
            var project = await createProject();

            // "missing" is the id of no group that was created.
            var orphan = new Group { Id = Guid.NewGuid().ToString(), Name = "Orphan", ProjectId = project.Id, ParentId = "missing" };

            Assert.False(await wiring.Handlers.Groups.createNewGroup(orphan));
        }

        [Fact]
        public async System.Threading.Tasks.Task aFailingAnswerRaisesAnAlert()
        {
            // An unknown project gives null, not an empty list.
            Assert.Null(await wiring.Handlers.Groups.fetchGroups("unknown-project"));
            // The server serves "/" to GET only, so a sign-in posted there is refused with 405.
            Assert.False(wiring.Authentication.thirdPartyLogin("/", StandIn.AccessToken).Success);

            // Across the two failing calls exactly one alert is recorded, and neither call
            // triggers a cleanup.
            Assert.Single(wiring.Alerts);
            Assert.Empty(wiring.Cleanups);
        }
    }
}
