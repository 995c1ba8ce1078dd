using System.Configuration;

namespace SolmeFen.Properties
{
    /// <summary>
    /// Settings of the WCF host. SolmeFen.exe.config changes the defaults.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [DefaultSettingValue("8733")]
        public int PortNumber => (int)this["PortNumber"];
    }
}
