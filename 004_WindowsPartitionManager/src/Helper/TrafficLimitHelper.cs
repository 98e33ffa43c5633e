/*
 * Talks to the command-center server through blocking HTTP GET requests to read and change a
 * user's traffic usage, expiry time and permission, and ties those calls to a locally stored usage
 * record. Each remote method builds a query URL from SERVER_URL and parses the JSON reply into a
 * dictionary. It turns any exception into false or null after logging. CanUseService decides
 * access from the saved reservation code and sends the trial code through CheckPermission.
 * RecordUserOperation later uploads the locally collected usage through AddTrafficUsage and clears
 * the local record only once the server echoes the expected total.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using NLog;
using TS.Base;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// 流量限制和权限检查辅助类
    /// 用于远程验证用户流量使用情况和权限
    /// </summary>
    public partial class TrafficLimitHelper
    {
        /// <summary>
        /// Read once when the type is first used, so a CmdCenter value changed later is not picked
        /// up by these requests.
        /// </summary>
        private static readonly string SERVER_URL = AppConfigHelper.Instance.CmdCenter;

        /// <summary>
        /// 更新用户过期时间
        /// </summary>
        /// <param name="userEmail">目标用户邮箱</param>
        /// <param name="expireUnixTime">新的过期时间戳（Unix时间，秒级）</param>
        /// <returns>是否成功</returns>
        public static bool UpdateExpireTime(string userEmail, ulong expireUnixTime)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    // 使用HTTP GET请求更新过期时间
                    var url = $"{SERVER_URL}/Cloud/pub?product=WindowsPartitionManagerPub&type=update_expire_time&user_email={userEmail}&new_expire_time={expireUnixTime}";
                    
                    // GetAsync(...).Result blocks the calling thread until the reply arrives; a
                    // failed request surfaces as an AggregateException, which the catch below
                    // turns into false.
                    var response = httpClient.GetAsync(url).Result;
                    var responseContent = response.Content.ReadAsStringAsync().Result;
                    
                    var result = Global.JsonHelper.FromJson<Dictionary<string, object>>(responseContent);
                    
                    // Success needs both result == "success" and an echoed new_expire_time equal
                    // to the requested value; a reply that reports success with a different time
                    // still returns false.
                    if (result.ContainsKey("result") && result["result"].ToString() == "success")
                    {
                        if (result.ContainsKey("new_expire_time") && ulong.TryParse(result["new_expire_time"].ToString(), out var confirmedTime))
                        {
                            // 验证更新是否真的成功
                            if (confirmedTime == expireUnixTime)
                            {
                                return true;
                            }
                        }
                    }
                    // 判断失败
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Network, parse and key lookup errors all end here at Debug level, so callers
                // cannot tell a refused update from a failed request.
                LogHelper.Set($"更新用户过期时间失败: {ex.Message}", LogLevel.Debug, false);
                return false;
            }
        }

        /// <summary>
        /// 增加用户流量使用量
        /// </summary>
        /// <param name="userEmail">用户邮箱</param>
        /// <param name="trafficMB">流量使用量(MB)</param>
        /// <param name="updateLastUsed">是否更新最后使用时间，默认true</param>
        /// <returns>是否成功</returns>
        public static bool AddTrafficUsage(string userEmail, double trafficMB, bool updateLastUsed = true)
        {
            try
            {
                // The query carries updateLastUsed as True or False, the text bool.ToString
                // produces.
                using (var httpClient = new HttpClient())
                {
                    // 使用HTTP GET请求增加流量使用量
                    var url = $"{SERVER_URL}/Cloud/pub?product=WindowsPartitionManagerPub&type=add_traffic_usage&user_email={userEmail}&traffic_mb={trafficMB}&update_last_used={updateLastUsed}";
                    
                    var response = httpClient.GetAsync(url).Result;
                    var responseContent = response.Content.ReadAsStringAsync().Result;
                    
                    var result = Global.JsonHelper.FromJson<Dictionary<string, object>>(responseContent);
                    
                    if (result.ContainsKey("result") && result["result"].ToString() == "success")
                    {
                        if (result.ContainsKey("new_traffic_usage") && double.TryParse(result["new_traffic_usage"].ToString(), out var confirmedUsage))
                        {
                            // The server must echo the usage rounded up to two decimals. For
                            // 12.341 MB, 1234.1 rounds up to 1235, giving 12.35, and the echoed
                            // value has to equal that exactly.
                            var expectedUsage = Math.Ceiling(trafficMB * 100.0) / 100.0;
                            // 验证更新是否真的成功
                            if (confirmedUsage == expectedUsage)
                            {
                                return true;
                            }
                        }
                    }                  
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception yields false, so RecordUserOperation keeps the local usage
                // unchanged for a later call.
                LogHelper.Set($"增加用户流量使用量失败: {ex.Message}", LogLevel.Debug, false);
                return false;
            }
        }

        /// <summary>
        /// 远程验证用户权限和流量限制
        /// </summary>
        /// <param name="userEmail">用户邮箱</param>
        /// <returns>是否有权限使用服务</returns>
        public static bool CheckPermission(string userEmail)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var url = $"{SERVER_URL}/Cloud/pub?product=WindowsPartitionManagerPub&type=check_permission&user_email={userEmail}";
                    var response = httpClient.GetAsync(url).Result;
                    var responseContent = response.Content.ReadAsStringAsync().Result;
                    
                    var result = Global.JsonHelper.FromJson<Dictionary<string, object>>(responseContent);

                    // A reply without a result key counts as denied.
                    if (result.ContainsKey("result"))
                    {
                        // CheckTrafficWarning runs only for an allowed user and before the return,
                        // so its work delays the answer.
                        if (result["result"].ToString() == "yes")
                        {
                            // 检查是否接近流量限制
                            CheckTrafficWarning(userEmail);
                        }

                        // Only the exact string yes grants access; any other value returns false.
                        return result["result"].ToString() == "yes";
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged at Warn, unlike the Debug-level failures of the two update calls.
                LogHelper.Set($"远程权限验证失败: {ex.Message}", LogLevel.Warn, false);
                // 默认拒绝访问
                return false;
            }
        }

        /// <summary>
        /// 获取用户流量统计
        /// </summary>
        /// <param name="userEmail">用户邮箱</param>
        /// <returns>流量统计信息，如果获取失败返回null</returns>
        public static TrafficStats GetTrafficStats(string userEmail)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var url = $"{SERVER_URL}/Cloud/pub?product=WindowsPartitionManagerPub&type=get_traffic_stats&user_email={userEmail}";
                    var response = httpClient.GetAsync(url).Result;
                    var responseContent = response.Content.ReadAsStringAsync().Result;

                    var result = Global.JsonHelper.FromJson<Dictionary<string, object>>(responseContent);
                    
                    if (result.ContainsKey("result") && result["result"].ToString() == "success")
                    {
                        // Every listed key must be present: a missing one throws
                        // KeyNotFoundException, which the catch turns into null. The Unix-second
                        // fields pass through DateTimeOffset with zero offset, so LastUsedTime and
                        // ExpireTime hold UTC clock times with DateTimeKind.Unspecified.
                        return new TrafficStats
                        {
                            TrafficUsage = Convert.ToDouble(result["traffic_usage"]),
                            TrafficQuota = Convert.ToDouble(result["traffic_quota"]),
                            RemainingQuota = Convert.ToDouble(result["remaining_quota"]),
                            LastUsedTime = DateTimeOffset.FromUnixTimeSeconds((long)ulong.Parse(result["last_used_time"].ToString())).DateTime,
                            ExpireTime = DateTimeOffset.FromUnixTimeSeconds((long)ulong.Parse(result["expire_time"].ToString())).DateTime,
                            FormattedTrafficUsage = result["formatted_traffic_usage"].ToString(),
                            FormattedRemainingQuota = result["formatted_remaining_quota"].ToString(),
                            FormattedTrafficQuota = result["formatted_traffic_quota"].ToString(),
                        };
                    }
                    // A result other than success returns null, the same value as a failed
                    // request.
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Set($"获取用户流量统计失败: {ex.Message}", LogLevel.Warn,false);
                return null;
            }
        }

        /// <summary>
        /// 检查用户是否可以使用服务（优先本地记录 + 远程服务器双重验证）
        /// </summary>
        /// <param name="userEmail">用户邮箱</param>
        /// <returns>是否可以使用</returns>
        public static bool CanUseService(string userEmail)
        {
            try
            {
                // 首先检查本地记录缓存
                var localRecord = GetUserLocalRecord();
                // Without a local record no statistics are shown, but the reservation-code check
                // below still runs.
                if (localRecord != null)
                {
                    // 计算格式化的剩余流量
                    var formattedRemainingQuota = FormatTrafficRemaining(localRecord.TrafficUsageMB, localRecord.TrafficQuota);
                    var useTimes = localRecord.UsageCount;
                    var batchCount = localRecord.BatchCount;
                    // Only the in-memory copy changes here; this method never saves the record.
                    localRecord.TrafficRemaining = 0;

                    // 在目标UI插入提示
                    RunEnvHelper.SendProgress($"\r\n✅ 使用统计: 使用 <font color=#00FF00>{useTimes}</font> 次，计划 <font color=#00FF00>{batchCount}</font> 个，剩余 <font color=#00FF00>{formattedRemainingQuota}</font>");
                    // The same statistics line goes to both the SendProgress and StepProgress
                    // outputs.
                    RunEnvHelper.StepProgress($"\r\n✅ 使用统计: 使用 <font color=#00FF00>{useTimes}</font> 次，计划 <font color=#00FF00>{batchCount}</font> 个，剩余 <font color=#00FF00>{formattedRemainingQuota}</font>");
                }

                // 获取用户输入的预约码
                var cacheCode = CodeHelper.Instance.GetAppointCode();
                // A missing or blank code for AppConfigHelper.AppName falls through to the else
                // branch.
                if (cacheCode.TryGetValue(AppConfigHelper.AppName, out var reservationCode) && !string.IsNullOrWhiteSpace(reservationCode))
                {
                    // 检查预约码是否是指定的体验码
                    if (reservationCode == "1111-2222-3333-4444-5555-6666")
                    {
                        // Only the trial code is checked against the server's permission and
                        // traffic limit; any other non-blank code is let through without a
                        // request.
                        return CheckPermission(userEmail);
                    }
                    else
                    {
                        // 非体验码放行，专业版不限流量
                        return true;
                    }
                }
                else
                {
                    // 没有预约码，只能使用体验码
                    LogHelper.SetUiLog("未找到预约码，将使用体验版预约码。购买付费预约码后，将立即获得专业版额度!", LogLevel.Warn);
                    // Saving the trial code first means the next call finds it and takes the trial
                    // branch directly.
                    CodeHelper.Instance.SaveReservationCode(AppConfigHelper.AppName, "1111-2222-3333-4444-5555-6666");
                    RunEnvHelper.StepProgress("✅ 自动使用体验版预约码：1111-2222-3333-4444-5555-6666");
                    return CheckPermission(userEmail);
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example from reading the local record or the reservation
                // code, denies use.
                LogHelper.Set($"流量限制检查失败: {ex.Message}", LogLevel.Debug, false);
                // 发生错误时拒绝访问
                return false;
            }
        }

        /// <summary>
        /// 记录用户操作
        /// </summary>
        /// <param name="userEmail">用户邮箱</param>
        /// <param name="trafficMB">操作产生的流量(MB)</param>
        public static bool RecordUserOperation(string userEmail, double trafficMB = 0)
        {
            try
            {
                // 更新本地使用记录
                var localRecord = GetUserLocalRecord();
                // With a null record, localRecord?. leaves the usage blank in this log line.
                LogHelper.Set("开始记录一次，本地使用流量: " + localRecord?.TrafficUsageMB + "MB", LogLevel.Debug, false);

                // A null record returns before the IsComplete cache read and the one-second pause,
                // so that path does not wait.
                if (localRecord == null)
                {
                    LogHelper.Set("用户本地记录为空，无需更新", LogLevel.Debug, false);
                    return true;
                }

                // 获取是否全部使用完成的状态
                var isComplete = CacheHelper.GetCacheValue(
                    CacheKeys.AutoPilot_IsComplete,
                    CacheKeys.AutoPilot_Section_AutoPilotParams,
                    CacheKeys.AutoPilot_Key_IsComplete
                );

                // 在插入前等待1秒
                Thread.Sleep(1000);

                // 更新流量和使用次数
                if (trafficMB > 0)
                {
                    // 已完成的次数
                    var useCount = Convert.ToInt32(CacheHelper.GetCacheValue(
                       CacheKeys.AutoPilot_Count,
                       CacheKeys.AutoPilot_Section_AutoPilotParams,
                       CacheKeys.AutoPilot_Key_Count
                    ));

                    // 发送到服务器端的使用量
                    var usage = Math.Ceiling(((localRecord.TrafficUsageMB / localRecord.BatchCount) * useCount) * 100) / 100;
                    // usage only feeds this log line, because the upload below sends the whole
                    // TrafficUsageMB. Example: 100 MB over BatchCount 3 with useCount 2 gives
                    // 66.666…, which times 100 rounds up to 6667, so 66.67 MB.
                    LogHelper.Set("当前已处理" + useCount + "个磁盘，使用流量" + usage + "MB", LogLevel.Debug, false);

                    // 如果在任务计划中，并且小于计划任务时累加流量到本地
                    if (WinGlobal.IsReportAndPlanning && (IsNotOver() || isComplete == "false"))
                    {
                        // While a planned batch is running and either IsNotOver() is true or the
                        // IsComplete cache value is the string false, the upload is put off and
                        // the call still reports success.
                        LogHelper.Set("任务计划过程中，不插入数据！计划流量：" + localRecord.TrafficUsageMB, LogLevel.Debug, false);
                        return true;
                    }

                    // 完成任务后更新，实时更新会产生网络请求失败
                    if (TrafficLimitHelper.AddTrafficUsage(userEmail, localRecord.TrafficUsageMB))
                    {
                        // 更新本地流量情况
                        localRecord.TrafficUsageMB = 0;

                        // 并发请求安全写入
                        lock (CodeHelper.fileLock)
                        {
                            // 清空本地统计
                            CodeHelper.Instance.UpdateUserLocalRecord(localRecord);
                        }

                        // 任务计划，减去完成的
                        WinGlobal.IsReportAndPlanning = false;

                        // 返回成功
                        return true;
                    }
                    else
                    {
                        // Reached when AddTrafficUsage is not confirmed. The success path zeroes
                        // TrafficUsageMB, saves the record under CodeHelper.fileLock and clears
                        // IsReportAndPlanning. Here nothing local changes, and the method still
                        // returns true.
                        LogHelper.Set("无法向服务器存储用户流量记录", LogLevel.Debug, false);
                    }
                }
                else
                {
                    // trafficMB only gates the upload: zero, the default, or a negative value
                    // skips it and returns true.
                    LogHelper.Set("流量值小于零，不需要更新", LogLevel.Debug, false);
                    return true;
                }

                // 返回成功
                return true;
            }
            catch (Exception ex)
            {
                // Only exceptions make this method return false.
                LogHelper.Set($"记录用户操作失败: {ex.Message}", LogLevel.Debug, false);
                return false;
            }
        }
    }
}
