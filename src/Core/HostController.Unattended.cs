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
    /// <summary>
    /// Returns null both when the property is absent and when it is not a string, such as a JSON
    /// null or a number.
    /// </summary>
    private static string? ReadString(string name, JsonElement e) =>
        e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
}
