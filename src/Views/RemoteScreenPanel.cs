using System;
using System.Collections.Generic;
using RemoteApp.Core;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.System;
using Windows.UI.Core;

namespace RemoteApp.Views;

internal sealed class RemoteScreenPanel
{
    private readonly ViewerSession _session;
    private readonly IReadOnlyList<RemoteScreenPanel> _siblings;
    private WriteableBitmap? _bitmap;
    /// <summary>
    /// Frame counter handed to TryWriteFrame by ref, so only frames newer than the last one drawn
    /// are written.
    /// </summary>
    private long _seen;

    // Last pointer position sent to the host, with its display. A release outside every panel is sent
    // there, and a pointer leaving the frame is parked on its edge.
    private (byte Display, Point Point)? _lastMove;

    public RemoteScreenPanel(ViewerSession session, byte display, IReadOnlyList<RemoteScreenPanel> siblings)
    {
        _session = session;
        _siblings = siblings;
        Display = display;
        Element = new Image
        {
            Stretch = Stretch.Uniform,
            IsTabStop = true,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
        };
        View = new ScrollViewer
        {
            Content = Element,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollMode = ScrollMode.Enabled,
            VerticalScrollMode = ScrollMode.Enabled,
            ZoomMode = ZoomMode.Disabled,
            IsTabStop = false,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            VerticalContentAlignment = VerticalAlignment.Center,
        };
        // A resize refits from scratch; only a zoom change keeps the centered point.
        View.SizeChanged += (_, _) => ApplySize(keepCenter: false);
        Element.PointerEntered += OnPointerEntered;
        Element.PointerMoved += OnPointerMoved;
        Element.PointerExited += OnPointerExited;
        Element.PointerPressed += OnPointerPressed;
        Element.PointerReleased += OnPointerReleased;
        Element.PointerWheelChanged += OnPointerWheel;
        Element.KeyDown += OnKeyDown;
        Element.KeyUp += OnKeyUp;
        Element.CharacterReceived += OnCharacterReceived;
        Element.GotFocus += (_, _) => SystemKeys.Attach(this);
        Element.LostFocus += (_, _) => SystemKeys.Detach(this);
        Element.Unloaded += (_, _) => SystemKeys.Detach(this);
    }

    public byte Display { get; }
    public Image Element { get; }
    public ScrollViewer View { get; }

    /// <summary>1 fits the whole display; above that the view scrolls, and panning with the wheel needs
    /// Alt held, because a bare wheel goes to the host.</summary>
    public double Zoom
    {
        get => _zoom;
        set
        {
            // Below 1 the frame would not fill the fitted area; changes under 0.001 are ignored so
            // a repeat value causes no relayout.
            var zoom = Math.Clamp(value, 1.0, 4.0);
            if (Math.Abs(zoom - _zoom) < 0.001)
            {
                return;
            }

            _zoom = zoom;
            var visibility = zoom > 1.001 ? ScrollBarVisibility.Visible : ScrollBarVisibility.Auto;
            View.HorizontalScrollBarVisibility = visibility;
            View.VerticalScrollBarVisibility = visibility;
            ApplySize(keepCenter: true);
        }
    }

    private double _zoom = 1;

    private void ApplySize(bool keepCenter)
    {
        var viewWidth = View.ActualWidth;
        var viewHeight = View.ActualHeight;
        // Before the first layout the view has no size and nothing can be fitted.
        if (viewWidth <= 0 || viewHeight <= 0)
        {
            return;
        }

        // Relative point at the center of the view, kept in place when the zoom changes.
        var oldWidth = Element.ActualWidth;
        var oldHeight = Element.ActualHeight;
        // Example: an offset of 200 in a 1000-wide view over a 2000-wide image gives (200 + 500) /
        // 2000 = 0.35.
        var relX = oldWidth > 0 ? (View.HorizontalOffset + (viewWidth / 2)) / oldWidth : 0.5;
        var relY = oldHeight > 0 ? (View.VerticalOffset + (viewHeight / 2)) / oldHeight : 0.5;

        var fitWidth = viewWidth;
        var fitHeight = viewHeight;
        if (_bitmap is { PixelWidth: > 0, PixelHeight: > 0 })
        {
            // Fit preserving aspect.
            var fit = Math.Min(viewWidth / _bitmap.PixelWidth, viewHeight / _bitmap.PixelHeight);
            // Example: a 1920x1080 frame in an 800x600 view gives fit 800/1920, so the image is
            // 800x450.
            fitWidth = Math.Round(_bitmap.PixelWidth * fit);
            fitHeight = Math.Round(_bitmap.PixelHeight * fit);
        }

        double width = fitWidth, height = fitHeight;
        if (_zoom > 1.001)
        {
            // Never smaller than the view, so a zoomed image still covers every scrollable pixel.
            width = Math.Max(viewWidth, Math.Round(fitWidth * _zoom));
            height = Math.Max(viewHeight, Math.Round(fitHeight * _zoom));
        }

        Element.Width = width;
        Element.Height = height;

        if (keepCenter)
        {
            // ChangeView needs the new extent measured, otherwise the offset is clamped to the old
            // size.
            View.UpdateLayout();
            View.ChangeView(Math.Max(0, (relX * width) - (viewWidth / 2)),
                Math.Max(0, (relY * height) - (viewHeight / 2)), null, disableAnimation: true);
        }
    }

