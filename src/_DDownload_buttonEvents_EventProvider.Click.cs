/*
 * Connects the Click event of the event interface to the provider's add_Click and remove_Click
 * methods. On finalization it unadvises each sink helper's cookie from the connection point and
 * then releases the connection point.
 */
namespace DOWNLOAD_BUTTONLib
{
    using System;
    using System.Runtime.InteropServices;

    internal sealed partial class _DDownload_buttonEvents_EventProvider
    {
        event _DDownload_buttonEvents_ClickEventHandler _DDownload_buttonEvents_Event.Click
        {
            add { this.add_Click(value); }
            remove { this.remove_Click(value); }
        }

        ~_DDownload_buttonEvents_EventProvider()
        {
            lock (this)
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_DDownload_buttonEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    // Clearing both fields makes any later cleanup pass skip this block.
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
