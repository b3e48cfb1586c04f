/*
 * A saved address-book entry, identified by Id in Save and Remove. Adopting a synced book keeps
 * the existing object, so Password, which is never uploaded, survives.
 */
namespace RemoteApp.Core;

public sealed class SavedConnection
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string Alias { get; set; } = string.Empty;
    public ConnectionTarget Target { get; set; } = new();

    public string? Password { get; set; }
    public DateTimeOffset? LastConnected { get; set; }
    public string? Group { get; set; }

    /// <summary>IP del equipo remoto vista en la última conexión.</summary>
    public string? LastIp { get; set; }
    public DateTimeOffset? LastIpSeen { get; set; }
}