    public void Render()
    {
        if (_session.TryWriteFrame(Display, ref _seen, (w, h) =>
        {
            // A new bitmap only when the frame size changes; otherwise the same pixel buffer is
            // rewritten in place.
            if (_bitmap == null || _bitmap.PixelWidth != w || _bitmap.PixelHeight != h)
            {
                _bitmap = new WriteableBitmap(w, h);
                Element.Source = _bitmap;
                ApplySize(keepCenter: false);
            }

            return _bitmap.PixelBuffer;
        }))
        {
            // The bitmap shows new pixels only after Invalidate.
            _bitmap?.Invalidate();
        }
    }

    /// <summary>Gives the surface the keyboard. While it has the focus it is attached to
    /// <see cref="SystemKeys"/>, which passes on the shell keys that never reach it.</summary>
    public void Focus() => Element.Focus(FocusState.Programmatic);

    private void OnPointerEntered(object sender, PointerRoutedEventArgs e)
    {
        _session.SetInputTarget(Display);

        // Without the focus, keystrokes and the wheel would not reach this display.
        Element.Focus(FocusState.Pointer);
    }

    /// <summary>null when the drop is outside the displayed frame.</summary>
    public Point? NormalizeDrop(DragEventArgs e) => Normalize(e.GetPosition(Element));

    private Point? Normalize(Point p) => Normalize(p, clamp: false);

    /// <summary>Maps a point in element coordinates to 0..1 within the drawn frame; outside it, null,
    /// or with <paramref name="clamp"/> the nearest edge point.</summary>
    private Point? Normalize(Point p, bool clamp)
    {
        if (_bitmap == null)
        {
            return null;
        }

        var width = Element.ActualWidth;
        var height = Element.ActualHeight;
        if (width <= 0 || height <= 0)
        {
            return null;
        }

        var bw = _bitmap.PixelWidth;
        var bh = _bitmap.PixelHeight;
        // Same uniform fit as the Image applies, so the point is mapped within the drawn frame and
        // not the letterbox around it.
        var fit = Math.Min(width / bw, height / bh);
        var drawnW = bw * fit;
        var drawnH = bh * fit;
        var offsetX = (width - drawnW) / 2;
        var offsetY = (height - drawnH) / 2;

        // Example: in an 800x600 element showing an 800x450 frame the offset is 75, so y = 75 maps
        // to 0 and y = 525 to 1.
        var nx = (p.X - offsetX) / drawnW;
        var ny = (p.Y - offsetY) / drawnH;
        if (clamp)
        {
            return new Point(Math.Clamp(nx, 0, 1), Math.Clamp(ny, 0, 1));
        }

        return nx is < 0 or > 1 || ny is < 0 or > 1 ? null : new Point(nx, ny);
    }

    /// <summary>The panel whose frame holds the pointer, this one first and then the siblings, with the
    /// normalized point; null when none does.</summary>
    private (RemoteScreenPanel Panel, Point Point)? Resolve(PointerRoutedEventArgs e)
    {
        // The current display is tried first, so a point on this frame is never resolved to a
        // sibling.
        if (Normalize(e.GetCurrentPoint(Element).Position) is { } own)
        {
            return (this, own);
        }

        foreach (var panel in _siblings)
        {
            if (!ReferenceEquals(panel, this) &&
                panel.Normalize(e.GetCurrentPoint(panel.Element).Position) is { } point)
            {
                return (panel, point);
            }
        }

        return null;
    }

    private static bool AnyButtonDown(PointerPointProperties props)
        => props.IsLeftButtonPressed || props.IsRightButtonPressed || props.IsMiddleButtonPressed ||
           props.IsXButton1Pressed || props.IsXButton2Pressed;

    /// <summary>Modifiers as the client holds them, read from the thread's keyboard state.</summary>
    private static InputMods CurrentMods()
    {
        static bool Down(VirtualKey key) => InputKeyboardSource.GetKeyStateForCurrentThread(key)
            .HasFlag(CoreVirtualKeyStates.Down);

        var mods = InputMods.None;
        if (Down(VirtualKey.Shift)) mods |= InputMods.Shift;
        if (Down(VirtualKey.Control)) mods |= InputMods.Ctrl;
        if (Down(VirtualKey.Menu)) mods |= InputMods.Alt;
        if (Down(VirtualKey.LeftWindows) || Down(VirtualKey.RightWindows)) mods |= InputMods.Meta;
        return mods;
    }

