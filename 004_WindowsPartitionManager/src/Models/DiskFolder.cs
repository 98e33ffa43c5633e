using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models {
	public class DiskFolder : DiskBase {
		/// <summary>
		/// Copies only base fields into a new folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DiskFolder Copy() {
			DiskFolder result = new DiskFolder();
			result.FileName = this.FileName;
			// Assigning through FullPath runs any override of that setter on the copy.
			result.FullPath = this.FullPath;
			result.FontSize = this.FontSize;
			result.Percentage = this.Percentage;
			result.Total = this.Total;
			result.Used = this.Used;
			result.Fixed = this.Fixed;
			return result;
		}

		/// <summary>
		/// The folder holding this one in a preview; null for the volume's root.
		/// </summary>
		public DiskFolder Parent { get; set; }

		/// <summary>
		/// How many entries the folder holds; null while unknown.
		/// </summary>
		public int? ChildCount2 { get; set; }
	}
}
