/*
 * Maps notifications and user devices into one EF Core context whose constructor creates the
 * database schema if it is missing.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.UserDeviceMngService.Business;

namespace GALREVAN.NotificationService.Entities;

public class NotificationEntity
{
    public Guid Id { get; set; }
    public Guid ApplicationId { get; set; }
    /// <summary>
    /// Stored as text while device owners are Guids, so matching notifications to devices needs a
    /// conversion.
    /// </summary>
    public string OwnerId { get; set; }
    public string Title { get; set; }
    public string Message { get; set; }
    public bool IsRead { get; set; }
    public bool IsSentToDevices { get; set; }
}

public class NotificationDbContext : DbContext
{
    public NotificationDbContext(DbContextOptions<NotificationDbContext> options) : base(options) => Database.EnsureCreated();

    public DbSet<NotificationEntity> Notifications { get; set; }
    public DbSet<UserDeviceEntity> UserDevices { get; set; }
}
