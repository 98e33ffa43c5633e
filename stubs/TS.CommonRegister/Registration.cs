// Stand-in for the outside registration client TS.CommonRegister: its registration window and the
// cached registration state. No window opens and no server is asked, so nothing is registered.
using System;
using TS.CommonRegister.Model;

namespace TS.CommonRegister
{
    public class FormMain
    {
        /// <summary>
        /// Returns at once: no registration window, no server, the product stays not registered.
        /// </summary>
        public void ShowRegisterWindow(RegistrationMode mode, IntPtr owner)
        {
        }

        public void CloseForm()
        {
        }
    }

    public class GlobalAppData
    {
        public static GlobalAppData Instance { get; } = new GlobalAppData();

        /// <summary>
        /// No registration was ever cached here.
        /// </summary>
        public RegisterStatusInfo LocalRegisterStatusCache { get; set; }
    }
}

namespace TS.CommonRegister.Model
{
    public class RegistrationMode
    {
        public string borderLabel { get; set; }

        public string LogoPath { get; set; }

        public SystemType productType { get; set; }

        public int verificationCodeType { get; set; }

        public string productVersion { get; set; }

        public TasksModel tasksModel { get; set; }
    }

    public class TasksModel
    {
        public bool MacAddress { get; set; }
    }

    public class RegisterStatusInfo
    {
        public bool isEnterprise { get; set; }

        public TokenType code { get; set; }

        public string registerCode { get; set; }
    }

    /// <summary>
    /// The product a registration is for.
    /// </summary>
    public enum SystemType
    {
        WindowsPARTS,
        WPMTry
    }

    public enum TokenType
    {
        None,
        QYXL,
        QYYJ,
        QYYJLS,
        QYNJ,
        QYNJLS
    }
}
