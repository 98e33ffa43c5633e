/*
 * Answers whether the disk described in a JSON request exists and replies with "EXIST" or
 * "NOEXIST" in Data. If App.Type is 0, as set by the last enumeration request, it first rebuilds
 * App.DiskInfoCollection and waits for that to finish. It then matches disks by serial number.
 * When a path is supplied, that path must also pass CheckPathExists. Any error sets Code to -1,
 * and the final step forces "NOEXIST".
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    public class ExistDiskHelper
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public static string ExistDisk(string json)
        {
            log.Info("Exist disk parameter:" + json);


            DiskReturnResult<string> returnResult = new DiskReturnResult<string>();
            // The default is "NOEXIST", so the result reports existence only when a later step
            // proves it.
            returnResult.Data = "NOEXIST";

            CommonReturn checkret = new CommonReturn();
            checkret.Code = -1;

                // This check runs before the try block, so an empty body returns immediately with
                // Code -1.
                if (String.IsNullOrEmpty(json))
                { 
                    returnResult.Code = -1;
                    returnResult.Msg = "exist disk json was empty";
                     return Newtonsoft.Json.JsonConvert.SerializeObject(returnResult);
                }
                try
                {
                  


                    DiskExistMethod existp = JsonConvert.DeserializeObject<DiskExistMethod>(json);

                    if (existp.Disk_info == null)
                    {
                        returnResult.Code = -1;
                        returnResult.Msg = "DiskInfo info was null";
                        return Newtonsoft.Json.JsonConvert.SerializeObject(returnResult);
                    }
                    string msg = "";
                    string path = existp.Disk_info.Path;
                string Serial_number = existp.Disk_info.SerialNumber;//序列号
                log.Info("****输入参数：" + existp.Disk_info.Device_id + " " + Serial_number + " " + path);


                // 新生成视图
                if (App.Type == 0)
                    {
                        Thread t;
                        // With testLog set, the loader runs directly on the calling thread.
                        // Otherwise, Join blocks until the new thread ends. Either way, the
                        // collection is rebuilt before the search below.
                        if (App.testLog == true)
                        {
                            var threadStart = new ParameterizedThreadStart(CommonHelper.LoadDisksAndVolumesByDpu);
                            threadStart(new ThreadStartParameter());
                        }
                        else
                        {
                            t = new Thread(CommonHelper.LoadDisksAndVolumesByDpu);
                            t.Start(new ThreadStartParameter());
                            t.Join();
                        }

                    }
                    log.Info("****输入参数：" + Serial_number);


                    // This is a substring match, so input "ABC" matches a disk with serial
                    // "ABC123", and an empty serial matches every disk. A null serial makes
                    // Contains throw ArgumentNullException, which the general catch turns into
                    // Code -1.
                    var tempDisks = App.DiskInfoCollection.Disks.Where(t => t.SerialNumber.Contains(Serial_number));

                    log.Info("****输出disk：" + System.Environment.NewLine + string.Join(";", tempDisks.Select(t=>t.ToString())));

                    // One matching disk is enough to report "EXIST".
                    if (tempDisks.Any())
                        returnResult.Data = "EXIST";
                    

                    // The path check can only turn "EXIST" into "NOEXIST". For example, a matching
                    // serial with a path that fails CheckPathExists still replies "NOEXIST".
                    if (string.IsNullOrEmpty(path) == false)
                    {
                              checkret = CommonHelper.CheckPathExists(path);
                              returnResult.Msg += checkret.Msg + ";";
                              
                              if (checkret.Code != DiskHelper.TRUE)
                              {
                                returnResult.Data = "NOEXIST";
                              }
                    }


                } 
                catch (JsonReaderException ex)
                {
                checkret.Code = -1;
                checkret.Msg = "Json para was wrong,exception " + ex.Message;
                NLogHelper.WriteExceptionLog(ex);
                returnResult.Code = -1;
                returnResult.Msg = "Json para was wrong,exception " + ex.Message;
                }
                catch (Exception ex)
                {
                checkret.Code = -1;
                checkret.Msg = ex.Message + " @ " + ex.StackTrace;
                NLogHelper.WriteExceptionLog(ex);
                returnResult.Code = -1;
                returnResult.Msg = ex.Message + " @ " + ex.StackTrace;
                }
                // Code is never set to 0 explicitly, so it keeps its default of 0 unless a failure
                // sets -1. Any failure therefore replaces Data with "NOEXIST".
                returnResult.Data = returnResult.Code == 0 ? returnResult.Data : "NOEXIST";
                //返回
                return Newtonsoft.Json.JsonConvert.SerializeObject(returnResult);
            
        }

    }
}
