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
