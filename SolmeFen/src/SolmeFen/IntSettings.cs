/*
 * Every setting is application-scoped, so it is read-only at run time and takes the attribute's
 * default unless the exe's config gives another value. The registry key and value locate the
 * install folder, and BinFolder names the folder under it that holds the libraries. Each of the
 * three client interfaces has a library file and a full type name, and all of them default to one
 * library and one class.
 */
using System.Configuration;

namespace SolmeFen
{
    /// <summary>
    /// Where the client application's install folder and libraries are found, and the SDX server.
    /// SolmeFen.exe.config changes the defaults.
    /// </summary>
    internal sealed class IntSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized so that threads can read it together.
        /// </summary>
        public static IntSettings Default { get; } = (IntSettings)Synchronized(new IntSettings());

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"SOFTWARE\PriraVik\ClientApplication")]
        public string InstallRegKey => (string)this["InstallRegKey"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("InstallDir")]
        public string InstallRegValue => (string)this["InstallRegValue"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("bin")]
        public string BinFolder => (string)this["BinFolder"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("PriraVik.ClientApplication.dll")]
        public string AppInterfaceDLL => (string)this["AppInterfaceDLL"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("PriraVik.ClientApplication.ClientApplication")]
        public string AppInterfaceLocation => (string)this["AppInterfaceLocation"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("PriraVik.ClientApplication.dll")]
        public string LoggingDLL => (string)this["LoggingDLL"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("PriraVik.ClientApplication.ClientApplication")]
        public string LoggingLocation => (string)this["LoggingLocation"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("PriraVik.ClientApplication.dll")]
        public string PublishingDLL => (string)this["PublishingDLL"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("PriraVik.ClientApplication.ClientApplication")]
        public string PublishingLocation => (string)this["PublishingLocation"];

        /// <summary>
        /// Base address of every WebClient in IntegrationLib; keep the trailing slash.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://localhost:8090/")]
        public string ServerUrl => (string)this["ServerUrl"];
    }
}
