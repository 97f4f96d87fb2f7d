// Stand-in for the ad SDK: nothing real is shown. An interstitial is always ready and each showing
// is counted; a rewarded video reports its result through the callback, watched unless a test sets
// VideoWatched (or VideoReady) to false.
using System;

public class ASCSDKInterface
{
	public static ASCSDKInterface Instance { get; } = new ASCSDKInterface();
	public int IntersShown { get; private set; }
	public bool VideoReady = true;
	public bool VideoWatched = true;

	public bool GetIntersFlag() => true;

	public void ShowInters()
	{
		IntersShown++;
	}

	public bool GetVideoFlag() => VideoReady;

	public void ShowVideo(Action<bool> onResult)
	{
		onResult(VideoWatched);
	}
}
