using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using StubServer;
using Xunit;

// The network settings are process-wide environment variables, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValneTia.Tests
{
    /// <summary>
    /// The task-service stand-in, started in-process on a free 127.0.0.1 port.
    /// </summary>
    public class StandIn : IDisposable
    {
        public const string Email = "ann@example.com";
        public const string Password = "secret";
        public const string AccessToken = "ann-access-token";

        private readonly WebApplication server;

        public StandIn()
        {
            server = TaskService.create(new[] { "--urls", "http://127.0.0.1:0", "--user", $"{Email}:{Password}:{AccessToken}" });
            server.StartAsync().GetAwaiter().GetResult();
            Url = server.Urls.First() + "/";
        }

        public string Url { get; }

        public void Dispose()
        {
            server.StopAsync().GetAwaiter().GetResult();
        }
    }
}
