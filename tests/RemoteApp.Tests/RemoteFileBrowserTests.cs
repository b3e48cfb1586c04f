/*
 * Tests RemoteFileBrowser as taken from a control ViewerSession, feeding replies straight into
 * HandleListing and HandleDone instead of a connected peer. Each Load, Refresh, MakeDir, Rename or
 * relist after a done operation takes the next request number, and a reply counts only if its
 * number matches the pending request. The JSON replies are built by Listing.
 */
using RemoteApp.Core;

namespace RemoteApp.Tests;

/// <summary>
/// El panel remoto de archivos: pide por la sesión y aplica las respuestas que la sesión le
/// pasa (FsListing, FsDone). Los números de petición empiezan en 1.
/// </summary>
public class RemoteFileBrowserTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so every test gets its own core and browser and its
    /// request numbers restart at 1; Dispose closes the core.
    /// </summary>
    readonly CoreHandle _core = CoreHandle.Create(TestHome.NewFolder(), out _)!;
    readonly RemoteFileBrowser _browser;

    public RemoteFileBrowserTests() => _browser = new ViewerSession(_core, null!, "Equipo", control: true).RemoteFiles;

    public void Dispose() => _core.Dispose();

    /// <summary>
    /// Builds a listing reply: path and parent go through JsonSerializer, so a null parent becomes
    /// JSON null, and the entries are joined raw into the array.
    /// </summary>
    static string Listing(string path, string? parent, params string[] entries) =>
        $$"""{"path":{{System.Text.Json.JsonSerializer.Serialize(path)}},"parent":{{System.Text.Json.JsonSerializer.Serialize(parent)}},"entries":[{{string.Join(",", entries)}}]}""";

    [Fact]
    public void AListingReplyIsApplied()
    {
        _browser.Begin();
        _browser.Begin();
        Assert.True(_browser.IsLoading);
        // Reply 1 is still accepted after two Begin calls, and applying it ends the loading state.
        _browser.HandleListing(1, ok: true, Listing("C:\\Users", "C:\\",
            """{"name":"docs","is_dir":true,"size":0,"modified":0}""",
            """{"name":"a.txt","is_dir":false,"size":1536,"modified":0}"""));

        Assert.False(_browser.IsLoading);
        Assert.Equal(("C:\\Users", "C:\\", true), (_browser.Path, _browser.Parent, _browser.CanGoUp));
        Assert.Equal(["docs", "a.txt"], _browser.Items.Select(i => i.Name));
        Assert.True(_browser.Items[0].IsDir);
        // 1536 bytes is shown as "1.5 KB", that is 1536 / 1024.
        Assert.Equal("1.5 KB", _browser.Items[1].SizeText);
        Assert.Equal("docs", _browser.Items[0].ToString());
    }

    [Fact]
    public void AStaleOrRepeatedReplyIsIgnored()
    {
        _browser.Load("/a");
        _browser.Load("/b");
        // Loads took numbers 1 and 2, so reply 1 is stale: the path stays empty and loading goes
        // on.
        _browser.HandleListing(1, ok: true, Listing("/a", "/"));
        Assert.Equal(string.Empty, _browser.Path);
        Assert.True(_browser.IsLoading);

        _browser.HandleListing(2, ok: true, Listing("/b", "/"));
        // Request 2 has already been answered, so a second reply with that number is ignored.
        _browser.HandleListing(2, ok: true, Listing("/otra", "/"));
        Assert.Equal("/b", _browser.Path);
    }

    [Fact]
    public void ASameFolderRefreshKeepsRowsAndAnotherFolderReplacesThem()
    {
        _browser.Load("/home");
        _browser.HandleListing(1, true, Listing("/home", "/",
            """{"name":"x","is_dir":false,"size":1}""", """{"name":"y","is_dir":false,"size":2}"""));
        var x = _browser.Items[0];
        var y = _browser.Items[1];

        // Refreshing the same folder keeps the row object of the unchanged x, replaces y because
        // its size changed, and inserts w.
        _browser.Refresh();
        _browser.HandleListing(2, true, Listing("/home", "/",
            """{"name":"w","is_dir":false,"size":5}""", """{"name":"x","is_dir":false,"size":1}""",
            """{"name":"y","is_dir":false,"size":3}"""));
        Assert.Equal(["w", "x", "y"], _browser.Items.Select(i => i.Name));
        Assert.Same(x, _browser.Items[1]);
        Assert.NotSame(y, _browser.Items[2]);

        // Opening a file asks for nothing, so the next Load is request 3, and another folder
        // replaces every row even when a name repeats.
        _browser.Open(_browser.Items[1]);   // a file: nothing is asked
        _browser.Load("/tmp");
        _browser.HandleListing(3, true, Listing("/tmp", "/", """{"name":"x","is_dir":false,"size":1}"""));
        Assert.NotSame(x, Assert.Single(_browser.Items));
    }

    [Fact]
    public void ErrorsHaveTheirTexts()
    {
        _browser.Load("/");
        // A failed reply with no text gets the default message, one with text shows that text, and
        // a successful but unreadable reply gets the read error; each Load clears Error.
        _browser.HandleListing(1, ok: false, "");
        Assert.Equal("No se pudo listar la carpeta.", _browser.Error);

        _browser.Load("/");
        Assert.Null(_browser.Error);
        _browser.HandleListing(2, ok: false, "Acceso denegado");
        Assert.Equal("Acceso denegado", _browser.Error);

        _browser.Load("/");
        _browser.HandleListing(3, ok: true, "no es json");
        Assert.Equal("No se pudo leer el listado.", _browser.Error);

        _browser.MakeDir("nueva");          // request 4
        // A done reply for a number never issued changes nothing.
        _browser.HandleDone(99, ok: false, "ajena");
        Assert.Equal("No se pudo leer el listado.", _browser.Error);
        _browser.HandleDone(4, ok: false, null);
        Assert.Equal("La operación no se pudo completar.", _browser.Error);
        // Request 4 was already answered, so the second failure leaves the message as it was.
        _browser.HandleDone(4, ok: false, "otra vez");
        Assert.Equal("La operación no se pudo completar.", _browser.Error);
    }

    [Fact]
    public void ADoneOperationRelistsTheFolder()
    {
        _browser.Load("/home");
        _browser.HandleListing(1, true, Listing("/home", "/"));
        _browser.Rename("a", "b");          // request 2
        // A successful operation relists the current folder as request 3, so the browser is
        // loading again.
        _browser.HandleDone(2, ok: true, null);
        Assert.True(_browser.IsLoading);
        _browser.HandleListing(3, true, Listing("/home", "/", """{"name":"b","is_dir":false,"size":1}"""));
        Assert.Equal("b", Assert.Single(_browser.Items).Name);
    }

    [Theory]
    [InlineData("", "a", "a")]
    [InlineData("C:\\Users", "a", "C:\\Users\\a")]
    [InlineData("C:\\", "a", "C:\\a")]
    [InlineData("/home/u", "a", "/home/u/a")]
    [InlineData("/", "a", "/a")]
    [InlineData("C:/mixed\\path", "a", "C:/mixed\\path/a")]
    public void PathsJoinWithTheFoldersOwnSeparator(string folder, string name, string expected)
    {
        // FullPath joins with the folder's own separator: backslash for Windows-style paths, slash
        // otherwise and when both appear, no doubled separator after a root, and the bare name
        // when no folder is loaded; a null parent means CanGoUp is false.
        if (folder.Length > 0)
        {
            _browser.Load(folder);
            _browser.HandleListing(1, true, Listing(folder, null));
            Assert.False(_browser.CanGoUp);
        }
        Assert.Equal(expected, _browser.FullPath(name));
    }
}
