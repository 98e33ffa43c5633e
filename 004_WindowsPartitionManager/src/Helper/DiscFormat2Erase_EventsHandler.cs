namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Erase progress from DDiscFormat2EraseEvents.Update, in seconds.
    /// </summary>
    public delegate void DiscFormat2Erase_EventsHandler(object sender, int elapsedTime, int estimatedTotalSeconds);
}
