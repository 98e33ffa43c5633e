/*
 * A COM event sink for data writes. It implements DDiscFormat2DataEvents, so COM can call Update
 * with a sender and args that are both passed as IDispatch. It also keeps a Cookie and an
 * UpdateDelegate that callers set and read through plain properties.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// ClassInterfaceType.None exposes no class interface to COM, so callers reach this sink only
    /// through DDiscFormat2DataEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [SuppressUnmanagedCodeSecurity]
    public sealed class DiscFormat2Data_SinkHelper : DDiscFormat2DataEvents
    {
        private int m_dwCookie = 0;
        private DiscFormat2Data_EventsHandler m_UpdateDelegate = null;

        #region DDiscFormat2DataEvents  
        public void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object args)
        {
        }
        #endregion
        #region Constructor  
        public DiscFormat2Data_SinkHelper(DiscFormat2Data_EventsHandler eventHandler)
        {
        }
        #endregion
        #region Public Properties  
        public int Cookie
        {
            get
            {
                return m_dwCookie;
            }
            set
            {
                m_dwCookie = value;
            }
        }
        public DiscFormat2Data_EventsHandler UpdateDelegate
        {
            get
            {
                return m_UpdateDelegate;
            }
            set
            {
                m_UpdateDelegate = value;
            }
        }
        #endregion
    }
}
