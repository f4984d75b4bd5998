// Stand-in for the i-mobile ads SDK's Unity plugin (IMobileSdkAdsUnityPlugin, IMobileIconParams):
// no ads are fetched; it prints what would be shown and sends the SDK's callbacks by name to the
// observing GameObjects, as the real plugin does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IMobileIconParams
{
    public int iconNumber = 4;
    public bool iconTitleEnable = true;
}

public static class IMobileSdkAdsUnityPlugin
{
    public enum AdType { BANNER, BIG_BANNER, TALL_BANNER, ICON }
    public enum AdAlignPosition { LEFT, CENTER, RIGHT }
    public enum AdValignPosition { TOP, MIDDLE, BOTTOM }

    private static readonly List<string> observers = new List<string>();
    private static readonly Dictionary<int, bool> views = new Dictionary<int, bool>();
    private static int lastViewId;

    public static void addObserver(string gameObjectName)
    {
        if (!observers.Contains(gameObjectName)) observers.Add(gameObjectName);
    }

    public static void removeObserver(string gameObjectName) { observers.Remove(gameObjectName); }

    public static void registerInline(string partnerId, string mediaId, string spotId)
    {
        Console.WriteLine("[ads] inline spot registered: " + spotId);
    }

    public static void registerFullScreen(string partnerId, string mediaId, string spotId)
    {
        Console.WriteLine("[ads] full-screen spot registered: " + spotId);
    }

    public static void start(string spotId)
    {
        Notify("imobileSdkAdsSpotDidReady", spotId);
    }

    public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign)
    {
        return show(spotId, type, align, valign, null);
    }

    public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, IMobileIconParams iconParams)
    {
        int id = ++lastViewId;
        views[id] = true;
        Console.WriteLine("[ads] view " + id + ": " + type + " " + spotId + " at " + align + "/" + valign
            + (iconParams != null ? " (" + iconParams.iconNumber + " icons, titles " + (iconParams.iconTitleEnable ? "on" : "off") + ")" : ""));
        return id;
    }

    // Full screen: shown and closed at once by the player. Like the device's callbacks, the two
    // reports arrive later in the frame, after the caller's own code has run.
    public static void show(string spotId)
    {
        Console.WriteLine("[ads] full-screen ad shown and closed: " + spotId);
        GameObject go = new GameObject("IMobileAdsCallbacks");
        UnityEngine.Object.DontDestroyOnLoad(go);
        go.AddComponent<CallbackPump>().spotId = spotId;
    }

    public static void setVisibility(int adViewId, bool visible)
    {
        views[adViewId] = visible;
        Console.WriteLine("[ads] view " + adViewId + (visible ? " shown" : " hidden"));
    }

    // For tests: whether a view made by show(...) is visible now.
    public static bool IsVisible(int adViewId)
    {
        bool v;
        return views.TryGetValue(adViewId, out v) && v;
    }

    private static void Notify(string message, string spotId)
    {
        foreach (string name in observers.ToArray())
        {
            GameObject go = GameObject.Find(name);
            if (go != null) go.SendMessage(message, spotId);
        }
    }

    internal sealed class CallbackPump : MonoBehaviour
    {
        public string spotId;

        void Update()
        {
            Notify("imobileSdkAdsSpotDidShow", spotId);
            Notify("imobileSdkAdsSpotDidClose", spotId);
            Destroy(gameObject);
        }
    }
}
