/*
 * Defines the root object that Json.NET fills when it deserializes a smartctl JSON report. Each
 * property is bound to a snake_case key by its JsonProperty attribute, and most sections are
 * nested model classes. Fields for ATA and NVMe drives sit side by side. Any key missing from the
 * input keeps its initializer, so object sections stay null and numeric fields stay 0.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Callers must null-check each object section before reading into it, since deserialization
    /// leaves an absent section null rather than giving it an empty instance.
    /// </summary>
    public class SmartInfo
    {
        /// <summary>
        /// The report's format version is held as a list of integers, not as a single number or
        /// string.
        /// </summary>
        [JsonProperty(PropertyName = "json_format_version")]
        public List<int> Json_format_version { get; set; } = null;
        [JsonProperty(PropertyName = "smartctl")]
        public SmartctlInfo Smartctl { get; set; } = null;
        [JsonProperty(PropertyName = "local_time")]
        public LocalTime Local_time { get; set; } = null;
        [JsonProperty(PropertyName = "device")]
        public SmartDeviceInfo Device { get; set; } = null;
        [JsonProperty(PropertyName = "model_family")]
        public string Model_family { get; set; } = null;
        [JsonProperty(PropertyName = "model_name")]
        public string Model_name { get; set; } = null;
        [JsonProperty(PropertyName = "serial_number")]
        public string Serial_number { get; set; } = null;
        [JsonProperty(PropertyName = "wwn")]
        public WorldWideName Wwn { get; set; } = null;
        [JsonProperty(PropertyName = "firmware_version")]
        public string Firmware_version { get; set; } = null;
        [JsonProperty(PropertyName = "user_capacity")]
        public UserCapacity User_capacity { get; set; } = null;
        /// <summary>
        /// Block sizes, rotation rate and the other long fields default to 0, so a missing key
        /// cannot be told apart from a value that was reported as 0.
        /// </summary>
        [JsonProperty(PropertyName = "logical_block_size")]
        public long Logical_block_size { get; set; } = 0;
        [JsonProperty(PropertyName = "physical_block_size")]
        public long Physical_block_size { get; set; } = 0;
        [JsonProperty(PropertyName = "rotation_rate")]
        public long Rotation_rate { get; set; } = 0;
        [JsonProperty(PropertyName = "trim")]
        public TrimInfo Trim { get; set; } = null;
        /// <summary>
        /// This is nullable, unlike the other scalar fields, so null means the key was absent while
        /// false means it was reported as false.
        /// </summary>
        [JsonProperty(PropertyName = "in_smartctl_database")]
        public bool? In_smartctl_database { get; set; } = null;
        [JsonProperty(PropertyName = "ata_version")]
        public AtaVersionInfo Ata_version { get; set; } = null;
        [JsonProperty(PropertyName = "sata_version")]
        public SataVersionInfo Sata_version { get; set; } = null;
        [JsonProperty(PropertyName = "interface_speed")]
        public InterfaceSpeedInfo Interface_speed { get; set; } = null;
        [JsonProperty(PropertyName = "smart_support")]
        public SmartSupportInfo Smart_support { get; set; } = null;
        [JsonProperty(PropertyName = "smart_status")]
        public SmartStatusInfo Smart_status { get; set; } = null;
        /// <summary>
        /// The ata_* sections here and the nvme_* sections below describe different drive
        /// interfaces, so code that reads one family should not assume the other family is
        /// populated.
        /// </summary>
        [JsonProperty(PropertyName = "ata_smart_data")]
        public AtaSmartData Ata_smart_data { get; set; } = null;
        [JsonProperty(PropertyName = "ata_sct_capabilities")]
        public AtaSctCapabilities Ata_sct_capabilities { get; set; } = null;
        [JsonProperty(PropertyName = "ata_smart_attributes")]
        public AtaSmartAttributes Ata_smart_attributes { get; set; } = null;
        [JsonProperty(PropertyName = "power_on_time")]
        public PowerOnTime Power_on_time { get; set; } = null;
        [JsonProperty(PropertyName = "power_cycle_count")]
        public long Power_cycle_count { get; set; } = 0;
        [JsonProperty(PropertyName = "temperature")]
        public Temperature Temperature { get; set; } = null;
        [JsonProperty(PropertyName = "nvme_pci_vendor")]
        public NvmePciVendorInfo Nvme_pci_vendor { get; set; } = null;
        [JsonProperty(PropertyName = "nvme_ieee_oui_identifier")]
        public long Nvme_ieee_oui_identifier { get; set; } = 0;
        [JsonProperty(PropertyName = "nvme_total_capacity")]
        public long Nvme_total_capacity { get; set; } = 0;
        [JsonProperty(PropertyName = "nvme_unallocated_capacity")]
        public long Nvme_unallocated_capacity { get; set; } = 0;
        [JsonProperty(PropertyName = "nvme_controller_id")]
        public long Nvme_controller_id { get; set; } = 0;
        [JsonProperty(PropertyName = "nvme_version")]
        public NvmeVersionInfo Nvme_version { get; set; } = null;
        [JsonProperty(PropertyName = "nvme_number_of_namespaces")]
        public long Nvme_number_of_namespaces { get; set; } = 0;
        /// <summary>
        /// This stays null, not empty, when the report has no nvme_namespaces key, while an empty
        /// JSON array gives an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "nvme_namespaces")]
        public List<NvmeNamespaceInfo> Nvme_namespaces { get; set; } = null;
        [JsonProperty(PropertyName = "nvme_smart_health_information_log")]
        public NvmeSmartHealthInformationLog Nvme_smart_health_information_log { get; set; } = null;
        [JsonProperty(PropertyName = "ata_smart_error_log")]
        public AtaSmartErrorLog Ata_smart_error_log { get; set; } = null;
        [JsonProperty(PropertyName = "ata_smart_self_test_log")]
        public AtaSmartSelfTestLog Ata_smart_self_test_log { get; set; } = null;
        [JsonProperty(PropertyName = "ata_smart_selective_self_test_log")]
        public AtaSmartSelectiveSelfTestLog Ata_smart_selective_self_test_log { get; set; } = null;

        /// <summary>
        /// Index has no JsonProperty attribute, so it is tied to no snake_case key in the report
        /// and stays 0 after deserialization unless the input holds a key that matches its own
        /// name.
        /// </summary>
        public int Index { get; set; } = 0;
    }
}
