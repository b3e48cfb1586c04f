/*
 * Reads a named string property from a JSON object, giving null when it is absent or not a string.
 */
using System.Text.Json;

namespace RemoteApp.Core;

public sealed partial class HostController
{
    private static string? ReadString(string name, JsonElement e) =>
        e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
}
