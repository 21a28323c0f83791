/*
 * Adds the Hangfire components built from configuration and registers MessagingJobService as a
 * scoped IMessagingJobService, returning the collection so calls can be chained.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Framework.Hangfire;

namespace GALREVAN.NotificationService.Business;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection RegisterMessagingComponents(this IServiceCollection services, IConfiguration configuration)
    {
        services.RegisterHangfireComponents(configuration);
        services.AddScoped<GALREVAN.NotificationMessaging.Business.IMessagingJobService,GALREVAN.NotificationMessaging.Business.MessagingJobService>();


        return services;
    }
}
