namespace WindowsPartitionManager.Installation
{
	internal sealed partial class InstallationHelper
	{
		/// <summary>
		/// Holds the outcome of InstallFirstSuccessfulAsync. Index is the successful candidate, or
		/// the candidate count when none succeeded.
		/// </summary>
		internal sealed class InstallationResult
		{
			private bool success;
			private int exitCode;
			private int index;

			public bool Success
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return success;
				}

				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				internal set
				{
					success = value;
				}
			}

			public int ExitCode
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return exitCode;
				}

				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				internal set
				{
					exitCode = value;
				}
			}

			public int Index
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return index;
				}

				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				internal set
				{
					index = value;
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public InstallationResult()
			{
			}
		}
	}
}
