using System;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// A burn that failed for a reason of its own; ErrorCode stays UNDEFINED_ERROR unless one is given.
    /// </summary>
    public class BurnException : Exception
    {
        public BurnException(string message) : base(message)
        {
        }

        public BurnErrorCode ErrorCode { get; } = BurnErrorCode.UNDEFINED_ERROR;
    }
}
