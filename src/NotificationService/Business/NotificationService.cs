/*
 * Loads one application's notifications as a counted, paged list and saves changed notifications,
 * both through the injected database context.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.Common;
using GALREVAN.NotificationService.Entities;
using GALREVAN.NotificationService.Models;

namespace GALREVAN.NotificationService.Business;

public interface INotificationService
{
    Task<Pagination<NotificationEntity>> GetAllAsync(Guid applicationId, NotificationQueryModel queryModel);
    Task SaveAsync(Guid applicationId, IEnumerable<NotificationEntity> notifications);
}

public class NotificationService(NotificationDbContext context) : INotificationService
{
    public async Task<Pagination<NotificationEntity>> GetAllAsync(Guid applicationId, NotificationQueryModel queryModel)
    {
        // Both flags must match exactly, so one call never mixes read and unread notifications.
        var query = context.Notifications.Where(x => x.ApplicationId == applicationId && x.IsRead == queryModel.IsRead && x.IsSentToDevices == queryModel.IsSentToDevices);
        // Pages count from 1, so page 3 of size 10 skips 20 rows; TotalRecords counts all filtered
        // rows before paging.
        return new Pagination<NotificationEntity>
        {
            TotalRecords = await query.CountAsync(),
            Content = await query.OrderBy(x => x.Id).Skip((queryModel.CurrentPage - 1) * queryModel.PageSize).Take(queryModel.PageSize).ToListAsync()
        };
    }

    public Task SaveAsync(Guid applicationId, IEnumerable<NotificationEntity> notifications)
    {
        // Attaches every passed entity for writing; nothing reaches the database until
        // SaveChangesAsync.
        context.UpdateRange(notifications);
        return context.SaveChangesAsync();
    }
}
