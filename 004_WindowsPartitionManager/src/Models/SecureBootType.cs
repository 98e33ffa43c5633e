/*
 * Secure Boot state: Unknow by default, unsupported, supported, or started.
 */
namespace WindowsPartitionManager.Models
{
    public enum SecureBootType
    {
        Unknow,
        UnSupport,
        Support,
        Started
    }
}
