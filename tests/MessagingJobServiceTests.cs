/*
 * Seeds a temporary SQLite database, runs one send pass with a handler that records request bodies
 * instead of sending them, then checks the bodies and the sent flags, exiting 0 on pass and 1 on
 * failure.
 */
#:project ../src/NotificationService.csproj
#:property PublishAot=false
#:sdk Microsoft.NET.Sdk.Web
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using GALREVAN.NotificationMessaging.Business;
using GALREVAN.NotificationService.Business;
using GALREVAN.NotificationService.Entities;
using GALREVAN.UserDeviceMngService.Business;

var configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();
// A fresh temporary file per run gives the context an empty database to build its schema in.
var context = new NotificationDbContext(new DbContextOptionsBuilder<NotificationDbContext>().UseSqlite($"Data Source={Path.GetTempFileName()}").Options);
Guid app = Guid.NewGuid(), first = Guid.NewGuid(), second = Guid.NewGuid();
// Owner is an object so the non-Guid owner "x" can be seeded beside Guid owners.
NotificationEntity Notification(object owner, string title) => new() { ApplicationId = app, OwnerId = owner.ToString(), Title = title };
UserDeviceEntity Device(Guid owner, string token) => new() { ApplicationId = app, OwnerId = owner, DeviceToken = token };
context.AddRange(Notification(first, "one"), Notification(first, "two"), Notification(second, "own title"), Notification(Guid.NewGuid(), "no device"), Notification("x", ""),
    Device(first, "token1"), Device(second, "token2"));
context.SaveChanges();

var handler = new RecordingHandler();
var userDevices = new UserDeviceService(context);
var job = new MessagingJobService(configuration, new NotificationService(context), userDevices,
    new MessagingService(new HttpClient(handler), configuration, userDevices), NullLogger<MessagingJobService>.Instance);
await job.SendAllMessages(app);

// Exactly two requests: token1's body must hold the quoted text with 2 for its two notifications,
// token2's its one title, and all five rows, even those without devices, must end up flagged sent.
var passed = handler.Bodies.Count == 2
    && handler.Bodies.Any(x => x.Contains("[\"token1\"]") && x.Contains("2 tin nh\\u1EAFn\","))
    && handler.Bodies.Any(x => x.Contains("[\"token2\"]") && x.Contains("own title"))
    && context.Notifications.All(x => x.IsSentToDevices);
Console.WriteLine(passed ? "1 passed, 0 failed" : "0 passed, 1 failed");
return passed ? 0 : 1;

class RecordingHandler : HttpMessageHandler
{
    public List<string> Bodies = [];

    /// <summary>
    /// Buffers each body and answers an empty 200 OK, so nothing goes over the network.
    /// </summary>
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        Bodies.Add(await request.Content!.ReadAsStringAsync());
        return new HttpResponseMessage();
    }
}
