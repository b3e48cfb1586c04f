/*
 * Shows one remote viewing session as a control that a tab can host. It turns ViewerSession state
 * and events into toolbar, overlay and screen-panel updates, and turns user actions back into
 * session calls. The constructor registers the view with OpenSessions and subscribes to session
 * events. Property changes go to Refresh, which re-reads session state and re-syncs every control.
 * Panels are built the first time Refresh sees the session live with none, and rebuilt on each
 * DisplaysChanged. The _updating flags mark programmatic writes to pickers and switches so their
 * change handlers do not send them back to the session.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using RemoteApp.Core;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.UI;
using WinRT.Interop;

namespace RemoteApp.Views;

/// <summary>
/// The session surface: screen panels, drop targets, zoom, input toggle,
/// privacy, transfers and multi-display. It does not own a window, so it can
/// live inside a tab.
/// </summary>
public sealed partial class SessionView : UserControl, ISessionTab
{
    /// <summary>
    /// Panels in column order, one per entry of ActiveDisplays; the list itself is also passed to
    /// each panel's constructor.
    /// </summary>
    private readonly List<RemoteScreenPanel> _panels = new();
    private readonly ViewerSession _session;
    /// <summary>
    /// Polls transfer progress twice a second, so the badge, ring and tooltip advance between
    /// collection changes.
    /// </summary>
    private readonly DispatcherTimer _transfersTimer = new() { Interval = TimeSpan.FromMilliseconds(500) };
    /// <summary>
    /// Set by the first Shutdown so later calls return at once.
    /// </summary>
    private bool _shutDown;
    private DispatcherQueueTimer? _noticeTimer;
    /// <summary>
    /// Each flag is true while Refresh code writes to the matching picker or switches, so
    /// OnDisplayChanged, OnPrivacyChanged and OnQualityChanged ignore that change instead of
    /// echoing it to the session.
    /// </summary>
    private bool _updatingDisplays, _updatingPrivacy, _updatingQuality;

    /// <summary>
    /// True when the target already has a session open, which this call just
    /// brought to front instead of creating a second one.
    /// </summary>
    public static bool TryActivateExisting(ConnectionTarget target) => OpenSessions.TryActivateExisting(target);

    public SessionView(ViewerSession session, ConnectionTarget target)
    {
        InitializeComponent();
        _session = session;
        Target = target;

        // OpenSessions gets a callback that invokes the Activate property at call time, so a host
        // may set Activate after construction, plus the notice to show when the same target is
        // asked for again.
        OpenSessions.Register(target, this, session, () => Activate?.Invoke(), ShowAlreadyOpenNotice);

        TitleText.Text = session.Title;
        OverlayText.Text = session.Status;
        session.PropertyChanged += (_, _) => Refresh();
        session.Transfers.CollectionChanged += (_, _) =>
        {
            // Adds and removes update the summary at once rather than on the next tick.
            RefreshTransfers();
            TransfersList.ItemsSource = session.Transfers;
        };
        TransfersList.ItemsSource = session.Transfers;
        session.FrameReady += OnFrameReady;
        session.DisplaysChanged += BuildPanels;
        session.Closed += OnSessionClosed;
        _transfersTimer.Tick += (_, _) => RefreshTransfers();
        // Runs until Shutdown stops it.
        _transfersTimer.Start();
        // First pass so the controls match the session's current state; if the session is already
        // live, this also builds the panels.
        Refresh();
    }

    /// <summary>The session this view shows.</summary>
    public ViewerSession Session => _session;

    /// <summary>The connection this view serves — set by whoever created it.</summary>
    public ConnectionTarget Target { get; }

    /// <inheritdoc />
    public event Action<ISessionTab>? CloseRequested;

    /// <inheritdoc />
    public event Action<ISessionTab>? TitleChanged;

    /// <inheritdoc />
    public string TabTitle => string.IsNullOrEmpty(_session.HostName) ? _session.Title : _session.HostName;

    /// <inheritdoc />
    public Window? HostWindow { get; set; }

    /// <inheritdoc />
    public Action? Activate { get; set; }

    /// <inheritdoc />
    public string TabGlyph => "\uE7F4";

    /// <inheritdoc />
    public void OnHostActivated(bool active)
    {
        // Going inactive calls ReleaseAll so nothing the session holds stays held while the host
        // window lacks focus.
        if (!active)
        {
            _session.ReleaseAll();
            return;
        }
        // On activation, keyboard focus returns to the leftmost panel if any panel exists yet.
        if (_panels.Count > 0) _panels[0].Focus();
    }

    /// <inheritdoc />
    public void SetShown(bool shown)
    {
        // A hidden tab releases first, then reports this view's visibility to the session.
        if (!shown) _session.ReleaseAll();
        _session.SetWindowShown(this, shown);
    }

    /// <summary>Release everything — called by the host when this tab closes.</summary>
    public void Shutdown()
    {
        // The timer stops and the view unregisters before Dispose, so no tick or activation
        // reaches a disposed session.
        if (_shutDown) return;
        _shutDown = true;
        _transfersTimer.Stop();
        _session.CloseAllDisplayWindows();
        OpenSessions.Unregister(this);
        _session.ReleaseAll();
        _session.Dispose();
    }

    /// <summary>
    /// What a blocked second attempt gets: a short notice on why nothing
    /// opened. The notice clears itself after a few seconds.
    /// </summary>
    private void ShowAlreadyOpenNotice()
    {
        AlreadyOpenBar.IsOpen = true;
        // This is a one-shot timer. A new notice stops the one before, so the bar hides 4 seconds
        // after the latest.
        _noticeTimer?.Stop();
        var timer = _noticeTimer = DispatcherQueue.CreateTimer();
        timer.Interval = TimeSpan.FromSeconds(4);
        timer.IsRepeating = false;
        timer.Tick += (_, _) => AlreadyOpenBar.IsOpen = false;
        timer.Start();
    }

    /// <summary>
    /// Only the panel showing that display re-renders; a frame for a display without a panel is
    /// dropped.
    /// </summary>
    private void OnFrameReady(byte display)
    {
        foreach (RemoteScreenPanel panel in _panels)
            if (panel.Display == display) { panel.Render(); break; }
    }

    private void BuildPanels()
    {
        // Everything is discarded and recreated, one equal star column per active display; two
        // active displays give two half-width columns.
        _panels.Clear();
        ScreenHost.Children.Clear();
        ScreenHost.ColumnDefinitions.Clear();
        IReadOnlyList<byte> shown = _session.ActiveDisplays;
        for (int i = 0; i < shown.Count; i++)
        {
            ScreenHost.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var panel = new RemoteScreenPanel(_session, shown[i], _panels);
            Grid.SetColumn(panel.View, i);
            ScreenHost.Children.Add(panel.View);
            // New panels take the slider's current zoom, e.g. a slider at 150 gives Zoom 1.5.
            panel.Zoom = ZoomSlider.Value / 100.0;
            _panels.Add(panel);
        }
        if (_panels.Count > 0) _panels[0].Focus();
    }

    private void Refresh()
    {
        string title = TabTitle;     // host name once known — more telling in a tab
        // TitleChanged fires only on a real change, e.g. when HostName first becomes non-empty and
        // TabTitle switches from Title to it.
        if (TitleText.Text != title)
        {
            TitleText.Text = title;
            TitleChanged?.Invoke(this);
        }

        // While Width is 0 the size text stays blank.
        SizeText.Text = _session.Width > 0 ? $"{_session.Width}×{_session.Height}" : string.Empty;
        RefreshDisplays();
        RefreshPrivacy();
        RefreshQuality();
        RefreshInputToggle();

        bool live = _session.State == ViewerSession.Phase.Live;
        // Panels are built lazily on the first Refresh that sees Live; later changes arrive
        // through DisplaysChanged.
        if (live && _panels.Count == 0) BuildPanels();
        // Android navigation buttons need a live session, an Android host, and a session that is
        // not files-only.
        AndroidNavPanel.Visibility = live && _session.HostIsAndroid && !_session.FilesOnly
            ? Visibility.Visible : Visibility.Collapsed;
        FilesButton.IsEnabled = live;
        TransfersButton.IsEnabled = live;
        QualityButton.IsEnabled = live;
        PrivacyButton.IsEnabled = live;
        InputToggle.IsEnabled = live;
        DisplayPicker.IsEnabled = live;
        ZoomSlider.IsEnabled = live;
        Overlay.Visibility = live ? Visibility.Collapsed : Visibility.Visible;
        Spinner.IsActive = _session.State is ViewerSession.Phase.Connecting;
        OverlayText.Text = _session.Status;

        bool askPassword = !live && _session.AsksPassword;
        // Focus moves to the password box only when the panel turns visible, so repeated Refreshes
        // while it is open don't keep pulling focus back.
        if (askPassword && PasswordPanel.Visibility != Visibility.Visible)
        {
            PasswordPanel.Visibility = Visibility.Visible;
            RetryPassword.Focus(FocusState.Programmatic);
        }
        else if (!askPassword) PasswordPanel.Visibility = Visibility.Collapsed;

        SessionStats stats = _session.Stats;
        FpsText.Text = $"{stats.Fps:0} fps";
        RateText.Text = $"{stats.Kbps} kbps";
        RttText.Text = $"RTT {stats.RttMs} ms";
        // A missing latency value shows a dash.
        LatencyText.Text = stats.LatencyMs is { } l ? $"latencia {l} ms" : "latencia —";
        // Loss is a fraction; 0.034 shows as 3.4 %.
        LossText.Text = $"pérdida {stats.Loss * 100f:0.0} %";
    }

    private void OnSessionClosed(string reason)
    {
        // Stops the spinner and shows the close reason over the screens.
        Spinner.IsActive = false;
        Overlay.Visibility = Visibility.Visible;
        OverlayText.Text = reason;
    }

    private void OnRetryPasswordKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Enter submits the retry; marking it handled keeps the key from going further.
        if (e.Key != Windows.System.VirtualKey.Enter) return;
        e.Handled = true;
        OnRetryPassword(sender, e);
    }

    private void OnRetryPassword(object sender, RoutedEventArgs e)
    {
        string password = RetryPassword.Password;
        // Empty input is ignored; the box is cleared before Retry so the typed password doesn't
        // stay in it.
        if (string.IsNullOrEmpty(password)) return;
        RetryPassword.Password = string.Empty;
        _session.Retry(password);
    }

    private void RefreshDisplays()
    {
        // The picker and detach button appear only with two or more displays.
        int n = (int)_session.DisplayCount;
        DisplayPicker.Visibility = n > 1 ? Visibility.Visible : Visibility.Collapsed;
        DetachButton.Visibility = n > 1 ? Visibility.Visible : Visibility.Collapsed;
        if (n <= 1) return;

        // One entry per screen plus "All at once". Rebuilt only when the count
        // changes.
        if (DisplayPicker.Items.Count != n + 1)
        {
            _updatingDisplays = true;
            DisplayPicker.Items.Clear();
            for (int i = 0; i < n; i++) DisplayPicker.Items.Add($"Pantalla {i + 1}");
            DisplayPicker.Items.Add("Ver todas a la vez");
            _updatingDisplays = false;
        }
        // Index n is the extra "all" entry; with 3 screens, indices 0 to 2 are screens and 3 means
        // all.
        int selected = _session.ShowsAllDisplays ? n : _session.CurrentDisplay;
        // Written only on a difference, under the flag, so OnDisplayChanged doesn't resend the
        // session's own choice.
        if (DisplayPicker.SelectedIndex != selected)
        {
            _updatingDisplays = true;
            DisplayPicker.SelectedIndex = selected;
            _updatingDisplays = false;
        }
    }

    /// <summary>
    /// The two protections, in one place, and the icon that shows whether
    /// either of them is on.
    /// </summary>
    private void RefreshPrivacy()
    {
        // The switch writes are fenced so OnPrivacyChanged doesn't send them back to the host.
        _updatingPrivacy = true;
        BlankSwitch.IsOn = _session.ScreenBlanked;
        BlockSwitch.IsOn = _session.InputBlocked;
        _updatingPrivacy = false;

        // Wanted but refused by the host.
        PrivacyWarning.IsOpen = _session.WantsInputBlock && !_session.InputBlocked;

        // The icon reflects what is actually on, not what was requested.
        bool active = _session.ScreenBlanked || _session.InputBlocked;
        PrivacyIcon.Glyph = active ? "\uED1B" : "\uED1A";
    }

    private void RefreshQuality()
    {
        QualityPreset preset = _session.Quality;
        // Any preset other than Speed or Quality shows the balanced label.
        QualityLabel.Text = preset switch
        {
            QualityPreset.Speed => "Velocidad",
            QualityPreset.Quality => "Calidad",
            _ => "Equilibrado",
        };
        _updatingQuality = true;
        for (int i = 0; i < QualityPicker.Items.Count; i++)
        {
            // The item whose string Tag parses to the current preset is selected; if none match,
            // the selection is left as it was.
            if (QualityPicker.Items[i] is RadioButton rb && rb.Tag is string tag &&
                Enum.TryParse<QualityPreset>(tag, out QualityPreset p) && p == preset)
            {
                QualityPicker.SelectedIndex = i;
                break;
            }
        }
        _updatingQuality = false;
    }

    private void RefreshInputToggle()
    {
        bool sending = _session.SendsInput;
        // Checkbox, label and icon all follow SendsInput, so a refused change shows the session's
        // real value.
        InputToggle.IsChecked = sending;
        InputLabel.Text = sending ? "Controlando" : "Sólo mirando";
        InputIcon.Glyph = sending ? "\uE8B0" : "\uE890";
    }

    private void RefreshTransfers()
    {
        // Badge, ring and tooltip sum up whatever is still in flight.
        int pending = 0;
        // Totals are ulong so large transfers summed together don't overflow.
        ulong total = 0, moved = 0;
        foreach (Transfer t in _session.Transfers)
        {
            if (t.Done) continue;
            pending++;
            total += t.Total;
            // Each transfer's moved count is capped at its total so an overshoot can't push the
            // sum past 100 %.
            moved += Math.Min(t.Transferred, t.Total);
        }
        TransfersBadge.Text = pending.ToString();
        TransfersBadge.Visibility = pending > 0 ? Visibility.Visible : Visibility.Collapsed;
        TransfersRing.Visibility = pending > 0 ? Visibility.Visible : Visibility.Collapsed;
        // The ring never drops below 2 so it stays visible; 30 of 120 bytes gives 25, and a zero
        // total gives 2. The tooltip uses whole-number division, so 1 of 3 shows 33.
        TransfersRing.Value = total > 0 ? Math.Max(2, 100.0 * moved / total) : 2;
        ToolTipService.SetToolTip(TransfersButton, pending > 0
            ? $"{pending} transferencia(s) en marcha: {(total > 0 ? 100 * moved / total : 0)} %"
            : "Enviar archivos (o arrástralos sobre la pantalla)");

        // Counts all transfers, finished ones included, unlike the badge.
        NoTransfers.Visibility = _session.Transfers.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private void OnDisplayChanged(object sender, SelectionChangedEventArgs e)
    {
        // A negative index means no selection and is ignored.
        if (_updatingDisplays || DisplayPicker.SelectedIndex < 0) return;
        int total = (int)_session.DisplayCount;
        // Any index at or past the screen count is the "all" entry.
        if (DisplayPicker.SelectedIndex >= total)
        {
            _session.SetShowsAllDisplays(true);
            return;
        }
        _session.SelectDisplay((byte)DisplayPicker.SelectedIndex);
    }

    /// <summary>
    /// Rebuilt on each opening so which screens can still be opened reflects
    /// reality. Two items per screen: in a new tab, or in another window.
    /// </summary>
    private void OnDetachMenuOpening(object sender, object e)
    {
        // Cleared first so items from the previous opening don't pile up.
        DetachMenu.Items.Clear();
        for (int i = 0; i < (int)_session.DisplayCount; i++)
        {
            // Copied to a local because the for variable is shared across iterations; capturing it
            // would give every handler the final count.
            byte display = (byte)i;
            // Separators go between each screen's pair of items.
            if (i > 0) DetachMenu.Items.Add(new MenuFlyoutSeparator());

            // Both items for a screen share one availability check.
            bool canOpen = _session.CanOpenDisplayWindow(display);
            var tab = new MenuFlyoutItem
            {
                Text = $"Abrir la pantalla {i + 1} en una pestaña nueva",
                Icon = new FontIcon { Glyph = "\uECCD" },
                IsEnabled = canOpen,
            };
            tab.Click += (_, _) =>
            {
                // The session is told first, then the tab is created in the sessions window.
                _session.OpenDisplayWindow(display);
                SessionsWindow.OpenDisplayTab(_session, display);
            };
            var window = new MenuFlyoutItem
            {
                Text = $"Abrir la pantalla {i + 1} en otra ventana",
                Icon = new FontIcon { Glyph = "\uE8A7" },   // open in new window
                IsEnabled = canOpen,
            };
            window.Click += (_, _) =>
            {
                _session.OpenDisplayWindow(display);
                // Same session call as the tab item, but the display gets its own window.
                new DisplayWindow(_session, display).Activate();
            };
            DetachMenu.Items.Add(tab);
            DetachMenu.Items.Add(window);
        }
    }

    /// <summary>
    /// Each click opens a new file manager window.
    /// </summary>
    private void OnOpenFiles(object sender, RoutedEventArgs e) => new FileManagerWindow(_session).Activate();

    /// <summary>
    /// Refreshes immediately instead of waiting up to 500 ms for the timer.
    /// </summary>
    private void OnTransfers(object sender, RoutedEventArgs e) => RefreshTransfers();

    private async void OnPickFile(object sender, RoutedEventArgs e)
    {
        var picker = new FileOpenPicker();
        picker.FileTypeFilter.Add("*");
        // WinUI desktop pickers need a window handle, so without a host window nothing opens.
        if (HostWindow == null) return;
        InitializeWithWindow.Initialize(picker, WindowNative.GetWindowHandle(HostWindow));
        StorageFile? file = await picker.PickSingleFileAsync();
        if (file == null) return;
        // A refused send only reports through the overlay text.
        if (!_session.SendFile(file.Path))
            OverlayText.Text = "No se pudo iniciar el envío.";
        RefreshTransfers();
    }

    /// <summary>Which panel the pointer is over, and where — or null off every screen.</summary>
    private (RemoteScreenPanel panel, Windows.Foundation.Point at)? DropTarget(DragEventArgs e)
    {
        // The first panel that yields a normalized position wins.
        foreach (RemoteScreenPanel panel in _panels)
        {
            Windows.Foundation.Point? at = panel.NormalizeDrop(e);
            if (at is { } p) return (panel, p);
        }
        return null;
    }

    private void OnDragOver(object sender, DragEventArgs e)
    {
        // Drags without files, or outside every screen, are refused and the hint is hidden.
        if (!e.DataView.Contains(StandardDataFormats.StorageItems) || DropTarget(e) is null)
        {
            e.AcceptedOperation = DataPackageOperation.None;
            DropHint.Visibility = Visibility.Collapsed;
            return;
        }
        // In Control mode files are pasted at the pointed spot; otherwise they go to the remote
        // Downloads folder.
        bool remote = _session.SessionMode == ViewerSession.Mode.Control;
        e.AcceptedOperation = DataPackageOperation.Copy;
        e.DragUIOverride.Caption = remote ? "Pegar aquí en el equipo remoto" : "Enviar a Descargas del equipo remoto";
        DropHintText.Text = remote
            ? "Suéltalos donde quieras pegarlos en el otro equipo"
            : "Suéltalos para enviarlos a Descargas del otro equipo";
        DropHint.Visibility = Visibility.Visible;
    }

    private void OnDragLeave(object sender, DragEventArgs e) => DropHint.Visibility = Visibility.Collapsed;

    private async void OnDrop(object sender, DragEventArgs e)
    {
        DropHint.Visibility = Visibility.Collapsed;
        // Checked again because the drop may carry no storage items.
        if (!e.DataView.Contains(StandardDataFormats.StorageItems)) return;
        var target = DropTarget(e);
        if (target is not { } hit) return;
        var (panel, at) = hit;

        // Items with no file-system path are skipped; if none have a path, nothing is sent.
        IReadOnlyList<IStorageItem> items = await e.DataView.GetStorageItemsAsync();
        var paths = new List<string>();
        foreach (IStorageItem item in items)
            if (!string.IsNullOrEmpty(item.Path)) paths.Add(item.Path);
        if (paths.Count == 0) return;

        // The drop position is in panel space, so it has to be sent
        // relative to that panel's display.
        _session.SetInputTarget(panel.Display);
        // A refused drop only reports through the overlay text.
        if (!_session.DropFiles(paths, at.X, at.Y))
            OverlayText.Text = "No se pudieron enviar los archivos.";
        RefreshTransfers();
    }

    private void OnAndroidNav(object sender, RoutedEventArgs e)
    {
        // Each button carries its key code as a decimal byte in Tag; a missing or non-numeric Tag
        // does nothing.
        if (sender is FrameworkElement { Tag: string tag } && byte.TryParse(tag, out byte keyCode))
            _session.AndroidNav(keyCode);
    }

    private void OnToggleInput(object sender, RoutedEventArgs e)
    {
        // Unchecked and indeterminate both turn input off; the toggle is then re-read from the
        // session.
        _session.SendsInput = InputToggle.IsChecked == true;
        RefreshInputToggle();
    }

    private void OnPrivacyChanged(object sender, RoutedEventArgs e)
    {
        if (_updatingPrivacy) return;
        // Both switches are sent together, whichever one changed.
        _session.SetHostPrivacy(BlankSwitch.IsOn, BlockSwitch.IsOn);
    }

    private void OnQualityChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only a RadioButton with a parsable string Tag changes the preset.
        if (_updatingQuality || QualityPicker.SelectedItem is not RadioButton rb ||
            rb.Tag is not string tag || !Enum.TryParse<QualityPreset>(tag, out QualityPreset preset)) return;
        _session.SetQuality(preset);
    }

    private void OnZoomChanged(object sender, RangeBaseValueChangedEventArgs e)
    {
        if (ZoomText == null) return;     // fires while InitializeComponent wires the value
        // The slider value is a percent; 125 gives zoom 1.25 on every panel.
        double zoom = e.NewValue / 100.0;
        foreach (RemoteScreenPanel panel in _panels) panel.Zoom = zoom;
        ZoomText.Text = $"{(int)Math.Round(e.NewValue)} %";
        // The 0.1 margin allows for floating-point values near the limits. At 100 the zoom-out
        // button is disabled, and at 400 the zoom-in button is.
        ZoomOutButton.IsEnabled = e.NewValue > ZoomSlider.Minimum + 0.1;
        ZoomInButton.IsEnabled = e.NewValue < ZoomSlider.Maximum - 0.1;
    }

    /// <summary>
    /// Zoom moves in steps of 25 and is clamped to the slider's range. For example, 200 becomes 175,
    /// and 100 stays 100.
    /// </summary>
    private void OnZoomOut(object sender, RoutedEventArgs e) =>
        ZoomSlider.Value = Math.Max(ZoomSlider.Minimum, ZoomSlider.Value - ZoomSlider.StepFrequency);

    private void OnZoomIn(object sender, RoutedEventArgs e) =>
        ZoomSlider.Value = Math.Min(ZoomSlider.Maximum, ZoomSlider.Value + ZoomSlider.StepFrequency);

    /// <summary>
    /// Only raises CloseRequested; teardown happens in Shutdown.
    /// </summary>
    private void OnHangUp(object sender, RoutedEventArgs e) => CloseRequested?.Invoke(this);
}
