/*
 * Plain settable properties describing one image file to fetch and check.
 */
using System;

namespace WindowsPartitionManager.Models
{
	public class ISOConfig
	{
		public string Version
		{
			get;
			set;
		}

		public string SiteName
		{
			get;
			set;
		}

		public string DownloadUrl
		{
			get;
			set;
		}

		public string FileName
		{
			get;
			set;
		}

		public ulong FileSize
		{
			get;
			set;
		}

		/// <summary>
		/// Text checksum; no format is enforced here.
		/// </summary>
		public string FileMD5
		{
			get;
			set;
		}
	}
}
