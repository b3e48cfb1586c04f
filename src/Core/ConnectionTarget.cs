using System.Text.Json.Serialization;

namespace RemoteApp.Core;

/// <summary>
/// A connection destination: by device ID (what the user types) or a direct address.
/// </summary>
public sealed record ConnectionTarget
{
    public uint? DeviceId { get; init; }
    public string? Address { get; init; }
    public string? Key { get; init; }

    public static ConnectionTarget ById(uint id) => new() { DeviceId = id };
    public static ConnectionTarget Direct(string address, string? key = null) => new() { Address = address, Key = key };

    [JsonIgnore]
    public string Subtitle => DeviceId.HasValue ? RemoteApp.Core.DeviceId.Format(DeviceId.Value) : Address ?? string.Empty;

    /// <summary>
    /// IDs win when present; two targets both without ID or address are never the same destination.
    /// </summary>
    public bool SameDestination(ConnectionTarget other)
        => (DeviceId.HasValue && DeviceId == other.DeviceId) || (Address is not null && Address == other.Address);
}
