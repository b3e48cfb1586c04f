/*
 * Follows the link to the service: on connect it asks for a fresh snapshot that arrives through
 * OnServiceState, and on loss it resets the shown state.
 */
namespace RemoteApp.Core;

public sealed partial class HostController
{
    private void OnServiceConnected(bool connected)
    {
        if (connected)
        {
            _ = _service!.RefreshAsync(); // fire-and-forget
        }
        else
        {
            // Servicio caído: estado desconocido. No mostrar vivos estados viejos.
            State = HostState.Stopped;
            Rendezvous = RendezvousState.Disconnected;
            Message = "Reconectando con el servicio…";
            Peers.Clear();
            // IsRegistered is computed from Rendezvous, so it needs its own notification.
            Notify(nameof(IsRegistered));
        }
    }
}
