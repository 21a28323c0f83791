/*
 * Sends push messages for one application's pending notifications in a single batch. It reads the
 * batch size from configuration, fetches the first page of notifications queried with IsRead and
 * IsSentToDevices false, and groups them by owner. Each owner whose id parses as a GUID gets one
 * message through the messaging service, and that owner's notifications are then flagged as sent
 * and saved. Owners whose id is not a GUID have their notifications flagged and saved without any
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Hangfire;
using GALREVAN.NotificationService.Business;
using GALREVAN.NotificationService.Entities;
using GALREVAN.NotificationService.Models;
using GALREVAN.UserDeviceMngService.Business;

namespace GALREVAN.NotificationMessaging.Business;

public interface IMessagingJobService
{
    Task SendAllMessages(Guid applicationId);
}

public class MessagingJobService : IMessagingJobService
{
    private readonly IConfiguration _configuration;
    private readonly GALREVAN.NotificationService.Business.INotificationService _notificationService;
    private readonly IUserDeviceService _userDeviceService;
    private readonly IMessagingService _messagingService;
    private readonly ILogger<MessagingJobService> _logger;

    public MessagingJobService(IConfiguration configuration,
        GALREVAN.NotificationService.Business.INotificationService notificationService,
        IUserDeviceService userDeviceService,
        IMessagingService messagingService,
        ILogger<MessagingJobService> logger)
    {
        _configuration = configuration;
        _notificationService = notificationService;
        _userDeviceService = userDeviceService;
        _messagingService = messagingService;
        _logger = logger;
    }
    [DisableMultipleQueuedItemsFilter]
    public virtual async Task SendAllMessages(Guid applicationId)
    {
        _logger.LogInformation($"Trigger sending message for app {applicationId}.");

        // int.Parse throws if the setting is missing or not numeric. Only page 1 is read, so one
        // call handles at most batchSize notifications.
        int batchSize = int.Parse(_configuration["SendMessagingJobBatchSize"]);
        //chi lay msg chua gui den thiet bi, va chi gui cac tin nhom 
        var queryModel = new NotificationQueryModel()
        {
            PageSize = batchSize,
            CurrentPage = 1,
            IsRead = false,
            IsSentToDevices = false
        };

        Pagination<NotificationEntity> notificationPagin = await _notificationService.GetAllAsync(applicationId, queryModel);

        // TotalRecords counts every match, so zero means nothing to send and the method returns
        // before any lookup or save.
        if (notificationPagin.TotalRecords == 0)
            return;

        IEnumerable<NotificationEntity> notifications = notificationPagin.Content;

        // Distinct owners mean each user gets at most one message per call, however many
        // notifications they have.
        IEnumerable<string> userIds = notifications.Select(x => x.OwnerId).Distinct();
        foreach (string userId in userIds)
        {
            // An owner id that is not a GUID cannot be sent to, so the else branch only flags
            // those notifications as sent and saves them.
            bool ableToSend = Guid.TryParse(userId, out Guid ownerId);
            if (ableToSend)
            {
                //Lay danh sach device cua user
                var registeredDevices =
                    await _userDeviceService.ListByOwnerAsync(applicationId, ownerId);

                // This is a deferred filter over the page, so each Count() and First() runs it
                // again. For example, three matches give the title and body "Bạn có 3 tin nhắn".
                var userNotifications = notifications.Where(x => x.OwnerId == userId);
                if(userNotifications.Count()>=2)
                {
                    await _messagingService.SendMessageToUser(applicationId, ownerId, $"Bạn có {userNotifications.Count()} tin nhắn",
                            $"Bạn có {userNotifications.Count()} tin nhắn.");
                }
                else
                {
                    // There is always at least one match, because userId was taken from this same
                    // sequence.
                    var notification = userNotifications.First();
                    await _messagingService.SendMessageToUser(applicationId, ownerId, notification.Title,
                            notification.Message);
                }
         

                //Đánh dấu các tin nhắn này là đã gửi
                userNotifications.ForEach(x => x.IsSentToDevices = true);
                // Saving runs only after the send returns. If the send throws, this owner's
                // notifications are not flagged, and the loop stops for all remaining owners.
                await _notificationService.SaveAsync(applicationId, userNotifications);
            }
            else
                await _notificationService.SaveAsync(applicationId, notifications.Where(x => x.OwnerId == userId).Select(x => { x.IsSentToDevices = true; return x; }));
        }
    }

}
