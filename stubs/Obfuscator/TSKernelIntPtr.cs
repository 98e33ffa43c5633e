// Stand-in for obfuscated members 004 calls under these names (TSKernelIntPtr, PrismOvn9aN088TwfNb5qNC,
// ZapXHcAZBTupZSinWkq1). Path roots by key are hidden strings and are not decoded: each key gives a
// distinct text of its own digits; the isolation id is not recovered either.
using System.Xml;

internal static class TSKernelIntPtr
{
    internal static string FP0xHINJN70(int key)
    {
        return "s" + key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}

internal static class PrismOvn9aN088TwfNb5qNC
{
    internal static object sSErAtD6fuU()
    {
        return "s";
    }
}

internal static class ZapXHcAZBTupZSinWkq1
{
    /// <summary>
    /// Whether the text is an XML document.
    /// </summary>
    internal static bool ShyMuH6nSVWM(string text)
    {
        try
        {
            new XmlDocument().LoadXml(text);
            return true;
        }
        catch (XmlException)
        {
            return false;
        }
    }
}
