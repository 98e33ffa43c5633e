// Stand-in for the obfuscator's string table of 001 (aw.hz). The hidden strings are not decoded:
// each key gets a distinct text made of its own digits.
internal static class aw
{
    internal static string hz(int key)
    {
        return "s" + key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
