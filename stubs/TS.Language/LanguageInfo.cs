// Stand-in for the outside localisation library TS.Language: its named interface texts, each the
// translation of its own key.
namespace TS.Language
{
    public static class LanguageInfo
    {
        public static string tid_top_tip => "tid_top_tip".Translate();
        public static string tid_main_partition_max => "tid_main_partition_max".Translate();
        public static string tid_main_clone_disk_fail => "tid_main_clone_disk_fail".Translate();
        public static string tid_prepare_clone_failed => "tid_prepare_clone_failed".Translate();
        public static string tid_clone_failed => "tid_clone_failed".Translate();
        public static string tid_clone_selcttarget => "tid_clone_selcttarget".Translate();
        public static string tid_clone_change_style_gpt_error_mbr_support => "tid_clone_change_style_gpt_error_mbr_support".Translate();
        public static string tid_clone_change_style_gpt_error_mbr_support_server => "tid_clone_change_style_gpt_error_mbr_support_server".Translate();
        public static string tid_clone_mbr_to_gpt_disk_tip => "tid_clone_mbr_to_gpt_disk_tip".Translate();
        public static string tid_clone_msg1 => "tid_clone_msg1".Translate();
        public static string tid_clone_request_restart => "tid_clone_request_restart".Translate();
        public static string tid_clone_stop_tip => "tid_clone_stop_tip".Translate();

        /// <summary>
        /// A format text: {0} takes the smallest space a migration needs.
        /// </summary>
        public static string tid_migrate_minspace => "tid_migrate_minspace {0}".Translate();
    }
}
