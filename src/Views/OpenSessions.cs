/*
 * Keeps a process-wide list of open viewer sessions, each with its owner, destination and
 * callbacks that bring its window forward or show a notice. Register and Unregister change the
 * list and then push a fresh list of ids and labels to the taskbar jump list, so the jump list
 * follows each change. Activate finds an entry by its id, and TryActivateExisting reuses a session
 * to the same destination that is not closed.
 */
using RemoteApp.Core;

namespace RemoteApp.Views;

/// <summary>Viewer sessions open in this process, listed in the taskbar jump list and reachable by id.</summary>
internal static class OpenSessions
{
    private sealed record Entry(
        ConnectionTarget Target, object Owner, ViewerSession Session,
        Action Bring, Action Notice)
    {
        /// <summary>
        /// A fresh id for each entry, so a jump list item names the entry and not its position.
        /// </summary>
        public string Id { get; } = Guid.NewGuid().ToString("N");
    }

    private static readonly List<Entry> s_open = new();

    public static void Register(ConnectionTarget target, object owner,
        ViewerSession session, Action bring, Action notice)
    {
        s_open.Add(new Entry(target, owner, session, bring, notice));
        Changed();
    }

    public static void Unregister(object owner)
    {
        // Matches the owner by reference and removes all of its entries; the jump list is rebuilt
        // even when nothing matched.
        s_open.RemoveAll(e => e.Owner == owner);
        Changed();
    }

    /// <summary>(id, label) for the shell jump list.</summary>
    public static IReadOnlyList<(string Id, string Label)> List()
    {
        var result = new List<(string, string)>();
        foreach (var entry in s_open)
        {
            // Live sessions get no suffix, and any phase other than Live or Closed is labelled as
            // connecting.
            var state = entry.Session.State switch
            {
                ViewerSession.Phase.Live => string.Empty,
                ViewerSession.Phase.Closed => " — desconectada",
                _ => " — conectando…",
            };

            var title = entry.Session.FilesOnly ? $"Archivos de {entry.Session.Title}" : entry.Session.Title;
            result.Add((entry.Id, title + state));
        }

        return result;
    }

    public static bool Activate(string id)
    {
        foreach (var entry in s_open)
        {
            if (entry.Id == id)
            {
                entry.Bring();
                return true;
            }
        }

        return false;
    }

    private static void Changed() => TaskbarJumpList.Update(List());

    /// <summary>If a session to the same destination is still open, brings it forward and shows its notice.</summary>
    public static bool TryActivateExisting(ConnectionTarget target)
    {
        foreach (var entry in s_open)
        {
            // Closed sessions are skipped; only the first match is brought forward.
            if (entry.Target.SameDestination(target) && entry.Session.State != ViewerSession.Phase.Closed)
            {
                entry.Bring();
                entry.Notice();
                return true;
            }
        }

        return false;
    }
}
