// Stand-in for the analytics and crash-report SDKs: Umeng (Umeng.Analytics, Umeng.GA), AppsFlyer and
// Bugly (BuglyAgent, LogSeverity). Nothing is sent: each call prints its name and arguments.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        internal static void Print(string sdk, string call, params object[] args)
        {
            Debug.Log("[" + sdk + "] " + call + "(" + string.Join(", ", args.Select(Show)) + ")");
        }

        static string Show(object a)
        {
            if (a is IDictionary<string, string> d) return "{" + string.Join(", ", d.Select(p => p.Key + "=" + p.Value)) + "}";
            return a == null ? "null" : a.ToString();
        }

        public static string GetDeviceInfo() { return "{\"device_id\":\"" + SystemInfo.deviceUniqueIdentifier + "\"}"; }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Print("Umeng", "StartWithAppKeyAndChannelId", appKey, channelId); }
        public static void SetLogEnabled(bool value) { Print("Umeng", "SetLogEnabled", value); }
        public static void SetLogEncryptEnabled(bool value) { Print("Umeng", "SetLogEncryptEnabled", value); }
        public static void Event(string eventId, Dictionary<string, string> attributes) { Print("Umeng", "Event", eventId, attributes); }
        public static void onPause() { Print("Umeng", "onPause"); }
        public static void onResume() { Print("Umeng", "onResume"); }
        public static void onKillProcess() { Print("Umeng", "onKillProcess"); }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { Print("Umeng", "GA.StartLevel", level); }
        public static void FinishLevel(string level) { Print("Umeng", "GA.FinishLevel", level); }
        public static void FailLevel(string level) { Print("Umeng", "GA.FailLevel", level); }
    }
}

public static class AppsFlyer
{
    /// <summary>
    /// Each process start makes a new id from the clock and the hash of a random Guid, so it is not
    /// kept across launches, unlike the real SDK's install id.
    /// </summary>
    static readonly string id = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + Math.Abs(Guid.NewGuid().GetHashCode());

    /// <summary>This install's AppsFlyer id, made at the first run of the process.</summary>
    public static string getAppsFlyerId() { return id; }

    public static void setAppsFlyerKey(string key) { Umeng.Analytics.Print("AppsFlyer", "setAppsFlyerKey", key); }
    public static void setIsDebug(bool debug) { Umeng.Analytics.Print("AppsFlyer", "setIsDebug", debug); }
    public static void setCustomerUserID(string id) { Umeng.Analytics.Print("AppsFlyer", "setCustomerUserID", id); }
    public static void setAppID(string appId) { Umeng.Analytics.Print("AppsFlyer", "setAppID", appId); }
    public static void init(string devKey, string callbackObject) { Umeng.Analytics.Print("AppsFlyer", "init", devKey, callbackObject); }
    public static void setAndroidIdData(string androidId) { Umeng.Analytics.Print("AppsFlyer", "setAndroidIdData", androidId); }
}

public enum LogSeverity { Log = 0, LogInfo = 2, LogError = 5 }

public static class BuglyAgent
{
    public delegate void LogCallbackDelegate(string condition, string stackTrace);

    public static void ConfigDebugMode(bool enable) { Umeng.Analytics.Print("Bugly", "ConfigDebugMode", enable); }
    public static void ConfigDefault(string channel, string version, string user, long delay) { Umeng.Analytics.Print("Bugly", "ConfigDefault", channel, version, user, delay); }
    public static void ConfigAutoReportLogLevel(LogSeverity level) { Umeng.Analytics.Print("Bugly", "ConfigAutoReportLogLevel", level); }
    public static void RegisterLogCallback(LogCallbackDelegate handler) { Umeng.Analytics.Print("Bugly", "RegisterLogCallback", handler); }
    public static void InitWithAppId(string appId) { Umeng.Analytics.Print("Bugly", "InitWithAppId", appId); }
    public static void SetUserId(string userId) { Umeng.Analytics.Print("Bugly", "SetUserId", userId); }
    public static void EnableExceptionHandler() { Umeng.Analytics.Print("Bugly", "EnableExceptionHandler"); }
    public static void SetLogCallbackExtrasHandler(Func<Dictionary<string, string>> handler) { Umeng.Analytics.Print("Bugly", "SetLogCallbackExtrasHandler", handler.Method.Name); }
    public static void PrintLog(LogSeverity level, string format, params object[] args) { Umeng.Analytics.Print("Bugly", "PrintLog", level, string.Format(format, args)); }
}
