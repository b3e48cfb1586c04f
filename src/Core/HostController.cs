using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text.Json;
using Microsoft.UI.Dispatching;
using RemoteApp.Interop;
using static RemoteApp.Interop.Native;

namespace RemoteApp.Core;

/// <summary>
/// Host-side operations: exposing this machine for remote control.
/// The host serves viewers on its listening port, and alongside that it can
/// register with the rendezvous server under a numeric device ID so viewers
/// behind NAT can reach it without knowing its address.
/// </summary>
public sealed partial class HostController : ObservableBase
{
    /// <summary>Handle to the native control engine.</summary>
    private readonly CoreHandle _core;
    private readonly DispatcherQueue _ui;
    /// <summary>
    /// Kept in a field so the delegate stays alive while native code holds the function pointer
    /// made from it; a collected delegate would leave the engine calling freed code.
    /// </summary>
    private readonly RaHostEventProc _proc;
    private readonly RaHostDelegate _delegate;
    /// <summary>
    /// Also kept alive in a field for the same reason as _proc.
    /// </summary>
    private readonly RaHostEventProc _silentProc;
    private readonly RaHostDelegate _silentDelegate;
    /// <summary>Cliente de servicio, o null si la app vive sola.</summary>
    private readonly ServiceClient? _service;
    private HostState _state = HostState.Stopped;

    /// <summary>
    /// Standard port the host listens on, so a viewer can connect by
    /// <c>IP:port</c> (or just <c>IP</c>).
    /// </summary>
    public const ushort DirectPort = 7777;

    /// <summary>La sesión se lleva por el servicio (modo servicio activo).</summary>
    public bool ViaService => _service != null;

    private ushort _port;
    private string _sessionPassword = string.Empty;
    private RendezvousState _rendezvous = RendezvousState.Idle;
    private string _serverAddress = string.Empty;
    private uint _deviceId;
    private string _message = string.Empty;
    public ObservableCollection<Peer> Peers { get; } = [];

    public HostController(CoreHandle core, DispatcherQueue ui, ServiceClient? service = null)
    {
        _core = core;
        _ui = ui;
        _service = service;
        // The delegate is stored before the function pointer is taken so the pointer and the
        // rooted delegate are the same instance.
        _proc = OnHostEvent;
        _delegate = new RaHostDelegate
        {
            Ctx = nint.Zero,
            OnEvent = Marshal.GetFunctionPointerForDelegate(_proc),
        };

        // Delegado silencioso para el registro cuando el motor vive en el servicio.
        _silentProc = static (_, _) => { };
        _silentDelegate = new RaHostDelegate
        {
            Ctx = nint.Zero,
            OnEvent = Marshal.GetFunctionPointerForDelegate(_silentProc),
        };

        // In service mode the local engine is not asked for passwords or server: all state arrives
        // through OnServiceState, so the fields keep their defaults until the first refresh.
        if (service != null)
        {
            // El motor vive en el servicio: mismos datos, vía el bridge.
            _serverAddress = CoreHandle.DefaultRendezvousServer ?? string.Empty;
            service.StateChanged += OnServiceState;
            service.EventReceived += OnServiceEvent;
            service.ConnectedChanged += OnServiceConnected;
            return;
        }
        _sessionPassword = TakeString(ra_host_session_password(core.Raw));
        _serverAddress = TakeString(ra_rendezvous_server(core.Raw));
        // An empty answer from the engine falls back to the built-in default so the UI never shows
        // a blank server when one is in effect.
        if (string.IsNullOrEmpty(_serverAddress))
        {
            _serverAddress = CoreHandle.DefaultRendezvousServer ?? string.Empty;
        }
    }

    public HostState State
    {
        get => _state;
        private set => Set(ref _state, value);
    }

    /// <summary>Port actually bound.</summary>
    public ushort Port
    {
        get => _port;
        private set => Set(ref _port, value);
    }

    public RendezvousState Rendezvous
    {
        get => _rendezvous;
        private set => Set(ref _rendezvous, value);
    }

    /// <summary>Numeric device ID assigned by the rendezvous server.</summary>
    public uint DeviceId
    {
        get => _deviceId;
        private set => Set(ref _deviceId, value);
    }

