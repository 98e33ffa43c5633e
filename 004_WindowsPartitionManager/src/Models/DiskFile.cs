/*
 * Extends DiskBase with a temp path that each FullPath assignment rebuilds.
 */
using System.IO;

using global::ProtoBuf;

namespace WindowsPartitionManager.Models
{
	[ProtoContract]
	public class DiskFile : DiskBase
	{
		private string tempFullPath;

		[ProtoMember(6)]
		public string TempFullPath
		{
			get
			{
				return this.tempFullPath;
			}
			set
			{
				this.tempFullPath = value;
			}
		}

		[ProtoMember(18)]
		public override string FullPath
		{
			get
			{
				return base.FullPath;
			}
			set
			{
				// A relative value such as a.xml lands under Utils.XmlFileDir(), while a rooted
				// value passes through Path.Combine unchanged; any earlier TempFullPath is
				// overwritten.
				this.tempFullPath = Path.Combine(Utils.XmlFileDir(), value);
				base.FullPath = value;
			}
		}
	}
}
