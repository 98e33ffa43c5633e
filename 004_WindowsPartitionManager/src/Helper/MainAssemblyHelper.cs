using System;
using System.Reflection;
using TS.MvvmLight;
using System.IO;
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Helper
{
    public static class MainAssemblyHelper
    {
        public static readonly string Title;
        public static readonly string Trademark;
        public static readonly string Copyright;
        public static readonly string Version;
        public static readonly string Version3;
        public static readonly DateTime ReleaseTime;
        public static readonly bool IsNXZ;

        public static readonly bool IsPPCBing;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MainAssemblyHelper()
        {
            Title = string.Empty;
            Trademark = string.Empty;
            Copyright = string.Empty;
            Version = string.Empty;
            Version3 = string.Empty;
            ReleaseTime = DateTime.Now;
            IsNXZ = false;
            IsPPCBing = false;
            if (ViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            var assembly = Assembly.GetExecutingAssembly();
            Version = assembly.GetName().Version.ToString(4);
            Version3 = assembly.GetName().Version.ToString(3);
            // The release time is the assembly file's last write time on disk, so copying or
            // rewriting the file changes it.
            ReleaseTime = File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location);
            Title = CustomAttributeExtensions.GetCustomAttribute<AssemblyTitleAttribute>(assembly).Title;
            Trademark = CustomAttributeExtensions.GetCustomAttribute<AssemblyTrademarkAttribute>(assembly).Trademark;
            Copyright = CustomAttributeExtensions.GetCustomAttribute<AssemblyCopyrightAttribute>(assembly).Copyright;
            // The comparison ignores case, and both flags stay false unless the trademark matches
            // exactly.
            IsNXZ = Trademark.Equals("<unreadable string 41678>", StringComparison.OrdinalIgnoreCase);
            IsPPCBing = Trademark.Equals("<unreadable string 41628>", StringComparison.OrdinalIgnoreCase);
        }
    }
}
