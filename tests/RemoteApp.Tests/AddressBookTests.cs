/*
 * Exercises AddressBook end to end: saving and replacing entries, writing addressbook.json, the
 * capped recents list, case-insensitive groups, export to BookEntry and adoption of synced
 * entries, clearing after logout, and recording peer addresses. Each test builds a fresh
 * AddressBook, and the book file is looked for under TestHome.Path because TestHome points HOME
 * and USERPROFILE there. Where events matter, the handlers are attached after setup, so the counts
 * cover only the calls under test.
 */
using RemoteApp.Core;

namespace RemoteApp.Tests;

public class AddressBookTests
{
    /// <summary>
    /// Builds a saved entry that targets a device ID; the alias defaults to "PC" and the group to
    /// none, so each test spells out only what it checks.
    /// </summary>
    static SavedConnection Device(uint id, string alias = "PC", string? group = null)
        => new() { Alias = alias, Target = ConnectionTarget.ById(id), Group = group };

    [Fact]
    public void SaveReplacesByIdPersistsAndRemoves()
    {
        var book = new AddressBook();
        var changes = 0;
        book.Changed += () => changes++;
        var pc = Device(111_222_333, "Oficina");
        book.Save(pc);
        // Same Id as the first entry, so Save replaces it instead of adding a second one; Single
        // below fails if both were kept.
        book.Save(new SavedConnection { Id = pc.Id, Alias = "Casa", Target = pc.Target });

        Assert.Equal("Casa", Assert.Single(book.Saved).Alias);
        var file = Path.Combine(TestHome.Path, ".remoteapp", "addressbook.json");
        Assert.Contains("Casa", File.ReadAllText(file));
        Assert.Same(book.Saved[0], book.FindByDeviceId(111_222_333));
        // Passing the entry's own Id as excluding hides it, so the lookup finds no other entry for
        // that device and returns null.
        Assert.Null(book.FindByDeviceId(111_222_333, excluding: pc.Id));

        book.Remove(pc);
        Assert.Empty(book.Saved);
        // Three raises of Changed: two Save calls and one Remove.
        Assert.Equal(3, changes);
    }

    [Fact]
    public void RecentsAreNewestFirstWithoutDuplicatesAndCapped()
    {
        var book = new AddressBook();
        var saved = Device(5);
        book.Save(saved);
        // Records IDs 1 to 12, then 5 again; the list is newest first, so after the loop it holds
        // 12 down to 3 and IDs 1 and 2 have fallen off.
        for (uint i = 1; i <= 12; i++) book.RecordRecent(ConnectionTarget.ById(i), $"#{i}");
        book.RecordRecent(ConnectionTarget.ById(5), "again");

        // Re-recording 5 removes its older copy and puts it in front, so the count stays at the
        // cap of 10: 5, 12, 11 and so on down to 3 without 5.
        Assert.Equal(10, book.Recents.Count);
        Assert.Equal("again", book.Recents[0].Label);
        Assert.Single(book.Recents, r => r.Target.DeviceId == 5);
        Assert.Equal(12u, book.Recents[1].Target.DeviceId);
        // Recording a recent for a target that matches a saved entry also stamps that entry's
        // LastConnected.
        Assert.NotNull(saved.LastConnected);

        book.ClearRecents();
        Assert.Empty(book.Recents);
    }

    [Fact]
    public void GroupsJoinCreatedAndUsedIgnoringCaseAndDeleteUngroups()
    {
        var book = new AddressBook();
        var pc = Device(1, group: "Casa");
        book.Save(pc);
        // The name is trimmed and matched to the existing "Casa" ignoring case, so no second group
        // appears and the first spelling is kept; a blank name is ignored.
        book.CreateGroup("  casa ");
        book.CreateGroup("Oficina");
        book.CreateGroup(" ");
        Assert.Equal(["Casa", "Oficina"], book.GroupNames());

        // A blank group clears it to null, and a padded name is trimmed before it is stored.
        book.SetGroup(pc, "   ");
        Assert.Null(pc.Group);
        book.SetGroup(pc, " Oficina ");
        Assert.Equal("Oficina", pc.Group);

        // Deleting matches the name ignoring case and ungroups its members but keeps the entries;
        // the list ends empty even though "casa" was passed to CreateGroup earlier.
        book.DeleteGroup("OFICINA");
        Assert.Null(pc.Group);
        Assert.Single(book.Saved);
        Assert.Empty(book.GroupNames());
    }

