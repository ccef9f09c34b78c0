// Stand-in for the ad service (UnityEngine.Advertisements): not the service. A rewarded video is
// always ready, and showing one prints its placement and reports it watched to the end, or the
// result a test sets.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady () { return true; }
		public static bool IsReady (string placementId) { return true; }

		public static void Show () { Show ("video", null); }

		public static void Show (string placementId, ShowOptions options)
		{
			Debug.Log ("ad " + placementId);
			if (options != null && options.resultCallback != null)
				options.resultCallback (result);
		}
	}
}
