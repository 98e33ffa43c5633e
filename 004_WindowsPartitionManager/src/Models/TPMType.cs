/*
 * TPM support state: Unknow by default, supported or unsupported.
 */
namespace WindowsPartitionManager.Models
{
    public enum TPMType
    {
        Unknow, Support, UnSupport
    }
}
