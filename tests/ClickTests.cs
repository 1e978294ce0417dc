/*
 * xUnit tests that build the control's event provider from the ComEventInterface attribute, attach
 * Click handlers, fire DoClick and count handler runs: once per handler per click, one
 * registration dropped per removal, none after disposal.
 */
using System;
using System.Runtime.InteropServices;
using DOWNLOAD_BUTTONLib;
using Xunit;

public class ClickTests
{
    // Mono does not hook Click on the control's own object, so the tests create its event
    // provider as the .NET Framework runtime does.
    static _DDownload_buttonEvents_Event Provider(Download_button control)
    {
        // Reads the provider type from the attribute and constructs it with the control as its
        // sole argument.
        var events = (ComEventInterfaceAttribute) Attribute.GetCustomAttribute(typeof(_DDownload_buttonEvents_Event), typeof(ComEventInterfaceAttribute));
        return (_DDownload_buttonEvents_Event) Activator.CreateInstance(events.EventProvider, control);
    }

    [Fact]
    public void EachHandlerRunsOncePerClick()
    {
        var control = new Download_button();
        var provider = Provider(control);
        int first = 0, second = 0;
        provider.Click += () => first++;
        provider.Click += () => second++;
        control.DoClick();
        ((IDisposable) provider).Dispose();
        Assert.Equal((1, 1), (first, second));
    }

    [Fact]
    public void RemovedHandlerNoLongerRuns()
    {
        var control = new Download_button();
        var provider = Provider(control);
        int first = 0, second = 0;
        _DDownload_buttonEvents_ClickEventHandler countFirst = () => first++, countSecond = () => second++;
        // Removing a handler that was never added must not throw or disturb later registrations.
        provider.Click -= countFirst;
        // A handler added twice needs two removals.
        provider.Click += countFirst;
        provider.Click += countFirst;
        provider.Click += countSecond;
        // countFirst is registered twice, so this drops one copy, and the next click yields (1,
        // 1).
        provider.Click -= countFirst;
        control.DoClick();
        Assert.Equal((1, 1), (first, second));
        provider.Click -= countFirst;
        control.DoClick();
        Assert.Equal((1, 2), (first, second));
        provider.Click -= countSecond;
        provider.Click += countFirst;
        // Only the re-added countFirst remains, so first goes from 1 to 2 and second stays 2.
        control.DoClick();
        ((IDisposable) provider).Dispose();
        Assert.Equal((2, 2), (first, second));
    }

    [Fact]
    public void NoHandlerRunsAfterDispose()
    {
        var control = new Download_button();
        var provider = Provider(control);
        int clicks = 0;
        provider.Click += () => clicks++;
        ((IDisposable) provider).Dispose();
        ((IDisposable) provider).Dispose();
        // A repeated Dispose must be harmless, and a click after disposal leaves the count at 0.
        control.DoClick();
        Assert.Equal(0, clicks);
    }
}
