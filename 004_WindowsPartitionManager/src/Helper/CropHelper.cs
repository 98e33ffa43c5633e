namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The disk enumeration helper process: its name, its pipe and the arguments that name that pipe.
    /// </summary>
    public static class CropHelper
    {
        public const string CropProcessName = "WindowsPartitionManager.CropHelper";

        public const string CropPipeName = "WindowsPartitionManager_crop_method";

        public const string CropArguments = CropPipeName;
    }
}
