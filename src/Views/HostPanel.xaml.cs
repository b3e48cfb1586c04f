/*
 * Shows this machine's host status for incoming remote control: the ID, which depends on the
 * rendezvous state, the session password, the direct address, the fingerprint and the connected
 * peers, and copies that data to the clipboard. The constructor subscribes to the host's property
 * and peer-list changes. Any property change redraws the whole panel through RefreshAll, which
 * ends by calling RefreshPeers. If App.Host is null at construction, nothing is subscribed and the
 * panel keeps its XAML defaults. LocalAddress supplies the IPv4 address that is both shown and
 * copied.
 */
using RemoteApp.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.ApplicationModel.DataTransfer;

namespace RemoteApp.Views;

/// <summary>
/// Informa el estado del host: el ID bajo el que controlas este equipo, la
/// contraseña de la sesión actual y los dispositivos conectados.
/// </summary>
public sealed partial class HostPanel : UserControl
{
    /// <summary>
    /// Read from App.Host on every access, which is why each handler checks for null again.
    /// </summary>
    private HostController? Host => App.Host;

    public HostPanel()
    {
        InitializeComponent();
        // With no host at this point, no handler is attached, so the panel never refreshes later.
        if (Host is null) return;

        Host.PropertyChanged += OnHostChanged;
        Host.Peers.CollectionChanged += (_, _) => RefreshPeers();
        PeersList.ItemsSource = Host.Peers;
        RefreshAll();
    }

    private void OnHostChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        => RefreshAll();

    private void RefreshAll()
    {
        if (Host is null || App.Core is null) return;

        // Identificador según el estado del registro en el rendezvous.
        IdRegistered.Visibility = IdStarting.Visibility = IdDisconnected.Visibility = IdFailed.Visibility = IdIdle.Visibility = Visibility.Collapsed;
        // All five ID panels were just collapsed, so exactly one ends up visible, and any unlisted
        // state falls through to IdIdle.
        switch (Host.Rendezvous)
        {
            case HostController.RendezvousState.Registered:
                IdText.Text = Host.FormattedId;
                IdRegistered.Visibility = Visibility.Visible;
                break;
            case HostController.RendezvousState.Starting:
                IdStarting.Visibility = Visibility.Visible;
                break;
            case HostController.RendezvousState.Disconnected:
                // Disconnected still shows the ID next to the retry message, while Failed shows
                // only the message.
                IdDisconnectedIdText.Text = Host.FormattedId;
                IdDisconnectedText.Text = $"Sin conexión con el servidor de encuentro; reintentando… ({Host.Message})";
                IdDisconnected.Visibility = Visibility.Visible;
                break;
            case HostController.RendezvousState.Failed:
                IdFailedText.Text = $"No se pudo arrancar el rendezvous: {Host.Message}";
                IdFailed.Visibility = Visibility.Visible;
                break;
            default:
                IdIdle.Visibility = Visibility.Visible;
                break;
        }

        PasswordText.Text = Host.SessionPassword;
        UnattendedNotice.Visibility = Host.HasUnattendedPassword
            ? Visibility.Visible : Visibility.Collapsed;
        // The direct address and its copy button both depend on Listening, so the copied address
        // always matches what is shown.
        AddressText.Text = Host.State == HostController.HostState.Listening
            ? $"{LocalAddress.Best()}:{Host.Port}"
            : "— (desactivada en Ajustes › Acceso)";
        FingerprintText.Text = Host.HostFingerprint;
        CopyDirectButton.IsEnabled = Host.State == HostController.HostState.Listening;

        RefreshPeers();
    }

    private void RefreshPeers()
    {
        if (Host is null) return;
        bool any = Host.Peers.Count > 0;
        NoPeersText.Visibility = any ? Visibility.Collapsed : Visibility.Visible;
        // With peers present, the empty-list text is only hidden, and its wording is left as it
        // was.
        if (any) return;
        // Cases are tried in order. For example, a host that is neither Listening nor Failed but
        // has DeviceId 42 reads "por tu ID", while the same host with DeviceId 0 reads "No estás
        // aceptando conexiones."
        NoPeersText.Text = Host.State switch
        {
            HostController.HostState.Listening =>
                "Esperando a que alguien conecte.",
            HostController.HostState.Failed =>
                $"No se pudo escuchar: {Host.Message}",
            _ when Host.DeviceId != 0 =>
                "Esperando a que alguien conecte por tu ID.",
            _ => "No estás aceptando conexiones.",
        };
    }

    private void OnRotatePassword(object sender, RoutedEventArgs e)
        => Host?.RotateSessionPassword();

    private void OnRetryRendezvous(object sender, RoutedEventArgs e)
        => Host?.StartRendezvous();

    private void OnRetryRendezvousNow(object sender, RoutedEventArgs e)
        => Host?.RetryRendezvousNow();

    private void OnCopyId(object sender, RoutedEventArgs e)
    {
        // A DeviceId of 0 is the value RefreshPeers reads as having no ID, and in that case
        // nothing is copied.
        if (Host is null || Host.DeviceId == 0) return;
        // The ID and the password go on two lines so they can be pasted together.
        Copy($"{Host.FormattedId}\n{Host.SessionPassword}");
        Flash(CopyIdIcon);
    }

    private void OnCopyConnectionInfo(object sender, RoutedEventArgs e)
    {
        if (Host is null || App.Core is null) return;
        // The port comes from the host, and the address is recomputed at click time rather than
        // read from AddressText.
        Copy($"{LocalAddress.Best()}:{Host.Port}\n{Host.SessionPassword}");
        Flash(CopyDirectIcon);
    }

    private static void Copy(string text)
    {
        var package = new DataPackage();
        package.SetText(text);
        Clipboard.SetContent(package);
    }

    /// <summary>
    /// Feedback del botón copiar: confirma visualmente sin diálogos.
    /// </summary>
    private static async void Flash(FontIcon icon)
    {
        // The icon reverts after 1.5 s; a second click during that time leaves the revert to the
        // first, so the check glyph is never taken as the original.
        const string done = "\uE73E";   // check
        var original = icon.Glyph;
        if (original == done) return;
        icon.Glyph = done;
        await System.Threading.Tasks.Task.Delay(1500);
        icon.Glyph = original;
    }
}

/// <summary>La IP local por la que saldría el tráfico hacia Internet (la misma para todos).</summary>
internal static class LocalAddress
{
    /// <summary>
    /// Connecting a UDP socket only picks a route and sends no packet, so LocalEndPoint then holds
    /// the source IPv4 address the system would use.
    /// </summary>
    public static string Best()
    {
        try
        {
            using var s = new System.Net.Sockets.Socket(
                System.Net.Sockets.AddressFamily.InterNetwork,
                System.Net.Sockets.SocketType.Dgram,
                System.Net.Sockets.ProtocolType.Udp);
            s.Connect("8.8.8.8", 80);   // UDP: no envía nada, solo elige ruta
            // If the endpoint is not an IPEndPoint, or if any step above throws, the method
            // returns loopback.
            if (s.LocalEndPoint is System.Net.IPEndPoint ep)
                return ep.Address.ToString();
        }
        catch (System.Exception)
        {
            // sin red: se recurre al loopback
        }
        return "127.0.0.1";
    }
}
