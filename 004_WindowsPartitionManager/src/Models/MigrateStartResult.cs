/*
 * Wraps a single MigrationStartInfo, exposed as the settable Debug_info property.
 */
using Newtonsoft.Json;
using TSEmbeddedPurchase;

namespace WindowsPartitionManager.Models
{
	public class MigrateStartResult
	{
		public MigrationStartInfo Debug_info
		{
			get;
			set;
		}
	}
}
