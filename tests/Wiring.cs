using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Logging;
using Microsoft.Practices.Prism.Commands;
using Offline_Data.Data;
using Service_Connectors;
using Services.Network;
using Services.Network.Entities;
using ValneTia.Services;
using ValneTia.Services.Network;

namespace ValneTia.Tests
{
    /// <summary>
    /// The library's classes joined as the example joins them, against the stand-in, with a store of
    /// their own and a record of alerts and session cleanups.
    /// </summary>
    public class Wiring
    {
        public readonly List<string> Alerts = new List<string>();
        /// <summary>
        /// The isLogoutRequest argument of each cleanup call.
        /// </summary>
        public readonly List<bool> Cleanups = new List<bool>();
        public readonly ApplicationDatabaseManager Database;
        public readonly ApplicationDataService AppData;
        public readonly RequestQueue Queue;
        public readonly RequestBuilder Builder;
        public readonly Authentication Authentication;
        public readonly HandlerService Handlers;

        public Wiring(StandIn standIn)
        {
            // These are process-wide, so building a Wiring undoes any URL left changed by an
            // earlier test, such as the probe URL set by probeClosedPort.
            Environment.SetEnvironmentVariable("VALNETIA_API_URL", standIn.Url);
            Environment.SetEnvironmentVariable("VALNETIA_AUTH_URL", standIn.Url);
            Environment.SetEnvironmentVariable("VALNETIA_PROBE_URL", standIn.Url);

            // A new file for each Wiring means the offline tables start empty.
            Database = new ApplicationDatabaseManager(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
            AppData = new ApplicationDataService(Database);
            // Every error message the alerter opens is added to Alerts.
            var alerter = new Alerter { OpenError = new DelegateCommand<string>(Alerts.Add) };
            // The first argument of cleanup is ignored, and only the logout flag is recorded.
            var executor = new RequestExector(alerter) { cleanup = (_, isLogoutRequest) => Cleanups.Add(isLogoutRequest) };
            Queue = new RequestQueue(executor, Database);
            Builder = new RequestBuilder(AppData);
            Authentication = new Authentication(Queue, Builder);
            Handlers = new HandlerService
            {
                Authentication = new AuthenticationHandler(Authentication, AppData),
                Projects = new ProjectHandler(new Projects(Queue, Builder)),
                Groups = new GroupHandler(new Groups(Queue, Builder)),
                Tasks = new TaskHandler(new Tasks(Queue, Builder)),
                Uploads = new UploadHandler(new Files(Queue, Builder))
            };
        }

        public void signIn()
        {
            var result = Handlers.Authentication.doBasicLogin(StandIn.Email, StandIn.Password);
            Handlers.Authentication.handleSuccessfulAuthentication(result);
        }

        /// <summary>
        /// Points the network check at a 127.0.0.1 port that nothing listens on.
        /// </summary>
        public static void probeClosedPort()
        {
            // Port 0 asks the system for a free port. The port is read and the listener is stopped
            // at once, so nothing is listening there when the probe tries it.
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("VALNETIA_PROBE_URL", $"http://127.0.0.1:{port}/");
        }
    }
}
