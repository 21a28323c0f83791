using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.NotificationMessaging.Business;

public class DeviceMessagingRequestModel
{
    public string DeviceId { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
}
public class UserMessagingRequestModel
{
    public Guid UserId { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
}
public interface IMessagingService
{
    Task SendMessageToUser(Guid applicationId, Guid userId, string title, string content);
    Task SendMessageToDevice(Guid applicationId, string deviceToken, string title, string content);
    Task SendMessageToDevice(Guid applicationId, IEnumerable<string> deviceTokens, string title, string content);

}
