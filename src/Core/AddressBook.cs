using System.Text.Json;
using System.Text.Json.Serialization;

namespace RemoteApp.Core;

/// <summary>
/// Saved addresses, recent connections and groups in one local JSON file
/// (<c>~/.remoteapp/addressbook.json</c>).
/// </summary>
public sealed class AddressBook
{
    /// <summary>
    /// RecordRecent trims the list to this many entries, newest first.
    /// </summary>
    private const int RecentsLimit = 10;

    private static readonly JsonSerializerOptions Options = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    public List<SavedConnection> Saved { get; set; } = [];
    public List<RecentConnection> Recents { get; set; } = [];
    public List<string> Groups { get; set; } = [];
    public string Vista { get; set; } = "lista";

    /// <summary>Recuerda la vista elegida sin avisar de que el libreto ha cambiado:
    /// no es un dato que deba provocar una sincronización.</summary>
    public void SetVista(string vista)
    {
        Vista = vista;
        // The flag suppresses Changed inside Persist so a view switch never triggers an upload.
        _suppressChanged = true;
        try { Persist(); } finally { _suppressChanged = false; }
    }

    /// <summary>
    /// Loaded once on first use; every caller shares this instance and its file.
    /// </summary>
    public static AddressBook Shared { get; } = Load();

    private static string Path
    {
        get
        {
            var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return System.IO.Path.Combine(home, ".remoteapp", "addressbook.json");
        }
    }

    private static AddressBook Load()
    {
        try
        {
            if (File.Exists(Path))
            {
                var text = File.ReadAllText(Path);
                // A file holding JSON null yields an empty book rather than null.
                return JsonSerializer.Deserialize<AddressBook>(text, Options) ?? new AddressBook();
            }
        }
        catch (Exception)
        {
            // Corrupt files are dropped rather than crashing the app.
        }
        return new AddressBook();
    }

    /// <summary>Se activa al cambiar el libreto guardado, para retrasar una subida.</summary>
    public event Action? Changed;

    /// <summary>Se activa al adoptar el libreto del servidor o al vaciarlo al cerrar la
    /// sesión: la pantalla ha de actualizarse.</summary>
    public event Action? Adopted;

    /// <summary>
    /// Cada entrada del libreto, en la forma en que la sincroniza el servidor:
    /// destino (`id:NNNNNNNNN` o `ip:host`), alias y grupo. Sólo se intercambian las
    /// entradas con un ID de equipo o una dirección.
    /// </summary>
    public List<BookEntry> BookEntries() =>
        Saved.Where(s => s.Target.DeviceId is not null || s.Target.Address is not null)
             .Select(s =>
             {
                 // D9 zero-pads, so ID 42 is sent as "id:000000042"; Parse on the way back accepts
                 // the leading zeros.
                 if (s.Target.DeviceId is { } id)
                     return new BookEntry { Destino = $"id:{id:D9}", Alias = s.Alias, Grupo = s.Group };
                 return new BookEntry
                 {
                     Destino = $"ip:{s.Target.Address}",
                     Alias = s.Alias,
                     Grupo = s.Group,
                     ClavePublica = s.Target.Key,
                 };
             })
             .ToList();

    /// <summary>
    /// Adopta el libreto recibido del servidor: sustituye los guardados con los que
    /// trae (conservando la contraseña de los que ya estaban) y avisa de que la
    /// pantalla ha de releerse. Los recientes no se tocan.
    /// </summary>
    public void AdoptSynced(IEnumerable<BookEntry> entries)
    {
        var adopted = new List<SavedConnection>();
        foreach (var e in entries)
        {
            ConnectionTarget? target = null;
            if (e.Destino.StartsWith("id:", StringComparison.Ordinal) &&
                uint.TryParse(e.Destino.AsSpan(3), out var id))
                target = ConnectionTarget.ById(id);
            else if (e.Destino.StartsWith("ip:", StringComparison.Ordinal))
                target = ConnectionTarget.Direct(e.Destino[3..], e.ClavePublica);

            // Entries with an unknown prefix or an unparseable ID are dropped silently.
            if (target is null)
                continue;

            // Matching on destination, not Id, keeps the existing Guid, password and
            // last-connection data for known devices.
            var previous = Saved.FirstOrDefault(s => s.Target.SameDestination(target));
            if (previous is not null)
            {
                previous.Alias = e.Alias;
                previous.Group = e.Grupo;
                previous.Target = target;
                adopted.Add(previous);
            }
            else
            {
                adopted.Add(new SavedConnection { Alias = e.Alias, Target = target, Group = e.Grupo });
            }
        }

        // Local entries absent from the server's list are discarded here.
        Saved = adopted;
        _suppressChanged = true;
        try { Persist(); } finally { _suppressChanged = false; }
        // Adopted rather than Changed, so the redraw does not schedule another upload of what was
        // just received.
        Adopted?.Invoke();
    }

    /// <summary>
    /// Una entrada tal como viaja al servidor y vuelve de él. Los nombres de las
    /// propiedades los fija el servidor, no este modelo.
    /// </summary>
    public sealed class BookEntry
    {
        [JsonPropertyName("destino")] public string Destino { get; set; } = string.Empty;
        [JsonPropertyName("alias")] public string Alias { get; set; } = string.Empty;
        [JsonPropertyName("grupo")] public string? Grupo { get; set; }
        [JsonPropertyName("clave_publica")] public string? ClavePublica { get; set; }
    }

