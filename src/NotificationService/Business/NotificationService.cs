using GALREVAN.Framework.Common;
using GALREVAN.NotificationService.Entities;
using GALREVAN.NotificationService.Models;

namespace GALREVAN.NotificationService.Business;

public interface INotificationService
{
    Task<Pagination<NotificationEntity>> GetAllSync(Guid applicationId, NotificationQueryModel queryModel);
    Task SaveAsync(Guid applicationId, IEnumerable<NotificationEntity> notifications);
}
