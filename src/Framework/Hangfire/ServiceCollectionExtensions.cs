/*
 * Registers Hangfire on in-memory storage, so jobs live only for the process lifetime, and adds a
 * client filter that skips duplicate enqueues.
 */
using Hangfire;
using Hangfire.Client;
using Hangfire.Common;

namespace GALREVAN.Framework.Hangfire;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection RegisterHangfireComponents(this IServiceCollection services, IConfiguration configuration) =>
        services.AddHangfire(x => x.UseInMemoryStorage()).AddHangfireServer();
}

public class DisableMultipleQueuedItemsFilter : JobFilterAttribute, IClientFilter
{
    /// <summary>
    /// Scans the job's queue, or default when none is set, for an enqueued job with the same method
    /// and element-wise equal arguments.
    /// </summary>
    public void OnCreating(CreatingContext context) =>
        context.Canceled = context.Storage.GetMonitoringApi().EnqueuedJobs(context.Job.Queue ?? "default", 0, int.MaxValue)
            .Any(x => x.Value.Job?.Method == context.Job.Method && x.Value.Job.Args.SequenceEqual(context.Job.Args));

    public void OnCreated(CreatedContext context) { }
}
