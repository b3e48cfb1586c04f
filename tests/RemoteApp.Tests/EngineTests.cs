/*
 * Drives the core handle, HostController and ViewerSession as the app wires them. Each test opens
 * a core in its own empty folder from TestHome.NewFolder, or reopens one folder twice to check
 * that identity and settings persist. Host settings are read back from the same HostController or
 * from a new one on the same core. The network tests open a real loopback port, start a second
 * host on the same port to force a failure, and check that rendezvous and viewer connects end with
 * the engine's message in Message or Status.
 */
using System.Net;
using System.Net.Sockets;
using RemoteApp.Core;
using RemoteApp.Interop;

namespace RemoteApp.Tests;

/// <summary>El núcleo a través del sustituto del motor, como lo une la app.</summary>
public class EngineTests
{
    /// <summary>
    /// Create returns null and fills error on failure; the assert shows that error text as its
    /// message.
    /// </summary>
    static CoreHandle NewCore(string? dir = null)
    {
        var core = CoreHandle.Create(dir ?? TestHome.NewFolder(), out var error);
        Assert.True(core is not null, error);
        return core!;
    }

    /// <summary>
    /// The UI argument is null, so these tests reach only members that run without one.
    /// </summary>
    static HostController NewHost(CoreHandle core) => new(core, ui: null!);

    [Fact]
    public void IdentityIsKeptAcrossRunsInTheSameFolder()
    {
        var dir = TestHome.NewFolder();
        string key, fingerprint, password;
        // The first core is disposed before the second opens the same folder; both must report the
        // same key, fingerprint and session password, while a core in a new folder gets a
        // different key.
        using (var first = NewCore(dir))
        {
            (key, fingerprint) = (first.PublicKey, first.Fingerprint);
            password = NewHost(first).SessionPassword;
        }
        using var second = NewCore(dir);
        Assert.NotEmpty(key);
        Assert.Equal((key, fingerprint), (second.PublicKey, second.Fingerprint));
        Assert.Equal(password, NewHost(second).SessionPassword);
        Assert.NotEqual(key, NewCore().PublicKey);
        Assert.False(string.IsNullOrEmpty(CoreHandle.LogPath));
    }

    [Fact]
    public void ViewerPreferencesPersist()
    {
        var dir = TestHome.NewFolder();
        using (var core = NewCore(dir))
        {
            // Defaults are Balanced and shortcut adaptation on; the changed values must be read
            // back by a new core on the same folder.
            Assert.Equal(QualityPreset.Balanced, core.DefaultQuality);
            Assert.True(core.AdaptShortcuts);
            core.DefaultQuality = QualityPreset.Quality;
            core.AdaptShortcuts = false;
        }
        using var again = NewCore(dir);
        Assert.Equal((QualityPreset.Quality, false), (again.DefaultQuality, again.AdaptShortcuts));
    }

    [Fact]
    public void SessionPasswordRotates()
    {
        using var core = NewCore();
        var host = NewHost(core);
        var before = host.SessionPassword;
        host.RotateSessionPassword();
        Assert.NotEmpty(host.SessionPassword);
        Assert.NotEqual(before, host.SessionPassword);
    }

    [Fact]
    public void UnattendedPasswordIsSetAndRemoved()
    {
        using var core = NewCore();
        var host = NewHost(core);
        Assert.False(host.HasUnattendedPassword);
        Assert.True(host.SetUnattendedPassword("una-clave-larga"));
        Assert.True(host.HasUnattendedPassword);
        // An empty string removes the unattended password and still reports success.
        Assert.True(host.SetUnattendedPassword(""));
        Assert.False(host.HasUnattendedPassword);
    }

    [Fact]
    public void SettingsPasswordStartsAtFactoryAndGoesBack()
    {
        using var core = NewCore();
        var host = NewHost(core);
        Assert.True(host.SettingsPasswordIsDefault);
        // The settings password starts at the factory value "1234"; setting null returns to it.
        Assert.True(host.VerifySettingsPassword("1234"));

        host.SetSettingsPassword("nueva");
        Assert.False(host.SettingsPasswordIsDefault);
        Assert.False(host.VerifySettingsPassword("1234"));
        Assert.True(host.VerifySettingsPassword("nueva"));

        host.SetSettingsPassword(null);
        Assert.True(host.SettingsPasswordIsDefault);
        Assert.True(host.VerifySettingsPassword("1234"));
    }

    [Fact]
    public void PasswordlessAndDirectFlagsAreStored()
    {
        using var core = NewCore();
        var host = NewHost(core);
        Assert.True(host.AllowPasswordless);
        host.AllowPasswordless = false;
        Assert.False(host.AllowPasswordless);

        Assert.False(host.DirectEnabled);
        host.SetDirectEnabled(true); // listens on DirectPort if it is free; the flag is stored either way
        Assert.True(host.DirectEnabled);
        host.SetDirectEnabled(false);
        Assert.False(host.DirectEnabled);
        // Toggling the direct flag never moves the host out of Stopped.
        Assert.Equal(HostController.HostState.Stopped, host.State);
    }

    /// <summary>
    /// Tries a loopback TCP connect and treats a refused connection as false; used to prove a port
    /// was really opened and later closed.
    /// </summary>
    static bool Accepts(ushort port)
    {
        using var client = new TcpClient();
        try { client.Connect(IPAddress.Loopback, port); return true; }
        catch (SocketException) { return false; }
    }

