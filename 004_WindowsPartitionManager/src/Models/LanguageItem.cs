/*
 * Wraps one LanguageItemInfo in a SelectedBindBase-derived item, adding no logic.
 */
using TS.Language;

namespace WindowsPartitionManager.Models
{
	public class LanguageItem : SelectedBindBase
	{
		public LanguageItemInfo Info
		{
			get;
			set;
		}
	}
}
