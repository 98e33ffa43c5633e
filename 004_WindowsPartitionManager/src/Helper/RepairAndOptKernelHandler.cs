using System.IO;
using System.Xml.Serialization;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The recovery command the repair kernel reads from its XML file: the command, the module, the
    /// request as JSON, the memory it may use and the disk.
    /// </summary>
    public class RepairAndOptKernelHandler
    {
        public const string RepairXmlFileName = "RepairAndOpt.xml";

        public int CtrlCmd { get; set; }

        public string Data { get; set; }

        public int Module { get; set; }

        public string PackageSize { get; set; }

        public string CPUSize { get; set; }

        public int DiskNumber { get; set; }

        public string ToXml()
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(RepairAndOptKernelHandler)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static RepairAndOptKernelHandler FromXml(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (RepairAndOptKernelHandler)new XmlSerializer(typeof(RepairAndOptKernelHandler)).Deserialize(reader);
            }
        }
    }
}
