using System;
using System.Runtime.InteropServices;
using DOWNLOAD_BUTTONLib;

static class Program
{
    static void Main()
    {
        var control = new Download_button();
        // Mono does not hook `control.Click +=`, so the example creates the event provider as the
        // .NET Framework runtime does and hooks Click there.
        var events = (ComEventInterfaceAttribute) Attribute.GetCustomAttribute(typeof(_DDownload_buttonEvents_Event), typeof(ComEventInterfaceAttribute));
        var provider = (_DDownload_buttonEvents_Event) Activator.CreateInstance(events.EventProvider, control);
        _DDownload_buttonEvents_ClickEventHandler first = () => Console.WriteLine("  first handler"), second = () => Console.WriteLine("  second handler");
        provider.Click += first;
        provider.Click += second;
        Console.WriteLine("Click with two handlers:");
        control.DoClick();
        provider.Click -= first;
        Console.WriteLine("Click after the first was removed:");
        control.DoClick();
        ((IDisposable) provider).Dispose();
        Console.WriteLine("Click after the provider was disposed:");
        control.DoClick();
        Console.WriteLine("Done.");
    }
}
