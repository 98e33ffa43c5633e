using System;
using System.Linq;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The recovery's texts, by key, and the texts that tell what a recovery does to the partitions.
    /// </summary>
    public class DynamicSet
    {
        public static DynamicSet Instance { get; } = new DynamicSet();

        public static string FindText(string key)
        {
            return IoC.Get<ILanguageManager>().GetString(key);
        }

        /// <summary>
        /// A recovery effect as it is shown: the text of its key.
        /// </summary>
        public static DynamicSetFormat AnalyzeDynamicSetFormat(string value)
        {
            return new DynamicSetFormat { AnalyzeText = string.IsNullOrWhiteSpace(value) ? string.Empty : FindText(value) };
        }

        /// <summary>
        /// Hands each effect of the recovery on the named partitions to the callback, once each.
        /// </summary>
        public void AnalyzeRecoveryEffectsFormat(Action<string> callback, string[] values)
        {
            foreach (string value in values.Distinct())
            {
                callback(value);
            }
        }
    }

    public class DynamicSetFormat
    {
        public string AnalyzeText { get; set; }
    }
}
