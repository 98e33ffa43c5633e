/*
 * Holds an integer Value, a String and six independent boolean flags as plain settable properties,
 * with no logic tying them together.
 */
namespace WindowsPartitionManager.Models;

public class Flags
{
	public int Value { get; set; }

	public string String { get; set; }

	public bool Prefailure { get; set; }

	public bool Updated_online { get; set; }

	public bool Performance { get; set; }

	public bool Error_rate { get; set; }

	public bool Event_count { get; set; }

	public bool Auto_keep { get; set; }
}
