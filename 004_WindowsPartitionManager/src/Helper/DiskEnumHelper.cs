/*
 * Handles a JSON disk-enumeration request and returns a JSON reply. It reads the request into
 * DiskEnumMethod and stores its enum and serial types in App statics. When the enum type is 0, it
 * first checks that no disk process is running, then rebuilds App.DiskInfoCollection through
 * CommonHelper and places that collection in the reply. Disks are then filtered through
 * DeepCopyDisks according to the two include flags. Any exception becomes a reply with Code -1 and
 * the exception text.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.Diagnostics;
using System.Management;
using System.Windows;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    public class DiskEnumHelper
    {

        public static string EnumDiskInfo(string json)
        {

            DiskReturnResult<DiskInfoCollection> returnResult = new DiskReturnResult<DiskInfoCollection>();
            try
            {
                DiskEnumMethod method = JsonConvert.DeserializeObject<DiskEnumMethod>(json);
                // ExistDisk and PartitionInfo read App.Type later to decide whether to rebuild the
                // disk view before they search it, so this request governs their behaviour.
                App.Type = method.Enum_type;

                returnResult.Code = 0;
                returnResult.Cmd = method.Cmd;
                // Msg starts as null, and string concatenation treats null as empty, so these
                // lines build an echo of the request fields for the caller.
                returnResult.Msg += "disk enum type:" + method.Enum_type + ";";
                returnResult.Msg += "disk Serial_type:" + method.Serial_type + ";";
                returnResult.Msg += "disk Is_contain_lost:" + method.Is_contain_lost + ";";
                returnResult.Msg += "disk Is_contain_other:" + method.Is_contain_other + ";";

                App.Request_type = method.Serial_type;//取数据类型
                if (method.Enum_type == 0) //新生成返回信息
                {
                    var ret = CommonHelper.IsDiskProcessing();
                    // A TRUE code means a disk process is already running, so the reply fails at
                    // once instead of enumerating in parallel with it.
                    if (ret.Code == DiskHelper.TRUE)//代表有进程在跑
                    {
                        returnResult.Code = -1;
                        returnResult.Msg = "disk enum failed " + ret.Code + " " + ret.Msg;
                        //返回
                        string str = JsonConvert.SerializeObject(returnResult);
                        return str;
                    }

                    // 枚举磁盘
                    var diskEnumReturn = CommonHelper.LoadDisksAndVolumesByDpu();
                    if (diskEnumReturn.Code == DiskHelper.TRUE)
                    {
                        // This assigns the shared App.DiskInfoCollection object itself, so later
                        // changes to Data.Disks also replace the Disks of that shared collection.
                        returnResult.Data = App.DiskInfoCollection;
                    }
                    else
                    {
                        returnResult.Code = -1;
                        returnResult.Msg = "disk enum failed " + diskEnumReturn.Code + " " + diskEnumReturn.Msg;
                        //返回
                        string str = JsonConvert.SerializeObject(returnResult);
                        return str;
                    }

                }


                // Data is non-null only after a successful enumeration with enum type 0; for any
                // other type the reply carries Code 0 and no Data.
                if (returnResult.Data != null && method.Is_contain_lost == false)
                {
                    returnResult.Data.Disks = CommonHelper.DeepCopyDisks(returnResult.Data.Disks, method.Is_contain_lost);
                }
                if (returnResult.Data != null && method.Is_contain_other == false)
                {
                    returnResult.Data.Disks = CommonHelper.DeepCopyDisks(returnResult.Data.Disks, method.Is_contain_other);
                }

                //返回
                return Newtonsoft.Json.JsonConvert.SerializeObject(returnResult);

            }
            catch (JsonReaderException ex)
            {
                returnResult.Code = -1;
                returnResult.Msg = "Json para was wrong,exception " + ex.Message + " @ " + ex.StackTrace;
                NLogHelper.WriteExceptionLog(ex);
                //返回
                string str = JsonConvert.SerializeObject(returnResult);
                return str;
            }
            catch (Exception ex)
            {
                // This catch also covers a request body of "null", which deserializes to null and
                // throws on the first read of method.Enum_type.
                returnResult.Code = -1;
                returnResult.Msg = ex.Message + " @ " + ex.StackTrace;
                NLogHelper.WriteExceptionLog(ex);
                //返回
                string str = JsonConvert.SerializeObject(returnResult);
                return str;
            }

        }
    }
}
