namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// 保存折扣之类的信息
    /// </summary>
    public class LicenseInfo
    {
        public string TradeName { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public string WeekLicense { get; set; }
        /// <summary>
        /// 折扣价格
        /// </summary>
        public string DiscountWeekLicense { get; set; }

        /// <summary>
        /// 月会员价格
        /// </summary>
        public string MonthLicense { get; set; }

        /// <summary>
        /// 打折月会员价格
        /// </summary>
        public string DiscountMonthLicense { get; set; }
        /// <summary>
        /// 年会员价格
        /// </summary>
        public string YearLicense { get; set; }
        /// <summary>
        /// 打折年会员价格
        /// </summary>
        public string DiscountYearLicense { get; set; }

        /// <summary>
        /// 一生会员价格
        /// </summary>
        public string LifetimeLicense { get; set; }

        /// <summary>
        /// 打折一生会员价格
        /// </summary>
        public string DiscountLifetimeLicense { get; set; }

        /// <summary>
        /// 单元
        /// </summary>
        public string Unit { get; set; }
    }
}
