/*
 * Holds one attribute row for display: its name, status, worst value and original value, each
 * stored through the base Set helper.
 */
namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Selection comes from SelectedBindBase: setting IsSelected notifies bindings, while setting
    /// IsSelectedCheck updates the flag silently.
    /// </summary>
    public class ShowAttribute : SelectedBindBase
    {
        AttributeStatus attributeStatus;
        public AttributeStatus AttributeStatus
        {
            get { return attributeStatus; }
            set { Set(ref attributeStatus, value); }
        }

        double worstValue;
        public double WorstValue
        {
            get { return worstValue; }
            set { Set(ref worstValue, value); }
        }

        string attributesName;
        public string AttributesName
        {
            get { return attributesName; }
            set { Set(ref attributesName, value); }
        }

        double originValue;
        public double OriginValue
        {
            get { return originValue; }
            set { Set(ref originValue, value); }
        }
    }
}
