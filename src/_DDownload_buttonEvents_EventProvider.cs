/*
 * Bridges a COM connection-point event source to .NET Click delegates. The connection point is
 * looked up lazily on the first add_Click, and each added handler gets its own sink helper advised
 * on it with its own cookie. remove_Click unadvises the matching helper and, when it was the last
 * one, releases the connection point. Both methods lock on this instance.
 */
namespace DOWNLOAD_BUTTONLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), ComVisible(false)]
    internal sealed partial class _DDownload_buttonEvents_EventProvider : _DDownload_buttonEvents_Event, IDisposable
    {
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private UCOMIConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            // The interface GUID selects which connection point the container returns.
            Guid riid = typeof(_DDownload_buttonEvents).GUID;
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out this.m_ConnectionPoint);
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void add_Click(_DDownload_buttonEvents_ClickEventHandler eventHandler)
        {
            lock (this)
            {
                // A null connection point means none is held yet, or the last handler was removed;
                // either way it is fetched again here.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DDownload_buttonEvents_SinkHelper helper = new _DDownload_buttonEvents_SinkHelper();
                // The cookie returned by Advise is kept on the helper so remove_Click can Unadvise
                // exactly this sink.
                this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                helper.m_ClickDelegate = eventHandler;
                this.m_aEventSinkHelpers.Add(helper);
            }
        }

        public void remove_Click(_DDownload_buttonEvents_ClickEventHandler eventHandler)
        {
            lock (this)
            {
                int count = (this.m_aEventSinkHelpers == null) ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DDownload_buttonEvents_SinkHelper helper = (_DDownload_buttonEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    if ((helper.m_ClickDelegate != null) && helper.m_ClickDelegate.Equals(eventHandler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // count was read before RemoveAt, so 1 means the list is now empty. The
                        // released point and the nulled list make the next add_Click call Init
                        // afresh.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        // Only the first matching helper is removed, so a handler added twice
                        // needs two removals.
                        break;
                    }
                }
            }
        }

        public _DDownload_buttonEvents_EventProvider(object pointContainer)
        {
            // The cast throws InvalidCastException if the object is not a connection point
            // container.
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) pointContainer;
        }

        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
