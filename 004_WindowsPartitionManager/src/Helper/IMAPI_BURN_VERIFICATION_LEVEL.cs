namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// How far IMAPI2 checks a written disc (imapi2.h).
    /// </summary>
    public enum IMAPI_BURN_VERIFICATION_LEVEL
    {
        IMAPI_BURN_VERIFICATION_NONE = 0,
        IMAPI_BURN_VERIFICATION_QUICK = 1,
        IMAPI_BURN_VERIFICATION_FULL = 2
    }
}