    [Fact]
    public void BookEntriesCarryDestinationAliasGroupAndKey()
    {
        var book = new AddressBook();
        book.Save(Device(42, "Uno", "G"));
        book.Save(new SavedConnection { Alias = "Dos", Target = ConnectionTarget.Direct("10.0.0.5:7777", "KEY") });
        // An entry without a Target is left out of the export, so only two entries come back.
        book.Save(new SavedConnection { Alias = "Nada" });

        var entries = book.BookEntries();
        Assert.Equal(2, entries.Count);
        // ID targets export as "id:" plus nine zero-padded digits; direct targets export as "ip:"
        // plus the address and carry their key in ClavePublica.
        Assert.Equal(("id:000000042", "Uno", "G", (string?)null),
            (entries[0].Destino, entries[0].Alias, entries[0].Grupo, entries[0].ClavePublica));
        Assert.Equal(("ip:10.0.0.5:7777", "Dos", "KEY"), (entries[1].Destino, entries[1].Alias, entries[1].ClavePublica));
    }

    [Fact]
    public void AdoptingSyncedKeepsKnownPasswordDropsUnknownPrefixAndRaisesAdoptedOnly()
    {
        var book = new AddressBook();
        var known = Device(42, "Viejo");
        known.Password = "secreto";
        book.Save(known);
        book.Save(Device(7, "Solo local"));
        int changed = 0, adopted = 0;
        book.Changed += () => changed++;
        book.Adopted += () => adopted++;

        // Of the four synced entries, id:42 merges into the known entry, ip:host becomes a new
        // direct entry, and the unknown "mac:" prefix and the non-numeric ID are dropped; the
        // local-only device 7 does not survive, which leaves two.
        book.AdoptSynced([
            new AddressBook.BookEntry { Destino = "id:000000042", Alias = "Nuevo", Grupo = "G" },
            new AddressBook.BookEntry { Destino = "ip:host", Alias = "Directo", ClavePublica = "K" },
            new AddressBook.BookEntry { Destino = "mac:aa", Alias = "Raro" },
            new AddressBook.BookEntry { Destino = "id:x", Alias = "Roto" },
        ]);

        Assert.Equal(2, book.Saved.Count);
        // The same object is updated in place, and its password is kept because synced entries
        // carry none.
        Assert.Same(known, book.Saved[0]);
        Assert.Equal(("Nuevo", "G", "secreto"), (known.Alias, known.Group, known.Password));
        Assert.Equal(("host", "K"), (book.Saved[1].Target.Address, book.Saved[1].Target.Key));
        // Adoption raises only Adopted, once, and never Changed.
        Assert.Equal((0, 1), (changed, adopted));
    }

    [Fact]
    public void ClearingAfterLogoutEmptiesSavedAndGroupsButKeepsRecents()
    {
        var book = new AddressBook();
        book.Save(Device(1));
        book.CreateGroup("G");
        book.RecordRecent(ConnectionTarget.ById(1), "PC");
        var changed = 0;
        book.Changed += () => changed++;
        // Set after the Changed handler is attached, so the zero count below also covers SetVista.
        book.SetVista("rejilla");

        book.ClearSavedAfterLogout();

        Assert.Empty(book.Saved);
        Assert.Empty(book.GroupNames());
        Assert.Single(book.Recents);
        Assert.Equal("rejilla", book.Vista);
        Assert.Equal(0, changed);
    }

    [Fact]
    public void PeerIpIsRecordedOnlyOnSavedEntries()
    {
        var book = new AddressBook();
        var pc = Device(9);
        book.Save(pc);
        book.RecordPeerIp(ConnectionTarget.ById(9), "203.0.113.9");
        // Device 10 has no saved entry, so its address is not stored anywhere and no entry is
        // added.
        book.RecordPeerIp(ConnectionTarget.ById(10), "203.0.113.10");
        Assert.Equal("203.0.113.9", pc.LastIp);
        Assert.NotNull(pc.LastIpSeen);
        Assert.Single(book.Saved);
    }
}
