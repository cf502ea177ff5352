using System.Collections.Generic;
using LocalNotifications;
using UnityEngine;

namespace StarterPack
{
    /// <summary>
    /// The game's settings: store products, local notifications, support address and store listing.
    /// </summary>
    public class Configuration
    {
        private static Configuration _instance;

        /// <summary>
        /// Provides the one instance of the settings, created on first use.
        /// </summary>
        /// <value>The shared instance.</value>
        public static Configuration SharedInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Configuration();
                }
                return _instance;
            }
        }

        /// <summary>
        /// iOS product identifiers: 0 removes ads, 1 to 4 unlock heroes 1 to 4.
        /// </summary>
        public List<string> IosProductID = new List<string>
        {
            "com.example.shooter.noads",
            "com.example.shooter.hero1",
            "com.example.shooter.hero2",
            "com.example.shooter.hero3",
            "com.example.shooter.hero4"
        };

        /// <summary>
        /// Android SKUs, in the same order as IosProductID.
        /// </summary>
        public List<string> AndroidSKU = new List<string>
        {
            "com.example.shooter.noads",
            "com.example.shooter.hero1",
            "com.example.shooter.hero2",
            "com.example.shooter.hero3",
            "com.example.shooter.hero4"
        };

        /// <summary>
        /// The store's public key; a placeholder that unlocks nothing.
        /// </summary>
        public string AndroidSecretKey = "PLACEHOLDER-BASE64-PUBLIC-KEY";

        public bool IsLocalNotificationsEnabled = true;

        /// <summary>
        /// Notifications scheduled each time the game goes to the background.
        /// </summary>
        public List<LocalNotificationModel> LocalNotifiactions = new List<LocalNotificationModel>
        {
            new LocalNotificationModel
            {
                title = "Your squad is waiting",
                message = "New enemies have moved in. Come back and clear the next level!",
                timeDelayInSeconds = 86400
            }
        };

        /// <summary>
        /// Big picture for notifications; none.
        /// </summary>
        public Texture2D GameIcon;

        public string SupportEmail = "support@example.com";

        /// <summary>
        /// Package name that the store link uses.
        /// </summary>
        public string AndroidAppID = "com.example.shooter";
    }
}
