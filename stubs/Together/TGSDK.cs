// Stand-in for the TGSDK ad SDK (namespace Together): no ad network. Initialize makes a hidden object whose
// Update delivers the queued callbacks on the main thread, one a frame. PreloadAd makes an ad ready;
// ShowAd plays it: show-success, reward-success, close, and then an ad is ready again.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together {

    public static class TGSDK {
        public static Action<string> PreloadAdSuccessCallback, PreloadAdFailedCallback, AdShowSuccessCallback, AdShowFailedCallback,
            AdCompleteCallback, AdCloseCallback, AdClickCallback, AdRewardSuccessCallback, AdRewardFailedCallback;

        static readonly Queue<Action> pending = new Queue<Action>();
        static bool adReady;

        class Dispatcher : MonoBehaviour {
            void Update() {
                if (pending.Count > 0) pending.Dequeue()();
            }
        }

        public static void SetDebugModel(bool debug) { }

        public static void Initialize(string appId) {
            pending.Clear();
            adReady = false;
            new GameObject("TGSDK", typeof(Dispatcher));
        }

        public static void PreloadAd() {
            pending.Enqueue(() => {
                adReady = true;
                PreloadAdSuccessCallback?.Invoke("ad loaded");
            });
        }

        public static bool CouldShowAd(string sceneId) { return adReady; }

        public static void ShowAd(string sceneId) {
            adReady = false;
            pending.Enqueue(() => AdShowSuccessCallback?.Invoke(sceneId));
            pending.Enqueue(() => AdRewardSuccessCallback?.Invoke(sceneId));
            pending.Enqueue(() => AdCloseCallback?.Invoke(sceneId));
            PreloadAd();
        }
    }
}
