/*
 * Plain property classes for an AI scan: a task description, a set of locale and platform strings,
 * and a generic result wrapper holding a code, a message and a typed payload. String properties
 * start empty rather than null.
 */
namespace WindowsPartitionManager.Helper
{
    public class AIScanInfo
    {
        public string mod { get; set; } = "";
        public string log_folder { get; set; } = "";
        public int task_id { get; set; } = 0;
        public int disk_index { get; set; }=0;
        public long disk_offset { get; set; } = 0;
        public long total_size { get; set; } = 0;
        public int file_system { get; set; }= 0;
        public int device_type { get; set; } = 0;
        /// <summary>
        /// Starts true, unlike every other property here, which starts at zero or an empty string.
        /// </summary>
        public bool interface_type { get; set; } = true;
    }

    public class AIScanConfig
    {
        public string Version { get; set; }="";
        public string Country { get; set; } = "";
        public string Language { get; set; } = "";
        public string Site { get; set; } = "";
        public string Platform { get; set; } = "";
    }

    public class AIScanReturn<T>
    {
        public int Code { get; set; }
        public string Message { get; set; }="";
        public T Data { get; set; }
    }
}
