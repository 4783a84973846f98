/*
 * Holds the main window's per-user state as application settings, read from the user's settings
 * store on first access. All reads and writes go through the single Default instance. A value
 * changed at run time is kept in memory only until Save is called on it, and an unset value comes
 * from the default text attached to its property.
 */
using System.Configuration;
using System.Drawing;

namespace UniStdAssist.Properties
{
    /// <summary>
    /// User-scoped settings: window bounds and state, the child layout, the last active standard
    /// and the update-check ignore lists.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialized on it.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Defaults to the empty string, so a reader gets "" rather than null before anything has
        /// been stored.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string IgnoreVersionAP { get { return (string)this["IgnoreVersionAP"]; } set { this["IgnoreVersionAP"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string IgnoreCloudUpdate { get { return (string)this["IgnoreCloudUpdate"]; } set { this["IgnoreCloudUpdate"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Maximised { get { return (bool)this["Maximised"]; } set { this["Maximised"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Minimised { get { return (bool)this["Minimised"]; } set { this["Minimised"] = value; } }

        /// <summary>
        /// The default text "0, 0" is converted by the type's converter, giving a Point at the
        /// origin; Size below likewise starts as zero by zero.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point Location { get { return (Point)this["Location"]; } set { this["Location"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Size Size { get { return (Size)this["Size"]; } set { this["Size"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastActivedStandard { get { return (string)this["LastActivedStandard"]; } set { this["LastActivedStandard"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ChildLeftShrinked { get { return (bool)this["ChildLeftShrinked"]; } set { this["ChildLeftShrinked"] = value; } }

        /// <summary>
        /// These int settings start at 0 until a value has been stored for the user.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int ChildLeftWidth { get { return (int)this["ChildLeftWidth"]; } set { this["ChildLeftWidth"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int ChildUpHeight { get { return (int)this["ChildUpHeight"]; } set { this["ChildUpHeight"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ChildRightShrinked { get { return (bool)this["ChildRightShrinked"]; } set { this["ChildRightShrinked"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int ChildRightWidth { get { return (int)this["ChildRightWidth"]; } set { this["ChildRightWidth"] = value; } }
    }
}
