/*
 * Defines the backup and restore guide window and its view model, which fetches eight guide
 * pictures from the network when it is created. The constructor starts one download per listed URL
 * without awaiting any of them. Each download moves the URL onto the configured image host,
 * buffers the bytes and decodes them into a bitmap. It then stores the bitmap in the property
 * whose name matches the entry and raises change notification so bindings pick it up. A failed
 * download leaves its property null, and the open-image command shows only the four normal-start
 * pictures.
 */
namespace WindowsPartitionManager.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using TS.Language;
    using WindowsPartitionManager.ViewModels;
	/// <summary>
	/// BackupRestoreGuideDialog.xaml 的交互逻辑
	/// </summary>
	public partial class BackupRestoreGuideDialog : Window
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestoreGuideDialog"/> class.
		/// </summary>
		public BackupRestoreGuideDialog()
		{
			// Loads the content defined in the window's XAML.
			this.InitializeComponent();
        }
    }


	/// <summary>
    /// 备份还原操作向导主页面ViewModel类
    /// </summary>
    public class BackupRestoreGuideVM : PageVMBase
    {
		#region 图片 

		/// <summary>
		/// 获取或设置蓝屏第一张图片;
		/// </summary>
		public BitmapImage BlueScreenFirstImage
		{
			get;

			set;
		}
		/// <summary>
		/// 获取或设置蓝屏第二张图片;
		/// </summary>
		public BitmapImage BlueScreenSecondImage
		{
			get;

			set;
		}
		/// <summary>
		/// 获取或设置蓝屏第三张图片;
		/// </summary>
		public BitmapImage BlueScreenThirdImage
		{
			get;

			set;
		}
		/// <summary>
		/// 获取或设置蓝屏第四张图片;
		/// </summary>
		public BitmapImage BlueScreenFourthImage
		{
			get;

			set;
		}

		/// <summary>
		/// 获取或设置正常启动第一张图片;
		/// </summary>
		public BitmapImage NormalStartFirstImage
		{
			get;

			set;
		}
		/// <summary>
		/// 获取或设置正常启动第二张图片;
		/// </summary>
		public BitmapImage NormalStartSecondImage
		{
			get;

			set;
		}
		/// <summary>
		/// 获取或设置正常启动第三张图片;
		/// </summary>
		public BitmapImage NormalStartThirdImage
		{
			get;

			set;
		}
		/// <summary>
		/// 获取或设置正常启动第四张图片;
		/// </summary>
		public BitmapImage NormalStartFourthImage
		{
			get;

			set;
		}
		#endregion
		/// <summary>
		/// 页面图片数据URL;
		/// </summary>
		private List<ImageUrlInfo> PageUrlInfos = new List<ImageUrlInfo>()
		{
			new ImageUrlInfo()
			{
				// Each Name must match a property name exactly, because SetImageValue switches on
				// it and raises change notification under it.
				Name = "BlueScreenFirstImage",
				Url = "http://images.example/Images/WindowsPartitionManager/guide/img3/1.png",
			},
			new ImageUrlInfo()
			{
				Name = "BlueScreenSecondImage",
				Url = "http://images.example/Images/WindowsPartitionManager/guide/img3/2.png",
			},
			new ImageUrlInfo()
			{
				Name = "BlueScreenThirdImage",
				Url = "http://images.example/Images/WindowsPartitionManager/guide/img3/3.png",
			},
			new ImageUrlInfo()
			{
				Name = "BlueScreenFourthImage",
				Url = "http://images.example/Images/WindowsPartitionManager/guide/img3/4.png",
			},
			//第二版;
			new ImageUrlInfo { Name = "NormalStartFirstImage", Url="http://images.example/Images/WindowsPartitionManager/guide/img4/1.png" },
			new ImageUrlInfo { Name = "NormalStartSecondImage", Url="http://images.example/Images/WindowsPartitionManager/guide/img4/2.png" },
			new ImageUrlInfo { Name = "NormalStartThirdImage", Url="http://images.example/Images/WindowsPartitionManager/guide/img4/3.png" },
			new ImageUrlInfo { Name = "NormalStartFourthImage", Url="http://images.example/Images/WindowsPartitionManager/guide/img4/4.png" },
		};

		/// <summary>
		/// 查看大图;
		/// </summary>
		public TS.MvvmLight.Command.DelegateCommand<object> ExecuteOpenImageCommand
		{
			get;
		}
		/// <summary>
		/// The command parameter is ignored, and a picture still downloading is passed as null.
		/// </summary>
		private void ExecuteOpenImage(object e)
		{
			App.DriverForm.OpenImageWindow(this.NormalStartFirstImage, this.NormalStartSecondImage, this.NormalStartThirdImage, this.NormalStartFourthImage);
		}

		/// <summary>
		/// 页面之构造函数.
		/// </summary>
		public BackupRestoreGuideVM() : base()
        {
			this.ExecuteOpenImageCommand = new TS.MvvmLight.Command.DelegateCommand<object>(this.ExecuteOpenImage);
			//异步获取图片;
			this.PageUrlInfos.Where(e => !string.IsNullOrWhiteSpace(e.Url)).Select(this.DoBackupGuideImageWork).ToList();
		}

		private async Task<bool> DoBackupGuideImageWork(ImageUrlInfo item)
		{
			// Sets the process-wide protocol to TLS 1.2 only, on every call, before the request
			// goes out.
			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
			using (var httpClient = new System.Net.Http.HttpClient()
            {
				Timeout = TimeSpan.FromSeconds(30)
			})
            {
				byte[] bys;
				try
				{
					// Only the path and query of the listed URL are kept and resolved against
					// App.Settings.ImageHost. A path such as
					// /Images/WindowsPartitionManager/guide/img3/1.png is therefore fetched from
					// that host, and a malformed URL or any network error falls into the catch
					// below.
					using (Stream input = await httpClient.GetStreamAsync(new Uri(App.Settings.ImageHost, new Uri(item.Url).PathAndQuery)))
					using (var file = new MemoryStream())
					{
						input.CopyTo(file);
						// The bytes are copied out so the response stream can be closed before
						// decoding begins.
						bys = file.ToArray();
					}
				}
				catch (Exception)
				{
					return false;
				}
				using (var ins = new MemoryStream(bys))
				{
					var image = new BitmapImage();
					image.BeginInit();
					// OnLoad makes EndInit read the whole stream, so disposing the memory stream
					// after this block leaves the bitmap intact. IgnoreImageCache stops an
					// existing cached image from being reused.
					image.CacheOption = BitmapCacheOption.OnLoad;
					image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
					image.StreamSource = ins;
					image.EndInit();
					this.SetImageValue(item.Name, image);
				}
			}
			return true;
		}
		/// <summary>
		/// 设置图片值.
		/// </summary>
		/// <param name="name">图片名称;</param>
		/// <param name="value">图片值;</param>
		private void SetImageValue(string name,BitmapImage value)
		{
			switch (name)
			{
				case "BlueScreenFirstImage":
					this.BlueScreenFirstImage = value;
					break;
				case "BlueScreenSecondImage":
					this.BlueScreenSecondImage = value;
					break;
				case "BlueScreenThirdImage":
					this.BlueScreenThirdImage = value;
					break;
				case "BlueScreenFourthImage":
					this.BlueScreenFourthImage = value;
					break;
				case "NormalStartFirstImage":
					this.NormalStartFirstImage = value;
					break;
				case "NormalStartSecondImage":
					this.NormalStartSecondImage = value;
					break;
				case "NormalStartThirdImage":
					this.NormalStartThirdImage = value;
					break;
				case "NormalStartFourthImage":
					this.NormalStartFourthImage = value;
					break;
				// An unknown name sets nothing, yet a change notification is still raised under
				// that name below.
				default:
					break;
			}
			// The picture arrives after the window has read the property, so the window is told.
			this.RaisePropertyChanged(name);
		}
	}
}
