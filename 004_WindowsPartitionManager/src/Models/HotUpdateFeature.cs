using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
	public class HotUpdateFeature
	{
		public string Name { get; set; }

		/// <summary>
		/// Same value as Name, for config entries that identify the feature by key.
		/// </summary>
		public string Key
		{
			get { return Name; }
			set { Name = value; }
		}

		/// <summary>
		/// Defaults to true, so a feature entry that leaves this out counts as enabled.
		/// </summary>
		public bool Enabled { get; set; } = true;

		public string MinClientVersion { get; set; }

		public string MaxClientVersion { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// Not initialized here, so it stays null unless a caller assigns it.
		/// </summary>
		public Dictionary<string, object> Parameters { get; set; }
	}
}
