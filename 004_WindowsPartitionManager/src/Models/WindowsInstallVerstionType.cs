/*
 * Windows editions to install: Professional is the default (0), then Home or Eduction.
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowsInstallVerstionType
    {
        Professional,
        Home,
        Eduction
    }
}
