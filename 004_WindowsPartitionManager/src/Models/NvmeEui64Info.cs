/*
 * Pairs an integer Oui with a long Ext_id as plain settable properties.
 */
namespace WindowsPartitionManager.Models;

public class NvmeEui64Info
{
	public int Oui { get; set; }

	public long Ext_id { get; set; }
}
