using System;
using RemoteApp.Interop;

namespace RemoteApp.Core;

/// <summary>
/// Owns the unmanaged core handle and frees it deterministically on dispose.
/// Created by <see cref="Create"/>.
/// </summary>
public sealed class CoreHandle : IDisposable
{
    internal IntPtr Raw { get; private set; }

    public string PublicKey { get; }
    public string Fingerprint { get; }
    public string DeviceName { get; }
    public string OsVersion { get; }
    public static string? LogPath { get; private set; }

    private CoreHandle(IntPtr raw)
    {
        Raw = raw;
        PublicKey = Native.TakeString(Native.ra_core_public_key(raw));
        Fingerprint = Native.TakeString(Native.ra_core_fingerprint(raw));
        DeviceName = Native.TakeString(Native.ra_core_device_name(raw));
        OsVersion = Native.TakeString(Native.ra_core_os(raw));
    }

    /// <summary>Calidad por defecto del visor.</summary>
    public QualityPreset DefaultQuality
    {
        // Values above 2 from the core are clamped to 2 so the cast stays within the presets.
        get => (QualityPreset)Math.Min(Native.ra_viewer_default_quality(Raw), (uint)QualityPreset.Quality);
        set => Native.ra_viewer_set_default_quality(Raw, (uint)value);
    }

    public bool AdaptShortcuts
    {
        get => Native.ra_viewer_adapt_shortcuts(Raw);
        set => Native.ra_viewer_set_adapt_shortcuts(Raw, value);
    }

    public string DiagnosticsReport() => Native.TakeString(Native.ra_diagnostics_report(Raw));

    public static CoreHandle? Create(string configDirectory, out string error)
    {
        // Se abre el fichero de registro antes de crear el núcleo, para que quede
        // anotado el motivo si no llega a arrancar.
        var logIntento = Native.ra_log_init_file(null, null);
        if (logIntento != IntPtr.Zero)
            LogPath = Native.TakeString(logIntento);

        var raw = Native.ra_core_new(configDirectory);
        if (raw == IntPtr.Zero)
        {
            // Read immediately after the failed call, before another native call can overwrite it.
            error = Native.LastError();
            return null;
        }
        error = string.Empty;
        return new CoreHandle(raw);
    }

    /// <summary>
    /// Servidor de emparejamiento por defecto del núcleo; `null` si no hay ninguno.
    /// </summary>
    public static string? DefaultRendezvousServer
    {
        get
        {
            var texto = Native.TakeString(Native.ra_rendezvous_default_server());
            return string.IsNullOrEmpty(texto) ? null : texto;
        }
    }

    /// <summary>Versión del núcleo.</summary>
    public static string Version => Native.BorrowString(Native.ra_version());

    public void Dispose()
    {
        // Zeroing Raw after freeing makes repeated Dispose a no-op.
        if (Raw == IntPtr.Zero) return;
        Native.ra_core_free(Raw);
        Raw = IntPtr.Zero;
    }
}
