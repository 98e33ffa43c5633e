using System;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// The link service that opens help pages. Stand-in for the maker's server: it is this machine
    /// (the TS_CONTACT_HOST environment variable, by default http://127.0.0.1/contact).
    /// </summary>
    public static class Carrier
    {
        public static string Contact => Environment.GetEnvironmentVariable("TS_CONTACT_HOST") ?? "http://127.0.0.1/contact";

        /// <summary>
        /// The text escaped for a query value.
        /// </summary>
        public static string UrlEnCode(this string text)
        {
            return Uri.EscapeDataString(text);
        }
    }
}
