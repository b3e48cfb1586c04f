using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using RemoteApp.Interop;

namespace RemoteApp.Core;

/// <summary>
/// Sincroniza el libreto entre los equipos con la misma cuenta: se sube al editar y
/// se baja al abrir la ventana, al entrar y cada tres minutos. Tras una respuesta
/// satisfactoria con cambios se adopta la copia del libreto del servidor para
/// actualizar la pantalla de inmediato.
/// </summary>
public sealed class AccountController : ObservableBase
{
    private readonly CoreHandle _core;
    private readonly AddressBook _book;

    private readonly DispatcherQueueTimer _debounce;
    private readonly DispatcherQueueTimer _periodic;

    public bool LoggedIn { get; private set; }
    public bool MustChangePassword { get; private set; }

    /// <summary>Otro servidor ligado a la cuenta según el núcleo; nulo si no hay ninguno.</summary>
    public string? OtherServer { get; private set; }

    private bool _syncing;
    /// <summary>Hay una sincronización en curso (usado por la barra de estado).</summary>
    public bool Syncing
    {
        get => _syncing;
        private set => Set(ref _syncing, value);
    }

    private DateTimeOffset? _lastSync;
    /// <summary>Momento del último intercambio satisfactorio, o nulo si nunca hubo.</summary>
    public DateTimeOffset? LastSync
    {
        get => _lastSync;
        private set => Set(ref _lastSync, value);
    }

    private string? _syncError;
    /// <summary>Motivo del último fallo al sincronizar, o nulo con la sincronización sana.</summary>
    public string? SyncError
    {
        get => _syncError;
        private set => Set(ref _syncError, value);
    }

    /// <summary>Si se puede sincronizar: hay sesión y no queda un cambio de contraseña pendiente.</summary>
    public bool CanSync => LoggedIn && !MustChangePassword;

    private PlanInfo? _info;
    /// <summary>Plan vigente y equipos usados; nulo sin sesión o sin conexión.</summary>
    public PlanInfo? Info
    {
        get => _info;
        private set => Set(ref _info, value);
    }

    public async Task LoadInfoAsync()
    {
        if (!CanSync)
        {
            Info = null;
            return;
        }
        // Raw is read on the calling thread before Task.Run so the worker only touches the copied
        // pointer.
        var raw = _core.Raw;
        var json = await Task.Run(() => Native.TakeString(Native.ra_account_info(raw)));
        // On an error response the previous Info is kept rather than cleared.
        if (ErrorOf(json) == null)
            Info = Deserialize<PlanInfo>(json);
    }

    public string Email { get; private set; } = string.Empty;
    public string Name { get; private set; } = string.Empty;
    public string Server { get; private set; } = string.Empty;

    public AccountController(CoreHandle core, AddressBook book)
    {
        _core = core;
        _book = book;

        // The timers are created on the calling thread's dispatcher queue, so the controller must
        // be built on a UI thread; GetForCurrentThread returns null elsewhere.
        var queue = DispatcherQueue.GetForCurrentThread();
        _debounce = queue.CreateTimer();
        _debounce.Interval = TimeSpan.FromSeconds(1.5);
        _debounce.IsRepeating = false;
        // Each tick starts a sync without awaiting it; SyncAsync itself drops the call if one is
        // already running.
        _debounce.Tick += (_, _) => _ = SyncAsync();

        _periodic = queue.CreateTimer();
        _periodic.Interval = TimeSpan.FromMinutes(3);
        _periodic.IsRepeating = true;
        _periodic.Tick += (_, _) => _ = SyncAsync();
        // The periodic timer runs from construction on and keeps ticking while logged out; CanSync
        // makes those ticks do nothing.
        _periodic.Start();

        // Only edits that reach Changed schedule an upload; adoption, logout and view changes
        // persist without raising it.
        _book.Changed += ScheduleSync;

        Refresh();
        // Fire-and-forget first download when the window opens, after Refresh so CanSync reflects
        // the stored session.
        _ = SyncAsync();   // al abrir la ventana
    }

