// Stand-in for the obfuscator's string table of 004 (dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb). The
// hidden strings are not decoded: each key gets a distinct text made of its own digits.
namespace dpKtsf3QqxSLOrWbE6F
{
    internal static class DOX5qQ3fk2JiG3Glklb
    {
        /// <summary>
        /// The table's start-up; there is no table to load here.
        /// </summary>
        internal static void vaCA2wgO51j()
        {
        }

        internal static string zRAA20sMSxS(int key)
        {
            return "s" + key.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
