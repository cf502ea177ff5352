using SA.Common.Pattern;
using StarterPack;
using UnityEngine;

namespace LocalNotifications
{
    /// <summary>
    /// This class is responsible to initialize in game user notifications.
    /// It fetches defined local notification contents i.e. Title, Message and 
    /// delay from configuration file. Localized menu defines separate settings
    /// for Android and iOS platforms.
    /// </summary>
    public class LocalNotificationManager : MonoBehaviour
    {
        private static LocalNotificationManager _instance;

        public static LocalNotificationManager SharedInstance
        {
            get
            {
                return _instance;
            }
        }

        // Awake is called when the script instance is being loaded.
        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                DestroyImmediate(this.gameObject);
            }
        }

        // Start is called just before any of the Update methods is called the first time.
        void Start()
        {
            Init();
        }

        /// <summary>
        /// Adds the local notification to scheduler.
        /// </summary>
        /// <param name="notif">Notification model to be used for local notifications.</param>
        public void AddLocalNotificationToScheduler(LocalNotificationModel notif)
        {
            // Only appends to the shared configuration list; the new entry is scheduled on the
            // next pause.
            Configuration.SharedInstance.LocalNotifiactions.Add(notif);
        }

        // Initialize local notifications here.
        private void Init()
        {
            if (!Configuration.SharedInstance.IsLocalNotificationsEnabled)
            {
                return;
            }
        }

        // This function is called when the application is paused or resumed.
        public void OnApplicationPause(bool isPaused)
        {
            // Also called by ExitDialog before quitting. With notifications disabled, nothing is
            // scheduled or cancelled.
            if (!Configuration.SharedInstance.IsLocalNotificationsEnabled)
            {
                return;
            }
            // Scheduling on pause and cancelling all on resume keeps notifications from piling up
            // across pauses, since each pause schedules a fresh set.
            if (isPaused)
            {
                // Game went in background
                ScheduleNotifications();
            }
            else
            {
                // Game came in foreground
                AndroidNotificationManager.Instance.CancelAllLocalNotifications();
            }
        }

        // Schedule notifications
        private void ScheduleNotifications()
        {
            LocalNotificationModel notiModel = null;

            for (int i = 0; i < Configuration.SharedInstance.LocalNotifiactions.Count; i++)
            {
                notiModel = Configuration.SharedInstance.LocalNotifiactions[i];
                // A new ID per notification keeps them from replacing each other. The delay counts
                // from this call.
                AndroidNotificationBuilder builder = new AndroidNotificationBuilder(SA.Common.Util.IdFactory.NextId,
                                                                                    notiModel.title,
                                                                                    notiModel.message,
                                                                                    notiModel.timeDelayInSeconds);
                builder.ShowIfAppIsForeground(true);
                if (Configuration.SharedInstance.GameIcon != null)
                {
                    builder.SetBigPicture(Configuration.SharedInstance.GameIcon);
                }
                // customParams must be set whenever useCustomParams is true.
                if (notiModel.useCustomParams)
                {
                    builder.SetIconName(notiModel.customParams.iconName);
                    builder.SetSoundName(notiModel.customParams.soundName);
                    builder.SetVibration(notiModel.customParams.isVibrationEnabled);
                }
                AndroidNotificationManager.Instance.ScheduleLocalNotification(builder);
            }
        }
    }


    /// <summary>
    /// Model class for Local notifications.
    /// </summary>
    [System.Serializable]
    public class LocalNotificationModel
    {
        public string title;
        public string message;
        /// <summary>
        /// Seconds after the app goes to the background.
        /// </summary>
        public int timeDelayInSeconds;
        [Header("Customize Local Notification")]
        public bool useCustomParams;
        public LocalNotificationSettings customParams;
    }

    /// <summary>
    /// Model class to define local notification settings.
    /// </summary>
    [System.Serializable]
    public class LocalNotificationSettings
    {
        public bool isVibrationEnabled;
        [Tooltip("All icons and sound for local notifications should be saved in Plugins/Android/AN_Res/res/drawable and Plugins/Android/AN_Res/res/raw accordingly.")]
        public string soundName;
        [Tooltip("All icons and sound for local notifications should be saved in Plugins/Android/AN_Res/res/drawable and Plugins/Android/AN_Res/res/raw accordingly.")]
        public string iconName;
    }
}
