/*
 * A recents-list entry: its label, its destination, and the moment it was created.
 */
namespace RemoteApp.Core;

public sealed class RecentConnection
{
    public string Label { get; set; } = string.Empty;
    public ConnectionTarget Target { get; set; } = new();
    public DateTimeOffset At { get; set; } = DateTimeOffset.Now;
}
