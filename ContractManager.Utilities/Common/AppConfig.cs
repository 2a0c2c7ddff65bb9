using System;
using System.Configuration;

namespace ContractManager.Utilities.Common
{
    /// <summary>
    /// Reads the application's settings; a missing key gives null, so callers supply their own
    /// default with ??.
    /// </summary>
    public static class AppConfig
    {
        public static string Get(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        public static string GetConnectionString(string name)
        {
            return ConfigurationManager.ConnectionStrings[name]?.ConnectionString;
        }

        /// <summary>
        /// True when the appSettings key "Environment" is "UAT" (any case): sign-in then takes a
        /// user name and password and the x-access-token header; otherwise SiteMinder's header or
        /// the _gh_sess cookie. Read on every call, not cached.
        /// </summary>
        public static bool EnvironmentIsUat
        {
            get { return string.Equals(Get("Environment"), "UAT", StringComparison.OrdinalIgnoreCase); }
        }
    }
}
