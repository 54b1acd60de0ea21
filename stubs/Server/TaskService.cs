// Stand-in for the ValneTia task service: the API, sign-in and file storage that the library calls,
// as an ASP.NET Core minimal API on one address, all state in memory. It prints one line per
// request (method, path, status).
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 --user ann@example.com:secret[:ACCESSTOKEN]
// (--user may repeat; the access token is what third-party sign-in accepts for that user).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace StubServer
{
    public static class TaskService
    {
        public static void Main(string[] args)
        {
            create(args).Run();
        }

        public static WebApplication create(string[] args)
        {
            // email -> [email, password, access token]
            var users = new Dictionary<string, string[]>();
            var hostArgs = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--user" && i + 1 < args.Length)
                {
                    var user = args[++i].Split(':');
                    users[user[0]] = user;
                }
                else
                {
                    hostArgs.Add(args[i]);
                }
            }

            var builder = WebApplication.CreateBuilder(hostArgs.ToArray());
            builder.Logging.ClearProviders();
            var app = builder.Build();

            var plain = new JsonSerializerOptions();
            var sessions = new Dictionary<string, (string user, bool signedOut)>();
            var projects = new List<(string id, string name, string owner)>();
            var groups = new List<(string id, string name, string projectId, string parentId)>();
            var attachments = new Dictionary<string, Dictionary<string, string>>();
            var uploads = new Dictionary<string, (string filename, long filesize, string signature)>();
            var files = new Dictionary<string, byte[]>();

            IResult errors(string code) => Results.Json(new { errors = new[] { code } }, plain, statusCode: 400);

            IResult newSession(string user)
            {
                var token = Guid.NewGuid().ToString("N");
                sessions[token] = (user, false);
                return Results.Json(new { authToken = token }, plain);
            }

            // Null when the request carries the token of a session that is still signed in.
            IResult refused(HttpRequest request, out string user)
            {
                user = null;
                if (!sessions.TryGetValue(request.Headers["X-Auth-Token"].ToString(), out var session)) return Results.StatusCode(401);
                if (session.signedOut) return errors("NOT_AUTHORIZED");
                user = session.user;
                return null;
            }

            // One request at a time, so the state needs no other lock.
            var gate = new SemaphoreSlim(1);
            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try { await next(); }
                finally { gate.Release(); }
                Console.WriteLine($"{context.Request.Method} {context.Request.Path} {context.Response.StatusCode}");
            });

            app.MapGet("/", () => Results.Ok());

            app.MapPost("/login", (JsonObject body) =>
            {
                var email = (string)body["email"];
                var password = (string)body["password"];
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                    return Results.Json(new { error = new { code = "MISSING_FIELDS" } }, plain, statusCode: 400);
                if (!users.TryGetValue(email, out var user) || user[1] != password) return errors("INVALID_CREDENTIALS");
                return newSession(email);
            });

            app.MapPost("/login/{provider}", (string provider, JsonObject body) =>
            {
                var accessToken = (string)body["access_token"];
                var user = users.Values.FirstOrDefault(u => u.Length > 2 && !string.IsNullOrEmpty(accessToken) && u[2] == accessToken);
                return user == null ? errors("INVALID_ACCESS_TOKEN") : newSession(user[0]);
            });

            app.MapPost("/auth-tokens", (HttpRequest request) =>
                refused(request, out _) ?? Results.Json(new { authToken = Guid.NewGuid().ToString("N") }, plain));

            app.MapPost("/logout", (HttpRequest request) =>
            {
                var refusal = refused(request, out var user);
                if (refusal != null) return refusal;
                var token = request.Headers["X-Auth-Token"].ToString();
                sessions[token] = (user, true);
                return Results.NoContent();
            });

            // Sync is served on the sign-in path and on the versioned API path.
            foreach (var syncPath in new[] { "/sync", "/v2/sync" })
                app.MapPost(syncPath, (HttpRequest request, JsonObject body) =>
                {
                    var refusal = refused(request, out _);
                    if (refusal != null) return refusal;
                    var ids = body["Messages"]?.AsArray().Select(m => (string)m["Id"]) ?? Enumerable.Empty<string>();
                    Console.WriteLine("sync messages: " + string.Join(", ", ids));
                    return Results.Ok();
                });

            app.MapGet("/v2/projects", (HttpRequest request) =>
            {
                var refusal = refused(request, out var user);
                if (refusal != null) return refusal;
                var own = projects.Where(p => p.owner == user)
                    .Select(p => new { _id = p.id, name = p.name, attachmentsCreatePermissionValue = "YES" });
                return Results.Json(new { Projects = own, CanCreateProject = true }, plain);
            });

            app.MapPost("/v2/projects", (HttpRequest request, JsonObject body) =>
            {
                var refusal = refused(request, out var user);
                if (refusal != null) return refusal;
                var id = (string)body["id"] ?? Guid.NewGuid().ToString();
                var name = (string)body["name"];
                if (string.IsNullOrEmpty(name)) return errors("NAME_REQUIRED");
                if (projects.Any(p => p.id == id)) return errors("ID_TAKEN");
                projects.Add((id, name, user));
                return Results.Ok();
            });

            app.MapGet("/v2/projects/{projectId}/groups", (HttpRequest request, string projectId) =>
            {
                var refusal = refused(request, out _);
                if (refusal != null) return refusal;
                if (!projects.Any(p => p.id == projectId)) return Results.NotFound();
                var items = groups.Where(g => g.projectId == projectId)
                    .Select(g => new { _id = g.id, name = g.name, style = (string)null, parentId = g.parentId });
                return Results.Json(new { Groups = items }, plain);
            });

            app.MapPost("/v2/groups", (HttpRequest request, JsonObject body) =>
            {
                var refusal = refused(request, out _);
                if (refusal != null) return refusal;
                var name = (string)body["name"];
                var projectId = (string)body["projectId"];
                var parentId = (string)body["parentId"];
                if (string.IsNullOrEmpty(name)) return errors("NAME_REQUIRED");
                if (!projects.Any(p => p.id == projectId)) return errors("PROJECT_NOT_FOUND");
                if (parentId != null && !groups.Any(g => g.id == parentId && g.projectId == projectId)) return errors("PARENT_NOT_FOUND");
                groups.Add(((string)body["id"] ?? Guid.NewGuid().ToString(), name, projectId, parentId));
                return Results.Ok();
            });

            app.MapPost("/public/tasks", (HttpRequest request, JsonObject body) =>
            {
                var refusal = refused(request, out _);
                if (refusal != null) return refusal;
                var task = body["task"];
                var projectId = (string)task?["projectId"];
                var groupId = (string)task?["projectGroupId"];
                if (string.IsNullOrEmpty((string)task?["name"])) return errors("NAME_REQUIRED");
                if (!projects.Any(p => p.id == projectId)) return errors("PROJECT_NOT_FOUND");
                if (groupId != null && !groups.Any(g => g.id == groupId && g.projectId == projectId)) return errors("GROUP_NOT_FOUND");
                var taskId = (string)task["id"] ?? Guid.NewGuid().ToString();
                attachments[taskId] = (task["attachments"]?.AsArray() ?? new JsonArray())
                    .ToDictionary(a => (string)a["id"], a => (string)a["url"]);
                return Results.NoContent();
            });

            app.MapPost("/v2/uploads", (HttpRequest request, JsonObject body) =>
            {
                var refusal = refused(request, out _);
                if (refusal != null) return refusal;
                var filename = (string)body["filename"];
                if (string.IsNullOrEmpty(filename)) return errors("FILENAME_REQUIRED");
                var id = Guid.NewGuid().ToString("N");
                var signature = Guid.NewGuid().ToString("N");
                uploads[id] = (filename, (long)body["filesize"], signature);
                var baseUrl = $"{request.Scheme}://{request.Host}";
                return Results.Json(new
                {
                    url = $"{baseUrl}/files/{id}/{Uri.EscapeDataString(filename)}",
                    authorizedUrl = $"{baseUrl}/files/{id}?signature={signature}"
                }, plain);
            });

            app.MapPut("/files/{id}", async (HttpRequest request, string id, string signature) =>
            {
                if (!uploads.TryGetValue(id, out var upload) || upload.signature != signature) return Results.StatusCode(403);
                var content = new MemoryStream();
                await request.Body.CopyToAsync(content);
                if (content.Length != upload.filesize) return Results.BadRequest();
                files[id] = content.ToArray();
                return Results.Ok();
            });

            app.MapGet("/files/{id}/{filename}", (string id, string filename) =>
                files.TryGetValue(id, out var content) && uploads[id].filename == filename
                    ? Results.Bytes(content)
                    : Results.NotFound());

            app.MapGet("/v2/tasks/{taskId}/attachments/{attachmentId}/url", (HttpRequest request, string taskId, string attachmentId) =>
            {
                var refusal = refused(request, out _);
                if (refusal != null) return refusal;
                if (attachments.TryGetValue(taskId, out var urls) && urls.TryGetValue(attachmentId, out var url))
                    return Results.Json(new { url }, plain);
                return Results.NotFound();
            });

            return app;
        }
    }
}
