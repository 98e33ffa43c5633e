/*
 * Bundles an Id, a Name, the Value, Worst and Thresh integers, When_failed text, and nested Flags
 * and Raw objects, with no logic.
 */
namespace WindowsPartitionManager.Models;

public class Table
{
	public int Id { get; set; }

	public string Name { get; set; }

	public int Value { get; set; }

	public int Worst { get; set; }

	public int Thresh { get; set; }

	public string When_failed { get; set; }

	public Flags Flags { get; set; }

	public Raw Raw { get; set; }
}
