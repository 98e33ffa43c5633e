/*
 * Stores three long fields, Naa, Oui and Id, each set independently; nothing here combines them
 * into one value.
 */
namespace WindowsPartitionManager.Models
{
    public class WorldWideName
    {
        public long Naa
        {
            get;
            set;
        }

        public long Oui
        {
            get;
            set;
        }

        public long Id
        {
            get;
            set;
        }
    }
}
