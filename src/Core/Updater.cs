using System.Diagnostics;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using RemoteApp.Interop;

namespace RemoteApp.Core;

/// <summary>
/// Busca y aplica actualizaciones. El motor da la dirección del manifiesto
/// (<c>ra_update_url</c>) y comprueba su firma (<c>ra_update_verify</c>), que se publica
/// aparte, en la misma dirección con <c>.sig</c> detrás. El manifiesto dice la versión, las
/// notas, de dónde bajar el instalador y su SHA-256.
/// </summary>
public static class Updater
{
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromMinutes(5) };

    /// <summary>Una versión publicada más nueva que la instalada.</summary>
    public sealed record Update(
        [property: JsonPropertyName("version")] string Version,
        [property: JsonPropertyName("notes")] string? Notes,
        [property: JsonPropertyName("url")] string Url,
        [property: JsonPropertyName("sha256")] string Sha256);

    /// <summary>La actualización disponible, o null si no hay (o no se pudo comprobar).</summary>
    public static async Task<Update?> CheckAsync()
    {
        var url = Native.TakeString(Native.ra_update_url());
        if (string.IsNullOrEmpty(url)) return null;
        try
        {
            var manifest = await Http.GetByteArrayAsync(url);
            var signature = await Http.GetByteArrayAsync(url + ".sig");
            // Sólo un manifiesto firmado por quien publica RemoteApp cuenta.
            if (!Native.ra_update_verify(manifest, (nuint)manifest.Length, signature, (nuint)signature.Length))
                return null;
            return Newer(manifest, CoreHandle.Version);
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or UriFormatException)
        {
            return null;
        }
    }

    /// <summary>El manifiesto, si anuncia una versión mayor que <paramref name="current"/>.</summary>
    internal static Update? Newer(byte[] manifest, string current)
    {
        Update? update;
        try { update = JsonSerializer.Deserialize<Update>(manifest); }
        catch (JsonException) { return null; }
        if (update is null || string.IsNullOrEmpty(update.Url) || string.IsNullOrEmpty(update.Sha256)) return null;
        return ParseVersion(update.Version) is { } offered && offered > (ParseVersion(current) ?? new Version(0, 0))
            ? update : null;
    }

    /// <summary>"1.2.3" o "1.2.3-algo"; la etiqueta tras el guion no cuenta.</summary>
    private static Version? ParseVersion(string? text) =>
        Version.TryParse((text ?? string.Empty).Split('-', '+')[0], out var v) ? v : null;

    /// <summary>
    /// Baja el instalador, comprueba que es el del manifiesto, lo lanza y cierra la app para
    /// que pueda instalar. Devuelve null si lo lanzó, o el motivo para mostrar si no.
    /// </summary>
    public static async Task<string?> DownloadAndRunAsync(Update update)
    {
        string installer;
        try
        {
            installer = await DownloadAsync(update);
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or IOException or UriFormatException)
        {
            return $"No se pudo descargar la actualización: {e.Message}";
        }
        catch (InvalidDataException e)
        {
            return e.Message;
        }
        try
        {
            Process.Start(new ProcessStartInfo(installer) { UseShellExecute = true });
        }
        catch (Exception e) when (e is System.ComponentModel.Win32Exception or InvalidOperationException)
        {
            return $"No se pudo abrir el instalador: {e.Message}";
        }
        Microsoft.UI.Xaml.Application.Current.Exit();
        return null;
    }

    /// <summary>Lo deja en la carpeta temporal, sólo si su SHA-256 es el anunciado.</summary>
    internal static async Task<string> DownloadAsync(Update update)
    {
        var bytes = await Http.GetByteArrayAsync(update.Url);
        if (!Convert.ToHexString(SHA256.HashData(bytes)).Equals(update.Sha256.Trim(), StringComparison.OrdinalIgnoreCase))
            throw new InvalidDataException("La descarga no coincide con la versión publicada; no se ha instalado nada.");
        var name = Path.GetFileName(new Uri(update.Url).LocalPath);
        var path = Path.Combine(Path.GetTempPath(), string.IsNullOrEmpty(name) ? $"RemoteApp-{update.Version}.exe" : name);
        await File.WriteAllBytesAsync(path, bytes);
        return path;
    }
}
