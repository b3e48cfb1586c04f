/*
 * Backs the settings window by reading state from App.Host, App.Account, App.Core, Autostart and
 * ServiceInstaller into the controls, and by writing user changes back to them. The constructor
 * fills the server boxes once, subscribes to PropertyChanged on the host and on the account, and
 * starts a two-second timer for the extra-server rows. It removes those subscriptions and stops
 * the timer on Closed. The refresh methods write into toggles while a _syncing flag is set, so the
 * toggle handlers do not write the same values back. Each action handler validates its input,
 * calls the host or the account, then re-renders; failures appear in an InfoBar or in a modal
 * dialog built by Warn.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RemoteApp.Core;
using Windows.ApplicationModel.DataTransfer;

namespace RemoteApp.Views;

/// Ajustes.
///
/// <para>Ventana normal, no modal. Algunas cosas — el servicio, la
/// contraseña desatendida — tocan al sistema de verdad y pueden tardar
/// o fallar, así que llevan su mensaje de estado propio en vez de
/// documentar el error y ya está.</para>
public sealed partial class SettingsWindow : Window
{
    /// RemoteDesktop fija él solo un mínimo de 8 para la suya y un
    /// <c>system_error 1327</c> no dice gran cosa. Si esto se relaja,
    /// revísese el comentario de <see cref="HostController.SetUnattendedPassword"/>.
    private const int MinUnattendedLength = 8;

    /// <summary>
    /// App.Host is read on every access rather than cached, so while it is null each host-backed
    /// handler returns early and each refresh skips its host part.
    /// </summary>
    private HostController? Host => App.Host;

    /// <summary>
    /// The server text boxes are filled only here, so later refreshes do not overwrite what the
    /// user is typing; the one exception is a locked profile in RefreshState.
    /// </summary>
    public SettingsWindow()
    {
        InitializeComponent();
        Title = "RemoteApp — Ajustes";
        AppWindow.SetIcon("Assets/AppIcon.ico");
        WindowSizing.Apply(this, width: 820, height: 720,
            minWidth: 680, minHeight: 540);

        if (Host != null)
        {
            ServerBox.Text = Host.ServerAddress;
            // Extra servers are shown one per line, separated by a carriage return; on save the
            // whole box text goes back to SetExtraServers unchanged.
            ExtraServersBox.Text = string.Join("\r",
                Host.ExtraServers.Select(x => x.Server));
            // The handler is kept in a local so that the same delegate instance can be removed on
            // Closed; a new lambda there would match nothing and unsubscribe nothing.
            System.ComponentModel.PropertyChangedEventHandler onHost = (_, _) => RefreshState();
            Host.PropertyChanged += onHost;

            // Los otros servidores van con su propio QUIC y su propio
            // estado, así que no vienen en ningún evento de HostController.
            var poll = DispatcherQueue.CreateTimer();
            // Nothing in the constructor calls RefreshExtraServers, so the rows first appear on
            // the first tick, two seconds after opening, or earlier if the user saves the list.
            poll.Interval = TimeSpan.FromSeconds(2);
            poll.Tick += (_, _) => RefreshExtraServers();
            poll.Start();
            // Stopping the timer and dropping the handler on Closed keeps them from refreshing a
            // window that is already gone, and the host from holding on to it.
            Closed += (_, _) => { poll.Stop(); Host.PropertyChanged -= onHost; };
        }

        // The pattern captures App.Account once, so the Closed handler unsubscribes from the same
        // instance that was subscribed.
        if (App.Account is { } account)
        {
            // Refresh runs first and LoadInfoAsync is started without being awaited, so the
            // constructor does not block; until account.Info is set, RefreshAccount shows the
            // pending-plan text.
            account.Refresh();
            System.ComponentModel.PropertyChangedEventHandler onAccount = (_, _) => RefreshAccount();
            account.PropertyChanged += onAccount;
            Closed += (_, _) => account.PropertyChanged -= onAccount;
            _ = account.LoadInfoAsync();
        }
        // This is the initial render; each refresh returns on its own when its backing object is
        // null.
        RefreshState();
        RefreshAccount();
    }

    /// <summary>
    /// Only the page matching the selected tab is shown; if no tab matches, all five pages
    /// collapse.
    /// </summary>
    private void OnTabChanged(SelectorBar sender,
        SelectorBarSelectionChangedEventArgs args)
    {
        Visibility Vis(bool on) => on ? Visibility.Visible : Visibility.Collapsed;
        AccessPage.Visibility = Vis(sender.SelectedItem == TabAccess);
        ServerPage.Visibility = Vis(sender.SelectedItem == TabServer);
        AccountPage.Visibility = Vis(sender.SelectedItem == TabAccount);
        SecurityPage.Visibility = Vis(sender.SelectedItem == TabSecurity);
        SystemPage.Visibility = Vis(sender.SelectedItem == TabSystem);
    }

    /// <summary>
    /// Re-renders the access, server and settings-password sections, and the system section through
    /// RefreshSystemState. It runs on every host PropertyChanged and after each save. Rendezvous
    /// states not listed in the switch below, such as having no server configured, fall to the
    /// no-ID warning.
    /// </summary>
    private void RefreshState()
    {
        if (Host == null) return;

        bool has = Host.HasUnattendedPassword;
        UnattendedState.Severity = has
            ? InfoBarSeverity.Success
            : InfoBarSeverity.Informational;
        UnattendedState.Message = has
            ? "Configurada: este equipo acepta conexiones sin que haya nadie delante."
            : "Sin configurar: sólo se puede entrar con la contraseña de sesión.";
        RemoveUnattendedButton.IsEnabled = has;

        // While this flag is set, OnTogglePasswordless and OnToggleDirect return at once, so
        // assigning IsOn here does not call back into the host.
        _syncingAccess = true;
        PasswordlessToggle.IsOn = Host.AllowPasswordless;
        DirectToggle.IsOn = Host.DirectEnabled;
        _syncingAccess = false;

        // A null embedded server means none is built in; an empty box then means direct connection
        // only, and the placeholder shows an example address instead.
        string? embedded = CoreHandle.DefaultRendezvousServer;
        ServerHelp.Text = embedded != null
            ? "Déjalo vacío para usar el servidor integrado, o escribe otro para sustituirlo."
            : "Host y puerto del servidor. Déjalo vacío para quedarte sólo con la conexión directa por dirección.";
        ServerBox.PlaceholderText = embedded ?? "rendezvous.miservidor.com:9000";

        // Un perfil gestionado fija dominio y puerto y aplica igual: en un
        // puesto controlado por otro, abrir ajustes y ver el campo vacío
        // invitaría a borrarlo y «arreglar» la conexión a costa de otro
        // servidor.
        if (Host.Profile is (var provider, var server, var locked) && locked)
        {
            // Host.Profile deconstructs into provider, server and locked, and only a locked
            // profile takes this path. Because it runs on every refresh, any text the user types
            // into the box is replaced again with the profile's server.
            ServerBox.Text = server;
            ServerBox.IsEnabled = false;
            SaveServerButton.IsEnabled = false;
            ServerHelp.Text =
                $"Lo fija la configuración de {provider} y no se puede cambiar.";
        }

        (ServerState.Severity, ServerState.Message) = Host.Rendezvous switch
        {
            HostController.RendezvousState.Registered =>
                (InfoBarSeverity.Success,
                    $"Registrado. El ID de este equipo es {Host.FormattedId}."),
            HostController.RendezvousState.Starting =>
                (InfoBarSeverity.Informational, "Conectando con el servidor…"),
            HostController.RendezvousState.Disconnected =>
                (InfoBarSeverity.Warning,
                    $"Sin conexión con el servidor; reintentando… ({Host.Message})"),
            HostController.RendezvousState.Failed =>
                (InfoBarSeverity.Error, $"No se pudo arrancar el rendezvous: {Host.Message}"),
            _ =>
                (InfoBarSeverity.Warning,
                    "Sin servidor configurado: este equipo no tiene ID y sólo acepta conexión directa."),
        };

        // The reset button is enabled only while a custom password is set; when the factory
        // password is already in use there is nothing to reset.
        bool def = Host.SettingsPasswordIsDefault;
        SettingsPasswordState.Severity = def
            ? InfoBarSeverity.Warning : InfoBarSeverity.Success;
        SettingsPasswordState.Message = def
            ? "Estás usando la contraseña de fábrica (1234). Cámbiala si este equipo va a quedar desatendido."
            : "Contraseña propia configurada.";
        ResetSettingsButton.IsEnabled = !def;

        // The system section also depends on the host through ViaService, so it is re-rendered on
        // every host change as well.
        RefreshSystemState();
    }

    /// Estado del servicio y de las opciones de arranque.
    private void RefreshSystemState()
    {
        // LogPath is null when the log could not be opened; OpenLogFile then returns without doing
        // anything.
        VersionText.Text = $"Versión {CoreHandle.Version}";
        LogPathText.Text = CoreHandle.LogPath ?? "(el registro no se pudo abrir)";

        // Same guard as _syncingAccess, but for the toggles on the system page and the
        // default-quality box.
        _syncingSystem = true;
        AutostartToggle.IsOn = Autostart.Enabled;
        StartHiddenToggle.IsOn = Autostart.StartHidden;
        // Start-hidden only has an effect together with autostart, so its enabled state follows
        // the autostart toggle here and in OnAutostartToggled.
        StartHiddenToggle.IsEnabled = AutostartToggle.IsOn;
        SessionTabsToggle.IsOn = SessionsWindow.TabsEnabled;
        // SelectedIndex is the integer value of the enum, so the combo items must be in
        // QualityPreset order; without a core, Balanced is shown and the box is disabled.
        DefaultQualityBox.SelectedIndex = (int)(App.Core?.DefaultQuality ?? QualityPreset.Balanced);
        DefaultQualityBox.IsEnabled = App.Core != null;
        AdaptShortcutsToggle.IsOn = App.Core?.AdaptShortcuts ?? true;
        AdaptShortcutsToggle.IsEnabled = App.Core != null;
        _syncingSystem = false;

        bool viaService = Host?.ViaService ?? false;
        bool installed = ServiceInstaller.AgentAvailable;

        // The branches are checked in order: agent missing, service controlling the host, service
        // installed but unused, and not installed. ViaService comes before ServiceInstalled so
        // that an active service is never reported as uncontrolled.
        if (!installed)
        {
            SystemState.Severity = InfoBarSeverity.Informational;
            SystemState.Message = "El componente del servicio no está disponible en esta copia.";
            InstallServiceButton.IsEnabled = false;
            UninstallServiceButton.Visibility = Visibility.Collapsed;
        }
        else if (viaService)
        {
            SystemState.Severity = InfoBarSeverity.Success;
            SystemState.Message =
                "El servicio está activo. Se ven los avisos de UAC y las ventanas de administrador.";
            InstallServiceButton.Content = "Reinstalar";
            UninstallServiceButton.Visibility = Visibility.Visible;
        }
        else if (ServiceInstaller.ServiceInstalled)
        {
            SystemState.Severity = InfoBarSeverity.Warning;
            SystemState.Message =
                "El servicio está instalado pero la app no lo controla. Reinicia RemoteApp; si sigue igual, reinstálalo.";
            InstallServiceButton.Content = "Reinstalar";
            UninstallServiceButton.Visibility = Visibility.Visible;
        }
        else
        {
            SystemState.Severity = InfoBarSeverity.Warning;
            SystemState.Message =
                "El servicio no está activo. Instálalo para poder ver los avisos de Windows y las apps de administrador.";
            InstallServiceButton.Content = "Instalar como servicio";
            UninstallServiceButton.Visibility = Visibility.Collapsed;
        }
    }

    private void OnAutostartToggled(object sender, RoutedEventArgs e)
    {
        if (_syncingSystem) return;
        // Turning autostart off does not reset StartHidden; it only disables its toggle, so the
        // value is kept for the next time autostart is enabled.
        Autostart.Enabled = AutostartToggle.IsOn;
        StartHiddenToggle.IsEnabled = AutostartToggle.IsOn;
    }

    private void OnSessionTabsToggled(object sender, RoutedEventArgs e)
    {
        if (_syncingSystem) return;
        SessionsWindow.TabsEnabled = SessionTabsToggle.IsOn;
    }

    private void OnDefaultQualityChanged(object sender, SelectionChangedEventArgs e)
    {
        // SelectedIndex is -1 when nothing is selected, and casting that to QualityPreset would
        // store a value that matches no item, so the handler skips it.
        if (_syncingSystem || App.Core == null || DefaultQualityBox.SelectedIndex < 0)
            return;
        App.Core.DefaultQuality = (QualityPreset)DefaultQualityBox.SelectedIndex;
    }

    private void OnAdaptShortcutsToggled(object sender, RoutedEventArgs e)
    {
        if (_syncingSystem || App.Core == null) return;
        App.Core.AdaptShortcuts = AdaptShortcutsToggle.IsOn;
    }

    private void OnStartHiddenToggled(object sender, RoutedEventArgs e)
    {
        if (_syncingSystem) return;
        Autostart.StartHidden = StartHiddenToggle.IsOn;
    }

    private async void OnInstallService(object sender, RoutedEventArgs e)
    {
        // The spinner and the disabled button cover the await. The outcome message stays until the
        // next host change triggers RefreshSystemState, which rewrites SystemState.
        SystemBusy.IsActive = true;
        InstallServiceButton.IsEnabled = false;
        bool ok = await ServiceInstaller.InstallAsync();
        SystemBusy.IsActive = false;
        InstallServiceButton.IsEnabled = true;

        if (ok)
        {
            SystemState.Severity = InfoBarSeverity.Success;
            SystemState.Message =
                "Servicio instalado. Reinicia RemoteApp para que tome el control del sistema.";
        }
        else
        {
            SystemState.Severity = InfoBarSeverity.Error;
            SystemState.Message =
                "No se pudo instalar (¿se canceló el permiso de administrador?).";
        }
    }

    /// <summary>
    /// Opens the app's own log; a null path does nothing.
    /// </summary>
    private void OnOpenLog(object sender, RoutedEventArgs e) => OpenLogFile(CoreHandle.LogPath);

    /// El registro del servicio va en los datos comunes de la máquina.
    private void OnOpenAgentLog(object sender, RoutedEventArgs e) =>
        OpenLogFile(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "RemoteApp", "logs", "agent.log"));

    /// El resumen lo arma <see cref="CoreHandle.DiagnosticsReport"/>; aquí
    /// sólo se copia al portapapeles.
    private void OnCopyDiagnostics(object sender, RoutedEventArgs e)
    {
        // Without a core there is no report, so nothing is copied and the button label stays the
        // same.
        if (App.Core == null) return;
        var package = new DataPackage();
        package.SetText(App.Core.DiagnosticsReport());
        Clipboard.SetContent(package);

        CopyDiagnosticsButton.Content = "Copiado";
        // A one-shot timer restores the label after two seconds; each click starts its own timer.
        var timer = DispatcherQueue.CreateTimer();
        timer.Interval = TimeSpan.FromSeconds(2);
        timer.IsRepeating = false;
        timer.Tick += (_, _) => CopyDiagnosticsButton.Content = "Copiar diagnóstico";
        timer.Start();
    }

    /// <summary>
    /// An existing file opens with the shell's associated program. If the file is missing but its
    /// folder exists, Explorer opens on that folder instead. Any exception from either launch is
    /// swallowed, and an empty or null path does nothing.
    /// </summary>
    private static void OpenLogFile(string? path)
    {
        if (string.IsNullOrEmpty(path)) return;
        try
        {
            if (File.Exists(path))
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path)
                {
                    UseShellExecute = true,
                });
            else
            {
                string? dir = Path.GetDirectoryName(path);
                if (dir != null && Directory.Exists(dir))
                    System.Diagnostics.Process.Start("explorer.exe", dir);
            }
        }
        catch { /* sin visor de texto asociado: el diagnóstico se lee por otro camino */ }
    }

    private async void OnCheckUpdates(object sender, RoutedEventArgs e)
    {
        CheckUpdatesButton.IsEnabled = false;
        UpdateBusy.IsActive = true;
        // The finally block restores the button and the spinner even if the update check throws.
        try { await App.CheckForUpdatesAsync(this, silentIfNone: false); }
        finally
        {
            UpdateBusy.IsActive = false;
            CheckUpdatesButton.IsEnabled = true;
        }
    }

    /// <summary>
    /// Follows the same pattern as OnInstallService, but both outcomes are written with a single
    /// conditional.
    /// </summary>
    private async void OnUninstallService(object sender, RoutedEventArgs e)
    {
        SystemBusy.IsActive = true;
        UninstallServiceButton.IsEnabled = false;
        bool ok = await ServiceInstaller.UninstallAsync();
        SystemBusy.IsActive = false;
        UninstallServiceButton.IsEnabled = true;

        SystemState.Severity = ok ? InfoBarSeverity.Success : InfoBarSeverity.Error;
        SystemState.Message = ok
            ? "Servicio desinstalado. Reinicia RemoteApp para volver al modo normal."
            : "No se pudo desinstalar (¿se canceló el permiso de administrador?).";
    }

    /// <summary>
    /// Checks run in order: length, confirmation match, then the host call. Each failure shows a
    /// dialog and leaves both boxes as typed, so the user can correct them; the boxes are cleared
    /// only on success. For example, a seven-character password stops at the first check.
    /// </summary>
    private async void OnSaveUnattended(object sender, RoutedEventArgs e)
    {
        if (Host == null) return;
        string pw = UnattendedBox.Password;
        if (pw.Length < MinUnattendedLength)
        {
            await Warn($"La contraseña permanente debe tener al menos {MinUnattendedLength} caracteres.", "No se pudo guardar");
            return;
        }
        if (pw != UnattendedConfirmBox.Password)
        {
            await Warn("Las dos contraseñas no coinciden.", "No se pudo guardar");
            return;
        }
        if (!Host.SetUnattendedPassword(pw))
        {
            await Warn("No se pudo guardar la contraseña.", "No se pudo guardar");
            return;
        }
        UnattendedBox.Password = string.Empty;
        UnattendedConfirmBox.Password = string.Empty;
        RefreshState();
    }

    /// <summary>
    /// Passing null clears the unattended password. The return value is ignored, so RefreshState
    /// shows whatever the host reports afterwards.
    /// </summary>
    private void OnRemoveUnattended(object sender, RoutedEventArgs e)
    {
        Host?.SetUnattendedPassword(null);
        RefreshState();
    }

    /// Evitan que al reflejar el estado en las casillas se disparen sus
    /// manejadores y se vuelva a escribir lo que se acaba de leer.
    private bool _syncingAccess;
    private bool _syncingSystem;

    private void OnTogglePasswordless(object sender, RoutedEventArgs e)
    {
        // Only user-driven toggles reach the host; sync-time assignments return at the flag check.
        if (_syncingAccess || Host == null) return;
        Host.AllowPasswordless = PasswordlessToggle.IsOn;
    }

    private void OnToggleDirect(object sender, RoutedEventArgs e)
    {
        if (_syncingAccess || Host == null) return;
        Host.SetDirectEnabled(DirectToggle.IsOn);
    }

    /// Cada servidor va por su propio QUIC y su propio bucle: aquí cae el
    /// estado de cada uno tal como lo va publicando.
    private void RefreshExtraServers()
    {
        // Rebuilds the list from scratch on every call, so rows for removed servers disappear and
        // the order follows Host.ExtraServers.
        if (Host == null) return;
        ExtraServersList.Children.Clear();
        foreach (var row in Host.ExtraServers)
        {
            // A registered server shows its own formatted ID only when it differs from this
            // device's ID and this device's ID is non-zero; otherwise the row just says connected.
            // Any state other than the two known strings counts as disconnected, with the error
            // appended when there is one.
            string state = row.State switch
            {
                "registrado" when row.Id is { } id
                    && Host.DeviceId != 0 && id != Host.DeviceId =>
                    $"conectado (aquí tu ID es {DeviceId.Format(id)})",
                "registrado" => "conectado",
                "conectando" => "conectando…",
                _ => $"sin conexión{(row.Error is { } e ? $" ({e})" : "")}",
            };
            // Each row is a wrapped caption, laid out as server, then colon, then state.
            ExtraServersList.Children.Add(new TextBlock
            {
                Text = $"{row.Server}: {state}",
                TextWrapping = TextWrapping.Wrap,
                Style = (Style)Application.Current.Resources["CaptionTextBlockStyle"],
            });
        }
    }

    private void OnSaveExtraServers(object sender, RoutedEventArgs e)
    {
        if (Host == null) return;
        // SetExtraServers returns null on success or a message to display; on error the box text
        // is kept and the error InfoBar opens.
        string? error = Host.SetExtraServers(ExtraServersBox.Text);
        if (error != null)
        {
            ExtraServersError.Message = error;
            ExtraServersError.IsOpen = true;
            return;
        }
        ExtraServersError.IsOpen = false;
        // On success the rows are rebuilt at once instead of waiting for the next poll tick.
        RefreshExtraServers();
    }

    private void OnSaveServer(object sender, RoutedEventArgs e)
    {
        if (Host == null) return;
        // The box text is passed as typed, including an empty string.
        Host.SetServer(ServerBox.Text);
        // Se arranca el rendezvous tras guardar la dirección para que el
        // equipo se registre con ella sin tener que reiniciar nada.
        Host.StartRendezvous();
        RefreshState();
    }

    /// <summary>
    /// The three panels are chosen independently: login while logged out, password change while
    /// logged in with a temporary password, and session while CanSync is true. The early returns
    /// leave the plan and sync texts as they were in those cases.
    /// </summary>
    private void RefreshAccount()
    {
        var account = App.Account;
        if (account is null) return;

        // An empty Server is replaced with generic wording so the mismatch message below still
        // reads naturally.
        string server = string.IsNullOrEmpty(account.Server) ? "este servidor" : account.Server;
        AccountLoginPanel.Visibility = account.LoggedIn ? Visibility.Collapsed : Visibility.Visible;
        AccountChangePanel.Visibility = account.LoggedIn && account.MustChangePassword
            ? Visibility.Visible : Visibility.Collapsed;
        AccountSessionPanel.Visibility = account.CanSync ? Visibility.Visible : Visibility.Collapsed;

        if (!account.LoggedIn)
        {
            if (account.OtherServer is { } other)
            {
                AccountState.Severity = InfoBarSeverity.Warning;
                AccountState.Message =
                    $"Tu sesión guardada es de {other}, no de {server}. Vuelve a iniciar sesión.";
            }
            else
            {
                AccountState.Severity = InfoBarSeverity.Informational;
                AccountState.Message = "Sin sesión iniciada.";
            }
            return;
        }

        if (account.MustChangePassword)
        {
            AccountState.Severity = InfoBarSeverity.Warning;
            AccountState.Message = "Has entrado con una contraseña temporal: elige la tuya para seguir.";
            return;
        }

        // Without a name only the email is shown; otherwise the form is "Name (email)".
        string who = string.IsNullOrEmpty(account.Name)
            ? account.Email : $"{account.Name} ({account.Email})";
        AccountState.Severity = InfoBarSeverity.Success;
        AccountState.Message = $"Sesión iniciada como {who}.";

        // PlanName "Pro" with no end date and MaxSessions 3 gives "Pro · sesiones a la vez: 3"; a
        // null MaxSessions reads "sin límite". The end date is formatted with the current culture.
        PlanText.Text = account.Info is { } info
            ? $"{info.PlanName}{(info.UntilDate is { } until ? $" (hasta el {until:d MMM yyyy})" : "")}" +
              $" · sesiones a la vez: {(info.MaxSessions is { } max ? max.ToString() : "sin límite")}"
            : "Consultando el plan…";

        // The sync line has a fixed priority: syncing in progress, then error, then last sync
        // time, then pending.
        AccountSyncText.Text = account.Syncing
            ? "Sincronizando…"
            : account.SyncError is { } error
                ? $"No se pudo sincronizar: {error}"
                : account.LastSync is { } when
                    ? $"Libreta sincronizada a las {when:HH:mm}."
                    : "Libreta pendiente de sincronizar.";
    }

    private async void OnAccountLogin(object sender, RoutedEventArgs e)
    {
        if (App.Account is null) return;
        AccountLoginButton.IsEnabled = false;
        // The login button is disabled for the duration of the request so that a second click
        // cannot start another login.
        string? error = await App.Account.LoginAsync(AccountEmailBox.Text, AccountPasswordBox.Password);
        AccountLoginButton.IsEnabled = true;
        // The password box is cleared whether or not login succeeded. The refresh runs before the
        // warning, so the panels already show the new state behind the dialog.
        AccountPasswordBox.Password = string.Empty;
        RefreshAccount();
        if (error != null) await Warn(error, "No se pudo iniciar sesión");
    }

    private async void OnAccountChangePassword(object sender, RoutedEventArgs e)
    {
        if (App.Account is null) return;
        // The two new passwords are compared locally before any request is sent.
        if (AccountNewBox.Password != AccountRepeatBox.Password)
        {
            await Warn("Las dos contraseñas nuevas no coinciden.", "No se pudo cambiar");
            return;
        }
        AccountChangeButton.IsEnabled = false;
        string? error = await App.Account.ChangePasswordAsync(AccountTempBox.Password, AccountNewBox.Password);
        AccountChangeButton.IsEnabled = true;
        // The fields are cleared only on success, so the user can retry after an error without
        // retyping.
        if (error == null)
        {
            AccountTempBox.Password = string.Empty;
            AccountNewBox.Password = string.Empty;
            AccountRepeatBox.Password = string.Empty;
        }
        RefreshAccount();
        if (error != null) await Warn(error, "No se pudo cambiar");
    }

    private async void OnAccountSync(object sender, RoutedEventArgs e)
    {
        if (App.Account is null) return;
        // The sync button is not disabled here; the Syncing text in RefreshAccount is the only
        // busy signal shown.
        await App.Account.SyncAsync();
        RefreshAccount();
    }

    private async void OnAccountLogout(object sender, RoutedEventArgs e)
    {
        if (App.Account is null) return;
        // The panels are re-rendered after logout so the login panel reappears.
        await App.Account.LogoutAsync();
        RefreshAccount();
    }

    private async void OnSaveSettingsPassword(object sender, RoutedEventArgs e)
    {
        if (Host == null) return;
        string pw = SettingsBox.Password;
        // An empty password is rejected here; the only way back to the factory password is the
        // reset button, which passes null.
        if (pw.Length == 0)
        {
            await Warn("Escribe una contraseña, o usa «Volver a la de fábrica».", "No se pudo guardar");
            return;
        }
        if (pw != SettingsConfirmBox.Password)
        {
            await Warn("Las dos contraseñas no coinciden.", "No se pudo guardar");
            return;
        }
        if (!Host.SetSettingsPassword(pw))
        {
            await Warn("No se pudo guardar la contraseña.", "No se pudo guardar");
            return;
        }
        SettingsBox.Password = string.Empty;
        SettingsConfirmBox.Password = string.Empty;
        RefreshState();
    }

    /// Vuelve a la pública a propósito: es el botón que tendrá quien ya
    /// está mirando esto, no hay nadie más a quien pedírsela.
    private async void OnResetSettingsPassword(object sender, RoutedEventArgs e)
    {
        if (Host == null) return;
        // The default button is Cancel, so pressing Enter dismisses the dialog; only the primary
        // result goes on to the reset.
        var dialog = new ContentDialog
        {
            XamlRoot = Content.XamlRoot,
            Title = "Volver a la contraseña de fábrica",
            Content =
                "Los ajustes volverán a abrirse con 1234, que es pública. "
                + "Cualquiera que se siente delante de este equipo podrá entrar aquí.",
            PrimaryButtonText = "Volver a 1234",
            CloseButtonText = "Cancelar",
            DefaultButton = ContentDialogButton.Close,
        };
        if (await dialog.ShowAsync() != ContentDialogResult.Primary) return;
        // The return value is ignored, so RefreshState shows whatever the host reports afterwards.
        Host.SetSettingsPassword(null);
        RefreshState();
    }

    private async System.Threading.Tasks.Task Warn(string message,
        string title = "No se pudo guardar")
    {
        // A ContentDialog needs this window's XamlRoot. Awaiting ShowAsync makes callers wait
        // until the dialog is dismissed, which is why they return only after the user has seen the
        // warning.
        var dialog = new ContentDialog
        {
            XamlRoot = Content.XamlRoot,
            Title = title,
            Content = message,
            CloseButtonText = "Entendido",
        };
        await dialog.ShowAsync();
    }
}
