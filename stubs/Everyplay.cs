// Stand-in for the replay-sharing SDK (Everyplay): not the SDK. Recording and metadata are kept
// here; the sharing screen shares at once (UploadDidStart with a new id, then WasClosed) and the
// replay screen opens and is closed.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public delegate void UploadDidStartDelegate (int videoId);
	public delegate void WasClosedDelegate ();
	public static event UploadDidStartDelegate UploadDidStart;
	public static event WasClosedDelegate WasClosed;

	public static bool recording;
	public static readonly Dictionary<string, object> metadata = new Dictionary<string, object> ();
	static int lastVideoId;

	public static bool IsSupported () { return true; }
	public static void StartRecording () { recording = true; }
	public static void StopRecording () { recording = false; }
	public static void SetMetadata (string key, object value) { metadata[key] = value; }

	public static void ShowSharingModal ()
	{
		lastVideoId++;
		Debug.Log ("replay " + lastVideoId + " shared");
		if (UploadDidStart != null)
			UploadDidStart (lastVideoId);
		if (WasClosed != null)
			WasClosed ();
	}

	public static void Show ()
	{
		Debug.Log ("replays opened");
		if (WasClosed != null)
			WasClosed ();
	}
}
