using Microsoft.UI.Xaml;

namespace RemoteApp.Views;

/// <summary>
/// Contract between the <see cref="SessionsWindow"/> tab strip and one of its tabs.
/// </summary>
public interface ISessionTab
{
    /// <summary>Short title for the tab strip.</summary>
    string TabTitle { get; }

    /// <summary>Glyph shown at the left edge of the tab header.</summary>
    string TabGlyph { get; }

    /// <summary>The window hosting the tab.</summary>
    Window? HostWindow { get; set; }

    /// <summary>
    /// The strip's "show" action for this tab.
    /// </summary>
    Action? Activate { get; set; }

    /// <summary>Raised when the tab wants to close.</summary>
    event Action<ISessionTab>? CloseRequested;

    /// <summary>Raised when the tab's title changes and the strip label should refresh.</summary>
    event Action<ISessionTab>? TitleChanged;

    /// <summary>
    /// Forwarded from the window's Activated event.
    /// </summary>
    void OnHostActivated(bool active);

    /// <summary>The strip selected this tab (shown=true) or deselected it.</summary>
    void SetShown(bool shown);

    /// <summary>Stop the tab's work when the window closes.</summary>
    void Shutdown();
}
