/*
 * Keeps static state shared across the process: a case-insensitive table from language display
 * names to integer codes, a few flags, a resize click counter and an ordered, duplicate-free list
 * of resize step numbers. ResetOperateProcess sets that list to null, so AddResizeOperateProcess
 * recreates it and ResizeOperateProcessToStr returns null until a value is added again.
 */
using System;
using System.Collections.Generic;

namespace WindowsPartitionManager.Helper
{
    public class ContextHelper
    {
        /// <summary>
        /// Lookups use ordinal case-insensitive comparison, so "ENGLISH" finds 1; the two entries
        /// mapped to 3 share that code, so codes are not unique per key.
        /// </summary>
        public static readonly Dictionary<string, int> _languageDic = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            {"English",1 },
            {"简体中文",2 },
            {"臺灣正體",3 },
            {"繁體中文",3 },
            {"にほんご",4 },
            {"한국어",5 },
            {"Português",6 },
            {"Espãnol",7 },
            {"Deutsch",8 },
            {"Việt Nam",9 },
            {"italiano",10 },
            {"Русский",11 },
            {"Indonesia",12 },
            {"Türkçe",13 },
            {"Français",14 },
            {"Nederlands",15 },
            {"Svensk",16 },
            {"Polska",17 },
            {"Suomi",18 },
            {"Dansk",19 },
            {"Čeština",20 },
            {"Norsk",21 },
            {"Română",22 },
            {"Magyar",23 },
            {"日本語(新宋体)",24 },
            {"한국어(맑은 고딕)",25 },
            {"한국어(Microsoft YaHei)",26 },
            {"Português(Malgun Gothic)",27 },
            {"Português(Microsoft Yahei)",28 },
            {"Português(微软雅黑)",29 },
            {"Deutsch(微软雅黑)",30 },
            {"Romanian(Microsoft Yahei)",31 },
            {"Romanian(微软雅黑)",32 },
            {"Türkçe(微软雅黑)",33 },
            {"Türkçe(Microsoft Yahei)",34 },
            {"Türkçe(Microsoft Yahei UI)",35 },
            {"العربية",36 },
            {"Português - Brasil",37 },
            {"Português - Portugal",38 },
        };


        public static bool IsFirstDiskExceptionApp = true;

        public static bool IsResizeUploadDiskLayoutInfo = false;

        /// <summary>
        /// Expression-bodied getter, so it always returns true and cannot be set.
        /// </summary>
        public static bool IsSuggestionBoxEnabled => true;

        public static int PartManagerClickResizeCount { get; set; } = 0;
        public static List<int> PartManagerResizeOperateProcess { get; set; } = new List<int>();
        public static bool PartManagerOperateHaveResize { get; set; } = false;

        public static void GrowingClickResizeCount()
        {
            PartManagerClickResizeCount += 1;
        }


        public static void ResetClickResizeCount()
        {
            PartManagerClickResizeCount = 0;
        }


        /// <summary>
        /// The null check recreates the list after ResetOperateProcess; values already present are
        /// skipped, so adding 2, 5, 2 leaves [2, 5] in first-insertion order.
        /// </summary>
        public static void AddResizeOperateProcess(int num_value)
        {
            if (PartManagerResizeOperateProcess == null)
            {
                PartManagerResizeOperateProcess = new List<int>();
            }
            if (!PartManagerResizeOperateProcess.Contains(num_value))
            {
                PartManagerResizeOperateProcess.Add(num_value);
            }
        }


        public static string ResizeOperateProcessToStr()
        {
            // Starting from null makes a null or empty list return null, not an empty string; for
            // [2, 5, 7] the first item gives "2", then ",5" and ",7" are appended, giving "2,5,7".
            string text = null;
            if (PartManagerResizeOperateProcess != null)
            {
                foreach (int item in PartManagerResizeOperateProcess)
                {
                    if (text == null)
                    {
                        text = "" + item;
                    }
                    else
                    {
                        text = text + "," + item;
                    }
                }
            }
            return text;
        }


        public static void ResetOperateProcess()
        {
            // Sets null rather than clearing, so readers of the property may get null until
            // AddResizeOperateProcess runs.
            PartManagerResizeOperateProcess = null;
        }
    }
}
