using System;

namespace WindowsPartitionManager.Models
{
    public static class EnumValueExtensions
    {
        /// <summary>
        /// The value as a member of T, which shares its numbers.
        /// </summary>
        public static T FindValueAttribute<T>(this Enum value) where T : struct, Enum
        {
            return (T)Enum.ToObject(typeof(T), value);
        }
    }
}
