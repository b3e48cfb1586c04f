using System;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using RemoteApp.Interop;
using WinRT.Interop;

namespace RemoteApp.Views;

/// <summary>
/// Sizes a window from the display it opens on. Requested sizes are in DIPs
/// and are scaled by the monitor's DPI before being applied in physical pixels.
/// </summary>
internal static class WindowSizing
{
    /// <summary>DPI scale for the monitor the window is on (1.0 at 100%, 1.5 at 150%).</summary>
    internal static double Scale(Window window)
    {
        var dpi = Native.GetDpiForWindow(WindowNative.GetWindowHandle(window));
        // GetDpiForWindow returns 0 on failure, so fall back to 1.0 rather than a zero scale; 96
        // is 100%, so 144 gives 1.5.
        return dpi > 0 ? dpi / 96.0 : 1.0;
    }

    /// <summary>
    /// Resizes, centers and sets minimum sizes for the window. Call it once
    /// the window has activated.
    /// </summary>
    internal static void Apply(
        Window window, int width, int height, int minWidth = 0, int minHeight = 0)
    {
        var scale = Scale(window);
        // Falls back to the primary display if the window has none.
        var display = DisplayArea.GetFromWindowId(window.AppWindow.Id, DisplayAreaFallback.Primary);
        var area = display.WorkArea;

        // Clamped to the work area so a caller-supplied width like 2000 can't
        // overfill a small display and hide the edges and titlebar.
        var physicalWidth = Math.Min((int)(width * scale), (int)(area.Width * 0.95));
        // Limited to 95% of the work area; a 1040-pixel-high work area allows at most 988.
        var physicalHeight = Math.Min((int)(height * scale), (int)(area.Height * 0.95));
        window.AppWindow.Resize(new Windows.Graphics.SizeInt32(physicalWidth, physicalHeight));

        // Centered on the work area of the window's display, which also
        // excludes the taskbar.
        window.AppWindow.Move(new Windows.Graphics.PointInt32(
            area.X + (area.Width - physicalWidth) / 2,
            area.Y + (area.Height - physicalHeight) / 2));

        // Zero means leave the minimum unset, and only an OverlappedPresenter carries minimum
        // sizes.
        if ((minWidth > 0 || minHeight > 0)
            && window.AppWindow.Presenter is OverlappedPresenter presenter)
        {
            // Minimums are capped at the opened size, so a window clamped to a small display is
            // never opened below its own minimum.
            if (minWidth > 0)
                presenter.PreferredMinimumWidth = Math.Min((int)(minWidth * scale), physicalWidth);
            if (minHeight > 0)
                presenter.PreferredMinimumHeight = Math.Min((int)(minHeight * scale), physicalHeight);
        }
    }
}
