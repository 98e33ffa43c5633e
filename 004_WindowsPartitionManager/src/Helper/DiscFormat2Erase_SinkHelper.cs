/*
 * A COM event sink for erase progress. COM calls Update with the sender as IDispatch plus elapsed
 * and estimated total seconds as ints, and the Cookie and UpdateDelegate properties store whatever
 * callers set.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [SuppressUnmanagedCodeSecurity]
    public sealed class DiscFormat2Erase_SinkHelper : DDiscFormat2EraseEvents
    {
        /// <summary>
        /// Both fields keep their defaults, 0 and null, until a caller sets Cookie or
        /// UpdateDelegate.
        /// </summary>
        private int m_dwCookie = 0;
        private DiscFormat2Erase_EventsHandler m_UpdateDelegate = null;
        public DiscFormat2Erase_SinkHelper(DiscFormat2Erase_EventsHandler eventHandler)
        {
        }
        #region DDiscFormat2EraseEvents  
        public void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In] int elapsedTime, [In] int estimatedTotalSeconds)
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
        public DiscFormat2Erase_EventsHandler UpdateDelegate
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
