/*
 * Page size, page number counted from 1, and the flags notifications must match exactly.
 */
namespace GALREVAN.NotificationService.Models;

public class NotificationQueryModel
{
    public int PageSize { get; set; }
    public int CurrentPage { get; set; }
    public bool IsRead { get; set; }
    public bool IsSentToDevices { get; set; }
}
