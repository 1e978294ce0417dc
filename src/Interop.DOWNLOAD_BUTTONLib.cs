/*
 * Declares the COM interop types for a COM control that has a DoClick method and raises a Click
 * event. Callers use the Download_button interface, and its extern members are routed by the
 * runtime to the underlying COM object. Click subscriptions go through
 * _DDownload_buttonEvents_Event, which its ComEventInterface attribute ties to an event provider
 * type. When the COM side raises Click, the call lands on the sink helper, which forwards it to
 * the stored delegate.
 */
namespace DOWNLOAD_BUTTONLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented event dispinterface and no
    /// generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DDownload_buttonEvents_SinkHelper : _DDownload_buttonEvents
    {
        public _DDownload_buttonEvents_ClickEventHandler m_ClickDelegate;
        public int m_dwCookie;
        
        internal _DDownload_buttonEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ClickDelegate = null;
        }
        
        public void Click()
        {
            // Reading the field into a local before the null test means a handler cleared between
            // the check and the call can't cause a null invocation.
            _DDownload_buttonEvents_ClickEventHandler clickDelegate = this.m_ClickDelegate;
            if (clickDelegate != null)
            {
                clickDelegate();
            }
        }
    }
    
    [Guid("2F136721-5D01-11D1-83FE-00A0C98CE9D9"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), ComImport]
    public interface _DDownload_button
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-551)]
        void DoClick();
    }
    
    [Guid("2F136722-5D01-11D1-83FE-00A0C98CE9D9"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), ComImport]
    public interface _DDownload_buttonEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-600)]
        void Click();
    }
    
    [ComVisible(false)]
    public delegate void _DDownload_buttonEvents_ClickEventHandler();
    
    [ComEventInterface(typeof(_DDownload_buttonEvents), typeof(_DDownload_buttonEvents_EventProvider)), ComVisible(false)]
    public interface _DDownload_buttonEvents_Event
    {
        event _DDownload_buttonEvents_ClickEventHandler Click;
    }
    
    /// <summary>
    /// The CoClass attribute lets C# code write new Download_button() to create a
    /// Download_buttonClass instance.
    /// </summary>
    [Guid("2F136721-5D01-11D1-83FE-00A0C98CE9D9"), CoClass(typeof(Download_buttonClass)), ComImport]
    public interface Download_button : _DDownload_button, _DDownload_buttonEvents_Event
    {
    }
    
    /// <summary>
    /// The ComSourceInterfaces string is a null-separated list, here naming one outgoing event
    /// interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("DOWNLOAD_BUTTONLib._DDownload_buttonEvents\0\0"), Guid("2F136723-5D01-11D1-83FE-00A0C98CE9D9"), ComImport]
    public class Download_buttonClass : _DDownload_button, Download_button, _DDownload_buttonEvents_Event
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-551)]
        public virtual extern void DoClick();
        
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event _DDownload_buttonEvents_ClickEventHandler Click;
    }
}
