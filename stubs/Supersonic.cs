// Stand-in for the Supersonic rewarded-video ad SDK. There is no ad network here: no video is
// available until initRewardedVideo, which reports init success and availability; showRewardedVideo
// plays the stand-in ad at once and raises opened, start, end, rewarded and closed, in that order.
// Each call prints one line, so that a run shows what the ad agent was told.
using System;

public class Supersonic
{
	bool available;

	public static Supersonic Agent { get; } = new Supersonic();

	public void start()
	{
		Console.WriteLine("ad agent: start");
	}

	public void onPause()
	{
		Console.WriteLine("ad agent: onPause");
	}

	public void onResume()
	{
		Console.WriteLine("ad agent: onResume");
	}

	public void initRewardedVideo(string appKey, string userId)
	{
		Console.WriteLine("ad agent: initRewardedVideo " + appKey + " " + userId);
		available = true;
		SupersonicEvents.onRewardedVideoInitSuccessEvent?.Invoke();
		SupersonicEvents.onVideoAvailabilityChangedEvent?.Invoke(available);
	}

	public void shouldTrackNetworkState(bool track)
	{
		Console.WriteLine("ad agent: shouldTrackNetworkState " + track);
	}

	public bool isRewardedVideoAvailable()
	{
		Console.WriteLine("ad agent: isRewardedVideoAvailable " + available);
		return available;
	}

	public SupersonicPlacement getPlacementInfo(string placementName)
	{
		Console.WriteLine("ad agent: getPlacementInfo " + placementName);
		return new SupersonicPlacement();
	}

	public void showRewardedVideo(string placementName)
	{
		Console.WriteLine("ad agent: showRewardedVideo " + placementName + " (the stand-in ad plays at once)");
		SupersonicEvents.onRewardedVideoAdOpenedEvent?.Invoke();
		SupersonicEvents.onVideoStartEvent?.Invoke();
		SupersonicEvents.onVideoEndEvent?.Invoke();
		SupersonicEvents.onRewardedVideoAdRewardedEvent?.Invoke(new SupersonicPlacement());
		SupersonicEvents.onRewardedVideoAdClosedEvent?.Invoke();
	}
}

public static class SupersonicEvents
{
	public static Action onRewardedVideoInitSuccessEvent;
	public static Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static Action onRewardedVideoAdOpenedEvent;
	public static Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static Action onRewardedVideoAdClosedEvent;
	public static Action<bool> onVideoAvailabilityChangedEvent;
	public static Action onVideoStartEvent;
	public static Action onVideoEndEvent;
}

public class SupersonicPlacement
{
}

public class SupersonicError
{
}