    private void OnPointerMoved(object sender, PointerRoutedEventArgs e)
    {
        if (Resolve(e) is not (var panel, var p))
        {
            ToEdge(e);
            return;
        }

        var otherPanel = !ReferenceEquals(panel, this);
        // Without a button held, hovering over another display is left to that display's own
        // panel.
        if (otherPanel && !AnyButtonDown(e.GetCurrentPoint(Element).Properties))
        {
            return;
        }

        // The display under the pointer becomes the target, so a drag that crosses into another
        // display, or back onto this one, sends its moves and the release there.
        _session.SetInputTarget(panel.Display);

        // Recorded before sending, so a later exit or release outside every frame knows where the
        // pointer was left.
        _lastMove = (panel.Display, p);
        _session.PointerMove((float)p.X, (float)p.Y, CurrentMods());
    }

    private void OnPointerExited(object sender, PointerRoutedEventArgs e) => ToEdge(e);

    private void ToEdge(PointerRoutedEventArgs e)
    {
        // The last move went to another display: that panel owns the pointer.
        if (_lastMove is { } last && last.Display != Display)
        {
            // Parking on this edge would pull the remote pointer back from the display the drag
            // moved to.
            return;
        }

        if (Normalize(e.GetCurrentPoint(Element).Position, clamp: true) is not { } edge)
        {
            return;
        }

        // Repeated exits at the same edge point send nothing new.
        if (_lastMove is { } sent && sent.Display == Display && sent.Point == edge)
        {
            return;
        }

        _lastMove = (Display, edge);
        _session.PointerMove((float)edge.X, (float)edge.Y, CurrentMods());
    }

    private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
    {
        Element.Focus(FocusState.Pointer);
        var current = e.GetCurrentPoint(Element);
        if (Normalize(current.Position) is not { } p)
        {
            return;
        }

        var props = current.Properties;
        // Left is 0 and the fallback; when several buttons are held the first one in this order
        // wins.
        byte button = props.IsRightButtonPressed ? (byte)1
            : props.IsMiddleButtonPressed ? (byte)2
            : props.IsXButton1Pressed ? (byte)3
            : props.IsXButton2Pressed ? (byte)4
            : (byte)0;

        _session.SetInputTarget(Display);
        // Capture keeps moves and the release coming here while the pointer is outside the
        // element.
        Element.CapturePointer(e.Pointer);
        _lastMove = (Display, p);
        _session.PointerButton((float)p.X, (float)p.Y, button, true, CurrentMods());
    }

    private void OnPointerReleased(object sender, PointerRoutedEventArgs e)
    {
        var current = e.GetCurrentPoint(Element);
        // Button state comes from the update kind, because the released button no longer shows as
        // pressed.
        Element.ReleasePointerCapture(e.Pointer);

        byte button = current.Properties.PointerUpdateKind switch
        {
            PointerUpdateKind.RightButtonReleased => 1,
            PointerUpdateKind.MiddleButtonReleased => 2,
            PointerUpdateKind.XButton1Released => 3,
            PointerUpdateKind.XButton2Released => 4,
            _ => 0,
        };

        // The release goes to the panel under the pointer, which a drag may have moved to another display.
        if (Resolve(e) is (var panel, var p))
        {
            _session.SetInputTarget(panel.Display);
            _lastMove = (panel.Display, p);
            _session.PointerButton((float)p.X, (float)p.Y, button, false, CurrentMods());
            return;
        }

        // No panel holds the point: the release happens where the last move left the pointer.
        if (_lastMove is { } last)
        {
            _session.SetInputTarget(last.Display);
            _session.PointerButton((float)last.Point.X, (float)last.Point.Y, button, false, CurrentMods());
        }
    }

    private void OnPointerWheel(object sender, PointerRoutedEventArgs e)
    {
        // With Alt held in a zoomed view the wheel pans the view instead.
        if (_zoom > 1.001 && CurrentMods().HasFlag(InputMods.Alt))
        {
            // Left unhandled so the ScrollViewer pans.
            return;
        }

        // Over the remote screen the wheel does not scroll this client's page.
        e.Handled = true;
        var current = e.GetCurrentPoint(Element);
        if (Normalize(current.Position) is not { } p)
        {
            return;
        }

        // 120 is one notch.
        var ticks = current.Properties.MouseWheelDelta / 120f;
        var horizontal = current.Properties.IsHorizontalMouseWheel;
        _session.Scroll((float)p.X, (float)p.Y,
            horizontal ? ticks : 0, horizontal ? 0 : ticks, false, CurrentMods());
    }

    /// <summary>A shell key, on its way down to (or back up from) this display's host.</summary>
    internal void SendSystemKey(ushort hid, bool pressed, InputMods mods) => _session.Key(hid, pressed, mods);

    private void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Keys that HidMap does not map stay unhandled and go on to the normal XAML handling.
        if (HidMap.Hid(e.Key) is { } hid)
        {
            _session.Key(hid, true, CurrentMods());
            e.Handled = true;
        }
    }

    private void OnKeyUp(object sender, KeyRoutedEventArgs e)
    {
        if (HidMap.Hid(e.Key) is { } hid)
        {
            _session.Key(hid, false, CurrentMods());
            e.Handled = true;
        }
    }

    private void OnCharacterReceived(UIElement sender, CharacterReceivedRoutedEventArgs e)
    {
        // Printable only: control characters go through as keys.
        if (char.IsControl(e.Character))
        {
            return;
        }

        _session.Text(e.Character.ToString());
    }
}
