using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using RemoteApp.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WinRT.Interop;

namespace RemoteApp.Views;

/// Gestor de archivos: dos paneles, local a la izquierda y remoto a la derecha, para subir y
/// bajar archivos de una conexión de control remoto ya establecida.
///
/// Puede llegar de dos formas. Desde el visor ya hay una sesión abierta y se reutiliza.
/// Abierto en frío con un equipo de destino, la ventana se abre en el acto y es dueña de su
/// propia sesión, que cierra al cerrarse.
public sealed partial class FileManagerWindow : Window
{
    private readonly ViewerSession _session;
    // Si la sesión es de esta ventana o está prestada por quien la abrió.
    private readonly bool _ownsSession;
    // Si este gestor ya arrancó la navegación del remoto. Arranca al hacer falta; si se
    // arrancara dos veces la navegación se repetiría y el resultado llegaría dos veces.
    private bool _begun;
    // Si la última vez estábamos conectados, para notar el paso a "en directo".
    private bool _lastLive;

    private RemoteFileBrowser Remote => _session.RemoteFiles;
    private readonly LocalFileBrowser _local = new();

    /// Gestor de la sesión de un visor, que sigue mientras exista.
    public FileManagerWindow(ViewerSession session) : this(session, null) { }

    /// <param name="target">Equipo al que conectar cuando este se abre en frío.
    /// <c>null</c> es el caso del gestor de un visor, que sigue una sesión ajena.</param>
    public FileManagerWindow(ViewerSession session, ConnectionTarget? target)
    {
        InitializeComponent();
        _session = session;
        // A target means this window opened its own connection, so it owns the session and must
        // dispose it when it closes.
        _ownsSession = target is not null;

        Title = "Archivos — " + session.Title;
        AppWindow.SetIcon("Assets/AppIcon.ico");
        WindowSizing.Apply(this, 980, 620, 720, 420);

        LocalList.ItemsSource = _local.Items;
        RemoteList.ItemsSource = Remote.Items;
        if (!string.IsNullOrEmpty(session.HostName)) RemoteTitle.Text = session.HostName;

        _local.PropertyChanged += OnLocalChanged;
        Remote.PropertyChanged += OnRemoteChanged;
        _session.PropertyChanged += OnSessionChanged;

        LocalList.SelectionChanged += (_, _) => RefreshTransferButtons();
        RemoteList.SelectionChanged += (_, _) => RefreshTransferButtons();

        if (target is not null)
        {
            // If this target already has an open window, the registry shows that one instead. The
            // first callback brings it to the front and the second shows the notice inside it.
            OpenSessions.Register(target, this, session, () =>
            {
                AppWindow.Show();
                Activate();
                AppWindow.MoveInZOrderAtTop();
            }, ShowAlreadyOpenNotice);
            _session.Closed += OnOwnedSessionClosed;
        }

        // Handlers are removed so the session and browsers stop calling into a closed window. A
        // borrowed session is never disposed here, because its viewer still uses it.
        Closed += (_, _) =>
        {
            _local.PropertyChanged -= OnLocalChanged;
            Remote.PropertyChanged -= OnRemoteChanged;
            _session.PropertyChanged -= OnSessionChanged;
            if (_ownsSession)
            {
                OpenSessions.Unregister(this);
                _session.Closed -= OnOwnedSessionClosed;
                _session.Dispose();
            }
        };

        // Change events only fire on later changes, so the panes and buttons are filled once from
        // the current state.
        RefreshLocalChrome();
        RefreshRemoteChrome();
        RefreshTransferButtons();
        BeginRemoteIfLive();
    }

