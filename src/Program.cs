using GALREVAN.NotificationService.Business;

var builder = Host.CreateApplicationBuilder(args);
builder.Services.RegisterMessagingComponents(builder.Configuration);
var host = builder.Build();
host.Run();
