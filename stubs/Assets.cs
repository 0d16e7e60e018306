// Stand-ins for DOTween (a tween reaches its end value at once), the EVP vehicle-physics asset,
// the ad service (nothing is shown, each call is logged) and the analytics service (each event is logged).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        public Tweener OnComplete(Action action)
        {
            action();
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            target.localScale = new Vector3(endValue, target.localScale.y, target.localScale.z);
            return new Tweener();
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            target.localScale = new Vector3(endValue, endValue, endValue);
            return new Tweener();
        }
    }
}

namespace EVP
{
    public class RigidbodyPause : MonoBehaviour
    {
        public bool pause;
    }
}

public class GlobalAdManager
{
    /// A video is ready unless a test sets this.
    public bool videoReady = true;

    public bool hasInterstitial() => true;
    public void showInterstitial(string placement) => Debug.Log("[ad] interstitial " + placement);
    public void showInterstitial(int index, string placement) => showInterstitial(placement);
    public bool hasVideo(string placement) => videoReady;

    public void showVideoAds(Action onDone)
    {
        Debug.Log("[ad] video");
        if (videoReady)
            onDone();
    }
}

public class AnalyticsManager
{
    public static AnalyticsManager Instance { get; } = new AnalyticsManager();

    public void levelEvent(string name) => Debug.Log("[analytics] " + name);
    public void levelEvent(string name, int value) => levelEvent(name + " " + value);
    public void SendEventHit(string name, Dictionary<string, object> values) => levelEvent(name + " " + string.Join(" ", values));
}
