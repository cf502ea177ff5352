// Stand-in for the mobile plug-in's Android local notifications and native share sheet, which these machines lack.
// Each call prints what it received.
using System.Collections.Generic;
using UnityEngine;

public class AndroidNotificationBuilder
{
    readonly List<string> parts = new List<string>();

    public AndroidNotificationBuilder(int id, string title, string message, int time) =>
        parts.Add("notification " + id + " \"" + title + "\" \"" + message + "\" in " + time + " s");

    public void ShowIfAppIsForeground(bool show) => parts.Add(show ? "shown in foreground" : "hidden in foreground");
    public void SetBigPicture(Texture2D picture) => parts.Add("big picture " + picture.name);
    public void SetIconName(string iconName) => parts.Add("icon " + iconName);
    public void SetSoundName(string soundName) => parts.Add("sound " + soundName);
    public void SetVibration(bool vibrate) => parts.Add(vibrate ? "vibration" : "no vibration");

    public override string ToString() => string.Join(", ", parts);
}

public class AndroidNotificationManager
{
    public static AndroidNotificationManager Instance { get; } = new AndroidNotificationManager();

    /// <summary>
    /// This only prints the notification and nothing appears later, whereas the Android plug-in
    /// hands it to the system to show after the delay.
    /// </summary>
    public void ScheduleLocalNotification(AndroidNotificationBuilder builder) => Debug.Log("Scheduled " + builder);

    public void CancelAllLocalNotifications() => Debug.Log("All local notifications cancelled");
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string packageNamePattern) =>
        Debug.Log("Share \"" + caption + "\" \"" + message + "\", no image");

    public static void StartShareIntent(string caption, string message, Texture2D image, string packageNamePattern) =>
        Debug.Log("Share \"" + caption + "\" \"" + message + "\", image " + image.name);
}

namespace SA.Common.Util
{
    public static class IdFactory
    {
        static int lastId;

        /// <summary>A new id each time.</summary>
        public static int NextId => ++lastId;
    }
}
