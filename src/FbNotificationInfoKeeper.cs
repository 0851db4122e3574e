/// <summary>
/// Plain data holder pairing a notification kind with user and notification identifiers.
/// </summary>
public class FbNotificationInfoKeeper 
{
	public NotificationType currentType;
	
	public string userId;
	public string userName;
	public string notificationId;
	
	public enum NotificationType
	{
		none,
		send,
		askFor,
	}	
}
