using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public partial class SmartInfoHelper
    {
        private static readonly object _locker = new object();
        private static SmartInfoHelper _instance;
        public System.Collections.Generic.List<SmartInfo> _smartInfos;

        public static SmartInfoHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_locker)
                    {
                        if (_instance == null) _instance = new SmartInfoHelper();
                    }
                }

                return _instance;
            }
        }

        public System.Collections.Generic.List<SmartInfo> SmartInfos
        {
            get { return _smartInfos; }
        }

        public SmartInfoHelper()
        {
            _smartInfos = new System.Collections.Generic.List<SmartInfo>();
        }

        public void RefreshSmartInfo()
        {
            lock (_locker)
            {
                _smartInfos = JsonToSmartInfoCollection() ?? new System.Collections.Generic.List<SmartInfo>();

                if (_smartInfos.Count == 0)
                {
                    using var searcher = new ManagementObjectSearcher(@"\\.\root\wmi",
                        "SELECT * FROM MSStorageDriver_FailurePredictData");

                    foreach (var queryObj in searcher.Get())
                    {
                        var vendorSpecific = (byte[])queryObj[@"VendorSpecific"];

                        for (var i = 2; i < 362; i += 12)
                            if (!(vendorSpecific[i] == 0 && vendorSpecific[i + 1] == 0 && vendorSpecific[i + 2] == 0 &&
                                  vendorSpecific[i + 3] == 0 && vendorSpecific[i + 4] == 0 && vendorSpecific[i + 5] == 0 &&
                                  vendorSpecific[i + 6] == 0 && vendorSpecific[i + 7] == 0 && vendorSpecific[i + 8] == 0 &&
                                  vendorSpecific[i + 9] == 0 && vendorSpecific[i + 10] == 0 && vendorSpecific[i + 11] == 0))
                                _smartInfos.Add(new SmartInfo
                                {
                                    Id = vendorSpecific[i],
                                    Flags = vendorSpecific[i + 1] * 256 + vendorSpecific[i + 2],
                                    Current = vendorSpecific[i + 3],
                                    Worst = vendorSpecific[i + 4],
                                    Raw = (long)vendorSpecific[i + 5] +
                                          ((long)vendorSpecific[i + 6] << 8) +
                                          ((long)vendorSpecific[i + 7] << 16) +
                                          ((long)vendorSpecific[i + 8] << 24) +
                                          ((long)vendorSpecific[i + 9] << 32) +
                                          ((long)vendorSpecific[i + 10] << 40)
                                });
                    }
                }
            }
        }

        public System.Collections.Generic.List<SmartInfo> JsonToSmartInfoCollection()
        {
            var smartInfos = new System.Collections.Generic.List<SmartInfo>();

            var dbName = Path.Combine(Environment.CurrentDirectory, "Configuration", "smartinfo.dat");
            using var conn = new SQLiteConnection($"Data Source={dbName};Read Only=True");
            conn.Open();
            using var sqlCommand = conn.CreateCommand();
            sqlCommand.CommandText = "SELECT Data FROM smartinfo WHERE Model = @Model";
            sqlCommand.Parameters.Add("@Model", System.Data.DbType.String);
            sqlCommand.Parameters["@Model"].Value = WindowsPartitionManager.MainWindow.DiskInfo.CleanModel;
            try
            {
                using var reader = sqlCommand.ExecuteReader();
                if (!reader.Read()) return smartInfos;
                var data = reader.GetString(0);
                var jo = JObject.Parse(data);
                var attrs = jo["ata_smart_attributes"];
                if (attrs == null) return smartInfos;
                var table = attrs["table"];
                var typeName = jo["device"]["type"].ToString();
                var heads = heads_templates.templates.ata;
                if (typeName.StartsWith(@"ac"))
                    heads = heads_templates.templates.ac;
                else if (typeName.StartsWith(@"sa"))
                    heads = heads_templates.templates.sa;
                else if (typeName.StartsWith(@"csmi"))
                    heads = heads_templates.templates.csmi;
                else if (typeName.StartsWith(@"sunsplice"))
                    heads = heads_templates.templates.sunsplice;
                else if (typeName.StartsWith(@"vsx"))
                    heads = heads_templates.templates.vsx;
                else if (typeName.StartsWith(@"asmedia"))
                    heads = heads_templates.templates.asmedia;
                else if (typeName.StartsWith(@"jmb39x"))
                    heads = heads_templates.templates.jmb39x;
                else if (typeName.StartsWith(@"jms56x"))
                    heads = heads_templates.templates.jms56x;
                else if (typeName.StartsWith(@"marvell"))
                    heads = heads_templates.templates.marvell;
                else if (typeName.StartsWith(@"realtek"))
                    heads = heads_templates.templates.realtek;
                else if (typeName.StartsWith(@"sat"))
                    heads = heads_templates.templates.sat;
                else if (typeName.StartsWith(@"scsi"))
                    heads = heads_templates.templates.scsi;
                else if (typeName.StartsWith(@"sssp"))
                    heads = heads_templates.templates.sssp;
                foreach (var e in table)
                {
                    var values = heads.Select(t => t == null ? null : e.SelectToken(t)?.ToString())
                        .ToList();
                    var smartInfo = new SmartInfo
                    {
                        Id = Convert.ToInt64(values[0]),
                        AttributeName = values[1],
                        Flags = Convert.ToInt64(values[2]),
                        ValueHex = values[3],
                        Current = values[4] == null ? 0 : Convert.ToInt64(values[4]),
                        Worst = values[5] == null ? 0 : Convert.ToInt64(values[5]),
                        Thresh = values[6] == null ? 0 : Convert.ToInt64(values[6]),
                        TypeStrings = values[7],
                        UpdatedStrings = values[8],
                        WhenFailedStrings = values[9],
                        RawType = values[10],
                        RawString = values[11],
                        RawStrings = values[12],
                    };
                    smartInfos.Add(smartInfo);
                }

                return smartInfos;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public static ShowSmartInfo ConverterSmartInfo(SmartInfo smartInfo)
        {
            var showSmartInfo = new ShowSmartInfo
            {
                Id = smartInfo.Id,
                AttributeName = smartInfo.AttributeName,
                ValueHex = smartInfo.Current.ToString("X2"),
                Current = smartInfo.Current,
                Worst = smartInfo.Worst,
                Thresh = smartInfo.Thresh,
                RawString = smartInfo.RawString,
                RawStrings = smartInfo.RawStrings,
            };
            return showSmartInfo;
        }

        private static string GetDescriptionById(SmartInfo e)
        {
            string descriptionStr;
            switch (e.Id)
            {
                case 1:
                    e.AttributeName = @"读取错误率";
                    if (WindowsPartitionManager.MainWindow.DiskInfo.MediaType == DiskMediaType.SSD)
                        e.AttributeName = @"读取出错件均纠错数";
                    descriptionStr = $@"{1}次连续的软件读取期间，使用ECC机制后磁盘处于读取状态时发生的未修复硬件错误";
                    try
                    {
                        var hexStr = Convert.ToString(e.RawValue, 2).PadLeft(48, '0');

                        var errorcount = Convert.ToInt64(hexStr.Substring(16, 32), 2);
                        descriptionStr = "1次软件读取期间,使用ECC机制后仍存在读取状态错误的次数为：" + errorcount;
                    }
                    catch (Exception)
                    {
                    }

                    break;

                case 3:
                    e.AttributeName = @"转速";
                    descriptionStr = @"主轴从静止加速到全速运转所需时间的平均时间（毫秒）";
                    break;

                case 5:
                    e.AttributeName = @"重映射扇区";
                    descriptionStr = $@"磁盘监测到读/写错误时，会将对应的逻辑地址重映射到备用区，增加对应计数，数值上限{16383}/65535";
                    break;

                case 7:
                    e.AttributeName = @"寻道错误率";
                    descriptionStr = @"磁头寻找磁道过程中发生的错误率，数值越高代表错误率越高";
                    break;

                case 9:
                    e.AttributeName = @"加电时数";
                    descriptionStr = @"已加电的累计时间，单位小时，不是绝对值，只是相对";
                    break;

                case 10:
                    e.AttributeName = @"主轴启动重试次数";
                    descriptionStr = @"主轴在尝试启动过程中进行重试的次数";
                    break;

                case 12:
                    e.AttributeName = @"通电次数";
                    descriptionStr = @"MPT打开的循环次数";
                    break;

                case 13:
                    e.AttributeName = @"软件读取错误率";
                    descriptionStr = $@"{1}次软件读取期间，使用ECC机制后仍然处于读取状态的未修复硬件错误";
                    try
                    {
                        var hexStr = Convert.ToString(e.RawValue, 2).PadLeft(48, '0');

                        var errorcount = Convert.ToInt64(hexStr.Substring(16, 32), 2);
                        descriptionStr = "1次软件读取期间,使用ECC机制后仍存在读取状态错误的次数为：" + errorcount;
                    }
                    catch (Exception)
                    {
                    }

                    break;

                case 170:
                    e.AttributeName = @"可用闪存空间";
                    descriptionStr = $@"已预留的块区域所占的百分比={e.Raw}%";
                    break;

                case 171:
                    e.AttributeName = @"编程失败计数";
                    descriptionStr = $@"写入操作失败的累积次数={e.Raw}次";
                    break;

                case 172:
                    e.AttributeName = @"擦除失败计数";
                    descriptionStr = $@"擦除操作失败的累积次数={e.Raw}次";
                    break;

                case 173:
                    e.AttributeName = @"平均擦写计数";
                    descriptionStr = $@"平均擦写计数={e.Raw}";
                    break;

                case 174:
                    e.AttributeName = @"异常开机";
                    descriptionStr = @"当系统没有关机知识直接关闭电源后的重启次数";
                    break;

                case 175:
                    e.AttributeName = @"可编程擦写失败次数";
                    descriptionStr = @"可编程擦写失败次数";
                    break;

                case 182:
                    e.AttributeName = @"可编程擦除失败计数";
                    descriptionStr = @"可编程擦写失败次数";
                    break;

                case 183:
                    e.AttributeName = @"SATA Downshift错误计数";
                    descriptionStr = @"使用更小带宽的连接的次数";
                    break;

                case 184:
                    e.AttributeName = @"终端到终端错误计数";
                    descriptionStr = @"指示数据交付的预期值与指令中包含的X值之间不匹配";
                    break;

                case 187:
                    e.AttributeName = @"无法校正的错误";
                    if (WindowsPartitionManager.MainWindow.DiskInfo.MediaType == DiskMediaType.SSD)
                        e.AttributeName = @"报告不可修复的错误数";
                    descriptionStr = @"当从磁盘驱动器读取扇区当前的所有冗余机制都不能恢复扇区数据的次数";
                    break;

                case 188:
                    e.AttributeName = @"命令超时";
                    descriptionStr = @"操作因超时而未完成的累积次数";
                    break;

                case 190:
                    e.AttributeName = @"气流温度";
                    descriptionStr = $@"温度摄氏度与温度的差值={e.Raw % 100}℃";
                    break;

                case 191:
                    e.AttributeName = @"G-Sense错误率";
                    descriptionStr = $@"介质非正常操作的累积次数={e.Raw}次";
                    break;

                case 192:
                    e.AttributeName = @"断电磁头收回计数";
                    descriptionStr = $@"磁头收回到停靠区次数={e.Raw}";
                    break;

                case 193:
                    e.AttributeName = @"磁头装卸循环次数";
                    descriptionStr = @"磁头从TURE UP中移除,两次移除时间不少于5s";
                    break;

                case 194:
                    e.AttributeName = @"温度";
                    descriptionStr = $@"最高温度={e.WorstRaw >> 32}℃,最低温度={e.WorstRaw % 65536}℃";
                    break;

                case 195:
                    e.AttributeName = @"硬件ECC修复";
                    descriptionStr = $@"该列的第8-11字节被解释为以毫秒为单位的驱动时间";
                    break;

                case 196:
                    e.AttributeName = @"重分配事件计数";
                    descriptionStr = $@"出现重定向扇区的次数={Convert.ToString(e.Raw, 2).PadLeft(64, '0').Substring(32, 32)}";
                    break;

                case 197:
                    e.AttributeName = @"等待重映射的扇区";
                    descriptionStr = $@"待映射扇区的相对计数,当无法读取扇区时,标记为挂起,当对扇区写入不成功时,映射为重映射扇区,值减少,上限{65535}";
                    break;

                case 198:
                    e.AttributeName = @"无法修复扇区";
                    descriptionStr = $@"脱机无法修复扇区的相对计数,只能通过脱机扫描来修复";
                    try
                    {
                        var hex = Convert.ToString(e.RawValue, 2);
                        var arr = hex.PadLeft(64, '0');
                        var l = Convert.ToInt32(arr.Substring(16, 16), 2);
                        descriptionStr = $"脱机无法修复扇区的相对计数,只能通过脱机扫描来修复,数值上限{65535},剩余可用扇区{65535 - l}个";
                    }
                    catch (FormatException)
                    {
                    }

                    break;

                case 199:
                    e.AttributeName = @"UDMA CRC错误计数";
                    descriptionStr = @"传输中的ICRC（增量方式循环冗余码）错误计数,值不会自动复位为零";
                    break;

                case 200:
                    e.AttributeName = @"多区错误率";
                    descriptionStr = @"写入磁盘扇区中出现的错误数，当磁头无法飞行在应有的高度时，磁盘驱动器中会出现错误数";
                    break;

                case 201:
                    e.AttributeName = @"碰撞偏移率";
                    descriptionStr = $@"偏移距离累计数={e.Raw}";
                    break;

                case 202:
                    e.AttributeName = @"数据地址标记错误数";
                    if (WindowsPartitionManager.MainWindow.DiskInfo.MediaType == DiskMediaType.SSD)
                        e.AttributeName = @"生命周期已用百分比";
                    descriptionStr = $"已使用NAND单元的额定擦写寿命的百分比,100表示生命周期被消耗了{e.Raw}/1.0%";
                    break;

                case 203:
                    e.AttributeName = @"运行时间坏块";
                    descriptionStr = @"错误检测计数";
                    break;

                case 204:
                    e.AttributeName = @"硬件ECC恢复";
                    descriptionStr = @"纠正的错误计数";
                    break;

                case 205:
                    e.AttributeName = @"热气流";
                    descriptionStr = @"热气流 未知";
                    break;

                case 206:
                    e.AttributeName = @"写入错误率";
                    descriptionStr = @"写入错误的概率";
                    break;

                case 208:
                    e.AttributeName = @"任务超时";
                    descriptionStr = @"1000毫秒及以上的超时数";
                    break;

                case 220:
                    e.AttributeName = @"磁盘偏差";
                    descriptionStr = @"磁盘偏 未知";
                    break;

                case 225:
                    e.AttributeName = @"负载周期计数";
                    descriptionStr = $"磁头的负载量（归零次数/3.0mph）={e.ValueHex}";
                    break;

                case 240:
                    e.AttributeName = @"磁头飞行";
                    descriptionStr = $"驱动器磁头的飞行时间={DivisionByte(e.RawValue, 48, 2)},{DivisionByte(e.RawValue, 0, 3)}";
                    break;

                case 250:
                    e.AttributeName = @"读取错误重试率";
                    descriptionStr = $"读取重试率={e.WorstRaw}";
                    break;

                case 220220220:
                    e.AttributeName = @"Unexpected Power Loss";
                    descriptionStr = $@"计算机由于关闭电源或拔出电源而意外关闭的次数={e.WorstRaw}";
                    break;

                default:

                    descriptionStr = string.Empty;
                    break;
            }

            return descriptionStr;
        }

        private static double DivisionByte(long value, int offset, int length)
        {
            var hex = Convert.ToString(value, 2).PadLeft(64, '0');
            var targetValue = Convert.ToInt64(hex.Substring(offset, length * 8), 2);
            return targetValue;
        }

        private static double GetDescriptionBySeconds(SmartInfo e, params string[] attributeNames)
        {
            var attributeName = WindowsPartitionManager.MainWindow.DiskInfo.Temperature;
            foreach (var propertyInfo in attributeNames)
                if (e.AttributeName.Contains(propertyInfo))
                    attributeName = e.Raw;
            return attributeName;
        }
        private static double GetDescriptionBySeconds(Table e)
        {
            var attributeName = WindowsPartitionManager.MainWindow.DiskInfo.Temperature;

            return attributeName;
        }



        private static double GetDescriptionByDegree(long e)
        {
            var highWatermark = DivisionByte(e, 16, 4);

            return highWatermark;
        }

        private static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> GetDescriptionByLogId(NvmeSmartHealthInformationLog healthInfo)
        {
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"1.警告", healthInfo.Critical_warning);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"2.摄氏温度",
                healthInfo.Temperature - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"3.可用备用空间", healthInfo.Available_spare);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"4.可用备用空间阈值", healthInfo.Available_spare_threshold);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"5.生命周期已用百分比",
                healthInfo.Percentage_used);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"6.数据单元读取计数", healthInfo.Data_units_read);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"7.数据单元写入计数",
                healthInfo.Data_units_written);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"8.读取命令计数", healthInfo.Host_reads);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"9.写入命令计数",
                healthInfo.Host_writes);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"10.控制器忙碌时间", healthInfo.Controller_busy_time);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"11.电源周期", healthInfo.Power_cycles);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"12.电源开启小时数", healthInfo.Power_on_hours);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"13.意外断电计数", healthInfo.Unsafe_shutdowns);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"14.媒体错误计数", healthInfo.Media_errors);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"15.错误日志信息条目", healthInfo.Num_err_log_entries);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"16.警告温度时间", healthInfo.Warning_temp_time);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"17.临界温度时间", healthInfo.Critical_comp_time);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"18.温度传感器1", healthInfo.Temperature_sensors[0] - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"19.温度传感器2", healthInfo.Temperature_sensors[1] - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"20.温度传感器3", healthInfo.Temperature_sensors[2] - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"21.温度传感器4", healthInfo.Temperature_sensors[3] - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"22.温度传感器5", healthInfo.Temperature_sensors[4] - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"23.温度传感器6", healthInfo.Temperature_sensors[5] - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"24.温度传感器7", healthInfo.Temperature_sensors[6] - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"25.温度传感器8", healthInfo.Temperature_sensors[7] - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"26.热管理T阈值1", healthInfo.Thermal_temp1_transition_count - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"27.热管理T阈值2", healthInfo.Thermal_temp2_transition_count - 273);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"28.T阈值1总秒数", healthInfo.Thermal_temp1_total_time);
            yield return new System.Collections.Generic.KeyValuePair<string, object>(@"29.T阈值2总秒数", healthInfo.Thermal_temp2_total_time);
        }

        public bool SmartToolToJson(DiskInfo disk)
        {
            try
            {
                #region 枚举磁盘类型

                string type;
                var diskId = string.Empty;
                int i;
                if (disk.Type is@"NVMe" or @"USB3.0" or @"1394")
                {
                    type = @"scsi";
                    i = disk.DiskIndex;
                }
                else if (disk.BusType == @"RAID" &&
                         string.Compare(disk.StripSize, @"N/A", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    type = @"scsi";

                    diskId = disk.DiskIndex.ToString();
                    i = DriveHelper.GetPhysicalDrive(disk.Letter).Item3;
                }
                else if (disk.BusType == @"RAID" &&
                         string.Compare(disk.StripSize, @"N/A", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    type = @"ata";
                    diskId = disk.DiskIndex.ToString();
                    i = DriveHelper.GetPhysicalDrive(disk.Letter).Item3;
                }
                else if (disk.BusType.Contains(@"SATA"))
                {
                    type = @"ata";
                    diskId = disk.DiskId;
                    i = disk.DiskIndex;
                }
                else if (string.IsNullOrEmpty(disk.VendorId))
                {
                    type = @"ata";
                    diskId = disk.DiskIndex.ToString();

                    i = DriveHelper.GetPhysicalDrive(disk.Letter).Item3;
                }
                else
                {
                    return false;
                }

                #endregion

                var drive = $"/dev/sd{(char)(97 + i)}";

                var result = CommandHelper.RunCMD($"smartctl -a -j {(type == @"scsi" ? drive : $"-d {type},{diskId} {drive}")}",
                    out var json);

                var targetString = JObject.Parse(json);

                #region SmratCtrl json数据转数据库数据结构
                string dataStr;
#if RELEASE
                Console.WriteLine(json);
#else
                Debug.WriteLine(disk.ToString());
                Debug.WriteLine(json);
#endif
                var sqlCommond = "INSERT OR IGNORE INTO smartinfo (Id,Model,Firmware,Data,Size) VALUES (?,?,?,?,?)";
                var sqlParams = new System.Collections.Generic.List<object>();

                Debug.WriteLine(targetString.ToString());
                var o = targetString["smartctl"]["output"]
                    .Any(a => a.ToString().Contains("SMART overall-health self-assessment test result: PASSED"));
                var y = targetString["smart_status"]["passed"].ToString();

                void Func0(string s)
                {
                    Debug.WriteLine(s);
                    dataStr = targetString.ToString();
                    sqlParams.Add(
                        disk.CleanModel.Trim()
                            .Replace(@" ", @"_"));
                    sqlParams.Add(disk.CleanModel.ToUpper().Trim());
                    sqlParams.Add(disk.FirmwareRevision);
                    sqlParams.Add(dataStr);
                    sqlParams.Add(GetSize(targetString["user_capacity"]["bytes"].ToString()));
                    DataBaseHelper.Instance.TryReturnExecute(sqlCommond, p => !s.Equals(@"GOOD"), sqlParams);
#if RELEASE
                    Console.WriteLine(s);
#else
                    Debug.WriteLine(s);
#endif
                }

                switch (result)
                {
                    case 0:
                        Func0("GOOD");
                        break;

                    case 1:
                        Func0("GOODBITFORCE");
                        break;

                    case 2:
                        Func0("BADCRC");
                        break;

                    case 3:
                        Func0("BADCONNECT");
                        break;

                    case 4:
                        Func0("BADFAILINGATTR");
                        break;

                    case 5:
                        Func0("GOODTHRESH");
                        break;

                    case 6:
                        Func0("BADATTR");
                        break;

                    case 7:
                        Func0("BADSECTORS");
                        break;

                    default:

                        Func0("BAD");
                        break;
                }

                #endregion

                return result is >= 0 and <= 7;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string GetSize(string size)
        {
            try
            {
                var size1 = Convert.ToInt64(size);

                if (size1 <= 1048576) return @"0.01MB";

                var sizeUn = @"KB";
                var sizeDouble = 0.0;
                sizeDouble = Math.Round(size1 / 1024.0, 2);
                if (sizeDouble > 1024)
                {
                    sizeDouble = Math.Round(sizeDouble / 1024, 2);
                    sizeUn = @"MB";
                    if (sizeDouble > 1024)
                    {
                        sizeDouble = Math.Round(sizeDouble / 1024, 2);
                        sizeUn = @"GB";
                        if (sizeDouble > 1024)
                        {
                            sizeDouble = Math.Round(sizeDouble / 1024, 2);
                            sizeUn = @"TB";
                        }
                    }
                }

                return $"{sizeDouble}{sizeUn}";
            }
            catch (Exception)
            {
                return size;
            }
        }
    }
}
