/*
 * Lists folders for file panes and keeps their item lists current. RemoteFileBrowser sends list
 * and change requests through ViewerSession under numbered ids. HandleListing and HandleDone match
 * the replies by that id. A listing reply is parsed from snake_case JSON into PaneItems and merged
 * into Items by PaneItems.Replace, and a successful change reloads the current folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RemoteApp.Core;

internal static class PaneItems
{
	// Reemplaza los elementos de un panel reusando los items que siguen en el listado,
	// para que al refrescar un panel la ListView conserve su scroll y la selección de
	// los archivos que siguen en esa carpeta. Solo cuando es la misma carpeta: al
	// cambiar de carpeta el listado se repone entero.
	public static void Replace(
		ObservableCollection<PaneItem> items, IReadOnlyList<PaneItem> nuevos, bool mismaCarpeta)
	{
		if (!mismaCarpeta)
		{
			items.Clear();
			foreach (var n in nuevos) items.Add(n);
			return;
		}
		// Ids in nuevos must be unique, since ToDictionary throws on a duplicate key.
		var nuevosPorId = nuevos.ToDictionary(n => n.Id);
		// Walks backwards so RemoveAt never shifts an index not yet visited; an item whose kind or
		// size changed is dropped here and added again below as the new object.
		for (int i = items.Count - 1; i >= 0; i--)
		{
			var actual = items[i];
			if (!nuevosPorId.TryGetValue(actual.Id, out var nuevo)
				|| nuevo.IsDir != actual.IsDir || nuevo.Size != actual.Size)
				items.RemoveAt(i);
		}
		// Example: items [a,b,c] and nuevos [b,c,d]; the first pass leaves [b,c], positions 0 and
		// 1 already match, and d is inserted at Min(2,2)=2. Items already present are moved, not
		// recreated.
		for (int i = 0; i < nuevos.Count; i++)
		{
			if (i < items.Count && items[i].Id == nuevos[i].Id) continue;
			var existente = items.FirstOrDefault(x => x.Id == nuevos[i].Id);
			if (existente != null) items.Move(items.IndexOf(existente), i);
			else items.Insert(Math.Min(i, items.Count), nuevos[i]);
		}
	}
}

public sealed class PaneItem
{
	public required string Id { get; init; }
	public required string Name { get; init; }
	public bool IsDir { get; init; }
	public ulong Size { get; init; }
	public string Glyph => IsDir ? "\uE8B7" : "\uE7C3";
	public override string ToString() => Name;
	public string SizeText => IsDir ? string.Empty : FormatSize(Size);

	static string FormatSize(ulong bytes)
	{
		string[] units = { "B", "KB", "MB", "GB", "TB" };
		double v = bytes;
		int i = 0;
		// The loop stops at TB; 1536 ends with v=1.5 and i=1, printing "1.5 KB", while 500 prints
		// "500 B".
		while (v >= 1024 && i < units.Length - 1) { v /= 1024; i++; }
		return i == 0 ? $"{bytes} {units[i]}" : $"{v:0.#} {units[i]}";
	}
}

// Explorador de archivos del escritorio remoto.
public sealed class RemoteFileBrowser : ObservableBase
{
	private readonly ViewerSession _session;
	public ObservableCollection<PaneItem> Items { get; } = new();
	private string _path = string.Empty;
	private string? _parent;
	private bool _isLoading;
	private string? _error;
	private uint _nextRequestId = 1;
	private uint _pendingListId;
	private readonly HashSet<uint> _pendingOps = new();
	private bool _started;

	public RemoteFileBrowser(ViewerSession session)
	{
		_session = session;
	}

	public string Path { get => _path; private set => Set(ref _path, value); }
	public string? Parent { get => _parent; private set { Set(ref _parent, value); Notify(nameof(CanGoUp)); } }
	public bool CanGoUp => _parent != null;
	public bool IsLoading { get => _isLoading; private set => Set(ref _isLoading, value); }
	public string? Error { get => _error; private set => Set(ref _error, value); }

	public void Begin()
	{
		// A second call does nothing, so the initial listing is requested once.
		if (_started) return;
		_started = true;
		Load(string.Empty);
	}

	public void Refresh() => Load(_path);

	public void Load(string path)
	{
		uint id = NextId();
		// Only the latest listing request counts: HandleListing ignores replies to earlier ones,
		// and the 0 it stores afterwards matches no id because ids start at 1.
		_pendingListId = id;
		IsLoading = true;
		Error = null;
		_session.FsList(id, path);
	}

	public void Open(PaneItem item)
	{
		if (!item.IsDir) return;
		Load(Joined(item.Name));
	}

	public void GoUp()
	{
		if (_parent is { } parent) Load(parent);
	}

	public void MakeDir(string name)
	{
		uint id = NextId();
		_pendingOps.Add(id);
		_session.FsMakeDir(id, _path, name);
	}

	public void Delete(IEnumerable<string> names)
	{
		foreach (var name in names)
		{
			uint id = NextId();
			_pendingOps.Add(id);
			_session.FsDelete(id, Joined(name));
		}
	}

	public void Rename(string name, string newName)
	{
		uint id = NextId();
		_pendingOps.Add(id);
		_session.FsRename(id, Joined(name), newName);
	}

	public string FullPath(string name) => Joined(name);

	public void HandleListing(uint requestId, bool ok, string? text)
	{
		if (requestId != _pendingListId) return;
		_pendingListId = 0;
		IsLoading = false;
		if (!ok)
		{
			Error = string.IsNullOrEmpty(text) ? "No se pudo listar la carpeta." : text;
			return;
		}
		ListingDto? listing;
		try { listing = JsonSerializer.Deserialize<ListingDto>(text!, JsonOpts); }
		catch { listing = null; }
		if (listing == null) { Error = "No se pudo leer el listado."; return; }
		// Compared before Path is overwritten. The path shown is the one the reply reports, so the
		// empty starting path becomes whatever the remote side returns.
		bool mismaCarpeta = listing.Path == Path;
		Path = listing.Path;
		Parent = listing.Parent;
		Error = null;
		PaneItems.Replace(Items, listing.Entries.Select(e => new PaneItem
		{
			Id = e.Name,
			Name = e.Name,
			IsDir = e.IsDir,
			Size = e.Size
		}).ToList(), mismaCarpeta);
	}

	public void HandleDone(uint requestId, bool ok, string? error)
	{
		// Replies to ids not issued by MakeDir, Delete or Rename, or already handled, are ignored;
		// each successful delete of a name triggers its own Refresh.
		if (!_pendingOps.Remove(requestId)) return;
		if (ok) { Refresh(); return; }
		Error = string.IsNullOrEmpty(error) ? "La operación no se pudo completar." : error;
	}

	uint NextId() => _nextRequestId++;

	string Joined(string name)
	{
		if (string.IsNullOrEmpty(_path)) return name;
		// "C:\Data" with "a" gives "C:\Data\a", and "/home/x/" with "a" gives "/home/x/a"; a
		// backslash is used only when the path has no forward slash.
		char sep = _path.Contains('\\') && !_path.Contains('/') ? '\\' : '/';
		return _path.EndsWith(sep) ? _path + name : _path + sep + name;
	}

	static readonly JsonSerializerOptions JsonOpts = new() { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };

	sealed class ListingDto
	{
		public string Path { get; set; } = string.Empty;
		public string? Parent { get; set; }
		public List<EntryDto> Entries { get; set; } = new();
	}

	sealed class EntryDto
	{
		public string Name { get; set; } = string.Empty;
		[JsonPropertyName("is_dir")] public bool IsDir { get; set; }
		public ulong Size { get; set; }
		public ulong Modified { get; set; }
	}
}
