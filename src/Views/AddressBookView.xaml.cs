using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RemoteApp.Core;
using Windows.ApplicationModel.DataTransfer;

namespace RemoteApp.Views;

/// <summary>
/// Address book: devices saved under a name, by group, and recent
/// connections, searchable.
/// </summary>
public sealed partial class AddressBookView : UserControl
{
    private readonly List<(uint Id, PresenceState P)> _presenceRows = new();
    private readonly DispatcherTimer _presenceTimer = new() { Interval = TimeSpan.FromSeconds(2) };

    public AddressBookView()
    {
        InitializeComponent();
        // Fills the lists once before the view is loaded. Later refreshes come from events and
        // actions.
        Refresh();
        // Comprueban, uno a uno, si los equipos guardados están conectados, para
        // pintar el punto verde/rojo. Solo mientras se ve la pestaña.
        _presenceTimer.Tick += OnPresenceTick;
        // Subscriptions to the shared book and the account are made on Loaded and dropped on
        // Unloaded. The long-lived objects therefore stop calling into a view that is off screen,
        // and the timer only runs while the tab is visible.
        Loaded += (_, _) =>
        {
            _presenceTimer.Start();
            AddressBook.Shared.Adopted += Refresh;
        };
        Unloaded += (_, _) =>
        {
            _presenceTimer.Stop();
            AddressBook.Shared.Adopted -= Refresh;
        };
        // Un cambio en la cuenta puede cambiar lo que se ve: hay que repintar.
        Loaded += (_, _) =>
        {
            if (App.Account != null) App.Account.PropertyChanged += OnAccountChanged;
        };
        Unloaded += (_, _) =>
        {
            if (App.Account != null) App.Account.PropertyChanged -= OnAccountChanged;
        };
    }

    private void OnAccountChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        => Refresh();

    /// <summary>
    /// Whether the address book may be edited: signed in and allowed to sync.
    /// </summary>
    private static bool CanSave => App.Account?.CanSync == true;

    /// <summary>Si la libreta está en rejilla (true) o en lista (false).</summary>
    private static bool Cuadricula => AddressBook.Shared.Vista == "cuadricula";

    /// <summary>Cambia la vista entre lista y rejilla y la recuerda.</summary>
    private void OnToggleView(object sender, RoutedEventArgs e)
    {
        // Each GroupSection fixes its Grid flag when built, so the view only switches after a
        // Refresh.
        AddressBook.Shared.SetVista(Cuadricula ? "lista" : "cuadricula");
        Refresh();
    }

    /// <summary>Opens the settings.</summary>
    private async void OnOpenSettings(object sender, RoutedEventArgs e)
        => await SettingsGate.OpenAsync(XamlRoot);

    // ------------------------------------------------------------ presence

    private void OnPresenceTick(object? sender, object e)
    {
        var host = App.Host;
        // There is no work without a host or without rows that have a device ID. Rows reached only
        // by address never get a dot.
        if (host == null || _presenceRows.Count == 0) return;
        // Reads the state the host holds now and only then asks for fresh presence, so whatever
        // that request brings is read on a later tick. Each dot can therefore trail the real state
        // by one 2-second interval.
        foreach (var (id, state) in _presenceRows)
            state.State = host.IsOnline(id);

        // The same device can appear both as a saved entry and as a recent, so IDs are
        // deduplicated before asking.
        var ids = _presenceRows.Select(r => r.Id).Distinct().ToArray();
        host.RequestPresence(ids);
    }

    // ----------------------------------------------------------- search/fill

    private string _query = string.Empty;

