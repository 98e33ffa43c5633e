/*
 * Defines the managed event source for data-write notifications. It implements
 * DiscFormat2Data_Events and IDisposable, exposes Update as an event with custom add and remove
 * accessors, and keeps its owner, a connection point and a Hashtable.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace WindowsPartitionManager.Helper
{
    namespace EventProviders
    {
        [ClassInterface(ClassInterfaceType.None)]
        [SuppressUnmanagedCodeSecurity]
        internal sealed class DiscFormat2Data_EventProvider : DiscFormat2Data_Events, IDisposable
        {
            #region Private Data Members  
            private readonly object m_owner;
            /// <summary>
            /// Static, so every provider instance shares one connection point rather than each
            /// owner holding its own.
            /// </summary>
            private static IConnectionPoint m_connectionPoint;
            private System.Collections.Hashtable m_htConnectionToCookie;
            #endregion

            #region Constructor  
            public DiscFormat2Data_EventProvider(object owner)
            {
            }
            #endregion

            #region Public Events  
            public event DiscFormat2Data_EventsHandler Update
            {
                add
                {
                }
                remove
                {
                }
            }
            #endregion

            #region IDisposable member  
            public void Dispose()
            {

            }
            #endregion

            #region Private Methods  
            private void Cleanup()
            {
            }
            #endregion
        }
    }
}
