using System;

namespace WindowsPartitionManager.Installation
{
	internal sealed partial class InstallationHelper
	{
		/// <summary>
		/// Carries a kind, target, error code and attempt number. Related can link another
		/// installation failure.
		/// </summary>
		internal sealed class InstallationException : Exception
		{
			private nA6Tr725HyjR7uHl0XE kind;
			private string target;
			private int errorCode;
			private int attempt;
			private InstallationException related;

			public nA6Tr725HyjR7uHl0XE Kind
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return kind;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private set
				{
					kind = value;
				}
			}

			public string Target
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return target;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private set
				{
					target = value;
				}
			}

			public int ErrorCode
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return errorCode;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private set
				{
					errorCode = value;
				}
			}

			public int Attempt
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return attempt;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private set
				{
					attempt = value;
				}
			}

			/// <summary>
			/// This is the only property settable from outside the class, so a related failure can
			/// be attached after construction.
			/// </summary>
			public InstallationException Related
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return related;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				internal set
				{
					related = value;
				}
			}
		}
	}
}
