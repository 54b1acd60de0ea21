// The one short example: wires the library's classes as a caller does and runs the jobs against the
// task service that VALNETIA_API_URL, VALNETIA_AUTH_URL and VALNETIA_PROBE_URL point at.
// Usage: dotnet run --project example -- EMAIL PASSWORD FILE
using System;
using System.IO;
using Logging;
using Microsoft.Practices.Prism.Commands;
using Models.Entities;
using Offline_Data.Data;
using Service_Connectors;
using Services.Network;
using Services.Network.Entities;
using ValneTia.Services;
using ValneTia.Services.Network;

// The path is fixed, so a later run reopens the same store and can print the sign-in time an
// earlier run saved.
var database = new ApplicationDatabaseManager(Path.Combine(Path.GetTempPath(), "valnetia-example.db"));
var appData = new ApplicationDataService(database);
// The alerter runs OpenError with the message, so here alerts go to the console instead of a view.
var alerter = new Alerter { OpenError = new DelegateCommand<string>(message => Console.WriteLine("alert: " + message)) };
// Prints each session cleanup the executor reports, with its logout flag.
var executor = new RequestExector(alerter) { cleanup = (_, logout) => Console.WriteLine("session cleanup, logout request: " + logout) };
// All API classes share this one queue and one builder, and the builder is given appData, so they
// all work from the same application data.
var queue = new RequestQueue(executor, database);
var builder = new RequestBuilder(appData);
var handlers = new HandlerService
{
    Authentication = new AuthenticationHandler(new Authentication(queue, builder), appData),
    Projects = new ProjectHandler(new Projects(queue, builder)),
    Groups = new GroupHandler(new Groups(queue, builder)),
    Tasks = new TaskHandler(new Tasks(queue, builder)),
    Uploads = new UploadHandler(new Files(queue, builder))
};

// The loaded record is not current until it is assigned to Application.
appData.Application = appData.loadApplicationData();
Console.WriteLine("last sign-in: " + appData.Application.LastAuthenticationTime);

// Sign-in gives a result instead of throwing: a wrong password gives the server's error codes, and
// an unreachable server gives OFFLINE.
var login = handlers.Authentication.doBasicLogin(args[0], args[1]);
if (!login.Success)
{
    // Errors can be null, for example when the server answers with an HTML error page, hence the
    // empty-array fallback.
    Console.WriteLine("sign-in failed: " + string.Join(", ", login.Failure.Errors ?? new string[0]));
    return;
}
// The token must be saved before the calls below, since without a session the service refuses
// them.
handlers.Authentication.handleSuccessfulAuthentication(login);
Console.WriteLine("signed in, session saved");

// Ids are made on the client and sent with the entity, so the group and task can refer to the
// project at once.
var project = new Project { Id = Guid.NewGuid().ToString(), Name = "Example project" };
Console.WriteLine("project created: " + await handlers.Projects.createNewProject(project));
var group = new Group { Id = Guid.NewGuid().ToString(), Name = "Example group", ProjectId = project.Id };
Console.WriteLine("group created: " + await handlers.Groups.createNewGroup(group));

foreach (var item in (await handlers.Projects.fetchProjects()).Projects)
    Console.WriteLine("project: " + item.name);
foreach (var item in (await handlers.Groups.fetchGroups(project.Id)).Groups)
    Console.WriteLine($"group: {item.name}, breadcrumb: '{item.Breadcrumb}'");

// The callback gets the progress as a percentage; a null result means the upload failed, and no
// task is created then.
var file = await handlers.Uploads.uploadFile(args[2], percent => Console.WriteLine($"uploaded {percent}%"));
if (file == null)
{
    Console.WriteLine("upload failed");
    return;
}
Console.WriteLine("uploaded to " + file.Url);

var task = new Models.Entities.Task { Id = Guid.NewGuid().ToString(), Name = "Example task", ProjectId = project.Id, GroupId = group.Id };
// createTask sends the attachments with the task, which lets the download URL be found by task id
// and file id.
task.Attachments.Add(file);
Console.WriteLine("task created: " + await handlers.Tasks.createTask(task));
Console.WriteLine("download URL: " + await handlers.Uploads.downloadFile(task.Id, file.Id));

// Ends the session on the server; calls made after it are refused.
handlers.Authentication.signOut();
Console.WriteLine("signed out");
