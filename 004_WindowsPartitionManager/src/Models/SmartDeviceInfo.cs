/*
 * Describes a device with four free-form strings: Name, Info_name, Type and Protocol. Each
 * defaults to null and accepts any text, so callers must handle missing values.
 */
using System;

namespace WindowsPartitionManager.Models
{
    public class SmartDeviceInfo
    {
        public string Name
        {
            get;
            set;
        }

        public string Info_name
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }

        public string Protocol
        {
            get;
            set;
        }
    }
}
