// Stand-in for the Umeng analytics SDK: nothing is sent; starting it is logged.
using UnityEngine;

namespace Umeng {

    public static class Analytics {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) {
            Debug.Log("Umeng analytics started: key " + appKey + ", channel " + channelId);
        }
    }
}
