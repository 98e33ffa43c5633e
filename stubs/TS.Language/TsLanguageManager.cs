// Stand-in for TS.Language's TsLanguageManager: the interface texts of the Windows operations by key;
// no string table ships, so each text is its key's translation, which falls back to the key.
namespace TS.Language
{
    public static class TsLanguageManager
    {
        public static LanguageResources LanguageResources { get; } = new LanguageResources();
    }

    public class LanguageResources
    {
        public string ErrCommon_Title => nameof(ErrCommon_Title).Translate();

        public string DiskOpt_None_Restore_point_error => nameof(DiskOpt_None_Restore_point_error).Translate();

        public string DiskOpt_Illegal_DiskOperate => nameof(DiskOpt_Illegal_DiskOperate).Translate();

        public string Win_Update_refuse_append_win => nameof(Win_Update_refuse_append_win).Translate();

        public string Os_Oper_Missing_EFI_Txt => nameof(Os_Oper_Missing_EFI_Txt).Translate();

        public string Os_Oper_WinDown_Frist_Win_Bugou => nameof(Os_Oper_WinDown_Frist_Win_Bugou).Translate();
    }
}
