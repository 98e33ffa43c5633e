/*
 * Presents DDiscFormat2EraseEvents as a .NET Update event, and the erase event provider class
 * supplies the subscription logic.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
	[ComEventInterface(typeof(DDiscFormat2EraseEvents), typeof(EventProviders.DiscFormat2Erase_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	[SuppressUnmanagedCodeSecurity]
	public interface DiscFormat2Erase_Events
	{
		event DiscFormat2Erase_EventsHandler Update;
	}
}
