namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The operation a request to the clone back end asks for, and the ends a message goes between.
    /// </summary>
    public enum LibOperType
    {
        ClonePartition
    }

    public enum LibMsgFromType
    {
        UIToLibCloneTool,
        LibCloneToolToUI
    }
}
