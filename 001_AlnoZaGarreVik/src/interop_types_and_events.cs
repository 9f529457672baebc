/*
 * Bridges COM connection-point events to .NET delegates for two event interfaces, one for the
 * playlist and one for the downloader, with two near-identical provider classes. Each provider
 * wraps the object given to its constructor as an IConnectionPointContainer. The first add finds
 * the connection point. Each add then advises a fresh sink helper holding one delegate and keeps
 * it in a list. Each remove unadvises the first matching helper. The connection point is released,
 * and both fields reset, when the last helper is removed. All adds and removes lock on the
 * provider, so the list and the connection point change together.
 */
namespace AlnoZa.GarreVik
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;
	
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed partial class _IVideoPlaylistEvents_EventProvider: _IVideoPlaylistEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor; Init asks it for the connection point each time a
		/// connection is needed.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One helper per added handler, shared by Progress and Complete; null before the first add
		/// and again after the last removal.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means not connected; the add methods test it to decide whether Init must run first.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		
		/// <summary>
		/// Runs on the first add and again after a release, always replacing the helper list with
		/// an empty one.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tmpConnectionPoint = null;
			Guid tmpIID =  new Guid(0x6c941808, 0x12ed, 0x4fc5, 0x91, 0x47, 0x16, 0xd2, 0x1d, 0x26, 0x5b, 0xd1);
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
			m_ConnectionPoint = tmpConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}
		
		
		public void add_Progress(_IVideoPlaylistEvents_ProgressEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// Each handler gets its own helper, advised separately; the returned cookie is
				// stored so exactly this subscription can be unadvised later.
				_IVideoPlaylistEvents_SinkHelper helper =  new _IVideoPlaylistEvents_SinkHelper();
				int Cookie = 0;
				m_ConnectionPoint.Advise(helper, out Cookie);
				helper.m_dwCookie = Cookie;
				helper.m_ProgressDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		public void remove_Progress(_IVideoPlaylistEvents_ProgressEventHandler handler)
		{
			lock(this)
			{
				// Nothing was added since creation or since the last release, so there is nothing
				// to remove.
				if (m_aEventSinkHelpers == null) return;
                                int itemCount = m_aEventSinkHelpers.Count;
				for(int index = 0; index < itemCount; ++index)
				{
					_IVideoPlaylistEvents_SinkHelper helper = (_IVideoPlaylistEvents_SinkHelper)m_aEventSinkHelpers[index];
					// Delegate Equals matches the same method on the same target; the break means
					// only the first match goes, so a handler added twice needs two removals.
					if (helper.m_ProgressDelegate != null && helper.m_ProgressDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
						// itemCount was taken before RemoveAt, so 1 means the list is now empty.
						// Example: add Progress A and Complete B (count 2); removing A keeps the
						// connection; removing B sees 1 and releases it, and the next add runs
						// Init again.
						if (itemCount <= 1)
						{
							if (Marshal.IsComObject(m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		
		public void add_Complete(_IVideoPlaylistEvents_CompleteEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IVideoPlaylistEvents_SinkHelper helper =  new _IVideoPlaylistEvents_SinkHelper();
				int Cookie = 0;
				m_ConnectionPoint.Advise(helper, out Cookie);
				helper.m_dwCookie = Cookie;
				helper.m_CompleteDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		public void remove_Complete(_IVideoPlaylistEvents_CompleteEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null) return;
                                int itemCount = m_aEventSinkHelpers.Count;
				for(int index = 0; index < itemCount; ++index)
				{
					_IVideoPlaylistEvents_SinkHelper helper = (_IVideoPlaylistEvents_SinkHelper)m_aEventSinkHelpers[index];
					// Only helpers holding a Complete delegate can match, because each helper
					// carries just the one delegate it was created for.
					if (helper.m_CompleteDelegate != null && helper.m_CompleteDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
						if (itemCount <= 1)
						{
							if (Marshal.IsComObject(m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The container must implement IConnectionPointContainer or this cast throws; no
		/// connection is made until the first add.
		/// </summary>
		public _IVideoPlaylistEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		public void Dispose()
		{
			// Release unadvises every sink now, then the GC is told not to finalize this object later.
			Release();
			GC.SuppressFinalize(this);
		}
	}
	
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed partial class IGarreVik_Events_EventProvider: IGarreVik_Events_Event, IDisposable
	{
		/// <summary>
		/// Same fields and rules as the playlist provider above; only the event interface id used
		/// by Init differs.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;
		
		private void Init()
		{
			IConnectionPoint tmpConnectionPoint = null;
			Guid tmpIID =  new Guid(0xe2b423f6, 0x7302, 0x476d, 0x89, 0x4c, 0x63, 0x9e, 0x61, 0x16, 0xf0, 0xf2);
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
			m_ConnectionPoint = tmpConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}
		
		
		public void add_Progress(IGarreVik_Events_ProgressEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IGarreVik_Events_SinkHelper helper =  new IGarreVik_Events_SinkHelper();
				int Cookie = 0;
				// Advise comes before the delegate is stored, so if it throws, no helper is added
				// to the list.
				m_ConnectionPoint.Advise(helper, out Cookie);
				helper.m_dwCookie = Cookie;
				helper.m_ProgressDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		public void remove_Progress(IGarreVik_Events_ProgressEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null) return;
                                int itemCount = m_aEventSinkHelpers.Count;
				for(int index = 0; index < itemCount; ++index)
				{
					IGarreVik_Events_SinkHelper helper = (IGarreVik_Events_SinkHelper)m_aEventSinkHelpers[index];
					if (helper.m_ProgressDelegate != null && helper.m_ProgressDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
						if (itemCount <= 1)
						{
							if (Marshal.IsComObject(m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		
		public void add_Complete(IGarreVik_Events_CompleteEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IGarreVik_Events_SinkHelper helper =  new IGarreVik_Events_SinkHelper();
				int Cookie = 0;
				m_ConnectionPoint.Advise(helper, out Cookie);
				helper.m_dwCookie = Cookie;
				helper.m_CompleteDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		public void remove_Complete(IGarreVik_Events_CompleteEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null) return;
                                int itemCount = m_aEventSinkHelpers.Count;
				for(int index = 0; index < itemCount; ++index)
				{
					IGarreVik_Events_SinkHelper helper = (IGarreVik_Events_SinkHelper)m_aEventSinkHelpers[index];
					if (helper.m_CompleteDelegate != null && helper.m_CompleteDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
						// As in the playlist provider, a count of 1 before removal releases the
						// connection point and clears the list.
						if (itemCount <= 1)
						{
							if (Marshal.IsComObject(m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		public IGarreVik_Events_EventProvider(object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		public void Dispose()
		{
			// Release runs here; SuppressFinalize keeps the GC from calling it again.
			Release();
			GC.SuppressFinalize(this);
		}
	}
}
