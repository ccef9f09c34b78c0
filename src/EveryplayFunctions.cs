using UnityEngine;

/// <summary>
/// Records each game from its reset to EndGame (a new knockout period does not restart it) and
/// answers UnityAds' replay requests. A replay is ready once a recording has stopped since the last
/// reset.
/// </summary>
public class EveryplayFunctions : MonoBehaviour {

	bool replayReady;

	void OnEnable () {
		GameManager.ResetGame += startRecording;
		GameManager.EndGame += stopRecording;
		Scoreboard.setMetaData += setMetaData;
		UnityAds.shareReplay += shareReplay;
		UnityAds.openEveryplay += openEveryplay;
		UnityAds.isReplayReady += isReplayReady;
		UnityAds.isEveryplaySupported += isEveryplaySupported;
	}

	void OnDisable () {
		GameManager.ResetGame -= startRecording;
		GameManager.EndGame -= stopRecording;
		Scoreboard.setMetaData -= setMetaData;
		UnityAds.shareReplay -= shareReplay;
		UnityAds.openEveryplay -= openEveryplay;
		UnityAds.isReplayReady -= isReplayReady;
		UnityAds.isEveryplaySupported -= isEveryplaySupported;
	}

	void startRecording () {
		replayReady = false;
		Everyplay.StartRecording ();
	}

	void stopRecording () {
		Everyplay.StopRecording ();
		replayReady = true;
	}

	void setMetaData (string key, object value) {
		Everyplay.SetMetadata (key, value);
	}

	void shareReplay () {
		Everyplay.ShowSharingModal ();
	}

	void openEveryplay () {
		Everyplay.Show ();
	}

	bool isReplayReady () {
		return replayReady;
	}

	bool isEveryplaySupported () {
		return Everyplay.IsSupported ();
	}
}
