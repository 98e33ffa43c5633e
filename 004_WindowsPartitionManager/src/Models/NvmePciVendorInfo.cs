/*
 * Holds two integers, Id and Subsystem_id, as plain settable properties with no logic.
 */
namespace WindowsPartitionManager.Models;

public class NvmePciVendorInfo
{
	public int Id { get; set; }

	public int Subsystem_id { get; set; }
}
