/*
 * Defines the managed event source for erase notifications in the same shape as the data-write
 * provider. It implements DiscFormat2Erase_Events and IDisposable and exposes Update through
 * custom add and remove accessors.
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
        internal sealed class DiscFormat2Erase_EventProvider : DiscFormat2Erase_Events, IDisposable
        {
            /// <summary>
            /// Static, so all erase providers share this connection point, while the owner and
            /// Hashtable belong to each instance.
            /// </summary>
            private static IConnectionPoint m_connectionPoint;
            private readonly object m_owner;
            private System.Collections.Hashtable m_htConnectionToCookie;
            public DiscFormat2Erase_EventProvider(object owner)
            {
            }

            #region Public Events  
            public event DiscFormat2Erase_EventsHandler Update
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
