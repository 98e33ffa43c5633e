/*
 * Declares two private data holders nested in the partial WindowsUpgradeVM. One describes a file
 * by name, checksum, location, length and offset. The other tracks one upgrade step: its progress
 * range, current progress, start and finish times, and whether it completed. Both classes only
 * store values through plain get and set accessors, with no checks and no links between them.
 */
using GalaSoft.MvvmLight.Command;
using LibcurlCLR;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.IO.Compression;
using System.Management;
using System.Net.Http;
using System.ServiceProcess;
using System.Windows;
using WindowsPartitionManager.Controls;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
	public partial class WindowsUpgradeVM : PageVMBase
	{
		/// <summary>
		/// Checksum starts as an empty string, while FileName and Location start as null until they
		/// are set. Length and Offset start at 0.
		/// </summary>
		private sealed class FileChecksumEntry
		{
			private string fileName;

			public string FileName
			{
				get
				{
					return this.fileName;
				}
				set
				{
					this.fileName = value;
				}
			}

			private string checksum = string.Empty;

			public string Checksum
			{
				get
				{
					return this.checksum;
				}
				set
				{
					this.checksum = value;
				}
			}

			private string location;

			public string Location
			{
				get
				{
					return this.location;
				}
				set
				{
					this.location = value;
				}
			}

			private long length;

			public long Length
			{
				get
				{
					return this.length;
				}
				set
				{
					this.length = value;
				}
			}

			private long offset;

			public long Offset
			{
				get
				{
					return this.offset;
				}
				set
				{
					this.offset = value;
				}
			}
		}

		/// <summary>
		/// No setter here checks its value, so nothing stops Current from falling outside Start and
		/// End, or Start from exceeding End.
		/// </summary>
		private sealed class UpgradeStepProgress
		{
			private WindowsPartitionManager.Models.WindowsQuickUpgradeStepData step;

			/// <summary>
			/// 已声明的步骤
			/// </summary>
			public WindowsPartitionManager.Models.WindowsQuickUpgradeStepData Step
			{
				get
				{
					return this.step;
				}
				set
				{
					this.step = value;
				}
			}

			private double start;

			/// <summary>
			/// 步骤的进度范围下限
			/// </summary>
			public double Start
			{
				get
				{
					return this.start;
				}
				set
				{
					this.start = value;
				}
			}

			private double end;

			/// <summary>
			/// 步骤的进度范围上限
			/// </summary>
			public double End
			{
				get
				{
					return this.end;
				}
				set
				{
					this.end = value;
				}
			}

			private double current;

			/// <summary>
			/// 该步骤当前的进度
			/// </summary>
			public double Current
			{
				get
				{
					return this.current;
				}
				set
				{
					this.current = value;
				}
			}

			/// <summary>
			/// StartTime is stored as a double, not as a DateTime like FinishTime, so the two
			/// cannot be subtracted from each other directly.
			/// </summary>
			private double startTime;

			/// <summary>
			/// 开始的时间
			/// </summary>
			public double StartTime
			{
				get
				{
					return this.startTime;
				}
				set
				{
					this.startTime = value;
				}
			}

			private System.DateTime finishTime;

			/// <summary>
			/// 完成的时间
			/// </summary>
			public System.DateTime FinishTime
			{
				get
				{
					return this.finishTime;
				}
				set
				{
					this.finishTime = value;
				}
			}

			/// <summary>
			/// HasCompleted starts false, and FinishTime holds DateTime.MinValue until it is set.
			/// </summary>
			private bool hasCompleted;

			/// <summary>
			/// 是否已经成功完成
			/// </summary>
			public bool HasCompleted
			{
				get
				{
					return this.hasCompleted;
				}
				set
				{
					this.hasCompleted = value;
				}
			}
		}
	}
}
