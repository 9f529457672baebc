/*
 * The rest of the two event providers: the events that their add_/remove_ methods stand behind,
 * and the release of every sink and the connection point on Dispose or finalization.
 */
namespace AlnoZa.GarreVik
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;

	internal sealed partial class _IVideoPlaylistEvents_EventProvider
	{
		event _IVideoPlaylistEvents_ProgressEventHandler _IVideoPlaylistEvents_Event.Progress { add { add_Progress(value); } remove { remove_Progress(value); } }
		event _IVideoPlaylistEvents_CompleteEventHandler _IVideoPlaylistEvents_Event.Complete { add { add_Complete(value); } remove { remove_Complete(value); } }

		~_IVideoPlaylistEvents_EventProvider() { Release(); }

		private void Release()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null) return;
				foreach (_IVideoPlaylistEvents_SinkHelper helper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);
				if (Marshal.IsComObject(m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	internal sealed partial class IGarreVik_Events_EventProvider
	{
		event IGarreVik_Events_ProgressEventHandler IGarreVik_Events_Event.Progress { add { add_Progress(value); } remove { remove_Progress(value); } }
		event IGarreVik_Events_CompleteEventHandler IGarreVik_Events_Event.Complete { add { add_Complete(value); } remove { remove_Complete(value); } }

		~IGarreVik_Events_EventProvider() { Release(); }

		private void Release()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null) return;
				foreach (IGarreVik_Events_SinkHelper helper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);
				if (Marshal.IsComObject(m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
