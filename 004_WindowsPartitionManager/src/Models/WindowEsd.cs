/*
 * Describes one Windows image file entry as a set of string fields covering the file and its path,
 * language, edition, architecture, size and SHA-1 text. Every value, including ones that look
 * numeric or like flags, is kept as text. Each property is a plain field accessor with no parsing
 * or checks.
 */
using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    public class WindowEsd
    {
        #region 变量定义

        private string fileName, languageCode, language, edition, architecture, size, sha1;
        private string filePath, architecture_Loc, edition_Loc, isRetailOnly;

        #endregion 变量定义

        #region 公共属性

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string LanguageCode
        {
            get { return languageCode; }
            set { languageCode = value; }
        }

        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        public string Edition
        {
            get { return edition; }
            set { edition = value; }
        }

        public string Architecture
        {
            get { return architecture; }
            set { architecture = value; }
        }

        /// <summary>
        /// Size is a string, so any unit or formatting comes from whoever sets it, and no
        /// arithmetic is done on it here.
        /// </summary>
        public string Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Holds the hash as text only; nothing in this class computes or compares it.
        /// </summary>
        public string Sha1
        {
            get { return sha1; }
            set { sha1 = value; }
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public string Architecture_Loc
        {
            get { return architecture_Loc; }
            set { architecture_Loc = value; }
        }

        public string Edition_Loc
        {
            get { return edition_Loc; }
            set { edition_Loc = value; }
        }

        /// <summary>
        /// Kept as a string rather than a bool, so callers must compare the text themselves.
        /// </summary>
        public string IsRetailOnly
        {
            get { return isRetailOnly; }
            set { isRetailOnly = value; }
        }

        #endregion 公共属性
    }
}
