using System;
using System.Threading;
using System.Threading.Tasks;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The PE screens' links: the internal command channel of the writing work, the installer,
    /// the power control and the machine service.
    /// </summary>
    public class Communicator
    {
        public InternalCmdChannel InternalCmd { get; } = new InternalCmdChannel();

        public MachManagerLink MachManager { get; } = new MachManagerLink();

        public PowerControl Power { get; } = new PowerControl();

        public PhysicalInfoLink GetPhysicalInfo { get; } = new PhysicalInfoLink();

        /// <summary>
        /// Commands of the writing work: a watcher gets the next one, with its value.
        /// </summary>
        public class InternalCmdChannel
        {
            private event Action<string, string> Notified;

            /// <summary>
            /// The PE image the writing is to use.
            /// </summary>
            public string BurnISOPath { get; private set; }

            /// <summary>
            /// Hands the next command's value to the handler; the watcher tells when that happened.
            /// </summary>
            public CmdWatcher Watch<T>(Action<T> handler) where T : BaseLibCommunicationInfo<string>, new()
            {
                var watcher = new CmdWatcher();
                Action<string, string> onNotified = null;
                onNotified = (cmd, value) =>
                {
                    Notified -= onNotified;
                    handler(new T { Data = value });
                    watcher.Done.Set();
                };
                Notified += onNotified;
                return watcher;
            }

            public void Notify(string cmd, string value)
            {
                MACHINESYSTEMSTEP.InternalCmdString = cmd;
                Notified?.Invoke(cmd, value);
            }

            /// <summary>
            /// Sets the image to write. The partition helper answers with the devices it can
            /// write to; its answer comes as the SetPEISOResult command.
            /// </summary>
            public void SetBurnPEISOResult(string isoPath)
            {
                BurnISOPath = isoPath;
                Task.Run(() =>
                {
                    PipeReturnResult<ISODeviceInfo> result = NamedPipeClient.Instance.GetBurnDeviceInfo();
                    DebugLog.Instance.WriteLogLine("GetBurnDeviceInfo " + result.Error_code);
                    if (result.Error_code == ErrorCode.None)
                    {
                        Notify(ConstLabel.SetPEISOResult, isoPath);
                    }
                });
            }

            /// <summary>
            /// Stop ends the writing in the partition helper; true when the helper did.
            /// </summary>
            public bool RespondInteralCmd(InternalCmdType cmd)
            {
                return cmd == InternalCmdType.Stop && NamedPipeClient.Instance.DestoryBurnTask().Error_code == ErrorCode.None;
            }
        }

        public class CmdWatcher
        {
            public ManualResetEventSlim Done { get; } = new ManualResetEventSlim();

            /// <summary>
            /// True when the command came within the time.
            /// </summary>
            public bool Wait(int milliseconds)
            {
                return Done.Wait(milliseconds);
            }
        }

        /// <summary>
        /// The installer, which starts the PE; it runs apart from this program, so what it is
        /// told goes to the log.
        /// </summary>
        public class MachManagerLink
        {
            public void NotifyInternalCmd(string value = null)
            {
                DebugLog.Instance.WriteLogLine("To installer: " + MACHINESYSTEMSTEP.InternalCmdString + " " + value, LogType.Forever);
            }

            public void SendNotifyString(string value)
            {
                DebugLog.Instance.WriteLogLine("To installer: " + value, LogType.Forever);
            }

            public void StopServer()
            {
                DebugLog.Instance.WriteLogLine("Installer link closed", LogType.Forever);
            }
        }

        /// <summary>
        /// The power control of the machine service, which runs apart from this program and is not
        /// installed here: a command only goes to the log.
        /// </summary>
        public class PowerControl
        {
            public void ExcuteCmd(ControlCmdType cmd, int delay)
            {
                DebugLog.Instance.WriteLogLine("To power control: " + cmd + " " + delay, LogType.Forever);
            }
        }

        /// <summary>
        /// The machine service, which runs apart from this program and is not installed here: it
        /// takes no backup step and gives no repair information.
        /// </summary>
        public class PhysicalInfoLink
        {
            public bool SetBackUpStep(int step)
            {
                DebugLog.Instance.WriteLogLine("SetBackUpStep " + step + ": no machine service");
                return false;
            }

            public void GetRepairInfo(SeletctLogType withLog)
            {
                DebugLog.Instance.WriteLogLine("GetRepairInfo " + withLog + ": no machine service");
            }
        }
    }
}
