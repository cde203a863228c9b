using System.Configuration;

namespace DataCardServer.Properties
{
    /// <summary>
    /// The program's settings, read from the applicationSettings section of DataCardServer.exe.config.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The TCP port on which clients ask for the client access policy.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("943")]
        public int ClientAccessPolicyPort
        {
            get { return (int)this["ClientAccessPolicyPort"]; }
        }
    }
}
