/*
 * Stores a String and an integer Value side by side; setting one never changes the other.
 */
namespace WindowsPartitionManager.Models;

public class NvmeVersionInfo
{
	public string String { get; set; }

	public int Value { get; set; }
}
