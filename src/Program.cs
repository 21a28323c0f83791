/*
 * Wires the notification database, services and messaging HTTP client into a generic host, then
 * schedules a minutely send job for each application id argument before running.
 */
using Hangfire;
using Microsoft.EntityFrameworkCore;
using GALREVAN.NotificationMessaging.Business;
using GALREVAN.NotificationService.Business;
using GALREVAN.NotificationService.Entities;
using GALREVAN.UserDeviceMngService.Business;

var builder = Host.CreateApplicationBuilder(args);
builder.Services.AddDbContext<NotificationDbContext>(x => x.UseSqlite(builder.Configuration.GetConnectionString("Notification")))
    .AddScoped<INotificationService, NotificationService>()
    .AddScoped<IUserDeviceService, UserDeviceService>()
    .RegisterMessagingComponents(builder.Configuration)
    .AddHttpClient<IMessagingService, MessagingService>();
var host = builder.Build();
// Arguments not starting with -- must parse as Guids; the id doubles as job id, so repeating one
// updates that job.
foreach (var applicationId in args.Where(x => !x.StartsWith("--")).Select(Guid.Parse))
    host.Services.GetRequiredService<IRecurringJobManager>().AddOrUpdate<MessagingJobService>(applicationId.ToString(), x => x.SendAllMessages(applicationId), Cron.Minutely());
host.Run();
