using System;
using Microsoft.Win32.SafeHandles;
using NLog;

namespace WindowsPartitionManager.Helper.DiskDrive
{
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/aa363858.aspx
    /// </summary>
    [Flags]
    public enum EFileAccess : uint
    {
        /// <summary>
        /// 0x80000000 is outside the range of int, so the enum is backed by uint. GenericRead |
        /// GenericWrite gives 0xC0000000 for read-write access.
        /// </summary>
        GenericRead = 0x80000000,
        GenericWrite = 0x40000000,
        GenericExecute = 0x20000000,
        /// <summary>
        /// GenericAll asks for every access right at once, so opening can fail where a narrower
        /// mask would succeed.
        /// </summary>
        GenericAll = 0x10000000,
    }

    [Flags]
    public enum EFileShare : uint
    {
        /// <summary>
        /// None means no sharing: while this handle stays open, any other attempt to open the same
        /// object fails.
        /// </summary>
        None = 0x00000000,

        /// <summary>
        /// Enables subsequent open operations on an object to request read access.
        /// Otherwise, other processes cannot open the object if they request read access.
        /// If this flag is not specified, but the object has been opened for read access, the function fails.
        /// </summary>
        Read = 0x00000001,

        /// <summary>
        /// Enables subsequent open operations on an object to request write access.
        /// Otherwise, other processes cannot open the object if they request write access.
        /// If this flag is not specified, but the object has been opened for write access, the function fails.
        /// </summary>
        Write = 0x00000002,

        /// <summary>
        /// Enables subsequent open operations on an object to request delete access.
        /// Otherwise, other processes cannot open the object if they request delete access.
        /// If this flag is not specified, but the object has been opened for delete access, the function fails.
        /// </summary>
        Delete = 0x00000004,
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/aa363858.aspx
    /// </summary>
    public enum ECreationDisposition : uint
    {
        /// <summary>
        /// Creates a new file. The function fails if a specified file exists.
        /// </summary>
        New = 1,

        /// <summary>
        /// Creates a new file, always.
        /// If a file exists, the function overwrites the file, clears the existing attributes, combines the specified file attributes,
        /// and flags with FILE_ATTRIBUTE_ARCHIVE, but does not set the security descriptor that the SECURITY_ATTRIBUTES structure specifies.
        /// </summary>
        CreateAlways = 2,

        /// <summary>
        /// Opens a file. The function fails if the file does not exist.
        /// </summary>
        OpenExisting = 3,

        /// <summary>
        /// Opens a file, always.
        /// If a file does not exist, the function creates a file as if dwCreationDisposition is CREATE_NEW.
        /// </summary>
        OpenAlways = 4,

        /// <summary>
        /// Opens a file and truncates it so that its size is 0 (zero) bytes. The function fails if the file does not exist.
        /// The calling process must open the file with the GENERIC_WRITE access right.
        /// </summary>
        TruncateExisting = 5
    }
}
