/*
 * Keeps the controller's observable properties in step with a host engine that runs in a separate
 * service. The constructor subscribes these handlers only when a ServiceClient is given.
 * OnServiceState applies a full snapshot, and OnServiceEvent applies single events the same way
 * OnHostEvent does for the in-process engine. Computed properties such as FormattedId,
 * IsRegistered, HostPublicKey and ExtraServers have no setter, so each change to their sources is
 * followed by an explicit Notify.
 */
using System.Text.Json;

namespace RemoteApp.Core;

public sealed partial class HostController
{
    public enum HostState { Stopped, Listening, Failed }

    public enum RendezvousState
    {
        Idle,
        Starting,
        Registered,
        Disconnected,
        Failed,
    }

    /// <summary>Una conexión de viewer autenticada (por fingerprint).</summary>
    public sealed record Peer(string Fingerprint, DateTimeOffset Since)
    {
        /// <summary>El texto de la fila en la lista "Conectados", que enlaza el propio peer.</summary>
        public override string ToString() => $"{Fingerprint} · desde las {Since:HH:mm}";
    }

    private void OnServiceState(ServiceState s)
    {
        // A zero ID means the snapshot carries none, so the ID shown before stays in place instead
        // of being blanked.
        if (s.DeviceId != 0)
        {
            DeviceId = s.DeviceId;
            Notify(nameof(FormattedId));
        }
        SessionPassword = s.SessionPassword;
        _serviceUnattended = s.HasUnattendedPassword;
        Notify(nameof(HasUnattendedPassword));
        _serviceAllowPasswordless = s.AllowPasswordless;
        Notify(nameof(AllowPasswordless));
        // An empty server keeps the address set earlier, which is the default one from the
        // constructor.
        if (!string.IsNullOrEmpty(s.RendezvousServer))
        {
            ServerAddress = s.RendezvousServer;
        }
        State = s.Listening ? HostState.Listening : HostState.Stopped;
        Port = s.ListenPort;
        _serviceHostPublicKey = s.HostPublicKey;
        _serviceHostFingerprint = s.HostFingerprint;
        Notify(nameof(HostPublicKey));
        Notify(nameof(HostFingerprint));
        // There is no mapping to Failed: any other status, including null, shows as Idle.
        Rendezvous = s.RendezvousStatus switch
        {
            "registered" => RendezvousState.Registered,
            "connecting" => RendezvousState.Starting,
            "disconnected" => RendezvousState.Disconnected,
            _ => RendezvousState.Idle,
        };
        Message = s.RendezvousDetail ?? string.Empty;
        Notify(nameof(IsRegistered));
        // The raw JSON text is kept and parsed by ParseExtras on each read; a missing or non-array
        // value becomes an empty list.
        _serviceExtras = s.ExtraServers.ValueKind == JsonValueKind.Array
            ? s.ExtraServers.GetRawText()
            : "[]";
        Notify(nameof(ExtraServers));
    }

    /// <summary>Traduce eventos del servicio a las mismas notificaciones
    /// que el handler nativo.</summary>
    private void OnServiceEvent(ServiceEvent ev)
    {
        switch (ev.Kind)
        {
            case "RendezvousRegistered":
                DeviceId = ev.UInt("device_id");
                Rendezvous = RendezvousState.Registered;
                Message = string.Empty;
                Notify(nameof(FormattedId));
                Notify(nameof(IsRegistered));
                break;
            case "RendezvousConnecting":
                // A connecting event while already registered is ignored, so a reconnect attempt
                // does not hide the registered state.
                if (Rendezvous != RendezvousState.Registered)
                {
                    Rendezvous = RendezvousState.Starting;
                }
                break;
            case "RendezvousDisconnected":
                Rendezvous = RendezvousState.Disconnected;
                Message = ev.String("error") ?? string.Empty;
                Notify(nameof(IsRegistered));
                break;
            case "PeerAuthenticated":
                Peers.Add(new Peer(ev.String("fingerprint") ?? string.Empty, DateTimeOffset.Now));
                break;
            case "PeerDisconnected":
            {
                var fp = ev.String("fingerprint");
                // Only one entry is removed, scanning from the newest, so a fingerprint added
                // twice needs two disconnects; a null fingerprint matches none, since peers are
                // stored with empty strings instead.
                for (var i = Peers.Count - 1; i >= 0; i--)
                {
                    if (Peers[i].Fingerprint == fp)
                    {
                        Peers.RemoveAt(i);
                        break;
                    }
                }
                break;
            }
            case "ApprovalRequested":
                // The listener answers through ResolveApproval, which in service mode forwards the
                // request ID to the service.
                ApprovalRequested?.Invoke(new ApprovalRequestInfo(
                    ev.ULong("request_id"),
                    ev.String("fingerprint") ?? string.Empty,
                    ev.String("caller") ?? string.Empty));
                break;
        }
    }
}