    /// <summary>Relee del núcleo lo que tiene la sesión guardada.</summary>
    public void Refresh()
    {
        // A reply that fails to parse falls back to a default status, which reads as logged out
        // with empty fields.
        var status = Deserialize<StatusDto>(
            Native.TakeString(Native.ra_account_status(_core.Raw))) ?? new StatusDto();

        LoggedIn = status.LoggedIn;
        Email = status.Email;
        Name = status.Name;
        MustChangePassword = status.MustChangePassword;
        Server = status.Server;
        OtherServer = status.OtherServer;
        // An empty property name raises one notification meant to cover every property, since the
        // plain auto-properties above notify nothing themselves.
        Notify(string.Empty);
    }

    public async Task<string?> LoginAsync(string email, string password)
    {
        var raw = _core.Raw;
        var json = await Task.Run(() =>
            Native.TakeString(Native.ra_account_login(raw, email, password)));
        // Refresh runs whether or not the login succeeded, so LoggedIn and MustChangePassword
        // follow the core's state in both cases.
        Refresh();

        var error = ErrorOf(json);
        if (error is null)
        {
            // Sync before LoadInfoAsync; both silently do nothing if the core still requires a
            // password change.
            await SyncAsync();    // recogerá el libreto guardado en el servidor
            await LoadInfoAsync();
        }
        return error;
    }

    public async Task LogoutAsync()
    {
        // Sube lo que queda pendiente, para que lo añadido en este equipo se quede
        // en el servidor aunque se cierre la sesión. Una sincronización en curso se espera
        // antes: la de aquí se descartaría, y aquélla adoptaría el libreto ya vaciado.
        while (Syncing)
            await Task.Delay(50);
        if (CanSync)
            await SyncAsync();

        var raw = _core.Raw;
        // No sync may start while the core logs out; Refresh below reads the real state back.
        LoggedIn = false;
        await Task.Run(() => Native.ra_account_logout(raw));
        // El libreto vuelve a ser el neutro de antes de vincularse. Sin esto el
        // viejo se subiría en el siguiente inicio de sesión: en un equipo compartido
        // eso pasaba los guardados de una cuenta a la otra.
        _book.ClearSavedAfterLogout();
        // Reset after logout so the status bar does not show the previous account's sync state.
        LastSync = null;
        SyncError = null;
        Info = null;
        Refresh();
    }

    /// <summary>Cambia la contraseña; devuelve el mensaje de error, o <c>null</c> si fue bien.</summary>
    public async Task<string?> ChangePasswordAsync(string current, string newPassword)
    {
        var raw = _core.Raw;
        var json = await Task.Run(() =>
            Native.TakeString(Native.ra_account_change_password(raw, current, newPassword)));
        Refresh();

        var error = ErrorOf(json);
        if (error is null)
        {
            // A successful change clears MustChangePassword via the Refresh above, which is what
            // lets this sync run.
            await SyncAsync();
            await LoadInfoAsync();
        }
        return error;
    }

    /// <summary>
    /// Retarda la subida un instante para absorber rachas de cambios (borrar varias
    /// entradas seguidas).
    /// </summary>
    public void ScheduleSync()
    {
        // Stop then Start restarts the 1.5 s countdown, so a burst of edits yields a single upload
        // 1.5 s after the last one.
        _debounce.Stop();
        _debounce.Start();
    }