    /// <summary>True while registered with the rendezvous server.</summary>
    public bool IsRegistered => Rendezvous == RendezvousState.Registered;

    /// <summary>The device ID as shown to the user, or empty while there
    /// is none.</summary>
    public string FormattedId => DeviceId != 0 ? RemoteApp.Core.DeviceId.Format(DeviceId) : string.Empty;

    /// <summary>The session password shown to the remote user.</summary>
    public string SessionPassword
    {
        get => _sessionPassword;
        private set => Set(ref _sessionPassword, value);
    }

    /// <summary>Rendezvous server address (<c>host[:port]</c>); use
    /// <see cref="SetServer"/> to change it and reconnect.</summary>
    public string ServerAddress
    {
        get => _serverAddress;
        set => Set(ref _serverAddress, value);
    }

    public string Message
    {
        get => _message;
        private set => Set(ref _message, value);
    }

    /// <summary>Estado recibido del servicio (modo servicio).</summary>
    private string _serviceHostPublicKey = string.Empty;
    private string _serviceHostFingerprint = string.Empty;
    private string _serviceExtras = "[]";
    private bool _serviceUnattended;
    private bool _serviceAllowPasswordless = true;

    /// <summary>True si hay PIN propio guardado (acceso permanente).</summary>
    public bool HasUnattendedPassword =>
        _service == null ? ra_host_has_unattended_password(_core.Raw) : _serviceUnattended;

