/*
 * Lists a local folder into PaneItems and skips hidden entries. It creates, deletes and renames
 * entries with System.IO, then reloads the folder after each change. Failures are caught and shown
 * through Error instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace RemoteApp.Core;

// Panel de archivos del lado local: navega el sistema de archivos de este equipo.
public sealed class LocalFileBrowser : ObservableBase
{
	public ObservableCollection<PaneItem> Items { get; } = new();
	string _dir;
	string? _error;

	public LocalFileBrowser()
	{
		_dir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
		Load(_dir);
	}

	public string Path { get => _dir; private set => Set(ref _dir, value); }
	public string? Error { get => _error; private set => Set(ref _error, value); }

	public string? Parent
	{
		get
		{
			// Trims a trailing separator so "C:\Users\" yields "C:\" rather than itself; when
			// GetDirectoryName gives null or empty, Parent is null and GoUp does nothing.
			var p = System.IO.Path.GetDirectoryName(_dir.TrimEnd(System.IO.Path.DirectorySeparatorChar));
			return string.IsNullOrEmpty(p) ? null : p;
		}
	}

	public bool CanGoUp => Parent != null;
	public void GoUp() { if (Parent is { } p) Load(p); }

	public void Open(PaneItem item)
	{
		if (item.IsDir) Load(item.Id);
	}

	public void Refresh() => Load(_dir);

	public void Load(string dir)
	{
		Error = null;
		try
		{
			var items = new List<PaneItem>();
			foreach (var d in Directory.EnumerateDirectories(dir))
			{
				var info = new DirectoryInfo(d);
				if (info.Attributes.HasFlag(FileAttributes.Hidden)) continue;
				// Ids are full paths, so Open, Delete and Rename act on them without joining them
				// to Path.
				items.Add(new PaneItem { Id = d, Name = info.Name, IsDir = true });
			}
			foreach (var f in Directory.EnumerateFiles(dir))
			{
				var info = new FileInfo(f);
				if (info.Attributes.HasFlag(FileAttributes.Hidden)) continue;
				items.Add(new PaneItem { Id = f, Name = info.Name, Size = (ulong)Math.Max(0, info.Length) });
			}
			// Folders sort before files, and each group sorts by name ignoring case.
			items.Sort((a, b) => a.IsDir == b.IsDir
				? string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase)
				: (a.IsDir ? -1 : 1));
			bool mismaCarpeta = Path == dir;
			Path = dir;
			PaneItems.Replace(Items, items, mismaCarpeta);
		}
		catch (Exception e)
		{
			// When listing fails, Path and Items keep the previous folder.
			Error = e.Message;
		}
	}

	public void MakeDir(string name)
	{
		try { Directory.CreateDirectory(System.IO.Path.Combine(_dir, name)); Refresh(); }
		catch (Exception e) { Error = e.Message; }
	}

	public void Delete(IEnumerable<string> ids)
	{
		string? failed = null;
		foreach (var id in ids)
		{
			try
			{
				// Folders are deleted with all their contents; when several deletions fail, only
				// the last message is kept.
				if (Directory.Exists(id)) Directory.Delete(id, recursive: true);
				else File.Delete(id);
			}
			catch (Exception e) { failed = e.Message; }
		}
		// Refresh always runs, even after errors. It clears Error, so the delete error is set
		// again after it, unless the listing itself failed and says so.
		Refresh();
		Error ??= failed;
	}

	public void Rename(string id, string newName)
	{
		try
		{
			// The new name stays in the item's own folder; a path without a directory part falls
			// back to the current folder.
			string dir = System.IO.Path.GetDirectoryName(id) ?? _dir;
			string dst = System.IO.Path.Combine(dir, newName);
			if (Directory.Exists(id)) Directory.Move(id, dst);
			else File.Move(id, dst);
			Refresh();
		}
		catch (Exception e) { Error = e.Message; }
	}
}
