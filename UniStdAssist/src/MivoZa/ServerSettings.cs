/*
 * Keeps the licence server login's password and a flag for keeping it as per-user settings,
 * reached through one synchronized shared instance.
 */
using System.Configuration;

namespace UniStdAssist.Mivoza
{
    /// <summary>
    /// User-scoped settings of the licence server login.
    /// </summary>
    internal sealed class ServerSettings : ApplicationSettingsBase
    {
        public static ServerSettings Default { get; } = (ServerSettings)Synchronized(new ServerSettings());

        [UserScopedSetting, DefaultSettingValue("")]
        public string ServerLoginPassword { get { return (string)this["ServerLoginPassword"]; } set { this["ServerLoginPassword"] = value; } }

        /// <summary>
        /// Defaults to false; a change stays in memory until Save is called on the instance.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ServerLoginSavePassword { get { return (bool)this["ServerLoginSavePassword"]; } set { this["ServerLoginSavePassword"] = value; } }
    }
}
