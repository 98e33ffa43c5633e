/*
 * Exposes the COM DDiscFormat2DataEvents source as a .NET Update event, and the named provider
 * class implements its add and remove.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
	[ComEventInterface(typeof(DDiscFormat2DataEvents), typeof(EventProviders.DiscFormat2Data_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	[SuppressUnmanagedCodeSecurity]
	public interface DiscFormat2Data_Events
	{
		event DiscFormat2Data_EventsHandler Update;
	}
}
