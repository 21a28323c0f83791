/*
 * Sends push notifications over HTTP. The user overload looks up the user's device tokens, and the
 * single-token overload wraps its token in a collection. Both end in the collection overload,
 * which posts one JSON request with all tokens to the configured URL, authorized with the
 * configured server key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.UserDeviceMngService.Business;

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

public class MessagingService(HttpClient httpClient, IConfiguration configuration, IUserDeviceService userDeviceService) : IMessagingService
{
    /// <summary>
    /// A user with no registered devices yields an empty token sequence, so no request is sent.
    /// </summary>
    public async Task SendMessageToUser(Guid applicationId, Guid userId, string title, string content) =>
        await SendMessageToDevice(applicationId, (await userDeviceService.ListByOwnerAsync(applicationId, userId)).Select(x => x.DeviceToken), title, content);

    public Task SendMessageToDevice(Guid applicationId, string deviceToken, string title, string content) =>
        SendMessageToDevice(applicationId, [deviceToken], title, content);

    public async Task SendMessageToDevice(Guid applicationId, IEnumerable<string> deviceTokens, string title, string content)
    {
        // An empty token list returns early instead of posting a request with no recipients.
        if (!deviceTokens.Any())
            return;
        var request = new HttpRequestMessage(HttpMethod.Post, configuration["Fcm:Url"])
        {
            Content = JsonContent.Create(new { registration_ids = deviceTokens, notification = new { title, body = content } })
        };
        request.Headers.TryAddWithoutValidation("Authorization", "key=" + configuration["Fcm:ServerKey"]);
        (await httpClient.SendAsync(request)).EnsureSuccessStatusCode();
    }
}
