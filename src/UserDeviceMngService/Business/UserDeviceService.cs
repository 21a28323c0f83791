/*
 * Defines the stored device token record and looks up every device registered to one owner in one
 * application.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.NotificationService.Entities;

namespace GALREVAN.UserDeviceMngService.Business;

public class UserDeviceEntity
{
    public Guid Id { get; set; }
    public Guid ApplicationId { get; set; }
    public Guid OwnerId { get; set; }
    public string DeviceToken { get; set; }
}

public interface IUserDeviceService
{
    Task<List<UserDeviceEntity>> ListByOwnerAsync(Guid applicationId, Guid ownerId);
}

public class UserDeviceService(NotificationDbContext context) : IUserDeviceService
{
    /// <summary>
    /// Both ids must match; an owner with no devices gets an empty list, in no set order.
    /// </summary>
    public Task<List<UserDeviceEntity>> ListByOwnerAsync(Guid applicationId, Guid ownerId) =>
        context.UserDevices.Where(x => x.ApplicationId == applicationId && x.OwnerId == ownerId).ToListAsync();
}
