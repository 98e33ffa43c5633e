namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A command for a module of the base library, with or without data.
    /// </summary>
    public class BinaryBase : BaseLibCommunicationSendInfo<string>
    {
        public BinaryBase(ControlCmdType cmdType, ModuleIdType moduleId, bool hasData)
        {
            Control_cmd = cmdType;
            Module_id = moduleId;
            Has_data = hasData;
        }
    }
}
