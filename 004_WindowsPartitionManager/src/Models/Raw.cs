/*
 * Stores a long Value and a String independently; setting one leaves the other unchanged.
 */
namespace WindowsPartitionManager.Models;

public class Raw
{
	public long Value { get; set; }

	public string String { get; set; }
}