    /// <summary>Filtra la libreta con lo que teclea el usuario.</summary>
    private void OnSearchChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        // Only typing filters. Text set by code or by choosing a suggestion does not trigger a
        // refresh.
        if (args.Reason != AutoSuggestionBoxTextChangeReason.UserInput) return;
        _query = (sender.Text ?? string.Empty).Trim();
        Refresh();
    }

    private bool Matches(ConnectionTarget target, string label, string? group)
    {
        if (_query.Length == 0) return true;
        return ContainsQuery(label) || ContainsQuery(target.Subtitle) || ContainsQuery(target.Address) || ContainsQuery(group);
    }

    // ------------------------------------------------------------ refresh

    /// <summary>Rebuilds the list of groups (with their connections), the recents and the enabled state of the actions.</summary>
    public void Refresh()
    {
        var book = AddressBook.Shared;
        var filtering = _query.Length > 0;
        // Guardados filtrados y ordenados (más recientes primero).
        var filtrados = book.Saved.OrderByDescending(s => s.LastConnected ?? DateTimeOffset.MinValue)
            .Where(s => Matches(s.Target, s.Alias, s.Group)).ToList();

        // Secciones: una por cada grupo (aunque esté vacío), en el orden de la
        // libreta. Los equipos cuyo grupo no existe (o sin grupo) van a una
        // sección aparte «Sin grupo».
        var secciones = new List<GroupSection>();
        // Case-insensitive, like the match above. An entry whose group differs only in case lands
        // in that group and not in «Sin grupo».
        var conNombre = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var g in book.GroupNames())
        {
            var items = filtrados.Where(s => string.Equals(s.Group, g, StringComparison.OrdinalIgnoreCase))
                .Select(s => new SavedRow(s, s.Alias, s.Target.Subtitle)).ToList();
            conNombre.Add(g);
            // While not searching, an empty group is still listed so it can be deleted.
            if (filtering && items.Count == 0) continue; // buscando, un grupo vacío no aporta
            // CanDelete is true only for a group with no entries. Because empty groups are skipped
            // while searching, deletion is offered only when nothing is filtered out.
            secciones.Add(new GroupSection(g, $"{g} ({items.Count})", items.Count == 0,
                items, Cuadricula));
        }

        // The null-forgiving operator holds because IsNullOrEmpty is tested first.
        var sinGrupo = filtrados.Where(s => string.IsNullOrEmpty(s.Group) || !conNombre.Contains(s.Group!))
            .Select(s => new SavedRow(s, s.Alias, s.Target.Subtitle)).ToList();
        if (sinGrupo.Count > 0)
            secciones.Add(new GroupSection(null, $"Sin grupo ({sinGrupo.Count})", false,
                sinGrupo, Cuadricula));

        var signedIn = CanSave;
        NoAccount.IsOpen = !signedIn;
        NewGroupButton.IsEnabled = signedIn; // crear un grupo es editar la libreta
        ViewToggle.IsEnabled = signedIn;
        // Sections are still built first and then dropped. Without the ability to sync, the saved
        // list is shown empty and the InfoBar explains why.
        if (!signedIn) secciones.Clear(); // sin libreta no hay equipos guardados

        ViewToggleIcon.Glyph = Cuadricula ? "\uE8FD" : "\uF0E2";
        // The tooltip names the view the button switches to, not the current one.
        ToolTipService.SetToolTip(ViewToggle, Cuadricula ? "Ver en lista" : "Ver en cuadrícula");
        GroupsList.ItemsSource = secciones;
        NoSaved.Text = filtering ? "Ningún equipo guardado encaja con la búsqueda."
            : "Aún no has guardado ningún equipo. Marca «Guardar en la libreta» al conectar, o crea un grupo con «Nuevo grupo».";
        // When signed out the InfoBar already says why nothing is shown, so this hint stays
        // hidden.
        NoSaved.Visibility = !signedIn || secciones.Count > 0 ? Visibility.Collapsed : Visibility.Visible;

        var recents = book.Recents
            .Where(r => Matches(r.Target, r.Label, null))
            .Select(r => new RecentRow(r, r.Label, r.Target.Subtitle)).ToList();
        RecentsList.ItemsSource = recents;
        NoRecents.Visibility = recents.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        // Uses the unfiltered count, so clearing stays possible even while a search hides every
        // recent.
        ClearRecentsButton.IsEnabled = book.Recents.Count > 0;

        // Se siguen los equipos en línea de los que se tiene el ID.
        _presenceRows.Clear();
        // This runs after sections may have been cleared for a signed-out user. In that case only
        // recents are tracked.
        foreach (var g in secciones)
            foreach (var s in g.Items)
                if (s.Item.Target.DeviceId is uint savedId) _presenceRows.Add((savedId, s.Presence));
        foreach (var r in recents)
            if (r.Item.Target.DeviceId is uint recentId) _presenceRows.Add((recentId, r.Presence));
        if (_presenceRows.Count > 0)
            App.Host?.RequestPresence(_presenceRows.Select(r => r.Id).Distinct().ToArray());
    }

    // ------------------------------------------------------------- actions

    /// <summary>Crea un grupo nuevo, vacío, con el nombre que se escriba.</summary>
    private async void OnNewGroup(object sender, RoutedEventArgs e)
    {
        var nombre = new TextBox { PlaceholderText = "Nombre del grupo" };
        var dialog = new ContentDialog
        {
            Title = "Nuevo grupo",
            Content = nombre,
            PrimaryButtonText = "Crear",
            CloseButtonText = "Cancelar",
            DefaultButton = ContentDialogButton.Primary,
            XamlRoot = XamlRoot
        };
        if (await dialog.ShowAsync() == ContentDialogResult.Primary)
        {
            AddressBook.Shared.CreateGroup(nombre.Text);
            Refresh();
        }
    }

    /// <summary>Borra un grupo (solo se ofrece con el grupo vacío).</summary>
    private void OnDeleteGroup(object sender, RoutedEventArgs e)
    {
        // The «Sin grupo» section has a null Name, so it can never be deleted here.
        if ((sender as FrameworkElement)?.Tag is not GroupSection { Name: { } } g) return;
        AddressBook.Shared.DeleteGroup(g.Name);
        Refresh();
    }

    /// <summary>Asigna un grupo al equipo guardado (o se lo quita con el vacío).</summary>
    private async void OnAssignGroup(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is not SavedRow row) return;
        // Un campo que busca en los grupos existentes (o escribe uno nuevo).
        var groups = AddressBook.Shared.GroupNames().ToList();
        var box = new AutoSuggestBox
        {
            Header = "Grupo (vacío = sin grupo)",
            PlaceholderText = "Buscar o escribir un grupo",
            Text = row.Item.Group ?? string.Empty,
            HorizontalAlignment = HorizontalAlignment.Stretch,
        };
        // Mostrar las sugerencias también con el campo vacío (no solo al teclear).
        void refilter(string? q) => box.ItemsSource = string.IsNullOrWhiteSpace(q)
            ? groups : groups.Where(g => g.Contains(q, StringComparison.OrdinalIgnoreCase)).ToList();
        refilter(box.Text);
        box.TextChanged += (b, a) => { if (a.Reason == AutoSuggestionBoxTextChangeReason.UserInput) refilter(box.Text); };
        // If the chosen item is not a string, the typed text is left as it was.
        box.SuggestionChosen += (b, a) => box.Text = a.SelectedItem as string ?? box.Text;

        var dialog = new ContentDialog
        {
            Title = $"Grupo de «{row.Alias}»",
            Content = box,
            PrimaryButtonText = "Guardar",
            CloseButtonText = "Cancelar",
            DefaultButton = ContentDialogButton.Primary,
            XamlRoot = XamlRoot
        };
        if (await dialog.ShowAsync() == ContentDialogResult.Primary)
        {
            var g = box.Text?.Trim();
            // Whitespace-only input counts as empty and removes the group.
            AddressBook.Shared.SetGroup(row.Item, string.IsNullOrEmpty(g) ? null : g);
            Refresh();
        }
    }

    /// <summary>Edita un equipo guardado al detalle: nombre, equipo, grupo y contraseña.</summary>
    private async void OnEditSaved(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is not SavedRow row) return;

        // Un campo que busca en los grupos existentes (o escribe uno nuevo).
        var groups = AddressBook.Shared.GroupNames().ToList();
        var groupBox = new AutoSuggestBox
        {
            Header = "Grupo (vacío = sin grupo)",
            PlaceholderText = "Buscar o escribir un grupo",
            Text = row.Item.Group ?? string.Empty,
            HorizontalAlignment = HorizontalAlignment.Stretch,
        };
        void refilter(string? q) => groupBox.ItemsSource = string.IsNullOrWhiteSpace(q)
            ? groups : groups.Where(g => g.Contains(q, StringComparison.OrdinalIgnoreCase)).ToList();
        refilter(groupBox.Text);
        groupBox.TextChanged += (b, a) => { if (a.Reason == AutoSuggestionBoxTextChangeReason.UserInput) refilter(groupBox.Text); };
        groupBox.SuggestionChosen += (b, a) => groupBox.Text = a.SelectedItem as string ?? groupBox.Text;

        var alias = new TextBox { Header = "Nombre", Text = row.Alias };
        var esPorId = row.Item.Target.DeviceId is not null;
        var idBox = new TextBox
        {
            Header = esPorId ? "Equipo" : "Dirección IP",
            Text = esPorId
                ? DeviceId.Format(row.Item.Target.DeviceId!.Value)
                : row.Item.Target.Address ?? string.Empty,
            InputScope = new Microsoft.UI.Xaml.Input.InputScope
            {
                Names = { new Microsoft.UI.Xaml.Input.InputScopeName { NameValue =
                    esPorId ? Microsoft.UI.Xaml.Input.InputScopeNameValue.Number
                            : Microsoft.UI.Xaml.Input.InputScopeNameValue.EmailSmtpAddress } }
            }
        };
        var password = new PasswordBox { Header = "Contraseña (opcional)", Password = row.Item.Password ?? string.Empty };

        var dialog = new ContentDialog
        {
            Title = "Equipo guardado",
            PrimaryButtonText = "Guardar",
            CloseButtonText = "Cancelar",
            DefaultButton = ContentDialogButton.Primary,
            XamlRoot = XamlRoot,
            Content = new StackPanel { Spacing = 10, Children = { alias, idBox, groupBox, password } }
        };

        // The same dialog is shown again after each validation message, with the typed values
        // kept. Only a successful save breaks out, and Cancel ends the loop.
        while (await dialog.ShowAsync() == ContentDialogResult.Primary)
        {
            var name = alias.Text?.Trim();
            // An empty name is stored as null, not as an empty string.
            if (string.IsNullOrEmpty(name)) name = null;
            var input = idBox.Text?.Trim();
            if (string.IsNullOrEmpty(input))
            {
                await new ContentDialog { Title = "Falta la dirección", Content = "Indica el ID del equipo o su dirección IP.",
                    CloseButtonText = "Aceptar", XamlRoot = XamlRoot }.ShowAsync();
                continue;
            }
            ConnectionTarget target;
            if (esPorId)
            {
                // Solo se acepta el ID en cifras.
                if (DeviceId.Parse(input) is not { } id)
                {
                    await new ContentDialog { Title = "Formato incorrecto", Content = "El equipo es un número de 9 dígitos que te da el programa REMOTEAPP del equipo remoto (se ve en su panel de control, arriba, y se comparte con el botón «Copiar»). Se escribe seguido o en grupos de 3: 123456789 o 123 456 789.",
                        CloseButtonText = "Aceptar", XamlRoot = XamlRoot }.ShowAsync();
                    continue;
                }
                // The entry being edited is excluded, so keeping its own ID is not reported as a
                // duplicate.
                if (AddressBook.Shared.FindByDeviceId(id, row.Item.Id) is not null)
                {
                    await WarnDuplicateIdAsync(name ?? DeviceId.Format(id));
                    continue;
                }
                target = ConnectionTarget.ById(id);
            }
            else
            {
                // Switching the address keeps the previous key of the target.
                target = ConnectionTarget.Direct(input, row.Item.Target.Key);
            }

            row.Item.Target = target;
            row.Item.Alias = name;
            // An empty password box clears the stored password to null.
            row.Item.Password = string.IsNullOrEmpty(password.Password) ? null : password.Password;
            AddressBook.Shared.SetGroup(row.Item, groupBox.Text);
            AddressBook.Shared.Save(row.Item); // al registro de la cuenta, como un alta
            Refresh();
            break;
        }
    }

    /// <summary>Muestra u oculta la IP pública del último encuentro.</summary>
    private void OnToggleIp(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is SavedRow row) row.Ip.Toggle();
    }

    /// <summary>Copia la IP pública, en claro, al portapapeles.</summary>
    private void OnCopyIp(object sender, RoutedEventArgs e)
    {
        // The handler checks only that an IP exists, not whether it is revealed. A null LastIp
        // copies nothing.
        if ((sender as FrameworkElement)?.Tag is not SavedRow { Ip.Value: { } ip }) return;
        var data = new DataPackage();
        data.SetText(ip);
        Clipboard.SetContent(data);
    }

    private void OnConnectSaved(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is not SavedRow row) return;
        Open(row.Item.Target, row.Alias, row.Item.Password);
    }

    /// <summary>Abre el equipo guardado solo para gestionar archivos.</summary>
    private void OnFilesSaved(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is not SavedRow row) return;
        Open(row.Item.Target, row.Alias, row.Item.Password, filesOnly: true);
    }

    private void OnRemoveSaved(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is not SavedRow row) return;
        AddressBook.Shared.Remove(row.Item);
        Refresh();
    }

    private void OnConnectRecent(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is not RecentRow row) return;
        // Reuse the saved device's password if there is one.
        var saved = AddressBook.Shared.Saved.FirstOrDefault(s => s.Target.SameDestination(row.Item.Target));
        Open(row.Item.Target, row.Label, saved?.Password);
    }

    private void OnClearRecents(object sender, RoutedEventArgs e)
    {
        AddressBook.Shared.ClearRecents();
        Refresh();
    }

    /// <param name="filesOnly">True para abrir solo la gestión de archivos.</param>
    private void Open(ConnectionTarget target, string label, string? password,
        bool filesOnly = false)
    {
        // Without a core, nothing opens and no recent is recorded.
        if (App.Core is not { } core) return;

        // A session to this device already exists: take it to the front.
        if (OpenSessions.TryActivateExisting(target)) return;

        // The session reports back through this thread's dispatcher queue.
        var queue = Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread();
        var vs = new ViewerSession(core, queue, label,
            filesOnly ? ViewerSession.Mode.Files : ViewerSession.Mode.Control);

        var connected = target.DeviceId is { } id
            ? vs.ConnectById(id, password)
            : vs.ConnectDirect(target.Address ?? string.Empty, target.Key ?? string.Empty, password);
        // A recent is recorded only when starting the connection returned true. A failed start
        // leaves the list untouched.
        if (!connected) return;
        AddressBook.Shared.RecordRecent(target, label);

        if (filesOnly) new FileManagerWindow(vs, target).Activate();
        else SessionsWindow.Open(vs, target);
        // Refreshes so the new recent shows at once.
        Refresh();
    }

    /// <summary>Diálogo avisando de que ese ID ya está guardado.</summary>
    private Task WarnDuplicateIdAsync(string alias) => new ContentDialog
    {
        Title = "ID duplicado",
        Content = $"Ya tienes un equipo guardado con ese ID («{alias}»). No puede haber dos equipos con el mismo ID.",
        CloseButtonText = "Entendido",
        XamlRoot = XamlRoot
    }.ShowAsync().AsTask();

    /// <summary>
    /// Matches returns early on an empty query, so this is never asked to match an empty string.
    /// </summary>
    private bool ContainsQuery(string? s) => s is not null && s.Contains(_query, StringComparison.OrdinalIgnoreCase);

    /// <summary>One grouped section: the group's name, its title and its connections — in the list or in the grid.</summary>
    public sealed record GroupSection(string? Name, string Title, bool CanDelete,
        IReadOnlyList<SavedRow> Items, bool Grid = false)
    {
        /// <summary>Visible si el grupo se puede borrar.</summary>
        public Visibility DeleteVisibility => CanDelete ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>Sección en lista.</summary>
        public Visibility ListVisibility => Grid ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>Sección en cuadrícula.</summary>
        public Visibility GridVisibility => Grid ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Presencia de un equipo: un punto verde si está conectado, rojo si no.
    /// <c>-1</c> es «no lo sé» y el punto ni se pinta.
    /// </summary>
    public sealed class PresenceState : ObservableBase
    {
        private static readonly Microsoft.UI.Xaml.Media.SolidColorBrush Verde = new(Microsoft.UI.ColorHelper.FromArgb(255, 46, 160, 67));
        private static readonly Microsoft.UI.Xaml.Media.SolidColorBrush Rojo = new(Microsoft.UI.ColorHelper.FromArgb(255, 211, 63, 63));

        private int _state = -1;
        public int State
        {
            get => _state;
            // DotVisibility, Fill and Tooltip are computed from _state, so each must be notified
            // too, or the bound dot keeps its old look. Set returns false for an unchanged value,
            // which skips all four notifications.
            set { if (Set(ref _state, value)) { Notify(nameof(DotVisibility)); Notify(nameof(Fill)); Notify(nameof(Tooltip)); } }
        }

        /// <summary>
        /// -1 means unknown and hides the dot. Any value other than 1 paints red and shows as
        /// disconnected, including 0 and any other non-negative value.
        /// </summary>
        public Visibility DotVisibility => _state < 0 ? Visibility.Collapsed : Visibility.Visible;
        public Microsoft.UI.Xaml.Media.Brush Fill => _state == 1 ? Verde : Rojo;
        public string Tooltip => _state == 1 ? "Conectado" : "Desconectado";
    }

    /// <summary>
    /// IP pública vista en la última conexión de un equipo guardado, oculta
    /// hasta que se pide verla.
    /// </summary>
    public sealed class PublicIpState : ObservableBase
    {
        private readonly string? _ip;
        private bool _visible;

        public PublicIpState(string? ip, DateTimeOffset? seen)
        {
            _ip = ip;
            Tooltip = seen is { } s
                ? $"IP pública vista en la última conexión ({s.LocalDateTime:g})"
                : "IP pública vista en la última conexión";
        }

        public Visibility LineVisibility
            => string.IsNullOrEmpty(_ip) ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// The mask has a fixed length, so it does not reveal how long the address is.
        /// </summary>
        public string Text => _visible ? _ip ?? string.Empty : "•••.•••.•••.•••";

        public string EyeGlyph => _visible ? "\uED1A" : "\uE7B3";

        public string EyeTooltip => _visible ? "Ocultar la IP pública" : "Ver la IP pública";

        public Visibility CopyVisibility => _visible ? Visibility.Visible : Visibility.Collapsed;

        public string Tooltip { get; }

        /// <summary>Lo que copia «Copiar»: la IP en claro.</summary>
        public string? Value => _ip;

        /// <summary>Cambia entre ocultar y mostrar la IP.</summary>
        public void Toggle()
        {
            _visible = !_visible;
            Notify(nameof(Text));
            Notify(nameof(EyeGlyph));
            Notify(nameof(EyeTooltip));
            Notify(nameof(CopyVisibility));
        }
    }

    /// <summary>
    /// Saved connection row with presence.
    /// <see cref="Ip"/> es la IP pública del último encuentro, oculta hasta pedirla.
    /// </summary>
    public sealed record SavedRow(SavedConnection Item, string Alias, string Subtitle)
    {
        public PresenceState Presence { get; } = new();
        /// <summary>
        /// Initialized once, when the row is built. A newer IP only appears after the next Refresh
        /// creates new rows.
        /// </summary>
        public PublicIpState Ip { get; } = new(Item.LastIp, Item.LastIpSeen);
    }

    /// <summary>Recent connection row with presence.</summary>
    public sealed record RecentRow(RecentConnection Item, string Label, string Subtitle)
    {
        public PresenceState Presence { get; } = new();
    }
}
