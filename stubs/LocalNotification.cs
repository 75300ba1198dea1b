// Stand-in for the phone's local notifications. There is no phone here: a notification scheduled
// by id, or cancelled by id, is printed as one line.
using System;

public static class LocalNotification
{
	public static void SendNotification(int id, DateTime time, string title, string message)
	{
		Console.WriteLine("scheduled: #" + id + " at " + time.ToString("yyyy-MM-dd HH:mm:ss") + " \"" + title + "\": " + message);
	}

	public static void CancelNotification(int id)
	{
		Console.WriteLine("cancelled: #" + id);
	}
}
