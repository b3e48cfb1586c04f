/*
 * Tests Updater: version comparison on manifest bytes, the check that reads REMOTEAPP_UPDATE_URL,
 * and downloads verified by SHA-256. A small HttpListener on loopback serves fixed bytes per path
 * so no outside server is needed.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using RemoteApp.Core;

namespace RemoteApp.Tests;

public class UpdaterTests
{
    /// <summary>
    /// Builds manifest JSON bytes; the hash defaults to a short non-empty value so version rules
    /// can be tested apart from the hash.
    /// </summary>
    static byte[] Manifest(string version, string sha = "00") => Encoding.UTF8.GetBytes(
        $$"""{"version":"{{version}}","notes":"Arreglos","url":"http://127.0.0.1/RemoteApp-Setup.exe","sha256":"{{sha}}"}""");

    [Fact]
    public void OnlyAHigherVersionIsAnUpdate()
    {
        // Versions compare numerically and a suffix is ignored: 1.4.0 beats 1.3.9-beta, an equal
        // version is not newer, and 1.2.0 loses to 1.10.0, which a text comparison would get
        // wrong.
        var update = Updater.Newer(Manifest("1.4.0"), "1.3.9-beta");
        Assert.Equal(("1.4.0", "Arreglos"), (update?.Version, update?.Notes));
        Assert.Null(Updater.Newer(Manifest("1.3.9"), "1.3.9"));
        Assert.Null(Updater.Newer(Manifest("1.2.0"), "1.10.0"));
        Assert.NotNull(Updater.Newer(Manifest("0.0.1"), "0.0.0-sustituto"));
        // A non-numeric version, an empty hash or bytes that are not JSON all mean no update.
        Assert.Null(Updater.Newer(Manifest("x.y"), "0.0.0"));
        Assert.Null(Updater.Newer(Manifest("2.0.0", sha: ""), "1.0.0"));
        Assert.Null(Updater.Newer("no es json"u8.ToArray(), "1.0.0"));
    }

    /// <summary>Sirve en 127.0.0.1 cada ruta pedida con el cuerpo que se le da.</summary>
    static (string Url, HttpListener Listener) Serve(Dictionary<string, byte[]> files)
    {
        // Binds port 0 to learn a free port, then releases it for the HttpListener prefix.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                // Unknown paths get status 404 and an empty body.
                var body = files.GetValueOrDefault(context.Request.Url!.AbsolutePath, []);
                context.Response.StatusCode = files.ContainsKey(context.Request.Url.AbsolutePath) ? 200 : 404;
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        });
        return ($"http://127.0.0.1:{port}", listener);
    }

    [Fact]
    public async Task NoSourceOrAnUnverifiedManifestMeansNoUpdate()
    {
        Environment.SetEnvironmentVariable("REMOTEAPP_UPDATE_URL", null);
        // With no URL set, CheckAsync returns null.
        Assert.Null(await Updater.CheckAsync());

        var (url, listener) = Serve(new()
        {
            ["/manifest.json"] = Manifest("99.0.0"),
            ["/manifest.json.sig"] = [1, 2, 3],
        });
        try
        {
            Environment.SetEnvironmentVariable("REMOTEAPP_UPDATE_URL", url + "/manifest.json");
            // The signature file holds three arbitrary bytes that do not verify, so even version
            // 99.0.0 is not offered.
            Assert.Null(await Updater.CheckAsync());
        }
        finally
        {
            Environment.SetEnvironmentVariable("REMOTEAPP_UPDATE_URL", null);
            listener.Stop();
        }
    }

    [Fact]
    public async Task ADownloadThatDoesNotMatchTheManifestIsRefused()
    {
        var installer = "instalador"u8.ToArray();
        var (url, listener) = Serve(new() { ["/RemoteApp-Setup-2.exe"] = installer });
        try
        {
            var good = new Updater.Update("2.0", null, url + "/RemoteApp-Setup-2.exe",
                Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(installer)).ToLowerInvariant());
            var path = await Updater.DownloadAsync(good);
            Assert.Equal(installer, File.ReadAllBytes(path));
            File.Delete(path);

            // An all-zero hash does not match the download, so the error names the mismatch and no
            // file is found at the earlier path.
            var error = await Updater.DownloadAndRunAsync(good with { Sha256 = new string('0', 64) });
            Assert.Contains("no coincide", error);
            Assert.False(File.Exists(path));

            // The missing path answers 404, which is reported as a failed download.
            error = await Updater.DownloadAndRunAsync(good with { Url = url + "/falta.exe" });
            Assert.StartsWith("No se pudo descargar", error);
        }
        finally
        {
            listener.Stop();
        }
    }
}
