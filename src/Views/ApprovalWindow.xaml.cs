/*
 * Shows an always-on-top, non-resizable dialog for one incoming connection request and reports the
 * user's answer to the HostController under that request id. A one-second DispatcherTimer counts
 * down from 60 and denies on reaching zero. Accept, Deny, timeout and closing the window all end
 * in Resolve, which passes only the first answer on to the host.
 */
namespace RemoteApp.Views;

using global::RemoteApp.Core;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

/// <summary>
/// Petición de conexión entrante, en un diálogo siempre encima de cualquier otra cosa.
/// Se niega sola a los 60 s: sin respuesta, denegado.
/// </summary>
public sealed partial class ApprovalWindow : Window
{
    private readonly HostController _host;
    private readonly ulong _requestId;
    private const int TimeoutSeconds = 60;
    private int _remaining = TimeoutSeconds;
    private readonly DispatcherTimer _timer = new() { Interval = TimeSpan.FromSeconds(1) };
    /// <summary>
    /// Set by the first Resolve call; later calls see it and send nothing.
    /// </summary>
    private bool _resolved;

    public ApprovalWindow(HostController host, ulong requestId, string fingerprint, string caller)
    {
        _host = host;
        _requestId = requestId;
        InitializeComponent();
        Title = "RemoteApp — Petición de conexión";
        AppWindow.SetIcon("Assets/AppIcon.ico");

        var presenter = OverlappedPresenter.CreateForDialog();
        presenter.IsAlwaysOnTop = true;
        presenter.IsResizable = false;
        AppWindow.SetPresenter(presenter);
        // 330 px tall when a caller is shown, to make room for the extra caller line; 290 px
        // otherwise.
        WindowSizing.Apply(this, width: 460, height: string.IsNullOrEmpty(caller) ? 290 : 330);

        FingerprintText.Text = string.IsNullOrEmpty(fingerprint) ? "(desconocida)" : fingerprint;
        if (!string.IsNullOrEmpty(caller))
        {
            // El helper ya verificó al llamante.
            CallerText.Text = caller;
            CallerText.Visibility = Visibility.Visible;
            QuestionText.Text = "quiere controlar este equipo sin contraseña. ¿Le dejas?";
            FingerprintText.FontSize = 12;
            FingerprintText.Foreground = (Microsoft.UI.Xaml.Media.Brush)Application.Current.Resources["TextFillColorSecondaryBrush"];
        }
        UpdateCountdown();

        _timer.Tick += OnTick;
        _timer.Start();
        // Closed also fires after OnAccept, OnDeny or the timeout call Close; by then _resolved is
        // set, so this adds no second answer.
        Closed += (_, _) => Resolve(granted: false);  // cerrarla con la X cuenta como negar
        Activate();
    }

    private void OnTick(object? sender, object e)
    {
        // Starting at 60, the first tick shows 59 s and the sixtieth tick reaches 0 and denies.
        _remaining--;
        if (_remaining <= 0)
        {
            Resolve(granted: false);
            Close();
            return;
        }
        UpdateCountdown();
    }

    private void UpdateCountdown()
    {
        CountdownText.Text = $"Se denegará sola en {_remaining} s";
    }

    private void OnAccept(object sender, RoutedEventArgs e)
    {
        Resolve(granted: true);
        Close();
    }

    private void OnDeny(object sender, RoutedEventArgs e)
    {
        Resolve(granted: false);
        Close();
    }

    /// <summary>Una vez: true = aceptar, false = denegar.</summary>
    private void Resolve(bool granted)
    {
        if (_resolved)
        {
            return;
        }
        _resolved = true;
        _timer.Stop();
        // Stopping the timer first keeps a pending tick from counting down after the answer is
        // given.
        _host.ResolveApproval(_requestId, granted);
    }
}
