/*
 * Exposes the selection component to .NET through two paths. Calls go out through SelectItClass
 * and _DSelectIt, which forward Authorize, IsRunning, StartSelect and StopSelect to the COM object
 * by dispatch id. Events come back through _DSelectItEvents_EventProvider, which turns each
 * OnSelected subscription into its own _DSelectItEvents_SinkHelper and registers it with Advise,
 * keeping the returned cookie on the sink for Unadvise. The connection point is looked up on the
 * first add and released when the last sink is removed or the provider is disposed, so a later add
 * looks it up again. SelectIt is the coclass interface, so that new SelectIt() creates SelectItClass,
 * and _DSelectItEvents_Event declares the add and remove methods of its OnSelected event.
 */
#pragma warning disable

using System;
using System.Collections;
using System.Runtime.InteropServices;


namespace SELECTITLib {
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
public sealed class _DSelectItEvents_SinkHelper : SELECTITLib._DSelectItEvents {
/// <summary>
/// The handler this sink forwards to; it is matched with Equals in remove_OnSelected.
/// </summary>
public _DSelectItEvents_OnSelectedEventHandler m_OnSelectedDelegate;

/// <summary>
/// Cookie returned by IConnectionPoint.Advise for this sink; Unadvise needs the same value to
/// detach exactly this sink.
/// </summary>
public int m_dwCookie;

////////////////////////////////////////////////////////////////////////
// Sink helper's constructor

internal _DSelectItEvents_SinkHelper() {
	m_dwCookie = 0;
	m_OnSelectedDelegate = null;
}

/// <summary>
/// The component calls this through the events dispinterface for each selection. If no delegate is
/// set, the call is dropped, so a callback arriving between Advise and the delegate assignment in
/// add_OnSelected does nothing.
/// </summary>
public void OnSelected(string sText, int iPosX, int iPosY) {
	if (m_OnSelectedDelegate != null) {
		m_OnSelectedDelegate(sText, iPosX, iPosY);
		return;
	}
}
}
/// <summary>
/// Both m_ConnectionPoint and m_aEventSinkHelpers start null. They are set together in Init and
/// cleared together when the last sink is removed.
/// </summary>
internal sealed class _DSelectItEvents_EventProvider : _DSelectItEvents_Event, System.IDisposable {
System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
/// <summary>
/// One sink per add_OnSelected call, kept in the order the handlers were added.
/// </summary>
System.Collections.ArrayList m_aEventSinkHelpers;
System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

private void Init() {
	// Get a TypeLib connection point
	// Asks the container for the connection point of _DSelectItEvents, by its Guid. Init runs
	// only from add_OnSelected, under its lock.
	System.Guid eventsGuid = typeof(SELECTITLib._DSelectItEvents).GUID;
	m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out m_ConnectionPoint);
	// and make some space for the event sinks.
	m_aEventSinkHelpers = new ArrayList();
}

public void add_OnSelected(SELECTITLib._DSelectItEvents_OnSelectedEventHandler eventDelegate) {
	// The lock keeps two concurrent adds from both running Init, and guards the list against a
	// concurrent remove.
	lock (this) {
		if (m_ConnectionPoint == null) {
			Init();
		}
		// Create a new sink and
		// put it in the ArrayList of sinks
		SELECTITLib._DSelectItEvents_SinkHelper eventSink = new SELECTITLib._DSelectItEvents_SinkHelper();
		// Every add makes a new sink and cookie, even for a delegate already added, so a delegate
		// added twice is called twice per selection.
		m_ConnectionPoint.Advise(eventSink, out eventSink.m_dwCookie);
		eventSink.m_OnSelectedDelegate = eventDelegate;
		m_aEventSinkHelpers.Add(eventSink);
	}
}

public void remove_OnSelected(SELECTITLib._DSelectItEvents_OnSelectedEventHandler eventDelegate) {
	lock (this) {
		// If we don't have a sink list yet
		// we cannot remove anything
		if (m_aEventSinkHelpers == null) {
			return;
		}
		// if the list is empty after the remove
		// clean up the list and unadvise the
		// connection point connection
		int count = m_aEventSinkHelpers.Count;
		// Only the first sink whose delegate equals eventDelegate is removed, and nothing happens
		// if none match. For example, after adding A, A, B, one remove of A leaves A once and B.
		for (int index = 0; index < count; ++index) {
			SELECTITLib._DSelectItEvents_SinkHelper eventSinkHelper;
			eventSinkHelper = ((SELECTITLib._DSelectItEvents_SinkHelper)(m_aEventSinkHelpers[index]));
			if (eventSinkHelper.m_OnSelectedDelegate != null && eventSinkHelper.m_OnSelectedDelegate.Equals(eventDelegate)) {
				m_aEventSinkHelpers.RemoveAt(index);
				m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
				// Release the list when none are left
				// so that we will be recreate it next time
				if (count == 1) {
					// count was read before RemoveAt, so 1 here means the list just became empty.
					// Nulling both fields makes the next add call Init again.
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
				// The break is also needed because count is stale after RemoveAt, and continuing
				// would index past the shortened list.
				break;
			}
		}
	}
}

/// <summary>
/// The container must implement IConnectionPointContainer, or the cast throws InvalidCastException.
/// Nothing is connected until the first add.
/// </summary>
public _DSelectItEvents_EventProvider(object container) {
	m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
}

/// <summary>
/// Unadvises every sink still listed and releases the connection point, leaving the provider as it
/// was before its first add.
/// </summary>
public void Dispose() {
	lock (this) {
		if (m_ConnectionPoint != null) {
			foreach (SELECTITLib._DSelectItEvents_SinkHelper eventSink in m_aEventSinkHelpers) {
				m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
			}
			// A connection point that is no COM object, such as a managed control, holds no
			// reference to release.
			if (Marshal.IsComObject(m_ConnectionPoint)) {
				Marshal.ReleaseComObject(m_ConnectionPoint);
			}
			m_ConnectionPoint = null;
			m_aEventSinkHelpers = null;
		}
	}
	System.GC.SuppressFinalize(this);
}
}
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.Guid("390A9B5B-A1D5-4CD2-8A8C-744171CEB483")]
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
[System.Runtime.InteropServices.ComSourceInterfaces("SELECTITLib._DSelectItEvents\0\0")]
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FControl)]
public class SelectItClass : SELECTITLib._DSelectIt, SELECTITLib.SelectIt, SELECTITLib._DSelectItEvents_Event {
/// <summary>
/// Each call goes to the component member with the DispId shown, and the int result is passed back
/// to the caller unchanged.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
[System.Runtime.InteropServices.DispId(1)]
public virtual extern int Authorize(int SN1, int SN2, int SN3, int SN4, int SN5);

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
[System.Runtime.InteropServices.DispId(2)]
public virtual extern int IsRunning();

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
[System.Runtime.InteropServices.DispId(3)]
public virtual extern int StartSelect();

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
[System.Runtime.InteropServices.DispId(4)]
public virtual extern int StopSelect();

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
public virtual extern void add_OnSelected(SELECTITLib._DSelectItEvents_OnSelectedEventHandler eventDelegate);

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
public virtual extern void remove_OnSelected(SELECTITLib._DSelectItEvents_OnSelectedEventHandler eventDelegate);
}
// CoClass interface SelectIt
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.Guid("BD819E5F-88BF-4DE1-8887-67993A79128E")]
[System.Runtime.InteropServices.CoClass(typeof(SELECTITLib.SelectItClass))]
public interface SelectIt : SELECTITLib._DSelectIt, SELECTITLib._DSelectItEvents_Event {
}

