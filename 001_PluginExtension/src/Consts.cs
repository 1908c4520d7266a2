/*
 * Compile-time constants for the plugin: a license module id, a user pin, error-reporting and log
 * endpoints, and release and naming identifiers.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        /// <summary>
        /// Each const value is copied into referencing assemblies at compile time, so changing one
        /// requires rebuilding them.
        /// </summary>
        public const int PluginLicenseModuleId = 61040018;
        public const string IikoUserPin = "USER_PIN_PLACEHOLDER";
        public const string SentryDsn = "https://SENTRY_KEY_PLACEHOLDER@sentry.vendor.example/33";
        public const string ElkUrl = "https://logs.vendor.example";
        public const string ReleaseVersion = "2.11.3";
        public const string ReleaseType = "market";
        public const string ProjectName = "iiko-bit";
        public const string SourceName = "plugin";
        public const string PluginName = "Plugin.BeInTouch";
    }
}
