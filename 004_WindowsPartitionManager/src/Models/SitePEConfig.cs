namespace WindowsPartitionManager.Models {
    /// <summary>
    /// One rescue image download setup per sales site; each property may be null when a site has no
    /// entry.
    /// </summary>
    public class SitePEConfig {
        /// <summary>
        /// telriRel
        /// </summary>
        public PEDownLoadConfig _telriRel { get; set; }

        /// <summary>
        /// telriRel
        /// </summary>
        public PEDownLoadConfig _telriRelNet { get; set; }

        /// <summary>
        /// NXZ
        /// </summary>
        public PEDownLoadConfig NXZ { get; set; }

        /// <summary>
        /// GaltaVia
        /// </summary>
        public PEDownLoadConfig GaltaVia { get; set; }

        /// <summary>
        /// GaltaVia
        /// </summary>
        public PEDownLoadConfig GaltaViaNet { get; set; }

        /// <summary>
        /// PPCBing
        /// </summary>
        public PEDownLoadConfig PPCBing { get; set; }

        /// <summary>
        /// The site's PE entry: its name, short name, image file, size and date.
        /// </summary>
        public string Name { get; set; }

        public string ShortName { get; set; }

        public string FileName { get; set; }

        public ulong Size { get; set; }

        public System.DateTime DateTime { get; set; }
    }
}
