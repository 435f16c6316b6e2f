/*
 * Starts the Umeng analytics session at launch with the app key and channel.
 */
using UnityEngine;

public class StageAnalytics : MonoBehaviour {
	
	const string APP_ID = "YOUR_UMENG_APP_KEY";
    const string CHANNEL_ID = "Google Play";
	
	void Start () {
		Umeng.Analytics.StartWithAppKeyAndChannelId(APP_ID, CHANNEL_ID);
	}
}
