namespace WindowsPartitionManager.Models
{
	public class ISOInfo : SelectedBindBase
	{
		public string ID
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public string ISOPath
		{
			get;
			set;
		}

		public double ISOSize
		{
			get;
			set;
		}

		/// <summary>
		/// Starts as true, so each new instance begins selected.
		/// </summary>
		public bool IsSelect
		{
			get;
			set;
		} = true;
	}
}
