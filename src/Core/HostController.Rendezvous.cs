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
public sealed partial class HostController
{
    private void OnServiceConnected(bool connected)
    {
        if (connected)
        {
            // A reconnect pulls a fresh snapshot; nothing is restored from the values cleared on
            // disconnect.
            _ = _service!.RefreshAsync(); // fire-and-forget
        }
        else
        {
            // Servicio caído: estado desconocido. No mostrar vivos estados viejos.
            State = HostState.Stopped;
            Rendezvous = RendezvousState.Disconnected;
            Message = "Reconectando con el servicio…";
            Peers.Clear();
            Notify(nameof(IsRegistered));
        }
    }
}
