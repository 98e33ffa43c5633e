/*
 * Marks a uuid and a DiskFile list for protobuf-net serialization under tags 6 and 7.
 */
using System.Collections.Generic;

using global::ProtoBuf;

namespace WindowsPartitionManager.Models
{
	/// <summary>
	/// Tag 8 is taken by this include, so new members need other numbers.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(8, typeof(DiskFile))]
	public class DiskDataWrapper
	{
		private string uuid;

		private List<DiskFile> fileList;

		[ProtoMember(6)]
		public string Uuid
		{
			get
			{
				return this.uuid;
			}
			set
			{
				this.uuid = value;
			}
		}

		[ProtoMember(7)]
		public List<DiskFile> File_list
		{
			get
			{
				return this.fileList;
			}
			set
			{
				this.fileList = value;
			}
		}
	}
}
