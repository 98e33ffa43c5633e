namespace WindowsPartitionManager.Language
{
    /// <summary>
    /// The interface texts of the cleanup screen by key; no string table ships, so each text is its key.
    /// </summary>
    public class Languages
    {
        public static Languages Current { get; } = new Languages();

        public string S_Loading => nameof(S_Loading);

        public string Swps_No_51 => nameof(Swps_No_51);

        public string Swps_No_66 => nameof(Swps_No_66);

        public string Swps_No_67 => nameof(Swps_No_67);

        public string Swps_No_68 => nameof(Swps_No_68);

        public string Swps_No_69 => nameof(Swps_No_69);

        public string Swps_No_70 => nameof(Swps_No_70);

        public string Swps_No_71 => nameof(Swps_No_71);

        public string Swps_No_74 => nameof(Swps_No_74);

        public string Swps_No_75 => nameof(Swps_No_75);

        public string Swps_No_76 => nameof(Swps_No_76);

        public string Swps_No_77 => nameof(Swps_No_77);

        public string Swps_No_78 => nameof(Swps_No_78);

        public string Swps_No_79 => nameof(Swps_No_79);

        public string Swps_No_80 => nameof(Swps_No_80);

        public string Swps_No_121 => nameof(Swps_No_121);

        public string Swps_No_130 => nameof(Swps_No_130);

        public string Swps_No_131 => nameof(Swps_No_131);

        public string Swps_No_132 => nameof(Swps_No_132);

        public string Swps_No_407 => nameof(Swps_No_407);
    }
}
