/*
 * Groups an integer Id, three UserCapacity values, an integer Formatted_lba_size and a nested
 * NvmeEui64Info, all plain settable properties.
 */
namespace WindowsPartitionManager.Models;

public class NvmeNamespaceInfo
{
	public int Id { get; set; }

	public UserCapacity Size { get; set; }

	public UserCapacity Capacity { get; set; }

	public UserCapacity Utilization { get; set; }

	public int Formatted_lba_size { get; set; }

	public NvmeEui64Info Eui64 { get; set; }
}
