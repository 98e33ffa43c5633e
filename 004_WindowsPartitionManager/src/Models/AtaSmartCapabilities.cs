/*
 * Keeps a list of raw capability integers alongside nine boolean capability flags. Nothing in this
 * class computes the flags from the list or keeps the two consistent, so they can disagree.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class AtaSmartCapabilities
    {
        /// <summary>
        /// Null until assigned; callers should not assume an empty list.
        /// </summary>
        public List<int> Values { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// All nine flags from here down start true, so an instance where none of them is set
        /// reports every capability as supported or enabled. Any code that relies on a flag being
        /// false has to set it explicitly.
        /// </summary>
        public bool Exec_offline_immediate_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Offline_is_aborted_upon_new_cmd { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Offline_surface_scan_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Self_tests_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Conveyance_self_test_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Selective_self_test_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Attribute_autosave_enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Error_logging_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Gp_logging_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
    }
}
