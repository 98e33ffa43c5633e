/*
 * Defines two plain data holders, one for the outcome of a BitLocker unlock attempt and one for a
 * volume's BitLocker details, each with a ToString that builds a one-line Chinese summary.
 */
namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// BitLocker解锁结果
    /// </summary>
    public class BitLockerUnlockResult
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public uint ErrorCode { get; set; }
        public BitLockerVolumeStatus Status { get; set; }
        
        public override string ToString()
        {
            // On failure the code is printed as eight uppercase hex digits, so ErrorCode 5 shows
            // as 0x00000005; ErrorMessage and ErrorCode are not read on success.
            return Success 
                ? "BitLocker解锁成功" 
                : $"BitLocker解锁失败: {ErrorMessage} (错误代码: 0x{ErrorCode:X8})";
        }
    }

    /// <summary>
    /// BitLocker卷信息
    /// </summary>
    public class BitLockerVolumeInfo
    {
        public string VolumePath { get; set; }
        public string DriveLetter { get; set; }
        public BitLockerVolumeStatus Status { get; set; }
        public double EncryptionPercentage { get; set; }
        public string ProtectionStatus { get; set; }
        public string VolumeType { get; set; }
        public bool IsBitLockerEnabled { get; set; }
        public string DeviceID { get; set; }
        
        public override string ToString()
        {
            // F1 rounds to one decimal place, so an EncryptionPercentage of 42.46 appears as
            // 42.5%.
            return $"卷: {DriveLetter}, 状态: {Status}, 加密: {EncryptionPercentage:F1}%, 保护: {ProtectionStatus}";
        }
    }
}