    /// <summary>
    /// The rendezvous profile: name, server and whether it is locked; null
    /// when no server is reported or the status cannot be read.
    /// </summary>
    public (string Name, string Server, bool Locked)? Profile
    {
        get
        {
            try
            {
                // Any malformed status JSON ends in the catch and yields null rather than throwing
                // to the binding; a missing "name" becomes empty and a missing "locked" counts as
                // false.
                using var doc = JsonDocument.Parse(TakeString(ra_profile_status(_core.Raw)));
                var root = doc.RootElement;
                if (!root.TryGetProperty("server", out var srv))
                {
                    return null;
                }
                return (
                    root.TryGetProperty("name", out var name)
                        ? name.GetString() ?? string.Empty
                        : string.Empty,
                    srv.GetString() ?? string.Empty,
                    root.TryGetProperty("locked", out var locked) && locked.GetBoolean());
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Whether connecting without a password is allowed.
    /// </summary>
    public bool AllowPasswordless
    {
        get => _service == null
            ? ra_host_allow_passwordless(_core.Raw)
            : _serviceAllowPasswordless;
        set
        {
            if (_service != null)
            {
                // The cached value is updated before the IPC call so the UI reflects the change at
                // once; the refresh that follows overwrites it with the service's real value.
                _serviceAllowPasswordless = value;
                _ = SetAllowPasswordlessViaServiceAsync(value); // fire-and-forget, IPC awaited below
                Notify(nameof(AllowPasswordless));
                return;
            }
            ra_host_set_allow_passwordless(_core.Raw, value);
            Notify(nameof(AllowPasswordless));
        }
    }

    private async Task SetAllowPasswordlessViaServiceAsync(bool allow)
    {
        await _service!.SetAllowPasswordlessAsync(allow).ConfigureAwait(true);
        await _service.RefreshAsync().ConfigureAwait(true);
    }

    /// <summary>Raised when a pairing request needs consent; it is answered
    /// with <see cref="ResolveApproval"/>.</summary>
    public event Action<ApprovalRequestInfo>? ApprovalRequested;

    /// <summary>Pending approval request.</summary>
    public sealed record ApprovalRequestInfo(ulong RequestId, string Fingerprint, string Caller);

    public void ResolveApproval(ulong requestId, bool granted)
    {
        if (_service != null)
        {
            _ = _service.ResolveApprovalAsync(requestId, granted); // fire-and-forget
            return;
        }
        // The request id is narrowed to 32 bits for the native call; ids above uint.MaxValue would
        // be truncated.
        ra_host_resolve_approval(_core.Raw, (uint)requestId, granted);
    }

    /// <summary>Pide al relé el estado de presencia de las ids; el
    /// resultado se consulta con <see cref="IsOnline"/>.</summary>
    public unsafe void RequestPresence(uint[] ids)
    {
        // An empty array is skipped because fixed over an empty array yields a null pointer.
        if (ids.Length == 0)
        {
            return;
        }
        // The array is pinned only for the duration of the call, so the engine must copy the ids
        // rather than keep the pointer.
        fixed (uint* p = ids)
        {
            ra_rendezvous_query_presence(_core.Raw, p, (nuint)ids.Length);
        }
    }

    /// <summary>Estado de presencia de la id según el motor.</summary>
    public int IsOnline(uint id) => ra_rendezvous_is_online(_core.Raw, id);

    /// <summary>
    /// Permiso de acceso por IP directa (puerto 7777).
    /// </summary>
    public bool DirectEnabled => _service == null
        ? ra_host_direct_enabled(_core.Raw)
        : State == HostState.Listening;

    public void SetDirectEnabled(bool on)
    {
        // In service mode only listening is toggled; the direct-access flag itself is not written
        // to the local engine.
        if (_service == null)
        {
            ra_host_set_direct_enabled(_core.Raw, on);
        }
        if (on)
        {
            Start(DirectPort);
        }
        else
        {
            Stop();
        }
    }

    /// <summary>Starts listening for direct-IP viewers on
    /// <paramref name="port"/> (default <see cref="DirectPort"/>). Independent of
    /// rendezvous registration.</summary>
    public void Start(ushort port = DirectPort)
    {
        if (_service != null)
        {
            _ = StartListeningViaServiceAsync(port); // fire-and-forget, IPC awaited below
            return;
        }
        // A return of zero means binding failed; otherwise it is the port actually bound, which
        // can differ from the one requested.
        var bound = ra_host_start(_core.Raw, port, _delegate);
        if (bound == 0)
        {
            State = HostState.Failed;
            Message = LastError();
            return;
        }
        Port = bound;
        State = HostState.Listening;
    }

    public void Stop()
    {
        if (_service != null)
        {
            _ = StopListeningViaServiceAsync();
            return;
        }
        ra_host_stop(_core.Raw);
        State = HostState.Stopped;
        // Peers are cleared because stopping drops every viewer and no PeerDisconnected events are
        // handled for them here.
        Peers.Clear();
    }

    private async Task StartListeningViaServiceAsync(ushort port)
    {
        await _service!.StartListeningAsync(port).ConfigureAwait(true);
        await _service.RefreshAsync().ConfigureAwait(true);
    }

    private async Task StopListeningViaServiceAsync()
    {
        await _service!.StopListeningAsync().ConfigureAwait(true);
        await _service.RefreshAsync().ConfigureAwait(true);
    }

    public string HostPublicKey =>
        _service == null ? _core.PublicKey : _serviceHostPublicKey;

    public string HostFingerprint =>
        _service == null ? _core.Fingerprint : _serviceHostFingerprint;

    public void RotateSessionPassword()
    {
        if (_service != null)
        {   // motor remoto: rotado vía servicio (fire-and-forget sobre la task)
            _ = RotateViaServiceAsync();
            return;
        }
        SessionPassword = TakeString(ra_host_rotate_session_password(_core.Raw));
    }

    private async Task RotateViaServiceAsync()
    {
        await _service!.RotateSessionPasswordAsync().ConfigureAwait(true);
        await _service.RefreshAsync().ConfigureAwait(true);
    }

    /// <summary>
    /// Establece o borra (<c>null</c>) la contraseña propia del equipo: acceso
    /// permanente sin necesidad de acordar una contraseña de sesión.
    /// </summary>
    public bool SetUnattendedPassword(string? password)
    {
        if (_service != null)
        {   // motor remoto: PIN vía servicio (fire-and-forget); el estado
            // (HasUnattendedPassword) vuelve por el evento de refresco.
            _ = SetUnattendedViaServiceAsync(password);
            return true;
        }
        // An empty string is passed as null so that clearing the field deletes the stored password
        // instead of setting an empty one.
        var ok = ra_host_set_unattended_password(
            _core.Raw, string.IsNullOrEmpty(password) ? null : password);
        Notify(nameof(HasUnattendedPassword));
        return ok;
    }

    private async Task SetUnattendedViaServiceAsync(string? password)
    {
        await _service!.SetUnattendedPasswordAsync(
            string.IsNullOrEmpty(password) ? null : password).ConfigureAwait(true);
        await _service.RefreshAsync().ConfigureAwait(true);
    }

    // ---------------------------------------------------------------
    // Settings password (local RemoteApp preferences, independent of the
    // remote viewer)
    // ---------------------------------------------------------------

    public bool VerifySettingsPassword(string password) =>
        ra_settings_verify_password(_core.Raw, password ?? string.Empty);

    /// <summary>Sets or deletes the settings password (allowed at any
    /// time, no proof required).</summary>
    public bool SetSettingsPassword(string? password)
    {
        var ok = ra_settings_set_password(_core.Raw, string.IsNullOrEmpty(password) ? null : password);
        Notify(nameof(SettingsPasswordIsDefault));
        return ok;
    }

    public bool SettingsPasswordIsDefault => ra_settings_password_is_default(_core.Raw);

    /// <summary>
    /// Changes the rendezvous server and reconnects immediately. Empty =
    /// use the default server.
    /// </summary>
    public void SetServer(string address)
    {
        var clean = address?.Trim();
        if (_service != null)
        {
            _ = SetServerViaServiceAsync(clean);
            // The displayed address is set optimistically; OnServiceState later replaces it with
            // whatever the service reports.
            ServerAddress = string.IsNullOrEmpty(clean) ? CoreHandle.DefaultRendezvousServer ?? string.Empty : clean;
            return;
        }
        ra_rendezvous_set_server(_core.Raw, string.IsNullOrEmpty(clean) ? null : clean);
        // El motor deja en vigor el efectivo (incluido default embebido): mostrar ESO.
        ServerAddress = string.IsNullOrEmpty(clean) ? CoreHandle.DefaultRendezvousServer ?? string.Empty : clean;
        // State is reset to Idle first because StartRendezvous returns early while Registered,
        // Starting or Disconnected, and would otherwise not reconnect. The old server's ID goes
        // with it; the new server's comes with its registration.
        Rendezvous = RendezvousState.Idle;
        DeviceId = 0;
        Notify(nameof(FormattedId));
        Notify(nameof(IsRegistered));
        StartRendezvous();
    }

    /// <summary>Servidores extra configurados, leídos del JSON
    /// {servidor, estado, id?, error?}.</summary>
    public IReadOnlyList<ExtraServer> ExtraServers
    {
        get
        {
            var json = _service == null
                ? TakeString(ra_rendezvous_extra_servers(_core.Raw))
                : _serviceExtras;
            return ParseExtras(json);
        }
    }

    private static List<ExtraServer> ParseExtras(string json)
    {
        var list = new List<ExtraServer>();
        try
        {
            using var doc = JsonDocument.Parse(json);
            foreach (var e in doc.RootElement.EnumerateArray())
            {
                // A non-numeric or absent "id" becomes null rather than throwing; GetUInt32 still
                // throws for negative or oversized numbers.
                uint? id = e.TryGetProperty("id", out var idEl) && idEl.ValueKind == JsonValueKind.Number
                    ? idEl.GetUInt32()
                    : null;
                list.Add(new ExtraServer(
                    ReadString("servidor", e) ?? string.Empty,
                    ReadString("estado", e) ?? string.Empty,
                    id,
                    ReadString("error", e)));
            }
        }
        catch (JsonException) { }
        return list;
    }

    /// <summary>
    /// Reemplaza los servidores extra y reconecta.
    /// Devuelve null si OK, o el error del motor si falló.
    /// </summary>
    public string? SetExtraServers(string text)
    {
        // The extras are validated and applied by the local engine even in service mode, so a
        // rejected text is never forwarded to the service.
        if (!ra_rendezvous_set_extra_servers(_core.Raw, text))
        {
            return LastError();
        }
        if (_service != null)
        {   // motor remoto: los extras cruzan vía servicio (fire-and-forget)
            _ = SetExtrasViaServiceAsync(text);
        }
        Notify(nameof(ExtraServers));
        return null;
    }

    private async Task SetExtrasViaServiceAsync(string text)
    {
        await _service!.SetExtraServersAsync(text).ConfigureAwait(true);
        await _service.RefreshAsync().ConfigureAwait(true);
    }

    private async Task SetServerViaServiceAsync(string? addr)
    {
        await _service!.SetRendezvousServerAsync(addr ?? string.Empty).ConfigureAwait(true);
        await _service.RetryRendezvousAsync().ConfigureAwait(true);
        await _service.RefreshAsync().ConfigureAwait(true);
    }

    public void RetryRendezvousNow()
    {
        if (_service != null)
        {
            _ = _service.RetryRendezvousAsync(); // fire-and-forget
            return;
        }
        ra_rendezvous_retry_now(_core.Raw);
    }

    public void StartRendezvous()
    {
        if (_service != null)
        {   // el manager remoto está vivo: arranque silencioso propio del bridge.
            // The silent delegate discards events, since in service mode state comes through the
            // service bridge and the local handler would duplicate it.
            ra_rendezvous_start(_core.Raw, _silentDelegate);
            return;
        }
        // Starting again while already active or reconnecting would register twice; Idle and
        // Failed are the only states that proceed.
        if (Rendezvous is RendezvousState.Registered or RendezvousState.Starting
            or RendezvousState.Disconnected)
        {
            return;
        }

        if (string.IsNullOrEmpty(ServerAddress))
        {
            Rendezvous = RendezvousState.Idle;
            return;
        }

        Rendezvous = RendezvousState.Starting;
        Message = string.Empty;
        if (ra_rendezvous_start(_core.Raw, _delegate))
        {
            // An id may already be known when start returns; zero means none yet and the
            // RendezvousRegistered event supplies it later.
            var id = ra_rendezvous_device_id(_core.Raw);
            if (id != 0)
            {
                DeviceId = id;
                Notify(nameof(FormattedId));
            }
        }
        else
        {
            Rendezvous = RendezvousState.Failed;
            Message = LastError();
        }
    }

    private void OnHostEvent(nint ctx, RaHostEvent evt)
    {
        // The text is read on the native callback thread before queuing, because the borrowed
        // pointer is only valid during the callback.
        var text = BorrowString(evt.Text);
        var kind = evt.Kind;
        var code = evt.Code;
        // All property changes are marshalled to the UI thread, where ObservableCollection and
        // bindings require them.
        _ui.TryEnqueue(() =>
        {
            switch (kind)
            {
                case RaHostEventKind.Listening:
                    Port = (ushort)code;
                    State = HostState.Listening;
                    return;

                case RaHostEventKind.PeerAuthenticated:
                    Peers.Add(new Peer(text, DateTimeOffset.Now));
                    return;

                case RaHostEventKind.PeerDisconnected:
                    // Only the most recent entry with this fingerprint is removed, so a viewer
                    // connected twice keeps one entry until its second disconnect.
                    for (var i = Peers.Count - 1; i >= 0; i--)
                    {
                        if (Peers[i].Fingerprint == text)
                        {
                            Peers.RemoveAt(i);
                            break;
                        }
                    }
                    return;

                case RaHostEventKind.Error:
                    Message = text;
                    return;

                case RaHostEventKind.RendezvousConnecting:
                    // No pisar a Registered si ya estábamos dentro.
                    if (Rendezvous != RendezvousState.Registered)
                    {
                        Rendezvous = RendezvousState.Starting;
                    }
                    return;

                case RaHostEventKind.ApprovalRequested:
                {
                    // Pairing request: surface consent to the operator, who
                    // resolves it from the UI via ResolveApproval.
                    var split = (text ?? string.Empty).Split('\n', 2);
                    ApprovalRequested?.Invoke(new ApprovalRequestInfo(
                        code,
                        split[0],
                        split.Length > 1 ? split[1].Trim() : string.Empty));
                    return;
                }

                case RaHostEventKind.RendezvousRegistered:
                    // Here the event code carries the device ID; for Listening it carries the
                    // port.
                    DeviceId = code;
                    Rendezvous = RendezvousState.Registered;
                    Message = string.Empty;
                    Notify(nameof(FormattedId));
                    Notify(nameof(IsRegistered));
                    return;

                case RaHostEventKind.RendezvousDisconnected:
                    Rendezvous = RendezvousState.Disconnected;
                    Message = text;
                    Notify(nameof(IsRegistered));
                    return;

                default:
                    return;
            }
        });
    }

    /// <summary>Estado de un servidor de rendezvous adicional.</summary>
    public sealed record ExtraServer(string Server, string State, uint? Id, string? Error);
}
