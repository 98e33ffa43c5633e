/*
 * Looks up the volume described in a JSON request within App.DiskInfoCollection.Volumes, after
 * rebuilding the collection when App.Type is 0. A volume counts as a match only if all five
 * identifying fields are equal. On success, the reply is the matching Volume's own JSON. On
 * failure, the reply is a DiskReturnResult with Code -1 and a message.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    public class PartitionInfoHelper
    {

        public static string PartitionInfo(string json)
        {

            DiskReturnResult<string> returnResult = new DiskReturnResult<string>();
            // The failure defaults are set first, so any path that does not reach success already
            // carries Code -1.
            returnResult.Code = -1;
            returnResult.Msg = "PartitionInfo failed.";
            try
            {
                if (String.IsNullOrEmpty(json))
                {
                    returnResult.Code = -1;
                    returnResult.Msg = "Partition info json was empty";
                }
                else
                {
                    PartitionInfoMethod existp = JsonConvert.DeserializeObject<PartitionInfoMethod>(json);

                    if (existp.Volume_info == null)
                    {
                        returnResult.Code = -1;
                        returnResult.Msg = "Partition info was null";
                    }
                    else
                    {
                        


                        // 新生成视图
                        if (App.Type == 0)
                        {
                            Thread t;
                            // As in ExistDisk, the rebuild either runs inline or on a joined
                            // thread, and in both cases it completes before the volumes are
                            // queried.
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

                        PartitionInfo pif = existp.Volume_info;
                        // These Where calls are lazy and combine as a logical AND. For example, a
                        // volume with the requested Guid but a different Letter is excluded.
                        var newvol=App.DiskInfoCollection.Volumes.Where(t => t.Guid == pif.Guid);
                        newvol=newvol.Where(t =>t.DeviceId == pif.Device_id);
                        newvol=newvol.Where( t=> t.DevicePath == pif.Device_path);
                        newvol=newvol.Where(t=> t.VolumeName == pif.VolumeName);
                        newvol=newvol.Where(t=>t.Letter == pif.Letter);
                        Volume vol = new Volume();
                        // Where never returns null, so only the Count test decides this branch,
                        // and that test runs the whole filter chain.
                        if (newvol == null || newvol.Count()==0)
                        {
                            returnResult.Cmd = 31;
                            returnResult.Code = -1;
                            returnResult.Msg = "Partition not exist";
                            string str = JsonConvert.SerializeObject(returnResult);
                            return str;
                        }
                        else  //有多种可能加路径"F:\A\"  "F:\"应该加上s:\的情况
                        {
                            // If several volumes match, the first one in collection order is
                            // returned.
                            vol = newvol.First();
                        }

                        returnResult.Cmd = 31;//成功返回
                        returnResult.Code = 0;
                        returnResult.Msg = "Get partition information successfully.";

                        // The success reply is the Volume serialized on its own, so the Cmd, Code
                        // and Msg set just above do not appear in it.
                        return Newtonsoft.Json.JsonConvert.SerializeObject(vol);

                    }
                }

                // This line is reached only when the body is empty or Volume_info is null.
                return Newtonsoft.Json.JsonConvert.SerializeObject(returnResult);
            }
            catch (Exception ex)
            {
                returnResult.Code = -1;
            returnResult.Msg = ex.Message + " @ " + ex.StackTrace;
                NLogHelper.WriteExceptionLog(ex);
                return Newtonsoft.Json.JsonConvert.SerializeObject(returnResult);
            }
        }

    }
}
