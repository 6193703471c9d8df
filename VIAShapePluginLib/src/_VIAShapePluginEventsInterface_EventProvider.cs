#pragma warning disable 1591

namespace VIAShapePluginLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    /// <summary>
    ///Upon requests, events will be invoked to the clients sinking
    ///in with the _VIAShapePluginEventsInterface_Event interface.
    /// </summary>
    internal sealed class _VIAShapePluginEventsInterface_EventProvider: _VIAShapePluginEventsInterface_Event,IDisposable
    {
        #region _VIAShapePluginEventsInterface_EventProvider creation and destruction
   
        public _VIAShapePluginEventsInterface_EventProvider (object RCW)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer) RCW;
        }

        public void Dispose ()
        {
            lock(this)
            {
                // Unadvises every sink still attached and releases the connection point, as
                // remove_OnEvent does for the last one.
                if (m_ConnectionPoint != null)
                {
                    foreach (_VIAShapePluginEventsInterface_SinkHelper EvSink in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(EvSink.m_dwCookie);
                    if (Marshal.IsComObject (m_ConnectionPoint))
                        Marshal.ReleaseComObject (m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            System.GC.SuppressFinalize (this);
        }


        #endregion
        #region Event member function
        private void Init ()
        {
            Guid eventsInterfaceId = typeof(_VIAShapePluginEventsInterface).GUID;
            m_ConnectionPointContainer.FindConnectionPoint (ref eventsInterfaceId, out m_ConnectionPoint);
            m_aEventSinkHelpers = new System.Collections.ArrayList ();
        }


		/// <summary>
		/// ConnectionPointContainer member variable for _VIAShapePluginEventsInterface_Event
		/// Used to find the connection point
		/// </summary>	
        private IConnectionPointContainer m_ConnectionPointContainer;
 	
        /// <summary>
		/// ArrayList collection member variable for _VIAShapePluginEventsInterface_Event
		/// Used to iterate and get sinked events
		/// </summary>	
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// ConnectionPoint member variable for _VIAShapePluginEventsInterface_Event
		/// Used to Advise and Unadvise
		/// </summary>	
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Advise sink
		/// </summary>	
		public  void add_OnEvent(_VIAShapePluginEventsInterface_OnEventEventHandler eventSink) 
		{
			lock(this)
			{
				// The connection point is looked up lazily, on the first handler or after the last
				// one was removed.
				if (m_ConnectionPoint == null) 
				{
					Init ();
				}

				//create sink helper and store cookie and delegate
				_VIAShapePluginEventsInterface_SinkHelper EvSink = new _VIAShapePluginEventsInterface_SinkHelper ();
				int cookie = 0;
				m_ConnectionPoint.Advise(EvSink, out cookie);
				// The cookie returned by Advise is the only handle Unadvise accepts, so it is kept
				// with its sink.
				EvSink.m_dwCookie = cookie;
				EvSink.m_OnEventDelegate = eventSink;
				m_aEventSinkHelpers.Add(EvSink);
			}
		}

		/// <summary>
		/// Unadvise
		/// </summary>	
		public void remove_OnEvent(_VIAShapePluginEventsInterface_OnEventEventHandler eventSink) 
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)  return;
				int nCount = m_aEventSinkHelpers.Count;

				for (int i = 0; i < nCount; i++)
				{
					_VIAShapePluginEventsInterface_SinkHelper EvSink  = (_VIAShapePluginEventsInterface_SinkHelper) m_aEventSinkHelpers[i];
					// Delegate equality compares target and method, so a newly built delegate for
					// the same method and object matches the stored one.
					if (	EvSink.m_OnEventDelegate != null && 
						EvSink.m_OnEventDelegate.Equals(eventSink)
					)
					{
						m_aEventSinkHelpers.RemoveAt(i) ;
						m_ConnectionPoint.Unadvise(EvSink.m_dwCookie) ;
						// nCount was taken before RemoveAt, so a value of 1 means this was the
						// last sink. Releasing the connection point and nulling both fields lets
						// the next add_OnEvent call Init again.
						if (nCount == 1)
						{
							//Release ConnectionPoint and set Member ArrayList to null
							Marshal.ReleaseComObject (m_ConnectionPoint) ;
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Only the first matching sink is removed per call, so a handler added
						// twice needs two removals. Stopping here also avoids using the stale
						// nCount after RemoveAt.
						break;
					}	
				}
			}
		}
		#endregion
    }

}