    /// <summary>
    /// Vacía el libreto guardado al cerrar la sesión: el sincronizado se queda en el
    /// servidor y el local vuelve a ser el neutro de antes de vincularse. Con el
    /// libreto aún de la cuenta, un inicio de sesión posterior con otra cuenta se lo
    /// llevaría consigo empujándolo al servidor, y en un equipo compartido eso mezcla
    /// unas cuentas con otras.
    ///
    /// Los recientes no se tocan: `BookEntries` sólo sube lo guardado.
    /// </summary>
    public void ClearSavedAfterLogout()
    {
        Saved = [];
        // Created empty groups belong to the account too and are cleared along with the saved
        // entries.
        Groups.Clear();
        _suppressChanged = true;
        try { Persist(); } finally { _suppressChanged = false; }
        Adopted?.Invoke();
    }

    private bool _suppressChanged;

    private void Persist()
    {
        try
        {
            var dir = System.IO.Path.GetDirectoryName(Path)!;
            Directory.CreateDirectory(dir);
            // Serializes the whole instance, including Recents and Vista, which are not synced.
            var json = JsonSerializer.Serialize(this, Options);
            // Write a temp file and rename so a crash never leaves a half-file.
            var tmp = Path + ".tmp";
            File.WriteAllText(tmp, json);
            // The overwrite move replaces the file in one step, so readers see the old or the new
            // book.
            File.Move(tmp, Path, overwrite: true);
        }
        catch (Exception)
        {
            // A book that fails to persist simply won't outlive the session.
        }
        // Changed fires even when the write failed, so the in-memory edit is still uploaded.
        if (!_suppressChanged) Changed?.Invoke();
    }

    public void Save(SavedConnection connection)
    {
        var index = Saved.FindIndex(s => s.Id == connection.Id);
        // Replacement is by Id; two entries with different Ids may still point to the same
        // destination.
        if (index >= 0) Saved[index] = connection;
        else Saved.Add(connection);
        Persist();
    }

    public void Remove(SavedConnection connection)
    {
        Saved.RemoveAll(s => s.Id == connection.Id);
        Persist();
    }

    public bool IsSaved(ConnectionTarget target) => Saved.Any(s => s.Target.SameDestination(target));

    /// <summary>
    /// Saved connection for this device ID, other than <paramref name="excluding"/>.
    /// Used to tell whether a rename would mix two destinations up.
    /// </summary>
    public SavedConnection? FindByDeviceId(uint deviceId, Guid? excluding = null) =>
        Saved.FirstOrDefault(s => s.Target.DeviceId == deviceId &&
                                  (excluding is null || s.Id != excluding.Value));

    /// <summary>
    /// All group names: created ones plus those already used by a connection,
    /// deduplicated ignoring case.
    /// </summary>
    public IReadOnlyList<string> GroupNames()
    {
        var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var connection in Saved)
            if (!string.IsNullOrEmpty(connection.Group)) names.Add(connection.Group);
        foreach (var group in Groups) names.Add(group);
        return names.OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    /// <summary>Moves a saved connection to a group (null = no group).</summary>
    public void SetGroup(SavedConnection connection, string? group)
    {
        var stored = Saved.FirstOrDefault(c => c.Id == connection.Id);
        if (stored is null) return;
        // Blank or whitespace names become null so an empty group never appears in GroupNames.
        stored.Group = string.IsNullOrWhiteSpace(group) ? null : group.Trim();
        Persist();
    }

    /// <summary>Creates an empty group so it shows up before any connection uses it.</summary>
    public void CreateGroup(string name)
    {
        var clean = name.Trim();
        // Compared against GroupNames, so a name already used only by a connection is not added
        // twice.
        if (clean.Length == 0 || GroupNames().Any(g => string.Equals(g, clean, StringComparison.OrdinalIgnoreCase)))
            return;
        Groups.Add(clean);
        Persist();
    }

    /// <summary>
    /// Deletes a group; its connections go back to being ungrouped (but keep
    /// existing in the list).
    /// </summary>
    public void DeleteGroup(string name)
    {
        Groups.RemoveAll(g => string.Equals(g, name, StringComparison.OrdinalIgnoreCase));
        foreach (var connection in Saved)
            if (string.Equals(connection.Group, name, StringComparison.OrdinalIgnoreCase))
                connection.Group = null;
        Persist();
    }

    public void RecordRecent(ConnectionTarget target, string label)
    {
        // Removing first moves a repeated destination to the top instead of duplicating it.
        Recents.RemoveAll(r => r.Target.SameDestination(target));
        Recents.Insert(0, new RecentConnection { Label = label, Target = target });
        if (Recents.Count > RecentsLimit)
            Recents.RemoveRange(RecentsLimit, Recents.Count - RecentsLimit);

        // If it's saved too, also record when it was last connected.
        var saved = Saved.FirstOrDefault(s => s.Target.SameDestination(target));
        if (saved is not null) saved.LastConnected = DateTimeOffset.Now;

        Persist();
    }

    /// <summary>
    /// Anota la IP observada del equipo remoto. Sólo en la entrada guardada, sin tocar
    /// los recientes.
    /// </summary>
    public void RecordPeerIp(ConnectionTarget target, string ip)
    {
        var saved = Saved.FirstOrDefault(s => s.Target.SameDestination(target));
        if (saved is null)
            return;
        // Targets not in Saved are ignored; recents never store an IP.
        saved.LastIp = ip;
        saved.LastIpSeen = DateTimeOffset.Now;
        Persist();
    }

    public void ClearRecents()
    {
        Recents.Clear();
        Persist();
    }
}