    private void BeginRemoteIfLive()
    {
        var live = _session.State == ViewerSession.Phase.Live;

        // Ya navegaba. Si la sesión vuelve a estar en directo basta con refrescar: no hay que
        // tirar lo que ya había mirado.
        if (_begun)
        {
            // Refresh only on the change from not live to live, not on every Status or HostName
            // change, so the remote folder already being viewed is kept.
            if (live && !_lastLive) Remote.Refresh();

            // A borrowed session's title is left alone while it is not live; only an owned session
            // shows its connection status there.
            if (!live && _ownsSession)
            {
                RemoteTitle.Text = _session.Status;
                RemoteSpinner.IsActive = _session.State != ViewerSession.Phase.Closed;
            }
            else if (live)
            {
                RemoteTitle.Text = string.IsNullOrEmpty(_session.HostName) ? _session.Title
                                                                           : _session.HostName;
                RemoteSpinner.IsActive = false;
            }
            _lastLive = live;
            return;
        }

        // The live state is recorded before the first Begin so a later call does not take this
        // state as a change and refresh straight away.
        _lastLive = live;

        if (_session.State == ViewerSession.Phase.Live)
        {
            // The flag is set before Begin, because that call can raise change events that come
            // back here and would start browsing a second time.
            _begun = true;
            RemoteTitle.Text = string.IsNullOrEmpty(_session.HostName) ? _session.Title
                                                                       : _session.HostName;
            RemoteSpinner.IsActive = false;
            Remote.Begin();
            return;
        }

        if (_ownsSession)
        {
            RemoteTitle.Text = _session.Status;
            RemoteSpinner.IsActive = _session.State != ViewerSession.Phase.Closed;
            // The password bar is built only when it is not already open. Each Status change
            // re-enters here, and rebuilding would throw away what the user has typed.
            if (_session.AsksPassword && _session.State != ViewerSession.Phase.Closed
                && !RemoteError.IsOpen)
            {
                RemoteError.Severity = InfoBarSeverity.Informational;
                RemoteError.Message = _session.Status;
                RemoteError.Content = PasswordRetry();
                RemoteError.IsOpen = true;
            }
        }
    }

    private void OnOwnedSessionClosed(string reason)
    {
        RemoteSpinner.IsActive = false;
        RemoteTitle.Text = _session.Title;
        RemoteError.Severity = InfoBarSeverity.Warning;
        RemoteError.Message = reason;
        // The password box is shown again only when the session says a password is what failed.
        // Otherwise the bar shows just the reason.
        RemoteError.Content = _session.AsksPassword ? PasswordRetry() : null;
        RemoteError.IsOpen = true;
    }