// Interface _DSelectIt
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
[System.Runtime.InteropServices.Guid("BD819E5F-88BF-4DE1-8887-67993A79128E")]
[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
public interface _DSelectIt {
	/// <summary>
	/// These dispatch ids must stay the same as those on SelectItClass, since both name the same
	/// component members.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
	[System.Runtime.InteropServices.DispId(1)]
	int Authorize(int SN1, int SN2, int SN3, int SN4, int SN5);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
	[System.Runtime.InteropServices.DispId(2)]
	int IsRunning();

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
	[System.Runtime.InteropServices.DispId(3)]
	int StartSelect();

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
	[System.Runtime.InteropServices.DispId(4)]
	int StopSelect();
}

// Dispinterface _DSelectItEvents
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
[System.Runtime.InteropServices.Guid("1331942E-75FD-439E-934B-970EA727BF60")]
[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
public interface _DSelectItEvents {
	/// <summary>
	/// Dispatch id 1 carries the selected text as a BSTR, marshaled to a string, with the X and Y
	/// position as ints. _DSelectItEvents_SinkHelper implements this to receive it.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
	[System.Runtime.InteropServices.DispId(1)]
	void OnSelected([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string sText, int iPosX, int iPosY);
}

// Event interface _DSelectItEvents_Event
[System.Runtime.InteropServices.ComEventInterface(typeof(SELECTITLib._DSelectItEvents), typeof(SELECTITLib._DSelectItEvents_EventProvider))]
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
[System.Runtime.InteropServices.ComVisible(false)]
public interface _DSelectItEvents_Event {
	void add_OnSelected(SELECTITLib._DSelectItEvents_OnSelectedEventHandler eventDelegate);
	void remove_OnSelected(SELECTITLib._DSelectItEvents_OnSelectedEventHandler eventDelegate);
}

// Event delegate _DSelectItEvents_OnSelectedEventHandler
[System.Runtime.InteropServices.ComVisible(false)]
public delegate void _DSelectItEvents_OnSelectedEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string sText, int iPosX, int iPosY);
}
