// Stands in for the local notifications plug-in: it keeps the scheduled notifications in a list and shows none.
using System.Collections.Generic;

public class LocalNotifications
{
	public struct Notification
	{
		public string Title, Text, Id;
		public long DelayMilliseconds;
	}

	public static readonly LocalNotifications Instance = new LocalNotifications();
	public static readonly List<Notification> Scheduled = new List<Notification>();

	public static void SimpleTimedNotification(string title, string text, string id, long delayMilliseconds)
	{
		Scheduled.Add(new Notification { Title = title, Text = text, Id = id, DelayMilliseconds = delayMilliseconds });
	}

	public static void CancellAllNotifications() { Scheduled.Clear(); }

	public void SavePendingIds() { }
}