    private StackPanel PasswordRetry()
    {
        var box = new PasswordBox { Width = 220, PlaceholderText = "Contraseña" };
        var go = new Button { Content = "Conectar",
            Style = (Style)Application.Current.Resources["AccentButtonStyle"] };
        void Submit()
        {
            // An empty password is ignored. The text is read before the bar is cleared.
            if (string.IsNullOrEmpty(box.Password)) return;
            var password = box.Password;
            RemoteError.IsOpen = false;
            // El panel es el contenido de la barra; si se queda puesto, retirar la barra después
            // lo tendría colgado.
            RemoteError.Content = null;
            RemoteSpinner.IsActive = true;
            _session.Retry(password);
        }
        go.Click += (_, _) => Submit();
        box.KeyDown += (_, e) =>
        {
            if (e.Key != Windows.System.VirtualKey.Enter) return;
            e.Handled = true;
            Submit();
        };
        return new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8,
            Margin = new Thickness(0, 0, 0, 12), Children = { box, go } };
    }

    private void ShowAlreadyOpenNotice()
    {
        // A bar already open holds the password prompt or why the session closed: it stays, and
        // the window coming forward is the notice.
        if (RemoteError.IsOpen) return;
        RemoteError.Severity = InfoBarSeverity.Informational;
        RemoteError.Message = "Ya tenías una sesión abierta con este equipo: es esta.";
        RemoteError.IsOpen = true;
        // A one-shot timer closes the notice after 4 seconds.
        var timer = DispatcherQueue.CreateTimer();
        timer.Interval = TimeSpan.FromSeconds(4);
        timer.IsRepeating = false;
        timer.Tick += (_, _) =>
        {
            RemoteError.IsOpen = false;
            // No dejar el color de "ya estaba abierta" para la próxima vez que haya un aviso.
            RemoteError.Severity = InfoBarSeverity.Warning;
        };
        timer.Start();
    }

    private void OnLocalChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        => RefreshLocalChrome();

    private void OnRemoteChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        => RefreshRemoteChrome();

    private void OnSessionChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only these properties affect the connection view, so other session changes do not re-run
        // it.
        if (e.PropertyName is nameof(ViewerSession.State)
            or nameof(ViewerSession.Status) or nameof(ViewerSession.HostName))
            BeginRemoteIfLive();

        // Tras cada transferencia, rehacer los paneles evita mirar carpetas desfasadas.
        if (e.PropertyName == nameof(ViewerSession.TransferCompletions))
        {
            _local.Refresh();
            Remote.Refresh();
        }
    }

    private void RefreshLocalChrome()
    {
        LocalPath.Text = _local.Path;
    }

    private void RefreshRemoteChrome()
    {
        RemotePath.Text = Remote.Path;
        RemoteSpinner.IsActive = Remote.IsLoading;

        // Any empty remote error closes the shared bar, even when it is showing a session message.
        if (string.IsNullOrEmpty(Remote.Error))
        {
            RemoteError.IsOpen = false;
        }
        else
        {
            RemoteError.Message = Remote.Error;
            RemoteError.IsOpen = true;
        }
    }

    private void RefreshTransferButtons()
    {
        // Only files count here, so a selection made only of folders leaves both transfer buttons
        // disabled.
        UploadButton.IsEnabled = SelectedLocalFiles().Count > 0;
        DownloadButton.IsEnabled = SelectedRemoteFiles().Count > 0;
    }

    private List<PaneItem> SelectedLocalFiles()
        => LocalList.SelectedItems.OfType<PaneItem>().Where(i => !i.IsDir).ToList();

    private List<PaneItem> SelectedRemoteFiles()
        => RemoteList.SelectedItems.OfType<PaneItem>().Where(i => !i.IsDir).ToList();

    /// <summary>
    /// Unlike the transfer lists, this counts folders too, so a single folder can be renamed. Two
    /// or more selected items give null.
    /// </summary>
    private PaneItem? SingleLocalSelection()
        => LocalList.SelectedItems.OfType<PaneItem>().Count() == 1
            ? LocalList.SelectedItems.OfType<PaneItem>().First() : null;

    private PaneItem? SingleRemoteSelection()
        => RemoteList.SelectedItems.OfType<PaneItem>().Count() == 1
            ? RemoteList.SelectedItems.OfType<PaneItem>().First() : null;

    // ---- navegación ----

    private void OnLocalUp(object sender, RoutedEventArgs e) => _local.GoUp();
    private void OnLocalRefresh(object sender, RoutedEventArgs e) => _local.Refresh();
    private void OnRemoteUp(object sender, RoutedEventArgs e) => Remote.GoUp();
    private void OnRemoteRefresh(object sender, RoutedEventArgs e) => Remote.Refresh();

    private void OnLocalOpen(object sender, DoubleTappedRoutedEventArgs e)
    {
        if (ItemFrom(e.OriginalSource) is { } item) _local.Open(item);
    }

    private void OnRemoteOpen(object sender, DoubleTappedRoutedEventArgs e)
    {
        if (ItemFrom(e.OriginalSource) is { } item) Remote.Open(item);
    }

    /// <summary>
    /// The double tap comes from an element inside the item template, and its DataContext is the
    /// row's PaneItem. A tap on empty space gives null.
    /// </summary>
    private static PaneItem? ItemFrom(object? source)
        => source is FrameworkElement fe ? fe.DataContext as PaneItem : null;

    // ---- transferencias ----

    private void OnUpload(object sender, RoutedEventArgs e)
    {
        var dest = Remote.Path;
        // With no remote path, browsing has not started yet, so there is nowhere to upload to.
        if (string.IsNullOrEmpty(dest)) return;
        foreach (var item in SelectedLocalFiles())
            _session.FsUpload(item.Id, dest);
    }

    private void OnDownload(object sender, RoutedEventArgs e)
    {
        var dest = _local.Path;
        // Remote files are sent by their full path in the current remote folder, together with
        // their name and size.
        foreach (var item in SelectedRemoteFiles())
            _session.FsDownload(Remote.FullPath(item.Name), item.Name, item.Size, dest);
    }

    // ---- archivo: nuevo, renombrar, eliminar ----

    private async void OnLocalNewFolder(object sender, RoutedEventArgs e)
    {
        var name = await PromptText("Nueva carpeta", "Nombre", "");
        if (name is { Length: > 0 }) _local.MakeDir(name);
    }

    private async void OnRemoteNewFolder(object sender, RoutedEventArgs e)
    {
        var name = await PromptText("Nueva carpeta", "Nombre", "");
        if (name is { Length: > 0 }) Remote.MakeDir(name);
    }

    private async void OnLocalRename(object sender, RoutedEventArgs e)
    {
        if (SingleLocalSelection() is not { } item) return;
        var newName = await PromptText("Renombrar", "Nuevo nombre", item.Name);
        // The local pane renames by Id. Renaming to the same name is skipped.
        if (newName is { Length: > 0 } && newName != item.Name) _local.Rename(item.Id, newName);
    }

    private async void OnRemoteRename(object sender, RoutedEventArgs e)
    {
        if (SingleRemoteSelection() is not { } item) return;
        var newName = await PromptText("Renombrar", "Nuevo nombre", item.Name);
        // The remote pane renames by name within its current folder.
        if (newName is { Length: > 0 } && newName != item.Name)
            Remote.Rename(item.Name, newName);
    }

    private async void OnLocalDelete(object sender, RoutedEventArgs e)
    {
        var sel = LocalList.SelectedItems.OfType<PaneItem>().ToList();
        if (sel.Count == 0) return;
        if (!await Confirm("¿Eliminar?",
            "Los elementos seleccionados se eliminarán de este equipo de forma permanente."))
            return;
        _local.Delete(sel.Select(i => i.Id));
    }

    private async void OnRemoteDelete(object sender, RoutedEventArgs e)
    {
        var sel = RemoteList.SelectedItems.OfType<PaneItem>().ToList();
        if (sel.Count == 0) return;
        if (!await Confirm("¿Eliminar?",
            "Los elementos seleccionados se eliminarán del equipo remoto de forma permanente."))
            return;

        // El remoto direcciona por ruta, así que pasamos solo los nombres.
        Remote.Delete(sel.Select(i => i.Name));
    }

    /// Pide un texto en un diálogo. Devuelve <c>null</c> si se cancela.
    private async Task<string?> PromptText(string title, string placeholder, string initial)
    {
        var box = new TextBox { PlaceholderText = placeholder, Text = initial };
        // The whole initial text is selected, so typing replaces it.
        box.SelectAll();
        var dlg = new ContentDialog
        {
            Title = title,
            Content = box,
            PrimaryButtonText = "Aceptar",
            CloseButtonText = "Cancelar",
            DefaultButton = ContentDialogButton.Primary,
            XamlRoot = Content.XamlRoot,
        };
        // The text is trimmed, so input made only of spaces comes back empty and callers reject
        // it.
        return await dlg.ShowAsync() == ContentDialogResult.Primary ? box.Text.Trim() : null;
    }

    private async Task<bool> Confirm(string title, string message)
    {
        var dlg = new ContentDialog
        {
            Title = title,
            Content = message,
            PrimaryButtonText = "Eliminar",
            CloseButtonText = "Cancelar",
            DefaultButton = ContentDialogButton.Close,
            XamlRoot = Content.XamlRoot,
        };
        return await dlg.ShowAsync() == ContentDialogResult.Primary;
    }

    private void OnClose(object sender, RoutedEventArgs e) => Close();
}
