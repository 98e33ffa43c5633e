namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A switch from one screen to another, and the view model that asks for it.
    /// </summary>
    public class PageInfo
    {
        public PageInfo(PageType targetPage, PageType sourcePage, object sender)
        {
            TargetPage = targetPage;
            SourcePage = sourcePage;
            Sender = sender;
        }

        public PageType TargetPage { get; }

        public PageType SourcePage { get; }

        public object Sender { get; }
    }
}
