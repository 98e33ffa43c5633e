using System;
using System.ComponentModel;
using System.Reflection;

namespace WindowsPartitionManager.Helper
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The enum member the text names (case as written), else the fallback.
        /// </summary>
        public static T ToEnum<T>(this string text, T fallback) where T : struct, Enum
        {
            return Enum.TryParse(text, out T value) && Enum.IsDefined(typeof(T), value) ? value : fallback;
        }

        /// <summary>
        /// The member's Description attribute, else its name.
        /// </summary>
        public static string GetDescription<T>(this T value) where T : struct, Enum
        {
            FieldInfo field = typeof(T).GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