    [Fact]
    public void StartListensOnARealPortAndStopClosesItAndClearsPeers()
    {
        using var core = NewCore();
        var host = NewHost(core);
        // Port 0 lets the OS choose; host.Port then reports the port actually bound.
        host.Start(0);
        Assert.Equal(HostController.HostState.Listening, host.State);
        var port = host.Port;
        Assert.True(Accepts(port));

        using var otherCore = NewCore();
        var other = NewHost(otherCore);
        // The port is already taken by the first host, so the second fails and its Message names
        // the port.
        other.Start(port);
        Assert.Equal(HostController.HostState.Failed, other.State);
        Assert.Contains($"puerto {port}", other.Message);

        // A peer is added by hand so the test can see that Stop empties the list as well as
        // closing the socket.
        host.Peers.Add(new HostController.Peer("AB", DateTimeOffset.Now));
        host.Stop();
        Assert.Equal(HostController.HostState.Stopped, host.State);
        Assert.Empty(host.Peers);
        Assert.False(Accepts(port));
    }

    [Fact]
    public void RendezvousWithoutAServerStaysIdleAndWithOneFailsWithTheEnginesMessage()
    {
        using var core = NewCore();
        var host = NewHost(core);
        // With no server stored, ServerAddress is empty and StartRendezvous leaves the state at
        // Idle.
        Assert.Equal(string.Empty, host.ServerAddress);
        host.StartRendezvous();
        Assert.Equal(HostController.RendezvousState.Idle, host.Rendezvous);

        // SetServer trims and stores the address and starts rendezvous at once; here it fails and
        // Message carries the engine's text and the server.
        host.SetServer("  rv.example.com:9000 ");
        Assert.Equal("rv.example.com:9000", host.ServerAddress);
        Assert.Equal(HostController.RendezvousState.Failed, host.Rendezvous);
        Assert.Contains("no tiene red", host.Message);
        Assert.Contains("rv.example.com:9000", host.Message);
        Assert.Equal(string.Empty, host.FormattedId);
        // Without a rendezvous there is no ID to show, and IsOnline answers -1.
        Assert.Equal(-1, host.IsOnline(123_456_789));
        Assert.Equal("rv.example.com:9000", NewHost(core).ServerAddress);
    }

    [Fact]
    public void ExtraServersRefuseABadLineAndListTheGoodOnes()
    {
        using var core = NewCore();
        var host = NewHost(core);
        // Lines may end in \r, \n or \r\n; one bad line (the second here) rejects the whole list,
        // the error names its line number, and nothing is stored.
        var error = host.SetExtraServers("uno.example.com\rmal servidor:1\r");
        Assert.NotNull(error);
        Assert.Contains("2", error);
        Assert.Empty(host.ExtraServers);

        // Blank lines are skipped and entries trimmed; each listed server has an Error since none
        // could be reached.
        Assert.Null(host.SetExtraServers("uno.example.com\r\n\r [::1]:9000\n10.0.0.1\n"));
        var extras = host.ExtraServers;
        Assert.Equal(["uno.example.com", "[::1]:9000", "10.0.0.1"], extras.Select(e => e.Server));
        Assert.All(extras, e => Assert.NotNull(e.Error));
        // A port above 65535 is refused, and an empty text clears the list.
        Assert.NotNull(host.SetExtraServers("host:99999"));
        Assert.Null(host.SetExtraServers(""));
        Assert.Empty(host.ExtraServers);
    }

    [Fact]
    public void ProfileIsReportedAfterAnAppliedProfileFile()
    {
        using var core = NewCore();
        var host = NewHost(core);
        Assert.Null(host.Profile);

        var file = Path.Combine(TestHome.NewFolder(), "perfil.txt");
        File.WriteAllText(file, "name=Empresa\nserver=rv.empresa.test:9000\nlocked=true\n");
        // Applies the profile file through the native call; the JSON reply says whether it was
        // applied, and afterwards Profile holds (name, server, locked) and the server becomes
        // ServerAddress.
        var reply = Native.TakeString(Native.ra_profile_apply(core.Raw, file));
        Assert.Contains("\"applied\":true", reply);

        Assert.Equal(("Empresa", "rv.empresa.test:9000", true), host.Profile);
        Assert.Equal("rv.empresa.test:9000", NewHost(core).ServerAddress);
        Assert.Contains("\"applied\":false", Native.TakeString(Native.ra_profile_apply(core.Raw, file + ".falta")));
    }

    [Fact]
    public void OnlyAControlSessionStartsSendingInput()
    {
        using var core = NewCore();
        // Only Mode.Control makes the session send input.
        Assert.False(new ViewerSession(core, null!, "Equipo", ViewerSession.Mode.View).SendsInput);
        Assert.True(new ViewerSession(core, null!, "Equipo", ViewerSession.Mode.Control).SendsInput);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ViewerConnectFailsAndClosesWithTheEnginesMessage(bool byId)
    {
        using var core = NewCore();
        var session = new ViewerSession(core, null!, "Equipo", ViewerSession.Mode.Control);
        string? closed = null;
        session.Closed += reason => closed = reason;

        // Both connect paths fail; the session ends Closed, Status holds the engine's text plus
        // the target (the ID grouped in threes, or the address), Closed receives the same text,
        // and SendFile is refused afterwards.
        var ok = byId ? session.ConnectById(123_456_789, "clave") : session.ConnectDirect("198.51.100.7:7777", "", "clave");

        Assert.False(ok);
        Assert.Equal(ViewerSession.Phase.Closed, session.State);
        Assert.Contains("no tiene red", session.Status);
        Assert.Contains(byId ? "123 456 789" : "198.51.100.7", session.Status);
        Assert.Equal(session.Status, closed);
        Assert.False(session.SendFile("/etc/hostname"));
    }
}
