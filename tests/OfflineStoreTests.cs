/*
 * Checks that the offline store keeps the application record and the per-token user data across
 * new service instances on the same database file.
 */
using System;
using System.IO;
using Offline_Data.Data;
using Offline_Data.Preferences.User;
using Xunit;

namespace ValneTia.Tests
{
    public class OfflineStoreTests
    {
        /// <summary>
        /// Each test gets its own database file under the temp folder, so every test starts from an
        /// empty store.
        /// </summary>
        private readonly string databasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        [Fact]
        public void sessionSettingsSurviveARestart()
        {
            var authenticationTime = new DateTime(2026, 12, 13, 10, 30, 0);
            // A new service already has an Application record to fill, before any load.
            var service = new ApplicationDataService(new ApplicationDatabaseManager(databasePath));
            service.Application.LastAuthenticationToken = "token-1";
            service.Application.LastAuthenticationTime = authenticationTime;
            service.Application.LastProjectId = "project-1";
            service.Application.AutoLayout = true;
            service.saveApplicationData();

            var restarted = new ApplicationDataService(new ApplicationDatabaseManager(databasePath));
            // A new manager and service on the same file stand for a restart; Application is set
            // from the loaded record before it is read.
            restarted.Application = restarted.loadApplicationData();
            var loaded = restarted.Application;

            Assert.Equal("token-1", loaded.LastAuthenticationToken);
            Assert.Equal(authenticationTime, loaded.LastAuthenticationTime);
            Assert.Equal("project-1", loaded.LastProjectId);
            Assert.True(loaded.AutoLayout);
            // The record has the fixed id ValneTia and a client id that parses as a Guid.
            Assert.Equal("ValneTia", loaded.Id);
            Assert.True(Guid.TryParse(loaded.ClientId, out _));
        }

        [Fact]
        public void userDataIsKeptPerToken()
        {
            var manager = new ApplicationDatabaseManager(databasePath);
            var service = new UserDataService(manager);
            service.saveUserData(new UserData { AuthenticationToken = "ann-token", ChannelId = "ann" });
            service.saveUserData(new UserData { AuthenticationToken = "bob-token", ChannelId = "bob" });

            Assert.Equal("ann", service.loadUserData("ann-token").ChannelId);
            Assert.Equal("bob", service.loadUserData("bob-token").ChannelId);
            Assert.Null(service.loadUserData("unknown"));

            service.User = service.loadUserData("ann-token");
            // After clean and save, the test expects User's token to be null, still two stored
            // rows, and ann's row unchanged.
            service.clean();
            service.saveUserData();

            Assert.Null(service.User.AuthenticationToken);
            Assert.Equal(2, manager.getOfflineData().countRecords("UserData"));
            Assert.Equal("ann", service.loadUserData("ann-token").ChannelId);
        }
    }
}
