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

		public DeleteModeType DeleteMode { get; set; }

		public ISOType ISOType { get; set; }

		/// <summary>
		/// How the image is kept in the list of images.
		/// </summary>
		public ISODbInfo DbInfo { get; set; } = new ISODbInfo();

		public ISOInfo()
		{
		}

		/// <summary>
		/// An image file, named after the file.
		/// </summary>
		public ISOInfo(string path, ISOType isoType)
		{
			ID = DbInfo.UUID = System.IO.Path.GetFileName(path);
			Name = System.IO.Path.GetFileNameWithoutExtension(path);
			ISOPath = path;
			ISOSize = new System.IO.FileInfo(path).Length;
			ISOType = isoType;
			DbInfo.LocationType = DownLoadLocationType.Local;
		}

		/// <summary>
		/// A downloadable image at the configuration's current address.
		/// </summary>
		public ISOInfo(PEDownLoadConfig config, DownLoadLocationType locationType)
		{
			ID = DbInfo.UUID = config.Name;
			Name = config.ShortName;
			ISOPath = config.URLs != null && config.Current > 0 && config.Current <= config.URLs.Count ? config.URLs[config.Current - 1].FileName : Helper.ISOFileType.DownLoad;
			ISOSize = config.FileSize;
			ISOType = ISOType.NetISO;
			DbInfo.LocationType = locationType;
		}

		/// <summary>
		/// The command this PE runs to turn BitLocker off on the volume; empty without a volume.
		/// </summary>
		public string GetRemoveBitLockerCmd(string volumeGuid)
		{
			return string.IsNullOrEmpty(volumeGuid) ? string.Empty : "manage-bde -off " + volumeGuid;
		}
	}
}