    /// <summary>Intercambia el libreto; en silencio, también cuando no hay sesión o ya
    /// hay un intercambio en curso.</summary>
    public async Task SyncAsync()
    {
        // Syncing doubles as a reentrancy guard; a sync requested while one is in flight is
        // dropped, not queued.
        if (!CanSync || Syncing)
            return;

        Syncing = true;
        try
        {
            var raw = _core.Raw;
            // The book is serialized on the UI thread before the await, so later edits do not race
            // the upload.
            var entries = JsonSerializer.Serialize(_book.BookEntries());

            var json = await Task.Run(() =>
                Native.TakeString(Native.ra_account_sync(raw, entries)));

            var result = Deserialize<ResultDto>(json);
            if (result is null || !result.Ok)
            {
                // The DTO's message wins; the fixed text only covers an unparseable reply.
                SyncError = result?.Message ?? "Respuesta inesperada del núcleo.";
                Refresh();   // p. ej. sesión caducada o contraseña a punto de caducar
                return;
            }
            SyncError = null;
            LastSync = DateTimeOffset.Now;

            // Adopt only when the server reports changes, so an unchanged reply does not rewrite
            // the local file or redraw, and only while the book is still the one uploaded: an edit
            // made during the wait goes up in a later sync, and adopting now would drop it.
            if (result.Changed && result.Entries is not null
                && JsonSerializer.Serialize(_book.BookEntries()) == entries)
                _book.AdoptSynced(result.Entries);
        }
        finally
        {
            // Cleared in finally so an exception cannot leave the guard stuck and block all later
            // syncs.
            Syncing = false;
        }
    }

    private static T? Deserialize<T>(string json) where T : class
    {
        // Only JsonException is swallowed; a null reply string would still throw
        // ArgumentNullException.
        try { return JsonSerializer.Deserialize<T>(json); }
        catch (JsonException) { return null; }
    }

    /// <summary>Mensaje de error de una respuesta, o <c>null</c> si fue bien.</summary>
    private static string? ErrorOf(string json)
    {
        var result = Deserialize<ResultDto>(json);
        if (result is null) return "Respuesta inesperada del núcleo.";
        // A parsed reply with Ok false and no message still yields a non-null error.
        return result.Ok ? null : result.Message ?? "Error desconocido.";
    }

    private sealed class StatusDto
    {
        [JsonPropertyName("logged_in")] public bool LoggedIn { get; set; }
        [JsonPropertyName("email")] public string Email { get; set; } = string.Empty;
        [JsonPropertyName("name")] public string Name { get; set; } = string.Empty;
        [JsonPropertyName("server")] public string Server { get; set; } = string.Empty;
        [JsonPropertyName("must_change_password")] public bool MustChangePassword { get; set; }
        [JsonPropertyName("other_server")] public string? OtherServer { get; set; }
    }

    /// <summary>Respuesta del núcleo, incluido el libreto del servidor cuando hubo
    /// cambios que adoptar.</summary>
    private sealed class ResultDto
    {
        [JsonPropertyName("ok")] public bool Ok { get; set; }
        /// <summary>
        /// The wire name is "mensaje", not "message", as set by the core.
        /// </summary>
        [JsonPropertyName("mensaje")] public string? Message { get; set; }
        [JsonPropertyName("changed")] public bool Changed { get; set; }
        [JsonPropertyName("entries")] public AddressBook.BookEntry[]? Entries { get; set; }
    }

    /// <summary>Plan y uso de la cuenta, en la forma en que los da el núcleo.</summary>
    public sealed class PlanInfo
    {
        [JsonPropertyName("plan")] public string Plan { get; set; } = string.Empty;
        [JsonPropertyName("plan_name")] public string PlanName { get; set; } = string.Empty;
        /// <summary>Máximo de equipos; <c>null</c> sin límite.</summary>
        [JsonPropertyName("max_sessions")] public int? MaxSessions { get; set; }
        [JsonPropertyName("sessions")] public int Sessions { get; set; }
        /// <summary>Fin del plan en milisegundos de Unix; <c>null</c> si no expira.</summary>
        [JsonPropertyName("plan_until")] public long? PlanUntil { get; set; }

        /// <summary>Fin del plan como fecha local; nula si no expira.</summary>
        public DateTimeOffset? UntilDate =>
            PlanUntil is { } until
                ? DateTimeOffset.FromUnixTimeMilliseconds(until).ToLocalTime()
                : null;
    }
}
